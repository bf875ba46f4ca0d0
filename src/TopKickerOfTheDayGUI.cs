/*
 * Lays out a team-of-the-day view on a field graphic. InitGUI picks a lineup from the graded
 * kickers. For each kicker in that lineup, DetermineKickerCardTransform chooses the field panel
 * for the kicker's position, and SpawnKickerCard fills a card there with name, position, grade,
 * portrait, club and spec-sheet buttons. Cards for the current user's club get a highlight border,
 * and its color is fetched once and cached.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopKickerOfTheDayGUI : MonoBehaviour
{
    public GameObject Field;
    public GameObject KickerCardPrefab;
    
    public TextMeshProUGUI HeaderText;
    
    public void InitGUI(List<MatchKickerCache> gradedKickers)
    {
        List<Kicker> kickerList = gradedKickers.Select(o => o.Kicker).ToList();
        
        // The lineup is chosen from the long-balls formation list by last rating. Each chosen
        // field kicker's MatchKicker cache then supplies the position and grade shown on its card.
        List<Kicker> lineup = Utils.LineUpHelper.GetTargetLineUpFromFormationList(Utils.LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.LongBalls, true), kickerList, Utils.LineUpHelper.LineUpOption.LastRating).GetAllFieldKickers().Select(o=>o.Key).ToList();

        foreach (var kicker in lineup)
        {
            SpawnKickerCard(kicker.MatchKicker , DetermineKickerCardTransform(kicker.MatchKicker.CurrentPosition));
        }
    }

    /// <summary>
    /// Color.clear marks the color as not yet fetched. The first card for the user's club loads it,
    /// and later cards reuse it.
    /// </summary>
    private Color UserTeamColor = Color.clear;
    
    private void SpawnKickerCard(MatchKickerCache kickerCache, Transform kickerPosition)
    {
        Kicker kicker = kickerCache.Kicker;
        KickerCardLib kickerCard = GUIUtilities.SpawnGUI(KickerCardPrefab, true, kickerPosition).GetComponent<KickerCardLib>();
        
        // Goalkeepers show the enum name, and every other position goes through the configured
        // position-string lookup.
        string kickerPositionString = kickerCache.CurrentPosition == Kicker.NewPositions.GK ? Kicker.NewPositions.GK.ToString()
            : GameDesignData.TextModeConfig.PositionToPositionString[kickerCache.CurrentPosition];
        
        kickerCard.KickerName.text = kicker.LastName + " (" + kickerPositionString + ") (" + kickerCache.Stats.AverageGradeAsDisplayString + ")";
        
        PortraitGenerator.instance.CreatePortrait(kicker, kickerCard.KickerImage.transform, PortraitGenerator.PortraitSize.Medium);
        
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(kicker.CurrentClub, kickerCard.KickerClubBtn);
        
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(new List<Kicker>() { kicker }, 0, kickerCard.KickerNameBtn);
        
        // A kicker without a club gets a dash in place of the club name.
        if (kicker.CurrentClub == null)
        {
            kickerCard.ClubName.text = " - ";
        }
        else
        {
            kickerCard.ClubName.text = kicker.CurrentClub.Name;
        }
        
        // The logo and the highlight check read the club from the current contract, not from
        // CurrentClub.
        kickerCard.ClubLogo.sprite = kicker.GetCurrentContract().CurrentClub.TeamLogo;

        if (kicker.GetCurrentContract().CurrentClub == GameManager.Instance.GetClubOfCurrentUser())
        {
            if (UserTeamColor == Color.clear)
            {
                UserTeamColor = GUIUtilities.GetEnemyOrUserColor(false);
            }

            kickerCard.Border.color = UserTeamColor;
        }
    }

    /// <summary>
    /// Maps each outfield position to its field panel, and GK or any position not listed falls
    /// through to the keeper panel. Example: LAM goes to the left wing panel and CDM to the
    /// defensive midfield panel.
    /// </summary>
    private Transform DetermineKickerCardTransform(Kicker.NewPositions position)
    {
        FieldLibrary FieldLib = this.GetComponent<TopKickerOfTheDayGUI>().Field
            .GetComponent<FieldLibrary>();

        switch (position)
        {
            case Kicker.NewPositions.CB:
                return (FieldLib.centerBackPanel.transform);
            case Kicker.NewPositions.LAM:
                return (FieldLib.leftWingPanel.transform);
            case Kicker.NewPositions.LWB:
                return (FieldLib.leftWingBackPanel.transform);
            case Kicker.NewPositions.LM:
                return (FieldLib.leftMidPanel.transform);
            case Kicker.NewPositions.LW:
                return (FieldLib.leftForwardPanel.transform);
            case Kicker.NewPositions.LB:
                return (FieldLib.leftBackPanel.transform);
            case Kicker.NewPositions.RAM:
                return (FieldLib.rightWingPanel.transform);
            case Kicker.NewPositions.RWB:
                return (FieldLib.rightWingBackPanel.transform);
            case Kicker.NewPositions.RM:
                return (FieldLib.rightMidPanel.transform);
            case Kicker.NewPositions.RW:
                return (FieldLib.rightForwardPanel.transform);
            case Kicker.NewPositions.RB:
                return (FieldLib.rightBackPanel.transform);
            case Kicker.NewPositions.CF:
                return (FieldLib.centerForwardPanel.transform);
            case Kicker.NewPositions.CDM:
                return (FieldLib.defenseMidPanel.transform);
            case Kicker.NewPositions.CM:
                return (FieldLib.centerMidPanel.transform);
            case Kicker.NewPositions.CAM:
                return (FieldLib.attackingMidPanel.transform);
            default:
                return (FieldLib.keeperPanel.transform);
        }
    }
}
