/*
 * Autogoal settings in the preset, which hold only a prefix string.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetAutogoal
    {
        [XmlAttribute("prefix")]
        public string Prefix;
    }
}
