using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Warning dialog that builds one button per caption/action pair given to InstantiateOptionButtons.
/// </summary>
public class MultiOptionWarningPopUp : MonoBehaviour, IPopUp
{
    public TextMeshProUGUI TxtTitle;

    public TextMeshProUGUI TxtWarningText;

    public Button CloseButton;

    [SerializeField]
    private GameObject buttonPrefab;

    public GameObject CancelButton;

    [SerializeField]
    private RectTransform buttonAnchor;

    public List<Button> OptionButtons = new List<Button>();

    /// <summary>
    /// The getter always returns the global PopUpManager, so whatever is assigned to the setter is
    /// never read back.
    /// </summary>
    public PopUpManager Manager
    {
        get
        {
            return GUIManager.Instance.PopUpMgr;
        }
        set
        {
            man = value;
        }
    }

    private PopUpManager man;
    private List<Tuple<string, Action>> buttonActions = new List<Tuple<string, Action>>();

    /// <summary>
    /// List<Tuple<string, Action>> is a list of tuples with the first value of the tuple being the text which should be on the button and the second being an action distinct for the button.
    /// example: tuple1 -> ButtonA, DeaktivateObject. Tuple 2-> ButtonB, ActivateObject.
    /// </summary>
    /// <param name="title">title which should hover over the big tooltip</param>
    /// <param name="text">text which should be fill the tooltip</param>
    /// <param name="buttonData">List with one or multiple tuples displaying the buttons text first and an action second</param>
    public void InstantiateOptionButtons(string title, string text, List<Tuple<string, Action>> buttonData)
    {
        TxtTitle.text = title;
        TxtWarningText.text = text;
        buttonActions = buttonData;

        // Cancel gets its listener on every call, so calling InstantiateOptionButtons twice would
        // despawn twice per click.
        CancelButton.GetComponent<ButtonScript_Redesign>().GetButton().onClick.AddListener(() => { Manager.DespawnPopUp(); });
        for (int i = 0; i < buttonActions.Count; i++)
        {
            // Copied into a local so that each lambda keeps its own pair rather than the loop
            // variable.
            var data = buttonActions[i];

            GameObject button = GUIUtilities.SpawnGUI(buttonPrefab, true, buttonAnchor);

            button.transform.GetChild(0).transform.GetComponentInChildren<Button>().onClick.AddListener(() => { data.Item2(); });
            button.transform.GetChild(0).transform.GetComponentInChildren<TextMeshProUGUI>().text = data.Item1;
            OptionButtons.Add(button.GetComponentInChildren<Button>());
        }
    }

    private IEnumerator Start()
    {
        CloseButton.onClick.AddListener(() => { Manager.DespawnPopUp(); });

        // Finds the popup through the active popup slot, so it assumes this instance is the one
        // currently shown.
        yield return DevOptions.AcceptProlongingContractForOneYearByClubOption(GUIManager.Instance.PopUpMgr.ActivePopUp.GetComponent<MultiOptionWarningPopUp>());
        yield return null;
    }

    public void InitializeGUI()
    {
    }
}
