/*
 * Holds the finance summary screen's label pairs and colours, and wires two behaviours in Awake:
 * the kicker bonus button queues a pop-up, and hovering the kicker bonus label slides a tooltip
 * panel. PosColor and NegColor only expose the serialized colours for other code to read. The
 * slide runs in one coroutine kept in runningRoutine, and each hover event stops the running move
 * before starting the next.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MDFinancesLib : MonoBehaviour
{
    [Header("Referenzes")]
    public TupleTextMeshPro AppearanceBonus, JerseySponsor, HomeGameSponsor, TrophyBonus, Merchandising, TicketSales, WinBonus, GameBonuses, GoalBonuses, PointBonuses, VIPCare, Fee, PositiveFee, KickerBonus;
    public TextMeshProUGUI ProfitText, ProfitTExtHeadline, AccountBalanceText;


    [SerializeField] private Button BtnKickerBonus;
    [SerializeField] private Color _posColor, _negColor;

    public Color PosColor{
        get{ return _posColor; }
    }

    public Color NegColor{
        get{ return _negColor; }
    }


    

    private void Awake(){
        // The lambda is handed to PushAndPeekPopUp; when it runs it spawns the after-match kicker
        // bonus pop-up and then calls DisplayFromBacklog.
        BtnKickerBonus.onClick.AddListener(()=> { GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(()=>{
            GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.AfterMatchKickerBonusPopUp);
            GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
        });});
        UIHover hover = KickerBonus.Name.GetComponentInChildren<UIHover>();
        // The tooltip panel is the parent of the GameBonuses name label; its y at Awake is kept as
        // the rest position that later moves measure from.
        Transform tooltipPanel = GameBonuses.Name.transform.parent.transform;
        float startPosition= tooltipPanel.localPosition.y;
        hover.EnterAction = () => {
            if(runningRoutine != null)
                StopCoroutine(runningRoutine);
            // Enter subtracts the distance already covered from the panel height; e.g. height 200
            // with the panel 50 away from rest passes -150 to GUIUtilities.Move.
            float pageHeight = tooltipPanel.GetComponent<RectTransform>().sizeDelta.y;
            float distance = Mathf.Abs(tooltipPanel.localPosition.y - startPosition);
            runningRoutine = StartCoroutine(GUIUtilities.Move(tooltipPanel, 0, -pageHeight + distance, 3));
        };
        hover.ExitAction = () => {
            StopCoroutine(runningRoutine);
            // Exit passes the current distance from the rest position, e.g. 50, as the y argument.
            float distance = Mathf.Abs(tooltipPanel.localPosition.y - startPosition);
            runningRoutine = StartCoroutine(GUIUtilities.Move(tooltipPanel, 0, distance, 3));
        };
    }

    public GameObject KickerBonusIndividualPrefab;
    public Transform KickerBonusTableAnchor;
    private Coroutine runningRoutine;

    [System.Serializable]
    public class TupleTextMeshPro{
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Value;

        /// <summary>
        /// Shows or hides the label and its value together so the pair stays in step.
        /// </summary>
        public void ActivateObj(bool value){
            Name.gameObject.SetActive(value);
            Value.gameObject.SetActive(value);
        }
    }

}
