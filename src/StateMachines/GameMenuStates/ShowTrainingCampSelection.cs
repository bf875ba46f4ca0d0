/*
 * Runs the main-menu state for choosing a preseason training camp. Entering spawns the training
 * camp prefab and gives its CWTrainingCampView the current calendar date before calling
 * InitializeGUI. It keeps the view's world map instance and sets up the sub-navigation window. It
 * then passes StateIDs.PreseasonTrainingCamp, the same ID this state reports, to
 * StateControl.DefaultState. Exiting destroys the world map first, if it still exists, and then
 * the spawned view.
 */
using UnityEngine;

namespace StateMachines.GameMenuStates
{
    public class ShowTrainingCampSelection : State<GameGUIProcessor>
    {
        #region SINGLETON PATTERN

        private static ShowTrainingCampSelection _instance;
        private GameGUIProcessor _Owner;
        private GameObject localGORef;
        /// <summary>
        /// The view's world map instance is kept separately because ExitState destroys it on its
        /// own before the view.
        /// </summary>
        private GameObject worldMap;

        private ShowTrainingCampSelection()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        public static ShowTrainingCampSelection Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowTrainingCampSelection();
                }

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The setter stores the value in the base State's ID; the getter stays fixed.
        /// </summary>
        public override StateIDs ID { get => StateIDs.PreseasonTrainingCamp; set => base.ID = value; }

        public override void EnterState(GameGUIProcessor _owner)
        {
            _Owner = _owner;
            localGORef = GUIUtilities.SpawnGUI(SMUtils.Select<TrainingCampGUIProcessor>().Owner.TrainingCampPrefab);

            // SelectedDate must be set before InitializeGUI runs on the view.
            localGORef.GetComponent<CWTrainingCampView>().SelectedDate = GameManager.Instance.Calendar.GetCurrentDate();
            localGORef.GetComponent<CWTrainingCampView>().InitializeGUI();
            // Read after InitializeGUI, so the view has had the chance to create its world map.
            worldMap = localGORef.GetComponent<CWTrainingCampView>().worldMapInstance;


            // -----------------------------------------------------
            // -- Setup Station GUI (we need the state machines active)
            _Owner.GUIRef.SubMenuControl.SetupSubNavigationWindow<TrainingCampGUIProcessor>(SMUtils.Select<TrainingCampGUIProcessor>()); // initialize will be called afterwards!
            StateControl.DefaultState<TrainingCampGUIProcessor>(_Owner.GUIRef.SubMenuControl, SMUtils.Select<TrainingCampGUIProcessor>(), StateIDs.PreseasonTrainingCamp);
        }

        public override void ExitState(GameGUIProcessor _owner)
        {
            // Unity's bool test on an Object is false for null or already-destroyed objects, so
            // this destroys the map only if it still exists.
            if (worldMap) Object.Destroy(worldMap);
            GUIUtilities.DestroyGUI(localGORef);
        }
    }
}
