/*
 * Render preset: a name, flags for separate clips and fast mode, a save path, an autogoal prefix,
 * video settings, advertising textures, and the camera sequence read in document order from
 * sequence/camera elements.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Preset
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("separateclips")]
        public bool SeparateClips;
        [XmlAttribute("fast")]
        public bool Fast;
        [XmlElement("savepath")]
        public PresetSavepath SavePath;
        [XmlElement("autogoal")]
        public PresetAutogoal AutoGoal;
        [XmlElement("videosettings")]
        public PresetVideoSettings VideoSettings;
        [XmlArray("sequence")]
        [XmlArrayItem("camera")]
        public PresetCamera[] PresetCameraSequence;
        [XmlElement("advert")]
        public PresetAdvert Advert;
    }
}
