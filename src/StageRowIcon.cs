using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using StadiumSpace;

/// <summary>
/// Class for controling the icon display of a stage row.
/// </summary>
public class StageRowIcon : MonoBehaviour
{
    /// <summary>
    /// Needed Sprite / Icon
    /// </summary>
    [SerializeField]
    private Image icon;

    [Space]

    /// <summary>
    /// Mask Image for coloring the background of the icon
    /// </summary>
    [SerializeField]
    private Image mask;

    /// <summary>
    /// Cross out object
    /// </summary>
    [SerializeField]
    private GameObject crossOut;

    [Space]

    /// <summary>
    /// Image of the badge which contains every icon
    /// </summary>
    [SerializeField]
    private Image badgeBackground;

    [SerializeField]
    private Image badgeTopLight;

    /// <summary>
    /// Image of the stars banner
    /// </summary>
    [SerializeField]
    private Image starsBackground;

    /// <summary>
    /// Stars that stands for the building stage
    /// </summary>
    [SerializeField]
    private List<GameObject> stars = new List<GameObject>();

    /// <summary>
    /// Star containers, used to change amount of star containers easily
    /// </summary>
    [SerializeField]
    private List<GameObject> starContainers = new List<GameObject>();

    [Header("Colors")]

    /// <summary>
    /// Color of the badge in case a building is not built up to this stage
    /// </summary>
    [SerializeField]
    private Color inactiveBadgeBackgroundColor;


    [SerializeField]
    private Color inactiveBadgeTopLightColor;

    /// <summary>
    /// Default values for all images
    /// </summary>
    private Color originalColorBG, originalColorTopLight, originalColorStarsBG;

    /// <summary>
    /// Amount of stars when initialized. Used to turn the stars on/off
    /// </summary>
    private int initialStars;

    /// <summary>
    /// Utilities that match sprites to Buildings/-Stages
    /// </summary>
    private StadiumPictureUtilities spu;

    #region Initialization (Sprite and Stars)
    void Awake()
    {
        this.spu = SettingsService.Instance.StaditumPicUtils;

        // Save the default values
        this.originalColorBG = this.badgeBackground.color;
        this.originalColorTopLight = this.badgeTopLight.color;
        this.originalColorStarsBG = this.starsBackground.color;
    }

    /// <summary>
    /// Initialize entire icon, so that it can set all images correctly.
    /// Sets sprite image, sets star sprites.
    /// </summary>
    /// <param name="building"></param>
    /// <param name="stage"></param>
    /// <param name="maxStage"></param>
    public void Initialize(Stadium.BuildingID building, int stage, int maxStage, bool showStars = true)
    {
        // Stage 0 or below is shown crossed out, but only when stars are shown. Non-short-circuit
        // & evaluates both sides; with bools the result matches &&.
        if (stage <= 0 & showStars)
        {
            // Runs before SetupStars, so initialStars is still 0 here and the crossed-out state
            // keeps no stars lit.
            SetActive(false);
        }

        this.icon.sprite = this.spu.GetSprite(building);

        if (showStars)
        {
            // Sets initialStars, so a later SetActive(true) restores this count.
            SetupStars(stage, maxStage);
        }
    }

    /// <summary>
    /// Initialize entire icon, so that it can set all images correctly.
    /// Sets sprite image, sets star sprites.
    /// </summary>
    /// <param name="interior"></param>
    /// <param name="stage"></param>
    /// <param name="maxStage"></param>
    public void Initialize(Stadium.InteriorID interior, int stage, int maxStage, bool showStars = true)
    {
        if (stage <= 0 & showStars)
        {
            SetActive(false);
        }

        this.icon.sprite = this.spu.GetSprite(interior);

        if (showStars)
        {
            SetupStars(stage, maxStage);
        }
    }

    /// <summary>
    /// Initialize entire icon, so that it can set all images correctly.
    /// Sets sprite image, sets star sprites.
    /// </summary>
    /// <param name="sector"></param>
    /// <param name="stage"></param>
    /// <param name="maxStage"></param>
    public void Initialize(Stadium.SectorID sector, int stage, int maxStage, bool showStars = true)
    {
        if (stage <= 0 & showStars)
        {
            SetActive(false);
        }

        this.icon.sprite = this.spu.GetSprite(sector);

        if (showStars)
        {
            SetupStars(stage, maxStage);
        }
    }

    /// <summary>
    /// Initialize entire icon, so that it can set all images correctly.
    /// Sets sprite image, sets star sprites.
    /// </summary>
    /// <param name="sectorComponent"></param>
    /// <param name="stage"></param>
    /// <param name="maxStage"></param>
    public void Initialize(Stadium.SectorComponentID sectorComponent, int stage, int maxStage, bool showStars = true)
    {
        if (stage <= 0 & showStars)
        {
            SetActive(false);
        }

        this.icon.sprite = this.spu.GetSprite(sectorComponent);

        if (showStars)
        {
            SetupStars(stage, maxStage);
        }
    }
    #endregion

    /// <summary>
    /// Sets all the images active or deactive.
    /// </summary>
    public void SetActive(bool value)
    {
        // An initialStars of 0 means Initialize never set stars or the stage was 0, so
        // reactivation has nothing to show.
        if (value && initialStars <= 0)
        {
            Debug.LogError("You are trying to set the Icon active, but Building Stage is " + initialStars + ". Did you Initialize the Icon? (StageRowIcon.Initialize())");
        }

        SetStars(value ? initialStars : 0);
        this.badgeBackground.color = value ? this.originalColorBG : this.inactiveBadgeBackgroundColor;
        this.badgeTopLight.color = value ? this.originalColorTopLight : this.inactiveBadgeTopLightColor;
        this.starsBackground.color = value ? this.originalColorStarsBG : this.inactiveBadgeBackgroundColor;
        // The mask and cross-out are on only while inactive.
        this.mask.enabled = !value;
        this.crossOut.SetActive(!value);
    }

    /// <summary>
    /// Setups how many stars and star containers can be displayed on one icon (e.g. in planner)
    /// </summary>
    private void SetupStars(int count, int maxCount)
    {
        // Kept so SetActive(true) can restore the stars after SetActive(false) cleared them.
        this.initialStars = count;

        SetStarContainers(maxCount);
        SetStars(count);
    }

    /// <summary>
    /// Turns the stars on, if index smaller than count
    /// </summary>
    /// <param name="count"></param>
    private void SetStars(int count)
    {
        for (int i = 0; i < this.stars.Count; i++)
        {
            this.stars[i].SetActive(i < count);
        }
    }

    /// <summary>
    /// Turns the star containers on, if index smaller than count
    /// </summary>
    private void SetStarContainers(int count)
    {
        // With more stages than containers, the containers are left as they were and an exception
        // is only logged.
        if (count > this.starContainers.Count)
        {
            Debug.LogException(new System.NullReferenceException("StageRowIcon was set up to only have a max of 5 stars in inspector, but max stage is " + count + "! If this is intended, add (duplicate) more StarContainers to StageRowIcon and drag them into the starContainers List. Prefab Name: 'StageRowIcon'"));
        }
        else
        {
            for (int i = 0; i < this.starContainers.Count; i++)
            {
                this.starContainers[i].SetActive(i < count);
            }
        }

    }
}
