/*
 * Holds the match's ball, its scene object name and the animation state that BallCreator attaches
 * after construction.
 */
using NetReplay.XmlClasses.Incidents;

namespace NetReplay.RuntimeModel
{
    public class RuntimeBall
    {
        public readonly Match Match;
        public readonly string SceneName;
        public AnimationWithState AnimationWithState;

        public RuntimeBall(Match match)
        {
            Match = match;
            // BallCreator uses this as the name of the instantiated ball object.
            SceneName = $"Ball: {Match.Ball1}";
        }
    }
}
