/*
 * Shows a tooltip cloned from ToolTipPrefab into a canvas or a parent transform, and moves it with
 * the mouse every frame. refTip holds the live instance: the show methods set it, HideToolTip
 * destroys and clears it, and Update positions the tip only while it is set. targetCanvas has to
 * be assigned before a tip exists, because Update reads its planeDistance.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{
    [SerializeField]
    GameObject ToolTipPrefab;

    GameObject refTip;
    
    float hardCursorOffsetY = 25;
    float hardCursorOffsetX = 15;

    Vector3 screenPoint;
    Vector3 OffsetPoint;
    Canvas targetCanvas;
    Canvas defaultCanvas;

    /// <summary>
    /// When no canvas is passed, the canvas on the GameObject named PopupCanvas is found once and
    /// cached in defaultCanvas.
    /// </summary>
    public void ShowToolTip(string text, Canvas target = null)
    {
        if (defaultCanvas == null)
        {
            defaultCanvas = GameObject.Find("PopupCanvas").GetComponent<Canvas>();
        }
        targetCanvas = target == null ? defaultCanvas : target;
        // Any existing tip is destroyed first. Empty text therefore leaves no tip shown.
        HideToolTip();
        if (text != string.Empty)
        {
            refTip = Instantiate(ToolTipPrefab, targetCanvas.gameObject.transform);
            refTip.GetComponentInChildren<TextMeshProUGUI>().text = text;    
        }
    }

    /// <summary>
    /// An existing tip is kept and only its text is replaced, so repeated calls do not recreate it.
    /// Empty text leaves the current tip as it is.
    /// </summary>
    public void ShowToolTip_Alt(string text, Canvas target = null)
    {
        if (defaultCanvas == null)
        {
            defaultCanvas = GameObject.Find("PopupCanvas").GetComponent<Canvas>();
        }
        targetCanvas = target == null ? defaultCanvas : target;
       
        if (text != string.Empty)
        {
            if(refTip == null){
                // The tip is spawned at the world origin with no rotation, and Update then moves
                // it to the cursor.
                refTip = Instantiate(ToolTipPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity, targetCanvas.gameObject.transform);
            }
            refTip.GetComponentInChildren<TextMeshProUGUI>().text = text;
        }
    }

    /// <summary>
    /// Parents the tooltip under the given transform. targetCanvas is only set, to the default canvas,
    /// when it has none yet, because Update reads its planeDistance.
    /// </summary>
    public void ShowToolTip(string text, Transform parent)
    {
        if (targetCanvas == null)
        {
            if (defaultCanvas == null)
            {
                defaultCanvas = GameObject.Find("PopupCanvas").GetComponent<Canvas>();
            }
            targetCanvas = defaultCanvas;
        }
        HideToolTip();
        if (text != string.Empty)
        {
            refTip = Instantiate(ToolTipPrefab, parent);
            refTip.GetComponentInChildren<TextMeshProUGUI>().text = text;
        }
    }

    public void HideToolTip()
    {
        if (refTip != null)
        {
            Destroy(refTip);
        }
        refTip = null;
    }

    void Start()
    {
        defaultCanvas = GUIManager.Instance.RefLib.PopUpAnchor.GetComponent<Canvas>();
    }

    /// <summary>
    /// Places the tip at the cursor on the canvas plane, then shifts it right and down by fixed
    /// offsets. The offsets are scaled by the ratio of display resolution to window size; for
    /// example, a 1920-wide display with a 960-wide window doubles the X offset of 15 to 30.
    /// </summary>
    void Update()
    {
        if (refTip != null)
        {
            screenPoint = Input.mousePosition;
            // planeDistance is used as the depth, so ScreenToWorldPoint lands on the canvas plane.
            screenPoint.z = targetCanvas.planeDistance;
            refTip.transform.position = Camera.main.ScreenToWorldPoint(screenPoint);
            refTip.transform.localPosition = new Vector3(refTip.transform.localPosition.x + hardCursorOffsetX*Screen.currentResolution.width / Screen.width, 
                                                        refTip.transform.localPosition.y - hardCursorOffsetY * Screen.currentResolution.height / Screen.height, 0 );
            // AdjustPivot runs after positioning because it reads the new world position.
            refTip.GetComponent<TooltipBox>().AdjustPivot();
        }
    }

    void OnDestroy()
    {
        HideToolTip();
    }
}
