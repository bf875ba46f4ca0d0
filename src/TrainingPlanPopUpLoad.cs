/*
 * Popup that lists saved training plan names so the user can pick one to load into the linked
 * LongTermTrainingView or to delete. Start puts the popup in its idle state, with the placeholder
 * text and Load and Delete disabled, then builds the rows and wires the buttons. A row click
 * copies that row's name into SelectedEntry, and that text is the key passed to load or delete.
 * Deleting rebuilds the rows, which destroys the old ones and resets the selection.
 * LongTermTrainingView must be assigned before Load is pressed, because Load calls
 * PopulatePlanView on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainingPlanPopUpLoad : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	public RectTransform TableContent;
	public GameObject TableRow;
	public Button LoadButton;
	public Button CancelButton;
	public ButtonScript_Redesign DeleteButton;
	public Button CloseButton;

	public TMPro.TextMeshProUGUI SelectedEntry;


	[HideInInspector] public LongTermTrainingView LongTermTrainingView;


	/// <summary>
	/// Maps each spawned row to its "Border" child, so selection highlighting and the cleanup on
	/// rebuild can reach every row.
	/// </summary>
	private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();

	public PopUpManager Manager { get; set; }


	public void InitializeGUI() {

	}

	private void Start() {
		this.SelectedEntry.text = SettingsService.GetLocalizedText("NothingSelected");
		this.LoadButton.interactable = false;
		this.DeleteButton.GetButton().interactable = false;

		this.CreateRows();

		this.CancelButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());
		this.CloseButton.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp());

		this.LoadButton.onClick.AddListener(() => {
			// Load is only made interactable by a row click, so this text is then a real plan name
			// rather than the "NothingSelected" placeholder.
			GameManager.Instance.TrainingSerialization.LoadTrainingPlan(this.SelectedEntry.text);
			this.LongTermTrainingView.PopulatePlanView();
			GUIManager.Instance.PopUpMgr.DespawnPopUp();
		});

		if (this.DeleteButton != null) {
			this.DeleteButton.GetButton().onClick.AddListener(() => {
				GameManager.Instance.TrainingSerialization.DeleteTrainingPlan(this.SelectedEntry.text);
				this.CreateRows();
			});
		}
	}

	/// <summary>
	/// Destroys any rows from a previous build and resets the selection, then spawns one row per
	/// saved plan name. On the first call from Start the dictionary is empty, so the reset block is
	/// skipped.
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

		List<string> existingPlans = GameManager.Instance.TrainingSerialization.GetAvailableTrainingPlanNames();

		foreach (string weekSetName in existingPlans) {
			GameObject row = GUIUtilities.SpawnGUI(this.TableRow, true, this.TableContent);
			row.GetComponentInChildren<CellComponentText>().SetText(weekSetName);

			// The row variable is declared inside the loop, so each listener captures its own row.
			row.GetComponent<Button>().onClick.AddListener(() => {
				this.SelectedEntry.text = row.GetComponentInChildren<CellComponentText>().ComponentText.text;
				this.LoadButton.interactable = true;
				this.DeleteButton.GetButton().interactable = true;
				this.ShowBorderForSelectedRow(row);
			});

			// The row prefab needs a child named "Border"; otherwise Find returns null and reading
			// gameObject throws.
			this.rowBorderDict.Add(row, row.gameObject.transform.Find("Border").gameObject);
		}
	}

	/// <summary>
	/// Turns on the border of the clicked row only and turns every other border off.
	/// </summary>
	private void ShowBorderForSelectedRow(GameObject row) {
		foreach (KeyValuePair<GameObject, GameObject> rowborder in this.rowBorderDict) {
			rowborder.Value.SetActive(rowborder.Key == row);
		}
	}
}
