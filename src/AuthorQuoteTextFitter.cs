/*
 * Widens a TextMeshPro quote box when its text wraps onto several lines and the last line is
 * short. FitTextIfNeeded refreshes the mesh, asks SplittedText for the visible lines and
 * LastLineLength for the last line's width. It then grows the RectTransform width by a capped
 * amount and refreshes again.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class AuthorQuoteTextFitter
{
    private static float preferredWidth = 1500;
    private static float widthBoundary = 400f;


    public static void FitTextIfNeeded(TextMeshProUGUI textMeshPro)
    {
        // Refresh so the text info read below matches the current text and width.
        textMeshPro.ForceMeshUpdate();

        // if text is splitted
        if (SplittedText(textMeshPro) is string[] splittedText && splittedText.Length > 1)
        {
            // try to expand text width
            float lastLineLength = LastLineLength(textMeshPro);
            // Only a last line narrower than widthBoundary triggers widening.
            if (lastLineLength < widthBoundary)
            {
                RectTransform rectTransform = textMeshPro.gameObject.GetComponent<RectTransform>();
                float targetWidth = rectTransform.rect.width + Mathf.Min(Mathf.Ceil(lastLineLength * 1.1f * (splittedText.Length-1)), widthBoundary);
                rectTransform.sizeDelta = new Vector2(targetWidth, rectTransform.rect.height);
                textMeshPro.ForceMeshUpdate();
            }

        }
    }

    private static float LastLineLength(TextMeshProUGUI textMeshPro)
    {
         TMP_TextInfo textInfo = textMeshPro.GetTextInfo(textMeshPro.text);

        // check last line length valid (bug if last line == 0px)
        if (textInfo.lineInfo[textInfo.lineCount-1].length == 0 && textInfo.lineCount > 1)
        {
            // A zero-length last line is skipped in favour of the line before it.
            return textInfo.lineInfo[textInfo.lineCount - 2].length;
        }

        return textInfo.lineInfo[textInfo.lineCount-1].length;
    }

    private static string[] SplittedText(TextMeshProUGUI textMeshPro)
    {
        TMP_TextInfo textInfo = textMeshPro.GetTextInfo(textMeshPro.text);

        List<string> splittedTexts = new List<string>();

        try
        {
            for (int i = 0; i < textInfo.lineCount; i++)
            {
                // Lines with no characters are logged and left out of the result.
                if (textInfo.lineInfo[i].characterCount != 0)
                {
                    int firstCharIndex = textInfo.lineInfo[i].firstCharacterIndex;
                    int charCount = textInfo.lineInfo[i].characterCount;
                    splittedTexts.Add(textMeshPro.text.Substring(firstCharIndex, charCount));
                }
                else
                {
                    Debug.LogError($"textInfo.lineInfo.Length = {textInfo.lineInfo.Length} characterCount == 0 for textMeshPro.text: {textMeshPro.text}");
                }
            }

            // fix bug where splitted text last index has 0 length 
            if (splittedTexts[splittedTexts.Count - 1].Length == 0)
            {
                splittedTexts.RemoveAt(splittedTexts.Count - 1);
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"textMeshPro.text = {textMeshPro.text}");
            Debug.LogException(e);
            // Any exception, such as an empty list when no line has characters, is logged and
            // yields null, which FitTextIfNeeded treats as not split.
            return null;
        }

        return splittedTexts.ToArray();
    }
}
