/*
 * Drives the cup screen, where a cup dropdown, a country dropdown and a round slider with previous
 * and next buttons choose what is shown. Each change destroys the current cup view and spawns a
 * new one from a prefab under Anchor. Awake picks the starting round, reads the user's club and
 * nation, builds the dropdowns and then sets up the slider. The buttons only move the slider, and
 * the slider's listener updates _curRound, the header and the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;
using LeaguesV2;
using Random = UnityEngine.Random;

public class CupGUI : MonoBehaviour
{
    #region Editor fields
    [SerializeField]
    private TextMeshProUGUI HeaderText;
    [SerializeField]
    private HeaderLayoutUpdate HeaderLayoutUpdater;
    [SerializeField]
    private GameObject Anchor;
    [SerializeField]
    private GameObject CupNat;
    [SerializeField]
    private GameObject CupInterNat;
    /// <summary>
    /// lastCup keeps the prefab rather than the instance, so a round change can respawn the same
    /// kind of view; oldCup is the spawned instance that the next spawn destroys.
    /// </summary>
    private GameObject oldCup;
    private GameObject lastCup;

    [SerializeField]
    CM_DropDown _cupDD;
    string cupName;
    string secondName;

    [SerializeField]
    CM_DropDown _countryDD;
    Club _userClub;
    Country _curCountry;
    Country country;
    Dictionary<int, Country> countries;
    List<Country> _allCountries = new List<Country>();

    [SerializeField] private Slider _roundSlider;
    [SerializeField] private TextMeshProUGUI _roundSliderText;
    [SerializeField] private Button _nextButton;
    [SerializeField] private Button _prevButton;
    private int _curRound = 2;

    void Awake()
    {
        // Uses the cup's current match day unless it is past the last scheduled day, in which case
        // it steps back one; for example, with 5 days and a current count of 6, round 5 is shown.
        _curRound = GameManager.Instance.CompetitionMgr.TheNatCup.CurrentMatchDayCount <= GameManager.Instance.CompetitionMgr.TheNatCup.Schedule.PairingsPerDay.Count ? GameManager.Instance.CompetitionMgr.TheNatCup.CurrentMatchDayCount : GameManager.Instance.CompetitionMgr.TheNatCup.CurrentMatchDayCount - 1;
        // NationStart must run before CupStart because the dropdown setup ends in UpdateCountryDD,
        // and the slider comes last because its label reads _curCountry.ID, which is set there.
        NationStart();
        CupStart();
        SetUpSlider(GameManager.Instance.CompetitionMgr.TheNatCup);
    }
    #endregion

    #region Basics

    private void UpdateHeader()
    {
        // The country name is appended only when the cup dropdown sits at index 3; the round name
        // depends on both the round number and the current country.
        HeaderText.text = cupName + ((_cupDD.value == 3) ? ", " + SettingsService.GetLocalizedCountryByID(_curCountry.ID) : "") + ": " + NatCupRoundWordingUtil.GetNatCupRoundName(_curRound, _curCountry.ID);
        HeaderLayoutUpdater.IsHeaderAdjusted = false;
    }

    private void SpawnWindow(GameObject cup)
    {
        lastCup = cup;
        GUIUtilities.DestroyGUI(oldCup);
        GameObject childGUI = GUIUtilities.SpawnGUI(cup, true, Anchor.transform);
        oldCup = childGUI;
        CupView childView = childGUI.GetComponent<CupView>();
        // Every view, national or not, is given the national cup and the current round.
        childView.InitiateCup(GameManager.Instance.CompetitionMgr.TheNatCup, _curRound);

    }
    #endregion

    #region Cup
    void CupStart()
    {
        SetUpCupDropdown();
    }
    private void SetUpCupDropdown()
    {
        int initialValue = 0;

        if (_cupDD != null)
        {
            // Clearing options and listeners first keeps a repeated setup from stacking duplicate
            // entries or handlers.
            InitDropDown(_cupDD);

            List<TMP_Dropdown.OptionData> ListOfCups = new List<TMP_Dropdown.OptionData>();
            
            ListOfCups.Add(new TMP_Dropdown.OptionData("Nationaler Pokal"));
            _cupDD.AddOptions(ListOfCups);
            // The value is set before the listener is attached, so the first view comes from the
            // explicit call below rather than from the change event.
            _cupDD.value = initialValue;
            _cupDD.onValueChanged.AddListener(x => UpdateCupDD(x));
            UpdateCupDD(initialValue);
        }
    }
    private void UpdateCupDD(int index)
    {
        cupName = _cupDD.options[index].text;
        // Index 0 is the national cup, and rebuilding the country dropdown spawns the national
        // view; any other index empties and locks the country dropdown and shows the international
        // view.
        if (index == 0)
        {
            SetUpCountryDropdown(countries);
            _countryDD.interactable = true;
        }
        else
        {
            InitDropDown(_countryDD);
            UpdateHeader();
            SpawnWindow(CupInterNat);
            _countryDD.interactable = false;
        }
    }
    #endregion

    #region Nation
    void NationStart()
    {
        countries = GameManager.Instance.Data.Countries;
        _userClub = GameManager.Instance.GetClubOfCurrentUser();
        country = _userClub.Nation;
    }
    private void SetUpCountryDropdown(Dictionary<int, Country> countries)
    {
        int initialValue = 0;

        if (_countryDD != null)
        {
            InitDropDown(_countryDD);

            // Only the user's nation is offered, so option index i maps to _allCountries[i], and
            // index 0 is that nation.
            List<TMP_Dropdown.OptionData> ListOfCountries = new List<TMP_Dropdown.OptionData>() { new TMP_Dropdown.OptionData(GameManager.Instance.GetClubOfCurrentUser().Nation.Name) };
            _allCountries.Add(GameManager.Instance.GetClubOfCurrentUser().Nation);
            _countryDD.AddOptions(ListOfCountries);
            _countryDD.value = initialValue;
            _countryDD.onValueChanged.AddListener(x => UpdateCountryDD(x));
            UpdateCountryDD(initialValue);
        }
    }
    private void UpdateCountryDD(int index)
    {

        _curCountry = _allCountries[index];
        country = _curCountry;
        SpawnWindow(CupNat);
        UpdateHeader();

    }
    #endregion

    #region Utilities
    private void InitDropDown(CM_DropDown dropDown)
    {
        dropDown.ClearOptions();
        dropDown.onValueChanged.RemoveAllListeners();
    }
    #endregion

    #region Round
    private void SetUpSlider(NatCup cup)
    {
        // The cup is captured here so that the next button's upper limit follows its schedule
        // length.
        _nextButton.onClick.AddListener(() => NextButtonPressed(cup));
        _prevButton.onClick.AddListener(() => PrevButtonPressed());

        if (_roundSlider != null)
        {
            // Rounds run from 1 to the number of scheduled days, in whole numbers only.
            _roundSlider.maxValue = cup.Schedule.PairingsPerDay.Count;

            _roundSlider.minValue = 1;
            _roundSlider.wholeNumbers = true;
            // Shows the round name for positive rounds and the localized word Round otherwise.
            _roundSliderText.SetText((_curRound > 0) ? NatCupRoundWordingUtil.GetNatCupRoundName(_curRound,_curCountry.ID) : SettingsService.GetLocalizedWord("Round"));
            _roundSlider.value = _curRound;

            // The float argument is ignored; the handler reads the slider itself.
            _roundSlider.onValueChanged.AddListener(
                (float a) => OnChangeRoundSlider(_roundSlider));
        }
    }

    protected void OnChangeRoundSlider(Slider slider)
    {
        // Refreshes the label and header, then respawns lastCup so the view shows the new round.
        _curRound = (int)slider.value;
        _roundSliderText.SetText((_curRound > 0) ? NatCupRoundWordingUtil.GetNatCupRoundName(_curRound,_curCountry.ID) : SettingsService.GetLocalizedWord("Round"));
        UpdateHeader();
        SpawnWindow(lastCup);
    }

    private void PrevButtonPressed()
    {
        // Stops at round 1, because a step from 1 would reach 0 and is refused. The change reaches
        // the view only through the slider's listener, so without a slider only _curRound moves.
        if (_curRound - 1 <= 0) { return; }
        _curRound -= 1;
        if (_roundSlider != null)
        {
            _roundSlider.value = _curRound;
        }
    }

    private void NextButtonPressed(NatCup cup)
    {
        // Refuses to go past the last scheduled day, for example a step from 5 of 5.
        if (_curRound + 1 > cup.Schedule.PairingsPerDay.Count) { return; }
        _curRound += 1;
        if (_roundSlider != null)
        {
            _roundSlider.value = _curRound;
        }
    }
    #endregion
}
