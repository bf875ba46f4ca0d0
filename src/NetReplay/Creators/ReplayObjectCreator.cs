/*
 * Shared base for the replay creators. It holds the container and an optional prefab, instantiates
 * named copies of the prefab under the container, and builds legacy animation clips from track
 * samples. A subclass instantiates an object, calls CreateAnimationClip on it, then fills the clip
 * with SetupTranslationAnimation, SetupRotationAnimation or CreateObjectTrack, as OffsideCreator
 * does. All of these write curves through CreateAnimationCurve, which defaults to linear tangents.
 * CreateObjectTrack reads the clip's length, so it belongs after the curves that set that length.
 */
using EvtaTro.UnityExtensions.Utilities;
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace NetReplay.Creators
{
    public abstract class ReplayObjectCreator
    {
        /// <summary>
        /// prefab may be null, as IncidentCreator passes it; InstantiatePrefab then fails because
        /// Object.Instantiate rejects null.
        /// </summary>
        protected ReplayObjectCreator(GameObject container, GameObject prefab)
        {
            Container = container;
            Prefab = prefab;
        }

        protected GameObject Container { get; private set; }
        private GameObject Prefab { get; set; }

        /// <summary>
        /// Gives the copy the given name and parents it under the container; assigning
        /// transform.parent keeps the copy's world position rather than its local one.
        /// </summary>
        protected GameObject InstantiatePrefab(string name)
        {
            var instantiatedObject = Object.Instantiate(Prefab);
            instantiatedObject.name = name;
            instantiatedObject.transform.parent = Container.transform;
            return instantiatedObject;
        }

        /// <summary>
        /// Adds a new, empty legacy clip to the Animation component already on gameObject; without
        /// that component GetComponent gives null and AddClip fails. ClampForever holds the last
        /// frame after the end, weight 1 gives the state full influence, and frameRate defaults to
        /// 25.
        /// </summary>
        protected static AnimationWithState CreateAnimationClip(GameObject gameObject, string animationClipName, float frameRate = 25)
        {
            AnimationClip animationClip = new AnimationClip
            {
                legacy = true,
                name = animationClipName,
                wrapMode = WrapMode.ClampForever,
                frameRate = frameRate,
            };

            Animation animation = gameObject.GetComponent<Animation>();
            animation.AddClip(animationClip, animationClipName);
            AnimationState animationState = animation[animationClipName];
            animationState.weight = 1;
            return new AnimationWithState(animation, animationState);
        }

        /// <summary>
        /// Gives the clip the length animationLength through a flat curve on the root's
        /// localPosition.x, which pins that x to 0 while the clip plays.
        /// </summary>
        protected static void AddDummyCurveWithLength(UnityEngine.AnimationClip animationClip, float animationLength)
        {
            animationClip.SetCurve(
                    "",
                    typeof(Transform),
                    "localPosition.x",
                    CreateAnimationCurve(new[]
                    {
                        new Keyframe(0, 0),
                        new Keyframe(animationLength, 0),
                    }));
        }

        /// <summary>
        /// Linear and Infinite change the caller's keyframes array in place before the curve is
        /// built. Smooth lets Unity recompute tangents afterwards with weight 0, and Default uses
        /// the keys as given.
        /// </summary>
        protected static AnimationCurve CreateAnimationCurve(Keyframe[] keyframes, KeyframeTangents keyframeTangents = KeyframeTangents.Linear)
        {
            if (keyframeTangents == KeyframeTangents.Linear || keyframeTangents == KeyframeTangents.Infinite)
            {
                for (int i = 0; i < keyframes.Length; i++)
                {
                    switch (keyframeTangents)
                    {
                        case KeyframeTangents.Linear:
                            if (i > 0)
                            {
                                // Linear tangents are the slopes to the neighbouring keys.
                                // Example: keys (0, 0) and (2, 4) give the first key outTangent 2
                                // and the second key inTangent 2. Two keys at the same time divide
                                // by zero and give an infinite or NaN slope.
                                keyframes[i].inTangent = (keyframes[i].value - keyframes[i - 1].value) / (keyframes[i].time - keyframes[i - 1].time);
                            }
                            if (i + 1 < keyframes.Length)
                            {
                                keyframes[i].outTangent = (keyframes[i + 1].value - keyframes[i].value) / (keyframes[i + 1].time - keyframes[i].time);
                            }
                            break;

                        case KeyframeTangents.Infinite:
                            // Infinite tangents on both sides make the curve step, so each value
                            // holds until the next key.
                            keyframes[i].inTangent = float.PositiveInfinity;
                            keyframes[i].outTangent = float.PositiveInfinity;
                            break;
                    }
                }
            }

            AnimationCurve animationCurve = new AnimationCurve(keyframes);
            if (keyframeTangents == KeyframeTangents.Smooth)
            {
                // http://wiki.unity3d.com/index.php?title=Smooth_Spline
                // http://docs.unity3d.com/ScriptReference/AnimationCurve.SmoothTangents.html
                for (int i = 0; i < keyframes.Length; ++i)
                {
                    animationCurve.SmoothTangents(i, 0);
                }
            }
            return animationCurve;
        }

        /// <summary>
        /// Writes x, y and z position curves for the object at positionRelativePath, where empty
        /// means the clip's root, with one key per item at its Time. calculatePosition gets the
        /// item index and can replace trackItems[i].Position; with linear tangents the object moves
        /// in straight segments.
        /// </summary>
        protected void SetupTranslationAnimation(TrackItem[] trackItems, AnimationClip animationClip, string positionRelativePath = "", Func<int, Vector3> calculatePosition = null)
        {
            Keyframe[] posXKeyframes = new Keyframe[trackItems.Length];
            Keyframe[] posYKeyframes = new Keyframe[trackItems.Length];
            Keyframe[] posZKeyframes = new Keyframe[trackItems.Length];

            if (calculatePosition == null)
            {
                calculatePosition = i => trackItems[i].Position;
            }

            for (int i = 0; i < trackItems.Length; i++)
            {
                TrackItem trackItem = trackItems[i];
                Vector3 position = calculatePosition(i);
                posXKeyframes[i] = new Keyframe(trackItem.Time, position.x);
                posYKeyframes[i] = new Keyframe(trackItem.Time, position.y);
                posZKeyframes[i] = new Keyframe(trackItem.Time, position.z);
            }

            animationClip.SetCurve(positionRelativePath, typeof(Transform), "localPosition.x", CreateAnimationCurve(posXKeyframes));
            animationClip.SetCurve(positionRelativePath, typeof(Transform), "localPosition.y", CreateAnimationCurve(posYKeyframes));
            animationClip.SetCurve(positionRelativePath, typeof(Transform), "localPosition.z", CreateAnimationCurve(posZKeyframes));
        }

        protected void SetupRotationAnimation(TrackItem[] trackItems, int framesMultiplier, AnimationClip animationClip, string rotationRelativePath, Func<int, Quaternion> calculateRotation)
        {
            // framesMultiplier keys per track interval, plus one for the last item. Example: 3
            // items with multiplier 4 give 9 keys; key 5 has idx 1, mod 1 and time t1 + (t2 - t1)
            // / 4, and key 8 lands on t2 without reading past the array. A multiplier of 0 throws
            // on the division.
            int overallFrames = framesMultiplier * (trackItems.Length - 1) + 1;
            Keyframe[] quatXKeyframes = new Keyframe[overallFrames];
            Keyframe[] quatYKeyframes = new Keyframe[overallFrames];
            Keyframe[] quatZKeyframes = new Keyframe[overallFrames];
            Keyframe[] quatWKeyframes = new Keyframe[overallFrames];

            Quaternion prevRotation = Quaternion.identity;
            for (int i = 0; i < overallFrames; i += 1)
            {
                int idx = i / framesMultiplier;
                float time = trackItems[idx].Time;
                int mod = i % framesMultiplier;
                if (mod > 0)
                {
                    time += mod * (trackItems[idx + 1].Time - trackItems[idx].Time) / framesMultiplier;
                }

                // Since even if Quaternions q and -q are an equal orientation,
                // different orientations can be represented under .x, .y, .z and .w:
                // http://docs.unity3d.com/ScriptReference/Quaternion.html
                // Animation looks better if Quaternions are done roughly in same direction.
                Quaternion rotation = calculateRotation(i);
                // calculateRotation gets the key index i, not a track index, so it must handle 0
                // to overallFrames - 1. Flip example: after (0, 0, 0, 1), a new (0, 0, 0, -1) is
                // nearer as its negation, so it is stored as (0, 0, 0, 1).
                if (i > 0)
                {
                    Vector4 rot0 = prevRotation.ToVector4();
                    Vector4 rot1 = rotation.ToVector4();
                    Vector4 rot1req = -rot1;
                    if ((rot1 - rot0).sqrMagnitude > (rot1req - rot0).sqrMagnitude)
                    {
                        rotation = rot1req.ToQuaternion();
                    }
                }
                prevRotation = rotation;

                quatXKeyframes[i] = new Keyframe(time, rotation.x);
                quatYKeyframes[i] = new Keyframe(time, rotation.y);
                quatZKeyframes[i] = new Keyframe(time, rotation.z);
                quatWKeyframes[i] = new Keyframe(time, rotation.w);
            }

            animationClip.SetCurve(rotationRelativePath, typeof(Transform), "localRotation.x", CreateAnimationCurve(quatXKeyframes));
            animationClip.SetCurve(rotationRelativePath, typeof(Transform), "localRotation.y", CreateAnimationCurve(quatYKeyframes));
            animationClip.SetCurve(rotationRelativePath, typeof(Transform), "localRotation.z", CreateAnimationCurve(quatZKeyframes));
            animationClip.SetCurve(rotationRelativePath, typeof(Transform), "localRotation.w", CreateAnimationCurve(quatWKeyframes));
        }

        protected void CreateObjectTrack(AnimationWithState animationWithState, TrackItem[] trackItems, string trackRelativePath)
        {
            GameObject trackObject = animationWithState.Animation.transform.Find(trackRelativePath).gameObject;
            CreateTrackMesh(trackObject, trackItems);

            Keyframe[] xKeyframes = new Keyframe[trackItems.Length];
            // Uses the state's current length, so the clip's other curves must already be set; a
            // length of 0 divides by zero. The offset runs from 0.5 at time 0 to 0 at the end:
            // with length 8, time 4 gives 0.25.
            float animationLength = animationWithState.State.length;
            for (int i = 0; i < trackItems.Length; i++)
            {
                TrackItem trackItem = trackItems[i];
                xKeyframes[i] = new Keyframe(trackItem.Time, (float)(0.5 - 0.5 * trackItem.Time / animationLength));
            }
            AnimationClip animationClip = animationWithState.State.clip;
            // The same keys go to two names for the main texture's x offset; in _MainTex_ST, the
            // third component, b, is that offset.
            animationClip.SetCurve(trackRelativePath, typeof(Material), "_MainTex_ST.b", CreateAnimationCurve(xKeyframes));
            animationClip.SetCurve(trackRelativePath, typeof(Material), "_MainTex.offset.x", CreateAnimationCurve(xKeyframes));
        }

        private void CreateTrackMesh(GameObject trackObject, TrackItem[] trackItems)
        {
            // The object's z scale is read as the strip's half-width and then reset to one, so the
            // scale is not applied again on top of the mesh.
            float trackWidth = trackObject.transform.localScale.z;
            trackObject.transform.localScale = Vector3.one;

            Vector3[] vertices = new Vector3[4 * trackItems.Length];
            Vector2[] uv = new Vector2[4 * trackItems.Length];
            // Each segment between neighbouring items gets 12 indices. Zero items make this length
            // negative and throw, and a single item gives no triangles and a 0/0 texture
            // coordinate below.
            int[] triangles = new int[12 * (trackItems.Length - 1)];
            Vector3 prevDirection = Vector3.right;
            for (int i = 0; i < trackItems.Length; i++)
            {
                Vector3 position = trackItems[i].Position;
                if (i + 1 < trackItems.Length)
                {
                    prevDirection = (trackItems[i + 1].Position - position);
                    // Triangles (4i, 4i+4, 4i+1) and (4i+1, 4i+4, 4i+5) face one way, while the
                    // copies at +2 and +3 are wound the other way, so the strip has a face on both
                    // sides.
                    triangles[12 * i] = 4 * i;
                    triangles[12 * i + 1] = 4 * i + 4;
                    triangles[12 * i + 2] = 4 * i + 1;
                    triangles[12 * i + 3] = 4 * i + 1;
                    triangles[12 * i + 4] = 4 * i + 4;
                    triangles[12 * i + 5] = 4 * i + 5;

                    triangles[12 * i + 6] = 4 * i + 2;
                    triangles[12 * i + 7] = 4 * i + 3;
                    triangles[12 * i + 8] = 4 * i + 6;
                    triangles[12 * i + 9] = 4 * i + 3;
                    triangles[12 * i + 10] = 4 * i + 7;
                    triangles[12 * i + 11] = 4 * i + 6;
                }

                // Perpendicular to the segment direction in the XZ plane and scaled to trackWidth.
                // The last item reuses the previous segment's direction, and a zero-length segment
                // gives a zero offset.
                Vector3 nv = new Vector3(prevDirection.z, 0, -prevDirection.x).normalized * trackWidth;

                vertices[4 * i] = position - nv;
                vertices[4 * i + 1] = position + nv;
                vertices[4 * i + 2] = position - nv;
                vertices[4 * i + 3] = position + nv;

                // u runs from 0 to 0.5 along the track. When times are evenly spaced from 0 to the
                // clip length, the offset from CreateObjectTrack makes the item reached at the
                // current time sample u 0.5. Example: with 5 items at times 0, 2, 4, 6 and 8, time
                // 4 gives offset 0.25, and item 2 at u 0.25 samples 0.5.
                float animationCorrection = 0.5f * i / (trackItems.Length - 1);
                uv[4 * i] = new Vector2(animationCorrection, 0);
                uv[4 * i + 1] = new Vector2(animationCorrection, 1);
                uv[4 * i + 2] = new Vector2(animationCorrection, 0);
                uv[4 * i + 3] = new Vector2(animationCorrection, 1);
            }

            Mesh mesh = trackObject.GetComponent<MeshFilter>().mesh;
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.uv = uv;
            mesh.triangles = triangles;
            mesh.RecalculateNormals();
        }

        protected enum KeyframeTangents
        {
            /// <summary>
            /// In and Out tangents set to 0.
            /// </summary>
            Default,
            /// <summary>
            /// If linear then the tangent has been set to match the slope of the curve between the
            /// two adjacent keys (or 0 if there is no previous or next key).
            /// </summary>
            Linear,
            /// <summary>
            /// If smooth then the tangents are automatically calculated to give a smooth curve.
            /// </summary>
            Smooth,
            /// <summary>
            /// If infinite then the curve will form a horizontal asymptote in the direction of
            /// the tangent (i.e. horizontal).
            /// </summary>
            Infinite
        }
    }
}
