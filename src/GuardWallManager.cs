/*
 * Shows and hides the guard-wall pieces of eight stadium sectors according to sector stages. Start
 * maps each compass SectorID to its GuardWallBlock, attaches AlphaSinus to every piece and caches
 * the current user's stadium, so it must run before any public update call. Each update turns a
 * stage into a wall tier (stage minus one, stage 0 staying 0) and activates pieces cumulatively up
 * to that tier. It then either trims the side pieces facing a neighbour up to that neighbour's
 * tier or, in the int overload, sets which pieces blink. Neighbours follow the ring North,
 * NorthEast, East, SouthEast, South, SouthWest, West, NorthWest.
 */
using StadiumSpace;
using System;
using System.Collections.Generic;
using UnityEngine;

using static StadiumSpace.Stadium;

public class GuardWallManager : MonoBehaviour
{
    public GuardWallBlock North;
    public GuardWallBlock South;
    public GuardWallBlock East;
    public GuardWallBlock West;
    public GuardWallBlock SouthWest;
    public GuardWallBlock SouthEast;
    public GuardWallBlock NorthWest;
    public GuardWallBlock NorthEast;

    /// <summary>
    /// Keyed by the eight compass SectorIDs; a lookup with any other key throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<SectorID, GuardWallBlock> GuardWalls = new Dictionary<SectorID, GuardWallBlock>();
    /// <summary>
    /// Read by the int overload to check IsUpgrading; it is set once in Start.
    /// </summary>
    Stadium userStadium;

    private void Start()
    {
        FillGuardWallDict();
        userStadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        foreach (GuardWallBlock block in GuardWalls.Values)
        {
            AddAlphaSinusScript(block);
        }
    }

    private void Update()
    {

    }

    public void UpdateGuardWallDisplay(Stadium stadium)
    {
        int physicalTier = 0;
        foreach (KeyValuePair<SectorID, Sector> sec in stadium.Sectors)
        {
            if (sec.Value != null)
            {
                // Only sectors above stage 1 are redrawn; sectors at stage 0 or 1 keep whatever
                // pieces were showing before. Example: stage 3 gives tier 2, so the T1 and T2
                // pieces show.
                if (sec.Value.CurrentStage > 1)
                {
                    physicalTier = sec.Value.CurrentStage - 1;
                    Sector[] neighbours = GetTargetSlotNeighbours(stadium, sec.Key);

                    // Display must run before trimming, because it resets all six pieces and would
                    // undo any side hiding done earlier.
                    DisplayGuardWallsForSector(physicalTier, GuardWalls[sec.Key]);
                    // Side walls are trimmed using the neighbour's tier, mapped from its stage the
                    // same way as the sector's own tier; a null neighbour trims nothing.
                    HideGuardWallsForSide(neighbours[0] != null ? EvaluateSectorStageForGuardWallPreviewDisplay(neighbours[0].CurrentStage) : 0, GetLeftGuardWallsForSector(sec.Key));
                    HideGuardWallsForSide(neighbours[1] != null ? EvaluateSectorStageForGuardWallPreviewDisplay(neighbours[1].CurrentStage) : 0, GetRightGuardWallsForSector(sec.Key));
                }
            }
        }
    }

    public void UpdateGuardWallDisplayForPreview(Dictionary<SectorID, SectorPreviewCache> Preview)
    {
        int physicalTier = 0;
        foreach (KeyValuePair<SectorID, SectorPreviewCache> item in Preview)
        {
            // Unlike the live overload, every entry is redrawn, including stages 0 and 1, which
            // map to tier 0 and show no pieces.
            physicalTier = EvaluateSectorStageForGuardWallPreviewDisplay(item.Value.SectorStage);
            Tuple<SectorID, SectorID> neighbours = GetTargetSectorNeighbours(item.Key);

            DisplayGuardWallsForSector(physicalTier, GuardWalls[item.Key]);
            // Both neighbours must be keys in Preview or the lookup throws. Example: a neighbour
            // at stage 3 gives tier 2 and hides T1 and T2 on the facing side.
            HideGuardWallsForSide(EvaluateSectorStageForGuardWallPreviewDisplay(Preview[neighbours.Item1].SectorStage), GetLeftGuardWallsForSector(item.Key));
            HideGuardWallsForSide(EvaluateSectorStageForGuardWallPreviewDisplay(Preview[neighbours.Item2].SectorStage), GetRightGuardWallsForSector(item.Key));
        }
    }

    public void UpdateGuardWallDisplayForPreview(Dictionary<SectorID, int> Preview, bool preview = false)
    {
        int physicalTier = 0;
        foreach (KeyValuePair<SectorID, int> item in Preview)
        {
            physicalTier = EvaluateSectorStageForGuardWallPreviewDisplay(item.Value);
            Tuple<SectorID, SectorID> neighbours = GetTargetSectorNeighbours(item.Key);

            // Activation comes first because SetGuardWallAsBlinking finds the components it
            // switches on only on active pieces.
            DisplayGuardWallsForSector(physicalTier, GuardWalls[item.Key]);
            // Pieces up to the tier blink when preview is requested or when the user's stadium
            // reports that sector as upgrading; otherwise tier 0 turns blinking off on all six.
            // This overload does not trim side pieces.
            if (preview || userStadium.Sectors[item.Key].IsUpgrading)
            {
                SetGuardWallAsBlinking(physicalTier, GuardWalls[item.Key]);
            }
            else
            {
                SetGuardWallAsBlinking(0, GuardWalls[item.Key]);
            }
        }
    }

    /// <summary>
    /// Stages 0 and 1 both give tier 0, stage 2 gives 1 and stage 4 gives 3.
    /// </summary>
    private int EvaluateSectorStageForGuardWallPreviewDisplay(int stage)
    {
        if (stage == 0) { return 0; }
        return stage - 1;
    }

    /// <summary>
    /// Listed in the order T1, T2, T3, so index i in HideGuardWallsForSide stands for tier i + 1.
    /// </summary>
    private List<GameObject> GetLeftGuardWallsForSector(SectorID sector)
    {
        return new List<GameObject> { GuardWalls[sector].T1_Left, GuardWalls[sector].T2_Left, GuardWalls[sector].T3_Left };
    }

    private List<GameObject> GetRightGuardWallsForSector(SectorID sector)
    {
        return new List<GameObject> { GuardWalls[sector].T1_Right, GuardWalls[sector].T2_Right, GuardWalls[sector].T3_Right };
    }

    /// <summary>
    /// Returns (left, right) as the previous and next sector in the compass ring; an ID outside the
    /// eight yields (None, None).
    /// </summary>
    private Tuple<SectorID, SectorID> GetTargetSectorNeighbours(SectorID target)
    {
        Tuple<SectorID, SectorID> sectors = new Tuple<SectorID, SectorID>(SectorID.None, SectorID.None);
        switch (target)
        {
            case SectorID.North: { return sectors = new Tuple<SectorID, SectorID>(SectorID.NorthWest, SectorID.NorthEast); }
            case SectorID.NorthEast: { return sectors = new Tuple<SectorID, SectorID>(SectorID.North, SectorID.East); }
            case SectorID.East: { return sectors = new Tuple<SectorID, SectorID>(SectorID.NorthEast, SectorID.SouthEast); }
            case SectorID.SouthEast: { return sectors = new Tuple<SectorID, SectorID>(SectorID.East, SectorID.South); }
            case SectorID.South: { return sectors = new Tuple<SectorID, SectorID>(SectorID.SouthEast, SectorID.SouthWest); }
            case SectorID.SouthWest: { return sectors = new Tuple<SectorID, SectorID>(SectorID.South, SectorID.West); }
            case SectorID.West: { return sectors = new Tuple<SectorID, SectorID>(SectorID.SouthWest, SectorID.NorthWest); }
            case SectorID.NorthWest: { return sectors = new Tuple<SectorID, SectorID>(SectorID.West, SectorID.North); }
        }

        return sectors;
    }

    /// <summary>
    /// Uses Add, so it may run only once per instance; Start is its only caller here.
    /// </summary>
    private void FillGuardWallDict()
    {
        GuardWalls.Add(SectorID.North, North);
        GuardWalls.Add(SectorID.NorthEast, NorthEast);
        GuardWalls.Add(SectorID.NorthWest, NorthWest);
        GuardWalls.Add(SectorID.West, West);
        GuardWalls.Add(SectorID.SouthWest, SouthWest);
        GuardWalls.Add(SectorID.SouthEast, SouthEast);
        GuardWalls.Add(SectorID.South, South);
        GuardWalls.Add(SectorID.East, East);
    }

    /// <summary>
    /// Uses the same pairing as GetTargetSectorNeighbours but returns the stadium's Sector objects.
    /// Entries can be null, which the caller checks, and an unmatched ID leaves both slots null.
    /// </summary>
    private Sector[] GetTargetSlotNeighbours(Stadium stadium, SectorID targetSlot)
    {
        Sector[] neighbourSlots = new Sector[2];
        switch (targetSlot)
        {
            case SectorID.North:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.NorthWest];
                    neighbourSlots[1] = stadium.Sectors[SectorID.NorthEast];
                    break;
                }
            case SectorID.NorthEast:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.North];
                    neighbourSlots[1] = stadium.Sectors[SectorID.East];
                    break;
                }
            case SectorID.East:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.NorthEast];
                    neighbourSlots[1] = stadium.Sectors[SectorID.SouthEast];
                    break;
                }
            case SectorID.SouthEast:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.East];
                    neighbourSlots[1] = stadium.Sectors[SectorID.South];
                    break;
                }
            case SectorID.South:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.SouthEast];
                    neighbourSlots[1] = stadium.Sectors[SectorID.SouthWest];
                    break;
                }
            case SectorID.SouthWest:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.South];
                    neighbourSlots[1] = stadium.Sectors[SectorID.West];
                    break;
                }
            case SectorID.West:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.SouthWest];
                    neighbourSlots[1] = stadium.Sectors[SectorID.NorthWest];
                    break;
                }
            case SectorID.NorthWest:
                {
                    neighbourSlots[0] = stadium.Sectors[SectorID.West];
                    neighbourSlots[1] = stadium.Sectors[SectorID.North];
                    break;
                }
            default:
                {
                    break;
                }
        }

        return neighbourSlots;
    }

    /// <summary>
    /// Turns all six pieces off, then on cumulatively: tier 1 shows T1, tier 2 adds T2 and tier 3
    /// adds T3. Tier 0 shows none, and because T3 needs exactly 3, a tier above 3 shows only T1 and
    /// T2.
    /// </summary>
    private void DisplayGuardWallsForSector(int currTier, GuardWallBlock guardWalls)
    {
        guardWalls.T1_Left.SetActive(false);
        guardWalls.T1_Right.SetActive(false);
        guardWalls.T2_Left.SetActive(false);
        guardWalls.T2_Right.SetActive(false);
        guardWalls.T3_Left.SetActive(false);
        guardWalls.T3_Right.SetActive(false);

        if (currTier >= 1)
        {
            guardWalls.T1_Left.SetActive(true);
            guardWalls.T1_Right.SetActive(true);
        }

        if (currTier >= 2)
        {
            guardWalls.T2_Left.SetActive(true);
            guardWalls.T2_Right.SetActive(true);
        }


        if (currTier == 3)
        {
            guardWalls.T3_Left.SetActive(true);
            guardWalls.T3_Right.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the component to the object of the MeshRenderer that GetComponentInChildren finds for
    /// each piece. Every call adds another component, so Start calls this once per block.
    /// </summary>
    private void AddAlphaSinusScript(GuardWallBlock guardWalls)
    {
        guardWalls.T1_Left.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();
        guardWalls.T1_Right.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();

        guardWalls.T2_Left.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();
        guardWalls.T2_Right.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();

        guardWalls.T3_Left.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();
        guardWalls.T3_Right.GetComponentInChildren<MeshRenderer>().gameObject.AddComponent<AlphaSinus>();
    }

    private void SetGuardWallAsBlinking(int currTier, GuardWallBlock guardWalls)
    {
        // Clearing passes true so inactive pieces are reset too. The lookups that switch blinking
        // on omit that flag, so they depend on DisplayGuardWallsForSector having activated those
        // pieces first.
        guardWalls.T1_Left.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;
        guardWalls.T1_Right.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;
        guardWalls.T2_Left.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;
        guardWalls.T2_Right.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;
        guardWalls.T3_Left.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;
        guardWalls.T3_Right.GetComponentInChildren<AlphaSinus>(true).HasToBlink = false;

        if (currTier >= 1)
        {
            guardWalls.T1_Left.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
            guardWalls.T1_Right.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
        }

        if (currTier >= 2)
        {
            guardWalls.T2_Left.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
            guardWalls.T2_Right.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
        }


        if (currTier == 3)
        {
            guardWalls.T3_Left.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
            guardWalls.T3_Right.GetComponentInChildren<AlphaSinus>().HasToBlink = true;
        }
    }

    /// <summary>
    /// Turns off all six pieces of the sector looked up by ID and leaves blinking unchanged.
    /// </summary>
    private void HideGuardWallsForSector(SectorID sectorType)
    {
        GuardWallBlock guardWalls = GuardWalls[sectorType];
        guardWalls.T1_Left.SetActive(false);
        guardWalls.T1_Right.SetActive(false);
        guardWalls.T2_Left.SetActive(false);
        guardWalls.T2_Right.SetActive(false);
        guardWalls.T3_Left.SetActive(false);
        guardWalls.T3_Right.SetActive(false);


    }

    /// <summary>
    /// Hides the lowest neighbourTier pieces on one side. The count check keeps the index within
    /// the list. Example: a tier of 2 hides T1 and T2.
    /// </summary>
    private void HideGuardWallsForSide(int neighbourTier, List<GameObject> guardWalls)
    {
        // A tier of 0, which comes from stage 0 or 1 or from a null neighbour, skips the loop and
        // hides nothing.
        for (int i = 0; i < neighbourTier; i++)
        {
            if (i < guardWalls.Count)
            {
                guardWalls[i].SetActive(false);
            }
        }
    }
}
