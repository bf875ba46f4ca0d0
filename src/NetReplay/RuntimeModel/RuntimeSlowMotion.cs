/*
 * An effect that carries slow-motion factor keys and reads them as a step function. A factor holds
 * from its key's time until the next key, with no interpolation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimeSlowMotion : RuntimeEffect
    {
        public readonly List<Keyframe> FactorKeyframes;

        public RuntimeSlowMotion(string name, string gameMarkType, AnimationWithState animationWithState, List<Keyframe> factorKeyframes) : base(name, 
            gameMarkType, animationWithState)
        {
            FactorKeyframes = factorKeyframes;
        }

        public float GetFactor(float time)
        {
            // With keys (0, 1.0) and (2, 0.25), time 1 gives 1.0 and time 3 gives 0.25. Before the
            // first key, the default Keyframe is returned and its value is 0. FindLast scans in
            // list order, so the keys must be sorted by time.
            return FactorKeyframes.FindLast(x => x.time <= time).value;
        }
    }
}
