/*
 * Each LateUpdate turns this object to the camera's rotation and scales it uniformly with its
 * distance from that camera, corrected for field of view. When no camera is assigned, it takes the
 * selectedCamera of a parent ReplayBehavior.
 */
using UnityEngine;

namespace NetReplay
{
    public class FaceCameraBehavior : MonoBehaviour
    {
        public Camera CorrectCamera;

        public void LateUpdate()
        {
            if(CorrectCamera == null)
            {
                CorrectCamera = gameObject.GetComponentInParent<ReplayBehavior>().selectedCamera;
            }
            if (CorrectCamera != null)
            {
                Vector3 c_pos = CorrectCamera.transform.position;
                Vector3 cur_pos = transform.position;
                Vector3 vector = c_pos - cur_pos;
                float mag = vector.magnitude;
                // Example: fieldOfView 45 gives 45/0.5625 - 60 = 20, so a distance of 50 becomes
                // 50/0.8 = 62.5 and the scale becomes 0.625.
                float perc = (CorrectCamera.fieldOfView / 0.5625f) - 60;

                if(perc > 0)
                {
                    mag = mag / (1 - perc / 100);
                }
                else
                {
                    mag = mag * (1 + perc / 100);
                }

                transform.localRotation = CorrectCamera.transform.rotation;
                transform.localScale = new Vector3((mag / 100),(mag / 100),(mag / 100));
            }
        }
    }
}
