/*
 * Movement data shared by players and referees: raw track text parsed lazily into TrackItems, and
 * a list of animations. Each animation has a start frame, a shift, a rate, an id and four
 * frame-trim settings.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class HumanAnimation
    {
        [XmlAttribute("time")]
        public int StartFrame;
        [XmlAttribute("shift")]
        public int ShiftFrames;
        [XmlAttribute("rate")]
        public float Rate;
        [XmlAttribute("id")]
        public string Id;
        /// <summary>
        /// When the as, al, rs or rl attributes are absent, the serializer leaves these initial
        /// values in place: a shift of -4 and a length of 4.
        /// </summary>
        [XmlAttribute("as")]
        public int AnimationFramesToDeleteShift = -4;
        [XmlAttribute("al")]
        public int AnimationFramesToDeleteLength = 4;
        [XmlAttribute("rs")]
        public int RotationFramesToDeleteShift = -4;
        [XmlAttribute("rl")]
        public int RotationFramesToDeleteLength = 4;
    }

    public abstract class HumanMovements
    {
        [XmlElement("track")]
        public string Track;
        [XmlArray("animations")]
        [XmlArrayItem("animation")]
        public HumanAnimation[] Animations;
        [XmlIgnore]
        public TrackItem[] TrackItems
        {
            get
            {
                // The track is parsed once and cached; a null Track throws inside ParseTrack.
                return _trackItems ?? (_trackItems = ValueParser.ParseTrack(Track));
            }
        }
        private TrackItem[] _trackItems;
    }
}
