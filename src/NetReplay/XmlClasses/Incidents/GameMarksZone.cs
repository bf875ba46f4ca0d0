/*
 * A colored zone with an opacity; each vertex element is kept as an unparsed string.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksZone
    {
        [XmlAttribute("color")]
        public string Color;
        [XmlAttribute("opacity")]
        public float Opacity;
        [XmlElement("vertex")]
        public string[] Vertex;
    }
}
