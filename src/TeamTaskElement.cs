/*
 * Switches a team task slot between its empty and filled look and keeps the filled slot's kicker,
 * texts and portrait in step. Each method toggles all four background and slot objects together,
 * so only one state is visible at a time. The portrait object is tracked so it can go back to the
 * pool before a new one is made or the slot is emptied.
 */
using UnityEngine;

#pragma warning disable

public class TeamTaskElement : MonoBehaviour
{
    #region Public Variables
    public GameObject EmptyBackround;
    public GameObject EmptySlot;
    public GameObject FilledBackround;
    public GameObject FilledSlot;
    public GameObject KickerPortraitParentObject;
    #endregion

    #region Private Variables
    KickerTaskElement _filledKickerScript;
    /// <summary>
    /// Portrait made by FillKickerElement, kept so ClearPortrait can release it.
    /// </summary>
    GameObject _kickerPortrait;
    #endregion

    #region Helper Methods
    public void EmptyKickerElement()
    {
        _filledKickerScript = FilledSlot.GetComponent<KickerTaskElement>();
        // Drop zones read this kicker, so a null here marks the slot as empty.
        _filledKickerScript.ElementKicker = null;
        _filledKickerScript.KickerName.text = "";
        ClearPortrait();
        _filledKickerScript.PositionStrength.text = "";
        FilledBackround.SetActive(false);
        FilledSlot.SetActive(false);
        EmptyBackround.SetActive(true);
        EmptySlot.SetActive(true);
    }
    public void FillKickerElement(Kicker kicker)
    {
        EmptyBackround.SetActive(false);
        EmptySlot.SetActive(false);
        FilledBackround.SetActive(true);
        FilledSlot.SetActive(true);

        _filledKickerScript = FilledSlot.GetComponent<KickerTaskElement>();
        _filledKickerScript.ElementKicker = kicker;
        _filledKickerScript.KickerName.text = kicker.GetFullFormattedName(true);

        // Releases any earlier portrait before creating the one for the new kicker.
        ClearPortrait();

        _kickerPortrait = PortraitGenerator.instance.CreatePortrait(kicker, KickerPortraitParentObject.transform);
        _filledKickerScript.PositionStrength.text = "(" + SettingsService.GetLocalizedToken(kicker.newPosition.GetLocalizationKey()) + " / " + kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength) + ")";
    }

    void ClearPortrait()
    {
        if (_kickerPortrait != null)
        {
            Pool.Push(ref _kickerPortrait);
        }
    }
    #endregion
}
