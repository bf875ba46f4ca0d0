/*
 * Ties one UI toggle to one kicker's selection in the live-feed GUI: every change adds or removes
 * the kicker's match entry and sets its isSelected flag.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnalysisKickerLib : MonoBehaviour
{
    [SerializeField] Toggle toggle;

    public Kicker Kicker;

    public MatchLiveFeedGUI GUI;

    void Start()
    {
        toggle.onValueChanged.AddListener((bool a) => 
        {
            ToggleKicker(toggle);
        });
        // Runs the listener once at start; ToggleKicker reads t.isOn rather than the passed value,
        // so the first call follows the toggle's real state.
        toggle.onValueChanged.Invoke(true);
    }
    public void ToggleKicker (Toggle t)
    {
        if (t.isOn)
        {
            GUI.SelectedKickers.Add(Kicker.MatchKicker);
            GUI.KickerToKickerInMatch[Kicker].isSelected = true;
        }
        else
        { 
            GUI.SelectedKickers.Remove(Kicker.MatchKicker);
            GUI.KickerToKickerInMatch[Kicker].isSelected = false;
        }
    }
}
