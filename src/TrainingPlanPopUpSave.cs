/*
 * Popup for saving the current training plan under a typed name, with a list of existing plan
 * names that can be picked or deleted. The input field's text drives the state. Save is enabled
 * whenever the text is non-empty. Each edit highlights the rows whose name matches
 * case-insensitively, and Delete is enabled only when there is a match. Clicking a row copies its
 * name into the field. Delete removes the plan named in the field and rebuilds the rows, which
 * clears the field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingPlanPopUpSave : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	public RectTransform TableContent;
	public GameObject TableRow;
	public Button SaveButton;
	public Button CancelButton;
	public ButtonScript_Redesign DeleteButton;
	public Button CloseButton;


	public TMPro.TMP_InputField NameInputField;

	private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();

	public PopUpManager Manager { get; set; }


	public void InitializeGUI() {

	}

	private void Start() {
		// Runs before the onValueChanged listener is added below, so this reset does not trigger
		// the match logic.
		this.NameInputField.text = "";
		this.SaveButton.interactable = false;
		this.DeleteButton.GetButton().interactable = false;

		this.CreateRows();

		this.CancelButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());
		this.CloseButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

		this.SaveButton.onClick.AddListener(() => {
			GameManager.Instance.TrainingSerialization.SaveTrainingPlan(this.NameInputField.text);
			GUIManager.Instance.PopUpMgr.DespawnPopUp();
		});

		if (this.DeleteButton != null) {
			this.DeleteButton.GetButton().onClick.AddListener(() => {
				GameManager.Instance.TrainingSerialization.DeleteTrainingPlan(this.NameInputField.text);
				this.CreateRows();
			});
		}

		// Setting the field's text from code can also raise this event, for example from a row
		// click or from the reset in CreateRows.
		this.NameInputField.onValueChanged.AddListener((val) => {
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
			this.NameInputField.text = "";
		}

		List<string> existingSets = GameManager.Instance.TrainingSerialization.GetAvailableTrainingPlanNames();

		foreach (string weekSetName in existingSets) {
			GameObject row = GUIUtilities.SpawnGUI(this.TableRow, true, this.TableContent);
			row.GetComponentInChildren<CellComponentText>().SetText(weekSetName);

			// The row is captured per iteration. Its displayed name becomes the save/delete key in
			// the input field.
			row.GetComponent<Button>().onClick.AddListener(() => {
				this.NameInputField.text = row.GetComponentInChildren<CellComponentText>().ComponentText.text;
				this.DeleteButton.GetButton().interactable = true;
				this.ShowBorderForSelectedRow(row);
			});

			this.rowBorderDict.Add(row, row.gameObject.transform.Find("Border").gameObject);
		}
	}

	private void ShowBorderForSelectedRow(GameObject row) {
		foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) {
			rowborder.Value.SetActive(rowborder.Key == row);
		}
	}

	/// <summary>
	/// Example: typing "week a" lights the row "Week A", turns every other border off and enables
	/// Delete. Typing "Week" matches no row, so all borders go off and Delete is disabled. Every
	/// row that matches is lit, not just the first.
	/// </summary>
	private void HideBordersForAllRows(string except) {
		bool foundMatch = false;
		foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) {
			// Only the first TextMeshProUGUI under the row is compared, and a row without one
			// never matches.
			if (rowborder.Key.GetComponentInChildren<TMPro.TextMeshProUGUI>() != null && rowborder.Key.GetComponentInChildren<TMPro.TextMeshProUGUI>().text.ToLower() ==
			    except.ToLower()) {
				this.rowBorderDict[rowborder.Key].SetActive(true);
				foundMatch = true;
			}
			else {
				rowborder.Value.SetActive(false);
			}
		}

		this.DeleteButton.GetButton().interactable = foundMatch;
	}
}
