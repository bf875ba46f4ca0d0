/*
 * Lets the player drag a point belonging to the selected on-field kicker, and keeps a UI arrow
 * stretched and rotated toward TargetPoint. OnBeginDrag records the pointer's world position and
 * the point's local position. Each OnDrag moves the point by the pointer delta, hands the old
 * position to GizmosController, then re-bases both stored values so the next delta is incremental.
 * The point is found by this arrow's sibling index in KickerInMatch.Points, so arrow order must
 * match that list. Start must run first to cache kickerInMatch and pick the rotation offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ArrowScript : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public GameObject TargetPoint;
    /// <summary>
    /// Either 1 or -1, chosen in Start; adds plus or minus 90 degrees to the arrow's rotation.
    /// </summary>
    int multiplicator;
    /// <summary>
    /// Pointer position in world space at the last drag event, always projected at depth 100.
    /// </summary>
    Vector3 startpoint;
    Vector3 startpointOfPoint;
    KickerInMatch kickerInMatch;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!kickerInMatch.isSelected || !kickerInMatch.MatchKicker.onField)
            return;

        // Depth 100 is also used in OnDrag, so both positions lie on the same plane and their
        // difference is a pure pointer delta.
        startpoint = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
        startpointOfPoint = kickerInMatch.Points[transform.GetSiblingIndex()].transform.localPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!kickerInMatch.isSelected || !kickerInMatch.MatchKicker.onField) 
            return;

        Debug.Log("Point Difference : " + (startpoint - GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100))).ToString()); 
        Debug.Log("StartPointOfPoint: " + startpointOfPoint.ToString() + " Current Position of Point should be equal to StartPointOfPoint : " + kickerInMatch.Points[transform.GetSiblingIndex()].transform.localPosition.ToString());

        // Subtracting (start - current) equals adding (current - start), so the point follows the
        // pointer: start x 5 and current x 7 give -2, and the point's x grows by 2.
        kickerInMatch.Points[transform.GetSiblingIndex()].transform.position -= startpoint - GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));


        Debug.Log("StartPointOfPoint: " + startpointOfPoint.ToString() + " Current Position of Point should be equal to StartPointOfPoint : " + kickerInMatch.Points[transform.GetSiblingIndex()].transform.localPosition.ToString());

        // Receives the local position from before this move together with the already moved
        // transform.
        kickerInMatch.Points[transform.GetSiblingIndex()].GetComponent<GizmosController>().UpdateKickerVectors(startpointOfPoint, kickerInMatch.Points[transform.GetSiblingIndex()].transform);

        // Both values are re-based after the move, so each drag event applies only the motion
        // since the previous event.
        startpoint = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
        startpointOfPoint = kickerInMatch.Points[transform.GetSiblingIndex()].transform.localPosition;
    }
    public void UpdateArrow()
    {
        // Length is the distance of TargetPoint's local position from its parent origin: (3, 4)
        // gives 5, used as the arrow's height while its width is kept.
        float result = Mathf.Sqrt(Mathf.Pow(TargetPoint.transform.localPosition.x, 2) + Mathf.Pow(TargetPoint.transform.localPosition.y, 2));

        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, result);
        Vector3 diff = TargetPoint.transform.localPosition - transform.localPosition;
        diff.Normalize();

        // Angle in degrees from the arrow to its target; a target straight above gives 90, and
        // with multiplicator -1 the final z rotation is 0.
        float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z + multiplicator * 90);
    }
    private void Start()
    {
        // Expects the KickerInMatch component on this object's grandparent.
        kickerInMatch = transform.parent.parent.gameObject.GetComponent<KickerInMatch>();

        // rotation.z is the quaternion's z component, not an Euler angle; only its sign picks the
        // 90-degree offset.
        if (TargetPoint.transform.parent.rotation.z < 0)
            multiplicator = 1;
        else
            multiplicator = -1;
    }
    void Update()
    {
        // The arrow is only re-laid out while the kicker is on the field.
        if(kickerInMatch.MatchKicker.onField)
            UpdateArrow();
    }
}
