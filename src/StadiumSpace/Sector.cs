/*
 * Models one stadium sector: its own build stage and condition, plus the Seats, Roofs and Security
 * objects attached to it. Load reads the sector's row and then wires in the seats, roof and
 * security already held in tempCoreData for the same SectorID, making fresh ones where none exist.
 * Those components therefore need to be loaded before sectors. SeatsPerStage keeps seats per
 * stage, and several methods sum over it to report stage totals, seat counts and whether the
 * sector has seating. Seat capacity comes from design data by SectorID and stage.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Sector : IUpgradable, ISaveGame
    {
        private int currentStage;
        private int maxStage;
        private bool isUpgrading;
        private float decay;

        /// <summary>
        /// The MaxStage getter and the capacity lookups depend on this ID, so it must be set before
        /// they are used.
        /// </summary>
        public Stadium.SectorID SectorID;

        public int CurrentStage
        {
            get { return currentStage; }
            set { currentStage = value; }
        }

        public int MaxStage
        {
            get 
            {
                // Looks up the stage count for this SectorID in design data on every access,
                // overwriting whatever a constructor or Load stored.
                maxStage = GameDesignData.Stadium.SeatCapacity.GetMaxSectorStages(SectorID);
                return maxStage; 
            }
            private set { maxStage = value; }
        }

        public bool IsUpgrading
        {
            get { return isUpgrading; }
            set { isUpgrading = value; }
        }

        public float Decay
        {
            get { return decay; }
        }

        /// <summary>
        /// Used for loading save games.
        /// </summary>
        public Sector()
        { }

        /// <summary>
        /// Leaves SectorID and SectorComponent at their defaults; the overload below sets both
        /// after calling this one.
        /// </summary>
        public Sector(int currStage, int maximalStage)
        {
            CurrentStage = currStage;
            maxStage = maximalStage;
            isUpgrading = false;
            decay = 100.0f;
        }

        public Sector(int currStage, Stadium.SectorID type)
            : this(currStage, -1)
        {
            SectorID = type;
            SectorComponent = Stadium.SectorComponentID.Sector;
        }

        /// <summary>
        /// Filled by Load, either with Seats objects shared from tempCoreData or with new ones
        /// keyed 0 up to MaxStage minus one.
        /// </summary>
        public Dictionary<int, Seats> SeatsPerStage = new Dictionary<int, Seats>();
        public Stadium.SectorComponentID SectorComponent;
        public Roofs Roofs;
        public Security Security;

        public void CalculateDecay()
        {
            if (currentStage <= 0)
                return;

            float decayLoss = 0.33f + UnityEngine.Random.Range(0.0f, 0.17f);
            // Uses the same wear rule as the components, 0.33 to 0.50 per call floored at 0,
            // written with Mathf.Max instead of a ternary.
            decay = UnityEngine.Mathf.Max(decay - decayLoss, 0f);
        }

        public void ResetDecay()
        {
            decay = 100;
        }

        /// <summary>
        /// Each entry's MaxStage is the seat type count from design data, so the result is that
        /// count times the number of entries. For example, 3 entries and 4 seat types give 12, and
        /// an empty dictionary gives 0.
        /// </summary>
        public int GetMaxPossibleSeatStage()
        {
            int maxSeats = 0;
            foreach (KeyValuePair<int, Seats> seatKvp in SeatsPerStage)
            {
                maxSeats += seatKvp.Value.MaxStage;
            }

            return maxSeats;
        }

        /// <summary>
        /// Sums the stage of every Seats entry, not the sector's own currentStage.
        /// </summary>
        public int GetCurrentStagesPerSeats()
        {
            int currentSeatsPerStage = 0;
            foreach (KeyValuePair<int, Seats> seatKvp in SeatsPerStage)
            {
                currentSeatsPerStage += seatKvp.Value.CurrentStage;
            }

            return currentSeatsPerStage;
        }


        public decimal CalculateRenovationCost()
        {
            return decimal.Zero;
        }

        public int CalculateRenovationTime()
        {
            return 0;
        }

        public decimal CalculateUpgradeCost()
        {
            return decimal.Zero;
        }

        public int CalculateUpgradeDuration()
        {
            return 0;
        }

        /// <summary>
        /// Returns true as soon as one entry has built seats at a stage above 0; an empty
        /// dictionary, or seats built only at stage 0, gives false.
        /// </summary>
        public bool IsNotStand()
        {
            //check all seats stages if one is constructed, not standing
            foreach (KeyValuePair<int, Seats> seatKvp in SeatsPerStage)
            {
                if (seatKvp.Value.ConstructedSeats > 0 && seatKvp.Value.CurrentStage > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// When seated is true, entries with a stage above 0 are counted; when false, only entries
        /// at stage exactly 0 are counted. An entry with a negative stage is counted by neither.
        /// </summary>
        public int GetTotalConstructedSeats(bool seated)
        {
            int seatAmount = 0;

            //HINT: needed for all sectors who got seats for different seat types at the same time
            if (seated)
            {
                foreach (Seats seat in SeatsPerStage.Values)
                {
                    if (seat.CurrentStage > 0)
                        seatAmount += seat.ConstructedSeats;
                }
            }
            else
            {
                foreach (Seats seat in SeatsPerStage.Values)
                {
                    if (seat.CurrentStage == 0)
                        seatAmount += seat.ConstructedSeats;
                }
            }

            return seatAmount;
        }

        /// <summary>
        /// Adds every stage from 0 through currentStage inclusive; for example, currentStage 2 sums
        /// the capacities of stages 0, 1 and 2.
        /// </summary>
        public int GetCurrentSeatCapacity()
        {
            int seatCapacity = 0;
            for (int sectorStage = 0; sectorStage <= currentStage; sectorStage++)
            {
                seatCapacity += GetSectorStageSeatCapacity(sectorStage);
            }
            return seatCapacity;
        }

        public int GetSectorStageSeatCapacity(int sectorStage)
        {
            // A sector without an ID reports no capacity and skips the design-data lookup.
            if (SectorID == Stadium.SectorID.None)
                return 0;

            return GameDesignData.Stadium.SeatCapacity.GetSectorStageSeatCapacity(SectorID, sectorStage);
        }

        #region Save and Load

        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            // Sector rows use an offset of 200, so UpgradeID 205 gives SectorID 5. The ID is set
            // first, because the seat, roof and security lookups below use it.
            SectorID = (Stadium.SectorID)(Convert.ToInt32(dataRow["UpgradeID"]) - 200);
            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            MaxStage = Convert.ToInt32(dataRow["MaxStage"]);
            IsUpgrading = Convert.ToInt32(dataRow["IsUpgrading"]) == 1 ? true : false;
            decay = (float)Convert.ToDecimal(dataRow["Decay"]);

            string blob = Convert.ToString(dataRow["ExtraData"]);
            if (blob != "")
            {
                using (SaveStringReader blobReader = new SaveStringReader(blob))
                    LoadFromSaveString(blobReader);
            }

            //seats
            if (tempCoreData.Seats.ContainsKey(SectorID))
            {
                //the reference from seat is hold in every sector for every seat types, they have the same id
                foreach (KeyValuePair<int, Seats> seatKvp in tempCoreData.Seats[SectorID])
                {
                    // The same Seats instances stay in tempCoreData, so changes made through this
                    // sector reach that shared object. Dictionary.Add throws on a key already
                    // present, so Load suits a fresh instance.
                    SeatsPerStage.Add(seatKvp.Key, seatKvp.Value);
                }
            }
            else
            {
                //create for every possible stage a seat
                for(int i = 0; i < MaxStage; i++)
                {
                    // Without saved seats, one Seats per possible stage is made, each at the
                    // sector's current stage. The count comes from the design-data MaxStage, not
                    // from the MaxStage column just read.
                    SeatsPerStage.Add(i, new Seats(CurrentStage, SectorID));
                }
            }

            // A missing roof or security entry falls back to a new object at stage 0 with full
            // condition.
            Roofs = (tempCoreData.Roofs.ContainsKey(SectorID)) ? tempCoreData.Roofs[SectorID] : new Roofs(0, SectorID);
            Security = (tempCoreData.Security.ContainsKey(SectorID)) ? tempCoreData.Security[SectorID] : new Security(0, SectorID);

            return true;
        }

        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            // The offset of 200 must match the one Load subtracts, and the parameter order must
            // match the prepared command.
            DBBase.SetParameterValue(parameters[0], (Stadium.SectorID)((int)SectorID + 200));
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            DBBase.SetParameterValue(parameters[3], IsUpgrading == true ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);

            using (SaveStringWriter blobWriter = new SaveStringWriter())
            {
                SaveToSaveString(blobWriter);
                DBBase.SetParameterValue(parameters[5], blobWriter.GetString());
            }

            // Only the sector's own row is written here; the attached seats, roof and security are
            // not saved by this method.
            dbcmd.ExecuteNonQuery();
        }

        private bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            // SectorComponent is kept only in the blob, so a row with empty ExtraData leaves it at
            // its current value.
            SectorComponent = (Stadium.SectorComponentID)blobReader.ReadInt();

            return true;
        }

        private void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            blobWriter.WriteInt((int)SectorComponent);
        }

        #endregion
    }
}
