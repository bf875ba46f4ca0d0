/*
 * Base record for an animated person in a replay. It holds appearance and movement arguments, a
 * scene object name and the animation state set after creation. Players and the referee fill
 * Arguments from their own sources.
 */
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.RuntimeModel
{
    public class RuntimeHuman
    {
        public readonly Arguments HumanArguments;
        public readonly string SceneName;
        public AnimationWithState AnimationWithState;

        public RuntimeHuman(Arguments arguments, string sceneName)
        {
            HumanArguments = arguments;
            SceneName = sceneName;
        }

        /// <summary>
        /// A flat bundle of looks, names and uniform colours or textures, filled by the subclasses.
        /// Fields that a subclass does not set keep their defaults: null strings and zero colours.
        /// </summary>
        public struct Arguments
        {
            public HumanMovements Movements;

            public string Name;
            public string ShortName;
            public string Number;
            public string Speciality;
            public string Hand;
            public string SkinTexture;
            public string Hair;
            public string Addon;
            public string Gender;
            public Color UniformColor;
            public Color UniformColor2;
            public Color UniformColor3;
            public Color UniformNumberColor;
            public string UniformTexture;
            public string UniformHelmetImage;
        }
    }
}
