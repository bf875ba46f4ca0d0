using UnityEngine;

/// <summary>
/// Pop-up with no content. It can be closed with Escape through the marker interface.
/// </summary>
public class EmptyPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    public PopUpManager Manager
    {
        get;
        set;
    }

    public void InitializeGUI()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
