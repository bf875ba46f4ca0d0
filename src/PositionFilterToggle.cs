/*
 * Drives a position filter button: the underlying Toggle keeps the on/off state, while this
 * component draws the look itself. Position-specific colors and the localized label are set
 * whenever Position changes, and the on/off visuals switch on each value change. Its own
 * onValueChanged relays the Toggle's events, so listeners subscribe here rather than on the
 * Toggle.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent (typeof (Toggle))]
public class PositionFilterToggle : MonoBehaviour {
	Toggle toggle;

	public bool isOn {
		get { return toggle.isOn; }
		set { toggle.isOn = value; }
	}

	[SerializeField] Image checkmark;
	[Space] [SerializeField] Kicker.NewPositions _position;
	public Kicker.NewPositions Position {
		get { return _position; }
		set {
			_position = value;
			UpdateDisplay ();
		}
	}

	[Space]
	[SerializeField] Color textColor_Light = Color.white;
	[SerializeField] Color textColor_Dark = Color.black;

	[Space] [SerializeField] Image dropShadow;
	[SerializeField] Image background;
	[SerializeField] Image topLight;
	[SerializeField] TextMeshProUGUI positionText;

	[Space] [SerializeField] PositionColors[] KickerPositionColors;
	[Serializable] public struct PositionColors {
		public string Description;
		public Color LightColor;
		public Color DarkColor;
	}

	[HideInInspector] public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();

	/// <summary>
	/// The listeners react only to later changes; the on/off visuals are not applied here, so they
	/// stay as authored until the first change or a SetIsOnWithoutNotify call. The Toggle's graphic
	/// is cleared so the Toggle does not fade a graphic of its own alongside HandleDisplay.
	/// </summary>
	void Awake () {
		toggle = GetComponent<Toggle> ();
		toggle.onValueChanged.AddListener (HandleDisplay);
		toggle.onValueChanged.AddListener (onValueChanged.Invoke);
		UpdateDisplay ();
		if (toggle.graphic != null) {
			toggle.graphic = null;
			Debug.LogError (gameObject.name + ": You should not assign a graphic inside the toggle component. Assign a graphic in the PositionFilterToggle component instead! toggle.graphic has been set to NULL");
		}
	}

	/// <summary>
	/// Updates the state and the visuals without raising either the Toggle's or this component's
	/// onValueChanged.
	/// </summary>
	public void SetIsOnWithoutNotify (bool state) {
		toggle.SetIsOnWithoutNotify (state);
		HandleDisplay (state);
	}

	void UpdateDisplay () {
		positionText.text = SettingsService.GetLocalizedToken (Position.GetLocalizationKey ());
		Color[] Colors = GetColorGradientFromKickerPosition (Position.ToPosition ());
		topLight.color = Colors[0];
		background.color = Colors[1];
	}

	void HandleDisplay (bool isOn) {
		dropShadow.gameObject.SetActive (isOn);
		topLight.gameObject.SetActive (isOn);
		positionText.color = isOn ? textColor_Light : textColor_Dark;
		// The checkmark is shown while the toggle is on.
		checkmark.gameObject.SetActive (isOn);
	}

	/// <summary>
	/// KickerPositionColors must hold at least four entries, ordered goalkeeper, defense, midfield,
	/// forward. Index 0 of the result is the light color used for topLight and index 1 the dark
	/// color used for background. Any other position gets black for both.
	/// </summary>
	Color[] GetColorGradientFromKickerPosition (Kicker.Positions pos) {
		Color[] a;
		switch (pos) {
			case Kicker.Positions.Goalkeeper: a = new Color[] { KickerPositionColors[0].LightColor, KickerPositionColors[0].DarkColor }; break;
			case Kicker.Positions.Defense: a = new Color[] { KickerPositionColors[1].LightColor, KickerPositionColors[1].DarkColor }; break;
			case Kicker.Positions.Midfield: a = new Color[] { KickerPositionColors[2].LightColor, KickerPositionColors[2].DarkColor }; break;
			case Kicker.Positions.Forward: a = new Color[] { KickerPositionColors[3].LightColor, KickerPositionColors[3].DarkColor }; break;
			default: a = new Color[] { Color.black, Color.black }; break;
		}
		return a;
	}

}
