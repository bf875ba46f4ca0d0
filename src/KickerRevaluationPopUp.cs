/*
 * Builds a popup table that rerolls the strength of every kicker in the current user's club, then
 * writes the rolled values back onto the kickers. InitializeGUI caches the club, creates the
 * KickerToNewStrength map, fills the table and starts FadeInResults. FadeInResults copies each
 * mapped value into Kicker.Strength and recalculates the league average. For each kicker, SpawnRow
 * rolls a form-based change. Kickers aged 25 or younger, or 30 or older, also get a talent/age
 * change that builds on the first result, and the final value goes into the map. Spawned rows are
 * kept in a list so FillTable can destroy and rebuild them.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DorlaRen.Math;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class KickerRevaluationPopUp : MonoBehaviour, IPopUp
{

    public PopUpManager Manager { get; set; }

    [SerializeField]
    private Transform TableAnchor;

    [SerializeField]
    private GameObject RowPrefab;

    [SerializeField]
    private Button CloseButton;

    [SerializeField]
    private TextMeshProUGUI headerTitle;

    private Club curClub;
    /// <summary>
    /// A non-empty list tells FillTable that rows already exist under TableAnchor and must be
    /// destroyed before new ones are spawned.
    /// </summary>
    private List<LevelUpRowLib> rows = new List<LevelUpRowLib>();
    /// <summary>
    /// Holds the final rolled strength per kicker. SpawnRow fills it and SetResultStrengthInKicker
    /// applies it. It must be empty before a refill, because SpawnRow inserts with Add, which
    /// throws if the kicker is already a key.
    /// </summary>
    private Dictionary<Kicker, int> KickerToNewStrength;

    public enum LevelUpReasons
    {
        TalentAndAge,
        Form,
        Injury,
        Participations,
        PositionBonus,
        HourOfGlory
    }

    /// <summary>
    /// The order is required: curClub must be set before the header and FillTable read it, and the
    /// map must exist before FillTable adds to it. StartCoroutine runs FadeInResults up to its
    /// first yield at once, so the strengths are applied during this call.
    /// </summary>
    public void InitializeGUI()
    {
        Manager = GUIManager.Instance.PopUpMgr;
        curClub = GameManager.Instance.GetClubOfCurrentUser();
        KickerToNewStrength = new Dictionary<Kicker, int>();
        CloseButton.onClick.AddListener(() => { Manager.DespawnPopUp(); });
        headerTitle.text = SettingsService.GetLocalizedWord("RevaluationBonus") + " " + curClub.Name;
        FillTable();
        StartCoroutine(FadeInResults());
    }

    /// <summary>
    /// Rerolls and redraws the table but does not apply the new values to the kickers. The map is
    /// cleared first so that Add in SpawnRow does not throw for kickers already present.
    /// </summary>
    public void UpdateTable()
    {
        KickerToNewStrength.Clear();
        FillTable();
    }

    #region Helper
    /// <summary>
    /// Fills one row and rolls the kicker's new strength in up to two steps. Each step passes the
    /// previous result to GetNewStrength, so the two changes can stack.
    /// </summary>
    private void SpawnRow(Kicker kicker)
    {
        // The sign of this 52-week form average decides whether the form step raises or lowers
        // strength.
        var formAverageOfLastWeeks = (decimal)kicker.GetFormAverageOf52Weeks();
        var rowLib = Instantiate(RowPrefab, TableAnchor).GetComponent<LevelUpRowLib>();
        rowLib.Border.color = GetColorFromKickerPosition(kicker.Position);
        rowLib.Name.text = kicker.GetFullFormattedName();
        rowLib.Position.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        rowLib.Age.text = kicker.Age.ToString();
        rowLib.Form.text = kicker.Form.ToString();
        rowLib.AvgForm.text = formAverageOfLastWeeks.ToString();
        rowLib.OldStrength.text = kicker.GetDisplayValue();
        rowLib.Reason.text = SettingsService.GetLocalizedWord("Form");

        if (rowLib.Portrait != null) PortraitGenerator.instance.CreatePortrait(kicker, rowLib.Portrait.transform, PortraitGenerator.PortraitSize.Small);
        // In the thirteen strength system a successful step moves strength by exactly 1. Otherwise
        // the step is 4 to 12, because Range(int, int) excludes its upper bound.
        var strengthAdd = GameManager.Instance.GetCurrentUser().StrengthSystem == CoreSystem.StrengthSystems.thirteen ? 1 : UnityEngine.Random.Range(4, 13);
        var result = GetFormChance(formAverageOfLastWeeks);
        // The sign is shown as "+" only for a positive average; an average of zero shows "-",
        // matching GetNewStrength, which subtracts on zero.
        rowLib.Chance.text = $"{result}% {SettingsService.GetLocalizedWord("At")}{(formAverageOfLastWeeks > 0 ? " +" : " -")}{strengthAdd}";

        // Example: strength 50, chance 60, average 3.5, step 7. A roll of 1 to 59 gives 57; a roll
        // of 60 to 100 leaves 50.
        var newStrength = GetNewStrength(kicker.Strength, result, formAverageOfLastWeeks, strengthAdd);
        rowLib.NewStrength.text = ((float)newStrength).GetDisplayValue();

        KickerToNewStrength.Add(kicker, newStrength);

        // Kickers aged 26 to 29 get only the form step. All others get a second line in the
        // Reason, Chance and NewStrength cells.
        if (IsKickerInEvolvingAge(kicker) || IsKickerInDeclineAge(kicker))
        {
            // A newline is added before each second entry so the two steps appear as two stacked
            // lines in every cell.
            rowLib.Reason.text += (string.IsNullOrEmpty(rowLib.Reason.text) ? "" : "\n");
            rowLib.Chance.text += (string.IsNullOrEmpty(rowLib.Chance.text) ? "" : "\n");
            rowLib.NewStrength.text += (string.IsNullOrEmpty(rowLib.NewStrength.text) ? "" : "\n");

            rowLib.Reason.text += $"{SettingsService.GetLocalizedWord("Talent")} / {SettingsService.GetLocalizedWord("Age")}";
            int ageChance;
            if (IsKickerInEvolvingAge(kicker))
            {
                ageChance = GetAgeChance(kicker.Age);
                // The talent step raises strength when the remapped talent exceeds 20 and lowers
                // it otherwise. talentValue is passed as the sign argument of GetNewStrength.
                var talentValue = GetTalentChance(kicker.Talent) > 20 ? 1 : -1;
                // After the clamp to 1..100, a chance of 1 can never pass, because the roll in
                // GetNewStrength is at least 1 and the test is strictly greater.
                ageChance = Mathf.Min(100, Mathf.Max(ageChance, 1));
                // The step size is rolled again, so the age step can differ in size from the form
                // step.
                strengthAdd = GameManager.Instance.GetCurrentUser().StrengthSystem == CoreSystem.StrengthSystems.thirteen ? 1 : UnityEngine.Random.Range(4, 13);
                newStrength = GetNewStrength(newStrength, ageChance, talentValue, strengthAdd);
                rowLib.Chance.text += $"{ageChance}% {SettingsService.GetLocalizedWord("At")} {(talentValue > 0 ? "+" : "-")}{strengthAdd}";
                rowLib.NewStrength.text += ((float)newStrength).GetDisplayValue();
                // Replaces the form-only value with the chained result, so the map holds the value
                // after both steps.
                KickerToNewStrength[kicker] = newStrength;
            }
            else
            {
                // This branch handles ages 30 and up. It uses the same calculation, but
                // GetAgeChance maps those ages from its older range.
                var ageValue = GetAgeChance(kicker.Age);
                var talentValue = GetTalentChance(kicker.Talent) > 20 ? 1 : -1;
                ageValue = Mathf.Min(100, Mathf.Max(ageValue, 1));
                strengthAdd = GameManager.Instance.GetCurrentUser().StrengthSystem == CoreSystem.StrengthSystems.thirteen ? 1 : UnityEngine.Random.Range(4, 13);
                newStrength = GetNewStrength(newStrength, ageValue, talentValue, strengthAdd);
                rowLib.Chance.text += $"{ageValue}% {SettingsService.GetLocalizedWord("At")} {(talentValue > 0 ? "+" : "-")}{strengthAdd}";
                rowLib.NewStrength.text += ((float)newStrength).GetDisplayValue();
                KickerToNewStrength[kicker] = newStrength;
            }
        }
        // Connects the row button to the kicker's spec sheet, passing the club's kicker list and
        // this kicker's index in it.
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(curClub.Kickers, curClub.Kickers.IndexOf(kicker), rowLib.rowButton);
        rows.Add(rowLib);
    }

    /// <summary>
    /// Rolls 1 to 100 and applies the change only when chance is strictly greater, so a chance c
    /// succeeds with probability (c-1)/100. A positive aform adds rndStrengthAdd; zero or negative
    /// subtracts it. Example: current 50, chance 40, aform -1, add 5 gives 45 on a roll of 1 to 39
    /// and 50 otherwise.
    /// </summary>
    private int GetNewStrength(int currentStrenght, int chance, decimal aform, int rndStrengthAdd)
    {
        var rndvalue = UnityEngine.Random.Range(1, 101);
        if (chance > rndvalue)
        {
            return currentStrenght + (aform > 0 ? rndStrengthAdd : -rndStrengthAdd);
        }
        return currentStrenght;
    }

    private bool IsKickerInEvolvingAge(Kicker kicker)
    {
        if (kicker.Age > 25) return false;
        return true;
    }

    private bool IsKickerInDeclineAge(Kicker kicker)
    {
        if (kicker.Age < 30) return false;
        return true;
    }

    private int GetFormChance(decimal aform)
    {
        // Takes the absolute average, subtracts a random 0 to 4 and clamps the result to 1..10.
        // Example: an average of -6 with an offset of -2.5 gives 3.5 before remapping. Because the
        // absolute value is used, good and bad form give equal chances.
        var result = Mathf.Min(10f, Mathf.Max(Mathf.Abs((float)aform) + UnityEngine.Random.Range(-4f, 0f), 1f));
        return Mathf.RoundToInt(MathExtension.RemapRange(result, 0f, 10f, 0f, 100f));
    }

    private int GetTalentChance(int talent)
    {
        return Mathf.RoundToInt((float)MathExtension.RemapRange(talent, 1, 10, 0, 100));
    }

    private int GetAgeChance(int age)
    {
        // The two age groups use different source ranges: 25..60 for ages 30 and up, and 16..40
        // for ages 25 and below. Ages 26 to 29 get 1, but SpawnRow never asks for them.
        if (age >= 30) return Mathf.RoundToInt((float)MathExtension.RemapRange(age, 25, 60, 0, 100));
        else if (age <= 25) return Mathf.RoundToInt((float)MathExtension.RemapRange(age, 16, 40, 0, 100));
        else return 1; // should not be here.
    }

    #endregion kicker correction

    #region DevOptions to change Strenght
    private IEnumerator FadeInResults()
    {
        // Strengths are applied before the wait on DevOptions, so closing the popup early does not
        // undo them.
        SetResultStrengthInKicker();
        yield return DevOptions.CloseKickerLevelUpPopUp(CloseButton);

        yield return null;
    }

    /// <summary>
    /// Commits each rolled value to its kicker, then recomputes the league average because club
    /// strengths have changed.
    /// </summary>
    private void SetResultStrengthInKicker()
    {
        foreach (var item in KickerToNewStrength)
        {
            item.Key.Strength = item.Value;
        }
        Utils.LeagueHelper.CalculateLeagueAverageStrength(curClub.CurrentLeague);
    }
    #endregion

    private void FillTable()
    {
        // destroy
        if (rows != null && rows.Count > 0)
        {
            var children = new List<Transform>();
            // GetComponentInChildren<Transform> returns TableAnchor's own Transform, so this loop
            // walks its direct children. They are collected first and destroyed in a separate
            // loop.
            foreach (Transform child in TableAnchor.GetComponentInChildren<Transform>())
            {
                children.Add(child);
            }

            for (int i = 0; i < children.Count; i++)
            {
                Destroy(children[i].gameObject);
            }
            children.Clear();
            rows.Clear();
        }

        // spawn
        var kickers = curClub.Kickers;
        // Spawns one row per club kicker, in list order.
        foreach (var kicker in kickers)
        {
            SpawnRow(kicker);
        }
    }

    public void DeactivatedCloseButton()
    {
        CloseButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any position without its own case gets black.
    /// </summary>
    private Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        switch (pos)
        {
            case Kicker.Positions.Goalkeeper:
                return GameDesignData.Colors.GuiBase.Goalkeeper;

            case Kicker.Positions.Defense:
                return GameDesignData.Colors.GuiBase.Defense;

            case Kicker.Positions.Midfield:
                return GameDesignData.Colors.GuiBase.Midfield;

            case Kicker.Positions.Forward:
                return GameDesignData.Colors.GuiBase.Forward;

            default:
                return Color.black;
        }
    }
}
