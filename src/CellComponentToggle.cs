/*
 * Sets the on state of the cell's Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentToggle : MonoBehaviour {
    public Toggle ComponentToggle;

    void Start() { }

    void Update() { }

    public void SetToggle(bool state) {
        // Unity's Toggle notifies its onValueChanged listeners when isOn actually changes.
        ComponentToggle.isOn = state;
    }
}
