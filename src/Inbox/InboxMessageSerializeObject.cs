/*
 * Decodes a serialized inbox text into display text. DeserializePackagePart skips everything up to
 * and including the first '}'. It then takes each following part between its opening character and
 * its '}', decodes it with GetDesirializedPackage, and concatenates the results. For each part,
 * the first character selects the handling: a '#' localization key with optional '|'-separated
 * format arguments, '$' literal text, '|' literal text, '<' verbatim markup, or '§' a country ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Inbox
{
    public struct InboxMessageSerializeObject
    {
        private int messageType;
        private string datapackage;

        public int MessageType { get => messageType; set => messageType = value; }
        public string Datapackage { get => datapackage; set => datapackage = value; }

        public string DeserializePackagePart(string message)
        {
            // Trace for "{hdr}{#phr_a}{$b}": the first '}' sits at index 4, so "{hdr}" is dropped.
            // Then "#phr_a" and "$b" are decoded in turn. The loop stops when only the last part's
            // closing '}' remains, because Length - index is then 2.
            int nextSkripIndex = message.IndexOf('}') - 1;
            string finalMessage = "";
            while (message.Length - nextSkripIndex > 2)
            {
                message = message.Remove(0, nextSkripIndex + 2);
                nextSkripIndex = message.IndexOf('}') - 1;
                // With no '}' left (or one at the very start) there is no part to decode.
                if (nextSkripIndex < 0)
                {
                    break;
                }
                // Substring(1, ...) leaves out the part's opening character and stops just before
                // its '}'.
                finalMessage += GetDesirializedPackage(messageType, message.Substring(1, nextSkripIndex));
            }
            return finalMessage;

        }
        /// <summary>
        /// The loop keeps running only after a '#' key that has arguments. In that case the text is
        /// cut down to start at '|', and the next pass ends through the '|' case, which leaves the
        /// already formatted text unchanged.
        /// </summary>
        private string GetDesirializedPackage(int messageType, string serializedText)
        {
            string realText = "";
            char currentChar;
            List<string> stringsToAdd = new List<string>();
            bool done = false;
            while (!done)
            {
                currentChar = serializedText[0];
                switch (currentChar)
                {
                    case '#':
                        string locaKey;
                        LocalizationManager.Category locaCat;
                        if (serializedText.Contains('|'))
                        {
                            // Trace for "#phr_score|3|#wrds_goals": the arguments are ["3",
                            // "#wrds_goals"]. The second one has category Words (from
                            // "wrds_goals") and key "goals", so it is replaced by its localized
                            // text. "3" stays literal.
                            stringsToAdd = serializedText.Remove(0, serializedText.IndexOf('|') + 1).Split('|').ToList();
                            for (int i = 0; i < stringsToAdd.Count; i++)
                            {
                                string addString = stringsToAdd[i];
                                if (addString.Contains('#') && addString.Contains('_'))
                                {
                                    LocalizationManager.Category locaCatTemp = InboxDataContainer.GetLocaCategory(addString.Remove(0, 1));
                                    stringsToAdd[i] = SettingsService.GetLocalizedText(addString.Remove(0, addString.IndexOf('_') + 1), locaCatTemp);
                                }
                            }

                            // The key is the text between '#' and the first '|', here "phr_score".
                            // That gives category Phrases and lookup key "score".
                            locaKey = serializedText.Substring(1, serializedText.IndexOf('|') - 1);
                            serializedText = serializedText.Remove(0, locaKey.Length + 1);
                        }
                        else
                        {
                            locaKey = serializedText.Remove(0, 1);
                            done = true;
                        }

                        locaCat = InboxDataContainer.GetLocaCategory(locaKey);
                        realText = SettingsService.GetLocalizedText(locaKey.Remove(0, locaKey.IndexOf('_') + 1), locaCat);
                        if (stringsToAdd.Count != 0)
                        {
                            // The arguments fill the {0}, {1}, ... placeholders of the localized
                            // text in order. The list is then cleared.
                            realText = string.Format(realText, stringsToAdd.ToArray());
                            stringsToAdd = new List<string>();
                        }
                        break;
                    case '$':
                        realText = serializedText.Substring(1);
                        done = true;
                        break;
                    case '|':
                        if (realText == "")
                        {
                            // A leading '|' yields the rest as literal text, but only when nothing
                            // has been decoded yet.
                            realText = serializedText.Substring(1);

                        }
                        done = true;
                        break;
                    case '<':
                        // The '<' itself is kept, so the whole part is appended verbatim.
                        realText += serializedText;
                        done = true;
                        break;
                    case '§':
                        // The rest of the part must be a plain integer country ID; int.Parse
                        // throws otherwise.
                        int id = int.Parse(serializedText.Substring(1));
                        realText += SettingsService.GetLocalizedCountryByID(id);
                        done = true;
                        break;
                    default:
                        // Any other first character ends decoding, and whatever text has been
                        // built so far is returned, which may be empty.
                        done = true;
                        break;
                }
            }
            switch ((InboxDataContainer.InboxMessageType)messageType)
            {
                case InboxDataContainer.InboxMessageType.NewSponsorOfferTitle:

                    break;
                case InboxDataContainer.InboxMessageType.TVMoney:

                    break;
                case InboxDataContainer.InboxMessageType.DailyTransferList:

                    break;
                case InboxDataContainer.InboxMessageType.TrainingCampResults:

                    break;
                case InboxDataContainer.InboxMessageType.FinalDrawWmCup:

                    break;
                case InboxDataContainer.InboxMessageType.SportPsychologicalReport:

                    break;
                case InboxDataContainer.InboxMessageType.TrainingPerformanceOfTheWeek:
                    break;
                default:
                    break;
            }
            return realText;
        }
    }

}
