/*
 * One team uniform: an id, name and type, three colors, a number color and image names. Each color
 * is kept as the raw "r,g,b" attribute and is parsed on first read into a cached nullable field,
 * so later reads skip parsing.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace NetReplay.XmlClasses.Incidents
{
    public class Uniform
    {
        [XmlAttribute("id")]
        public int Id;
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("type")]
        public string Type;
        [XmlAttribute("color")]
        public string RawColor;
        [XmlIgnore]
        public Color Color
        {
            get
            {
                // If a value is cached, ?? returns it. Otherwise the assignment stores the parsed
                // Color and .Value unwraps it, so "255,0,0" is parsed once into opaque red and
                // then read from the cache. An absent attribute leaves the raw string null, and
                // ParseColor throws.
                return _color ?? (_color = ValueParser.ParseColor(RawColor)).Value;
            }
        }
        private Color? _color;
        [XmlAttribute("color2")]
        public string RawColor2;
        [XmlIgnore]
        public Color Color2
        {
            get
            {
                return _color2 ?? (_color2 = ValueParser.ParseColor(RawColor2)).Value;
            }
        }
        private Color? _color2;
        [XmlAttribute("color3")]
        public string RawColor3;
        [XmlIgnore]
        public Color Color3
        {
            get
            {
                return _color3 ?? (_color3 = ValueParser.ParseColor(RawColor3)).Value;
            }
        }
        private Color? _color3;
        [XmlAttribute("numbercolor")]
        public string RawNumberColor;
        [XmlIgnore]
        public Color NumberColor
        {
            get
            {
                return _numberColor ?? (_numberColor = ValueParser.ParseColor(RawNumberColor)).Value;
            }
        }
        private Color? _numberColor;
        [XmlAttribute("image")]
        public string Image;
        [XmlAttribute("image_helmet")]
        public string HelmetImage;
        [XmlAttribute("icon")]
        public string Icon;
    }
}
