/*
 * Builds the animated effects for one replay incident: each effect switches child objects of the
 * container on and off over the incident's animation length, and circle effects also animate
 * material colors. InstantiateEffects runs six setup steps. Each step goes through
 * CreateRuntimeEffect, which makes a new clip on the container and appends a RuntimeEffect to
 * runtimeIncident.Effects, so the list order follows the call order. A step then finds its objects
 * by path under the container, writes "m_IsActive" curves (and color curves for circles) into that
 * clip, and records the objects in the effect's GameObjects list.
 */
namespace NetReplay.Creators
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using NetReplay.RuntimeModel;
    using NetReplay.XmlClasses.Incidents;
    using System.Linq;
    using NetReplay.XmlClasses;

    public class EffectCreator : ReplayObjectCreator
    {
        public EffectCreator(GameObject container) : base(container, null) { }

        /// <summary>
        /// Player and team marks come from the match's GameMarks, the ball effects from
        /// runtimeIncident.Ball and offside from runtimeIncident.Offsides. Steps whose data is
        /// missing return either before creating their effect (names, highlights, team circles) or
        /// after it (offside, ball), and in the second case an effect with no curves stays in the
        /// list.
        /// </summary>
        public void InstantiateEffects(RuntimeIncident runtimeIncident, Color playerMarkColor)
        {
            this.SetupPlayerNames(runtimeIncident);
            this.SetupPlayerHighlights(runtimeIncident, playerMarkColor);
            this.SetupCommandHighlights(runtimeIncident);
            this.SetupBallTrack(runtimeIncident);
            this.SetupBallSpray(runtimeIncident);
            this.SetupOffside(runtimeIncident);
        }

        /// <summary>
        /// A caller may pass runtimeEffectConstructor to build a RuntimeEffect subtype from the
        /// same name, mark type and clip; without it a plain RuntimeEffect is made. Every setup
        /// method resolves its curve paths with Container.transform.Find, so those paths start from
        /// the container that this clip is created on.
        /// </summary>
        private RuntimeEffect CreateRuntimeEffect(RuntimeIncident runtimeIncident, string name, string gameMarkType, Func<string, string, AnimationWithState, RuntimeEffect> runtimeEffectConstructor = null)
        {
            var animationWithState = CreateAnimationClip(this.Container, $"* Effect: {name}", 25);

            var runtimeEffect = runtimeEffectConstructor != null
                ? runtimeEffectConstructor(name, gameMarkType, animationWithState)
                : new RuntimeEffect(name, gameMarkType, animationWithState);

            // Registration happens here, before the caller checks its own data, so the effect is
            // listed even when its setup returns early.
            runtimeIncident.Effects.Add(runtimeEffect);

            return runtimeEffect;
        }

        private void SetupOffside(RuntimeIncident runtimeIncident)
        {
            var effect = this.CreateRuntimeEffect(runtimeIncident, "Offside", "offside");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;
            // Only offside marks with a non-empty SceneName count, and of those only the first
            // drives the effect.
            var offside = runtimeIncident.Offsides.Where(x => x.SceneName != "").ToList();
            if (offside.Count == 0) return;
            var gameMarkOffside = offside.First();
            if (gameMarkOffside == null) return;
            // The offside object has a key of 1 at time 0 and a key of 0 at the animation's end.
            var keyframes = new List<Keyframe> { new Keyframe(0, 1), new Keyframe(length, 0) };
            var gameObjectScenePath = $"{gameMarkOffside.SceneName}";
            animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
            // Transform.Find returns null for a missing path, so the container must already hold
            // an object at the mark's SceneName, or this line throws.
            effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);
        }

        private void SetupPlayerNames(RuntimeIncident runtimeIncident)
        {
            var gameMarks = runtimeIncident.Incident.Match.GameMarks;

            // With no GameMarks, or no name marks, no effect is created.
            if ((gameMarks == null) || (gameMarks.PlayerNames == null) || (gameMarks.PlayerNames.Length == 0)) return;

            var effect = this.CreateRuntimeEffect(runtimeIncident, "Player names", "name player");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;

            foreach (var gameMarkPlayerName in gameMarks.PlayerNames)
            {
                var gameMarkPlayerId = gameMarkPlayerName.PlayerId;

                // SingleOrDefault gives null for an unknown PlayerId, which logs a warning and
                // skips the mark; a PlayerId shared by two players throws.
                var player = runtimeIncident.Teams
                    .SelectMany(x => x.Players)
                    .SingleOrDefault(x => x.Player.PlayerId == gameMarkPlayerId);
                
                if (player == null)
                {
                    Debug.LogWarningFormat($"Player with Id '{gameMarkPlayerId}' has not found!");
                    continue;
                }

                var keyframes = new List<UnityEngine.Keyframe>();
                // Example with length 10, VisualizationStart 2 and VisualizationEnd 5: the keys
                // are (0,0), (2,1), (5,0), (10,0). With VisualizationStart 0 the first key is
                // (0,1). With VisualizationEnd at or past 10 only the closing (10,0) key has value
                // 0.
                if (0 < gameMarkPlayerName.VisualizationStart)
                {
                    keyframes.Add(new UnityEngine.Keyframe(0, 0));
                    keyframes.Add(new UnityEngine.Keyframe(gameMarkPlayerName.VisualizationStart, 1));
                }
                else
                {
                    keyframes.Add(new UnityEngine.Keyframe(0, 1));
                }

                if (gameMarkPlayerName.VisualizationEnd < length)
                    keyframes.Add(new UnityEngine.Keyframe(gameMarkPlayerName.VisualizationEnd, 0));

                // The closing key is always added, so every curve spans the full animation length.
                keyframes.Add(new UnityEngine.Keyframe(length, 0));
                // Each matched player's object must contain a Position/Name child.
                var gameObjectScenePath = $"{player.SceneName}/Position/Name";
                animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
                effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);
            }
        }

        private void SetupPlayerHighlights(RuntimeIncident runtimeIncident, Color playerMarkColor)
        {
            var gameMarks = runtimeIncident.Incident.Match.GameMarks;

            if ((gameMarks == null) || (gameMarks.PlayerCircles == null) || (gameMarks.PlayerCircles.Length == 0)) return;

            var effect = this.CreateRuntimeEffect(runtimeIncident, "Player highlights", "circles player");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;

            // Visibility keys follow the same rule as SetupPlayerNames; only the target child,
            // CircleHighlight, differs.
            foreach (var gameMarkPlayerCircle in gameMarks.PlayerCircles)
            {
                var gameMarkPlayerId = gameMarkPlayerCircle.PlayerId;

                var player = runtimeIncident.Teams
                    .SelectMany(x => x.Players)
                    .SingleOrDefault(x => x.Player.PlayerId == gameMarkPlayerId);
                
                if (player == null)
                {
                    Debug.LogWarningFormat($"Player with Id '{gameMarkPlayerId}' has not found!");
                    continue;
                }

                var keyframes = new List<Keyframe>();
                if (0 < gameMarkPlayerCircle.VisualizationStart)
                {
                    keyframes.Add(new Keyframe(0, 0));
                    keyframes.Add(new Keyframe((float)gameMarkPlayerCircle.VisualizationStart, 1));
                }
                else
                {
                    keyframes.Add(new Keyframe(0, 1));
                }

                if (gameMarkPlayerCircle.VisualizationEnd < length)
                    keyframes.Add(new Keyframe((float)gameMarkPlayerCircle.VisualizationEnd, 0));

                keyframes.Add(new Keyframe(length, 0));
                var gameObjectScenePath = $"{player.SceneName}/Position/CircleHighlight";
                animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
                effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);

                var color = gameMarkPlayerCircle.Color;
                color = playerMarkColor;
                // Each color channel starts at playerMarkColor's value at time 0 and reaches 1 at
                // the animation length, so a channel at 0.2 rises to 1 by the end; alpha gets no
                // curve.
                animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.r", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.r), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
                animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.g", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.g), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
                animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.b", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.b), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
            }
        }

        /// <summary>
        /// Each team circle mark lights the circle highlight of every player on its team for the
        /// whole animation.
        /// </summary>
        private void SetupCommandHighlights(RuntimeIncident runtimeIncident)
        {
            var gameMarks = runtimeIncident.Incident.Match.GameMarks;

            if (gameMarks == null || gameMarks.TeamCircles == null || gameMarks.TeamCircles.Length == 0)
                return;

            var effect = this.CreateRuntimeEffect(runtimeIncident, "Command circles", "circles command");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;

            foreach (var gameMarkPlayerCircle in gameMarks.TeamCircles)
            {
            
                var gameMarkTeamId = gameMarkPlayerCircle.TeamId;

                Color color;
                // Only the exact string "blue" selects the first color; any other value, including
                // null, gives opaque white.
                if (gameMarkPlayerCircle.Color == "blue")
                    color = new Color(0, 0, 255);
                else
                    color = new Color(1, 1, 1, 1);

                // SingleOrDefault returns null for an unknown TeamId, and the mark is then
                // skipped; duplicate TeamIds throw.
                var team = runtimeIncident.Teams.SingleOrDefault(x => x.Team.TeamId == gameMarkTeamId);

                // A team with a null Players list is skipped, like an unknown team.
                if (team != null && team.Players != null)
                    foreach (var runtimePlayer in team.Players)
                    {
                        var keyframes = new List<Keyframe>();
                        
                        // Both keys are 1, so the circle stays active from 0 to length.
                        keyframes.Add(new Keyframe(0, 1));
                        
                        keyframes.Add(new Keyframe(length, 1));
                        
                        var gameObjectScenePath = $"{runtimePlayer.SceneName}/Position/CircleHighlight";
                        
                        animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
                        
                        effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);
                        
                        // As with player highlights, each channel runs from the team color at 0 to
                        // 1 at the length.
                        animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.r", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.r), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
                        animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.g", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.g), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
                        animationClip.SetCurve(gameObjectScenePath, typeof(Material), "_Color.b", CreateAnimationCurve(new Keyframe[] { new Keyframe(0, color.b), new Keyframe(length, 1) }, KeyframeTangents.Infinite));
                    }
            }
        }

        private void SetupBallSpray(RuntimeIncident runtimeIncident)
        {
            var effect = this.CreateRuntimeEffect(runtimeIncident, "Ball spray", "ball spray");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;
            var ball = runtimeIncident.Ball;
            if (ball == null)
            {
                UnityEngine.Debug.LogWarningFormat($"Ball has not found!");
                return;
            }
            {
                // The spray object, under the ball's Position/Rotation, has keys of 1 at 0 and 0
                // at length.
                var keyframes = new List<Keyframe> { new Keyframe(0, 1), new Keyframe(length, 0) };
                var gameObjectScenePath = $"{ball.SceneName}/Position/Rotation/Spray";
                animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
                effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);
            }
        }

        private void SetupBallTrack(RuntimeIncident runtimeIncident)
        {
            var effect = this.CreateRuntimeEffect(runtimeIncident, "Ball track", "ball track");
            var animationClip = effect.AnimationWithState.State.clip;
            var length = runtimeIncident.AnimationLength;
            var ball = runtimeIncident.Ball;
            if (ball == null)
            {
                UnityEngine.Debug.LogWarningFormat($"Ball has not found!");
                return;
            }
            {
                // Same keys as the spray, aimed at the ball's Track child.
                var keyframes = new List<Keyframe> { new Keyframe(0, 1), new Keyframe(length, 0) };
                var gameObjectScenePath = $"{ball.SceneName}/Track";
                animationClip.SetCurve(gameObjectScenePath, typeof(GameObject), "m_IsActive", CreateAnimationCurve(keyframes.ToArray(), KeyframeTangents.Infinite));
                effect.GameObjects.Add(this.Container.transform.Find(gameObjectScenePath).gameObject);
            }
        }
    }
}
