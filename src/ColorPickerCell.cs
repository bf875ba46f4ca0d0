/*
 * Holds one color picker entry's color ID, selector button and swatch image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerCell : MonoBehaviour
{
    public int PickerColorID;
    public Button BtnPickerSelector;
    public Image PickerColorDisplay;


}
