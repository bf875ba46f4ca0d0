using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class LoadingScreenControl : MonoBehaviour
{
    public Slider Slider;
    public GameObject RotatingGameObject;
    public TextMeshProUGUI LoadingText;
    public bool loadScene;

    [Header("Layout References")]
    public GameObject BackGround;

    public GameObject BackGroundLayer;
    public GameObject GreenBorder;
    public GameObject GreenBorderBottom;
    public GameObject MidTexts;

    [SerializeField]
    private TextMeshProUGUI knowledgeAuthorText;

    [SerializeField]
    private TextMeshProUGUI knowledgeQuoteText;

    [Header("Videos")]
    public VideoPlayer logoVideo;

    public Image blackOverlay;
    public bool LogoVideosRunning { get; private set; } = false;
    private GameObject musicObject;
    private Coroutine logoRoutine;
    public bool languageChanged;

    private void Update()
    {
        if (LogoVideosRunning && Input.GetKeyDown(KeyCode.Escape))
        {
            // Skip logo videos
            SkipLogos();
        }
    }

    public void SetText(string loadingText)
    {
        LoadingText.text = loadingText;
    }

    public void SetBackGround(bool on)
    {
        if (on)
        {
            BackGround.SetActive(true);
            SetActiveAuthorQuotes(true);
        }
        else
        {
            BackGround.SetActive(false);
            SetActiveAuthorQuotes(false);
        }
    }

    public void Awake()
    {
        LoadingText.text = SettingsService.GetLocalizedText("Loading", LocalizationManager.Category.Words);

        // High priority and a larger upload slice and buffer favour faster async loading over
        // frame rate while this screen is showing.
        UnityEngine.Application.backgroundLoadingPriority = ThreadPriority.High;
        UnityEngine.QualitySettings.asyncUploadTimeSlice = 8;
        UnityEngine.QualitySettings.asyncUploadBufferSize = 32;
        UnityEngine.QualitySettings.asyncUploadPersistentBuffer = true;

        logoVideo.gameObject.SetActive(false);
        // Requires a child named "Music" under the sound manager; Find returns null otherwise, and
        // the .gameObject access then throws.
        musicObject = SettingsService.SoundMgr.gameObject.transform.Find("Music").gameObject;
    }

    /// <summary>
    /// This method will load the specified scene number.
    /// </summary>
    /// <param name="LoadSceneNumber">The load scene number with the wanted scene number</param>
    public IEnumerator LoadingScreen(int LoadSceneNumber, bool gameStart = false)
    {
        StopWatchHelper sw = new StopWatchHelper();
        sw.StartStopwatch();

        AsyncOperation async = SceneManager.LoadSceneAsync(LoadSceneNumber);
        // Activation is held back so the bar can reach full before the scene swaps in; until it is
        // set back to true, isDone never becomes true and the loop keeps running.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // Unity reports load progress only up to 0.9 while activation is held back, so
            // dividing by 0.9 maps that range onto 0..1 for the slider; for example, a progress of
            // 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(async.progress / 0.9f);
            Slider.value = progress;

            LoadingText.text = SettingsService.GetLocalizedText("LoadingTextLoadScene", LocalizationManager.Category.Phrases);

            // With allowSceneActivation false, progress stops at 0.9 until activation is allowed,
            // so this is the point where loading is finished and the new scene can be switched in.
            if (async.progress == 0.9f)
            {
                Slider.value = 1f;

                if (sw != null)
                {
                    var log = sw.EndStopwatch("Loading Process took: ");
                    if (log != "") Debug.Log(log);
                }
                // This runs every frame once progress has reached 0.9, so the stopwatch is ended
                // once per frame until the scene activates.
                async.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    public IEnumerator Unload(int unloadSceneNumber)
    {
        UnityEngine.Application.backgroundLoadingPriority = ThreadPriority.High;

        AsyncOperation asyncUnload = SceneManager.UnloadSceneAsync(unloadSceneNumber);
        while (!asyncUnload.isDone)
            yield return null;
    }

    private void UpdateAuthorQuoteText()
    {
        var authorTextTuple = AuthorQuoteDataHolder.GetNextAuthorQuoteTuple();
        knowledgeAuthorText.text = authorTextTuple.Item1;
        knowledgeQuoteText.text = authorTextTuple.Item2;

        AuthorQuoteTextFitter.FitTextIfNeeded(knowledgeQuoteText);
    }

    public void ToggleBlackOverlay(bool state)
    {
        blackOverlay.gameObject.SetActive(state);
    }

    public void ShowLogos()
    {
        LogoVideosRunning = true;

        ToggleBlackOverlay(true);
        logoRoutine = StartCoroutine(PlayLogos());
    }

    private void SkipLogos()
    {
        // The coroutine may be stopped partway through, so the cleanup below repeats the end of
        // PlayLogos to restore music, overlay and quotes.
        if (logoRoutine != null) StopCoroutine(logoRoutine);
        logoVideo.gameObject.SetActive(false);
        SetActiveAuthorQuotes(true);
        ToggleBlackOverlay(false);
        musicObject.SetActive(true);
        LogoVideosRunning = false;
    }

    private IEnumerator PlayLogos()
    {
        ToggleBlackOverlay(true);
        musicObject.SetActive(false);

        yield return new WaitForSeconds(1);

        logoVideo.gameObject.SetActive(true);
        logoVideo.Prepare();
        yield return new WaitUntil(() => logoVideo.isPrepared);
        logoVideo.Play();

        // The wait uses the clip length in seconds and does not watch for the end of playback, so
        // any stall during playback cuts off the tail of the video.
        yield return new WaitForSeconds((float)logoVideo.length);

        logoVideo.gameObject.SetActive(false);
        SetActiveAuthorQuotes(true);
        ToggleBlackOverlay(false);
        musicObject.SetActive(true);
        LogoVideosRunning = false;
    }

    /// <summary>
    /// Each activation picks the next quote, so toggling this on also rotates the text.
    /// </summary>
    private void SetActiveAuthorQuotes(bool activeState)
    {
        MidTexts.SetActive(activeState);

        if (activeState)
        {
            UpdateAuthorQuoteText();
        } 
    }
}
