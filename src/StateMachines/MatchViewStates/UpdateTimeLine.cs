/*
 * Advances the live timeline once per new engine minute. It splits the minute into a base part and
 * an overtime part, grows the fill bar of the current half and shows the minute. It also posts
 * kick-off entries with a whistle at the start of each half, then hands over to UpdateOtherMatches
 * while the match is within regular and extra time. When the minute is unchanged or the match is
 * finished, it only sets the pause suffix, which ExitState clears.
 */
using UnityEngine;
using Enums.MatchEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using static EventDefinitions;

namespace StateMachines.MatchViewStates
{
    public class UpdateTimeLine : State<MatchLiveFeedGUIProcessor>
    {
        private static UpdateTimeLine _instance;
        private MatchLiveFeedGUIProcessor _Owner;
        private MatchEngineProcessor _mEP;
        private string minuteAddition;
        /// <summary>
        /// Last minute handled; it starts at 0, so minute 0 triggers nothing.
        /// </summary>
        private int currentMin = 0;
        private int currentMinuteWithoutOverTime = 0;
        private int currentOvertime = 0;
        private UpdateTimeLine()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }

        public static UpdateTimeLine Instance
        {
            get
            {
                if (_instance == null)
                {
                    new UpdateTimeLine();
                }

                return _instance;
            }
        }

        public override void EnterState(MatchLiveFeedGUIProcessor owner)
        {
            _Owner = owner;
            _mEP = _Owner.GUIRef.MEP;
            if (_Owner.GUIRef.MEP.CurrentMinute != currentMin && _Owner.GUIRef.IsMatchFinished == false)
            {
                currentMin = _Owner.GUIRef.MEP.CurrentMinute;
                currentOvertime = _Owner.GUIRef.MEP.ReturnCurrentOvertimeMinute(_Owner.GUIRef.MEP.CurrentMinute, _Owner.GUIRef.MEP.CurrentHalfTime);
                // The base minute drops the overtime part; for example, minute 47 with an overtime
                // part of 2 gives 45.
                currentMinuteWithoutOverTime = _Owner.GUIRef.MEP.CurrentMinute - currentOvertime;
                FillTimeLine();
                _Owner.GUIRef.TimeLineGUI.UpdateCurrentMinute(currentMinuteWithoutOverTime, currentOvertime, _Owner.GUIRef.MEP.CurrentHalfTime);
                SpawnPalino();
            }
            else
            {
                minuteAddition = " (" + SettingsService.GetLocalizedText("Pause", LocalizationManager.Category.Words) + ")";
            }
        }

        private void FillTimeLine()
        {
            // The first-half bar grows up to MatchHalfTimeMinute; the second-half bar grows only
            // from minute 46 up to MatchEndingMinute.
            if(_mEP.CurrentHalfTime == MatchHalf.FirstHalf && _mEP.CurrentMinute <= _mEP.MatchHalfTimeMinute)
            {
                // Each minute adds about 1/45, so 45 minutes fill a half from 0 to 1.
                _Owner.GUIRef.TimeLineGUI.TimeLineFirstHalf.fillAmount += 0.022222223f;
            }else if(_mEP.CurrentHalfTime == MatchHalf.SecondHalf && _mEP.CurrentMinute <= _mEP.MatchEndingMinute && _mEP.CurrentMinute > 45)
            {
                _Owner.GUIRef.TimeLineGUI.TimeLineSecondHalf.fillAmount += 0.022222223f;
            }
            else if (_mEP.CurrentHalfTime == MatchHalf.ExtraTimeFirstHalf && _mEP.CurrentMinute <= _mEP.MatchEndingMinute + _mEP.ExtraTimeDuration / 2)
            {
                // On the first extra-time minute the extra-time bars are shown and the layout is
                // rebuilt at once, so RePositionAllActions places the markers against the new
                // widths.
                if (_Owner.GUIRef.TimeLineGUI.ExtraTimeObject.activeInHierarchy == false)
                {
                    _Owner.GUIRef.TimeLineGUI.ExtraTimeObject.SetActive(true);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(_Owner.GUIRef.TimeLineGUI.ExtraTimeObject.transform.parent.GetComponent<RectTransform>());
                    _Owner.GUIRef.TimeLineGUI.RePositionAllActions();
                }
                // Adds about 1/15 per minute, so 15 minutes fill an extra-time half. The first
                // extra half runs up to MatchEndingMinute plus half of ExtraTimeDuration, for
                // example 90 + 30/2 = 105.
                _Owner.GUIRef.TimeLineGUI.TimeLineFirstHalfExtraTime.fillAmount += 0.06666667f;
            }
            else if (_mEP.CurrentHalfTime == MatchHalf.ExtraTimeSecondHalf && _mEP.CurrentMinute <= _mEP.MatchEndingMinute + _mEP.ExtraTimeDuration && _mEP.CurrentMinute > 105)
            {
                _Owner.GUIRef.TimeLineGUI.TimeLineSecondHalfExtraTime.fillAmount += 0.06666667f;
            }

        }

        private void SpawnPalino()
        {
            // Kick-off entries are tied to exact minute and half pairs: 46 in the second half, 90
            // in extra time's first half, 106 in extra time's second half, and minute 1 in any
            // half.
            if (_Owner.GUIRef.MEP.CurrentMinute == 46 && _mEP.CurrentHalfTime == MatchHalf.SecondHalf)
            {
                _Owner.GUIRef.LiveTickerGUI.SpawnPalinoEntry(SettingsService.GetLocalizedWord("KickOff") + " " + SettingsService.GetLocalizedWord("SecondHalftime"));
                SettingsService.SoundMgr.PlayActionClip(SoundActionType.KickoffWhistle);
            }
            else if (_Owner.GUIRef.MEP.CurrentMinute == 90 && _mEP.CurrentHalfTime == MatchHalf.ExtraTimeFirstHalf)
            {
                _Owner.GUIRef.LiveTickerGUI.SpawnPalinoEntry(SettingsService.GetLocalizedWord("ExtraTimeFirstHalf"));
                SettingsService.SoundMgr.PlayActionClip(SoundActionType.KickoffWhistle);
            }
            else if (_Owner.GUIRef.MEP.CurrentMinute == 106 && _mEP.CurrentHalfTime == MatchHalf.ExtraTimeSecondHalf)
            {
                _Owner.GUIRef.LiveTickerGUI.SpawnPalinoEntry(SettingsService.GetLocalizedWord("ExtraTimeSecondHalf"));
                SettingsService.SoundMgr.PlayActionClip(SoundActionType.KickoffWhistle);
            }
            else if (_Owner.GUIRef.MEP.CurrentMinute == 1)
            {
                _Owner.GUIRef.LiveTickerGUI.SpawnPalinoEntry(SettingsService.GetLocalizedWord("KickOff") + " " + SettingsService.GetLocalizedWord("FirstHalftime"));
                SettingsService.SoundMgr.PlayActionClip(SoundActionType.KickoffWhistle);
            }
            // Because the switch sits here, UpdateOtherMatches only follows a new minute; past
            // MatchEndingMinute plus ExtraTimeDuration no switch is made.
            if (_mEP.CurrentMinute <= (_mEP.MatchEndingMinute + _mEP.ExtraTimeDuration))
            {
                StateControl.Switch(_Owner.stateMachine, UpdateOtherMatches.Instance);
            }
        }

        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {
            // Clears the pause suffix set by EnterState.
            minuteAddition = "";
        }
    }
}
