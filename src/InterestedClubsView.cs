using static GameDesignData;
using LeaguesV2;
using Newtonsoft.Json;
using static RulesStore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using StateMachines;

public class InterestedClubsView : MonoBehaviour, IPopUp
{
    public int CurrentNegotiationRound = 0;
    public PopUpManager Manager
    {
        get
        {
            return GameManager.Instance.GUIMgr.PopUpMgr;
        }

        set
        {

        }
    }
    [HideInInspector]
    public UnityEvent<bool> onNegotiationEnd;

    /// <summary>
    /// Flags the Offers for this being a Notifiaction rather than the initial club selection at game start.
    /// </summary>
    public bool IsInWeekcycle;

    /// <summary>
    /// All Clubs that failed an Additional Negotiation Attempt.
    /// The <see cref="ClubOffer"/> is the original <see cref="ClubOffer"/> for contract signing
    /// </summary>
    private Dictionary<Club, ClubOffer> _failedNegotiationClubs = new();
    private CoreData _coreData;

    /// <summary>
    /// All clubs that are eligible for playing by restrictions
    /// Required to select Offer Clubs with a probability limitation from list
    /// </summary>
    private List<Club> _playableClubs = new();

    [SerializeField]
    private Image IconBackground;

    [SerializeField]
    private List<InterestedClubColumn> interestedClubColumns = new();

    [SerializeField]
    private Transform InterestedClubColumnContainer;
    [SerializeField]
    private GameObject InterestedClubColumnTemplate;

    [SerializeField]
    private GameObject MaskFull;
    [SerializeField]
    private GameObject MaskHalf;

    private int numberOfRerolls = 2;

    [SerializeField]
    private GameObject PallinoContainer;

    [SerializeField]
    private Button PallinoContinueButton;

    [Header("Reroll Button")]
    [SerializeField]
    private RerollButtonScript rerollButton;

    [SerializeField]
    private TextMeshProUGUI RerollText;

    public bool AreAllColumnsDeactivated()
    {
        foreach (InterestedClubColumn column in interestedClubColumns) {
            if (column.IsNegotiationButtonActive()) { return false; }
        }
        return true;
    }

    public void ClickNextAutomated()
    {
        GameManager.Instance.IsAutomatedButtonClickRequired = true;
        GameManager.Instance.IsUserClubSelected = true;

    }

    public void DisableAllNegotiationButtons(Club contractedClub, InterestedClubColumn.NegotiationState reason = InterestedClubColumn.NegotiationState.AlreadyInClub)
    {
        foreach (var column in interestedClubColumns) {
            // The contracted club's column shows Success, and every other column shows the given
            // reason; all buttons become inactive.
            if (column.ColumnClub == contractedClub) {
                column.SetNegotiateButtonState(InterestedClubColumn.NegotiationState.Success, false);
            }
            else {
                column.SetNegotiateButtonState(reason, false);
            }
        }
    }

    public void DisableNegotiationButtonForColumn(Club club, InterestedClubColumn.NegotiationState reason = InterestedClubColumn.NegotiationState.Failed)
    {
        GetClubColumn(club).SetNegotiateButtonState(reason, false);
        // On success the column's state is overwritten straight away by
        // DisableAllNegotiationButtons, which sets it to Success as well.
        if (reason == InterestedClubColumn.NegotiationState.Success) {
            DisableAllNegotiationButtons(club);
            return;
        }
        else if (reason == InterestedClubColumn.NegotiationState.Failed) {
            // Dictionary.Add throws if the same club fails twice; a club can only reappear if it
            // is drawn again, and SetClubsForOffers removes drawn clubs from _playableClubs, so
            // each club is offered at most once per view.
            _failedNegotiationClubs.Add(club, GetClubColumn(club).InitialOffer);
            if (AreAllColumnsDeactivated()) {
                // All Negotiations failed. Roll new Clubs or Fallback sign.
                if (CurrentNegotiationRound < 3) {
                    RollClubOffers();
                }
                else {
                    // _failedNegotiationClubs holds every club that failed in any round, so the
                    // fallback can pick a club from an earlier round, not only from the current
                    // three.
                    Club failedClub = GetRandomFailedClub();
                    Debug.LogError("All Negotiations failed, Fallback Club selected: " + failedClub.Name);
                    SignCoachToClub(failedClub);
                    // Invoked with true even though no negotiation succeeded, so listeners treat
                    // the fallback as a completed signing.
                    onNegotiationEnd.Invoke(true);
                }
            }
        }
    }

    public void DisableNegotiationButtonForColumn(int index, InterestedClubColumn.NegotiationState reason = InterestedClubColumn.NegotiationState.Failed)
    {
        GetClubColumn(index).SetNegotiateButtonState(reason, false);
    }

    public void EnableAllNegotiationButtons()
    {
        foreach (var column in interestedClubColumns) {
            column.SetNegotiateButtonState(InterestedClubColumn.NegotiationState.Default, true);
        }
    }

    public void EnableNegotiationButtonForColumn(Club club)
    {
        // This passes false, so the state returns to Default but the button stays non-interactive,
        // unlike EnableAllNegotiationButtons.
        GetClubColumn(club).SetNegotiateButtonState(InterestedClubColumn.NegotiationState.Default, false);
    }

    public void EnableNegotiationButtonForColumn(int index)
    {
        GetClubColumn(index).SetNegotiateButtonState(InterestedClubColumn.NegotiationState.Default, false);
    }

    public InterestedClubColumn GetClubColumn(Club club)
    {
        if (interestedClubColumns.Count <= 0) {
            Debug.LogException(new NullReferenceException("Trying to Get Column " + club.Name + ". But Columns do not exist!"));
            return null;
        }

        InterestedClubColumn foundColumn = interestedClubColumns.Find(x => x.ColumnClub == club);
        if (foundColumn == null) { Debug.LogException(new ArgumentOutOfRangeException("Trying to Get Column " + club.Name + ". But Column for that Club does not exist!")); }
        return foundColumn;
    }

    public InterestedClubColumn GetClubColumn(int index)
    {
        if (interestedClubColumns.Count <= 0) {
            Debug.LogException(new NullReferenceException("Trying to Get Column " + index + ". But Columns do not exist!"));
            return null;
        }

        if (index >= interestedClubColumns.Count) { Debug.LogException(new IndexOutOfRangeException("Trying to Get Column " + index + ". But Column at index " + index + " does not exist!")); return null; }

        return interestedClubColumns[index];
    }

    public void RollClubOffers()
    {
        if (numberOfRerolls > 0) {
            SetClubsForOffers(_coreData);
            numberOfRerolls--;
            // The label and the button take the remaining and used counts out of a total of 2,
            // which matches what remains after the initial draw consumes the third count.
            RerollText.text = numberOfRerolls.ToString() + "/2";
            rerollButton.SetTimesRerolled(2 - numberOfRerolls);
        }
        switch (numberOfRerolls) {
            case 2:
                MaskFull.SetActive(true);
                MaskHalf.SetActive(false);
                IconBackground.color = new Color(1f, 1f, 1f, 1f);
                break;
            case 1:
                MaskFull.SetActive(false);
                MaskHalf.SetActive(true);
                IconBackground.color = new Color(1f, 1f, 1f, 1f);
                break;
            case 0:
                MaskFull.SetActive(false);
                MaskHalf.SetActive(false);
                IconBackground.color = new Color(1f, 1f, 1f, 0.75f);
                rerollButton.GetButton().interactable = false;
                break;
            default:
                Debug.LogError("This should not happen");
                break;
        }
    }

    public void SetClubOffers(params Club[] clubs)
    {
        if (clubs == null || clubs.Length == 0) { return; }
        for (int i = 0; i < clubs.Length; i++) {
            if (i < interestedClubColumns.Count) {
                if (interestedClubColumns[i] == null) { Debug.LogError(this + ": A Column in List 'interestedClubColumns' is null. Have you removed a column but forgot to update list in inspector?"); }
                else interestedClubColumns[i].DisplayClub(clubs[i], this);
            }
            else {
                AddInterestedClubColumn(clubs[i]);
            }
        }

        // The start index stays fixed while the count changes. Removing by index h while the list
        // shrinks skips every second surplus column, so only some of them are removed when more
        // than one is extra.
        if (interestedClubColumns.Count > clubs.Length) {
            for (int h = clubs.Length; h < interestedClubColumns.Count; h++) {
                RemoveInterestedClubColumn(h);
            }
        }
    }

    /// <summary>
    /// Called by all Columns when negoitiation succeeds. Removes the need to call InitializeGUI() <see cref="Controller_GUI.InitializeGUI()"/>
    /// Also does not require the 4x the required data to be provide.
    /// Provide either a coach, contract or a new club to perform minimal information setting. Initializes all necessary data after.
    /// </summary>
    /// <param name="contract"></param>
    /// <param name="coach"></param>
    /// <param name="newClub"></param>
    public void SetNewTeamData(CoachContract contract, Coach coach, Club newClub)
    {
        contract.DebugContractData();
        GameManager.Instance.Data.UserCoachContract = contract;
        coach.ClubID = newClub.ID;
        newClub.CoachID = coach.ID;
        // -1 is passed when loading has not completed, because the calendar month is only read
        // after loading.
        newClub.Chairmen.SetInitialTrustHistory(GameManager.Instance.LoadingCompleted ? GameManager.Instance.Calendar.GetCurrentMonth() : -1);
        GameManager.Instance.GetCurrentUser().currentClub = newClub;
        GameManager.Instance.CallSetupClubData();
        // Finances and frame refresh run only after loading has completed; during load, only the
        // data above is written.
        if (GameManager.Instance.LoadingCompleted) //During load we only want to setup the data.
        {
            GameManager.Instance.Finances.OnSeasonStart(newClub);
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.UpdateFrameOnClubChange();
        }
    }

    public void StartGameAfterNegotiation()
    {
        GameManager.Instance.IsInitialUserClubSelectionDone = true;
    }

    public void TogglePallinoButton(bool state, bool interactable, UnityAction clickAction)
    {
        PallinoContainer.SetActive(state);
        PallinoContinueButton.interactable = interactable;
        // A null action keeps the current listeners while visibility and interactability still
        // update.
        if (clickAction != null) {
            PallinoContinueButton.onClick.RemoveAllListeners();
            PallinoContinueButton.onClick.AddListener(clickAction);
        }
    }

    /// <summary>
    /// Get the List of all clubs that are required for the initial Club Offer Generation.
    /// Should not remove anything if 3rd league is enabled. (Which it is by default), but will
    /// just return the same list, with additional safety checks (not null, not empty)
    /// </summary>
    /// <param name="availableClubs">All clubs allowed to play for the coach (From available countries - 2nd, 4th and 5th league)</param>
    /// <returns>List that is limited to clubs from 1st and 3rd league (because user is 2nd league team - no demotion possible) with extra checks</returns>
    private List<Club> AvailableWithoutRelegatedClubs(List<Club> availableClubs)
    {

        List<Club> relegatedClubs = new();

        foreach (var country in GameManager.Instance.Data.Countries) {
            if (country.Value != null) {
                foreach (ILeague league in country.Value.leagues) {
                    if (league != null) {
                        if (league.Type == LeagueID.ThirdLeague) {
                            // A league that throws while computing demotions only logs a warning,
                            // and its clubs stay eligible.
                            try { relegatedClubs.AddRange(league.GetDemotions()); }
                            catch (Exception e) { Debug.LogWarning(e.Message); }
                        }
                    }
                }
            }
        }

        foreach (var club in relegatedClubs) {
            if (availableClubs.Contains(club)) { availableClubs.Remove(club); }
        }

        return availableClubs;
    }

    private void Awake()
    {
        if (GameManager.Instance == null) {
            Debug.LogException(new NullReferenceException("Interested Clubs View requires GameManager.Instance.Data (CoreData) to work. But GameManager is NULL"));
            return;
        }

        _coreData = GameManager.Instance.Data;
        if (_coreData == null || _coreData.Clubs == null) {
            Debug.LogException(new NullReferenceException("Initialization of 'Interested Clubs' requires CoreData to be present or AT LEAST CoreData.Clubs + Kickers + Stadium (Required for ProgressBars)"));
            return;
        }

        InitializePlayableClubList(_coreData, GameManager.Instance.GetCoachOfCurrentUser().FormerClub);
        // Awake seeds the counter at 3 so that the RollClubOffers call below spends one "reroll"
        // on the initial offers, leaving 2 for the user; setting 2 here would leave only one real
        // reroll and hit the 0 branch early.
        numberOfRerolls = 3;
        // -1 is passed before the first roll; RollClubOffers then reports 2 - 2 = 0 rerolls used
        // after the initial draw.
        rerollButton.SetTimesRerolled(-1);
        RollClubOffers();

        rerollButton.GetButton().onClick.RemoveAllListeners();
        rerollButton.GetButton().onClick.AddListener(RollClubOffers);

        onNegotiationEnd = new UnityEvent<bool>();
    }

    private List<Club> GetPlayableClubs(CoreData data)
    {
        List<Club> playableClubs = new();
        // The ordering relies on LeagueID casting as 2 for the second league and 3 for the third
        // league, so the comparison below admits league ids up to and including that tier.
        LeagueID validClubLeagueID = (LeagueID)(SettingsService.Instance.IsThirdLeagueDeactivated ? 2 : 3);
        foreach (var club in data.Clubs.Values) {
            if ((int)club.CurrentLeague.GetLeagueID() <= (int)validClubLeagueID) {
                if (club.CurrentLeague.ID == 34 ||
                    club.CurrentLeague.ID == 35 ||
                    club.CurrentLeague.ID == 36)
                { playableClubs.Add(club); continue; }
            }
            if ((int)club.CurrentLeague.GetLeagueID() <= (int)validClubLeagueID) {
                if (club.CurrentLeague.ID == 87 ||
                    club.CurrentLeague.ID == 88 ||
                    club.CurrentLeague.ID == 89)
                { playableClubs.Add(club); continue; }
            }
            if ((int)club.CurrentLeague.GetLeagueID() <= (int)validClubLeagueID) {
                if (club.CurrentLeague.ID == 60 ||
                    club.CurrentLeague.ID == 61 ||
                    club.CurrentLeague.ID == 62)
                { playableClubs.Add(club); continue; }
            }
            if ((int)club.CurrentLeague.GetLeagueID() <= (int)validClubLeagueID) {
                if (club.CurrentLeague.ID == 48 ||
                    club.CurrentLeague.ID == 49 ||
                    club.CurrentLeague.ID == 50)
                { playableClubs.Add(club); continue; }
            }
            if ((int)club.CurrentLeague.GetLeagueID() <= (int)validClubLeagueID) {
                if (club.CurrentLeague.ID == 187 ||
                    club.CurrentLeague.ID == 188 ||
                    club.CurrentLeague.ID == 189)
                { playableClubs.Add(club); }
            }
        }

        if (playableClubs.Count == 0) { Debug.LogError("No clubs available"); }

        // The list passes through AvailableWithoutRelegatedClubs, which edits it in place and
        // returns it. Clubs that the third leagues mark for demotion are removed.
        return AvailableWithoutRelegatedClubs(playableClubs);
    }

    private List<Country> GetPlaybaleCountries(CoreData data)
    {
        List<Country> playableCountries = new();
        foreach (var country in data.Countries.Values) {
            if (country.isPlayable) { playableCountries.Add(country); }
        }
        if (playableCountries.Count == 0) { Debug.LogError("No countries available"); }
        return playableCountries;
    }

    private Club GetRandomFailedClub()
    {
        List<Club> clubs = _failedNegotiationClubs.Keys.ToList();
        return clubs[Random.Range(0, clubs.Count)];
    }

    private Country GetRandomPlayableCountry(List<Country> playableCountries)
    {
        return playableCountries[Random.Range(0, playableCountries.Count)];
    }

    /// <summary>
    /// Initializes a list with all clubs, if a coach does not have a former club.
    /// Otherwise the list will initialize with all clubs minus former club
    /// </summary>
    /// <param name="data">All Club data required to check validity for selected coach</param>
    /// <param name="formerCoachClub">If null, list will contain all clubs, otherwise list will be initialized with all clubs minus former club</param>
    private void InitializePlayableClubList(CoreData data, Club formerCoachClub)
    {
        _playableClubs = GetPlayableClubs(data);

        // The former club is removed only if it is still in the list.
        if (formerCoachClub != null && _playableClubs.Contains(formerCoachClub)) { _playableClubs.Remove(formerCoachClub); }
    }

    private bool IsClubViableForUserCoach(Club offerClub, Club userClub, Coach coach, int strenghtDifference)
    {
        //Jobless Coaches (No userclub and no former userclub)
        if (userClub == null) {
            if (coach.FormerClub == null) {
                //Jobless new coaches
                //Send regualr offers regardless of league
                if (offerClub.CurrentLeague.Type == LeagueID.ThirdLeague && strenghtDifference < 71) { return true; }
                if (strenghtDifference >= 0 && strenghtDifference < 50) { return true; }
                return false;
            }
            //Jobless Coach that HAD a former club, has stepped down due to retirement etc.
            //Send regular offers, but only within former league group
            else {
                Debug.LogException(new Exception("Warning, Offers for jobless Coaches are not yet propperly implemented"));
                // This uses the same window as a coach with a club, but it is measured against the
                // former club's league type.
                if (offerClub.CurrentLeague.Type == coach.FormerClub.CurrentLeague.Type && strenghtDifference < 71 && strenghtDifference > -71) { return true; }
                if (strenghtDifference >= 0 && strenghtDifference < 50) { return true; }
                return false;
            }
        }
        //Coaches with a club get offers from the same league or within the strength range
        if (offerClub.CurrentLeague.Type == userClub.CurrentLeague.Type && strenghtDifference < 71 && strenghtDifference > -71) { return true; }
        if (strenghtDifference >= 0 && strenghtDifference < 50) { return true; }
        return false;
    }

    private Country SelectCountryForOffer(ClubOfferData offerData, CoreData data)
    {
        int countryRand = Random.Range(1, 101);
        //10% Random Playable
        if (countryRand <= 10) { return GetRandomPlayableCountry(offerData.playableCountries); }
        //20% Native Country (if playable, otherwise random playable)
        else if (countryRand <= 30) {
            if (offerData.playableCountries.Contains(data.Countries[GameManager.Instance.GetCoachOfCurrentUser().NativeCountry])) { return data.Countries[GameManager.Instance.GetCoachOfCurrentUser().NativeCountry]; }
            else { return GetRandomPlayableCountry(offerData.playableCountries); }
        }
        //Favourite country
        else {
            // The favourite country is returned if it is playable, otherwise a random playable one.
            Country favouriteCountry = GameManager.Instance.GetCoachOfCurrentUser().FavouriteCountry;
            return offerData.playableCountries.Contains(favouriteCountry) ? favouriteCountry : GetRandomPlayableCountry(offerData.playableCountries);
        }
    }

    private void SetClubsForOffers(CoreData data)
    {
        /**
         * OfferData
         * Represents all data we require for offer generation. 
         * Like for example CoachLevel to Tier difference
         * playableClubs (which are clubs in clubleagues the coach can play for),
         * playableCountries (Countries the user's leagues for playable league clubs are in)
         */
        Dictionary<int, int> probabilities = GameDesignData.ClubNegotiationConfigs.CoachTeamLvlDifferenceToProbability;
        ClubOfferData offerData = new(GameManager.Instance.GetCoachOfCurrentUser(), _playableClubs, GetPlaybaleCountries(data));

        Club[] returnClubs = new Club[3];
        List<Club> offeredClubs;
        int modifiedCoachLevel;
        Country selectedCountry = null;
        int levelDifference;
        int probability;

        Club clubRef = GameManager.Instance.GetClubOfCurrentUser();

        // The round counter rises on every draw, including the initial one, so after the initial
        // roll and two rerolls it reaches 3, which DisableNegotiationButtonForColumn uses to
        // switch to the fallback signing.
        CurrentNegotiationRound++;
        for (int i = 0; i < returnClubs.Length; i++) {
            offeredClubs = new();

            //First Offer will be for higher level, second offer with coach level, third with lower level
            switch (i) {
                case 0:
                    // The level is shifted by 10 for each slot and then clamped to 0..100 below.
                    // For example, a coach at level 95 gets 100, 95 and 85.
                    modifiedCoachLevel = offerData.CoachLevel + 10;
                    break;
                case 1:
                    modifiedCoachLevel = offerData.CoachLevel;
                    break;
                default:
                    modifiedCoachLevel = offerData.CoachLevel - 10;
                    break;
            }

            modifiedCoachLevel = Mathf.Clamp(modifiedCoachLevel, 0, 100); //Ensures that the coach level stays within accepted range.

            selectedCountry = SelectCountryForOffer(offerData, data);

            //Get clubs that play for a club that is playable AND in the time difference of the coach level (compared to clubs)
            // If the selected country has no viable club, a second pass considers all playable countries.
            for (int pass = 0; pass < 2 && offeredClubs.Count == 0; pass++) {
            foreach (var playableClub in offerData.playableClubs) {
                if (pass == 1 || playableClub.NationID == selectedCountry.ID) {
                    levelDifference = (int)playableClub.GetAverageClubStrength(Club.SquadType.Professional) - modifiedCoachLevel;
                    // Clubs in a first league that are far weaker than the coach are clamped to
                    // -70 so they stay inside the probability table and the same-league window in
                    // IsClubViableForUserCoach (-71 < d < 71). Example: strength 20, modified
                    // level 95 gives -75, which becomes -70.
                    levelDifference = levelDifference < -70 && playableClub.CurrentLeague.Type == LeagueID.FirstLeague ? -70 : levelDifference;
                    if (IsClubViableForUserCoach(playableClub, clubRef, _coreData.UserCoach, levelDifference)) {
                        // The probability table is indexed by the raw difference, so it must
                        // contain every difference that IsClubViableForUserCoach accepts, or the
                        // lookup throws. The favourite club gets double weight with a floor of 10:
                        // table value 3 gives 10, and 8 gives 16.
                        probability = playableClub == offerData.FavouriteClub ? (probabilities[levelDifference] * 2 < 10 ? 10 : probabilities[levelDifference] * 2) : probabilities[levelDifference];
                        // The loop uses <= and adds probability + 1 copies, so a club with
                        // probability 0 still appears once. Its share of the draw equals its
                        // copies divided by the list length.
                        for (int j = 0; j <= probability; j++) {
                            offeredClubs.Add(playableClub);
                        }
                    }
                }
            }
            }

            //Pull a random club from the list
            Club[] offeredClubsArray = offeredClubs.ToArray();
            offeredClubsArray.FisherYatesShuffle();
            // If no playable club in any country is viable, the array is empty and indexing it
            // throws, so at least one club needs to be within range.
            returnClubs[i] = offeredClubsArray[Random.Range(0, offeredClubsArray.Length)];
            // Removing the drawn club means the other two slots and later rerolls cannot offer the
            // same club twice. As a result _playableClubs shrinks by three on every roll.
            _playableClubs.Remove(returnClubs[i]);
        }

        //Offers are sorted from high to low level, so we shuffle the array
        returnClubs.FisherYatesShuffle();

        SetClubOffers(returnClubs[0], returnClubs[1], returnClubs[2]);
    }

    private void SignCoachToClub(Club club)
    {
        ClubOffer c = _failedNegotiationClubs[club];
        // The fallback contract copies the terms of the club's first offer, not any counteroffer.
        CoachContract contract = new CoachContract(1, c.YearlySalary, c.PointsBonus, c.CupRoundBonus, c.TitleOrPromotionBonus, c.SeasonGoal, c.SeasonGoalBonus, c.Duration, c.OptionForClub, new CalDate(637924032000000000L, EventDefinitions.Season.None), club, 0);
        SetNewTeamData(contract, GameManager.Instance.GetCoachOfCurrentUser(), club);
    }

    #region MonoBehaviourMethods
    private IEnumerator Start()
    {
        // The check waits one frame so that columns created in Awake through SetClubOffers are
        // already in the list before children are scanned.
        yield return new WaitForEndOfFrame();
        InterestedClubColumn[] interestedClubsColumnsInScene = GetComponentsInChildren<InterestedClubColumn>();
        foreach (InterestedClubColumn c in interestedClubsColumnsInScene) { if (!interestedClubColumns.Contains(c)) { Debug.LogError(this + ": Found a column (" + c.gameObject.name + ") in scene that was not referenced in the inspector. Either reference it in the inspector (add to list) or use helper methods for column creation/removal in " + this + "! (Should be at the bottom of the script)\nSetClubOffers() function automatically handles colum creation/removal if ClubOffers != Columns.Count!"); } }
    }

    #endregion

    public void InitializeGUI()
    {
        return;
    }

    #region HelperMethods

    #region GUIColumnCreation
    private void AddInterestedClubColumn(Club club)
    {
        InterestedClubColumn placeholderColumn = UnityEngine.Object.Instantiate(InterestedClubColumnTemplate, InterestedClubColumnContainer).GetComponent<InterestedClubColumn>();
        placeholderColumn.DisplayClub(club, this);
        interestedClubColumns.Add(placeholderColumn);
    }

    private void RemoveInterestedClubColumn(int index)
    {
        // The GameObject is destroyed at the end of the frame, while the list entry is removed at
        // once.
        UnityEngine.Object.Destroy(GetClubColumn(index).gameObject);
        interestedClubColumns.RemoveAt(index);
    }

    #endregion
    #endregion
    public class ClubOfferData
    {
        public int CoachLevel;
        public Club FavouriteClub;
        public Country FavouriteCountry;
        public List<Club> playableClubs; //List of Clubs that are playable for the coach (Coach Lic vs Club League)
        public List<Country> playableCountries; //List of Countries a coach can work in

        public ClubOfferData(Coach coach, List<Club> clubs, List<Country> countries)
        {
            CoachLevel = coach.Level;
            // The same list instance is shared with _playableClubs, so removals in
            // SetClubsForOffers are seen here too.
            playableClubs = clubs;
            playableCountries = countries;
            FavouriteClub = coach.FavouriteClub;
            FavouriteCountry = coach.FavouriteCountry;
        }
    }
}
