/*
 * Runs the popup where the user arranges a friendly match for one calendar day. Init wires the
 * accept and reject buttons and passes the day, the user's club and the friendly match manager to
 * the calculator and the seat settings. If the manager already holds a configuration for that day,
 * it is loaded and shown with its location and a cancel button in place of the home/away choice.
 * Update unlocks the continue button once the calculator reports a valid setup. Accepting stores a
 * new configuration with fee, side and per-seat prices under the day, then closes the popup.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using StateMachines;

public class GUIFriendlyMatch : MonoBehaviour,IPopUp
{
    [SerializeField]
    private FriendlyMatchSettings _settings;
    [SerializeField]
    private FriendlyMatchTeamSelectionSetting _teamSelectionSetting;
    public FriendlyMatchTeamSelectionSetting TeamSelectionSettings { get => _teamSelectionSetting; }
    [SerializeField]
    private CM_DropDown _leagueDD;
    public CM_DropDown LeagueDD { get => _leagueDD; }
    [SerializeField]
    private FriendlyMatchElement _prefab;
    public FriendlyMatchElement Prefab { get => _prefab; }
    [SerializeField]
    private Transform _elementHolder;
    public Transform ElementHolder { get => _elementHolder; }
    [SerializeField]
    private FriendlyMatchClubText _home;
    [SerializeField]
    private FriendlyMatchClubText _away;
    public FriendlyMatchClubText Home { get => _home; }
    public FriendlyMatchClubText Away { get => _away; }
    [SerializeField]
    private bool _isHome = true;
    public bool IsHome { get => _isHome;}

    [SerializeField]
    private ButtonScript_RedesignToggle _homeButton;
    [SerializeField]
    private GameObject _homeSettings;
    [SerializeField]
    private ButtonScript_RedesignToggle _awayButton;
    [SerializeField]
    private GameObject _awaySettings;

    [SerializeField]
    private FriendlyMatchCalculater _calculater;

    [SerializeField]
    private ButtonScript_RedesignToggle _nextButton;
    [SerializeField]
    private Button _rejectButton;
    [SerializeField]
    private Color _disableColor = Color.white;

    [SerializeField]
    private TextMeshProUGUI _accountBalance;
    [SerializeField]
    private TextMeshProUGUI _feeBalance;

    public Button HomeButton { get => _homeButton.GetButton(); }
    public Button AwayButton { get => _awayButton.GetButton(); }

    private int fee;
    public int Fee { get => fee;}
    public PopUpManager Manager { get;set;}

    private CalDate _day; 
    [SerializeField]
    private GameObject _loadPanel;
    [SerializeField]
    private GameObject _loadPanelButtonField;
    [SerializeField]
    private Button _cancelMatchButton;

    [SerializeField]
    private TextMeshProUGUI _location;
    [SerializeField]
    private TextMeshProUGUI _setLocation;

    [SerializeField]
    private Image _awayPanelImage;

    public void Init(CalDate calDate)
    {

        _nextButton.GetButton().onClick.AddListener(delegate { AcceptButtonPressed(); });
        _rejectButton.onClick.AddListener(delegate { RejectButtonPressed(); });

        // The fee starts at 0, and LoadData overwrites it when a saved match exists.
        SetFee(0);
        InitGUI(calDate, GameManager.Instance.GetClubOfCurrentUser(), GameManager.Instance.CompetitionMgr.FriendlyMatchManager);
        _accountBalance.text = GUIUtilities.ConvertDecimalToString(GameManager.Instance.Finances.Balance, 0);

    }

    /// <summary>
    /// Routes to the same handlers as the toggles, so the side flag and the settings panels change
    /// together.
    /// </summary>
    public void SetSettingButtons(bool isHome)
    {
        if (isHome)
            HomeButtonClicked();
        else
            AwayButtonClicked();
    }

    public void SetFee(decimal newFee)
    {
        // The stored fee is truncated to a whole number, so 12.7 becomes 12, while the label is
        // formatted from the original decimal.
        fee = (int)newFee;
        _feeBalance.text = GUIUtilities.ConvertDecimalToString(newFee, 0);
    }
    internal void ActivateContinueButton(bool isInteractable)
    {
        _nextButton.SetButtonInteractable(isInteractable);
    }

    private void Update()
    {
        // This only ever turns the button on. If the setup becomes invalid later, the check in
        // AcceptButtonPressed catches it.
        if (_calculater.IsValid() && !_nextButton.IsActivate)
        {
            _nextButton.SetButtonInteractable(true);
        }
    }



    private void InitGUI(CalDate day, Club ownerClub, FriendlyMatchManager friendlyManager)
    {

        _day = day;
        // Continue stays locked until Update sees a valid calculator or a saved match is loaded.
        ActivateContinueButton(false);

        FriendlyMatchManager _friendlyManager = friendlyManager;
        _calculater.Init(day,ownerClub, this, GameManager.Instance.CompetitionMgr);
        _settings.Init(GameManager.Instance.StadiumMgr, friendlyManager);

        _loadPanelButtonField.SetActive(false);

        _location.gameObject.SetActive(false);
        _setLocation.text = SettingsService.GetLocalizedWord("SetLocation");

        // A saved configuration for this day switches the popup to its view-and-cancel mode.
        if (_friendlyManager.Configurations.ContainsKey(day))
        {

            LoadData(_friendlyManager, day);
        }
    }

    private void LoadData(FriendlyMatchManager manager,CalDate day)
    {
        FriendlyMatchManager.FriendlyMatchConfig data = manager.Configurations[day];
        _settings.LoadData(data);
        _calculater.LoadData(data);

        // Home/away can't be changed for a saved match; the location label shows the saved side
        // instead.
        _awayButton.gameObject.SetActive(false);
        _homeButton.gameObject.SetActive(false);

        ActivateContinueButton(true);
        _setLocation.text = SettingsService.GetLocalizedText("Location", LocalizationManager.Category.Words);
        _location.gameObject.SetActive(true);
        if(data.IsHome)
            _location.text = SettingsService.GetLocalizedText("Home", LocalizationManager.Category.Words);
        else
            _location.text = SettingsService.GetLocalizedText("Away", LocalizationManager.Category.Words);

        _loadPanel.SetActive(false);
        _loadPanelButtonField.SetActive(true);
        // The day is captured so that cancelling removes this day's configuration.
        _cancelMatchButton.onClick.AddListener(delegate { CancelFriendlyMatch(day); });

        SetFee(data.SavedFee);
    }

    private void CancelFriendlyMatch(CalDate day)
    {

        GameManager.Instance.CompetitionMgr.FriendlyMatchManager.RemoveConfigConfiguations(day);
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);

    }

    #region Buttons
    private void AcceptButtonPressed()
    {
        // Needed even though the button is enabled, since Update never locks it again once it is
        // on.
        if(!_calculater.IsValid())
            return;

        FriendlyMatchManager.FriendlyMatchConfig friendlyMatchConfig = new FriendlyMatchManager.FriendlyMatchConfig();
        friendlyMatchConfig.SaveData(_calculater.HomeClub, _calculater.AwayClub, Fee, _isHome);

        FriendlyMatchManager manager = GameManager.Instance.CompetitionMgr.FriendlyMatchManager;
        Dictionary<FriendlyMatchSeatSettingContainer.ESeat,decimal> seatPrice = new Dictionary<FriendlyMatchSeatSettingContainer.ESeat,decimal>();
        // One price per seat setting; Dictionary.Add throws if two settings share a seat type.
        foreach (var moreSeat in _settings.SettingElements)
        {
            seatPrice.Add(moreSeat.Type,moreSeat.GetFee());
        }

        friendlyMatchConfig.SeatPrices = seatPrice;
        // Stored under the day passed to Init.
        manager.AddConfigToConfigurations(_day, friendlyMatchConfig);

        // The next match and its on-screen matchup texts are recomputed after the new
        // configuration is stored.
        GameManager.Instance.NextMatchHelper.SetNextMatch(GameManager.Instance.GetClubOfCurrentUser());
        SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SetNextMatchupTexts();

        
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);

    }
    private string GetLocaTextFromWords(string txt)
    {
        return SettingsService.GetLocalizedText(txt, LocalizationManager.Category.Words);
    }
    private void RejectButtonPressed()
    {
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
    }
    /// <summary>
    /// The chosen side's toggle is made non-interactable to mark it as selected, and the other
    /// side's toggle is enabled again.
    /// </summary>
    private void HomeButtonClicked()
    {
        _isHome = true;
        _awayButton.SetButtonInteractable(true);
        _homeButton.SetButtonInteractable(false);
        if (!_homeSettings.activeInHierarchy)
            _homeSettings.SetActive(true);
        if (_awaySettings.activeInHierarchy)
            _awaySettings.SetActive(false);
    }
    private void AwayButtonClicked()
    {
        _isHome = false;
        _awayButton.SetButtonInteractable(false);
        _homeButton.SetButtonInteractable(true);

        if (_homeSettings.activeInHierarchy)
            _homeSettings.SetActive(false);
        // The away panel is only set up when it opens, showing the away club's logo, or no sprite
        // if no away club is set.
        if (!_awaySettings.activeInHierarchy)
            InitAwayPanel();
    }

    private void InitAwayPanel()
    {
        _awaySettings.SetActive(true);

        if(_calculater.AwayClub != null)
        {
            _awayPanelImage.sprite = _calculater.AwayClub.TeamLogo;
        }
        else
        {
            _awayPanelImage.sprite = null;
        }
    }

    #endregion Buttons

    public void InitializeGUI()
    {
    }
}
