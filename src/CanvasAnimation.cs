/*
 * Holds the scene's canvas fade settings behind a lazily found singleton and runs fade coroutines
 * on that instance. A fade starts a coroutine for every CanvasGroup under a given group. Fading
 * out also stops the main canvas from taking raycasts, triggers the start-menu checker and starts
 * a blur. Once the group's own fade completes, it switches a state machine to the given state.
 * RegisterCanvases, called from Start, replaces the serialized references with components found at
 * runtime.
 */
using System;
using System.Collections;
using StateMachines;
using UnityEngine;

public class CanvasAnimation : MonoBehaviour
{
    [SerializeField] private StartmenuCanvasChecker     canvasChecker;
    [SerializeField] private GameFrameCanvasChecker     canvasCheckerGameFrame;
    [SerializeField] private CanvasGroup                mainCanvasGroup;
    [SerializeField] private float                      fadeInSpeed = 0.1f;
    [SerializeField] private float                      fadeOutSpeed = 0.1f;


    public static StartmenuCanvasChecker CanvasChecker => Instance.canvasChecker;
    public static GameFrameCanvasChecker CanvasCheckerGameFrame => Instance.canvasCheckerGameFrame;
    
    public static float FadeInSpeed => Instance.fadeInSpeed;
    public static float FadeOutSpeed => Instance.fadeOutSpeed;
    public static CanvasGroup MainCanvasGroup => Instance.mainCanvasGroup;

    private static CanvasAnimation instance;

    /// <summary>
    /// On first access this finds a CanvasAnimation in the scene and caches it. It throws if there
    /// is none, so every static accessor needs one in the scene.
    /// </summary>
    public static CanvasAnimation Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CanvasAnimation>();
                if (instance == null)
                {
                    throw new Exception("CanvasAnimation was not set as Singleton-Instance.");
                }
            }
            return instance;
        }
    }

    public void Start()
    {
        RegisterCanvases();
    }

    public static void RegisterCanvases()
    {
        // Both checkers are looked up on this same GameObject, and the main canvas group comes
        // from the GUIManager's main canvas; the start-menu checker is handed that same group.
        Instance.canvasChecker = Instance.GetComponent<StartmenuCanvasChecker>();
        Instance.canvasCheckerGameFrame = Instance.GetComponent<GameFrameCanvasChecker>();
        Instance.mainCanvasGroup = GUIManager.Instance.RefLib.MainCanvas.GetComponent<CanvasGroup>();
        Instance.canvasChecker.MainCanvasGroup = Instance.mainCanvasGroup;
    }

    public static IEnumerator FadeInCanvasGroups(CanvasGroup group)
    {
        FadeInChildCanvasGroups(group);
        
        yield return FadeInYield(group);
    }

    private static void FadeInChildCanvasGroups(CanvasGroup mainCanvasGroup)
    {
        // GetComponentsInChildren also returns components on the group's own GameObject, so the
        // passed group is faded by one of these coroutines as well as by the caller's fade.
        foreach (var c in mainCanvasGroup.gameObject.GetComponentsInChildren<CanvasGroup>())
        {
            Instance.StartCoroutine(FadeInYield(c));
        }
    }

    private static IEnumerator FadeInYield(CanvasGroup group)
    {
        yield return GUIUtilities.FadeCanvasGroup(0, 1, group, FadeInSpeed);
        // Checked after the fade because the group may have been destroyed in the meantime; the
        // group becomes interactable only once it is fully visible.
        if (group != null)
        {
            group.interactable = true;
        }
    }

    private static IEnumerator FadeOutYield(CanvasGroup group)
    {
        yield return GUIUtilities.FadeCanvasGroup(1, 0, group, FadeOutSpeed);
    }

    public static IEnumerator FadeOutAndSwitchTo<T>(CanvasGroup group, StateMachine<T> machine, State<T> state)
    {
        // Input to the main canvas is cut off and the group stops being interactable before any
        // fade starts, so nothing can be clicked during the transition.
        MainCanvasGroup.blocksRaycasts = false;
        CanvasChecker.TriggerCanvasChecker();
        if (group != null)
        {
            group.interactable = false;
        }

        Instance.StartCoroutine(GUIUtilities.Blur());
        
        if (group != null)
        {
            FadeOutChildCanvasGroups(group);
        }
        
        // Only this fade is awaited, while the child fades and the blur run on their own, so the
        // state switch happens when the group's own fade ends.
        yield return FadeOutYield(group);
        
        StateControl.Switch(machine, state);
    }

    public static void FadeOutChildCanvasGroups(CanvasGroup mainCanvasGroup)
    {
        foreach (var c in mainCanvasGroup.gameObject.GetComponentsInChildren<CanvasGroup>())
        {
            Instance.StartCoroutine(FadeOutYield(c));
        }
    }
}
