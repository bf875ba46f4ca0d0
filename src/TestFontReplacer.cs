/*
 * Test helper that, when one of the inspector flags is set, flips the enabled state of every text
 * in the matching list. It then clears the flag. Because the flag is cleared on the same pass, one
 * set flag causes exactly one flip even though OnGUI can run several times per frame. Texts
 * enabled before become disabled and the reverse, so setting a flag twice restores the original
 * state.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TestFontReplacer : MonoBehaviour
{
    public List<TMP_Text> Fonts_A;
    public List<TMP_Text> Fonts_B;
    public List<TMP_Text> Fonts_C;

    public bool replaceFontA = false;
    public bool replaceFontB = false;
    public bool replaceFontC = false;

    private void OnGUI()
    {
        if (replaceFontA)
        {
            for (int i = 0; i < Fonts_A.Count; i++)
            {
                // Each text is inverted on its own, so a list with mixed states stays mixed, with
                // every entry's state reversed.
                if (!Fonts_A[i].enabled)
                {
                    Fonts_A[i].enabled = true;
                }
                else
                {
                    Fonts_A[i].enabled = false;
                }
            }
            replaceFontA = false;            
        }
        if (replaceFontB)
        {
            for (int i = 0; i < Fonts_B.Count; i++)
            {
                if (!Fonts_B[i].enabled)
                {
                    Fonts_B[i].enabled = true;
                }
                else
                {
                    Fonts_B[i].enabled = false;
                }
            }
            replaceFontB = false;
        }
        if (replaceFontC)
        {
            for (int i = 0; i < Fonts_C.Count; i++)
            {
                if (!Fonts_C[i].enabled)
                {
                    Fonts_C[i].enabled = true;
                }
                else
                {
                    Fonts_C[i].enabled = false;
                }
            }
            replaceFontC = false;
        }
    }
}
