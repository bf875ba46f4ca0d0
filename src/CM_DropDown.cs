/*
 * TMP dropdown whose click blocker is built on the root canvas and placed in the PopUps sorting
 * layer. The blocker is destroyed together with the dropdown if it is still present.
 */
using UnityEngine;
using TMPro;

public class CM_DropDown : TMP_Dropdown
{
    private GameObject subMenuBlocker; // sortingLayer mod

    protected override GameObject CreateBlocker(Canvas rootCanvas)
    {
        if (!rootCanvas.isRootCanvas)
            rootCanvas = rootCanvas.rootCanvas;

        subMenuBlocker = base.CreateBlocker(rootCanvas);
        subMenuBlocker.name = "CM_DropDown_Blocker";
        subMenuBlocker.GetComponent<Canvas>().sortingLayerName = "PopUps";
        return subMenuBlocker;
    }

    protected override void DestroyBlocker(GameObject blocker)
    {
        base.DestroyBlocker(blocker);
    }

    protected override void OnDestroy()
    {
        // Unity's null check also treats an already destroyed blocker as null.
        if (subMenuBlocker != null)
            base.DestroyBlocker(subMenuBlocker);
        base.OnDestroy();
    }
}
