/*
 * Runs the seat pricing panel of a friendly match, with one FriendlyMatchSettingsElement per seat
 * type. Init stores the managers, wires the default and save buttons and each element's plus and
 * minus buttons, then fills every element through SetDefaultValue. Each element gets its seat
 * count from the user stadium and its price from a saved default, the default asset or a loaded
 * config. The panel then shows the sum of seats and of element maximums. Init must run before
 * LoadData, since both read the managers it stores.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendlyMatchSettings : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _totalNumbersOfSeats;
    [SerializeField] TextMeshProUGUI _totamMaximum;

    [SerializeField] UnityEngine.UI.Button _defaultButton;
    [SerializeField] UnityEngine.UI.Button _saveButton;
    [SerializeField] List<FriendlyMatchSettingsElement> _elementList = new List<FriendlyMatchSettingsElement>();

    [SerializeField] FriendlyMatchSeatSettingContainer _defaultSettingSeatsContainer;
    FriendlyMatchManager _friendlyMatchManager;
    StadiumManager _stadiumManager;
    public List<FriendlyMatchSettingsElement> SettingElements { get { return _elementList; } }

    public void Init(StadiumManager stadiumManager, FriendlyMatchManager friendlyMatchManager)
    {
        _stadiumManager = stadiumManager;
        _friendlyMatchManager = friendlyMatchManager;

        _defaultButton.onClick.AddListener(delegate
        {
            // The default button resets every element that has a saved or asset price back to that
            // price and re-reads the seat counts.
            SetDefaultValue();
        });
        _saveButton.onClick.AddListener(delegate
        {
            SaveNewDefaultValues();
        });
        foreach (var item in _elementList)
        {
            item.DecreaseButton.onClick.AddListener(delegate { UpdateTotal(); });
            item.IncreaseButton.onClick.AddListener(delegate { UpdateTotal(); });
        }
        SetDefaultValue();
    }

    /// <summary>
    /// Stores each element's current fee as that seat type's default, which SetDefaultValue later
    /// prefers over the asset values.
    /// </summary>
    void SaveNewDefaultValues()
    {
        foreach (var item in _elementList)
        {
            _friendlyMatchManager.SetDefaultSeatPrices(item.Type, item.GetFee());
        }
    }

    void SetDefaultValue()
    {
        decimal newTotalMaximum = default;
        int newTotalSeats = 0;

        foreach (var item in _elementList)
        {
            int numberOfSeatsForSetting = GetSeatsNumbers(item);

            // A price saved through the save button wins, and otherwise the asset entry for the
            // type is used. With neither, the element is not re-initialised but still counts in
            // the totals.
            if (_friendlyMatchManager.GetNewDefaultSeatPrice().ContainsKey(item.Type))
            {
                item.Init(numberOfSeatsForSetting, _friendlyMatchManager.GetNewDefaultSeatPrice()[item.Type]);
            }
            else
            {
                var container = _defaultSettingSeatsContainer.GetContainer(item.Type);
                if (container != null)
                {
                    item.Init(numberOfSeatsForSetting, container.EntryFee);
                }
            }
            newTotalMaximum += item.GetMaximum();
            newTotalSeats += item.GetSeats();
        }
        _totamMaximum.text = newTotalMaximum.ToString();
        _totalNumbersOfSeats.text = newTotalSeats.ToString();
    }

    public void LoadData(FriendlyMatchManager.FriendlyMatchConfig config)
    {
        decimal newTotalMaximum = default;
        int newTotalSeats = 0;

        foreach (FriendlyMatchSettingsElement item in _elementList)
        {
            int numberOfSeatsForSetting = GetSeatsNumbers(item);
            FriendlyMatchSeatSettingContainer.ESeat seatType = item.Type;
            // -1 is passed on when the loaded config has no price for this seat type.
            decimal value = -1;
            if (config.SeatPrices.ContainsKey(seatType))
            {
                value = config.SeatPrices[seatType];
            }
            item.Init(numberOfSeatsForSetting, value);

            newTotalMaximum += item.GetMaximum();
            newTotalSeats += item.GetSeats();
        }
        _totamMaximum.text = newTotalMaximum.ToString();
        _totalNumbersOfSeats.text = newTotalSeats.ToString();
        UpdateTotal();
    }

    int GetSeatsNumbers(FriendlyMatchSettingsElement item)
    {
        // Returns -1 when the stadium manager or its stadium is missing, and for ESeat.None.
        if (_stadiumManager == null)
        {
            Debug.LogWarning("StadiumMgr is null:", this);
            return -1;
        }
        StadiumSpace.Stadium stadium = _stadiumManager.UserStadium;
        if (stadium == null)
        {
            Debug.LogWarning("stadium is null", this);
            return -1;
        }
        int seats = 0;
        switch (item.Type)
        {
            case FriendlyMatchSeatSettingContainer.ESeat.None:
                seats = -1;
                break;
            case FriendlyMatchSeatSettingContainer.ESeat.VIP:
                seats = stadium.GetNumberOfVIPSeats();
                break;
            // The case pairs show that the first flag follows Roofed and the second separates
            // seats from standing places: SeatRoofed is (true, true) and Stand is (false, false).
            case FriendlyMatchSeatSettingContainer.ESeat.SeatRoofed:
                seats = stadium.GetTotalSeatAmountBySetting(true, true);
                break;
            case FriendlyMatchSeatSettingContainer.ESeat.Seat:
                seats = stadium.GetTotalSeatAmountBySetting(false, true);
                break;
            case FriendlyMatchSeatSettingContainer.ESeat.StandRoofed:
                seats = stadium.GetTotalSeatAmountBySetting(true, false);
                break;
            case FriendlyMatchSeatSettingContainer.ESeat.Stand:
                seats = stadium.GetTotalSeatAmountBySetting(false, false);
                break;
        }
        return seats;
    }
    /// <summary>
    /// Recomputes both totals from the elements' current values after each plus or minus click.
    /// </summary>
    void UpdateTotal()
    {
        decimal newTotalMaximum = default;
        int newTotalSeats = 0;

        foreach (FriendlyMatchSettingsElement item in _elementList)
        {
            newTotalMaximum += item.GetMaximum();
            newTotalSeats += item.GetSeats();
        }
        _totamMaximum.text = newTotalMaximum.ToString();
        _totalNumbersOfSeats.text = newTotalSeats.ToString();
    }
}
