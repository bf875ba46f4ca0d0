/*
 * Saves and loads editor moves as indented JSON files laid out as
 * root/category/startSituation/name.json. The root sits under streaming assets and is named after
 * the current user's club. Saving uses a resolver that writes only x, y and z of each Vector3 and
 * writes enums as names. Loading reads a file with default settings, then links each frame's
 * kickers to the kickers of the frame before. The FrameKickerData position properties read through
 * these links, so a loaded move must be linked before its positions are used. FrameData groups the
 * kickers of one situation with its pass data, and Move is a named, ordered list of these frames.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Linq;
using Enums.Tactics.Move;

namespace MoveEditor
{
#nullable enable

    #region [Class] MoveEditorSerializer

    public static class MoveEditorSerializer
    {
        #region Public Methods

        /// <summary>
        /// Coroutine that writes every move of the current user, yielding one frame after each file
        /// so large sets don't stall a frame. Only the current user's moves are written, as the
        /// files go to the current user's root.
        /// </summary>
        public static IEnumerator SerializeMoveSet()
        {
            // The Where keeps only the entry keyed by the current user. The nesting below is user,
            // then category, then start situation, then a list of moves, and SaveMove turns the
            // category and situation keys into folder names.
            foreach (var moveSetOfUser in GameManager.Instance.Data.MoveSetPerUser.Where(x => x.Key == GameManager.Instance.GetCurrentUser()))
            {
                foreach (var movesPerCategory in moveSetOfUser.Value)
                {
                    foreach (var movesPerStartSituation in movesPerCategory.Value)
                    {
                        foreach (var move in movesPerStartSituation.Value)
                        {
                            SaveMove(move, movesPerCategory.Key, movesPerStartSituation.Key);
                            yield return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes name.json from the category/situation folder and does nothing if it is missing.
        /// Building the path calls GetRootDirectory, which creates the root folder as a side
        /// effect.
        /// </summary>
        public static void DeleteFile(Category category, StartSituation startSituation, string fileName)
        {
            var file = Path.Combine(GetSaveDirectoryPath(category, startSituation), fileName + ".json");
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public static void SaveMove(Move data, Category category, StartSituation startSituation)
        {

            // Creates the category/situation folder on the first save there. CreateDirectory also
            // builds any missing intermediate levels.
            if (!Directory.Exists(GetSaveDirectoryPath(category, startSituation)))
            {
                Directory.CreateDirectory(GetSaveDirectoryPath(category, startSituation));
            }

            // The file name is the move's Name plus ".json", so two moves with the same name in
            // one category and situation write the same file, and the later one replaces the
            // earlier.
            var path = GetSaveFilePath(category, startSituation, data.Name);
            // NullValueHandling.Include writes a null _startPosition or _endPosition as null, and
            // a null position is what marks it as derived from the previous kicker or from the
            // start.
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Include,
                ContractResolver = new Vector3XYZOnlyContractResolver()
            };
            var serializer = JsonSerializer.Create(settings);
            // With StringEnumConverter, enum values are written as their member names rather than
            // numbers.
            serializer.Converters.Add(new StringEnumConverter());

            // The using declarations dispose the JsonWriter and then the StreamWriter when the
            // method ends, which flushes the file. StreamWriter(path) overwrites an existing file.
            using var sw = new StreamWriter(path);
            using JsonWriter writer = new JsonTextWriter(sw);

            // The kicker's private nullable fields are written because they carry [JsonProperty],
            // while the [JsonIgnore] properties, including the previous-kicker link, are left out.
            serializer.Serialize(writer, data);
        }

        /// <summary>
        /// Enum ToString gives the member names, so category A and situation B map to root/A/B.
        /// </summary>
        public static string GetSaveDirectoryPath(Category category, StartSituation startSituation)
        {
            return Path.Combine(GetRootDirectory(), category.ToString(), startSituation.ToString());
        }


        /// <summary>
        /// Unlike the save root, this folder is not per user. Each subfolder of
        /// streamingAssets/ExportedMoveSets is one exported set, named by its folder.
        /// </summary>
        public static string GetExportDirectoryPath()
        {
            return Path.Combine(Application.streamingAssetsPath, "ExportedMoveSets");
        }

        /// <summary>
        /// The folder name joins the coach's first name, last name and club ID with no separator,
        /// e.g. "F" + "L" + 7 gives "FL7". The folder is created if missing, so every path helper
        /// here touches the disk.
        /// </summary>
        public static string GetRootDirectory()
        {
            Club club = GameManager.Instance.GetClubOfCurrentUser();
            var path = Path.Combine(Application.streamingAssetsPath, club.Coach.FirstName + club.Coach.LastName + club.ID, "MoveSets");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public static string GetSaveFilePath(Category category, StartSituation startSituation, string fileName)
        {
            return Path.Combine(GetRootDirectory(), category.ToString(), startSituation.ToString(), fileName + ".json");
        }

        /// <summary>
        /// Renames within the same category/situation folder, and nothing happens if the current
        /// file is missing. File.Move throws if a file with the new name already exists.
        /// </summary>
        public static void RenameMoveVariantFile(Category category, StartSituation startSituation, string currentName, string newName)
        {
            string existingFilePath = Path.Combine(GetSaveDirectoryPath(category, startSituation), currentName + ".json");

            if (File.Exists(existingFilePath))
            {
                string newFilePath = Path.Combine(GetSaveDirectoryPath(category, startSituation), newName + ".json");
                File.Move(existingFilePath, newFilePath);
            }
        }

        /// <summary>
        /// Private fields are filled because of their [JsonProperty] attributes. The kicker links
        /// are then rebuilt, since they are not stored in the file.
        /// </summary>
        public static Move LoadMove(string path)
        {
            var move = JsonConvert.DeserializeObject<Move>(File.ReadAllText(path));
            CreateReferencesBetweenSituationKickerDatas(move);
            return move;
        }

        /// <summary>
        /// Reads streamingAssets/DefaultMoveSetStartSituations/&lt;situation&gt;.json and replaces
        /// its Name with the situation's name, so a later SaveMove writes &lt;situation&gt;.json.
        /// </summary>
        public static Move LoadDefaultMoveSet(StartSituation startSituation)
        {
            var move = JsonConvert.DeserializeObject<Move>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "DefaultMoveSetStartSituations", startSituation.ToString() + ".json")));
            move.Name = startSituation.ToString();
            CreateReferencesBetweenSituationKickerDatas(move);
            return move;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// From the second frame on, kicker j's PreviousSituationKickerData is set to kicker j of
        /// the frame before. Kickers are therefore matched by index, so every frame must list them
        /// in the same order. The first frame's kickers get no link here. A null frame is skipped,
        /// which also leaves the frame after it unlinked.
        /// </summary>
        private static void CreateReferencesBetweenSituationKickerDatas(Move moveSet)
        {
            for (int i = 1; i < moveSet.Situations.Count; i++)
            {
                FrameData previous = moveSet.Situations[i - 1];
                FrameData current = moveSet.Situations[i];

                if (previous != null && current != null)
                {
                    for (int j = 0; j < current.KickerList.Count; j++)
                    {
                        current.KickerList[j].PreviousSituationKickerData = previous.KickerList[j];
                    }
                }
            }
        }

        #endregion

        #region [Class] Vector3XYZOnlyContractResolver

        /// <summary>
        /// Besides x, y and z, Vector3 exposes computed public properties such as magnitude and
        /// normalized. This filter keeps only the three components in the output.
        /// </summary>
        private class Vector3XYZOnlyContractResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(System.Type type, MemberSerialization memberSerialization)
            {
                IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);

                if (type == typeof(Vector3))
                {
                    properties = properties.Where(p => p.PropertyName == "x" || p.PropertyName == "y" || p.PropertyName == "z").ToList();
                }

                return properties;
            }
        }

        #endregion

        #region [Class] FrameKickerData

        /// <summary>
        /// One kicker's positions in one frame, chained to the same kicker in the previous frame so
        /// that consecutive frames share a boundary point.
        /// </summary>
        public class FrameKickerData
        {
            public FrameKickerData(MoveEditorSerializer.FrameKickerData previousSituationKickerData)
            {
                PreviousSituationKickerData = previousSituationKickerData;
            }

            /// <summary>
            /// Null means the start is not stored here and is read as the previous kicker's end.
            /// </summary>
            [JsonProperty]
            private Vector3? _startPosition;

            [JsonIgnore]
            public Vector3 StartPosition
            {
                get
                {
                    if (_startPosition == null)
                    {
                        return PreviousSituationKickerData.EndPosition;
                    }
                    return _startPosition.Value;
                }
                // With a predecessor, setting the start moves the predecessor's end instead, and
                // this kicker's own field stays as it is. This keeps the end of one frame equal to
                // the start of the next.
                set
                {
                    if (PreviousSituationKickerData == null)
                    {
                        _startPosition = value;
                    }
                    else
                    {
                        PreviousSituationKickerData.EndPosition = value;
                    }
                }
            }

            /// <summary>
            /// Null means the kicker does not move in this frame, so its end reads as its start.
            /// </summary>
            [JsonProperty]
            private Vector3? _endPosition;

            [JsonIgnore]
            public Vector3 EndPosition
            {
                get
                {
                    if (_endPosition == null)
                    {
                        return StartPosition;
                    }
                    return _endPosition.Value;
                }
                // Setting the end equal to the current start stores null, so the end then follows
                // later changes of the start. Example: the start is (1,0,0) and the end is set to
                // (1,0,0), which stores null; if the start later becomes (2,0,0), the end reads
                // (2,0,0).
                set
                {
                    if (StartPosition == value)
                    {
                        _endPosition = null;
                    }
                    else
                    {
                        _endPosition = value;
                    }
                }
            }

            /// <summary>
            /// Not serialized; CreateReferencesBetweenSituationKickerDatas rebuilds it after load.
            /// </summary>
            [JsonIgnore]
            public FrameKickerData PreviousSituationKickerData { get; set; }
        }

        #endregion

        #region [Class] FrameData

        public class FrameData
        {
            public List<FrameKickerData> KickerList;
            public int PassReceivingKickerID;
            public int BallControllingKickerID;
            public Vector3 PassPosition;

            /// <summary>
            /// Returns true when the two frames match; it does not compare for ordering. Kickers
            /// are compared by their derived positions, so the frames' links matter. Only indexes
            /// present in both lists are checked, so with 3 and 2 kickers and the first two equal
            /// the result is true. Unity's Vector3 == treats nearly equal vectors as equal.
            /// </summary>
            public bool CompareTo(MoveEditorSerializer.FrameData data)
            {
                if (PassReceivingKickerID != data.PassReceivingKickerID)
                {
                    return false;
                }
                if (BallControllingKickerID != data.BallControllingKickerID)
                {
                    return false;
                }
                if (PassPosition != data.PassPosition)
                {
                    return false;
                }
                for (int i = 0; i < KickerList.Count && i < data.KickerList.Count; i++)
                {
                    if (KickerList[i].StartPosition != data.KickerList[i].StartPosition)
                    {
                        return false;
                    }
                    if (KickerList[i].EndPosition != data.KickerList[i].EndPosition)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #endregion

        #region [Class] Move

        /// <summary>
        /// Situations is the ordered list of frames, and that order determines which kicker links
        /// to which.
        /// </summary>
        public class Move
        {
            public string Name;
            public List<FrameData> Situations;
        }

        #endregion
    }

    #endregion
}
