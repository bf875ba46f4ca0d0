/*
 * Creates an outfield player's runtime object: the given colors are written into a Uniform as
 * strings, and the player is instantiated through HumanCreator with the team's uniform texture.
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.Creators
{
    public class PlayerCreator : HumanCreator
    {
        private static readonly Uniform __defaultUniform = new Uniform
        {
            RawColor = "255,0,255",
            RawColor2 = "255,0,255",
            RawColor3 = "255,0,255",
            RawNumberColor = "255,0,255",
            Image = "dummy.jpg",
            HelmetImage = "dummy.jpg",
        };

        public PlayerCreator(GameObject container) : base(container, ResourceWorks.LoadPlayerPrefab())
        {
        }

        /// <summary>
        /// color_shirt, color_shorts and color_stocks end up as RawColor, RawColor2 and RawColor3
        /// through ValueParser.ColorToString.
        /// </summary>
        public RuntimePlayer InstantiatePlayer(Team team, Player player, Color color_shirt, Color color_shorts, Color color_stocks, Texture2D team_uniform)
        {
            Uniform uniform = null;
            if (uniform == null)
            {
                // Only the three colors come from the caller; the number color and both images are
                // the same fixed values as in __defaultUniform.
                uniform = new Uniform
                {
                    RawColor = ValueParser.ColorToString(color_shirt),
                    RawColor2 = ValueParser.ColorToString(color_shorts),
                    RawColor3 = ValueParser.ColorToString(color_stocks),
                    RawNumberColor = "255,0,255",
                    Image = "dummy.jpg",
                    HelmetImage = "dummy.jpg",
                };
            }
            RuntimePlayer runtimePlayer = new RuntimePlayer(player, uniform ?? __defaultUniform);
            runtimePlayer.AnimationWithState = InstantiateHuman(runtimePlayer, team_uniform);
            return runtimePlayer;
        }
    }
}
