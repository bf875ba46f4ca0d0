/*
 * Renders one kicker as a card: strength text, a rating grade whose text and colors follow the
 * rating, and two dial pivots rotated for freshness and morale. SetKicker is the single entry
 * point. It prefers values from the kicker's match cache and falls back to base values when the
 * cache is missing or holds zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class KickerGlyph : MonoBehaviour {

	[SerializeField] Transform moraleAnchor, moralePivot, moraleIcon;
	[SerializeField] Transform freshnessAnchor, freshnessPivot, freshnessIcon;

	[SerializeField] List<Vector3> MoraleRotations = new List<Vector3> ();
	[SerializeField] List<Vector3> FreshnessRotations = new List<Vector3> ();

	[SerializeField] TextMeshProUGUI realStrengthText;
	[SerializeField] TextMeshProUGUI gradeText;

	[Header ("Colors")]
	[SerializeField] Image topLight;
	[SerializeField] Image background;
	[SerializeField] Color topLightPositive, topLightNegative;
	[SerializeField] Color backgroundPositive, backgroundNegative;

	/// <summary>
	/// Freshness and morale use the match value only when a cache exists and that value is nonzero,
	/// so a real match value of 0 shows the base value instead.
	/// </summary>
	public void SetKicker (Kicker k) {
		realStrengthText.text = k.GetDisplayValue (CoreSystem.StrengthTypes.DefaultStrength);

		SetGrade (k.MatchKicker);

		SetFreshness (k.MatchKicker == null || k.MatchKicker.TemporaryFreshness == 0 ? k.Freshness : k.MatchKicker.TemporaryFreshness);

		SetMorale (k.MatchKicker == null || k.MatchKicker.TemporaryMorale == 0 ? k.Motivation : k.MatchKicker.TemporaryMorale);
	}

	public Color GetGradeColor () {
		return topLight.color;
	}

	/// <summary>
	/// Maps 0–100 onto a blend between the two serialized rotations, clamped at both ends; for
	/// example, freshness 75 lands 75% of the way from FreshnessRotations[0] to
	/// FreshnessRotations[1]. The list needs at least two entries.
	/// </summary>
	void SetFreshness (int freshness) {
		float f = Mathf.InverseLerp (0, 100, freshness);
		freshnessPivot.localRotation = Quaternion.Euler (Vector3.Lerp (FreshnessRotations[0], FreshnessRotations[1], f));
		freshnessIcon.position = freshnessAnchor.position;
	}

	void SetMorale (int morale) {
		float f = Mathf.InverseLerp (0, 100, morale);
		moralePivot.localRotation = Quaternion.Euler (Vector3.Lerp (MoraleRotations[0], MoraleRotations[1], f));
		moraleIcon.position = moraleAnchor.position;
	}

	/// <summary>
	/// Ratings run from 1 (positive colors) to 6 (negative colors); a rating of 3.5 gives f = 0.5,
	/// halfway between the two palettes. GetGradeColor returns the top light color set here.
	/// </summary>
	void SetGrade (MatchKickerCache k) {
		if (k != null && k.Stats != null) {
			gradeText.text = MEUtils.RoundRatingToPointFiveValues (k.TemporaryRating).ToString ();
			float f = Mathf.InverseLerp (1, 6, k.TemporaryRating);
			topLight.color = Color.Lerp (topLightPositive, topLightNegative, f);
			background.color = Color.Lerp (backgroundPositive, backgroundNegative, f);
		} else {
			Debug.LogError ("MatchKicker or MatchKicker Stats == NULL! Set random grade percentage (debug)!");
			float debugRating = Random.Range (1f, 6f);
			float f = Mathf.InverseLerp (1, 6, debugRating);
			gradeText.text = debugRating.ToString ("N1");
			topLight.color = Color.Lerp (topLightPositive, topLightNegative, f);
			background.color = Color.Lerp (backgroundPositive, backgroundNegative, f);
		}
	}
}
