using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places the reserve side's lineup on the tactics field: placeholder 0 is always the goalkeeper,
/// placeholders 1 and up take the outfield players in lineup order.
/// </summary>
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
		// Deferred by 0.05 s, so calling SetFormation twice within that window schedules
		// UpdatePlaceholder twice.
		base.Invoke("UpdatePlaceholder", 0.05f);
	}

	private void UpdatePlaceholder()
	{
		// Starts at 1 because index 0 is reserved for the goalkeeper below.
		int num = 1;
		foreach (KeyValuePair<Kicker.NewPositions, List<KeyValuePair<Kicker, Vector2>>> positionTo in formationLineUp.PositionToList)
		{
			for (int i = 0; i < positionTo.Value.Count; i++)
			{
				// Players beyond the placeholder count are skipped, but num still advances, so
				// nothing later reuses a slot.
				if (num < placeholders.Count)
				{
					GameObject gameObject = fieldLib.GameObjectOfPosition[positionTo.Key];
					placeholders[num].KickerPosition = positionTo.Key;
					placeholders[num].transform.SetParent(gameObject.transform);
					if (adjustTextColorBasedOnPosition)
					{
						placeholders[num].Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(positionTo.Key));
					}
					placeholders[num].Position.text = positionTo.Key.GetLocalizationKey().GetLocalizedToken();
					// Reparenting first makes the stored Vector2 a position relative to the
					// position's field anchor.
					placeholders[num].transform.localPosition = positionTo.Value[i].Value;
					placeholders[num].Kicker = positionTo.Value[i].Key;
				}
				num++;
			}
		}
		// The goalkeeper is set after the loop and sits at the centre of its anchor.
		PlaceholderLib component = placeholders[0].GetComponent<PlaceholderLib>();
		component.KickerPosition = Kicker.NewPositions.GK;
		if (adjustTextColorBasedOnPosition)
		{
			component.Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(Kicker.NewPositions.GK));
		}
		component.Position.text = Kicker.NewPositions.GK.GetLocalizationKey().GetLocalizedToken();
		component.transform.SetParent(fieldLib.GameObjectOfPosition[Kicker.NewPositions.GK].transform);
		component.transform.localPosition = Vector2.zero;
		component.Kicker = formationLineUp.Goalkeeper.Key;
		// Hover text and colour are computed from the multiplier captured here; the name and
		// strength are read when the hover happens.
		for (int j = 0; j < placeholders.Count; j++)
		{
			PlaceholderLib tempPlaceholder = placeholders[j];
			TextMeshProUGUI tempText = tempPlaceholder.hoverObject.GetComponentInChildren(typeof(TextMeshProUGUI)) as TextMeshProUGUI;
			float multiplicator = KickerAttributesConfig.DeterminePositionPreferenceMultiplicator(placeholders[j].Kicker, placeholders[j].KickerPosition);
			UIHover component2 = placeholders[j].GetComponent<UIHover>();
			// Delegate.Combine appends, so each call adds another pair of enter and exit handlers
			// to the same UIHover.
			component2.EnterAction = (Action)Delegate.Combine(component2.EnterAction, (Action)delegate
			{
				tempPlaceholder.hoverObject.SetActive(value: true);
				tempPlaceholder.hoverObject.GetComponent<Image>().color = GUIUtilities.GetColorPositionPreferenceMalusSpecific(multiplicator);
				tempText.text = tempPlaceholder.Kicker.GetFullFormattedName(false) + " (" + tempPlaceholder.Kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength) + ")";
			});
			UIHover component3 = placeholders[j].GetComponent<UIHover>();
			component3.ExitAction = (Action)Delegate.Combine(component3.ExitAction, (Action)delegate
			{
				tempPlaceholder.hoverObject.SetActive(value: false);
			});
		}
	}
}
