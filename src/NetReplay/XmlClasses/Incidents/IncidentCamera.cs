/*
 * A named camera with a field of view and a type; its path is the element's inner text, parsed
 * lazily into TrackItems, and eight-field lines in it also carry a look target and a fov.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class IncidentCamera
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("fov")]
        public float Fov;
        [XmlAttribute("type")]
        public string Type;
        [XmlText]
        public string Track;
        [XmlIgnore]
        public TrackItem[] TrackItems
        {
            get
            {
                return _trackItems ?? (_trackItems = ValueParser.ParseTrack(Track));
            }
        }
        private TrackItem[] _trackItems;
    }
}
