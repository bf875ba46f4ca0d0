/*
 * A RuntimeHuman filled from a player's own data and the uniform of the player's team.
 */
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimePlayer : RuntimeHuman
    {
        public readonly Player Player;

        /// <summary>
        /// The player itself is passed as Movements. The scene name combines PlayerId and Name, so
        /// two players with the same name still get different object names.
        /// </summary>
        public RuntimePlayer(Player player, Uniform uniform) 
            : base(new Arguments
        {
            Movements = player,
            Name = player.Name,
            ShortName = player.ShortName,
            Number = player.Number,
            Speciality = player.Speciality,
            Hand = player.Hand,
            SkinTexture = player.Skin,
            Hair = player.Hair,
            Addon = player.Addon,
            Gender = player.Gender,
            UniformColor = uniform.Color,
            UniformColor2 = uniform.Color2,
            UniformColor3 = uniform.Color3,
            UniformNumberColor = uniform.NumberColor,
            UniformTexture = uniform.Image,
            UniformHelmetImage = uniform.HelmetImage
        }, $"Player({player.PlayerId}): {player.Name}")
        {
            Player = player;
        }
    }
}
