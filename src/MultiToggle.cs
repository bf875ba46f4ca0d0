using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parent toggle for a group: it follows its sub toggles and pushes its own value down to them.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class MultiToggle : MonoBehaviour
{
    [SerializeField]
    private List<Toggle> subToggles = new List<Toggle>();
    [SerializeField]
    private Image ReplacementGraphic;

    private int selectedSubToggleCount;
    private Toggle thisToggle;

    // Start is called before the first frame update
    void Start()
    {
        thisToggle = GetComponent<Toggle>();
        thisToggle.onValueChanged.AddListener(PropagateValueToSubToggles);
        selectedSubToggleCount = 0;
        foreach (Toggle toggle in subToggles)
        {
            RegisterToggle(toggle);
        }
    }

    public void AddToggle(Toggle toggle)
    {
        subToggles.Add(toggle);
        if (thisToggle != null)
        {
            RegisterToggle(toggle);
        }
    }

    private void RegisterToggle(Toggle toggle)
    {
        if (toggle.isOn)
        {
            selectedSubToggleCount++;
        }
        toggle.onValueChanged.AddListener(ProcessSubToggleChange);
        ReevaluateUseOfReplacementGraphic();
    }

    private void ReevaluateUseOfReplacementGraphic()
    {
        //It is only necessary to show the replacement graphic if all sub toggles are selected
        thisToggle.graphic.enabled = selectedSubToggleCount == subToggles.Count && thisToggle.isOn;
        ReplacementGraphic.enabled = selectedSubToggleCount != subToggles.Count && thisToggle.isOn;
    }

    private void ProcessSubToggleChange(bool isOn)
    {
        // The count relies on each sub toggle event reporting a real change; a toggle added
        // through AddToggle before Start is registered once, by Start.
        selectedSubToggleCount += isOn ? 1 : -1;
        if (selectedSubToggleCount == 0)
        {
            // Turning the parent off notifies PropagateValueToSubToggles, which only sets sub
            // toggles that are already off.
            thisToggle.isOn = false;
        }
        else if (selectedSubToggleCount < subToggles.Count)
        {
            // Without notifying, so a partial selection does not switch on every sub toggle.
            thisToggle.SetIsOnWithoutNotify(true);
        }
        else
        {
            // All sub toggles are on, so propagating true changes nothing.
            thisToggle.isOn = true;
        }
        ReevaluateUseOfReplacementGraphic();
    }

    private void PropagateValueToSubToggles(bool isOn)
    {
        foreach (Toggle toggle in subToggles)
        {
            toggle.isOn = isOn;
        }
    }
}
