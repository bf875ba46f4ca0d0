/*
 * Exposes the base button's interactable flag as a read-only IsActivate property.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScript_RedesignToggle : ButtonScript_Redesign
{
    public bool IsActivate { get { return ThisButton.interactable; } }
}
