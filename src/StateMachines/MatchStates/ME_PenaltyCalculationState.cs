/*
 * Runs a penalty shootout one kick per entry. The first entry builds both sides' taker orders and
 * picks a random starting side; every entry then resolves one kick for the current side and flips
 * the side for the next entry. A kick takes the next taker in rotation and the defending
 * goalkeeper, rolls against a probability built from squad strength, skills and traits, and
 * records the shot and any goal. It then turns the chosen text modules into live-feed actions and
 * pauses the engine. The shootout state lives in the singleton's fields across entries until
 * ResetPenalties clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enums;
using Enums.LineUp;
using Enums.Tactics;
using Enums.Training;
using StateMachines.MatchViewStates;
using Utils;

using UnityEngine;
using static MatchData.Shot;

namespace StateMachines.MatchStates
{
	public class ME_PenaltyCalculationState : State<MatchEngineProcessor>
	{
		#region Singelton

		private static ME_PenaltyCalculationState _instance;
		/// <summary>
		/// Created lazily on the first read; the private constructor registers itself only while no
		/// instance exists, so this getter is the only way to obtain the state.
		/// </summary>
		public static ME_PenaltyCalculationState Instance
		{
			get
			{
				if (_instance == null)
				{
					new ME_PenaltyCalculationState();
				}
				return _instance;
			}
		}

		private ME_PenaltyCalculationState ()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		#endregion
		
		/// <summary>
		/// Regular kicks per side before sudden death; ArePenaltiesWon measures each side's
		/// remaining kicks against it.
		/// </summary>
		private int _standardPenaltiesPerTeam = 5;

		private MatchEngineProcessor _owner;

		/// <summary>
		/// User side's takers in the order of the penalty-kick team task, on-field kickers only.
		/// </summary>
		private List<Kicker> _userPenaltyKickers = new List<Kicker>();
		/// <summary>
		/// Computer side's takers ranked best first by SetKIPenaltyKickers.
		/// </summary>
		private List<MatchKickerCache> _kIPenaltyKickers = new List<MatchKickerCache>();
		/// <summary>
		/// Per-side index (0 home, 1 away) of the next taker in that side's list; it wraps to 0
		/// after the last taker.
		/// </summary>
		private int[] _kickerCounter = new int[2];

		/// <summary>
		/// Points added or removed in the computer ranking for the trait, the merit, the flaw or
		/// the goalkeeper position.
		/// </summary>
		private int _kiPenaltyOrderModificator = 8;
		/// <summary>
		/// Probability shift applied once per matching skill or trait in
		/// SetPenaltySuccessProbability.
		/// </summary>
		private float _skillAndTraitModificator = 0.05f;

		/// <summary>
		/// Kicks taken so far by home (index 0) and away (index 1).
		/// </summary>
		private int[] _currentRoundPerTeam = new int[2];
		/// <summary>
		/// Side that shoots on the next entry; -1 until the first entry picks one at random.
		/// </summary>
		private int _shootingTeam = -1;

		private float _penaltySuccessProbability;


		/// <summary>
		/// Home goal count taken when the shootout starts; it is subtracted from both sides' totals
		/// to get shootout-only scores.
		/// </summary>
		private int _prePenaltiesGoalCountPerTeam;

		private MatchKickerCache _shooterCache;
		private MatchKickerCache _goalkeeperCache;

		private MatchClubCache _attackingTeamCache;
		private MatchClubCache _defendingTeamCache;

		private GoalChanceRecord _currentChance;

		/// <summary>
		/// Per shooter, a list of text-ID lists, one per kick; CalculatePenalty appends at the back
		/// and CreateQueueAndEnqueueAction consumes the front.
		/// </summary>
		private Dictionary<MatchKickerCache, List<List<string>>> _kickersWithShotIDList = new Dictionary<MatchKickerCache, List<List<string>>>();


		/// <summary>
		/// Must run between shootouts, because EnterState rebuilds the taker lists only when one of
		/// them is empty, so old lists would otherwise carry over.
		/// </summary>
		public void ResetPenalties()
		{
			_shootingTeam = -1;
			_prePenaltiesGoalCountPerTeam = 0;
			_kickerCounter[0] = 0;
			_kickerCounter[1] = 0;
			_currentRoundPerTeam[0] = 0;
			_currentRoundPerTeam[1] = 0;
			_kIPenaltyKickers.Clear();
			_userPenaltyKickers.Clear();
			_kickersWithShotIDList.Clear();
		}

		public override void EnterState(MatchEngineProcessor owner)
		{
			_owner = owner;
		
			// An empty list marks the first kick of a shootout.
			if (_userPenaltyKickers.Count == 0 || _kIPenaltyKickers.Count == 0)
			{
				_prePenaltiesGoalCountPerTeam = _owner.LiveMatchDataHandler.MatchStats.Goals[0];
				SetPlayerPenaltyKickers();
				SetKIPenaltyKickers();
				// Home or away starts, each with equal chance.
				_shootingTeam = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1;
			}

			SetPenaltyData(_shootingTeam);
			// The flip happens after the kick, so the other side shoots on the next entry.
			_shootingTeam = _shootingTeam == 0 ? 1 : 0;
			DetermineGoalsAndChances();
		}


		public override void ExitState(MatchEngineProcessor owner)
		{
		}

		/// <summary>
		/// Order matters here: _attackingTeamCache must be set before SelectShootingKicker, which
		/// reads it to choose between the user and computer lists. The round counter is also raised
		/// before CalculatePenalty, so ArePenaltiesWon sees the kick just taken.
		/// </summary>
		private void SetPenaltyData(int team)
		{
			_attackingTeamCache = team == 0 ? _owner.LiveMatchDataHandler.Home : _owner.LiveMatchDataHandler.Away;
			_defendingTeamCache = team == 0 ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home;
			_shooterCache = SelectShootingKicker(team, _attackingTeamCache);
			_goalkeeperCache = _defendingTeamCache.Goalkeeper;
			_currentRoundPerTeam[team] += 1;
			CalculatePenalty(team);
		}

		#region Goals and Chance Handling

		/// <summary>
		/// Decides from shootout-only goals whether the shootout is over; the team argument is
		/// replaced, and on a tie away is used. Example: home leads 3:1 and away has taken 3 kicks,
		/// so 5-3=2 is not below 2 and play goes on; if away then misses its 4th, 1 &lt; 2 ends it.
		/// </summary>
		private bool ArePenaltiesWon(int homeGoals, int awayGoals,  int team)
		{
			// Rounds are counted for the trailing team, since only its remaining kicks can still
			// close the gap.
			team = homeGoals < awayGoals ? 0 : 1;

			// Absolute goal gap between the two sides.
			int difference = (homeGoals > awayGoals || homeGoals == awayGoals) ? homeGoals - awayGoals : awayGoals - homeGoals;

			// Early end: the trailing side cannot close the gap with its remaining regular kicks.
			if ((_standardPenaltiesPerTeam - _currentRoundPerTeam[team]) < difference && _currentRoundPerTeam[team] < _standardPenaltiesPerTeam)
			{
				UnityEngine.Debug.Log("Remaining enemyRounds: " + (_standardPenaltiesPerTeam - _currentRoundPerTeam[team]) + " are less than the difference in goals of: " + difference);
				return true;
			}

			// Sudden death: past the regular rounds, the shootout ends once both sides have taken
			// equally many kicks and the scores differ, e.g. 6 kicks each at 5:4.
			if (_currentRoundPerTeam[team] >= _standardPenaltiesPerTeam && _currentRoundPerTeam[0] == _currentRoundPerTeam[1] && difference != 0)
			{
				UnityEngine.Debug.Log("PenaltyOvertimeEnding reached at Round: " + _currentRoundPerTeam[0]);
				return true;
			}
			return false;
		}
		#endregion

		#region Penalty Calculation

		/// <summary>
		/// Resolves one kick for team in this order: optional test modifiers, probability roll,
		/// score and shot stats, text selection, winner check, then action queueing.
		/// </summary>
		private void CalculatePenalty(int team)
		{
			// Test setting: gives the first, second and third user takers a PenaltyTaker merit, a
			// PenaltyTaker flaw and the NervousOrLightfoot trait. It indexes entries 0 to 2, so
			// the user list needs at least three takers while the setting is on.
			if (SettingsService.Instance.ForcePenalties)
			{
				if (_shooterCache.Kicker.ID == _userPenaltyKickers[0].ID)
				{
					_shooterCache.Kicker.Skills.SetMerit(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID);
				}
				if (_shooterCache.Kicker.ID == _userPenaltyKickers[1].ID)
				{
					_shooterCache.Kicker.Skills.SetFlaw(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID);
				}
				if (_shooterCache.Kicker.ID == _userPenaltyKickers[2].ID)
				{
					KickerTraitObject trait = KickerTraitObject.FromKickerTraitObject(GameDesignData.KickerAttributes.Config.TraitsList.GetTrait(TrainingEnums.KickerTraits.NervousOrLightfoot), true);
					_shooterCache.Kicker.AddTrait(trait);
				}
			}

			SetPenaltySuccessProbability(_attackingTeamCache, _defendingTeamCache);

			// Unity's float Random.Range includes both ends, so a probability of 1 or more always
			// scores.
			if (UnityEngine.Random.Range(0.0f, 1.0f) <= _penaltySuccessProbability)
			{
				_owner.LiveMatchDataHandler.MatchStats.Goals[team] += 1;
				_currentChance = new GoalChanceRecord(null, true, 360, _attackingTeamCache);
				UnityEngine.Debug.Log("Goal for: " + _attackingTeamCache.Club.Name);
				_owner.LiveMatchDataHandler.MatchStats.NoteShot(_shooterCache.Kicker, _attackingTeamCache.Club, 120, 0, Result.Goal, null, _goalkeeperCache.Kicker, MatchData.Shot.Type.Penality);
			}
			else
			{
				_currentChance = new GoalChanceRecord(null, false, 360, _attackingTeamCache);
				UnityEngine.Debug.Log("Miss for: " + _attackingTeamCache.Club.Name);
				_owner.LiveMatchDataHandler.MatchStats.NoteShot(_shooterCache.Kicker, _attackingTeamCache.Club, 120, 0, Result.Kept, null, _goalkeeperCache.Kicker, MatchData.Shot.Type.Penality);
			}

			if (!_kickersWithShotIDList.ContainsKey(_shooterCache))
			{
				_kickersWithShotIDList.Add(_shooterCache, new List<List<string>>());
			}
			_kickersWithShotIDList[_shooterCache].Add(_owner.TextSelectionModule.ReturnTextModulesForPenalty(_currentChance, _owner));

			_owner.LatestGoalChance = _currentChance;

			// Goals are taken relative to _prePenaltiesGoalCountPerTeam so that only shootout
			// goals decide the result.
			if (ArePenaltiesWon(_owner.LiveMatchDataHandler.MatchStats.Goals[0] - _prePenaltiesGoalCountPerTeam, _owner.LiveMatchDataHandler.MatchStats.Goals[1] - _prePenaltiesGoalCountPerTeam, team))
			{
				UnityEngine.Debug.Log("Penalties over at Round: " + _currentRoundPerTeam[team] + " with a result of: " + (_owner.LiveMatchDataHandler.MatchStats.Goals[0] - _prePenaltiesGoalCountPerTeam) + " : " + (_owner.LiveMatchDataHandler.MatchStats.Goals[1] - _prePenaltiesGoalCountPerTeam));
				_owner.CacheContainer.IsAWinnerFound = true;
			}
			
			CreateQueueAndEnqueueAction(_shooterCache);
		}

		/// <summary>
		/// Turns the shooter's oldest pending text list into live-feed actions, attaching the
		/// shooter for the %1 delimiter and the goalkeeper for %12; delimiters other than these two
		/// attach no kicker.
		/// </summary>
		private void CreateQueueAndEnqueueAction(MatchKickerCache shooter)
		{
			foreach (string textID in _kickersWithShotIDList[shooter][0])
			{
				ME_ActionModule newAction = new ME_ActionModule();
				newAction.TextID = textID;
				newAction.TypeOfAction = UpdateLiveFeed.ActionType.Penalty;
				newAction.KickerDelimiter = _owner.TextModeNodesConfig.SetKickerDelimitersForTextmodeObject(newAction.TextID);
				foreach (string delimiter in newAction.KickerDelimiter)
				{
					if (delimiter == "%1")
					{
						newAction.InvolvedKickers.Add(_shooterCache);
					}
					else if (delimiter == "%12")
					{
						newAction.InvolvedKickers.Add(_goalkeeperCache);
					}

				}

				_owner.AddActionToActionQueue(newAction);
			}
			// Dropping the front keeps each shooter's remaining lists in kick order.
			_kickersWithShotIDList[shooter].RemoveAt(0);
		}
		
		#endregion Penalty Calculation

		/// <summary>
		/// Returns the next taker of team in rotation and advances that side's counter.
		/// </summary>
		private MatchKickerCache SelectShootingKicker(int team, MatchClubCache shootingClub)
		{
			MatchKickerCache penaltyShooter = null;
			// Length of the list this side draws from, used to wrap the rotation; with 4 user
			// takers the counter goes 0, 1, 2, 3 and returns to 0 on the fifth kick.
			int maxTakerAmount = (team == 0 && _owner.LiveMatchDataHandler.UserClub == _owner.LiveMatchDataHandler.Home.Club) ||
						(team == 1 && _owner.LiveMatchDataHandler.UserClub == _owner.LiveMatchDataHandler.Away.Club) ? _userPenaltyKickers.Count : _kIPenaltyKickers.Count;

			if (_kickerCounter[team] == maxTakerAmount)
			{
				_kickerCounter[team] = 0;
			}

			if (_attackingTeamCache.Club == _owner.LiveMatchDataHandler.UserClub)
			{
				// User takers whose MatchKicker is null are skipped, and the counter advances on
				// each try.
				while (penaltyShooter == null)
				{
					penaltyShooter = _userPenaltyKickers[_kickerCounter[team]].MatchKicker;
					_kickerCounter[team] += 1;
				}
			}
			else
			{
				penaltyShooter = _kIPenaltyKickers[_kickerCounter[team]];
				_kickerCounter[team] += 1;
			}
			return penaltyShooter;
		}

		/// <summary>
		/// Starts from 0.75, adds the squad-strength gap divided by 800, then adds or subtracts
		/// 0.05 per skill or trait. Example: strengths 80 vs 72 give 0.75 + 8/8/100 = 0.76; a
		/// shooter with the PenaltyTaker merit facing a keeper with the PenaltyKiller flaw then
		/// reaches 0.86. The result is not clamped to 0..1.
		/// </summary>
		private void SetPenaltySuccessProbability(MatchClubCache attackingTeam, MatchClubCache defendingTeam)
		{
			_penaltySuccessProbability = 0.75f;
			_penaltySuccessProbability += ((ClubHelper.GetAvgSquadStrengthOfClub(attackingTeam.Club, CoreSystem.StrengthTypes.ActualStrength)
				- ClubHelper.GetAvgSquadStrengthOfClub(defendingTeam.Club, CoreSystem.StrengthTypes.ActualStrength))
				/ 8f / 100f);

			// Merit and flaw are exclusive here: the flaw is checked only when no merit is
			// present; the shooter check below works the same way.
			if (_goalkeeperCache.Kicker.Skills.HasMerit(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillGoalkeeperProbabilityHolder.PenaltyKiller.SkillID))
			{
				UnityEngine.Debug.Log("Keeper has Skill PenaltyKiller");
				_penaltySuccessProbability -= _skillAndTraitModificator;
			}
			else if (_goalkeeperCache.Kicker.Skills.HasFlaw(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillGoalkeeperProbabilityHolder.PenaltyKiller.SkillID))
			{
				UnityEngine.Debug.Log("Keeper has Weakness PenaltyKiller");
				_penaltySuccessProbability += _skillAndTraitModificator;
			}

			if (_shooterCache.Kicker.Skills.HasMerit(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID))
			{
				UnityEngine.Debug.Log("Kicker has Skill PenaltyTaker");
				_penaltySuccessProbability += _skillAndTraitModificator;
			}
			else if (_shooterCache.Kicker.Skills.HasFlaw(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID))
			{
				UnityEngine.Debug.Log("Kicker has Weakness PenaltyTaker");
				_penaltySuccessProbability -= _skillAndTraitModificator;
			}

			// Only the good variant of the trait raises the chance; the other variant changes
			// nothing here.
			if (_shooterCache.Kicker.GetTrait(TrainingEnums.KickerTraits.NervousOrLightfoot) != null && _shooterCache.Kicker.GetTrait(TrainingEnums.KickerTraits.NervousOrLightfoot).IsGoodTrait)
			{
				UnityEngine.Debug.Log("Kicker has Trait NervesOfSteel");
				_penaltySuccessProbability += _skillAndTraitModificator;
			}

			UnityEngine.Debug.Log("ShotProbabilty: " + _penaltySuccessProbability + " Modification Value: " + (_penaltySuccessProbability - 0.75f) + " | Shooter: "
				+ _shooterCache.Kicker.LastName + " Goalkeeper: " + _goalkeeperCache.Kicker.LastName);
		}

		/// <summary>
		/// Ranks the computer side's on-field kickers, highest first. The score is strength plus
		/// age, +8 for holding the NervousOrLightfoot trait in either variant, +8 for the
		/// PenaltyTaker merit, -8 for its flaw and -8 for goalkeepers. Example: strength 70 and age
		/// 28 with the merit give 106; an otherwise equal goalkeeper without the merit gives 90.
		/// </summary>
		private void SetKIPenaltyKickers()
		{
			Dictionary<MatchKickerCache, int> rankedKickers = new Dictionary<MatchKickerCache, int>();
			// The computer side is away when the user club plays at home, otherwise home.
			MatchClubCache kiTeam = (_owner.LiveMatchDataHandler.UserClub == _owner.LiveMatchDataHandler.Home.Club) ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home;

			int modificationValue;
			foreach(MatchKickerCache k in kiTeam.KickersOnField.Values)
			{
				modificationValue = 0;
				modificationValue += k.ActualStrength;
				modificationValue += k.Kicker.Age;
				if (k.Kicker.GetTrait(TrainingEnums.KickerTraits.NervousOrLightfoot) != null)
				{
					modificationValue += _kiPenaltyOrderModificator;
				}

				if(k.Kicker.Skills.HasMerit(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID))
				{
					modificationValue += _kiPenaltyOrderModificator;
				}
				if (k.Kicker.Skills.HasFlaw(_owner.ProbabilityConfigs.KickerSkillsConfig.KickerSkillFieldPlayerProbabilityHolder.PenaltyTaker.SkillID))
				{
					modificationValue -= _kiPenaltyOrderModificator;
				}
				if (k.Kicker.Position == Kicker.Positions.Goalkeeper)
				{
					modificationValue -= _kiPenaltyOrderModificator;
				}

				rankedKickers.Add(k, modificationValue);
			}

			foreach (KeyValuePair<MatchKickerCache, int> entry in rankedKickers.OrderByDescending(entry => entry.Value))
			{
				_kIPenaltyKickers.Add(entry.Key);
			}
		}

		/// <summary>
		/// Adds the user's on-field kickers in ascending order of their penalty-kick task value.
		/// </summary>
		private void SetPlayerPenaltyKickers()
		{
			foreach (KeyValuePair<Kicker, int> entry in GameManager.Instance.GetCurrentUser().currentClub.CurrentSquad().TeamTaskSettings[TeamTasks.PenaltyKick].OrderBy(entry => entry.Value))
			{
				if (entry.Key.MatchKicker.onField)
				{
					_userPenaltyKickers.Add(entry.Key);
				}
			}
		}

		#region TextSelection

		/// <summary>
		/// Maps a text node ID to a shot height by substring. LOW is checked first, so an ID
		/// holding both words maps to Low, and one holding neither maps to Middle.
		/// </summary>
		private Enums.Tactics.PlayStyle.PenaltyShotHeight CheckShotHeight(string nodeID)
		{
			if (nodeID.Contains("LOW"))
			{
				return Enums.Tactics.PlayStyle.PenaltyShotHeight.Low;
			}
			else if (nodeID.Contains("HIGH"))
			{
				return Enums.Tactics.PlayStyle.PenaltyShotHeight.High;
			}
			else
			{
				return Enums.Tactics.PlayStyle.PenaltyShotHeight.Middle;
			}
		}
		#endregion TextSelection

		private void DetermineGoalsAndChances()
		{
			// Every entry ends here by pushing the queued actions and pausing the engine.
			_owner.PushQueueAndPauseEngine();
		}
	}
}
