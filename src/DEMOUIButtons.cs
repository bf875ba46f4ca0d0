/*
 * Wires demo UI buttons to a stadium camera and a terrain display component: four buttons pick a
 * display tier, one toggles the camera viewport between a windowed and a fullscreen rectangle,
 * and, when CamSwitcher is set, two buttons step the camera through five fixed poses. Start
 * registers the listeners, resolves the camera, and fetches DEMODisplayer and CamPosRef from the
 * object named "StadiumTerrain"; later clicks act only through those references.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEMOUIButtons : MonoBehaviour
{
    [SerializeField]
    private Button ToggleCameraFullScreen = default;
    [SerializeField]
    private Button Tier0Btn = default;
    [SerializeField]
    private Button Tier1Btn = default;
    [SerializeField]
    private Button Tier2Btn = default;
    [SerializeField]
    private Button Tier3Btn = default;

    [SerializeField]
    private bool CamSwitcher = false;
    [SerializeField]
    private Camera ViewCam = default;
    [SerializeField]
    private Button PrevCamPos = default;
    [SerializeField]
    private Button NextCamPos = default;

    /// <summary>
    /// Rectangles are packed as x, y, width, height in normalized viewport units; the window
    /// default starts 14% from the left and 4% from the bottom and covers 72% by 88%.
    /// </summary>
    [SerializeField]
    private Vector4 ViewportRectFullscreen = new Vector4(0.0f,0.0f,1.0f,0.999f);
    [SerializeField]
    private Vector4 ViewportRectWindow = new Vector4(0.14f,0.04f ,0.72f, 0.88f);

    /// <summary>
    /// Holds a reference to the camera's parent Transform rather than a copy, so pose 1 follows
    /// wherever that parent currently is.
    /// </summary>
    private Transform camStartPos = null;
    private DEMODisplayer displayer = null;
    private CamPosRef posRef = null;

    /// <summary>
    /// Current pose index, kept within 1 to 5 by SwitchCam; pose 1 is the parent pose.
    /// </summary>
    private int currCam = 1;
    /// <summary>
    /// Holds the state the next toggle click will apply, not the state currently on screen.
    /// </summary>
    private bool fullscreenmode = false;

    private void Start()
    {
        Tier0Btn.onClick.AddListener(delegate { ShowTier(0); });
        Tier1Btn.onClick.AddListener(delegate { ShowTier(1); });
        Tier2Btn.onClick.AddListener(delegate { ShowTier(2); });
        Tier3Btn.onClick.AddListener(delegate { ShowTier(3); });

        // Applies the stored state and then flips it, so successive clicks alternate between the
        // two rectangles.
        ToggleCameraFullScreen.onClick.AddListener(delegate { SetCameraFullscreen(fullscreenmode); fullscreenmode = !fullscreenmode; });

        if (CamSwitcher)
        {
            PrevCamPos.onClick.AddListener(delegate { SwitchCam(-1); });
            NextCamPos.onClick.AddListener(delegate { SwitchCam(1); });
            camStartPos = ViewCam.transform.parent.transform;
        }
        else
        {
            PrevCamPos.transform.parent.gameObject.SetActive(false);
            NextCamPos.transform.parent.gameObject.SetActive(false);
            // Camera.allCameras lists only enabled cameras; if none is named "StadiumCamera", the
            // serialized ViewCam stays in use.
            foreach (Camera c in Camera.allCameras)
            {
                if (c.name == "StadiumCamera")
                {
                    ViewCam = c;
                    break;
                }
            }
        }

        // Find returns null when no object has that name; the field then stays null and ShowTier
        // or SwitchCam does nothing.
        displayer = GameObject.Find("StadiumTerrain")?.GetComponent<DEMODisplayer>();
        posRef = GameObject.Find("StadiumTerrain")?.GetComponent<CamPosRef>();

        // Starts in the windowed rectangle and primes the toggle so the first click switches to
        // fullscreen.
        SetCameraFullscreen(fullscreenmode);
        fullscreenmode = true;
    }

    private void SwitchCam(int value)
    {
        if(posRef != null)
        {
            // Clamps instead of wrapping. Example: currCam 5 with value 1 gives 6, which is above
            // 5, so the camera is set to pose 5 again.
            if(currCam + value < 1)
            {
                currCam = 1;
            }
            else if (currCam + value > 5)
            {
                currCam = 5;
            }
            else
            {
                currCam += value;
            }

            switch(currCam)
            {
                case 1:
                    {
                        SyncCamToPos(ViewCam, camStartPos);
                        break;
                    }
                case 2:
                    {
                        SyncCamToPos(ViewCam, posRef.CamPos02);
                        break;
                    }
                case 3:
                    {
                        SyncCamToPos(ViewCam, posRef.CamPos03);
                        break;
                    }
                case 4:
                    {
                        SyncCamToPos(ViewCam, posRef.CamPos04);
                        break;
                    }
                case 5:
                    {
                        SyncCamToPos(ViewCam, posRef.CamPos05);
                        break;
                    }
                default: break;
            }
        }
    }

    private void SyncCamToPos(Camera cam, Transform pos)
    {
        cam.transform.position = pos.position;
        cam.transform.rotation = pos.rotation;
    }

    private void SetCameraFullscreen(bool status)
    {
        if(status)
        {
            ViewCam.rect = new Rect(ViewportRectFullscreen.x, ViewportRectFullscreen.y, ViewportRectFullscreen.z, ViewportRectFullscreen.w);
        }
        else
        {
            ViewCam.rect = new Rect(ViewportRectWindow.x, ViewportRectWindow.y, ViewportRectWindow.z, ViewportRectWindow.w);
        }
    }

    private void Update()
    {

    }

    private void ShowTier(int tier)
    {
        if(displayer != null)
        {
            // Tiers outside 0 to 3 match no case and are ignored.
            switch (tier)
            {
                case 0: { displayer.DisplayTier00(); break; }
                case 1: { displayer.DisplayTier01(); break; }
                case 2: { displayer.DisplayTier02(); break; }
                case 3: { displayer.DisplayTier03(); break; }
            }
        }
    }
}
