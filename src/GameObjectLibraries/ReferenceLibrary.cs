using UnityEngine;

namespace GameObjectLibraries
{
    /// <summary>
    /// References to the scene's cameras, canvases and anchors, and to a few prefabs, so that code
    /// outside the scene reaches them through GUIManager.Instance.RefLib. It sits on the GUIManager
    /// object, where GUIManager.Awake fetches it.
    /// </summary>
    public class ReferenceLibrary : MonoBehaviour
    {
        [Header("Cameras")]
        public Camera MainCamera;
        public Camera WorldMapUICamera;

        [Header("Canvases")]
        public GameObject MainCanvas;
        public GameObject GameFrameCanvas;
        public GameObject WeekCycleCanvas;
        public GameObject CarouselCanvas;
        public GameObject BreadCrumbCanvas;
        public GameObject SeasonPrepCanvas;
        public GameObject MatchDayCanvas;
        public GameObject VideoCanvas;

        [Header("Anchors")]
        public GameObject MainCanvasAnchor;
        public GameObject PopUpAnchor;
        public GameObject ForegroundAnchor;

        [Header("Scene Objects")]
        public GameObject ManagerUI;
        public GameObject GameFrameClickBlocker;
        public GameObject StadiumLighting;
        public GameObject FormationLibrary;
        public FormationLibrary FormationLibraryScript;
        public CMVirtualReplay VirtualReplay;

        [Header("Prefabs")]
        public GameObject InterestedClubsNegotiationScreen;
        public GameObject ClubNegotiationsFrame;
    }
}
