/*
 * Drives the on-field glyph for one player in the line-up screen. OnEnable and every Update call
 * UpdateGlyph, which copies position, strength, freshness and stamina bars and talent stars from
 * MatchKicker, then refreshes the slot label. The slot label is re-read only when the object's
 * parent or grandparent has changed. Pointer enter and exit swap between the hover and active
 * containers and switch the linked object's image to its button's highlighted sprite and back.
 * Substitution and IsInjured turn on markers among the children of SubstitutionIcon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KickerOnFieldLib : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	public Image Freshness;

	public Image Stamina;

	public Image StarOne;

	public Image StarTwo;

	public Image StarThree;

	public Image StarFour;

	public Image StarFive;

	public Image FreshnessBar;

	public Image StaminaBar;

	public Image SubstitutionIcon;

	public GameObject FourStarContainer;

	public GameObject ActiveContainer;

	public GameObject HoverContainer;

	public TextMeshProUGUI Name;

	public TextMeshProUGUI Strength;

	/// <summary>
	/// Parent and grandparent seen at the last slot-label refresh; a change in either triggers a
	/// new label.
	/// </summary>
	private Transform oldparent;

	private Transform fieldpanel;

	public TextMeshProUGUI PlaceHolderPosition;

	public TextMeshProUGUI KickerPosition;

	public MatchKickerCache MatchKicker;

	public KickerInMatch KimParent;

	public Image HoverImage;

	/// <summary>
	/// Filled in Awake only when the linked object exists; with loImage null, hovering does not
	/// swap any sprite.
	/// </summary>
	private LinkedObjects lo;

	private Button loButton;

	private Image loImage;

	private Sprite defaultSprite;

	public void Substitution(bool SubIn)
	{
		SubstitutionIcon.gameObject.SetActive(value: true);
		// Child 2 is the marker IsInjured turns on; while it is active, neither child 0 (in) nor
		// child 1 (out) is added. The icon is activated first, so activeInHierarchy reflects child
		// 2's own flag.
		if (!SubstitutionIcon.transform.GetChild(2).gameObject.activeInHierarchy)
		{
			SubstitutionIcon.transform.GetChild(SubIn ? 0 : 1).gameObject.SetActive(value: true);
		}
		// For a player taken off, the parent slot's drag and drop components are switched off.
		if (!SubIn)
		{
			base.transform.parent.GetComponent<DraggablePlaceHolder>().enabled = false;
			base.transform.parent.GetComponent<DropZonePlaceHolder>().enabled = false;
			base.transform.parent.GetComponent<DropZoneLineUp>().enabled = false;
		}
	}

	public void IsInjured()
	{
		SubstitutionIcon.gameObject.SetActive(value: true);
		SubstitutionIcon.transform.GetChild(2).gameObject.SetActive(value: true);
	}

	public void SetPositionText(Kicker.NewPositions position)
	{
		KickerPosition.text = SettingsService.GetLocalizedToken(position.GetLocalizationKey());
	}

	private void UpdateGlyph()
	{
		// Without a MatchKicker only the slot label is refreshed.
		if (MatchKicker != null)
		{
			SetPositionText(MatchKicker.Kicker.newPosition);
			KickerPosition.color = MatchKicker.Kicker.Position.GetColorPositionClusterSpecific();
			// A negative position preference multiplier shows the strength in red.
			Strength.color = ((MatchKicker.PositionPreferenceMultiplicator < 0f) ? Color.red : Color.white);
			Strength.text = MatchKicker.Kicker.GetDisplayValue(CoreSystem.StrengthTypes.ActualStrength);
			// Values are divided by 100 and then halved, so 100 fills the image to 0.5 and 60 to
			// 0.3.
			FreshnessBar.GetComponent<Image>().fillAmount = (float)MatchKicker.Kicker.Freshness / 100f / 2f;
			StaminaBar.GetComponent<Image>().fillAmount = (float)MatchKicker.Kicker.Stamina / 100f / 2f;
			UpdateInformationContainer();
			UpdateTalentStars();
		}
		UpdatePlaceHolderText();
	}

	private void UpdateTalentStars()
	{
		// Talent 1 lights StarThree, 2 lights StarTwo and StarFour, 3 lights all three middle
		// stars, 4 shows FourStarContainer and 5 lights all five. Talent 0 and any other value add
		// nothing. Stars are only switched on here.
		switch (MatchKicker.Kicker.Talent)
		{
		default:
			return;
		case 1:
			StarThree.enabled = true;
			return;
		case 2:
			StarTwo.enabled = true;
			StarFour.enabled = true;
			return;
		case 3:
			StarTwo.enabled = true;
			StarThree.enabled = true;
			StarFour.enabled = true;
			return;
		case 4:
			FourStarContainer.SetActive(value: true);
			return;
		case 5:
			break;
		case 0:
			return;
		}
		StarOne.enabled = true;
		StarTwo.enabled = true;
		StarThree.enabled = true;
		StarFour.enabled = true;
		StarFive.enabled = true;
	}

	private void UpdateInformationContainer()
	{
	}

	private void UpdatePlaceHolderText()
	{
		// Because Update reaches this every frame, it returns early unless the parent or
		// grandparent differs from the cached pair.
		if (!(base.transform.parent != oldparent) && !(fieldpanel != oldparent.parent))
		{
			return;
		}
		oldparent = base.transform.parent;
		fieldpanel = oldparent.parent;
		// A PlaceholderLib slot supplies the text and color. Otherwise the kicker's current field
		// position with its cluster color is used, or "Bench" in white when off the field. Child 0
		// of the label's parent is a background image tinted to match.
		if (oldparent.GetComponent<PlaceholderLib>() != null)
		{
			PlaceHolderPosition.text = oldparent.GetComponent<PlaceholderLib>().Position.text;
			PlaceHolderPosition.transform.parent.GetChild(0).GetComponent<Image>().color = oldparent.GetComponent<PlaceholderLib>().Position.color;
			PlaceHolderPosition.color = oldparent.GetComponent<PlaceholderLib>().Position.color;
		}
		else if (MatchKicker != null)
		{
			if (MatchKicker.onField)
			{
				PlaceHolderPosition.text = SettingsService.GetLocalizedText(MatchKicker.CurrentPosition.GetLocalizationKey(), LocalizationManager.Category.Tokens);
				PlaceHolderPosition.transform.parent.GetChild(0).GetComponent<Image>().color = Kicker.NewPositionToPosition(MatchKicker.CurrentPosition).GetColorPositionClusterSpecific();
				PlaceHolderPosition.color = Kicker.NewPositionToPosition(MatchKicker.CurrentPosition).GetColorPositionClusterSpecific();
			}
			else
			{
				PlaceHolderPosition.text = SettingsService.GetLocalizedText("Bench", LocalizationManager.Category.Tokens);
				PlaceHolderPosition.transform.parent.GetChild(0).GetComponent<Image>().color = Color.white;
				PlaceHolderPosition.color = Color.white;
			}
		}
	}

	private void OnEnable()
	{
		UpdateGlyph();
	}

	private void Awake()
	{
		// LinkedObjects is expected on this object; only its LinkedObject is optional.
		// defaultSprite is kept so pointer exit can restore it.
		lo = GetComponent<LinkedObjects>();
		if (lo.LinkedObject != null)
		{
			loButton = lo.LinkedObject.GetComponent<Button>();
			loImage = lo.LinkedObject.GetComponent<Image>();
			defaultSprite = loImage.sprite;
		}
	}

	private void Start()
	{
		// Runs after the first OnEnable refresh and applies the PlaceholderLib label again,
		// without checking the cache.
		oldparent = base.transform.parent;
		fieldpanel = oldparent.parent;
		if (oldparent.GetComponent<PlaceholderLib>() != null)
		{
			PlaceHolderPosition.text = oldparent.GetComponent<PlaceholderLib>().Position.text;
			PlaceHolderPosition.transform.parent.GetChild(0).GetComponent<Image>().color = oldparent.GetComponent<PlaceholderLib>().Position.color;
			PlaceHolderPosition.color = oldparent.GetComponent<PlaceholderLib>().Position.color;
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		SetActiveHoverEffekt(hover: true);
	}

	public void OnPointerExit(PointerEventData data)
	{
		SetActiveHoverEffekt(hover: false);
	}

	public void SetActiveHoverEffekt(bool hover)
	{
		// Hover and active containers are always opposite. loButton is read only when loImage
		// exists, so the linked object is expected to carry a Button as well as an Image.
		HoverContainer.SetActive(hover);
		ActiveContainer.SetActive(!hover);
		if (loImage != null)
		{
			if (hover)
			{
				loImage.sprite = loButton.spriteState.highlightedSprite;
			}
			else
			{
				loImage.sprite = defaultSprite;
			}
		}
	}

	private void OnDisable()
	{
		// An object disabled while hovered comes back in its unhovered state.
		SetActiveHoverEffekt(hover: false);
	}

	private void Update()
	{
		UpdateGlyph();
	}
}
