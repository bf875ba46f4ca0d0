/*
 * Holds one stadium building's upgrade state: current and active stage, maximum stage, an
 * upgrading flag and a decay value that starts at 100. Load reads this state from a database row
 * and Save writes it back. MaxStage holding -1 means it is read lazily from the design
 * configuration for the building's ID. Save fills five caller-supplied parameters in a fixed
 * order, then executes the caller's command.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Building : IUpgradable, ISaveGame
    {
        //Constructor
        public Building()
        {

        }
        /// <summary>
        /// Sets the maximum stage directly, so no configuration lookup happens. BuildingID keeps
        /// its default value.
        /// </summary>
        public Building(int currStage, int maximalStage)
        {
            CurrentStage = currStage;
            activeStage = currStage;
            maxStage = maximalStage;
            upgrading = false;
            decay = 100f;
        }
        /// <summary>
        /// Uses -1 as the marker that makes MaxStage fetch its value from the configuration on
        /// first read.
        /// </summary>
        public Building(int curStage, Stadium.BuildingID type)
        {
            CurrentStage = curStage;
            activeStage = curStage;
            upgrading = false;
            decay = 100f;
            BuildingID = type;
            maxStage = -1;
        }

        //Members
        private int currentStage;
        private int activeStage;
        private int maxStage;
        private bool upgrading;
        private float decay;
        public Stadium.BuildingID BuildingID;

        //Propertys
        public int CurrentStage { get => currentStage; set { currentStage = value; activeStage = value; } }
        public int ActiveStage { get => activeStage; set => activeStage = value; }
        /// <summary>
        /// The configured value is cached after the first read, so later configuration changes are
        /// not seen.
        /// </summary>
        public int MaxStage { get { if (maxStage == -1) { maxStage = GameDesignData.Stadium.GetConfigContainer(BuildingID).GetBuildingMaxStage(); } return maxStage; } private set => maxStage = value; }
        public bool IsUpgrading { get => upgrading; set => upgrading = value; }
        public float Decay { get => decay; }
        public BuildingsConfigContainer ConfigContainer { get => GameDesignData.Stadium.GetConfigContainer(BuildingID); }

        //Functions
        public void CalculateDecay()
        {
            // Stage 0 never decays.
            if (currentStage > 0)
            {
                // Each call removes between 0.33 and 0.50 and clamps at 0. For example, decay 0.4
                // with a decrement of 0.45 becomes 0 rather than -0.05.
                float decrement = 0.33f + UnityEngine.Random.Range(0, 0.17f);
                decay = decay - decrement >= 0 ? decay - decrement : 0;
            }
        }
        public void ResetDecay()
        {
            decay = 100f;
        }
        public decimal CalculateRenovationCost()
        {
            return 0;
        }
        public int CalculateRenovationTime()
        {
            return 0;
        }
        public decimal CalculateUpgradeCost()
        {
            return 0;
        }
        public int CalculateUpgradeDuration()
        {
            return 0;
        }
        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            // BuildingID is set first, and MaxStage is set from the row, so the -1 lazy lookup
            // never runs on a loaded building.
            BuildingID = (Stadium.BuildingID)Convert.ToInt32(dataRow["UpgradeID"]);
            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            MaxStage = Convert.ToInt32(dataRow["MaxStage"]);
            // Any stored value other than 1 reads as not upgrading.
            IsUpgrading = Convert.ToInt32(dataRow["IsUpgrading"]) == 1 ? true : false;
            decay = (float)Convert.ToDecimal(dataRow["Decay"]);

            return true;
        }
        public bool Load(IDataReader reader, CoreData tempCoreData)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The parameters must be named in this order: ID, current stage, max stage, upgrading
        /// flag, decay.
        /// </summary>
        public void Save(IDbCommand dbcmd, List<string> parameters)
        {
            DBBase.SetParameterValue(parameters[0], BuildingID);
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            // Stored as 1 or 0, matching how Load reads it.
            DBBase.SetParameterValue(parameters[3], IsUpgrading ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);
            dbcmd.ExecuteNonQuery();
        }
    }
}
