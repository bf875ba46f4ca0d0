/*
 * Holds the upgrade stage, upgrading flag and condition of one sector's security and stores them
 * as one database row. Condition begins at 100, falls with each CalculateDecay call and returns to
 * 100 on ResetDecay. Save sets six command parameters in a fixed order and Load reads the matching
 * columns. The component ID is kept in a separate ExtraData blob that both directions must encode
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Security : IUpgradable, ISaveGame
    {
        private int currentStage;
        private int maxStage;
        private bool upgrading;
        /// <summary>
        /// Ranges from 0 to 100; it is never pushed below 0 by CalculateDecay.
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
                // Recomputed from the number of security types in design data on each read, so the
                // field's stored value is overwritten before it is returned.
                maxStage = GameDesignData.Stadium.SecurityTypes.BlockSetting.Count;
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
        public Security()
        { }

        public Security(int currStage, int maximalStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            maxStage = maximalStage;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Security;

            this.sector = sector;
        }

        public Security(int currStage, Stadium.SectorID sector)
        {
            CurrentStage = currStage;
            // This placeholder does not survive a read of MaxStage, which replaces it.
            maxStage = -1;
            upgrading = false;
            decay = 100.0f;

            SectorComponent = Stadium.SectorComponentID.Security;

            this.sector = sector;
        }

        public void CalculateDecay()
        {
            // Security at stage 0 or below does not lose condition.
            if (currentStage <= 0)
                return;

            // Each call subtracts 0.33 to 0.50, about 200 to 304 calls from 100 down to 0, and
            // values below 0 are clamped to 0.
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
            // Security rows shift the sector by 400; for example, UpgradeID 401 maps back to
            // sector 1.
            sector = (Stadium.SectorID)(Convert.ToInt32(dataRow["UpgradeID"]) - 400);
            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            MaxStage = Convert.ToInt32(dataRow["MaxStage"]);
            IsUpgrading = Convert.ToInt32(dataRow["IsUpgrading"]) == 1 ? true : false;
            decay = (float)Convert.ToDecimal(dataRow["Decay"]);

            string blob = Convert.ToString(dataRow["ExtraData"]);
            // The blob is read only when ExtraData is non-empty; otherwise SectorComponent is left
            // unchanged.
            if (blob != "")
            {
                using (SaveStringReader blobReader = new SaveStringReader(blob))
                    LoadFromSaveString(blobReader);
            }

            return true;
        }

        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            // Must list values in the order the caller's command expects, and must add the same
            // 400 that Load removes.
            DBBase.SetParameterValue(parameters[0], (Stadium.SectorID)((int)sector + 400));
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            DBBase.SetParameterValue(parameters[3], IsUpgrading == true ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);

            using (SaveStringWriter blobWriter = new SaveStringWriter())
            {
                SaveToSaveString(blobWriter);
                DBBase.SetParameterValue(parameters[5], blobWriter.GetString());
            }

            // Executes the command directly, so the caller must have created and named the
            // parameters beforehand.
            dbcmd.ExecuteNonQuery();
        }

        private bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            // The single int read here is the one SaveToSaveString writes, and the two must change
            // together.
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
