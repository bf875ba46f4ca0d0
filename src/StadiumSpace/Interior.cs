/*
 * Holds one stadium interior element's upgrade state: current stage, maximum stage, an upgrading
 * flag and a decay value that starts at 100. Load reads this state from a database row and Save
 * writes it back. The stored UpgradeID is the InteriorID offset by 100. Load subtracts the offset,
 * so a stored 105 becomes the InteriorID with value 5, and Save adds it back. MaxStage holding -1
 * means it is read lazily from the configuration container that GetInteriorConfig picks for the
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace StadiumSpace
{
    public class Interior : IUpgradable, ISaveGame
    {
        //Constructor
        public Interior()
        {

        }
        /// <summary>
        /// Sets the maximum stage directly, so no configuration lookup happens. InteriorID keeps
        /// its default value.
        /// </summary>
        public Interior(int currStage, int maximalStage)
        {
            CurrentStage = currStage;
            maxStage = maximalStage;
            upgrading = false;
            decay = 100f;
        }
        /// <summary>
        /// Uses -1 as the marker that makes MaxStage fetch its value from the configuration on
        /// first read.
        /// </summary>
        public Interior(int curStage, Stadium.InteriorID type)
        {
            CurrentStage = curStage;
            upgrading = false;
            decay = 100f;
            InteriorID = type;
            maxStage = -1;
        }

        //Members
        private int currentStage;
        private int maxStage;
        private bool upgrading;
        private float decay;
        public Stadium.InteriorID InteriorID;

        //Propertys
        public int CurrentStage { get => currentStage; set => currentStage = value; }
        /// <summary>
        /// Relies on GetInteriorConfig returning a container, which it does not for None or for IDs
        /// outside the listed cases.
        /// </summary>
        public int MaxStage { get { if (maxStage == -1) { maxStage = GetInteriorConfig().GetBuildingMaxStage(); } return maxStage; } private set => maxStage = value; }
        public bool IsUpgrading { get => upgrading; set => upgrading = value; }
        public float Decay { get => decay; }

        //Functions
        public override string ToString()
        {
            // Produces text such as "Interior: Speakers 2".
            return $"{ "Interior" }: {InteriorID} {CurrentStage}";
        }
        public void CalculateDecay()
        {
            // Stage 0 never decays.
            if (currentStage > 0)
            {
                // Each call removes between 0.33 and 0.50 and clamps at 0. For example, decay 0.2
                // with a decrement of 0.4 becomes 0.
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

        /// <summary>
        /// Maps each listed interior ID to its container in the game design data; None and any
        /// other value yield null.
        /// </summary>
        public InteriorContainer GetInteriorConfig()
        {
            switch (InteriorID)
            {
                case Stadium.InteriorID.None:
                    return null;
                case Stadium.InteriorID.PitchSurfaces:
                    return GameDesignData.Stadium.PitchSurface;
                case Stadium.InteriorID.Scoreboards:
                    return GameDesignData.Stadium.ScoreBoards;
                case Stadium.InteriorID.Sidelines:
                    return GameDesignData.Stadium.SideLines;
                case Stadium.InteriorID.Dugouts:
                    return GameDesignData.Stadium.DugOuts;
                case Stadium.InteriorID.Restrooms:
                    return GameDesignData.Stadium.RestRooms;
                case Stadium.InteriorID.Caterings:
                    return GameDesignData.Stadium.Catering;
                case Stadium.InteriorID.Floodlights:
                    return GameDesignData.Stadium.FloodLights;
                case Stadium.InteriorID.Speakers:
                    return GameDesignData.Stadium.Speakers;
                default:
                    return null;
            }
        }
        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            // Subtracts the 100 offset that Save adds, so IDs round-trip through the database
            // unchanged.
            InteriorID = (Stadium.InteriorID)(Convert.ToInt32(dataRow["UpgradeID"]) - 100);

            CurrentStage = Convert.ToInt32(dataRow["CurrentStage"]);
            // Setting MaxStage from the row replaces the -1 marker, so a loaded interior never
            // consults the configuration for it.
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
            // The offset ID is passed still typed as InteriorID, even though its value lies
            // outside the ID's own range.
            DBBase.SetParameterValue(parameters[0], (Stadium.InteriorID)((int)InteriorID + 100));
            DBBase.SetParameterValue(parameters[1], CurrentStage);
            DBBase.SetParameterValue(parameters[2], MaxStage);
            DBBase.SetParameterValue(parameters[3], IsUpgrading ? 1 : 0);
            DBBase.SetParameterValue(parameters[4], decay);
            dbcmd.ExecuteNonQuery();
        }
    }
}
