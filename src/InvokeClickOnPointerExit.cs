/*
 * While conditionalObject is active in the hierarchy, checks each frame whether the mouse lies
 * inside this RectTransform as seen by the GUI manager's main camera. Whenever it lies outside,
 * the button's click is invoked. This repeats every frame for as long as both conditions hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvokeClickOnPointerExit : MonoBehaviour
{
    [SerializeField]
    private Button buttonToInvoke;
    [SerializeField]
    private GameObject conditionalObject;

    private RectTransform thisRect;
    private Camera cam;
    private bool pointerInsideRect;

    private void Start()
    {
        thisRect = GetComponent<RectTransform>();
        cam = GUIManager.Instance.RefLib.MainCamera;
    }

    private void Update()
    {
        if (!conditionalObject.activeInHierarchy)
        {
            return;
        }

        pointerInsideRect = RectTransformUtility.RectangleContainsScreenPoint(thisRect, Input.mousePosition, cam);

        if (!pointerInsideRect)
        {
            buttonToInvoke.onClick.Invoke();
        }
    }
}
