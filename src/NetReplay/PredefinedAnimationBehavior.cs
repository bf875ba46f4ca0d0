/*
 * Drives a child Animation component from a separate timeline AnimationState. Initialize turns a
 * sequence of HumanAnimation entries into clip clones, each with a time window. LateUpdate then
 * poses the child from the timeline time on every frame. Frame numbers in the entries are timeline
 * frames at 25 per second and are converted to seconds when stored. Clip assets are loaded once
 * per id into a static cache shared by all instances, and each use gets its own clone. Initialize
 * must run first, because LateUpdate returns at once while the timeline state is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay
{
    public class PredefinedAnimationBehavior : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// One scheduled clip. FromTime and ToTime bound its window in timeline seconds, Shift is
        /// the clip time at FromTime, and Speed is clip frames played per timeline frame, so clip
        /// time = Shift + Speed*(t - FromTime).
        /// </summary>
        private class PredefinedAnimationState
        {
            public float FromTime { get; set; }
            public float ToTime { get; set; }
            public float Shift { get; set; }
            public float Speed { get; set; }
            public AnimationState State { get; set; }
        }

        /// <summary>
        /// Frame rate of the timeline; HumanAnimation frame values are divided by it to get
        /// seconds.
        /// </summary>
        private const float TargetFPS = 25f;

        /// <summary>
        /// Cache keyed by animation id. It is static, so it is shared by every instance, and it
        /// holds the loaded assets, never the renamed clones.
        /// </summary>
        private static readonly Dictionary<string, AnimationClip> __predefinedAnimationClips = new Dictionary<string, AnimationClip>();

        /// <summary>
        /// Name of the child transform whose Animation component receives the clip clones; if no
        /// such child exists, Initialize fails on a null reference.
        /// </summary>
        public string PredefinedAnimationChildName;
        /// <summary>
        /// Timeline state whose time selects and positions the clips; it stays null until
        /// Initialize runs.
        /// </summary>
        private AnimationState _transformState;
        private Animation _predefinedAnimation;
        private List<PredefinedAnimationState> _predefinedAnimationStates;
        private string _humanName;
        private bool _doLog;
        #endregion

        #region Private methods

        /// <summary>
        /// An id that fails to load is replaced by the Stand09_F clip, loaded through the same
        /// cache, and that clip is then cached under the failed id, so the warning appears once per
        /// id. If Stand09_F itself fails, the method throws rather than recursing forever.
        /// </summary>
        private static AnimationClip GetPredefinedAnimationClip(string humanAnimationId)
        {
            AnimationClip result;
            if (!__predefinedAnimationClips.TryGetValue(humanAnimationId, out result))
            {
                result = ResourceWorks.LoadPlayerAnimationClip(humanAnimationId);
                if (result == null)
                {
                    if (humanAnimationId == "Stand09_F")
                    {
                        throw new InvalidOperationException("Unable to load fallback human animation: Stand09_F");
                    }

                    Debug.LogWarningFormat("Animation not found: {0}", humanAnimationId);
                    result = GetPredefinedAnimationClip("Stand09_F");
                }
                __predefinedAnimationClips.Add(humanAnimationId, result);
            }
            return result;
        }

        /// <summary>
        /// Each caller gets its own copy, so renaming the clip and adding it to an Animation never
        /// touches the cached asset.
        /// </summary>
        private AnimationClip GetPredefinedAnimationClipClone(string humanAnimationId)
        {
            return Instantiate(GetPredefinedAnimationClip(humanAnimationId));
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Builds one state per entry, in order. An entry whose computed end falls before its start
        /// is dropped, so list indices need not match clip names.
        /// </summary>
        public void Initialize(string humanName, AnimationState transformState, HumanAnimation[] humanAnimations)
        {
            _transformState = transformState;
            _predefinedAnimationStates = new List<PredefinedAnimationState>();
            _predefinedAnimation = transform.Find(PredefinedAnimationChildName).GetComponent<Animation>();
            _humanName = humanName;

            for (var i = 0; i < humanAnimations.Length; ++i)
            {
                var humanAnimation = humanAnimations[i];
                var previousHumanAnimation = (i > 0) ? humanAnimations[i - 1] : null;
                var nextHumanAnimation = (i + 1 < humanAnimations.Length) ? humanAnimations[i + 1] : null;

                var clip = GetPredefinedAnimationClipClone(humanAnimation.Id);
                // Clips are named by entry index, which keeps names unique even when the same id
                // repeats.
                clip.name = i.ToString();
                _predefinedAnimation.AddClip(clip, clip.name);

                // Clip length in clip frames: for example, 2 s at 30 fps gives 60.
                var predefinedClipFrames = (int) Math.Round(clip.length*clip.frameRate);

                float fromTimeFrames = humanAnimation.StartFrame;
                float shiftFrames = humanAnimation.ShiftFrames;

                // When frames are deleted at the joint with the previous entry, the start moves
                // past them. With a delete shift of 2, a delete length of 3 and Rate 2, extra is 6
                // clip frames, so the window starts 3 timeline frames later and the clip starts 6
                // frames further in.
                if (previousHumanAnimation != null && humanAnimation.AnimationFramesToDeleteLength > 1)
                {
                    var extra = humanAnimation.AnimationFramesToDeleteShift + humanAnimation.AnimationFramesToDeleteLength + 1;
                    fromTimeFrames += extra/humanAnimation.Rate;
                    shiftFrames += extra;
                }

                float toTimeFrames;
                // The window ends just before the next entry's start, extended by that entry's
                // delete shift, and never below frame 1. The last entry runs to the end of the
                // timeline, rounded to whole 25 fps frames.
                if (nextHumanAnimation != null)
                {
                    toTimeFrames = nextHumanAnimation.StartFrame - 1e-05f;
                    if (nextHumanAnimation.AnimationFramesToDeleteLength > 1)
                    {
                        toTimeFrames += nextHumanAnimation.AnimationFramesToDeleteShift;
                    }
                    toTimeFrames = Mathf.Max(1, toTimeFrames);
                }
                else
                {
                    toTimeFrames = (float) ((Math.Round(TargetFPS*_transformState.length) + 1e-05f));
                }

                // Window length is measured from StartFrame, not from the shifted start;
                // playFrames is what remains of the clip after ShiftFrames.
                var timeframesLength = toTimeFrames - humanAnimation.StartFrame;
                var playFrames = predefinedClipFrames - humanAnimation.ShiftFrames;
                // If the remainder played at Rate overruns the window, the end is cut to a whole
                // number of clip frames. For example, clip 50, shift 10 and Rate 2 leave 20
                // timeline frames; with a window of 15, playFrames becomes 30 and the end becomes
                // StartFrame + 15.
                if (playFrames/humanAnimation.Rate > timeframesLength)
                {
                    var playFrames2 = (int) Math.Floor(humanAnimation.Rate*timeframesLength);
                    toTimeFrames = humanAnimation.StartFrame + playFrames2/humanAnimation.Rate;
                    playFrames = playFrames2;

                    if (_doLog)
                    {
                        Debug.LogFormat(
                            "{6}:\n    fromTimeFrames: {0:f5} shiftFrames: {1:f5} predefinedClipFrames: {2:f5} playFrames: {3:f5} toTimeFrames: {4:f5}",
                            fromTimeFrames,
                            shiftFrames,
                            predefinedClipFrames,
                            playFrames,
                            toTimeFrames,
                            playFrames2,
                            humanName);
                    }
                }
                else
                {
                    // Otherwise the clip loops: the remainder first, then full cycles, then a
                    // partial one. For example, clip 50, shift 10, Rate 2 and window 100 give a
                    // remainder of 20 timeline frames, a cycle of 25, 3 full cycles and a last
                    // part of 10 clip frames, so playFrames is 200 and the end is StartFrame +
                    // 100.
                    var ratedShiftedPartFrames = (int) Math.Floor(playFrames/humanAnimation.Rate);
                    var ratedClipFrames = (int) Math.Floor(predefinedClipFrames/humanAnimation.Rate);

                    var fullCycles = (int) Math.Floor((timeframesLength - ratedShiftedPartFrames)/(double) ratedClipFrames);
                    var lastPartFrames = (int) Math.Floor(humanAnimation.Rate*(timeframesLength - ratedShiftedPartFrames - fullCycles*ratedClipFrames));

                    playFrames = playFrames + fullCycles*predefinedClipFrames + lastPartFrames;
                    toTimeFrames = humanAnimation.StartFrame + ratedShiftedPartFrames + fullCycles*ratedClipFrames + lastPartFrames/humanAnimation.Rate;

                    if (_doLog)
                    {
                        Debug.LogFormat(
                            "{9}:\n    fromTimeFrames: {0:f5} shiftFrames: {1:f5} predefinedClipFrames: {2:f5} playFrames: {3:f5} toTimeFrames: {4:f5}\n    ratedShiftedPartFrames: {5} ratedClipFrames: {6} fullCycles: {7} lastPartFrames: {8}",
                            fromTimeFrames,
                            shiftFrames,
                            predefinedClipFrames,
                            playFrames,
                            toTimeFrames,
                            ratedShiftedPartFrames,
                            ratedClipFrames,
                            fullCycles,
                            lastPartFrames,
                            humanName);
                    }
                }

                if (toTimeFrames < fromTimeFrames)
                {
                    continue;
                }

                // The last entry's ToTime is the exact timeline length rather than the rounded
                // frame value. Speed is clip frames per timeline frame: 200 over 100 in the
                // looping example gives 2.
                var state = new PredefinedAnimationState
                            {
                                FromTime = fromTimeFrames/TargetFPS,
                                Shift = shiftFrames/TargetFPS,
                                ToTime = nextHumanAnimation != null ? toTimeFrames/TargetFPS : _transformState.length,
                                Speed = playFrames/(toTimeFrames - humanAnimation.StartFrame),
                                State = _predefinedAnimation[clip.name],
                            };

                _predefinedAnimationStates.Add(state);
            }

            if (_doLog)
            {
                Debug.Log(humanName + ": " + string.Join(" ", _predefinedAnimationStates.Select(x => "(" + (TargetFPS*x.FromTime) + " -- " + (TargetFPS*x.ToTime) + " | " + x.Speed + ")").ToArray()));
            }
        }
        #endregion

        #region Base class overrides/implementations

        /// <summary>
        /// Runs after the regular updates each frame and poses the child from the timeline time.
        /// States are enabled only around Sample, so the Animation component never advances them on
        /// its own.
        /// </summary>
        public void LateUpdate()
        {
            if (_transformState == null)
            {
                return;
            }

            var transformLength = _transformState.length;
            var transformTime = Math.Min(Math.Max(0, _transformState.time), transformLength);

            // First window whose end is at or after the current time; past the last end, nothing
            // is sampled.
            var i = _predefinedAnimationStates.FindIndex(x => transformTime <= x.ToTime);
            if (i < 0)
            {
                return;
            }
            var currentState = _predefinedAnimationStates[i];
            PredefinedAnimationState previousState = null;

            // In the gap between two windows, the previous clip is held at its last pose and the
            // next at its first, blended by position in the gap. For example, a previous end of
            // 4.0 s, a next start of 4.4 s and a time of 4.1 s give weights 0.75 and 0.25.
            if (i > 0 && transformTime < currentState.FromTime)
            {
                previousState = _predefinedAnimationStates[i - 1];
                var t = Mathf.InverseLerp(previousState.ToTime, currentState.FromTime, transformTime);
                EnablePredefinedAnimationState(previousState, previousState.ToTime, 1f - t);
                EnablePredefinedAnimationState(currentState, currentState.FromTime, t);
            }
            else
            {
                // Otherwise, including times before the first window, the current clip plays at
                // the timeline time with full weight.
                EnablePredefinedAnimationState(currentState, transformTime, 1);
            }

            _predefinedAnimation.Sample();
            currentState.State.enabled = false;
            if (previousState != null)
            {
                previousState.State.enabled = false;
            }
        }

        /// <summary>
        /// Maps a timeline time in seconds to clip time: Shift 0.4, Speed 2, FromTime 3 and time
        /// 3.5 give 1.4. A non-finite time logs every window for diagnosis but is still applied.
        /// </summary>
        private void EnablePredefinedAnimationState(PredefinedAnimationState predefinedAnimationState, float time, float weight)
        {
            if (float.IsInfinity(time) || float.IsNaN(time))
            {
                Debug.LogError(_humanName + ": " + string.Join(" ", _predefinedAnimationStates.Select(x => "(" + (TargetFPS*x.FromTime) + " -- " + (TargetFPS*x.ToTime) + " | " + x.Speed + ")").ToArray()));
            }
            predefinedAnimationState.State.enabled = true;
            predefinedAnimationState.State.time = predefinedAnimationState.Shift + predefinedAnimationState.Speed*(time - predefinedAnimationState.FromTime);
            predefinedAnimationState.State.weight = weight;
        }

        #endregion
    }
}
