/*
 * A 360 view at a frame; Frame and Length divide the frame and the duration by 25, so 100 and 50
 * give 4 and 2 seconds.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksView360
    {
        [XmlAttribute("frame")]
        public int RawFrame;
        [XmlAttribute("camera")]
        public string Camera;
        [XmlAttribute("duration")]
        public float Duration;
        [XmlIgnore]
        public float Frame { get { return RawFrame / 25f; } }
        [XmlIgnore]
        public float Length { get { return Duration / 25f; } }
    }
}
