/*
 * Fills one match row. The left side shows the pairing's Key (home) club and the right side its
 * Value (away) club, each with logo, name with league position, score and a button that opens the
 * club's spec sheet. Init shows goals, InitNoData shows dashes, and InitBlanko hides both logos
 * for an empty slot. Both filled variants then tint the statistics images to set the user's club
 * apart from its opponent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupCompDescription_Match : MonoBehaviour
{
    [SerializeField]  Image _leftImage;
    [SerializeField]  TextMeshProUGUI _leftName;
    [SerializeField]  TextMeshProUGUI _leftPoints;

    [SerializeField]  Image _rightImage;
    [SerializeField]  TextMeshProUGUI _rightName;
    [SerializeField]  TextMeshProUGUI _rightPoints;


    [SerializeField] CWLeagueStatisticsInformation _statisticsValues;

    KeyValuePair<Club, Club> _club;

    /// <summary>
    /// Scores default to 0, so a call without them shows 0 on both sides.
    /// </summary>
    internal void Init(KeyValuePair<Club,Club> club, Club curUserClub, int pointLeft = 0, int pointright = 0)
    {
        _club = club;

        _leftImage.sprite = club.Key.TeamLogo;
        // The league position is appended in parentheses with a dot, e.g. "(3.)" for a club third
        // in its current league.
        _leftName.text = _club.Key.Name + " (" + _club.Key.CurrentLeague.GetPositionOfClub(_club.Key) + ".)";
        _leftPoints.text = pointLeft.ToString();
        // The button is taken from the logo image's parent object, so the spec-sheet handler lands
        // on whatever Button wraps the image in the prefab.
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(_club.Key, _leftImage.transform.parent.GetComponent<Button>());


        _rightImage.sprite = club.Value.TeamLogo;
        _rightName.text = _club.Value.Name + " (" + _club.Value.CurrentLeague.GetPositionOfClub(_club.Value) + ".)";
        _rightPoints.text = pointright.ToString();
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(_club.Value,_rightImage.transform.parent.GetComponent<Button>());

        MarkUserClubEntry(club, curUserClub);
    }

    internal void InitNoData(KeyValuePair<Club,Club> club, Club curUserClub)
    {
        _club = club;

        _leftImage.sprite = club.Key.TeamLogo;
        _leftName.text = _club.Key.Name + " (" + _club.Key.CurrentLeague.GetPositionOfClub(_club.Key) + ".)";
        _leftPoints.text = "-";
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(_club.Key, _leftImage.transform.parent.GetComponent<Button>());


        _rightImage.sprite = club.Value.TeamLogo;
        _rightName.text = _club.Value.Name + " (" + _club.Value.CurrentLeague.GetPositionOfClub(_club.Value) + ".)";
        _rightPoints.text = "-";
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(_club.Value, _rightImage.transform.parent.GetComponent<Button>());

        MarkUserClubEntry(club, curUserClub);

    }

    /// <summary>
    /// fills the empty slots for bye for instance.
    /// </summary>
    internal void InitBlanko()
    {
        // Only images, names and scores change here; no club buttons are set up and no colors are
        // marked.
        _leftImage.enabled = false;
        _leftName.text = "-------";
        _leftPoints.text = "-";



        _rightImage.enabled = false;
        _rightName.text = "-------";
        _rightPoints.text = "-";

    }
    /// <summary>
    /// If the user's club is the home club, the left images get ClubColor and the right ones
    /// EnemyColor; if it is the away club the colors swap; if it plays in neither, the images keep
    /// their current colors.
    /// </summary>
    private void MarkUserClubEntry(KeyValuePair<Club, Club> club, Club curUserClub)
    {
        if (club.Key == curUserClub)
        {
            _statisticsValues.LeftImage.color = _statisticsValues.ClubColor;
            _statisticsValues.LeftScoreImage.color = _statisticsValues.ClubColor;
            _statisticsValues.RightImage.color = _statisticsValues.EnemyColor;
            _statisticsValues.RightScoreImage.color = _statisticsValues.EnemyColor;
        }
        else if (club.Value == curUserClub)
        {
            _statisticsValues.LeftImage.color = _statisticsValues.EnemyColor;
            _statisticsValues.LeftScoreImage.color = _statisticsValues.EnemyColor;
            _statisticsValues.RightImage.color = _statisticsValues.ClubColor;
            _statisticsValues.RightScoreImage.color = _statisticsValues.ClubColor;
        }
    }
}
