/*
 * Shows the club's sponsor slots, each sponsor's terms and the open offers, and starts
 * negotiations and terminations through the game's managers. ReloadDisplay is the central refresh:
 * it settles a finished negotiation, clears the offer carousel, draws running contracts into their
 * slots, wires the still-empty slots, recomputes the per-type totals and then restores the marked
 * slot. Clicking a slot or an offer changes the shared selection fields (type, slot number,
 * selected sponsor) and redraws the offer carousel and the description panel. Closing any pop-up
 * calls ReloadDisplay again, so state changed by a negotiation or a termination reaches the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using MELVIREN.Negotiations;

/// <summary>
/// Slot objects are reused between reloads: Occupied, SponsorRef and the click listeners are set
/// when a slot is drawn, so the order of the drawing steps matters.
/// </summary>
public class SponsorView : MonoBehaviour
{
	#region Data Members
	[Header("SponsorSlotWindow")]
	[SerializeField] private Color MarkedSlotColor;
	[SerializeField] private TextMeshProUGUI OutfitterFullValue;
	[SerializeField] private SponsorSlot OutfitterSlot;
	[SerializeField] private TextMeshProUGUI MainSponsorFullValue;
	[SerializeField] private SponsorSlot MainSponsorSlot;
	[SerializeField] private TextMeshProUGUI NamingRightsSponsorFullValue;
	[SerializeField] private SponsorSlot NamingRightsSponsorSlot;
	[SerializeField] private TextMeshProUGUI PremiumSponsorFullValue;
	[SerializeField] private List<SponsorSlot> PremiumSponsorSlots;
	[SerializeField] private TextMeshProUGUI PartnerSponsorFullValue;
	[SerializeField] private List<SponsorSlot> PartnerSponsorSlots;
	[SerializeField] private TextMeshProUGUI PerimeterSponsorFullValue;
	[SerializeField] private List<SponsorSlot> PerimeterSponsorSlots;
	[SerializeField] private Transform PerimeterSponsorSlotAnchor;
	/// <summary>
	/// Number of perimeter slots spawned at start; it replaces whatever PerimeterSponsorSlots held
	/// in the scene.
	/// </summary>
	private int requiredPerimeterSlotCount = 15;
	/// <summary>
	/// Index of the marked slot within its type's slot list; -1 means no slot is marked.
	/// </summary>
	private int currentlySelectedSponsorSlotNumber = -1;
	[SerializeField] private Button PerimeterLeftBtn;
	[SerializeField] private Button PerimeterRightBtn;
	[SerializeField] private TextMeshProUGUI AllSponsorFullValue;

	[Header("SponsorDescriptionWindow")]
	[SerializeField] private GameObject SponsorDescriptionObject;
	[SerializeField] private Image SponsorLogo;
	[SerializeField] private GameObject PerimeterCount;
	[SerializeField] private TextMeshProUGUI PerimeterCountText;
	[SerializeField] private TextMeshProUGUI SponsorDescription;
	[SerializeField] private TextMeshProUGUI BasePayValue;
	[SerializeField] private TextMeshProUGUI DurationValue;
	[SerializeField] private GameObject AdditionalPerimeterInfo;
	[SerializeField] private TextMeshProUGUI AdditionalPerimeterInfoText;
	[SerializeField] private TextMeshProUGUI LeagueMasteryValue;
	[SerializeField] private TextMeshProUGUI QualificationIntCupValue;
	[SerializeField] private TextMeshProUGUI NatCupWinValue;
	[SerializeField] private TextMeshProUGUI IntCupWinValue;
	[SerializeField] private TextMeshProUGUI RelegationFineValue;
	[SerializeField] private TextMeshProUGUI HighestValue;
	[SerializeField] private Button NegotiateBtn;
	[SerializeField] private Button TerminateBtn;
	[SerializeField] private GameObject PositiveContainer;

	[Header("SponsorOfferWindow")]
	[SerializeField] private HeaderLayoutUpdate SponsorOfferLayoutUpdater;
	[SerializeField] private TextMeshProUGUI SponsorOfferTitle;
	[SerializeField] private Button LeftOfferBtn;
	[SerializeField] private Button RightOfferBtn;
	[SerializeField] private Transform OfferSponsorSlotAnchor;
	[SerializeField] private GameObject SponsorSlotPrefab;

	/// <summary>
	/// Alternating row backgrounds for the description table; index 0 and index 1 are both read, so
	/// the array needs at least two entries.
	/// </summary>
	public Color[] lightDarkColors;

	/// <summary>
	/// Sponsor whose negotiation was last opened. It is read once on the next reload to give an
	/// accepted contract its slot, then cleared.
	/// </summary>
	private Sponsor negotiatedSponsor;
	/// <summary>
	/// Type of the marked slot. DisplaySponsorDescription also overwrites it, so it follows the
	/// last sponsor shown.
	/// </summary>
	private Sponsor.SponsorType currentlySelectedSponsorType = Sponsor.SponsorType.None;
	private Sponsor currentSelectedSponsor = null;
	/// <summary>
	/// Type whose slots were last tinted, so the next slot selection can reset them to white first.
	/// </summary>
	private Sponsor.SponsorType previouslySelectedSponsorType = Sponsor.SponsorType.None;

	/// <summary>
	/// Offers of the selected type in carousel order; the rotations reorder this list so that the
	/// centred offer sits at index (Count - 1) / 2.
	/// </summary>
	private List<Sponsor> currentlySelectedSponsorOffers = new List<Sponsor>();
	/// <summary>
	/// Spawned offer slots, in the same order as currentlySelectedSponsorOffers; they are destroyed
	/// and spawned again on each carousel change.
	/// </summary>
	private List<SponsorSlot> currentSponsorOfferSlots = new List<SponsorSlot>();
	private int currentOfferSlotNumber = -1;

	/// <summary>
	/// Read only in Start, so every accepted, current or expired check in this view uses the date
	/// from when the view opened.
	/// </summary>
	private CalDate currDay;
	private SponsorManager mgr;
	private FinanceManager finances;
	private NegotiationManager negMgr;
	private CalendarManager calendar;
	#endregion


	#region BASESTART__
	/// <summary>
	/// Perimeter slots are spawned before the first reload, because the perimeter slot list must
	/// exist when running contracts are drawn into it. The left offer button rotates the last offer
	/// to the front, and the right one moves the first offer to the back.
	/// </summary>
	private void Start()
	{
		mgr = GameManager.Instance.SponsorMgr;
		// Every pop-up that closes for the last time, such as a negotiation or a warning window,
		// triggers a full reload.
		GUIManager.Instance.PopUpMgr.onFinalDespawn.AddListener(ReloadDisplay);
		calendar = GameManager.Instance.Calendar;
		currDay = calendar.GetCurrentDate();
		finances = GameManager.Instance.Finances;
		negMgr = GameManager.Instance.NegotiationMgr;
		SetupPerimeterSponsorSlots();
		ReloadDisplay();
		LeftOfferBtn.onClick.AddListener(() => { ScrollThroughOfferSlots(1); });
		RightOfferBtn.onClick.AddListener(() => { ScrollThroughOfferSlots(-1); });
		PreSelectSlotType(Sponsor.SponsorType.Main);
	}

	/// <summary>
	/// Simulates a click on the first slot of the type, so the selection runs through the same
	/// listener a user click would run; nothing happens if the type has no slots.
	/// </summary>
	private void PreSelectSlotType(Sponsor.SponsorType slotType)
	{
		List<SponsorSlot> slots = GetSponsorSlots(slotType);
		if(slots != null && slots.Count > 0)
			slots[0].SponsorSlotBtn.onClick.Invoke();
	}

	/// <summary>
	/// Clicks the first unoccupied slot of the type; if all are occupied, nothing is selected.
	/// </summary>
	public void PreSelectFreeSlotType(Sponsor.SponsorType slotType)
	{
		List<SponsorSlot> slots = GetSponsorSlots(slotType);
		SponsorSlot freeSlot = GetFreeSlot(slots);
		if (freeSlot != null)
			freeSlot.SponsorSlotBtn.onClick.Invoke();
	}
	#endregion
	#region SLOT_Managing

	/// <summary>
	/// Order matters: the negotiated slot is assigned before the filled slots are drawn, the filled
	/// slots set Occupied before the empty slots are wired, and the marked slot is restored only
	/// after both.
	/// </summary>
	private void ReloadDisplay()
	{
		Debug.LogWarning("RELOADING DISPLAY");
		CheckNegotiatedSponsors();
		DestroyOfferSponsorSlots();
		DisplayCurrentlyRunningSponsorships();
		DisplayEmptySponsorSlots();
		this.StartCoroutine<int>(UpdateFullValues());
		UpdateMarkedSlot();
	}

	/// <summary>
	/// Restores the selection after a reload. An occupied marked slot shows its sponsor and the
	/// carousel without a centred offer; an empty one clears its logo, hides the description and
	/// passes the slot number, so the centred offer is selected. The slot number must still be
	/// within that type's slot list.
	/// </summary>
	private void UpdateMarkedSlot()
	{
		if(currentlySelectedSponsorType != Sponsor.SponsorType.None && currentlySelectedSponsorSlotNumber >= 0)
		{
			Debug.LogWarning(" I am updating Slot " + currentlySelectedSponsorSlotNumber + " of type " + currentlySelectedSponsorType + " to be marked");
			List<SponsorSlot> availableSlots = GetSponsorSlots(currentlySelectedSponsorType);
			RecolorSlots(availableSlots, false, currentlySelectedSponsorType, currentlySelectedSponsorSlotNumber);
			if(availableSlots[currentlySelectedSponsorSlotNumber].Occupied)
			{
				Debug.LogWarning("Ok, the marked slot is occupied.");
				Sponsor slotSponsor = GetSponsorFromSlot(currentlySelectedSponsorType, currentlySelectedSponsorSlotNumber);
				if(slotSponsor != null)
				{
					Debug.LogWarning("Sponsor: " + slotSponsor.Name + " | basePay: " + slotSponsor.Contract.BasePay);
					DisplaySponsorDescription(slotSponsor, true);
					currentSelectedSponsor = slotSponsor;
					ShowSponsorOffers(currentlySelectedSponsorType, -1);
				}
			} else
            {
				Debug.LogWarning("the slot is not occupied.");
				availableSlots[currentlySelectedSponsorSlotNumber].SponsorLogo.sprite = null;
				SponsorDescriptionObject.SetActive(false);
				ShowSponsorOffers(currentlySelectedSponsorType, currentlySelectedSponsorSlotNumber);

			}
		}
	}

	/// <summary>
	/// Returns the first sponsor of the type whose contract holds this slot ID and is neither
	/// cancelled nor expired, or null when none matches.
	/// </summary>
	private Sponsor GetSponsorFromSlot(Sponsor.SponsorType type, int slotNumber)
	{
		for (int i = 0; i < mgr.AllUserSponsors[type].Count; i++)
		{
			if (mgr.AllUserSponsors[type][i].Contract.SlotID == slotNumber && !mgr.AllUserSponsors[type][i].Contract.Cancelled &&
				!mgr.AllUserSponsors[type][i].Contract.isExpired)
			{
				return mgr.AllUserSponsors[type][i];
			}
		}
		return null;
	}

	/// <summary>
	/// A negotiation is started from the Negotiate button and ends with a pop-up closing, which
	/// reloads the view. If the contract was accepted, it takes the currently marked slot. The
	/// field is cleared either way, so the check runs once per negotiation.
	/// </summary>
	private void CheckNegotiatedSponsors()
	{
		//CHECK IF A RECENTLY NEGOTIATED CONTRACT HAS BEEN ACCEPTEED
		if (negotiatedSponsor != null)
		{
			//ACCEPTED
			if (negotiatedSponsor.Contract.IsAcceptedAndCurrentContract(currDay))
			{
				negotiatedSponsor.Contract.SlotID = currentlySelectedSponsorSlotNumber;
				Debug.LogWarning("After a successful negotiation, I assigned the Contract.SlotID as " + currentlySelectedSponsorSlotNumber);
			}
			negotiatedSponsor = null;
		}

		SponsorDescriptionObject.SetActive(false);
	}

	/// <summary>
	/// Adds up the full value of every accepted, current contract per type, starting each type
	/// (except None) at zero so that types without sponsors show 0. Each type is rounded before the
	/// total is summed, so the total shown equals the sum of the rounded figures. The layouts are
	/// rebuilt right away so that labels resized by the new text reflow in the same frame.
	/// </summary>
	private IEnumerator UpdateFullValues()
	{
		Dictionary<Sponsor.SponsorType, decimal> dict = new Dictionary<Sponsor.SponsorType, decimal>();

		for (int i = 0; i < mgr.SponsorTypeCount; i++)
			if (i != (int)Sponsor.SponsorType.None)
				dict.Add((Sponsor.SponsorType)i, 0);

		foreach (KeyValuePair<Sponsor.SponsorType, List<Sponsor>> item in mgr.AllUserSponsors)
		{
			decimal sum = 0;
			for (int i = 0; i < item.Value.Count; i++)
			{

				if (item.Value[i].Contract.IsAcceptedAndCurrentContract(currDay))
				{
					sum += item.Value[i].Contract.GetFullContractValue();
				}
			}
			// Types the view has no label for are ignored.
			if (dict.ContainsKey(item.Key))
				dict[item.Key] = sum;
		}
		decimal mainSponsorValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.Main]);
		decimal outfitterValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.Outfitter]);
		decimal nameingRightsValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.StadiumName]);
		decimal premiumValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.Premium]);
		decimal partnerValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.Partner]);
		decimal perimeterValue = GUIUtilities.GetCustomRoundedDecimal(dict[Sponsor.SponsorType.Perimeter]);

		MainSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(mainSponsorValue);
		OutfitterFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(outfitterValue);
		NamingRightsSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(nameingRightsValue);
		PremiumSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(premiumValue);
		PartnerSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(partnerValue);
		PerimeterSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(perimeterValue);
		decimal allSponsorsValue = mainSponsorValue + outfitterValue + nameingRightsValue + premiumValue + partnerValue + perimeterValue;
		AllSponsorFullValue.text = GUIUtilities.ConvertDecimalToStringNoCents(allSponsorsValue);

		LayoutUpdateLabelInLabel(MainSponsorFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(OutfitterFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(NamingRightsSponsorFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(PremiumSponsorFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(PartnerSponsorFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(PerimeterSponsorFullValue.transform.parent.GetComponent<RectTransform>());
		LayoutUpdateLabelInLabel(AllSponsorFullValue.transform.parent.GetComponent<RectTransform>());

		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Rebuilds the label's container and that container's parent, so a width change reaches the
	/// outer layout.
	/// </summary>
	private void LayoutUpdateLabelInLabel(RectTransform target)
	{
		LayoutRebuilder.ForceRebuildLayoutImmediate(target);
		LayoutRebuilder.ForceRebuildLayoutImmediate(target.parent.GetComponent<RectTransform>());
	}
	#endregion
	#region __UserSlot__


	/// <summary>
	/// Non-perimeter contracts go to the slot named by their SlotID. Perimeter contracts fill one
	/// slot per unit of PerimeterCount, packed one after the other from index 0 with a counter
	/// shared by all perimeter sponsors. Example: one sponsor with 3 units and one with 2 take
	/// slots 0 to 2 and 3 to 4.
	/// </summary>
	private void DisplayCurrentlyRunningSponsorships()
	{
		int slotNumberScale = 0;
		foreach (KeyValuePair<Sponsor.SponsorType, List<Sponsor>> _sponsorPair in mgr.AllUserSponsors)
		{
			for (int i = 0; i < _sponsorPair.Value.Count; i++)
			{
				if(_sponsorPair.Value[i].Contract.IsAcceptedAndCurrentContract(currDay))
				{
					if (_sponsorPair.Value[i].Sponsortype == Sponsor.SponsorType.Perimeter)
					{
						for (int j = 0; j < (_sponsorPair.Value[i] as PerimeterSponsor).PerimeterCount; j++)
						{
							DisplayFilledSponsorSlot(_sponsorPair.Value[i], slotNumberScale);
							slotNumberScale++;
						}

					} else
						DisplayFilledSponsorSlot(_sponsorPair.Value[i]);
				}

			}
		}
	}

	/// <summary>
	/// slotIndex below 0 means the contract's SlotID is used; a perimeter index past the end is
	/// clamped to the last slot. Example: with 15 slots, indices 15 to 19 all draw into slot 14.
	/// </summary>
	private void DisplayFilledSponsorSlot(Sponsor sponsor, int slotIndex = -1)
	{
		List<SponsorSlot> availableSlots = GetSponsorSlots(sponsor.Sponsortype);

		int slotID = slotIndex < 0 ? sponsor.Contract.SlotID : slotIndex > availableSlots.Count - 1 ? availableSlots.Count - 1 : slotIndex;

		Debug.LogWarning("availableSlots count: " + availableSlots.Count + " | sponsor.Contract.SlotID " + sponsor.Contract.SlotID);
		SponsorSlot specificFilledSlot = availableSlots[slotID];
		specificFilledSlot.SponsorRef = sponsor;
		specificFilledSlot.CanvasGroup.alpha = 1;
		specificFilledSlot.CenterText.enabled = false;
		if (sponsor.FaceID != null)
		{
			specificFilledSlot.SponsorLogo.preserveAspect = true;
			specificFilledSlot.SponsorLogo.sprite = sponsor.FaceID;
		}
		// The earlier listener, from an empty slot or from the last reload, is dropped so the slot
		// fires only this sponsor's action.
		specificFilledSlot.SponsorSlotBtn.onClick.RemoveAllListeners();
		specificFilledSlot.SponsorSlotBtn.onClick.AddListener(() =>
		{
			// The highlight uses the drawn slot index, while the stored selection uses the
			// contract's SlotID.
			RecolorSlots(GetSponsorSlots(sponsor.Sponsortype), false, sponsor.Sponsortype, slotID);
			currentlySelectedSponsorSlotNumber = sponsor.Contract.SlotID;
			Debug.LogWarning("I clicked on SlotNumber " + sponsor.Contract.SlotID + "  of type " + sponsor.Sponsortype);
			ShowSponsorOffers(sponsor.Sponsortype, -1);
			DisplaySponsorDescription(sponsor);
			currentSelectedSponsor = sponsor;
		});
		specificFilledSlot.Occupied = true;
	}
	#endregion
	#region EmptySPONSORSLOTS
	/// <summary>
	/// Wires every slot that is still unoccupied after the running contracts were drawn, for each
	/// type index except None. slotNumber and currentType are copied into locals so that each
	/// listener captures its own values, not the final ones of the loop.
	/// </summary>
	private void DisplayEmptySponsorSlots()
	{
		List<SponsorSlot> availableSlots = new List<SponsorSlot>();
		for (int i = 0; i < mgr.SponsorTypeCount; i++)
		{
			if (i != (int)Sponsor.SponsorType.None)
			{
				availableSlots = GetSponsorSlots((Sponsor.SponsorType)i);
				Sponsor.SponsorType currentType = (Sponsor.SponsorType)i;
				for (int j = 0; j < availableSlots.Count; j++)
				{
					if (!availableSlots[j].Occupied)
					{
						int slotNumber = j;
						availableSlots[j].SponsorSlotBtn.onClick.RemoveAllListeners();
						availableSlots[j].SponsorSlotBtn.onClick.AddListener(() =>
						{
							currentlySelectedSponsorSlotNumber = slotNumber;
							currentlySelectedSponsorType = currentType;
							Debug.LogWarning("clicked on an empty SponsorSlot, this will display its Offers. the SlotNumber is: " + currentlySelectedSponsorSlotNumber);
							RecolorSlots(GetSponsorSlots(currentType), false, currentType, slotNumber);
							ShowSponsorOffers(currentType, slotNumber);
							// With no offers of this type, the description panel is hidden.
							if(GetAllSponsorOffers(currentType).Count == 0) DisplaySponsorDescription(null);
						});
					}
				}
			}
		}
	}
	#endregion
	#region SPONSOROFFER



	/// <summary>
	/// A slot number of 0 or more centres and selects the middle offer; -1 only lists the offers,
	/// as for an occupied slot.
	/// </summary>
	private void ShowSponsorOffers(Sponsor.SponsorType type, int slotNumber)
	{
		Debug.LogWarning("I should display all Sponsor Offers of type " + type);
		currentOfferSlotNumber = slotNumber;
		DestroyOfferSponsorSlots();
		currentlySelectedSponsorOffers = GetAllSponsorOffers(type);
		Debug.LogWarning("currentlyDisplayedOffers count: " + currentlySelectedSponsorOffers.Count);
		if(slotNumber >= 0)
        {
			DisplayCurrentOfferSlots();
			return;
        } else
        {
			DisplayCurrentOfferSlots(false);
			return;
		}
	}

	/// <summary>
	/// The localized title takes the type word for XXX, the sponsor's 1-based offer index for YYY
	/// and the number of offer slots for ZZZ. With no offer selected, everything from the first '('
	/// onward is cut away, leaving only the part before that bracket.
	/// </summary>
	private void UpdateSponsorOfferText(Sponsor.SponsorType type, int index, bool NoOfferSelected = false)
	{
		string title = SettingsService.Localization.GetLocalizedValue("SponsorOffersTitle", LocalizationManager.Category.Phrases);
		title = title.Replace("XXX", SettingsService.GetLocalizedWord(type.GetLocalizationKey()));
        if (NoOfferSelected)
        {
			title = title.Split('(')[0];
        } else
        {
			title = title.Replace("YYY", index.ToString());
			title = title.Replace("ZZZ", currentSponsorOfferSlots.Count.ToString());
		}
		SponsorOfferTitle.text = title;
		// Setting this flag lets the header layout component adjust to the new title.
		SponsorOfferLayoutUpdater.IsHeaderAdjusted = false;
	}
	private void DestroyOfferSponsorSlots()
	{
        for (int i = currentSponsorOfferSlots.Count - 1; i >= 0; i--)
        {
            Destroy(currentSponsorOfferSlots[i].gameObject);
        }
		currentSponsorOfferSlots.Clear();
		currentOfferSlotNumber = -1;
	}

	/// <summary>
	/// Marking first matters: it clicks the centre slot, which sets currentSelectedSponsor, and the
	/// title then reads that sponsor's Index.
	/// </summary>
	private void DisplayCurrentOfferSlots(bool markSelectedSponsorOffer = true)
	{
		for (int i = 0; i < currentlySelectedSponsorOffers.Count; i++)
		{
			CreateSponsorOfferSlot(currentlySelectedSponsorOffers[i], i);
		}
		if (markSelectedSponsorOffer && currentSponsorOfferSlots.Count > 0)
		{
			MarkSelectedSponsorOffer();
			UpdateSponsorOfferText(currentlySelectedSponsorType, currentSelectedSponsor.Index);
		} else
        {
			UpdateSponsorOfferText(currentlySelectedSponsorType, 0, true);
		}
	}

	/// <summary>
	/// Removes every sorting canvas, then enlarges the centre slot to 1.25. Unless onlyMark is set,
	/// it also shifts the centre slot down by an eighth of its height, clicks it, and gives it a
	/// canvas that sorts above its neighbours. Example: a 220-unit slot moves down by 27.5.
	/// </summary>
	private void MarkSelectedSponsorOffer(bool onlyMark = false)
	{
		foreach (SponsorSlot item in currentSponsorOfferSlots)
		{
			if (item.GetComponent<Canvas>())
			{
				Destroy(item.GetComponent<Canvas>());
			}
		}
		if(currentSponsorOfferSlots.Count > 0)
        {
			((currentSponsorOfferSlots[(currentSponsorOfferSlots.Count - 1) / 2].transform as RectTransform)).localScale = new Vector3(1.25f, 1.25f, 1.25f);
			if (!onlyMark)
			{
				currentSponsorOfferSlots[(currentSponsorOfferSlots.Count - 1) / 2].RectTransform.localPosition = new Vector3(0, -(currentSponsorOfferSlots[(currentSponsorOfferSlots.Count - 1) / 2].transform as RectTransform).sizeDelta.y * 0.125f, 0);
				// This click reaches the offer listener with offerNumber equal to the centre
				// index, so it takes the mark-only branch and does not shift the carousel again.
				currentSponsorOfferSlots[(currentSponsorOfferSlots.Count - 1) / 2].SponsorSlotBtn.onClick.Invoke();
				Canvas canvas = currentSponsorOfferSlots[(currentSponsorOfferSlots.Count - 1) / 2].gameObject.AddComponent<Canvas>();
				canvas.overrideSorting = true;
				canvas.sortingLayerName = "Foreground";
				canvas.sortingOrder = 100;
			}

			RecolorSlots(currentSponsorOfferSlots, true, Sponsor.SponsorType.None, (currentSponsorOfferSlots.Count - 1) / 2);
		}
	}

	/// <summary>
	/// Rotates the offer list by one place and spawns the carousel again. A positive direction
	/// moves the last offer to the front, so the offer to the left of the centre becomes the new
	/// centre.
	/// </summary>
	private void ScrollThroughOfferSlots(int direction)
	{
		if (currentlySelectedSponsorOffers.Count == 0)
			return;
		Sponsor s;
		if (direction > 0)
		{
			s = currentlySelectedSponsorOffers[currentlySelectedSponsorOffers.Count - 1];
			currentlySelectedSponsorOffers.RemoveAt(currentlySelectedSponsorOffers.Count - 1);
			currentlySelectedSponsorOffers.Insert(0, s);
		} else
        {
			s = currentlySelectedSponsorOffers[0];
			currentlySelectedSponsorOffers.RemoveAt(0);
			currentlySelectedSponsorOffers.Add(s);
        }
		DestroyOfferSponsorSlots();
		DisplayCurrentOfferSlots();
	}

	/// <summary>
	/// Rotates the list until the given offer sits at the centre index. Example: with 5 offers,
	/// clicking offer 4 gives an offset of 2 - 4 = -2, so two left rotations turn [a,b,c,d,e] into
	/// [c,d,e,a,b] and e is now at index 2.
	/// </summary>
	private void ShiftOfferSlotsToSelected(int offerNumber)
	{
		int indexOffset = ((currentlySelectedSponsorOffers.Count - 1) / 2) - offerNumber;
		Sponsor tempS;

		if (indexOffset > 0)
        {
			for (int i = 0; i < indexOffset; i++)
            {
				tempS = currentlySelectedSponsorOffers[currentlySelectedSponsorOffers.Count - 1];
				currentlySelectedSponsorOffers.RemoveAt(currentlySelectedSponsorOffers.Count - 1);
				currentlySelectedSponsorOffers.Insert(0, tempS);
			}
        } else if(indexOffset < 0)
        {
			for (int i = 0; i < Mathf.Abs(indexOffset); i++)
            {
				tempS = currentlySelectedSponsorOffers[0];
				currentlySelectedSponsorOffers.RemoveAt(0);
				currentlySelectedSponsorOffers.Add(tempS);
			}
        }
		DestroyOfferSponsorSlots();
		DisplayCurrentOfferSlots();
	}

	/// <summary>
	/// Spawns one offer card under the carousel anchor at a fixed size. Its click marks the first
	/// free slot of the sponsor's type, centres the offer and opens its description.
	/// </summary>
	private void CreateSponsorOfferSlot(Sponsor sponsor, int offerNumber)
	{
		SponsorSlot tempSlot = GUIUtilities.SpawnGUI(SponsorSlotPrefab, true, OfferSponsorSlotAnchor, null).GetComponent<SponsorSlot>();
		tempSlot.CanvasGroup.alpha = 1;
		tempSlot.RectTransform.sizeDelta = new Vector2(220, 220);
		tempSlot.Shadow.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 140);
		tempSlot.CenterText.enabled = false;
		tempSlot.Occupied = true;
		tempSlot.SponsorLogo.preserveAspect = true;
		tempSlot.LoadResource(sponsor.LogoResource);
		tempSlot.SponsorSlotBtn.onClick.AddListener(() =>
		{

			List<SponsorSlot> availableSlots = GetSponsorSlots(sponsor.Sponsortype);
			SponsorSlot freeSlot = GetFreeSlot(availableSlots);
			// With no free slot, the slot selection is left unchanged.
			if(freeSlot != null)
            {
				currentlySelectedSponsorSlotNumber = availableSlots.IndexOf(freeSlot);
				RecolorSlots(availableSlots, false, sponsor.Sponsortype, currentlySelectedSponsorSlotNumber);
			}

			Debug.LogWarning("Clicked on an Offer, current SlotNUmber is: " + offerNumber);
			currentSelectedSponsor = sponsor;
			if (currentlySelectedSponsorOffers.Count > 0)
			{
				if ((currentlySelectedSponsorOffers.Count - 1) / 2 != offerNumber)
				{
					ShiftOfferSlotsToSelected(offerNumber);
				}
				else 
				{
					MarkSelectedSponsorOffer(true);
					UpdateSponsorOfferText(currentlySelectedSponsorType, currentSelectedSponsor.Index);
				}
			}
			int freeCount = 0;
			foreach (var item in availableSlots)
			{
				if (!item.Occupied) freeCount++;
			}
			bool isPerimeter = sponsor.Sponsortype == Sponsor.SponsorType.Perimeter;
			// Negotiation is enabled only when a free slot exists; a perimeter offer also needs as
			// many free slots as its PerimeterCount. Example: 15 perimeter slots with 12 occupied
			// leave 3 free, so an offer of 4 cannot be negotiated.
			DisplaySponsorDescription(sponsor, freeSlot != null && (isPerimeter ? freeCount >= (sponsor as PerimeterSponsor).PerimeterCount : true));

		});
		if (sponsor.Sponsortype == Sponsor.SponsorType.Perimeter)
		{
			PerimeterSponsor pSponsor = sponsor as PerimeterSponsor;
			tempSlot.PerimeterDisplay.SetActive(true);
			tempSlot.PerimeterDisplayText.text = pSponsor.PerimeterCount.ToString();
		}
		// Index is set only while it is 0, so an offer keeps the 1-based position it had when
		// first shown, even after the carousel rotates.
		if (sponsor.Index == 0)
			sponsor.Index = offerNumber + 1;
		currentSponsorOfferSlots.Add(tempSlot);
	}

	/// <summary>
	/// Returns the first unoccupied slot in list order, or null for a full or empty list.
	/// </summary>
	private SponsorSlot GetFreeSlot(List<SponsorSlot> availableSlots)
	{
		foreach (SponsorSlot item in availableSlots)
		{
			if (!item.Occupied) return item;
		}
		return null;
	}
	#endregion
	#region ALLSLOTS


	/// <summary>
	/// The perimeter strip shows 15 slots, and its buttons rotate them; the left one passes 1,
	/// which moves the first slot to the end.
	/// </summary>
	private void SetupPerimeterSponsorSlots()
	{
		PerimeterLeftBtn.onClick.AddListener(() =>
		{
			ScrollThroughPerimeterSlots(1);
		});
		PerimeterRightBtn.onClick.AddListener(() =>
		{
			ScrollThroughPerimeterSlots(-1);
		});
		PerimeterSponsorSlots = CreatePerimeterSponsorSlots();
	}

	/// <summary>
	/// Rotates the slot list and moves the matching parent transform to the same end of its sibling
	/// order, so the on-screen order follows the list. All perimeter slots are then emptied and the
	/// reload packs the running perimeter contracts from index 0 of the rotated list again.
	/// </summary>
	private void ScrollThroughPerimeterSlots(int direction)
	{
		SponsorSlot s = null;
		if (direction < 0)
		{
			s = PerimeterSponsorSlots[PerimeterSponsorSlots.Count - 1];
			PerimeterSponsorSlots.RemoveAt(PerimeterSponsorSlots.Count - 1);
			PerimeterSponsorSlots.Insert(0, s);
			s.transform.parent.SetAsFirstSibling();
		}
		else
		{
			s = PerimeterSponsorSlots[0];
			PerimeterSponsorSlots.RemoveAt(0);
			PerimeterSponsorSlots.Add(s);
			s.transform.parent.SetAsLastSibling();
		}
		ResetPerimeterSlots();
		ReloadDisplay();
	}

	/// <summary>
	/// Puts each perimeter slot back to the empty look: no sponsor or logo, centre text on, alpha
	/// 0.5.
	/// </summary>
	private void ResetPerimeterSlots()
	{
		foreach (var item in PerimeterSponsorSlots)
		{
			item.SponsorRef = null;
			item.SponsorLogo.sprite = null;
			item.Occupied = false;
			item.CenterText.enabled = true;
			item.GetComponent<CanvasGroup>().alpha = 0.5f;
		}
	}

	/// <summary>
	/// Empties every slot of every type, so that the next reload redraws only the contracts that
	/// are still running.
	/// </summary>
	private void ResetAllSlots()
	{
		MainSponsorSlot.SponsorRef = null;
		MainSponsorSlot.SponsorLogo.sprite = null;
		MainSponsorSlot.Occupied = false;
		MainSponsorSlot.CenterText.enabled = true;
		MainSponsorSlot.GetComponent<CanvasGroup>().alpha = 0.5f;

		OutfitterSlot.SponsorRef = null;
		OutfitterSlot.SponsorLogo.sprite = null;
		OutfitterSlot.Occupied = false;
		OutfitterSlot.CenterText.enabled = true;
		OutfitterSlot.GetComponent<CanvasGroup>().alpha = 0.5f;

		NamingRightsSponsorSlot.SponsorRef = null;
		NamingRightsSponsorSlot.SponsorLogo.sprite = null;
		NamingRightsSponsorSlot.Occupied = false;
		NamingRightsSponsorSlot.CenterText.enabled = true;
		NamingRightsSponsorSlot.GetComponent<CanvasGroup>().alpha = 0.5f;

		foreach (var item in PremiumSponsorSlots)
		{
			item.SponsorRef = null;
			item.SponsorLogo.sprite = null;
			item.Occupied = false;
			item.CenterText.enabled = true;
			item.GetComponent<CanvasGroup>().alpha = 0.5f;
		}
		foreach (var item in PartnerSponsorSlots)
		{
			item.SponsorRef = null;
			item.SponsorLogo.sprite = null;
			item.Occupied = false;
			item.CenterText.enabled = true;
			item.GetComponent<CanvasGroup>().alpha = 0.5f;
		}
		ResetPerimeterSlots();
	}

	/// <summary>
	/// Destroys the slots placed in the scene and spawns requiredPerimeterSlotCount new ones into
	/// the same list instance, which is then returned.
	/// </summary>
	private List<SponsorSlot> CreatePerimeterSponsorSlots()
	{
		for (int i = PerimeterSponsorSlots.Count - 1; i >= 0; i--)
		{
			Destroy(PerimeterSponsorSlots[i].gameObject);
		}
		PerimeterSponsorSlots.Clear();
		for (int i = 0; i < requiredPerimeterSlotCount; i++)
		{
			SponsorSlot perimeterSlot = GUIUtilities.SpawnGUI(SponsorSlotPrefab, true, PerimeterSponsorSlotAnchor, null).GetComponent<SponsorSlot>();
			PerimeterSponsorSlots.Add(perimeterSlot);
		}
		return PerimeterSponsorSlots;
	}
	#endregion

	#region UpdateUI_GeneralInformation
	/// <summary>
	/// Fills the description panel for a running contract or an offer; null hides it. It also sets
	/// the selected type and the offer title. freeSlotsAvailable only controls whether Negotiate
	/// can be clicked.
	/// </summary>
	private void DisplaySponsorDescription(Sponsor sponsor, bool freeSlotsAvailable = true)
	{
		if (sponsor == null)
		{
			SponsorDescriptionObject.SetActive(false);
			return;
		}
		SponsorDescriptionObject.SetActive(true);
		if (sponsor.FaceID != null)
		{
			SponsorLogo.preserveAspect = true;
			SponsorLogo.sprite = sponsor.FaceID;
		} else
        {
			SponsorLogo.sprite = null;
		}
		currentlySelectedSponsorType = sponsor.Sponsortype;
		Debug.LogWarning("Currently Selected SponsorType: " + currentlySelectedSponsorType);
		UpdateSponsorOfferText(sponsor.Sponsortype, sponsor.Index);

		if (sponsor.Sponsortype == Sponsor.SponsorType.Perimeter)
		{
			PerimeterSponsor pSponsor = sponsor as PerimeterSponsor;
			PerimeterCount.SetActive(true);
			PerimeterCountText.text = pSponsor.PerimeterCount.ToString();
			AdditionalPerimeterInfo.SetActive(true);
			AdditionalPerimeterInfoText.text = pSponsor.PerimeterCount.ToString();
		}
		else
		{
			PerimeterCount.SetActive(false);
			AdditionalPerimeterInfo.SetActive(false);
		}
		// An empty Industry falls back to a localized phrase keyed by the template's internal ID.
		if (sponsor.Industry != "") SponsorDescription.text = sponsor.Industry;
		else SponsorDescription.text = SettingsService.GetLocalizedPhrase($"sponsor_{sponsor.Template.internalID}");
		// The exact runtime type is compared, so a contract of any other class fills neither
		// table.
		if (sponsor.Contract.GetType() == typeof(SponsorContract))
		{
			DisplaySmallSponsorData(sponsor.Contract);
		} else if (sponsor.Contract.GetType() == typeof(BigSponsorContract))
        {
			DisplayBigSponsorData(sponsor.Contract as BigSponsorContract);
		}

		// A running contract gets the terminate button; anything else gets the negotiation
		// controls instead.
		if (sponsor.Contract.IsAcceptedAndCurrentContract(currDay))
		{
			PositiveContainer.SetActive(false);
			TerminateBtn.transform.parent.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(TerminateBtn.transform.parent.GetComponent<RectTransform>());
			InitializeTerminateButton(sponsor);
		} else
		{
			PositiveContainer.SetActive(true);
			TerminateBtn.transform.parent.gameObject.SetActive(false);
			NegotiateBtn.onClick.RemoveAllListeners();
			NegotiateBtn.onClick.AddListener(() =>
			{
				// Main, outfitter and premium sponsors use the big negotiation; perimeter, partner
				// and naming-rights sponsors use the small one. In both cases the sponsor is
				// remembered for the reload that follows.
				switch (sponsor.Sponsortype)
				{
					case Sponsor.SponsorType.Main:
					case Sponsor.SponsorType.Outfitter:
					case Sponsor.SponsorType.Premium:
						negotiatedSponsor = sponsor;
						negMgr.SetupAndInitializeBigSponsorNegotiation(sponsor);
						break;
					case Sponsor.SponsorType.Perimeter:
					case Sponsor.SponsorType.Partner:
					case Sponsor.SponsorType.StadiumName:
						negotiatedSponsor = sponsor;
						negMgr.SetupAndInitializeSmallSponsorNegotiation(sponsor);
						break;
					case Sponsor.SponsorType.None:
						break;
				}
			});
			NegotiateBtn.interactable = freeSlotsAvailable;
		}

		SponsorDescriptionObject.SetActive(true);
	}

	/// <summary>
	/// Small contracts have a single paid term, so both value rows show the full contract value and
	/// the bonus rows are hidden.
	/// </summary>
	private void DisplaySmallSponsorData(SponsorContract contract)
	{
		Func<decimal, string> rText = GUIUtilities.ConvertDecimalToStringNoCents;
		Func<decimal, decimal> tDecimal = GUIUtilities.GetCustomRoundedDecimal;
		var leagueMultiplier = ClubCalculator.GetSponsorLeagueMultiplicator();
		var originalBasePay = contract.BasePay;
		if(!contract.Accepted)
        {
			// Unaccepted offers are stored unscaled, so the base pay is scaled to the league only
			// for display and restored below. Example: 40000 at multiplier 1.5 shows 60000, and
			// 40000 is stored again afterwards.
			contract.BasePay = (int)KickerCalculator.RoundToSignificantDigits((float)contract.BasePay * leagueMultiplier, 2);
		}
		BasePayValue.text = rText(contract.Accepted ? contract.GetFullContractValue() : tDecimal(contract.GetFullContractValue()));
		HighestValue.text = rText(contract.Accepted ? contract.GetFullContractValue() : tDecimal(contract.GetFullContractValue()));
		// Whole years come from integer division: 18 months shows 1 and 24 shows 2, and anything
		// below 12 shows 0 with the singular word.
		DurationValue.text = ((contract.DurationMonths / 12).ToString() + " " + SettingsService.GetLocalizedWord(contract.DurationMonths / 12 > 1 ? "Years" : "Year"));
		// Restores the unscaled base pay saved above.
		if (!contract.Accepted) contract.BasePay = originalBasePay;
		SetAdditionalInfoDisplayStatus(false);
	}

	/// <summary>
	/// Accepted contracts show their stored figures; open offers show league-scaled figures passed
	/// through the custom rounding.
	/// </summary>
	private void DisplayBigSponsorData(BigSponsorContract contract)
    {
		Func<decimal, string> rText = GUIUtilities.ConvertDecimalToStringNoCents;
		Func<decimal, decimal> tDecimal = GUIUtilities.GetCustomRoundedDecimal;
		float leagueMultiplier = 1;
		leagueMultiplier = ClubCalculator.GetSponsorLeagueMultiplicator();
		var originalBasePay = contract.BasePay;
		var originalLeagueMasteryBonus = contract.LeagueMasteryBonus;
		var originalIntCupQualification = contract.IntCupQualification;
		var originalNationalCupBonus = contract.NationalCupBonus;
		var originalInternationalCupBonus = contract.InternationalCupBonus;
		if (!contract.Accepted)
		{
			// Every paid term of an unaccepted big contract is scaled and rounded to two
			// significant digits for display. Each one must be restored at the end of this
			// method, or the stored offer changes on each view.
			contract.BasePay = (int)KickerCalculator.RoundToSignificantDigits((float)contract.BasePay * leagueMultiplier, 2);
			contract.LeagueMasteryBonus = (int)KickerCalculator.RoundToSignificantDigits((float)contract.LeagueMasteryBonus * leagueMultiplier, 2);
			contract.IntCupQualification = (int)KickerCalculator.RoundToSignificantDigits((float)contract.IntCupQualification * leagueMultiplier, 2);
			contract.NationalCupBonus = (int)KickerCalculator.RoundToSignificantDigits((float)contract.NationalCupBonus * leagueMultiplier, 2);
			contract.InternationalCupBonus = (int)KickerCalculator.RoundToSignificantDigits((float)contract.InternationalCupBonus * leagueMultiplier, 2);
		}
		BasePayValue.text = rText(contract.Accepted ? contract.BasePay : tDecimal(contract.BasePay));
		LeagueMasteryValue.text = rText(contract.Accepted ? contract.LeagueMasteryBonus : tDecimal(contract.LeagueMasteryBonus));
		QualificationIntCupValue.text = rText(contract.Accepted ? contract.IntCupQualification : tDecimal(contract.IntCupQualification));
		NatCupWinValue.text = rText(contract.Accepted ? contract.NationalCupBonus : tDecimal(contract.NationalCupBonus));
		IntCupWinValue.text = rText(contract.Accepted ? contract.InternationalCupBonus : tDecimal(contract.InternationalCupBonus));
		HighestValue.text = rText(contract.Accepted ? contract.GetFullContractValue() : tDecimal(contract.GetFullContractValue()));
		DurationValue.text = ((contract.DurationMonths / 12).ToString() + " " + SettingsService.GetLocalizedWord(contract.DurationMonths / 12 > 1 ? "Years" : "Year"));
		// Shows the relegation fine as a percentage of base pay. InverseLerp clamps to 0..1, so a
		// fine of 30000 on 60000 base pay shows 50 %, and any fine above base pay shows 100 %.
		// The fine is unscaled while the offer is unaccepted, so it is set against the base pay saved
		// above; an accepted contract holds both scaled, and the saved base pay is its own.
		RelegationFineValue.text = (Mathf.InverseLerp(0, (float)originalBasePay, (float)contract.RelegationFine) * 100f).ToString("N0") + " %";
		SetAdditionalInfoDisplayStatus(true);
		// Restores the values saved above, in the same field set. A field scaled above but left out
		// here would keep growing each time the offer is shown.
		if (!contract.Accepted)
		{
			contract.BasePay = originalBasePay;
			contract.LeagueMasteryBonus = originalLeagueMasteryBonus;
			contract.IntCupQualification = originalIntCupQualification;
			contract.NationalCupBonus = originalNationalCupBonus;
			contract.InternationalCupBonus = originalInternationalCupBonus;
		}
	}

	/// <summary>
	/// Shows or hides the bonus rows, then stripes the active rows of SponsorOfferData light and
	/// dark in turn, skipping the two named button containers. Each counted row needs an Image.
	/// Checking activeInHierarchy keeps the stripes alternating when rows are hidden.
	/// </summary>
	private void SetAdditionalInfoDisplayStatus(bool status)
    {
		LeagueMasteryValue.transform.parent.gameObject.SetActive(status);
		QualificationIntCupValue.transform.parent.gameObject.SetActive(status);
		NatCupWinValue.transform.parent.gameObject.SetActive(status);
		IntCupWinValue.transform.parent.gameObject.SetActive(status);
		RelegationFineValue.transform.parent.gameObject.SetActive(status);
		int scalingIndex = 0;
		for (int i = 0; i < SponsorDescriptionObject.transform.Find("SponsorOfferData").transform.childCount; i++)
		{
			Transform currT = SponsorDescriptionObject.transform.Find("SponsorOfferData").transform.GetChild(i);
			if (currT.gameObject.activeInHierarchy && currT.gameObject.name != "BaseButton_Negative" && currT.gameObject.name != "PositiveContainer")
			{
				currT.GetComponent<Image>().color = (scalingIndex % 2) == 0 ? lightDarkColors[0] : lightDarkColors[1];
				scalingIndex++;
			}

		}
	}
	#endregion
	#region __HELPER__
	/// <summary>
	/// Single-slot types get a new one-element list on every call. Premium, Partner and Perimeter
	/// return the serialized list itself, so rotating or reassigning that list changes what later
	/// calls see. None returns an empty list.
	/// </summary>
	private List<SponsorSlot> GetSponsorSlots(Sponsor.SponsorType type)
	{
		List<SponsorSlot> sponsorSlots = new List<SponsorSlot>();
		switch (type)
		{
			case Sponsor.SponsorType.None:
				sponsorSlots = new List<SponsorSlot>();
				break;
			case Sponsor.SponsorType.Main:
				sponsorSlots = new List<SponsorSlot> { MainSponsorSlot };
				break;
			case Sponsor.SponsorType.Premium:
				sponsorSlots = PremiumSponsorSlots;
				break;
			case Sponsor.SponsorType.Outfitter:
				sponsorSlots = new List<SponsorSlot> { OutfitterSlot };
				break;
			case Sponsor.SponsorType.Partner:
				sponsorSlots = PartnerSponsorSlots;
				break;
			case Sponsor.SponsorType.Perimeter:
				sponsorSlots = PerimeterSponsorSlots;
				break;
			case Sponsor.SponsorType.StadiumName:
				sponsorSlots = new List<SponsorSlot> { NamingRightsSponsorSlot };
				break;
			default:
				break;
		}
		return sponsorSlots;
	}

	/// <summary>
	/// An offer is any sponsor of the type whose contract is not accepted and current, not
	/// cancelled and not expired.
	/// </summary>
	private List<Sponsor> GetAllSponsorOffers(Sponsor.SponsorType type)
	{
		List<Sponsor> allOffers = new List<Sponsor>();
		for (int i = 0; i < mgr.AllUserSponsors[type].Count; i++)
		{
			if (!mgr.AllUserSponsors[type][i].Contract.IsAcceptedAndCurrentContract(currDay) && !mgr.AllUserSponsors[type][i].Contract.Cancelled && !mgr.AllUserSponsors[type][i].Contract.isExpired)
			{
				allOffers.Add(mgr.AllUserSponsors[type][i]);
			}
		}
		Debug.LogWarning("allOffers.Count: " + allOffers.Count);
		// An even count above 3 drops the last offer, so the carousel has a true centre with as
		// many offers on each side. Example: 4 becomes 3 and 6 becomes 5, while 2 stays 2.
		if(allOffers.Count > 3 && allOffers.Count % 2 == 0)
        {
			allOffers.RemoveAt(allOffers.Count - 1);
		}
		return allOffers;
	}

	/// <summary>
	/// For slot selections (not offers), the previously tinted type is reset to white before the
	/// new type is remembered, so only one slot group shows a mark. An empty active slot gets its
	/// logo tinted; an occupied one keeps a white logo and gets a tinted border. activeIndex must
	/// be within currSlots.
	/// </summary>
	private void RecolorSlots(List<SponsorSlot> currSlots, bool recoloringOffers = false, Sponsor.SponsorType type = Sponsor.SponsorType.None, int activeIndex = -1)
	{
		void RecolorWhite(List<SponsorSlot> sponsorSlots)
		{
			for (int i = 0; i < sponsorSlots.Count; i++)
			{
				sponsorSlots[i].SponsorLogo.color = Color.white;
				sponsorSlots[i].Border.color = Color.white;
				sponsorSlots[i].Border.enabled = false;
			}
		}

		if (!recoloringOffers)
		{
			if (previouslySelectedSponsorType != Sponsor.SponsorType.None)
				RecolorWhite(GetSponsorSlots(previouslySelectedSponsorType));
			previouslySelectedSponsorType = type;
		}
		RecolorWhite(currSlots);

		if (activeIndex >= 0)
		{
			Debug.LogWarning("trying to mark SponsorSlot with index: " + activeIndex);
			currSlots[activeIndex].Border.enabled = true;
			if (!currSlots[activeIndex].Occupied)
				currSlots[activeIndex].SponsorLogo.color = MarkedSlotColor;
			else
            {
				currSlots[activeIndex].SponsorLogo.color = Color.white;
				currSlots[activeIndex].Border.color = MarkedSlotColor;
			}
		}
	}

	/// <summary>
	/// The fine is computed when the button is clicked and shown in a confirmation window.
	/// Declining only reloads.
	/// </summary>
	private void InitializeTerminateButton(Sponsor sponsor)
	{
		TerminateBtn.onClick.RemoveAllListeners();
		TerminateBtn.onClick.AddListener(() =>
		{
			Debug.LogWarning("Sponsorvertrag kündigen?");
			decimal fine = mgr.GetContractTerminationFine(sponsor);
			string conclusionMessage = SettingsService.GetLocalizedText("TerminateContractMessageText", LocalizationManager.Category.Phrases);
			conclusionMessage = conclusionMessage.Replace("XXX", GUIUtilities.ConvertDecimalToStringNoCents(fine));
			GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(SettingsService.GetLocalizedText("TerminateContract", LocalizationManager.Category.Phrases), conclusionMessage, () =>
			{
				// On confirmation, the contract is cancelled and its slot freed, all slots are
				// cleared, and the fine is booked as a sponsor cost in the window between the two
				// database calls before the view reloads.
				sponsor.Contract.Cancelled = true;
				GetSponsorSlots(sponsor.Sponsortype)[sponsor.Contract.SlotID].Occupied = false;
				ResetAllSlots();
				GameManager.Instance.StartDBCollectQueries();
				finances.ExecuteCost(new LocalizableWordWithParameter(sponsor.Sponsortype.GetLocalizationKey()), fine, FinanceManager.BookingType.Sponsors, calendar.GetCurrentDate().GetTimeStamp());
				GameManager.Instance.StopDBCollectAndExecuteQueries();
				ReloadDisplay();
			}
			, () => { ReloadDisplay(); });
		});
	}
    #endregion
    /// <summary>
    /// Unsubscribes from the pop-up manager so that its event stops calling into this destroyed
    /// view.
    /// </summary>
    private void OnDestroy()
    {
        GUIManager.Instance.PopUpMgr.onFinalDespawn.RemoveListener(ReloadDisplay);
        SMControl.Instance.CheckGUIRef();
    }
}
