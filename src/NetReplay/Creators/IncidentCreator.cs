/*
 * Turns a parsed incident into a playable replay: a RuntimeIncident is filled with teams, players
 * in uniform textures tinted per team, a referee, a ball and cameras, then with effects, at most
 * one camera preset and an end-of-replay animation event. InstantiateIncident fixes the order of
 * these steps. Replay objects come first because SetupPresets looks up the cameras they add, and
 * effects come before presets because each preset receives runtimeIncident.Effects. Each kind of
 * object is built by a sub-creator on the same container, and the incident data is changed in
 * place (player short names, preset game marks).
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses.Incidents;
using System.Linq;
using UnityEngine;

namespace NetReplay.Creators
{
    public class IncidentCreator : ReplayObjectCreator
    {
        private readonly PlayerCreator _playerCreator;
        private readonly GKCreator _gkCreator;
        private readonly RefereeCreator _refereeCreator;
        private readonly BallCreator _ballCreator;
        private readonly OffsideCreator _offsideCreator;
        private readonly CameraCreator _cameraCreator;
        private readonly EffectCreator _effectCreator;

        public IncidentCreator(GameObject container) : base(container, null)
        {
            _playerCreator = new PlayerCreator(container);
            _gkCreator = new GKCreator(container);
            _refereeCreator = new RefereeCreator(container);
            _ballCreator = new BallCreator(container);
            _offsideCreator = new OffsideCreator(container);
            _cameraCreator = new CameraCreator(container);
            _effectCreator = new EffectCreator(container);
        }

        /// <summary>
        /// color1_* and color2_* are the two team color sets; in each set, positions 1 to 3 tint
        /// outfield players and positions 4 to 6 tint goalkeepers. scorerName becomes the scorer's
        /// short name, playerMarkColor goes only to the effects, and showTrack, showCircles and
        /// cameraID only affect the preset.
        /// </summary>
        public RuntimeIncident InstantiateIncident(Incident incident, string onEndAnimationMethodName, Color color1_1, Color color1_2, Color color1_3, Color color1_4, Color color1_5, Color color1_6, Color color2_1, Color color2_2, Color color2_3, Color color2_4, Color color2_5, Color color2_6, Color playerMarkColor, string scorerName, bool showTrack = true, bool showCircles = true, bool scoreFirst = true, int cameraID = 0)
        {
            RuntimeIncident runtimeIncident = new RuntimeIncident(incident);
            InstantiateReplayObjects(runtimeIncident, color1_1, color1_2, color1_3, color1_4, color1_5, color1_6, color2_1, color2_2, color2_3, color2_4, color2_5, color2_6, scorerName, scoreFirst);
            _effectCreator.InstantiateEffects(runtimeIncident, playerMarkColor);
            SetupPresets(runtimeIncident, showTrack, showCircles, cameraID);
            SetupEndAnimationEvent(runtimeIncident, onEndAnimationMethodName);
            return runtimeIncident;
        }

        /// <summary>
        /// Multiplies each pixel of the w1 by h1 block at (x1, y1) in data by s, channel by
        /// channel, and writes it to the same block of tex; Apply is left to the caller. Example:
        /// (0.8, 0.8, 0.8, 1) times s = (1, 0.5, 0, 1) gives (0.8, 0.4, 0, 1).
        /// </summary>
        private void PaintRect(Texture2D tex, Texture2D data, int x1, int y1, int w1, int h1, Color s)
        {
            Color[] _data = data.GetPixels(x1, y1, w1, h1);
            for (int i = 0; i < _data.Length; i++)
            {
                Color lightningColor = _data[i];
                lightningColor = s * lightningColor;
                _data[i] = lightningColor;
            }

            tex.SetPixels(x1, y1, w1, h1, _data);
        }

        /// <summary>
        /// Missing teams or missing cameras end this method early with a warning. Missing teams
        /// also skip the referee, ball and cameras, yet InstantiateIncident still goes on to
        /// effects, presets and the end event.
        /// </summary>
        private void InstantiateReplayObjects(RuntimeIncident runtimeIncident, Color color1_1, Color color1_2, Color color1_3, Color color1_4, Color color1_5, Color color1_6, Color color2_1, Color color2_2, Color color2_3, Color color2_4, Color color2_5, Color color2_6, string scorerName, bool scoreFirst = true, int cameraID = 0)
        {
            // Match
            Match match = runtimeIncident.Incident.Match;

            // Teams & Players
            if (match.Teams == null)
            {
                Debug.LogWarningFormat("No teams specified!");
                return;
            }

            // Both passes count every team, with or without players, so the scorer's index from
            // the first pass names the same team in the second.
            int teamCount = 0;
            // Stays 0 if no player matches Authorid, which makes the first team the scorer's; with
            // several matches, the team of the last match wins.
            int scorerTeam = 0;
            int scorerId = runtimeIncident.Incident.Authorid;
            foreach (Team team in match.Teams)
            {
                // A team with no players is skipped here and reported in the second pass.
                if (team.Players == null)
                {
                    teamCount++;
                    continue;
                }
                foreach (Player player in team.Players)
                {
                    if (player.PlayerId == scorerId)
                    {
                        scorerTeam = teamCount;
                        // Only the scorer gets a name; every other ShortName is set to an empty
                        // string.
                        player.ShortName = scorerName;
                    }
                    else
                    {
                        player.ShortName = "";
                    }
                }
                teamCount++;
            }

            teamCount = 0;
            foreach (Team team in match.Teams)
            {
                RuntimeTeam runtimeTeam = new RuntimeTeam(team);
                runtimeIncident.Teams.Add(runtimeTeam);

                if (team.Players == null)
                {
                    Debug.LogWarningFormat("No players specified in team with Id='{0}'!", team.TeamId);
                    teamCount++;
                    continue;
                }

                // The scorer's team takes color1_* and every other team takes color2_*. Example:
                // with teams A and B and the scorer in B, A gets color2_1 to color2_6 and B gets
                // color1_1 to color1_6.
                Color ccal1 = teamCount == scorerTeam ? color1_1 : color2_1;
                Color sot1 = teamCount == scorerTeam ? color1_2 : color2_2;
                Color hat1 = teamCount == scorerTeam ? color1_3 : color2_3;
                Color ccal2 = teamCount == scorerTeam ? color1_4 : color2_4;
                Color sot2 = teamCount == scorerTeam ? color1_5 : color2_5;
                Color hat2 = teamCount == scorerTeam ? color1_6 : color2_6;

                // scoreFirst false swaps the sets: the scorer's team gets color2_* and the others
                // get color1_*.
                if (scoreFirst == false)
                {
                    ccal1 = teamCount == scorerTeam ? color2_1 : color1_1;
                    sot1 = teamCount == scorerTeam ? color2_2 : color1_2;
                    hat1 = teamCount == scorerTeam ? color2_3 : color1_3;
                    ccal2 = teamCount == scorerTeam ? color2_4 : color1_4;
                    sot2 = teamCount == scorerTeam ? color2_5 : color1_5;
                    hat2 = teamCount == scorerTeam ? color2_6 : color1_6;
                }

                // Outfield texture, created new for each team. The whole 1024 by 1024 source is
                // tinted with ccal1, then the 320 pixel squares at the bottom corners are
                // repainted with hat1 and the 326 pixel squares at the top corners with sot1
                // (Unity pixel rows start at the bottom). Later calls overwrite earlier ones, so
                // the order matters.
                Texture2D dres = new Texture2D(1024, 1024);
                Texture2D sourceTexture;
                sourceTexture = ResourceWorks.LoadPlayerUniformTexture("dummy.jpg");

                PaintRect(dres, sourceTexture, 0, 0, 1024, 1024, ccal1);
                PaintRect(dres, sourceTexture, 0, 0, 320, 320, hat1);
                PaintRect(dres, sourceTexture, 704, 0, 320, 320, hat1);
                PaintRect(dres, sourceTexture, 0, 698, 326, 326, sot1);
                PaintRect(dres, sourceTexture, 698, 698, 326, 326, sot1);
                dres.Apply();

                // Goalkeeper texture, with the same layout and the _2 colors.
                Texture2D dres2 = new Texture2D(1024, 1024);
                PaintRect(dres2, sourceTexture, 0, 0, 1024, 1024, ccal2);
                PaintRect(dres2, sourceTexture, 0, 0, 320, 320, hat2);
                PaintRect(dres2, sourceTexture, 704, 0, 320, 320, hat2);
                PaintRect(dres2, sourceTexture, 0, 698, 326, 326, sot2);
                PaintRect(dres2, sourceTexture, 698, 698, 326, 326, sot2);
                dres2.Apply();

                foreach (Player player in team.Players)
                {
                    // Only the exact speciality "GK" gets the goalkeeper creator, the _2 colors
                    // and dres2; all other players get the _1 colors and dres.
                    if (player.Speciality == "GK")
                        runtimeTeam.Players.Add(_gkCreator.InstantiateGK(team, player, ccal2, sot2, hat2, dres2));
                    else
                        runtimeTeam.Players.Add(_playerCreator.InstantiatePlayer(team, player, ccal1, sot1, hat1, dres));
                }

                teamCount++;
            }

            // Referee
            if (match.Referee != null)
            {
                runtimeIncident.Referee = _refereeCreator.InstantiateReferee(match);
            }

            // Ball
            if (match.BallTrack != null)
            {
                runtimeIncident.Ball = _ballCreator.InstantiateBall(match);
            }

            // Cameras
            if (match.Cameras == null)
            {
                // Returning here leaves the incident with no cameras. SetupPresets then adds no
                // preset.
                Debug.LogWarningFormat("No cameras specified!");
                return;
            }

            Rect rect = new Rect(0.25f, 0.25f, 0.50f, 0.50f);

            foreach (IncidentCamera camera in match.Cameras)
            {
                runtimeIncident.Cameras.Add(_cameraCreator.InstantiateCamera(camera, rect));
            }
        }

        private void SetupPresets(RuntimeIncident runtimeIncident, bool showTrack = true, bool showCircles = true, int cameraID = 0)
        {
            if (runtimeIncident.Incident.Match.Preset == null || runtimeIncident.Incident.Match.Preset.PresetCameraSequence == null)
            {
                Debug.LogWarningFormat("No camera presets specified!");
                return;
            }

            // Single throws unless exactly one preset is named "cTop". It is needed even when
            // another preset is chosen, because its game marks go to the chosen one.
            PresetCamera pc1 = runtimeIncident.Incident.Match.Preset.PresetCameraSequence.Single(x => x.Name == "cTop");


            // Hiding a mark renames its Type to "noeffect" in the preset data; Single throws if
            // that mark is missing or listed twice.
            if (showTrack == false)
            {
                PresetCameraEffectsGameMark EGM1 = pc1.Effects.GameMarks.Single(x => x.Type == "ball track");
                EGM1.Type = "noeffect";
            }
            if (showCircles == false)
            {
                PresetCameraEffectsGameMark EGM2 = pc1.Effects.GameMarks.Single(x => x.Type == "circles player");
                EGM2.Type = "noeffect";
            }

            int index = cameraID;
            // cameraID indexes the preset sequence, not the incident cameras; 0 picks the first
            // preset, and an index past the end makes ElementAt throw.
            PresetCamera presetCamera = runtimeIncident.Incident.Match.Preset.PresetCameraSequence.ElementAt(index);
            Debug.LogFormat("Camera '{0}' selected", presetCamera.Name);

            string cameraName = presetCamera.Object;
            var cameras = runtimeIncident.Cameras.Where(x => x.IncidentCamera.Name == cameraName).ToList();
            // With no match, no preset is added. With several matches, the
            // first one is used.
            if (cameras.Count == 0)
            {
                Debug.LogWarningFormat("Camera '{0}' has not found for preset '{1}'!", cameraName, presetCamera.Name);
                return;
            }
            if (cameras.Count > 1) Debug.LogWarningFormat("{1} cameras named '{0}' have found for preset '{2}'!", cameraName, cameras.Count, presetCamera.Name);

            // The chosen preset takes the "cTop" game marks, so the track and circle switches
            // above apply whichever preset is selected.
            presetCamera.Effects.GameMarks = pc1.Effects.GameMarks;

            runtimeIncident.Presets.Add(new RuntimePreset(presetCamera, cameras[0], runtimeIncident.Effects));
        }

        private void SetupEndAnimationEvent(RuntimeIncident runtimeIncident, string onEndAnimationMethodName)
        {
            // The clip lives on the container, which therefore needs an Animation component, and
            // the event calls the named method on that object's scripts. The flat curve from 0 to
            // animationLength gives the clip that length, so the event lands on its end, and it
            // holds the container's local x at 0 while the clip plays.
            AnimationWithState animationWithEvent = CreateAnimationClip(Container, "* End animation event");
            UnityEngine.AnimationClip animationClip = animationWithEvent.State.clip;
            float animationLength = runtimeIncident.AnimationLength;
            AddDummyCurveWithLength(animationClip, animationLength);

            AnimationEvent events = new AnimationEvent
            {
                time = animationLength,
                functionName = onEndAnimationMethodName,
            };
            EvtaTro.UnityExtensions.Utilities.UnityHelper.AddEvents(animationClip, new[] { events });

            runtimeIncident.AnimationWithState = animationWithEvent;
        }
    }
}
