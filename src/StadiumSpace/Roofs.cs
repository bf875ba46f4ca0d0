/*
 * Holds the upgrade stage, upgrading flag and condition of one sector's roof, and persists them as
 * one database row. Condition starts at 100, CalculateDecay wears it down and ResetDecay restores
 * it. Save fills six parameters in a fixed order (row ID, stage, max stage, flag, decay, extra
 * blob) and Load reads the same columns back. The two must stay in step with each other and with
 * the row layout the caller prepares.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Roofs : IUpgradable, ISaveGame
    {
        private int currentStage;
        private int maxStage;
        private bool upgrading;
        /// <summary>
        /// Condition on a 0 to 100 scale: constructors set 100, CalculateDecay lowers it and clamps
        /// at 0, and ResetDecay sets 100 again.
        /// </summary>
        private float decay;

        public Stadium.SectorID sector;

        public int CurrentStage
        {
            get { return currentStage; }
            set { currentStage = value; }
        }

        public int MaxStage
        {
            get 
            {
                // Every read replaces maxStage with the number of roof types in the design data,
                // so a value stored by a constructor or by Load is not what callers get back.
                maxStage = GameDesignData.Stadium.RoofTypes.BlockSetting.Count;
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
        public Roofs()
        { }

        public Roofs(int currStage, int maximalStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            maxStage = maximalStage;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Roofs;

            this.sector = sector;
        }

        public Roofs(int currStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            // The -1 is only stored in the field; the MaxStage getter recomputes it before
            // returning anything.
            maxStage = -1;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Roofs;

            this.sector = sector;
        }

        public void CalculateDecay()
        {
            // A roof at stage 0 or below does not wear.
            if (currentStage <= 0)
                return;

            // Loss lies between 0.33 and 0.50 per call, so from 100 it takes roughly 200 to 304
            // calls to reach 0; the ternary keeps decay from going negative.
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
            // The row ID is the sector number plus 300, the inverse of Save; for example,
            // UpgradeID 303 gives sector 3.
            sector = (Stadium.SectorID)(Convert.ToInt32(dataRow["UpgradeID"]) - 300);
            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            MaxStage = Convert.ToInt32(dataRow["MaxStage"]);
            IsUpgrading = Convert.ToInt32(dataRow["IsUpgrading"]) == 1 ? true : false;
            decay = (float)Convert.ToDecimal(dataRow["Decay"]);

            string blob = Convert.ToString(dataRow["ExtraData"]);
            // An empty ExtraData column skips the blob, leaving SectorComponent as it was, which
            // is the enum default after the parameterless constructor.
            if (blob != "")
            {
                using (SaveStringReader blobReader = new SaveStringReader(blob))
                    LoadFromSaveString(blobReader);
            }

            return true;
        }

        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            // Parameter order must match the command the caller built. Adding 300 to the sector
            // forms the row ID that Load subtracts again.
            DBBase.SetParameterValue(parameters[0], (Stadium.SectorID)((int)sector + 300));
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            DBBase.SetParameterValue(parameters[3], IsUpgrading == true ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);

            using (SaveStringWriter blobWriter = new SaveStringWriter())
            {
                SaveToSaveString(blobWriter);
                DBBase.SetParameterValue(parameters[5], blobWriter.GetString());
            }

            // The command is executed here, so the caller must set its text and parameters before
            // calling Save.
            dbcmd.ExecuteNonQuery();
        }

        private bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            // Reads exactly the one int that SaveToSaveString writes, so reads and writes must
            // keep the same order.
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
