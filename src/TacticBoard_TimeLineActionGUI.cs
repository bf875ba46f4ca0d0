/*
 * Places one match event icon on a timeline and manages its tooltip. The icon's x position is
 * derived from its minute and half. Away-team events are flipped and their tooltip is moved to
 * another anchor. FillToolTip copies a live-feed cell into the tooltip and installs hover handlers
 * that fade it in and out.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class TacticBoard_TimeLineActionGUI : MonoBehaviour
{
    // ICON
    public Image Icon;
    public CanvasGroup CanvasGroup;
    public int ActionMinute;
    public Enums.MatchEngine.MatchHalf Half;

    // TOOLTIP
    public GameObject ToolTip;
    public LiveFeedCell ToolTipGUI;
    public UIHover HoverScript;
    public Transform AlternativeAnchor;
    public CanvasGroup ToolTipCanvasGroup;
    
    public Coroutine<int> FadingInCoroutine;
    public Coroutine<int> FadingOutCoroutine;
    
    public void PositionActionOnTimeLine()
    {

        RectTransform timelineGameObject = transform.parent.GetComponent<RectTransform>();

        float posX;
        // Regular halves map 45 minutes across the parent's width, centred on zero. On a 900-wide
        // timeline, minute 30 of the first half gives 20*30-450 = 150, and minute 60 of the second
        // half gives 20*15-450 = -150.
        if (Half != Enums.MatchEngine.MatchHalf.ExtraTimeFirstHalf && Half != Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf)
        {
            posX = (timelineGameObject.rect.width / 45f) * (Half == Enums.MatchEngine.MatchHalf.SecondHalf? (ActionMinute - 45) : ActionMinute) - (timelineGameObject.rect.width/2);
        }
        else
        {
            // Extra-time halves map 15 minutes instead, offset by 90 or 105. On a 900-wide
            // timeline, minute 100 of the first extra half gives 60*10-450 = 150.
            posX = (timelineGameObject.rect.width / 15f) * (Half == Enums.MatchEngine.MatchHalf.ExtraTimeSecondHalf? ActionMinute - 105 : ActionMinute - 90) - (timelineGameObject.rect.width/2);
        }
        
        transform.localPosition = new Vector3(posX, 0, 0);
    }

    public void RotateAction(bool isHomeTeam)
    {
        // Home events stay as they are. Away events rotate 180 degrees and counter-rotate the
        // tooltip so it stays upright, then reparent the tooltip while keeping its local values.
        if (!isHomeTeam)
        {
            transform.Rotate(new Vector3(0, 0, 180));
            ToolTip.transform.Rotate(new Vector3(0, 0,-180));
            ToolTip.transform.SetParent(AlternativeAnchor, false);
        }
    }
    
    void Start()
    {
        
    }

    public void FillToolTip(LiveFeedCell cell)
    {
        ToolTipGUI.MatchMinute.text = cell.MatchMinute.text;
        ToolTipGUI.MatchMessageIcon.overrideSprite = cell.MatchMessageIcon.overrideSprite;
        ToolTipGUI.MatchMessageIcon.color = cell.MatchMessageIcon.color;
        ToolTipGUI.MatchActionTeamIcon.overrideSprite = cell.MatchActionTeamIcon.overrideSprite;
        ToolTipGUI.MatchActionKickerPortrait.overrideSprite = cell.MatchActionKickerPortrait.overrideSprite;
        ToolTipGUI.EventTitle.text = cell.EventTitle.text;
        ToolTipGUI.EventClub.text = cell.EventClub.text;
        // Only the cell's first text block is copied, with no delay.
        this.StartCoroutine<int>(ToolTipGUI.AddTextBlock(cell.TextBlocks[0].text, 0.0f, false));
        
        // if hover script exists assign Hover anonymous actions 
        if (HoverScript != null)
        {
            HoverScript.EnterAction =
                () =>
                {
                    // The opposite fade is stopped first so two fades do not fight over the alpha.
                    // Each fade starts from the current alpha, so an interrupted fade picks up
                    // where it stopped.
                    StopRunningCoroutine(FadingOutCoroutine);
                    FadingInCoroutine = this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(ToolTipCanvasGroup.alpha, 1.0f,
                        ToolTipCanvasGroup, 0.3f));
                };
            HoverScript.ExitAction =
                () =>
                {
                    StopRunningCoroutine(FadingInCoroutine);
                    FadingOutCoroutine = this.StartCoroutine<int>(GUIUtilities.FadeCanvasGroup(ToolTipCanvasGroup.alpha, 0.0f,
                        ToolTipCanvasGroup, 0.1f));
                };
        }
        // Rebuilds the layout around the title right away so the tooltip size fits the new texts.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ToolTipGUI.EventTitle.transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// A null handle, as before the first fade, is skipped.
    /// </summary>
    private void StopRunningCoroutine(Coroutine<int> cor)
    {
        if (cor != null)
        {
            cor.Kill();
        }
    }
}
