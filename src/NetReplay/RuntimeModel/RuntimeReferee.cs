/*
 * A RuntimeHuman built from a match's referee fields. Every referee gets a fixed uniform texture.
 */
using NetReplay.XmlClasses.Incidents;

namespace NetReplay.RuntimeModel
{
    public class RuntimeReferee : RuntimeHuman
    {
        public readonly Match Match;

        /// <summary>
        /// ShortName reuses the full referee name. Number, hand, gender and uniform colours are
        /// left at their defaults.
        /// </summary>
        public RuntimeReferee(Match match) 
            : base(new Arguments
        {
            Movements = match.Referee, 
            Name = match.RefereeName,
            ShortName = match.RefereeName,
            SkinTexture = match.RefereeSkin,
            Hair = match.RefereeHair,
            Addon = match.RefereeAddon,
            UniformTexture = "Adidas_ref2014_red.jpg"
        }, $"Referee({match.Referee.RefereeId}): {match.RefereeName}")
        {
            Match = match;
        }
    }
}
