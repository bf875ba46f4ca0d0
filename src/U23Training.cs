/*
 * Drives the U23 training automation panel. Five priority sliders share a budget set by the
 * training-units slider, and each change is written back into the current user's U23 automation
 * settings. Moving a priority slider shifts the highest other slider by one step toward the budget
 * and updates the workload label. If automation is on, it also restarts a half-second cooldown
 * before the automated U23 week is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class U23Training : MonoBehaviour
{
	[Header("Trainingpriorities")]
	[SerializeField]
	private Slider StaminaSld;

	[SerializeField]
	private TextMeshProUGUI StaminaValueText;

	[SerializeField]
	private Slider TechniqueSld;

	[SerializeField]
	private TextMeshProUGUI TechniqueValueText;

	[SerializeField]
	private Slider GameformSld;

	[SerializeField]
	private TextMeshProUGUI GameformValueText;

	[SerializeField]
	private Slider GamestyleSld;

	[SerializeField]
	private TextMeshProUGUI GamestyleValueText;

	[SerializeField]
	private Slider RegenerationSld;

	[SerializeField]
	private TextMeshProUGUI RegenerationValueText;

	[SerializeField]
	private Slider TrainingUnitsSld;

	[SerializeField]
	private TextMeshProUGUI TrainingUnitsValueText;

	[SerializeField]
	private TextMeshProUGUI WorkloadValue;

	private TrainingAutomationSettings automationSettings;

	private List<Slider> UnitSliders;

	private void Start()
	{
		InitializeGUI();
	}

	private void InitializeGUI()
	{
		automationSettings = GameManager.Instance.GetCurrentUser().userSettings.U23TrainingAutomationSettings;
		TrainingConfigs training = GameDesignData.Training;
		// When all priorities are zero and the units slider reads 15, each priority defaults to 2.
		// The units slider is not set up yet at this point, so this compares its scene value, not
		// UnitValue.
		if (automationSettings.ConditionValue == 0 && automationSettings.TechniqueValue == 0 && automationSettings.PlayformValue == 0 && automationSettings.PlaystyleValue == 0 && automationSettings.RegenerationValue == 0 && TrainingUnitsSld.value == 15f)
		{
			automationSettings.ConditionValue = 2;
			automationSettings.TechniqueValue = 2;
			automationSettings.PlayformValue = 2;
			automationSettings.PlaystyleValue = 2;
			automationSettings.RegenerationValue = 2;
		}
		// Each priority ranges from 0 to UnitValue, and SetupSlider clamps the stored value into
		// that range.
		UnitSliders = new List<Slider>
		{
			SetupSlider(StaminaSld, StaminaValueText, 0f, automationSettings.UnitValue, automationSettings.ConditionValue),
			SetupSlider(TechniqueSld, TechniqueValueText, 0f, automationSettings.UnitValue, automationSettings.TechniqueValue),
			SetupSlider(GameformSld, GameformValueText, 0f, automationSettings.UnitValue, automationSettings.PlayformValue),
			SetupSlider(GamestyleSld, GamestyleValueText, 0f, automationSettings.UnitValue, automationSettings.PlaystyleValue),
			SetupSlider(RegenerationSld, RegenerationValueText, 0f, automationSettings.UnitValue, automationSettings.RegenerationValue)
		};
		foreach (Slider s in UnitSliders)
		{
			// Setting another slider's value fires that slider's listener in turn, so changes can
			// cascade one step at a time. Passing s as the exception keeps the user's own slider
			// from being moved back.
			s.onValueChanged.AddListener(delegate
			{
				DecrValueOfHighestSlider(s);
				UpdateWorkLoadDisplay();
				UpdateAutomationUserSettings();
				if (automationSettings.AutomationEnabled)
				{
					// Stopping the pending cooldown means rapid changes lead to one rebuild about
					// 0.5 seconds after the last change.
					StopAllCoroutines();
					StartCoroutine(WeekCreationCooldown());
				}
			});
		}
		UpdateWorkLoadDisplay();
		// Changing the units budget sets each priority slider's max to the new value. For each
		// slider it also calls DecrValueOfHighestSlider with no exception, so the top slider can
		// move by one step per call.
		SetupSlider(TrainingUnitsSld, TrainingUnitsValueText, training.MinAutomatedTrainingUnits, training.MaxAutomatedTrainingUnits, automationSettings.UnitValue, delegate
		{
			UnitSliders.ForEach(delegate(Slider s)
			{
				s.maxValue = TrainingUnitsSld.value;
				DecrValueOfHighestSlider();
				UpdateAutomationUserSettings();
			});
			if (automationSettings.AutomationEnabled)
			{
				StopAllCoroutines();
				StartCoroutine(WeekCreationCooldown());
			}
		});
		GameManager.Instance.TrainingMgr2.CreateAndSetAutomatedWeekU23(automationSettings, true);
	}

	private IEnumerator WeekCreationCooldown()
	{
		float timer = 0.5f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		GameManager.Instance.TrainingMgr2.CreateAndSetAutomatedWeekU23(automationSettings, true);
	}

	/// <summary>
	/// Sums the five priorities and moves the highest slider one step toward the units budget: it
	/// is lowered when the sum is over and raised when it is under. If the highest slider is the
	/// exception, the second highest moves instead. Example: budget 10 and values 4,3,2,1,1 (sum
	/// 11), with the 4 being dragged, lower the 3 to 2.
	/// </summary>
	private void DecrValueOfHighestSlider(Slider exception = null)
	{
		float totalUnits = 0f;
		foreach (Slider unitSlider in UnitSliders)
		{
			totalUnits += unitSlider.value;
		}
		if (totalUnits > TrainingUnitsSld.value)
		{
			List<Slider> slidersByValue = UnitSliders.OrderByDescending((Slider s) => s.value).ToList();
			Slider sliderToLower = ((exception != null && slidersByValue[0] == exception) ? slidersByValue[1] : slidersByValue[0]);
			sliderToLower.value -= 1f;
		}
		if (totalUnits < TrainingUnitsSld.value)
		{
			List<Slider> slidersByValue = UnitSliders.OrderByDescending((Slider s) => s.value).ToList();
			Slider sliderToRaise = ((exception != null && slidersByValue[0] == exception) ? slidersByValue[1] : slidersByValue[0]);
			sliderToRaise.value += 1f;
		}
	}

	/// <summary>
	/// Copies all six slider values into the user's settings, truncating each float with an int
	/// cast.
	/// </summary>
	private void UpdateAutomationUserSettings()
	{
		TrainingAutomationSettings u23TrainingAutomationSettings = GameManager.Instance.GetCurrentUser().userSettings.U23TrainingAutomationSettings;
		u23TrainingAutomationSettings.UnitValue = (int)TrainingUnitsSld.value;
		u23TrainingAutomationSettings.ConditionValue = (int)StaminaSld.value;
		u23TrainingAutomationSettings.TechniqueValue = (int)TechniqueSld.value;
		u23TrainingAutomationSettings.PlayformValue = (int)GameformSld.value;
		u23TrainingAutomationSettings.PlaystyleValue = (int)GamestyleSld.value;
		u23TrainingAutomationSettings.RegenerationValue = (int)RegenerationSld.value;
	}

	/// <summary>
	/// Range and value are set before the listeners are added, so the label is written directly
	/// here. Each call adds listeners without removing earlier ones.
	/// </summary>
	private Slider SetupSlider(Slider sld, TextMeshProUGUI sliderValueDisplay, float minValue, float maxValue, float currValue = 0f, UnityAction<float> additionalAction = null)
	{
		sld.minValue = minValue;
		sld.maxValue = maxValue;
		sld.value = Mathf.Clamp(currValue, minValue, maxValue);
		sliderValueDisplay.text = Mathf.RoundToInt(sld.value).ToString();
		sld.wholeNumbers = true;
		sld.onValueChanged.AddListener(delegate(float x)
		{
			sliderValueDisplay.text = Mathf.RoundToInt(x).ToString();
		});
		if (additionalAction != null)
		{
			sld.onValueChanged.AddListener(additionalAction);
		}
		return sld;
	}

	private void UpdateWorkLoadDisplay()
	{
		float totalUnits = 0f;
		foreach (Slider unitSlider in UnitSliders)
		{
			totalUnits += unitSlider.value;
		}
		// Each unit counts as 10 percent; for example, five priorities of 2 give a total of 10 and
		// show "100 %".
		WorkloadValue.text = ((int)totalUnits * 10) + " %";
	}
}
