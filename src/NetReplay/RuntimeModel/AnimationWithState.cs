/*
 * Pairs a legacy Animation component with one of its AnimationState entries so both can be passed
 * as one value.
 */
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public struct AnimationWithState
    {
        public readonly Animation Animation;
        public readonly AnimationState State;

        public AnimationWithState(Animation animation, AnimationState state)
        {
            Animation = animation;
            State = state;
        }
    }
}
