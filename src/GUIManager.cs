/*
 * Scene singleton for the GUI that gives other code access to the popup manager, libraries,
 * tooltip, graph and schedule through Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using GameObjectLibraries;
public class GUIManager : MonoBehaviour
{

    public static GUIManager Instance;


    public bool ManagerOfficeIsOpen { get; set; }


    public MainCanvasAnimation MainCanvasAnim;
    public PopUpManager PopUpMgr;
    [HideInInspector]
    public PrefabLibrary PrefabLib;
    [HideInInspector]
    public ReferenceLibrary RefLib;
    public ToolTip ToolTip;
    public GraphScript GraphScript;

	public GameObject ManagerBureau;

    public WeeklySchedule WeeklySchedule;


    void Awake()
    {
        // Only the first instance registers itself and fetches its sibling components; later
        // instances leave Instance unchanged. MainCanvasAnim is replaced by the component on this
        // object and then positioned.
        if (Instance == null)
        {
            Instance = this;
            PrefabLib = GetComponent<PrefabLibrary>();
            RefLib = GetComponent<ReferenceLibrary>();
            MainCanvasAnim = GetComponent<MainCanvasAnimation>();
            MainCanvasAnim.SetPositions();
        }
    }
}
