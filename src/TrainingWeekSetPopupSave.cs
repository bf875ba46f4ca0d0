/*
 * Popup for saving the current training week set under a name typed into SelectedEntry, which here
 * is an input field, with a list of existing set names. Editing the name enables Save when it is
 * non-empty. It also highlights the rows whose name matches case-insensitively and enables Delete
 * only on a match. Clicking a row copies its name into the field. Save stores the set under that
 * name and closes the popup. Delete removes the named set, refreshes TrainingWeekSelectionView,
 * despawns the popup and then rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingWeekSetPopupSave : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	public RectTransform TableContent;
	public GameObject TableRow;
	public Button SaveButton;
	public Button CloseButton;
	public Button CancelButton;
	public ButtonScript_Redesign DeleteButton;
	public TMPro.TMP_InputField SelectedEntry;

	[HideInInspector] public TrainingWeekSelectionView TrainingWeekSelectionView;


	[HideInInspector] public LongTermTrainingView LongTermTrainingView;


	[HideInInspector] public ShortTermTrainingView ShortTermTrainingView;


	private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();

	public PopUpManager Manager { get; set; }


	public void InitializeGUI() {

	}

	private void Start() {
		// Runs before the onValueChanged listener is added, so this reset does not trigger the
		// match logic.
		this.SelectedEntry.text = "";
		this.DeleteButton.GetButton().interactable = false;
		this.SaveButton.interactable = false;

		this.CreateRows();

		this.CancelButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());
		this.CloseButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

		this.SaveButton.onClick.AddListener(() => {
			GameManager.Instance.TrainingSerialization.SaveTrainingWeekSet(this.SelectedEntry.text);
			GUIManager.Instance.PopUpMgr.DespawnPopUp();
		});

		// The set is deleted before CreateRows reads the name list again, so the deleted name is
		// not respawned.
		this.DeleteButton.GetButton().onClick.AddListener(() => {
			this.DeleteSelectedSet();
			this.CreateRows();
		});

		// Setting the field's text from code, such as on a row click, can also raise this event
		// and rerun the match.
		this.SelectedEntry.onValueChanged.AddListener((val) => {
			this.SaveButton.interactable = !string.IsNullOrEmpty(val);
			this.HideBordersForAllRows(val);
		});
	}

	/// <summary>
	/// In the reset block the dictionary is cleared before the text is emptied. Any value-changed
	/// callback then loops over no rows and leaves Delete disabled.
	/// </summary>
	private void CreateRows() {
		if (this.rowBorderDict != null && this.rowBorderDict.Count > 0) {
			foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) { //Cleanup
				GameObject.Destroy(rowborder.Key);
			}

			this.rowBorderDict.Clear();
			this.SelectedEntry.text = "";
			this.DeleteButton.GetButton().interactable = false;
			this.SaveButton.interactable = false;
		}

		List<string> existingSets = GameManager.Instance.TrainingSerialization.GetAvailableTrainingWeekSetNames();

		foreach (string weekSetName in existingSets) {
			GameObject row = GUIUtilities.SpawnGUI(this.TableRow, true, this.TableContent);
			row.GetComponentInChildren<CellComponentText>().SetText(weekSetName);

			// The row is captured per iteration, and its displayed name becomes the save/delete
			// key.
			row.GetComponent<Button>().onClick.AddListener(() => {
				this.SelectedEntry.text = row.GetComponentInChildren<CellComponentText>().ComponentText.text;
				this.DeleteButton.GetButton().interactable = true;
				this.ShowBorderForSelectedRow(row);
			});

			this.rowBorderDict.Add(row, row.gameObject.transform.Find("Border").gameObject);
		}
	}

	/// <summary>
	/// Deletes the set named in the field, clears the field, refreshes the selection view for both
	/// modes and closes the popup.
	/// </summary>
	private void DeleteSelectedSet() {
		GameManager.Instance.TrainingSerialization.DeleteTrainingWeekSet(this.SelectedEntry.text);
		this.SelectedEntry.text = "";
		this.TrainingWeekSelectionView.InitializeGUI(this.LongTermTrainingView, this.ShortTermTrainingView);
		GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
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
	/// Example: typing "SET 1" lights the row "Set 1", turns every other border off and enables
	/// Delete. An empty string matches no non-empty row, so all borders go off and Delete is
	/// disabled.
	/// </summary>
	private void HideBordersForAllRows(string except) {
		bool foundMatch = false;

		foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) {
			if (rowborder.Key.GetComponentInChildren<TMPro.TextMeshProUGUI>() != null && rowborder.Key.GetComponentInChildren<TMPro.TextMeshProUGUI>().text.ToLower() ==
			    except.ToLower()) {
				this.rowBorderDict[rowborder.Key].SetActive(true);
				foundMatch = true;
			}
			else {
				rowborder.Value.SetActive(false);
			}
		}

		// Delete is only usable when the typed name matches an existing set.
		this.DeleteButton.GetButton().interactable = foundMatch;
	}
}
