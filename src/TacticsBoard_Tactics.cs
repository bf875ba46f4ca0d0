/*
 * Switches between the tactics sub-panels through a row of buttons, paired with the panels by list
 * index, keeping one panel shown at a time. It also moves the user's kicker objects on the
 * live-feed field to match the coach's selected line-up. OnStart and OnEnd show and hide the
 * tactics GUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StateMachines.GuiStates;

public class TacticsBoard_Tactics : TacticsBoard_InformationPanel
{
	#region Fields & Props
		
		[SerializeField]
		private MatchboardTacticsGUI tacticsGUI;
		
		[SerializeField]
		private List<ButtonScript_Redesign> buttons;

		[SerializeField]
		private List<GameObject> tacticObjects;

		[SerializeField]
		TacticalInstructionsView tacticalInstructions;

		[SerializeField]
		PlayingSystemsView playingSystems;
		
		[SerializeField]
        private MatchLiveFeedGUI guiScript;

		private GameObject currentPanel;

		private Club userClub;
		
	#endregion

	#region Methods

	/// <summary>
	/// Each listener captures panelIndex, a fresh copy per iteration, so every button opens its own
	/// panel. Invoking the first click needs at least one button and a panel at index 0.
	/// </summary>
	private void Awake()
	{
		userClub = GameManager.Instance.GetClubOfCurrentUser();
		for (int i = 0; i < buttons.Count; i++)
		{
			int panelIndex = i;
			buttons[i].GetButton().onClick.AddListener(() => UpdatePanel(panelIndex));
		}

		// open the first panel
		buttons[0].GetButton().onClick.Invoke();

		playingSystems.SetSaveEveryChangeOption(true);
		tacticalInstructions.SetSaveEveryChangeOption(true);
	}

	/// <summary>
	/// Only the previously shown panel is hidden; on the first call there is none.
	/// </summary>
	private void UpdatePanel(int Index)
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			buttons[i].AskForActiveButton(buttons[Index].GetButton());
		}
		
		if (currentPanel != null)
		{
			currentPanel.SetActive(false);
		}

		tacticObjects[Index].SetActive(true);
		currentPanel = tacticObjects[Index];
	}
	/// <summary>
	/// The line-up comes from the coach's play style, not a parameter, and userClub is loaded here
	/// if Awake has not run yet.
	/// </summary>
	public void UpdateField()
    {
        if (userClub == null)
        {
            Awake();
        }
        LineUp lineUp = userClub.Coach.PlayStyle.SelectedLineUp;
        // used during a match if the user changes his tactical formation
        int index = 0;
        FieldLibrary fieldLib = guiScript.UserField.GetComponent<FieldLibrary>();
        foreach (var positionToKeys in lineUp.PositionToList)
        {
            if (positionToKeys.Value.Count > 0)
            {
                // index advances with every slot, empty ones included, because continue still runs
                // both increments.
                for (int i = 0; i < positionToKeys.Value.Count && index < userClub.MatchTeam.KickersOnField.Count; i++, index++)
                {
                    Transform objectPool = fieldLib.GameObjectOfPosition[positionToKeys.Key].transform;
                    // An empty slot is skipped. The object is moved and labelled only if the player
                    // is known.
                    if (positionToKeys.Value[i].Key == null)
                        continue;
                    // The position is stored even for a kicker with no GUI object; only moving and
                    // labelling need the ContainsKey check.
                    positionToKeys.Value[i].Key.MatchKicker.CurrentPosition = fieldLib.PositionOfGameObject[objectPool.gameObject];
                    if (guiScript.KickerToKickerInMatch.ContainsKey(positionToKeys.Value[i].Key))
                    {
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].transform.SetParent(objectPool);
                        // The slot offset is negated and shifted vertically by
                        // OffsetKickerInMatch, without scaling.
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].transform.localPosition =
                            new Vector3(-positionToKeys.Value[i].Value.x,
                                -positionToKeys.Value[i].Value.y + guiScript.OffsetKickerInMatch,
                                0);
                   
                        guiScript.KickerToKickerInMatch[positionToKeys.Value[i].Key].NameText.text = positionToKeys.Value[i].Key.LastName + " (" +  SettingsService.GetLocalizedToken(positionToKeys.Value[i].Key.MatchKicker.CurrentPosition.GetLocalizationKey()) + ")";
                    }
                }

            }
        }
        
        guiScript.MEP.LiveMatchDataHandler.MatchStats.MatchTeams[guiScript.MEP.LiveMatchDataHandler.MatchStats.GetUserClubIndex()].UpdateMatchKickerPositionClusterLists(lineUp);
    }
		
		
		public override void OnStart()
		{
			if (!tacticsGUI.gameObject.activeInHierarchy)
			{
				tacticsGUI.gameObject.SetActive(true);
			}
		}

		public override void OnEnd()
		{
			tacticsGUI.gameObject.SetActive(false);
		}

    #endregion
}
