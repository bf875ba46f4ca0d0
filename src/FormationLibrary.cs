/*
 * Registers formation prefabs grouped by play style and gives each one a numeric FormationID taken
 * from the digits in its name. It builds empty LineUps from a prefab's PlaceholderLib children,
 * using their positions and local coordinates, and adds benchCount empty bench slots. Awake fills
 * the lookup maps that every other method reads, so none of them work before it runs. It also
 * compares a lineup's layout against its prefab and counts placeholders per position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Struct with default equality over its one field, so two IDs with the same number act as the same
/// dictionary key.
/// </summary>
public struct FormationID
{
    public int ID { get; private set; }

    public FormationID(int id)
    {
        ID = id;
    }
}

public class FormationLibrary : MonoBehaviour
{
    [SerializeField] int benchCount;
    /// <summary>
    /// A prefab listed under several play styles is registered once in Awake, under the first entry
    /// that lists it.
    /// </summary>
    [SerializeField] private PlayStyleFormations[] PlayStyleBasedFormations;

    [System.Serializable]
    private class PlayStyleFormations
    {
        public string name;
        public Enums.Tactics.PlayStyle.ID PlayStyleType;
        public List<GameObject> Formations;
    }


    public Dictionary<FormationID, GameObject> FormationToPrefab;
    public Dictionary<GameObject, FormationID> PrefabToFormation;
    public Dictionary<FormationID, Enums.Tactics.PlayStyle.ID> FormationToPlayStyleID;
    public List<FormationID> AllFormations;


    public LineUp CreateLineUpFormation(FormationID Formation) //Creates a new empty LineUp from the placeholders of the formation's prefab
    {
        LineUp Line = new LineUp();
        Line.FormationType = Formation;



        foreach (PlaceholderLib holder in FormationToPrefab[Formation].GetComponentsInChildren<PlaceholderLib>()) //Gets all PlaceholderLib elements from the current Prefab (i.e. for every position)
        {
            Kicker.NewPositions newpos = holder.KickerPosition;
            if (newpos == Kicker.NewPositions.GK)
            {
                // If a prefab has several GK placeholders, the last one visited becomes the
                // goalkeeper slot.
                Line.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, holder.transform.localPosition);
            }
            else
            {
                Line.PositionToList[newpos].Add(new KeyValuePair<Kicker, Vector2>(null, holder.transform.localPosition));
            }
        }
        for (int i = 0; i < benchCount; i++)
        {
            // Default KeyValuePair: a null kicker at Vector2.zero.
            Line.Bench.Add(new KeyValuePair<Kicker, Vector2>());
        }
        return Line;
    }

    /// <summary>
    /// Same construction as CreateLineUpFormation, but picks the prefab by play style and index; an
    /// unlisted play style gives a null list and a bad index throws.
    /// </summary>
    public LineUp CreatePlayStyleBasedLineUpFormation(Enums.Tactics.PlayStyle.ID playStyleType, int FormationIndex)
    {
        LineUp Line = new LineUp();
        GameObject PlayStyleFormation = GetPlayStyleFormationObjects(playStyleType)[FormationIndex];
        Line.FormationType = PrefabToFormation[PlayStyleFormation];
        foreach (PlaceholderLib holder in PlayStyleFormation.GetComponentsInChildren<PlaceholderLib>()) 
        {
            Kicker.NewPositions newpos = holder.KickerPosition;
            if (newpos == Kicker.NewPositions.GK)
            {
                Line.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, holder.transform.localPosition);
            }
            else
            {
                Line.PositionToList[newpos].Add(new KeyValuePair<Kicker, Vector2>(null, holder.transform.localPosition));
            }
        }

        for (int i = 0; i < benchCount; i++)
        {
            Line.Bench.Add(new KeyValuePair<Kicker, Vector2>());
        }

        return Line;
    }

    public List<GameObject> GetPlayStyleFormationObjects(Enums.Tactics.PlayStyle.ID playStyleType)
    {
        List<GameObject> Options=null;
        // There is no break, so when several entries share the play style, the last one's list is
        // returned, whereas GetPlayStyleFormations merges all of them.
        for (int i = 0; i < PlayStyleBasedFormations.Length;i++)
        {
            if (PlayStyleBasedFormations[i].PlayStyleType == playStyleType)
            {
                Options = PlayStyleBasedFormations[i].Formations;
            }
        }
        
        return Options;
    }
    public List<FormationID> GetPlayStyleFormations(Enums.Tactics.PlayStyle.ID playStyleType)// returns a list of all formations, that fit to a certain playstyle.
    {
        List<FormationID> Options = new List<FormationID>();
        for (int i=0;i< PlayStyleBasedFormations.Length;i++)
        {
            if (PlayStyleBasedFormations[i].PlayStyleType==playStyleType)
            {
                foreach (GameObject formationObj in PlayStyleBasedFormations[i].Formations)
                {
                    // PrefabToFormation is built in Awake, so every listed prefab has an ID here.
                    Options.Add(PrefabToFormation[formationObj]);
                }
            }
        }
        return Options;
    }

    public Dictionary<FormationID, int[]> CreateFormationDefinitionsDict() //Maps every formation to the number of kickers per position
    {
        Dictionary<FormationID, int[]> FormationDefinitions = new Dictionary<FormationID, int[]>();

        foreach (FormationID formation in FormationToPrefab.Keys)
        {
            FormationDefinitions.Add(formation, getKickerAmountPerNewPosition(formation));
        }

        return FormationDefinitions;
    }

    /// <summary>
    /// Builds a fresh template from the lineup's prefab and compares slot counts and coordinates
    /// list by list, ignoring which kickers are placed; one slot at different coordinates gives
    /// false. This relies on GetAllLists returning the lists in the same order for both. Because
    /// GetAllLists also returns the bench list, bench coordinates count too, and the template's
    /// bench coordinates are all zero.
    /// </summary>
    public bool IsFormationBasic(LineUp lineup) //returns true if the given lineup has standard formation
    {
        List<List<KeyValuePair<Kicker, Vector2>>> currentFormation = CreateLineUpFormation(lineup.FormationType).GetAllLists();
        List<List<KeyValuePair<Kicker, Vector2>>> standardFormatin = lineup.GetAllLists();
        for (int i = 0; i < currentFormation.Count; i++)
        {
            if (currentFormation[i].Count != standardFormatin[i].Count)
            {
                return false;
            }
            else
            {
                for (int j = 0; j < currentFormation[i].Count; j++)
                {
                    if (currentFormation[i][j].Value != standardFormatin[i][j].Value)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    private void Awake()
    {
        FormationToPrefab = new Dictionary<FormationID, GameObject>();
        PrefabToFormation = new Dictionary<GameObject, FormationID>();
        AllFormations = new List<FormationID>();
        FormationToPlayStyleID = new Dictionary<FormationID, Enums.Tactics.PlayStyle.ID>();

        for (int i = 0; i < PlayStyleBasedFormations.Length; i++)
        {
            foreach (GameObject obj in PlayStyleBasedFormations[i].Formations)
            {
                if (!PrefabToFormation.ContainsKey(obj))
                {
                    // Example: a prefab named "Formation_4-4-2" splits into empty pieces plus "4",
                    // "4", "2", which join to "442" and give ID 442. A name with no digits makes
                    // int.Parse throw, and two prefabs with the same digits make Add throw.
                    FormationID Formation = new FormationID(int.Parse(string.Join(null, System.Text.RegularExpressions.Regex.Split(obj.name, @"[^\d]")))); //Strips all non-digit characters from the prefab's name to get the formation number
                    FormationToPrefab.Add(Formation, obj);
                    PrefabToFormation.Add(obj, Formation);
                    AllFormations.Add(Formation);
                    // The play style is taken from the entry's PlayStyleType field.
                    FormationToPlayStyleID.Add(Formation, PlayStyleBasedFormations[i].PlayStyleType);
                }
            }
        }
    }

    private int[] getKickerAmountPerNewPosition(FormationID formation) {

        // Indexed by the NewPositions ordinal, so every position value must be below 17; for
        // example, two CB placeholders make the entry at (int)CB equal 2, and None placeholders
        // are skipped.
        int[] kickerAmountByPosition = new int[17];
        foreach (PlaceholderLib placholder in FormationToPrefab[formation].GetComponentsInChildren<PlaceholderLib>())
        {
            Kicker.NewPositions newpos = placholder.KickerPosition;
            if (!newpos.Equals(Kicker.NewPositions.None))
            {
                kickerAmountByPosition[(int)newpos]++;
            }
        }
        return kickerAmountByPosition;
    }
}
