/*
 * Fills a mode carousel cell on start from ModeSelectionGUI's per-mode data at the enclosing
 * cell's ID. It ties the cell's checkbox to the shared RandomizeCountry setting and greys the cell
 * out when that mode is not playable.
 */
using Assets.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModeCarouselCellGUI : MonoBehaviour
{
    public Image Image, Decal, HeaderStripe, TopLightBackground, WatermarkIcon;
    public TextMeshProUGUI Title, Description;
    public ModeSelectionGUI GUIRef;
    public GameObject CheckboxHolder,
        ImageFrame,
        WatermarkObject,
        DecalObject; //Disable if we don't need a further option selction this mode
    public SliderToggle Checkbox; //Slider Toggle hast public Toggle (just the name) property
    public TextMeshProUGUI CheckboxTitle;

    public Image ImageBackGround; // Frame surrouding the mode picture of a standard league
    [SerializeField] private Image Gradient;

    /// <summary>
    /// Overwritten in Start from IsCellActive, so the inspector value is not used.
    /// </summary>
    [SerializeField] bool isActive;
    public Image ActiveImageFrame;
    [SerializeField] private Color InactiveColor;
    [SerializeField] private Color InactiveHeaderStripeColor;

    private void Start()
    {
        var CellID = GetComponentInParent<CMScrollViewCell>().CurrentCellID;

        Image.sprite = GUIRef.ModePictures[CellID];
        Title.text = GUIRef.ModeNames[CellID];
        Description.text = GUIRef.ModeDescription[CellID];
        CheckboxHolder.SetActive(GUIRef.RandomCheckBox[CellID]);
        // The watermark reuses the mode picture; WatermarkActive decides whether it shows.
        WatermarkIcon.overrideSprite = GUIRef.ModePictures[CellID];
        WatermarkObject.SetActive(GUIRef
            .WatermarkActive[
                CellID]);

        // The checkbox starts at the global value and each toggle writes straight back, so the
        // setting lives on StartMenuControl rather than in the cell.
        Checkbox.IsOn = StartMenuControl.Instance.RandomizeCountry;
        Checkbox.onValueChanged.AddListener((x) =>
        {
            Debug.Log("Switching RandomizeCountry Option: " + StartMenuControl.Instance.RandomizeCountry + " to " +
                      x.ToString());
            StartMenuControl.Instance.RandomizeCountry = x;
        });
        Checkbox.Text = GUIRef.CheckboxDescription[CellID];
        // Users can change the option only in preview mode.
        Checkbox.Interactable = SettingsService.IsPreviewModeOn;

        isActive = GUIRef.IsCellActive[CellID];
        ActivateCell(isActive);
    }

    /// <summary>
    /// Only the inactive case changes anything; active cells keep their prefab colours and the
    /// gradient. Modes 0 and 3 are marked inactive, so they get InactiveColor on every element, a
    /// separate stripe colour and no decal.
    /// </summary>
    private void ActivateCell(bool active)
    {
        Gradient.enabled = active;
        if (!active)
        {
            ActiveImageFrame.color = InactiveColor;
            ImageBackGround.color = InactiveColor;
            Image.color = InactiveColor;
            CheckboxTitle.color = InactiveColor;
            Description.color = InactiveColor;
            Title.color = InactiveColor;
            Decal.color = InactiveColor;
            TopLightBackground.color = InactiveColor;
            HeaderStripe.color = InactiveHeaderStripeColor;
            DecalObject.SetActive(false);
        }
    }
}
