/*
 * Scales the Image on this object so its sprite fits the height of the nearest RectTransform that
 * has a nonzero height. The coroutine waits for the end of the frame and finds both objects. It
 * then sets pixelsPerUnitMultiplier to sprite height divided by that height, so a 200-pixel sprite
 * shown 100 units tall gets 2. Start runs this once, and Retry runs the same coroutine on another
 * behaviour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AssetAdjustHelper : MonoBehaviour
{
    public RectTransform TargetTransform;
    public Image TargetImage;

    float sourceheight;
    float targetheight;
    private float PPUMutliplier;

    public void Retry(MonoBehaviour CoroutineHolder)
    {
        CoroutineHolder.StartCoroutine<int>(GetLayoutValues());

    }
    void Start()
    {
        this.StartCoroutine<int>(GetLayoutValues());
    }
    IEnumerator GetLayoutValues()
    {
        yield return new WaitForEndOfFrame();
        while (TargetImage == null || this.GetComponent<RectTransform>() == null)
        {
            TargetTransform = GetTargetSize(gameObject.GetComponent<RectTransform>());
            TargetImage = gameObject.GetComponent<Image>();
            yield return new WaitForEndOfFrame();
        }
        sourceheight = TargetImage.sprite.rect.height;
        targetheight = TargetTransform.rect.height;
        PPUMutliplier = sourceheight / targetheight;
        TargetImage.pixelsPerUnitMultiplier = PPUMutliplier;
    }
    /// <summary>
    /// Starts at the given RectTransform and walks up through its parents, returning the first one
    /// whose height is not zero, or null once the root is passed.
    /// </summary>
    RectTransform GetTargetSize(RectTransform start)
    {
        if (start.rect.height != 0)
        {
            return start;
        }
        if (start.parent != null)
        {
            return GetTargetSize(start.parent.GetComponent<RectTransform>());
        }
        return null;
    }
    void Update()
    {

    }
}
