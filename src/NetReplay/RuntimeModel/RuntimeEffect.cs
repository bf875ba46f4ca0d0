/*
 * Wraps one replay effect, an animation state plus GameObjects, that can be switched on and off.
 * IsActive raises a change notification, and the state's weight goes to 1 or 0 to match. Turning
 * an effect off also hides every GameObject in its list.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using EvtaTro.UnityExtensions.Utilities;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimeEffect : NotifyPropertyChanged
    {
        public readonly string Name;
        public readonly string GameMarkType;
        public readonly AnimationWithState AnimationWithState;
        private bool _isActive;
        public readonly List<GameObject> GameObjects = new List<GameObject>();

        public RuntimeEffect(string name, string gameMarkType, AnimationWithState animationWithState)
        {
            Name = name;
            GameMarkType = gameMarkType;
            AnimationWithState = animationWithState;
            // An effect starts with weight 0 and so adds nothing to the pose until IsActive is set
            // to true.
            AnimationWithState.State.weight = 0;
        }

        public static readonly string IsActivePropertyName = NameOf.GetPropertyName<RuntimeEffect, bool>(x => x.IsActive);

        public bool IsActive
        {
            get => _isActive;

            set
            {
                // The body runs only when Set reports a change, so setting the same value again
                // does nothing.
                if (Set(ref _isActive, value, IsActivePropertyName))
                {
                    AnimationWithState.State.weight = value ? 1.0f : 0.0f;
                    // When the state is not playing, it is briefly enabled and sampled once, so
                    // the new weight shows on screen at once. It is then disabled again so that it
                    // does not start playing.
                    if (!AnimationWithState.State.enabled)
                    {
                        AnimationWithState.State.enabled = true;
                        AnimationWithState.Animation.Sample();
                        AnimationWithState.State.enabled = false;
                    }
                    if (!value)
                        Deactivate();
                }
            }
        }

        /// <summary>
        /// Override to add more clean-up. The base only deactivates the GameObjects listed in
        /// GameObjects.
        /// </summary>
        protected virtual void Deactivate()
        {
            foreach (GameObject o in GameObjects)
                o.SetActive(false);
        }
    }
}
