/*
 * Represents one club row in the friendly match list. It keeps both fees, shows the one for the
 * current home or away choice, and reports a click back to FriendlyMatchCalculater, which then
 * resets the other rows. Rows that are not allowed to play show no fee and a non-interactable
 * button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class FriendlyMatchElement : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _name;
    [SerializeField] TextMeshProUGUI _power;
    [SerializeField] TextMeshProUGUI _fee;
    [SerializeField] Image _logo;
    [SerializeField] Button _button;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Color _selectedColor = Color.white;
    decimal homeFee;

    decimal awayFee;

    decimal curFee;
    private Club _club;
    FriendlyMatchCalculater _gui;
    bool _isSelected;
    bool allowedToPlay;
    Color _defaultColor;

    public Button Button { get { return _button; } }
    public decimal CurFee { get { return curFee; } }
    public Club Club { get { return _club; } }
    public void Init(Club club, float power, decimal feeHome, decimal feeAway, bool allowedToPlay, FriendlyMatchCalculater gui)
    {
        // The user's own club can never be picked as its own opponent, whatever the caller passed.
        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            allowedToPlay = false;
        }
        // Captured before any color change so SetNormalColor can restore it.
        _defaultColor = this.gameObject.GetComponent<Image>().color;
        homeFee = feeHome;
        awayFee = feeAway;
        bool home = gui.HomeGUI.IsHome;
        this.allowedToPlay = allowedToPlay;
        // This runs before _gui is set. It only works because _isSelected is still false on a
        // fresh element, so the _gui branch is not reached.
        SetLocation(home);
        _gui = gui;
        _club = club;
        _name.text = club.Name;
        _power.text = club.GetDisplayValue(CoreSystem.ClubStrengthDisplayTypes.TopLineup, CoreSystem.StrengthTypes.DefaultStrength, false);
        _logo.sprite = club.TeamLogo;
        _button.onClick.AddListener(delegate
        {
            ClubButtonPressed(_club);
        });

        if (!allowedToPlay)
        {
            _button.interactable = false;
            _button.GetComponent<Image>().color = _color;
        }
    }

    /// <summary>
    /// called if the user hits the home/away button
    /// </summary>
    public void SetLocation(bool home)
    {
        if (home == true)
        {
            _fee.text = GUIUtilities.ConvertDecimalToStringWithoutFloatingPointNumbers(homeFee);
            // Rows that may not play show an empty fee and keep their previous curFee, which is 0
            // unless it was set earlier.
            if (!allowedToPlay)
            {
                _fee.text = "";
            }
            else
            {
                curFee = homeFee;
            }
        }
        else
        {
            _fee.text = GUIUtilities.ConvertDecimalToStringWithoutFloatingPointNumbers(awayFee);
            if (!allowedToPlay)
            {
                _fee.text = "";
            }
            else
            {
                curFee = awayFee;
            }
        }
        // Only the selected row sends its fee, so the GUI shows the chosen opponent's fee for the
        // newly active side.
        if (_isSelected)
        {
            _gui.HomeGUI.SetFee(curFee);
        }
    }

    /// <summary>
    /// selected color
    /// </summary>
    public void SetSelectedColor()
    {
        _isSelected = true;
        this.gameObject.GetComponent<Image>().color = _selectedColor;
    }

    /// <summary>
    /// normal color because it was a user selection
    /// </summary>
    public void SetNormalColor()
    {
        // Rows that may not play keep their selection flag and only repaint the button, while
        // allowed rows clear the flag and restore the captured root color.
        if (!allowedToPlay)
        {
            _button.GetComponent<Image>().color = _color;
        }
        else
        {
            _isSelected = false;
            this.gameObject.GetComponent<Image>().color = _defaultColor;
        }
    }

    void ClubButtonPressed(Club club)
    {
        SetSelectedColor();
        _isSelected = true;
        _gui.HomeGUI.SetFee(curFee);
        _gui.ClubButtonPressed(club);
    }
}
