/*
 * Builds a team's moving offside marker. The prefab is instantiated under the container and given
 * a clip that slides its "Position" child along x. At each sampled time it moves to the player
 * with the second-highest x, measured toward the goalkeeper's side.
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses;
using NetReplay.XmlClasses.Incidents;
using System;
using System.Linq;
using UnityEngine;

namespace NetReplay.Creators
{
    public class OffsideCreator : ReplayObjectCreator
    {
        public OffsideCreator(GameObject container) : base(container, ResourceWorks.LoadOffsidePrefab())
        {
        }

        public RuntimeOffside InstantiateOffside(Offside offside, Team team)
        {
            RuntimeOffside runtimeOffside = new RuntimeOffside(offside);
            GameObject instantiatedObject = InstantiatePrefab(runtimeOffside.SceneName);

            runtimeOffside.AnimationWithState = CreateAnimationClip(instantiatedObject, "* Transform");
            AnimationClip animationClip = runtimeOffside.AnimationWithState.State.clip;

            // Single throws unless the team has exactly one "GK", and the sign of that player's
            // first track x gives direction. Example: with direction +1 and x values 50, 40 and 30
            // at one time, the line goes to 40. Each time needs at least two items, or First
            // throws.
            var gk = team.Players.Single(x => x.Speciality == "GK");
            int direction = Math.Sign(gk.TrackItems[0].Position.x);
            var coordinateX = team.Players.SelectMany(x => x.TrackItems)
                .GroupBy(x => x.Time)
                .OrderBy(x => x.Key)
                .Select(x => x.OrderByDescending(y => direction * y.Position.x).Skip(1).First())
                .Select(x => new TrackItem(x.Time, new Vector3(x.Position.x, 0, 0)))
                .ToArray();

            SetupTranslationAnimation(coordinateX, animationClip, "Position");
            Debug.Log(runtimeOffside.SceneName);
            Transform xTransform = instantiatedObject.transform.Find("Position/Offside");
            if (direction > 0)
            {
                xTransform.position = new Vector3(5, 0.01f, 0);
                xTransform.rotation = Quaternion.Euler(90, 0, 0);
            }
            else
            {
                xTransform.position = new Vector3(-5, 0.01f, 0);
                xTransform.rotation = Quaternion.Euler(90, 0, 180);
            }
            return runtimeOffside;
        }
    }
}
