/*
 * Cycles a full-screen reference image on the loading canvas each time
 * DevKeyBoardChecks.ShowFinalDesign() returns true during Update. The first such frame builds a
 * holder showing the HUD sprite, the second swaps in the pop-up sprite, and the third destroys the
 * holder and returns to Off.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class DisplayFinalDesign : MonoBehaviour
{
    public GameObject target;
    public Sprite FinalDesignHUD;
    public Sprite FinalDesignPopUp;

    private Image targetImage;

    private FDstate currentState;
    private enum FDstate {
        Off,
        HUD,
        PopUp
    }
	
    void Update()
    {
        if (DevKeyBoardChecks.ShowFinalDesign()) {
            // A new holder is built only while no target is set; if a target is assigned in the
            // inspector while Off, no branch matches and the check does nothing.
            if (target == null && currentState == FDstate.Off) {
                SetupGameObject();
                targetImage.sprite = FinalDesignHUD;
                currentState = FDstate.HUD;
            }else {
                if (currentState == FDstate.HUD) {
                    targetImage.sprite = FinalDesignPopUp;
                    currentState = FDstate.PopUp;
                }else {
                    if (currentState == FDstate.PopUp) {
                        currentState = FDstate.Off;
                        targetImage = null;

                        Destroy(target);
                        target = null;
                    }
                }
            }
        }
    }

    private void SetupGameObject()
    {
        GameObject holder = new GameObject();
        holder.name = "FinalDesignHolder";
        holder.AddComponent<Image>();
        holder.transform.parent = SettingsService.Instance.LoadingCanvas.transform;
        holder.transform.localScale = new Vector3(1, 1, 1);
        holder.transform.localPosition = new Vector3(0, 0, 0);
        // The holder is sized 3840×2160 under the canvas, and preserveAspect keeps each sprite's
        // proportions inside that box.
        holder.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 2160f);
        holder.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 3840f);

        Image holderImage = holder.GetComponent<Image>();
        holderImage.preserveAspect = true;
        target = holder;
        targetImage = holderImage;
    }
}
