/*
 * Drives one selectable box in a UI list: a coloured gradient, a head image, two text lines and a
 * dropdown, with one of three visual states. Callers set it up with Init, which applies the colour
 * pair and the state first and then fills content only when the box is not Inactive. Dropdown
 * changes are passed on through onValueChanged. The dictionary overload also keeps each option's
 * value in a list that shares the option indices, so GetDropdownValueAs can turn a chosen index
 * back into data. KickerPositionToGradient lets callers pick a colour from a kicker position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GradientBoxWithDropdown : MonoBehaviour
{
	/// <summary>
	/// Preset background and gradient colour pairs that SetGradient picks from for the Red, Green,
	/// Blue and Yellow types.
	/// </summary>
	[Header("Defaults")]
	[SerializeField] GradientBoxWithDropdown.GradientColors RedGradient;
	[SerializeField] GradientBoxWithDropdown.GradientColors GreenGradient;
	[SerializeField] GradientBoxWithDropdown.GradientColors BlueGradient;
	[SerializeField] GradientBoxWithDropdown.GradientColors YellowGradient;

	/// <summary>
	/// Each state owns a top and a bottom object, and SetState turns on only the pair that matches
	/// the current state.
	/// </summary>
	[Header("References")]
	[SerializeField] GameObject TopInactiveObject;
	[SerializeField] GameObject TopUnassignedObject;
	[SerializeField] GameObject TopAssignedObject;

	[Space]
	[SerializeField] GameObject BottomInactiveObject;
	[SerializeField] GameObject BottomUnassignedObject;
	[SerializeField] GameObject BottomAssignedObject;

	[Space]
	[SerializeField] Image BackgroundImage;
	[SerializeField] Image GradientImage;
	[SerializeField] Image HeadImage;

	[Space]
	[SerializeField] TextMeshProUGUI MainText;
	[SerializeField] TextMeshProUGUI SubText;
	[SerializeField] TMP_Dropdown DropDown;

	public GradientBoxWithDropdown.BoxStates BoxState = GradientBoxWithDropdown.BoxStates.Unassigned;
	/// <summary>
	/// Used for GradientColorTypes.Custom and also for any enum value SetGradient does not list;
	/// both colours start as white.
	/// </summary>
	public GradientBoxWithDropdown.GradientColors CustomGradient = new GradientBoxWithDropdown.GradientColors
 {
  BGColor = Color.white,
  GradientColor = Color.white
 };
	/// <summary>
	/// Set only by Init, so it stays 0 until Init has run.
	/// </summary>
	public int ID { get; private set; }
	public int DropdownValue
	{
		get
		{
			return this.DropDown.value;
		}
		set
		{
			this.DropDown.value = value;
		}
	}
	public List<TMP_Dropdown.OptionData> DropdownOptions
	{
		get
		{
			return this.DropDown.options;
		}
	}
	[HideInInspector]
	public UnityEvent<int> onValueChanged = new UnityEvent<int>();
	/// <summary>
	/// Filled only by the dictionary Init overload, from the same dictionary as the option labels,
	/// so index i here is the value for option i.
	/// </summary>
	List<object> DropdownObjects;

	/// <summary>
	/// Colour and state are applied even for Inactive boxes, but the early return leaves the texts,
	/// options and listeners from any earlier Init in place. Removing the listeners before adding
	/// the forwarder keeps repeated Init calls from raising onValueChanged more than once per
	/// change.
	/// </summary>
	public GradientBoxWithDropdown Init(int id, GradientBoxWithDropdown.BoxStates initialState, GradientBoxWithDropdown.GradientColorTypes gradientType, Sprite headSprite, string mainText, string subText, List<string> dropdownOptions)
	{
		ID = id;
		SetGradient(gradientType);
		SetState(initialState);
		if (initialState == BoxStates.Inactive) return this;
		HeadImage.overrideSprite = headSprite;
		MainText.text = mainText;
		SubText.text = subText;
		DropDown.ClearOptions();
		DropDown.AddOptions(dropdownOptions);
		DropDown.onValueChanged.RemoveAllListeners();
		DropDown.onValueChanged.AddListener((int x) => onValueChanged.Invoke(x));
		return this;
	}

	/// <summary>
	/// Dictionary Keys and Values enumerate in the same order, so the option labels and
	/// DropdownObjects line up by index. For an Inactive box the early return keeps the old
	/// DropdownObjects.
	/// </summary>
	public GradientBoxWithDropdown Init(int id, GradientBoxWithDropdown.BoxStates initialState, GradientBoxWithDropdown.GradientColorTypes gradientType, Sprite headSprite, string mainText, string subText, Dictionary<string, object> dropdownOptions)
	{
		Init(id, initialState, gradientType, headSprite, mainText, subText, dropdownOptions.Keys.ToList());
		if (initialState == BoxStates.Inactive) return this;
		DropdownObjects = new List<object>(dropdownOptions.Values);
		return this;
	}

	/// <summary>
	/// Out-of-range indices are clamped rather than rejected. With 3 stored values, 5 reads index 2
	/// and -1 reads index 0. With no stored values the result is default(T), and a stored value of
	/// another type makes the cast throw.
	/// </summary>
	public T GetDropdownValueAs<T>(int val)
	{
		if (DropdownObjects == null || DropdownObjects.Count <= 0) return default(T);
		val = Mathf.Clamp(val, 0, DropdownObjects.Count - 1);
		return (T)DropdownObjects[val];
	}

	/// <summary>
	/// The dropdown does not fire its own onValueChanged here, so this box's onValueChanged is not
	/// raised either.
	/// </summary>
	public void SetValueWithoutNotify(int input)
	{
		DropDown.SetValueWithoutNotify(input);
	}

	public void SetState(GradientBoxWithDropdown.BoxStates state)
	{
		BoxState = state;
		TopInactiveObject.SetActive(state == BoxStates.Inactive);
		BottomInactiveObject.SetActive(state == BoxStates.Inactive);

		TopUnassignedObject.SetActive(state == BoxStates.Unassigned);
		BottomUnassignedObject.SetActive(state == BoxStates.Unassigned);

		TopAssignedObject.SetActive(state == BoxStates.Assigned);
		BottomAssignedObject.SetActive(state == BoxStates.Assigned);
	}

	public void SetGradient(GradientBoxWithDropdown.GradientColorTypes gradientType)
	{
		switch (gradientType)
		{
			case GradientColorTypes.Custom:
				BackgroundImage.color = CustomGradient.BGColor;
				GradientImage.color = CustomGradient.GradientColor;
				break;
			case GradientColorTypes.Red:
				BackgroundImage.color = RedGradient.BGColor;
				GradientImage.color = RedGradient.GradientColor;
				break;
			case GradientColorTypes.Green:
				BackgroundImage.color = GreenGradient.BGColor;
				GradientImage.color = GreenGradient.GradientColor;
				break;
			case GradientColorTypes.Blue:
				BackgroundImage.color = BlueGradient.BGColor;
				GradientImage.color = BlueGradient.GradientColor;
				break;
			case GradientColorTypes.Yellow:
				BackgroundImage.color = YellowGradient.BGColor;
				GradientImage.color = YellowGradient.GradientColor;
				break;
			default:
				BackgroundImage.color = CustomGradient.BGColor;
				GradientImage.color = CustomGradient.GradientColor;
				break;
		}
	}

	/// <summary>
	/// Unknown positions log an error and fall back to Custom, which SetGradient draws with
	/// CustomGradient.
	/// </summary>
	public static GradientBoxWithDropdown.GradientColorTypes KickerPositionToGradient(Kicker.Positions pos)
	{
		switch (pos)
		{
			case Kicker.Positions.Goalkeeper: return GradientColorTypes.Yellow;
			case Kicker.Positions.Defense: return GradientColorTypes.Green;
			case Kicker.Positions.Midfield: return GradientColorTypes.Blue;
			case Kicker.Positions.Forward: return GradientColorTypes.Red;
			default:
				Debug.LogError("Invalid kicker position " + pos.ToString());
				return GradientColorTypes.Custom;
		}
	}

	[Serializable]
	public struct GradientColors
	{
		public Color BGColor;
		public Color GradientColor;
	}

	/// <summary>
	/// Custom is -1, so Red starts the numbered colours at 0.
	/// </summary>
	public enum GradientColorTypes
	{
		Custom = -1,
		Red,
		Green,
		Blue,
		Yellow
	}

	public enum BoxStates
	{
		Inactive,
		Unassigned,
		Assigned
	}
}
