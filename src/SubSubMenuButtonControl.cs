/*
 * Builds a row of sub-menu buttons under parent, one per StateIDs entry. The actions come either
 * from a state machine, through SubMenuUtilities.GetButtonInfos, or from a caller-supplied
 * dictionary. Both routes destroy parent's children and then call SpawnButtons. SpawnButtons
 * reloads the localized labels, destroys the tracked buttons, instantiates a labelled prefab per
 * entry and wires its click, then forces a layout rebuild. ButtonDict and ButtonList are shared by
 * spawning, relabelling and SetActiveButton, which restyles the buttons so only the clicked one
 * looks active.
 */
using System.Collections;
using System.Collections.Generic;
using StateMachines;
using UnityEngine;
using UnityEngine.UI;

public class SubSubMenuButtonControl : MonoBehaviour
{
    /// <summary>
    /// Container the buttons are spawned under. Every setup destroys all of its children first.
    /// </summary>
    public  GameObject                   parent;
    public GameObject               ButtonPrefab;
    /// <summary>
    /// Spawned button GameObjects, kept so Reset can destroy them.
    /// </summary>
    public List<GameObject>              ButtonList;
    /// <summary>
    /// One Button per StateIDs. Dictionary.Add throws on a repeated key, so each state can appear
    /// only once per setup.
    /// </summary>
    public Dictionary<StateIDs, Button> ButtonDict;
    /// <summary>
    /// Last button passed to SetActiveButton that was found in ButtonDict.
    /// </summary>
    public Button                        ActiveButton;
    /// <summary>
    /// When true, the active state is also written to the "_ActiveBtn" float on each button image's
    /// material.
    /// </summary>
    public bool useShader;

    /// <summary>
    /// Created in Awake, and again lazily in SetupNavigationBar if still null.
    /// </summary>
    private SubMenuUtilities utils;

    [Range(1, 6)] public  int ButtonCount;
    /// <summary>
    /// Label per state, rebuilt from a localization dictionary by SetLocalizedButtonTexts.
    /// </summary>
    private               Dictionary<StateIDs, string> ButtonTexts;
    /// <summary>
    /// Opaque white marks the active button's label.
    /// </summary>
    private               Color                        activeTextColor  = new Color(1, 1, 1, 1);
    /// <summary>
    /// Opaque mid grey marks the other labels.
    /// </summary>
    private               Color                        defaultTextColor = new Color(0.5f, 0.5f, 0.5f, 1);

    /*------------------------------------------------------------------------*/
    public void SetLocalizedButtonTexts(Dictionary<string, string> locaDictionary)
    {
        // A fresh dictionary is built on each call, so labels from an earlier language do not
        // linger.
        ButtonTexts = new Dictionary<StateIDs, string>(); 
        ButtonTexts.Clear( );
        // Each key must exist in locaDictionary. Otherwise the indexer throws KeyNotFoundException
        // and the entries after it are never added. Several states share a key, such as "Squad"
        // for YouthManagement, ClubSquad and U23Squad, or "National" for both records and history.
        // Only states listed here can later be spawned as buttons.
        ButtonTexts.Add (StateIDs.YouthAcademy,               locaDictionary[     "YouthAcademy"]);
        ButtonTexts.Add (StateIDs.YouthManagement,            locaDictionary[            "Squad"]);
        ButtonTexts.Add (StateIDs.YouthLeague,                locaDictionary[ "ResultsAndTables"]);
        ButtonTexts.Add (StateIDs.SquadPerformance,           locaDictionary[      "Performance"]);
        ButtonTexts.Add (StateIDs.SquadPremiums,              locaDictionary[          "Premium"]);
        ButtonTexts.Add (StateIDs.SquadMarketWorth,           locaDictionary[          "Compact"]);
        ButtonTexts.Add (StateIDs.SquadContractData,          locaDictionary[        "Contracts"]);
        ButtonTexts.Add (StateIDs.SquadLentKickers,           locaDictionary[             "Lent"]);
        ButtonTexts.Add (StateIDs.ScoutPlan,                  locaDictionary[         "Planning"]);
        ButtonTexts.Add (StateIDs.ScoutResult,                locaDictionary[        "Discoveries"]);
        ButtonTexts.Add (StateIDs.MerchandiseTrade,           locaDictionary[            "Trade"]);
        ButtonTexts.Add (StateIDs.StatsFixture,               locaDictionary[          "Fixture"]);
        ButtonTexts.Add (StateIDs.StatsLeagueTable,           locaDictionary[           "Tables"]);
        ButtonTexts.Add (StateIDs.StatsEternalTable,          locaDictionary[         "Eternal"]);
        ButtonTexts.Add (StateIDs.StatsRankClubs,             locaDictionary[           "Clubs"]);
        ButtonTexts.Add (StateIDs.StatsRankKickers,           locaDictionary[         "Kickers"]);
        ButtonTexts.Add (StateIDs.StatsRankFiveYear,          locaDictionary[   "FiveYearRating"]);
        ButtonTexts.Add (StateIDs.StatsRankEternalTable,      locaDictionary[    "EternalTable"]);
        ButtonTexts.Add (StateIDs.StatsAmCup,                 locaDictionary[          "AmCup"]);
        ButtonTexts.Add (StateIDs.StatsNatCup,                locaDictionary[         "NatCup"]);
        ButtonTexts.Add (StateIDs.StatsEuCup,                 locaDictionary[          "EuCup"]);
        ButtonTexts.Add (StateIDs.StatsCLCup,                 locaDictionary[          "ClCup"]);
        ButtonTexts.Add (StateIDs.RecordsNational,            locaDictionary[       "National"]);
        ButtonTexts.Add (StateIDs.RecordsInternational,       locaDictionary[    "International"]);
        ButtonTexts.Add (StateIDs.HistoryNational,            locaDictionary[       "National"]);
        ButtonTexts.Add (StateIDs.HistoryInternational,       locaDictionary[    "International"]);
        ButtonTexts.Add (StateIDs.TrainerAchievements,        locaDictionary[ "TrainerAchievements"]);
        ButtonTexts.Add (StateIDs.UserComparison,             locaDictionary[  "PlayerComparison"]);
        ButtonTexts.Add (StateIDs.SeasonalRecords,            locaDictionary[   "SeasonalRecords"]);
        ButtonTexts.Add (StateIDs.Highscore,                  locaDictionary[          "Highscore"]);
        ButtonTexts.Add (StateIDs.GameSettings,               locaDictionary[               "Game"]);
        ButtonTexts.Add (StateIDs.GameSettingsGeneral,        locaDictionary[            "General"]);
        ButtonTexts.Add (StateIDs.LineUpSquad,                locaDictionary[    "MatchdayLineUp"]);
        ButtonTexts.Add (StateIDs.LineUpEnemy,                locaDictionary[         "Comparison"]);
        ButtonTexts.Add (StateIDs.LineUpMedical,              locaDictionary[     "MedicalSection"]);
        ButtonTexts.Add (StateIDs.LineUpFormation,            locaDictionary[          "Formation"]);
        ButtonTexts.Add (StateIDs.LineUpTactics,              locaDictionary[             "Tactics"]);
        ButtonTexts.Add (StateIDs.LineUpCoTrainer,            locaDictionary[          "CoTrainer"]);
        ButtonTexts.Add (StateIDs.LineUpSave,                 locaDictionary[               "Save"]);
        ButtonTexts.Add (StateIDs.ClubData,                   locaDictionary[               "Club"]);
        ButtonTexts.Add (StateIDs.ClubSquad,                  locaDictionary[              "Squad"]);
        ButtonTexts.Add (StateIDs.ClubOverview,               locaDictionary[           "Overview"]);
        ButtonTexts.Add (StateIDs.ClubHistory,                locaDictionary[            "History"]);
        ButtonTexts.Add (StateIDs.FinanceSeasonsOverview,     locaDictionary[ "FinanceSeasonsOverview"]);
        ButtonTexts.Add (StateIDs.Finance12MonthsOverview,    locaDictionary["Finance12MonthsOverview"]);
        ButtonTexts.Add (StateIDs.StadiumBuildings,           locaDictionary[          "Buildings"]);
        ButtonTexts.Add (StateIDs.StadiumBlocks,              locaDictionary[             "Blocks"]);
        ButtonTexts.Add (StateIDs.StadiumInterior,            locaDictionary[           "Interior"]);
        ButtonTexts.Add (StateIDs.TrainingLongterm,           locaDictionary[           "LongTerm"]);
        ButtonTexts.Add (StateIDs.TrainingShortterm,          locaDictionary[          "ShortTerm"]);
        ButtonTexts.Add (StateIDs.TrainingIndividual,         locaDictionary[         "Individual"]);
        ButtonTexts.Add (StateIDs.TrainingStatistics,         locaDictionary[         "Statistics"]);
        ButtonTexts.Add (StateIDs.TacticsSystemOfPlays,       locaDictionary[     "SystemOfPlays"]);
        ButtonTexts.Add (StateIDs.TacticsTacticalInstructions,locaDictionary[      "Instructions"]);
        ButtonTexts.Add (StateIDs.TacticsMoveEditor,          locaDictionary[             "Moves"]);
        ButtonTexts.Add (StateIDs.U23Squad,                   locaDictionary[            "Squad"]);
        ButtonTexts.Add (StateIDs.U23Results,                 locaDictionary[   "ResultsAndTable"]);
    }
        
    /// <summary>
    /// Each check uses the indexer, so a key missing from locaDictionary throws
    /// KeyNotFoundException. A message is logged only for keys that are present with a null value.
    /// </summary>
    private void Debugging(Dictionary<string, string> locaDictionary)
    {
        if (locaDictionary["Management"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["YouthAcademy"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["League"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Performance"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Premium"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["MarketValue"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Contracts"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["LentKickers"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["List"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Clubs"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Search"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Planning"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Discoveries"] == null)
        {
            Debug.Log("Fürrl");
        }
        if (locaDictionary["Trade"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Statistics"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["CurrentHighscore"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["TopTwenty"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Fixture"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["LeagueTables"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["EternalLeagueTable"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Current"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["AllTime"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Clubs"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Kickers"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["KODraw"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["GroupDraw"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Performance"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Challenges"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }
        if (locaDictionary["Progress"] == null)
        {
            Debug.Log("<color=white>Loca not Found</color>");
        }       
    }

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset
    /// from the inspector.
    /// </summary>
    private void Reset() {
        // Labels are reloaded first so ButtonTexts is ready before SpawnButtons reads it.
        SetLocalizedButtonTexts(SettingsService.Localization.GetCategoryDictionary(LocalizationManager.Category.Words.ToString()));
        // Destroy is deferred to the end of the frame, but clearing the dictionary right away lets
        // AddButton add the same StateIDs again without a duplicate-key exception.
        if (ButtonDict != null) {
            foreach (KeyValuePair<StateIDs, Button> entry in ButtonDict) {
                Destroy(entry.Value.gameObject);
            }
            ButtonDict.Clear();
        }
        // ButtonList holds the GameObjects themselves. Clearing it keeps the list in step with
        // ButtonDict.
        foreach (var button in ButtonList)
        {
            Destroy(button);
        }
        ButtonList.Clear();
    }
        
    /// <summary>
    /// Shared by the state-machine route: it clears the old children, asks SubMenuUtilities for the
    /// state-to-action map and spawns the buttons from it.
    /// </summary>
    private void SetupNavigationBar<T>(StateMachine<T> stateMachine)
    {
        // Covers a call that arrives before Awake has created utils.
        if (utils == null){utils = new SubMenuUtilities();}            
                    
        // Destroy runs only at the end of the frame, so deactivating first hides the old children
        // at once and keeps them out of this frame's layout rebuild. The deferral also makes it
        // safe to destroy while iterating the transform.
        foreach ( Transform child in parent.transform )
        {
            child.gameObject.SetActive ( false );
            Destroy(child.gameObject);
        }
            
        // determine information for buttons
        var ButtonInformation = utils.GetButtonInfos(stateMachine);
        // The result maps each StateIDs to the action its button should run.
        SpawnButtons(ButtonInformation);
    }
        
    /// <summary>
    /// Main method to setup a sub navigation window. Should be called within the StateMachine, when a
    /// new BaseState is complete. Then sets the ButtonStates regarding the stateMachine and valid
    /// Transitions.
    /// </summary>
    public void SetupSubNavigationWindow<T>(StateMachine<T> stateMachine)
    {
        SetupNavigationBar(stateMachine);
    }

    /// <summary>
    /// Same as SetupSubNavigationWindow but for general usage outside of the StateMachine    
    /// </summary>
    public void StateMachineFreeSetupSubNavigationWindow(Dictionary<StateIDs,System.Action> ButtonInformation)
    {
        // Same clearing as the state-machine route. No utils is needed because the caller supplies
        // the map.
        foreach ( Transform child in parent.transform )
        {
            child.gameObject.SetActive ( false ); 
            Destroy(child.gameObject);
        }  
            
        SpawnButtons(ButtonInformation);
    }
        
    private void SpawnButtons(Dictionary<StateIDs, System.Action> ButtonInformation)
    {
        // remove all current buttons, pointers and button functions
        Reset();
            
        // In preview mode TacticsMoveEditor gets no button and no ButtonDict entry, so
        // SetActiveButton never sees it.
        foreach (var entry in ButtonInformation)
        {
            if (SettingsService.IsPreviewModeOn && (entry.Key == StateIDs.TacticsMoveEditor) )
                continue;

            // The prefab must carry Button and Button_Interaction_NoMasks on its root, since both
            // are fetched from the instance below.
            var button = Instantiate(ButtonPrefab.gameObject, parent.transform);
            // Naming the instance after its state makes each button identifiable in the hierarchy.
            button.name = entry.Key.ToString();
            var btn_intComp = button.GetComponent<Button_Interaction_NoMasks>();
            btn_intComp.controller = this;
            // A state with no entry in ButtonTexts throws KeyNotFoundException here and stops the
            // remaining buttons from spawning.
            btn_intComp.TextComponent.text = ButtonTexts[entry.Key];
            btn_intComp.ThisButton = button.GetComponent<Button>();
            // Each iteration captures its own entry and button, so every listener runs its own
            // action and highlights its own button.
            button.GetComponent<Button>().onClick.AddListener(() => //Action to execute when button is pressed
            {
                // Nothing happens when MouseButtonControl.lastMouseButton is 1. The action runs
                // before the highlight, so an exception in the action leaves the highlight
                // unchanged.
                if (MouseButtonControl.lastMouseButton != 1)
                {
                    entry.Value();
                    SetActiveButton(button.GetComponent<Button>());
                }
            });
            // With no transition, the Selectable applies no color or sprite changes of its own, so
            // the look comes only from SetActiveButton.
            button.GetComponent<Button>().transition = Selectable.Transition.None;
            // Registers the button in both ButtonDict and ButtonList. Reset has already cleared
            // them, so a state is added only once per spawn.
            AddButton(button, entry.Key);
        }
        // The layout rebuild runs through GUIManager.Instance instead of this component.
        GUIManager.Instance.StartCoroutine<int>(UpdateLayout());
    }

    private IEnumerator UpdateLayout()
    {
        // The rebuild runs immediately, before the yield, so the new buttons are positioned in the
        // same frame. A missing parent is only logged.
        if (parent != null) LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());
        else Debug.Log("SubSub Menu Buttons did not initialize correctly.");
        yield return new WaitForEndOfFrame();
    }
    
    /// <summary>
    /// Adds the button to the local ButtonList and ButtonDict
    /// </summary>
    public void AddButton(GameObject button, StateIDs id)
    {
        // Covers a call that arrives before Awake has created the dictionary.
        if (ButtonDict == null) {
            ButtonDict = new Dictionary<StateIDs, Button>();
        }
        // Add throws ArgumentException if id is already present.
        ButtonDict.Add(id, button.GetComponent<Button>());
        // Kept alongside the dictionary so Reset can destroy the GameObject.
        ButtonList.Add(button);
    }
    /// <summary>
    /// Rebuilds ButtonTexts from the current Words category and rewrites the label of every spawned
    /// button, for example after the language changes.
    /// </summary>
    public void ReloadLocalizedTextForButtons () {
        this.SetLocalizedButtonTexts(SettingsService.Localization.GetCategoryDictionary(LocalizationManager.Category.Words.ToString()));
        foreach(KeyValuePair<StateIDs,Button> entry in ButtonDict) {         
            entry.Value.GetComponent<Button_Interaction_NoMasks>().TextComponent.text = this.ButtonTexts [entry.Key];
        }
    }
    /// <summary>
    /// One pass does two things. Every interactable button is reset to the default look, and the
    /// button matching the argument is then given the active look. With buttons A, B and C where C
    /// is not interactable, passing B resets A and B, highlights B and leaves C as it was. A button
    /// not found in ButtonDict resets the others but highlights nothing and leaves ActiveButton
    /// unchanged.
    /// </summary>
    public void SetActiveButton(Button button) {
        foreach(KeyValuePair<StateIDs,Button> entry in ButtonDict) {
            var subMenuButton = entry.Value.GetComponent<Button_Interaction_NoMasks>();
            if ( subMenuButton.ThisButton.interactable ) {
                if (useShader) {
                    subMenuButton.Img.material.SetFloat("_ActiveBtn", 0f);
                }
                // Restores the button component's original color state and hidden image color.
                subMenuButton.cid = Button_Interaction_NoMasks.ColorID.Original;
                if (subMenuButton.Img)
                    subMenuButton.Img.color                  = subMenuButton.HiddenColor;
                subMenuButton.TextComponent.color        = defaultTextColor;
            }
                
            // Matching is by reference to the Button component.
            if ( entry.Value == button ) { 
                ActiveButton = button;
                if (useShader) {
                    subMenuButton.Img.material.SetFloat("_ActiveBtn", 1f);
                }                    
                // Marks the button component active and gives its image the hover color.
                subMenuButton.cid = Button_Interaction_NoMasks.ColorID.Active;
                if (subMenuButton.Img) 
                    subMenuButton.Img.color           = subMenuButton.HoverColor;
                subMenuButton.TextComponent.color = activeTextColor;
            }
        }
    }

    /// <summary>
    /// Creating utils and ButtonDict here lets the spawning, relabelling and highlighting methods
    /// run without further null checks.
    /// </summary>
    void Awake()
    {
        utils = new SubMenuUtilities();
        if (ButtonDict == null) {
            ButtonDict = new Dictionary<StateIDs, Button>();
        }
    }

    void Start()
    {
    }
    void Update()
    { }
}
