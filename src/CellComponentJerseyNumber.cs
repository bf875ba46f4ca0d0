/*
 * Holds a jersey number's display label, input field and button. Only the label is set here.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CellComponentJerseyNumber : MonoBehaviour {
    public TextMeshProUGUI NumberDisplay;
    public TMP_InputField  NumberInput;
    public Button          NumberButton;

    public void SetText(string text) {
        NumberDisplay.text = text;
    }

    void Start() { }

    void Update() { }
}
