using System.Collections.Generic;
using UnityEngine;
using static StateMachines.MatchViewStates.UpdateLiveFeed;

namespace StateMachines.MatchStates
{
    public class ME_FoulDetermination : State<MatchEngineProcessor>
    {
        #region Properties of class
        
        /// <summary>
        /// Instance of this class
        /// </summary>
        private static ME_FoulDetermination _instance;

        /// <summary>
        /// local editable copy of match engine processor class
        /// </summary>
        private MatchEngineProcessor _owner;

        /// <summary>
        /// cached copy of action module
        /// </summary>
        private ME_ActionModule _actionCache;

        /// <summary>
        /// cached copy of foul record
        /// </summary>
        private FoulRecord _foulCache;
        
        /// <summary>
        /// cached copy of tackling match club
        /// </summary>
        private MatchClubCache _tacklingMatchClub;
        
        /// <summary>
        /// Cached copy of ball possessing match club
        /// </summary>
        private MatchClubCache _ballPossessingMatchClub;

        /// <summary>
        /// Cached copy of tackling kicker
        /// </summary>
        private MatchKickerCache _tacklingKicker;

        /// <summary>
        /// Cached copy of ball possessing kicker
        /// </summary>
        private MatchKickerCache _ballPossessingKicker;

        /// <summary>
        /// List of actions that will be needed to assign data bundle to after all text modules have been complete
        /// </summary>
        private List<ME_ActionModule> _actionsForDataCache;

       /// <summary>
       /// list of text ids that will be returned for all moves
       /// </summary>
        private List<string> _textModuleIDs = new List<string>();
        #endregion
        
        #region Setup
        /// <summary>
        /// Singleton Pattern
        /// </summary>
        private ME_FoulDetermination()
        {
            // A second construction leaves the existing instance in place; only the first
            // constructed object becomes the singleton.
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Returns local instance of class
        /// </summary>
        public static ME_FoulDetermination Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor assigns _instance itself, so the new object does not need to
                    // be kept here.
                    new ME_FoulDetermination();
                }
                return _instance;
            }
        }
        #endregion

        #region Inherited methods

        /// <summary>
        /// Cache data
        /// - Initialize kicker position module
        /// - Load in text
        /// - Determine any cards received or injuries to foul
        /// </summary>
        /// <param name="owner"></param>
        public override void EnterState(MatchEngineProcessor owner)
        {
            _owner = owner;
            // A fresh list per entry, so actions from a previous foul are never re-applied to
            // ratings.
            _actionsForDataCache = new List<ME_ActionModule>();
            _foulCache = _owner.LatestFoul;
            _tacklingMatchClub = _foulCache.Team;

            // The fouled side is always the opposite of the fouling side, so home/away is inferred
            // from the foul's team rather than stored separately.
            _ballPossessingMatchClub = _foulCache.Team.IsHomeTeam ? _owner.LiveMatchDataHandler.Away : _owner.LiveMatchDataHandler.Home;
            _owner.KickerPositionModule.InitializeLists(_tacklingMatchClub, _ballPossessingMatchClub);

            // Kickers must be chosen before text modules are built and actions created, because
            // DetermineKickerForText passes both cached kickers into every action.
            SetInvolvedFoulKickers(_foulCache.ResultIsYellowRedCard, _foulCache.ResultIsYellowCard);

            // Replaces the previous list, so text ids never carry over from an earlier foul.
            _textModuleIDs = _owner.TextSelectionModule.ReturnTextModulesForFouls(_foulCache, _owner);
            DetermineFoulsCardsAndInjuries(_foulCache);
        }

        /// <inheritdoc />
        public override void ExitState(MatchEngineProcessor owner)
        {
            //Not currently in use.
        }
        #endregion
        
        #region Foul Determination Methods

        /// <summary>
        /// Determines any cards or injuries received for the above chosen foul.
        /// - Creates an action for each text id
        /// - Adds an action to the action queue
        /// - Checks for kicker position
        /// - Sets the foul data
        /// - pushes queue and pauses engine
        /// </summary>
        private void DetermineFoulsCardsAndInjuries(FoulRecord foulCache)
        {
            // Each text id becomes its own action; every action is queued and also kept in
            // _actionsForDataCache so ratings and morale can be applied over the whole set
            // afterwards. An empty text list queues nothing but the foul data is still recorded.
            foreach (var nodeID in _textModuleIDs)
            {
                CreateAction(nodeID);
                _owner.AddActionToActionQueue(_actionCache);
                _actionsForDataCache.Add(_actionCache);
                DetermineKickerForText(_actionCache);
            }

            // Runs after all actions exist, since rating and morale updates read the full action
            // list.
            SetFoulData(foulCache, _actionsForDataCache);

            //pause game to bring up text box to contain foul output
            _owner.PushQueueAndPauseEngine();
        }

        /// <summary>
        /// Determines the kicker for the above given foul text.
        /// - Determines kicker delimiter from action object text id
        /// - Adds any changes to kicker position determined
        /// </summary>
        /// <param name="actionObj"></param>
        private void DetermineKickerForText(ME_ActionModule actionObj)
        {
            //Kicker delimiter
            actionObj.KickerDelimiter =
                _owner.TextModeNodesConfig.SetKickerDelimitersForTextmodeObject(actionObj.TextID);
            _owner.KickerPositionModule.AddFoulKickersToInvolvedKickers(actionObj, actionObj.KickerDelimiter,
                _ballPossessingKicker, _tacklingKicker);
        }

        /// <summary>
        /// Creates a match engine action
        /// </summary>
        /// <param name="nodeID"></param>
        private void CreateAction(string nodeID)
        {
            _actionCache = new ME_ActionModule();
            _actionCache.TextID = nodeID;
            _actionCache.TypeOfAction = ActionType.Foul;
        }

        /// <summary>
        /// If the foul is a yellow/red card, the tackling kicker is taken from the kickers for yellow/red cards.
        /// Otherwise the tackling kicker is set relative to the position used by the ball possessing kicker.
        /// </summary>
        /// <param name="isYellowRedCard">If this is for a yellowred card, we're setting only those available positions for the kickers on the field.</param>
        /// <param name="isYellowCard">Very similar to yellow red cards, the tackling team should have a higher chance to get its kicker positioned near the action, as similar to approaching with the foul.</param>
        private void SetInvolvedFoulKickers(bool isYellowRedCard, bool isYellowCard)
        {
            // The ball possessing kicker is placed first because its used position is the
            // reference for placing the tackling kicker on a plain or yellow card foul.
            var (ballPossessingKicker, usedPosition)= _owner.KickerPositionModule.SetKickerOnRandomPosition(_ballPossessingMatchClub);
            _ballPossessingKicker = ballPossessingKicker;
            // A yellow/red card ignores the used position and draws the tackler from the kickers
            // eligible for a second yellow, so isYellowCard is not consulted on that path.
            if (!isYellowRedCard)
            {
                _tacklingKicker = _owner.KickerPositionModule.SetTacklingKicker(usedPosition, _tacklingMatchClub, isYellowCard);
            }
            else
            {
                _tacklingKicker = _owner.KickerPositionModule.GetKickerForYellowRedCards(_tacklingMatchClub);
            }
        }

        
        #endregion

        #region Foul Data Methods

        /// <summary>
        /// Method to set data depending on the foul.
        /// </summary>
        /// <param name="foul"></param>
        /// <param name="actions"></param>
        private void SetFoulData(FoulRecord foul, List<ME_ActionModule> actions)
        {
            _owner.StatusUpdateModule.UpdateRatingAndMorale(actions, _ballPossessingMatchClub.Club);
            _owner.StatusUpdateModule.ApplyFoulReaction(_ballPossessingKicker);

            //Record any cards given
            if (foul.ResultIsYellowCard && !foul.ResultIsYellowRedCard)
            {
                HandleYellowCardData();
            }
            else if (foul.ResultIsYellowRedCard)
            {
                HandleYellowRedCardData();
            }
            else if (foul.ResultIsRedCard)
            {
                //is red card
                HandleRedCardData();
            }
            else
            {
                _owner.LiveMatchDataHandler.MatchStats.NoteFoul(_tacklingKicker.Kicker, _owner.CurrentMinute,
                    _tacklingMatchClub.Club, MatchData.Foul.Punishment.nothing);
            }

            //Record any injuries
            if (foul.ResultIsInjury)
            {
                HandleInjuryData();
            }
        }

        private void HandleYellowCardData()
        {
            _tacklingKicker.YellowCards++;

            //Record foul statistic
            _owner.LiveMatchDataHandler.MatchStats.NoteFoul(_tacklingKicker.Kicker, _owner.CurrentMinute,
                _tacklingMatchClub.Club, MatchData.Foul.Punishment.YellowCard);
        }

        private void HandleYellowRedCardData()
        {
            //Record any cards
            _tacklingKicker.YellowCards++;
            // A second yellow increments both counters: the yellow itself and the resulting
            // dismissal.
            _tacklingKicker.YellowRedCards++;
            
            //Record foul statistic
            _owner.LiveMatchDataHandler.MatchStats.NoteFoul(_tacklingKicker.Kicker, _owner.CurrentMinute,
                _tacklingMatchClub.Club, MatchData.Foul.Punishment.YellowRedCard);

            // This flag is set by yellow/red, red and injury outcomes alike, signalling that a
            // player must leave the field.
            _owner.IsKickerInjuredOrRedCarded = true;

            //If the tackling club is the user's club, the substitution call is automated
            if (_tacklingMatchClub.Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                _owner.IsAutomatedSubstitutionCall = true;
            }
            //Set up substitution state
            ME_SubstitutionState.Instance.SetUpInjurySubstitution(_tacklingKicker,_tacklingMatchClub , _owner.CurrentMinute, isRedCard:true);
        }

        private void HandleRedCardData()
        {
            //Record any cards
            _tacklingKicker.RedCards++;
            
            //Record foul statistic
            _owner.LiveMatchDataHandler.MatchStats.NoteFoul(_tacklingKicker.Kicker, _owner.CurrentMinute,
                _tacklingMatchClub.Club, MatchData.Foul.Punishment.RedCard);

            _owner.IsKickerInjuredOrRedCarded = true;

            //If the tackling club is the user's club, the substitution call is automated
            if (_tacklingMatchClub.Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                _owner.IsAutomatedSubstitutionCall = true;
            }
            //Set up substitution state
            ME_SubstitutionState.Instance.SetUpInjurySubstitution(_tacklingKicker,_tacklingMatchClub , _owner.CurrentMinute, isRedCard:true);

        }

        /// <summary>
        /// The injured player is the ball possessing kicker, so injury stats, the added injury and
        /// the substitution all belong to the fouled club.
        /// </summary>
        private void HandleInjuryData()
        {
            // The injury is drawn from the engine's severity probabilities and tagged as caused in
            // a match.
            GameManager.Instance.InjuryMgr.AddWeightedInjuryToKicker(_ballPossessingKicker.Kicker,
                _owner.MatchprobabilitiesAndValuesObject.InjuryGroupSeverityProbabilites,
                Enums.Medicine.InjuryCause.Match, true, false);
            
            //Record any injuries to game stats
            _owner.LiveMatchDataHandler.MatchStats.NoteInjury(_ballPossessingKicker, _owner.CurrentMinute,
                _ballPossessingMatchClub.Club);
            
            _owner.IsKickerInjuredOrRedCarded = true;

            //If the injured player's club is the user's club, the substitution call is automated
            if (_ballPossessingMatchClub.Club == GameManager.Instance.GetClubOfCurrentUser())
            {
                _owner.IsAutomatedSubstitutionCall = true;
            }


            //Set up substitution state
            ME_SubstitutionState.Instance.SetUpInjurySubstitution(_ballPossessingKicker,_ballPossessingMatchClub , _owner.CurrentMinute, isRedCard:false);
        }
        #endregion
    }
}
