/*
 * Picks the next tip to show. Conditional tips, each tied to a game-state check, take priority in
 * a fixed order, and each is handed out at most once per setup; otherwise a random default tip is
 * returned. SetUpMessages must run before GetMessage: it resets the call counter, pairs the first
 * four conditional messages with their checks and marks them all unshown. The counter and shown
 * flags live on the asset instance, so every caller shares them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public struct PallinoTipsMessage
{
    public PallinoTipsMessage(string messagesText, Sprite messageSprite)
    {
        MessageTextID = messagesText;
        MessageSprite = messageSprite;
    }

    public string MessageTextID;

    public Sprite MessageSprite;

}

[CreateAssetMenu(fileName = "PallinoTipsMessages", menuName = "Anstoss/PallinoTipsMessages")]
public class PallinoTipsMessages : ScriptableObject
{
    [SerializeField]
    private List<PallinoTipsMessage> _conditionalMessages = new List<PallinoTipsMessage>();

    [SerializeField]
    private List<PallinoTipsMessage> _defaultMessages = new List<PallinoTipsMessage>();

    private List<Tuple<Func<bool>, PallinoTipsMessage>> _conditionsAndConditionalMessages = new List<Tuple<Func<bool>, PallinoTipsMessage>>();

    private Dictionary<PallinoTipsMessage, bool> _shownMessages = new Dictionary<PallinoTipsMessage, bool>();

    private int tippsCount;

    public PallinoTipsMessage GetMessage()
    {
        foreach (Tuple<Func<bool>, PallinoTipsMessage> tuple in _conditionsAndConditionalMessages)
        {
            // The condition is evaluated before the shown flag, so every check up to the first
            // unshown match runs on each call, even for tips already shown.
            if (tuple.Item1.Invoke() && _shownMessages[tuple.Item2] == false)
            {
                tippsCount++;
                _shownMessages[tuple.Item2] = true;
                return tuple.Item2;
            }
        }

        tippsCount++;
        // Random.Range with int bounds excludes the maximum, so any default can be picked; an
        // empty default list makes the index throw.
        return _defaultMessages[Random.Range(0, _defaultMessages.Count)];
    }

    public void SetUpMessages()
    {
        tippsCount = 0;
        InitializeConditionalMessages();
        InitializeShownMessagesDictionary();
    }

    private void InitializeConditionalMessages()
    {
        _conditionsAndConditionalMessages.Clear();
        // List position fixes priority, with index 0 checked first, and the serialized list needs
        // at least four entries.
        _conditionsAndConditionalMessages.Add(
            new Tuple<Func<bool>, PallinoTipsMessage>(() => RMBClickOpensOffice(), _conditionalMessages[0]));
        _conditionsAndConditionalMessages.Add(
            new Tuple<Func<bool>, PallinoTipsMessage>(() => mainSponsorCondition(), _conditionalMessages[1]));
        _conditionsAndConditionalMessages.Add(
            new Tuple<Func<bool>, PallinoTipsMessage>(() => SquadLessThan11Condition(), _conditionalMessages[2]));
        _conditionsAndConditionalMessages.Add(
            new Tuple<Func<bool>, PallinoTipsMessage>(()=>LineUpLessThan11Condition(), _conditionalMessages[3]));
        
    }

    private void InitializeShownMessagesDictionary()
    {
        _shownMessages.Clear();
        foreach (Tuple<Func<bool>, PallinoTipsMessage> tuple in _conditionsAndConditionalMessages)
        {
            // The struct itself is the key, compared field by field, so two conditional entries
            // with the same text ID and sprite make Add throw ArgumentException.
            _shownMessages.Add(tuple.Item2, false);
        }
    }

    #region conditions
    private bool RMBClickOpensOffice()
    {
        // This is true only while no tip has been handed out since setup, so the first conditional
        // tip can only open the sequence.
        return tippsCount == 0;
    }

    private bool mainSponsorCondition()
    {
        return GameManager.Instance.SponsorMgr.GetMainSponsor() == null;
    }

    private bool SquadLessThan11Condition()
    {
        // Counts the whole squad and includes exactly 11, whereas the line-up check below needs
        // fewer than 11.
        return GameManager.Instance.GetClubOfCurrentUser().Kickers.Count <= 11;
    }

    private bool LineUpLessThan11Condition()
    {
        // A missing manager, club or selected line-up makes this check false.
        List<KeyValuePair<Kicker, Vector2>> fieldKickers = GameManager.Instance?.GetClubOfCurrentUser()?.Coach.PlayStyle.SelectedLineUp?.GetAllFieldKickers();
        if (fieldKickers != null)
        {
            return fieldKickers.Count < 11;
        }
        return false;
    }
#endregion
}
