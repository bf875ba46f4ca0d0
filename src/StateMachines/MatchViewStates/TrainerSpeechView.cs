/*
 * Half-time trainer speech screen for the live match, plus a per-speech usage counter that weakens
 * speeches used repeatedly. On entry the state spawns the speech GUI and works out whether the
 * user's club is home. It then loads the draw, winning and losing speech groups with their saved
 * counters, picks a group from the lineup strength difference, and picks a modifier row from the
 * half-time score. Choosing one of three speeches adds that modifier's values into running totals,
 * scales the positive value by the speech's malus, and updates every counter. Next applies the
 * totals to the user's players, saves the counters and resumes match time; reject only lowers
 * counters and resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.MatchViewStates
{
    /// <summary>
    /// One speech option. Text is a localization key, Id marks the speech's group (0 draw, 1
    /// winning, -1 losing, as set by TrainerSpeechView), and Counter records recent use, which
    /// drives GetMalus.
    /// </summary>
    [Serializable]
    public class SpeechValue
    {
        public string Text;

        [HideInInspector]
        public int Id;

        [HideInInspector]
        private int Counter = 0;

        public void SetID(int id)
        {
            Id = id;
        }

        public void ResetCounter()
        {
            Counter = 0;
        }

        /// <summary>
        /// Clamped at zero, so unused speeches recover but never drop below the fresh value.
        /// </summary>
        internal void DecreaseCounter()
        {
            Counter--;
            if (Counter < 0)
                Counter = 0;
        }

        public void IncreaseCounter()
        {
            Counter++;
        }
        /// <summary>
        /// Multiplier for a speech's positive effect, chosen by counter: 0 or 1 gives 1.0, 2 or 3
        /// gives 0.5, and 4 or more gives 0.0. A negative counter, possible only through
        /// SetCounter, also yields 1.0.
        /// </summary>
        public float GetMalus()
        {
            if (Counter == 2 || Counter == 3)
                return 0.5f;
            if (Counter >= 4)
                return 0.0f;

            return 1.0f;
        }

        internal int GetCounter()
        {
            return Counter;
        }

        /// <summary>
        /// Sets the counter without clamping; used to restore saved values.
        /// </summary>
        public void SetCounter(int counter)
        {
            Counter = counter;
        }
    }
    public class TrainerSpeechView : State<MatchLiveFeedGUIProcessor>
    {
        private static TrainerSpeechView _instance;
        private MatchLiveFeedGUIProcessor _Owner;
        private MatchEngineProcessor matchEngine;

        private GameObject Object;

        /// <summary>
        /// Running totals built up by speech choices. HelpSetAdditionValue adds to them, SaveDatas
        /// applies them to players, and ResetValues zeroes them after Next.
        /// </summary>
        private float additionalPower;
        private float additionalMotivation;
        private float additionalFresh;
        private float additionalCondition;


        /// <summary>
        /// Effect kinds a speech modifier can carry; None contributes nothing to the totals.
        /// </summary>
        public enum EAdditionValue
        {
            None,
            Condition,
            Power,
            Moral,
            Fresh,
        }

        /// <summary>
        /// Keys 0, 1 and 2 hold the draw, winning and losing lists. These match the values
        /// Difficult takes, so Difficult selects the group directly.
        /// </summary>
        Dictionary<int, List<SpeechValue>> speechesByGroup;

        List<SpeechValue> draw;
        List<SpeechValue> winning;
        List<SpeechValue> losing;

        private SpeechPrefabLib GUIRef;
        /// <summary>
        /// 0 when the strength difference lies between the limits, 1 when it is at or above the
        /// upper limit, and 2 when it is at or below the lower limit.
        /// </summary>
        private int Difficult;
        /// <summary>
        /// 0 when the score is level at half time, 1 when the user's club leads, and 2 when it
        /// trails. It indexes the modifier arrays.
        /// </summary>
        private int HalfTimeLead;
        /// <summary>
        /// True when the current user's club is Clubs[0], the side whose goals sit at index 0.
        /// </summary>
        private bool IsPlayerHome = false;

        private TrainerSpeechView()
        {
            if (_instance != null)
                return;

            _instance = this;
        }

        public static TrainerSpeechView Instance
        {
            get
            {
                if (_instance == null)
                    new TrainerSpeechView();

                return _instance;
            }
        }

        public override void ExitState(MatchLiveFeedGUIProcessor _owner)
        {
            GameObject.Destroy(Object);
        }

        public override void EnterState(MatchLiveFeedGUIProcessor _owner)
        {
            _Owner = _owner;
            // A fresh speech GUI is spawned on every entry and destroyed in ExitState, so button
            // wiring and visibility start from the prefab each time.
            Object = GUIUtilities.SpawnGUI(_Owner.GUIRef.TrainerSpeech, true, GUIManager.Instance.RefLib.ForegroundAnchor.transform);
            GUIRef = Object.GetComponent<SpeechPrefabLib>();
            SetInteractableButton(true);

            // Must follow the GUIRef lookup, since it wires that object's buttons.
            SetButtonSetting();

            matchEngine = SMUtils.Select<MatchEngineProcessor>().Owner;
            // IsPlayerHome has to be settled before the strength and lead calculations, because
            // both read the match from the user's side.
            IsPlayerHome = false;
            if (GameManager.Instance.GetClubOfCurrentUser() == matchEngine.LiveMatchDataHandler.MatchStats.Clubs[0])
                IsPlayerHome = true;

            SetSpeechDictionary(GUIRef);
            SetGUILayout(matchEngine);

            // Example: with the user's lineup at 80 and the opponent's at 70 the difference is 10.
            // If DifficultUpperLimit is 5, Difficult becomes 1 and the winning speeches are
            // offered.
            float PowerDif = CalculateTeamDifPower(matchEngine);
            Difficult = 0;

            if (PowerDif >= GUIRef.DifficultUpperLimit)
                Difficult = 1;
            else if (PowerDif <= GUIRef.DifficultLowerLimit)
                Difficult = 2;

            ShowText(Difficult);

            CalculateHalfTimeLead(matchEngine);
            // Next stays hidden until a speech is chosen; SetAdditionalValue shows it.
            GUIRef.NextButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Old listeners on the reject and speech buttons are removed before new ones are added, so
        /// each click runs one handler. Next is left non-interactable until ButtonPressedPreInit
        /// enables it.
        /// </summary>
        private void SetButtonSetting()
        {
            GUIRef.RejectSpeech.onClick.RemoveAllListeners();
            GUIRef.FirstButtonField.MainButton.onClick.RemoveAllListeners();
            GUIRef.SecondButtonField.MainButton.onClick.RemoveAllListeners();
            GUIRef.ThirdButtonField.MainButton.onClick.RemoveAllListeners();

            GUIRef.RejectSpeech.onClick.AddListener(() => RejectButtonPressed());

            GUIRef.FirstButtonField.Reset();
            GUIRef.FirstButtonField.MainButton.onClick.AddListener(() => FirstButtonPressed());

            GUIRef.SecondButtonField.Reset();
            GUIRef.SecondButtonField.MainButton.onClick.AddListener(() => SecondButtonPressed());

            GUIRef.ThirdButtonField.Reset();
            GUIRef.ThirdButtonField.MainButton.onClick.AddListener(() => ThirdButtonPressed());

            GUIRef.NextButton.onClick.AddListener(() => NextButtonPressed());
            GUIRef.NextButton.interactable = false;
        }

        /// <summary>
        /// Order matters here. SaveDatas applies the totals before ResetValues zeroes them, and
        /// only then does the live-feed machine go idle and match time resume.
        /// </summary>
        private void NextButtonPressed()
        {
            SaveDatas();
            ResetValues();
            _Owner.stateMachine.ChangeState(Idle.Instance);

            SMUtils.Select<MatchEngineProcessor>().ChangeState(StateMachines.MatchStates.TimeUpdate.Instance);
        }

        /// <summary>
        /// Compares goals from the user's side. For example, if the user is away and the home club
        /// leads 2-1, HalfTimeLead becomes 2 (trailing).
        /// </summary>
        private void CalculateHalfTimeLead(MatchEngineProcessor matchEngine)
        {
            HalfTimeLead = 0;
            if (matchEngine.LiveMatchDataHandler.MatchStats.Goals[0] > matchEngine.LiveMatchDataHandler.MatchStats.Goals[1])
            {
                if (IsPlayerHome)
                    HalfTimeLead = 1;
                else
                    HalfTimeLead = 2;
            }
            else if (matchEngine.LiveMatchDataHandler.MatchStats.Goals[0] < matchEngine.LiveMatchDataHandler.MatchStats.Goals[1])
            {
                if (IsPlayerHome)
                    HalfTimeLead = 2;
                else
                    HalfTimeLead = 1;
            }
            else
                HalfTimeLead = 0;
        }

        /// <summary>
        /// Returns the user's current lineup strength minus the opponent's, so a positive value
        /// means the user's side is stronger.
        /// </summary>
        private float CalculateTeamDifPower(MatchEngineProcessor matchEngine)
        {
            float Team1 = 0;
            float Team2 = 0;

            if (IsPlayerHome)
            {
                Team1 = matchEngine.LiveMatchDataHandler.Home.GetCurrentLineUpStrength();
                Team2 = matchEngine.stateMachine.Owner.LiveMatchDataHandler.Away.GetCurrentLineUpStrength();
            }
            else
            {
                Team1 = matchEngine.LiveMatchDataHandler.Away.GetCurrentLineUpStrength();
                Team2 = matchEngine.LiveMatchDataHandler.Home.GetCurrentLineUpStrength();
            }

            return Team1 - Team2;
        }

        /// <summary>
        /// Fills the scoreboard with Clubs[0] on the home side and Clubs[1] on the guest side,
        /// whichever of them the user controls. Each club's strength shows its top default strength
        /// after an "X".
        /// </summary>
        private void SetGUILayout(MatchEngineProcessor matchEngine)
        {
            Club Team1 = matchEngine.LiveMatchDataHandler.MatchStats.Clubs[0];
            Club Team2 = matchEngine.LiveMatchDataHandler.MatchStats.Clubs[1];

            GUIRef.HomeScore.text = matchEngine.LiveMatchDataHandler.MatchStats.Goals[0].ToString();
            GUIRef.HomeClubIcon.sprite = Team1.TeamLogo;
            GUIRef.HomeStrength.text = "X" + Utils.ClubHelper.GetTopStrengthOfClub(Team1, CoreSystem.StrengthTypes.DefaultStrength).ToString();
            GUIRef.HomeName.text = Team1.Name;

            GUIRef.GuestScore.text = matchEngine.LiveMatchDataHandler.MatchStats.Goals[1].ToString();
            GUIRef.GuestClubIcon.sprite = Team2.TeamLogo;
            GUIRef.GuestStrength.text = "X" + Utils.ClubHelper.GetTopStrengthOfClub(Team2, CoreSystem.StrengthTypes.DefaultStrength).ToString();
            GUIRef.GuestName.text = Team2.Name;
        }

        /// <summary>
        /// Labels the three buttons with localized texts from the group matching difficult. Each
        /// group list needs at least three entries, and any other difficult value leaves the labels
        /// unchanged.
        /// </summary>
        private void ShowText(int difficult)
        {
            if (difficult == 0)
            {
                this.GUIRef.FirstButtonField.ButtonText.text = SettingsService.GetLocalizedText(draw[0].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.SecondButtonField.ButtonText.text = SettingsService.GetLocalizedText(draw[1].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.ThirdButtonField.ButtonText.text = SettingsService.GetLocalizedText(draw[2].Text, LocalizationManager.Category.Phrases);
            }
            else if (difficult == 1)
            {
                this.GUIRef.FirstButtonField.ButtonText.text = SettingsService.GetLocalizedText(winning[0].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.SecondButtonField.ButtonText.text = SettingsService.GetLocalizedText(winning[1].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.ThirdButtonField.ButtonText.text = SettingsService.GetLocalizedText(winning[2].Text, LocalizationManager.Category.Phrases);
            }
            else if (difficult == 2)
            {
                this.GUIRef.FirstButtonField.ButtonText.text = SettingsService.GetLocalizedText(losing[0].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.SecondButtonField.ButtonText.text = SettingsService.GetLocalizedText(losing[1].Text, LocalizationManager.Category.Phrases);
                this.GUIRef.ThirdButtonField.ButtonText.text = SettingsService.GetLocalizedText(losing[2].Text, LocalizationManager.Category.Phrases);
            }
        }

        /// <summary>
        /// The group lists are taken from the spawned prefab's component, and the Ids and saved
        /// counters are set on those entries. Ids are 0 for draw, 1 for winning and -1 for losing.
        /// </summary>
        private void SetSpeechDictionary(SpeechPrefabLib GUIRef)
        {
            winning = new List<SpeechValue>();
            losing = new List<SpeechValue>();
            draw = new List<SpeechValue>();
            speechesByGroup = new Dictionary<int, List<SpeechValue>>();

            int counter = 0;

            draw = GUIRef.SpeechDraw;
            foreach (var item in draw) item.SetID(0);
            speechesByGroup.Add(counter, draw);
            counter++;
            winning = GUIRef.SpeechWinning;
            foreach (var item in winning) item.SetID(1);
            speechesByGroup.Add(counter, winning);
            counter++;
            losing = GUIRef.SpeechLosing;
            foreach (var item in losing) item.SetID(-1);
            speechesByGroup.Add(counter, losing);


            // Counters are restored in group order, draw then winning then losing, so the
            // saved array must be at least as long as all three lists together, or indexing fails.
            int[] CounterList = GameManager.Instance.GetCurrentUser().CounterSpeechList;
            int id = 0;
            // Walks keys 0 to Count-1, which relies on the keys being consecutive from 0 as added
            // above.
            for (int i = 0; i < speechesByGroup.Count; i++)
            {
                foreach (var entry in speechesByGroup[i])
                {
                    entry.SetCounter(CounterList[id]);
                    id++;
                }
            }
        }

        /// <summary>
        /// Reachable only before a speech is chosen, since ButtonPressedPreInit hides the reject
        /// button. Every counter drops by one (floored at zero); nothing is saved and no totals are
        /// applied.
        /// </summary>
        private void RejectButtonPressed()
        {
            for (int i = 0; i < speechesByGroup.Count; i++)
                foreach (var entry in speechesByGroup[i])
                    entry.DecreaseCounter();

            _Owner.stateMachine.ChangeState(Idle.Instance);

            SMUtils.Select<MatchEngineProcessor>().ChangeState(StateMachines.MatchStates.TimeUpdate.Instance);
        }

        /// <summary>
        /// Adds both modifier values into the running totals and shows each total beside the
        /// pressed button. For a worn speech, a malus of 0.5 sets the effect text to the
        /// positive-effect phrase, and a malus of 0 sets it to the negative-effect phrase. The
        /// counters are then updated and Next is shown.
        /// </summary>
        private void SetAdditionalValue(EAdditionValue negTyp, float negValue, EAdditionValue posTyp, float posValue, SpeechValue speechContainer, int buttonNr)
        {
            // Both calls add into the shared totals, so when the negative and positive types
            // match, the positive label shows the combined sum. For example, Power -1 then Power
            // +2 displays -1 and 1.
            float additionalNeg = HelpSetAdditionValue(negTyp, negValue);
            float additionalPos = HelpSetAdditionValue(posTyp, posValue);

            if (speechContainer.GetMalus() < 1.0f)
            {
                if (buttonNr == 0)
                {
                    if (speechContainer.GetMalus() == 0.5f)
                        GUIRef.FirstButtonField.EffectText.text = GetPosEffect();

                    if (speechContainer.GetMalus() == 0f)
                        GUIRef.FirstButtonField.EffectText.text = GetNegEffect();
                }
                if (buttonNr == 1)
                {
                    if (speechContainer.GetMalus() == 0.5f)
                        GUIRef.SecondButtonField.EffectText.text = GetPosEffect();

                    if (speechContainer.GetMalus() == 0f)
                        GUIRef.SecondButtonField.EffectText.text = GetNegEffect();
                }
                if (buttonNr == 2)
                {
                    if (speechContainer.GetMalus() == 0.5f)
                        GUIRef.ThirdButtonField.EffectText.text = GetPosEffect();

                    if (speechContainer.GetMalus() == 0f)
                        GUIRef.ThirdButtonField.EffectText.text = GetNegEffect();
                }
            }

            // A None type still produces a label, with a total of 0, since HelpSetAdditionValue
            // returns 0 for it.
            this.SetEffects(SettingsService.GetLocalizedText((negTyp).GetLocalizationKey(), LocalizationManager.Category.Words) + ": " + additionalNeg, SettingsService.GetLocalizedText((posTyp).GetLocalizationKey(), LocalizationManager.Category.Words) + ": " + additionalPos, buttonNr);
            // Raises the chosen speech's counter and lowers every other one.
            this.SetCounter(speechContainer);

            GUIRef.NextButton.gameObject.SetActive(true);
        }

        private string GetPosEffect()
        {
            return SettingsService.GetLocalizedText("TrainerSpeech_PosEffect", LocalizationManager.Category.Phrases);
        }

        private string GetNegEffect()
        {
            return SettingsService.GetLocalizedText("TrainerSpeech_NegEffect", LocalizationManager.Category.Phrases);
        }

        /// <summary>
        /// Adds value to the total matching typ and returns the new total; None adds nothing and
        /// returns 0.
        /// </summary>
        private float HelpSetAdditionValue(EAdditionValue typ, float value)
        {
            switch (typ)
            {
                case EAdditionValue.Condition:
                    additionalCondition += value;
                    return additionalCondition;

                case EAdditionValue.Power:
                    additionalPower += value;
                    return additionalPower;

                case EAdditionValue.Moral:
                    additionalMotivation += value;
                    return additionalMotivation;

                case EAdditionValue.Fresh:
                    additionalFresh += value;
                    return additionalFresh;
            }
            return 0;
        }

        private void FirstButtonPressed()
        {
            this.ButtonPressedPreInit(this.GUIRef.FirstButtonField);

            // The speech is looked up by difficulty group and by which button was
            // pressed.
            SpeechValue speechContainer = speechesByGroup[this.Difficult][0];

            // The first button always reads from DrawModifier, the second from WinningModifier and
            // the third from LosingModifier, each indexed by HalfTimeLead, regardless of which
            // speech group Difficult chose.
            SpeechModifier speechModifier = GUIRef.DrawModifier[this.HalfTimeLead];

            // Only the positive value is scaled by the malus. With PositiveValue 4 and a counter
            // of 2, 2 is added, and at counter 4 or more nothing positive is added; the negative
            // value always applies in full.
            SetAdditionalValue(speechModifier.NegativeValueTyp, speechModifier.NegativeValue, speechModifier.PositiveValueTyp, speechModifier.PositiveValue * speechContainer.GetMalus(), speechContainer, 0);
        }

        private void SecondButtonPressed()
        {
            this.ButtonPressedPreInit(this.GUIRef.SecondButtonField);

            SpeechValue speechContainer = speechesByGroup[this.Difficult][1];

            SpeechModifier speechModifier = GUIRef.WinningModifier[this.HalfTimeLead];

            SetAdditionalValue(speechModifier.NegativeValueTyp, speechModifier.NegativeValue, speechModifier.PositiveValueTyp, speechModifier.PositiveValue * speechContainer.GetMalus(), speechContainer, 1);
        }

        private void ThirdButtonPressed()
        {
            this.ButtonPressedPreInit(this.GUIRef.ThirdButtonField);

            SpeechValue speechContainer = speechesByGroup[this.Difficult][2];

            SpeechModifier speechModifier = GUIRef.LosingModifier[this.HalfTimeLead];

            SetAdditionalValue(speechModifier.NegativeValueTyp, speechModifier.NegativeValue, speechModifier.PositiveValueTyp, speechModifier.PositiveValue * speechContainer.GetMalus(), speechContainer, 2);
        }

        /// <summary>
        /// Locks the screen to one choice: it enables Next, hides reject, disables all speech
        /// buttons and shows the pressed field's effect text.
        /// </summary>
        private void ButtonPressedPreInit(SpeechButtonReferenz SpeechField)
        {
            this.GUIRef.NextButton.interactable = true;
            this.GUIRef.RejectSpeech.gameObject.SetActive(false);
            SetInteractableButton(false);
            SpeechField.SetEffectText();
        }

        /// <summary>
        /// The singleton keeps its field values between visits and EnterState does not clear the
        /// totals, so without this they would carry into the next speech.
        /// </summary>
        private void ResetValues()
        {
            additionalPower = 0;
            additionalMotivation = 0;
            additionalFresh = 0;
            additionalCondition = 0;
        }

        /// <summary>
        /// id 0, 1 and 2 map to the first, second and third button fields; other ids change
        /// nothing.
        /// </summary>
        private void SetEffects(string neg, string pos, int id)
        {
            if (id == 0)
            {
                GUIRef.FirstButtonField.NegativEffect.text = neg;
                GUIRef.FirstButtonField.PositivEffect.text = pos;
            }

            if (id == 1)
            {
                GUIRef.SecondButtonField.NegativEffect.text = neg;
                GUIRef.SecondButtonField.PositivEffect.text = pos;
            }

            if (id == 2)
            {
                GUIRef.ThirdButtonField.NegativEffect.text = neg;
                GUIRef.ThirdButtonField.PositivEffect.text = pos;
            }
        }

        private void SetInteractableButton(bool isInteractable)
        {
            GUIRef.RejectSpeech.interactable = isInteractable;
            GUIRef.FirstButtonField.MainButton.interactable = isInteractable;
            GUIRef.SecondButtonField.MainButton.interactable = isInteractable;
            GUIRef.ThirdButtonField.MainButton.interactable = isInteractable;
        }

        /// <summary>
        /// Applies the totals to each of the user's match players. Float totals are cast to int,
        /// which drops the fraction toward zero (2.7 becomes 2, -1.5 becomes -1). Power is
        /// multiplied by 10 first, so a total of 0.25 adds 2 to BonusStrength.
        /// </summary>
        private void SaveDatas()
        {
            foreach (var kicker in IsPlayerHome ? matchEngine.LiveMatchDataHandler.Home.MatchKickers.Values : matchEngine.LiveMatchDataHandler.Away.MatchKickers.Values)
            {
                kicker.Kicker.Motivation += (int)additionalMotivation;
                kicker.Kicker.Stamina += (int)additionalCondition;
                kicker.Kicker.Freshness += (int)additionalFresh;
                kicker.BonusStrength = kicker.BonusStrength + (int)(additionalPower * 10);
            }

            // Persists the counters changed by this choice so later speeches start from them.
            GameManager.Instance.GetCurrentUser().SaveCounterFromSpeech(speechesByGroup);
        }

        /// <summary>
        /// Example: a speech at counter 1 chosen again goes to 2, which halves its next positive
        /// effect. Another speech at 0 stays at 0, and one at 3 falls to 2.
        /// </summary>
        private void SetCounter(SpeechValue speechContainer)
        {
            for (int i = 0; i < speechesByGroup.Count; i++)
            {
                foreach (var entry in speechesByGroup[i])
                {
                    if (entry == speechContainer)
                        entry.IncreaseCounter();
                    else
                        entry.DecreaseCounter();
                }
            }
        }
    }
}
