/*
 * An offside marker naming the team id it applies to.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Offside
    {
        [XmlAttribute("team")]
        public int TeamId;
    }
}
