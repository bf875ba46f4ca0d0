/*
 * Mirrors a slider to one visible object and a background color. The integer part of the value
 * picks the index of both. Awake applies the current state and follows later slider changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionSlider : MonoBehaviour
{
    public Slider slider;

    [SerializeField] private Image background;
    [SerializeField] private Color[] backgroundColors;
    [SerializeField] private GameObject[] palinoObjects;

    private float _currentState;
    public float CurrentState
    {
        get
        {
            return _currentState;
        }
        set
        {
            // Every assignment refreshes the visuals, including the slider's updates.
            _currentState = value;
            SetPalinoAndColor();
        }
    }

    void Awake()
    {
        SetPalinoAndColor();

        slider.onValueChanged.AddListener((val) =>
        {
            CurrentState = val;
        });
    }

    private void SetPalinoAndColor()
    {
        // Only warns; the indices below are clamped, so e.g. state 5 with three colors uses index
        // 2.
        if (_currentState > backgroundColors.Length || _currentState > palinoObjects.Length)
        {
            Debug.LogWarning("Current slider state exceeds colors or palino Objects set in editor!", gameObject);
        }

        foreach(GameObject g in palinoObjects)
        {
            g.SetActive(false);
        }

        // Truncates, so e.g. 1.7 shows object 1.
        palinoObjects[Mathf.Clamp((int)_currentState,0, palinoObjects.Length-1)].SetActive(true);
        background.color = backgroundColors[Mathf.Clamp((int)_currentState, 0, backgroundColors.Length - 1)];
    }
}
