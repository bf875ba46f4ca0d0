/*
 * Builds the seven contract terms that a coach negotiation works on and stores them in the
 * inherited NegotiationDataLibrary under their IDs. Each term takes its starting value from the
 * club's offer and its weight from the coach negotiation config. Each term class only fixes its
 * ID, weight, LowerIsBetter direction and starting value. Demand and offer begin equal, and
 * ClubCoachNegotiation then moves the values through DistributePercentageOfContractValueToOffer
 * before saving its snapshot.
 */
using UnityEngine;

namespace MELVIREN.Negotiations.ClubNegotiation
{
    public class CoachNegotiationDataHolder : NegotiationDataHolder
    {
        #region Public Fields

        public SalaryNegotiationData Salary;
        public PointBonusNegotiationData PointBonus;
        public CupRoundBonusNegotiationData CupRoundBonus;
        public TitlePromotionBonusNegotiationData TitlePromotionBonus;
        public SeasonGoalBonusNegotiationData SeasonGoalBonus;
        public DurationNegotiationData Duration;
        public OptionForClubNegotiationData OptionForClub;

        #endregion

        #region Constructor

        /// <summary>
        /// The renegotiation flag is accepted but not read here; every term is seeded the same way
        /// whichever kind of negotiation builds it.
        /// </summary>
        public CoachNegotiationDataHolder(ClubCoachNegotiationConfig configs, ClubOffer clubOffer, bool renegotiation)
        {
            // StartDate is the timestamp of the current calendar date; when the calendar returns
            // null, a fixed fallback date is used instead.
            this.StartDate = GameManager.Instance.Calendar.GetCurrentDate() != null ? GameManager.Instance.Calendar.GetCurrentDate().GetTimeStamp() : new CalDate(2022, 7, 3).GetTimeStamp();

            // Each ID is the library Count just before its Add, so the terms get IDs 0 to 6 in the
            // order added (Salary 0 … OptionForClub 6). Each dictionary key therefore equals its
            // entry's ID, which SaveNegotiationValues relies on when it checks by ID but stores by
            // key.
            Salary = new SalaryNegotiationData(NegotiationDataLibrary.Count, configs.SalaryWeight, clubOffer.YearlySalary);
            NegotiationDataLibrary.Add(Salary.ID, Salary);

            PointBonus = new PointBonusNegotiationData(NegotiationDataLibrary.Count, configs.PointBonusWeight, clubOffer.PointsBonus);
            NegotiationDataLibrary.Add(PointBonus.ID, PointBonus);

            CupRoundBonus = new CupRoundBonusNegotiationData(NegotiationDataLibrary.Count, configs.CupRoundBonusWeight, clubOffer.CupRoundBonus);
            NegotiationDataLibrary.Add(CupRoundBonus.ID, CupRoundBonus);

            TitlePromotionBonus = new TitlePromotionBonusNegotiationData(NegotiationDataLibrary.Count, configs.TitlePromotionBonusWeight, clubOffer.TitleOrPromotionBonus);
            NegotiationDataLibrary.Add(TitlePromotionBonus.ID, TitlePromotionBonus);

            SeasonGoalBonus = new SeasonGoalBonusNegotiationData(NegotiationDataLibrary.Count, configs.SeasonGoalBonusWeight, clubOffer.SeasonGoalBonus);
            NegotiationDataLibrary.Add(SeasonGoalBonus.ID, SeasonGoalBonus);

            // HandleSuccessfulNegotiations casts this term's DemandValue to int for the contract
            // length, so a fractional demand such as 2.7 becomes 2.
            Duration = new DurationNegotiationData(NegotiationDataLibrary.Count, configs.DurationWeight, clubOffer.Duration);
            NegotiationDataLibrary.Add(Duration.ID, Duration);

            // OptionForClub is the only coach term whose LowerIsBetter is false; every other term
            // sets it true.
            OptionForClub = new OptionForClubNegotiationData(NegotiationDataLibrary.Count, configs.OptionForClubWeight, clubOffer.OptionForClub);
            NegotiationDataLibrary.Add(OptionForClub.ID, OptionForClub);
        }

        #endregion
    }

    public class CupRoundBonusNegotiationData : NegotiationData
    {
        /// <summary>
        /// OfferValue is copied from DemandValue, so both sides start at the offered amount, or at
        /// 0 when no base is passed.
        /// </summary>
        public CupRoundBonusNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class DurationNegotiationData : NegotiationData
    {
        public DurationNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class OptionForClubNegotiationData : NegotiationData
    {
        public OptionForClubNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            // This is the one term class in this namespace with LowerIsBetter false, which
            // reverses its direction compared with the salary and bonus terms.
            LowerIsBetter = false;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class PointBonusNegotiationData : NegotiationData
    {
        public PointBonusNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class SalaryNegotiationData : NegotiationData
    {
        public SalaryNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            DemandValue = valueBase;
            LowerIsBetter = true;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class SeasonGoalBonusNegotiationData : NegotiationData
    {
        public SeasonGoalBonusNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class SeasonGoalNegotiationData : NegotiationData
    {
        public SeasonGoalNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }

    public class TitlePromotionBonusNegotiationData : NegotiationData
    {
        public TitlePromotionBonusNegotiationData(int id, int weight, decimal valueBase = 0)
        {
            ID = id;
            Weight = weight;
            LowerIsBetter = true;
            DemandValue = valueBase;
            OfferValue = DemandValue;
            Identifier = Info.Range;
        }
    }
}
