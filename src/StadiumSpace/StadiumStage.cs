/*
 * Stores a stadium upgrade (target stage, duration, upgrade code and component code) as a database
 * row. A virtual hook lets subclasses pack extra fields into the ExtraData column as a save
 * string. SeatUpgrade uses that hook to carry the seat count and target sector stage that
 * Stadium.UpgradeSector reads for seat upgrades.
 */
using System;
using System.Data;
using DorlaRen.Math;
using UnityEngine;

namespace StadiumSpace
{
    public class StadiumUpgrade : ISaveGame
    {
        /// <summary>
        /// Unique upgrade ID, checked against the IDs of all stadium upgrades
        /// </summary>
        private int ID;
        /// <summary>
        /// The stage that Stadium's upgrade methods assign to the part.
        /// </summary>
        public int UpgradeStage;
        public int UpgradeDuration;
        public int UpgradeID;
        public int SectorComponent;

        public StadiumUpgrade() { }

        public StadiumUpgrade(int upgradeStage, int upgradeDuration)
        {
            this.UpgradeStage = upgradeStage;
            this.UpgradeDuration = upgradeDuration;
        }

        /// <summary>
        /// Loads the fixed columns. When ExtraData is not empty, the subclass reads its own fields
        /// from it; the base class reads nothing.
        /// </summary>
        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            ID = Convert.ToInt32(dataRow["ID"]);
            UpgradeStage = Convert.ToInt32(dataRow["UpgradeStage"]);
            UpgradeDuration = Convert.ToInt32(dataRow["UpgradeDuration"]);
            UpgradeID = Convert.ToInt32(dataRow["UpgradeID"]);
            SectorComponent = Convert.ToInt32(dataRow["SectorComponent"]);
            string blob = Convert.ToString(dataRow["ExtraData"]);

            if (blob != "")
            {
                using (SaveStringReader reader = new SaveStringReader(blob))
                {
                    LoadFromSaveString(reader);
                }
            }

            return true;
        }

        public bool Load(IDataReader reader, CoreData tempCoreData)
        {
            return false;
        }

        /// <summary>
        /// An ID of 0 means none has been assigned, so one is drawn before writing. Parameters 0 to
        /// 5 must match the order of the command's columns.
        /// </summary>
        public void Save(IDbCommand dbcmd, System.Collections.Generic.List<string> parameters)
        {
            if (ID == 0)
            {
                SetUniqueID();
            }

            DBBase.SetParameterValue(parameters[0], ID);
            DBBase.SetParameterValue(parameters[1], UpgradeStage);
            DBBase.SetParameterValue(parameters[2], UpgradeDuration);
            DBBase.SetParameterValue(parameters[3], UpgradeID);
            DBBase.SetParameterValue(parameters[4], SectorComponent);

            using (SaveStringWriter writer = new SaveStringWriter())
            {
                SaveToSaveString(writer);
                DBBase.SetParameterValue(parameters[5], writer.GetString());
            }

            dbcmd.ExecuteNonQuery();
        }

        protected virtual bool LoadFromSaveString(ISaveStringReader blobReader) { return true; }
        protected virtual void SaveToSaveString(ISaveStringWriter blobWriter) { }
            
        /// <summary>
        /// Draws random IDs from MathExtension.RandomNumber(1, 99999) until one matches none of the
        /// IDs in the stadium upgrader's list. This method does not add the chosen ID to that list.
        /// </summary>
        public void SetUniqueID()
        {
            bool check = false;

            int helper = 0;
            while (!check)
            {
                if (helper > 9999)
                {
                    Debug.LogError("ID IS NOT UNIQUE");
                    return;
                }

                check = true;

                ID = MathExtension.RandomNumber(1, 99999);

                foreach (int ids in GameManager.Instance.StadiumMgr.stadiumUpgrader.stadiumUgradesIDs)
                {
                    if (ids == ID)
                    {
                        check = false;
                    }
                }
            }
        }
    }

    public class SeatUpgrade : StadiumUpgrade
    {
        /// <summary>
        /// Written into ConstructedSeats of the target stage's Seats entry.
        /// </summary>
        public int UpgradeSeatAmount;
        /// <summary>
        /// Key into a sector's SeatsPerStage, from 0 to MaxStage-1.
        /// </summary>
        public int TargetSectorStage;

        public SeatUpgrade() : base() { }

        public SeatUpgrade(int upgradeStage, int upgradeDuration, int upgradeSeatAmount, int targetSectorStage) : base (upgradeStage, upgradeDuration)
        {
            UpgradeSeatAmount = upgradeSeatAmount;
            TargetSectorStage = targetSectorStage;
        }

        /// <summary>
        /// Reads the two ints in the order SaveToSaveString writes them; changing the order on one
        /// side only would swap the seat count and the stage.
        /// </summary>
        protected override bool LoadFromSaveString(ISaveStringReader blobReader)
        {
            UpgradeSeatAmount = blobReader.ReadInt();
            TargetSectorStage = blobReader.ReadInt();
            return true;
        }

        protected override void SaveToSaveString(ISaveStringWriter blobWriter)
        {
            blobWriter.WriteInt(UpgradeSeatAmount);
            blobWriter.WriteInt(TargetSectorStage);
        }
    }
}
