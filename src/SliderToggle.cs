/*
 * Draws a sliding on/off switch on top of a Unity Toggle: a handle sits at one of two marker
 * positions, and a background image takes an on, off or inactive color. Setting IsOn or
 * Interactable pushes the value into the Toggle and snaps the handle and color through
 * UpdateState. User clicks return through the listener added in Awake, which sets IsOn and relays
 * onValueChanged. Start fills the label, taking it from localization when a key is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

[RequireComponent (typeof (RectTransform), typeof (Toggle)), DisallowMultipleComponent]
public class SliderToggle : MonoBehaviour {

	[SerializeField] bool _isOn = true;
	public bool IsOn {
		get { return _isOn; }
		set { _isOn = value; UpdateState (); }
	}

	[SerializeField] bool _interactable = true;
	public bool Interactable {
		get { return _interactable; }
		set { _interactable = value; UpdateState (); }
	}

	[Header ("Display Options")]
	[SerializeField] bool _hasText = true;
	public bool HasText {
		get { return _hasText; }
		set { _hasText = value; ToggleText (_hasText); }
	}

	[SerializeField] bool _hasBackground = true;
	public bool HasBackground {
		get { return _hasBackground; }
		set { _hasBackground = value; ToggleBackground (_hasBackground); }
	}

	[SerializeField] bool _fitToContent = true;
	public bool FitToContent {
		get { return _fitToContent; }
		set { _fitToContent = value; ToggleFitToContent (_fitToContent); }
	}

	/// <summary>
	/// Color changes are not drawn until the next UpdateState, which runs on the next IsOn or
	/// Interactable assignment.
	/// </summary>
	[SerializeField] Color _offColor = Color.red, _onColor = Color.green, _inactiveColor = Color.grey;
	public Color OffColor {
		get { return _offColor; }
		set { _offColor = value; }
	}

	public Color OnColor {
		get { return _onColor; }
		set { _onColor = value; }
	}

	public Color InactiveColor {
		get { return _inactiveColor; }
		set { _inactiveColor = value; }
	}

	[Space]

	[Header ("Text and Localization")]
	[SerializeField, Space, TextArea] string _displayString;
	public string Text {
		get { return _displayString; }
		set { _displayString = value; UpdateText (); }
	}
	[SerializeField] string locaKey;
	[SerializeField] LocalizationCategory locaCategory;

	[Space]

	[Header ("Animation Options")]
	public bool isAnimated = true;
	public float lerpSpeed = 50f;

	[Space]

	[Header ("References")]
	[SerializeField] Image background;
	[SerializeField] Toggle toggle;
	[SerializeField] Image toggleBackground;
	[SerializeField] Image handle;
	[SerializeField] TextMeshProUGUI text;
	[SerializeField] Transform marker1;
	[SerializeField] Transform marker2;

	[SerializeField, Tooltip ("HandleObject lerps from marker1 localPosition to marker2 localPosition")]
	bool _showMarkers = true;
	public bool ShowMarkers {
		get { return _showMarkers; }
		set { _showMarkers = value; ToggleMarkers (_showMarkers); }
	}

	[HideInInspector] public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();

	void Awake () {
		if (toggle == null) {
			toggle = GetComponent<Toggle> ();
		}
		// The serialized state is copied into the Toggle before the listener is added, so this
		// first sync raises no event and does not run UpdateState.
		toggle.isOn = IsOn;
		// Setting IsOn runs UpdateState, which writes the same value back into the Toggle; the
		// Toggle ignores an unchanged value, so this does not loop.
		toggle.onValueChanged.AddListener (state => { IsOn = state; onValueChanged.Invoke (state); });
	}

	void Start () {
		// With a key and a category the label is localized; with a key but no category it shows a
		// placeholder; with no key the serialized text is reassigned so it reaches the label.
		Text = (!string.IsNullOrEmpty (locaKey) ?
				locaCategory != null ? SettingsService.GetLocalizedText (locaKey, locaCategory) : "Loca Category not Set" :
				Text);
	}

	bool UpdateState () {
		toggle.isOn = IsOn;
		toggle.interactable = Interactable;
		// Transition is forced to None so the Toggle's own tinting does not compete with
		// UpdateColor.
		toggle.transition = Selectable.Transition.None;
		UpdateHandlePosition ();
		UpdateColor ();
		return IsOn;
	}

	IEnumerator LerpState () {
		// A non-interactable switch always targets marker1 and the inactive color, whatever IsOn
		// is.
		Vector3 goalPosition = Interactable ? IsOn ? marker2.localPosition : marker1.localPosition : marker1.localPosition;
		Color goalColor = Interactable ? IsOn ? OnColor : OffColor : InactiveColor;
		while (
			(handle.transform.localPosition != goalPosition) ||
			(toggleBackground.color != goalColor)
		) {
			if (handle.transform.localPosition != goalPosition) {
				// Each frame covers a fraction deltaTime * lerpSpeed of the remaining distance; at
				// 60 fps and a speed of 50 that is about 0.83, and Lerp clamps any value above 1
				// into an immediate jump. The snap below ends the approach once the distance is
				// near zero.
				handle.transform.localPosition = Vector2.Lerp (handle.transform.localPosition, goalPosition, Time.deltaTime * lerpSpeed);
				if (Mathf.Approximately (Vector2.Distance (handle.transform.localPosition, goalPosition), 0)) {
					handle.transform.localPosition = goalPosition;
				}
			}

			if (toggleBackground.color != goalColor) {
				toggleBackground.color = Color.Lerp (toggleBackground.color, goalColor, Time.deltaTime * lerpSpeed);
			}
			yield return new WaitForEndOfFrame ();
		}
		yield return null;
	}

	void UpdateHandlePosition () {
		handle.transform.localPosition = Interactable ? IsOn ? marker2.localPosition : marker1.localPosition : marker1.localPosition;
	}

	void UpdateColor () {
		if (toggleBackground != null) {
			toggleBackground.color = Interactable ? IsOn ? OnColor : OffColor : InactiveColor;
		}
	}

	void UpdateText () {
		text.text = Text;
	}

	void ToggleMarkers (bool state) {
		if (marker1 != null && marker2 != null) {
			marker1.gameObject.SetActive (state);
			marker2.gameObject.SetActive (state);
		}
	}

	void ToggleText (bool state) {
		if (text != null) {
			text.gameObject.SetActive (state);
		}
	}

	void ToggleBackground (bool state) {
		if (background != null) {
			background.enabled = state;
		}
	}

	/// <summary>
	/// Switches the size fitter and horizontal layout on this object and the fitter on the label,
	/// skipping any component that is absent; the label itself must be assigned.
	/// </summary>
	void ToggleFitToContent (bool state) {
		if (GetComponent<ContentSizeFitter> ()) {
			GetComponent<ContentSizeFitter> ().enabled = state;
		}

		if (GetComponent<HorizontalLayoutGroup> ()) {
			GetComponent<HorizontalLayoutGroup> ().enabled = state;
		}

		if (text.GetComponent<ContentSizeFitter> ()) {
			text.GetComponent<ContentSizeFitter> ().enabled = state;
		}
	}

}
