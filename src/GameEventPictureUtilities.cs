using Enums.Training;
using GameEvents.GameEventEnums;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the sprite for an event: training camp specials by camp, kicker events by event type,
/// everything else the default sprite.
/// </summary>
public class GameEventPictureUtilities : MonoBehaviour
{
    [SerializeField] private Sprite defaultSprite;
    public Sprite GetSpriteTrainingCampSpecialEvent(TrainingEnums.TrainingCamps campID)
    {
        // Out-of-range camp IDs are clamped to the first or last sprite instead of throwing. The
        // list must not be empty, since Count - 1 would be -1 and indexing would fail.
        int clamp = Mathf.Clamp((int)campID, 0, trainingCampSprites.Count - 1);
        return trainingCampSprites[clamp];
    }

    [SerializeField] private List<Sprite> trainingCampSprites = new List<Sprite>();
    [SerializeField] private List<Sprite> kickerEventSprites = new List<Sprite>();
    /// <summary>
    /// Chosen event picture
    /// </summary>
    /// <param name="eventType"></param>
    public Sprite GetSprite(GameEventType? eventType)
    {
        // No event type means the default sprite.
        if (eventType == null)
            return defaultSprite;

        var eventCategory = eventType.Value.GetCategory();
        Sprite newSprite = eventCategory switch
        {
            //In the case of Kicker, we need to pick up the correct sprite depending on the type, so we can get it by index
            //We subtract the value of the first kicker event type as the indexing starts from 0, then we can access the kicker list sprites
            //Note: This approach relies on the list item being in the same order as the underlying GameEventType enum type
            GameEventCategory.Kicker   => kickerEventSprites[(int)eventType.Value - 1000],

            GameEventCategory.MatchDay => defaultSprite,

            GameEventCategory.Training => defaultSprite,

            GameEventCategory.TrainingCamp => defaultSprite,

            _ => defaultSprite
        };
        // Only Kicker events differ here, and an event type below 1000 or past the list's end
        // throws.
        return newSprite;
    }
}
