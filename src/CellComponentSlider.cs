/*
 * Sets a cell's slider position and its text label.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class CellComponentSlider : MonoBehaviour {
    public Slider          CellSlider;
    public TextMeshProUGUI SliderText;

    void Start() {
    }

    void Update() { }

    public void SetText(string text) {
        SliderText.text = text;
    }

    /// <summary>
    /// Unity's Slider clamps the value to its min and max and raises onValueChanged when the value
    /// changes.
    /// </summary>
    public void SetSlider(float value) {
        CellSlider.value = value;
    }

    public void AddAction(System.Action action) {
        CellSlider.onValueChanged.RemoveAllListeners();
        CellSlider.onValueChanged.AddListener(x => {
        });
    }
}
