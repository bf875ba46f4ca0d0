/*
 * Keeps a lineup placeholder's position label, indicator and jersey in sync with the slot it is
 * parented under, checking every frame in Update. Start takes the slot-to-position dictionary from
 * the LineUpGUI of an attached DraggablePlaceHolder, or else from the serialized fieldLib. Parents
 * found in that dictionary show their localized position, colored by cluster when enabled; the
 * bench panel shows "Bench", hides the indicator and shows or hides the empty-bench image by child
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class PlaceholderLib : MonoBehaviour
{
    [SerializeField] private  bool adjustTextColorBasedOnPosition =  true;
    public TextMeshProUGUI Position;
    public Image[] PositionIndicatorImages;
    public TextMeshProUGUI PositionIndicatorText;
    public Image BenchEmpty;
    public Image Jersey;
    public Kicker Kicker;
    public Kicker.NewPositions KickerPosition;
    public DraggablePlaceHolder DraggablePlaceHolder;

    /// <summary>
    /// Parent seen at the last relabel; a different parent triggers a new label.
    /// </summary>
    GameObject CurrentParent;

    Dictionary<GameObject, Kicker.NewPositions> dict;
    LineUpGUI lu;
    [SerializeField] FieldLibrary fieldLib;
    public GameObject hoverObject;
    private void Start()
    {
        if (GetComponent<DraggablePlaceHolder>() != null)
        {
            lu = GetComponent<DraggablePlaceHolder>().lu;
            fieldLib = lu.FieldLib;
            dict = fieldLib.PositionOfGameObject;
        }
        else
        {
            dict = fieldLib.PositionOfGameObject;
        }

    }
    void TogglePositionIndicator(bool isOn)
    {
        foreach (Image i in PositionIndicatorImages)
            i.color = new Color(i.color.r, i.color.g, i.color.b, isOn ? 1 : 0);

        // Switching off blanks the text; switching on keeps whatever text it already has.
        PositionIndicatorText.text = isOn ? PositionIndicatorText.text : "";
            }
    private void Update()
    {
        // Outside the bench the jersey is opaque, the indicator visible and dragging enabled; this
        // needs lu, so it only runs when a DraggablePlaceHolder was found.
        if (lu != null && transform.parent.gameObject != lu.benchPanel)
        {
            BenchEmpty.gameObject.SetActive(false);
            Jersey.color = new Color(Jersey.color.r, Jersey.color.g, Jersey.color.b, 1);

            TogglePositionIndicator(true);
            DraggablePlaceHolder.enabled = true;
        }

        // Relabels when the parent changed or the label no longer matches the localized position
        // of the current parent, e.g. after a language change.
        if ((CurrentParent != null && CurrentParent != transform.parent.gameObject) || (dict.ContainsKey(transform.parent.gameObject) &&  SettingsService.GetLocalizedText(dict[transform.parent.gameObject].GetLocalizationKey(), LocalizationManager.Category.Tokens) != Position.text))  //Changing postion must only then happen when position is actually changed (only then)
        {
            if (dict.ContainsKey(transform.parent.gameObject))
            {
                Kicker.NewPositions p = dict[transform.parent.gameObject];
                Position.text = SettingsService.GetLocalizedText(p.GetLocalizationKey(), LocalizationManager.Category.Tokens);
                if (adjustTextColorBasedOnPosition)
                {
                    Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(p));
                }
            }

            this.CurrentParent = transform.parent.gameObject;
        }
        else
        { 
            if (lu != null && transform.parent.gameObject == lu.benchPanel)
            {
                Position.text = SettingsService.Localization.GetLocalizedValue("Bench", LocalizationManager.Category.Tokens);
                this.CurrentParent = transform.parent.gameObject;
                TogglePositionIndicator(false);
                // More than one child counts as a filled bench slot: dragging stays on and the
                // empty image is hidden; otherwise dragging is off and BenchEmpty shows. The
                // jersey is transparent in both cases.
                if (transform.childCount > 1)
                {
                    BenchEmpty.gameObject.SetActive(false);
                    DraggablePlaceHolder.enabled = true;
                    Jersey.color = new Color(Jersey.color.r, Jersey.color.g, Jersey.color.b, 0);
                }
                else
                {
                    DraggablePlaceHolder.enabled = false;
                    BenchEmpty.gameObject.SetActive(true);
                    Jersey.color = new Color(Jersey.color.r, Jersey.color.g, Jersey.color.b, 0);                    
                }
            }
        }
    }
}
