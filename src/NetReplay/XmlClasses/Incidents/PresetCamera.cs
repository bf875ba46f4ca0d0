/*
 * One step of the preset camera sequence: a camera name, an object string and optional gamemark
 * effects.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetCamera
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("object")]
        public string Object;
        // Gamemarks effects present
        [XmlElement("effects")]
        public PresetCameraEffects Effects;
    }
}
