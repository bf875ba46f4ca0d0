/*
 * Builds and runs the row of sub-menu buttons for a state machine. SetupSubNavigationWindow asks
 * SubMenuUtilities for a state-to-action map, and SpawnButtons rebuilds the row from it. That
 * rebuild reloads the localized upper-case labels, destroys the old buttons, creates one prefab
 * per entry and registers it in ButtonDict and ButtonList. A click goes through WrapperFadeOut,
 * which records the From/To state pair and, while no navigation is running, hands off to the main
 * canvas animation coroutine. activeButton is shared with every Button_Interaction, and
 * SetActiveButton repaints the whole row around one chosen button.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using StateMachines;
using Object = UnityEngine.Object;
using UnityEngine.UI;


public class SubMenuButtonControl : MonoBehaviour
{
    public GameObject parent;
    public GameObject ButtonPrefab;
    /// <summary>
    /// Holds the same spawned objects as ButtonDict; Reset destroys and clears both together.
    /// </summary>
    [SerializeField] List<GameObject> ButtonList;
    /// <summary>
    /// Created in Awake and keyed by state. Button_Interaction.Start looks up its own key here by
    /// value.
    /// </summary>
    public Dictionary<StateIDs, Button> ButtonDict;
    /// <summary>
    /// Read by each Button_Interaction to decide whether it shows the active colour.
    /// </summary>
    public Button activeButton;
    private Color activeTextColor = new Color(1f, 1f, 1f, 1f);
    private Color defaultTextColor = new Color(.5f, .5f, .5f, 1f);
    [Range(1, 6)] public int ButtonCount;
    private int ButtonCountSaved;

    /// <summary>
    /// Rebuilt on every call to SetLocalizedButtonTexts; all values are stored upper-cased.
    /// </summary>
    Dictionary<StateIDs,string> ButtonTexts;

    /// <summary>
    /// Set when a navigation starts and cleared only through SetNavigationProcess, so clicks in
    /// between are ignored.
    /// </summary>
    private bool isNavigationInProcess;

    public StateIDs FromStateID;
    public StateIDs ToStateID;
    private SubMenuUtilities utils;
    /// <summary>
    /// Shifts the previous target into FromStateID, so after clicks on A and then B the pair is
    /// From = A, To = B.
    /// </summary>
    private void TriggerState(StateIDs current)
    {
        FromStateID = ToStateID;
        ToStateID = current;
    }
   /// <summary>
   /// Same shift as TriggerState, for navigation that does not come from a button click.
   /// </summary>
   public void TriggerStateWithoutButton(StateIDs current)
    {
        FromStateID = ToStateID;
        ToStateID = current;
    }
    void SetupNavigationBar<T>(StateMachine<T> stateMachine)
    {
        // Awake normally creates it already; this covers a call that arrives before Awake.
        if(utils==null)
        utils = new SubMenuUtilities();

        SpawnButtons(utils.GetButtonInfos<T>(stateMachine));
    
        

    }
    public void SetupSubNavigationWindow<T>(StateMachine<T> stateMachine)
    {
        SetupNavigationBar(stateMachine);
    }
    /// <summary>
    /// Each lookup uses the indexer, so a missing localization key throws KeyNotFoundException.
    /// Several states share one key, such as "Overview" for the stadium, finance and national team
    /// views.
    /// </summary>
    public void SetLocalizedButtonTexts(Dictionary<string, string> locaDictionary)
    {
        ButtonTexts = new Dictionary<StateIDs, string>();
        ButtonTexts.Clear();
        Debugging(locaDictionary);

        //Regular Main Buttons
        ButtonTexts.Add(StateIDs.Home, locaDictionary["Home"]);
        ButtonTexts.Add(StateIDs.Team, locaDictionary["Team"]);
        ButtonTexts.Add(StateIDs.Transfer, locaDictionary["Transfer"]);
        ButtonTexts.Add(StateIDs.Club, locaDictionary["Club"]);
        ButtonTexts.Add(StateIDs.Stadium, locaDictionary["Stadium"]);
        ButtonTexts.Add(StateIDs.Finances, locaDictionary["Finances"]);
        ButtonTexts.Add(StateIDs.Career, locaDictionary["Career"]);
        ButtonTexts.Add(StateIDs.NationalTeam, locaDictionary["NationalTeam"]);
        ButtonTexts.Add(StateIDs.Statistics, locaDictionary["Statistics"]);
        ButtonTexts.Add(StateIDs.Options, locaDictionary["Options"]);

        //Home
        ButtonTexts.Add(StateIDs.Ticker, locaDictionary["Inbox"]);
        ButtonTexts.Add(StateIDs.MyPage, locaDictionary["MyPage"]);
        ButtonTexts.Add(StateIDs.Calendar, locaDictionary["Calendar"]);

        //Team
        ButtonTexts.Add(StateIDs.Lineup, locaDictionary["Lineup"]);
        ButtonTexts.Add(StateIDs.Tactics, locaDictionary["Tactics"]);
        ButtonTexts.Add(StateIDs.Training, locaDictionary["Training"]);
        ButtonTexts.Add(StateIDs.YouthKickers, locaDictionary["Youth"]);
        ButtonTexts.Add(StateIDs.U23, locaDictionary["U23"]);
        ButtonTexts.Add(StateIDs.Squad, locaDictionary["Squad"]);

        //Transfer
        ButtonTexts.Add(StateIDs.Transfermarket, locaDictionary["TransferMarket"]);
        ButtonTexts.Add(StateIDs.TransferMarketSearch, locaDictionary["Search"]);
        ButtonTexts.Add(StateIDs.Scouting, locaDictionary["Scouting"]);
        ButtonTexts.Add(StateIDs.Networking, locaDictionary["Network"]);


        //Club
        ButtonTexts.Add(StateIDs.ClubManagement, locaDictionary["ClubManagement"]);
        ButtonTexts.Add(StateIDs.Coworkers, locaDictionary["Personnel"]);
        ButtonTexts.Add(StateIDs.ClubStatistics, locaDictionary["ClubStatistics"]);
        ButtonTexts.Add(StateIDs.Reputation, locaDictionary["Reputation"]);
        ButtonTexts.Add(StateIDs.Licenses, locaDictionary["Licenses"]);

        //Stadium
        ButtonTexts.Add(StateIDs.StadiumOverview, locaDictionary["Overview"]);
        ButtonTexts.Add(StateIDs.Tickets, locaDictionary["Tickets"]);
        ButtonTexts.Add(StateIDs.Surrounding, locaDictionary["Surrounding"]);

        //Finances
        ButtonTexts.Add(StateIDs.FinanceOverview, locaDictionary["Overview"]);
        ButtonTexts.Add(StateIDs.Sponsors, locaDictionary["Sponsors"]);
        ButtonTexts.Add(StateIDs.Merchandising, locaDictionary["Merchandise"]);

        //Career
        ButtonTexts.Add(StateIDs.PersonalView, locaDictionary["Personal"]);
        ButtonTexts.Add(StateIDs.TalentTree, locaDictionary["Talents"]);
        ButtonTexts.Add(StateIDs.Achievements, locaDictionary["Achievements"]);
        ButtonTexts.Add(StateIDs.PrivateMatters, locaDictionary["PrivateMatters"]);


        //National Team
        ButtonTexts.Add(StateIDs.NationalTeamOverview, locaDictionary["Overview"]);
        ButtonTexts.Add(StateIDs.NationalTeamSquad, locaDictionary["Squad"]);
        ButtonTexts.Add(StateIDs.NationalTeamCompetitions, locaDictionary["Competitions"]);
        ButtonTexts.Add(StateIDs.NationalTeamStatistics, locaDictionary["Statistics"]);

        //Statistics
        ButtonTexts.Add(StateIDs.Leagues, locaDictionary["Leagues"]);
        ButtonTexts.Add(StateIDs.CupCompetitions, locaDictionary["Cups"]);
        ButtonTexts.Add(StateIDs.Rankings, locaDictionary["Rankings"]);
        ButtonTexts.Add(StateIDs.Records, locaDictionary["Records"]);
        ButtonTexts.Add(StateIDs.History, locaDictionary["History"]);

        //Options
        ButtonTexts.Add(StateIDs.Settings, locaDictionary["Settings"]);
        ButtonTexts.Add(StateIDs.Credits, locaDictionary["Credits_Contributors"]);
        ButtonTexts.Add(StateIDs.SaveGames, locaDictionary["SaveGames"]);
        ButtonTexts.Add(StateIDs.PreseasonTrainingCamp, locaDictionary["TrainingCamp"]);





        //Make all button texts caps
        List<StateIDs> toCaps = new List<StateIDs>();
        foreach (KeyValuePair<StateIDs, string> entry in ButtonTexts)
        {

            toCaps.Add(entry.Key);

        }
        foreach (var caps in toCaps)
        {

            // ToUpper uses the current culture's casing rules.
            ButtonTexts[caps] = ButtonTexts[caps].ToUpper();

        }





    }

    /// <summary>
    /// Logs a warning for each key whose value is an empty string; keys that are absent are not
    /// reported here.
    /// </summary>
    private void Debugging(Dictionary<string, string> locaDictionary)
    {
        foreach (KeyValuePair<string, string> valuePair in locaDictionary)
        {
            if (valuePair.Value == "")
            {
                Debug.LogWarning("<color=white>SubMenuButtonControl: Value empty for" + valuePair.Key + " </color>");
            }
        }
    }


    private void Reset()
    {
        // Labels are reloaded before spawning, because SpawnButtons reads ButtonTexts for each new
        // button.
        SetLocalizedButtonTexts(SettingsService.Localization.GetCategoryDictionary(LocalizationManager.Category.Words.ToString()));
        if (!Equals(ButtonDict, null))
        {
            foreach (KeyValuePair<StateIDs, Button> indButton in ButtonDict)
            {
                // Unity's Destroy takes effect at the end of the frame, but the entries are
                // removed from the collections at once.
                Destroy(indButton.Value.gameObject);
            }
            ButtonDict.Clear();
        }
        foreach (GameObject indButton in ButtonList)
        {
            Destroy(indButton);
        }
        ButtonList.Clear();
    }
    private void SpawnButtons(Dictionary<StateIDs, Action> ButtonInformation)
    {
        Reset();
        foreach (KeyValuePair<StateIDs, Action> entry in ButtonInformation)
        {
            // Each button is created under parent, whose layout is rebuilt after the loop.
            GameObject button = Instantiate(ButtonPrefab.gameObject, parent.transform);
            button.name = SettingsService.GetLocalizedText(entry.Key.ToString(), LocalizationManager.Category.Words);

            Button_Interaction bi = button.GetComponent<Button_Interaction>();
            // Throws if the state has no entry in ButtonTexts, so every state returned by
            // GetButtonInfos needs a label mapping above.
            bi.text.text = ButtonTexts[entry.Key];
            bi.controller = this;


             //Action to trigger
            button.GetComponent<Button>().onClick.AddListener(() =>
            {          
                WrapperFadeOut(button.GetComponent<Button>(), entry.Value, entry.Key); });
            AddButton(button, entry.Key);
        }

        // Forces the layout group to place the new buttons at once instead of waiting for the next
        // layout pass.
        this.StartCoroutine<int>(UpdateLayout());
    }

    public void AddButton(GameObject button,StateIDs id)
    {
        ButtonDict.Add(id, button.GetComponent<Button>());
        ButtonList.Add(button);
    }
    IEnumerator UpdateLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());


        yield return new WaitForEndOfFrame();
    }

    public void ReloadLocalizedTextForButtons()
    {
        SetLocalizedButtonTexts(SettingsService.Localization.GetCategoryDictionary(LocalizationManager.Category.Words.ToString()));

        // Only relabels buttons that already exist; every key in ButtonDict needs a text entry.
        foreach (var indButton in ButtonDict)
        {
            Button_Interaction bi = indButton.Value.GetComponent<Button_Interaction>();
            bi.text.text = ButtonTexts[indButton.Key];
        }

    }

    /// <summary>
    /// Resets every eligible button to Original with the hidden image colour and grey text, then
    /// gives the matching button the Active state, ActiveColor, white text and the activeButton
    /// slot. If no button matches, activeButton keeps its old value.
    /// </summary>
    public void SetActiveButton(Button button)
    {
        foreach (KeyValuePair<StateIDs, Button> indButton in ButtonDict)
        {
            // Passing None makes both checks depend only on interactable, so only interactable
            // buttons are repainted.
            StateIDs everIdI = StateIDs.None;
            var buttonInteraction = indButton.Value.GetComponent<Button_Interaction>();
            if (!buttonInteraction.IsDeactivatedByDev(everIdI) && !buttonInteraction.isDeactivatedForPreview(everIdI))
            {

                if (indButton.Value == button)
                {
                    buttonInteraction.cid = Button_Interaction.ColorID.Active;
                }
                else
                {
                    buttonInteraction.cid = Button_Interaction.ColorID.Original;
                }
                buttonInteraction.ButtonImage.color = buttonInteraction.HiddenColor;
                buttonInteraction.text.color = defaultTextColor;
                if (indButton.Value == button)
                {
                    buttonInteraction.cid = Button_Interaction.ColorID.Active;
                    activeButton = button;
                    buttonInteraction.text.color = activeTextColor;
                    buttonInteraction.ButtonImage.color = buttonInteraction.ActiveColor;

                }
            }
        }
   

    }
    //Trigger Button Action
    public void WrapperFadeOut(Button x, Action y,StateIDs stId)
    {
        // The state pair is recorded even when the navigation below is refused.
        TriggerState(stId);

        // Navigation starts only after loading has finished and while no other navigation is
        // running; the coroutine receives the state pair and the action to run.
        if (GameManager.Instance.LoadingCompleted && isNavigationInProcess==false)
        {
            isNavigationInProcess = true;
            StartCoroutine(GUIManager.Instance.MainCanvasAnim.SubMenuButtonAction(this, x, y,FromStateID,ToStateID));
        }
    }
   /// <summary>
   /// Lets the code that runs the navigation reopen the gate that WrapperFadeOut closes.
   /// </summary>
   public void SetNavigationProcess(bool b)
    {
        isNavigationInProcess = b;
    }
    private void Awake()
    {
        // ButtonDict must exist before SpawnButtons calls AddButton.
        utils = new SubMenuUtilities();
        ButtonDict = new Dictionary<StateIDs, Button>();
    }

   

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
