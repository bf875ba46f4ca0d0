/*
 * Holds the stage, upgrading flag, condition and built seat count of one sector's seating and
 * persists them as one database row. Constructors start condition at 100, CalculateDecay wears it
 * down and ResetDecay restores it. Save fills six parameters in a fixed order, and Load reads the
 * same columns back. ConstructedSeats and SectorComponent travel only inside the ExtraData blob,
 * so Load and Save must read and write that blob in the same sequence.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Seats : IUpgradable, ISaveGame
    {
        private int currentStage;
        private int maxStage;
        private bool upgrading;
        /// <summary>
        /// Condition on a 0 to 100 scale, lowered by CalculateDecay and clamped at 0.
        /// </summary>
        private float decay;

        public Stadium.SectorID sector;

        /// <summary>
        /// Persisted only through the ExtraData blob, not as a column of its own.
        /// </summary>
        public int ConstructedSeats { get; set; }

        public int CurrentStage
        {
            get { return currentStage; }
            set { currentStage = value; }
        }

        public int MaxStage
        {
            get 
            {
                // Each read overwrites maxStage with the count of seat types in design data, so
                // values from a constructor or from Load are replaced.
                maxStage = GameDesignData.Stadium.SeatTypes.BlockSetting.Count;
                return maxStage; 
            }
            private set { maxStage = value; }
        }

        public bool IsUpgrading
        {
            get { return upgrading; }
            set { upgrading = value; }
        }

        public float Decay
        {
            get { return decay; }
        }

        public Stadium.SectorComponentID SectorComponent;

        /// <summary>
        /// Used for loading save games.
        /// </summary>
        public Seats()
        { }

        public Seats(int currStage, int maximalStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            maxStage = maximalStage;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Seats;

            this.sector = sector;
        }

        public Seats(int currStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            // The -1 never reaches callers, because the MaxStage getter recomputes the field.
            maxStage = -1;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Seats;

            this.sector = sector;
        }

        public void CalculateDecay()
        {
            // Seating at stage 0 or below keeps its condition.
            if (currentStage <= 0)
                return;

            // Each call removes 0.33 to 0.50, so a full 100 falls to 0 after about 200 to 304
            // calls; the result is floored at 0.
            float decayLoss = 0.33f + UnityEngine.Random.Range(0.0f, 0.17f);
            decay = (decay - decayLoss) >= 0f ? (decay - decayLoss) : 0f;
        }

        public void ResetDecay()
        {
            decay = 100;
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

        #region Save and Load

        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            // Seat rows offset the sector by 500; for example, UpgradeID 502 becomes sector 2.
            sector = (Stadium.SectorID)(Convert.ToInt32(dataRow["UpgradeID"]) - 500);
            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            MaxStage = Convert.ToInt32(dataRow["MaxStage"]);
            IsUpgrading = Convert.ToInt32(dataRow["IsUpgrading"]) == 1 ? true : false;
            decay = (float)Convert.ToDecimal(dataRow["Decay"]);

            string blob = Convert.ToString(dataRow["ExtraData"]);
            // With an empty ExtraData column, the blob is skipped, so SectorComponent and
            // ConstructedSeats keep their previous values.
            if (blob != "")
            {
                using (SaveStringReader blobReader = new SaveStringReader(blob))
                    LoadFromSaveString(blobReader);
            }

            return true;
        }

        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            // The order of the parameters must match the prepared command. The offset of 500 must
            // match the one Load subtracts.
            DBBase.SetParameterValue(parameters[0], (Stadium.SectorID)((int)sector + 500));
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            DBBase.SetParameterValue(parameters[3], IsUpgrading == true ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);

            using (SaveStringWriter blobWriter = new SaveStringWriter())
            {
                SaveToSaveString(blobWriter);
                DBBase.SetParameterValue(parameters[5], blobWriter.GetString());
            }

            // Runs the command immediately; the caller supplies a command whose parameters are
            // already created.
            dbcmd.ExecuteNonQuery();
        }

        private bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            // The component ID is read first and the seat count second, mirroring
            // SaveToSaveString; swapping either side would mix the two values up.
            SectorComponent = (Stadium.SectorComponentID)blobReader.ReadInt();
            ConstructedSeats = blobReader.ReadInt();

            return true;
        }

        private void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            // Writes two ints that LoadFromSaveString reads in this exact order.
            blobWriter.WriteInt((int)SectorComponent);
            blobWriter.WriteInt(ConstructedSeats);
        }

        #endregion
    }
}
