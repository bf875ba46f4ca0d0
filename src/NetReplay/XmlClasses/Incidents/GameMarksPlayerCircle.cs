/*
 * Describes a circle drawn around the player with id pid over a frame range, with color, type and
 * rotation taken from attributes. Unlike the other marks, visstart and visend stay raw frame
 * counts and are not turned into seconds.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksPlayerCircle
    {
        [XmlAttribute("visstart")]
        public int VisualizationStart;
        [XmlAttribute("visend")]
        public int VisualizationEnd;
        [XmlAttribute("color")]
        public string RawColor;
        [XmlAttribute("pid")]
        public int PlayerId;
        [XmlAttribute("type")]
        public int Type;
        [XmlAttribute("rotation")]
        public int Rotation;
        [XmlIgnore]
        public Color Color
        {
            get
            {
                return _color ?? (_color = ValueParser.ParseColor(RawColor)).Value;
            }
        }
        private Color? _color;
    }
}
