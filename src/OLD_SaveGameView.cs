/*
 * A save-game menu view. InitializeGUI stores the snippet holder, wires the delete, load and save
 * buttons, spawns one compact cell per holder slot, and fills those cells. Outside the start menu
 * it also shows a full panel for the current data. Clicking a cell's row stores that slot's index
 * in selectedDataIndex, and the three button handlers act on that entry of
 * HolderRef.SaveGameSnippets and then redraw the list. Save and delete ask for confirmation in a
 * popup when the slot already holds data, and delete also removes a matching numbered .db file.
 * Every handler reads HolderRef, so InitializeGUI must run first.
 */
using Database.Updater;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Logic script for OLD_SaveGameView.</summary>
public class OLD_SaveGameView : MonoBehaviour
{
	[SerializeField] private Transform TableRect;
	[SerializeField] private Transform CurrentAnchor;
	[SerializeField] private Transform SelectedAnchor;
	[SerializeField] private GameObject SaveGameDataDisplayPrefab;
	[SerializeField] private GameObject CompactSaveGameCell;
	[SerializeField] private Button BtnDelete;
	[SerializeField] private Button BtnLoad;
	[SerializeField] private Button BtnSave;
	public Button BtnBack;

	/// <summary>If this main menu view is set up as start Menu</summary>
	[HideInInspector] public bool IsStartMenu;

	private SaveGameDataDisplay CurrentDisplay;
	private List<GameObject> CompactSaveGameDisplays = new List<GameObject>();
	private SaveGameDataDisplay SelectedDisplay;

	/// <summary>
	/// Any negative value means no slot is chosen, and each trigger handler logs a warning and
	/// returns while it stays negative.
	/// </summary>
	private int selectedDataIndex = -1; // Starts with -1
	private SaveGameSnippetHolder HolderRef;

	void Start ()
	{
	}

	/// <summary>
	/// All work happens before the single yield. The cell count is fixed here from
	/// SaveGameSnippets.Count, so CompactSaveGameDisplays and SaveGameSnippets share slot indices
	/// from then on.
	/// </summary>
	public IEnumerator InitializeGUI(SaveGameSnippetHolder holder)
	{
		HolderRef = holder;

		BtnDelete.onClick.AddListener(() => { TriggerDeleteSaveGame(); });
		BtnLoad.onClick.AddListener(() => { TriggerLoadGame(); });
		BtnSave.onClick.AddListener(() => { TriggerSaveGame(); });

		for (int i = 0; i < HolderRef.SaveGameSnippets.Count; i++)
		{
			InstantiateCompactSlot(i);
		}
		LoadCompactSaveGameDataList();

		if (!IsStartMenu)
		{
			// ShowAsCurrentData destroys any earlier panel, so the same call inside
			// LoadCompactSaveGameDataList replaces this panel rather than adding a second one.
			ShowAsCurrentData(HolderRef.CurrentSaveGameSnippet);
		}

		// In start menu mode the save button is hidden and back is shown; outside it, neither
		// button's active state is touched here.
		if (IsStartMenu)
		{
			BtnSave.gameObject.SetActive(false);
			BtnBack.gameObject.SetActive(true);
		}

		yield return null;
	}

	/// <summary>
	/// Needs to be called after initialize GUI was called
	/// </summary>
	private void LoadCompactSaveGameDataList()
	{
		// Loading in the Current Data
		if (!IsStartMenu)
		{
			ShowAsCurrentData(HolderRef.CurrentSaveGameSnippet);
		}

		// Loading in the SaveGameList
		for (int i = 0; i < HolderRef.SaveGameSnippets.Count; i++)
		{
			// Show empty or filled
			if (HolderRef.SaveGameSnippets[i] == null)
			{
				// A null entry marks an empty slot.
				ShowCompactDisplayEmpty(i);
			}
			else
			{
				ShowCompactDisplayWithData(HolderRef.SaveGameSnippets[i], i);
			}
		}
	}

	/// <summary>
	/// Instantiates the compact slot list gui elements
	/// </summary>
	private void InstantiateCompactSlot(int index)
	{
		GameObject newCell = GUIUtilities.SpawnGUI(CompactSaveGameCell, true, TableRect);
		SaveGameCell cell = newCell.GetComponent<SaveGameCell>();
		// The lambda captures this call's index, so each cell reports its own slot. Selecting a
		// row only stores the index and does not call ShowSelectedData.
		cell.OnSelected.AddListener(() => { selectedDataIndex = index; });
		CompactSaveGameDisplays.Add(cell.gameObject);
	}

	private void TriggerSaveGame() // onclick
	{
		if (selectedDataIndex < 0)
		{
			Debug.LogWarning("Select Savegame Destination Slot");
			return;
		}

		// For an occupied slot, the overwrite and redraw happen only in the popup's confirm
		// callback; cancelling leaves the slot and list unchanged.
		if (HolderRef.SaveGameSnippets[selectedDataIndex] != null)
		{
			GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("OverwriteSaveGame", LocalizationManager.Category.Words), SettingsService.GetLocalizedText("SaveGamePermantlyOverwriteWarning", LocalizationManager.Category.Phrases), () =>
			{
				HolderRef.SaveGameSnippets[selectedDataIndex] = HolderRef.CurrentSaveGameSnippet;
				LoadCompactSaveGameDataList();
			}, () =>
			{
				// Dont Save
			}, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
		}
		else
		{
			// An empty slot is filled immediately, with no confirmation.
			HolderRef.SaveGameSnippets[selectedDataIndex] = HolderRef.CurrentSaveGameSnippet;
			LoadCompactSaveGameDataList();
		}
	}

	private void TriggerDeleteSaveGame() // onclick
	{
		if (selectedDataIndex < 0)
		{
			Debug.LogWarning("Select deletable slot first");
			return;
		}

		// Deleting an empty slot does nothing, not even a warning.
		if (HolderRef.SaveGameSnippets[selectedDataIndex] != null)
		{
			GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("DeleteSaveGame", LocalizationManager.Category.Words), SettingsService.GetLocalizedText("SaveGamePermantlyWarning", LocalizationManager.Category.Phrases), () =>
			{
				HolderRef.SaveGameSnippets[selectedDataIndex] = null;
				// The slot is cleared in memory first, then its numbered file is removed, and the
				// redraw shows the slot as empty.
				FindAndDeleteDataBases(selectedDataIndex);
				LoadCompactSaveGameDataList();
			}, () =>
			{
				// Dont Delete
			}, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
		}
	}

	private void TriggerLoadGame()
	{
		if (selectedDataIndex < 0)
		{
			Debug.LogWarning("Select Slot to load first");
			return;
		}

		// Loading an empty slot does nothing. Otherwise the chosen snippet becomes current, and
		// the redraw rebuilds the current-data panel, except in the start menu.
		if (HolderRef.SaveGameSnippets[selectedDataIndex] != null)
		{
			HolderRef.CurrentSaveGameSnippet = HolderRef.SaveGameSnippets[selectedDataIndex];
			LoadCompactSaveGameDataList();
		}
	}

	/// <summary>
	/// Scans persistentDataPath/SaveGames for *.db files whose name without the extension parses as
	/// an integer equal to number. For slot 2, "2.db" matches, and so does "02.db", because
	/// int.TryParse accepts leading zeros. Only the first match is deleted before returning.
	/// GetFiles throws DirectoryNotFoundException if the folder is absent.
	/// </summary>
	private void FindAndDeleteDataBases(int number)
	{
		string path = Application.persistentDataPath + "/SaveGames/";
		Debug.Log(path);
		DirectoryInfo d = new DirectoryInfo(path);
		FileInfo[] Files = d.GetFiles("*.db"); 

		foreach (FileInfo file in Files)
		{
			int fileNum;
			var fileName = Path.GetFileNameWithoutExtension(file.FullName);
			if(int.TryParse(fileName,out fileNum) && fileNum == number)
			{
				Debug.Log("KILL! " + fileName);
					file.Delete();
				return;
			}
		}
	}

	// Displays
	/// <summary>
	/// Show the Data Snippet in the Compact Mode for the list of data (only Common Values)
	/// </summary>
	private void ShowCompactDisplayWithData(SaveGameSnippet data, int saveGameIndex)
	{
		var playerCard = CompactSaveGameDisplays[saveGameIndex].GetComponent<SaveGameCell>();
		// The compact cell shows only the real-life save date, formatted with the default
		// ToString.
		playerCard.TxtSaveDate.text = data.SaveGameDateRealLife.ToString();
	}

	private void ShowCompactDisplayEmpty(int saveGameIndex)
	{
		var playerCard = CompactSaveGameDisplays[saveGameIndex].GetComponent<SaveGameCell>();
	}

	// Current Save Game
	/// <summary>
	/// If there already is a "Current Game" data display, it will be destroyed first.
	/// Then it just instantiates a whole Data Snippet Display data as is, not compact view.
	/// </summary>
	public void ShowAsCurrentData(SaveGameSnippet data)
	{

		// Destroying first keeps at most one current-data panel under CurrentAnchor.
		if (CurrentDisplay != null)
		{
            GUIUtilities.DestroyGUI(CurrentDisplay.gameObject);
		}
		// The title is set after filling because ShowDisplayFromData leaves TxtTitle untouched.
		CurrentDisplay = ShowDisplayFromData(data, CurrentAnchor);
        CurrentDisplay.TxtTitle.text = SettingsService.GetLocalizedText("CurrentData", LocalizationManager.Category.Words);
	}

	public void ShowSelectedData(SaveGameSnippet data)
	{
		if (SelectedDisplay != null)
		{
            GUIUtilities.DestroyGUI(SelectedDisplay.gameObject);
		}

		// Uses the same replace-then-title pattern as the current panel, but under SelectedAnchor.
		SelectedDisplay = ShowDisplayFromData(data, SelectedAnchor);
        SelectedDisplay.TxtTitle.text = SettingsService.GetLocalizedText("SelectedData", LocalizationManager.Category.Words);
	}

	/// <summary>
	/// Shows the whole Data Display for a data object under the given anchor
	/// </summary>
	private SaveGameDataDisplay ShowDisplayFromData(SaveGameSnippet data, Transform parent)
	{
		// Spawns a full display and copies the snippet's fields in as text. Numbers and dates use
		// the default ToString, so a playtime of 3600 seconds appears as "3600".
		var newDataDisplayObj = GUIUtilities.SpawnGUI(SaveGameDataDisplayPrefab, true, parent);
		SaveGameDataDisplay display = newDataDisplayObj.GetComponent<SaveGameDataDisplay>();

		// First and last name are joined with a single space.
		display.TxtManagerName.text = data.CoachFirstName + " " + data.CoachLastName;
		display.TxtManagerLevel.text =  data.CoachLevel.ToString();
		display.TxtGameMode.text = data.GameMode.ToString();
		display.TxtClubName.text = data.ClubName;
		display.TxtLeague.text = data.CurrentLeagueName;
		display.TxtLeaguePosition.text = data.LeaguePosition.ToString();
		display.TxtCurrentDay.text = data.CurrentDateInGame.ToString();
		display.TxtPlaytime.text = data.PlayDurationSeconds.ToString();
		display.TxtTimesSaved.text = data.GameSavedCount.ToString();
		display.TxtSaveDate.text = data.SaveGameDateRealLife.ToString();
		display.TxtSavegamePath.text = data.PathToSaveGame;
		display.TxtDifficulty.text = data.DifficultyID.ToString();

		return display;
	}
}
