/*
 * Prepares the match probabilities and hands control on. On entry it fills the per-minute event
 * probabilities once per values object, then resets the owner's caches and recomputes team
 * strengths. Afterwards it switches to the test loop state when that setting is on, otherwise to
 * the goal pre-calculation state.
 */
using StateMachines.MatchViewStates;

namespace StateMachines.MatchStates
{
	public class ME_ProbabilityCalculation : State<MatchEngineProcessor>
	{
		#region Singleton

		private static ME_ProbabilityCalculation _instance;
		public static ME_ProbabilityCalculation Instance
		{
			get
			{
				if (_instance == null)
				{
					new ME_ProbabilityCalculation();
				}
				return _instance;
			}
		}

		private ME_ProbabilityCalculation()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		#endregion

		private MatchEngineProcessor _owner;

		public override void EnterState(MatchEngineProcessor owner)
		{
			_owner = owner;

			// The IsInitialized flag keeps these values from being recomputed on later entries.
			if (!_owner.MatchprobabilitiesAndValuesObject.IsInitialized)
			{
				InitializeMatchProbabilities();
			}

			// Caches and team strengths are refreshed on every entry, not only the first.
			_owner.ResetCaches();
			_owner.RecalculateTeamStrengths();

			if (SettingsService.Instance.UsingNewMatchEngineTestLoop)
			{
				_owner.stateMachine.ChangeState(ME_TestEverythingState.Instance, true, true);
				return;
			}

			StateControl.Switch<MatchEngineProcessor>(_owner.stateMachine, ME_GoalPreCalculation.Instance, true, true, false);
		}

		public override void ExitState(MatchEngineProcessor owner)
		{

		}

		/// <summary>
		/// Spreads each per-match average from the key-value config evenly across the match by
		/// dividing it by MatchEndingMinute. The two goal limits and the injury severity table are
		/// copied without change.
		/// </summary>
		private void InitializeMatchProbabilities()
		{
			MatchProbabilitiesAndValues matchValues = _owner.MatchprobabilitiesAndValuesObject;
			KeyValueHolder keyValueHolder = _owner.ProbabilityConfigs.KeyValuesConfig.KeyValueHolder;
			matchValues.GoalChanceProbability = keyValueHolder.AverageGoalChances.Value / _owner.MatchEndingMinute;
			matchValues.GoalProbability = keyValueHolder.AverageGoals.Value / _owner.MatchEndingMinute;
			matchValues.FoulProbability = keyValueHolder.AverageFouls.Value / _owner.MatchEndingMinute;
			matchValues.YellowCardProbability = keyValueHolder.AverageYellowCards.Value / _owner.MatchEndingMinute;
			matchValues.YellowRedCardProbability = keyValueHolder.AverageYellowRedCards.Value / _owner.MatchEndingMinute;
			matchValues.RedCardProbability = keyValueHolder.AverageRedCards.Value / _owner.MatchEndingMinute;
			matchValues.GoalLimit = keyValueHolder.BaseGoalLimit.Value;
			matchValues.GoalLimitExtraTime = keyValueHolder.ExtraTimeGoalLimit.Value;

			matchValues.InjuryGroupSeverityProbabilites = _owner.ProbabilityConfigs.KeyValuesConfig.ReturnInjuryGroupSeverityProbabilites();
			matchValues.IsInitialized = true;
		}
	}
}
