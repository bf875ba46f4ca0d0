/*
 * Places the pooled placeholder widgets of a tactics field for a given lineup, then reads them
 * back into a new lineup after the user has moved them. SetFormation stores the lineup and calls
 * UpdatePlaceholder. UpdatePlaceholder parents each placeholder under the field anchor for its
 * position, scales its stored coordinates for display and sets the hotfix flag. UpdateLineUp
 * divides by the same factors and builds a lineup from the placeholders' current positions and
 * kickers. Index 0 of the placeholder list holds the goalkeeper and the rest take field players in
 * dictionary order. UpdateLineUp returns null until SetFormation has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class TacticsFieldGUI : MonoBehaviour
{
    #region Inspector  Fields

    /// <summary>
    /// When true, each position label is tinted with the color of its position's cluster.
    /// </summary>
    [SerializeField] private bool adjustTextColorBasedOnPosition = true;
    [SerializeField] private FieldLibrary fieldLib;
    /// <summary>
    /// Placeholder widgets: element 0 becomes the goalkeeper, and elements from 1 onward take field
    /// players.
    /// </summary>
    [SerializeField] private List<PlaceholderLib> placeholders;
    public PlayingSystemsView PlayingSystemsView;
    #endregion

    #region Private Fields
    private LineUp formationLineUp;
    /// <summary>
    /// Set once UpdatePlaceholder has scaled at least one field placeholder, so UpdateLineUp knows
    /// to undo the scaling; cleared after each read-back.
    /// </summary>
    private bool hotfix;
    #endregion

    #region Public Methods

    public void SetFormation(LineUp lineup)
    {
        formationLineUp = lineup;

        // workaround for the interplay between clusterhelper and awakes.
        if (!fieldLib.gameObject.activeInHierarchy)
        {
            // Calls Awake by hand so the library's position-to-anchor lookup is ready before the
            // placeholders are parented below.
            fieldLib.Awake();
        }

        UpdatePlaceholder();
    }

    #endregion

    #region Private Methods

    void UpdatePlaceholder()
    {
        // Starts at 1 because slot 0 is kept for the goalkeeper.
        int count = 1;
        PlaceholderLib atackerHolder;
        //cycle through kickers per position.
        foreach (var kvp in formationLineUp.PositionToList)
        {
            for (int i = 0; i < kvp.Value.Count; i++)
            {
                // Kickers beyond the number of placeholders are still counted but get no widget,
                // so they do not appear on the field.
                if (count < placeholders.Count)
                {
                    //Get anchor point of kicker position
                    var ancorPoint = fieldLib.GameObjectOfPosition[kvp.Key];
                    placeholders[count].KickerPosition = kvp.Key;
                    placeholders[count].transform.SetParent(ancorPoint.transform);

                    if (adjustTextColorBasedOnPosition)
                    {
                        placeholders[count].Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kvp.Key));
                    }

                    placeholders[count].Position.text = SettingsService.GetLocalizedToken(kvp.Key.GetLocalizationKey());

                    placeholders[count].transform.localPosition = kvp.Value[i].Value;

                    // Display scaling: a stored position of (10, 20) becomes (6, 43), and
                    // UpdateLineUp divides by the same factors.
                    float offcenter = placeholders[count].transform.localPosition.x * 0.6f;
                    float finetune = placeholders[count].transform.localPosition.y * 2.15f;
                    Vector2 correction = new Vector2(offcenter, finetune);
                    placeholders[count].transform.localPosition = correction;

                    hotfix = true;

                    placeholders[count].Kicker = kvp.Value[i].Key;
                    placeholders[count].GetComponent<TacticsFormationDraggablePlaceholder>().TacticsFieldGUI = this;
                }

                count++;
            }
        }

        // The goalkeeper sits at its anchor's origin, so only its kicker and label are set and no
        // stored offset is applied.
        atackerHolder = placeholders[0].GetComponent<PlaceholderLib>();
        atackerHolder.KickerPosition = Kicker.NewPositions.GK;

        if (adjustTextColorBasedOnPosition)
        {
            atackerHolder.Position.color = GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(Kicker.NewPositions.GK));
        }

        atackerHolder.Position.text = SettingsService.GetLocalizedToken(Kicker.NewPositions.GK.GetLocalizationKey());

        atackerHolder.transform.SetParent(fieldLib.GameObjectOfPosition[Kicker.NewPositions.GK].transform);
        atackerHolder.transform.localPosition = Vector2.zero;
        atackerHolder.Kicker = formationLineUp.Goalkeeper.Key;

        // The drag component is checked here before use, while the field slots above use it
        // directly.
        if (atackerHolder.GetComponent<TacticsFormationDraggablePlaceholder>())
        {
            atackerHolder.GetComponent<TacticsFormationDraggablePlaceholder>().TacticsFieldGUI = this;
        }
    }
    #endregion

    #region Updated Public Methods
    // In case the player rearranges a position, we want to put this into the database, hence return a lineup.
    public LineUp UpdateLineUp()
    {
        if (formationLineUp != null)
        {
            // Builds a fresh lineup instead of editing the stored one. Name, formation type,
            // favorite flag and bench are copied over, and the positions come from the
            // placeholders.
            var tale = new LineUp();

            tale.Name = formationLineUp.Name;
            tale.FormationType = formationLineUp.FormationType;
            tale.Favorite = formationLineUp.Favorite;
            foreach (var ph in placeholders)
            {

                // Placeholders set to UNDEFINED are skipped; only the GK slot is saved as the goalkeeper.
                if (ph.KickerPosition != Kicker.NewPositions.GK && ph.KickerPosition != Kicker.NewPositions.None)
                {
                    if (hotfix)
                    {
                        // Reverses the display scaling: (6, 43) becomes (10, 20), the value
                        // written into the new lineup.
                        float offcenter = ph.transform.localPosition.x / 0.6f;
                        float finetune = ph.transform.localPosition.y / 2.15f;
                        Vector2 correction = new Vector2(offcenter, finetune);
                        ph.transform.localPosition = correction;

                        tale.PositionToList[ph.KickerPosition].Add(new KeyValuePair<Kicker, Vector2>(ph.Kicker, ph.transform.localPosition));

                        Vector2 result = new Vector2(offcenter, finetune);
                        ph.transform.localPosition = result;
                    }
                    else
                    {
                        tale.PositionToList[ph.KickerPosition].Add(new KeyValuePair<Kicker, Vector2>(ph.Kicker, ph.transform.localPosition));
                    }
                }
                else if (ph.KickerPosition == Kicker.NewPositions.GK)
                {
                    // The goalkeeper's position is always saved as zero, matching its placement at
                    // the anchor origin.
                    tale.Goalkeeper = new KeyValuePair<Kicker, Vector2>(ph.Kicker, Vector2.zero);
                }
            }

            // Cleared, so a second call without a new SetFormation stores the placeholders' local
            // positions as they are.
            hotfix = false;

            tale.Bench = formationLineUp.Bench;
            return tale;
        }

        return null;
    }

    #endregion
}
