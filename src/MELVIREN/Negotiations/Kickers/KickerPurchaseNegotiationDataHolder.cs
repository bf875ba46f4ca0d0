/*
 * Seeds every term of a kicker purchase negotiation from config tables and the kicker's current
 * contract. The constructor runs the Set methods in a fixed order. Each method creates terms,
 * stores them in public fields and adds them to NegotiationDataLibrary under an ID equal to the
 * library size just before the add, so the call order fixes the IDs. Most checks treat CurrentClub
 * != null as the sign that a current contract exists, and then read that contract without a null
 * check.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MELVIREN.Negotiations.Kickers
{
	public class KickerPurchaseNegotiationDataHolder : NegotiationDataHolder
	{
		/// <summary>
		/// Each field set here refers to the same object as its library entry, so a change made
		/// through either one shows in both.
		/// </summary>
		public DurationNegotiationData Duration;

		public SalaryNegotiationData Salary;
		
		public GoalBonusNegotiationData GoalBonus;

		public GoalToZeroBonusNegotiationData GoalToZeroBonus;

		public PointBonusNegotiationData PointBonus;

		public LeagueBonusNegotiationData LeagueBonus;

		public InternationalBonusNegotiationData InternationalBonus;

		public GameBonusNegotiationData GameBonus;

		public ChampionBonusNegotiationData ChampionBonus;

		public SigningBonusNegotiationData SigningBonus;

		public ClubOptionOneYearNegotiationData ClubOptionOneYear;

		public PlayerOptionOneYearNegotiationData PlayerOptionOneYear;

		public AutoRenewalNonRelegationNegotiationData AutoRenewalNonRelegation;

		public AutoRenewalAfterGamesNegotiationData AutoRenewalAfterGames;

		public ExitClauseNegotiationData ExitClause;

		public NonRelegationSalaryReductionNegotiationData NonRelegationSalaryReduction;

		public RelegationOptionNegotiationData RelegationOption;

		/// <summary>
		/// data defaults to null and is only passed on to the validator that picks the signing
		/// bonus weight.
		/// </summary>
		public KickerPurchaseNegotiationDataHolder(NegotiationConfigContainer configs, Kicker kicker, CalDate currentDay, CoreData data = null)
		{
			// Config salary for the kicker's strength. It becomes the opening salary whatever the
			// current contract pays.
			decimal baseSalary = (decimal)configs.KickerTransactionValues.GetBaseKickerSalary(kicker.Strength);
			// Must run first: Duration and Salary take the first two IDs, and every later term is
			// numbered on from them.
			SetBaseContractValues(configs, kicker, currentDay, baseSalary);
			SetContractPremiumValues(configs, kicker, baseSalary);
			SetSigningBonus(configs, kicker, data);
			SetExitClause(configs, kicker);
			SetRelegationOptions(configs, kicker);
			SetAutoRenewalOptions(configs, kicker);
			SetBoolOptions(configs, kicker);
		}

		private void SetBaseContractValues(NegotiationConfigContainer configs, Kicker kicker, CalDate currentDay, decimal baseSalary)
		{
			StartDate = currentDay.GetTimeStamp();
			// Contract length opens at the configured start duration, and its constructor marks it
			// lower-is-better.
			Duration = new DurationNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerDurationWeight, (decimal)configs.NegotiationConfig.KickerContractStartDuration);
			NegotiationDataLibrary.Add(Duration.ID, Duration);
			Salary = new SalaryNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerSalaryWeight, baseSalary);
			NegotiationDataLibrary.Add(Salary.ID, Salary);
		}

		private void SetContractPremiumValues(NegotiationConfigContainer configs, Kicker kicker, decimal baseSalary)
		{
			// Each bonus carries over from the current contract, or starts at zero without one.
			// Here the null check is on the contract itself, not on CurrentClub. The names differ
			// between the two sides: LeagueBonus reads NonRelegationBonus, GameBonus reads
			// ParticipationBonus and ChampionBonus reads MasteryBonus.
			GoalBonus = new GoalBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerGoalBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().GoalBonus : decimal.Zero);
			NegotiationDataLibrary.Add(GoalBonus.ID, GoalBonus);
			PointBonus = new PointBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerPointBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().PointBonus : decimal.Zero);
			NegotiationDataLibrary.Add(PointBonus.ID, PointBonus);
			LeagueBonus = new LeagueBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerLeagueBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().NonRelegationBonus : decimal.Zero);
			NegotiationDataLibrary.Add(LeagueBonus.ID, LeagueBonus);
			InternationalBonus = new InternationalBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerInternationalBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().InternationalBonus : decimal.Zero);
			NegotiationDataLibrary.Add(InternationalBonus.ID, InternationalBonus);
			GameBonus = new GameBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerGameBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().ParticipationBonus : decimal.Zero);
			NegotiationDataLibrary.Add(GameBonus.ID, GameBonus);
			ChampionBonus = new ChampionBonusNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.KickerChampionBonusWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().MasteryBonus : decimal.Zero);
			NegotiationDataLibrary.Add(ChampionBonus.ID, ChampionBonus);
		}

		private void SetSigningBonus(NegotiationConfigContainer configs, Kicker kicker, CoreData data = null)
		{
			// The validator result only picks the weight. The base value is derived the same way
			// whether or not the kicker is willing.
			bool isKickerWillingToNegotiate = KickerNegotiationValidator.ValidateKickerNegotiation(kicker, data);
			int bonusWeight = 0;
			decimal base_val;
			if (!isKickerWillingToNegotiate)
			{
				bonusWeight = configs.NegotiationConfig.KickerSigningBonusWhenUnwillingWeight;
				// An existing positive signing bonus is kept as the base. Otherwise the base is
				// half the config salary, computed as salary / 100 * 50 and rounded, so 3000 gives
				// 1500. A kicker with a club must have a current contract at this point.
				if (kicker.CurrentClub != null)
				{
					if (kicker.GetCurrentContract().SigningBonus > 0)
					{
						base_val = kicker.GetCurrentContract().SigningBonus;
					}
					else
					{
						base_val = decimal.Round((decimal)(configs.KickerTransactionValues.GetBaseKickerSalary(kicker.Strength) / 100 * 50));
					}
				}
				else
				{
					base_val = decimal.Round((decimal)(configs.KickerTransactionValues.GetBaseKickerSalary(kicker.Strength) / 100 * 50));
				}
			}
			else
			{
				bonusWeight = configs.NegotiationConfig.KickerSigningBonusWeight;
				if (kicker.CurrentClub != null)
				{

					if (kicker.GetCurrentContract().SigningBonus > 0)
					{
						base_val = kicker.GetCurrentContract().SigningBonus;
					}
					else
						base_val = decimal.Round((decimal)(configs.KickerTransactionValues.GetBaseKickerSalary(kicker.Strength) / 100 * 50));
				}
				else
				{
					base_val = decimal.Round((decimal)(configs.KickerTransactionValues.GetBaseKickerSalary(kicker.Strength) / 100 * 50));
				}
			}
			SigningBonus = new SigningBonusNegotiationData(NegotiationDataLibrary.Count, bonusWeight, base_val);
			// Keeps the validator result on the term next to the weight it selected.
			SigningBonus.isKickerWillingToNegotiate = isKickerWillingToNegotiate;
			NegotiationDataLibrary.Add(SigningBonus.ID, SigningBonus);
		}

		private void SetExitClause(NegotiationConfigContainer configs, Kicker kicker)
		{
			// The lower limit starts from the existing exit clause when that is positive, and from
			// market worth otherwise. A kicker without a club always uses market worth.
			decimal lowerLimitCalc = kicker.MarketWorth;
			if (kicker.CurrentClub != null)
			{
				lowerLimitCalc = kicker.GetCurrentContract().ExitClause > decimal.Zero ? kicker.GetCurrentContract().ExitClause : kicker.MarketWorth;
			}
			// Example: an exit clause of 2,000,000 with a modifier of 0.8 rounds to 1,600,000.
			decimal base_lower_limit = decimal.Round(lowerLimitCalc * (decimal)configs.NegotiationConfig.KickerExitClauseLowerLimitModifier);
			// The scaled limit only becomes the base when the current contract already has a
			// positive exit clause; otherwise the base is zero.
			ExitClause = new ExitClauseNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.ExitClauseWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().ExitClause > decimal.Zero ? base_lower_limit : decimal.Zero : decimal.Zero);
			ExitClause.LowerIsBetter = true;
			ExitClause.ActiveForNegotiation = false;
			// The term starts active only if the kicker has a club and that contract has a
			// positive exit clause.
			if (kicker.CurrentClub != null)
			{
				ExitClause.ActiveForNegotiation = kicker.GetCurrentContract().ExitClause > decimal.Zero;
			}
			NegotiationDataLibrary.Add(ExitClause.ID, ExitClause);
		}

		private void SetRelegationOptions(NegotiationConfigContainer configs, Kicker kicker)
		{
			// Same scheme as the exit clause, but using ReleaseOnRelegation and its own lower
			// limit modifier. The scaled limit is the base only when a positive release value
			// exists, and only then is the term active.
			decimal lowerLimitCalc = kicker.MarketWorth;
			if (kicker.CurrentClub != null)
			{
				lowerLimitCalc = kicker.GetCurrentContract().ReleaseOnRelegation > decimal.Zero ? kicker.GetCurrentContract().ReleaseOnRelegation : kicker.MarketWorth;
			}
			decimal base_lower_limit = decimal.Round(lowerLimitCalc * (decimal)configs.NegotiationConfig.KickerRelegationOptionLowerLimitModifier);
			RelegationOption = new RelegationOptionNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.RelegationOptionWeight, kicker.GetCurrentContract() != null ? kicker.GetCurrentContract().ReleaseOnRelegation > decimal.Zero ? base_lower_limit : decimal.Zero : decimal.Zero);
			RelegationOption.LowerIsBetter = true;
			RelegationOption.ActiveForNegotiation = kicker.CurrentClub != null && kicker.GetCurrentContract().ReleaseOnRelegation > 0;
			NegotiationDataLibrary.Add(RelegationOption.ID, RelegationOption);
			// The salary reduction base is the existing positive value divided by 10, so 20
			// becomes 2; otherwise it is 0. The term is active only when that existing value is
			// positive.
			NonRelegationSalaryReduction = new NonRelegationSalaryReductionNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.NonRelegationSalaryReductionWeight, kicker.CurrentClub != null ? kicker.GetCurrentContract().SalaryReductionNonRelegation > 0 ? kicker.GetCurrentContract().SalaryReductionNonRelegation / 10 : 0 : 0);
			NonRelegationSalaryReduction.ActiveForNegotiation = false;
			if(kicker.CurrentClub != null)
			{
				NonRelegationSalaryReduction.ActiveForNegotiation = kicker.GetCurrentContract().SalaryReductionNonRelegation > 0;
			}
			NegotiationDataLibrary.Add(NonRelegationSalaryReduction.ID, NonRelegationSalaryReduction);
		}

		private void SetAutoRenewalOptions(NegotiationConfigContainer configs, Kicker kicker)
		{
			// Renewal after games opens at the existing game count when it is positive, and at 0
			// otherwise. It is active only when that count is positive.
			AutoRenewalAfterGames = new AutoRenewalAfterGamesNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.AutoRenewalAfterGamesWeight, kicker.CurrentClub != null ? kicker.GetCurrentContract().AutomaticRenewalAfterGames > 0 ? kicker.GetCurrentContract().AutomaticRenewalAfterGames : 0 : 0);
			AutoRenewalAfterGames.ActiveForNegotiation = false;
			if (kicker.CurrentClub != null)
			{
				AutoRenewalAfterGames.ActiveForNegotiation = kicker.GetCurrentContract().AutomaticRenewalAfterGames > 0;
			}
			AutoRenewalAfterGames.LowerIsBetter = true;
			NegotiationDataLibrary.Add(AutoRenewalAfterGames.ID, AutoRenewalAfterGames);

			AutoRenewalNonRelegation = new AutoRenewalNonRelegationNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.AutoRenewalNonRelegationWeight, decimal.Zero);
			// The chained assignment sets all three flags to one value. It is true only when the
			// kicker has a club and the current contract had non-relegation auto renewal.
			AutoRenewalNonRelegation.wasActiveInPreviousContract = 
				AutoRenewalNonRelegation.BypassActiveForNegotiation = 
				AutoRenewalNonRelegation.ActiveForNegotiation = kicker.CurrentClub != null && kicker.GetCurrentContract().AutomaticRenewalOnNonRelegation;
			NegotiationDataLibrary.Add(AutoRenewalNonRelegation.ID, AutoRenewalNonRelegation);
		}

		private void SetBoolOptions(NegotiationConfigContainer configs, Kicker kicker)
		{
			// Option terms use a zero base, so only their flags carry meaning. Each option's three
			// flags take the matching boolean of the current contract, and they are false for a
			// kicker without a club.
			ClubOptionOneYear = new ClubOptionOneYearNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.ClubOptionOneYearWeight, decimal.Zero);
			ClubOptionOneYear.wasActiveInPreviousContract = 
				ClubOptionOneYear.BypassActiveForNegotiation = 
				ClubOptionOneYear.ActiveForNegotiation = kicker.CurrentClub != null && kicker.GetCurrentContract().ClubOptionOneYear;
			NegotiationDataLibrary.Add(ClubOptionOneYear.ID, ClubOptionOneYear);

			PlayerOptionOneYear = new PlayerOptionOneYearNegotiationData(NegotiationDataLibrary.Count, configs.NegotiationConfig.PlayerOptionOneYearWeight, decimal.Zero);
			PlayerOptionOneYear.wasActiveInPreviousContract = 
				PlayerOptionOneYear.BypassActiveForNegotiation = 
				PlayerOptionOneYear.ActiveForNegotiation = kicker.CurrentClub != null && kicker.GetCurrentContract().PlayerOptionOneYear;
			NegotiationDataLibrary.Add(PlayerOptionOneYear.ID, PlayerOptionOneYear);
		}

	}
}
