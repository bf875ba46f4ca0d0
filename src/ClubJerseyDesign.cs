/*
 * Drives the kit editor popup. It spawns a turntable JerseyControl that holds the current user's
 * home and away kits, wires the UI buttons to it once, and copies its colour IDs back into the
 * preview images whenever it raises onColorChange. Colour and pattern buttons store the garment
 * being edited in CurrentColorPickerClothingType or CurrentTexturePickerClothingType, refresh the
 * picker's title and handlers, then open or toggle a floating picker placed beside that garment.
 * Swatch cells read those fields when clicked, so one set of cells serves every garment. A drag
 * that starts on JerseyViewMask rotates the turntable camera, and Clear, Reset and OnDestroy
 * destroy the turntable so the next setup call rebuilds it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClubJerseyDesign : ClubSelectionPatternGUI, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region Public Properties 

    /// <summary>
    /// Kept in step with ColorPickerCUI by OnColorValueChange, which SetupJerseyGUI subscribes only
    /// once.
    /// </summary>
    [HideInInspector] public Color ColorPickerColor;

    /// <summary>
    /// Garment that the colour swatches and the reset button act on; swatch handlers read it at
    /// click time rather than at creation, so a colour button only has to set it before opening the
    /// picker.
    /// </summary>
    JerseyControl.ClothingType CurrentColorPickerClothingType;
    /// <summary>
    /// Garment whose patterns the texture picker lists; the pattern cell and back button handlers
    /// read it at click time.
    /// </summary>
    JerseyControl.ClothingType CurrentTexturePickerClothingType;

    #endregion

    #region References on UI Screen

    [Header("Color Buttons and CurrColorImage")]
    public Button BtnDetailColorPicker;
    public Button BtnHomeJersey;
    [Space]
    public Button BtnJerseyColorPicker;
    public Button BtnRandomizeJersey;

    [Header("Other Buttons")]
    public Button BtnResetJersey;
    [Header("Pattern Buttons")]
    public Button BtnShirtPattern;
    [Space]
    public Button BtnShoesColorPicker;
    public Button BtnShoesPattern;
    [Space]
    public Button BtnShortsColorPicker;
    public Button BtnShortsPattern;
    [Space]
    public Button BtnSocksColorPicker;
    public Button BtnSocksPattern;

    public Button BtnAwayJersey;

    public Button BtnClose;
    public Button BtnColorPickerReset;
    public Button BtnColorPickerClose;
    public Button BtnTexturePickerBack;
    public Button BtnTexturePickerClose;
    #endregion

    #region GUI Specific

    public CUIColorPicker ColorPickerCUI;
    public Transform ColorPickerHolder;
    public ButtonScript_Redesign ColorPickerTgl;

    public TextMeshProUGUI ColorPickerTitle;
    public Transform ColorSwatchHolder;

    [Header("Prefabs")]
    public GameObject ColorSwatchPrefab;

    public Image DetailCurrentColor;

    [Header("Images")]
    public Image JerseyBaseColor;
    [Header("Pickers in Hierarchy")]
    public Transform JerseyColorPicker;
    [HideInInspector] public JerseyControl JerseyCtrl;
    public Image JerseyCurrentColor;
    public Image JerseySelectedColor;
    public GameObject JerseyTurntablePrefab;

    #endregion

    #region Other References

    [Header("Other References")]
    public RectTransform JerseyViewMask;

    public RectTransform PositionerDetail;
    public RectTransform PositionerJersey;
    public RectTransform PositionerShoes;
    public RectTransform PositionerShorts;
    public RectTransform PositionerSocks;
    public Image ShoesCurrentColor;
    public Image ShoesSelectedColor;
    public Image ShortsCurrentColor;
    public Image ShortsSelectedColor;
    public Image SocksCurrentColor;
    public Image SocksSelectedColor;
    public ButtonScript_Redesign SwatchesTgl;
    [Space]
    public GameObject TexturePicker;
    public TextMeshProUGUI TexturePickerTitle;
    public Transform TextureSwatchHolder;
    public GameObject TextureSwatchPrefab;

    /// <summary>
    /// Filled by CreateColorSwatches; SetUpColorButtons checks its count so the swatches are
    /// spawned only once.
    /// </summary>
    private List<ColorPickerCell> ColorSwatchButtons = new List<ColorPickerCell>();

    /// <summary>
    /// Thumbnail textures delivered by LoadThumbnail callbacks; ClearTextures destroys them
    /// whenever the pattern list is rebuilt and when this object is destroyed.
    /// </summary>
    private List<Texture> loadedThumbnailTextures = new List<Texture>();

    /// <summary>
    /// Button that last opened either picker; TogglePicker compares against it to tell a repeated
    /// click, which toggles, from a different button, which opens.
    /// </summary>
    private Button currentlyOpenPicker;

    /// <summary>
    /// Set after the first SetupJerseyGUI so button listeners and the colour picker subscription
    /// are added only once.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// True only from a drag that began on JerseyViewMask until that drag ends; OnDrag ignores
    /// every other drag.
    /// </summary>
    private bool startedDraggingOnMask;
    private List<ColorPickerCell> TextureSwatchButtons = new List<ColorPickerCell>();
    /// <summary>
    /// Mask-local pointer position at drag start; finalMousePos holds the offset from it while
    /// dragging.
    /// </summary>
    private Vector2 initialMousePos;
    private Vector2 finalMousePos;
    #endregion
    #region IPopUp Implementation

    /// <summary>
    /// Hides the close button, then builds the editor from the current user's stored kits, taking
    /// index 0 as home and index 1 as away.
    /// </summary>
    public override void Init(NewGameData data)
    {
        BtnClose.gameObject.SetActive(false);
        SetupJerseyGUI(new JerseyHolder(GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][0], GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][1]));
    }
    /// <summary>
    /// Same setup as Init, but the close button runs the caller's closeAction.
    /// </summary>
    public void InitializeDefault(System.Action closeAction)
    {
        BtnClose.onClick.AddListener(() => { closeAction(); });
        SetupJerseyGUI(new JerseyHolder(GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][0], GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][1]));
    }
    /// <summary>
    /// Entry used by the popup flow: closing despawns this popup through Manager with
    /// DisplayOption.None.
    /// </summary>
    public override void InitializeGUI()
    {
        BtnClose.onClick.AddListener(() => { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });
        SetupJerseyGUI(new JerseyHolder(GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][0], GameManager.Instance.Data.UserJerseys[GameManager.Instance.GetCurrentUser()][1]));
    }

    /// <summary>
    /// Destroys the turntable and nulls the reference, so the next SetupJerseyGUI instantiates a
    /// fresh one while the existing button listeners stay in place.
    /// </summary>
    public override void Clear()
    {
        if (JerseyCtrl != null)
        {
            Destroy(JerseyCtrl.gameObject);
            JerseyCtrl = null;
        }
    }

	/// <summary>
	/// Behaves the same as Clear.
	/// </summary>
	public override void Reset()
	{
		if(JerseyCtrl != null)
        {
			Destroy(JerseyCtrl.gameObject);
            JerseyCtrl = null;
        }
	}

	/// <summary>
	/// The turntable is instantiated with no parent, so it does not go away with this object and
	/// has to be destroyed here along with the loaded thumbnails.
	/// </summary>
	private void OnDestroy()
    {
        ClearTextures();
        if (JerseyCtrl != null)
        {
            Destroy(JerseyCtrl.gameObject);
        }
    }

    /// <summary>
    /// This popup provides no club; callers receive null.
    /// </summary>
    public override Club GetInformation()
    {
        return null;
    }

    /// <summary>
    /// Reads the colour IDs of the jersey that JerseyCtrl reports as active and converts each
    /// through JerseyUtils for the five preview images. Runs after every home/away switch and on
    /// each onColorChange, and needs JerseyCtrl to be set.
    /// </summary>
    public void UpdateColorDisplays()
    {
        var data = JerseyCtrl.GetActiveJersey();
        JerseyBaseColor.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(data.BaseColorID);
        JerseySelectedColor.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(data.JerseyColorID);
        ShortsSelectedColor.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(data.ShortsColorID);
        SocksSelectedColor.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(data.SocksColorID);
        ShoesSelectedColor.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(data.ShoesColorID);
    }

    #endregion

    #region Local Fuctions

    /// <summary>
    /// Saves whether the away kit is selected in the user's settings, which SetupJerseyGUI reads to
    /// restore the choice later, then asks both toggles to mark the given button active; for
    /// example, passing BtnHomeJersey stores false.
    /// </summary>
    void ActivateButton(Button button)
    {
        GameManager.Instance.GetCurrentUser().userSettings.JerseyAwayWasSelected = button == BtnAwayJersey;
        BtnHomeJersey.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(button);
        BtnAwayJersey.GetComponentInParent<ButtonScript_Redesign>().AskForActiveButton(button);
    }

    /// <summary>
    /// Keeps the swatch tab and the free picker tab showing a single active tab.
    /// </summary>
    void ActivateButtonColorPicker(Button button)
    {
        ColorPickerTgl.AskForActiveButton(button);
        SwatchesTgl.AskForActiveButton(button);
    }

    /// <summary>
    /// Thumbnails are runtime textures that have to be destroyed explicitly; clearing the list
    /// afterwards keeps them from being destroyed a second time.
    /// </summary>
    void ClearTextures()
    {
        foreach (var tex in loadedThumbnailTextures)
        {
            Destroy(tex);
        }
        loadedThumbnailTextures.Clear();
    }

    /// <summary>
    /// Spawns one cell per entry of the jersey swatch palette, and the palette index i becomes the
    /// colour ID passed to SetColorID.
    /// </summary>
    void CreateColorSwatches()
    {
        ColorSwatchButtons = new List<ColorPickerCell>();
        for (int i = 0; i < GameDesignData.Colors.JerseySwatch.Colors.Count; i++) 
        {
            var cell = GUIUtilities.SpawnGUI(ColorSwatchPrefab, true, ColorSwatchHolder).GetComponent<ColorPickerCell>();

            cell.PickerColorDisplay.color = GameDesignData.Colors.JerseySwatch.Colors[i];
            cell.PickerColorID = i;
            // The handler reads CurrentColorPickerClothingType when clicked, so the same swatch
            // colours whichever garment's button opened the picker.
            cell.BtnPickerSelector.onClick.AddListener(() => { JerseyCtrl.SetColorID(CurrentColorPickerClothingType, cell.PickerColorID); });
            ColorSwatchButtons.Add(cell);
        }

        // The two tabs switch between the swatch grid and the free colour picker, and the swatch
        // tab starts out marked active.
        SwatchesTgl.GetButton().onClick.AddListener(() =>
        {
            SwitchColorPickerSwatchMode(true);
            ActivateButtonColorPicker(SwatchesTgl.GetButton());
        });
        ActivateButtonColorPicker(SwatchesTgl.GetButton());

        ColorPickerTgl.GetButton().onClick.AddListener(() =>
        {
            SwitchColorPickerSwatchMode(false);
            ActivateButtonColorPicker(ColorPickerTgl.GetButton());
        });
    }

    /// <summary>
    /// Rebuilds the pattern list: it frees the previous thumbnails, takes the count for the garment
    /// (the shirt count for any other type), spawns that many cells and requests each thumbnail
    /// asynchronously.
    /// </summary>
    void CreateTextureSwatches(JerseyUtilities.PatternType type)
    {
        ClearTextures();

        int length;

        switch (type)
        {
            case JerseyUtilities.PatternType.Shirt:
                length = SettingsService.Instance.JerseyUtils.ShirtsCount;
                break;
            case JerseyUtilities.PatternType.Shorts:
                length = SettingsService.Instance.JerseyUtils.ShortsCount;
                break;
            case JerseyUtilities.PatternType.Socks:
                length = SettingsService.Instance.JerseyUtils.SocksCount;
                break;
            case JerseyUtilities.PatternType.Shoes:
                length = SettingsService.Instance.JerseyUtils.ShoesCount;
                break;
            default:
                length = SettingsService.Instance.JerseyUtils.ShirtsCount;
                break;
        }

        for (int i = 0; i < length; i++)
        {
            var cell = GUIUtilities.SpawnGUI(TextureSwatchPrefab, true, TextureSwatchHolder).GetComponent<ColorPickerCell>();
            // Per-iteration copy of i. The callback runs later, after the shared loop variable has
            // moved on, so it must not read i itself.
            var displayId = i;
            // A cell joins TextureSwatchButtons at once but gets its click handler only when its
            // thumbnail arrives. Until then it shows no texture and selects nothing.
            TextureSwatchButtons.Add(cell);
            SettingsService.Instance.JerseyUtils.LoadThumbnail(CurrentTexturePickerClothingType.ToPatternType(), i, (tex) =>
            {
                // In Unity a swatch destroyed before its thumbnail arrives compares equal to null,
                // and in that case the texture is destroyed instead of being kept.
                if (cell == null)
                {
                    Destroy(tex);
                    return;
                }
                loadedThumbnailTextures.Add(tex);
                cell.PickerColorDisplay.transform.GetComponentInChildren<RawImage>().texture = tex;
                cell.PickerColorID = displayId;
                // Reads CurrentTexturePickerClothingType at click time, so the pattern is applied
                // to the garment whose list is showing.
                cell.BtnPickerSelector.onClick.AddListener(() => { JerseyCtrl.SetPatternID(CurrentTexturePickerClothingType, cell.PickerColorID); });
            });

        }
    }

    void OnColorValueChange(Color color)
    {
        ColorPickerColor = color;
    }

    /// <summary>
    /// Moves both pickers next to the garment whose button was pressed and falls back to the jersey
    /// position. For example, BtnShortsPattern and BtnShortsColorPicker both use PositionerShorts,
    /// and the detail colour and shirt pattern buttons share PositionerDetail.
    /// </summary>
    void RepositionPicker(Button currentButton)
    {
        var pos = PositionerJersey.position;

        if (currentButton == BtnJerseyColorPicker)
            pos = PositionerJersey.position;
        else if (currentButton == BtnShortsColorPicker || currentButton == BtnShortsPattern)
            pos = PositionerShorts.position;
        else if (currentButton == BtnSocksColorPicker || currentButton == BtnSocksPattern)
            pos = PositionerSocks.position;
        else if (currentButton == BtnShoesColorPicker || currentButton == BtnShoesPattern)
            pos = PositionerShoes.position;
        else if (currentButton == BtnDetailColorPicker || currentButton == BtnShirtPattern)
            pos = PositionerDetail.position;

        JerseyColorPicker.position = pos;
        TexturePicker.transform.position = pos;
    }

    /// <summary>
    /// Tints the garment's current colour image; Base maps to the detail image, and any other type
    /// changes nothing.
    /// </summary>
    void SetButtonColor(Color color, JerseyControl.ClothingType clothing)
    {
        switch (clothing)
        {
            case JerseyControl.ClothingType.Jersey:
                JerseyCurrentColor.color = color;
                break;
            case JerseyControl.ClothingType.Shorts:
                ShortsCurrentColor.color = color;
                break;
            case JerseyControl.ClothingType.Socks:
                SocksCurrentColor.color = color;
                break;
            case JerseyControl.ClothingType.Shoes:
                ShoesCurrentColor.color = color;
                break;
            case JerseyControl.ClothingType.Base:
                DetailCurrentColor.color = color;
                break;
        }
    }

    /// <summary>
    /// Each colour button sets the garment first, then refreshes the picker's title and handlers,
    /// then toggles it. The order matters because UpdateJerseyColorPicker reads the garment field.
    /// </summary>
    void SetUpColorButtons()
    {
        BtnJerseyColorPicker.onClick.AddListener(() =>
        {
            CurrentColorPickerClothingType = JerseyControl.ClothingType.Jersey;
            UpdateJerseyColorPicker();
            TogglePicker(true, BtnJerseyColorPicker);
        });
        BtnDetailColorPicker.onClick.AddListener(() =>
        {
            CurrentColorPickerClothingType = JerseyControl.ClothingType.Base;
            UpdateJerseyColorPicker();
            TogglePicker(true, BtnDetailColorPicker);
        });
        BtnShortsColorPicker.onClick.AddListener(() =>
        {
            CurrentColorPickerClothingType = JerseyControl.ClothingType.Shorts;
            UpdateJerseyColorPicker();
            TogglePicker(true, BtnShortsColorPicker);
        });
        BtnSocksColorPicker.onClick.AddListener(() =>
        {
            CurrentColorPickerClothingType = JerseyControl.ClothingType.Socks;
            UpdateJerseyColorPicker();
            TogglePicker(true, BtnSocksColorPicker);
        });
        BtnShoesColorPicker.onClick.AddListener(() =>
        {
            CurrentColorPickerClothingType = JerseyControl.ClothingType.Shoes;
            UpdateJerseyColorPicker();
            TogglePicker(true, BtnShoesColorPicker);
        });

        // Swatches are shared by all garments, so they are created only while none exist.
        if (ColorSwatchButtons.Count <= 0)
        {
            CreateColorSwatches();
        }
    }

    /// <summary>
    /// Wires a cell so that clicking it shows btn, applies the cell's colour ID to the given
    /// garment and paints btn's own ColorPickerCell with the resulting colour; btn must carry a
    /// ColorPickerCell.
    /// </summary>
    void SetUpColorSelection(Button btn, ColorPickerCell cell, JerseyControl.ClothingType cloth)
    {
        cell.BtnPickerSelector.onClick.AddListener(() =>
        {
            btn.gameObject.SetActive(true);
            JerseyCtrl.SetColorID(cloth, cell.PickerColorID);
            btn.GetComponent<ColorPickerCell>().PickerColorDisplay.color = JerseyCtrl.JerseyUtils.GetUserColorFromID(cell.PickerColorID);
        });
    }

    void SetupJerseyGUI(JerseyHolder userJerseyHolder)
    {
        // Button listeners and swatches must be created only once. Later calls from Init,
        // InitializeDefault or InitializeGUI return here while the turntable exists; after Clear
        // or Reset only the turntable is rebuilt, so no listener is added twice by this method.
        if (initialized && JerseyCtrl != null)
        {
            return;
        }

        // Spawned at the world origin with no parent; Clear, Reset and OnDestroy handle its
        // destruction.
        JerseyCtrl = Instantiate(JerseyTurntablePrefab, Vector3.zero, Quaternion.identity, null).GetComponent<JerseyControl>();
        JerseyCtrl.SetUpJerseyControl(userJerseyHolder);

        // Every new turntable gets its own listener, so a rebuild after Clear keeps the previews
        // in sync.
        JerseyCtrl.onColorChange.AddListener(delegate { UpdateColorDisplays(); });

        // Restores the last home/away choice saved by ActivateButton before SetUpMainButtons reads
        // Target to highlight a toggle.
        if (GameManager.Instance.GetCurrentUser().userSettings.JerseyAwayWasSelected)
        {
            if (JerseyCtrl != null)
            {
                JerseyCtrl.Target = JerseyControl.TargetType.Away;
                ActivateButton(BtnAwayJersey);
                UpdateColorDisplays();
            }            
        }

        if (!initialized)
        {
            SetUpMainButtons();
            SetUpColorButtons();
            SetUpPatternButtons();
            // Subscribed inside the initialized guard, so the handler is added once.
            ColorPickerCUI._onValueChange += OnColorValueChange;
        }
        UpdateColorDisplays();

        initialized = true;
    }

    /// <summary>
    /// Home and away switch the edited target and refresh the previews, while randomize and reset
    /// act on JerseyCtrl, with reset applied only to the current target. The handlers look up
    /// JerseyCtrl at click time, so they follow a rebuilt turntable.
    /// </summary>
    void SetUpMainButtons()
    {
        BtnHomeJersey.onClick.AddListener(() =>
        {
            JerseyCtrl.Target = JerseyControl.TargetType.Home;
            ActivateButton(BtnHomeJersey);
            UpdateColorDisplays();
        });

        BtnAwayJersey.onClick.AddListener(() =>
        {
            JerseyCtrl.Target = JerseyControl.TargetType.Away;
            ActivateButton(BtnAwayJersey);
            UpdateColorDisplays();
        });

        BtnRandomizeJersey.onClick.AddListener(() =>
        {
            JerseyCtrl.RandomizeAll();
        });

        BtnResetJersey.onClick.AddListener(() =>
        {
            JerseyCtrl.ResetJerseyFull(JerseyCtrl.Target);
        });

        // Highlights the toggle that matches the target, which is Away when SetupJerseyGUI
        // restored it from the user settings.
        if (JerseyCtrl.Target == JerseyControl.TargetType.Home)
            ActivateButton(BtnHomeJersey);
        else
            ActivateButton(BtnAwayJersey);
    }

    /// <summary>
    /// Pattern buttons follow the same order as the colour buttons: set the garment, rebuild the
    /// texture list, then toggle the texture picker.
    /// </summary>
    void SetUpPatternButtons()
    {
        BtnShirtPattern.onClick.AddListener(() =>
        {
            CurrentTexturePickerClothingType = JerseyControl.ClothingType.Jersey;
            UpdateJerseyTexturePicker();
            TogglePicker(false, BtnShirtPattern);
        });

        BtnShortsPattern.onClick.AddListener(() =>
        {
            CurrentTexturePickerClothingType = JerseyControl.ClothingType.Shorts;
            UpdateJerseyTexturePicker();
            TogglePicker(false, BtnShortsPattern);
        });

        BtnSocksPattern.onClick.AddListener(() =>
        {
            CurrentTexturePickerClothingType = JerseyControl.ClothingType.Socks;
            UpdateJerseyTexturePicker();
            TogglePicker(false, BtnSocksPattern);
        });

        BtnShoesPattern.onClick.AddListener(() =>
        {
            CurrentTexturePickerClothingType = JerseyControl.ClothingType.Shoes;
            UpdateJerseyTexturePicker();
            TogglePicker(false, BtnShoesPattern);
        });
    }

    /// <summary>
    /// Shows either the swatch grid or the free picker, and puts the saved colour back if switching
    /// the holders changed the picker's colour, so changing tabs leaves the chosen colour as it
    /// was.
    /// </summary>
    void SwitchColorPickerSwatchMode(bool showSwatches)
    {
        var savedPickerColor = ColorPickerCUI.Color;

       
        if (showSwatches)
        {
            ColorPickerHolder.gameObject.SetActive(false);
            ColorSwatchHolder.gameObject.SetActive(true);
        }
        else
        {
            ColorPickerHolder.gameObject.SetActive(true);
            ColorSwatchHolder.gameObject.SetActive(false);
        }

        if (ColorPickerCUI.Color != savedPickerColor)
        {
            ColorPickerCUI.Color = savedPickerColor;
        }
    }

    /// <summary>
    /// The other kind of picker is always hidden first. For example, shorts colour opens the colour
    /// picker, pressing it again hides it, and pressing shorts pattern next hides the colour picker
    /// and opens the texture picker because the button differs.
    /// </summary>
    void TogglePicker(bool isColorPicker, Button currentButton)
    {
        RepositionPicker(currentButton);

        // There is an active picker and the user clicked on it. It should turn off if different
        if (isColorPicker)
        {
            TexturePicker.SetActive(false);
            if (currentlyOpenPicker == currentButton)
            {
                JerseyColorPicker.gameObject.SetActive(!JerseyColorPicker.gameObject.activeSelf);
            }
            else
            {
                JerseyColorPicker.gameObject.SetActive(true);
                currentlyOpenPicker = currentButton;
            }
        }
        else
        {
            JerseyColorPicker.gameObject.SetActive(false);

            if (currentlyOpenPicker == currentButton)
            {
                TexturePicker.SetActive(!TexturePicker.activeSelf);
            }
            else
            {
                TexturePicker.SetActive(true);
                currentlyOpenPicker = currentButton;
            }
        }
    }

    /// <summary>
    /// Titles the picker as the localized garment name plus "Color", with Base shown as "Detail".
    /// Close and reset listeners are removed before being added so only the latest garment's
    /// handlers remain. Reset uses the garment captured now and the target current at click time.
    /// </summary>
    void UpdateJerseyColorPicker()
    {
        var cloth = CurrentColorPickerClothingType;
        var title = cloth != JerseyControl.ClothingType.Base ? cloth.ToString() : "Detail";

        ColorPickerTitle.text = SettingsService.GetLocalizedText(title, LocalizationManager.Category.Words) + " " +
            SettingsService.GetLocalizedText("Color", LocalizationManager.Category.Words);

        JerseyCtrl.ClothColorPicker = cloth;

        BtnColorPickerClose.onClick.RemoveAllListeners();
        BtnColorPickerClose.onClick.AddListener(() => { JerseyColorPicker.gameObject.SetActive(false); });

        BtnColorPickerReset.onClick.RemoveAllListeners();
        BtnColorPickerReset.onClick.AddListener(() => { JerseyCtrl.ResetJerseyColor(JerseyCtrl.Target, cloth); });
    }

    /// <summary>
    /// Destroys the previous pattern cells before creating new ones, so the holder lists only the
    /// current garment's patterns.
    /// </summary>
    void UpdateJerseyTexturePicker()
    {
        foreach (var swatch in TextureSwatchButtons)
        {
            Destroy(swatch.gameObject);
        }
        TextureSwatchButtons.Clear();
        CreateTextureSwatches(CurrentTexturePickerClothingType.ToPatternType());

        var cloth = CurrentTexturePickerClothingType;
        var title = cloth != JerseyControl.ClothingType.Base ? cloth.ToString() : "Detail";

        TexturePickerTitle.text = SettingsService.GetLocalizedText(title, LocalizationManager.Category.Words) + " " +
            SettingsService.GetLocalizedText("Patterns", LocalizationManager.Category.Words);

        JerseyCtrl.ClothColorPicker = cloth;

        BtnTexturePickerClose.onClick.RemoveAllListeners();
        BtnTexturePickerClose.onClick.AddListener(() => { TexturePicker.SetActive(false); });

        BtnTexturePickerBack.onClick.RemoveAllListeners();
        // Reads the garment at click time, unlike the colour reset, which captures it when the
        // picker opens.
        BtnTexturePickerBack.onClick.AddListener(() => { JerseyCtrl.ResetJerseyPatterns(JerseyCtrl.Target, CurrentTexturePickerClothingType); });
    }


    /// <summary>
    /// A drag counts only when the raycast hit the mask itself. The start point is converted to
    /// mask-local coordinates with the main camera before rotation begins.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(eventData.pointerCurrentRaycast.gameObject == JerseyViewMask.gameObject)
        {
            startedDraggingOnMask = true;
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(JerseyViewMask, eventData.position, GUIManager.Instance.RefLib.MainCamera, out localPos);
            initialMousePos = localPos;
            JerseyCtrl.CameraControl.BeginRotateCamera();
        }
    }

    /// <summary>
    /// Only the horizontal offset from the start point drives rotation; for example, a start at
    /// (10, 0) and a pointer now at (60, 20) pass 50.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if(startedDraggingOnMask)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(JerseyViewMask, eventData.position, GUIManager.Instance.RefLib.MainCamera, out localPos);
            finalMousePos = localPos - initialMousePos;
            JerseyCtrl.CameraControl.RotateCamera(finalMousePos.x);
        }
    }

    /// <summary>
    /// Clearing the flag keeps later drags that begin elsewhere from rotating the camera.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        startedDraggingOnMask = false;
    }


    #endregion
}
