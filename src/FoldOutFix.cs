using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class FoldOutFix : MonoBehaviour
{
    RectTransform thisTransform;

    // Start is called before the first frame update
    void Start()
    {
        // The transform is cached once; RequireComponent guarantees it exists.
        thisTransform = GetComponent<RectTransform>();
    }

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        // LateUpdate runs after every Update, so size changes made this frame are laid out before
        // rendering. The full rebuild repeats every frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(thisTransform);
    }
}
