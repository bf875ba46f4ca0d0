/*
 * Stores a list of lineup needs as an editor-created asset, one entry per setup, each holding a
 * playing technique and fifteen outfield position counts. On request, an entry turns those counts
 * into a dictionary keyed by Kicker.NewPositions.
 */
using Enums.Tactics;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New LineUpPositionDependency", menuName = "Anstoss/TransferMarket/LineUpPositionDependency")]
public class LineUpPositionDependency : ScriptableObject
{
    /// <summary>
    /// Initialized empty so that the list is not null before any entries are added in the editor.
    /// </summary>
    public List<ClubLineUpNeeds> Data = new List<ClubLineUpNeeds>();
}

[System.Serializable]
public class ClubLineUpNeeds
{
    public PlayingTechniques ClubKIType;
    public int LVCount;
    public int IVCount;
    public int RVCount;
    public int LAVCount;
    public int ZDMCount;
    public int RAVCount;
    public int LMCount;
    public int ZMCount;
    public int RMCount;
    public int LACount;
    public int ZOMCount;
    public int RACount;
    public int LSCount;
    public int MSCount;
    public int RSCount;


    /// <summary>
    /// Only ClubKIType differs from the field defaults; the zero assignments restate what int
    /// fields already hold.
    /// </summary>
    public ClubLineUpNeeds()
    {
        ClubKIType = PlayingTechniques.Normal;
        LVCount = 0;
        IVCount = 0;
        RVCount = 0;
        LAVCount = 0;
        ZDMCount = 0;
        RAVCount = 0;
        LMCount = 0;
        ZMCount = 0;
        RMCount = 0;
        LACount = 0;
        ZOMCount = 0;
        RACount = 0;
        LSCount = 0;
        MSCount = 0;
        RSCount = 0;
    }

    /// <summary>
    /// Builds a new dictionary on each call, so changing it leaves the fields untouched. Keys do
    /// not share the field names, e.g. LVCount feeds LB and ZOMCount feeds CAM. Only these fifteen
    /// keys exist, so indexing with any other NewPositions value throws KeyNotFoundException.
    /// </summary>
    public Dictionary<Kicker.NewPositions, int> GetNewPosCountLib()
    {
        return new Dictionary<Kicker.NewPositions, int>()
        {
            { Kicker.NewPositions.LB , LVCount},
            { Kicker.NewPositions.CB , IVCount},
            { Kicker.NewPositions.RB , RVCount},
            { Kicker.NewPositions.LWB , LAVCount},
            { Kicker.NewPositions.CDM , ZDMCount},
            { Kicker.NewPositions.RWB , RAVCount},
            { Kicker.NewPositions.LM , LMCount},
            { Kicker.NewPositions.CM , ZMCount},
            { Kicker.NewPositions.RM , RMCount},
            { Kicker.NewPositions.LAM , LACount},
            { Kicker.NewPositions.CAM , ZOMCount},
            { Kicker.NewPositions.RAM , RACount},
            { Kicker.NewPositions.LW , LSCount},
            { Kicker.NewPositions.CF , MSCount},
            { Kicker.NewPositions.RW , RSCount},
        };
    }
}
