/*
 * Marks one breadcrumb in a scrolling strip as current while its parent's horizontal anchor sits
 * near the middle, and styles the others by where they stand relative to it. Start takes the ID
 * and title from the enclosing scroll cell and registers with GUIRef. Update watches the parent's
 * anchorMin.x to switch between SetActive and SetIdle, and every breadcrumb reads and writes the
 * shared GUIRef.selectedBreadcrumb. Awake scales the image borders to the height of the nearest
 * sized RectTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using                           UnityEngine.UI;
using                           TMPro;
[RequireComponent(typeof(BreadcrumbLayoutUpdate))]
public class BreadCrumbScript_Redesign : MonoBehaviour
{
    public NewGameGUI GUIRef;
    public Button ThisButton;
    /// <summary>
    /// Lets Update call SetActive and SetIdle only when the centered state changes, not every
    /// frame.
    /// </summary>
    [SerializeField] protected bool isActive = false;

    public CanvasGroup canvasGroup;

    public BreadcrumbLayoutUpdate layoutUpdate;
    public Image ActiveImage;
    [SerializeField] private Color activeColor;
    [SerializeField] private Color idleColor;
    [SerializeField] private Color disabledColor;
 
    [SerializeField] private Image BorderImage;

    public TextMeshProUGUI Text;
    [Header("Text Colors")]
    [SerializeField] private Color textActive;
    [SerializeField] private Color textIdle;

    [Header("Breadcrumb Additionals")]
    public int BreadCrumbID;

    #region MainBreadcrumbLogic

    public void SetActive()
    {
        ActiveImage.color = activeColor;
        Text.color = textActive;
        ThisButton.interactable = false;

        GUIRef.selectedBreadcrumb = BreadCrumbID;
    }

    public void SetIdle()
    {
        StartCoroutine(SetIdleAfterActive());
    }

    private IEnumerator SetIdleAfterActive()
    {
        // Waiting one frame lets a breadcrumb that became active in the same frame write
        // selectedBreadcrumb first, whatever order the Update calls ran in.
        yield return 0;
        if (BreadCrumbID != GUIRef.selectedBreadcrumb)
        {
            Text.color = textIdle;
            // Earlier steps stay clickable in idle colors and later ones are disabled; the
            // selected breadcrumb itself is left untouched.
            if (BreadCrumbID < GUIRef.selectedBreadcrumb)
            {
                ThisButton.interactable = true;
                ActiveImage.color = idleColor;
            }
            else if (BreadCrumbID > GUIRef.selectedBreadcrumb)
            {
                ThisButton.interactable = false;
                ActiveImage.color = disabledColor;
            }

            if (StartMenuControl.Instance.Data.selectedGameMode == User.GameMode.RandomClub)
            {
                // In RandomClub mode steps 4 and 5 are always disabled, overriding the idle case
                // above.
                if (BreadCrumbID == 4 || BreadCrumbID == 5)
                {
                    ThisButton.interactable = false;
                    ActiveImage.color = disabledColor;
                }
            }
        }
    }
    #endregion
    void Awake()
    {
        SetPPU(ActiveImage);
        SetPPU(BorderImage);

        isActive = false;
        SetIdle();
    }

    private void SetPPU(Image targetImage)
    {
        RectTransform targetSize = GetTargetSize(gameObject.GetComponent<RectTransform>());
        float targetImageHeight = targetImage.sprite.rect.height;
        float targetSizeHeight = targetSize.rect.height;

        // Sprite height over rect height: a 64-pixel-high sprite on a 32-high rect gives a
        // multiplier of 2.
        float multiplier = targetImageHeight / targetSizeHeight;

        targetImage.pixelsPerUnitMultiplier = multiplier;
    }

    /// <summary>
    /// Walks up the parents until it finds a RectTransform with nonzero height, and returns null if
    /// none has one.
    /// </summary>
    private RectTransform GetTargetSize(RectTransform start)
    {
        if (start.rect.height == 0)
        {
            if (start.parent != null)
            {
                return GetTargetSize(start.parent.GetComponent<RectTransform>());
            }

            return null;
        }
        return start;

    }

    void Start()
    {
        if (GetComponentInParent<CMScrollViewCell>() != null)
        {
            int index = GetComponentInParent<CMScrollViewCell>().CurrentCellID;
            // Cell IDs start at 0 and breadcrumb IDs at 1, so cell 2 becomes breadcrumb 3 and
            // shows StatusTitles[2].
            BreadCrumbID = index + 1;
            Text.text = GUIRef.StatusTitles[index];
        }
        isActive = false;

        if (!GUIRef.BreadCrumbs.Contains(this))
        {
            GUIRef.BreadCrumbs.Add(this);
        }

        // The ID doubles as a NewGameGUI.StateType value, so IDs must line up with that enum.
        GUIRef.SetButton(canvasGroup, ThisButton, (NewGameGUI.StateType)BreadCrumbID);
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        AdjustWidth();
        SetIdle();
    }

    public void AdjustWidth()
    {
        layoutUpdate.AdjustWidth(GUIRef);
    }

    void Update()
    {
        // The band from 0.50 to 0.52 on the parent's anchorMin.x counts as centered; entering it
        // activates and leaving it idles.
        if (!isActive && 
            transform.parent.GetComponent<RectTransform>().anchorMin.x <= 0.52  &&
            transform.parent.GetComponent<RectTransform>().anchorMin.x >= 0.50)
        {

            SetActive();
            isActive = true;
        }

        if (isActive)
        {
            if (transform.parent.GetComponent<RectTransform>().anchorMin.x >  0.52 ||
                transform.parent.GetComponent<RectTransform>().anchorMin.x <  0.50 )
            {
                SetIdle();
                isActive = false;
            }
        }
    }
}
