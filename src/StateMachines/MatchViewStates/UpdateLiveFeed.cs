/*
 * Turns one match event at a time into a live-ticker entry and, for some events, a timeline
 * marker, as a singleton state run by a MatchLiveFeedGUIProcessor's state machine. A caller first
 * fills the public fields through one of the SetUpState methods, which write the kicker, team,
 * minute, type and grid cell onto the singleton. EnterState then reads those fields, spawns the
 * ticker cell and any timeline marker, and fills the text by event type. With the new match engine
 * setting on, most types hand off to the FillActionCell coroutine. That coroutine may play a
 * virtual replay, turns the queued engine actions into narration, completes the result cell and
 * restarts the match engine.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enums.MatchEngine;
using Enums.Tactics;
using Enums.Users.Settings;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using AttackSides = Enums.Tactics.PlayStyle.AttackSides;
using PenaltyShotHeight = Enums.Tactics.PlayStyle.PenaltyShotHeight;

#endregion

namespace StateMachines.MatchViewStates
{
	public class UpdateLiveFeed : State<MatchLiveFeedGUIProcessor>
	{
		/// <summary>
		/// Event kinds that EnterState and FillActionCell switch on. None is the zero value a fresh
		/// field holds.
		/// </summary>
		public enum ActionType
		{
			None = 0,
			RedCard,
			YellowCard,
			YellowRedCard,
			Injury,
			Foul,
			Substitution,
			Goal,
			OwnGoal,
			GoalChance,
			MatchAbort,
			Tackle,
			MatchEnd,
			HalfTime,
			Penalty
		}

		/// <summary>
		/// Team credited with the event. Its IsHomeTeam picks the timeline side and the 0/1 stats
		/// index, and its Club picks the text colour and names.
		/// </summary>
		public MatchClubCache ActionTeam;
		public ActionType Type;
		/// <summary>
		/// Raw engine minute. Every display subtracts the current overtime minute from it before
		/// showing it.
		/// </summary>
		public int ActionMinute;
		public Kicker ActionKicker;
		public MatchKickerCache ActionMatchKicker;
		/// <summary>
		/// Second kicker of an event. It is the incoming player for a substitution (its portrait is
		/// shown), the player after the arrow in injury text, the assister in goal text and the
		/// second name in own-goal text.
		/// </summary>
		public Kicker AssistKicker;
		/// <summary>
		/// When non-null, EnterState records this cell in the global action-cell list and, if the
		/// kicker is mapped, in that kicker's own list.
		/// </summary>
		public GridCell ActionCell;
		/// <summary>
		/// Engine action modules behind the current event. FillActionCell dequeues them into
		/// narration until the queue is empty, and the replay paths clear it first.
		/// </summary>
		public Queue<ME_ActionModule> ActionQueue;

		/// <summary>
		/// Set by the private constructor the first time an instance is built. Every later read of
		/// Instance returns that same object.
		/// </summary>
		private static UpdateLiveFeed _instance;
		private MatchLiveFeedGUIProcessor _Owner;
		private float scrollRectHeight;
		/// <summary>
		/// True only while the current event has spawned a timeline marker. Every write to
		/// timeLineActionImage or timeLineActionCanvasGrp in the card, goal and injury paths is
		/// guarded by it.
		/// </summary>
		private bool timeActionUpdate;
		private Image timeLineActionImage;
		private CanvasGroup timeLineActionCanvasGrp;
		/// <summary>
		/// Side passed to non-penalty replays. GetRandomAttackSide overwrites it before each such
		/// replay.
		/// </summary>
		private AttackSides _attackingSide = AttackSides.middle;

		/// <summary>
		/// Set as a side effect of the CheckFor methods and read by the Tackle case of EnterState.
		/// </summary>
		private bool dribblingCombo;
		private bool passingCombo;
		private bool comboBreaker;
		private TacticBoardLiveTickerGUI liveTickerGUI;
		private TacticBoard_TimeLineActionGUI timeLineActionScript;
		/// <summary>
		/// Switches FillActionCell and StartReplay to the penalty replay. FillActionCell resets it
		/// to false when no replay is shown, after a goal, and after a replayed missed chance.
		/// </summary>
		public bool IsPenalty;
		/// <summary>
		/// Marks that a GoalChance replay was just played, so FillActionCell writes the chance
		/// result cell. It is cleared as soon as that branch consumes it.
		/// </summary>
		private bool _isReplayAction;
		/// <summary>
		/// Replay parameters filled just before StartReplay. ExitState resets the shot type and
		/// goal moment to None.
		/// </summary>
		private CMVirtualReplay.GoalMoment _goalMoment;
		private CMVirtualReplay.ShotType _shotType;
		private PenaltyShotHeight _shotHeight;
		/// <summary>
		/// Stored by SetupActionSoundCall so the parameterless CallActionSound can play the same
		/// clip later.
		/// </summary>
		private ActionType _typeOfAction;
		private bool _isHomeTeam;

		/// <summary>
		/// Creates the singleton lazily. The result of new is discarded because the constructor has
		/// already stored itself in _instance.
		/// </summary>
		public static UpdateLiveFeed Instance
		{
			get
			{
				if (_instance == null)
				{
					new UpdateLiveFeed();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Builds the ticker entry for the event described by the fields. The run has four stages:
		/// register the grid cell, spawn the cell with its minute, portrait and team logo, spawn a
		/// timeline marker for card, goal, own goal, injury and substitution events, and fill the
		/// text per type. Several types then change the state machine to UpdateScoreBoard. Tackles
		/// that form no combo produce nothing.
		/// </summary>
		public override void EnterState(MatchLiveFeedGUIProcessor _owner)
		{
			//initial settings
			_Owner = _owner;
			liveTickerGUI = _Owner.GUIRef.LiveTickerGUI;
			timeActionUpdate = false;

			// Missing kickers are only logged, so an unmapped kicker still keeps its cell in
			// AllActionCells.
			if (ActionCell != null)
			{
				_Owner.GUIRef.AllActionCells.Add(ActionCell);

				if (!_Owner.GUIRef.KickerToKickerInMatch.ContainsKey(ActionKicker))
				{
					Debug.Log("Kicker missed : " + ActionKicker);
				}
				// The lookup only runs when the kicker is present in the map.
				else
				{
					_Owner.GUIRef.KickerToKickerInMatch[ActionKicker].ActionCells.Add(ActionCell);
				}
			}

			// The three checks run in this order and stop at the first match. A flag that is not
			// evaluated keeps its old value, but the Tackle case reads the flags in the same
			// order, so an older true later in the chain is never reached.
			if (Type == ActionType.Tackle && !CheckForDribblingCombo() && !CheckForPassingCombo() && !CheckForComboBreaker())
			{
				return;
			}

			//gui setup for live feed UI Object
			GameObject liveFeed_GO = UnityEngine.Object.Instantiate(liveTickerGUI.TextBlockResultEntryPrefab, liveTickerGUI.LiveTickerAnchor.transform);
			LiveFeedCell cell = liveFeed_GO.GetComponent<LiveFeedCell>();
			cell.LiveFeedScript = this;
			// Example: ActionMinute 47 with an overtime minute of 2 gives "45'". If the match is
			// in overtime, " +2" is appended, giving "45' +2".
			cell.MatchMinute.text = (ActionMinute - _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime)) + "'";
			if (_Owner.GUIRef.MEP.CacheContainer.IsInOvertime)
			{
				cell.MatchMinute.text += " +" + _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime);
			}
			// The portrait image is turned off and the generator builds the portrait under its
			// transform. A substitution shows the incoming player (AssistKicker) and every other
			// type shows ActionKicker.
			cell.MatchActionKickerPortrait.enabled = false;
			if (Type == ActionType.Substitution)
				PortraitGenerator.instance.CreatePortrait(AssistKicker, cell.MatchActionKickerPortrait.transform, PortraitGenerator.PortraitSize.Small);
			else
				PortraitGenerator.instance.CreatePortrait(ActionKicker, cell.MatchActionKickerPortrait.transform, PortraitGenerator.PortraitSize.Small);
			Image eventImage = cell.MatchMessageIcon;
			// The team icon is only replaced when the club has no team colour (Color.clear). The
			// home logo is used for the home team and the away logo otherwise.
			if (ActionTeam.Club.TeamColor == Color.clear)
			{
				if (ActionTeam.IsHomeTeam)
				{
					cell.MatchActionTeamIcon.overrideSprite = _owner.GUIRef.ScoreBoardGUI.MatchClubALogo.overrideSprite;
				}
				else
				{
					cell.MatchActionTeamIcon.overrideSprite = _owner.GUIRef.ScoreBoardGUI.MatchClubBLogo.overrideSprite;
				}
			}
			// Indices into MatchStats.Goals and MatchStats.Clubs, where 0 is home and 1 is away.
			// Only the timeline block below and the MatchAbort case set them, so every other type
			// leaves both at 0.
			int indexActionTeam = 0;
			int indexDefTeam = 0;

			//check if the move where the action was created is also having a timeline variate
			if (Type == ActionType.Goal || Type == ActionType.YellowCard || Type == ActionType.RedCard || Type == ActionType.YellowRedCard || Type == ActionType.OwnGoal || Type == ActionType.Injury || Type == ActionType.Substitution)
			{
				timeActionUpdate = true;
				GameObject containingAnchorFirst = null;
				// Picks one of eight timeline containers by the current half and by home or away.
				// For example, an away yellow card in the second half goes under the team B
				// second-half anchor.
				switch (_owner.GUIRef.MEP.CurrentHalfTime)
				{
					case MatchHalf.FirstHalf:
						containingAnchorFirst = ActionTeam.IsHomeTeam ? _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamAContainerAnchorFirstHalf : _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamBContainerAnchorFirstHalf;
						break;

					case MatchHalf.SecondHalf:
						containingAnchorFirst = ActionTeam.IsHomeTeam ? _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamAContainerAnchorSecondHalf : _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamBContainerAnchorSecondHalf;
						break;

					case MatchHalf.ExtraTimeFirstHalf:
						containingAnchorFirst = ActionTeam.IsHomeTeam ? _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamAContainerAnchorFirstHalfExtraTime : _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamBContainerAnchorFirstHalfExtraTime;
						break;

					case MatchHalf.ExtraTimeSecondHalf:
						containingAnchorFirst = ActionTeam.IsHomeTeam ? _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamAContainerAnchorSecondHalfExtraTime : _Owner.GUIRef.TimeLineGUI.TimeLineActionTeamBContainerAnchorSecondHalfExtraTime;
						break;
				}

				// In this branch the acting team index is 0 for home and 1 for away, and the
				// defending index is the other one. Outside this block both indices stay 0 unless a case sets them.
				if (ActionTeam.IsHomeTeam)
					indexDefTeam++;
				else
					indexActionTeam++;

				GameObject timeLineAction = UnityEngine.Object.Instantiate(_Owner.GUIRef.TimeLineGUI.TimeLineActionPrefab, containingAnchorFirst.transform);
				// The name joins type, engine action slot and minute, e.g. "Goal 12 63", so
				// markers can be told apart in the hierarchy.
				timeLineAction.name = Type.ToString() + " " + _owner.GUIRef.MEP.CurrentActionSlot + " " + _owner.GUIRef.MEP.CurrentMinute;
				timeLineActionScript = timeLineAction.GetComponent<TacticBoard_TimeLineActionGUI>();
				timeLineActionImage = timeLineActionScript.Icon;
				timeLineActionCanvasGrp = timeLineActionScript.CanvasGroup;
				// The overtime offset here is computed from ActionMinute itself, while the ticker
				// minute above passes CurrentMinute.
				timeLineActionScript.ActionMinute = ActionMinute - _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(ActionMinute, _Owner.GUIRef.MEP.CurrentHalfTime);
				timeLineActionScript.Half = _owner.GUIRef.MEP.CurrentHalfTime;
				// The marker is placed from ActionMinute and Half, then rotated for the team side,
				// and registered in AllTimeLineActions.
				timeLineActionScript.PositionActionOnTimeLine();
				timeLineActionScript.RotateAction(ActionTeam.IsHomeTeam);
				_Owner.GUIRef.TimeLineGUI.AllTimeLineActions.Add(timeLineActionScript);
			}
			else
			{
				// The instance is reused for every event, so clearing the marker reference keeps a
				// marker from an earlier event from getting this event's tooltip.
				timeLineActionScript = null;
			}

			//check for what action we deal here and initialize the text
			switch (Type)
			{
				// With the new engine, the text, result, league table and scoreboard are left to
				// FillActionCell. The older path does them all at once here, and the league table
				// is only updated when today's calendar event is a league match.
				case ActionType.Goal:
					cell.EventTitle.text = SettingsService.GetLocalizedText("Goal", LocalizationManager.Category.Words);
					eventImage.color = Color.black;
					eventImage.sprite = _owner.GUIRef.Goal;
					liveFeed_GO.transform.SetAsLastSibling();
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						_Owner.StartCoroutine(cell.AddTextBlock(GetGoalTextVariant(), 0, true));
						_Owner.StartCoroutine(cell.FadeInResult());
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.white;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Goal;
							timeLineActionCanvasGrp.alpha = 1;
						}
						if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
						{
							// Arguments run acting team first, e.g. a home goal passes Goals[0],
							// Goals[1], Clubs[0], Clubs[1].
							_owner.GUIRef.LeagueTableGUI.UpdateMatchData(_owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexActionTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexDefTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexActionTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexDefTeam]);
						}
						_owner.stateMachine.ChangeState(UpdateScoreBoard.Instance, true, true);
						SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Goal);
					}

					break;
				case ActionType.GoalChance:
					cell.EventTitle.text = SettingsService.GetLocalizedText("GoalChance", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.Goal;
					eventImage.color = Color.white;
					liveFeed_GO.transform.SetAsLastSibling();

					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						_Owner.StartCoroutine(cell.AddTextBlock(GetGoalChanceTextVariant(), 0, true));
						_Owner.StartCoroutine(cell.FadeInResult());
					}

					break;
				// In the older path the foul text needs ActionKicker. Without it only the title,
				// icon and fade-in appear.
				case ActionType.Foul:
					cell.EventTitle.text = SettingsService.GetLocalizedText("Foul", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.Card;
					eventImage.color = Color.white;
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.white;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
							timeLineActionCanvasGrp.alpha = 1;
						}
						if (ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
						}
						_Owner.StartCoroutine(cell.FadeInResult());
					}

					break;
				// Besides the text, the older path marks the booked kicker's on-pitch icon with a
				// card. It looks the kicker up by indexer, so the kicker must be in
				// KickerToKickerInMatch.
				case ActionType.YellowCard:
					cell.EventTitle.text = SettingsService.GetLocalizedText("YellowCard", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.Card;
					eventImage.color = Color.yellow;
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.yellow;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
							timeLineActionCanvasGrp.alpha = 1;
						}
						if (ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
						}
						_Owner.StartCoroutine(cell.FadeInResult());
						_owner.GUIRef.KickerToKickerInMatch[ActionKicker].SetInformationIcon(KickerInMatch.InformationIcon.Card);
					}
					break;

				case ActionType.RedCard:
					cell.EventTitle.text = SettingsService.GetLocalizedText("RedCard", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.Card;
					eventImage.color = Color.red;
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.red;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
							timeLineActionCanvasGrp.alpha = 1;
						}
						if (ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
						}
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					break;

				case ActionType.YellowRedCard:
					cell.EventTitle.text = SettingsService.GetLocalizedText("SecondYellowCard", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.YellowRedCard;
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						if (ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
						}
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.red;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
							timeLineActionCanvasGrp.alpha = 1;
						}
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					break;

				// With both kickers known the text reads "first\n-> second". With only
				// ActionKicker known it shows just that player.
				case ActionType.Injury:
					cell.EventTitle.text = SettingsService.GetLocalizedText("Injury", LocalizationManager.Category.Words);
					eventImage.sprite = _owner.GUIRef.Injury;
					eventImage.color = Color.black;
					if (SettingsService.Instance.UsingNewMatchEngine)
					{
						_Owner.StartCoroutine(FillActionCell(cell, indexActionTeam, indexDefTeam));
					}
					else
					{
						if (timeActionUpdate)
						{
							timeLineActionImage.color = Color.red;
							timeLineActionImage.overrideSprite = _Owner.GUIRef.Injury;
							timeLineActionCanvasGrp.alpha = 1;
						}
						if (AssistKicker != null && ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData() + "\n-> " + AssistKicker.GetLiveTickerData(), 0, true));
						}
						else if (ActionKicker != null)
						{
							_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
						}
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					break;

				// Substitutions ignore the engine setting and are always filled here. The club
				// line and both names are wrapped in the team's colour tag.
				case ActionType.Substitution:
					cell.EventTitle.text = SettingsService.GetLocalizedText("Substitution", LocalizationManager.Category.Words);
					cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
					eventImage.sprite = _owner.GUIRef.Substitution;
					if (timeActionUpdate)
					{
						timeLineActionImage.color = Color.red;
						timeLineActionImage.overrideSprite = _Owner.GUIRef.Substitution;
						timeLineActionCanvasGrp.alpha = 1;
					}
					if (AssistKicker != null && ActionKicker != null)
					{
						_Owner.StartCoroutine(cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")\n-> <color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + AssistKicker.LastName + "</color> (" + AssistKicker.SquadNumber + ")", 0, true));
					}
					else if (ActionKicker != null)
					{
						_Owner.StartCoroutine(cell.AddTextBlock(ActionKicker.GetLiveTickerData(), 0, true));
					}
					_Owner.StartCoroutine(cell.FadeInResult());
					break;

				// The indices are recomputed here because the timeline block did not run for this
				// type. The league update passes the other team first: if home aborts, it sends
				// Goals[1], Goals[0], Clubs[1], Clubs[0].
				case ActionType.MatchAbort:
					eventImage.sprite = _owner.GUIRef.MatchAbort;
					cell.EventTitle.text = SettingsService.GetLocalizedText("MatchAborted", LocalizationManager.Category.Words);
					string abortText = SettingsService.GetLocalizedText("MatchLiveFeed_MatchAborted", LocalizationManager.Category.Phrases);
					// The localized phrase holds the "XXX" placeholder, which is swapped for the
					// club name. The other phrases below follow the same placeholder scheme.
					abortText = abortText.Replace("XXX", ActionTeam.Club.Name);
					_Owner.StartCoroutine(cell.AddTextBlock(abortText, 0, true));
					indexActionTeam = ActionTeam.IsHomeTeam ? 0 : 1;
					indexDefTeam = 1 - indexActionTeam;
					_Owner.StartCoroutine(cell.FadeInResult());
					if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
					{
						_owner.GUIRef.LeagueTableGUI.UpdateMatchData(_owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexDefTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexActionTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexDefTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexActionTeam]);
					}
					_owner.stateMachine.ChangeState(UpdateScoreBoard.Instance, true, true);
					break;

				// The winner phrase gets the winner and loser names and the home then away goals.
				// The draw phrase gets both club names and both goal counts.
				case ActionType.MatchEnd:
					cell.EventTitle.text = SettingsService.GetLocalizedText("EndOfMatch", LocalizationManager.Category.Words);
					MatchEngineProcessor MEP = _owner.GUIRef.MEP;
					eventImage.sprite = _owner.GUIRef.MatchEnd;
					if (MEP.LiveMatchDataHandler.MatchStats.Winner != null)
					{
						MatchData Stats = MEP.LiveMatchDataHandler.MatchStats;
						string winnerText = SettingsService.GetLocalizedText("MatchLiveFeed_MatchEndsWithWinner", LocalizationManager.Category.Phrases);
						winnerText = winnerText.Replace("WWW", Stats.Winner.Name);
						winnerText = winnerText.Replace("XXX", Stats.Goals[0].ToString());
						winnerText = winnerText.Replace("YYY", Stats.Goals[1].ToString());
						winnerText = winnerText.Replace("ZZZ", Stats.Loser.Name);
						_Owner.StartCoroutine(cell.AddTextBlock(winnerText, 0, true));
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					else
					{
						MatchData Stats = MEP.LiveMatchDataHandler.MatchStats;
						string drawText = SettingsService.GetLocalizedText("MatchLiveFeed_MatchEndsWithDraw", LocalizationManager.Category.Phrases);
						drawText = drawText.Replace("WWW", Stats.Clubs[0].Name);
						drawText = drawText.Replace("XXX", Stats.Clubs[1].Name);
						drawText = drawText.Replace("YYY", Stats.Goals[0].ToString());
						drawText = drawText.Replace("ZZZ", Stats.Goals[1].ToString());
						_Owner.StartCoroutine(cell.AddTextBlock(drawText, 0, true));
						_Owner.StartCoroutine(cell.FadeInResult());
						// Only the draw branch moves the state machine to Idle.
						_owner.stateMachine.ChangeState(Idle.Instance, true, true);
					}
					break;

				// Each branch reads the last three tackles (or only the last one for a combo
				// breaker) that the matching CheckFor method has just approved.
				case ActionType.Tackle:
					List<MatchData.Tackle> tackles = _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Tackles;
					int tackleCount = tackles.Count;
					if (dribblingCombo)
					{
						cell.EventTitle.text = SettingsService.GetLocalizedWord("Dribblings");
						string tackleText = ActionKicker.LastName + " " + SettingsService.GetLocalizedText("TackleCombo", LocalizationManager.Category.Phrases);
						// Dribbling text names the three losers of the last three tackles, oldest
						// first.
						tackleText = tackleText.Replace("XXX", tackles[tackleCount - 3].Loser.LastName);
						tackleText = tackleText.Replace("YYY", tackles[tackleCount - 2].Loser.LastName);
						tackleText = tackleText.Replace("ZZZ", tackles[tackleCount - 1].Loser.LastName);
						_Owner.StartCoroutine(cell.AddTextBlock(tackleText, 0, true));
						eventImage.sprite = _owner.GUIRef.Dribbling;
						eventImage.color = Color.black;
						timeLineActionCanvasGrp.alpha = 1;
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					else if (passingCombo)
					{
						cell.EventTitle.text = SettingsService.GetLocalizedWord("Pass");
						string tackleText = SettingsService.GetLocalizedText("PassingCombo", LocalizationManager.Category.Phrases);
						// Passing text names the winners of the three most recent tackles, oldest
						// first.
						tackleText = tackleText.Replace("XXX", tackles[tackleCount - 3].Winner.GetLiveTickerData());
						tackleText = tackleText.Replace("YYY", tackles[tackleCount - 2].Winner.GetLiveTickerData());
						tackleText = tackleText.Replace("ZZZ", tackles[tackleCount - 1].Winner.GetLiveTickerData());
						_Owner.StartCoroutine(cell.AddTextBlock(tackleText, 0, true));
						eventImage.sprite = _owner.GUIRef.Passing;
						eventImage.color = Color.black;
						timeLineActionCanvasGrp.alpha = 1;
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					else if (comboBreaker)
					{
						cell.EventTitle.text = SettingsService.GetLocalizedWord("AttackStopped");
						string tackleText = ActionKicker.GetLiveTickerData() + " " + SettingsService.GetLocalizedText("AttackStopped", LocalizationManager.Category.Phrases);
						// Combo-breaker text names the club that lost the latest tackle.
						tackleText = tackleText.Replace("XXX", tackles[tackleCount - 1].ClubOfLoser.Name);
						_Owner.StartCoroutine(cell.AddTextBlock(tackleText, 0, true));
						eventImage.sprite = _owner.GUIRef.ComboBreaker;
						eventImage.color = Color.black;
						timeLineActionCanvasGrp.alpha = 1;
						_Owner.StartCoroutine(cell.FadeInResult());
					}
					break;

				// Uses the indices from the timeline block, so a home own goal passes Goals[0] and
				// Clubs[0] first to the league table. It then switches to the scoreboard and
				// queues the Goal view, as the older goal path does.
				case ActionType.OwnGoal:
					cell.EventTitle.text = SettingsService.GetLocalizedWord("Goal");
					string liveText = SettingsService.GetLocalizedText("OwnGoal", LocalizationManager.Category.Phrases);
					liveText = liveText.Replace("XXX", ActionKicker.GetLiveTickerData());
					liveText = liveText.Replace("YYY", AssistKicker.GetLiveTickerData());
					_Owner.StartCoroutine(cell.AddTextBlock(liveText, 0, true));
					eventImage.sprite = _owner.GUIRef.ComboBreaker;
					eventImage.color = Color.white;
					eventImage.sprite = _owner.GUIRef.Goal;
					if (timeActionUpdate)
					{
						timeLineActionImage.color = Color.white;
						timeLineActionCanvasGrp.alpha = 1;
					}
					_Owner.StartCoroutine(cell.FadeInResult());
					if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
					{
						_owner.GUIRef.LeagueTableGUI.UpdateMatchData(_owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexActionTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexDefTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexActionTeam], _owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexDefTeam]);
					}
					_owner.stateMachine.ChangeState(UpdateScoreBoard.Instance, true, true);
					SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Goal);
					break;
			}
			// Forces the layout of the title row now, so its size reflects the text set in this
			// frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			// The marker's tooltip is filled from the ticker cell once that cell has text.
			if (timeLineActionScript != null)
			{
				_Owner.StartCoroutine(FillTimeLineAction(cell, timeLineActionScript));
			}
		}

		/// <summary>
		/// Finds the acting kicker for a shot by scanning every involved kicker of every queued
		/// module. Each kicker of the chance record's team overwrites the fields, so the last match
		/// in queue order wins. The type is Goal when the record says the chance was scored,
		/// otherwise GoalChance.
		/// </summary>
		public void SetUpStateForGoalChances(Queue<ME_ActionModule> actionQueue, int currentMinute, GoalChanceRecord chanceRecord)
		{
			ActionType actionType;
			// Iterates over a copy, so the queue keeps all its modules for FillActionCell.
			foreach (ME_ActionModule action in new List<ME_ActionModule>(actionQueue))
			{
				if (action.InvolvedKickers.Count > 0)
				{
					for (int i = 0; i < action.InvolvedKickers.Count; i++)
					{
						if (action.InvolvedKickers[i].MatchTeam == chanceRecord.Team)
						{
							Instance.ActionKicker = action.InvolvedKickers[i].Kicker;
							Instance.ActionTeam = action.InvolvedKickers[i].MatchTeam;
							// Last() requires at least one run position and throws on an empty
							// list.
							Instance.ActionCell = action.InvolvedKickers[i].RunPositions.Last();
						}
					}
				}
			}

			Instance.ActionMinute = currentMinute;
			actionType = chanceRecord.ResultIsGoal ? ActionType.Goal : ActionType.GoalChance;
			Instance.Type = actionType;
			ActionQueue = actionQueue;

			switch (actionType)
			{
				case ActionType.GoalChance:
				case ActionType.Goal:
					break;

				default:
					Debug.Log("Type is not of Goal or Goalchance, but: " + actionType);
					break;
			}
		}

		/// <summary>
		/// For a foul or card the acting kicker is the last involved kicker of the latest foul's
		/// team. For an injury it is the last involved kicker of the other team.
		/// </summary>
		public void SetUpStateForFouls(Queue<ME_ActionModule> actionQueue, int currentMinute, bool isYellow, bool isYellowRed, bool isRed, bool isInjury)
		{
			ActionType actionType;
			foreach (ME_ActionModule action in new List<ME_ActionModule>(actionQueue))
			{
				if (action.InvolvedKickers.Count > 0)
				{
					for (int i = 0; i < action.InvolvedKickers.Count; i++)
					{
						if (!isInjury)
						{
							if (action.InvolvedKickers[i].MatchTeam == SMUtils.Select<MatchEngineProcessor>().Value.LatestFoul.Team)
							{
								Instance.ActionKicker = action.InvolvedKickers[i].Kicker;
								Instance.ActionTeam = action.InvolvedKickers[i].MatchTeam;
								Instance.ActionCell = action.InvolvedKickers[i].RunPositions.Last();
							}
						}
						else
						{
							if (action.InvolvedKickers[i].MatchTeam != SMUtils.Select<MatchEngineProcessor>().Value.LatestFoul.Team)
							{
								Instance.ActionKicker = action.InvolvedKickers[i].Kicker;
								Instance.ActionTeam = action.InvolvedKickers[i].MatchTeam;
								Instance.ActionCell = action.InvolvedKickers[i].RunPositions.Last();
							}
						}
					}
				}
			}

			Instance.ActionMinute = currentMinute;
			// Priority is injury, red, second yellow, yellow, then plain foul. For example,
			// isYellow and isRed both true gives RedCard.
			actionType = isInjury ? ActionType.Injury : (isRed ? ActionType.RedCard : (isYellowRed ? ActionType.YellowRedCard : (isYellow ? ActionType.YellowCard : ActionType.Foul)));
			Instance.Type = actionType;
			ActionQueue = actionQueue;
		}

		/// <summary>
		/// Same scan as the foul setup, matched against the team of the engine's latest injury, and
		/// the type is always Injury.
		/// </summary>
		public void SetUpStateForStandaloneInjuries(Queue<ME_ActionModule> actionQueue, int currentMinute)
		{
			foreach (ME_ActionModule action in new List<ME_ActionModule>(actionQueue))
			{
				if (action.InvolvedKickers.Count > 0)
				{
					for (int i = 0; i < action.InvolvedKickers.Count; i++)
					{
						if (action.InvolvedKickers[i].MatchTeam == SMUtils.Select<MatchEngineProcessor>().Value.LatestInjury.Team)
						{
							Instance.ActionKicker = action.InvolvedKickers[i].Kicker;
							Instance.ActionCell = action.InvolvedKickers[i].RunPositions.Last();
							Instance.ActionTeam = action.InvolvedKickers[i].MatchTeam;
						}
					}
				}
			}

			Instance.ActionMinute = currentMinute;
			Instance.Type = ActionType.Injury;
			ActionQueue = actionQueue;
		}

		/// <summary>
		/// Direct setup. A null actor keeps the previous ActionKicker, while AssistKicker and
		/// ActionCell are always overwritten, with null when they are left out.
		/// </summary>
		public void SetUpState(MatchClubCache team, ActionType action, int currentTime, MatchKickerCache actor, Kicker assitant = null, GridCell actionCell = null)
		{
			if (actor != null)
			{
				Instance.ActionKicker = actor.Kicker;
			}
			Instance.ActionTeam = team;
			Instance.ActionMinute = currentTime;
			Instance.AssistKicker = assitant;
			Instance.Type = action;
			Instance.ActionCell = actionCell;
		}

		/// <summary>
		/// A dribbling combo needs at least three tackles. The last three must share one winner and
		/// have three different losers. Example: A beats X, A beats Y, A beats Z is a combo, and A
		/// beats X twice is not.
		/// </summary>
		private bool CheckForDribblingCombo()
		{
			List<MatchData.Tackle> tackles = _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Tackles;
			int tackleCount = tackles.Count;
			if (tackleCount < 3)
			{
				dribblingCombo = false;
				return false;
			}
			else
			{
				Kicker Winner = tackles[tackleCount - 1].Winner;
				if (tackles[tackleCount - 2].Winner == Winner &&
					tackles[tackleCount - 3].Winner == Winner &
					tackles[tackleCount - 1].Loser != tackles[tackleCount - 2].Loser &&
					tackles[tackleCount - 1].Loser != tackles[tackleCount - 3].Loser &&
					tackles[tackleCount - 2].Loser != tackles[tackleCount - 3].Loser)
				{
					dribblingCombo = true;
					return true;
				}
				else
				{
					dribblingCombo = false;
					return false;
				}
			}
		}

		/// <summary>
		/// A passing combo needs at least five tackles, all won by the same club. The winners of
		/// the three most recent tackles must also be three different kickers.
		/// </summary>
		private bool CheckForPassingCombo()
		{
			List<MatchData.Tackle> tackles = _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Tackles;
			int tackleCount = tackles.Count;
			if (tackleCount < 5)
			{
				passingCombo = false;
				return false;
			}
			else
			{
				Club Winner = tackles[tackleCount - 1].ClubOfWinner;
				if (tackles[tackleCount - 2].ClubOfWinner == Winner &&
					tackles[tackleCount - 3].ClubOfWinner == Winner &&
					tackles[tackleCount - 4].ClubOfWinner == Winner &&
					tackles[tackleCount - 5].ClubOfWinner == Winner &&
					tackles[tackleCount - 1].Winner != tackles[tackleCount - 2].Winner &&
					tackles[tackleCount - 1].Winner != tackles[tackleCount - 3].Winner &&
					tackles[tackleCount - 2].Winner != tackles[tackleCount - 3].Winner)
				{
					passingCombo = true;
					return true;
				}
				else
				{
					passingCombo = false;
					return false;
				}
			}
		}

		/// <summary>
		/// Needs at least four tackles. Tackles -2, -3 and -4 must be won by one club and the
		/// latest by another club. They count as a breaker if those three were won by three
		/// different kickers, or by one kicker against three different losers.
		/// </summary>
		private bool CheckForComboBreaker()
		{
			List<MatchData.Tackle> tackles = _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Tackles;
			int tackleCount = tackles.Count;
			if (tackleCount < 4)
			{
				comboBreaker = false;
				return false;
			}
			else
			{
				Kicker combo = tackles[tackleCount - 2].Winner;
				Club comboClub = tackles[tackleCount - 2].ClubOfWinner;
				if (tackles[tackleCount - 3].ClubOfWinner == comboClub &&
					tackles[tackleCount - 4].ClubOfWinner == comboClub &&
					tackles[tackleCount - 1].ClubOfWinner != comboClub)
				{
					// dribbling || passing combo but last one mixed
					if (tackles[tackleCount - 2].Winner != tackles[tackleCount - 3].Winner &&
						tackles[tackleCount - 2].Winner != tackles[tackleCount - 4].Winner &&
						tackles[tackleCount - 3].Winner != tackles[tackleCount - 4].Winner)
					{
						comboBreaker = true;
						return true;
					}
					// combo && last on attacking team
					else if (tackles[tackleCount - 3].Winner == combo &&
						tackles[tackleCount - 4].Winner == combo &&
						tackles[tackleCount - 2].Loser != tackles[tackleCount - 3].Loser &&
						tackles[tackleCount - 2].Loser != tackles[tackleCount - 4].Loser &&
						tackles[tackleCount - 3].Loser != tackles[tackleCount - 4].Loser)
					{
						comboBreaker = true;
						return true;
					}
				}

				comboBreaker = false;
				return false;
			}
		}

		/// <summary>
		/// Chooses a phrase from the last recorded shot. A saver in goalkeeper position gives the
		/// keeper text, any other saver gives the block text, and no saver gives the missed-shot
		/// text. Shots must not be empty.
		/// </summary>
		private string GetGoalChanceTextVariant()
		{
			Kicker goalKeeper = _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Shots.Last().Saver;
			if (goalKeeper != null)
			{
				if (goalKeeper.MatchKicker.CurrentPosition == Kicker.NewPositions.GK)
				{
					return SettingsService.GetLocalizedText("GoalChanceGoalKeeperKept", LocalizationManager.Category.Phrases).Replace("XXX", goalKeeper.GetLiveTickerData()).Replace("YYY", ActionKicker.GetLiveTickerData());
				}
				else
				{
					return SettingsService.GetLocalizedText("GoalChanceDefenderBlocks", LocalizationManager.Category.Phrases).Replace("XXX", goalKeeper.GetLiveTickerData()).Replace("YYY", ActionKicker.GetLiveTickerData());
				}
			}
			else
			{
				return SettingsService.GetLocalizedText("GoalChanceMissShot", LocalizationManager.Category.Phrases).Replace("XXX", ActionKicker.GetLiveTickerData());
			}
		}

		/// <summary>
		/// Uses the assisted phrase when AssistKicker is set, otherwise the single-scorer phrase.
		/// </summary>
		private string GetGoalTextVariant()
		{
			if (AssistKicker != null)
			{
				return SettingsService.GetLocalizedText("GoalAssisted", LocalizationManager.Category.Phrases).Replace("XXX", ActionKicker.GetLiveTickerData()).Replace("YYY", AssistKicker.GetLiveTickerData());
			}
			return SettingsService.GetLocalizedText("GoalSingle", LocalizationManager.Category.Phrases).Replace("XXX", ActionKicker.GetLiveTickerData());
		}

		/// <summary>
		/// Grows the ticker anchor to the height of the visible rows when that height exceeds
		/// tickerDetailsHeight, but never shrinks it. Setting the normalized position to 0 scrolls
		/// the view to the bottom.
		/// </summary>
		public void RescaleTextModusScrollview()
		{
			scrollRectHeight = GetNewScrollTableHeight();

			if (scrollRectHeight > liveTickerGUI.tickerDetailsHeight)
			{
				liveTickerGUI.LiveTickerAnchor.GetComponent<RectTransform>().sizeDelta = new Vector2(liveTickerGUI.LiveTickerAnchor.GetComponent<RectTransform>().sizeDelta.x, scrollRectHeight);
			}

			liveTickerGUI.LiveTickerAnchor.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
		}

		/// <summary>
		/// Sums the attack grade and morale modifiers of every queued node. A replay qualifies if
		/// the grade sum is at most -0.3 or the morale sum is at least -3. Example: grade -0.1 and
		/// morale -4 fails, while grade -0.5 passes whatever the morale.
		/// </summary>
		private bool IsSceneQualifiedForReplay()
		{
			float gradeModSum = 0f;
			float moraleModSum = 0f;
			foreach (ME_ActionModule actionModule in ActionQueue)
			{
				gradeModSum += _Owner.GUIRef.MEP.TextModeNodesConfig.Nodes[actionModule.TextID].GradeModAttack;
				moraleModSum += _Owner.GUIRef.MEP.TextModeNodesConfig.Nodes[actionModule.TextID].MoraleModAttack;
			}
			return gradeModSum <= -0.3f || moraleModSum >= -3f;
		}

		/// <summary>
		/// Coroutine for the new engine. It spawns a narration block, may play a replay, dequeues
		/// every action module into text at its node speed, fills the result cell by type, and
		/// waits for the match engine to restart. Result cells of types with no branch here are
		/// destroyed.
		/// </summary>
		private IEnumerator FillActionCell(LiveFeedCell cell, int indexActionTeam, int indexDefTeam)
		{
			// The narration goes in this new block. The cell passed in carries only the final
			// result.
			var textBlockCell =
				UnityEngine.Object.Instantiate(liveTickerGUI.TextBlockEntryPrefab, liveTickerGUI.LiveTickerAnchor.transform)
				.GetComponent<LiveFeedCell>();

			bool isVARSituation = false;
			bool isReplayShown = false;

			// The minute is shown as "<minute>. <Minute word>". In overtime the offset is
			// appended, and during penalties the whole text becomes the penalty-kick word.
			textBlockCell.MatchMinute.text =
				(ActionMinute - _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(
					_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime)) +
				". " + SettingsService.GetLocalizedWord("Minute");

			if (_Owner.GUIRef.MEP.CacheContainer.IsInOvertime && !_Owner.GUIRef.MEP.CacheContainer.IsInPenalties)
			{
				textBlockCell.MatchMinute.text += " + " + _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(
					_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime);
			}
			else if (_Owner.GUIRef.MEP.CacheContainer.IsInPenalties)
			{
				textBlockCell.MatchMinute.text = SettingsService.GetLocalizedWord("PenaltyKick");
			}

			// The narration block was spawned last, so this moves the result cell below it.
			cell.transform.SetAsLastSibling();

			// Stores the event type and whether the acting team is home, for later CallActionSound
			// calls without arguments.
			SetupActionSoundCall(Type, ActionTeam == _Owner.GUIRef.MEP.LiveMatchDataHandler.Home);

			if (GameManager.Instance.GetCurrentUser().userSettings.MatchDaySettings[TacticsBoard.DisplayReplays])
			{
				// && binds tighter than ||, so goals need only the goal-replay setting. Chances
				// need the chance setting and IsSceneQualifiedForReplay, which is only evaluated
				// for chances and reads the queue before it is cleared.
				if (Type == ActionType.Goal && GameManager.Instance.GetCurrentUser().userSettings.ShowReplayGoals ||
					Type == ActionType.GoalChance && GameManager.Instance.GetCurrentUser().userSettings.ShowReplayChances && IsSceneQualifiedForReplay())
				{
					// The penalty result and shot height are read from the node ID of the last
					// queued module. The queue is then cleared, so the narration loop below adds
					// nothing.
					if (IsPenalty)
					{
						yield return textBlockCell.AddTextBlock(SettingsService.GetLocalizedWord("PenaltyFor") + ": " + ActionTeam.Club.Name, 0, true);
						_shotType = CMVirtualReplay.ShotType.Penalty;
						_goalMoment = IsPeanalyAGoal(ActionQueue.Last().TextID);
						_shotHeight = CheckShotHeight(ActionQueue.Last().TextID);
						ActionQueue.Clear();
						yield return StartReplay();
						_isReplayAction = Type == ActionType.GoalChance;
						isReplayShown = true;
					}
					else if (Type == ActionType.Goal || Type == ActionType.GoalChance)
					{
						yield return textBlockCell.AddTextBlock(SettingsService.GetLocalizedWord("GoalChanceFor") + ": " + ActionTeam.Club.Name, 0, true);
						_shotType = ShotTypeDecider();
						// Goals always replay as a goal. Chances pick save or miss from Range(0,
						// 2), which returns 0 or 1 with equal odds.
						_goalMoment = Type == ActionType.Goal ? CMVirtualReplay.GoalMoment.Goal : UnityEngine.Random.Range(0, 2) == 0 ? CMVirtualReplay.GoalMoment.ChanceSave : CMVirtualReplay.GoalMoment.ChanceMiss;
						_attackingSide = GetRandomAttackSide();
						ActionQueue.Clear();
						yield return StartReplay();
						_isReplayAction = Type == ActionType.GoalChance;
						isReplayShown = true;
					}
				}
			}

			if (!isReplayShown)
			{
				IsPenalty = false;
			}
			// For every mapped involved kicker, this pulses the kicker and credits its last run
			// position to both the grid counter and the kicker's counter. It then refreshes the
			// live positions of both teams.
			while (ActionQueue.Count > 0)
			{
				ME_ActionModule actionModule = ActionQueue.Dequeue();
				foreach (MatchKickerCache involvedKicker in actionModule.InvolvedKickers)
				{
					if (_Owner.GUIRef.KickerToKickerInMatch.ContainsKey(involvedKicker.Kicker))
					{
						_Owner.StartCoroutine(_Owner.GUIRef.KickerToKickerInMatch[involvedKicker.Kicker].Pulse());
						_Owner.GUIRef.AllocateCellHitPoints(involvedKicker.RunPositions.Last(),
							ref _Owner.GUIRef.GridScript.GridCellActionCounter, true);
						_Owner.GUIRef.AllocateCellHitPoints(involvedKicker.RunPositions.Last(),
							ref _Owner.GUIRef.KickerToKickerInMatch[involvedKicker.Kicker].ActionCellCounter, true);
						_Owner.GUIRef.MEP.CallUpdateCurrentLivePositionOfAllKicker(_Owner.GUIRef.MEP.LiveMatchDataHandler.Home, _Owner.GUIRef.MEP.LiveMatchDataHandler.Away);
					}
					else
					{
						Debug.LogError($"Kicker '{involvedKicker.Kicker.GetFullFormattedName()}' not found in " +
							$"_Owner.GUIRef.KickerToKickerInMatch. Probably replaced by another player. Investigate this!");
					}
				}
				
				// A node whose Duration exceeds 1000 sets the VAR flag and plays the goal clip for
				// the acting side at once.
				if (GameDesignData.TextModeConfig.Nodes[actionModule.TextID].Duration > 1000)
				{
					isVARSituation = true;
					CallActionSound(ActionType.Goal, ActionTeam == _Owner.GUIRef.MEP.LiveMatchDataHandler.Home);
				}

				// The closing sound plays with the last module. For a chance with the VAR flag it
				// is the goal clip for the opposite side, e.g. a home chance plays the away goal
				// clip. Otherwise it is the clip for the event type.
				if (ActionQueue.Count == 0)
				{
					if (isVARSituation && Instance.Type == ActionType.GoalChance)
					{
						CallActionSound(ActionType.Goal, ActionTeam != _Owner.GUIRef.MEP.LiveMatchDataHandler.Home);
					}
					else
					{
						CallActionSound(Instance.Type, ActionTeam == _Owner.GUIRef.MEP.LiveMatchDataHandler.Home);
					}
				}
				// The delay is the node Duration over 1000, divided by the text speed. Example:
				// Duration 3000 with multiplicator 1.5 gives 2.
				yield return textBlockCell.AddTextBlock(
					_Owner.GUIRef.MEP.TextModeNodesConfig.GetText(actionModule, _Owner.GUIRef.MEP),
					(_Owner.GUIRef.MEP.TextModeNodesConfig.Nodes[actionModule.TextID].Duration / 1000) / _Owner.GUIRef.TextSpeedMultiplicator,
					true);
			}

			if (Type == ActionType.Goal)
			{
				IsPenalty = false;
				cell.EventTitle.text = SettingsService.GetLocalizedWord("Goal");
				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				// The score line puts the acting team's goals first, e.g. "2:1", followed by the
				// scorer's coloured last name and squad number.
				yield return cell.AddTextBlock(_Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexActionTeam] + ":" + _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexDefTeam] + " " + "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				if (GameManager.Instance.Calendar.GetCurrentDate().Event == EventDefinitions.Season.MatchLeague)
				{
					_Owner.GUIRef.LeagueTableGUI.UpdateMatchData(_Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexActionTeam], _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Goals[indexDefTeam], _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexActionTeam], _Owner.GUIRef.MEP.LiveMatchDataHandler.MatchStats.Clubs[indexDefTeam]);
				}
				_Owner.stateMachine.ChangeState(UpdateScoreBoard.Instance, true, true);
				_Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Goal);
				if (timeActionUpdate)
				{
					timeLineActionImage.color = Color.white;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else if (Type == ActionType.GoalChance && _isReplayAction)
			{
				_isReplayAction = false;

				if (IsPenalty)
				{
					IsPenalty = false;
					cell.EventTitle.text = SettingsService.GetLocalizedWord("Missed");
				}
				else
				{
					cell.EventTitle.text = SettingsService.GetLocalizedWord("GoalChance");
				}

				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				yield return cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				if (timeActionUpdate)
				{
					timeLineActionImage.color = Color.white;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else if (Type == ActionType.YellowRedCard)
			{
				cell.EventTitle.text = SettingsService.GetLocalizedWord("SecondYellowCard");
				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				yield return cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				if (timeActionUpdate)
				{
					timeLineActionImage.overrideSprite = _Owner.GUIRef.YellowRedCard;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else if (Type == ActionType.RedCard)
			{
				cell.EventTitle.text = SettingsService.GetLocalizedWord("RedCard");
				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				yield return cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				if (timeActionUpdate)
				{
					timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
					timeLineActionImage.color = Color.red;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else if (Type == ActionType.YellowCard)
			{
				cell.EventTitle.text = SettingsService.GetLocalizedWord("YellowCard");
				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				yield return cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				if (timeActionUpdate)
				{
					timeLineActionImage.overrideSprite = _Owner.GUIRef.Card;
					timeLineActionImage.color = Color.yellow;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else if (Type == ActionType.Injury)
			{
				cell.EventTitle.text = SettingsService.GetLocalizedWord("Injury");
				cell.EventClub.text = "<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.CurrentClub.Name + "</color>";
				yield return cell.AddTextBlock("<color=#" + GetHexColorStringOfTeam(ActionTeam) + ">" + ActionKicker.LastName + "</color> (" + ActionKicker.SquadNumber + ")", 0, true);
				yield return cell.FadeInResult();
				_Owner.stateMachine.ChangeState(UpdateScoreBoard.Instance, true, true);
				_Owner.GUIRef.SBControl.EnqueueView(ScoreBoardControl.ScoreBoardView.Injury);
				if (timeActionUpdate)
				{
					timeLineActionImage.overrideSprite = _Owner.GUIRef.Injury;
					timeLineActionImage.color = Color.white;
					timeLineActionCanvasGrp.alpha = 1;
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(cell.EventTitle.transform.parent.GetComponent<RectTransform>());
			}
			else
			{
				// Fouls and chances without a replay end here, so only the narration block stays
				// in the ticker.
				Pool.Destroy(cell.gameObject);
			}

			// Waits on the GUI reference's coroutine, so nothing after this runs until the engine
			// has restarted.
			yield return _Owner.GUIRef.StartCoroutine(_Owner.GUIRef.RestartMatchEngine());
		}

		/// <summary>
		/// Waits until the ticker cell has at least one text block, then copies its content into
		/// the marker tooltip.
		/// </summary>
		private IEnumerator FillTimeLineAction(LiveFeedCell cell, TacticBoard_TimeLineActionGUI timeLineActionGUI)
		{
			yield return new WaitUntil(() => cell.TextBlocks.Count > 0);
			timeLineActionGUI.FillToolTip(cell);
		}

		public override void ExitState(MatchLiveFeedGUIProcessor _owner)
		{
			LOG.PrintSingle("UpdateLiveFeed -> ExitState(" + _owner.name + ")", LOG.COLOR.none);

			//reset replay related objects
			this._shotType = CMVirtualReplay.ShotType.None;
			this._goalMoment = CMVirtualReplay.GoalMoment.None;
		}

		/// <summary>
		/// ToHtmlStringRGB returns six hex digits without '#', which is why callers prefix
		/// "&lt;color=#". The user's club gets GetEnemyOrUserColor(false) and every other club gets
		/// the true variant.
		/// </summary>
		private string GetHexColorStringOfTeam(MatchClubCache team)
		{
			return ColorUtility.ToHtmlStringRGB(team.Club == GameManager.Instance.GetClubOfCurrentUser() ? GUIUtilities.GetEnemyOrUserColor(false) : GUIUtilities.GetEnemyOrUserColor(true));
		}

		/// <summary>
		/// Adds up the heights of children whose CanvasGroup alpha is above 0, plus spacing between
		/// them and top and bottom padding. Example: three rows of 100, spacing 10 and padding 5 +
		/// 5 give 330. With no visible row, the result is padding minus one spacing.
		/// </summary>
		private float GetNewScrollTableHeight()
		{
			float newYSize = 0;

			if (liveTickerGUI != null && liveTickerGUI.LiveTickerDataTable != null)
			{
				var parent = liveTickerGUI.LiveTickerDataTable.GetComponent<DataTable>().ScrollTable;
				int activeParents = 0;

				foreach (Transform child in parent.transform)
				{
					if (child.GetComponent<CanvasGroup>() != null && child.GetComponent<CanvasGroup>().alpha > 0)
					{
						newYSize += child.GetComponent<RectTransform>().sizeDelta.y;
						activeParents++;
					}
				}

				newYSize += parent.GetComponent<VerticalLayoutGroup>().spacing * (activeParents - 1);
				newYSize += parent.GetComponent<VerticalLayoutGroup>().padding.top + parent.GetComponent<VerticalLayoutGroup>().padding.bottom;
			}

			return newYSize;
		}

		private void SetupActionSoundCall(ActionType typeOfAction, bool isHomeTeam)
		{
			_typeOfAction = typeOfAction;
			_isHomeTeam = isHomeTeam;
		}

		/// <summary>
		/// Plays the clip stored by SetupActionSoundCall for the current event.
		/// </summary>
		public void CallActionSound()
		{
			CallActionSound(_typeOfAction, _isHomeTeam);
		}

		/// <summary>
		/// Only card, injury, goal and chance types have a clip. Goal and chance clips are split
		/// into home and away by isHomeTeam, and every other type plays nothing.
		/// </summary>
		public void CallActionSound(ActionType typeOfAction, bool isHomeTeam)
		{
			switch (typeOfAction)
			{
				case ActionType.RedCard:
					SettingsService.SoundMgr.PlayActionClip(SoundActionType.RedCard);
					break;

				case ActionType.YellowCard:
					SettingsService.SoundMgr.PlayActionClip(SoundActionType.YellowCard);
					break;

				case ActionType.YellowRedCard:
					SettingsService.SoundMgr.PlayActionClip(SoundActionType.YellowRedCard);
					break;

				case ActionType.Injury:
					SettingsService.SoundMgr.PlayActionClip(SoundActionType.Injury);
					break;

				case ActionType.Goal:
					SettingsService.SoundMgr.PlayActionClip(isHomeTeam ? SoundActionType.HomeGoal : SoundActionType.AwayGoal);
					break;

				case ActionType.GoalChance:
					SettingsService.SoundMgr.PlayActionClip(isHomeTeam ? SoundActionType.HomeChance : SoundActionType.AwayChance);
					break;
			}
		}

		/// <summary>
		/// Private so instances come only through Instance. The first construction stores itself,
		/// and any later instance is not stored.
		/// </summary>
		private UpdateLiveFeed()
		{
			if (_instance != null)
			{
				return;
			}

			_instance = this;
		}

		private CMVirtualReplay.ShotType ShotTypeDecider()
		{
			// Integer Random.Range excludes the maximum, so this casts a value from 4 to 7
			// inclusive to a shot type.
			return (CMVirtualReplay.ShotType)UnityEngine.Random.Range(4, 7+1);
		}

		private AttackSides GetRandomAttackSide()
		{
			// Range(0, 3) yields 0, 1 or 2 with equal odds, so the default branch is only a guard.
			var randomSide = UnityEngine.Random.Range(0, 2+1);
			switch (randomSide)
			{
				case 0:
					return AttackSides.left;
				case 1:
					return AttackSides.right;
				case 2:
					return AttackSides.middle;
				default:
					Debug.LogError("No Attack side with the index: " + randomSide + " available");
					return AttackSides.middle;
			}
		}

		/// <summary>
		/// The match is case-sensitive and "LOW" is tested first, so an ID containing both markers
		/// gives Low. An ID with neither marker gives Middle.
		/// </summary>
		private PenaltyShotHeight CheckShotHeight(string nodeID)
		{
			if (nodeID.Contains("LOW"))
			{
				return PenaltyShotHeight.Low;
			}
			else if (nodeID.Contains("HIGH"))
			{
				return PenaltyShotHeight.High;
			}
			else
			{
				return PenaltyShotHeight.Middle;
			}
		}

		/// <summary>
		/// A node whose trigger equals "TOR" replays as a goal. Otherwise Range(0, 2) picks save
		/// for 0 and miss for 1 with equal odds.
		/// </summary>
		private CMVirtualReplay.GoalMoment IsPeanalyAGoal(string nodeID)
		{
			if (SMUtils.Select<MatchEngineProcessor>().Value.TextModeNodesConfig.Nodes[nodeID].Trigger == "TOR")
			{
				return CMVirtualReplay.GoalMoment.Goal;
			}
			else
			{
				if (UnityEngine.Random.Range(0, 1+1) < 1)
				{
					return CMVirtualReplay.GoalMoment.ChanceSave;
				}
				else
				{
					return CMVirtualReplay.GoalMoment.ChanceMiss;
				}
			}
		}

		/// <summary>
		/// Plays the replay for the acting team against the other team. The main camera's audio
		/// listener is off while the replay runs, and the jerseys are chosen by each team's home or
		/// away index.
		/// </summary>
		private IEnumerator StartReplay()
		{
			MatchClubCache AwayTeam;
			var Replays = GUIManager.Instance.RefLib.VirtualReplay;
			Camera MainCam = GUIManager.Instance.RefLib.MainCamera;

			// The opponent is found by comparing ActionTeam with the home cache. The local is
			// named AwayTeam even when it holds the home team.
			if (_Owner.GUIRef.MEP.LiveMatchDataHandler.Home == ActionTeam)
			{
				AwayTeam = _Owner.GUIRef.MEP.LiveMatchDataHandler.Away;
			}
			else
			{
				AwayTeam = _Owner.GUIRef.MEP.LiveMatchDataHandler.Home;
			}

			DeactivateCameras(MainCam);

			int indexActionTeam = ActionTeam.IsHomeTeam ? 0 : 1;
			int indexDefTeam = indexActionTeam == 0 ? 1 : 0;
			// GetJersey receives true for index 0 and false for index 1. For example, an away
			// acting team against a home defender passes false for the acting side and true for
			// the defending side.
			Jersey actionTeamJersey = ActionTeam.Club.GetJersey(!Convert.ToBoolean(indexActionTeam));
			Jersey defTeamJersey = AwayTeam.Club.GetJersey(!Convert.ToBoolean(indexDefTeam));
			if (ActionTeam.Club == GameManager.Instance.GetClubOfCurrentUser())
			{
				actionTeamJersey = ActionTeam.Club.GetJersey(!Convert.ToBoolean(indexActionTeam == 0 ? 0 : 1));
				Debug.Log("Scoring Team is USERteam AWAY(1) or HOME(0): " + indexActionTeam);
			}
			if (AwayTeam.Club == GameManager.Instance.GetClubOfCurrentUser())
			{
				defTeamJersey = AwayTeam.Club.GetJersey(!Convert.ToBoolean(indexDefTeam == 0 ? 0 : 1));
				Debug.Log("Defending Team is USERteam AWAY(1) or HOME(0): " + indexDefTeam);
			}

			// Penalties use a fixed left side and the height taken from the node. Open-play
			// replays use the random side and a Middle height.
			if (IsPenalty)
			{
				yield return Replays.StartReplay(actionTeamJersey, defTeamJersey, _goalMoment, _shotType, AttackSides.left, _shotHeight, ActionKicker.GetFullFormattedName());
			}
			else
			{
				yield return Replays.StartReplay(actionTeamJersey, defTeamJersey, _goalMoment, _shotType, _attackingSide, PenaltyShotHeight.Middle, ActionKicker.GetFullFormattedName());
			}
			// The replay is tidied up before the listener is turned back on, once the replay
			// coroutine has finished.
			Replays.TidyUpAfterReplayFinished();
			ActivateCameras(MainCam);

			yield return null;
		}

		/// <summary>
		/// Only the AudioListener on the main camera is switched here. The camera component itself
		/// is not touched.
		/// </summary>
		private void DeactivateCameras(Camera mainCam)
		{
			mainCam.gameObject.GetComponent<AudioListener>().enabled = false;
		}

		private void ActivateCameras(Camera mainCam)
		{
			mainCam.gameObject.GetComponent<AudioListener>().enabled = true;
		}
	}
}
