/*
 * Turns a RuntimeHuman into a scene object. InstantiateHuman instantiates the prefab under the
 * human's SceneName and builds its animation clip, then sets hair, skin, uniform texture and name
 * text on children found by fixed paths. The animation step writes position curves on "Position"
 * and facing curves on "Position/Rotation" from the movement track items. It also initializes the
 * prefab's PredefinedAnimationBehavior with the clip state and predefined animations, and adds a
 * track object. Subclasses supply the prefab and call InstantiateHuman; each fixed child path must
 * exist in that prefab, since the lookups use the result directly.
 */
namespace NetReplay.Creators
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using NetReplay.RuntimeModel;
    using NetReplay.XmlClasses.Incidents;
    using System.Linq;
    using NetReplay.XmlClasses;

    public abstract class HumanCreator : ReplayObjectCreator
    {
        protected HumanCreator(GameObject container, GameObject prefab) : base(container, prefab) { }

        protected AnimationWithState InstantiateHuman(RuntimeHuman runtimeHuman, Texture2D team_uniform)
        {
            var human = this.InstantiatePrefab(runtimeHuman.SceneName);

            // Animation is set up before appearance, and its state is what callers store on the
            // runtime object.
            var animationWithState = this.SetupHumanAnimation(human, runtimeHuman);
            this.SetupHumanAppearance(human, runtimeHuman, team_uniform);
            this.SetupHumanName(human, runtimeHuman);

            return animationWithState;
        }

        private AnimationWithState SetupHumanAnimation(GameObject human, RuntimeHuman runtimeHuman)
        {
            var animationWithState = CreateAnimationClip(human, "* Tranform + Track", 25);

            var animationClip = animationWithState.State.clip;

            this.SetupTranslationAnimation(runtimeHuman.HumanArguments.Movements.TrackItems, animationClip, "Position");
            this.SetupLookToNextAnimation(runtimeHuman.HumanArguments.Movements.TrackItems, animationClip, "Position/Rotation");

            // The prefab must carry a PredefinedAnimationBehavior; otherwise GetComponent returns
            // null and this call throws.
            human.GetComponent<PredefinedAnimationBehavior>().Initialize(
                           runtimeHuman.HumanArguments.Name,
                           animationWithState.State,
                           runtimeHuman.HumanArguments.Movements.Animations
                       );

            CreateObjectTrack(animationWithState, runtimeHuman.HumanArguments.Movements.TrackItems, "Track");

            return animationWithState;
        }

        protected void SetupLookToNextAnimation(TrackItem[] trackItems, AnimationClip animationClip, string rotationRelativePath = "")
        {
            // lookVector persists across calls of the lambda, so the last track item, which has no
            // successor, keeps the direction of the step before it, and a single-item track keeps
            // Vector3.forward. A step shorter than 1e-5 faces Vector3.back. Example with positions
            // (0,0,0), (1,0,0), (1,0,0): item 0 faces +x, item 1 has a zero step and faces back,
            // and item 2 keeps that zero vector and also faces back.
            var lookVector = Vector3.forward;
            this.SetupRotationAnimation(trackItems, 1, animationClip, rotationRelativePath, i =>
            {
                if (i < trackItems.Length - 1)
                {
                    lookVector = trackItems[Math.Min(i + 1, trackItems.Length - 1)].Position - trackItems[i].Position;
                }
                return lookVector.magnitude < 1e-5f ? Quaternion.LookRotation(Vector3.back) : Quaternion.LookRotation(lookVector);
            });
        }

        private void SetupHumanAppearance(GameObject human, RuntimeHuman runtimeHuman, Texture2D team_uniform)
        {
            this.SetupHumanHair(human, runtimeHuman);
            this.SetupHumanSkin(human, runtimeHuman);
            this.SetupHumanUniform(human, runtimeHuman, team_uniform);
        }

        private void SetupHumanHair(GameObject human, RuntimeHuman runtimeHuman)
        {
            // Maps each addon name to its hair mesh under the head bone.
            var dict = new Dictionary<string, GameObject>();

            dict.Add("braids", human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_braids").gameObject);
            dict.Add("hair",   human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_hair"  ).gameObject);
            dict.Add("long",   human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_long"  ).gameObject);
            dict.Add("longhoop", human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_longhoop").gameObject);
            dict.Add("mohawk", human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_mohawk").gameObject);
            dict.Add("short",  human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_short" ).gameObject);
            dict.Add("tail", human.transform.Find("Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_tail").gameObject);

            // TryGetValue leaves hair null for an addon that is not in the map, and a null Addon
            // skips the lookup.
            GameObject hair = null;
            if (runtimeHuman.HumanArguments.Addon != null)
            {
                dict.TryGetValue(runtimeHuman.HumanArguments.Addon, out hair);
            }
            
            // Every mesh except the chosen one is turned off; the chosen one keeps whatever active
            // state the prefab gives it.
            foreach (var item in dict.Values)
            {
                if (item != hair)
                    item.SetActive(false);
            }
            // "bald" has no mesh in the map, so all hair ends up off and no warning is logged.
            if (runtimeHuman.HumanArguments.Addon == "bald")
                return;
            
            if (hair == null)
            {
                Debug.LogWarningFormat("Hair not supported: hair=\"{0}\" addon=\"{1}\".", runtimeHuman.HumanArguments.Hair, runtimeHuman.HumanArguments.Addon);
                return;
            }

            {
                // The normal map name is derived from Hair: the text from the first underscore up
                // to the second is cut out, then "NM" is inserted before the last dot. Example:
                // "a_b_c.png" becomes "a_c.png", then "a_cNM.png". With fewer than two underscores
                // the cut is skipped, and with no dot no "NM" is added.
                var s = runtimeHuman.HumanArguments.Hair;
                hair.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", ResourceWorks.LoadPlayerHairTexture(s));
                int iu = s.IndexOf("_", StringComparison.InvariantCulture);
                if (iu >= 0)
                {
                    int iu2 = s.IndexOf("_", iu + 1, StringComparison.InvariantCulture);
                    if (iu2 >= 0)
                    {
                        s = s.Substring(0, iu) + s.Substring(iu2);
                    }
                }
                int ir = s.LastIndexOf(".", StringComparison.InvariantCulture);
                if (ir >= 0)
                {
                    s = s.Substring(0, ir) + "NM" + s.Substring(ir);
                }
                hair.GetComponent<MeshRenderer>().material.SetTexture("_BumpMap", ResourceWorks.LoadPlayerHairTexture(s));
            }
        }
        
        private void SetupHumanSkin(GameObject human, RuntimeHuman runtimeHuman)
        {
            // Single throws unless exactly one material name starts with "skin".
            var skin = human.transform.Find("Position/Rotation/Player/PlayerSkin").GetComponent<SkinnedMeshRenderer>().materials.Single(x => x.name.StartsWith("skin"));
            {
                var tex = ResourceWorks.LoadPlayerSkinTexture(runtimeHuman.HumanArguments.SkinTexture);
                skin.SetTexture("_MainTex", tex);
            }
        }

        private Color AOverB(Color a, Color b)
        {
            // Porter-Duff "over" operator.
            var bWeight = (1 - a.a) * b.a;
            var aPre = a.a * a.r + bWeight * b.r;
            var agPre = a.a * a.g + bWeight * b.g;
            var abPre = a.a * a.b + bWeight * b.b;
            var aaPre = a.a + bWeight;

            return new Color(aPre / aaPre, agPre / aaPre, abPre / aaPre, aaPre);
        }

        private void SetupHumanUniform(GameObject human, RuntimeHuman runtimeHuman, Texture2D team_uniform)
        {
            // The texture goes on the one material whose name starts with "uniform_number"; Single
            // throws on none or on several.
            var uniform_number = human.transform.Find("Position/Rotation/Player/PlayerSkin").GetComponent<SkinnedMeshRenderer>().materials.Single(x => x.name.StartsWith("uniform_number"));
            
            Texture2D tex;
            // A team texture passed by the caller wins over the human's own UniformTexture.
            if (team_uniform == null)
            {
                tex = ResourceWorks.LoadPlayerUniformTexture(runtimeHuman.HumanArguments.UniformTexture);
            }
            else
            {
                tex = team_uniform;
            }
            uniform_number.SetTexture("_MainTex", tex);
        }

        private void PaintRect(Texture2D tex, Texture2D data, int x1, int y1, int w1, int h1, Color s)
        {
            var colors = data.GetPixels(x1, y1, w1, h1);
            for (int i = 0; i < colors.Length; i++)
            {
                var color = colors[i];
                color = s * color;
                colors[i] = color;
            }
            tex.SetPixels(x1, y1, w1, h1, colors);
        }

        private void SetupHumanName(GameObject human, RuntimeHuman runtimeHuman)
        {
            // The prefab's Position/Name TextMesh shows ShortName.
            var name = human.transform.Find("Position/Name").gameObject.GetComponent<TextMesh>();
            name.text = runtimeHuman.HumanArguments.ShortName;
        }
    }
}
