/*
 * Forwards selection events of a polygon point to the KickerInMatch on its grandparent. Selecting
 * calls the kicker's OnClick only when that kicker is already selected, while deselecting passes
 * the event on unconditionally.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PolygonPoint : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public GameObject VisualHandle;
    public void OnSelect(BaseEventData data)
    {
        Debug.Log("Selected PolyPoint");
        Debug.Log("Parent: " + transform.parent);
        if(transform.parent.parent.gameObject.GetComponent<KickerInMatch>().isSelected)
        {
            transform.parent.parent.gameObject.GetComponent<KickerInMatch>().OnClick();
        }
    }

    public void OnDeselect(BaseEventData data)
    {
        Debug.Log("Deselected PolyPoint");
        transform.parent.parent.gameObject.GetComponent<KickerInMatch>().OnDeselect(data);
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
