/*
 * Describes the match scene: descriptive attributes, referee appearance, teams, referee movements,
 * the ball path, info overlays, cameras, the render preset and gamemarks. The ball text is kept
 * raw and is parsed into TrackItems on first use.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Match
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("date")]
        public string Date;
        [XmlAttribute("time")]
        public string Time;
        [XmlAttribute("city")]
        public string City;
        [XmlAttribute("stadium")]
        public string Stadium;
        [XmlAttribute("spectators")]
        public string Spectators;
        /// <summary>
        /// The ball attribute and the ball element share a name; the attribute maps to Ball1 and
        /// the element text maps to BallTrack.
        /// </summary>
        [XmlAttribute("ball")]
        public string Ball1;
        [XmlAttribute("referee")]
        public string RefereeName;
        [XmlAttribute("refereeform")]
        public string RefereeUniform;
        [XmlAttribute("refereeskin")]
        public string RefereeSkin;
        [XmlAttribute("refereehair")]
        public string RefereeHair;
        [XmlAttribute("addon")]
        public string RefereeAddon;
        [XmlAttribute("version")]
        public string Version;
        [XmlAttribute("unitScale")]
        public string UnitScale;
        /// <summary>
        /// Each repeated command element is one team, with no wrapping element around them.
        /// </summary>
        [XmlElement("command")]
        public Team[] Teams;
        [XmlElement("referee")]
        public Referee Referee;
        [XmlElement("ball")]
        public string BallTrack;
        [XmlElement("info")]
        public Info Info;
        [XmlArray("cameras")]
        [XmlArrayItem("camera")]
        public IncidentCamera[] Cameras;
        [XmlElement("preset")]
        public Preset Preset;
        [XmlElement("gamemarks")]
        public GameMarks GameMarks;
        [XmlIgnore]
        public TrackItem[] BallTrackItems
        {
            get
            {
                // Parsed once and cached; a match with no ball element leaves BallTrack null, and
                // ParseTrack then throws.
                return _ballTrackItems ?? (_ballTrackItems = ValueParser.ParseTrack(BallTrack));
            }
        }
        private TrackItem[] _ballTrackItems;
    }
}
