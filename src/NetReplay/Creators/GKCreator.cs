/*
 * Creates a player from the player prefab and dresses it in a uniform built from three
 * caller-supplied colors. InstantiateGK converts the shirt, shorts and stocking colors to strings
 * with ValueParser and wraps the player in a RuntimePlayer with that uniform. It then hands the
 * player to HumanCreator.InstantiateHuman and stores the returned animation on it before
 * returning.
 */
namespace NetReplay.Creators
{
    using NetReplay.RuntimeModel;
    using NetReplay.XmlClasses;
    using NetReplay.XmlClasses.Incidents;
    using UnityEngine;

    public class GKCreator : HumanCreator
    {
        public GKCreator(GameObject container) : base(container, ResourceWorks.LoadPlayerPrefab()) { }

        public RuntimePlayer InstantiateGK(Team team, Player player, Color color_shirt, Color color_shorts, Color color_stocks, Texture2D team_uniform)
        {
            Uniform uniform = null;

            uniform = new Uniform()
            {
                RawColor       = ValueParser.ColorToString(color_shirt),
                RawColor2      = ValueParser.ColorToString(color_shorts),
                RawColor3      = ValueParser.ColorToString(color_stocks),
                RawNumberColor = "255,0,255", // no number
                Image          = "dummy.jpg",
                HelmetImage    = "dummy.jpg",
            };

            var runtimePlayer = new RuntimePlayer(player, uniform ?? __defaultUniform);

            // A non-null team_uniform replaces the per-human uniform texture inside
            // InstantiateHuman.
            runtimePlayer.AnimationWithState = this.InstantiateHuman(runtimePlayer, team_uniform);

            return runtimePlayer;
        }

        static readonly Uniform __defaultUniform = new Uniform()
        {
            RawColor       = "255,0,255",
            RawColor2      = "255,0,255",
            RawColor3      = "255,0,255",
            RawNumberColor = "255,0,255",
            Image          = "dummy.jpg",
            HelmetImage    = "dummy.jpg",
        };
    }
}
