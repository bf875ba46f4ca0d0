/*
 * Assigns a camera taken from GUIManager's reference library to the target canvas's worldCamera at
 * Start, caching it after the first lookup.
 */
using UnityEngine;

public class WorldMapCamReference : MonoBehaviour
{
    [SerializeField]
    private Canvas targetCanvas;

    private Camera uiCam;
    public Camera WorldMapCamera
    {
        get
        {
            // Unity's null check also treats a destroyed camera as null, so the lookup runs again
            // in that case.
            if (uiCam == null)
            {
                uiCam = GUIManager.Instance.RefLib.WorldMapUICamera;
            }
            return uiCam;
        }
    }

    void Start()
    {
        targetCanvas.worldCamera = WorldMapCamera;
    }

    void Update()
    {

    }
}
