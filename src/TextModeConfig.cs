/*
 * Loads text mode data in Awake: three JSON position dictionaries first, then every configured CSV
 * into Nodes, keyed by row ID. Later calls scan a node's localized phrase for %-tokens.
 * IsRightDelimiterHit assigns the first token to the acting or the other team by action type,
 * GetNodeIDForActionKickerNode picks a node for each side, and GetText replaces each token with a
 * colored kicker last name or the score. Every lookup indexes Nodes directly, so Nodes must be
 * filled first, and unknown IDs throw KeyNotFoundException.
 */
using static Kicker;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class TextModeConfig : MonoBehaviour
{
    /// <summary>
    /// Base file names of the CSVs, loaded in list order; each name is combined with
    /// StreamingAssets/TextModeConfig and _fileEnding.
    /// </summary>
    [SerializeField] List<string> m_TextModeScriptResource = new List<string>();

    /// <summary>
    /// GetTextDelimiter returns this same list instance, so a caller that edits it edits this
    /// field. It holds the same tokens that the goal chance switches in IsRightDelimiterHit accept.
    /// </summary>
    [SerializeField] List<string> KickerTextDelimiter = new List<string>()
    {   "%1", "%2", "%3",
        "%4", "%5", "%6",
        "%7", "%8", "%9",
        "%10", "%12"};

    /// <summary>
    /// Filled by LoadTextModeCSV and keyed by the CSV ID column; 2048 is only the starting
    /// capacity.
    /// </summary>
    public Dictionary<string, TextModeObject> Nodes = new Dictionary<string, TextModeObject>(2048);

    /// <summary>
    /// Grade columns are parsed with de-DE, where the comma is the decimal separator: "1,5" gives
    /// 1.5, while "1.5" gives 15 because '.' is a group separator under NumberStyles.Number.
    /// </summary>
    private static readonly CultureInfo cultureInfo = new CultureInfo("de-DE");

    /// <summary>
    /// Only SetKickerDelimitersForTextmodeObject reads this; GetText and IsRightDelimiterHit
    /// compare literal %-strings.
    /// </summary>
    [SerializeField] private char _textDelimiter = '%';

    /// <summary>
    /// Appended as is to each resource name, so it must carry its own dot: "Goals" with ".csv"
    /// gives Goals.csv.
    /// </summary>
    [SerializeField]
    private string _fileEnding;
    /// <summary>
    /// Scratch buffer reused for each JSON file read in DeserializePositionData.
    /// </summary>
    private string _jsonString;

    /// <summary>
    /// The three dictionaries below stay null until Awake has run DeserializePositionData.
    /// </summary>
    public Dictionary<NewPositions, string> PositionToPositionString
    {
        get { return _positionNamesToPositions; }
    }
    public Dictionary<NewPositions, float> InitialPositionValues
    {
        get { return _initialPositionValues; }
    }
    public Dictionary<NewPositions, NewPositions> CellPositionsHomeToAway
    {
        get { return _cellPositionsHomeToAway; }
    }
    private Dictionary<NewPositions, string> _positionNamesToPositions;
    
    private Dictionary<NewPositions, float> _initialPositionValues;

    private Dictionary<NewPositions, NewPositions> _cellPositionsHomeToAway;

    /// <summary>
    /// Position data loads first. An exception from either call, such as a missing file, leaves the
    /// rest of Awake undone.
    /// </summary>
    private void Awake()
    {
        DeserializePositionData();
        LoadTextModeCSV();
    }

    /// <summary>
    /// Runs after Awake, so Nodes is already filled.
    /// </summary>
    private void Start()
    {
        DebugMessage();
    }

    public void LoadTextModeCSV()
    {
        StringBuilder sb = new StringBuilder();

        // Clearing first lets the method run again without duplicate-key failures left over from a
        // previous load.
        Nodes.Clear();

        for (int i = 0; i < m_TextModeScriptResource.Count; i++)
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, "TextModeConfig", m_TextModeScriptResource[i] + _fileEnding);
            sb.Append("TEXTMODE FILEPATH: " + filePath + " | ");
            // A missing file throws outside the try below, so it leaves the method and later files
            // are not loaded; errors while reading a file are only logged.
            if (!File.Exists(filePath))
            {
                throw new Exception("Textmode csv was not found: " + filePath);
            }
            try
            {
                using (StreamReader sw = new StreamReader(filePath, LocalizationManager.encoding))
                {
                    int lineCount = 0;
                    string[] columns = null;
                    // On an empty file ReadLine returns null, which the whitespace check skips.
                    do
                    {
                        string line = sw.ReadLine();
                        // Blank lines are neither counted nor parsed, so the header is the first
                        // non-blank line.
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            // Splits on ';' only, so a field that contains ';' changes the field
                            // count and the row fails the length check below.
                            string[] values = line.Split(";"[0]);
                            if (lineCount == 0)
                            {
                                columns = values;
                            }
                            else if (columns.Length == values.Length)
                            {
                                // Reached only when the row has as many fields as the header;
                                // other rows are dropped without a warning. Header names become
                                // keys, so a repeated header name throws in ToDictionary, and a
                                // header without a column read below throws KeyNotFoundException;
                                // both end in the catch.
                                Dictionary<string, string> lineData = columns.Zip(values, (key, value) => new { key, value }).ToDictionary(item => item.key, item => item.value);

                                if (string.IsNullOrWhiteSpace(lineData["ID"]))
                                {
                                    Debug.LogWarning($"Line {lineCount} skipped, no ID!");
                                    // continue jumps to the while condition, so a skipped row does
                                    // not increase lineCount.
                                    continue;
                                }

                                // Grade fields use de-DE parsing and morale and duration fields
                                // plain int.TryParse, each falling back to 0 when the text does
                                // not parse. WAHRSCH goes through Convert.ToInt32, which throws on
                                // non-numeric or empty text. POOL "A|B" becomes ["A", "B"].
                                TextModeObject entry = new TextModeObject()
                                {
                                    ID = lineData["ID"],
                                    LokaKey = lineData["LOKAKEY"],
                                    GradeModAttack = float.TryParse(lineData["NOTE (A)"], NumberStyles.Number, cultureInfo, out float gradeAttack) ? gradeAttack : 0,
                                    GradeModDefence = float.TryParse(lineData["NOTE (V)"], NumberStyles.Number, cultureInfo, out float gradeDefence) ? gradeDefence : 0,
                                    MoraleModAttack = int.TryParse(lineData["MORAL (A)"], out int moraleAttack) ? moraleAttack : 0,
                                    MoraleModDefence = int.TryParse(lineData["MORAL (V)"], out int moraleDefence) ? moraleDefence : 0,
                                    Duration = int.TryParse(lineData["PAUSE (MS)"], out int duration) ? duration : 0,
                                    Trigger = lineData["TRIGGER"],
                                    Probability = Convert.ToInt32(lineData["WAHRSCH"]),
                                    Pool = lineData["POOL"].Split("|"[0]).ToList()
                                };

                                // Add throws on a repeated ID. The catch then logs it and the rest
                                // of this file is not read, while the next file still loads.
                                Nodes.Add(entry.ID, entry);
                            }

                            lineCount++;
                        }
                    } while (!sw.EndOfStream);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public List<string> GetTextDelimiter()
    {
        return KickerTextDelimiter;
    }

    /// <summary>
    /// Replaces each token in meAct.KickerDelimiter with the kicker at the same index in
    /// meAct.InvolvedKickers, from the last index to the first, so both lists must match in length
    /// and order.
    /// </summary>
    public string GetText(ME_ActionModule meAct, MatchEngineProcessor mep)
    {
        string returntext = SettingsService.GetLocalizedPhrase(Nodes[meAct.TextID].LokaKey);

        for (int i = meAct.KickerDelimiter.Count -1 ; i >= 0; i--)
        {
            // %15 becomes the score "home : away" instead of a name.
            if (meAct.KickerDelimiter[i] == "%15")
            {
                // Copy of the goal counts, with index 0 for home and 1 for away, so the increment
                // below leaves MatchStats unchanged.
                List<int> tempIntList = new List<int>(mep.LiveMatchDataHandler.MatchStats.Goals);

                // When the latest goal chance did not end in a goal, its team still gets one added
                // in the copy: goals [2, 1] with a missed away chance print "2 : 2".
                if (!mep.LatestGoalChance.ResultIsGoal)
                {
                    tempIntList[mep.LatestGoalChance.Team.IsHomeTeam ? 0 : 1]++;
                }

                returntext = returntext.Replace(meAct.KickerDelimiter[i], tempIntList[0]+" : "+ tempIntList[1].ToString());
            }
            else
            {
                // Replace swaps every occurrence of the token for the last name, wrapped in a rich
                // text color tag for the kicker's team.
                returntext = returntext.Replace(meAct.KickerDelimiter[i], "<color=#"+GetHexColorStringOfTeam(meAct.InvolvedKickers[i].MatchTeam)+">" +
            meAct.InvolvedKickers[i].Kicker.LastName + "</color>");
            }
        }

        return returntext;
    }

    /// <summary>
    /// Splits the localized phrase at each _textDelimiter and keeps the text before the first
    /// space, comma, '!' or '.' of every later piece: "%1 passes to %6." gives "%1" and "%6". Text
    /// before the first delimiter is dropped, and other punctuation such as '?' stays attached to
    /// the token.
    /// </summary>
    public List<string> SetKickerDelimitersForTextmodeObject(string textID)
    {
        List<string> delimiter = new List<string>();

        char[] opponentDelimiter = new char[4] { ' ', ',', '!', '.' };

        string[] temptext = SettingsService.GetLocalizedPhrase(Nodes[textID].LokaKey).Split(_textDelimiter);

        for (int i = 1; i < temptext.Length; i++)
        {
            delimiter.Add(_textDelimiter.ToString() + temptext[i].Split(opponentDelimiter, 2)[0]);
        }

        return delimiter;
    }

    /// <summary>
    /// Returns [node for the acting team, node for the other team]. Each slot holds the last
    /// matching node in the list, or null when none matched. Nodes whose phrase has no tokens are
    /// skipped.
    /// </summary>
    public string[] GetNodeIDForActionKickerNode(List<string> nodes, ME_Action action)
    {
        List<string> tempDelim;

        string[] tempStringArray = new string[2];

        foreach (string node in nodes)
        {
            tempDelim = SetKickerDelimitersForTextmodeObject(node);

            if (tempDelim.Count > 0)
            {
                if (IsRightDelimiterHit(true, tempDelim, action))
                {
                    tempStringArray[0] = node;
                }

                if (IsRightDelimiterHit(false, tempDelim, action))
                {
                    tempStringArray[1] = node;
                }
            }
        }
        return tempStringArray;
    }

    /// <summary>
    /// Only the first delimiter decides, because every branch in the loop returns or throws on the
    /// first pass. The final return true is reached only for an empty list, which
    /// GetNodeIDForActionKickerNode never passes. %15 always gives false.
    /// </summary>
    private bool IsRightDelimiterHit(bool isForActiveteam, List<string> delimiters, ME_Action action)
    {
        foreach (string delimiter in delimiters)
        {
            if (delimiter == "%15")
            {
                return false;
            }

            // Goal chances: %1 to %5 belong to the acting team, and %6 to %10 and %12 to the other
            // team; any other token throws.
            if (action is GoalChanceRecord)
            {
                if (isForActiveteam)
                {
                    switch (delimiter)
                    {
                        case "%1":
                            return true;
                        case "%2":
                            return true;
                        case "%3":
                            return true;
                        case "%4":
                            return true;
                        case "%5":
                            return true;
                        case "%6":
                            return false;
                        case "%7":
                            return false;
                        case "%8":
                            return false;
                        case "%9":
                            return false;
                        case "%10":
                            return false;
                        case "%12":
                            return false;
                        default:
                            throw new Exception("Delimiter: " + delimiter + " is not a possible delimiter");
                    }
                }
                else
                {
                    switch (delimiter)
                    {
                        case "%1":
                            return false;
                        case "%2":
                            return false;
                        case "%3":
                            return false;
                        case "%4":
                            return false;
                        case "%5":
                            return false;
                        case "%6":
                            return true;
                        case "%7":
                            return true;
                        case "%8":
                            return true;
                        case "%9":
                            return true;
                        case "%10":
                            return true;
                        case "%12":
                            return true;
                        default:
                            throw new Exception("Delimiter: " + delimiter + " is not a possible delimiter");
                    }
                }
            }
            // Fouls reverse this: the acting team matches only %6 and the other team only %1.
            // Other tokens return false instead of throwing.
            if (action is FoulRecord)
            {
                if (isForActiveteam)
                {
                    if (delimiter == "%6")
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (delimiter == "%1")
                    {
                        return true;
                    }
                    return false;
                }
            }

            // Injuries: the acting team matches %1 and the other team %6, and any other token
            // gives false.
            if (action is InjuryRecord)
            {
                if (isForActiveteam)
                {
                    if (delimiter == "%1")
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (delimiter == "%6")
                    {
                        return true;
                    }
                    return false;
                }
            }

            // Any action type other than these three throws.
            throw new Exception("No such Action implemented: " + action.GetType().ToString());
        }
        return true;
    }

    /// <summary>
    /// Newtonsoft maps the JSON object keys to NewPositions values. If a file is missing,
    /// File.ReadAllText throws and the dictionaries after it stay null.
    /// </summary>
    private void DeserializePositionData()
    {
        _jsonString = File.ReadAllText(Application.dataPath + "/StreamingAssets/TextModeConfig/PositionDesignNameData.Json");
        _positionNamesToPositions = JsonConvert.DeserializeObject<Dictionary<NewPositions, string>>(_jsonString);

        _jsonString = File.ReadAllText(Application.dataPath + "/StreamingAssets/TextModeConfig/InitialPositionValues.Json");
        _initialPositionValues = JsonConvert.DeserializeObject<Dictionary<NewPositions, float>>(_jsonString);

        _jsonString = File.ReadAllText(Application.dataPath + "/StreamingAssets/TextModeConfig/CellPositionsHomeAway.Json");
        _cellPositionsHomeToAway = JsonConvert.DeserializeObject<Dictionary<NewPositions, NewPositions>>(_jsonString);
    }

    private string GetHexColorStringOfTeam(MatchClubCache team)
    {
        // A team whose club equals the current user's club gets the color from
        // GetEnemyOrUserColor(false), and every other team gets the one from true. ToHtmlStringRGB
        // gives six hex digits without '#', which GetText adds.
        return ColorUtility.ToHtmlStringRGB(team.Club == GameManager.Instance.GetClubOfCurrentUser() ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true));
    }

    private void DebugMessage()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("TextModeConfig:");

        foreach (KeyValuePair<string, TextModeObject> entry in Nodes)
        {
            string loka = entry.Value.LokaKey != "" ? SettingsService.GetLocalizedText(entry.Value.LokaKey, LocalizationManager.Category.Phrases) : "- ";

            sb.Append($"ID: {entry.Key} Text: {loka} GradeAtk: {entry.Value.GradeModAttack} GradeDef: {entry.Value.GradeModDefence} MoraleAtk: {entry.Value.MoraleModAttack} MoraleDef: {entry.Value.MoraleModDefence}" +
                $" Duration: {entry.Value.Duration} Trigger:");
            foreach (char c in entry.Value.Trigger)
            {
                sb.Append(c);
            }
            sb.Append($"Probability: {entry.Value.Probability} Pool: ");
            foreach (string pool in entry.Value.Pool)
            {
                sb.Append(pool);
            }

            sb.Append(Environment.NewLine);
        }
    }

    /// <summary>
    /// Logs as an error each node with a non-empty LokaKey together with its resolved phrase, then
    /// logs "Done"; nodes with an empty key are not listed.
    /// </summary>
    public void CheckForMissingOrFaultyLocaKeys()
    {
        foreach (KeyValuePair<string, TextModeObject> node in Nodes)
        {
            if(node.Value.LokaKey != "")
            Debug.LogError(node.Value.ID+" Key: "+node.Value.LokaKey + " Text: " + SettingsService.GetLocalizedPhrase(node.Value.LokaKey));
        }
        Debug.LogError("Done");
    }
}
