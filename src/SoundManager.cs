/*
 * Drives the game's audio from one MonoBehaviour: mixer volumes from the settings, UI click and
 * hover sounds, a rotation of menu music tracks, and a live-match layer of ambience, event and
 * crowd sounds. Each frame, Update polls the mouse buttons. It then watches the time left on
 * either the current menu track or, once match ambience is running, the current ambience track,
 * and starts a crossfade coroutine when that track nears its end. Menu, ambience and action clips
 * each alternate between two sources, and boolean flags record which source is live, so those
 * flags must change together with every fade that is started. PlayLiveMatchAmbience fades the menu
 * music down and StopLiveMatchAmbience fades back to the paused menu track. A component attached
 * to the next-turn button forwards its clicks and hovers here, and a serializable container holds
 * the match clip arrays for each event.
 */
using Enums.MatchEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StateMachines;

/// <summary>
/// Controls sounds above certain threshold. Context-specific tracklists can exist. 
/// Tracks are played when certain thresholds are met, among others. 
/// </summary>

public class SoundManager : MonoBehaviour
{
    //Audio Mixer
    [Header("General")]
    public AudioMixer MainMixer;
    /// <summary>
    /// Mixer snapshots blended by TransitionToQuiet and TransitionToAction; the blend times come
    /// from bpm.
    /// </summary>
    public AudioMixerSnapshot quietSnap;
    public AudioMixerSnapshot actionSnap;

    /// <summary>
    /// While true, Update skips looking for the next-turn button.
    /// </summary>
    public bool inStartMenu;

    //Referencia audio tablero
    private float m_TransitionIn;
    /// <summary>
    /// Snapshot blend times in seconds, derived from bpm in Start.
    /// </summary>
    private float m_TransitionOut;
    /// <summary>
    /// Length of one beat in seconds, 60 / bpm; at 128 bpm this is 0.46875 s.
    /// </summary>
    private float m_QuarterNote;
    /// <summary>
    /// Read only once in Start, so changing it later does not affect the stored transition times.
    /// </summary>
    public float bpm = 128f;

    //Toggles
    private bool isFocused = true;

    //Referencias UI       
    public Button NextTurnButton;

    //Referencias Segundo Sonido Click
    [SerializeField] private int activeTickClipIndex;
    /// <summary>
    /// Chooses one fixed clip from MenuTransitions; an index outside the array makes
    /// PlayTransitionWoosh silent.
    /// </summary>
    [SerializeField] private int activeTransitionClipIndex;
    /// <summary>
    /// Fade durations in seconds. Each fade advances by Time.deltaTime, so these are scaled game
    /// time, while track lengths are measured in real time.
    /// </summary>
    [SerializeField] private float ambienceTimeToFade;
    [SerializeField] private float backroundTimeToFade;
    [SerializeField] private float actionTimeToFade;
    [SerializeField] private float whistleTimeToFade;

    private float elapsedTime;
    private float elapsedMenuTime;

	#region references

	//References
	[Header("Sources")]
    //One Shot Audio Sources
    public AudioSource stingSource; 
    public AudioSource clickSource;
    public AudioSource clickSource2nd;
    public AudioSource menuTransitionSource;

    public AudioSource StartMenuButtonOnHoverSource;
    public AudioSource TableCellHoverSource;
    public AudioSource HudButtonHoverSource;
    public AudioSource NoTarget;

    public AudioSource FinanceChange;
    public AudioSource PopUpSource;

    /// <summary>
    /// The clips last chosen for the next ambience, action and applause playback.
    /// </summary>
    private AudioClip nextAmbienceClip;
    private AudioClip nextActionClip;
    private AudioClip nextApplauseClip;

    /// <summary>
    /// Real-time stamps of when the current ambience or menu track started; Update subtracts them
    /// from the clip length to get the time remaining.
    /// </summary>
    private float ambienceClipStartingRealTime;
    private float menuClipStartingRealTime;
    /// <summary>
    /// Volume a new source starts from in a fade. The fade coroutines read it on every frame, so a
    /// later SetStartVolumeForFade call also changes fades that are still running.
    /// </summary>
    private float startVolumeForFade;

    //Music
    public AudioSource MenuBackroundSourceA;
    public AudioSource MenuBackroundSourceB;

    /// <summary>
    /// Match ambience pair, tracked by the isAmbienceTrackA/BRunning flags.
    /// </summary>
    public AudioSource BackroundSourceA;
    public AudioSource BackroundSourceB;
    /// <summary>
    /// Event sound pair, alternated by actionSourceToggle.
    /// </summary>
    public AudioSource ActionSoundSourceA;
    public AudioSource ActionSoundSourceB;
    public AudioSource RefWhistleSource; //Silbidos Arbitro
    /// <summary>
    /// One source for each crowd reaction; PlaySubstitutionClip picks applause for the home team
    /// and whistling otherwise.
    /// </summary>
    public AudioSource ApplauseSource;
    public AudioSource FanWhistelingSource; //Silbidos Fans

    [Header("Clips")]
    //Clips variados
    public AudioClip[] Stings;
    /// <summary>
    /// MainClicks needs at least two entries: index 0 is played on left mouse press and index 1 on
    /// release.
    /// </summary>
    public AudioClip[] MainClicks;
    public AudioClip[] NextClicks;
    public AudioClip[] TableTicks;
    /// <summary>
    /// PopUpClips needs at least two entries: index 0 for opening and index 1 for closing.
    /// </summary>
    public AudioClip[] PopUpClips;
    public AudioClip[] MainBtnHover;

    public AudioClip ToggleOn;
    public AudioClip ToggleOff;
    public AudioClip Error;
    public AudioClip MoneyGain;
    public AudioClip MoneyLoss;
    public AudioClip[] MenuTransitions;
    
    //Music Clips
    [SerializeField] private AudioClip[] backgroundClips;
    /// <summary>
    /// Selection weights, one per background clip. A weight of 0 rules a clip out, because the
    /// drawn threshold is always at least 1.
    /// </summary>
    [SerializeField] private int[] backgroundClipsProbabilities;
    /// <summary>
    /// Index of the menu clip now playing; its weight is kept at 0 so it cannot be chosen again
    /// straight away.
    /// </summary>
    [SerializeField] private int runningBackgroundClipIndex;
    /// <summary>
    /// Clip that is forced when the scene with build index 0 is loaded again.
    /// </summary>
    [SerializeField] private int startMenuClipIndex;
    /// <summary>
    /// Set in OnSceneLoaded and consumed by the next Update, which restarts the menu music on
    /// startMenuClipIndex.
    /// </summary>
    private bool interruptClipAtStartMenuForInitialClip;
    /// <summary>
    /// Stays null until the first menu switch, so OnSceneLoaded uses it to tell whether the
    /// rotation has started.
    /// </summary>
    private AudioClip nextBackroundClip;

    /// <summary>
    /// Within each pair these flags are swapped together, so at most one of them is true.
    /// </summary>
    private bool isAmbienceTrackARunning;
    private bool isAmbienceTrackBRunning;
    private bool isBackroundTrackARunning;
    private bool isBackroundTrackBRunning;

    /// <summary>
    /// Becomes true only after the ambience fade-in finishes, and then moves Update from menu track
    /// timing to ambience timing.
    /// </summary>
    private bool isTacticboardAmbienceRunning; 
    /// <summary>
    /// False means the next action clip goes to source A, true means source B.
    /// </summary>
    private bool actionSourceToggle;

    //Music Clip Containers
    public SoundManagerTacticBoardClipContainer TacticBoardSoundClipContainer = new SoundManagerTacticBoardClipContainer();

    #endregion

    /// <summary>
    /// Subscribes to scene loads while enabled; OnDisable removes the handler so a disabled or
    /// destroyed manager is not called.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void Start()
    {
        #region CachedReferences
        // Applies the stored settings to the mixer before any sound plays.
        SetVolumes();
        // Marks menu source A as the live menu track, so the first switch fades A into B; the
        // timestamp below marks when it started.
        isBackroundTrackARunning = true;
        menuClipStartingRealTime = Time.realtimeSinceStartup;
        // Must run before any call to GetNextBackgroundClip, which reads the weights. With index 0
        // running, four clips give the weights [0,4,4,4].
        IntitializeBackgroundClipProbabilities();
		#endregion

		#region retrieveReference
		// At the default 128 bpm: 60/128 = 0.46875 s, so fading to action takes 0.46875 s and
		// fading to quiet takes 32 × 0.46875 = 15 s.
		m_QuarterNote = 60f / bpm;
        m_TransitionIn = m_QuarterNote;
        m_TransitionOut = m_QuarterNote * 32;
        #endregion
    }

    void Update()
    {
        // Attaches the sound controller once the game and its GUI exist. Because NextTurnButton
        // stays set afterwards, this happens once per button; Unity's null check turns a destroyed
        // button back into null, and the new button is then picked up.
        if (!inStartMenu && NextTurnButton == null && GameManager.Instance.isReady && SMUtils.Select<GameGUIProcessor>() != null && SMUtils.Select<GameGUIProcessor>().Owner.GUIRef != null)
        {
            NextTurnButton = SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.BtnNextTurn;
            NextTurnButton.gameObject.AddComponent<NextButtonSoundController>();
        }
       

        // Mouse sounds play in every state, both in the menu and in a match.
        HandleMouseClickSounds();

        // Before match ambience runs, menu tracks rotate; once it runs, only ambience tracks
        // rotate.
        if (!isTacticboardAmbienceRunning)
        {
            if (!interruptClipAtStartMenuForInitialClip)
            {
                // Switches when 15 s or less of the live menu track remains, measured in real
                // time. A 180 s clip switches about 165 s after it started, which leaves room for
                // the crossfade.
                if ((isBackroundTrackARunning && MenuBackroundSourceA.clip.length - (Time.realtimeSinceStartup - menuClipStartingRealTime) <= 15f) ||
                (isBackroundTrackBRunning && MenuBackroundSourceB.clip.length - (Time.realtimeSinceStartup - menuClipStartingRealTime) <= 15f))
                {
                    // The stamp is reset before switching, so the clip that now comes in is timed
                    // from this moment.
                    menuClipStartingRealTime = Time.realtimeSinceStartup;
                    SwitchBetweenMenuBackgroundClips();
                }
            }
            else
            {
                // A pending reload of the start scene overrides the normal rotation for one frame.
                HandleClipInterruptionForInitialClip();
            }
        }
        else
        {
            HandleTacticBoardSounds();
        }
    }
    
    #region Game Functionality Logic
    /// <summary>
    /// Only arms the restart on the scene with build index 0, and only after the rotation has
    /// already switched once; loading any other scene clears a pending restart.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)           
        {
            if (nextBackroundClip != null)
            {               
                interruptClipAtStartMenuForInitialClip = true;
            }
        }
        else
        {
            interruptClipAtStartMenuForInitialClip = false;
        }
    }

    /// <summary>
    /// Pauses or resumes all audio through AudioListener.pause, but only while the unfocus-mute
    /// setting is on; if it is off, the pause state is left as it was.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isFocused = hasFocus;
        if (SettingsService.AppSettings.GetUnfocusMute())
        {
            if (!isFocused)
            {
                AudioListener.pause = true;
            }
            else
            {
                AudioListener.pause = false;
            }
        }      
    }

    #endregion

    #region Background Music Handling
    /// <summary>
    /// Starts the rotation at clip 0 and builds the weights around it.
    /// </summary>
    private void IntitializeBackgroundClipProbabilities()
    {
        runningBackgroundClipIndex = 0;
        ResetBackgroundClipsProbabilities();
    }

    private void ResetBackgroundClipsProbabilities()
    {
        // Every clip gets a weight equal to the clip count, and the running clip is then set to 0.
        // Needs at least one background clip, or the index below falls outside the array.
        backgroundClipsProbabilities = Enumerable.Repeat(backgroundClips.Length, backgroundClips.Length).ToArray();
        backgroundClipsProbabilities[runningBackgroundClipIndex] = 0;
    }

    /// <summary>
    /// Left press and release play the two MainClicks; a right press plays the no-target sound.
    /// </summary>
    private void HandleMouseClickSounds()
    {
        if (Input.GetMouseButtonDown(0))
        {
            PlayClickBegin();
        }
        if (Input.GetMouseButtonUp(0))
        {
            PlayClickEnd();
        }
        if (Input.GetMouseButtonDown(1))
        {
            PlayEmptyClick();
        }
    }

    /// <summary>
    /// Switches when 3 s or less of the live ambience clip remains.
    /// </summary>
    private void HandleTacticBoardSounds()
    {
        if ((isAmbienceTrackARunning && BackroundSourceA.clip.length - (Time.realtimeSinceStartup - ambienceClipStartingRealTime) <= 3f) ||
            (isAmbienceTrackBRunning && BackroundSourceB.clip.length - (Time.realtimeSinceStartup - ambienceClipStartingRealTime) <= 3f))
        {
            ambienceClipStartingRealTime = Time.realtimeSinceStartup;
            SwitchBetweenAmbienceClips();
        }
        else if(!isAmbienceTrackARunning && !isAmbienceTrackBRunning)
        {
            Debug.Log("No Ambience Sound Source was playing, Backup play started." + Environment.NewLine + "Time of clip left: " + (BackroundSourceA.clip.length - (Time.realtimeSinceStartup - ambienceClipStartingRealTime)));
            ambienceClipStartingRealTime = Time.realtimeSinceStartup;
            SwitchBetweenAmbienceClips();
        }
    }

    /// <summary>
    /// Clears the flag first so that it is consumed once. It restarts the timer, makes
    /// startMenuClipIndex the running clip with weight 0, and crossfades directly to it instead of
    /// drawing one at random.
    /// </summary>
    private void HandleClipInterruptionForInitialClip()
    {
        interruptClipAtStartMenuForInitialClip = false;
        menuClipStartingRealTime = Time.realtimeSinceStartup;
        runningBackgroundClipIndex = startMenuClipIndex;
        ResetBackgroundClipsProbabilities();
        SwitchBetweenMenuBackgroundClips(runningBackgroundClipIndex);
    }

    /// <summary>
    /// Converts linear settings from 0 to 1 to decibels as log10(v) × 20; for example, 0.5 gives
    /// about -6.02 dB. Can be called again at any time to reapply the settings.
    /// </summary>
    public void SetVolumes()
    {
        #region MasterVolume
        MainMixer.SetFloat("MasterVolume", Mathf.Log10(SettingsService.AppSettings.GetMasterVolume()) * 20f);
        #endregion

        #region MusicVolume
        if (SettingsService.AppSettings.GetMusicIsActive())
        {
            MainMixer.SetFloat("QuietVolume", Mathf.Log10(SettingsService.AppSettings.GetMusicVolume()) * 20f);
            MainMixer.SetFloat("TacticBoardVolume", Mathf.Log10(SettingsService.AppSettings.GetMusicVolume()) * 20f);
            // Uses a factor of 10 instead of 20, so 0.5 gives about -3.01 dB on this group.
            MainMixer.SetFloat("TacticBoardExtraVolume", Mathf.Log10(SettingsService.AppSettings.GetMusicVolume()) * 10f);
        }   
        else
        {
            // log10(0.0001) × 20 = -80 dB, used here as silence for disabled music.
            MainMixer.SetFloat("QuietVolume", Mathf.Log10(0.0001f) * 20f);
            MainMixer.SetFloat("TacticBoardVolume", Mathf.Log10(0.0001f) * 20f);
            MainMixer.SetFloat("TacticBoardExtraVolume", Mathf.Log10(0.0001f) * 20f);
        }
        #endregion

        #region SoundVolume
        if (SettingsService.AppSettings.GetSoundIsActive())
        {
            // When sound is active UISoundVolume, ClickSoundVolume and UISoundDullVolume are all
            // set to the SFX volume, as the settings screens do.
            float sfxVolume = Mathf.Log10(SettingsService.AppSettings.GetSFXVolume()) * 20f;
            MainMixer.SetFloat("UISoundVolume", sfxVolume);
            MainMixer.SetFloat("ClickSoundVolume", sfxVolume);
            MainMixer.SetFloat("UISoundDullVolume", sfxVolume);
        }
        else
        {
            // Disabled sound gets the same -80 dB on all three UI groups.
            MainMixer.SetFloat("UISoundVolume", Mathf.Log10(0.0001f) * 20f);
            MainMixer.SetFloat("ClickSoundVolume", Mathf.Log10(0.0001f) * 20f);
            MainMixer.SetFloat("UISoundDullVolume", Mathf.Log10(0.0001f) * 20f);
        }
        #endregion                        
    }

    public void TransitionToAction()
    {
        // Blends to the action snapshot over one beat.
        actionSnap.TransitionTo(m_TransitionIn);
    }

    public void TransitionToQuiet()
    {
        // Blends back to the quiet snapshot over 32 beats.
        quietSnap.TransitionTo(m_TransitionOut);
    }

    #endregion

    #region Simple Sounds
    public void PlayNextClick()
    {
        // Random.Range with integers excludes the upper bound, so the index runs from 0 to Length
        // - 1.
        int rnd = UnityEngine.Random.Range(0, NextClicks.Length);
        clickSource2nd.clip = NextClicks[rnd];
        clickSource2nd.Play();
    }

    public void PlayTableTick()
    {
        // An index outside TableTicks silently skips the sound.
        if (activeTickClipIndex < TableTicks.Length)
        {
            TableCellHoverSource.clip = TableTicks[activeTickClipIndex];
            TableCellHoverSource.Play();
        }
    }

    public void PlayTransitionWoosh()
    {
        if (activeTransitionClipIndex < MenuTransitions.Length)
        {
            menuTransitionSource.clip = MenuTransitions[activeTransitionClipIndex];
            menuTransitionSource.Play();
        }
    }

    public void PlayPopUpSounds(bool open)
    {
        if (open)
        {
            // Requires PopUpClips to have at least two entries.
            PopUpSource.clip = PopUpClips[0];
        }
        else
        {
            PopUpSource.clip = PopUpClips[1];
        }
        PopUpSource.Play();
    }

    public void PlayToggle(bool open)
    {
        if (open)
        {
            clickSource.clip = ToggleOn;
        }
        else
        {
            clickSource.clip = ToggleOff;
        }
        clickSource.Play();
    }

    public void PlayMoneyChange(bool gain)
    {
        if (gain)
        {
            FinanceChange.clip = MoneyGain;
        }
        else
        {
            FinanceChange.clip = MoneyLoss;
        }
        FinanceChange.Play();
    }
    public void PlayMainBtnHover()
    {
        // Always uses the first hover clip.
        HudButtonHoverSource.clip = MainBtnHover[0];
        HudButtonHoverSource.Play();
    }
    #endregion

    /// <summary>
    /// Returns the positions whose weight is at least value, in order; for example, [0,5,2,5] with
    /// value 3 gives [1,3].
    /// </summary>
    private int[] GetAllProbabilityIndicesGreaterEquals(int[] probabilities, int value)
    {   
        return probabilities.Select((probabiliy, index) => probabiliy >= value ? index : -1).Where(index => index != -1).ToArray();
    }
    /// <summary>
    /// Draws a threshold from 1 to the highest weight, then picks uniformly among the clips whose
    /// weight reaches it, so clips that have waited longer qualify for more thresholds. With the
    /// weights [0,5,2,5] and a draw of 3, the choice is clip 1 or clip 3. Needs at least one
    /// nonzero weight, which means two or more clips.
    /// </summary>
    private AudioClip GetNextBackgroundClip()
    {
        var index = UnityEngine.Random.Range(1, backgroundClipsProbabilities.Max() + 1);
        var indicesToChoseAudioClipFrom = GetAllProbabilityIndicesGreaterEquals(backgroundClipsProbabilities, index);
        runningBackgroundClipIndex = indicesToChoseAudioClipFrom[UnityEngine.Random.Range(0, indicesToChoseAudioClipFrom.Length)];
        // Updates the weights right away, so the chosen clip drops to 0 before it is returned.
        AdjustBackgroundClipProbabilities();
        return backgroundClips[runningBackgroundClipIndex];
    }

    /// <summary>
    /// The chosen clip goes to 0 and every other clip gains 1. For example, [0,5,2,5] with clip 3
    /// chosen becomes [1,6,3,0].
    /// </summary>
    private void AdjustBackgroundClipProbabilities()
    {
        for (int i = 0; i < backgroundClipsProbabilities.Length; i++)
        {
            if(i != runningBackgroundClipIndex)
            {
                backgroundClipsProbabilities[i] += 1;
                continue;
            }
            backgroundClipsProbabilities[i] = 0;
        }
    }

    #region Internal and Action Based Sounds
    private void PlayClickBegin()
    {
        clickSource.clip = MainClicks[0];
        clickSource.Play();
    }

    private void PlayClickEnd()
    {
        clickSource.clip = MainClicks[1];
        clickSource.Play();
    }

    private void PlayEmptyClick()
    {
        NoTarget.Play();
    }

    /// <summary>
    /// Picks a random sting and plays it on the sting source.
    /// </summary>
    private void PlaySting()
    {
        int rnd = UnityEngine.Random.Range(0, Stings.Length);
        stingSource.clip = Stings[rnd];
        stingSource.Play();
    }
    #endregion

    #region StartMenu Sound Methods & Triggers
    public void PlayOnHover()
    {
        StartMenuButtonOnHoverSource.Play();
    }
    #endregion

    #region Live Match Sound Methods & Triggers
    
    /// <summary>
    /// Places a random ambience clip on source A and starts the fade-in.
    /// isTacticboardAmbienceRunning only becomes true when that fade ends, so until then Update
    /// keeps timing the menu music.
    /// </summary>
    public void PlayLiveMatchAmbience()
    {
        BackroundSourceA.clip = GetRandomClipForSpecificAction(SoundActionType.Default);
        isAmbienceTrackARunning = true;
        ambienceClipStartingRealTime = Time.realtimeSinceStartup;
        StartCoroutine(FadeInTacticBoardBackroundMusic());
    }

    public void StopLiveMatchAmbience()
    {
        // Stops every coroutine of this behaviour, including fades still in progress, before
        // starting the fade back to the menu.
        StopAllCoroutines();
        // The live source is chosen before the flags are cleared below.
        StartCoroutine(FadeOutOfTacticBoardToMenuMusic(isAmbienceTrackARunning ? BackroundSourceA : BackroundSourceB));
        isTacticboardAmbienceRunning = false;
        isAmbienceTrackARunning = false;
        isAmbienceTrackBRunning = false;
    }

    private void SwitchBetweenMenuBackgroundClips(int nextClipIndex = -1)
    {
        // -1 means draw by weight; any other value forces that clip without changing the weights.
        nextBackroundClip = nextClipIndex == -1 ? GetNextBackgroundClip() : backgroundClips[nextClipIndex];
        // Menu tracks fade in from silence.
        SetStartVolumeForFade(0);
        if (isBackroundTrackARunning)
        {
            MenuBackroundSourceB.clip = nextBackroundClip;
            StartCoroutine(FadeBetweenMenuBackroundAudioSources(MenuBackroundSourceA, MenuBackroundSourceB, backroundTimeToFade));
            isBackroundTrackARunning = false;
            isBackroundTrackBRunning = true;
        }
        else
        {
            MenuBackroundSourceA.clip = nextBackroundClip;
            StartCoroutine(FadeBetweenMenuBackroundAudioSources(MenuBackroundSourceB, MenuBackroundSourceA, backroundTimeToFade));
            isBackroundTrackBRunning = false;
            isBackroundTrackARunning = true;
        }
    }

    /// <summary>
    /// Ambience clips fade in from half volume rather than from silence.
    /// </summary>
    private void SwitchBetweenAmbienceClips()
    {
        nextAmbienceClip = GetRandomClipForSpecificAction(SoundActionType.Default);
        SetStartVolumeForFade(0.5f);
        if (isAmbienceTrackARunning)
        {
            BackroundSourceB.clip = nextAmbienceClip;
            StartCoroutine(FadeBetweenTacticBoardAudioSources(BackroundSourceA, BackroundSourceB, ambienceTimeToFade));
            isAmbienceTrackARunning = false;
            isAmbienceTrackBRunning = true;
        }
        else if (isAmbienceTrackBRunning)
        {
            BackroundSourceA.clip = nextAmbienceClip;
            StartCoroutine(FadeBetweenTacticBoardAudioSources(BackroundSourceB, BackroundSourceA, ambienceTimeToFade));
            isAmbienceTrackARunning = true;
            isAmbienceTrackBRunning = false;
        }
    }

    /// <summary>
    /// Event sounds alternate between the two action sources, so a new event fades in while the
    /// previous one fades out. Card and injury events also play a referee whistle at the same time
    /// on their own source.
    /// </summary>
    public void PlayActionClip(SoundActionType actionType)
    {
        nextActionClip = GetRandomClipForSpecificAction(actionType);
        SetStartVolumeForFade(0f);
        if (IsRefereeWhistleAction(actionType))
        {
            RefWhistleSource.clip = GetRandomRefereeWhistleClipForSpecificAction(actionType);
            RefWhistleSource.Play();
        }
        if (!actionSourceToggle)
        {
            ActionSoundSourceA.clip = nextActionClip;
            // Kickoff and final whistles use whistleTimeToFade; all other events use
            // actionTimeToFade.
            StartCoroutine(FadeBetweenTacticBoardAudioSources(ActionSoundSourceB, ActionSoundSourceA, IsKickoffOrFinalWhistle(actionType) ? whistleTimeToFade : actionTimeToFade));
        }
        else
        {
            ActionSoundSourceB.clip = nextActionClip;
            StartCoroutine(FadeBetweenTacticBoardAudioSources(ActionSoundSourceA, ActionSoundSourceB, IsKickoffOrFinalWhistle(actionType) ? whistleTimeToFade : actionTimeToFade));
        }
        // Flipped after each call, so the next event uses the other source.
        actionSourceToggle = !actionSourceToggle;
    }

    /// <summary>
    /// Reuses the substitution reaction: applause when the home side leads, whistling otherwise.
    /// </summary>
    public void PlayHalftimeOrMatchEndClip(bool homeInFront)
    {
        PlaySubstitutionClip(homeInFront);
    }

    public void PlaySubstitutionClip(bool forHomeTeam)
    {
        // The source and the clip type are both chosen from the same flag, so applause clips
        // always go to ApplauseSource.
        AudioSource nextApplauseClipSource = forHomeTeam ? ApplauseSource : FanWhistelingSource;
        nextApplauseClipSource.clip = GetRandomClipForSpecificAction(forHomeTeam ? SoundActionType.Applause : SoundActionType.Whisteling);
        SetStartVolumeForFade(0f);
        StartCoroutine(FadeInSingleActionSound(nextApplauseClipSource, actionTimeToFade));
    }

    private bool IsKickoffOrFinalWhistle(SoundActionType actionType)
    {
        if(actionType == SoundActionType.KickoffWhistle || actionType == SoundActionType.FinalWhistle)
        {
            return true;
        }
        return false;
    }

    private void SetStartVolumeForFade(float value)
    {
        startVolumeForFade = value;
    }

    private bool IsRefereeWhistleAction(SoundActionType actionType)
    {
        // These cases must match the cases handled in
        // GetRandomRefereeWhistleClipForSpecificAction; any other type there logs a message and
        // returns null.
        if (actionType == SoundActionType.YellowCard || actionType == SoundActionType.YellowRedCard || actionType == SoundActionType.RedCard || actionType == SoundActionType.Injury)
        {
            return true;
        }
        return false;
    }

    private AudioClip GetRandomRefereeWhistleClipForSpecificAction(SoundActionType actionType)
    {
        switch (actionType)
        {
            case SoundActionType.YellowCard:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardYellowCardWhistleClips, actionType);             
            case SoundActionType.YellowRedCard:
            // Yellow-red and red cards share one whistle clip array.
            case SoundActionType.RedCard:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardYellowRedAndRedCardWhistleClips, actionType);              
            case SoundActionType.Injury:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardGeneralWhistleClips, actionType);             
            default:
                Debug.Log("No Action Set for Sound : " + actionType.ToString());
                return null;
        }
    }

    /// <summary>
    /// Maps each event type to its clip array in the container; an unmapped type logs a message and
    /// returns null.
    /// </summary>
    private AudioClip GetRandomClipForSpecificAction(SoundActionType actionType)
    {
        switch (actionType)
        {
            case SoundActionType.Default:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardBackroundClips, actionType);
            case SoundActionType.HomeGoal:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardHomeGoalClips, actionType);
            case SoundActionType.AwayGoal:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardAwayGoalClips, actionType);
            case SoundActionType.HomeChance:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardHomeChanceClips, actionType);
            case SoundActionType.AwayChance:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardAwayChanceClips, actionType);
            case SoundActionType.Foul:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardFoulClips, actionType);
            case SoundActionType.YellowCard:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardYellowCardClips, actionType);
            case SoundActionType.YellowRedCard:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardYellowRedClips, actionType);
            case SoundActionType.RedCard:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardRedCardClips, actionType);
            case SoundActionType.Injury:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardInjuryClips, actionType);
            case SoundActionType.KickoffWhistle:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardKickOffWhistleClips, actionType);
            case SoundActionType.FinalWhistle:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardFinalWhistleClips, actionType);
            case SoundActionType.Applause:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardSubstitutionApplauseClips, actionType);
            case SoundActionType.Whisteling:
                return GetRandomAudioClip(TacticBoardSoundClipContainer.TacticBoardSubstitutionWhistelingClips, actionType);
            default:
                Debug.Log("No Action Set for Sound : " + actionType.ToString());
                return null;                    
        }
    }

    /// <summary>
    /// Returns null, with a log message, when the array is empty; otherwise returns a uniform pick,
    /// for example an index from 0 to 2 for three clips.
    /// </summary>
    private AudioClip GetRandomAudioClip(AudioClip[] clipArray, SoundActionType actionType)
    {
        if (clipArray.Length == 0)
        {
            Debug.Log("Sound Array for this Action has no Clips: " + actionType.ToString());
            return null;
        }
        return clipArray[UnityEngine.Random.Range(0, clipArray.Length)];
    }

    /// <summary>
    /// Stops the event and crowd sources when a match ends; the referee whistle source is not
    /// stopped here.
    /// </summary>
    private void HandleOtherSourcesAfterMatch()
    {
        ActionSoundSourceA.Stop();
        ActionSoundSourceB.Stop();
        ApplauseSource.Stop();
        FanWhistelingSource.Stop();
    }
    #endregion

    #region AudioSource Fade Logic
    private IEnumerator FadeInTacticBoardBackroundMusic()
    {
        // The menu source is chosen from the flags at the start and is faded out while ambience
        // source A fades in.
        AudioSource currentMenuBackroundSource = isBackroundTrackARunning ? MenuBackroundSourceA : MenuBackroundSourceB;

        float elapsedTime = 0;

        // Click sources are silenced for the match and set back to 1 in
        // FadeOutOfTacticBoardToMenuMusic.
        clickSource.volume = 0;
        clickSource2nd.volume = 0;


        BackroundSourceA.Play();

        // Keep looping until the Fade is complete
        while (elapsedTime < ambienceTimeToFade)
        {
            BackroundSourceA.volume = Mathf.Lerp(0, 1, (elapsedTime / ambienceTimeToFade));
            currentMenuBackroundSource.volume = Mathf.Lerp(1, 0, (elapsedTime / ambienceTimeToFade));
            elapsedTime += Time.deltaTime;

            // Wait for a frame so that Unity doesn't freeze
            yield return null;
        }
        // The menu track is paused rather than stopped, so UnPause later resumes it from the same
        // point.
        currentMenuBackroundSource.Pause();
        // Match ambience timing in Update only starts from here.
        isTacticboardAmbienceRunning = true;
    }

    private IEnumerator FadeOutOfTacticBoardToMenuMusic(AudioSource runningAmbience)
    {
        HandleOtherSourcesAfterMatch();

        AudioSource currentMenuBackroundSource = isBackroundTrackARunning ? MenuBackroundSourceA : MenuBackroundSourceB;

        float elapsedTime = 0;
        clickSource.volume = 1;
        clickSource2nd.volume = 1;

        // Resumes the menu track paused by the fade-in and raises it from 0 to 1 while the
        // ambience falls.
        currentMenuBackroundSource.UnPause();

        // Keep looping until the Fade is complete
        while (elapsedTime < ambienceTimeToFade)
        {
            currentMenuBackroundSource.volume = Mathf.Lerp(0, 1f, (elapsedTime / ambienceTimeToFade));
            ActionSoundSourceA.volume = ActionSoundSourceA.volume > 0 ? Mathf.Lerp(1, 0, (elapsedTime / ambienceTimeToFade)) : 0;
            ActionSoundSourceB.volume = ActionSoundSourceA.volume > 0 ? Mathf.Lerp(1, 0, (elapsedTime / ambienceTimeToFade)) : 0;
            runningAmbience.volume = Mathf.Lerp(1, 0, (elapsedTime / ambienceTimeToFade));
            elapsedTime += Time.deltaTime;

            // Wait for a frame so that Unity doesn't freeze
            yield return null;
        }
        // Forces the ambience to silence and stops it after the loop, because the last Lerp step
        // ends just short of 0.
        runningAmbience.volume = 0;
        runningAmbience.Stop();
    }

    private IEnumerator FadeBetweenMenuBackroundAudioSources(AudioSource currentSource, AudioSource nextSource, float timeToFade)
    {
        // Uses a shared field instead of a local variable, so starting another menu fade resets
        // the timer of one that is still running.
        elapsedMenuTime = 0;

        nextSource.Play();
        // Keep looping until the Fade is complete
        while (elapsedMenuTime < timeToFade)
        {
            // Ratio of elapsed time to fade time. With a fade time of 2 s and 0.5 s elapsed, the
            // next source is at Lerp(start, 1, 0.25) and the current source is at 0.75.
            nextSource.volume = Mathf.Lerp(startVolumeForFade, 1, (elapsedMenuTime / timeToFade));
            currentSource.volume = Mathf.Lerp(1, 0, (elapsedMenuTime / timeToFade));
            elapsedMenuTime += Time.deltaTime;

            // Wait for a frame so that Unity doesn't freeze
            yield return null;
        }
        // Sets the exact end volumes, since the loop stops before the ratio reaches 1, and then
        // stops the old source.
        currentSource.volume = 0;
        nextSource.volume = 1;
        currentSource.Stop();
    }

    private IEnumerator FadeBetweenTacticBoardAudioSources(AudioSource currentSource, AudioSource nextSource, float timeToFade)
    {
        // Each tactic-board fade keeps its own elapsedTime, so overlapping fades, such as an
        // action clip during an ambience switch, do not disturb one another.
        float elapsedTime = 0;

        nextSource.Play();

        // Keep looping until the Fade is complete
        while (elapsedTime < timeToFade)
        {
            // A start volume of 0.5 with a quarter of the fade gone gives 0.625 for the incoming
            // source.
            nextSource.volume = Mathf.Lerp(startVolumeForFade, 1, (elapsedTime / timeToFade));
            currentSource.volume = Mathf.Lerp(1, 0, (elapsedTime / timeToFade));
            elapsedTime += Time.deltaTime;

            // Wait for a frame so that Unity doesn't freeze
            yield return null;
        }
        // Fixes the end volumes exactly and stops the outgoing source, leaving it ready to take
        // the next clip.
        currentSource.volume = 0;
        nextSource.volume = 1;
        currentSource.Stop();
    }

    /// <summary>
    /// Fades only the given source in and never fades another one out; the crowd source keeps
    /// playing until HandleOtherSourcesAfterMatch stops it.
    /// </summary>
    private IEnumerator FadeInSingleActionSound(AudioSource applauseSource, float timeToFade)
    {
        float elapsedTime = 0;
        applauseSource.Play();
        while (elapsedTime < timeToFade)
        {
            applauseSource.volume = Mathf.Lerp(startVolumeForFade, 1, (elapsedTime / timeToFade));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        applauseSource.volume = 1;
    }
    #endregion
}

/// <summary>
/// Sound Controller Script for the Next Button.
/// </summary>
public class NextButtonSoundController : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    public SoundManager soundMgr;
    /// <summary>
    /// Finds the manager by the scene object name "AudioControl", so that object must exist with a
    /// SoundManager on it before this component wakes.
    /// </summary>
    void Awake()
    {
        soundMgr = GameObject.Find("AudioControl").GetComponent<SoundManager>();
        Button btn = GetComponent<Button>();
        // Every click on the button plays a random next-turn click.
        btn.onClick.AddListener(() =>
        {
            soundMgr.PlayNextClick();
        });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering blends to the action snapshot, and leaving blends back to the quiet one.
        soundMgr.TransitionToAction();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        soundMgr.TransitionToQuiet();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
}

/// <summary>
/// Serializable, so Unity can store each array on the manager's inspector field. Each array feeds
/// one SoundActionType, or one referee whistle group, and an empty array produces a logged null
/// instead of a clip.
/// </summary>
[Serializable]
public class SoundManagerTacticBoardClipContainer
{
    public AudioClip[] TacticBoardBackroundClips;
    public AudioClip[] TacticBoardHomeGoalClips;
    public AudioClip[] TacticBoardAwayGoalClips;
    public AudioClip[] TacticBoardHomeChanceClips;
    public AudioClip[] TacticBoardAwayChanceClips;
    public AudioClip[] TacticBoardFoulClips;
    public AudioClip[] TacticBoardYellowCardClips;
    public AudioClip[] TacticBoardYellowRedClips;
    public AudioClip[] TacticBoardRedCardClips;
    public AudioClip[] TacticBoardInjuryClips;
    public AudioClip[] TacticBoardKickOffWhistleClips;
    public AudioClip[] TacticBoardFinalWhistleClips;
    /// <summary>
    /// Whistle arrays are used only alongside cards and injuries: one for yellow cards, one shared
    /// by yellow-red and red cards, and one for injuries.
    /// </summary>
    public AudioClip[] TacticBoardYellowCardWhistleClips;
    public AudioClip[] TacticBoardYellowRedAndRedCardWhistleClips;
    public AudioClip[] TacticBoardGeneralWhistleClips;
    /// <summary>
    /// Crowd reactions for substitutions and the halftime or match-end call: applause for the home
    /// side, whistling otherwise.
    /// </summary>
    public AudioClip[] TacticBoardSubstitutionApplauseClips;
    public AudioClip[] TacticBoardSubstitutionWhistelingClips;
}
