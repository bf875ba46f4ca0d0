/*
 * Save-progress popup: Init must run first, because every other public method logs an error and
 * returns until it has. Progress is the fill of a circle mask, set either by the caller through
 * ProgressSet and ProgressAdd or by a randomly paced coroutine. SetComplete stops any coroutine,
 * fills the circle, colors the background by outcome, and switches the title and animation either
 * at once or after a short delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class WarningView_SavingGame : MonoBehaviour, IPopUp
{
    public TextMeshProUGUI TxtTitle;

    public Button BtnAccept;

    public GameObject WaitingContainer;
    public RectRotator rotatingObject;
    public Image popupBackground;
    public Color successColor;
    public Color failColor;
    public PallinoAnimation SuccessAnimation;
    public Image CircleMask;
    bool initialized = false;
    float timer = 0;
    float duration = 20f;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI() { }

    public void Init(string titleTextLocaKey = "GameIsBeingSaved")
    {
        Manager = GUIManager.Instance.PopUpMgr;
        TxtTitle.text = SettingsService.GetLocalizedText(titleTextLocaKey, LocalizationManager.Category.Phrases);
        CircleMask.fillAmount = 0;
        // Each Init call adds another listener. Closing stops this view's coroutines before
        // despawning the popup.
        BtnAccept.onClick.AddListener(() => {
            StopAllCoroutines();
            Manager.DespawnPopUp();
        });
        initialized = true;
    }
    public void StartFakeSaveProgress()
    {
        if (!initialized) { Debug.LogError("PopUp has not been initialized properly. Call Init() first."); return; }
        StartCoroutine(FakeSaveProgress());
    }

    public void ProgressSet(float t)
    {
        if (!initialized) { Debug.LogError("PopUp has not been initialized properly. Call Init() first."); return; }
        CircleMask.fillAmount = t;
    }
    public void ProgressAdd(float percentage)
    {
        if (!initialized) { Debug.LogError("PopUp has not been initialized properly. Call Init() first."); return; }
        CircleMask.fillAmount += percentage;
    }

#pragma warning disable IDE0060 // Remove unused parameter
    public void SetComplete(bool success, bool immediate = false, string successTitleLocaKey = "GameHasBeenSaved", string failureTitleLocaKey = "SavingFailed")
    {
        if (!initialized) { Debug.LogError("PopUp has not been initialized properly. Call Init() first."); return; }
        // Stopping first ends any fake progress run, so it cannot overwrite the full fill set
        // next, and it also cancels an earlier pending switch.
        StopAllCoroutines();
        ProgressSet(1);
        popupBackground.color = success ? successColor : failColor;
        rotatingObject.gameObject.SetActive(success);
        if (immediate)
        {
            WaitingContainer.SetActive(false);
            TxtTitle.text = SettingsService.GetLocalizedPhrase(success ? successTitleLocaKey : failureTitleLocaKey);           
            SuccessAnimation.SetAnimation((PallinoAnimation.PallinoAnimations)(success ? 4 : 13), true);
        }
        else
        {
            // The delayed path waits 0.75 seconds before it hides the waiting container and shows
            // the final title and animation.
            StartCoroutine(WaitBeforeSwitchingToComplete(success, success ? successTitleLocaKey : failureTitleLocaKey));
        }        
    }
#pragma warning restore IDE0060 // Remove unused parameter

    IEnumerator WaitBeforeSwitchingToComplete(bool success, string titleLocaKey)
    {
        yield return new WaitForSeconds(.75f);
        WaitingContainer.SetActive(false);
        TxtTitle.text = SettingsService.GetLocalizedPhrase(titleLocaKey);
        SuccessAnimation.SetAnimation((PallinoAnimation.PallinoAnimations)(success ? 4 : 13), true);
    }

    IEnumerator FakeSaveProgress()
    {
        // Waits between steps are random from 0 to 1 second, so progress advances unevenly. The
        // timer keeps its value if the coroutine is stopped early, so a later run resumes from
        // there; it is reset only when the loop completes.
        while(timer <  duration)
        {
            timer += Time.deltaTime;
            ProgressSet(Mathf.Lerp(0, duration, timer/duration));
            yield return new WaitForSeconds(Random.Range(0f,1f));
        }
        timer = 0;

        yield return null;
    }
}
