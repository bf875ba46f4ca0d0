/*
 * Lists the gamemark entries repeated directly inside an effects element.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class PresetCameraEffects
    {
        [XmlElement("gamemark")]
        public PresetCameraEffectsGameMark[] GameMarks;
    }
}
