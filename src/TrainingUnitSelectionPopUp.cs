/*
 * Popup for choosing the training unit of one slot (SlotID) on one day (DayID) of the week shown
 * by WeekPlanView. InitializeGUI asks TrainingIDSystem for the units grouped by aspect. It spawns
 * one button per unit into that aspect's container and turns on the Border of the button matching
 * selectedUnit. Clicking a unit stores it in pressedUnit and invokes AcceptBtn at once. Accept
 * writes the unit into the day slot, refreshes WeekPlanView and closes the popup. WeekPlanView,
 * selectedUnit, DayID and SlotID must be set before InitializeGUI runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TrainingUnitSelectionPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape {
	[SerializeField] private Transform StaminaContainer;
	[SerializeField] private Transform TechniqueContainer;
	[SerializeField] private Transform PlayFormContainer;
	[SerializeField] private Transform PlayStyleContainer;
	[SerializeField] private Transform RegenerationContainer;

	[SerializeField] private GameObject UnitPrefab;
	[SerializeField] private Button AcceptBtn;
	[SerializeField] private Button CloseBtn;

	[HideInInspector] public WeekPlanSettingView WeekPlanView;
	/// <summary>
	/// The slot's current unit. It decides which button shows its border and must not be null.
	/// </summary>
	[HideInInspector] public TrainingUnit selectedUnit;
	/// <summary>
	/// The unit that Accept will write. It starts equal to selectedUnit, so accepting without a
	/// click keeps the current unit.
	/// </summary>
	[HideInInspector] public TrainingUnit pressedUnit;

	[HideInInspector] public int DayID;
	[HideInInspector] public int SlotID;

	private Dictionary<TrainingIDSystem.TrainingAspects, List<TrainingIDSystem.TrainingUnits>> _selection;
	public PopUpManager Manager { get; set; }

	public void InitializeGUI() {
		this.pressedUnit = this.selectedUnit;

		this._selection = TrainingIDSystem.GetUnitsByAspects();

		foreach (TrainingIDSystem.TrainingAspects aspect in TrainingIDSystem.aspects) {
			Transform targetContainer;

			// The None aspect gets no buttons. Any aspect not listed here falls back to the
			// regeneration container.
			switch (aspect) {
				case TrainingIDSystem.TrainingAspects.None:
					continue;
				case TrainingIDSystem.TrainingAspects.Regeneration:
					targetContainer = this.RegenerationContainer;
					break;
				case TrainingIDSystem.TrainingAspects.Condition:
					targetContainer = this.StaminaContainer;
					break;
				case TrainingIDSystem.TrainingAspects.Technique:
					targetContainer = this.TechniqueContainer;
					break;
				case TrainingIDSystem.TrainingAspects.Playform:
					targetContainer = this.PlayFormContainer;
					break;
				case TrainingIDSystem.TrainingAspects.Playstyles:
					targetContainer = this.PlayStyleContainer;
					break;
				default:
					targetContainer = this.RegenerationContainer;
					break;
			}

			// Scans the whole dictionary for each aspect, and only the pair whose key equals the
			// current aspect spawns buttons.
			foreach (KeyValuePair<TrainingIDSystem.TrainingAspects, List<TrainingIDSystem.TrainingUnits>> pair in this._selection) {
				if (pair.Key == aspect) {
					foreach (TrainingIDSystem.TrainingUnits unit in pair.Value) {
						GameObject spawned_unit_prefab = GUIUtilities.SpawnGUI(this.UnitPrefab, true, targetContainer);
						spawned_unit_prefab.GetComponentInChildren<TextMeshProUGUI>().text =
							SettingsService.GetLocalizedWord(unit.GetLocalizationKey());
						// unit is the per-iteration loop variable, so each button resolves its own
						// unit type through TrainingMgr2.GetUnitByType.
						spawned_unit_prefab.GetComponentInChildren<Button>().onClick.AddListener(() => {
							this.pressedUnit = GameManager.Instance.TrainingMgr2.GetUnitByType(unit);
							this.AcceptBtn.onClick.Invoke();
						});

						spawned_unit_prefab.GetComponentInChildren<Button>().transform.Find("Border").gameObject
							.SetActive(this.selectedUnit.UnitType == unit);
					}
				}
			}
		}

		this.AcceptBtn.onClick.AddListener(() => {
			// The check runs before the slot is overwritten below; after that it would compare the
			// new unit with itself. The flag is set only when the popup was opened from the
			// short-term view and the chosen type differs from the slot's current type.
			if (this.WeekPlanView.WasTriggeredByShortTerm() && this.WeekPlanView.GetTrainingWeek().GetTrainingDay(this.DayID).TrainingUnits[
				this.SlotID]._unitType != this.pressedUnit.UnitType) {
				GameManager.Instance.TrainingMgr2.CurrentTrainingPlan.ShortTermWasModifiedByUser = true;
			}

			this.WeekPlanView.GetTrainingWeek().GetTrainingDay(this.DayID).TrainingUnits[this.SlotID].Unit = this.pressedUnit;
			// Rebuilds the week view in the same short-term or long-term mode it was opened in.
			this.WeekPlanView.InitializeGUI(this.WeekPlanView.WasTriggeredByShortTerm());
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});

		this.CloseBtn.onClick.AddListener(() => {
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
	}
}
