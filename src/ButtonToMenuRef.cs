/*
 * Holds two inspector-filled lists, one of redesigned buttons and one of menu objects; its Start
 * and Update methods do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonToMenuRef : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public List<ButtonScript_Redesign> Buttons = new List<ButtonScript_Redesign>();
    public List<GameObject>            Menues  = new List<GameObject>();
}
