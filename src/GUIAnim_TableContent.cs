/*
 * Fades the CanvasGroups of every child under TableContent in or out as a staggered sequence over
 * one shared duration. BlendInContent and BlendOutContent each stop any running blend and start a
 * new one from fixed start and end alphas. BlendFinishAction runs once when a blend completes and
 * is then cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIAnim_TableContent : MonoBehaviour
{
    [SerializeField] private float duration;
    [SerializeField] private Transform TableContent;

    private Coroutine activeRoutine;

    /// <summary>
    /// One-shot callback: it is cleared after firing, so it must be set again before each blend. A
    /// blend stopped partway never fires it, so it stays set for the next blend.
    /// </summary>
    public System.Action BlendFinishAction;

    void Start(){

    }

    void Update()
    {
        
    }

    public void BlendInContent(){
        if(activeRoutine != null){
            StopCoroutine(activeRoutine);
        }
        activeRoutine = StartCoroutine(BlendTableContent(duration, 0f, 1f, 1));
    }

    public void BlendOutContent(){
        if(activeRoutine != null){
            StopCoroutine(activeRoutine);
        }
        activeRoutine = StartCoroutine(BlendTableContent(duration, 1f, 0f, -1));
    }

    /// <summary>
    /// Children without a CanvasGroup keep their slot as null, so each later child's index, and
    /// therefore its stagger, is unchanged. With zero children singleTime is infinite, but the
    /// loops have nothing to touch.
    /// </summary>
    IEnumerator BlendTableContent(float duration, float startAlpha, float endAlpha, int direction = 1){
        float time = 0f;
        List<CanvasGroup> alphas = new List<CanvasGroup>();
        int childCount = TableContent.childCount;
        float singleTime = duration / childCount;
        for(int i = 0; i < childCount; i++){
            alphas.Add(TableContent.GetChild(i).GetComponent<CanvasGroup>());
        }
        while(time < duration){
            time += Time.deltaTime;
            // Clamping time makes the last frame land exactly on the end values. At t = 1 the
            // inner Lerp returns endAlpha in the forward case and 1 in the reverse case, and the
            // outer Lerp then yields endAlpha.
            if(time > duration){
                time = duration;
            }
            if(direction >= 0){
                for(int i = 0; i < alphas.Count; i++){
                    if(alphas[i] != null){
                        // Earlier children lead. With duration 1 and 4 children, singleTime is
                        // 0.25. At time 0.5, child 0 gets inner 0.75 and alpha 0.75, while child 2
                        // gets inner 0 → 0.5 and alpha 0.5.
                        alphas[i].alpha = Mathf.Lerp(startAlpha, endAlpha, Mathf.Lerp(time - i * singleTime, endAlpha, time / duration));
                    }
                }
            }
            else{
                for(int i = alphas.Count - 1; i >= 0; i--){
                    if(alphas[i] != null){
                        // Higher indices fade out first. At time 0.5 (duration 1, 4 children),
                        // child 3's inner value is 1.125, which Mathf.Lerp clamps to 1, so alpha
                        // is 0. Child 0's inner value is 0.75, so alpha is 0.25.
                        alphas[i].alpha = Mathf.Lerp(startAlpha, endAlpha, Mathf.Lerp(time + i * singleTime, 1f, time / duration));
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }
        if(BlendFinishAction != null){
            BlendFinishAction();
            BlendFinishAction = null;
        }
    }
}
