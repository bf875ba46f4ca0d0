/*
 * Base wrapper for a replay camera. It holds the track data, the camera GameObject, the Camera
 * component that does the rendering and the animation state that moves it.
 */
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public abstract class RuntimeCamera
    {
        public readonly IncidentCamera IncidentCamera;
        public readonly string SceneName;
        public readonly GameObject CameraObject;
        public readonly Camera Camera;
        public readonly AnimationWithState AnimationWithState;

        protected RuntimeCamera(IncidentCamera incidentCamera, GameObject cameraObject, Camera camera,
            AnimationWithState animationWithState)
        {
            IncidentCamera = incidentCamera;
            // The scene name is copied from the object as it is named at construction. Renaming
            // the object later does not change it.
            SceneName = cameraObject.name;
            CameraObject = cameraObject;
            Camera = camera;
            AnimationWithState = animationWithState;

        }
    
        /// <summary>
        /// Sets the Camera's normalized viewport rectangle, which lets several cameras split the
        /// screen.
        /// </summary>
        public void setCameraRect(Rect new_rect){
            this.Camera.rect = new_rect;
        }

    }
}
