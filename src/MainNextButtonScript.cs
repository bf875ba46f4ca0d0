/*
 * Fades a standalone button between a resting and a hover look. Pointer enter and exit restart a
 * timer and pick a direction in cid. Update then slerps the image, text and top-light colours
 * between fixed start and end colours over 0.3 seconds with a smootherstep curve. Entering also
 * plays the main hover sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class MainNextButtonScript : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    public Button ThisButton;
    public TextMeshProUGUI teMeshPro;
    public Image Img;
    public Image TopLight;
    public AssetAdjustHelper AdjustBG;
    public AssetAdjustHelper AdjustShadow;
    public AssetAdjustHelper AdjustTopLight;
    [SerializeField] private Color OriginalTextColor;
    [SerializeField] private Color TextColorHover;
    [SerializeField] private Color OriginalImageColor;
    [SerializeField] private Color ImageColorHover;
    [SerializeField] private Color OriginalPatternCol;
    [SerializeField] private Color PatternColorHover;
    [SerializeField] private Color PatternColorActive;
    private float currentLerpTime;
    private float lerpTime = .3f;
    private Color imgCol;
    private Color txtCol;
    private Color ptnCol;
    private SpriteState normalState;
    /// <summary>
    /// ToDefault fades from the hover colours to the originals, and ToColorize fades the other way.
    /// </summary>
    public ColorID cid = ColorID.ToDefault;

    public enum ColorID
    {
        None,
        ToDefault,
        ToColorize,
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.ThisButton.OnPointerEnter(eventData);
        // Update slerps between fixed endpoints, so restarting at zero starts a reverse fade at
        // the full opposite colour even if the last fade was only half done.
        this.currentLerpTime = 0f;
        this.currentLerpTime = 0f;
        this.cid = ColorID.ToColorize;
        SettingsService.SoundMgr.PlayMainBtnHover();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        this.ThisButton.OnPointerExit(eventData);
        this.currentLerpTime = 0f;
        this.cid = ColorID.ToDefault;
        
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector value with the Button on this object. The original text and
        // top-light colours are taken from their current colours, so the serialized values of
        // those two fields are replaced.
        ThisButton = GetComponent<Button>();
        OriginalTextColor = teMeshPro.color;
        OriginalPatternCol = TopLight.color;
    }

    // Update is called once per frame
    void Update()
    {
        this.currentLerpTime += Time.deltaTime;

        // Clamping keeps fadeProgress at exactly 1 once the fade is done; without it the ratio would grow
        // past 1 and overshoot the target colour.
        if (this.currentLerpTime > this.lerpTime)
        {
            this.currentLerpTime = this.lerpTime;
        }
        

        float fadeProgress = this.currentLerpTime / this.lerpTime;
        // Smootherstep curve; at a raw ratio of 0.5 it also gives 0.5.
        fadeProgress = fadeProgress * fadeProgress * fadeProgress * (fadeProgress * (6f * fadeProgress - 15f) + 10f);

        // Once the timer is clamped to lerpTime, nothing is written until the next enter or exit
        // resets it.
        if (this.currentLerpTime != this.lerpTime)
        {
            if (this.cid == ColorID.ToDefault)
            {
                this.imgCol = Colorx.Slerp(ImageColorHover, OriginalImageColor, fadeProgress);
                this.txtCol = Colorx.Slerp(TextColorHover, OriginalTextColor, fadeProgress);
                this.ptnCol = Colorx.Slerp(PatternColorHover, OriginalPatternCol, fadeProgress);
                 this.Img.color = this.imgCol;
                if (teMeshPro != null)
                {
                    this.teMeshPro.color = this.txtCol;
                }
                if (TopLight != null)
                {
                    // The top light is left alone while it shows PatternColorActive, so an active
                    // pattern colour set elsewhere is not faded over.
                    if (TopLight.color != this.PatternColorActive)
                    {
                        this.TopLight.color = this.ptnCol;
                    }
                }
            }

            else if (this.cid == ColorID.ToColorize)
            {
                this.imgCol = Colorx.Slerp(OriginalImageColor, ImageColorHover, fadeProgress);
                this.txtCol = Colorx.Slerp(OriginalTextColor, TextColorHover, fadeProgress);
                this.ptnCol = Colorx.Slerp(OriginalPatternCol, PatternColorHover, fadeProgress);
                this.Img.color = this.imgCol;
                if (teMeshPro != null)
                {
                    this.teMeshPro.color = this.txtCol;
                }
                if (TopLight != null)
                {
                    if (TopLight.color != this.PatternColorActive)
                    {
                        this.TopLight.color = this.ptnCol;
                    }
                }
            }           


        }

    }


}
