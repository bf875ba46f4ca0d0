/*
 * Advertising textures for the preset: the adv_borders and adv_screens elements each carry one
 * texture attribute, and each is held in its own small class.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetAdvert
    {
        [XmlElement("adv_borders")]
        public PresetAdvertBorders Borders;
        [XmlElement("adv_screens")]
        public PresetAdvertScreens Screens;
    }

    public class PresetAdvertBorders
    {
        [XmlAttribute("texture")]
        public string Texture;
    }

    public class PresetAdvertScreens
    {
        [XmlAttribute("texture")]
        public string Texture;
    }
}
