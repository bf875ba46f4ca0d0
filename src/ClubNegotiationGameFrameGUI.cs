/*
 * Shows an uppercased localized interested-clubs heading button under parent and keeps the shared
 * next button hidden until the game manager reports that the user chose a club. Start builds the
 * heading, forces a layout rebuild, hides the next button and wires its click to mark the initial
 * club selection done. Update watches the manager's IsUserClubSelected flag and reacts to it once:
 * it clears the flag, shows the button and, when an automated click is requested, marks the
 * selection done without waiting for a click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClubNegotiationGameFrameGUI : MonoBehaviour
{
	public GameObject parent;
	public GameObject ButtonPrefab;

	public GameObject NextButtonObject;
	private MainNextButtonScript _nextButtonScript;
	/// <summary>
	/// Set the first time Update sees the selection flag, so the reactivation block runs at most
	/// once per component.
	/// </summary>
	private bool _isreactivationDone;
	
	// Start is called before the first frame update
	void Start()
	{
		_nextButtonScript = NextButtonObject.GetComponent<MainNextButtonScript>();
		GameObject buttonToTestWith = Instantiate(ButtonPrefab.gameObject, parent.transform);
		buttonToTestWith.GetComponent<Button_Interaction>().text.text = SettingsService.GetLocalizedText("InterestedClubs", LocalizationManager.Category.Words).ToUpper();
		buttonToTestWith.GetComponent<Button_Interaction>().enabled = false;
		buttonToTestWith.name = "ButtonInterestedClubs";
		this.StartCoroutine<int>(UpdateLayout());
		DeactivateNextButton();
		SetUpNextButton();
	}

	private void ActivateNextButton()
	{
		_nextButtonScript.gameObject.SetActive(true);
		_nextButtonScript.ThisButton.interactable = true;

	}

	private void DeactivateNextButton()
	{
		_nextButtonScript.ThisButton.interactable = false;
		_nextButtonScript.gameObject.SetActive(false);
	}

	private void SetUpNextButton()
	{
		_nextButtonScript.ThisButton.onClick.AddListener(() => { SetClubSelected(); });
	}

	private void SetClubSelected()
	{
		GameManager.Instance.IsInitialUserClubSelectionDone = true;
	}

	IEnumerator UpdateLayout()
	{
		LayoutRebuilder.ForceRebuildLayoutImmediate(parent.GetComponent<RectTransform>());
		yield return new WaitForEndOfFrame();
	}
	void Update()
	{
		if (GameManager.Instance.IsUserClubSelected && !_isreactivationDone)
		{
			_isreactivationDone = true;
			GameManager.Instance.IsUserClubSelected = false;
			ActivateNextButton();
			if (GameManager.Instance.IsAutomatedButtonClickRequired)
			{
				GameManager.Instance.IsAutomatedButtonClickRequired = false;
				SetClubSelected();
			}
		}
	}
}
