/*
 * Carries out a forced substitution prepared through SetUpInjurySubstitution, which must be called
 * before entering, since InitiateSubstitution reads only the fields it sets. A red card while the
 * side's lineup count is 7 removes the kicker and aborts the match. On the user's side, the kicker
 * is removed and the substitution button's click handler is invoked. A computer-side injury picks
 * a replacement automatically and moves on to kicker status pre-calculation. A computer-side red
 * card only removes the kicker and moves on to the time update.
 */
using System.Linq;

using Enums.LineUp;
using Enums.Training;


using StateMachines.MatchViewStates;

using UnityEngine;


namespace StateMachines.MatchStates
{
	public class ME_SubstitutionState : State<MatchEngineProcessor>
	{
		#region Singleton

		private static ME_SubstitutionState _instance;
		public static ME_SubstitutionState Instance
		{
			get
			{
				if (_instance == null)
				{
					new ME_SubstitutionState();
				}
				return _instance;
			}
		}

		private ME_SubstitutionState()
		{
			if (_instance != null)
			{
				return;
			}
			_instance = this;
		}
		#endregion


		private MatchEngineProcessor _owner;
		private MatchClubCache _toSubstituteKickerClub;
		private MatchKickerCache _toSubstituteKicker;
		private int _substitutionMinute;
		private bool _isRedCard;

		public override void EnterState(MatchEngineProcessor owner)
		{
			_owner = owner;
			InitiateSubstitution();
		}

		/// <summary>
		/// Leaving always re-enables the substitution button.
		/// </summary>
		public override void ExitState(MatchEngineProcessor owner)
		{
			_owner = owner;
			_owner.MatchLiveFeedGUIProcessor.GUIRef.BtnSubstitution.interactable = true;
		}

		public void SetUpInjurySubstitution(MatchKickerCache subKicker, MatchClubCache subKickerClub, int currentMinute, bool isRedCard)
		{
			_toSubstituteKicker = subKicker;
			_toSubstituteKickerClub = subKickerClub;
			_substitutionMinute = currentMinute;
			_isRedCard = isRedCard;
		}

		private void InitiateSubstitution()
		{
			// The lineup count is read before the kicker is removed.
			if (_isRedCard && _toSubstituteKickerClub.GetLineUpCount() == 7)
			{
				RemoveKickerFromPitch();
				_owner.AbortMatch(_toSubstituteKickerClub);
				return;
			}

			if(_toSubstituteKickerClub.Club == GameManager.Instance.GetClubOfCurrentUser())
			{
				RemoveKickerFromPitch();
				// Marks the coming substitution as user-driven; this path switches no state
				// itself.
				_owner.IsAutomatedSubstitutionCall = false;
				SMUtils.Select<MatchLiveFeedGUIProcessor>().Value.GUIRef.BtnSubstitution.onClick.Invoke();
				return;
			}

			if (!_isRedCard)
			{
				// The replacement is chosen while the injured kicker is still on the field;
				// removal follows right after.
				MatchKickerCache kickerIn = _owner.LiveMatchDataHandler.AutoSubstitutionOnInjury(_toSubstituteKickerClub, _toSubstituteKicker);
				RemoveKickerFromPitch();

				// Without a replacement, the live feed and the stats get a substitution with a
				// null incoming kicker, and no bench GUI is created.
				if (kickerIn == null)
				{
					_owner.SetGUIData(_toSubstituteKickerClub, UpdateLiveFeed.ActionType.Substitution, _substitutionMinute, _toSubstituteKicker, null, _toSubstituteKicker.GetRandomGridCell());
					_owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(null, _toSubstituteKicker, _substitutionMinute, _toSubstituteKickerClub.Club);
				}
				else
				{
					_owner.SetGUIData(_toSubstituteKickerClub, UpdateLiveFeed.ActionType.Substitution, _substitutionMinute, _toSubstituteKicker, kickerIn.Kicker, _toSubstituteKicker.GetRandomGridCell());
					_owner.LiveMatchDataHandler.MatchStats.NoteSubstitution(kickerIn, _toSubstituteKicker, _substitutionMinute, _toSubstituteKickerClub.Club);
					BenchKickerCreation(kickerIn.Kicker, _toSubstituteKicker.Kicker);
				}

				_owner.MatchLiveFeedGUIProcessor.GUIRef.TacticModeGUI.KickerTab.Reinitialize();
				_owner.OvertimeModule.UpdateOvertime(UpdateLiveFeed.ActionType.Substitution);
				_owner.DidSubstitutionOrTacticsChangeHappen = true;
				_owner.PlaySubstitutionAudioReactions();
				StateControl.Switch<MatchEngineProcessor>(_owner.stateMachine, ME_KickerStatusPreCalculation.Instance, true, true, false);
				return;
			}

			RemoveKickerFromPitch();
			_owner.DidSubstitutionOrTacticsChangeHappen = true;
			_owner.MatchLiveFeedGUIProcessor.GUIRef.TacticModeGUI.KickerTab.Reinitialize();
			StateControl.Switch<MatchEngineProcessor>(_owner.stateMachine, ME_TimeUpdate.Instance, true, true, false);
		}

		private void RemoveKickerFromPitch()
		{
			_owner.LiveMatchDataHandler.RemoveKickerFromField(_toSubstituteKicker, _toSubstituteKickerClub);
			_owner.RemoveKickerGUIFromField(_toSubstituteKicker);
			_owner.GetKickerInMatch(_toSubstituteKicker.Kicker).gameObject.SetActive(false);
		}

		/// <summary>
		/// Places the incoming kicker's GUI under the outgoing one's parent at the outgoing local
		/// position mirrored through the origin, e.g. (30, -12) becomes (-30, 12). It then removes
		/// the outgoing kicker from both tackle lists (index 0 and 1) of every grid cell it
		/// occupied.
		/// </summary>
		private void BenchKickerCreation(Kicker inKicker, Kicker outKicker)
		{
			Vector2 currentKickerOffsetPosition = new Vector2(-(_owner.GetKickerInMatch(outKicker).transform.localPosition.x), -_owner.GetKickerInMatch(outKicker).transform.localPosition.y);
			_owner.CreateGUIKickerInMatch(inKicker, currentKickerOffsetPosition, _owner.GetKickerInMatch(outKicker).transform.parent,
				true, _owner.GetJerseyColor(true), inKicker.MatchKicker.CurrentPosition, true);

			foreach(GridCell gc in outKicker.MatchKicker.KickerCells.Keys)
			{
				gc.KickerListForTackles[0].Remove(outKicker.MatchKicker);
				gc.KickerListForTackles[1].Remove(outKicker.MatchKicker);
			}
		}
	}
}
