/*
 * Builds the scouting screen on an instantiated world map, wiring region markers, country meshes
 * and two tables (scouts and regions) so that hovering any of them highlights the same region and
 * clicking opens a region value pop-up. Start fetches the staff and scouting managers, spawns the
 * map and waits one frame before moving the pop-up anchor onto the map canvas and running the
 * setup chain. That chain fills the area-keyed marker and icon-holder dictionaries before the
 * tables that read them are built. Dropping a scout icon onto a region opens a mission pop-up
 * whose callbacks rebuild the scout rows, their icons and the marker counts. OnDestroy hands the
 * pop-up anchor back and removes the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static GameDesignData;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoutingView : MonoBehaviour
{

    /// <summary>
    /// Mission lengths offered for scouting; None marks the drop-zone data packages, which carry no
    /// duration, and GetLocallizedScoutingDuration turns each value into display text.
    /// </summary>
    public enum ScoutingDuration
    {
        None = 0,
        oneWeek = 1,
        twoWeeks = 2,
        oneMonth = 3,
        threeMonths = 4,
        sixMonths = 5,
    }

    #region MEMBERS
    /// <summary>
    /// Prefab for the world map; each opening of this view creates its own copy in worldMap, which
    /// OnDestroy removes.
    /// </summary>
    [SerializeField] GameObject map;
    GameObject worldMap;
    Canvas mapUICanvas;
    List<LocationMarker> mapMarkerList;
    /// <summary>
    /// One marker per scouting area, filled once by fillMarkerDict. Almost every hover and click
    /// closure indexes it by area, so an area without a marker throws KeyNotFoundException when
    /// that closure runs.
    /// </summary>
    Dictionary<ScoutingArea.Area, LocationMarker> Markers = new Dictionary<ScoutingArea.Area, LocationMarker>();

    [Header("other stuff")]
    [SerializeField] GameObject ScoutTablePrefab;
    [SerializeField] Color ActiveLocationMarkerColor;
    [SerializeField] Color ActiveRegionMeshColor;
    [SerializeField] Color ChiefScoutColor;
    [SerializeField] Color ScoutColor;
    [SerializeField] Color LowScoutingReach;
    [SerializeField] Color MediumScoutingReach;
    [SerializeField] Color HighScoutingReach;
    /// <summary>
    /// Row background pair: index 0 is used for even indices and index 1 for odd ones, so the array
    /// needs at least two entries.
    /// </summary>
    [SerializeField] Color[] lightDarkAlternatingColor;
    /// <summary>
    /// Base row button colours, null until the first scout row is spawned and copied from that
    /// prefab instance; the highlight toggle compares against them.
    /// </summary>
    Color? normalBtnRowColor = null;
    Color? highlightedBtnRowColor = null;
    /// <summary>
    /// Spawned scout rows keyed by scout ID, the same keys as ScoutDict, so UpdateScoutTable can
    /// look up each row's scout again.
    /// </summary>
    Dictionary<int, GameObject> ScoutRows = new Dictionary<int, GameObject>();
    Dictionary<ScoutingArea.Area, GameObject> RegionRows = new Dictionary<ScoutingArea.Area, GameObject>();
    /// <summary>
    /// Original material colour of each country mesh, stored per area in the same order as that
    /// region's CountryMeshes, so index j restores mesh j.
    /// </summary>
    Dictionary<ScoutingArea.Area, List<Color>> AreaMapColors = new Dictionary<ScoutingArea.Area, List<Color>>();

    [SerializeField] List<GameObject> WorldMapScoutIconHolder = new List<GameObject>();
    /// <summary>
    /// Every scout icon spawned by SpawnScoutIconsForRegion, both the region-table copy and the map
    /// copy, so ClearScoutIcons can destroy them all before a refresh.
    /// </summary>
    [SerializeField] List<GameObject> RegionTableScoutIconHolder = new List<GameObject>();
    ActiveScoutTableView scoutTable;

    WorldMapScoutingRegions regions;
    /// <summary>
    /// Area whose markers and meshes are kept as they are by the hover recolouring;
    /// RecolorLocaIcons and HighlightRegionMeshes skip it.
    /// </summary>
    ScoutingArea.Area selectedRegion;
    StaffManager StaffMgr;
    ScoutingManager ScoutingMgr;
    /// <summary>
    /// Pop-up anchor that was in place before this view took it over; OnDestroy puts it back.
    /// </summary>
    Transform PopUpMgrAnchorRef;
    Dictionary<int, Scout> ScoutDict;
    /// <summary>
    /// Per-area GameObject, taken from each marker's drop-zone anchor, that holds the scout icons
    /// shown next to that marker on the map.
    /// </summary>
    Dictionary<ScoutingArea.Area, GameObject> ScoutIconHolding;

    #endregion

    void Start()
    {
        // These managers and the scout dictionary must be set before the setup chain runs, since
        // the tables and notifications read them.
        StaffMgr = GameManager.Instance.StaffMgr;
        ScoutingMgr = GameManager.Instance.ScoutingMgr;
        ScoutDict = StaffMgr.GetScouts();
        InitializeScoutingView();
    }

    private void InitializeScoutingView()
    {
        worldMap = Instantiate(map);
        // The starting canvas index and the disabled zoom are passed straight to the map's own
        // components.
        worldMap.GetComponent<WorldMapCanvasSwitch>().SetStartingCanvas(2);
        worldMap.GetComponent<WorldMapCameraControl>().DisableWorldMapZoom(true);
        mapUICanvas = worldMap.GetComponent<WorldMapCanvasSwitch>().UICanvas;
        regions = worldMap.GetComponent<WorldMapScoutingRegions>();
        // The rest of the setup is deferred to the coroutine so it runs at the end of the frame,
        // after the new map has had a frame to start up.
        StartCoroutine(InitializePopUpCanvas());
        
    }

    /// <summary>
    /// Does the same anchor swap as InitializePopUpCanvas, but immediately, without waiting a
    /// frame.
    /// </summary>
    void InstantPopupCanvas()
    {
        PopUpMgrAnchorRef = GUIManager.Instance.PopUpMgr.PopUpAnchor;
        GUIManager.Instance.PopUpMgr.PopUpAnchor = mapUICanvas.transform;
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = true;
    }


    /// <summary>
    /// Order matters: Markers must exist before the holders and notifications read it, the icon
    /// holders must exist before the scout table spawns icons into them, and SetUpTables saves the
    /// mesh colours that the hover handlers in SetupRegionMeshes restore.
    /// </summary>
    void InstantiateAfterLoad()
    {
        mapMarkerList = worldMap.GetComponent<WorldMapScoutingMarker>().GetMarkerList();

        fillMarkerDict();
        SetupTheMarkerToAnchorList();
        UpdateNotifications();
        SetUpTables();
        SetupRegionMeshes();

    }

    IEnumerator InitializePopUpCanvas()
    {
        // Waits for the end of the frame, so the anchor swap and the setup chain happen one frame
        // after Start.
        yield return new WaitForEndOfFrame();

        // The current anchor is remembered first so OnDestroy can restore it; pop-ups opened from
        // here on are placed under the map's UI canvas.
        PopUpMgrAnchorRef = GUIManager.Instance.PopUpMgr.PopUpAnchor;
        GUIManager.Instance.PopUpMgr.PopUpAnchor = mapUICanvas.transform;
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = true;

        InstantiateAfterLoad();
        
    }

    /// <summary>
    /// Gives every country mesh the same hover, exit and click behaviour as its region's marker,
    /// and turns meshes that have a drop zone into scout drop targets for that area.
    /// </summary>
    void SetupRegionMeshes()
    {
        for (int i = 0; i < regions.Regions.Count; i++)
        {
            // Declared inside the loop, so each closure captures its own area rather than a shared
            // loop variable.
            ScoutingArea.Area region = regions.Regions[i].Area;
            for (int j = 0; j < regions.Regions[i].CountryMeshes.Count; j++)
            {
                regions.Regions[i].CountryMeshes[j].GetComponent<MeshHover>().EnterAction = () =>
                {
                    HighlightRegionMeshes(region, true);
                    DisplayAreaName(region, true);
                    RecolorLocaIcons(Markers[region], true);
                };
                regions.Regions[i].CountryMeshes[j].GetComponent<MeshHover>().ExitAction = () =>
                {
                    HighlightRegionMeshes(region, false);
                    DisplayAreaName(region, false);
                    RecolorLocaIcons(Markers[region], false);
                    GUIManager.Instance.ToolTip.HideToolTip();
                };

                regions.Regions[i].CountryMeshes[j].GetComponent<MeshHover>().ClickAction = () =>
                {
                    UnityEngine.Debug.LogWarning("MESH CLICK");
                    // Clicking a mesh behaves exactly like clicking the region's marker button by
                    // invoking that button's listeners.
                    Markers[region].BtnRegion.onClick.Invoke();
                };

                    if (regions.Regions[i].CountryMeshes[j].GetComponent<DraggableElementDropZone>())
                    {
                        // The scout ID of -1 and None duration mark this package as a target area
                        // rather than a scout.
                        regions.Regions[i].CountryMeshes[j].GetComponent<DraggableElementDropZone>().DataPackage = new DraggableScoutingData(-1, GameManager.Instance.Data.ScoutingAreas[regions.Regions[i].Area], ScoutingDuration.None);
                    

                    }
            }
        }

    }

    void fillMarkerDict()
    {
        for (int i = 0; i < mapMarkerList.Count; i++)
        {
            // Dictionary.Add throws ArgumentException if two markers share an area, so the marker
            // list must have one entry per area.
            Markers.Add(mapMarkerList[i].Area, mapMarkerList[i]);
        }
    }

    void SetupTheMarkerToAnchorList()
    {
        ScoutIconHolding = new Dictionary<ScoutingArea.Area, GameObject>();
        foreach (var loc in Markers)
        {
            // The drop zone's anchor is moved out from under the button to the button's parent and
            // shifted 15 local units right, so icons sit beside the marker instead of inside it.
            GameObject holderGO = loc.Value.BtnRegion.GetComponent<DraggableElementDropZone>().dragElementAnchor.gameObject;
            holderGO.transform.SetParent(loc.Value.BtnRegion.transform.parent);
            Vector3 newPos = holderGO.transform.localPosition;
            newPos.x += 15;
            holderGO.transform.localPosition = newPos;
            holderGO.name = "Holder for Icons " + loc.Key.ToString();
            ScoutIconHolding.Add(loc.Key, holderGO);
        }
    }

    /// <summary>
    /// Counts Network missions per area and shows the count on that area's marker. For example, two
    /// Network missions in one area and a Watch mission anywhere give that marker the number 2.
    /// </summary>
    void UpdateNotifications()
    {
        Dictionary<ScoutingArea.Area, int> scoutInRegionCount = new Dictionary<ScoutingArea.Area, int>();
        foreach (var mission in ScoutingMgr.MissionHandler.Missions)
        {
            // only count network missions for count display
            if (mission.Value.missionType == ScoutMission.MissionType.Network)
            {
                if (!scoutInRegionCount.ContainsKey(mission.Value.GetMissionArea()))
                {
                    scoutInRegionCount.Add(mission.Value.GetMissionArea(), 0);
                }
                scoutInRegionCount[mission.Value.GetMissionArea()]++;
            }
        }

        // Only areas with at least one Network mission get DisplayNotification called; other
        // markers are not touched here.
        foreach (var count in scoutInRegionCount)
        {
            DisplayNotification(Markers[count.Key], count.Value);
        }
    }

    void SetUpTables()
    {
        // The table prefab is spawned under the map's UI canvas so it is drawn over the map.
        scoutTable = GUIUtilities.SpawnGUI(ScoutTablePrefab, true, mapUICanvas.transform).GetComponent<ActiveScoutTableView>();
        for (int i = 0; i < mapMarkerList.Count; i++)
        {
            // Each marker button becomes a drop target for its area, with the same -1 scout ID
            // marker package as the meshes and region rows.
            mapMarkerList[i].BtnRegion.transform.GetComponent<DraggableElementDropZone>().DataPackage =
                        new DraggableScoutingData(-1, GameManager.Instance.Data.ScoutingAreas[mapMarkerList[i].Area], ScoutingDuration.None);

        }
        // The region table has to exist before the scout table, because scout rows for Network
        // missions spawn icons into region rows.
        InitializeRegionTable();
        InitializeScoutTable();
        // Saved after InitializeRegionTable has tinted the meshes by scouting reach, so exit
        // handlers restore the reach tint, not the map's imported colours.
        SaveMapColors();

        scoutTable.BtnToggleScoutTable.onClick.AddListener(() =>
        {
            scoutTable.ToggleScoutTable();
        });

        scoutTable.BtnToggleRegionTable.onClick.AddListener(() =>
        {
            scoutTable.ToggleRegionTable();
        });

        foreach (var loc in Markers)
        {
            AddButtonHoverFunctionality(loc.Value, loc.Key);
        }
    }

    /// <summary>
    /// Called only once; a second call would throw on the duplicate area keys already in
    /// AreaMapColors.
    /// </summary>
    void SaveMapColors()
    {
        for (int i = 0; i < regions.Regions.Count; i++)
        {
            AreaMapColors.Add(regions.Regions[i].Area, new List<Color>());
            for (int j = 0; j < regions.Regions[i].CountryMeshes.Count; j++)
            {
                AreaMapColors[regions.Regions[i].Area].Add(regions.Regions[i].CountryMeshes[j].material.color);
            }
        }
    }

    void InitializeRegionTable()
    {
        // The cast of i to an area takes the area values to be 0 through count-1, with 0 the
        // default that gets no row.
        int enumLength = Enum.GetValues(typeof(ScoutingArea.Area)).Length;

        for (int i = 0; i < enumLength; i++)
        {
            //skip the default pick
            if (i == 0) continue;

            // Get values from GameDesignData.ScoutingAreas
            ScoutingArea.Area region = (ScoutingArea.Area)i;

            //Initialize
            RegionRow regionRow = GUIUtilities.SpawnGUI(scoutTable.RegionRow, true, scoutTable.RegionTableContent).GetComponent<RegionRow>();

            // Parity is taken from the enum index, which starts at 1, so the first row gets
            // lightDarkAlternatingColor[1].
            regionRow.Background.color = (i % 2 == 0) ? lightDarkAlternatingColor[0] : lightDarkAlternatingColor[1];
            regionRow.Region.SetText(SettingsService.GetLocalizedWord(region.GetLocalizationKey()));
            regionRow.ScoutingReach.SetText(GameManager.Instance.Data.ScoutingAreas[region].regionCoverage.ToString() + " %");
            // The monthly cost comes from the design data, while coverage comes from the live game
            // data.
            regionRow.MonthlyCost.SetText(GUIUtilities.ConvertDecimalToString((decimal)GameDesignData.Scouting.GetAreaData(region).MonthlyCost, 0));

            regionRow.ScoutDropZone.DataPackage = new DraggableScoutingData(-1, GameManager.Instance.Data.ScoutingAreas[region], ScoutingDuration.None);
            // Each region's meshes are tinted by its current coverage before SaveMapColors records
            // them.
            SetScoutingReachRegionColor(region, GameManager.Instance.Data.ScoutingAreas[region].regionCoverage);

            //add button callback
            regionRow.GetComponent<Button>().onClick.AddListener(() =>
            {
                UnityEngine.Debug.LogWarning("REGION TABLE CLICK");
                // Zooms the map to the region's marker button, then opens the region value pop-up
                // for the same area.
                worldMap.gameObject.GetComponent<WorldMapCameraZoomOnClick>().ZoomInOrZoomOutOnButtonClick(Markers[region].BtnRegion);

                ScoutingAreaData areaData = GameDesignData.Scouting.GetAreaData(region);

                ShowRegionValuePopup(areaData.Region);
            });

            //add hover functionality
            regionRow.GetComponent<UIHover>().EnterAction = () =>
            {
                HighlightRegionMeshes(region, true);
                DisplayAreaName(region, true);
                RecolorLocaIcons(Markers[region], true);

                ScoutingAreaData areaData = GameDesignData.Scouting.GetAreaData(region);

                // Tooltip lines are coverage, then the region's worship, size and potential values
                // as text from the mission handler, each with a localized label.
                GUIManager.Instance.ToolTip.ShowToolTip(
                    SettingsService.Localization.GetLocalizedValue("RegionCoverage", LocalizationManager.Category.Words) + ": " + GameManager.Instance.Data.ScoutingAreas[region].regionCoverage.ToString() + " %" + "\n"
                    + SettingsService.Localization.GetLocalizedValue("Enthusiasm", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Worship) + "\n"
                    + SettingsService.Localization.GetLocalizedValue("Size", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Size) + "\n"
                    + SettingsService.Localization.GetLocalizedValue("Chance", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Potential)
                    , this.mapUICanvas);
            };

            regionRow.GetComponent<UIHover>().ExitAction = () =>
            {
                HighlightRegionMeshes(region, false);
                DisplayAreaName(region, false);
                RecolorLocaIcons(Markers[region], false);

                GUIManager.Instance.ToolTip.HideToolTip();
            };

            // RegionRows.Add throws on a repeated area, which does not happen here since each enum
            // index is visited once.
            RegionRows.Add(region, regionRow.gameObject);
        }
    }

    void InitializeScoutTable()
    {
        int count = 0;
        foreach (var kvp in ScoutDict)
        {
            ScoutRow scoutRow = GUIUtilities.SpawnGUI(scoutTable.ScoutRow, true, scoutTable.ScoutTableContent).GetComponent<ScoutRow>();

            // The base button colours are read from the first spawned row only; later rows reuse
            // the stored pair.
            if (normalBtnRowColor == null || highlightedBtnRowColor == null)
            {
                SetBaseButtonColorsFromPrefab(scoutRow.GetComponent<Button>());
            }

            // count, not the scout ID, drives the alternation, so rows alternate in dictionary
            // enumeration order.
            scoutRow.Background.color = (count % 2 == 0) ? lightDarkAlternatingColor[0] : lightDarkAlternatingColor[1];

            SetDisplayedScoutData(kvp.Key, kvp.Value, scoutRow);
            ScoutRows.Add(kvp.Key, scoutRow.gameObject);

            count++;
        }

        // Runs UpdateNotifications again, a second time during setup, after all scout rows are
        // filled in.
        UpdateNotifications();
    }

    void SetBaseButtonColorsFromPrefab(Button button)
    {
        normalBtnRowColor = button.colors.normalColor;
        highlightedBtnRowColor = button.colors.highlightedColor;
    }


    /// <summary>
    /// Fills one scout row from the scout's current mission, or resets it to dashes and an empty
    /// bar if the scout is free. The mission is looked up by scout.ID, not by the scoutID argument.
    /// </summary>
    void SetDisplayedScoutData(int scoutID, Scout scout, ScoutRow row)
    {
        int staffID = scout.ID;

        // Scout String in case of occupation
        if (scout.Occupied == true)
        {
            // Scout Region in Case of Network and empty string if watching
            ScoutMission mission = ScoutingMgr.MissionHandler.Missions[staffID];
            if (mission.missionType == ScoutMission.MissionType.Network)
            {
                row.Region.SetText(SettingsService.GetLocalizedWord(mission.GetMissionRegion().SArea.GetLocalizationKey()));

                // The area's monthly cost from the design data is what fills this WeeklyCost
                // label.
                row.WeeklyCost.SetText(GUIUtilities.ConvertDecimalToString((decimal)GameDesignData.Scouting.GetAreaData(mission.GetMissionArea()).MonthlyCost, 0));

                // Icons are spawned on every refresh, which is why UpdateScoutTable clears all
                // icons first.
                SpawnScoutIconsForRegion(staffID, mission.GetMissionArea()); // spawn scout icon in region table and map icon

                // The hover and click handlers capture this mission. The hover actions are
                // reassigned on each refresh, and the row's click listeners are cleared before the
                // new one is added.
                row.GetComponent<UIHover>().EnterAction = () =>
                {
                    HighlightRegionMeshes(mission.GetMissionRegion().SArea, true);
                    DisplayAreaName(mission.GetMissionRegion().SArea, true);
                    RecolorLocaIcons(Markers[mission.GetMissionRegion().SArea], true);

                    ScoutingAreaData areaData = GameDesignData.Scouting.GetAreaData(mission.GetMissionRegion().SArea);

                    GUIManager.Instance.ToolTip.ShowToolTip(
                        SettingsService.Localization.GetLocalizedValue("RegionCoverage", LocalizationManager.Category.Words) + ": " + GameManager.Instance.Data.ScoutingAreas[mission.GetMissionRegion().SArea].regionCoverage.ToString() + " %" + "\n"
                        + SettingsService.Localization.GetLocalizedValue("Enthusiasm", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Worship) + "\n"
                        + SettingsService.Localization.GetLocalizedValue("Size", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Size) + "\n"
                        + SettingsService.Localization.GetLocalizedValue("Chance", LocalizationManager.Category.Words) + ": " + GameManager.Instance.ScoutingMgr.MissionHandler.GetRegionValueString(areaData.Potential)
                        , this.mapUICanvas);
                };

                row.GetComponent<UIHover>().ExitAction = () =>
                {
                    HighlightRegionMeshes(mission.GetMissionRegion().SArea, false);
                    DisplayAreaName(mission.GetMissionRegion().SArea, false);
                    RecolorLocaIcons(Markers[mission.GetMissionRegion().SArea], false);

                    GUIManager.Instance.ToolTip.HideToolTip();
                };
               // Removing old listeners first keeps repeated refreshes from stacking click
               // handlers on the same row.
               row.GetComponent<Button>().onClick.RemoveAllListeners();
               row.GetComponent<Button>().onClick.AddListener(() =>
               {
                   Markers[mission.GetMissionRegion().SArea].BtnRegion.onClick.Invoke();
               });
            }
            else if (mission.missionType != ScoutMission.MissionType.Watch && mission.missionType != ScoutMission.MissionType.None)
            {
                // Other active mission types name the target country, looked up through its ISO_3
                // code in the Countries category.
                row.Region.SetText(SettingsService.Localization.GetLocalizedValue(GameManager.Instance.Data.Countries[mission.TargetCountryID].ISO_3, LocalizationManager.Category.Countries));
                row.WeeklyCost.SetText("-");
            }
            else
            {
                row.Region.SetText("-");
                row.WeeklyCost.SetText("-");
            }

            // Watch and None missions have no progress bar; every other type shows passed days
            // against total duration.
            if (mission.missionType != ScoutMission.MissionType.Watch && mission.missionType != ScoutMission.MissionType.None)
            {
                row.RemainingTime.gameObject.SetActive(true);

                // For example 7 passed days of a 28-day mission fill a quarter of the bar and read
                // "7 / 28".
                row.RemainingTime.SetForegroundFillBar(GetProgressValue(mission.GetPassedDays(), mission.GetDuration()));
                row.RemainingTime.BarValue.text = mission.GetPassedDays().ToString() + " / ";
                row.RemainingTime.BarAdditionalValue.text = mission.GetDuration().ToString();
            }
            else
            {
                row.RemainingTime.gameObject.SetActive(false);
            }

            // Rows whose scout is on any mission other than Watch lose their draggable icon.
            if (row.ScoutIcon != null && mission.missionType != ScoutMission.MissionType.Watch)
            {
                Destroy(row.ScoutIcon.gameObject);
            }
        }
        else
        {
            row.Region.SetText("-");
            row.WeeklyCost.SetText("-");
            row.RemainingTime.gameObject.SetActive(false);
            row.RemainingTime.SetForegroundFillBar(0);
            row.RemainingTime.BarValue.text = "0 / ";
            row.RemainingTime.BarAdditionalValue.text = " 0";

        }

        // The name label shows the localized staff type.
        row.ScoutName.SetText(SettingsService.GetLocalizedText(scout.Occupation.ToString(), LocalizationManager.Category.Words));

        if (row.ScoutIcon != null)
        {
            SetUpDraggableElementForScoutRow(staffID, row, scout);
        }
    }

    /// <summary>
    /// Makes the row's scout icon draggable onto region drop zones, toggling both tables while
    /// dragging and opening a mission pop-up on drop.
    /// </summary>
    void SetUpDraggableElementForScoutRow(int scoutID, ScoutRow row, Scout scout)
    {
        int ScoutID = scout.ID;

        DraggableElement dragElement = row.ScoutIcon.GetComponent<DraggableElement>();

        // The dragged package carries the scout's ID, no area and oneMonth as its duration.
        dragElement.InitializeDraggableElement(mapUICanvas.transform, GUIManager.Instance.RefLib.WorldMapUICamera,
            new DraggableScoutingData(ScoutID, null, ScoutingDuration.oneMonth)
        );

        // Both actions start null and are created on the first drop, then kept for every later
        // drop of this element.
        System.Action resetElementAction = null;

        System.Action destroyElementAction = null;

        // Dragging hides or shows both tables by toggling them, and a reset toggles them again to
        // undo that.
        dragElement.OnBeginDragAction = () =>
        {
            scoutTable.ToggleScoutTable();
            scoutTable.ToggleRegionTable();
        };
        dragElement.OnResetAction = () =>
        {
            scoutTable.ToggleScoutTable();
            scoutTable.ToggleRegionTable();
        };

        dragElement.OnDropAction = (DraggableData data) =>
        {

            // The dropped data must carry an area, as the drop zones' packages do;
            // _data.Area.SArea reads it.
            var _data = data as DraggableScoutingData;


            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
            {
                GameObject popUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ScoutMissionPopUp);
                NetworkMissionPopUp popUpControl = popUp.GetComponent<NetworkMissionPopUp>();

                int droppedScoutID = scout.ID;
                ScoutingArea.Area Area = _data.Area.SArea;
                // ??= keeps the first closures created, so later drops pass the same reset and
                // destroy callbacks to the pop-up.
                resetElementAction ??= () =>
                {
                    dragElement.ResetElement();
                    UpdateScoutTable();
                };
                // On a confirmed mission the icon is removed, the table rebuilt, and both tables
                // toggled once more.
                destroyElementAction ??= () =>
                {
                    dragElement.DestroyElement();
                    UpdateScoutTable();
                    scoutTable.ToggleScoutTable();
                    scoutTable.ToggleRegionTable();
                };
                popUpControl.SetupScoutMissionSettings(droppedScoutID, Area, resetElementAction, destroyElementAction);
            });
        };

        RecolorScoutIconInRow(scout, row);
    }

    private void RecolorScoutIconInRow(Scout scout, ScoutRow row)
    {
        if (scout.Occupation == StaffConfigs.StaffType.Chefscout)
        {
            row.ScoutIcon.GetComponentInChildren<Image>().color = ChiefScoutColor;
            // Multiplying by (0.5, 0.5, 0.5, 1) halves the RGB channels and keeps the alpha,
            // giving a darker background of the same colour.
            row.ScoutIconBG.color = ChiefScoutColor * new Color(0.5f, 0.5f, 0.5f);
            return;
        }

        row.ScoutIcon.GetComponentInChildren<Image>().color = ScoutColor;
        row.ScoutIconBG.color = ScoutColor * new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Puts two non-draggable icons for the scout in the area's slots, one in the region row's drop
    /// zone and one beside the map marker; clicking either highlights the scout's row.
    /// </summary>
    void SpawnScoutIconsForRegion(int scoutID, ScoutingArea.Area region)
    {
        #region LazyFunctions
        void SetColor(int id, Image img)
        {
            if (ScoutDict[id].Occupation == StaffConfigs.StaffType.Chefscout)
            {
                img.color = ChiefScoutColor;
                return;
            }
            img.color = ScoutColor;

        }

        void SetupIcon(GameObject icon)
        {
            // Icons here take part in the layout of their holder and carry the scout ID with the
            // area, which OnRegionTableScoutIconClick reads back.
            icon.GetComponent<LayoutElement>().ignoreLayout = false;
            icon.GetComponent<DraggableElement>().isDraggable = false;
            icon.GetComponent<DraggableElement>().SetDataPackage(new DraggableScoutingData(scoutID, GameManager.Instance.Data.ScoutingAreas[region], ScoutingDuration.None));
            icon.GetComponent<UIClick>().OnClickAction = OnRegionTableScoutIconClick;
            SetColor(scoutID, icon.GetComponent<Image>());
            // Both copies go into this one list, so ClearScoutIcons removes map and table icons
            // together.
            RegionTableScoutIconHolder.Add(icon);
        }
        #endregion

        SetupIcon(GUIUtilities.SpawnGUI(scoutTable.ScoutIcon, 
            true, 
            RegionRows[region].GetComponent<RegionRow>().ScoutDropZone.dragElementAnchor));
        SetupIcon(GUIUtilities.SpawnGUI(scoutTable.ScoutIcon, 
            true, 
            ScoutIconHolding[region].transform));
    }

    /// <summary>
    /// Rebuild order: every icon is destroyed first, then each row is redrawn (which spawns new
    /// icons for Network missions), then marker counts are recounted.
    /// </summary>
    void UpdateScoutTable()
    {
        ClearScoutIcons();
        foreach (var row in ScoutRows)
        {
            SetDisplayedScoutData(row.Key, ScoutDict[row.Key], row.Value.GetComponent<ScoutRow>());
        }

        UpdateNotifications();
    }

    void ClearScoutIcons()
    {
        for (int i = 0; i < WorldMapScoutIconHolder.Count; i++)
        {
            Destroy(WorldMapScoutIconHolder[i]);
        }
        WorldMapScoutIconHolder.Clear();

        for (int i = 0; i < RegionTableScoutIconHolder.Count; i++)
        {
            Destroy(RegionTableScoutIconHolder[i]);
        }
        RegionTableScoutIconHolder.Clear();
    }

    /// <summary>
    /// Sets up one map marker's hover and click; the hover does what a region row's hover does but
    /// shows no tooltip.
    /// </summary>
    void AddButtonHoverFunctionality(LocationMarker loc, ScoutingArea.Area r)
    {
        UIHover hover = loc.BtnRegion.GetComponent<UIHover>();
        hover.EnterAction = () =>
        {
            DisplayAreaName(r, true);
            HighlightRegionMeshes(r, true);
            RecolorLocaIcons(loc, true);


        };
        hover.ExitAction = () =>
        {
            DisplayAreaName(r, false);
            HighlightRegionMeshes(r, false);
            RecolorLocaIcons(loc, false);

            GUIManager.Instance.ToolTip.HideToolTip();
        };

        hover.GetComponent<Button>()?.onClick.AddListener(() =>
        {
            ScoutingAreaData areaData = GameDesignData.Scouting.GetAreaData(r);
            // The pop-up opens only when the right mouse button was not pressed or released in
            // this frame.
            if (!Input.GetMouseButtonDown(1) && !Input.GetMouseButtonUp(1))
            {
                ShowRegionValuePopup(areaData.Region);
            }
        });
    }

    #region Map respectively Scouting sight pushbutton visuals
    //changes colors of scout location pushbuttons and region icons
    void RecolorLocaIcons(LocationMarker loc, bool status)
    {
        // On enter, a marker other than the selected region is tinted, its button image hidden and
        // its active-region marker shown; on exit it goes back to white with its alpha kept.
        if (status)
        {
            if (loc.Area != selectedRegion)
            {
                loc.BtnRegion.image.color = ActiveLocationMarkerColor;
                loc.BtnRegion.image.enabled = false;
                loc.ActiveRegionMarker.SetActive(true);
            }
        }
        else
        {

            if (loc.Area != selectedRegion)
            {
                loc.BtnRegion.image.color = new(1f, 1f, 1f, loc.BtnRegion.image.color.a);
                loc.BtnRegion.image.enabled = true;
                loc.ActiveRegionMarker.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets every marker back to white, keeping each alpha, then tints only the marker of
    /// activeArea.
    /// </summary>
    void RecolorLocationMarkers(ScoutingArea.Area activeArea)
    {
        foreach (var marker in Markers)
        {
            marker.Value.BtnRegion.image.color = new(1f, 1f, 1f, marker.Value.BtnRegion.image.color.a);
            if (marker.Key == activeArea)
            {
                marker.Value.BtnRegion.image.color = ActiveLocationMarkerColor;
            }
        }

    }

    //highlights region meshes 
    void HighlightRegionMeshes(ScoutingArea.Area area, bool status)
    {
        // Every call also restores the saved colours of all other regions except the selected one,
        // so at most one hovered region stays highlighted.
        for (int i = 0; i < regions.Regions.Count; i++)
        {
            for (int j = 0; j < regions.Regions[i].CountryMeshes.Count; j++)
            {
                if (regions.Regions[i].Area == area)
                {
                    if (status)
                    {
                        regions.Regions[i].CountryMeshes[j].material.color = ActiveRegionMeshColor;
                    }
                    else
                    {
                        if (selectedRegion != regions.Regions[i].Area)
                        {
                            // Index j is valid because AreaMapColors holds one colour per mesh in
                            // the same order as CountryMeshes.
                            regions.Regions[i].CountryMeshes[j].material.color = AreaMapColors[regions.Regions[i].Area][j];
                        }
                    }
                }
                else
                {
                    if (selectedRegion != regions.Regions[i].Area)
                    {
                        regions.Regions[i].CountryMeshes[j].material.color = AreaMapColors[regions.Regions[i].Area][j];
                    }
                }


            }
        }
    }
    #endregion


    #region Misc Methods
    float GetProgressValue(int passedDays, int Duration)
    {
        // Float division: 14 of 28 days gives 0.5, and a Duration of 0 gives infinity or NaN
        // instead of throwing.
        return (float)passedDays / Duration;
    }

    string GetLocallizedScoutingDuration(ScoutingDuration duration)
    {
        // None and any value outside the enum both give "/"; the rest map to localized timeframe
        // tokens.
        switch (duration)
        {
            case ScoutingDuration.None:
                return "/";
            case ScoutingDuration.oneWeek:
                return SettingsService.Localization.GetLocalizedValue("Timeframe_OneWeek", LocalizationManager.Category.Tokens);
            case ScoutingDuration.twoWeeks:
                return SettingsService.Localization.GetLocalizedValue("Timeframe_TwoWeeks", LocalizationManager.Category.Tokens);
            case ScoutingDuration.oneMonth:
                return SettingsService.Localization.GetLocalizedValue("Timeframe_OneMonth", LocalizationManager.Category.Tokens);
            case ScoutingDuration.threeMonths:
                return SettingsService.Localization.GetLocalizedValue("Timeframe_ThreeMonths", LocalizationManager.Category.Tokens);
            case ScoutingDuration.sixMonths:
                return SettingsService.Localization.GetLocalizedValue("Timeframe_SixMonths", LocalizationManager.Category.Tokens);
            default:
                return "/";
        }
    }
    #endregion

    // upper right ScrollTable
    #region Change In Highlight (Scout / Region)
    private void OnRegionTableScoutIconClick(UnityEngine.EventSystems.PointerEventData ped)
    {
        // The clicked icon's own package holds the scout ID, set in SpawnScoutIconsForRegion.
        DraggableScoutingData data = ped.pointerPress.transform.GetComponent<DraggableElement>().GetDataPackage() as DraggableScoutingData;
        HighlightScoutInTable(data.ScoutID);
    }

    private void OnWorldMapScoutIconClick(UnityEngine.EventSystems.PointerEventData ped)
    {
        DraggableScoutingData data = ped.pointerPress.transform.GetComponent<DraggableElement>().GetDataPackage() as DraggableScoutingData;
        // Behaves the same as the region table icon click.
        HighlightScoutInTable(data.ScoutID);
    }

    private void HighlightScoutInTable(int scoutID)
    {
        // All rows are set to normal first, so the toggle that follows highlights only this
        // scout's row; a scout ID with no row throws KeyNotFoundException.
        ResetScoutButtonColorsToNormal();
        ToggleOrSetButtonHighlightedState(ScoutRows[scoutID].GetComponent<Button>());
        scoutTable.CheckAndShowScoutTableVisibility();
    }
    #endregion

    void DisplayNotification(LocationMarker Marker, int scoutCount)
    {
        // Turns the marker's badge on and writes the count into it.
        Marker.Notification.SetActive(true);
        Marker.NotificationText.text = scoutCount.ToString();
    }

    void DisplayAreaName(ScoutingArea.Area area, bool status)
    {
        // Shows or hides the marker's region name label, so names appear only while their region
        // is hovered.
        Markers[area].RegionName.SetActive(status);
    }

    #region Button Color Management
    /// <summary>
    /// With excludeID set, that row keeps its current colour and every other row goes back to
    /// normal.
    /// </summary>
    void ResetScoutButtonColorsToNormal(int? excludeID = null)
    {
        foreach (var row in ScoutRows)
        {
            if (excludeID != null)
            {
                if (row.Key != excludeID)
                {
                    ToggleOrSetButtonHighlightedState(row.Value.GetComponent<Button>(), false);
                }
            }
            else
            {
                ToggleOrSetButtonHighlightedState(row.Value.GetComponent<Button>(), false);

            }
        }

    }
    void ToggleOrSetButtonHighlightedState(Button btn, bool? state = null)
    {
        if (state == null)
        {
            // With no state, a row whose normal colour equals the stored base is switched to the
            // highlight colour, and any other row back to the base.
            if (btn.colors.normalColor == normalBtnRowColor)
            {
                GUIUtilities.RecolorButton(btn, highlightedBtnRowColor, null, null, null);
            }
            else
            {
                GUIUtilities.RecolorButton(btn, normalBtnRowColor, null, null, null);
            }
        }
        else
        {
            if (state == true)
            {
                GUIUtilities.RecolorButton(btn, highlightedBtnRowColor, null, null, null);
            }
            else
            {
                GUIUtilities.RecolorButton(btn, normalBtnRowColor, null, null, null);
            }
        }
    }

    #endregion

    void OnDestroy()
    {
        // The anchor is restored only if one was saved, but the world map flag is cleared in every
        // case.
        if (PopUpMgrAnchorRef != null)
        {
            GUIManager.Instance.PopUpMgr.PopUpAnchor = PopUpMgrAnchorRef;
        }
        GUIManager.Instance.PopUpMgr.IsOverWorldMap = false;

        // The map copy made in InitializeScoutingView is owned by this view and removed with it.
        Destroy(worldMap);
    }

    private void SetScoutingReachRegionColor(ScoutingArea.Area region, int reach)
    {
        foreach (var mesh in regions.GetRegionDataByArea(region).CountryMeshes)
        {
            mesh.material.color = GetLerpedReachColor(reach);
        }
    }

    /// <summary>
    /// Reach 0 to 50 blends low to medium, above 50 blends medium to high; for example 25 gives
    /// halfway between low and medium, 75 halfway between medium and high. Color.Lerp clamps its
    /// factor, so values under 0 or over 100 stay at the end colours.
    /// </summary>
    private Color GetLerpedReachColor(int reach)
    {
        if (reach <= 50) return Color.Lerp(LowScoutingReach, MediumScoutingReach, (reach / 50f));
        else return Color.Lerp(MediumScoutingReach, HighScoutingReach, ((reach - 50f) / 50f));
    }

    void ShowRegionValuePopup(ScoutingArea.Area area)
    {

        PopUpManager ppMgr = GUIManager.Instance.PopUpMgr;
        // Pushed through the pop-up manager's queue; the pop-up is spawned and given the area and
        // the map canvas when the manager runs the callback.
        ppMgr.PushAndPeekPopUp(() =>
        {
            ppMgr.SpawnPopUp(ppMgr.ScoutingRegionValuePopup).GetComponent<ScoutingRegionValuePopup>()
            .InitializePopup(area, mapUICanvas.transform);
        });
    }
}
