/*
 * One team member: names, shirt number, role, pid, and appearance keys for hand, skin, hair,
 * addon, gender and model, plus the track and animations inherited from HumanMovements. The number
 * stays a string.
 */
using System.Xml.Serialization;

namespace NetReplay.XmlClasses.Incidents
{
    public class Player : HumanMovements
    {
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("shortname")]
        public string ShortName;
        [XmlAttribute("number")]
        public string Number;
        [XmlAttribute("speciality")]
        public string Speciality;
        [XmlAttribute("pid")]
        public int PlayerId;
        [XmlAttribute("hand")]
        public string Hand;
        [XmlAttribute("skin")]
        public string Skin;
        [XmlAttribute("hair")]
        public string Hair;
        [XmlAttribute("addon")]
        public string Addon;
        [XmlAttribute("gender")]
        public string Gender;
        [XmlAttribute("modelname")]
        public string ModelName;
    }
}
