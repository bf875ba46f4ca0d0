using TMPro;
using DorlaRen.UI.Animations;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// This script is used to display a training camp booking mini menu.
/// This menu can be toggled on and of by pressing down a button and displays all needed information collected when 
/// focusing a country in the selection menu for training camp bookings.
/// The displayed information may be for example, how much this camp it would cost, same factor display 
/// for a freshness bar, a fatigue bar, a morale and a training speed bar.
/// Additonally, it is even possible to directly book selected camps when having sufficent funds in the HQ.
/// </summary>
public class TrainingCampBookingMiniMenu : MonoBehaviour
{
    public TextMeshProUGUI TxtSelectedCountryName;
    public TextMeshProUGUI TxtCampCostValue;
    public TextMeshProUGUI TxtCampSet;

    public CellComponentFillBar TrainingBar;
    public CellComponentFillBar FreshnessBar;
    public CellComponentFillBar EnduranceBar;
    public CellComponentFillBar MoraleBar;

    public Image CountryImage;

    public CM_DropDown Duration;

    public Button BtnBookCamp;

    public Transform CampUnset;
    public Transform CampSet;
    public Transform CampExpired;

    [Header("Toggle Animation")]
    [SerializeField]
    private Button _toggleButton;

    [SerializeField]
    private RectTransform _toggleButtonImage;

    [SerializeField]
    private MoveTo _menuMoveAnimation;

    /// <summary>
    /// Starts true because the menu is expected to be visible on load; the first click blends it
    /// out.
    /// </summary>
    private bool _isMenuVisible = true;

    private void Awake()
    {        
        _toggleButton.onClick.AddListener(() =>
        {
            StartAnimation();
        });
    }

    private void StartAnimation()
    {
        if (_isMenuVisible)
        {
            _menuMoveAnimation.StartBlendOutAnimation();
            _toggleButtonImage.Rotate(Vector3.forward * 90);
            _isMenuVisible = false;
            return;
        }

        // Return above skips this branch, so exactly one direction runs per click.
        _menuMoveAnimation.StartBlendInAnimation(true);
        _toggleButtonImage.Rotate(Vector3.forward * -90);
        _isMenuVisible = true;
    }
}
