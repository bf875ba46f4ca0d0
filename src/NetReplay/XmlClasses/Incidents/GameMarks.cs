/*
 * Groups the gamemarks section of a match. Slow motions, 360 views, player names, player circles,
 * team circles and zones are typed arrays read from wrapper elements, while arrows, highlights and
 * player tracks are kept as raw element text.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarks
    {
        [XmlArray("slowmotions")]
        [XmlArrayItem("slowmotion")]
        public GameMarksSlowMotion[] SlowMotions;
        [XmlArray("views360")]
        [XmlArrayItem("view360")]
        public GameMarksView360[] Views360;
        [XmlArray("playernames")]
        [XmlArrayItem("playername")]
        public GameMarksPlayerName[] PlayerNames;
        [XmlElement("arrows")]
        public string Arrows;
        [XmlArray("playercircles")]
        [XmlArrayItem("circle")]
        public GameMarksPlayerCircle[] PlayerCircles;
        [XmlElement("highlights")]
        public string Highlights;
        [XmlElement("playertracks")]
        public string PlayerTracks;
        /// <summary>
        /// Items inside commandcircles are named circles, not circle.
        /// </summary>
        [XmlArray("commandcircles")]
        [XmlArrayItem("circles")]
        public GameMarksTeamCircle[] TeamCircles;
        [XmlArray("zones")]
        [XmlArrayItem("zone")]
        public GameMarksZone[] Zones;
    }
}
