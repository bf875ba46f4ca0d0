using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreBoardControl : MonoBehaviour
{
    private Queue<ScoreBoardView> ViewQueue;

    //Visual Objects that get moved around
    [SerializeField, Header("VisualObjects")]
    private List<GameObject> ViewObjects;

    //No Enum value below 0 pls
    public enum ScoreBoardView
    {
        Main,
        Goal,
        Injury,
        Pause
    }

    //Transformation info for the visual objects that are moving around
    private Transform anchor;
    private Vector3 startPosition;
    private Vector3 endPosition;


    //First Type should be Main View, that is the main anchor of the system
    private GameObject currentView;

    //How fast Transitions are
    private float time = 1.0f;

    public void EnqueueView(ScoreBoardView type)
    {
        // Pause is only queued while no Pause is already waiting, while every other view is always
        // queued.
        if (type == ScoreBoardView.Pause && !ViewQueue.Contains(ScoreBoardView.Pause) || type != ScoreBoardView.Pause)
        {
            ViewQueue.Enqueue(type);
            if (type == ScoreBoardView.Goal || type == ScoreBoardView.Injury)
            {
                // Goal and Injury are each followed by Main, so the board returns to the main view
                // on its own.
                ViewQueue.Enqueue(ScoreBoardView.Main);
            }
        }

    }

    public bool IsViewQueued(ScoreBoardView view)
    {
        return ViewQueue.Contains(view);
    }

    public bool IsViewActive(ScoreBoardView view)
    {
        // Relies on the enum value being the index into ViewObjects, so their order has to match.
        return currentView == ViewObjects[(int)view];
    }

    private bool moving;
    private IEnumerator SwitchView(GameObject newView)
    {
        float elapsed = 0.0f;
        while (elapsed < time)
        {
            moving = true;
            // Each frame lerps from the current position rather than from a fixed start, so the
            // motion eases out toward the target.
            newView.transform.localPosition = Vector3.Lerp(newView.transform.localPosition, Vector3.zero, elapsed / time);
            currentView.transform.localPosition = Vector3.Lerp(currentView.transform.localPosition, endPosition, elapsed / time);
            elapsed += Time.deltaTime;
            yield return null;
        }
        currentView = newView;
        // The entry is dequeued only after the move finishes. Update peeks at the head and uses
        // the moving flag, so only one switch runs at a time.
        ViewQueue.Dequeue();
        moving = false;
    }

    void changeView()
    {
        ScoreBoardView nextView = ViewQueue.Peek();
        if ((int)nextView >= 0)
        {
            GameObject nextViewObject = ViewObjects[(int)nextView];
            nextViewObject.transform.localPosition = startPosition;
            StartCoroutine(SwitchView(nextViewObject));
        }
    }

    void Awake()
    {
        ViewQueue = new Queue<ScoreBoardView>();
        // Views enter from one panel width to the right and leave by the same width to the left.
        // With a width of 400, for example, views start at x=400 and end at x=-400.
        startPosition = new Vector3(ViewObjects[0].GetComponent<RectTransform>().sizeDelta.x, 0, 0);
        endPosition = -startPosition;
        currentView = ViewObjects[0];

    }

    // Update is called once per frame
    void Update()
    {
        if (ViewQueue.Count > 0 && !moving)
        {
            changeView();
        }
    }
}


/// <summary>
/// Below are helper classes that are not limited to the ScoreBoardContreol or MonoBehaviour classes overall,
/// They are basically "outlines" that can be used in other MonoBehaviours, like the ScoreBoardControl
/// </summary>

[System.Serializable]
public class SpeechModifier
{
    public StateMachines.MatchViewStates.TrainerSpeechView.EAdditionValue PositiveValueTyp;
    public float PositiveValue;

    public StateMachines.MatchViewStates.TrainerSpeechView.EAdditionValue NegativeValueTyp;
    public float NegativeValue;
}
