/*
 * Turns a scheduled injury into live-feed actions and their match consequences. On entry it reads
 * the owner's latest injury record. It picks an injured kicker at a random position on the injured
 * team, and an opposing kicker for that same position. It then fetches the injury text modules.
 * Each text ID becomes an injury action that is queued, collected and given its involved kickers.
 * The collected actions then drive the rating and morale update, the injury is stored and noted in
 * the match stats, and a substitution is prepared before the queue is pushed and the engine
 * paused.
 */
namespace StateMachines.MatchStates
{
    using System.Collections.Generic;
    using StateMachines.MatchViewStates;

    public class ME_InjuryDetermination : State<MatchEngineProcessor>
    {
        /// <summary>
        /// Shared instance; the private constructor registers itself here only while the field is
        /// still null, so the getter returns the same object on every access.
        /// </summary>
        static ME_InjuryDetermination _instance;

        MatchEngineProcessor _owner;

        /// <summary>
        /// Holds the action last built by CreateAction; DetermineInjury reads it right after each
        /// call, so it is only meaningful within one loop pass.
        /// </summary>
        ME_ActionModule _actionCache;
        InjuryRecord _injuryCache;
        MatchClubCache _injuryMatchClub;
        MatchKickerCache _injuryMatchKicker;
        MatchKickerCache _unresponsibleMatchKicker;

        List<ME_ActionModule> _actionsForDataCache;
        List<string> _textModuleIDs = new List<string>();

        ME_InjuryDetermination()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static ME_InjuryDetermination Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ME_InjuryDetermination();
                }
                return _instance;
            }
        }

        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;
            // A fresh list on each entry keeps actions from an earlier injury out of
            // SetInjuryData.
            _actionsForDataCache = new List<ME_ActionModule>();

            _injuryCache = _owner.LatestInjury;
            _injuryMatchClub = _injuryCache.Team;
            // Position lists for the injured club and its opponent must be set up before either
            // involved kicker is picked.
            _owner.KickerPositionModule.InitializeLists(_injuryMatchClub, _injuryMatchClub.IsHomeTeam ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home);
            (MatchKickerCache injuryMatchKicker, Kicker.NewPositions position) = _owner.KickerPositionModule.SetKickerOnRandomPosition(_injuryMatchClub);
            _injuryMatchKicker = injuryMatchKicker;
            // Relies on _injuryCache being assigned above, since the injured team is read from it.
            _unresponsibleMatchKicker = SetInvolvedUnresponsibleKicker(position);

            _textModuleIDs = _owner.TextSelectionModule.ReturnTextModulesForInjuries(_owner);

            DetermineInjury(_injuryCache);
        }

        public override void ExitState(MatchEngineProcessor owner)
        {

        }

        void DetermineInjury(InjuryRecord injuryCache)
        {
            foreach(string nodeID in _textModuleIDs)
            {
                CreateAction(nodeID);

                _owner.AddActionToActionQueue(_actionCache);
                _actionsForDataCache.Add(_actionCache);

                // Runs after the action has been queued and stored, filling in its kicker
                // delimiter and involved kickers.
                DetermineKickerForText(_actionCache);
            }
            
            SetInjuryData(injuryCache, _actionsForDataCache);

            // The queue is pushed only after every action exists and the injury data has been
            // applied.
            _owner.PushQueueAndPauseEngine();
        }

        void CreateAction(string nodeID)
        {
            _actionCache = new ME_ActionModule();
            _actionCache.TextID = nodeID;
            _actionCache.TypeOfAction = UpdateLiveFeed.ActionType.Injury;
        }

        void DetermineKickerForText(ME_ActionModule actionObj)
        {
            actionObj.KickerDelimiter = _owner.TextModeNodesConfig.SetKickerDelimitersForTextmodeObject(actionObj.TextID);

            _owner.KickerPositionModule.AddFoulKickersToInvolvedKickers(actionObj, actionObj.KickerDelimiter,
                _injuryMatchKicker, _unresponsibleMatchKicker);
        }

        private void SetInjuryData(InjuryRecord _injuryCache, List<ME_ActionModule> actions)
        {
            _owner.StatusUpdateModule.UpdateRatingAndMorale(actions, _injuryMatchClub.Club);

            GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(_injuryMatchKicker.Kicker, _owner.MatchprobabilitiesAndValuesObject.InjuryGroupSeverityProbabilites, 
                Enums.Medicine.InjuryCause.Match, true, false);
            _owner.LiveMatchDataHandler.MatchStats.NoteInjury(_injuryMatchKicker, _owner.CurrentMinute, _injuryMatchClub.Club);

            _owner.IsKickerInjuredOrRedCarded = true;
            ME_SubstitutionState.Instance.SetUpInjurySubstitution(_injuryMatchKicker, _injuryMatchClub, _owner.CurrentMinute, false);
        }

        private MatchKickerCache SetInvolvedUnresponsibleKicker(Kicker.NewPositions position)
        {
            // Opponent of the injured team: away when the injured team is home, otherwise home;
            // its kicker for the given position becomes the second involved kicker.
            MatchClubCache otherTeamMatchClub = _injuryCache.Team.IsHomeTeam ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home;
            return _owner.KickerPositionModule.SetTacklingKicker(position, otherTeamMatchClub, false);
        }
    }
}
