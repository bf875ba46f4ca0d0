using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

/// <summary>
/// Contains the UI elements directly used in the halftime speech cut scene.
/// </summary>
public class HalftimeSpeechView : MonoBehaviour
{
    #region Editor Properties
    [Header("Object Containers")]
    [SerializeField] private GameObject speechTopicsContainer;
    [SerializeField] private GameObject speechBubblesContainer;
    [SerializeField] private GameObject reactionContainer;
    [SerializeField] private GameObject resultContainer;

    [Header("Bubbles")]
    [SerializeField] private GameObject managerBubble;
    /// <summary>
    /// Not serialized: SetupSpeechReactionPanel points this at the direct or indirect reaction
    /// bubble. It stays null until that method or the ReactionBubble setter assigns it.
    /// </summary>
    private GameObject reactionBubble;
    /// <summary>
    /// Not serialized: SetupSpeechReactionPanel points this at the positive, negative or neutral
    /// result bubble. It stays null until then.
    /// </summary>
    private GameObject resultBubble;
    /// <summary>
    /// Reaction variants; SetupSpeechReactionPanel picks one of the two by the direct-speech flag.
    /// </summary>
    [SerializeField] private GameObject reactionBubbleDirect;
    [SerializeField] private GameObject reactionBubbleIndirect;
    /// <summary>
    /// Result variants; SetupSpeechReactionPanel picks one of the three by the sign of the reaction
    /// effect.
    /// </summary>
    [SerializeField] private GameObject resultBubblePositive;
    [SerializeField] private GameObject resultBubbleNegative;
    [SerializeField] private GameObject resultBubbleNeutral;

    [Header("Buttons")]
    [SerializeField] private ButtonScript_Redesign proceedSpeechBtn;
    [SerializeField] private ButtonScript_Redesign skipSpeechBtn;
    [SerializeField] private Button finishSpeechBtn;
    [SerializeField] private TextMeshProUGUI doSpeechText;
    [SerializeField] private TextMeshProUGUI abortSpeechText;
    [SerializeField] private TextMeshProUGUI finishSpeechText;

    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI mainHeaderText;
    [SerializeField] private TextMeshProUGUI topicsHeaderText;
    [SerializeField] private TextMeshProUGUI speechReactionHeaderText;

    [SerializeField] private TextMeshProUGUI topicsPanelScore;
    [SerializeField] private TextMeshProUGUI topicsPanelHomeClub;
    [SerializeField] private TextMeshProUGUI topicsPanelAwayClub;
    [SerializeField] private TextMeshProUGUI topicsPanelHomeLeague;
    [SerializeField] private TextMeshProUGUI topicsPanelAwayLeague;

    [SerializeField] private TextMeshProUGUI speechText;
    [SerializeField] private TextMeshProUGUI directReactionText;
    [SerializeField] private TextMeshProUGUI indirectReactionText;

    [SerializeField] private TextMeshProUGUI resultPositiveText;
    [SerializeField] private TextMeshProUGUI resultNegativeText;
    [SerializeField] private TextMeshProUGUI resultNeutralText;

    [Header("Images")]
    [SerializeField] private Image clubLogoHome;
    [SerializeField] private Image clubLogoAway;
    [SerializeField] private Image managerImage;
    [SerializeField] private Image reactionImage;
    [SerializeField] private Image resultImage;

    [Header("Backgrounds")]
    [SerializeField] private GameObject resultPositiveBG;
    [SerializeField] private GameObject resultNegativeBG;
    [SerializeField] private GameObject resultNeutralBG;
    [SerializeField] private Image clubGradientHome;
    [SerializeField] private Image clubGradientAway;

    [Header("Speeches")]
    [SerializeField] private List<GameObject> speechTopicsTableElements = new List<GameObject>();
    /// <summary>
    /// Each button needs a direct child named "Outline" for InitializeSpeechTopicsButtonsOutlines
    /// to work.
    /// </summary>
    [SerializeField] private List<Button> speechTopicButtons = new List<Button>();
    #endregion

    #region Encapsulated Properties
    /// <summary>
    /// Null until InitializeSpeechTopicsButtonsOutlines runs. After that, entry i is the outline
    /// object of SpeechTopicButtons[i].
    /// </summary>
    public List<GameObject> TopicButtonOutlines { get; set; }

    public List<Button> SpeechTopicButtons
    {
        get { return speechTopicButtons; }
        set { speechTopicButtons = value; }
    }

    public GameObject SpeechTopicsContainer
    {
        get { return speechTopicsContainer; }
        set { speechTopicsContainer = value; }
    }

    public GameObject SpeechBubblesContainer
    {
        get { return speechBubblesContainer; }
        set { speechBubblesContainer = value; }
    }

    public GameObject ReactionContainer
    {
        get { return reactionContainer; }
        set { reactionContainer = value; }
    }

    public GameObject ResultContainer
    {
        get { return resultContainer; }
        set { resultContainer = value; }
    }

    public GameObject ManagerBubble
    {
        get { return managerBubble; }
        set { managerBubble = value; }
    }

    /// <summary>
    /// Returns whichever reaction bubble SetupSpeechReactionPanel selected last.
    /// </summary>
    public GameObject ReactionBubble
    {
        get { return reactionBubble; }
        set { reactionBubble = value; }
    }

    public GameObject ResultBubble
    {
        get { return resultBubble; }
        set { resultBubble = value; }
    }

    /// <summary>
    /// Has no serialized backing field; it holds the result background chosen by
    /// SetupSpeechReactionPanel.
    /// </summary>
    public GameObject ResultBG { get; set; }

    public ButtonScript_Redesign SkipSpeechBtn
    {
        get { return skipSpeechBtn; }
        set { skipSpeechBtn = value; }
    }

    public ButtonScript_Redesign ProceedSpeechBtn
    {
        get { return proceedSpeechBtn; }
        set { proceedSpeechBtn = value; }
    }

    public Button FinishSpeechBtn
    {
        get { return finishSpeechBtn; }
        set { finishSpeechBtn = value; }
    }

    public Image ClubLogoHome
    {
        get { return clubLogoHome; }
        set { clubLogoHome = value; }
    }

    public Image ClubLogoAway
    {
        get { return clubLogoAway; }
        set { clubLogoAway = value; }
    }

    public Image ManagerImage
    {
        get { return managerImage; }
        set { managerImage = value; }
    }

    public Image ReactionImage
    {
        get { return reactionImage; }
        set { reactionImage = value; }
    }

    public Image ResultImage
    {
        get { return resultImage; }
        set { resultImage = value; }
    }

    public Image ClubGradientHome
    {
        get { return clubGradientHome; }
        set { clubGradientHome = value; }
    }

    public Image ClubGradientAway
    {
        get { return clubGradientAway; }
        set { clubGradientAway = value; }
    }

    public TextMeshProUGUI DoSpeechText
    {
        get { return doSpeechText; }
        set { doSpeechText = value; }
    }

    public TextMeshProUGUI AbortSpeechText
    {
        get { return abortSpeechText; }
        set { abortSpeechText = value; }
    }

    public TextMeshProUGUI FinishSpeechText
    {
        get { return finishSpeechText; }
        set { finishSpeechText = value; }
    }

    public TextMeshProUGUI MainHeaderText
    {
        get { return mainHeaderText; }
        set { mainHeaderText = value; }
    }

    public TextMeshProUGUI TopicsHeaderText
    {
        get { return topicsHeaderText; }
        set { topicsHeaderText = value; }
    }

    public TextMeshProUGUI SpeechReactionHeaderText
    {
        get { return speechReactionHeaderText; }
        set { speechReactionHeaderText = value; }
    }

    public TextMeshProUGUI TopicsPanelScore
    {
        get { return topicsPanelScore; }
        set { topicsPanelScore = value; }
    }

    public TextMeshProUGUI TopicsPanelHomeClub
    {
        get { return topicsPanelHomeClub; }
        set { topicsPanelHomeClub = value; }
    }

    public TextMeshProUGUI TopicsPanelAwayClub
    {
        get { return topicsPanelAwayClub; }
        set { topicsPanelAwayClub = value; }
    }

    public TextMeshProUGUI TopicsPanelHomeLeague
    {
        get { return topicsPanelHomeLeague; }
        set { topicsPanelHomeLeague = value; }
    }

    public TextMeshProUGUI TopicsPanelAwayLeague
    {
        get { return topicsPanelAwayLeague; }
        set { topicsPanelAwayLeague = value; }
    }

    public TextMeshProUGUI SpeechText
    {
        get { return speechText; }
        set { speechText = value; }
    }

    /// <summary>
    /// Holds the direct or indirect reaction text chosen by SetupSpeechReactionPanel.
    /// </summary>
    public TextMeshProUGUI ReactionText { get; set; }

    /// <summary>
    /// Holds the positive, negative or neutral result text chosen by SetupSpeechReactionPanel.
    /// </summary>
    public TextMeshProUGUI ResultText { get; set; }

    public bool InputBlocked { get; set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Initializes the speech topics buttons outlines.
    /// </summary>
    public void InitializeSpeechTopicsButtonsOutlines()
    {
        // A new list is built on every call, so calling this again replaces the outlines instead
        // of appending duplicates.
        TopicButtonOutlines = new List<GameObject>();

        for (int i = 0; i < SpeechTopicButtons.Count; i++)
        {
            // With no slash in the name, transform.Find searches direct children only. It returns
            // null when no "Outline" child exists, and reading .gameObject on that null then
            // throws.
            TopicButtonOutlines.Add(SpeechTopicButtons[i].transform.Find("Outline").gameObject);
        }
    }

    /// <summary>
    /// Activates / deactivates a given UI element.
    /// </summary>
    public void SetActiveUIElement(GameObject uiElement, bool activeState)
    {
        // Because the own activeSelf flag is compared first, an element that is already in the
        // requested state is left untouched.
        if (uiElement.activeSelf != activeState)
        {
            uiElement.SetActive(activeState);
        }
    }

    /// <summary>
    /// Activates / deactivates a given UI element and optionally also its parents up to a certain depth.
    /// </summary>
    public void SetActiveUIElement(GameObject uiElement, bool activeState, int parentActiveDepth, bool deactivateParents = false)
    {
        // The element itself is handled as in the two-argument overload; the extra parameters only
        // decide how its ancestors are treated.
        if (uiElement.activeSelf != activeState)
        {
            uiElement.SetActive(activeState);
        }

        GameObject parentGameobject = null;

        // Ancestors are walked only when activeState differs from deactivateParents. For example,
        // (x, true, 2) activates x, its parent and its grandparent, while (x, false, 2) hides only
        // x. (x, false, 2, true) hides x and two ancestors, and (x, true, 2, true) touches no
        // ancestor.
        if (activeState != deactivateParents)
        {
            // parentActiveDepth is the number of ancestor levels to change; zero or a negative
            // value skips the loop.
            for (int i = 0; i < parentActiveDepth; i++)
            {
                // Once the root is reached, the parent is null, so the remaining iterations do
                // nothing.
                if (uiElement.transform.parent != null)
                {
                    parentGameobject = uiElement.transform.parent.gameObject;

                    if (parentGameobject.activeSelf != activeState)
                    {
                        parentGameobject.SetActive(activeState);
                    }

                    // Climb one level so that the next iteration handles the next ancestor.
                    uiElement = parentGameobject;
                }
            }
        }
    }

    /// <summary>
    /// Set the correct colors and animations for speech effects.
    /// </summary>
    /// <param name="reactionEffect">Negative, zero or positive effect of the speech.</param>
    /// <param name="isDirectSpeech">Whether the speech was a direct one.</param>
    public void SetupSpeechReactionPanel(int reactionEffect, bool isDirectSpeech)
    {
        // The three branches together cover every int, so ResultBG, ResultText and resultBubble
        // are reassigned on every call. For example, an effect of -2 selects the negative set and
        // 0 selects the neutral set.
        if (reactionEffect < 0)
        {
            this.ResultBG = this.resultNegativeBG;
            this.ResultText = this.resultNegativeText;
            this.resultBubble = this.resultBubbleNegative;
        }
        else if (reactionEffect == 0)
        {
            this.ResultBG = this.resultNeutralBG;
            this.ResultText = this.resultNeutralText;
            this.resultBubble = this.resultBubbleNeutral;
        }
        else if (reactionEffect > 0)
        {
            this.ResultBG = this.resultPositiveBG;
            this.ResultText = this.resultPositiveText;
            this.resultBubble = this.resultBubblePositive;
        }

        // The reaction bubble and text depend only on the direct flag, not on the effect. This
        // method only chooses references; it neither shows nor hides any of them.
        if (isDirectSpeech)
        {
            this.reactionBubble = this.reactionBubbleDirect;
            this.ReactionText = this.directReactionText;
        }
        else
        {
            this.reactionBubble = this.reactionBubbleIndirect;
            this.ReactionText = this.indirectReactionText;
        }
    }
    #endregion
}
