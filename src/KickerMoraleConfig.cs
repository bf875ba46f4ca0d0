/*
 * Maps a morale value to a smiley sprite using thresholds set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "KickerMoraleSpriteHolder", menuName = "Anstoss/Kicker/Kicker Morale Sprite Holder")]
public class KickerMoraleConfig : ScriptableObject
{
    [SerializeField] private int[] moraleRanges = new int[5];
    [SerializeField] private List<Sprite> moraleImages = new List<Sprite>();

    /// <summary>
    /// Thresholds are checked from index 0, and the first one strictly below morale picks the
    /// sprite at the same index; if none matches, the last sprite is used. With thresholds 80, 60,
    /// 40, 20, 0, morale 65 or 80 picks sprite 1, and morale -5 picks the last sprite.
    /// </summary>
    public Sprite GetSmileyIcon(float morale)
    {
        Sprite displayedSprite = null;
        for (int i = 0; i <= moraleRanges.Length; i++)
        {
            if (i == moraleRanges.Length)
            {
                displayedSprite = moraleImages[moraleImages.Count - 1];
                break;
            }

            if (morale > moraleRanges[i])
            {
                displayedSprite = moraleImages[i];
                break;
            }
        }

        return displayedSprite;
    }
}
