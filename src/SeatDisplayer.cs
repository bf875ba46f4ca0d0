/*
 * Controls which seat tier shows in each stadium sector and how many of its seats are active,
 * reading the scene hierarchy as data: a sector root's children are its tiers, a tier's children
 * are rows, and a row's children are seats. InitializeSeatDisplay builds the Sectors lookup and
 * then RowLibrary, keyed by sector and tier index, and must run before the other public methods.
 * Update re-applies the inspector's DisplayedSeats to North tier 3 whenever that value changes.
 */
using System.Collections.Generic;
using UnityEngine;

using static StadiumSpace.Stadium;


public class SeatDisplayer : MonoBehaviour
{
    /// <summary>
    /// Holds the total number of seats over all rows of tier index 3 of the sector whose enum value
    /// is 1; FillRowLibrary sums it.
    /// </summary>
    private int physicalMaxSeatCount = 0;
    [Range(0, 4863)]
    public int DisplayedSeats = 0;
    /// <summary>
    /// Holds the last applied value; because it starts at 0, a DisplayedSeats of 0 is not applied
    /// until the value changes.
    /// </summary>
    private int savedDisplayedSeats = 0;
    [SerializeField]
    private Transform NorthSector = null;
    [SerializeField]
    private Transform SouthSector = null;
    [SerializeField]
    private Transform WestSector = null;
    [SerializeField]
    private Transform EastSector = null;
    [SerializeField]
    private Transform NorthWestSector = null;
    [SerializeField]
    private Transform NorthEastSector = null;
    [SerializeField]
    private Transform SouthWestSector = null;
    [SerializeField]
    private Transform SouthEastSector = null;

    Dictionary<SectorID, List<Transform>> Sectors = null;
    /// <summary>
    /// KeyValuePair is a struct compared by its field values, so a freshly built (sector, tier)
    /// pair finds the stored entry.
    /// </summary>
    Dictionary<KeyValuePair<SectorID, int>, List<Transform>> RowLibrary = null;


    void Start()
    {

    }

    public void InitializeSeatDisplay(StadiumSpace.Stadium stadion)
    {
        AddSectorsToDict();
        FillRowLibrary();
    }

    public void DisplaySeatTier(SectorID slot, int seatStage)
    {
        // Only the child at index seatStage stays active, and an index beyond the children turns
        // all of them off. Example: seatStage 2 shows the third tier.
        for (int i = 0; i < Sectors[slot].Count; i++)
        {
            if (i == seatStage)
            {
                Sectors[slot][i].gameObject.SetActive(true);
            }
            else
            {
                Sectors[slot][i].gameObject.SetActive(false);
            }
        }
    }

    public int GetPhysicalSeatCountBySectorTier(SectorID slot, int currentStage)
    {
        List<Transform> sectorRows = RowLibrary[new KeyValuePair<SectorID, int>(slot, currentStage)];
        int physicalSeatCount = 0;

        int rowCount = 0;

        // Stage 1 sums the seat children of the first 16 rows, and the tier must hold at least
        // rowCount rows. A stage outside 0 to 3 leaves rowCount at 0 and sums no rows.
        switch (currentStage)
        {
            case 0: { rowCount = 8; break; }
            case 1: { rowCount = 16; break; }
            case 2: { rowCount = 32; break; }
            case 3: { rowCount = 48; break; }
        }

        for (int i = 0; i < rowCount; i++)
        {
            physicalSeatCount += sectorRows[i].childCount;
        }
       
        return physicalSeatCount;
    }

    public void DisplayPhysicalSeatCountForSector(SectorID slot, int SeatTier, int seatCount)
    {
        KeyValuePair<SectorID, int> keyValuePair = new KeyValuePair<SectorID, int>(slot, SeatTier);
        
        List<Transform> sectorRows = RowLibrary[keyValuePair];
        List<GameObject> activeSeats = new List<GameObject>();

        int currentCount = 0;
        bool isCurrRowActive = false;
        // Rows are filled in order, and each row is fully activated and added to the running
        // total. Once the total reaches seatCount, surplus seats are turned off from the row's
        // last child backward. Reaching a seat with no surplus left sets the flag, which turns
        // every later row off. Example: with rows of 10 and seatCount 25, the totals are 10, 20
        // and 30; the third row turns off children 9 to 5, keeps 0 to 4, and all later rows go
        // off.
        for (int rowIndex = 0; rowIndex < sectorRows.Count; rowIndex++)
        {
            if (!isCurrRowActive)
            {
                sectorRows[rowIndex].gameObject.SetActive(true);

                foreach (Transform seat in sectorRows[rowIndex])
                {
                    seat.gameObject.SetActive(true);
                }

                currentCount += sectorRows[rowIndex].childCount;
                if (currentCount >= seatCount)
                {
                    int seatsToDeactivate = currentCount - seatCount;
                    for (int childIndex = sectorRows[rowIndex].childCount - 1; childIndex >= 0; childIndex--)
                    {
                        if (seatsToDeactivate > 0)
                        {
                            sectorRows[rowIndex].GetChild(childIndex).gameObject.SetActive(false);
                            seatsToDeactivate--;
                        }
                        else
                        {
                            isCurrRowActive = true;
                        }
                    }
                }
            }
            else
            {
                sectorRows[rowIndex].gameObject.SetActive(false);
            }
        }
    }

    private void AddSectorsToDict()
    {
        Sectors = new Dictionary<SectorID, List<Transform>>();
        // Missing roots are skipped here, but FillRowLibrary builds nothing unless all eight roots
        // are set.
        if (NorthSector != null) { Sectors.Add(SectorID.North, GetChildrenList(NorthSector)); }
        if (SouthSector != null) { Sectors.Add(SectorID.South, GetChildrenList(SouthSector)); }
        if (WestSector != null) { Sectors.Add(SectorID.West, GetChildrenList(WestSector)); }
        if (EastSector != null) { Sectors.Add(SectorID.East, GetChildrenList(EastSector)); }
        if (NorthWestSector != null) { Sectors.Add(SectorID.NorthWest, GetChildrenList(NorthWestSector)); }
        if (NorthEastSector != null) { Sectors.Add(SectorID.NorthEast, GetChildrenList(NorthEastSector)); }
        if (SouthWestSector != null) { Sectors.Add(SectorID.SouthWest, GetChildrenList(SouthWestSector)); }
        if (SouthEastSector != null) { Sectors.Add(SectorID.SouthEast, GetChildrenList(SouthEastSector)); }
    }

    /// <summary>
    /// Takes direct children only, in sibling order, so a list index equals the child's position in
    /// the hierarchy.
    /// </summary>
    private List<Transform> GetChildrenList(Transform targetParent)
    {
        List<Transform> childlist = new List<Transform>();
        for (int i = 0; i < targetParent.childCount; i++)
        {
            childlist.Add(targetParent.GetChild(i));
        }
        return childlist;
    }

    public bool CheckisSomethingNull()
    {
        if (NorthSector == null || WestSector == null || SouthSector == null || EastSector == null ||
            NorthWestSector == null || NorthEastSector == null || SouthWestSector == null || SouthEastSector == null)
        {
            return true;
        }
        return false;
    }

    private void FillRowLibrary()
    {
        if (CheckisSomethingNull()) { return; }
        RowLibrary = new Dictionary<KeyValuePair<SectorID, int>, List<Transform>>();

        for (int slotVal = 0; slotVal < System.Enum.GetValues(typeof(SectorID)).Length; slotVal++)
        {
            // Enum value 0 is skipped and the other values are cast from integers, so every other
            // SectorID needs an entry in Sectors.
            if (slotVal == 0) { continue; }

            for (int index = 0; index < Sectors[(SectorID)slotVal].Count; index++)
            {
                Transform targetSlot = Sectors[(SectorID)slotVal][index];
                RowLibrary.Add(new KeyValuePair<SectorID, int>((SectorID)slotVal, index), new List<Transform>());
                RowLibrary[new KeyValuePair<SectorID, int>((SectorID)slotVal, index)] = GetChildrenList(targetSlot);

                if(slotVal == 1 && index == 3)
                {
                    foreach (Transform item in RowLibrary[new KeyValuePair<SectorID, int>((SectorID)slotVal, index)])
                    {
                        physicalMaxSeatCount += item.childCount;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Unlike the public overload, seatType is one-based: seatType 1 shows the first tier child in
    /// every sector and hides the rest.
    /// </summary>
    private void DisplaySeatTier(int seatType)
    {
        for (int slotVal = 0; slotVal < System.Enum.GetValues(typeof(SectorID)).Length; slotVal++)
        {
            if (slotVal == 0) { continue; }

            List<Transform> targetSlot = Sectors[(SectorID)slotVal];

            for (int i = 0; i < targetSlot.Count; i++)
            {
                if (i == seatType - 1)
                {
                    targetSlot[i].gameObject.SetActive(true);
                }
                else
                {
                    targetSlot[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        // Comparing with the saved value means the row walk runs only on frames where
        // DisplayedSeats has changed.
        if(savedDisplayedSeats != DisplayedSeats)
        {
            DisplayPhysicalSeatCountForSector(SectorID.North, 3, DisplayedSeats);
            savedDisplayedSeats = DisplayedSeats;
        }
    }
}
