/*
 * Shows a squad's players two ways: as rows in a scrollable table and as draggable glyphs placed
 * on field position panels, the keeper panel or the bench. LoadLineUp first runs InitKickers,
 * which builds one table row and one glyph for each squad player. It then runs InitLineUp, which
 * creates placeholders from a stored LineUp and moves glyphs into them, and finally reapplies
 * placeholder positions at the end of the frame. UpdateGUI recomputes each row's position label
 * and strength colours, refreshes the club comparison with a rounded win chance, and saves the
 * line-up. BuildLineUp reads the current scene hierarchy back into a LineUp. The Kicker-keyed
 * dictionaries are shared state that placement and refresh read, so InitKickers must fill them
 * before InitLineUp runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enums.LineUp;
using StateMachines.GameMenuStates.TeamViewStates.LineUpStates;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LineUpGUI : MonoBehaviour
{
    /// <summary>
    /// Maps field panels to positions in both directions (PositionOfGameObject,
    /// GameObjectOfPosition) and holds keeperPanel. Placement, line-up building and the position
    /// checks all look panels up here.
    /// </summary>
    public FieldLibrary FieldLib;
    public GameObject kickerListPanel;
    public GameObject benchPanel;
    public GameObject KickerDetailsPrefab;
    public GameObject KickerOnFieldPrefab;
    public GameObject PlaceholderPrefab;
    public GameObject FieldPanel;
    /// <summary>
    /// Start overwrites both field sizes with FieldPanel's sizeDelta, so any values set in the
    /// inspector are replaced.
    /// </summary>
    public float FieldWidth;
    public float FieldHeight;

    /// <summary>
    /// Parallel to DebugListForPlaceHolders: InitLineUp adds a placeholder here and its stored
    /// position there in the same step, and CheatUpdate pairs them by index, so the two lists must
    /// keep the same order and length.
    /// </summary>
    public List<GameObject> DebugListForPositions;
    public List<Vector3> DebugListForPlaceHolders;
    /// <summary>
    /// The position each player currently occupies, or None for bench, off-field and injured
    /// players. CreateKickerDetails seeds it with None, SetIsOnPosition updates it, and the special
    /// sort reads it. It is created in Awake, so rows can only be built after Awake has run.
    /// </summary>
    public Dictionary<Kicker, Kicker.NewPositions> KickerIsOnDict;

    /// <summary>
    /// The field glyph for each player. InitLineUp and UpdateGUI index it directly, so a player in
    /// a line-up without a glyph here throws KeyNotFoundException.
    /// </summary>
    public Dictionary<Kicker, GameObject> KickerToKickerGlyph = new Dictionary<Kicker, GameObject>();

    private List<GameObject> kickerNumbers = new List<GameObject>();
    public List<GameObject> AllPlaceHolders = new List<GameObject>();
    /// <summary>
    /// The table row for each player. Dictionary.Add throws on a repeated key, so each squad player
    /// may appear only once.
    /// </summary>
    public Dictionary<Kicker, GameObject> kickerDetailsObjects = new Dictionary<Kicker, GameObject>();
    /// <summary>
    /// True when SetIsOnPosition last saw the player on the bench. Hover and selection use it to
    /// pick the comparison tooltip's offset.
    /// </summary>
    public Dictionary<Kicker, bool> KickerBenchDict = new Dictionary<Kicker, bool>();

    public enum KickerLineUpStatus { Reserve, OnField, Bench, Unavailable }
    [SerializeField]
    public Color BenchTextColor;
    [SerializeField]
    public Color DefaultTextColor;

    [SerializeField]
    private TableSortingHelperKickers sortingHelper;

    [SerializeField]
    private GameObject customToolTipPrefab;
    private LineUpToolTip customToolTip;

    [SerializeField]
    private GameObject customToolTipPrefab_Comparison;
    private LineUpToolTip_KickerComparison customToolTip_Comparison;

    [SerializeField]
    private ScrollRect interactiveTableScrollRect;
    [SerializeField]
    private RectTransform interactiveTableContent;

    [SerializeField]
    public Button systemOfPlayButton;
    [SerializeField]
    public Button teamTasksButton;
    [SerializeField]
    private Button coTrainerAutomation;
    [SerializeField]
    private LineUpClubComparison clubComparison;
    [SerializeField]
    private Image benchBackgroundImage;
    [SerializeField]
    private Sprite benchBackgroundBlue;
    [SerializeField]
    private Sprite benchBackgroundRed;

    private LineUp enemyLineUp;
    private Club enemyClub;
    private Club userClub;
    private bool isHomeMatch;

    private float initialScrollbarSize;

    private LineUpManager loadLineUpManager;

    [SerializeField]
    private LegendMarkerKickers specialSortButton;

    private enum sortingPosition
    {
        Neutral,
        Descending,
        Ascending
    }
    /// <summary>
    /// Each click on the special sort button moves this one step: Neutral to Descending, Descending
    /// to Ascending, Ascending back to Neutral.
    /// </summary>
    private sortingPosition isOnSortingOrder = sortingPosition.Neutral;

    public LineUpManager LoadLineUpManager
    {
        get => loadLineUpManager;
        set => loadLineUpManager = value;
    }

    /// <summary>
    /// Rebuilt by InitKickers and reordered by ResortList: field players first, then bench players,
    /// then everyone else.
    /// </summary>
    public List<Kicker> KickerList
    {
        get; private set;
    }

    /// <summary>
    /// Each button ignores clicks while lastMouseButton is 1. The system-of-play and co-trainer
    /// buttons save the line-up built from the scene first, so the popup works on the arrangement
    /// the user currently sees.
    /// </summary>
    private void Awake()
    {
        systemOfPlayButton.onClick.AddListener(() =>
        {
            if (MouseButtonControl.lastMouseButton != 1)
            {
                SaveLineUp();
                ShowSystemOfPlayPopup();
            }
        });
        teamTasksButton.onClick.AddListener(() =>
        {
            if(MouseButtonControl.lastMouseButton != 1)
            {
                ShowTeamTasksPopup();
            }
        });
        coTrainerAutomation.onClick.AddListener(() => 
        {
            if (MouseButtonControl.lastMouseButton != 1)
            {
                SaveLineUp();
                ShowCoTrainerAutomationPopup();
            }

        });

        KickerIsOnDict = new Dictionary<Kicker, Kicker.NewPositions>();
    }

    /// <summary>
    /// Reads clubs and the enemy line-up from loadLineUpManager, so LoadLineUpManager must be
    /// assigned before Start. When userClub is null or Club.NONE, isHomeMatch keeps whatever
    /// SetHomeMatchInfo last set, or false.
    /// </summary>
    private void Start()
    {
        userClub = loadLineUpManager.UserClub;
        enemyClub = loadLineUpManager.EnemyClub;
        enemyLineUp = loadLineUpManager.EnemyLineUp;

        if (userClub != null && userClub != Club.NONE)
        {
            SetHomeMatchInfo(GameManager.Instance.NextMatchHelper.IsPlayingAtHome(userClub));
        }

        // Both sizes come from sizeDelta, which equals the rect's size only when its anchors are
        // not stretched.
        FieldWidth = FieldPanel.GetComponent<RectTransform>().sizeDelta.x;
        FieldHeight = FieldPanel.GetComponent<RectTransform>().sizeDelta.y;

        initialScrollbarSize = interactiveTableScrollRect.verticalScrollbar.size;

        InitializeDefaultTeamTasks();

        LineUp currentLineup = GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp;

        // The home side is passed first to the comparison. The win chance is always computed from
        // the user's side, and the bench sprite is blue at home and red away.
        if(isHomeMatch)
        {
            clubComparison.UpdateClubComparison(userClub, currentLineup, enemyClub, enemyLineUp, CheckWinningChance(currentLineup, enemyLineUp));
            benchBackgroundImage.overrideSprite = benchBackgroundBlue;
        } else
        {
            clubComparison.UpdateClubComparison(enemyClub, enemyLineUp, userClub, currentLineup, CheckWinningChance(currentLineup, enemyLineUp));
            benchBackgroundImage.overrideSprite = benchBackgroundRed;
        }

        // Both tooltips are created under FieldPanel and hidden. ToggleToolTip and
        // ToggleComparisonToolTip use them, so they must exist before any hover or click callback
        // fires.
        customToolTip = Instantiate(customToolTipPrefab, FieldPanel.transform).GetComponent<LineUpToolTip>();
        customToolTip.gameObject.SetActive(false);

        customToolTip_Comparison = Instantiate(customToolTipPrefab_Comparison, FieldPanel.transform).GetComponent<LineUpToolTip_KickerComparison>();
        customToolTip_Comparison.gameObject.SetActive(false);
    }

    /// <summary>
    /// The order is required. Rows and glyphs must exist before InitLineUp moves glyphs by
    /// KickerToKickerGlyph, and UpdateLocalPositions must run after the placeholders it repositions
    /// have been created.
    /// </summary>
    public void LoadLineUp(LineUpManager lMan)
    {
        InitKickers(lMan);
        InitLineUp(lMan.UserLineUp);
        UpdateLocalPositions();
    }

    /// <summary>
    /// Builds the glyph linked to a player's table row. Hovering the glyph darkens that row and
    /// shows a tooltip; clicking it selects the player and scrolls the table to the row.
    /// </summary>
    public GameObject CreateKickerOnField(Kicker kicker, GameObject parent, GameObject kickerDetails, float posx = 0, float posy = 0)
    {
        GameObject kickerPanel = Instantiate(KickerOnFieldPrefab, parent.transform);
        LinkedObjects kickerObjs = kickerPanel.GetComponent<LinkedObjects>();
        kickerObjs.LinkedObject = kickerDetails;

        KickerDetailsLib kdl = kickerObjs.LinkedObject.GetComponent<KickerDetailsLib>();

        UIHover onFieldHoverComponent = kickerPanel.GetComponent<UIHover>();
        onFieldHoverComponent.EnterAction -= () => OnFieldHoverAction(true, kicker, kdl);
        UIHover onFieldHoverComponent2 = kickerPanel.GetComponent<UIHover>();
        // Enter passes the kicker so a tooltip can be shown. Exit passes null, which makes both
        // toggle methods hide their tooltips.
        onFieldHoverComponent2.EnterAction += () => OnFieldHoverAction(true, kicker, kdl);

        UIHover onFieldHoverComponent3 = kickerPanel.GetComponent<UIHover>();
        onFieldHoverComponent3.ExitAction -= () => OnFieldHoverAction(false, null, kdl);
        UIHover onFieldHoverComponent4 = kickerPanel.GetComponent<UIHover>();
        onFieldHoverComponent4.ExitAction += () => OnFieldHoverAction(false, null, kdl);

        UIClickv2 onFieldClickComponent = kickerPanel.GetComponentInChildren<UIClickv2>();
        onFieldClickComponent.OnClick -= () =>
        {
            SelectFieldObject(kicker, kickerPanel.GetComponent<LineUpKickerLib>());
            ScrollViewSnapTo(kickerObjs.LinkedObject.GetComponent<RectTransform>());
        };
        UIClickv2 onFieldClickComponent2 = kickerPanel.GetComponentInChildren<UIClickv2>();
        // A click selects or deselects the player, then snaps the table so the linked row is in
        // view.
        onFieldClickComponent2.OnClick += () =>
        {
            SelectFieldObject(kicker, kickerPanel.GetComponent<LineUpKickerLib>());
            ScrollViewSnapTo(kickerObjs.LinkedObject.GetComponent<RectTransform>());
        };

        kickerObjs.kicker = kicker;
        LineUpKickerLib kickerLib = kickerPanel.GetComponent<LineUpKickerLib>();

        kickerLib.NameText.text = kicker.LastName;
        // Shows ActualStrength until CheckPositionPreference replaces it with the value for the
        // position the glyph lands on.
        kickerLib.NameTextOnField.text = kicker.LastName + " ( " + kicker.ActualStrength.ToString() + " )";
        kickerLib.Position.text = SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey());
        kickerLib.positionColorImage.color = GUIUtilities.GetColorPositionClusterSpecific(kicker.newPosition.ToPosition());

        var go = PortraitGenerator.instance.CreatePortrait(kicker, kickerLib.portraitImage.transform, PortraitGenerator.PortraitSize.Small);

        // Turns off raycasts on the portrait images so they do not take the pointer events the
        // glyph's hover and click handlers need.
        var goImages = go.GetComponentsInChildren<Image>();
        foreach (var image in goImages)
        {
            image.raycastTarget = false;
        }

        var jerseyUtils = SettingsService.Instance.JerseyUtils;

        // An injured player's glyph is deactivated and shows the injured icon. InitLineUp never
        // activates glyphs of injured players, so they stay off the field.
        if (kicker.Injured)
        {
            kickerLib.StatusIconImage.overrideSprite = kickerLib.InjuredSprite;
            kickerLib.StatusIconObject.SetActive(true);
            kickerLib.gameObject.SetActive(false);
        }

        return kickerPanel;
    }

    /// <summary>
    /// Darkens the linked row by 0.15 per colour channel on enter and adds the same amount back on
    /// exit. Each enter must be paired with an exit: for example, a grey of 0.8 goes to 0.65 and
    /// back to 0.8.
    /// </summary>
    private void OnFieldHoverAction(bool enter, Kicker k, KickerDetailsLib kdl)
    {
        if(enter)
        {
            if(kdl)
            {
                kdl.RecolorBG.color -= new Color(0.15f, 0.15f, 0.15f, 0f);
            }
            // Bench glyphs and other glyphs put the comparison tooltip at different fixed offsets.
            bool isOnBench = (KickerBenchDict.ContainsKey(k) && KickerBenchDict[k] == true);
            // With a player selected, hovering compares the selected player with the hovered one;
            // with no selection, only the plain tooltip is shown.
            if (selectedKicker.Item1 != null)
            {
                ToggleComparisonToolTip(true, selectedKicker.Item1 , k, isOnBench?new Vector2(-1135, -635): new Vector2(35, -635));
            }
            else
            {
                ToggleToolTip(true, k);
            }
        }
        else
        {
            if (kdl)
            {
                kdl.RecolorBG.color += new Color(0.15f, 0.15f, 0.15f, 0f);
            }
            ToggleComparisonToolTip(false, null, null);
            ToggleToolTip(false, null);
        }
    }

    /// <summary>
    /// The selected player and their glyph's lib; both are null when nothing is selected.
    /// </summary>
    private (Kicker, LineUpKickerLib) selectedKicker;

    /// <summary>
    /// Clicking the already selected glyph deselects it and falls back to the plain tooltip.
    /// Example: click A gives (A, libA) and a comparison of A with A; click A again clears the
    /// selection, hides the comparison and shows A's plain tooltip; click B while A is selected
    /// turns A's highlight off, selects (B, libB) and shows a comparison of B with B.
    /// </summary>
    private void SelectFieldObject(Kicker k, LineUpKickerLib lukl)
    {
        var tempSelectedKicker = selectedKicker;
        if (selectedKicker.Item2 != null)
        {
            selectedKicker.Item1 = null;
            selectedKicker.Item2.selectedObject.SetActive(false);
            selectedKicker.Item2 = null;
            if(tempSelectedKicker.Item2 == lukl)
            {
                ToggleToolTip(true, k);
                // Because state is false the comparison tooltip hides, but since both kickers are
                // non-null its override offset is not cleared.
                ToggleComparisonToolTip(false, k, k);
                return;
            }
        }

        selectedKicker = (k, lukl);
        if (selectedKicker.Item2 != null)
        {
            selectedKicker.Item2.selectedObject.SetActive(true);
        }
        bool isOnBench = (KickerBenchDict.ContainsKey(k) && KickerBenchDict[k] == true);

        ToggleToolTip(false, k);
        ToggleComparisonToolTip(true, k, k, isOnBench ? new Vector2(-1135, -635) : new Vector2(35, -635));
    }

    /// <summary>
    /// A null kicker always hides the tooltip, whatever the state. Init runs only when the tooltip
    /// is being shown.
    /// </summary>
    private void ToggleToolTip(bool state, Kicker k)
    {
        if(k == null)
        {
            customToolTip.gameObject.SetActive(false);
            return;
        }
        if(state)
            customToolTip.Init(k, this);
        customToolTip.gameObject.SetActive(state);
    }

    /// <summary>
    /// A null on either side hides the tooltip and clears its override offset. The offset is set
    /// only when customPosition is given, so a show without it keeps the offset from an earlier
    /// call unless a null-hide has cleared it since.
    /// </summary>
    private void ToggleComparisonToolTip(bool state, Kicker selectedK, Kicker hoveredK, Vector2? customPosition = null)
    {
        if (selectedK == null || hoveredK == null)
        {
            customToolTip_Comparison.gameObject.SetActive(false);
            customToolTip_Comparison.OverridePositionOffset = null;
            return;
        }
        if (state)
        {
            customToolTip_Comparison.Init(selectedK, hoveredK, this);
            if (customPosition.HasValue)
            {
                customToolTip_Comparison.OverridePositionOffset = customPosition.Value;
            }
        }
        customToolTip_Comparison.gameObject.SetActive(state);
    }

    /// <summary>
    /// Creates the row and its glyph. The glyph is parented under the list panel's parent until
    /// InitLineUp moves it. Three dictionaries gain an entry for the player, and each add throws if
    /// the player was already added.
    /// </summary>
    private void CreateKickerDetails(Kicker kicker, int index)
    {
        GameObject kickerDetailsInstance = Instantiate(KickerDetailsPrefab, kickerListPanel.transform);
        kickerDetailsInstance.GetComponent<KickerDetailsLib>().Init(kicker, index);
        kickerDetailsInstance.GetComponent<DropZoneKickerList>().lu = this;
        kickerDetailsInstance.GetComponent<DraggableLineUp>().lu = this;

        kickerDetailsObjects.Add(kicker, kickerDetailsInstance);

        // Rebinds every existing row, so each row's spec-sheet button keeps a current index into
        // KickerList as rows are added.
        UpdateSpecSheetButtons();

        DraggableLineUp kDragble = kickerDetailsInstance.GetComponent<DraggableLineUp>();
        kDragble.kicker = kicker;
        kDragble.kickerOnField = CreateKickerOnField(kicker, kickerListPanel.transform.parent.gameObject, kickerDetailsInstance, 0, 0);
        kickerNumbers.Add(kDragble.kickerOnField);

        KickerToKickerGlyph.Add(kicker, kDragble.kickerOnField);

        var onHoverer = kickerDetailsInstance.GetComponent<UIHover>();
        onHoverer.EnterAction -= () => { KickerToKickerGlyph[kicker].gameObject.transform.localScale = 1.33f * Vector3.one; ToggleComparisonToolTip(true, selectedKicker.Item1, kicker); };
        onHoverer.ExitAction -= () => { KickerToKickerGlyph[kicker].gameObject.transform.localScale = Vector3.one; ToggleComparisonToolTip(false, null, null);  };
        // Hovering a row enlarges its glyph 1.33 times and compares it with the selected player.
        // With no selection, selectedKicker.Item1 is null and the comparison tooltip stays hidden.
        onHoverer.EnterAction += () => { KickerToKickerGlyph[kicker].gameObject.transform.localScale = 1.33f * Vector3.one; ToggleComparisonToolTip(true, selectedKicker.Item1, kicker); };
        onHoverer.ExitAction += () => { KickerToKickerGlyph[kicker].gameObject.transform.localScale = Vector3.one; ToggleComparisonToolTip(false, null, null); };

        KickerIsOnDict.Add(kicker, Kicker.NewPositions.None);
    }

    /// <summary>
    /// Clears and rebinds the spec-sheet button on every row, passing the row player's index in
    /// kList. A row whose player is missing from kList gets index -1 from IndexOf.
    /// </summary>
    private void UpdateSpecSheetButtons(List<Kicker> kList = null)
    {
        if (kList == null)
            kList = KickerList;

        foreach (var item in kickerDetailsObjects)
        {
            item.Value.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(kList, kList.IndexOf(item.Key), item.Value.GetComponent<UnityEngine.UI.Button>());
        }
    }

    /// <summary>
    /// The parent must be a key in FieldLib.PositionOfGameObject, or the lookup below throws, so
    /// this holds for keeperPanel too. The label is coloured by the position's cluster with alpha
    /// forced to 1.
    /// </summary>
    public GameObject CreatePlaceHolder(GameObject parent, Vector3 position)
    {
        GameObject placeHolderInstance = null;
        placeHolderInstance = Instantiate(PlaceholderPrefab, parent.transform);
        placeHolderInstance.GetComponent<DropZonePlaceHolder>().lu = this;
        placeHolderInstance.GetComponent<DropZoneLineUp>().lu = this;
        placeHolderInstance.GetComponent<DraggablePlaceHolder>().lu = this;

        Kicker.NewPositions position2 = FieldLib.PositionOfGameObject[parent];
        Kicker.Positions clusterPosition = Kicker.GetCluster(position2);

        placeHolderInstance.GetComponent<PlaceholderLib>().Position.gameObject.SetActive(true);

        var positionColor = GUIUtilities.GetColorPositionClusterSpecific(clusterPosition);
        positionColor.a = 1;

        placeHolderInstance.GetComponent<PlaceholderLib>().Position.color = positionColor;
        placeHolderInstance.GetComponent<PlaceholderLib>().Position.text = SettingsService.GetLocalizedText(position2.GetLocalizationKey(), LocalizationManager.Category.Tokens);
        // Appends the placeholder as the last child. InitLineUp uses the count-th child of a
        // position panel as the slot for the count-th entry, which relies on placeholders being
        // that panel's children in creation order.
        placeHolderInstance.transform.SetAsLastSibling();

        AllPlaceHolders.Add(placeHolderInstance);

        placeHolderInstance.transform.localPosition = position;

        return placeHolderInstance;
    }

    /// <summary>
    /// With no argument, the line-up is built from the scene. Under the Individual play style it is
    /// stored per selected formation in user settings and that stored entry is then selected; under
    /// any other play style it is only selected. Nothing is saved while GameManager.Instance is
    /// null.
    /// </summary>
    public void SaveLineUp(LineUp toSave = null)
    {
        if (toSave == null)
        {
           toSave = BuildLineUp();
        }

        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.PlayStyleType == Enums.Tactics.PlayStyle.ID.Individual)
            {
                GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps[GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedFormation] = toSave;
                GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SetSelectedLineUp(GameManager.Instance.GetCurrentUser().userSettings.IndividualLineUps[GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedFormation]);
            }
            else
            {
                GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SetSelectedLineUp(toSave);
            }
        }


    }

    public void SetEnemyLineUp(LineUp lineUp)
    {
        enemyLineUp = lineUp;
    }

    public void SetEnemyClub(Club club)
    {
        enemyClub = club;
    }

    public void SetUserClub(Club club)
    {
        userClub = club;
    }
    public void SetHomeMatchInfo(bool isHome)
    {
        this.isHomeMatch = isHome;
    }

    /// <summary>
    /// Works like BuildLineUp, except that when hotfixed is 0 each outfield slot's localPosition is
    /// rewritten before it is recorded. X is divided by 0.5 and y by 1.78, so (10, 17.8) becomes
    /// (20, 10). This changes the scene, so a second call scales again, giving (40, about 5.6). A
    /// nonzero hotfixed leaves every outfield list empty.
    /// </summary>
    public LineUp BuildLineUpHotFix(bool WithoutKicker = false, int hotfixed = 0) {
        LineUp LU = new LineUp();
        LU.ID = 1; // individual lineup = 1
        LU.Name = "IndividualLineUp";
        // Each bench child adds one entry, with a null player when the slot is empty or
        // WithoutKicker is set, so the Bench list keeps the slot count and order.
        for (int i = 0; i < benchPanel.transform.childCount; i++)
        {
             GameObject child = benchPanel.transform.GetChild(i).gameObject;

            if (child.GetComponentInChildren<LinkedObjects>() != null)
            {
                if (WithoutKicker == true) {
                    LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                } else {
                    LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(child.GetComponentInChildren<LinkedObjects>().kicker, child.transform.localPosition));
                }

            }
            else
            {
                LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
            }
        }

        foreach (KeyValuePair<GameObject, Kicker.NewPositions> kv in FieldLib.PositionOfGameObject)
        {
            if (kv.Key != null)
            {
                // Only the keeper panel's first child is read. With WithoutKicker set, the keeper
                // entry gets position zero instead of that child's position.
                if (kv.Value == Kicker.NewPositions.GK)
                {
                    if (kv.Key.transform.GetChild(0).gameObject.GetComponentInChildren<LinkedObjects>() != null)
                    {
                        Kicker goalKeeper = kv.Key.transform.GetChild(0).gameObject.GetComponentInChildren<LinkedObjects>().kicker;
                        if (WithoutKicker == true) {
                            LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, new Vector2(0 , 0));
                        } else {
                            LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(goalKeeper, kv.Key.transform.GetChild(0).localPosition);
                        }

                    }
                    else
                    {
                        LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, new Vector2(0, 0));
                    }

                }
                else
                {
                    if (hotfixed == 0) {
                        for (int i = 0; i < kv.Key.transform.childCount; i++)
                        {
                            GameObject child = kv.Key.transform.GetChild(i).gameObject;
                            float converttosize = (child.transform.localPosition.x / 0.5f);
                            float converttoheight = (child.transform.localPosition.y / 1.78f);
                            Vector2 lastnewvector = new Vector2(converttosize, converttoheight);
                            if (child.GetComponentInChildren<LinkedObjects>() != null)
                            {
                                if (WithoutKicker == true) {
                                    child.transform.localPosition = lastnewvector;
                                    // Each outfield position must already have a list in
                                    // PositionToList of a freshly created LineUp, or this indexer
                                    // fails.
                                    LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                                } else {
                                    child.transform.localPosition = lastnewvector;
                                    LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(child.GetComponentInChildren<LinkedObjects>().kicker, child.transform.localPosition));
                                }

                            }
                            else
                            {
                                child.transform.localPosition = lastnewvector;
                                LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                            }
                        }
                    }

                }
            }
        }
        return LU;
    }

    /// <summary>
    /// Reads the scene into a new LineUp. Every child of an outfield position panel becomes one
    /// entry in child order, and empty placeholders become null entries, so the formation's slot
    /// count is kept.
    /// </summary>
    public LineUp BuildLineUp(bool WithoutKicker = false)
    {
        LineUp LU = new LineUp();
        LU.ID = 1; // individual lineup = 1
        LU.Name = "IndividualLineUp";
        for (int i = 0; i < benchPanel.transform.childCount; i++)
        {
            GameObject child = benchPanel.transform.GetChild(i).gameObject;

            if (child.GetComponentInChildren<LinkedObjects>() != null)
            {
                if (WithoutKicker == true){
                    LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                 }else {
                    LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(child.GetComponentInChildren<LinkedObjects>().kicker, child.transform.localPosition));
                    }
                
            }
            else
            {
                LU.Bench.Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
            }
        }

        foreach (KeyValuePair<GameObject, Kicker.NewPositions> kv in FieldLib.PositionOfGameObject)
        {
            if (kv.Key != null)
            {
                if (kv.Value == Kicker.NewPositions.GK)
                {
                    if (kv.Key.transform.GetChild(0).gameObject.GetComponentInChildren<LinkedObjects>() != null)
                    {
                        Kicker goalKeeper = kv.Key.transform.GetChild(0).gameObject.GetComponentInChildren<LinkedObjects>().kicker;
                    if (WithoutKicker == true) {
                            LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, new Vector2(0 , 0));
                        } else {
                            LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(goalKeeper, kv.Key.transform.GetChild(0).localPosition);
                        }
                        
                    }
                    else
                    {
                        LU.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, new Vector2(0,0));
                    }

                }
                else
                {
                    for (int i = 0; i < kv.Key.transform.childCount; i++)
                    {
                        GameObject child = kv.Key.transform.GetChild(i).gameObject;

                        if (child.GetComponentInChildren<LinkedObjects>() != null)
                        {
                            if (WithoutKicker == true) {
                                LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                            } else {
                                LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(child.GetComponentInChildren<LinkedObjects>().kicker, child.transform.localPosition));
                            }

                        }
                        else
                        {
                            LU.PositionToList[kv.Value].Add(new KeyValuePair<Kicker, Vector2>(null, child.transform.localPosition));
                        }
                    }
                }
            }
        }
        return LU;
    }

    /// <summary>
    /// Places a stored line-up. If it is too small, a generated one takes its place.
    /// </summary>
    public void InitLineUp(LineUp lineUp)
    {
        DebugListForPlaceHolders = new List<Vector3>();
        DebugListForPositions = new List<GameObject>();

        // Counts every outfield entry, including those with a null player, so this counts slots
        // rather than players. One more is added for a fit keeper, or when the line-up holds fewer
        // than 11 field kickers.
        int AlleSpieler = 0;

        foreach (KeyValuePair<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> kv in lineUp.PositionToList)
        {
            foreach (KeyValuePair<Kicker, Vector2> k in kv.Value)
            {
                AlleSpieler++;
            }
        }

        if (lineUp.Goalkeeper.Key != null && !lineUp.Goalkeeper.Key.Injured)
        {
            AlleSpieler++;
        }
        else if (lineUp.GetAllFieldKickers().Count < 11)
        {
            AlleSpieler++;
        }

        // Example: 10 outfield slots plus a fit keeper gives 11, so the line-up is kept. Nine
        // slots and no keeper gives at most 10, so the line-up is replaced by a strength-based one
        // from the long-balls formation list, and the user's play style is set to match that
        // formation.
        if (AlleSpieler < 11)
        {
            lineUp = Utils.LineUpHelper.GetTargetLineUpFromFormationList(Utils.LineUpHelper.GetPlaystyleBasedFormationList(Enums.Tactics.PlayStyle.ID.LongBalls, true), KickerList, Utils.LineUpHelper.LineUpOption.Strength);
            GameManager.Instance.GetCurrentUser().userSettings.SelectedPlayStyle = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().FormationToPlayStyleID[lineUp.FormationType];
        }

        foreach (KeyValuePair<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> kv in lineUp.PositionToList)
        {

            int count = 0;
            foreach (KeyValuePair<Kicker, Vector2> k in kv.Value)
            {
                // Every entry gets a placeholder at its stored position. Only a fit player's glyph
                // moves into the count-th slot, so empty and injured entries leave an empty
                // placeholder.
                GameObject Placeholdrinstance = CreatePlaceHolder(FieldLib.GameObjectOfPosition[kv.Key], k.Value);
                if (k.Key != null && !k.Key.Injured)
                {
                    KickerToKickerGlyph[k.Key].transform.SetParent(FieldLib.GameObjectOfPosition[kv.Key].transform.GetChild(count), false);
                    KickerToKickerGlyph[k.Key].SetActive(true);
                }
                DebugListForPositions.Add(Placeholdrinstance);
                DebugListForPlaceHolders.Add(new Vector3(k.Value.x, k.Value.y, 0));
                count++;
            }
        }
        if (lineUp.Goalkeeper.Key != null && !lineUp.Goalkeeper.Key.Injured)
        {
            // The keeper placeholder's drag component is disabled, so the keeper slot itself
            // cannot be dragged. The first child then receives the stored goalkeeper position.
            CreatePlaceHolder(FieldLib.keeperPanel, new Vector2(0, 0)).GetComponentInChildren<DraggablePlaceHolder>().enabled = false;
            KickerToKickerGlyph[lineUp.Goalkeeper.Key].transform.SetParent(FieldLib.keeperPanel.transform.GetChild(0), false);
            KickerToKickerGlyph[lineUp.Goalkeeper.Key].SetActive(true);
            FieldLib.keeperPanel.transform.GetChild(0).localPosition = lineUp.Goalkeeper.Value;
        }else if (lineUp.GetAllFieldKickers().Count < 11)
        {
            CreatePlaceHolder(FieldLib.keeperPanel, new Vector2(0, 0)).GetComponentInChildren<DraggablePlaceHolder>().enabled = false;
        }

        int counter = 0;
        // The counter advances only for placed players, so fit bench players fill bench slots from
        // index 0 with no gaps. Example: a bench of [A, null, B] puts A in child 0 and B in child
        // 1.
        foreach (KeyValuePair<Kicker, Vector2> k in lineUp.Bench)
        {
            if (k.Key != null && !k.Key.Injured)
            {
                Debug.Log("Bench.Key: " + k.Key.GetFullFormattedName(false));
                // Reparents without keeping world position, like the field placement above.
                KickerToKickerGlyph[k.Key].transform.SetParent(benchPanel.transform.GetChild(counter), false);
                KickerToKickerGlyph[k.Key].SetActive(true);
                counter++;
            }
            else
            {
                Debug.Log("Empty Bench Position");
            }




        }

        // Refreshes the screen with the line-up actually placed, which may be the generated one,
        // and UpdateGUI also saves it.
        UpdateGUI(lineUp);
    }


    /// <summary>
    /// Waits until the end of the frame, then writes each placeholder's stored position back and
    /// moves it to the last sibling. Any position changed during that frame is overwritten by the
    /// stored one.
    /// </summary>
    private IEnumerator CheatUpdate()
    {
        yield return new WaitForEndOfFrame();

        if (DebugListForPositions != null && DebugListForPlaceHolders != null)
        {
            int counter = 0;
            foreach (GameObject myTempObject in DebugListForPositions)
            {
                myTempObject.transform.localPosition = DebugListForPlaceHolders[counter];
                myTempObject.transform.SetAsLastSibling();

                counter++;
            }
        }
    }


    public void UpdateLocalPositions()
    {
        StartCoroutine(CheatUpdate());
    }

    /// <summary>
    /// Sets a player's row label, ring and colours and records their position and bench state.
    /// Injury takes priority, then a field position, then the bench, and anything else falls back
    /// to "-" and None. Players without a row are skipped.
    /// </summary>
    public void SetIsOnPosition(GameObject kickerObj, GameObject FieldPanel)
    {
        Kicker k = kickerObj.GetComponent<LinkedObjects>().kicker;
        LineUpKickerLib kLib = kickerObj.GetComponent<LineUpKickerLib>();
        if (k != null && this.kickerDetailsObjects.ContainsKey(k))
        {
            TextMeshProUGUI isOnPToken = this.kickerDetailsObjects[k].GetComponent<KickerDetailsLib>().IsOnPosition.GetComponentInChildren<TextMeshProUGUI>();
            Image isOnPRing = this.kickerDetailsObjects[k].GetComponent<KickerDetailsLib>().IsOnPositionRing;

            if (k.Injured)
            {
                isOnPToken.text = "-";
                isOnPRing.enabled = false;
                isOnPToken.color = this.DefaultTextColor;
                isOnPRing.color = this.DefaultTextColor;
                this.KickerIsOnDict[k] = Kicker.NewPositions.None;
                this.KickerBenchDict[k] = false;
            }
            else if (this.FieldLib.PositionOfGameObject.ContainsKey(FieldPanel))
            {
                Kicker.NewPositions kPos = this.FieldLib.PositionOfGameObject[FieldPanel];
                isOnPToken.text = SettingsService.GetLocalizedToken(kPos.GetLocalizationKey());

                isOnPToken.color = this.DefaultTextColor;
                isOnPRing.color = this.DefaultTextColor;
                this.KickerIsOnDict[k] = kPos;

                kLib.Position.text = SettingsService.GetLocalizedToken(kPos.GetLocalizationKey());
                kLib.positionColorImage.color = GUIUtilities.GetColorPositionClusterSpecific(kPos.ToPosition());
                
                isOnPRing.enabled = true;
                 this.KickerBenchDict[k] = false;
            }
            else if (FieldPanel == benchPanel)
            {
                // On the bench the glyph goes back to the player's natural position label and
                // colour, whereas a field slot shows that slot's position.
                isOnPToken.text = SettingsService.GetLocalizedToken("Bench");
                isOnPToken.color = this.BenchTextColor;
                isOnPRing.color = this.BenchTextColor;
                isOnPRing.enabled = true;
                this.KickerIsOnDict[k] = Kicker.NewPositions.None;

                kLib.Position.text = SettingsService.GetLocalizedToken(k.newPosition.GetLocalizationKey());
                kLib.positionColorImage.color = GUIUtilities.GetColorPositionClusterSpecific(k.newPosition.ToPosition());
                this.KickerBenchDict[k] = true;
            }
            else
            {
                isOnPToken.text = "-";
                isOnPRing.enabled = false;
                isOnPToken.color = this.DefaultTextColor;
                isOnPRing.color = this.DefaultTextColor;
                this.KickerIsOnDict[k] = Kicker.NewPositions.None;
                this.KickerBenchDict[k] = false;
            }
        }
    }

    /// <summary>
    /// Compares the player with the position they are moving to. The bench, or a parent that is not
    /// a field position, counts as neutral: multiplier 1 and ActualStrength. A field position uses
    /// the position-specific multiplier and display value. The value and its malus colour go to the
    /// glyph and the row, so the player must already have a row.
    /// </summary>
    public void CheckPositionPreference(GameObject kickerObj, GameObject futureParent)
    {
        Kicker k = kickerObj.GetComponent<LinkedObjects>().kicker;

        if (k != null)
        {
            LineUpKickerLib kLib = kickerObj.GetComponent<LineUpKickerLib>();

            bool goesToBench = futureParent == benchPanel;
            bool goesToNone = !FieldLib.PositionOfGameObject.ContainsKey(futureParent);

            float posPrefMulti = (goesToBench || goesToNone) ? 1f : KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(k, FieldLib.PositionOfGameObject[futureParent]);
            string repValue = "";
            if (goesToBench || goesToNone)
            {
                repValue = k.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);

            }
            else
            {
                repValue = k.GetDisplayValue(FieldLib.PositionOfGameObject[futureParent]);
            }

            kLib.NameTextOnField.text = k.LastName + " ( " + repValue + " )";
            kLib.SwitchLayout(goesToBench);

            kickerDetailsObjects[k].GetComponent<KickerDetailsLib>().TrueStrength.GetComponentInChildren<TextMeshProUGUI>().text = repValue;
            kickerDetailsObjects[k].GetComponent<KickerDetailsLib>().TrueStrengthRing.color
                = kLib.NameTextOnFieldBorder.color
                = GUIUtilities.GetColorPositionPreferenceMalusSpecific(posPrefMulti);
            kLib.Jersey.color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(posPrefMulti);
        }
    }

    /// <summary>
    /// Registers the squad with the sorting helper, then fills KickerList and resorts it before any
    /// row exists. SortTableRows therefore reorders nothing at that point, and rows are then
    /// created in the already sorted order with their index.
    /// </summary>
    public void InitKickers(LineUpManager lMan)
    {
        List<Kicker> squadKickers = lMan.UserClub.Kickers;

        this.KickerList = new List<Kicker>();

        sortingHelper.SetRawKickerList(squadKickers, false);
        sortingHelper.ListUpdater += () => SortTableRows();
        SpecialSortButtonInit();

        this.KickerList.AddRange(squadKickers);
        ResortList(lMan.UserLineUp);

        for (int i = 0; i < this.KickerList.Count; i++)
        {
            CreateKickerDetails(this.KickerList[i], i);
        }
    }

    /// <summary>
    /// Orders field players by the enum value of the position they hold, bench players and everyone
    /// else by their natural position. OrderBy is stable, so ties keep their earlier order.
    /// Example: a keeper on the field comes before bench players, even if a bench player's natural
    /// position sorts lower.
    /// </summary>
    private void ResortList(LineUp lineUp)
    {
        var fieldKickerPositions = lineUp.GetFieldKickerToPositionDict();
        var fieldKickers = KickerList.Where(k => fieldKickerPositions.ContainsKey(k)).Select(k => new { k, pos = fieldKickerPositions[k] }).OrderBy(a => a.pos).Select(a => a.k).ToList();
        var benchKickers = lineUp.Bench.Where(k => k.Key != null).Select(k => new { k, pos = k.Key.newPosition }).OrderBy(a => a.pos).Select(a => a.k.Key).ToList();
        var restLine = KickerList.Where(k => !fieldKickers.Contains(k) && !benchKickers.Contains(k)).Select(k => new { k, pos = k.newPosition }).OrderBy(a => a.pos).Select(a => a.k).ToList();

        IEnumerable<Kicker> sortedKickerlist = fieldKickers.Concat(benchKickers).Concat(restLine);
        this.KickerList.Clear();
        KickerList.AddRange(sortedKickerlist);



        this.sortingHelper.SetSortedKickerList(new List<Kicker>(this.KickerList));
        this.SortTableRows(this.sortingHelper.GetSortedKickerList());
    }
    /// <summary>
    /// Puts the row for kList[i] at sibling index i. kList must contain every row's player and have
    /// at least as many entries as there are rows.
    /// </summary>
    private void SortTableRows(List<Kicker> kList = null)
    {
        if (kList == null)
        {
            kList = this.sortingHelper.GetSortedKickerList();
        }

        for (int i = 0; i < this.kickerDetailsObjects.Count; i++)
        {
            this.kickerDetailsObjects[kList[i]].transform.SetSiblingIndex(i);
        }

        UpdateSpecSheetButtons(kList);
    }

    /// <summary>
    /// Both sorted orders sort first by the player's natural cluster, ascending. Descending then
    /// puts higher current-position values first and Ascending puts them last. Neutral keeps
    /// KickerIsOnDict's own enumeration order. The resulting keys become the row order.
    /// </summary>
    private void IsOnPositionSort()
    {
        if (isOnSortingOrder == sortingPosition.Neutral)
        {
            isOnSortingOrder = sortingPosition.Descending;
        }
        else if (isOnSortingOrder == sortingPosition.Descending)
        {
            isOnSortingOrder = sortingPosition.Ascending;
        }
        else if(isOnSortingOrder == sortingPosition.Ascending)
        {
            isOnSortingOrder = sortingPosition.Neutral;
        }

        Dictionary<Kicker, Kicker.NewPositions> tempList = KickerIsOnDict;
        Dictionary<Kicker, Kicker.NewPositions> KickerListReturn = null;

        switch (isOnSortingOrder)
        {
            case sortingPosition.Neutral:
                KickerListReturn = tempList;
                break;

            case sortingPosition.Descending:
                KickerListReturn = KickerIsOnDict
                                   .OrderBy(x => x.Key.Position)
                                    .ThenByDescending(x => KickerIsOnDict.ContainsKey(x.Key))
                                    .ThenByDescending(x => KickerIsOnDict[x.Key])
                                    .ToDictionary(x => x.Key, x => x.Value);
                break;

            case sortingPosition.Ascending:
                KickerListReturn = KickerIsOnDict
                                    .OrderBy(x => x.Key.Position)
                                   .ThenBy(x => KickerIsOnDict.ContainsKey(x.Key))
                                   .ThenBy(x => KickerIsOnDict[x.Key])
                                    .ToDictionary(x => x.Key, x => x.Value);
                break;
        }

        sortingHelper.SetArrowDisplayAndUpdateLists(specialSortButton, true);
        SortTableRows(KickerListReturn.Keys.ToList());
    }
    private void SpecialSortButtonInit()
    {
        specialSortButton.LegendButton.onClick.RemoveAllListeners();
        specialSortButton.customAction = () => IsOnPositionSort();
        specialSortButton.LegendButton.transform.GetComponent<UIHover>().EnterAction = () => specialSortButton.ToggleHoverEffect(true);
        specialSortButton.LegendButton.transform.GetComponent<UIHover>().ExitAction = () => specialSortButton.ToggleHoverEffect(false);
    }

    /// <summary>
    /// Sums position-adjusted strength over every position in the cluster for both line-ups,
    /// skipping empty slots, and returns the user's rounded share. Example: user 300 and enemy 200
    /// gives 300/500*100 = 60.
    /// </summary>
    private static float checkPositionWinningChance(LineUp enemyLineUp, LineUp userLineUp, Kicker.Positions cluster)
    {
        float controlPoolUser = 0f;
        float controlPoolEnemy = 0f;
        foreach (var position in Kicker.ClusterToNewPositions(cluster))
        {
            List<KeyValuePair<Kicker, Vector2>> kickersOnUserPosition = userLineUp.PositionToList[position];
            foreach (var kickerInfo in kickersOnUserPosition)
            {
                if (kickerInfo.Key != null)
                {
                    controlPoolUser += KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(kickerInfo.Key, position);
                }
            }

            List<KeyValuePair<Kicker, Vector2>> kickersOnEnemyPosition = enemyLineUp.PositionToList[position];
            foreach (var kickerInfo in kickersOnEnemyPosition)
            {
                if (kickerInfo.Key != null)
                {
                    controlPoolEnemy += KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(kickerInfo.Key, position);
                }
            }
        }

        return (Mathf.RoundToInt(controlPoolUser / (controlPoolUser + controlPoolEnemy) * 100));
    }

    /// <summary>
    /// Calculates the chance that the team will win based on how strong they are
    /// </summary>
    /// <param name="userLineUp">the users lineup</param>
    /// <param name="enemyLineUp">the enemys lineup</param>
    /// <returns>int number between 0 and 100 in steps of 10</returns>
    public static int CheckWinningChance(LineUp userLineUp, LineUp enemyLineUp)
    {
        float newWins = 0f;

        if (enemyLineUp != null)
        { //make sure enemy actually has one

            if (userLineUp == null)
            {
                newWins = 0;
            }
            else
            {
                newWins += checkPositionWinningChance(enemyLineUp, userLineUp, Kicker.Positions.Forward);
                newWins += checkPositionWinningChance(enemyLineUp, userLineUp, Kicker.Positions.Midfield);
                newWins += checkPositionWinningChance(enemyLineUp, userLineUp, Kicker.Positions.Defense);
                if (userLineUp.Goalkeeper.Key != null)
                {
                    float gkControl = KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(userLineUp.Goalkeeper.Key, Kicker.NewPositions.GK);
                    float gkControlEnemy = KickerAttributesConfig.CalculateActualStrengthWithPositionModifier(enemyLineUp.Goalkeeper.Key, Kicker.NewPositions.GK);
                    newWins += (gkControl / (gkControl + gkControlEnemy) * 100);
                }
            }

            return Mathf.RoundToInt(newWins / 4f / 10f) * 10;
        }
        else
        {
            return 100;
        }

    }
    /// <summary>
    /// Resorts the table, then resets every row to "-" so that only players found below get a
    /// position label.
    /// </summary>
    public void UpdateGUI(LineUp MyTeam)
    {
        ResortList(MyTeam);

        foreach (KeyValuePair<Kicker, GameObject> kv in this.kickerDetailsObjects)
        {
            TextMeshProUGUI isOnPToken = kv.Value.GetComponent<KickerDetailsLib>().IsOnPosition.GetComponentInChildren<TextMeshProUGUI>();
            Image isOnPRing = kv.Value.GetComponent<KickerDetailsLib>().IsOnPositionRing;
            isOnPToken.text = "-";
            isOnPRing.enabled = false;
            isOnPToken.color = this.DefaultTextColor;
            isOnPRing.color = this.DefaultTextColor;
        }

        // A placed glyph sits under a placeholder, which sits under the position panel or bench,
        // so parent.parent is the panel that both checks compare against.
        foreach (KeyValuePair<Kicker, Vector2> kv in MyTeam.GetAllFieldKickers())
        {
            if (kv.Key != null)
            {
                GameObject kObj = this.KickerToKickerGlyph[kv.Key];
                this.CheckPositionPreference(kObj, kObj.transform.parent.parent.gameObject);
                this.SetIsOnPosition(kObj, kObj.transform.parent.parent.gameObject);
            }
        }
        foreach (KeyValuePair<Kicker, Vector2> kv in MyTeam.Bench)
        {
            if (kv.Key != null)
            {
                GameObject kObj = this.KickerToKickerGlyph[kv.Key];
                this.CheckPositionPreference(kObj, kObj.transform.parent.parent.gameObject);
                this.SetIsOnPosition(kObj, kObj.transform.parent.parent.gameObject);
            }
        }
        // Also updates inactive glyphs, meaning injured or never placed ones. Their direct parent
        // is passed to SetIsOnPosition, so they get "-" and None unless that object is a field
        // position or the bench.
        foreach (KeyValuePair<Kicker, GameObject> kv in this.KickerToKickerGlyph)
        {
            if (!kv.Value.activeInHierarchy)
            {
                GameObject kObj = this.KickerToKickerGlyph[kv.Key];
                this.CheckPositionPreference(kObj, kObj.transform.parent.parent.gameObject);
                this.SetIsOnPosition(kObj, kObj.transform.parent.gameObject);
            }
        }


        if (isHomeMatch)
        {
            clubComparison.UpdateClubComparison(userClub, MyTeam, enemyClub, enemyLineUp, CheckWinningChance(MyTeam, enemyLineUp));
        }
        else
        {
            clubComparison.UpdateClubComparison(enemyClub, enemyLineUp, userClub, MyTeam, CheckWinningChance(MyTeam, enemyLineUp));
        }
        // Saves the line-up that was passed in, not one rebuilt from the scene.
        SaveLineUp(MyTeam);
    }

    /// <summary>
    /// Makes sure every TeamTasks value has a settings dictionary. Empty ones are filled with a
    /// rank for each player by task strength, strongest first. Example: strengths A 80, B 70, C 90
    /// give C 0, A 1, B 2. Dictionaries that already have entries stay untouched.
    /// </summary>
    private void InitializeDefaultTeamTasks()
    {
        var user = GameManager.Instance.GetCurrentUser();
        var allTaskTypes = (TeamTasks[])Enum.GetValues(typeof(TeamTasks));
        for (int i = 0; i < allTaskTypes.Length; i++)
        {
            var taskType = allTaskTypes[i];
            if (user.currentClub.CurrentSquad().TeamTaskSettings == null)
            {
                user.currentClub.CurrentSquad().InitializeTeamTaskSettings();
            }


            if (user.currentClub.CurrentSquad().TeamTaskSettings[taskType] == null)
            {
                user.currentClub.CurrentSquad().TeamTaskSettings[taskType] = new Dictionary<Kicker, int>();
            }

            var dict = user.currentClub.CurrentSquad().TeamTaskSettings[taskType];

            if (dict.Count == 0)
            {
                var kList = sortingHelper.GetSortedKickerList<int>(x => Utils.LineUpHelper.GetKickerTeamTaskStrength(x, taskType), LegendMarkerKickers.ArrowStatus.Descending);
                for (int j = 0; j < kList.Count; j++)
                {
                    dict.Add(kList[j], j);
                }
            }
        }
    }

    private void ShowSystemOfPlayPopup()
    {
        // The popup is spawned inside the callback given to PushAndPeekPopUp. Apply despawns the
        // popup, then applies the play-style settings and then the popup's changes.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            PlayingSystemPopUp systemOfPlayPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.LineUpPlayingSystemsPopUp).GetComponent<PlayingSystemPopUp>();
            systemOfPlayPopUp.LoadLineUpManager = this.LoadLineUpManager;
            systemOfPlayPopUp.LineUpGUI = this;

            systemOfPlayPopUp.ApplyButton.onClick.RemoveAllListeners();
            systemOfPlayPopUp.ApplyButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                var user = GameManager.Instance.GetCurrentUser();
                systemOfPlayPopUp.PlayingSystemGUI.ApplyPlayStyleSettings();
                systemOfPlayPopUp.ApplyChanges();

            });
            systemOfPlayPopUp.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            });
        });
    }

    private void ShowTeamTasksPopup()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            TeamTaskPopUp teamtaskPopup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.LineUpTeamTaskPopUp).GetComponent<TeamTaskPopUp>();
            teamtaskPopup.CloseButton.onClick.RemoveAllListeners();
            teamtaskPopup.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
            });
        });
    }
    private void ShowCoTrainerAutomationPopup()
    {
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() =>
        {
            CoTrainerAutomationPopUp coTrainerAutomationPopUp = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.LineUpCoTrainerAutomationPopUp).GetComponent<CoTrainerAutomationPopUp>();
            coTrainerAutomationPopUp.CloseButton.onClick.RemoveAllListeners();
            // Closing also resets the UI of the line-up state machine's current state, which must
            // be ShowLineUpSquad at that moment or the cast throws.
            coTrainerAutomationPopUp.CloseButton.onClick.AddListener(() =>
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
                ((ShowLineUpSquad)SMUtils.Select<LineUpGUIProcessor>().currentState).ResetUI();
            });
            coTrainerAutomationPopUp.SetLineUpGUI(this);
        });
    }

    /// <summary>
    /// Works only on the vertical axis. Both the content's and the target's positions are taken
    /// into the scroll rect's local space and multiplied by Vector2.up, which zeroes x. Their y
    /// difference becomes the content's anchoredPosition, and x is reset to 0. Example: content at
    /// y 50 and target at y -250 give (0, 300).
    /// </summary>
    private void ScrollViewSnapTo(RectTransform target)
    {
        interactiveTableContent.anchoredPosition =
            (Vector2)interactiveTableScrollRect.transform.InverseTransformPoint(interactiveTableContent.position) * Vector2.up
            - (Vector2)interactiveTableScrollRect.transform.InverseTransformPoint(target.position) * Vector2.up;
    }
}
