using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace DorlaRen
{
    /// <summary>
    /// Draws random names from the name lists in StreamingAssets/Names/Names.json. The file maps a
    /// country ID (or "Default") to one list of names per NameType; a country without a list of a
    /// kind uses the default list of that kind.
    /// </summary>
    public static class NameGenerator
    {
        private const string DefaultKey = "Default";

        private static Dictionary<string, Dictionary<NameType, List<string>>> names;

        private static Dictionary<string, Dictionary<NameType, List<string>>> Names
        {
            get
            {
                if (names == null)
                {
                    string filePath = Path.Combine(Application.streamingAssetsPath, "Names", "Names.json");
                    names = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<NameType, List<string>>>>(File.ReadAllText(filePath));
                }
                return names;
            }
        }

        /// <summary>
        /// Returns a random name of the given kinds for the country; with several flags set, every
        /// name of every kind is equally likely. Returns an empty string when no list has a name.
        /// </summary>
        public static string GetRandomName(int countryID, NameType type)
        {
            Names.TryGetValue(countryID.ToString(), out Dictionary<NameType, List<string>> countryNames);
            Names.TryGetValue(DefaultKey, out Dictionary<NameType, List<string>> defaultNames);

            List<string> candidates = new List<string>();
            foreach (NameType kind in Enum.GetValues(typeof(NameType)))
            {
                if ((type & kind) == 0)
                {
                    continue;
                }

                if (countryNames != null && countryNames.TryGetValue(kind, out List<string> list) && list.Count > 0)
                {
                    candidates.AddRange(list);
                }
                else if (defaultNames != null && defaultNames.TryGetValue(kind, out list))
                {
                    candidates.AddRange(list);
                }
            }

            if (candidates.Count == 0)
            {
                return "";
            }

            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
    }
}
