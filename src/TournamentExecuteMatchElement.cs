/*
 * One GUI row for a match, with the pair's Key on the left and Value on the right. Init shows
 * names and logos with "-" for goals until SetStats writes Goals[0] left and Goals[1] right.
 * CheckClubs is order-sensitive: a row built for (a, b) does not match (b, a).
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentExecuteMatchElement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _leftName;
    [SerializeField] private Image _leftClubIcon;
    [SerializeField] private TextMeshProUGUI _leftGoals;
    [SerializeField] private TextMeshProUGUI _rightName;
    [SerializeField] private TextMeshProUGUI _rightGoals;
    [SerializeField] private Image _rightClubIcon;

    private KeyValuePair<Club,Club> _clubs;

    public bool CheckClubs(Club a, Club b)
    {
        if(_clubs.Key != a || _clubs.Value != b)
        {
            return false;
        }
        return true;
    }

    public void SetStats(MatchData stats)
    {
        _leftGoals.text = stats.Goals[0].ToString();
        _rightGoals.text = stats.Goals[1].ToString();
    }
    internal void Init(Club a, Club b)
    {
        _clubs = new KeyValuePair<Club,Club>(a, b);
        _leftName.text = a.Name;
        _leftClubIcon.sprite = a.TeamLogo;
        _leftGoals.text = "-";

        _rightName.text = b.Name;
        _rightClubIcon.sprite = b.TeamLogo;
        _rightGoals.text = "-";
    }

}
