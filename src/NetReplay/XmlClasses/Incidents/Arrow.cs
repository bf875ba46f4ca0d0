/*
 * Holds one arrow read from XML attributes: a frame range, source and target points, type and fill
 * strings, and a color. The raw frame numbers divide by 25 to give seconds, so frame 50 becomes 2
 * seconds.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class Arrow
    {
        [XmlAttribute("begin")]
        public int RawVisualizationStart;
        [XmlAttribute("end")]
        public int RawVisualizationEnd;
        [XmlAttribute("x")]
        public float SourcePointX;
        [XmlAttribute("y")]
        public float SourcePointY;
        [XmlAttribute("xto")]
        public float TargetPointX;
        [XmlAttribute("yto")]
        public float TargetPointY;
        [XmlAttribute("type")]
        public string Type;
        [XmlAttribute("fill")]
        public string Fill;
        [XmlAttribute("color")]
        public string RawColor;
        [XmlIgnore]
        public float VisualizationStart { get { return RawVisualizationStart / 25f; } }
        [XmlIgnore]
        public float VisualizationEnd { get { return RawVisualizationEnd / 25f; } }
        [XmlIgnore]
        public Color Color
        {
            get
            {
                // RawColor is parsed on first read and cached in _color, so later changes to
                // RawColor are not seen; a null or malformed value throws inside ParseColor.
                return _color ?? (_color = ValueParser.ParseColor(RawColor)).Value;
            }
        }
        private Color? _color;
    }
}
