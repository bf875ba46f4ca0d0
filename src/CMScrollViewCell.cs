/*
 * One carousel cell that instantiates its data's prefab and, on later updates, only refreshes its
 * ID and breadcrumb state. Its position is drawn by a frozen Animator clip. Whichever cell's
 * content sits at the horizontal center makes itself the view's SelectedCell.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CMScrollViewCell : FancyScrollViewCell<CMCellDto>
{
    readonly int scrollTriggerHash = Animator.StringToHash("scroll");
    [SerializeField]
    Animator animator;
    [SerializeField]
    GameObject prefab;
    [SerializeField]
    CMScrollView scrollView;

    bool firstTime = true;

    public int CurrentCellID;

    private BreadCrumbScript_Redesign breadCrumbScript;

    void Start()
    {
        ((RectTransform)transform).anchorMax = Vector2.one;
        ((RectTransform)transform).anchorMin = Vector2.zero;
        ((RectTransform)transform).anchoredPosition3D = Vector3.zero;

        UpdatePosition(0f);
    }


    public override void UpdateContent(CMCellDto itemData)
    {
        // The prefab is instantiated again until a BreadCrumbScript_Redesign is found on the first
        // child of child 0. Once one is found, later calls keep the existing content and only
        // reset it.
        if (firstTime || breadCrumbScript == null)
        {
            if (itemData.Prefab != null)
            {
                if (prefab != null)
                {
                    Pool.Destroy(prefab);
                }
                prefab = Instantiate(itemData.Prefab, transform.GetChild(0));
                prefab.SetActive(true);
                // Made the first sibling so the GetChild(0).GetChild(0) lookup below finds this
                // new instance.
                prefab.transform.SetAsFirstSibling();
                CurrentCellID = itemData.ID;
                firstTime = false;
                breadCrumbScript = transform.GetChild(0).GetChild(0).GetComponent<BreadCrumbScript_Redesign>();
            }
        }
        else if (breadCrumbScript != null)
        {
            CurrentCellID = itemData.ID;
            breadCrumbScript.SetIdle();
            breadCrumbScript.canvasGroup.alpha = 1f;
            breadCrumbScript.canvasGroup.interactable = true;
            breadCrumbScript.AdjustWidth();
        }

        if(scrollView.SelectedCell == null)
        {
            scrollView.SelectedCell = this;
        }

    }


    public override void UpdatePosition(float position)
    {
        // Playing the scroll state at the normalized time and stopping the animator turns the clip
        // into a position curve. For example, a position of 0.5 poses the cell halfway along the
        // clip.
        animator.Play(scrollTriggerHash, -1, position);
        animator.speed = 0;

        // Content anchored within 0.49 to 0.51 counts as centered.
        if (transform.GetChild(0).GetComponent<RectTransform>().anchorMin.x <= 0.51f && transform.GetChild(0).GetComponent<RectTransform>().anchorMin.x >= 0.49f)
        {
            scrollView.SelectedCell = this;
        }

    }
}
