/*
 * Marks when the name of player pid is shown; the start and end properties divide the raw frames
 * by 25, so 75 gives 3 seconds.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class GameMarksPlayerName
    {
        [XmlAttribute("visstart")]
        public int RawVisualizationStart;
        [XmlAttribute("visend")]
        public int RawVisualizationEnd;
        [XmlAttribute("pid")]
        public int PlayerId;
        [XmlIgnore]
        public float VisualizationStart { get { return RawVisualizationStart / 25f; } }
        [XmlIgnore]
        public float VisualizationEnd { get { return RawVisualizationEnd / 25f; } }
    }
}
