/*
 * Popup for editing a copy of a training week and its name. SetWeekOfWeekPlanSettingView hands the
 * embedded SettingView an Instantiate copy, so edits do not touch the passed week until Accept.
 * Accept runs ApplyChanges and then closes the popup. ApplyChanges stores the copy through
 * TrainingMgr2.SetEditableWeek under its week ID, refreshes TrainingWeekSelectionView, then
 * applies the typed name. Accept is disabled while the name field is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TrainingWeekPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	[SerializeField] private Button AcceptTrainingWeek;
	[SerializeField] private Button CancelTrainingWeek;
	[SerializeField] private Button CloseButton;
	[SerializeField] private WeekPlanSettingView SettingView;
	[SerializeField] private TMP_InputField InputField;

	public TrainingWeekSelectionView TrainingWeekSelectionView;
	public LongTermTrainingView LongTermReference;
	public ShortTermTrainingView ShortTermReference;
	public PopUpManager Manager { get; set; }

	public void InitializeGUI() {
		this.AcceptTrainingWeek.onClick.AddListener(() => {
			this.ApplyChanges();
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
		this.CancelTrainingWeek.onClick.AddListener(() => {
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
		this.CloseButton.onClick.AddListener(() => {
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
		this.InputField.onValueChanged.AddListener((val) => {
			this.AcceptTrainingWeek.interactable = !string.IsNullOrEmpty(val);
		});
	}

	private void ApplyChanges() {
		// The edited copy is stored under its own TrainingWeekID.
		GameManager.Instance.TrainingMgr2.SetEditableWeek(this.SettingView.GetTrainingWeek().TrainingWeekID, this.SettingView.GetTrainingWeek());
		this.TrainingWeekSelectionView.InitializeGUI(this.LongTermReference, this.ShortTermReference);
		this.WeekNameEdit();
	}

	public void SetWeekOfWeekPlanSettingView(TrainingWeek week) {
		Debug.Log("Edit TrainingWeek Popup Setup:");
		// Instantiate gives the view a separate copy, so Cancel or Close simply discards the
		// edits.
		this.SettingView.SetTrainingWeek(Instantiate(week));
		this.InputField.text = week.GetWeekName();
		this.SettingView.InitializeGUI(false);
	}

	private void WeekNameEdit() {
		// Passes whenever the field is non-empty, even when the name is unchanged. Example: the
		// field holds "Recovery" and the week is already named "Recovery", and the check still
		// passes.
		if (this.InputField.text != this.SettingView.GetTrainingWeek().GetWeekName() || !string.IsNullOrEmpty(this.InputField.text)) {
			if (this.IsValidStartingLetter(this.InputField.text)) {
				Debug.Log("TRAINING WEEK NAME EDITED.");
				// The name is written to the same week object that SetEditableWeek received, then
				// the selection view is refreshed again so the new name shows.
				this.SettingView.GetTrainingWeek().CustomWeekName = this.InputField.text;
				this.TrainingWeekSelectionView.InitializeGUI(this.LongTermReference, this.ShortTermReference);

				if (this.ShortTermReference != null) {
					this.ShortTermReference.SetTrainingWeekForCurrentWeek(this.SettingView.GetTrainingWeek());
				}
			}
		}
	}

	/// <summary>
	/// Returns false only when the first character is a space. Example: "  Week" is rejected and
	/// "Week " is accepted.
	/// </summary>
	private bool IsValidStartingLetter(string input) {
		if (input[0] != ' ') {
			return true;
		}

		return false;
	}
}
