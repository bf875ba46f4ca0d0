using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using StateMachines.MatchViewStates;

/// <summary>
/// One entry in the live commentary feed; text lines are added one by one and the cell grows to fit
/// them.
/// </summary>
public class LiveFeedCell : MonoBehaviour
{
    public TextMeshProUGUI MatchMinute;
    public TextMeshProUGUI EventTitle;
    public TextMeshProUGUI EventClub;
    public TextMeshProUGUI TextBlockTemplate;
    public RectTransform CellRectTransform;
    public RectTransform AnchorRectTransform;
    public Transform Anchor;
    public Image MatchActionKickerPortrait;
    public Image MatchMessageIcon;
    public Image MatchActionTeamIcon;
    public CanvasGroup CanvasGroup;
    public VerticalLayoutGroup VerticalLayoutGroup;
    public List<TextMeshProUGUI> TextBlocks;
    public UpdateLiveFeed LiveFeedScript; 

    /// <summary>
    /// Adds the phrase that describes the event
    /// </summary>
    /// <param name="text"></param>
    /// <param name="duration"></param>
    /// <param name="rescale"></param>
    /// <returns></returns>
    public IEnumerator AddTextBlock(string text, float duration = 0f, bool rescale = true)
    {

        // Check if the prefab reference is intact, and the cell has active content parameter
        if (this.TextBlockTemplate != null && this.Anchor != null)
        {

            // Instanciate text to be displayed in the cell
            TextMeshProUGUI textScript = Instantiate(TextBlockTemplate, Anchor);

            // Change the text to the one given as parameter
            textScript.text = text;

            // Initialize if not yet initialized
            if (TextBlocks == null)
            {
                TextBlocks = new List<TextMeshProUGUI>();
            }

            // Add the phrase to the text list of parameters of the cell
            TextBlocks.Add(textScript);

            // waits till end of frame
            yield return new WaitForEndOfFrame();

            // Assess whether to rescale the cell
            if (rescale)
            {
                // Resize the cell to the element that was instanciated
                this.RescaleCell(textScript.GetComponent<RectTransform>());
            }

            // Updates the position of the live feed cell content
            UpdateLiveFeed.Instance.RescaleTextModusScrollview();

            // Waits till end of frame
            yield return new WaitForEndOfFrame();
            // Only the new match engine fades text in; otherwise it is shown at full alpha at
            // once.
            if (SettingsService.Instance.UsingNewMatchEngine)
            {
                // Assess fade in / fade out duration
                if (duration <= 0.25f)
                {
                    yield return GUIUtilities.FadeText(0, 1f, textScript, 0.01f);
                }
                else
                {
                    yield return GUIUtilities.FadeText(0, 1f, textScript, 0.25f);
                }
            }
            else if (textScript != null)
            {
                textScript.alpha = 1;
            }

            // Assess wait duration
            if (duration <= 0.25f)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(duration);
            }
        }

        yield break;
    }

    /// <summary>
    /// Waits to show the cell
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public IEnumerator FadeInResult(float duration = 0f)
    {
        // Check if modern match engine enabed
        if (SettingsService.Instance.UsingNewMatchEngine)
        {
            // Waits the chosen duration
            yield return new WaitForSeconds(duration);

            // Show the cell
            yield return GUIUtilities.FadeCanvasGroup(0, 1, this.CanvasGroup, 0.25f);

            // Waits till end of frame
            yield return new WaitForEndOfFrame();

            // Updates the position of the live feed cell content
            this.LiveFeedScript.RescaleTextModusScrollview();
        }
        else if (this.CanvasGroup != null)
        {
            this.CanvasGroup.alpha = 1;
        }

        yield break;
    }

    /// <summary>
    /// Rescales the cell a a whole
    /// </summary>
    /// <param name="AddedTextObject"></param>
    private void RescaleCell(RectTransform AddedTextObject)
    {

        // Set the value for the temporal height
        float NeededHeight = 0f;

        // Call to rebuild the layout of the cel
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.AnchorRectTransform);

        // Add only height of children
        foreach (Transform child in this.AnchorRectTransform)
        {
            // Resizes the cell
            NeededHeight += child.GetComponent<RectTransform>().sizeDelta.y;
        }

        // Add Padding and spacing to size
        NeededHeight += this.VerticalLayoutGroup.spacing * (this.AnchorRectTransform.childCount - 1);
        NeededHeight += this.VerticalLayoutGroup.padding.top + this.VerticalLayoutGroup.padding.bottom;

        // Resize the cell
        this.AnchorRectTransform.sizeDelta = new Vector2(this.AnchorRectTransform.sizeDelta.x, NeededHeight);

        // Resize the cell if the height of the content grows
        while (NeededHeight + this.MatchMinute.rectTransform.sizeDelta.y > this.CellRectTransform.sizeDelta.y)
        {
            this.CellRectTransform.sizeDelta = new Vector2(this.CellRectTransform.sizeDelta.x, this.CellRectTransform.sizeDelta.y + this.MatchMinute.rectTransform.sizeDelta.y);
        }
    }
}
