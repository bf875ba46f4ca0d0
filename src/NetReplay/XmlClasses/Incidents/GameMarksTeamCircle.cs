/*
 * A team circle mark: a color string for the team with id commandid.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksTeamCircle
    {
        [XmlAttribute("color")]
        public string Color;
        [XmlAttribute("commandid")]
        public int TeamId;
    }
}
