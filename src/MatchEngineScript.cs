/*
 * Holds match engine run state: a calculating flag starting false, a default threshold of 0.79, a
 * speed multiplier starting at 2, a live feed GUI reference, and the text mode read from
 * GameManager in Start.
 */
using UnityEngine;

public class MatchEngineScript : MonoBehaviour
{
    public StateMachines.StateMachine<MatchEngineProcessor> StateMachine { get; private set; }

    public bool IsCalculating { get; private set; }

    public float DefaultThreshold { get; private set; }

    public float SpeedMultiplicator { get; set; } = 2;

    public MatchLiveFeedGUI MLifeFeedGUIReference { get; set; }

    public TextMode TextMode { get; private set; }

    public MatchEngineScript()
    {
        IsCalculating = false;
        DefaultThreshold = 0.79f;
    }

    private void Awake()
    {
      
    }

    private void Start()
    {
        TextMode = GameManager.Instance.MatchMgr.TextModeManager;
    }
}
