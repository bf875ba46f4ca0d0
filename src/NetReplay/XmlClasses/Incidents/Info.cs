/*
 * Offside and arrow items, repeated directly inside the info element with no wrapper elements.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Info
    {
        [XmlElement("offside")]
        public Offside[] Offsides;
        [XmlElement("arrow")]
        public Arrow[] Arrows;
    }
}
