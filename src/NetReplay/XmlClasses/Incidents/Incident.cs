/*
 * Root object of an incident XML file. It holds identifiers, sport, type, minute, edit data, round
 * and team names as attributes, plus the nested match with all scene content.
 * XmlWorks.LoadIncident deserializes into this type.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    /// <summary>
    /// Deserialization expects a root element named incident; a file with any other root fails in
    /// XmlSerializer.
    /// </summary>
    [XmlRoot("incident")]
    public class Incident
    {
        [XmlAttribute("version")]
        public int Version;
        [XmlAttribute("sport")]
        public string Sport;
        [XmlAttribute("incidentid")]
        public int Incidentid;
        [XmlAttribute("matchid")]
        public int Matchid;
        [XmlAttribute("type")]
        public string Type;
        [XmlAttribute("minute")]
        public string Minute;
        [XmlAttribute("bbctv")]
        public int Bbctv;
        [XmlAttribute("code")]
        public string Code;
        [XmlAttribute("media")]
        public string Media;
        [XmlAttribute("authorid")]
        public int Authorid;
        [XmlAttribute("edit_date")]
        public string EditDate;
        [XmlAttribute("edit_count")]
        public int EditCount;
        [XmlAttribute("roundid")]
        public int Roundid;
        [XmlAttribute("roundname")]
        public string Roundname;
        [XmlAttribute("descr")]
        public string Descr;
        [XmlAttribute("hometeam")]
        public string Hometeam;
        [XmlAttribute("awayteam")]
        public string Awayteam;
        [XmlAttribute("align")]
        public string Align;
        [XmlElement("match")]
        public Match Match;
    }
}
