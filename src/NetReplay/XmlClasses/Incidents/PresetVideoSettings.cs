/*
 * Video output settings: the dimensions element supplies width, height, type, frame rate, time
 * scale, aspect and format. Any absent integer attribute leaves its field at 0.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetVideoSettings
    {
        [XmlElement("dimensions")]
        public PresetVideoSettingsDimensions Dimensions;
    }

    public class PresetVideoSettingsDimensions
    {
        [XmlAttribute("width")]
        public int Width;
        [XmlAttribute("height")]
        public int Height;
        [XmlAttribute("type")]
        public string Type;
        [XmlAttribute("framerate")]
        public int FrameRate;
        [XmlAttribute("timescale")]
        public int TimeScale;
        [XmlAttribute("aspect")]
        public int Aspect;
        [XmlAttribute("format")]
        public string Format;
    }
}
