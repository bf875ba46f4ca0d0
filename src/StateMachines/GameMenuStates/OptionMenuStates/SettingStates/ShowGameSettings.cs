/*
 * Builds the game-settings panel from the current user's UserSettings and wires each control so
 * that edits write straight back to that object. EnterState spawns the prefab and runs
 * InitializeGUI, which fills the dropdowns, toggles and slider and then attaches listeners. Most
 * changes are stored the moment they happen. The week-routine slider is the exception: TidyUpGUI
 * reads it back on exit, and ExitState calls that before destroying the panel. One lazily created
 * instance keeps _Owner and localGORef from enter through to exit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using CoreSystem;

namespace StateMachines.GameMenuStates.OptionMenuStates.SettingStates
{
    public class ShowGameSettings : State<GameMenuSettingsGUIProcessor>
    {
        #region Fields
        private static ShowGameSettings _instance;
        private GameMenuSettingsGUIProcessor _Owner;
        private GameObject localGORef;
        /// <summary>
        /// Starts as GameSettings, the id ShowSettings picks as its default sub-state; unlike the
        /// other states, the setter here changes what ID returns.
        /// </summary>
        private StateIDs _id = StateIDs.GameSettings;
        #endregion

        #region Properties
        public override StateIDs ID { get { return _id; } set { 
			_id = value; }
		}
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so an instance can only come from Instance, which runs this once and lets the
        /// new object register itself in _instance.
        /// </summary>
        private ShowGameSettings()
        {
            if (_instance != null)
            {
                return;
            }
            _instance = this;
        }
        public static ShowGameSettings Instance
        {
            get {
                if (_instance == null)
                {
                    new ShowGameSettings();
                }
                return _instance;
            }
        }

        #endregion

        #region StateMachine
        public override void EnterState (GameMenuSettingsGUIProcessor _owner) {
            _Owner = _owner;
            InitializeGUI();
        }

        /// <summary>
        /// TidyUpGUI must run first because it reads the slider from the panel that DestroyGUI
        /// removes.
        /// </summary>
        public override void ExitState(GameMenuSettingsGUIProcessor _owner)
        {
            TidyUpGUI();
            GUIUtilities.DestroyGUI (localGORef);
        }
        #endregion

        #region PrivateCalls
        private void InitializeGUI()
        {
            // The panel is parented under the owner's GUI object, and every later lookup in this
            // method goes through the GameViewSettingsLib component on it.
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.GameMenuGameSettingsPrefab, true, _Owner.GUIRef.gameObject.transform, null);
            GameViewSettingsLib gVSettingsLib = localGORef.GetComponent<GameViewSettingsLib>();
            UserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings;
            gVSettingsLib.WeekRoutineSlider.value = userSettings.WeekroutineSpeed;
            gVSettingsLib.DisplayReplays.isOn = userSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays];
            gVSettingsLib.DisplayChances.isOn = userSettings.ShowReplayChances;
            gVSettingsLib.DisplayGoals.isOn = userSettings.ShowReplayGoals;
            // Both dropdowns are filled and given their values before any listener is attached, so
            // setting them here writes nothing back.
            SetupCurrencyDropDown(gVSettingsLib.CurrencyType,userSettings.lastCurrency);
            SetupDeleteMailDropDown(gVSettingsLib.DeleteMailAutomatically,(int) userSettings.mailDeletionType);


            // Index i is cast to the WeekRoutine enum, so this needs the enum values to run from 0
            // to Count-1 in step with the dictionary entries; the three loops below use the same
            // pattern.
            for (int i=0; i< userSettings.WeekRoutineOptions.Count;i++)
            {
                    // A per-iteration local, so each listener captures its own key; capturing i
                    // would give every closure the loop's final value.
                    Enums.Users.Settings.WeekRoutine weekroutineSettingType = ((Enums.Users.Settings.WeekRoutine) i);

                    // In preview mode the AutoVisitOffice toggle is hidden and gets neither a
                    // value nor a listener, so its stored setting stays as it was.
                    if(SettingsService.IsPreviewModeOn && weekroutineSettingType == Enums.Users.Settings.WeekRoutine.AutoVisitOffice)
                    {
                        gVSettingsLib.WeekRoutineOptions[weekroutineSettingType].gameObject.SetActive(false);
                    }
                    else{
                    
                    // isOn is set before AddListener, so loading the initial value does not fire
                    // the write-back below.
                    gVSettingsLib.WeekRoutineOptions[((Enums.Users.Settings.WeekRoutine) i)].isOn = userSettings.WeekRoutineOptions[((Enums.Users.Settings.WeekRoutine) i)];
                    gVSettingsLib.WeekRoutineOptions[((Enums.Users.Settings.WeekRoutine) i)].onValueChanged.AddListener((bool x) => {
                        userSettings.WeekRoutineOptions[weekroutineSettingType] = x;
                        if(weekroutineSettingType == Enums.Users.Settings.WeekRoutine.AutoVisitOffice)
                        {
                            // Any change to AutoVisitOffice flags the main game GUI to trigger its
                            // week-cycle office button once.
                            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.TriggerWeekCycleOfficeButtonOnce = true;
                        }
                        Debug.Log(" Key is: " + weekroutineSettingType.ToString() + " Setting is: " + x.ToString() + " Value is: " + userSettings.WeekRoutineOptions[weekroutineSettingType].ToString());
                    });
                }
            }


            for (int i = 0; i < userSettings.MatchDayWindowOptions.Count; i++)
            {
                Enums.Users.Settings.MatchDayWindows matchdaywindowSettingType = ((Enums.Users.Settings.MatchDayWindows) i);

                // Same pattern as the week-routine loop, without the preview-mode exception.
                gVSettingsLib.MatchDayWindowsOptions[((Enums.Users.Settings.MatchDayWindows) i)].isOn = userSettings.MatchDayWindowOptions[((Enums.Users.Settings.MatchDayWindows) i)];
                gVSettingsLib.MatchDayWindowsOptions[((Enums.Users.Settings.MatchDayWindows) i)].onValueChanged.AddListener((bool x) => { 
                    userSettings.MatchDayWindowOptions[matchdaywindowSettingType] = x;
                    Debug.Log(" Key is: " + matchdaywindowSettingType.ToString() + " Setting is: "+x.ToString() + " Value is: " + userSettings.MatchDayWindowOptions[matchdaywindowSettingType].ToString());
                });
            }

            for (int i = 0; i < userSettings.TransferDisplayOptions.Count; i++)
            {
                Enums.Users.Settings.TransferDisplaySettings transferDisplaySettingType = ((Enums.Users.Settings.TransferDisplaySettings)i);

                gVSettingsLib.TransferDisplayOptions[((Enums.Users.Settings.TransferDisplaySettings)i)].isOn = userSettings.TransferDisplayOptions[((Enums.Users.Settings.TransferDisplaySettings)i)];
                gVSettingsLib.TransferDisplayOptions[((Enums.Users.Settings.TransferDisplaySettings)i)].onValueChanged.AddListener((bool x) =>
                {
                    userSettings.TransferDisplayOptions[transferDisplaySettingType] = x;
                    Debug.Log(" Key is: " + transferDisplaySettingType.ToString() + " Setting is: " + x.ToString() + " Value is: " + userSettings.TransferDisplayOptions[transferDisplaySettingType].ToString());
                });
            }

            for (int i = 0; i < userSettings.DrawPopupOptions.Count; i++)
            {
                Enums.Users.Settings.DrawPopups drawPopupSettingType = ((Enums.Users.Settings.DrawPopups)i);

                gVSettingsLib.DrawPopupOptions[((Enums.Users.Settings.DrawPopups)i)].isOn = userSettings.DrawPopupOptions[((Enums.Users.Settings.DrawPopups)i)];
                gVSettingsLib.DrawPopupOptions[((Enums.Users.Settings.DrawPopups)i)].onValueChanged.AddListener((bool x) =>
                {
                    userSettings.DrawPopupOptions[drawPopupSettingType] = x;
                    Debug.Log(" Key is: " + drawPopupSettingType.ToString() + " Setting is: " + x.ToString() + " Value is: " + userSettings.DrawPopupOptions[drawPopupSettingType].ToString());
                });
            }

            gVSettingsLib.MoodAndPatience.isOn = userSettings.ShowMoodAndPatienceDuringNegotiation;
            gVSettingsLib.MoodAndPatience.onValueChanged.AddListener((bool x) =>
            {
                userSettings.ShowMoodAndPatienceDuringNegotiation = x;
            });
            gVSettingsLib.PallinoHints.isOn = userSettings.ShowPallinosHints;
            gVSettingsLib.PallinoHints.onValueChanged.AddListener((bool x) =>
            {
                userSettings.ShowPallinosHints = x;
            });
            // The toggle shows on for any salary type other than Monthly; switching it off stores
            // Monthly and switching it on stores Weekly.
            gVSettingsLib.WeeklySalary.isOn = userSettings.weeklySalary == CoreSystem.SalaryTypes.Monthly ? false : true;
            gVSettingsLib.WeeklySalary.onValueChanged.AddListener((bool x) => {
                if(x==false)
                    userSettings.weeklySalary = CoreSystem.SalaryTypes.Monthly;
                else
                    userSettings.weeklySalary = CoreSystem.SalaryTypes.Weekly;
            });

            // Assigned again before the listener exists, so this does not rewrite the stored
            // currency.
            gVSettingsLib.CurrencyType.value = userSettings.lastCurrency;
            gVSettingsLib.CurrencyType.onValueChanged.AddListener((int x) =>
            {
                userSettings.lastCurrency = x;
                // Dropdown index x maps to culture key x+1, matching SetupCurrencyDropDown, which
                // labels index 0 from cultureInfos[1]; the balance text is then re-rendered in the
                // newly chosen culture.
                GUIUtilities.ChangeCulture(x+1);
                SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.TxtAccountBalance.text= GUIUtilities.ConvertDecimalToStringNoCents(GameManager.Instance.Finances.Balance);
            });
            // This tactics-board toggle and DisplayReplays above both show the same
            // MatchDaySettings entry; this one is the toggle that writes it back.
            gVSettingsLib.TacticsBoardOptions[Enums.Users.Settings.TacticsBoard.DisplayReplays].isOn = userSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays];
            gVSettingsLib.TacticsBoardOptions[Enums.Users.Settings.TacticsBoard.DisplayReplays].onValueChanged.AddListener((bool x) => { userSettings.MatchDaySettings[Enums.Users.Settings.TacticsBoard.DisplayReplays] = x; });
            gVSettingsLib.DisplayGoals.onValueChanged.AddListener((bool x) => { userSettings.ShowReplayGoals = x; });
            gVSettingsLib.DisplayChances.onValueChanged.AddListener((bool x) => { userSettings.ShowReplayChances = x; });
            // The index is cast straight to DeleteMailAutomatically, so the option order in
            // SetupDeleteMailDropDown (week, month, never) must match that enum's order.
            gVSettingsLib.DeleteMailAutomatically.onValueChanged.AddListener((int x) => { userSettings.mailDeletionType = (CoreSystem.DeleteMailAutomatically) x; });
        }

        /// <summary>
        /// Builds one localized label per culture entry from its isocode and then selects
        /// SelectedCurrencyID; ClearOptions runs first so repeat calls do not pile up options.
        /// </summary>
        private void SetupCurrencyDropDown(TMP_Dropdown dropdown, int SelectedCurrencyID)
        {
            List<string> OptionsDropDown = new List<string>();
            for(int i=0; i < GUIUtilities.cultureInfos.Count;i++){
                       OptionsDropDown.Add(SettingsService.GetLocalizedText(GUIUtilities.cultureInfos[i+1].isocode,LocalizationManager.Category.Phrases));
            }
            dropdown.ClearOptions();
            dropdown.AddOptions(OptionsDropDown);
            dropdown.value = SelectedCurrencyID;
        }
        /// <summary>
        /// Three fixed options whose positions double as the mail-deletion value; for example, a
        /// stored 1 selects the after-a-month entry.
        /// </summary>
        private void SetupDeleteMailDropDown(TMP_Dropdown dropdown, int SelectedField)
        {
            List<string> OptionsDropDown = new List<string>();
            OptionsDropDown.Add(SettingsService.GetLocalizedPhrase("AfterAWeek"));
            OptionsDropDown.Add(SettingsService.GetLocalizedPhrase("AfterAMonth"));
            OptionsDropDown.Add(SettingsService.GetLocalizedWord("Never"));
            dropdown.ClearOptions();
            dropdown.AddOptions(OptionsDropDown);
            dropdown.value = SelectedField;
        }

        /// <summary>
        /// Stores the slider, which has no listener, and derives match auto-calculation from the
        /// Match window option: option on gives IsAutoCalculateOn false, and option off gives true.
        /// </summary>
        private void TidyUpGUI()
        {
            GameViewSettingsLib gVSettingsLib = localGORef.GetComponent<GameViewSettingsLib>();

            // With no GameManager, nothing is written back.
            if (GameManager.Instance != null)
            {
                UserSettings userSettings = GameManager.Instance.GetCurrentUser().userSettings;
                userSettings.WeekroutineSpeed = (int)gVSettingsLib.WeekRoutineSlider.value;
                GameManager.Instance.MatchMgr.IsAutoCalculateOn = !userSettings.MatchDayWindowOptions[Enums.Users.Settings.MatchDayWindows.Match];
            }
        }
        #endregion
    }
}
