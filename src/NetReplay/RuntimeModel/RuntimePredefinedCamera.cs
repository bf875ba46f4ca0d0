/*
 * Wraps a camera rig prefab and finds its nested Camera, AuxRotation and AuxDistance transforms by
 * fixed paths. These are the same child paths that CameraCreator animates.
 */
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimePredefinedCamera : RuntimeCamera
    {
        public readonly Transform AuxRotation;
        public readonly Transform AuxDistance;

        /// <summary>
        /// The prefab must contain this exact path. Transform.Find returns null otherwise, and
        /// GetComponent would then fail during construction.
        /// </summary>
        public RuntimePredefinedCamera(IncidentCamera incidentCamera, GameObject predefinedCamera, AnimationWithState animationWithState) : base(incidentCamera, predefinedCamera, predefinedCamera.transform.Find("CameraAuxRotation/CameraDistance/CameraAuxDistance/Camera").GetComponent<Camera>(), animationWithState)
        {
            AuxRotation = predefinedCamera.transform.Find("CameraAuxRotation");
            AuxDistance = predefinedCamera.transform.Find("CameraAuxRotation/CameraDistance/CameraAuxDistance");
        }
    }
}
