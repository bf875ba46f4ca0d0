/*
 * Popup listing saved training week sets. Selecting a row and pressing Load loads that set and
 * refreshes TrainingWeekSelectionView for whichever of ShortTermTrainingView or
 * LongTermTrainingView is assigned. The short-term view is used when both are set. A row click
 * copies its name into SelectedEntry, enables Load and Delete, and highlights that row. Delete
 * removes the selected set, refreshes the selection view with both references and closes the popup
 * instead of rebuilding the rows. TrainingWeekSelectionView must be assigned, and Load throws if
 * neither view is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingWeekSetPopUpLoad : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	public RectTransform TableContent;
	public GameObject TableRow;
	public Button LoadButton;
	public Button CancelButton;
	public Button CloseButton;
	public ButtonScript_Redesign DeleteButton;
	public TMPro.TextMeshProUGUI SelectedEntry;

	[HideInInspector] public TrainingWeekSelectionView TrainingWeekSelectionView;


	[HideInInspector] public LongTermTrainingView LongTermTrainingView;


	[HideInInspector] public ShortTermTrainingView ShortTermTrainingView;


	/// <summary>
	/// Maps each spawned row to its "Border" child for selection highlighting and cleanup.
	/// </summary>
	private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();

	public PopUpManager Manager { get; set; }


	public void InitializeGUI() {

	}

	private void Start() {
		this.SelectedEntry.text = SettingsService.GetLocalizedText("NothingSelected");
		this.DeleteButton.GetButton().interactable = false;
		this.LoadButton.interactable = false;

		this.CancelButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());
		this.CloseButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

		this.CreateRows();

		this.LoadButton.onClick.AddListener(() => {
			// The short-term view is checked first, so it takes precedence when both views are
			// set.
			if (this.ShortTermTrainingView != null) {
				this.LoadForShortTermWeekView();
			}
			else if (this.LongTermTrainingView != null) {
				this.LoadForLongTermWeekView();
			}
			else {
				throw new Exception("WeekSetPopUp for Loading triggered without any underlying Window (Short or Longterm)");
			}
		});

		this.DeleteButton.GetButton().onClick.AddListener(() => {
			this.DeleteSelectedSet();
		});
	}

	/// <summary>
	/// Start makes the first call while the dictionary is empty, so the reset block is skipped and
	/// only rows are spawned, one per saved set name.
	/// </summary>
	private void CreateRows() {
		if (this.rowBorderDict != null && this.rowBorderDict.Count > 0) {
			foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) { //Cleanup
				GameObject.Destroy(rowborder.Key);
			}

			this.rowBorderDict.Clear();
			this.SelectedEntry.text = SettingsService.GetLocalizedText("NothingSelected");
			this.DeleteButton.GetButton().interactable = false;
			this.LoadButton.interactable = false;
		}

		List<string> existingSets = GameManager.Instance.TrainingSerialization.GetAvailableTrainingWeekSetNames();

		foreach (string weekSetName in existingSets) {
			GameObject row = GUIUtilities.SpawnGUI(this.TableRow, true, this.TableContent);
			row.GetComponentInChildren<CellComponentText>().SetText(weekSetName);

			// Each listener captures its own row. The row's displayed name becomes the key for
			// Load and Delete.
			row.GetComponent<Button>().onClick.AddListener(() => {
				this.SelectedEntry.text = row.GetComponentInChildren<CellComponentText>().ComponentText.text;
				this.LoadButton.interactable = true;
				this.DeleteButton.GetButton().interactable = true;
				this.ShowBorderForSelectedRow(row);
			});

			// The row prefab needs a child named "Border", or reading gameObject on the null Find
			// result throws.
			this.rowBorderDict.Add(row, row.gameObject.transform.Find("Border").gameObject);
		}
	}

	/// <summary>
	/// Only the clicked row's border stays active.
	/// </summary>
	private void ShowBorderForSelectedRow(GameObject row) {
		foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) {
			rowborder.Value.SetActive(rowborder.Key == row);
		}
	}

	/// <summary>
	/// Deletes the set named in SelectedEntry, refreshes the selection view for both modes and
	/// closes the popup.
	/// </summary>
	private void DeleteSelectedSet() {
		GameManager.Instance.TrainingSerialization.DeleteTrainingWeekSet(this.SelectedEntry.text);
		this.SelectedEntry.text = "";
		this.TrainingWeekSelectionView.InitializeGUI(this.LongTermTrainingView, this.ShortTermTrainingView);
		GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
	}

	/// <summary>
	/// Passes null for the short-term view so the selection view is rebuilt for long-term use only.
	/// </summary>
	private void LoadForLongTermWeekView() {
		GameManager.Instance.TrainingSerialization.LoadTrainingWeekSet(this.SelectedEntry.text);
		this.TrainingWeekSelectionView.InitializeGUI(this.LongTermTrainingView, null);
		GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
	}

	/// <summary>
	/// Passes null for the long-term view so the selection view is rebuilt for short-term use only.
	/// </summary>
	private void LoadForShortTermWeekView() {
		GameManager.Instance.TrainingSerialization.LoadTrainingWeekSet(this.SelectedEntry.text);
		this.TrainingWeekSelectionView.InitializeGUI(null, this.ShortTermTrainingView);
		GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
	}
}
