/*
 * Referee movements plus the rid identifier read from the XML.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Referee : HumanMovements
    {
        [XmlAttribute("rid")]
        public int RefereeId;
    }
}
