/*
 * Places the U23 formation's players on field anchors and wires their hover tooltips. SetFormation
 * stores the line-up and schedules UpdatePlaceholder 0.05 seconds later. UpdatePlaceholder walks
 * PositionToList filling placeholders from index 1, then sets slot 0 as the goalkeeper, then
 * attaches hover handlers to every placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class U23TacticsFieldGUI : MonoBehaviour
{
	[SerializeField]
	private FieldLibrary fieldLib;

	public U23PlayingSystemsView PlayingSystemsView;

	[SerializeField]
	private List<PlaceholderLib> placeholders;

	private LineUp formationLineUp;

	[SerializeField]
	private bool adjustTextColorBasedOnPosition = true;

	public void SetFormation(LineUp lineup)
	{
		formationLineUp = lineup;
		// Invoke finds the method by its name string, so renaming UpdatePlaceholder requires
		// changing this string too.
		base.Invoke("UpdatePlaceholder", 0.05f);
	}

	private void UpdatePlaceholder()
	{
		// Starts at 1 because slot 0 is reserved for the goalkeeper, which is filled after the
		// loop. Example: two positions holding 4 and 3 players fill slots 1 to 7.
		int placeholderIndex = 1;
		foreach (KeyValuePair<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> positionTo in formationLineUp.PositionToList)
		{
			for (int i = 0; i < positionTo.Value.Count; i++)
			{
				// Players beyond the placeholder count are skipped, but placeholderIndex still advances, so
				// nothing later reuses a slot.
				if (placeholderIndex < placeholders.Count)
				{
					GameObject positionAnchor = fieldLib.GameObjectOfPosition[positionTo.Key];
					placeholders[placeholderIndex].KickerPosition = positionTo.Key;
					placeholders[placeholderIndex].transform.SetParent(positionAnchor.transform);
					if (adjustTextColorBasedOnPosition)
					{
						placeholders[placeholderIndex].Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(positionTo.Key));
					}
					placeholders[placeholderIndex].Position.text = positionTo.Key.GetLocalizationKey().GetLocalizedToken();
					// This offset is relative to the anchor set by SetParent just above, so the
					// parent must be assigned first.
					placeholders[placeholderIndex].transform.localPosition = positionTo.Value[i].Value;
					placeholders[placeholderIndex].Kicker = positionTo.Value[i].Key;
				}
				placeholderIndex++;
			}
		}
		// Requires at least one placeholder, since slot 0 is always used for the goalkeeper.
		PlaceholderLib goalkeeperPlaceholder = placeholders[0].GetComponent<PlaceholderLib>();
		goalkeeperPlaceholder.KickerPosition = Kicker.NewPositions.GK;
		if (adjustTextColorBasedOnPosition)
		{
			goalkeeperPlaceholder.Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(Kicker.NewPositions.GK));
		}
		goalkeeperPlaceholder.Position.text = Kicker.NewPositions.GK.GetLocalizationKey().GetLocalizedToken();
		goalkeeperPlaceholder.transform.SetParent(fieldLib.GameObjectOfPosition[Kicker.NewPositions.GK].transform);
		// The goalkeeper sits exactly on its anchor instead of at a line-up offset.
		goalkeeperPlaceholder.transform.localPosition = Vector2.zero;
		goalkeeperPlaceholder.Kicker = formationLineUp.Goalkeeper.Key;
		for (int j = 0; j < placeholders.Count; j++)
		{
			// Each iteration captures its own placeholder, text and multiplier, so each closure
			// targets its own slot. The multiplier is fixed here from the kicker and position
			// assigned above, not recomputed at hover time.
			PlaceholderLib tempPlaceholder = placeholders[j];
			TextMeshProUGUI tempText = tempPlaceholder.hoverObject.GetComponentInChildren(typeof(TextMeshProUGUI)) as TextMeshProUGUI;
			float multiplicator = KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(placeholders[j].Kicker, placeholders[j].KickerPosition);
			UIHover enterHover = placeholders[j].GetComponent<UIHover>();
			enterHover.EnterAction = (Action)Delegate.Combine(enterHover.EnterAction, (Action)delegate
			{
				tempPlaceholder.hoverObject.SetActive(value: true);
				tempPlaceholder.hoverObject.GetComponent<Image>().color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(multiplicator);
				tempText.text = tempPlaceholder.Kicker.GetFullFormattedName(false) + " (" + tempPlaceholder.Kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength) + ")";
			});
			UIHover exitHover = placeholders[j].GetComponent<UIHover>();
			exitHover.ExitAction = (Action)Delegate.Combine(exitHover.ExitAction, (Action)delegate
			{
				tempPlaceholder.hoverObject.SetActive(value: false);
			});
		}
	}
}
