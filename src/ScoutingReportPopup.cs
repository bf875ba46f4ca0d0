/*
 * Shows the kickers found by a scout mission as a sortable table of pooled rows. InitializePopUp
 * fills the title and description, strips null results from the mission's list in place, hands
 * that list to the sorting helper and builds the rows. Afterwards, each time the helper raises
 * ListUpdater, UpdateKickerList tears the rows down and rebuilds them in the helper's sorted
 * order. Close and Okay only despawn the popup, while Delete removes the mission through the
 * scouting manager, despawns and then runs the optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;

public class ScoutingReportPopup : MonoBehaviour, IPopUp
{

    [SerializeField]
    TextMeshProUGUI titleText;
    [SerializeField]
    TextMeshProUGUI descriptionText;


    [SerializeField]
    GameObject contentTable;
    [SerializeField]
    GameObject cellTemplate;

    [SerializeField]
    Button closeButton;
    [SerializeField]
    Button okayButton;
    [SerializeField]
    Button deleteButton;

    [SerializeField]
    TableSortingHelperKickers sortingHelper;

    /// <summary>
    /// Rows currently spawned into contentTable; UpdateKickerList returns them to the pool and
    /// refills the list on every rebuild.
    /// </summary>
    List<GameObject> rowList = new List<GameObject>();

    ScoutMission currentScoutMission;
    Scout currentScout;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI() 
    {

    }

    /// <summary>
    /// Must run before the popup is used, because it assigns Manager, which UpdateKickerList and
    /// all three button handlers call. Null results are removed from scoutMission.ResultList
    /// itself, so the mission keeps the cleaned list.
    /// </summary>
    public void InitializePopUp(ScoutMission scoutMission, Scout scout, Action onDeleteCallback = null)
    {
        Manager = GUIManager.Instance.PopUpMgr;

        titleText.text = SettingsService.GetLocalizedWord("ScoutingReport");

        descriptionText.text = SettingsService.GetLocalizedText("ScoutingReport_ScoutMessage", LocalizationManager.Category.Phrases);
        // XXX in the localized message becomes the scout's first and last name, and YYY becomes
        // the number of results.
        descriptionText.text = descriptionText.text.Replace("XXX", scout.FirstName + " " + scout.LastName);
        descriptionText.text = descriptionText.text.Replace("YYY", scoutMission.ResultList.Count.ToString());

        currentScoutMission = scoutMission;
        currentScout = scout;

        // Indexes of null entries are gathered first, in ascending order, because removing inside
        // this loop would shift later items and skip some of them.
        List<int> removeList = new List<int>();
        for (int i = 0; i < currentScoutMission.ResultList.Count; i++)
        {
            if (currentScoutMission.ResultList[i] == null)
            {
                removeList.Add(i);
            }
        }

        if (removeList.Count > 0)
        {
            // Removing from the highest stored index down keeps the remaining indexes valid. With
            // nulls at 1 and 3, index 3 goes first and then 1, and the entry that was at 2 is
            // untouched.
            for (int i = removeList.Count; i > 0; --i)
            {
                currentScoutMission.ResultList.RemoveAt(removeList[i - 1]);
            }
        }

        List<Kicker> scoutingReportKickerList = currentScoutMission.ResultList;
        // The same list object serves as both the raw and the sorted source, so the table starts
        // in the mission's result order until the helper re-sorts.
        sortingHelper.SetRawKickerList(scoutingReportKickerList, false);
        sortingHelper.SetSortedKickerList(scoutingReportKickerList);
        // Any later re-sort raised by the helper rebuilds the table through this handler.
        sortingHelper.ListUpdater += delegate { UpdateKickerList(); };

        UpdateKickerList();

        closeButton.onClick.AddListener(
            () => 
            {
                Manager.DespawnPopUp();
            }
        );

        okayButton.onClick.AddListener(
            () => 
            {
                Manager.DespawnPopUp();
            }
        );

        deleteButton.onClick.AddListener(
            () => 
            {
                // The mission is deleted before the popup despawns, and the caller's callback runs
                // last, after both.
                GameManager.Instance.ScoutingMgr.MissionHandler.DeleteScoutMission(scoutMission);
                Manager.DespawnPopUp();
                onDeleteCallback?.Invoke();
            }
        );
    }

    private void UpdateKickerList()
    {
        // Old rows go back to the pool before new ones are spawned, so each rebuild shows one row
        // per kicker.
        if (rowList.Count > 0)
        {
            foreach (GameObject row in rowList)
            {
                Pool.Destroy(row);
            }

            rowList.Clear();
        }

        List<Kicker> sortedKickerList = sortingHelper.GetSortedKickerList();

        foreach (Kicker kicker in sortedKickerList)
        {
            GameObject playerRow = CreatePlayerRow(kicker);

            // The spec-sheet button gets the whole sorted list plus this kicker's position in it,
            // so the sheet opens on this kicker within the table's order. IndexOf returns the
            // first match.
            Manager.SetupKickerSpecSheetButton(sortedKickerList, sortedKickerList.IndexOf(kicker), playerRow.GetComponent<Button>());
            rowList.Add(playerRow);
        }
    }

    private GameObject CreatePlayerRow(Kicker kicker)
    {
        // Spawned under contentTable and named after the kicker's last name.
        GameObject template = GUIUtilities.SpawnGUI(cellTemplate, true, contentTable.transform, "PlayerRow_" + kicker.LastName);
        
        ScoutingReportPlayerCell rowReference = template.GetComponent<ScoutingReportPlayerCell>();
        rowReference.Border.color = GetColorFromKickerPosition(kicker.Position);
        // The face image is switched off, so rows show no portrait.
        rowReference.KickerFace.Image.enabled = false;
        rowReference.Age.SetText(kicker.Age);
        rowReference.Flag.SetFlag(kicker.NativeCountry);
        rowReference.Name.SetText(kicker.GetFullFormattedName());
        rowReference.Strength.SetText(kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));
        rowReference.Talent.SetTalent(kicker.Talent, kicker.IsLegendary);
        rowReference.Position.SetText(SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(kicker.newPosition),LocalizationManager.Category.Tokens));
        rowReference.SidePosition.SetText(GetSidePosDisplayString(kicker));

        return template;
    }

    private string GetSidePosDisplayString(Kicker k)
    {
        // Kickers with no learned side positions show a dash.
        if (k.LearnedSidePositions == null || k.LearnedSidePositions.Count <= 0)
            return "-";

        Tuple<Kicker.NewPositions, Kicker.NewPositions> sSidePos = k.GetSidePositions();
        // Each side position that is not None is localized, and the second is prefixed with " | ".
        // Two positions give "A | B", and only the first gives "A".
        return (sSidePos.Item1 == Kicker.NewPositions.None ? "" : SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(sSidePos.Item1), LocalizationManager.Category.Tokens)) + (sSidePos.Item2 == Kicker.NewPositions.None ? "" : " | " + SettingsService.GetLocalizedText(Kicker.NewPositionToNewPositionLocaKey(sSidePos.Item2), LocalizationManager.Category.Tokens));
    }

    private Color GetColorFromKickerPosition(Kicker.Positions pos)
    {
        // The border color follows the broad position group; any other value gives black.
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
