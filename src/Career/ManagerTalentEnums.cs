/*
 * Names the four manager talent trees and the five tiers that Talent reads from its data rows.
 */
namespace Career
{
    public class ManagerTalentEnums
    {
        public enum Tree
        {
            Negotiator,
            Trainer,
            Charismatic,
            Networker
        }

        public enum Tier
        {
            One,
            Two,
            Three,
            Four,
            Five
        }
    }
}
