/*
 * One effect entry, holding the gamemark type as a string.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetCameraEffectsGameMark
    {
        [XmlAttribute("type")]
        public string Type;
    }
}
