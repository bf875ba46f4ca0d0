/*
 * Runs the start menu's settings screen as a singleton state. On entry it spawns the settings GUI,
 * fades it in, fills each dropdown, slider and toggle from the saved app settings, and then wires
 * their events. Audio sliders and toggles change the mixer at once, but an audio cache decides
 * what is kept: Accept copies the sliders into the cache and saves it, and ExitState writes the
 * cache back and replays it into the mixer, so audio changes that were never accepted are undone
 * on leaving. Accept and Reset write the graphics, theme and language settings, then run
 * ChangeLanguage. It shows a loading screen, waits for localization and switches the state machine
 * to this same state, while UpdateState keeps the canvas raycaster off during the load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


namespace StateMachines.MainGUIStates
{
    /// <summary>
    /// Settings state for the start menu processor; one shared instance is reached through
    /// Instance.
    /// </summary>
    public class Settings : State<StartMenuProcessor> {

        //Singleton Pattern (reference instance, local owner)
        private static Settings _instance;
        /// <summary>
        /// Only the first constructed object registers itself as _instance; a later construction
        /// leaves the stored reference unchanged.
        /// </summary>
        private Settings() {
            if (_instance != null)
                return;

            _instance = this;
        }

        //Initialize a new GameObject to work with
        private StartMenuProcessor _Owner;
        private GameObject localGORef;
        private bool isLoading = false;

        //references our single instance
        public static Settings Instance {
            get {
                if (_instance == null) {
                    // The constructor stores itself in _instance as a side effect, so the new
                    // object is not assigned here.
                    new Settings();
                }
                return _instance;
            }
        }

        //Specific methods belonging to this State, inheriting from State
        public override void EnterState(StartMenuProcessor _owner) {
            _Owner = _owner;
            // Fetched before InitializeGUI because the graphics setup reads the background list
            // and the selected background from this component.
            wideScreenScript = GUIManager.Instance.RefLib.MainCamera.GetComponentInChildren<WideScreenBG>();
            InitializeGUI();
            // Started as a coroutine so UpdateFlag runs only after the end of the current frame,
            // once the GUI has been spawned.
            _Owner.StartCoroutine<int>(InitializeFlagObject());
        }
        public override void UpdateState(StartMenuProcessor _owner) {
            // Runs every frame, so the raycaster stays off for as long as ChangeLanguage keeps
            // isLoading true and blocks clicks during the language reload.
            if (isLoading) {
                GUIManager.Instance.RefLib.MainCanvas.GetComponent<GraphicRaycaster>().enabled = false;
            } else {
                GUIManager.Instance.RefLib.MainCanvas.GetComponent<GraphicRaycaster>().enabled = true;
            }
        }
        public override void ExitState(StartMenuProcessor _owner) {
            // Runs before SavePlayerPrefs, so the saved prefs hold the cached audio values rather
            // than any slider values that were not accepted.
            ResetLiveAudioSettings();
            SettingsService.AppSettings.SavePlayerPrefs();
            _Owner.GUIRef.SetupLocalizedSocialMediaLinks();
            // Destroys the GUI spawned in InitializeGUI; the next EnterState spawns a fresh one
            // and adds its listeners again.
            GUIUtilities.DestroyGUI(localGORef);
        }

        private GameObject ClothFlag;
        /// <summary>
        /// ChangeSettings indexes this array by the resolution dropdown's value, so it is reloaded
        /// each time the resolution options are rebuilt.
        /// </summary>
        private UnityEngine.Resolution[] availableResolutions;
        private List<string> availableScreenModeStrings = new List<string>();
        private List<string> availableLanguages = new List<string>();
        private List<string> availableQualities = new List<string>();
        private List<string> availableDisplays = new List<string>();
        private List<DisplayInfo> displayInfo = new List<DisplayInfo>();
        /// <summary>
        /// Index into displayInfo used by MoveToDisplay; the setup sets it to the saved display and
        /// OnDisplayChanged replaces it with the chosen one.
        /// </summary>
        private int DisplayInfoID = -99;
        private string displayText;
        private List<string> availableColorPresets = new List<string>();


        private SettingsGUI GUIInstance;
        private DefaultSettings DefSettings;
        private List<string> FullScreenOptions;
        private WideScreenBG wideScreenScript;
        private List<string> availableWideScreenBackgrounds = new List<string>();

        private void InitializeGUI() {
            localGORef = GUIUtilities.SpawnGUI(_Owner.GUIRef.Settings);
            GUIInstance = localGORef.GetComponent<SettingsGUI>();
            
            var currentCanvasGroup = localGORef.GetComponent<CanvasGroup>();
            // Starts fully transparent so that FadeInCanvasGroups can animate it up to visible.
            currentCanvasGroup.alpha = 0f;
            _Owner.StartCoroutine(CanvasAnimation.FadeInCanvasGroups(currentCanvasGroup));

            GUIInstance.DisplayRestartWarning.SetActive(false);
            // Kept for ResetToDefaultSettings, which reads every default value from it.
            DefSettings = GameDesignData.DefaultSettings;
            SetupGraphicsGUIElements();
            SetupLanguageGUIElements();
            SetupAudioGUIElements();

            //Button handling
            GUIInstance.BtnBack.onClick.AddListener(() => {
                // Close reaches this same handler through BtnClose, so both buttons fade the
                // canvas out and switch to Idle, which in turn runs ExitState and its audio
                // rollback.
                _Owner.StartCoroutine<int>(TidyUpRoutine());
                _Owner.StartCoroutine(
                    CanvasAnimation.FadeOutAndSwitchTo(currentCanvasGroup, SMUtils.Select<StartMenuProcessor>(), Idle.Instance));
            });
            // Accept and Reset run as coroutines because both end in ChangeLanguage, which waits
            // across frames.
            GUIInstance.BtnAccept.onClick.AddListener(() => { _Owner.StartCoroutine<int>(ChangeSettings()); });
            GUIInstance.BtnReset.onClick.AddListener(() => { _Owner.StartCoroutine<int>(ResetToDefaultSettings()); });
            GUIInstance.BtnClose.onClick.AddListener(() => { GUIInstance.BtnBack.onClick.Invoke(); });

        }

        private void SetupLanguageGUIElements() {
            availableLanguages = GetLocalizedLanguageStrings();
            GUIInstance.LanguageDropdown.ClearOptions();
            GUIInstance.LanguageDropdown.AddOptions(availableLanguages);
            // The language enum is offset by one from the dropdown index, so a current language of
            // value 2 selects dropdown entry 1; ChangeSettings adds the 1 back.
            GUIInstance.LanguageDropdown.value = (int)SettingsService.Localization.CurrentLanguage - 1;
        }

        private void SetupGraphicsGUIElements() {
            // FullScreenOptions must be filled before LocalizeScreenModes runs, because that
            // method reads its labels by index.
            availableResolutions = ResolutionHandler.GetSupportedResolutions(SettingsService.AppSettings.GetFullScreenMode());
            FullScreenOptions = GetLocalizedScreenModeStrings();
            LocalizeScreenModes(availableScreenModeStrings);

            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();

            GUIInstance.ScreenModeDropdown.ClearOptions();
            GUIInstance.ScreenModeDropdown.AddOptions(availableScreenModeStrings);
            // The saved FullScreenMode's integer value is used directly as the dropdown index.
            GUIInstance.ScreenModeDropdown.value = (int) SettingsService.AppSettings.GetFullScreenMode();

            // The chosen index picks a label from FullScreenOptions, which is mapped back to a
            // FullScreenMode number to rebuild the resolution list for that mode; for example,
            // index 1 gives the BorderlessWindow label, which maps to 1.
            GUIInstance.ScreenModeDropdown.onValueChanged.AddListener((int x) => { UpdateResolutionDropDown(ConvertSelectedScreenStringToInt(FullScreenOptions[x])); });

            //quality
            availableQualities = new List<string>(QualitySettings.names);
            // Each quality name is replaced in place, so list position still equals the quality
            // level, and GetQualityLevel can be used as the dropdown value.
            for (var i = 0; i < availableQualities.Count; i++) {
                availableQualities[i] =
                    SettingsService.GetLocalizedText(availableQualities[i], LocalizationManager.Category.Words);
            }

            GUIInstance.GraphicsDropdown.ClearOptions();
            GUIInstance.GraphicsDropdown.AddOptions(availableQualities);
            GUIInstance.GraphicsDropdown.value = QualitySettings.GetQualityLevel();

            //display
            displayText = GetLocalizedDisplayText();
            availableDisplays = new List<string>();
            // Fills displayInfo with the connected displays; a display's position in this list is
            // both its dropdown index and the saved display value.
            Screen.GetDisplayLayout(displayInfo);
            for (var i = 0; i < displayInfo.Count; i++) {
                availableDisplays.Add(displayInfo[i].name);
            }

            GUIInstance.DisplayDropdown.ClearOptions();
            GUIInstance.DisplayDropdown.AddOptions(availableDisplays);
            GUIInstance.DisplayDropdown.value = SettingsService.AppSettings.GetDisplay();
            DisplayInfoID = SettingsService.AppSettings.GetDisplay();
            // Added after the value is assigned, so the initial value does not trigger a window
            // move.
            GUIInstance.DisplayDropdown.onValueChanged.AddListener(OnDisplayChanged);

            //colorTheme
            availableColorPresets = new List<string>();
            for (var i = 0; i < GUIColors.ColorPresetCount; i++) {
                availableColorPresets.Add(SettingsService.GetLocalizedWord(((GUIColors.ColorPreset) i).GetLocalizaionKey()));
            }

            GUIInstance.ColorPresetDropDown.ClearOptions();
            GUIInstance.ColorPresetDropDown.AddOptions(availableColorPresets);
            GUIInstance.ColorPresetDropDown.value = SettingsService.AppSettings.GetColorTheme();
            // In preview mode the whole container of the color preset dropdown is hidden.
            if (SettingsService.IsPreviewModeOn)
                GUIInstance.ColorPresetDropDown.gameObject.transform.parent
                    .gameObject.SetActive(false);

            //widescreen Background

            var backgrounds = wideScreenScript.backgrounds;
            var selectedBG = wideScreenScript.selectedBackGroundName;
            availableWideScreenBackgrounds.Clear();
            // The dropdown lists the background keys, and ChangeSettings passes the selected
            // option's text back to SetSelectedBackground.
            foreach (var background in backgrounds) {
                availableWideScreenBackgrounds.Add(background.Key);
            }


            GUIInstance.WideScreenBgDropDown.ClearOptions();
            GUIInstance.WideScreenBgDropDown.AddOptions(availableWideScreenBackgrounds);
            GUIInstance.WideScreenBgDropDown.value = wideScreenScript.getSelectedBGIndex();
        }


        private void SetupAudioGUIElements() {
            //audioSettings

            //sliders get set
            GUIInstance.SldMaster.value = SettingsService.AppSettings.GetMasterVolume();
            GUIInstance.SldMusic.value = SettingsService.AppSettings.GetMusicVolume();
            GUIInstance.SldSoundEffects.value = SettingsService.AppSettings.GetSFXVolume();
            GUIInstance.SldTacticBoardAudio.value = SettingsService.AppSettings.GetTacticBoardSoundVolume();
            //toggles get set
            GUIInstance.MusicToggle.isOn = SettingsService.AppSettings.GetMusicIsActive();
            GUIInstance.SoundToggle.isOn = SettingsService.AppSettings.GetSoundIsActive();
            GUIInstance.TacticBoardAudioToggle.isOn = SettingsService.AppSettings.GetTacticBoardSoundIsActive();
            GUIInstance.OnAppUnfocusedMuteToggle.isOn = SettingsService.AppSettings.GetUnfocusMute();

            // A disabled channel shows a grey fill and a slider that cannot be moved; SetMusic,
            // SetSound and SetTacticBoardAudio repeat this styling when values change.
            GUIInstance.SldMusic.fillRect.GetComponent<Image>().color = GUIInstance.MusicToggle.isOn
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;
            GUIInstance.SldMusic.interactable = GUIInstance.MusicToggle.isOn;

            GUIInstance.SldSoundEffects.fillRect.GetComponent<Image>().color = GUIInstance.SoundToggle.isOn
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;
            GUIInstance.SldSoundEffects.interactable = GUIInstance.SoundToggle.isOn;

            GUIInstance.SldTacticBoardAudio.fillRect.GetComponent<Image>().color = GUIInstance.TacticBoardAudioToggle.isOn
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;
            GUIInstance.SldTacticBoardAudio.interactable = GUIInstance.TacticBoardAudioToggle.isOn;

            //audioSliders and Toggles events
            GUIInstance.SldMaster.onValueChanged.AddListener((float x) => { SetMaster(x); });
            // Each slider passes its toggle's current state and each toggle passes its slider's
            // current value, so the same setter always sees both halves of one channel.
            GUIInstance.SldMusic.onValueChanged.AddListener((float x) => {
                SetMusic(x, GUIInstance.MusicToggle.isOn);
            });
            GUIInstance.SldSoundEffects.onValueChanged.AddListener((float x) => {
                SetSound(x, GUIInstance.SoundToggle.isOn);
            });
            GUIInstance.SldTacticBoardAudio.onValueChanged.AddListener((float x) => { SetTacticBoardAudio(x, GUIInstance.TacticBoardAudioToggle.isOn); });

            GUIInstance.MusicToggle.onValueChanged.AddListener((bool x) => {
                SetMusic(GUIInstance.SldMusic.value, x);
            });
            GUIInstance.SoundToggle.onValueChanged.AddListener((bool x) => {
                SetSound(GUIInstance.SldSoundEffects.value, x);
            });

            GUIInstance.TacticBoardAudioToggle.onValueChanged.AddListener((bool x) => { SetTacticBoardAudio(GUIInstance.SldTacticBoardAudio.value, x); });

            // Snapshot taken after the controls are filled; it holds the last saved audio values
            // until Accept or Reset replaces them.
            SetupAudioCache();
        }

        /// <summary>
        /// reset method for sound in case of canceling the audioSettings
        /// </summary>
        private float masterVolumeCache;
        private float musicVolumeCache;
        private float sfxVolumeCache;
        private float tacticBoardAudioVolumeCache;
        private bool musicToggleCache;
        private bool sfxToggleCache;
        private bool tacticBoardAudioToggleCache;

        /// <summary>
        /// Reads the audio values into the cache fields that ResetLiveAudioSettings later restores
        /// and that SaveAudioCache writes back to the app settings.
        /// </summary>
        private void SetupAudioCache() {
            masterVolumeCache = SettingsService.AppSettings.GetMasterVolume();
            musicVolumeCache = SettingsService.AppSettings.GetMusicVolume();
            sfxVolumeCache = SettingsService.AppSettings.GetSFXVolume();
            tacticBoardAudioVolumeCache = SettingsService.AppSettings.GetTacticBoardSoundVolume();
            musicToggleCache = SettingsService.AppSettings.GetMusicIsActive();
            sfxToggleCache = SettingsService.AppSettings.GetSoundIsActive();
            tacticBoardAudioToggleCache = SettingsService.AppSettings.GetTacticBoardSoundIsActive();
        }

        private void SetMaster(float sliderValue) {
            // Turns the linear slider value into decibels for the mixer: 1 gives 0 dB, 0.5 gives
            // about -6 dB and 0.1 gives -20 dB.
            var volume = Mathf.Log10(sliderValue) * 20;
            SettingsService.SoundMgr.MainMixer.SetFloat("MasterVolume", volume);
        }


        private void SetMusic(float sliderValue, bool musicToggle) {
            //slider stuff
            var volume = musicToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;

            GUIInstance.SldMusic.interactable = musicToggle;
            GUIInstance.SldMusic.fillRect.GetComponent<Image>().color = musicToggle
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;

            SettingsService.SoundMgr.MainMixer.SetFloat("QuietVolume", volume);
        }

        private void SetSound(float sliderValue, bool soundToggle) {
            //slider stuff
            var volume = soundToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;

            GUIInstance.SldSoundEffects.interactable = soundToggle;
            GUIInstance.SldSoundEffects.fillRect.GetComponent<Image>().color = soundToggle
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;

            // One value drives three mixer parameters, so the sound effects slider controls all of
            // them together.
            SettingsService.SoundMgr.MainMixer.SetFloat("UISoundVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("UISoundDullVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("ClickSoundVolume", volume);
        }

        private void SetTacticBoardAudio(float sliderValue, bool tacticBoardAudioToggle)
        {
            //slider stuff
            var volume = tacticBoardAudioToggle ? Mathf.Log10(sliderValue) * 20 : Mathf.Log10(0.0001f) * 20;
            // The extra parameter uses a factor of 10, so it gets half the decibels: slider 0.5
            // gives about -6 dB and -3 dB, and off gives -80 dB and -40 dB.
            var volumeExtra = tacticBoardAudioToggle ? Mathf.Log10(sliderValue) * 10 : Mathf.Log10(0.0001f) * 10;

            GUIInstance.SldTacticBoardAudio.interactable = tacticBoardAudioToggle;
            GUIInstance.SldTacticBoardAudio.fillRect.GetComponent<Image>().color = tacticBoardAudioToggle
                ? GameDesignData.Colors.GuiBase.TextCustomColor
                : Color.grey;

            SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardVolume", volume);
            SettingsService.SoundMgr.MainMixer.SetFloat("TacticBoardExtraVolume", volumeExtra);
        }

        private void UpdateFlag() {
            SettingsService.Localization.GetCountryIndexByLanguage(SettingsService.Localization.CurrentLanguage);
            Debug.Log("CHANGING LANGUAGE CHANGE TEXTURE: " + SettingsService.Localization.CurrentLanguage);
        }


        /// <summary>
        /// Rebuilds the resolution options for a screen mode that has been picked in the dropdown
        /// but not yet saved.
        /// </summary>
        private void UpdateResolutionDropDown(int fullScreenMode) {
            //Ressolutions are stored as a string array
            availableResolutions = ResolutionHandler.GetSupportedResolutions((FullScreenMode) fullScreenMode);

            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();
        }

        /// <summary>
        /// Same rebuild, but for the saved screen mode; MoveToDisplay calls it after the window
        /// changes display.
        /// </summary>
        private void UpdateResolutionDropDown() {
            //Ressolutions are stored as a string array
            availableResolutions = ResolutionHandler.GetSupportedResolutions(SettingsService.AppSettings.GetFullScreenMode());

            GUIInstance.ResolutionDropdown.ClearOptions();
            GUIInstance.ResolutionDropdown.AddOptions(ResolutionHandler.GetSupportedResolutionsAsString());
            GUIInstance.ResolutionDropdown.value = ResolutionHandler.GetCurrentResolutionPositionInResolutionsList();
        }
        
        private void OnDisplayChanged(int i) {
            DisplayInfoID = i;
            _Owner.StartCoroutine<int>(MoveToDisplay());
        }
        private IEnumerator MoveToDisplay() {
            try {
                // An index outside displayInfo throws here, and the finally block still rebuilds
                // the resolution list.
                DisplayInfo d = displayInfo[DisplayInfoID];

                Debug.Log("Moving window to " + d.name + " Screen.FullscreenMode is "  + Screen.fullScreenMode + " SettingsServiceFullScreen is: " + SettingsService.AppSettings.GetFullScreenMode());
                var windowWMPos = Vector2Int.zero;  //window ws pos is style dependant when in windowed mode, bottom left ...
                // In any mode other than Windowed the target position is half the display size, so
                // a 1920 by 1080 display gives (960, 540); Windowed keeps zero.
                if (SettingsService.AppSettings.GetFullScreenMode() != FullScreenMode.Windowed) {
                    windowWMPos.x += d.width / 2;          //so we do this for exclusive fullscreen and all options, that go to fullscren
                    windowWMPos.y += d.height / 2;
                }
                // Yields the asynchronous operation returned by MoveMainWindowTo, so the coroutine
                // resumes only after the move finishes.
                yield return Screen.MoveMainWindowTo(ref d,  windowWMPos);
            } finally {
                // Runs after the move completes or fails, so the resolution choices always match
                // the display the window ends up on.
                UpdateResolutionDropDown();
                Debug.Log("Display Switch successful.");
            }
        }

        private string GetLocalizedDisplayText() {
            return SettingsService.GetLocalizedText("Display", LocalizationManager.Category.Words);
        }
        /// <summary>
        /// If manuel changes are necessary,this stuff get's called when loading stuff and stuffs
        /// </summary>
        /// <returns></returns>
        private List<string> GetLocalizedLanguageStrings() {
            // Order matters: the dropdown index plus one is cast to the language enum, so German
            // must stay first and English second.
            return new List<string> {
                SettingsService.GetLocalizedText("German", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("English", LocalizationManager.Category.Words)
            };
        }

        /// <summary>
        /// FullScreenOptions holds these four labels by fixed index, and LocalizeScreenModes and
        /// ConvertSelectedScreenStringToInt both read them by those indexes.
        /// </summary>
        private List<string> GetLocalizedScreenModeStrings() {
            return new List<string> {
                SettingsService.GetLocalizedText("Fullscreen", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("BorderlessWindow", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("MaximizedWindow", LocalizationManager.Category.Words),
                SettingsService.GetLocalizedText("Windowed", LocalizationManager.Category.Words),
            };
        }

        private void LocalizeScreenModes(List<string> target) {
            target.Clear();
            // Walks the FullScreenMode names in enum order; names with no case, such as
            // MaximizedWindow, keep an empty string and are skipped, so the target gets three
            // labels.
            foreach (var mode in new List<string>(Enum.GetNames(typeof(FullScreenMode)))) {
                var returnString = "";
                switch (mode) {
                    case ("ExclusiveFullScreen"):
                        returnString = FullScreenOptions[0];
                    break;
                    case ("FullScreenWindow"):
                        returnString = FullScreenOptions[1];
                    break;
                    case ("Windowed") :
                        returnString = FullScreenOptions[3];
                    break;
                }
                if(returnString != "")
                    target.Add(returnString);
            }
        }

        /// <summary>
        /// Maps the first three labels to FullScreenMode numbers 0, 1 and 3; any other text gives
        /// -1.
        /// </summary>
        private int ConvertSelectedScreenStringToInt(string dropDownValue) {
            if (dropDownValue == FullScreenOptions[0]) return 0;
            if (dropDownValue == FullScreenOptions[1]) return 1;
            if (dropDownValue == FullScreenOptions[2]) return 3;
            return -1;
        }

        /// <summary>
        /// Takes the current slider and toggle states as the new accepted audio values.
        /// </summary>
        private void OverrideAudiocacheWithSliderValues() {
            //old caching and overriding
            masterVolumeCache = GUIInstance.SldMaster.value;
            musicVolumeCache = GUIInstance.SldMusic.value;
            sfxVolumeCache = GUIInstance.SldSoundEffects.value;
            tacticBoardAudioVolumeCache = GUIInstance.SldTacticBoardAudio.value;
            musicToggleCache = GUIInstance.MusicToggle.isOn;
            sfxToggleCache = GUIInstance.SoundToggle.isOn;
            tacticBoardAudioToggleCache = GUIInstance.TacticBoardAudioToggle.isOn;
        }

        private void SaveAudioCache() {
            //old caching and overriding
            SettingsService.AppSettings.SetMasterVolume(masterVolumeCache);
            SettingsService.AppSettings.SetMusicVolume(musicVolumeCache);
            SettingsService.AppSettings.SetSFXVolume(sfxVolumeCache);
            SettingsService.AppSettings.SetTacticBoardSoundVolume(tacticBoardAudioVolumeCache);

            SettingsService.AppSettings.SetMusicIsActive(musicToggleCache);
            SettingsService.AppSettings.SetSoundIsActive(sfxToggleCache);
            SettingsService.AppSettings.SetTacticBoardSoundIsActive(tacticBoardAudioToggleCache);
        }
        /// <summary>
        /// Apply Changes and Save Settings
        /// </summary>
        /// <returns></returns>
        private IEnumerator ChangeSettings() {
            // Blocks input on the main canvas group while settings are applied.
            CanvasAnimation.MainCanvasGroup.blocksRaycasts = false;
            //Audio stuff
            OverrideAudiocacheWithSliderValues();
            SaveAudioCache();

            //Graphic stuff
            SettingsService.AppSettings.SetQualityLevel(GUIInstance.GraphicsDropdown.value);
            SettingsService.AppSettings.SetDisplay(GUIInstance.DisplayDropdown.value);
            // The screen mode dropdown index selects a label from FullScreenOptions, which is
            // converted back to a FullScreenMode value before it is saved.
            SettingsService.AppSettings.SetFullScreenMode((FullScreenMode)ConvertSelectedScreenStringToInt(FullScreenOptions[(GUIInstance.ScreenModeDropdown.value)]));
            SettingsService.AppSettings.SetResolution(availableResolutions[GUIInstance.ResolutionDropdown.value]);
            // Applies the resolution and screen mode that were just saved, read back from the app
            // settings.
            ResolutionHandler.SetResolution(SettingsService.AppSettings.GetResolution(),
                SettingsService.AppSettings.GetFullScreenMode());
            SettingsService.AppSettings.SetColorTheme(GUIInstance.ColorPresetDropDown.value);
            SettingsService.AppSettings.SetUnfocusMute(GUIInstance.OnAppUnfocusedMuteToggle.isOn);
            // Stores the visible option text, which is the background key that the setup listed.
            wideScreenScript.SetSelectedBackground(GUIInstance.WideScreenBgDropDown.options[GUIInstance.WideScreenBgDropDown.value].text);
            Debug.Log("WideScreen Selected BG is: " + wideScreenScript.selectedBackGroundName);

            //loca stuff
            LocalizationManager.Languages targetLanguage = (LocalizationManager.Languages)(GUIInstance.LanguageDropdown.value + 1);
            AuthorQuoteDataHolder.OnLanguageChange(targetLanguage);
            // ChangeLanguage rebuilds the whole screen, so it runs last, after every other setting
            // has been stored.
            yield return ChangeLanguage(targetLanguage.ToString());
        }

        /// <summary>
        /// method to reset changes in settings for audio, gets called when user quits changing settings through the x button
        /// </summary>
        private void ResetLiveAudioSettings() {
            Debug.Log("Resetting Audio UserValues to last saved setting");
            // Writes the cache back first, so the app settings hold the accepted values (or the
            // values from entry) before the mixer is brought back to them.
            SaveAudioCache();
            //reset changed audioValues back to safedValues
            SetMaster(masterVolumeCache);
            SetMusic(musicVolumeCache, musicToggleCache);
            SetSound(sfxVolumeCache, sfxToggleCache);
            SetTacticBoardAudio(tacticBoardAudioVolumeCache, tacticBoardAudioToggleCache);
        }

        private IEnumerator ResetToDefaultSettings() {
            CanvasAnimation.MainCanvasGroup.blocksRaycasts = false;
            //audio
            SettingsService.AppSettings.SetMasterVolume(DefSettings.MasterVolume);
            SettingsService.AppSettings.SetMusicVolume(DefSettings.MusicVolume);
            SettingsService.AppSettings.SetSFXVolume(DefSettings.SoundFXVolume);
            SettingsService.AppSettings.SetTacticBoardSoundVolume(DefSettings.TacticBoardAudioVolume);
            // Reset turns all three audio channels on, whatever their stored state.
            SettingsService.AppSettings.SetMusicIsActive(true);
            SettingsService.AppSettings.SetSoundIsActive(true);
            SettingsService.AppSettings.SetTacticBoardSoundIsActive(true);
            // Reloads the cache from the defaults just written, so the mixer is set to the
            // defaults and a later ExitState keeps them.
            SetupAudioCache();
            SetMaster(masterVolumeCache);
            SetMusic(musicVolumeCache, musicToggleCache);
            SetSound(sfxVolumeCache, sfxToggleCache);
            SetTacticBoardAudio(tacticBoardAudioVolumeCache, tacticBoardAudioToggleCache);

            //graphic
            SettingsService.AppSettings.SetQualityLevel(DefSettings.QualityLevel);
            SettingsService.AppSettings.SetDisplay(DefSettings.Display);
            SettingsService.AppSettings.SetFullScreenMode(DefSettings.FullScreenMode);
            SettingsService.AppSettings.SetResolution(DefSettings.GetResolution());
            ResolutionHandler.SetResolution(SettingsService.AppSettings.GetResolution(),
                SettingsService.AppSettings.GetFullScreenMode());
            SettingsService.AppSettings.SetColorTheme((int) DefSettings.ColorPreset);
            SettingsService.AppSettings.SetUnfocusMute(true);

            wideScreenScript.ResetToDefaultBackground();
            yield return ChangeLanguage(DefSettings.Language.ToString());
        }
        
        //loca stuff, if manuel changes are necessary
        private IEnumerator ChangeLanguage(string theLanguage) {
            // UpdateState sees this flag and disables the raycaster each frame until the reload
            // below finishes.
            isLoading = true;
            yield return GUIUtilities.ShowLoadingScreen(true, false, false);

            SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>().SetText(SettingsService.GetLocalizedText("LoadingTextApplyingOptions", LocalizationManager.Category.Phrases));
            SettingsService.Localization.ChangeLanguage(theLanguage);
            Debug.Log("wait for me... too much data for me...is the loca-manager ready? " +
                      SettingsService.Localization.GetIsReady());
            // The half-second wait lets the loading screen show before the localization work
            // starts.
            yield return new WaitForSeconds(0.5f); //needs to be here to display Screen before too much operations
            UpdateInfoPanel();
            // Polls once per frame until the localization manager reports it is ready.
            while (!SettingsService.Localization.GetIsReady()) {

                yield return null;
            }
            _Owner.StartCoroutine(GUIUtilities.HideLoadingScreen(false));
            // Switches the state machine to this same instance so that the settings screen is
            // built again with the new language.
            _Owner.stateMachine.ChangeState(Instance, true, true);
            isLoading = false;
            Debug.Log("Localization Manager done.");
            CanvasAnimation.CanvasChecker.TriggerCanvasChecker();

        }
        private void UpdateInfoPanel() {
            // The info panel is destroyed and built again so that it takes on the new language.
            GUIUtilities.DestroyGUI(_Owner.GUIRef.InfoPanel.gameObject);
            _Owner.GUIRef.SetupInfoPanel();
        }

        private IEnumerator InitializeFlagObject() {
            yield return new WaitForEndOfFrame();
            UpdateFlag();
            yield return new WaitForEndOfFrame();
        }

        private IEnumerator TidyUpRoutine() {
            // Only waits for the end of the frame; the Back handler starts it together with the
            // fade-out.
            yield return new WaitForEndOfFrame();
        }
    }
}
