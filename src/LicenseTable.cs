/*
 * Builds a table of stadium license requirements for the current user's club, with one row per
 * criterion and one column per league. Start caches the license data, the user's club and the
 * license manager, then calls InitializeGUI. InitializeGUI indexes the league entries and spawns
 * the one block of rows that tableState selects. Each spawned row goes through
 * SetRowContentFromIndex, which shades it and dispatches by index to a Set* method. That method
 * writes the category label, then for each league passes a text and the bool from LMgr.CheckValue
 * to SetRowLeagueText, which fills and colours that league's cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LicenseTable : MonoBehaviour {
    /// <summary>
    /// Picks the block of rows to build; SetRowContentFromIndex maps StadiumSize to indices 0–3,
    /// Interior to 4–12 and Environment to 13–15.
    /// </summary>
    enum LicensesTable {
        StadiumSize,
        Environment,
        Interior
    };
    /// <summary>
    /// Set in the Inspector and read once, in InitializeGUI; changing it afterwards does not
    /// rebuild the rows.
    /// </summary>
    [SerializeField] LicensesTable tableState = LicensesTable.Environment;
    /// <summary>
    /// Parent transform under which every row instance is spawned.
    /// </summary>
    public Transform RowAnchor;
    /// <summary>
    /// Row prefab; each instance is expected to carry a LicenseRow component and an Image, which
    /// SetRowContentFromIndex tints.
    /// </summary>
    public GameObject LicenseRow;
    /// <summary>
    /// Collects each spawned row's GameObject in spawn order.
    /// </summary>
    private List<GameObject> Rows = new List<GameObject>();
    private LicenseContainer Container;
    /// <summary>
    /// League entry by league id, for lookup inside the per-criterion loops.
    /// </summary>
    private Dictionary<RulesStore.LeagueID, LicenseLeagueData> DataDict = new Dictionary<RulesStore.LeagueID, LicenseLeagueData>();
    /// <summary>
    /// League ids in the order of Container.Data, which sets the order in which the columns are
    /// written.
    /// </summary>
    private List<RulesStore.LeagueID> DataIDs = new List<RulesStore.LeagueID>();
    private Club UserClub;
    private LicenseManager LMgr;
    /// <summary>
    /// The three lookups come before InitializeGUI because every row method reads UserClub, LMgr
    /// and the league tables built from Container.
    /// </summary>
    private void Start() {
        Container = GameDesignData.LicensesData;
        UserClub = GameManager.Instance.GetClubOfCurrentUser();
        LMgr = GameManager.Instance.LicenseMgr;
        InitializeGUI();
    }
    public void InitializeGUI() {
        // Each league may occur only once in Container.Data, because Dictionary.Add throws on a
        // repeated key; a second call to InitializeGUI adds the same keys again and throws the
        // same way.
        for (int i = 0; i < Container.Data.Count; i++) {
            DataIDs.Add(Container.Data[i].League);
            DataDict.Add(Container.Data[i].League, Container.Data[i]);
        }
        // Only one block is built per table; a state with no case spawns no rows.
        switch (tableState) {
            case LicensesTable.StadiumSize:
                ShowStadiumSize();
                break;
            case LicensesTable.Environment:
                ShowEnvironment();
                break;
            case LicensesTable.Interior:
                ShowInterior();
                break;
        }
    }
    private void ShowStadiumSize() {
        // Indices 0 to 3 are the viewer, seat, roofed seat and VIP seat rows.
        for (int i = 0; i < 4; i++) {
            LicenseRow row = GUIUtilities.SpawnGUI(LicenseRow, true, RowAnchor).GetComponent<LicenseRow>();
            SetRowContentFromIndex(i, row);
            Rows.Add(row.gameObject);
        }
    }
    void SetViewer(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Viewer"));
        for (int i = 0; i < DataIDs.Count; i++) {
            // Stadium-size rows print each league's own required number, and CheckValue gets that
            // requirement first and the club's actual figure, here the stadium size, second.
            SetRowLeagueText(row, DataIDs[i], DataDict[DataIDs[i]].ViewerCount.ToString(),
                            LMgr.CheckValue(DataDict[DataIDs[i]].ViewerCount, UserClub.Stadium.Size)
                            );
        }
    }
    void SetSeatCount(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("SeatAmount"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], DataDict[DataIDs[i]].SeatCount.ToString(),
                            LMgr.CheckValue(DataDict[DataIDs[i]].SeatCount, UserClub.Stadium.GetTotalSeatCapacity())
                            );
        }
    }
    void SetRoofedSeatPercentage(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("RoofedSeatPercentage"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            // The required roofed seat count is the total capacity in hundreds times the league's
            // percentage. Capacity 2000 and 25 % give (2000/100)*25 = 500, which is compared with
            // the seats from GetTotalSeatAmountBySetting(true, true).
            SetRowLeagueText(row, DataIDs[i], DataDict[DataIDs[i]].RoofedSeatPercentage.ToString() + " %",
                            LMgr.CheckValue((UserClub.Stadium.GetTotalSeatCapacity()/100)* DataDict[DataIDs[i]].RoofedSeatPercentage, UserClub.Stadium.GetTotalSeatAmountBySetting(true, true))
                            );
        }
    }

    void SetVIPSeatCount(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("VIPSeatAmount"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], DataDict[DataIDs[i]].VIPSeatCount.ToString(),
                            LMgr.CheckValue(DataDict[DataIDs[i]].VIPSeatCount, UserClub.Stadium.GetNumberOfVIPSeats())
                            );
        }
    }
    private void ShowInterior() {
        // Nine rows, indices 4 to 12, running from security through speakers.
        for (int i = 4; i < 4 + 9; i++) {
            LicenseRow row = GUIUtilities.SpawnGUI(LicenseRow, true, RowAnchor).GetComponent<LicenseRow>();
            SetRowContentFromIndex(i, row);
            Rows.Add(row.gameObject);
        }
    }
    void SetSecurity(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Security"));
        for (int i = 0; i < DataIDs.Count; i++) {
            // Unlike the stadium-size rows, the cell text is the club's current level, so every
            // league column shows the same word. Only the colour varies, from comparing each
            // league's SecurityLevel with the club's total security type.
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.SectorComponentID.Security.GetLocalizationKey(UserClub.Stadium.GetTotalSecurityType())),
                LMgr.CheckValue(DataDict[DataIDs[i]].SecurityLevel, UserClub.Stadium.GetTotalSecurityType())
                );
        }
    }

    void SetFloodlight(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Floodlights"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            // The same CurrentStage value picks both the localized label and the number compared
            // with the league's FloodlightLevel; the other interior rows follow this pattern with
            // their own interior id.
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Floodlights.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Floodlights].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].FloodlightLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Floodlights].CurrentStage)
                );
        }
    }

    void SetSanitation(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Sanitation"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Restrooms.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Restrooms].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].ToiletLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Restrooms].CurrentStage)
                );
        }
    }

    void SetPitchSurface(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("PitchSurface"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.PitchSurfaces.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.PitchSurfaces].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].PitchSurfaceLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.PitchSurfaces].CurrentStage)
                );
        }
    }

    void SetScoreboard(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Scoreboard"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Scoreboards.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Scoreboards].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].ScoreBoardLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Scoreboards].CurrentStage)
                );
        }
    }

    void SetSideLines(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Sidelines"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Sidelines.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Sidelines].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].SidelineLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Sidelines].CurrentStage)
                );
        }
    }

    void SetDugout(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Dugouts"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Dugouts.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Dugouts].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].DugoutLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Dugouts].CurrentStage)
                );
        }
    }

    void SetCatering(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Catering"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Caterings.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Caterings].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].CateringLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Caterings].CurrentStage)
                );
        }
    }

    void SetSpeaker(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Speakers"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.InteriorID.Speakers.GetLocalizationKey(UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Speakers].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].SpeakerLevel, UserClub.Stadium.Interior[StadiumSpace.Stadium.InteriorID.Speakers].CurrentStage)
                );
        }
    }

    private void ShowEnvironment() {
        // Three rows, indices 13 to 15: parking, youth academy and training.
        for (int i = 13; i < 13 + 3; i++) {
            LicenseRow row = GUIUtilities.SpawnGUI(LicenseRow, true, RowAnchor).GetComponent<LicenseRow>();
            SetRowContentFromIndex(i, row);
            Rows.Add(row.gameObject);
        }
    }
    private void SetParking(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Parking"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            // Environment rows read the stage from Stadium.Buildings instead of Stadium.Interior,
            // otherwise matching the interior rows.
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.BuildingID.Parking.GetLocalizationKey(UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.Parking].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].ParkingLevel, UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.Parking].CurrentStage)
                );
        }
    }

    private void SetYouthAcademy(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("YouthAcademy"));
        for (int i = 0; i < DataIDs.Count; i++) {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.BuildingID.YouthAcademy.GetLocalizationKey(UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].YouthAcademyLevel, UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.YouthAcademy].CurrentStage)
                );
        }
    }

    private void SetTraining(LicenseRow row) {
        row.Category.SetText(SettingsService.GetLocalizedWord("Training"));
        for (int i = 0; i < DataIDs.Count; i++)
        {
            SetRowLeagueText(row, DataIDs[i], SettingsService.GetLocalizedWord(StadiumSpace.Stadium.BuildingID.TrainingFacility.GetLocalizationKey(UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.TrainingFacility].CurrentStage)),
                LMgr.CheckValue(DataDict[DataIDs[i]].TrainingLevel, UserClub.Stadium.Buildings[StadiumSpace.Stadium.BuildingID.TrainingFacility].CurrentStage)
                );
        }
    }

    void SetRowContentFromIndex(int index, LicenseRow row) {
        // Even indices get the gray background, so rows alternate. In the interior block, 4, 6, 8,
        // 10 and 12 are gray while 5, 7, 9 and 11 keep the prefab colour; the environment block
        // starts at 13, so its first row is not gray.
        if (index % 2 == 0) {
            row.GetComponent<Image>().color = GameDesignData.Colors.GuiBase.Gray;
        }
        // An index with no case gets neither a category nor any league text.
        switch (index) {
            case 0: //viewer
                SetViewer(row);
                break;
            case 1: //seat count
                SetSeatCount(row);
                break;
            case 2: //roofed seat percentage
                SetRoofedSeatPercentage(row);
                break;
            case 3: //VIP seat count
                SetVIPSeatCount(row);
                break;
            case 4: //Security
                SetSecurity(row);
                break;
            case 5: //Floodlights
                SetFloodlight(row);
                break;
            case 6: //Sanitation
                SetSanitation(row);
                break;
            case 7: //Pitch surface
                SetPitchSurface(row);
                break;
            case 8: //Scoreboard 
                SetScoreboard(row);
                break;
            case 9: //Sideline
                SetSideLines(row);
                break;
            case 10: //Dugout
                SetDugout(row);
                break;
            case 11: //Catering
                SetCatering(row);
                break;
            case 12: //Speaker
                SetSpeaker(row);
                break;
            case 13: //Parking
                SetParking(row);
                break;
            case 14: //Youth Academy
                SetYouthAcademy(row);
                break;
            case 15: //Training
                SetTraining(row);
                break;
        }
    }
    /// <summary>
    /// Writes text into the column for league id, and for leagues that pass the comparison below,
    /// colours it by licenseState.
    /// </summary>
    void SetRowLeagueText(LicenseRow row, RulesStore.LeagueID id, string text, bool licenseState) {
        CellComponentText cellToSet = null;
        // Each id must be one of these five leagues; no other id has a column, and cellToSet stays
        // null.
        switch (id) {
            case RulesStore.LeagueID.FirstLeague:
                cellToSet = row.League01;
                break;
            case RulesStore.LeagueID.SecondLeague:
                cellToSet = row.League02;
                break;
            case RulesStore.LeagueID.ThirdLeague:
                cellToSet = row.League03;
                break;
            case RulesStore.LeagueID.FourthLeague:
                cellToSet = row.League04;
                break;
            case RulesStore.LeagueID.FifthLeague:
                cellToSet = row.League05;
                break;
        }
        cellToSet.SetText(text);
        // Colour is set only when the club's current league type compares less than or equal to
        // id. Other cells keep whatever text colour they had, so a cell's colour depends on where
        // the club plays as well as on licenseState.
        if (UserClub.CurrentLeague.Type <= id) {
            if (licenseState) {
                cellToSet.SetTextColor(GameDesignData.Colors.GuiBase.InGameTextColorFulfilledLicenses);
            }
            else {
                cellToSet.SetTextColor(GameDesignData.Colors.GuiBase.InGameTextColorUnfulfilledLicenses);
            }
        }
    }
}
