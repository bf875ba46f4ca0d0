/*
 * Builds an animated camera rig from a camera track and returns it as a RuntimePredefinedCamera.
 * The rig root moves with the target point and turns to look from the track position toward it.
 * The CameraDistance child is pushed back along its local z by the camera-to-target distance, so
 * the nested Camera ends up at the track position. The field of view is keyed on that nested
 * Camera.
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.Creators
{
    public class CameraCreator : ReplayObjectCreator
    {
        public CameraCreator(GameObject container) : base(container, ResourceWorks.LoadCameraPrefab())
        {
        }

        public RuntimeCamera InstantiateCamera(IncidentCamera incidentCamera, Rect camera_rect)
        {
            GameObject cameraObject = InstantiatePrefab($"Camera: {incidentCamera.Name}");
            TrackItem[] trackItems = incidentCamera.TrackItems;
            AnimationWithState animationWithState = CreateAnimationClip(cameraObject, "* Transform + Fov", 25.0f);
            AnimationClip animationClip = animationWithState.State.clip;

            // Every keyframe reads Target.Value, so each track item needs a target. For position
            // (0,10,−20) and target at the origin, the root sits at the origin. It looks along
            // (0,−10,20), and the distance child gets z ≈ −22.36.
            SetupTranslationAnimation(trackItems, animationClip, "",
                i => trackItems[i].Target.Value);
            SetupRotationAnimation(trackItems, 1, animationClip, "",
                    i => Quaternion.LookRotation(trackItems[i].Target.Value - trackItems[i].Position));
            SetupTranslationAnimation(trackItems, animationClip, "CameraAuxRotation/CameraDistance",
                i => new Vector3(0.0f, 0,  - (trackItems[i].Target.Value - trackItems[i].Position).magnitude));
            SetupFovAnimation(trackItems, incidentCamera.Fov, animationClip, "CameraAuxRotation/CameraDistance/CameraAuxDistance/Camera");
            // The rect is applied after the wrapper exists, because setCameraRect writes to the
            // Camera that the wrapper finds.
            RuntimePredefinedCamera _new_camera = new RuntimePredefinedCamera(incidentCamera, cameraObject, animationWithState);
            _new_camera.setCameraRect(camera_rect);
            return _new_camera;
        }

        protected void SetupFovAnimation(TrackItem[] trackItems, float defaultFov, 
            AnimationClip animationClip, string cameraRelativePath = "")
        {
            Keyframe[] keyframes = new Keyframe[trackItems.Length];

            for (int i = 0; i < trackItems.Length; i++)
            {
                var item = trackItems[i];
                // A null per-item Fov falls back to defaultFov, and both are scaled by the same
                // 0.5625. Keys are linear, one per track item at its time.
                keyframes[i] = new Keyframe(item.Time, (item.Fov * 0.5625f) ?? (defaultFov * 0.5625f));
            }

            animationClip.SetCurve(cameraRelativePath, typeof(Camera), "field of view",
                CreateAnimationCurve(keyframes, KeyframeTangents.Linear));
        }
    }
}
