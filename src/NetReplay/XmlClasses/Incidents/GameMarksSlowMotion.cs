/*
 * Describes one slow-motion segment: a frame range, start and end positions, a speed and a
 * duration. The frame values divide by 25 to give seconds.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksSlowMotion
    {
        [XmlAttribute("visstart")]
        public int RawVisualizationStart;
        [XmlAttribute("visend")]
        public int RawVisualizationEnd;
        [XmlAttribute("posstart")]
        public string RawStartPosition;
        [XmlAttribute("posend")]
        public string RawEndPosition;
        [XmlAttribute("speed")]
        public float Speed;
        [XmlAttribute("duration")]
        public float Duration;
        [XmlIgnore]
        public float VisualizationStart { get { return RawVisualizationStart / 25f; } }
        [XmlIgnore]
        public float VisualizationEnd { get { return RawVisualizationEnd / 25f; } }
        /// <summary>
        /// Both positions are parsed again on every read, not cached; ParseVector3 swaps the second
        /// and third values, so "1,2,3" gives (1,3,2).
        /// </summary>
        [XmlIgnore]
        public Vector3 StartPosition { get { return ValueParser.ParseVector3(RawStartPosition); } }
        [XmlIgnore]
        public Vector3 EndPosition { get { return ValueParser.ParseVector3(RawEndPosition); } }
    }
}
