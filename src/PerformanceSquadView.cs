/*
 * Builds one row of the performance squad table, as SquadView.ShowClubKickers asks for each kicker
 * that passes the filters. SpawnRow takes a pooled copy of the row prefab under the table content
 * and colours it by the kicker's position. It shows a lent badge, the transfer-mark tint, an
 * editable squad number, the portrait and the season statistics, then wires the row button to the
 * kicker spec sheet.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class for the spawns of the Performance squad proof of concept V1.0
/// </summary>
public class PerformanceSquadView : SquadView
{
    /// <summary>
    /// Spawns a player row on the PerformanceSquadView
    /// </summary>
    public override GameObject SpawnRow(Kicker k, int index, List<Kicker> kickers)
    {
        PerformanceSquadTableRow row = GUIUtilities.SpawnGUI(TableRowPrefab, true, TableContent).GetComponent<PerformanceSquadTableRow>();
        // The fresh prefab's button colour is stored before any tinting and is overwritten on
        // every spawn; unmarked rows fall back to it.
        initialRowColor = row.RowButton.targetGraphic.color;

        row.GetComponent<Image>().color = GetColorFromKickerPosition(k.Position, 1);
        row.SquadNumberBackgroundLight.color = GetColorGradientFromKickerPosition(k.Position)[0];
        row.SquadNumberBackgroundDark.color = GetColorGradientFromKickerPosition(k.Position)[1];

        row.LentKickerBG.SetActive(false);
        // The badge appears only when IsCurrentlyLent returns true and also sets owner true; the
        // logo shown is that of the current contract's club.
        if (k.IsCurrentlyLent(out bool owner) & owner)
        {
            row.LentClubrest.transform.gameObject.SetActive(true);
            row.LentClubrest.SetImage(k.GetCurrentContract().CurrentClub.TeamLogo);
            row.LentKickerBG.SetActive(true);
        }

        row.RowButton.targetGraphic.color = TransferChecks.IsMarkedForTransfer(k) ? markedForTransferRowColor : initialRowColor;

        //Squadnumber
        row.SquadNumberInput.text = k.SquadNumber.ToString();

        row.SquadNumberInput.onEndEdit.AddListener(delegate (string x) {
            // The typed text is parsed as a whole number, and anything above 99 becomes 99 (e.g.
            // "120" → 99). The table is then rebuilt together with the squad list so both kickers
            // in a swap show their new numbers.
            k.CurrentClub.SquadNumbers.CheckAndSwapKickerNumber(k, int.Parse(x) > 99 ? 99 : int.Parse(x));
            UpdateSquadTable(true);
        });

        //Other Stats
        row.KickerPortrait.enabled = false;
        // The portrait Image is disabled first; the generator builds the portrait under its
        // transform instead.
        PortraitGenerator.instance.CreatePortrait(k, row.KickerPortrait.transform, PortraitGenerator.PortraitSize.Small);

        row.KickerName.text = k.GetFullFormattedName();
        row.KickerPosition.text = SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(k.newPosition), LocalizationManager.Category.Words);
        row.Age.SetText(k.Age);
        row.Nationality.SetFlag(k.NativeCountry);
        row.KickerStrength.SetText(k.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        row.YellowCard.SetText(k.Statistics.GetCurrentYellowCards());
        row.YellowRedCard.SetText(k.Statistics.GetCurrentYellowRedCards());
        row.RedCard.SetText(k.Statistics.GetCurrentRedCards());
        int kickerGoals = k.Statistics.GetGoals();
        row.Goals.SetText(kickerGoals);
        row.Assists.SetText(k.Statistics.GetAssists());
        row.MatchesPlayed.SetText(k.Statistics.GetMatchesPlayed());
        row.TimePlayed.SetText(k.Statistics.GetMinutesPlayed());
        // Only colorCode is shown; it fills the Mark cell.
        k.Statistics.GetSeasonalCombinedAverageRating(out string colorCode, out float seasonalRatingOfKicker, out bool doShowMark);
        row.Mark.SetText(colorCode);
        row.SubstitutionIn.SetText(k.Statistics.GetInSubstitutions());
        row.SubstitutionOut.SetText(k.Statistics.GetOutSubstitutions());
        // Zero goals shows 0 instead of dividing; e.g. 450 minutes with 5 goals gives 90.
        row.MinutesPerGoal.SetText(kickerGoals == 0 ? 0 : k.Statistics.GetMinutesPlayed() / k.Statistics.GetGoals());

        // Gets the same list and index that ShowClubKickers passed in.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kickers, index, row.RowButton);

        return row.gameObject;
    }
}
