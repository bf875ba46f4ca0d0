/*
 * Runs the general settings page of the in-game options menu as a singleton state of the settings
 * GUI processor. Entering the state spawns the settings prefab and fills its dropdowns, sliders
 * and toggles from the saved app settings; exiting tears the page down again. Audio controls
 * change the mixer live, but a cache of the last saved audio values is restored on exit, so only
 * values confirmed by Accept or Reset are kept. Accept and Reset both run as coroutines on the
 * owner: they block input, write the settings, and end in ChangeLanguage, which waits for
 * localization, switches the state machine back to this same instance and re-enables input.
 * Picking a display moves the window at once and refreshes the resolution list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace StateMachines.GameMenuStates.OptionMenuStates.SettingStates
{

    public class ShowGameSettingsGeneral : State<GameMenuSettingsGUIProcessor>
    {
        /// <summary>
        /// Holds the single instance handed out by Instance. The same object is reused on every
        /// entry, so its fields keep their values between visits. That is why the lists that are
        /// not recreated on setup get cleared before they are refilled.
        /// </summary>
        private static ShowGameSettingsGeneral _instance;

        private GameMenuSettingsGUIProcessor _Owner;

        /// <summary>
        /// Private, so instances only come through Instance. A second construction leaves _instance
        /// pointing at the first object.
        /// </summary>
        private ShowGameSettingsGeneral()
        {
            if (_instance != null)
            {
                return;
            }

            _instance = this;
        }

        /// <summary>
        /// Creates the singleton lazily. The constructor stores itself in _instance, so the result
        /// of new can be discarded here and is still returned.
        /// </summary>
        public static ShowGameSettingsGeneral Instance
        {
            get
            {
                if (_instance == null)
                {
                    new ShowGameSettingsGeneral();
                }

                return _instance;
            }
        }

        public override StateIDs ID
        {
            get
            {
                return StateIDs.GameSettingsGeneral;
            }
            set
            {
                // The ID of this state is fixed.
            }
        }

        /// <summary>
        /// Keeps the owner for coroutines and button handlers. The WideScreenBG under the main
        /// camera must be found before InitializeGUI, because SetupGraphicsGUIElements reads its
        /// background list and ChangeSettings calls SetSelectedBackground on it.
        /// </summary>
        public override void EnterState(GameMenuSettingsGUIProcessor _owner)
        {
            _Owner = _owner;
            wideScreenScript = GUIManager.Instance.RefLib.MainCamera.GetComponentInChildren<WideScreenBG>();
            InitializeGUI();
        }

        public override void UpdateState(GameMenuSettingsGUIProcessor _owner)
        {

        }

        /// <summary>
        /// ResetLiveAudioSettings must run while the GUI still exists, since SetMusic, SetSound and
        /// SetTacticBoardAudio recolor sliders of GUIInstance. It also writes the audio cache into
        /// AppSettings before SavePlayerPrefs stores them, so slider moves not confirmed by Accept
        /// are discarded in both the mixer and the saved prefs. The GUI is destroyed last.
        /// </summary>
        public override void ExitState(GameMenuSettingsGUIProcessor _owner)
        {
            ResetLiveAudioSettings();
            Object.Destroy(ClothFlag);
            SettingsService.AppSettings.SavePlayerPrefs();
            GUIUtilities.DestroyGUI(localGORef);
        }

        //----------------------------------------------------------------------------------

        private Resolution[] availableResolutions;
        private SettingsGUI GUIInstance;
        private GameObject localGORef;
        private GameObject ClothFlag;

        private DefaultSettings DefSettings;

        private List<string> availableScreenModeStrings = new List<string>();
        private List<string> FullScreenOptions;

        private string displayText;
        private List<string> availableLanguages = new List<string>();
        private List<string> availableQualities = new List<string>();
        private List<string> availableDisplays = new List<string>();
        private List<string> availableColorPresets = new List<string>();
        private List<string> availableWideScreenBackgrounds = new List<string>();
        private List<DisplayInfo> displayInfo = new List<DisplayInfo>();
        /// <summary>
        /// -99 means no display has been read yet. SetupGraphicsGUIElements replaces it with the
        /// saved display index before OnDisplayChanged or MoveToDisplay can use it.
        /// </summary>
        private int DisplayInfoID = -99;
        private WideScreenBG wideScreenScript;

        /// <summary>
        /// These seven cache fields hold the audio values last saved, whether on entry, Accept or
        /// Reset. ResetLiveAudioSettings writes them back to AppSettings and the mixer when the
        /// state exits.
        /// </summary>
        private float masterVolumeCache;
        private float musicVolumeCache;
        private float sfxVolumeCache;
        private float tacticBoardAudioVolumeCache;
        private bool musicToggleCache;
        private bool sfxToggleCache;
        private bool tacticBoardAudioToggleCache;

        /// <summary>
        /// Spawns the settings prefab from the owner's GUI reference, hides the restart warning and
        /// fills every section. This state object is created with new, so the Accept and Reset
        /// coroutines are started on the owner.
        /// </summary>
        void InitializeGUI()
        {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.GameMenuGeneralSettingsPrefab, true);
            GUIInstance = localGORef.GetComponent<SettingsGUI>();

            var canvasGroup = localGORef.GetComponent<CanvasGroup>();
            GUIInstance.DisplayRestartWarning.SetActive(false);

            // These defaults are read only by ResetToDefaultSettings.
            DefSettings = GameDesignData.DefaultSettings;

            SetupGraphicsGUIElements();
            SetupLanguageGUIElements();
            SetupAudioGUIElements();

            GUIInstance.BtnAccept.onClick.AddListener(() => _Owner.StartCoroutine<int>(ChangeSettings()));
            GUIInstance.BtnReset.onClick.AddListener(() => _Owner.StartCoroutine<int>(ResetToDefaultSettings()));

        }

        /// <summary>
        /// The dropdown index is the language enum value minus one, because the enum starts at 1.
        /// So German at index 0 stands for enum value 1 and English for 2, and
        /// GetLocalizedLanguageStrings has to list languages in enum order.
        /// </summary>
        private void SetupLanguageGUIElements()
        {
            availableLanguages = GetLocalizedLanguageStrings();
            GUIInstance.LanguageDropdown.ClearOptions();
            GUIInstance.LanguageDropdown.AddOptions(availableLanguages);
            GUIInstance.LanguageDropdown.value = (int)SettingsService.Localization.CurrentLanguage - 1;
        }

        /// <summary>
        /// Each dropdown is filled and preselected before its change listener is attached. Setting
        /// the initial value therefore neither rebuilds the resolution list nor moves the window.
        /// </summary>
        void SetupGraphicsGUIElements()
        {
            // Resolutions
            availableResolutions = ResolutionHandler.GetSupportedResolutions(SettingsService.AppSettings.GetFullScreenMode());

            // Screen Mode
            FullScreenOptions = GetLocalizedScreenModeStrings();
            // LocalizeScreenModes reads FullScreenOptions, so it has to come after the assignment
            // above.
            LocalizeScreenModes(availableScreenModeStrings);

            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            // ChangeSettings indexes availableResolutions with this dropdown's value. The array
            // and the option texts both come from ResolutionHandler for the same mode, so they are
            // always rebuilt together, as UpdateResolutionDropDown does.
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();
            GUIInstance.ScreenModeDropdown.ClearOptions();
            GUIInstance.ScreenModeDropdown.AddOptions(availableScreenModeStrings);
            // Preselects by casting the saved FullScreenMode to int. This matches the three-entry
            // list for ExclusiveFullScreen (0) and FullScreenWindow (1).
            GUIInstance.ScreenModeDropdown.value = (int)SettingsService.AppSettings.GetFullScreenMode();

            // Changing the screen mode only rebuilds the resolution list for that mode. Nothing is
            // applied until Accept.
            GUIInstance.ScreenModeDropdown.onValueChanged.AddListener((int x) =>
            {
                UpdateResolutionDropDown(x);
            });

            // Quality
            availableQualities = new List<string>(QualitySettings.names);
            // QualitySettings.names is in quality-level order, so the dropdown index equals the
            // level that ChangeSettings passes to SetQualityLevel.
            for (var i = 0; i < availableQualities.Count; i++)
                availableQualities[i] = SettingsService.GetLocalizedText(availableQualities[i], LocalizationManager.Category.Words);

            GUIInstance.GraphicsDropdown.ClearOptions();
            GUIInstance.GraphicsDropdown.AddOptions(availableQualities);
            GUIInstance.GraphicsDropdown.value = QualitySettings.GetQualityLevel();

            // Monitore
            displayText = GetLocalizedDisplayText();
            availableDisplays = new List<string>();
            // GetDisplayLayout fills displayInfo with the connected displays. Dropdown index i
            // therefore refers to displayInfo[i], which MoveToDisplay relies on.
            Screen.GetDisplayLayout(displayInfo);

            for (int i = 0; i < displayInfo.Count; i++)
            {
                availableDisplays.Add(displayInfo[i].name);
            }
            GUIInstance.DisplayDropdown.ClearOptions();
            GUIInstance.DisplayDropdown.AddOptions(availableDisplays);
            GUIInstance.DisplayDropdown.value = SettingsService.AppSettings.GetDisplay();
            DisplayInfoID = SettingsService.AppSettings.GetDisplay();
            // OnDisplayChanged acts as soon as a display is picked. The choice itself is saved
            // only by Accept, through SetDisplay.
            GUIInstance.DisplayDropdown.onValueChanged.AddListener(OnDisplayChanged);

            //Colors
            availableColorPresets = new List<string>();
            // Options are added in enum order starting at 0, so the dropdown index equals the
            // ColorPreset value that ChangeSettings stores as the color theme.
            for (int i = 0; i < GUIColors.ColorPresetCount; i++)
            {
                availableColorPresets.Add(SettingsService.GetLocalizedWord(((GUIColors.ColorPreset)i).GetLocalizaionKey()));
            }
            GUIInstance.ColorPresetDropDown.ClearOptions();
            GUIInstance.ColorPresetDropDown.AddOptions(availableColorPresets);
            GUIInstance.ColorPresetDropDown.value = SettingsService.AppSettings.GetColorTheme();
            if (SettingsService.IsPreviewModeOn)
            {
                // In preview mode the whole color preset row, the dropdown's parent, is hidden
                // rather than only disabled.
                GUIInstance.ColorPresetDropDown.gameObject.transform.parent.gameObject.SetActive(false);
            }

            var listBGs = wideScreenScript.backgrounds;
            var selectedbg = wideScreenScript.selectedBackGroundName;
            // Cleared because this singleton keeps the list from earlier visits. Without it, the
            // entries would repeat each time the page opens.
            availableWideScreenBackgrounds.Clear();
            foreach (KeyValuePair<string, Texture2D> kvp in listBGs)
            {
                availableWideScreenBackgrounds.Add(kvp.Key);
            }

            // The option labels are the raw dictionary keys. ChangeSettings passes the selected
            // option's text back to SetSelectedBackground, so the labels must match the keys
            // exactly.
            GUIInstance.WideScreenBgDropDown.ClearOptions();
            GUIInstance.WideScreenBgDropDown.AddOptions(availableWideScreenBackgrounds);
            GUIInstance.WideScreenBgDropDown.value = wideScreenScript.getSelectedBGIndex();

        }

        /// <summary>
        /// Slider and toggle values are set before any listener is added, so filling the page does
        /// not write to the mixer. A channel whose toggle is off gets a grey, non-interactable
        /// slider.
        /// </summary>
        private void SetupAudioGUIElements()
        {
            GUIInstance.SldMaster.value = SettingsService.AppSettings.GetMasterVolume();
            GUIInstance.SldMusic.value = SettingsService.AppSettings.GetMusicVolume();
            GUIInstance.SldSoundEffects.value = SettingsService.AppSettings.GetSFXVolume();
            GUIInstance.SldTacticBoardAudio.value = SettingsService.AppSettings.GetTacticBoardSoundVolume();
            GUIInstance.MusicToggle.isOn = SettingsService.AppSettings.GetMusicIsActive();
            GUIInstance.SoundToggle.isOn = SettingsService.AppSettings.GetSoundIsActive();
            GUIInstance.TacticBoardAudioToggle.isOn = SettingsService.AppSettings.GetTacticBoardSoundIsActive();
            GUIInstance.OnAppUnfocusedMuteToggle.isOn = SettingsService.AppSettings.GetUnfocusMute();

            //Indicator Colors:
            GUIInstance.SldMusic.fillRect.GetComponent<Image>().color = GUIInstance.MusicToggle.isOn ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            GUIInstance.SldMusic.interactable = GUIInstance.MusicToggle.isOn;
            GUIInstance.SldSoundEffects.fillRect.GetComponent<Image>().color = GUIInstance.SoundToggle.isOn ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            GUIInstance.SldSoundEffects.interactable = GUIInstance.SoundToggle.isOn;
            GUIInstance.SldTacticBoardAudio.fillRect.GetComponent<Image>().color = GUIInstance.TacticBoardAudioToggle.isOn ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            GUIInstance.SldTacticBoardAudio.interactable = GUIInstance.TacticBoardAudioToggle.isOn;

            GUIInstance.SldMaster.onValueChanged.AddListener((float x) =>
                {
                    SetMaster(x);
                });
            // Slider listeners pass the current toggle state, and toggle listeners pass the
            // current slider value. Either control therefore recomputes the channel's full level.
            GUIInstance.SldMusic.onValueChanged.AddListener((float x) =>
                {
                    SetMusic(x, GUIInstance.MusicToggle.isOn);
                });
            GUIInstance.SldSoundEffects.onValueChanged.AddListener((float x) =>
                {
                    SetSound(x, GUIInstance.SoundToggle.isOn);
                });
            GUIInstance.SldTacticBoardAudio.onValueChanged.AddListener((float x) =>
                {
                    SetTacticBoardAudio(x, GUIInstance.TacticBoardAudioToggle.isOn);
                });

            GUIInstance.MusicToggle.onValueChanged.AddListener((bool x) =>
                {
                    SetMusic(GUIInstance.SldMusic.value, x);
                });
            GUIInstance.SoundToggle.onValueChanged.AddListener((bool x) =>
                {
                    SetSound(GUIInstance.SldSoundEffects.value, x);
                });
            GUIInstance.TacticBoardAudioToggle.onValueChanged.AddListener((bool x) =>
                {
                    SetTacticBoardAudio(GUIInstance.SldTacticBoardAudio.value, x);
                });

            // The cache is taken last and straight from AppSettings. It holds the saved values
            // before the user edits anything.
            SetupAudioCache();
        }

        private void SetupAudioCache()
        {
            masterVolumeCache = SettingsService.AppSettings.GetMasterVolume();
            musicVolumeCache = SettingsService.AppSettings.GetMusicVolume();
            sfxVolumeCache = SettingsService.AppSettings.GetSFXVolume();
            tacticBoardAudioVolumeCache = SettingsService.AppSettings.GetTacticBoardSoundVolume();
            musicToggleCache = SettingsService.AppSettings.GetMusicIsActive();
            sfxToggleCache = SettingsService.AppSettings.GetSoundIsActive();
            tacticBoardAudioToggleCache = SettingsService.AppSettings.GetTacticBoardSoundIsActive();
        }

        /// <summary>
        /// Converts the linear slider value to decibels with 20·log10. For example, 1 gives 0 dB,
        /// 0.5 about -6.02 dB and 0.1 gives -20 dB. A value of 0 would give negative infinity. The
        /// result goes to the mixer live and is not saved here.
        /// </summary>
        void SetMaster(float sliderValue)
        {
            var volume = Mathf.Log10(sliderValue) * 20;
            SettingsService.SoundMgr.MainMixer.SetFloat("MasterVolume", volume);
        }

        void SetMusic(float sliderValue, bool musicToggle)
        {
            // When the toggle is off, the level is 20·log10(0.0001) = -80 dB, whatever the slider
            // shows. The slider is also locked and greyed.
            var volume = musicToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;

            GUIInstance.SldMusic.interactable = musicToggle;
            GUIInstance.SldMusic.fillRect.GetComponent<Image>().color = musicToggle ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            SettingsService.SoundMgr.MainMixer.SetFloat("QuietVolume", volume);
        }

        void SetSound(float sliderValue, bool soundToggle)
        {
            // One level is applied to three mixer parameters, so the three sound-effect groups
            // always move together.
            var volume = soundToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;

            GUIInstance.SldSoundEffects.interactable = soundToggle;
            GUIInstance.SldSoundEffects.fillRect.GetComponent<Image>().color = soundToggle ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            SettingsService.SoundMgr.MainMixer.SetFloat("UISoundVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("UISoundDullVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("ClickSoundVolume", volume);
        }

        void SetTacticBoardAudio(float sliderValue, bool tacticBoardAudioToggle)
        {
            var volume = tacticBoardAudioToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;
            // The extra parameter uses factor 10, which gives half the decibels. A slider value of
            // 0.5 gives -6.02 dB on the main parameter and -3.01 dB on the extra one; off gives
            // -80 dB and -40 dB.
            var volumeExtra = tacticBoardAudioToggle ? Mathf.Log10(sliderValue) * 10 : Mathf.Log10(0.0001f) * 10; //fad out it a bit faster

            GUIInstance.SldTacticBoardAudio.interactable = tacticBoardAudioToggle;
            GUIInstance.SldTacticBoardAudio.fillRect.GetComponent<Image>().color = tacticBoardAudioToggle ? GameDesignData.Colors.GuiBase.TextCustomColor : Color.grey;
            SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardExtraVolume", volumeExtra);
        }

        /// <summary>
        /// Looks up the country index for the current language and puts that flag's texture on
        /// ClothFlag's main texture. ClothFlag has to exist when this runs.
        /// </summary>
        void UpdateFlag()
        {
            var index = SettingsService.Localization.GetCountryIndexByLanguage(SettingsService.Localization.CurrentLanguage);

            ClothFlag.GetComponent<Renderer>().material.SetTexture("_MainTex", GameDesignData.Flags.GetFlag(index).texture);
            Debug.Log("CHANGING LANGUAGE CHANGE TEXTURE: " + SettingsService.Localization.CurrentLanguage);
        }

        /// <summary>
        /// Maps the dropdown index through FullScreenOptions and ConvertSelectedScreenStringToInt.
        /// Index 0 gives 0 (ExclusiveFullScreen), 1 gives 1 (FullScreenWindow), and 2 goes through
        /// FullScreenOptions[2] to 3 (Windowed). The preselected resolution is then looked up again
        /// in the new list.
        /// </summary>
        void UpdateResolutionDropDown(int fullScreenMode)
        {
            availableResolutions = ResolutionHandler.GetSupportedResolutions((FullScreenMode)ConvertSelectedScreenStringToInt(FullScreenOptions[fullScreenMode]));
            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();
        }
        /// <summary>
        /// Rebuilds the list for the saved mode instead of the dropdown choice. MoveToDisplay calls
        /// it after the window moves, since supported resolutions depend on the display that now
        /// holds the window.
        /// </summary>
        void UpdateResolutionDropDown()
        {
            availableResolutions = ResolutionHandler.GetSupportedResolutions(SettingsService.AppSettings.GetFullScreenMode());
            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();
        }


        /// <summary>
        /// Stores the index for MoveToDisplay and starts the move at once.
        /// </summary>
        void OnDisplayChanged(int i)
        {
            DisplayInfoID = i;
            _Owner.StartCoroutine<int>(MoveToDisplay());
        }

        string GetLocalizedDisplayText()
        {
            return SettingsService.GetLocalizedText("Display", LocalizationManager.Category.Words);
        }

        List<string> GetLocalizedLanguageStrings()
        {
            return new List<string>{
                SettingsService.GetLocalizedText("German", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("English", LocalizationManager.Category.Words)
            };
        }

        /// <summary>
        /// The four entries follow the order of FullScreenMode: ExclusiveFullScreen,
        /// FullScreenWindow, MaximizedWindow, Windowed. LocalizeScreenModes and
        /// ConvertSelectedScreenStringToInt both address them by position.
        /// </summary>
        List<string> GetLocalizedScreenModeStrings()
        {
            return new List<string>{ //sortierung muss mit Switch √ºbereinstimmen
                SettingsService.GetLocalizedText("Fullscreen", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("BorderlessWindow", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("MaximizedWindow", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("Windowed", LocalizationManager.Category.Words),
            };
        }

        /// <summary>
        /// Walks the FullScreenMode names and keeps only the three mapped modes, giving the
        /// Fullscreen, BorderlessWindow and Windowed texts in that order. MaximizedWindow leaves
        /// the string empty and is skipped, so dropdown index 2 shows Windowed.
        /// </summary>
        private void LocalizeScreenModes(List<string> target)
        {
            target.Clear();
            var nonLocalizedTarget = new List<string>(System.Enum.GetNames(typeof(FullScreenMode)));
            foreach (var screenModeName in nonLocalizedTarget)
            {
                var localizedScreenMode = "";
                switch (screenModeName)
                {
                    case "ExclusiveFullScreen":
                        localizedScreenMode = FullScreenOptions[0];
                        break;
                    case "FullScreenWindow":
                        localizedScreenMode = FullScreenOptions[1];
                        break;

                    case "Windowed":
                        localizedScreenMode = FullScreenOptions[3]; //index 2 is missing due FullScreen.MaximizedWindow is not handled yet.
                        break;
                }

                if (localizedScreenMode != "") target.Add(localizedScreenMode);
            }
        }

        /// <summary>
        /// Compares against the first three FullScreenOptions entries in order, so if two localized
        /// texts were equal the earlier one would win. Returns -1 when none matches.
        /// </summary>
        int ConvertSelectedScreenStringToInt(string dropDownValue)
        {
            if (dropDownValue == FullScreenOptions[0]) return 0; //localize    ExclusiveFullScreen,
            if (dropDownValue == FullScreenOptions[1]) return 1; //localized    FullScreenWindow,
            if (dropDownValue == FullScreenOptions[2]) return 3; //localized Windowed, //mid: MaximizedWindow
            return -1;
        }

        /// <summary>
        /// Accept calls this before SaveAudioCache so the cache holds the accepted values. The
        /// restore in ExitState then keeps them instead of reverting.
        /// </summary>
        void OverrideAudioCacheWithSliderValues()
        {
            masterVolumeCache = GUIInstance.SldMaster.value;
            musicVolumeCache = GUIInstance.SldMusic.value;
            sfxVolumeCache = GUIInstance.SldSoundEffects.value;
            tacticBoardAudioVolumeCache = GUIInstance.SldTacticBoardAudio.value;
            musicToggleCache = GUIInstance.MusicToggle.isOn;
            sfxToggleCache = GUIInstance.SoundToggle.isOn;
            tacticBoardAudioToggleCache = GUIInstance.TacticBoardAudioToggle.isOn;
        }

        /// <summary>
        /// Writes into AppSettings only. The values are stored by SavePlayerPrefs in ExitState.
        /// </summary>
        void SaveAudioCache()
        {
            SettingsService.AppSettings.SetMasterVolume(masterVolumeCache);
            SettingsService.AppSettings.SetMusicVolume(musicVolumeCache);
            SettingsService.AppSettings.SetSFXVolume(sfxVolumeCache);
            SettingsService.AppSettings.SetTacticBoardSoundVolume(tacticBoardAudioVolumeCache);
            SettingsService.AppSettings.SetMusicIsActive(musicToggleCache);
            SettingsService.AppSettings.SetSoundIsActive(sfxToggleCache);
            SettingsService.AppSettings.SetTacticBoardSoundIsActive(tacticBoardAudioToggleCache);
        }

        /// <summary>
        /// Raycasts are blocked on both canvases before anything changes. Only ChangeLanguage, at
        /// the end, turns the raycasters back on, so this coroutine must reach it.
        /// </summary>
        IEnumerator ChangeSettings()
        {
            GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<GraphicRaycaster>().enabled = false;
            GUIManager.Instance.RefLib.MainCanvas.GetComponent<GraphicRaycaster>().enabled = false;
            CanvasAnimation.CanvasCheckerGameFrame.TheCanvasGroup.blocksRaycasts = false;
            CanvasAnimation.MainCanvasGroup.blocksRaycasts = false;

            //Audio
            OverrideAudioCacheWithSliderValues();
            SaveAudioCache();
            //Graphics
            SettingsService.AppSettings.SetQualityLevel(GUIInstance.GraphicsDropdown.value);
            SettingsService.AppSettings.SetDisplay(GUIInstance.DisplayDropdown.value);
            SettingsService.AppSettings.SetFullScreenMode((FullScreenMode)ConvertSelectedScreenStringToInt(FullScreenOptions[GUIInstance.ScreenModeDropdown.value]));
            // Relies on availableResolutions matching the resolution dropdown's current options,
            // which holds because both are always rebuilt together.
            SettingsService.AppSettings.SetResolution(availableResolutions[GUIInstance.ResolutionDropdown.value]);
            // Applies the resolution and mode that were just saved, so the saved and applied
            // values agree.
            ResolutionHandler.SetResolution(SettingsService.AppSettings.GetResolution(),
                SettingsService.AppSettings.GetFullScreenMode());
            //Colors
            SettingsService.AppSettings.SetColorTheme(GUIInstance.ColorPresetDropDown.value);
            //Other
            SettingsService.AppSettings.SetUnfocusMute(GUIInstance.OnAppUnfocusedMuteToggle.isOn);
            //Wide Screen
            wideScreenScript.SetSelectedBackground(GUIInstance.WideScreenBgDropDown.options[GUIInstance.WideScreenBgDropDown.value].text);
            Debug.Log("WideScreen Selected BG is: " + wideScreenScript.selectedBackGroundName);

            var selectedLanguage = (LocalizationManager.Languages)(GUIInstance.LanguageDropdown.value + 1); //Beginne bei 1, da Nichts als 0 steht :)
            // The quote data is told about the new language before the localization switch begins.
            AuthorQuoteDataHolder.OnLanguageChange(selectedLanguage);
            // Yielded, so this coroutine finishes only after localization is ready and the page
            // has been handled. It runs even when the language did not change.
            yield return ChangeLanguage(selectedLanguage.ToString());
        }

        /// <summary>
        /// Restores the last saved audio values in the mixer and on the slider visuals, discarding
        /// unconfirmed live changes.
        /// </summary>
        void ResetLiveAudioSettings()
        {
            Debug.Log("Resetting Audio UserValues to last saved setting");
            SaveAudioCache();
            SetMaster(masterVolumeCache);
            SetMusic(musicVolumeCache, musicToggleCache);
            SetSound(sfxVolumeCache, sfxToggleCache);
            SetTacticBoardAudio(tacticBoardAudioVolumeCache, tacticBoardAudioToggleCache);
        }

        /// <summary>
        /// Writes the defaults straight into AppSettings and forces all three audio toggles and
        /// unfocus-mute on. SetupAudioCache then reloads the cache from these values, so the mixer
        /// gets the defaults now and the restore in ExitState keeps them. The sliders themselves
        /// are not moved here.
        /// </summary>
        IEnumerator ResetToDefaultSettings()
        {
            GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<GraphicRaycaster>().enabled = false;
            GUIManager.Instance.RefLib.MainCanvas.GetComponent<GraphicRaycaster>().enabled = false;
            CanvasAnimation.CanvasCheckerGameFrame.TheCanvasGroup.blocksRaycasts = false;
            CanvasAnimation.MainCanvasGroup.blocksRaycasts = false;
            SettingsService.AppSettings.SetMasterVolume(DefSettings.MasterVolume);
            SettingsService.AppSettings.SetMusicVolume(DefSettings.MusicVolume);
            SettingsService.AppSettings.SetSFXVolume(DefSettings.SoundFXVolume);
            SettingsService.AppSettings.SetTacticBoardSoundVolume(DefSettings.TacticBoardAudioVolume);
            SettingsService.AppSettings.SetMusicIsActive(true);
            SettingsService.AppSettings.SetSoundIsActive(true);
            SettingsService.AppSettings.SetTacticBoardSoundIsActive(true);
            //Audio
            SetupAudioCache();
            SetMaster(masterVolumeCache);
            SetMusic(musicVolumeCache, musicToggleCache);
            SetSound(sfxVolumeCache, sfxToggleCache);
            SetTacticBoardAudio(tacticBoardAudioVolumeCache, tacticBoardAudioToggleCache);
            //Graphics
            SettingsService.AppSettings.SetQualityLevel(DefSettings.QualityLevel);
            SettingsService.AppSettings.SetDisplay(DefSettings.Display);
            SettingsService.AppSettings.SetFullScreenMode(DefSettings.FullScreenMode);
            SettingsService.AppSettings.SetResolution(DefSettings.GetResolution());
            ResolutionHandler.SetResolution(SettingsService.AppSettings.GetResolution(), SettingsService.AppSettings.GetFullScreenMode());
            //Colors
            SettingsService.AppSettings.SetColorTheme((int)DefSettings.ColorPreset);
            //Other
            SettingsService.AppSettings.SetUnfocusMute(true);
            // The language default is applied last through ChangeLanguage, which also re-enables
            // the input blocked above.
            wideScreenScript.ResetToDefaultBackground();
            yield return ChangeLanguage(DefSettings.Language.ToString());
        }

        /// <summary>
        /// Windowed mode moves the window to offset (0,0) within the chosen display. Every other
        /// mode uses the display's center, for example (960,540) on a 1920×1080 display.
        /// </summary>
        IEnumerator MoveToDisplay()
        {
            var displaySettings = displayInfo[DisplayInfoID];
            Debug.Log(
                "Moving window to " + displaySettings.name +
                " Screen.FullscreenMode is " + Screen.fullScreenMode.ToString() +
                " SettingsServiceFullScreen is: " + SettingsService.AppSettings.GetFullScreenMode()
            );

            Vector2Int position = new Vector2Int(0, 0);

            //Default to DisplayMid

            if (SettingsService.AppSettings.GetFullScreenMode() != FullScreenMode.Windowed) //exclusiveFullscreen, borderlessWindow, maxWindowed
            {
                position.x += displaySettings.width / 2;
                position.y += displaySettings.height / 2;
            }

            // Waits for the move to finish before rebuilding the resolution list for the new
            // display.
            yield return Screen.MoveMainWindowTo(ref displaySettings, position);
            UpdateResolutionDropDown();
            Debug.Log("Display Switch successful.");
        }

        /// <summary>
        /// Shows the loading screen, starts the language change and waits until localization is
        /// ready. The loading screen is hidden by a separate coroutine that is not awaited. Texts
        /// in the other GUIs are then reloaded, the canvas checkers run, and the raycasters
        /// disabled by Accept or Reset are re-enabled.
        /// </summary>
        IEnumerator ChangeLanguage(string theLanguage)
        {
            yield return GUIUtilities.ShowLoadingScreen(true, false);

            SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>().SetText(SettingsService.GetLocalizedText("LoadingTextApplyingOptions", LocalizationManager.Category.Phrases));

            SettingsService.Localization.ChangeLanguage(theLanguage);
            Debug.Log("wait for me... too much data for me...is the loca-manager ready? " + SettingsService.Localization.GetIsReady());
            // Half a second passes before the first readiness check. After that it checks once per
            // frame with no time limit: the loop ends only when GetIsReady returns true.
            yield return new WaitForSeconds(.5f);
            while (!SettingsService.Localization.GetIsReady())
                yield return null;

            _Owner.StartCoroutine(GUIUtilities.HideLoadingScreen(false));

            // Switches the owner's state machine to this same singleton instance with both flags
            // true. The rest of this coroutine still runs on the owner afterwards.
            _Owner.stateMachine.ChangeState(Instance, true, true);
            Debug.Log("Localization Manager done."); //sometimes it breaks here
            SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.ReloadLocalizedText();
            _Owner.GUIRef.NestedSubMenuControl.ReloadLocalizedTextForButtons(); //For EventNames etc.
            _Owner.GUIRef.ReloadHeaderText();

            CanvasAnimation.CanvasChecker.TriggerCanvasChecker();
            CanvasAnimation.CanvasCheckerGameFrame.TriggerCanvasChecker();
            GUIManager.Instance.RefLib.GameFrameCanvas.GetComponent<GraphicRaycaster>().enabled = true;
            GUIManager.Instance.RefLib.MainCanvas.GetComponent<GraphicRaycaster>().enabled = true;

            // Waits until the end of the frame, then forces the layout of the submenu's parent to
            // rebuild. A second end-of-frame wait follows at the close.
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.SubMenuControl.parent.GetComponent<RectTransform>());
            // The weekly schedule registers when the week overlay first wakes (the first Next); before that there is none.
            if (GameManager.Instance.GUIMgr.WeeklySchedule != null)
            {
                GameManager.Instance.GUIMgr.WeeklySchedule.RefreshLocaTexts();
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
