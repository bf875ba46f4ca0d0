/*
 * One team, read from a command element: its id, two colors, uniform ids for players and
 * goalkeeper, scores, names, players and forms. Player elements repeat directly inside the team,
 * while forms sit in a forms wrapper holding form items.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Team
    {
        [XmlAttribute("teamid")]
        public int TeamId;
        [XmlAttribute("color1")]
        public string Color1;
        [XmlAttribute("color2")]
        public string Color2;
        [XmlAttribute("pformid")]
        public int PformId;
        [XmlAttribute("gkformid")]
        public int GkformId;
        [XmlAttribute("score")]
        public int Score;
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("shortname")]
        public string Shortname;
        [XmlAttribute("current_score")]
        public int CurrentScore;
        [XmlElement("player")]
        public Player[] Players;
        [XmlArray("forms")]
        [XmlArrayItem("form")]
        public Uniform[] Forms;
    }
}
