using System;
using System.Data;
using System.Collections.Generic;

namespace Career
{
    /// <summary>
    /// A talent's fixed data comes from TalentConfig, and its changing state is CurrentLevel and
    /// Unlocked.
    /// </summary>
    public class Talent
    {
        public int MaxLevel;

        public int CurrentLevel;

        public bool Unlocked;

        protected TalentConfig configRef;

        public ManagerTalentEnums.Tree Tree;

        public ManagerTalentEnums.Tier Tier;

        public int TalentIndex;

        /// <summary>
        /// The bonus value of the CURRENT level.
        /// </summary>
        public float BonusValue
        {
            get
            {
                return configRef.GetBonusValue(CurrentLevel);
            }
        }

        public string TalentName
        {
            get
            {
                return configRef.GetTalentName();
            }
        }

        public string TalentDescription
        {
            get
            {
                return configRef.GetTalentDescription();
            }
        }

        /// <summary>
        /// A talent made with this constructor has no configRef, so BonusValue and the name getters
        /// need a config before use.
        /// </summary>
        public Talent()
        {

        }

        public Talent(TalentConfig config, bool unlocked)
        {
            Unlocked = unlocked;
            CurrentLevel = 0;
            MaxLevel = config.GetMaxLevel();
            configRef = config;
        }

        public float GetBonusValueAtLevel(int level)
        {
            return configRef.GetBonusValue(level);
        }

        /// <summary>
        /// Loads only the position and the saved state. MaxLevel and configRef are left unchanged.
        /// The method always returns true.
        /// </summary>
        public bool Load(DataRow dataRow, CoreData tempCoreData)
        {
            // The tree the talent is from
            Tree = (ManagerTalentEnums.Tree)Convert.ToInt32(dataRow["Tree"]);
            // The tier (row) the talent's position is in
            Tier = (ManagerTalentEnums.Tier)Convert.ToInt32(dataRow["Tier"]);
            // The index of the talent (a or b based)
            TalentIndex = Convert.ToInt32(dataRow["TalentIndex"]);
            // Where the talent is at currently
            CurrentLevel = Convert.ToInt32(dataRow["CurrentLevel"]);
            Unlocked = Convert.ToBoolean(dataRow["Unlocked"]);

            return true;
        }

        /// <summary>
        /// parameters must hold at least five names, in the order tree, tier, index, level,
        /// unlocked. The command that runs is DBBase.dbcmd, not the dbcmd argument.
        /// </summary>
        public void Save(System.Data.IDbCommand dbcmd, System.Collections.Generic.List<string> parameters, int tree, int tier, int talentIndex)
        {
            // The tree the talent is from
            DBBase.SetParameterValue(parameters[0], tree);
            // The tier (row) the talent's position is in
            DBBase.SetParameterValue(parameters[1], tier);
            // The index of the talent (a or b based)
            DBBase.SetParameterValue(parameters[2], talentIndex);
            // Where the talent is at currently
            DBBase.SetParameterValue(parameters[3], CurrentLevel);
            // Unlocked is stored as 1 or 0.
            DBBase.SetParameterValue(parameters[4], Unlocked?1:0);

            DBBase.dbcmd.ExecuteNonQuery();
        }
    }
}
