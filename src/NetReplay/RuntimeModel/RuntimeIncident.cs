/*
 * Gathers every runtime object built for one incident: teams with players, referee, ball,
 * offsides, cameras, effects and presets. GetAnimationWithStates lists their animation states in a
 * fixed order, and AnimationLength reads the length of the first one.
 */
using System.Collections.Generic;
using System.Linq;
using NetReplay.XmlClasses.Incidents;

namespace NetReplay.RuntimeModel
{
    public class RuntimeIncident
    {
        public readonly Incident Incident;
        public readonly List<RuntimeTeam> Teams;
        public RuntimeReferee Referee;
        public RuntimeBall Ball;
        public readonly List<RuntimeOffside> Offsides;
        public readonly List<RuntimeCamera> Cameras;
        public readonly List<RuntimeEffect> Effects;
        public readonly List<RuntimePreset> Presets;
        public AnimationWithState AnimationWithState;
        private float? _animationLength;
        public RuntimeIncident(Incident incident)
        {
            Incident = incident;
            Teams = new List<RuntimeTeam>();
            Offsides = new List<RuntimeOffside>();
            Cameras = new List<RuntimeCamera>();
            Effects = new List<RuntimeEffect>();
            Presets = new List<RuntimePreset>();
        }

        /// <summary>
        /// Computed on first read and then cached. The value is the length of the first state
        /// GetAnimationWithStates yields, or 0 if none is yielded. Either value is stored, so
        /// objects added after the first read do not change it.
        /// </summary>
        public float AnimationLength => _animationLength 
                                        ?? (_animationLength = GetAnimationWithStates().Select(x => x.State.length).FirstOrDefault()) 
                                        ?? 0.0f;

        /// <summary>
        /// The order is the incident's own state (only when its Animation is set), then players
        /// team by team, referee, ball, offsides, cameras and effects. Presets are not included,
        /// and the enumeration is lazy, so it reflects the lists at the time it is walked.
        /// </summary>
        public IEnumerable<AnimationWithState> GetAnimationWithStates()
        {
            if (this.AnimationWithState.Animation != null)
                yield return this.AnimationWithState;
            foreach (var m in Teams)
                foreach (var p in m.Players)
                    yield return p.AnimationWithState;
            if (Referee != null)
                yield return Referee.AnimationWithState;
            if (Ball != null)
                yield return Ball.AnimationWithState;
            foreach (var o in Offsides)
                yield return o.AnimationWithState;
            foreach (var c in Cameras)
                yield return c.AnimationWithState;
            foreach (var e in Effects)
                yield return e.AnimationWithState;
        }
    }
}
