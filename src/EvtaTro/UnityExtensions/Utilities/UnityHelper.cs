/*
 * Extension and helper methods for Unity objects. They toggle a camera together with its audio
 * listener, clear child transforms and animation clips, composite two colors, append animation
 * events, and convert between quaternions and four-component vectors.
 */
using System.Linq;
using UnityEngine;

namespace EvtaTro.UnityExtensions.Utilities
{
    public static class UnityHelper
    {
        public static void SetCameraEnabled(this Camera camera, bool enabled)
        {
            camera.enabled = enabled;
            camera.GetComponent<AudioListener>().enabled = enabled;
        }


        public static void RemoveAndDestroyChildren(this Transform transform)
        {
            // Copied into a list first, because unparenting a child changes the transform's child
            // enumeration during the loop.
            foreach (Transform child in transform.Cast<Transform>().ToList())
            {
                // Detached before Destroy, which takes effect later in the frame, so the parent
                // has no children straight away.
                child.SetParent(null);
                Object.Destroy(child.gameObject);
            }
        }

        public static void RemoveAndDestroyClips(this Animation animation)
        {
            // Clips are collected first, because RemoveClip alters the states being enumerated.
            foreach (AnimationClip clip in animation.Cast<AnimationState>().Select(x => x.clip).ToList())
            {
                animation.RemoveClip(clip);
                Object.Destroy(clip);
            }
        }

        public static Color AOverB(Color a, Color b)
        {
            // Porter-Duff "over": b contributes its alpha scaled by what a leaves uncovered. For
            // example, a.a 0.5 over b.a 1 gives invAlpha 0.5 and outAlpha 1.
            float invAlpha = (1f - a.a) * b.a;
            float outAlpha = a.a + invAlpha;

            // Each channel is weighted by its alpha share and divided by outAlpha, which gives
            // non-premultiplied output.
            return new Color((a.a * a.r + invAlpha * b.r) / outAlpha, (a.a * a.g + invAlpha * b.g) / outAlpha, (a.a * a.b + invAlpha * b.b) / outAlpha, outAlpha);
        }

        public static void AddEvents(this AnimationClip animationClip, System.Collections.Generic.IEnumerable<AnimationEvent> animationEvents)
        {
            // Appending means rebuilding the array and assigning it back through the events
            // property.
            var events = animationClip.events.ToList();
            events.AddRange(animationEvents);

            animationClip.events = events.ToArray();
        }

        /// <summary>
        /// The components x, y, z, w as a vector, e.g. to compare two rotations component-wise.
        /// </summary>
        public static Vector4 ToVector4(this Quaternion quaternion)
        {
            return new Vector4(quaternion.x, quaternion.y, quaternion.z, quaternion.w);
        }

        public static Quaternion ToQuaternion(this Vector4 vector)
        {
            // Copies the components directly, without normalizing the vector.
            return new Quaternion { x = vector.x, y = vector.y, z = vector.z, w = vector.w };
        }
    }
}
