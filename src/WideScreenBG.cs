/*
 * Loads every PNG in a StreamingAssets folder into readable textures. It then uses the chosen
 * texture to fill border images on the left and right, or on the top and bottom, of a canvas that
 * is larger than a 3840x2160 reference. Start measures the main camera and starts the loading
 * coroutine. When loading ends, the coroutine raises the static onDataLoaded event, and every
 * subscribed instance then measures the canvas, builds sprites and schedules a resize. Later
 * canvas size changes start a resize at the end of the frame, with a running flag that allows only
 * one pending resize. Choosing a background by ID swaps the texture, rebuilds the sprites only if
 * the texture changed, and resizes at once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WideScreenBG : MonoBehaviour
{
    /// <summary>
    /// Static event shared by all instances: each enabled instance subscribes in OnEnable, and it
    /// is raised at the end of LoadWideScreenBackgroundImages, so any instance that finishes
    /// loading runs DataLoadCompleted on every subscribed instance.
    /// </summary>
    public delegate void OnDataLoaded();
    public static OnDataLoaded onDataLoaded;
    /// <summary>
    /// The four border images get their sprites in CreateBackgroundSprites, and the RectTransform
    /// of each one's parent is resized in UpdateBackground.
    /// </summary>
    public Image BackGroundLeft;
    public Image BackGroundTop;
    public Image BackGroundRight;
    public Image BackGroundBottom;
    public Image InnerImage;

    /// <summary>
    /// Folder path relative to StreamingAssets; every *.png directly inside it becomes one
    /// background.
    /// </summary>
    [Header("path to default picture in StreamingAssets")]
    [SerializeField]
    private string path;
    /// <summary>
    /// Copied from wideScreenCamera.aspect each time SetupValues runs.
    /// </summary>
    [SerializeField] private float currentAspectRatio;

    [SerializeField]
    private Camera wideScreenCamera;
    [SerializeField]
    private Camera mainCamera;

    /// <summary>
    /// ResetToDefaultBackground copies this into selectedBackGroundName.
    /// </summary>
    [SerializeField]
    private string defaultBackgroundName = "0";
    [SerializeField]
    public string selectedBackGroundName = "0";

    [Header("Debug Values")]
    public float mainCamHeight;
    public float mainCamWidth;
    public RectTransform CanvasRect;
    public float MainCanvasHeight;
    public float MainCanvasWidth;
    /// <summary>
    /// Amounts by which the canvas exceeds the reference height and width, forced to 0 when the
    /// excess is 1 or less.
    /// </summary>
    [SerializeField]
    private float _heightDifference;
    [SerializeField]
    private float _widthDifference;
    /// <summary>
    /// Reference canvas size that the border sizes are measured against.
    /// </summary>
    private float defaultHeight = 2160;
    private float defaultWidth = 3840;
    /// <summary>
    /// Size of each single bar: half the excess, capped at the reference size on that axis.
    /// </summary>
    private float relatedDifference;
    /// <summary>
    /// Dictionary of textures by ID, with a list that keeps load order for index lookups and for
    /// picking the first background.
    /// </summary>
    public Dictionary<string,Texture2D> backgrounds = new Dictionary<string,Texture2D>();
        public List<string> backgroundIDs = new List<string>();

    private Texture2D selectedBackground;
    /// <summary>
    /// Compared by reference with selectedBackground so that sprites are rebuilt only when the
    /// texture actually changed; null at first, so the first call always builds.
    /// </summary>
    private Texture2D lastSelectedBackground;
    /// <summary>
    /// Set after the first DataLoadCompleted; until then, dimension changes are ignored because
    /// there are no textures or sprites.
    /// </summary>
    private bool graphicsInitialized;

    /// <summary>
    /// True from the start of UpdateWideScreen until its update finishes. Deactivating the
    /// GameObject stops its coroutines, so OnDisable clears this flag; otherwise it would stay true
    /// and block every later resize.
    /// </summary>
    private bool isUpdateRunning;

    /// <summary>
    /// A negative bias makes sampling prefer sharper mip levels; it is applied to each loaded copy.
    /// </summary>
    private float mipMapBias = -0.5f;

    void OnEnable()
    {
        onDataLoaded += DataLoadCompleted;
    }

    void OnDisable()
    {
        onDataLoaded -= DataLoadCompleted;
        isUpdateRunning = false;
    }

    bool applicationQuitted = false;
    void OnApplicationQuit()
    {
        // Once set, OnRectTransformDimensionsChange stops starting new resize coroutines.
        applicationQuitted = true;
    }

    void Awake()
    {
        ResetLastAspectRatio();
    }

    void Start()
    {
        mainCamHeight = 2 * mainCamera.orthographicSize;
        mainCamWidth = mainCamHeight * mainCamera.aspect;

        // Loading runs as a coroutine so each file read can be awaited across frames.
        StartCoroutine(LoadWideScreenBackgroundImages());
    }

    private void OnRectTransformDimensionsChange()
    {
        // Starts a resize only when sprites exist, the app is not quitting, no resize is pending
        // and the object is active, since StartCoroutine fails on an inactive GameObject.
        if (graphicsInitialized && !applicationQuitted && !isUpdateRunning && gameObject.activeInHierarchy && gameObject.activeSelf)
        {
            StartCoroutine(UpdateWideScreen());
        }
    }

    private IEnumerator UpdateWideScreen()
    {
        isUpdateRunning = true;

        // Waiting for the end of the frame lets this frame's layout settle before CanvasRect is
        // read; several change callbacks in one frame lead to one update because of the flag.
        yield return new WaitForEndOfFrame();

        UpdateBackground();

        isUpdateRunning = false;
    }

    private void DataLoadCompleted()
    {
        // Sprites must exist before the scheduled resize uses the images; starting the coroutine
        // sets isUpdateRunning right away, so a size change during this call does not start a
        // second one.
        ResetLastAspectRatio();
        SetupValues();
        CreateBackgroundSprites();
        StartCoroutine(UpdateWideScreen());
        graphicsInitialized = true;
    }

    void SetSizeDifference()
    {
        // Example: a canvas height of 2400 gives 240; 2160.5 gives an excess of 0.5, which becomes
        // 0; a smaller canvas gives a negative value, which also becomes 0.
        _heightDifference = (MainCanvasHeight - defaultHeight) <= 1.0f ? 0f : (MainCanvasHeight - defaultHeight);
        _widthDifference = (MainCanvasWidth - defaultWidth) <= 1.0f ? 0f : (MainCanvasWidth - defaultWidth);
    }

    
    public int getSelectedBGIndex()
    {
        // Returns -1 when the selected name is not in the list, for example the initial "0" before
        // loading replaces it.
        return this.backgroundIDs.IndexOf(this.selectedBackGroundName);
    }

    void ResetLastAspectRatio()
    {
    }

    public void SetSelectedBackground(string bg)
    {
        this.selectedBackGroundName = bg;
        // The name is assigned before the lookup, so an ID that was never loaded stores the new
        // name and then throws KeyNotFoundException, leaving the texture unchanged.
        this.selectedBackground = this.backgrounds[this.selectedBackGroundName];
        CreateBackgroundSprites();
        // Resizes immediately, without the end-of-frame wait used by UpdateWideScreen.
        this.UpdateBackground();
    }

    public void ResetToDefaultBackground()
    {
        // Changes only the stored name; selectedBackground and the sprites keep their current
        // values.
        this.selectedBackGroundName = this.defaultBackgroundName;
    }

    void SetupValues()
    {
        currentAspectRatio = wideScreenCamera.aspect;

        MainCanvasHeight = CanvasRect.rect.height;
        MainCanvasWidth = CanvasRect.rect.width;

        SetSizeDifference();
    }

    private void UpdateBackground(){
        SetupValues();

        // The canvas is not larger than the reference on either axis, so all four bars are hidden.
        if(_widthDifference <= 1.0f && _heightDifference <= 1.0f){
            EnableBackgrounds(false,false);
            return;
        }

        // Width is checked first, so when both axes exceed the reference, only the left and right
        // bars are shown.
        if (_widthDifference > 0f){
            EnableBackgrounds(false,true);

            // Example: a canvas width of 5120 gives an excess of 1280, so each side bar is 640
            // wide.
            relatedDifference = Mathf.Min(_widthDifference * 0.5f, defaultWidth);

            //adjust left background
            BackGroundLeft.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, relatedDifference);

            //adjust right background
            BackGroundRight.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, relatedDifference);


        } else if(_heightDifference > 0f){
            EnableBackgrounds(true, false);

            // Example: a canvas height of 2880 gives an excess of 720, so the top and bottom bars
            // are each 360 high.
            relatedDifference = Mathf.Min(_heightDifference * 0.5f, defaultHeight);

            //adjust top background
            BackGroundTop.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, relatedDifference);

            //adjust bottom background
            BackGroundBottom.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, relatedDifference);

        }


    }

    private void CreateBackgroundSprites()
    {
        // When the texture has changed, each of the four images gets its own sprite covering the
        // whole texture, with a bottom-left pivot and 100 pixels per unit; both the image and its
        // parent's Image are enabled.
        if (this.lastSelectedBackground != this.selectedBackground)
        {
            //Change Sizes for Left and Right
            BackGroundLeft.overrideSprite = Sprite.Create(selectedBackground, new Rect(0, 0, this.selectedBackground.width, this.selectedBackground.height), new Vector2(0f, 0f), 100f);
            BackGroundLeft.transform.GetComponent<Image>().enabled = true;
            BackGroundLeft.transform.parent.GetComponent<Image>().enabled = true;
            BackGroundRight.overrideSprite = Sprite.Create(selectedBackground, new Rect(0, 0, selectedBackground.width, selectedBackground.height), new Vector2(0f, 0f), 100f);
            BackGroundRight.transform.GetComponent<Image>().enabled = true;
            BackGroundRight.transform.parent.GetComponent<Image>().enabled = true;
            //Change Sizes for top and bottom
            BackGroundTop.overrideSprite = Sprite.Create(selectedBackground, new Rect(0, 0, selectedBackground.width, selectedBackground.height), new Vector2(0f, 0f), 100f);
            BackGroundTop.transform.GetComponent<Image>().enabled = true;
            BackGroundTop.transform.parent.GetComponent<Image>().enabled = true;
            BackGroundBottom.overrideSprite = Sprite.Create(selectedBackground, new Rect(0, 0, selectedBackground.width, selectedBackground.height), new Vector2(0f, 0f), 100f);
            BackGroundBottom.transform.GetComponent<Image>().enabled = true;
            BackGroundBottom.transform.parent.GetComponent<Image>().enabled = true;
            lastSelectedBackground = selectedBackground;
        }
    }

    void EnableBackgrounds(bool enableTopBottom, bool enableLeftRight)
    {
        // Toggles only the child images; the parent Images enabled in CreateBackgroundSprites stay
        // on.
        BackGroundRight.enabled = BackGroundLeft.enabled = enableLeftRight;
        BackGroundTop.enabled = BackGroundBottom.enabled = enableTopBottom;
    }

    private float usableWidthDifference()
    {
        switch (selectedBackground.width)
        {
            case 1920: return Mathf.RoundToInt (_widthDifference / 2);
            case 2560: return Mathf.RoundToInt (_widthDifference / 1.5f);
            case 3840: return _widthDifference;
            default: return _widthDifference;
        }
    }

    private float usableHeightDifference()
    {
        switch (selectedBackground.height)
        {
            case 1080: return Mathf.RoundToInt (_heightDifference / 2);
            case 1200: return Mathf.RoundToInt (_heightDifference / 1.8f);
            case 1440: return Mathf.RoundToInt (_heightDifference / 1.5f);
            case 2160: return _heightDifference;
            default: return _heightDifference;
        }
    }

    IEnumerator LoadWideScreenBackgroundImages()
    {
        // GetFiles throws if the folder does not exist, and the order of the files it returns is
        // not guaranteed, so the "first" background follows that order.
        DirectoryInfo dir = new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, path));
        FileInfo[] info = dir.GetFiles("*.png");
        foreach (FileInfo file in info)
        {
            // Create a Web Request to the file path and await the data retrieved
            using (UnityWebRequest webReq = UnityWebRequestTexture.GetTexture("file://" + file.FullName.ToString()))
            {
                // Files are loaded one at a time; each yield waits until its request completes.
                yield return webReq.SendWebRequest();

                // Check for errors
                if (webReq.result == UnityWebRequest.Result.ConnectionError || webReq.result == UnityWebRequest.Result.ProtocolError)
                {
                    // A file that fails to load is logged and skipped; it gets no ID.
                    Debug.Log(webReq.error);
                }

                else
                {
                    // Copy the downloaded texture into a new readable texture with the configured mip map bias.
                    Texture2D webTex = DownloadHandlerTexture.GetContent(webReq);
                    // Example: file "3.png" gives ID "<localized Type word> 3"; an ID that already
                    // exists is skipped, so the first texture loaded under it is kept.
                    string ID = SettingsService.GetLocalizedWord("Type") + " " + Path.GetFileNameWithoutExtension(file.ToString());
                    if (!this.backgrounds.ContainsKey(ID))
                    {
                        // The new texture has default format and mipmaps; copying the pixels into
                        // it and calling Apply uploads it and builds mipmaps with the bias set.
                        Texture2D myTexture = new Texture2D(webTex.width, webTex.height);
                        myTexture.SetPixels(webTex.GetPixels());
                        myTexture.mipMapBias = this.mipMapBias;
                        myTexture.Apply();

                        this.backgrounds.Add(ID, myTexture);
                        this.backgroundIDs.Add(ID);
                    }
                }
            }
        }
        // Throws when no PNG loaded successfully, and then the event below is never raised;
        // otherwise the first loaded ID becomes the selection before the event is raised.
        this.selectedBackground = this.backgrounds[this.backgroundIDs[0]];
        this.selectedBackGroundName = this.backgroundIDs[0];

        //Invoke Event once background sprites are loaded.
        if (onDataLoaded != null)
            onDataLoaded();
    }
}
