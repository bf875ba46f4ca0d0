/*
 * Builds the two terms of a staff negotiation, salary and duration, from the staff member's
 * current contract and the staff negotiation config, and keys them by ID in the inherited library.
 * The Salary and Duration classes here differ from the coach ones with the same names: neither
 * sets LowerIsBetter, Duration is flagged IgnoreForDistribution, and Salary carries a
 * DurationModifier of 1.
 */
using UnityEngine;

namespace MELVIREN.Negotiations.StaffNegotiation
{
    public class StaffNegotiationDataHolder : NegotiationDataHolder
    {
        #region Public Fields

        public DurationNegotiationData Duration;
        public SalaryNegotiationData Salary;

        #endregion
        #region Constructor
        /// <summary>
        /// Leaves both fields null and the library empty.
        /// </summary>
        public StaffNegotiationDataHolder()
        { }

        public StaffNegotiationDataHolder(Staff staffObj, bool extension)
        {
            StaffNegotiationConfig configs = GameDesignData.Negotiation.StaffNegotiationConfig;

            this.StartDate = GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp();
            decimal playerValue;

            // demanded values are 5% higher then before (rough estimation) if extension
            if (extension)
            {
                // The extension salary is computed in float and then rounded; for example, 40000
                // becomes 42000.
                playerValue = decimal.Round((decimal)(staffObj.Contract.YearlySalary * 1.05f));
            }
            else
            {
                playerValue = (decimal)staffObj.Contract.YearlySalary;
            }

            // Salary receives ID 0 and Duration receives ID 1, matching their dictionary keys.
            Salary = new SalaryNegotiationData(this.NegotiationDataLibrary.Count, configs.SalaryWeight, playerValue);
            NegotiationDataLibrary.Add(Salary.ID, Salary);

            // The duration demand comes from the config, based on the staff member's age and
            // talent.
            int durationDemand = configs.GetDurationDemand(staffObj.Age, staffObj.Talent);
            Duration = new DurationNegotiationData(NegotiationDataLibrary.Count, configs.DurationWeight, durationDemand);

            NegotiationDataLibrary.Add(Duration.ID, Duration);
        }

        #endregion
    }

    public class DurationNegotiationData : NegotiationData
    {
        public int maxPossibleDuration = 10;

        public DurationNegotiationData(int id, int weight, decimal valueBase = 0, int durationDemand = 0)
        {
            ID = id;
            Weight = weight;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
            IgnoreForDistribution = true;
        }

    }

    public class SalaryNegotiationData : NegotiationData
    {
        public decimal DurationModifier = 1;

        public SalaryNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }
}
