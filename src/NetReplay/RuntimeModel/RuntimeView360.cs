/*
 * An effect carrying factor keys for a 360° view. They are read as a step function: the factor
 * holds from each key's time until the next key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimeView360 : RuntimeEffect
    {
        public readonly List<Keyframe> FactorKeyframes;

        public RuntimeView360(string name, string gameMarkType, AnimationWithState animationWithState, List<Keyframe> factorKeyframes) : base(name, 
            gameMarkType, animationWithState)
        {
            FactorKeyframes = factorKeyframes;
        }

        public float GetFactor(float time)
        {
            // This returns the value of the last key in list order whose time is not after the
            // given time. Keys must therefore be sorted. Before the first key, the result is the
            // default Keyframe value, 0.
            return FactorKeyframes.FindLast(x => x.time <= time).value;
        }
    }
}
