/*
 * Toggles a panel between unfolded and folded on each button click by running the MoveTo blend-in
 * or blend-out animation. When HasToRotate is set, it also rotates the button, or the override
 * target, about z over the mover's duration. TogglePanel stops any running rotation before
 * starting another, so only one rotation runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using DorlaRen.UI.Animations;
using UnityEngine;
using UnityEngine.UI;

public class UnfoldPanel : MonoBehaviour
{
    [SerializeField]
    private Button unfoldToggle;

    [SerializeField]
    private MoveTo mover;

    public float targetDegrees = 90f;

    public bool HasToRotate = false;

    public RectTransform overrideRotationTarget = null;

    private Coroutine unfoldAnimation = null;

    bool isUnfold;
    Vector3 initialRotation;

    private void Awake()
    {
        unfoldToggle.onClick.AddListener(() => { TogglePanel(); });
        // Captured once at startup and used as the folded angle; only its z is read later.
        initialRotation = overrideRotationTarget? overrideRotationTarget.rotation.eulerAngles : unfoldToggle.GetComponent<RectTransform>().rotation.eulerAngles;
    }

    public void TogglePanel()
    {
        if (unfoldAnimation != null)
        {
            StopCoroutine(unfoldAnimation);
            unfoldAnimation = null;
        }

        if(isUnfold)
        {
            mover.StartBlendOutAnimation();
            
            if (HasToRotate)
                unfoldAnimation = StartCoroutine(RotateButton(overrideRotationTarget? overrideRotationTarget : unfoldToggle.GetComponent<RectTransform>(), initialRotation.z, mover.GetDuration()));
        }
        else
        {
            mover.StartBlendInAnimation(true);
            if(HasToRotate)
                unfoldAnimation = StartCoroutine(RotateButton(overrideRotationTarget ? overrideRotationTarget : unfoldToggle.GetComponent<RectTransform>(), targetDegrees, mover.GetDuration()));
        }
        // Flips at click time rather than when the animation ends, so a click mid-animation
        // reverses direction.
        isUnfold = !isUnfold;
    }

    IEnumerator RotateButton(RectTransform button, float angle, float speed)
    {
        float passedTime = 0;
        while(passedTime < speed)
        {
            passedTime += Time.deltaTime;
            // Lerps from the current angle each frame, so the motion eases out; t is clamped to 1
            // on the final frame, which lands exactly on angle.
            button.rotation = Quaternion.Euler(Vector3.Lerp(button.rotation.eulerAngles, new Vector3(0,0, angle), passedTime/speed));
            yield return new WaitForEndOfFrame();
        }
    }
}
