/*
 * The save location from the preset, read from the path attribute.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetSavepath
    {
        [XmlAttribute("path")]
        public string Path;
    }
}
