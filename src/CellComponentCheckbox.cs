/*
 * Sets the checked state of the cell's assigned Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentCheckbox : MonoBehaviour {
    public Toggle Checkbox;

    public void SetOn(bool isOn) {
        Checkbox.isOn = isOn;
    }
}
