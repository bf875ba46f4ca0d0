/*
 * Holds one offside line's data, its scene object name built from the team id, and its animation
 * state set after creation.
 */
using System.Linq.Expressions;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimeOffside
    {
        public readonly Offside Offside;
        public readonly string SceneName;
        public AnimationWithState AnimationWithState;

        public RuntimeOffside(Offside offside)
        {
            Offside = offside;
            SceneName = $"Offside: {Offside.TeamId}";
        }
    }
}
