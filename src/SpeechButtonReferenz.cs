/*
 * Holds one speech choice button's labels; Reset blanks all four texts, and SetEffectText writes
 * the fixed word Effect.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class SpeechButtonReferenz : MonoBehaviour
{
    public TextMeshProUGUI NegativEffect;
    public TextMeshProUGUI PositivEffect;
    public Button MainButton;
    public TextMeshProUGUI ButtonText;
    public TextMeshProUGUI EffectText;
    string effect = "Effect";

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset(){
        EffectText.text = "";
        ButtonText.text = "";
        NegativEffect.text = "";
        PositivEffect.text = "";
    }
    public void SetEffectText(){
        EffectText.text = effect;
    }
}
