/*
 * Builds the pre-match checklist by instantiating a checklist prefab and adding line-up and
 * tactics elements whose icons move onto separate anchors. The start button stays disabled until
 * the checklist raises CheckListDoneEvent.
 */
using UnityEngine;

public class MatchLiveFeedView_CheckListBhvr : MonoBehaviour {

    [SerializeField] private ACheckList _lineUpPrefab;
    [SerializeField] private ACheckList _tacticsPrefab;
    [SerializeField] private ACheckList _sponsorBetPrefab;

    [SerializeField] private Transform l;
    [SerializeField] private Transform t;
    [SerializeField] public Transform SponsorAnchor;

    private GameObject _startButton;

    internal void InitCheckList(GameObject checkListPrefab, Transform checkListAnchor, GameObject startButton)
    {
        _startButton = startButton;
        // The start button is locked before the checklist exists, so it cannot be used until the
        // done event fires.
        EnableStartButton(false);
        var checkListObject = InstantiateElements(checkListPrefab, checkListAnchor);
        // Both the anchor's parent and the checklist start hidden and stay hidden until activated
        // elsewhere.
        checkListAnchor.parent.gameObject.SetActive(false);
        checkListObject.SetActive(false);
    }

    private GameObject InstantiateElements(GameObject checkListPrefab, Transform checkListAnchor)
    {
        var checkList = Instantiate(checkListPrefab, checkListAnchor).GetComponent<MatchLiveFeedView_Checklist>();
       InstantiateCheckListElement(checkList, _lineUpPrefab).MoveIconToAnchor(l);
       InstantiateCheckListElement(checkList, _tacticsPrefab).MoveIconToAnchor(t);
        checkList.CheckListDoneEvent += CheckListDone;
        return checkList.gameObject;
    }

    private MatchLiveFeedView_CheckListElement InstantiateCheckListElement(MatchLiveFeedView_Checklist checkList, ACheckList prefab)
    {
       return checkList.AddElement(prefab);
    }

    private bool CheckFriendlyMatch()
    {
        return GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchFriendly;
    }

    private void CheckListDone(object sender, System.EventArgs e)
    {
        EnableStartButton(true);
    }

    private void EnableStartButton(bool isInteractable)
    {
        // Searches the start button and its children; if no ButtonScript_RedesignToggle is found,
        // a warning is logged and the button state is left as it is.
        var btn = _startButton.GetComponentInChildren<ButtonScript_RedesignToggle>();
        if (btn != null)
            btn.SetButtonInteractable(isInteractable);
        else
            Debug.LogWarning("Cant find ButtonScript_RedesignToggle on child objs");
    }

    private void ResizeLeagueScrollTable(GameObject checkListPrefab, Transform checkListAnchor)
    {
        checkListAnchor.parent.GetComponentInChildren<DataTable>().ScrollTable = checkListAnchor.gameObject;
        var tbl = checkListAnchor.parent.GetComponentInChildren<DataTable>();
        // The height is the sum of the checklist and element prefab heights plus a fixed 700
        // margin, and the sponsor row counts only outside friendly matches. Example: a checklist
        // of 100 with three rows of 80 gives 1040, or 960 for a friendly.
        float y = 0;
        y += checkListPrefab.GetComponent<RectTransform>().sizeDelta.y;
        if(!CheckFriendlyMatch())
        y += _sponsorBetPrefab.GetComponent<RectTransform>().sizeDelta.y;
        y += _lineUpPrefab.GetComponent<RectTransform>().sizeDelta.y;
        y += _tacticsPrefab.GetComponent<RectTransform>().sizeDelta.y;
        /*Margin in checkliste*/
        y += 700;

        checkListAnchor.parent.GetComponentInChildren<DataTable>().ScaleScrollTable(null, y, 
            RectTransform.Axis.Vertical, false, false);
    }
   
}
