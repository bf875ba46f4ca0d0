/*
 * Keeps the halftime speech data for one language in a scene object, which makes itself reachable
 * through the static instance field when Unity wakes it. Per-language content sits in ISO entries,
 * each holding speech topics and speech tables plus reaction topics and team reaction tables.
 * Comparison tables sit beside them and survive a language change. Show compares the stored
 * language code with HalftimeSpeechModel.CurrentLanguage2ISO before activating the object. On a
 * mismatch it sets the language-changed flag and clears the initialized flag, the current entry
 * and the ISO list, so the data can be filled again for the new language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HalftimeSpeechDataHolder : MonoBehaviour
{
    #region Inspector

    public List<ComparisonTable> ComparisonTables {
        get { return comparisonTables; }
        set { comparisonTables = value; }
    }
    #endregion

    #region Non-Inspector Public Fields

    public bool DebugHalftimeLoop {
        get { return debugHalftimeLoop; }
        set { debugHalftimeLoop = value; }
    }

    public bool Initialized {
        get { return initialized; }
        set { initialized = value; }
    }

    public bool LanguageChanged {
        get { return languageChanged; }
        set { languageChanged = value; }
    }

    public ISO CurrentISO {
        get { return currentISO; }
        set { currentISO = value; }
    }

    public List<ISO> ISOData {
        get { return ISOs; }
        set { ISOs = value; }
    }

    /// <summary>
    /// Set in Awake to the most recently woken holder; stays null until one has awoken.
    /// </summary>
    public static HalftimeSpeechDataHolder instance;

    #endregion

    #region Non-Inspector Private Fields

    [SerializeField] private bool debugHalftimeLoop;
    [SerializeField] private bool initialized;
    [SerializeField] private bool languageChanged;
    public ISO currentISO;
    #endregion

    #region Editor Serialization

    [SerializeField] private List<ComparisonTable> comparisonTables = new List<ComparisonTable>();

    /// <summary>
    /// When true, Hide also hides the object from the hierarchy window; Show always clears the
    /// flags again.
    /// </summary>
    [SerializeField] private bool hideInHierachy = true;

    public List<ISO> ISOs = new List<ISO>();
    #endregion


    #region MonoBehaviours

    private void Awake()
    {
        instance = this;
    }

    #endregion

    #region Public Methods

    public void Hide()
    {
        gameObject.hideFlags = hideInHierachy ? HideFlags.HideInHierarchy : HideFlags.None;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Runs before activation so that a stale language's data is already cleared when the
        // object becomes active.
        CheckLanguageChange();
        gameObject.SetActive(true);
        gameObject.hideFlags = HideFlags.None;
    }
    #endregion

    #region Utility

    private void CheckLanguageChange()
    {
        // With no current entry nothing is compared, so the flag and data stay untouched here,
        // whereas LanguageHasChanged reports true in that same case.
        if(currentISO != null) {
            if(!currentISO.Code.Equals(HalftimeSpeechModel.CurrentLanguage2ISO())) {
                languageChanged = true;
                Reset();
            }
        }
    }

    /// <summary>
    /// Only reports and never resets: returns true when no entry is loaded or when the loaded
    /// entry's code differs from the model's current language code.
    /// </summary>
    public bool LanguageHasChanged()
    {
        if(currentISO != null) {
            if(currentISO.Code.Equals(HalftimeSpeechModel.CurrentLanguage2ISO()))
                return false;
            else
                return true;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Clears the initialized flag, the current entry and the ISO list but leaves comparisonTables
    /// alone. Unity also calls a method named Reset on a MonoBehaviour when the component is reset
    /// in the editor.
    /// </summary>
    private void Reset()
    {
        initialized = false;
        currentISO = null;
        ISOs.Clear();
    }
    #endregion

    #region Nested Types and Data Containers
    [System.Serializable]
    public class ISO
    {
        public string Code { get; set; }

        public List<SpeechTopic> SpeechTopics { get; set; }
        public List<SpeechTable> SpeechTables { get; set; }

        public List<ReactionTopic> ReactionTopics { get; set; }
        public List<TeamReactionTable> TeamReactionTables { get; set; }
        public bool IsIncomplete { get; set; }

        /// <summary>
        /// Only this container creates its four lists up front; the other containers below leave
        /// their list members null until they are assigned.
        /// </summary>
        public ISO(string code)
        {
            this.Code = code;
            SpeechTopics = new List<SpeechTopic>();
            SpeechTables = new List<SpeechTable>();
            ReactionTopics = new List<ReactionTopic>();
            TeamReactionTables = new List<TeamReactionTable>();
        }
    }

    [System.Serializable]
    public class SpeechTopic
    {
        public SpeechTopic()
        {
        }

        public int SpeechTopicId { get; set; }
        public string Text { get; set; }
    }

    [System.Serializable]
    public struct ReactionTopic
    {
        public int ReactionTopicId { get; set; }
        public string Text { get; set; }
    }

    [System.Serializable]
    public class SpeechTable
    {
        public SpeechTable()
        {
        }

        public int SpeechTopicId { get; set; }
        public List<string> Speeches { get; set; }
        public List<int> UnusedIndices { get; set; }
    }

    [System.Serializable]
    public class TeamReaction
    {
        public TeamReaction()
        {
        }

        public string Text { get; set; }
        public bool IsDirectSpeech { get; set; }
        public int EffectOnMotivation { get; set; }
    }

    [System.Serializable]
    public class TeamReactionTable
    {
        public TeamReactionTable()
        {
        }

        public int ReactionTopicId { get; set; }
        public List<TeamReaction> TeamReactions { get; set; }
        public List<int> UnusedIndices { get; set; }
    }

    [System.Serializable]
    public class ComparisonTable
    {
        public ComparisonTable()
        {
        }

        public int SpeechTopicId { get; set; }
        public bool IsImportantMatch { get; set; }

        public int[][] ReactionIdReferences { get; set; }
    }
    #endregion
}
