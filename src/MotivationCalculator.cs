/*
 * Adjusts kicker motivation, kept as an integer from 0 to 100, in response to turn ends, match
 * results, fouls, substitutions, contract bonuses and match ratings. Every change goes through
 * ModifyKickerMotivation, which truncates the float delta and clamps the result, so each entry
 * point only decides the size and sign of a delta. ApplyMatchEndMoraleBonus,
 * SubtractMoraleForNonParticipatingKickers and ApplyKickerGradeMoraleBonus all read the same
 * MatchData, and a kicker can be affected by several of them for one match, so their effects add
 * up.
 */
using System.Linq;
using UnityEngine;

public class MotivationCalculator
{
	public static void OnTurnEnd(Club userClub, GameManager gameManager)
	{
		for (int i = 0; i < userClub.Kickers.Count; i++)
		{
			// The staff check runs once per kicker; with no psychologist on staff, no kicker
			// changes.
			if (gameManager.StaffMgr.CheckForStaffMember(StaffConfigs.StaffType.Psychologist))
			{
				// Only the first psychologist returned is used, and its Talent minus one is passed
				// as the level.
				ApplyPsychologistBonus(userClub.Kickers[i], gameManager.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Psychologist)[0].Talent - 1);
			}
		}
	}

	public static void ModifyKickerMotivation(Kicker kicker, float motivationModifier)
	{
		// The cast truncates toward zero, so 2.9 adds 2 and -1.5 subtracts 1; the clamps that
		// follow keep the value within 0 to 100, so 98 plus 3 becomes 100.
		kicker.Motivation += (int)motivationModifier;
		if (kicker.Motivation > 100)
		{
			kicker.Motivation = 100;
		}
		if (kicker.Motivation < 0)
		{
			kicker.Motivation = 0;
		}
	}

	public static void ApplyPsychologistBonus(Kicker kicker, int psychLevel)
	{
		Psychologist psychologist = (Psychologist)GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.Psychologist)[0];
		// Unity's integer Random.Range excludes the upper bound, so this draws 1 to 49 and fires
		// about once in 49 calls. When it fires, kickers below 30 gain 2, those from 30 to 49 gain
		// 1, and those at 50 or more gain nothing.
		if (Random.Range(1, 50) == 1)
		{
			if (kicker.Motivation < 30)
			{
				ModifyKickerMotivation(kicker, 2f);
			}
			else if (kicker.Motivation < 50)
			{
				ModifyKickerMotivation(kicker, 1f);
			}
		}
	}

	public static void ApplyMatchEndMoraleBonus(MatchData stats)
	{
		for (int i = 0; i < stats.MatchTeams.Length; i++)
		{
			// An aborted match changes no morale here, and null team slots are skipped.
			if (stats.MatchTeams[i] != null && !stats.MatchAbort.Key)
			{
				foreach (MatchKickerCache item in (System.Collections.Generic.IEnumerable<MatchKickerCache>)stats.MatchTeams[i].MatchKickers.Values)
				{
					// Injured kickers get neither the bonus nor the bench penalty below.
					if (!item.Kicker.Injured)
					{
						if (item.onField)
						{
							ModifyKickerMotivation(item.Kicker, 3f);
							continue;
						}
						// A kicker who is off the field at the end either was substituted out,
						// earning the same +3 as those on the field, or never played and loses 3.
						bool wasSubstitutedOut = false;
						for (int j = 0; j < stats.Substitutions.Count; j++)
						{
							if (stats.Substitutions[j].OutcomingKicker == item.Kicker)
							{
								wasSubstitutedOut = true;
								break;
							}
						}
						ModifyKickerMotivation(item.Kicker, wasSubstitutedOut ? 3 : (-3));
					}
				}
			}
		}
		// Fouls and substitutions are evaluated once per match.
		if (!stats.MatchAbort.Key)
		{
			CalculateKickerFouls(stats);
			CalculateSubstitutionMorale(stats);
		}
	}

	private static void CalculateKickerFouls(MatchData stats)
	{
		for (int i = 0; i < stats.Fouls.Count; i++)
		{
			// Only cards count: a yellow costs the causer 1 and a red costs 7, while any other
			// punishment leaves the causer unchanged.
			switch (stats.Fouls[i].Type)
			{
			case MatchData.Foul.Punishment.YellowCard:
				ModifyKickerMotivation(stats.Fouls[i].Causer, -1f);
				break;
			case MatchData.Foul.Punishment.RedCard:
				ModifyKickerMotivation(stats.Fouls[i].Causer, -7f);
				break;
			}
		}
	}

	private static void CalculateSubstitutionMorale(MatchData stats)
	{
		for (int i = 0; i < stats.Substitutions.Count; i++)
		{
			// Being taken off before play time 70 costs the outgoing kicker 1, on top of the +3 he
			// already received as a substituted-out player.
			if (stats.Substitutions[i].CurrentPlayTime < 70)
			{
				ModifyKickerMotivation(stats.Substitutions[i].OutcomingKicker, -1f);
			}
		}
	}

	public static void SubtractMoraleForNonParticipatingKickers(MatchData stats)
	{
		for (int i = 0; i < stats.MatchTeams.Length; i++)
		{
			if (stats.MatchTeams[i] == null)
			{
				continue;
			}
			// Kickers who ended on the field or were substituted out took part and are skipped;
			// the penalty applies to those who did not.
			for (int j = 0; j < stats.MatchTeams[i].MatchKickers.Count; j++)
			{
				MatchKickerCache matchKicker = stats.MatchTeams[i].MatchKickers.Values.ElementAt(j);
				bool wasSubstitutedOut = false;
				for (int k = 0; k < stats.Substitutions.Count; k++)
				{
					if (stats.Substitutions[k].OutcomingKicker == matchKicker.Kicker)
					{
						wasSubstitutedOut = true;
						break;
					}
				}
				if (wasSubstitutedOut || matchKicker.onField)
				{
					continue;
				}
				int moraleChange = 0;
				// The participation bonus as a percent of salary: a bonus of 300 on a salary of
				// 1000 gives 300 / (1000 / 100) = 30, which lands in the -4 band.
				decimal bonusPercentOfSalary = (matchKicker.Kicker.GetCurrentContract()?.ParticipationBonus ?? 0m) / ((matchKicker.Kicker.GetCurrentContract()?.Salary ?? 0m) / 100m);
				// Bands are tested in order, so the first match wins. Below 11 gives -1, 11 to 25
				// gives -2, 26 to 40 gives -4, 41 to 60 gives -6, 61 to 80 gives -8, 81 to 90
				// gives -12, and above 90 gives -20. A value between edges, such as 25.5, falls
				// into the earlier band, -2.
				if (bonusPercentOfSalary < 11m)
				{
					moraleChange = -1;
				}
				else if (bonusPercentOfSalary > 9m && bonusPercentOfSalary < 26m)
				{
					moraleChange = -2;
				}
				else if (bonusPercentOfSalary > 25m && bonusPercentOfSalary < 41m)
				{
					moraleChange = -4;
				}
				else if (bonusPercentOfSalary > 40m && bonusPercentOfSalary < 61m)
				{
					moraleChange = -6;
				}
				else if (bonusPercentOfSalary > 60m && bonusPercentOfSalary < 81m)
				{
					moraleChange = -8;
				}
				else if (bonusPercentOfSalary > 80m && bonusPercentOfSalary < 91m)
				{
					moraleChange = -12;
				}
				else if (bonusPercentOfSalary > 90m)
				{
					moraleChange = -20;
				}
				ModifyKickerMotivation(matchKicker.Kicker, moraleChange);
			}
		}
	}

	public static void ApplyKickerPremiumMoraleBonus(System.Collections.Generic.List<Kicker> targetKickers)
	{
		// One draw of 0, 1 or 2 is shared by every kicker in this call and by all three checks, so
		// a draw of 0 changes nobody.
		int modifier = UnityEngine.Random.Range(0, 3);
		for (int i = 0; i < targetKickers.Count; i++)
		{
			CalculateChampionBonus(targetKickers[i], modifier);
			CalculateInternationalBonus(targetKickers[i], modifier);
			CalculateNonRelegationBonus(targetKickers[i], modifier);
		}
	}

	private static void CalculateChampionBonus(Kicker kicker, int modifier)
	{
		Club currentClub = kicker.CurrentClub;
		if (kicker.GetCurrentContract() != null)
		{
			decimal masteryBonus = kicker.GetCurrentContract().MasteryBonus;
			// Position 1 gains the modifier and any position above 1 loses it. Only a mastery
			// bonus above 10000 triggers this.
			if (masteryBonus != 0m && masteryBonus > 10000m)
			{
				if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) > 1)
				{
					ModifyKickerMotivation(kicker, -modifier);
				}
				else if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) == 1)
				{
					ModifyKickerMotivation(kicker, modifier);
				}
			}
		}
	}

	private static void CalculateInternationalBonus(Kicker kicker, int modifier)
	{
		Club currentClub = kicker.CurrentClub;
		decimal internationalBonus = kicker.GetCurrentContract()?.InternationalBonus ?? 0m;
		// Without a contract the bonus reads as 0, and nothing happens.
		if (internationalBonus != 0m && internationalBonus > 10000m)
		{
			// In the first league, positions below 6 gain the modifier, positions above 6 lose it,
			// and exactly 6 changes nothing; in any other league the kicker loses it.
			if (currentClub.CurrentLeague.GetLeagueID() == RulesStore.LeagueID.FirstLeague)
			{
				if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) > 6)
				{
					ModifyKickerMotivation(kicker, -modifier);
				}
				else if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) < 6)
				{
					ModifyKickerMotivation(kicker, modifier);
				}
			}
			else if (currentClub.CurrentLeague.GetLeagueID() != RulesStore.LeagueID.FirstLeague)
			{
				ModifyKickerMotivation(kicker, -modifier);
			}
		}
	}

	private static void CalculateNonRelegationBonus(Kicker kicker, int modifier)
	{
		Club currentClub = kicker.CurrentClub;
		decimal nonRelegationBonus = kicker.GetCurrentContract()?.NonRelegationBonus ?? 0m;
		if (nonRelegationBonus != 0m && nonRelegationBonus > 10000m)
		{
			// Positions up to 15 gain the modifier and 16 or higher lose it, so the two tests
			// cover every position.
			if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) > 15)
			{
				ModifyKickerMotivation(kicker, -modifier);
			}
			else if (currentClub.CurrentLeague.GetPositionOfClub(currentClub) < 16)
			{
				ModifyKickerMotivation(kicker, modifier);
			}
		}
	}

	public static void ApplyKickerGradeMoraleBonus(MatchData stats)
	{
		for (int i = 0; i < stats.MatchTeams.Length; i++)
		{
			if (stats.MatchTeams[i] != null && !stats.MatchAbort.Key)
			{
				foreach (MatchKickerCache item in (System.Collections.Generic.IEnumerable<MatchKickerCache>)stats.MatchTeams[i].MatchKickers.Values)
				{
					// The delta is 3 minus the rating, truncated: a rating of 1.0 adds 2, 3.0 adds
					// nothing, and 4.5 subtracts 1.
					ModifyKickerMotivation(item.Kicker, 3f - item.currentRating);
				}
			}
		}
	}
}
