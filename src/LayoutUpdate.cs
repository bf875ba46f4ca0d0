/*
 * Forces the layout group on this object to rebuild on its first Update, and the flag limits this
 * to one pass. The coroutine's rebuild runs as soon as it starts, before its first yield, so both
 * rebuilds happen in that same frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LayoutUpdate : MonoBehaviour
{
    bool isLayoutUpdated = false;
    public LayoutGroup LGroup;


    void Start()
    {
        LGroup = GetComponent<LayoutGroup>();
    }

    void Update()
    {
        if (!isLayoutUpdated)
        {
            isLayoutUpdated = true;
            LayoutRebuilder.ForceRebuildLayoutImmediate(LGroup.GetComponent<RectTransform>());
            this.StartCoroutine<int>(UpdateLayout());
        }
    }

    IEnumerator UpdateLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(LGroup.GetComponent<RectTransform>());
        yield return new WaitForEndOfFrame();
    }
}
