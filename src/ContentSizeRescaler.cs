using UnityEngine;

public class ContentSizeRescaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Forces an immediate layout rebuild so the sizes are correct on the first frame.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
