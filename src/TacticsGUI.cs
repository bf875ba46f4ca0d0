using UnityEngine;

/// <summary>
/// Tactics screen; links itself to the tactics processor for its lifetime, clearing the reference
/// when destroyed.
/// </summary>
public class TacticsGUI : MonoBehaviour
{
    public GameObject SystemOfPlaysPrefab;
    public GameObject TacticalInstructionsPrefab;
    public GameObject MoveEditorPrefab;

    public Transform Anchor;

    public SubSubMenuButtonControl NestedSubMenuControl;

    void Awake()
    {
        SMUtils.Select<TacticsGUIProcessor>().Owner.GUIRef = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
        SMUtils.Select<TacticsGUIProcessor>().Owner.GUIRef = null;
        // Called after GUIRef is nulled so the state control can react to the screen being gone.
        SMControl.Instance.CheckGUIRef();
    }
}
