/*
 * Loads a replay incident into a runtime scene under this object and acts as its playback
 * controller, publishing time, speed, play state and preset selection as change-notifying
 * properties. Initialize must run first, since it creates the stadium and adds the Animation
 * component that Load clears; it may also call Load itself. Load builds the presets, the effects
 * and the list of animated states. The setters push time, speed and the enabled flag to every
 * state in that list, while LateUpdate reads the first state's time back into Time during
 * playback. OnEndAnimation is passed by name to the incident creator; it moves to the next preset
 * or stops at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EvtaTro.UnityExtensions.Utilities;
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;
using Random = UnityEngine.Random;

namespace NetReplay
{
    public class ReplayBehavior : NotifyPropertyChangedBehavior
    {
        /// <summary>
        /// When true and autoLoad_data is non-empty, Initialize loads that incident with the
        /// inspector colors below.
        /// </summary>
        public bool autoLoad = true;
        public string autoLoad_data = "";
        public Color team1_shirt_color = new Color(1, 0, 0);
        public Color team1_shorts_color = new Color(1, 0, 0);
        public Color team1_stockings_color = new Color(1, 0, 0);
        public Color team1_gk_shirt_color = new Color(1, 1, 0);
        public Color team1_gk_shorts_color = new Color(1, 1, 0);
        public Color team1_gk_stockings_color = new Color(1, 1, 0);
        public Color team2_shirt_color = new Color(1, 0, 0);
        public Color team2_shorts_color = new Color(1, 0, 0);
        public Color team2_stockings_color = new Color(1, 0, 0);
        public Color team2_gk_shirt_color = new Color(1, 1, 0);
        public Color team2_gk_shorts_color = new Color(1, 1, 0);
        public Color team2_gk_stockings_color = new Color(1, 1, 0);
        public bool showBallTrack = true;
        public bool showPlayerCircles = true;
        public bool firstTeamScores = true;
        public string scorerName = "";

        /// <summary>
        /// Animated states built by Load; the first one's time is treated as the playback time.
        /// </summary>
        private List<AnimationWithState> _animationWithStates;

        public Color PlayerMarkColor;
        /// <summary>
        /// Passed to the incident creator during Load.
        /// </summary>
        public int CameraID;
        public Camera selectedCamera;
        public bool IsReady;
        GameObject stadium;
        /// <summary>
        /// Viewport rect applied to every camera of a loaded incident.
        /// </summary>
        public Rect CameraRect;
        private int _vswidth;
        private int _vsheight;
        private List<RuntimePreset> _presets;
        private List<RuntimeEffect> _effects;
        private float _length;
        private float _time;
        private bool _isPlaying;
        /// <summary>
        /// Index into Presets of the active preset, kept in step by OnPresetActivated.
        /// </summary>
        private int _currentPresetIndex;
        private float _slowMotionFactor = 1f;
        private float _speed = 1f;

        public void Start()
        {
        }

        /// <summary>
        /// Coroutine. The Animation component must exist before Load, which clears its clips.
        /// IsReady is set to true even when auto-load is skipped or the incident fails to load.
        /// </summary>
        public IEnumerator Initialize()
        {
            stadium = Instantiate(Resources.Load("Stadium/StadiumPrefab") as GameObject);
            gameObject.AddComponent<Animation>();
            if (autoLoad && autoLoad_data != "") Load(autoLoad_data, team1_shirt_color, team1_shorts_color, team1_stockings_color, team1_gk_shirt_color, team1_gk_shorts_color, team1_gk_stockings_color,
                                                      team2_shirt_color, team2_shorts_color, team2_stockings_color, team2_gk_shirt_color, team2_gk_shorts_color, team2_gk_stockings_color, PlayerMarkColor, scorerName, showBallTrack, showPlayerCircles, firstTeamScores);
            IsReady = true;
            yield return null;
        }

        /// <summary>
        /// When several cameras are active and enabled, the last one in the list wins; when none
        /// is, selectedCamera keeps its previous value. Every camera gets CameraRect.
        /// </summary>
        void FindActiveCamera(RuntimeIncident incident)
        {
            foreach (RuntimeCamera camera in incident.Cameras)
            {
                if (camera.Camera.isActiveAndEnabled)
                {
                    selectedCamera = camera.Camera;
                }
                camera.Camera.rect = CameraRect;
            }
            Debug.Log("selectedCamera: " + selectedCamera.name);
        }

        /// <summary>
        /// Destroys the stadium and every child of this object, which is where the loaded incident
        /// is instantiated.
        /// </summary>
        public void TidyUpReplay()
        {
            GUIUtilities.DestroyGUI(stadium);
            foreach (Transform child in transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// State is reset first, so a failed load leaves no stale presets, effects or clips. On a
        /// null incident it returns with IsReady still false.
        /// </summary>
        public void Load(string goalsIncident, Color color1_1, Color color1_2, Color color1_3, Color color1_4, Color color1_5, Color color1_6, Color color2_1, Color color2_2, Color color2_3, Color color2_4, Color color2_5, Color color2_6, Color playerMarkColor, string sName, bool showTrack = true, bool showCircles = true, bool scoreFirst = true)
        {
            IsReady = false;
            Effects = null;
            Presets = null;
            _currentPresetIndex = 0;

            UnityHelper.RemoveAndDestroyClips(GetComponent<Animation>());
            UnityHelper.RemoveAndDestroyChildren(transform);

            Debug.Log("Loading goal incident: " + goalsIncident);
            Incident incident = XmlWorks.LoadIncident(goalsIncident);
            if (incident == null)
            {
                return;
            }

            NetReplay.Creators.IncidentCreator creator = new NetReplay.Creators.IncidentCreator(gameObject);
            RuntimeIncident runtimeIncident = creator.InstantiateIncident(incident, OnEndAnimationMethodName, color1_1, color1_2, color1_3, color1_4, color1_5, color1_6, color2_1, color2_2, color2_3, color2_4, color2_5, color2_6, playerMarkColor, sName, showTrack, showCircles, scoreFirst, CameraID);

            Presets = runtimeIncident.Presets;
            foreach (var preset in Presets)
            {
                // Keeps the index in step when a preset becomes active through its own IsActive,
                // not only through SelectPreset.
                preset.BindOneWay(x => x.IsActive, (p, a) =>
                                                   {
                                                       if (a)
                                                       {
                                                           OnPresetActivated(p);
                                                       }
                                                   });
            }
            Effects = runtimeIncident.Effects;

            _animationWithStates = runtimeIncident.GetAnimationWithStates().ToList();
            Length = runtimeIncident.AnimationLength;
            // The Speed setter pushes to the states only when a Set call returns true, and Speed
            // may already be 1, so the speed is applied to the states explicitly on the next line.
            Speed = 1;
            SetValueOfAnimationStates(x => x.speed = SlowMotionFactor * Speed);
            Time = 0;
            // Selecting the last preset and then the first puts Presets[0] through an IsActive
            // change from false to true, even if it was already active. With one preset, both
            // calls toggle index 0; with none, both are ignored.
            SelectPreset(runtimeIncident.Presets.Count - 1);
            SelectPreset(0);

            FindActiveCamera(runtimeIncident);
            // Resets the active render target to null, so rendering goes to the screen.
            RenderTexture.active = null;
            VSWidth = incident.Match.Preset.VideoSettings.Dimensions.Width;
            VSHeight = incident.Match.Preset.VideoSettings.Dimensions.Height;
            IsReady = true;
        }

        public int VSWidth {get { return _vswidth; }
            private set { Set(ref _vswidth, value, VideoSettingsWidthPropertyName); }
        }
        public int VSHeight {get { return _vsheight; }
            private set { Set(ref _vsheight, value, VideoSettingsHeightPropertyName); }
        }

        public List<RuntimePreset> Presets {
            get {
                return _presets;
            }
            private set {
                Set(ref _presets, value, PresetsPreopertyName);
            }
        }

        public List<RuntimeEffect> Effects {
            get {
                return _effects;
            }
            private set {
                Set(ref _effects, value, EffectsPropertyName);
            }
        }

        /// <summary>
        /// Returns the getter's value for the first state only, or default(T) when the list is null
        /// or empty.
        /// </summary>
        private T GetValueOfAnimationStates<T>(Func<AnimationState, T> getter)
        {
            if (_animationWithStates != null)
            {
                foreach (var animationWithState in _animationWithStates)
                {
                    return getter(animationWithState.State);
                }
            }
            return default(T);
        }

        /// <summary>
        /// Applies the setter to every state. A disabled state is briefly enabled and sampled, so
        /// its new value shows in the pose while paused, then it is disabled again.
        /// </summary>
        private void SetValueOfAnimationStates(Action<AnimationState> setter)
        {
            if (_animationWithStates != null)
            {
                foreach (var animationWithState in _animationWithStates)
                {
                    var state = animationWithState.State;
                    setter(state);
                    if (!state.enabled)
                    {
                        state.enabled = true;
                        animationWithState.Animation.Sample();
                        state.enabled = false;
                    }
                }
            }
        }

        public float Length {
            get {
                return _length;
            }
            private set {
                Set(ref _length, value, LengthPropertyName);
            }
        }

        /// <summary>
        /// SlowMotionFactor and Speed multiply into the speed of every state: a factor of 0.5 at
        /// Speed 2 plays at 1.
        /// </summary>
        public float SlowMotionFactor {
            get { return _slowMotionFactor; }
            set { InternalSetSpeed(value, Speed); }
        }

        public float Speed
        {
            get { return _speed; }
            set { InternalSetSpeed(SlowMotionFactor, value); }
        }

        /// <summary>
        /// The product is pushed to the states only when a Set call returns true. Because of the
        /// ||, the second Set runs only when the first returns false.
        /// </summary>
        private void InternalSetSpeed(float slowMotionFactor, float speed)
        {
            if (Set(
                ref _slowMotionFactor,
                slowMotionFactor,
                SlowMotionFactorPropertyName) ||
                Set(
                    ref _speed, speed, SpeedPropertyName))

            {
                var animationSpeed = slowMotionFactor * speed;
                SetValueOfAnimationStates(x => x.speed = animationSpeed);
            }
        }

        public float Time {
            get {
                return _time;
            }
            set {
                InternalSetTime(value, true);
            }
        }

        /// <summary>
        /// Non-finite input or a zero Length gives 0; otherwise the value wraps into [0, Length),
        /// so with Length 10, 12.5 becomes 2.5 and -1 becomes 9. updateAnimationStates is false
        /// when the value was read from the states themselves, so it is not written back to them.
        /// </summary>
        private void InternalSetTime(float value, bool updateAnimationStates)
        {
            value = float.IsInfinity(value) || float.IsNaN(value) || Math.Abs(Length) < 1e-05f ? 0 : Mathf.Repeat(value, Length);

            if (0 <= value && value <= Length)
            {
                Action additionalAction = null;
                if (updateAnimationStates)
                {
                    additionalAction = () =>
                                       {
                                           SetValueOfAnimationStates(x => x.time = value);
                                       };
                }

                Set(ref _time, value, TimePropertyName, additionalAction);
            }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            // Starting playback within 1e-5 s of the end rewinds to 0 first. The Set callback then
            // enables or disables every state to match the play flag.
            set
            {
                if (value && Length - Time < 1e-05f)
                {
                    Time = 0;
                }
                Set(ref _isPlaying, value, IsPlayingPropertyName, () =>
                                                                           {
                                                                               SetValueOfAnimationStates(x => x.enabled = value);
                                                                           });
            }
        }

        /// <summary>
        /// Animation event handler, ignored while paused. With a next preset it switches, rewinds
        /// and keeps playing; otherwise it stops and parks just below Length, because Length itself
        /// would wrap to 0 (Length 10 gives 9.999995).
        /// </summary>
        public virtual void OnEndAnimation(AnimationEvent animationEvent)
        {
            if (!IsPlaying)
            {
                return;
            }

            if (CanSelectNextPreset)
            {
                SelectPreset(_currentPresetIndex + 1);
                Time = 0;
                IsPlaying = true;
            }
            else
            {
                IsPlaying = false;
                InternalSetTime(Length - 5e-06f, false);
            }
        }

        /// <summary>
        /// Mirrors the first state's time into Time during playback, so listeners see the progress,
        /// without writing it back to the states.
        /// </summary>
        public void LateUpdate()
        {
            if (IsPlaying)
            {
                InternalSetTime(GetValueOfAnimationStates(x => x.time), false);
            }
        }

        private void Update()
        {
        }

        private bool _canSelectPreviousPreset;
        /// <summary>
        /// Tracks the current index: false only on the first preset.
        /// </summary>
        public bool CanSelectPreviousPreset
        {
            get { return _canSelectPreviousPreset; }
            protected set { Set(ref _canSelectPreviousPreset, value, CanSelectPreviousPresetPropertyName); }
        }

        /// <summary>
        /// SelectPreset ignores indices outside the list, so this does nothing on the first preset.
        /// </summary>
        public void SelectPreviousPreset()
        {
            SelectPreset(_currentPresetIndex - 1);
        }

        private bool _canSelectNextPreset;

        public bool CanSelectNextPreset
        {
            get { return _canSelectNextPreset; }
            protected set { Set(ref _canSelectNextPreset, value, CanSelectNextPresetPropertyName); }
        }

        /// <summary>
        /// SelectPreset ignores indices outside the list, so this does nothing on the last preset.
        /// </summary>
        public void SelectNextPreset()
        {
            SelectPreset(_currentPresetIndex + 1);
        }

        /// <summary>
        /// Null Presets resets the index and both flags, and an index outside the list is ignored.
        /// Otherwise the current preset is deactivated before the new one is activated.
        /// </summary>
        private void SelectPreset(int index)
        {
            if (Presets == null)
            {
                _currentPresetIndex = 0;
                CanSelectPreviousPreset = false;
                CanSelectNextPreset = false;
            }
            else if (0 <= index && index < Presets.Count)
            {
                Presets[_currentPresetIndex].IsActive = false;
                Presets[index].IsActive = true;
                OnPresetActivated(index);
            }
        }

        /// <summary>
        /// With 3 presets, index 2 gives CanSelectPreviousPreset true and CanSelectNextPreset
        /// false.
        /// </summary>
        private void OnPresetActivated(int index)
        {
            _currentPresetIndex = index;
            CanSelectPreviousPreset = index > 0;
            // CanSelectNextPreset is false only on the last preset.
            CanSelectNextPreset = index < (Presets.Count - 1);
        }
        /// <summary>
        /// Called from the IsActive binding set up in Load.
        /// </summary>
        private void OnPresetActivated(RuntimePreset preset)
        {
            OnPresetActivated(Presets.IndexOf(preset));
        }

        /// <summary>
        /// Property names taken from expressions and passed to Set as change-notification keys.
        /// </summary>
        public static readonly string VideoSettingsWidthPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.VSWidth);
        public static readonly string VideoSettingsHeightPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.VSHeight);
        public static readonly string PresetsPreopertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.Presets);
        public static readonly string EffectsPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.Effects);
        public static readonly string LengthPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.Length);
        public static readonly string SlowMotionFactorPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.SlowMotionFactor);
        public static readonly string SpeedPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.Speed);
        public static readonly string TimePropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.Time);
        public static readonly string IsPlayingPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.IsPlaying);
        /// <summary>
        /// Name of OnEndAnimation, passed to the incident creator in Load.
        /// </summary>
        public static readonly string OnEndAnimationMethodName = NameOf.GetMethodName((ReplayBehavior x) => x.OnEndAnimation(null));
        public static readonly string CanSelectPreviousPresetPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.CanSelectPreviousPreset);
        public static readonly string CanSelectNextPresetPropertyName = NameOf.GetPropertyName((ReplayBehavior x) => x.CanSelectNextPreset);
    }
}
