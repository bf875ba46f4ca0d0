/*
 * Links a preset view to the runtime camera it uses and to the incident's effects. Turning a
 * preset on or off enables or disables its camera. Turning it on while the preset lists game marks
 * switches each effect on if the preset lists its mark type and off if it does not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using EvtaTro.UnityExtensions.Utilities;
using NetReplay.XmlClasses.Incidents;

namespace NetReplay.RuntimeModel
{
    public class RuntimePreset : NotifyPropertyChanged
    {
        public readonly PresetCamera PresetCamera;
        public readonly RuntimeCamera RuntimeCamera;
        private readonly List<RuntimeEffect> _effects;
        private bool _isActive;

        public RuntimePreset(PresetCamera presetCamera, RuntimeCamera runtimeCamera,
            List<RuntimeEffect> effects)
        {
            PresetCamera = presetCamera;
            RuntimeCamera = runtimeCamera;
            // The list is stored as given, not copied, so effects added to it later are affected
            // as well.
            _effects = effects;
        }

        public bool IsActive
        {
            get => _isActive;

            set
            {
                // The body runs only when Set reports a change.
                if (Set(ref _isActive, value, IsActivePropertyName))
                {
                    UnityHelper.SetCameraEnabled(RuntimeCamera.Camera, IsActive);
                    // Deactivating a preset leaves every effect as it was. Activating a preset
                    // with no game marks also leaves them untouched, so effects from an earlier
                    // preset stay visible.
                    if (IsActive && PresetCamera.Effects != null && PresetCamera.Effects.GameMarks != null &&
                        PresetCamera.Effects.GameMarks.Any())
                    {
                        foreach (RuntimeEffect effect in _effects)
                            effect.IsActive = HasEffect(effect.GameMarkType);
                    }
                }
            }
        }

        public static readonly string IsActivePropertyName = NameOf.GetPropertyName<RuntimePreset, bool>(x => x.IsActive);

        /// <summary>
        /// Compares mark types by exact string equality with each effect's GameMarkType.
        /// </summary>
        private bool HasEffect(string gameMarkType)
        {
            return PresetCamera.Effects != null && PresetCamera.Effects.GameMarks != null &&
                   PresetCamera.Effects.GameMarks.Any(x => x.Type == gameMarkType);
        }
    }
}
