/*
 * Builds the animated ball for a match replay from the match's ball track. BallCreator loads the
 * ball prefab through its base creator, instantiates it and gives it one 25 fps animation clip.
 * That clip gets three things: position keys on the "Position" child, rolling rotation on
 * "Position/Rotation" below it, and an object track. The results are returned inside a
 * RuntimeBall.
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.Creators
{
    public class BallCreator : ReplayObjectCreator
    {
        public BallCreator(GameObject container) : base(container, ResourceWorks.LoadBallPrefab())
        {
        }

        public RuntimeBall InstantiateBall(Match match)
        {
            RuntimeBall runtimeBall = new RuntimeBall(match);

            GameObject ballObject = InstantiatePrefab(runtimeBall.SceneName);
            runtimeBall.AnimationWithState = CreateAnimationClip(ballObject, "* Transform + Roll + Track", 25.0f);
            AnimationClip animationClip = runtimeBall.AnimationWithState.State.clip;

            TrackItem[] ballTrackItems = match.BallTrackItems;

            SetupTranslationAnimation(ballTrackItems, animationClip, "Position");
            SetupRollAnimation(ballTrackItems, 20, 0.118f, animationClip, "Position/Rotation");
            CreateObjectTrack(runtimeBall.AnimationWithState, ballTrackItems, "Track");

            return runtimeBall;
        }

        protected void SetupRollAnimation(TrackItem[] trackItems, int framesMultiplier, float rollingRadius,
            AnimationClip animationClip, string rotationRelativePath = "")
        {
            Quaternion rotationQuaternion = Quaternion.identity;

            // The quaternion captured above carries over between calls, so each result depends on
            // the calls arriving once per sample in rising order of i. Sample 0 keeps identity.
            // Sample i uses the segment ending at track item ceil(i / framesMultiplier). With 20,
            // samples 1–20 use items 0→1 and sample 21 uses items 1→2.
            SetupRotationAnimation(trackItems, framesMultiplier, animationClip, rotationRelativePath, i =>
            {
                if (i > 0)
                {
                    int index = i / framesMultiplier;

                    if (i % framesMultiplier > 0)
                        index++;

                    Vector3 currentPosition = trackItems[index].Position;
                    Vector3 previousPosition = trackItems[index - 1].Position;
                    // Height is dropped so that only movement over the ground turns the ball.
                    currentPosition.y = 0.0f;
                    previousPosition.y = 0.0f;
                    Vector3 shiftVector = currentPosition - previousPosition;

                    // Each sample covers one framesMultiplier-th of the segment's ground distance,
                    // turned into degrees of circumference 2πr. With r = 0.118, a segment of about
                    // 0.741 m gives 18° per sample. The axis (z, 0, −x) is up × shift, so the ball
                    // rolls toward its movement.
                    Quaternion addRotation =
                        Quaternion.AngleAxis(
                            360.0f * shiftVector.magnitude / (framesMultiplier * 2 * Mathf.PI * rollingRadius),
                            new Vector3(shiftVector.z, 0.0f, -shiftVector.x));

                    // The increment is multiplied on the left, so it is applied about world axes
                    // after the rotation built so far.
                    rotationQuaternion = addRotation * rotationQuaternion;
                }

                return rotationQuaternion;
            });
        }
    }
}
