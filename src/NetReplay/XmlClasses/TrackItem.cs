/*
 * One sample of a movement path: a time in seconds and a position, with an optional look target
 * and field of view.
 */
using UnityEngine;

namespace NetReplay.XmlClasses
{
    public struct TrackItem
    {
        /// <summary>
        /// The call to this() zero-fills the struct first, which C# requires before auto-properties
        /// can be assigned in a constructor; Target and Fov stay null in this form.
        /// </summary>
        public TrackItem(float time, Vector3 position)
            : this()
        {
            Time = time;
            Position = position;
            Target = null;
            Fov = null;
        }

        public TrackItem(float time, Vector3 position, Vector3 target, float fov)
            : this()
        {
            Time = time;
            Position = position;
            Target = target;
            Fov = fov;
        }

        public float Time
        {
            get;
            private set;
        }

        public Vector3 Position
        {
            get;
            private set;
        }

        public Vector3? Target
        {
            get;
            private set;
        }

        public float? Fov
        {
            get;
            private set;
        }
    }
}
