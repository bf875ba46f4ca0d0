/*
 * Shows a number inside a TextMeshPro text by replacing a placeholder token in the text captured
 * at Start. Changes are animated through a curve-driven blend from the old value to the new.
 * SetNumber picks between an instant update and a new animation, and the coroutine rewrites the
 * text each frame until it lands on the target.
 */
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Animates a number inside the text of a TMPro text component, replacing a placeholder in its original text.
/// Requires having TMPro text component attached on the same object.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class NumberSpinningReelAnimation : MonoBehaviour
{
    [SerializeField]
    private decimal _number = 0;
    public decimal Number { get => _number; private set => _number = value; }
    [SerializeField]
    private string _originalString;
    [SerializeField]
    private string _replaceString = "XXX";
    [SerializeField]
    private TextMeshProUGUI _thisText;
    [SerializeField]
    private AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(1f, 1f, 0f, 0f));
    [SerializeField]
    private float _animationDuration = 1f;
    public float AnimationDuration { get => _animationDuration; set => _animationDuration = value; }

    private Coroutine animationCoroutine;

    // Start is called before the first frame update
    private void Start()
    {
        _thisText = GetComponent<TextMeshProUGUI>();
        // Kept with the placeholder intact, so every later update rebuilds from it.
        _originalString = _thisText.text;
        _thisText.text = _originalString.Replace(_replaceString, GUIUtilities.ConvertDecimalToString(_number, 0));
    }

    public void SetNumber(decimal number)
    {
        // Equal values are ignored. _number takes the target immediately, so an interrupted
        // animation restarts from the last target rather than the shown value: going 100 to 200,
        // then to 300 midway, animates 200 to 300.
        if (number != _number)
        {
            if (animationCoroutine != null)
            {
                StopCoroutine(animationCoroutine);
            }

            if (_animationDuration == 0)
            {
                _number = number;
                _thisText.text = _originalString.Replace(_replaceString, GUIUtilities.ConvertDecimalToString(_number, 0));
                return;
            }

            animationCoroutine = StartCoroutine(Animation(_number, number, _animationDuration));

            _number = number;
        }
    }

    private IEnumerator Animation(decimal startNumber, decimal targetNumber, float duration)
    {
        var passedTime = 0f;
        while (passedTime < duration)
        {
            passedTime += Time.deltaTime;
            // Linear blend in decimal: with start 100, target 200 and a curve value of 0.25, the
            // text shows 125.
            var t = animationCurve.Evaluate(passedTime / duration);
            var currentNumber = startNumber * new decimal(1 - t) + targetNumber * new decimal(t);
            _thisText.text = _originalString.Replace(_replaceString, GUIUtilities.ConvertDecimalToString(currentNumber, decimalPlaces: 0));
            yield return new WaitForEndOfFrame();
        }
        // Ends exactly on targetNumber, whatever the curve gave on the last frame.
        _thisText.text = _originalString.Replace(_replaceString, GUIUtilities.ConvertDecimalToString(targetNumber, decimalPlaces: 0));
    }
}
