/*
 * Lets the player pick a talent by clicking star buttons. Start builds a normal and a dimmed
 * ColorBlock from the first star, hooks each button to record its index as the selection, and
 * repaints. GetTalentAmount reports the selection as a star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentTalent_Interactive : MonoBehaviour {
    [SerializeField]
    private Button[] interactiveStars;

    [SerializeField]
    private Color inactiveStarColorMult;

    /// <summary>
    /// Zero-based index of the last lit star. The default of 3 means four stars, so GetTalentAmount
    /// returns 4.
    /// </summary>
    [SerializeField]
    private int selectedStar = 3;

    private ColorBlock defaultButtonColors;
    private ColorBlock deselectedButtonColors;

    void Start()
    {
        // ColorBlock is a struct, so the copy below can be dimmed without touching the default.
        // interactiveStars needs at least one button.
        defaultButtonColors = interactiveStars[0].colors;
        deselectedButtonColors = defaultButtonColors;
        // Color multiplication works per channel, so a multiplier of (0.5, 0.5, 0.5, 1) halves the
        // brightness and keeps alpha.
        deselectedButtonColors.normalColor *= inactiveStarColorMult;

        foreach (var btn in interactiveStars)
        {
            btn.onClick.AddListener(() =>
            {
                // Each listener captures its own btn, so clicking the third button sets
                // selectedStar to 2.
                selectedStar = interactiveStars.FindIndex(b => b == btn);
                ToggleStarVisibility();
            });
        }

        ToggleStarVisibility();
    }

    private void ToggleStarVisibility()
    {
        for (int i = 0; i < interactiveStars.Length; i++)
        {
            // Stars up to and including the selected index keep the normal colors, and the later
            // ones get the dimmed block.
            interactiveStars[i].colors = (i <= selectedStar) ? defaultButtonColors : deselectedButtonColors;
        }
    }

    public int GetTalentAmount()
    {
        return selectedStar + 1;
    }
}
