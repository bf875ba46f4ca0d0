/*
 * Builds kicker portraits as layered UI images. CreatePortrait reuses a holder under the target
 * parent or pops a prefab chosen by ethnicity and size, reparents and sizes it, then picks one
 * sprite index per body part and tints the shirt. Awake groups the inspector sprite lists into
 * three-slot arrays, and the first initialization of a holder points its reference lists at one
 * slot. The current holder and the seven selected indices are shared fields, so later Randomize,
 * Switch and Update calls act on the portrait most recently created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PortraitGenerator : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it is null until this component has awoken.
	/// </summary>
	public static PortraitGenerator instance;

	[SerializeField] GameObject caucasianPrefabMedium;
	[SerializeField] GameObject caucasianPrefabSmall;
	[SerializeField] GameObject africanPrefabMedium;
	[SerializeField] GameObject africanPrefabSmall;
	[SerializeField] GameObject asianPrefabMedium;
	[SerializeField] GameObject asianPrefabSmall;

	#region SerializeFields
	[SerializeField] private List<Sprite> hairSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> eyesSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> earsSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> noseSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> mouthSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> neckSprites = new List<Sprite>();
	[SerializeField] private List<Sprite> shirtSprites = new List<Sprite>();

	private List<Sprite> refHairSprites;
	private List<Sprite> refEyesSprites;
	private List<Sprite> refEarsSprites;
	private List<Sprite> refNoseSprites;
	private List<Sprite> refMouthSprites;
	private List<Sprite> refNeckSprites;
	private List<Sprite> refShirtSprites;

	[SerializeField] private List<Sprite> hairSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> eyesSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> earsSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> noseSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> mouthSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> neckSpritesCaucasian = new List<Sprite>();
	[SerializeField] private List<Sprite> shirtSpritesCaucasian = new List<Sprite>();

	[SerializeField] private List<Sprite> hairSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> eyesSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> earsSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> noseSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> mouthSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> neckSpritesAfrican = new List<Sprite>();
	[SerializeField] private List<Sprite> shirtSpritesAfrican = new List<Sprite>();

	[SerializeField] private List<Sprite> hairSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> eyesSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> earsSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> noseSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> mouthSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> neckSpritesAsian = new List<Sprite>();
	[SerializeField] private List<Sprite> shirtSpritesAsian = new List<Sprite>();
	[SerializeField] private Sprite shirtSprite;

	/// <summary>
	/// One slot per ethnicity, filled in Awake: slot 0 Caucasian, 1 African, 2 Asian; the SetRef
	/// methods index these with the ethnicity value minus one.
	/// </summary>
	private List<Sprite>[] ethnoHairs = new List<Sprite>[3];
	private List<Sprite>[] ethnoEyes = new List<Sprite>[3];
	private List<Sprite>[] ethnoEars = new List<Sprite>[3];
	private List<Sprite>[] ethnoNoses = new List<Sprite>[3];
	private List<Sprite>[] ethnoMouths = new List<Sprite>[3];
	private List<Sprite>[] ethnoNecks = new List<Sprite>[3];
	private List<Sprite>[] ethnoShirts = new List<Sprite>[3];
	#endregion

	// references to current portraits
	[SerializeField] private List<GameObject> activePortraits = new List<GameObject>();

	/// <summary>
	/// The holder that every Update, Randomize and Switch method writes to; CreatePortrait
	/// overwrites it, so earlier portraits are no longer changed by those calls.
	/// </summary>
	public MPortraitHolder portraitHolder;

	/// <summary>
	/// Current sprite index per layer; each Update method passes its index to the holder, which
	/// reads the matching ref list with it.
	/// </summary>
	public int selectedHairIndex;
	public int selectedEyesIndex;
	public int selectedEarsIndex;
	public int selectedNoseIndex;
	public int selectedMouthIndex;
	public int selectedNeckIndex;
	public int selectedShirtIndex;

	void Awake()
	{
		instance = this;

		// Initialize the lists inside the array
		ethnoHairs[0] = hairSpritesCaucasian;
		// The slots hold the same list objects as the inspector fields, so a holder given one of
		// them sees any later change to that list.
		ethnoHairs[1] = hairSpritesAfrican;
		ethnoHairs[2] = hairSpritesAsian;

		ethnoEyes[0] = eyesSpritesCaucasian;
		ethnoEyes[1] = eyesSpritesAfrican;
		ethnoEyes[2] = eyesSpritesAsian;

		ethnoEars[0] = earsSpritesCaucasian;
		ethnoEars[1] = earsSpritesAfrican;
		ethnoEars[2] = earsSpritesAsian;

		ethnoNoses[0] = noseSpritesCaucasian;
		ethnoNoses[1] = noseSpritesAfrican;
		ethnoNoses[2] = noseSpritesAsian;

		ethnoMouths[0] = mouthSpritesCaucasian;
		ethnoMouths[1] = mouthSpritesAfrican;
		ethnoMouths[2] = mouthSpritesAsian;

		ethnoNecks[0] = neckSpritesCaucasian;
		ethnoNecks[1] = neckSpritesAfrican;
		ethnoNecks[2] = neckSpritesAsian;

		ethnoShirts[0] = shirtSpritesCaucasian;
		ethnoShirts[1] = shirtSpritesAfrican;
		ethnoShirts[2] = shirtSpritesAsian;
	}

	/// <summary>
	/// Reuses an MPortraitHolder already under the parent; otherwise pops one from the pool for the
	/// kicker's ethnicity and size.
	/// </summary>
	public GameObject CreatePortrait(Kicker kicker, Transform parent, PortraitSize portraitSize = PortraitSize.Small, bool assignParentScale = false, 
		Vector2? anchorsMin = null, Vector2? anchorsMax = null)
	{
		// Called before Ethnos is read, since both the prefab choice and the ref lists depend on
		// it.
		kicker.SetRndEthnos();
		// GetComponentInChildren also checks the parent itself and by default skips inactive
		// objects, so only an active holder is reused; otherwise a new one comes from the pool,
		// named by ethnicity and size.
		if (( portraitHolder = GetExistingPortrait(parent)) == null) {
			portraitHolder = Pool.Pop(EthnoPrefab(kicker.Ethnos, portraitSize), null, $"KickerPortrait_{kicker.Ethnos}_{portraitSize}").GetComponent<MPortraitHolder>();
		}
		SetAnchors(portraitHolder, anchorsMin, anchorsMax);
		// Reparenting comes first so that the size copy below reads the new parent's
		// RectTransform; the holder is also activated here.
		PresetAfterPop(portraitHolder, parent, parent.position, assignParentScale,true);
		portraitHolder.gameObject.GetComponent<RectTransform>().sizeDelta = portraitHolder.transform.parent.GetComponent<RectTransform>().sizeDelta;
		InitializePortrait(kicker, portraitHolder);
		// Runs after InitializePortrait on the same holder field; a kicker without a club gets a
		// red shirt.
		UpdateShirtColor((kicker.CurrentClub != null) ? kicker.CurrentClub.GetJerseyColor(true) : Color.red);

		return portraitHolder.gameObject;
	}

	/// <summary>
	/// Points a new holder's reference lists at the kicker's ethnicity once, then chooses indices:
	/// Face 0 takes the seeded random set, and any other value goes through FixPortrait.
	/// </summary>
	void InitializePortrait(Kicker kicker, MPortraitHolder portrait, Vector2? anchorsMin = null, Vector2? anchorsMax = null)
	{
		// A reused holder skips this, so it keeps the lists from its first initialization even for
		// a kicker of another ethnicity.
		if (portrait.initialized == false) {
			SetAllEthnoRefs(kicker.Ethnos);
			portrait.initialized = true;
		}
		if(kicker.Face == 0) {
			RandomizePortrait(kicker);
		}
		else {
			FixPortrait(kicker);
		}
		
	}

	/// <summary>
	/// Places the holder under parent at the given world position. With assignParentScale it copies
	/// the scale of the parent the holder has before SetParent, so that step must stay first.
	/// </summary>
	void PresetAfterPop(MPortraitHolder portraitHolder, Transform parent, Vector3 position, bool assignParentScale, bool setActive)
	{
		if (assignParentScale) {
			portraitHolder.transform.localScale = portraitHolder.transform.parent.localScale;
		}

		portraitHolder.transform.SetParent(parent);
		portraitHolder.transform.position = position;

		// SetParent keeps the world scale by default, so the local scale is reset to one
		// afterwards.
		if (!assignParentScale) {
			portraitHolder.transform.localScale = Vector3.one;
		}
		portraitHolder.gameObject.SetActive(setActive);
	}

	MPortraitHolder GetExistingPortrait(Transform parent)
	{
		return parent.GetComponentInChildren<MPortraitHolder>();
	}

	#region SetupMethods
	/// <summary>
	/// Copies the parent's world position into anchoredPosition, centers the pivot, sizes the rect
	/// to the parent's rect, reparents, then forces an immediate layout pass so the change shows
	/// this frame.
	/// </summary>
	void SetAndStretchToParentSize(RectTransform portraitRect, RectTransform parentRect)
	{
		portraitRect.anchoredPosition = parentRect.transform.position; 
		portraitRect.anchorMin = new Vector2(1.0f, 0.0f);
		portraitRect.anchorMax = new Vector2(0.0f, 1.0f);
		portraitRect.pivot = new Vector2(0.5f, 0.5f); 
		portraitRect.sizeDelta = parentRect.rect.size;
		portraitRect.transform.SetParent(parentRect);
		LayoutRebuilder.ForceRebuildLayoutImmediate(parentRect);
	}

	#region UpdateUI
	/// <summary>
	/// Maps ethnicity and size to a prefab. Big, and any size not listed, yields the Small prefab,
	/// and an ethnicity outside the three cases falls back to the Caucasian prefabs; for example,
	/// Asian with Big returns asianPrefabSmall.
	/// </summary>
	GameObject EthnoPrefab(Kicker.Ethnics ethno, PortraitSize portraitSize)
	{
		switch (ethno) {
			case Kicker.Ethnics.Caucasian:
				switch (portraitSize) {
					case PortraitSize.Medium:
						return caucasianPrefabMedium;
					case PortraitSize.Small:
						return caucasianPrefabSmall;
				}
				return caucasianPrefabSmall;
			case Kicker.Ethnics.African:
				switch (portraitSize) {
					case PortraitSize.Medium:
						return africanPrefabMedium;
					case PortraitSize.Small:
						return africanPrefabSmall;
				}
				return africanPrefabSmall;
			case Kicker.Ethnics.Asian:
				switch (portraitSize) {
					case PortraitSize.Medium:
						return asianPrefabMedium;
					case PortraitSize.Small:
						return asianPrefabSmall;
				}
				return asianPrefabSmall;
		}
		switch (portraitSize) {
			case PortraitSize.Medium:
				return caucasianPrefabMedium;
			case PortraitSize.Small:
				return caucasianPrefabSmall;
		}
		return caucasianPrefabSmall;
	}

	/// <summary>
	/// Overrides only the anchors that are given; a null argument leaves the prefab's or reused
	/// holder's anchor as it was.
	/// </summary>
	void SetAnchors(MPortraitHolder portrait, Vector2? anchorsMin = null, Vector2? anchorsMax = null)
	{
		if (anchorsMin != null) {
			portrait.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(anchorsMin.Value.x, anchorsMin.Value.y) ;
		}
		if (anchorsMax != null) {
			portrait.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(anchorsMax.Value.x, anchorsMax.Value.y); 
		}
	}

	/// <summary>
	/// Each Update method forwards the stored index to the holder, which indexes its ref list, so
	/// the index must be below that list's Count.
	/// </summary>
	private void UpdateHair()
	{
		portraitHolder.SetHairSprite(selectedHairIndex);
	}

	private void UpdateEyes()
	{
		portraitHolder.SetEyesSprite(selectedEyesIndex);
	}

	private void UpdateEars()
	{
		portraitHolder.SetEarsSprite(selectedEarsIndex);
	}

	private void UpdateNose()
	{
		portraitHolder.SetNoseSprite(selectedNoseIndex);
	}
	
	private void UpdateMouth()
	{
		portraitHolder.SetMouthSprite(selectedMouthIndex);
	}

	private void UpdateNeck()
	{
		portraitHolder.SetNeckSprite(selectedNeckIndex);
	}

	private void UpdateShirt()
	{
		portraitHolder.SetShirtSprite(selectedShirtIndex);
	}

	/// <summary>
	/// Tints the current holder's shirt layer only; the other layers keep their color.
	/// </summary>
	private void UpdateShirtColor(Color color)
	{
		portraitHolder.SetJerseyColor(color);
	}
	#endregion
	#endregion

	#region Control Methods
	/// <summary>
	/// Face 1 uses one fixed set of indices, and any other value falls back to the seeded random
	/// set; both paths end by redrawing all layers.
	/// </summary>
	public void FixPortrait(Kicker kicker)
	{

		if (kicker.Face == 1) {
			// These fixed indices need long enough lists for the holder's ethnicity, for example
			// at least ten hair sprites and seven noses; a shorter list makes the holder's List
			// indexer throw.
			selectedHairIndex = 9;
			selectedEyesIndex = 4;
			selectedEarsIndex = 1;
			selectedNoseIndex = 6;
			selectedMouthIndex = 4;
			selectedNeckIndex = 0;
			selectedShirtIndex = 0;

		}
		else {
			RandomizePortrait(kicker);
		}

		UpdateFullPortrait();
	}

	/// <summary>
	/// Seeding with kicker.ID makes the choice repeatable, so the same kicker with the same ref
	/// lists gets the same face each time. The draws come from one generator in a fixed order, so
	/// reordering them changes the face of every existing ID.
	/// </summary>
	public void RandomizePortrait(Kicker kicker)
	{
		System.Random random = new System.Random(kicker.ID);

		// Next(0, Count) returns 0 to Count-1; for example, 12 hair sprites give 0–11. An empty
		// list returns 0, which the holder cannot index.
		selectedHairIndex = random.Next(0, portraitHolder.refHairSprites.Count);
		selectedEyesIndex = random.Next(0, portraitHolder.refEyesSprites.Count);
		selectedEarsIndex = random.Next(0, portraitHolder.refEarsSprites.Count);
		selectedNoseIndex = random.Next(0, portraitHolder.refNoseSprites.Count);
		selectedMouthIndex = random.Next(0, portraitHolder.refMouthSprites.Count);
		selectedNeckIndex = random.Next(0, portraitHolder.refNeckSprites.Count);
		selectedShirtIndex = random.Next(0, portraitHolder.refShirtSprites.Count);

		UpdateFullPortrait();
	}

	/// <summary>
	/// Unlike RandomizePortrait, this uses Unity's unseeded global random, so results differ
	/// between calls; Range with int arguments excludes the maximum. WholeBody matches no branch
	/// and changes nothing.
	/// </summary>
	public void RandomizeBodypart(MPortraitHolder.Bodypart bodypart)
    {
        if (bodypart == MPortraitHolder.Bodypart.Hair) {
			selectedHairIndex = UnityEngine.Random.Range(0, portraitHolder.refHairSprites.Count);
			UpdateHair();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Eyes) {
			selectedEyesIndex = UnityEngine.Random.Range(0, portraitHolder.refEyesSprites.Count);
			UpdateEyes();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Ears) {
			selectedEarsIndex = UnityEngine.Random.Range(0, portraitHolder.refEarsSprites.Count);
			UpdateEars();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Nose) {
			selectedNoseIndex = UnityEngine.Random.Range(0, portraitHolder.refNoseSprites.Count);
			UpdateNose();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Mouth) {
			selectedMouthIndex = UnityEngine.Random.Range(0, portraitHolder.refMouthSprites.Count);
			UpdateMouth();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Neck) {
			selectedNeckIndex = UnityEngine.Random.Range(0, portraitHolder.refNeckSprites.Count);
			UpdateNeck();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Shirt) {
			selectedShirtIndex = UnityEngine.Random.Range(0, portraitHolder.refShirtSprites.Count);
			UpdateShirt();
		}
    }
	
	/// <summary>
	/// WholeBody steps every layer; any other part steps only that layer.
	/// </summary>
	public void Switch(MPortraitHolder.Bodypart bodypart)
	{
		if (bodypart == MPortraitHolder.Bodypart.WholeBody) {
			SwitchFullPortrait();
		}else {
			SwitchBodypart(bodypart);
		}
	}

	public void SwitchFullPortrait()
	{
		int moveFactor = 0;

		// Adding Count before the modulo keeps a negative step in range: index 0, step -1, Count 5
		// gives 4. With a step of 0 it maps the index back into 0..Count-1, so 7 with Count 5
		// gives 2; an empty list makes the modulo divide by zero.
		selectedHairIndex = (selectedHairIndex + moveFactor + portraitHolder.refHairSprites.Count) % portraitHolder.refHairSprites.Count;
        selectedEyesIndex = (selectedEyesIndex + moveFactor + portraitHolder.refEyesSprites.Count) % portraitHolder.refEyesSprites.Count;
        selectedEarsIndex = (selectedEarsIndex + moveFactor + portraitHolder.refEarsSprites.Count) % portraitHolder.refEarsSprites.Count;
        selectedNoseIndex = (selectedNoseIndex + moveFactor + portraitHolder.refNoseSprites.Count) % portraitHolder.refNoseSprites.Count;
        selectedMouthIndex = (selectedMouthIndex + moveFactor + portraitHolder.refMouthSprites.Count) % portraitHolder.refMouthSprites.Count;
        selectedNeckIndex = (selectedNeckIndex + moveFactor + portraitHolder.refNeckSprites.Count) % portraitHolder.refNeckSprites.Count;
        selectedShirtIndex = (selectedShirtIndex + moveFactor + portraitHolder.refShirtSprites.Count) % portraitHolder.refShirtSprites.Count;

		UpdateFullPortrait();
	}

	/// <summary>
	/// Redraws all seven layers from the stored indices, so callers must set every index before
	/// calling this.
	/// </summary>
	void UpdateFullPortrait()
	{
		UpdateHair();
		UpdateEyes();
		UpdateEars();
		UpdateNose();
		UpdateMouth();
		UpdateNeck();
		UpdateShirt();
	}


	/// <summary>
	/// Applies the same wrap-around step as SwitchFullPortrait to one layer; WholeBody matches no
	/// branch here, and Switch sends it to SwitchFullPortrait instead.
	/// </summary>
	public void SwitchBodypart(MPortraitHolder.Bodypart bodypart)
	{
		int moveFactor = 0;

        if (bodypart == MPortraitHolder.Bodypart.Hair) {
			selectedHairIndex = (selectedHairIndex + moveFactor + portraitHolder.refHairSprites.Count) % portraitHolder.refHairSprites.Count;
			UpdateHair();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Eyes) {
			selectedEyesIndex = (selectedEyesIndex + moveFactor + portraitHolder.refEyesSprites.Count) % portraitHolder.refEyesSprites.Count;
			UpdateEyes();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Ears) {
			selectedEarsIndex = (selectedEarsIndex + moveFactor + portraitHolder.refEarsSprites.Count) % portraitHolder.refEarsSprites.Count;
			UpdateEars();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Nose) {
			selectedNoseIndex = (selectedNoseIndex + moveFactor + portraitHolder.refNoseSprites.Count) % portraitHolder.refNoseSprites.Count;
			UpdateNose();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Mouth) {
			selectedMouthIndex = (selectedMouthIndex + moveFactor + portraitHolder.refMouthSprites.Count) % portraitHolder.refMouthSprites.Count;
			UpdateMouth();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Neck) {
			selectedNeckIndex = (selectedNeckIndex + moveFactor + portraitHolder.refNeckSprites.Count) % portraitHolder.refNeckSprites.Count;
			UpdateNeck();
		}
        else if (bodypart == MPortraitHolder.Bodypart.Shirt) {
			selectedShirtIndex = (selectedShirtIndex + moveFactor + portraitHolder.refShirtSprites.Count) % portraitHolder.refShirtSprites.Count;
			UpdateShirt();
		}
    }
	#endregion

	#region Support Methods

	/// <summary>
	/// Points all seven of the holder's reference lists at the shared lists for one ethnicity; the
	/// holder gets the list objects themselves, not copies.
	/// </summary>
	private void SetAllEthnoRefs(Kicker.Ethnics ethno)
	{
		SetRefHairList(ethno);
		SetRefEyesList(ethno);
		SetRefEarsList(ethno);
		SetRefNoseList(ethno);
		SetRefMouthList(ethno);
		SetRefNeckList(ethno);
		SetRefShirtList(ethno);
	}

	private void SetRefHairList(Kicker.Ethnics ethno)
	{
		// The ethnicity value minus one picks the slot, so a value of 1 selects slot 0, the
		// Caucasian lists; a value outside 1 to 3 falls outside the three-slot array and throws.
		portraitHolder.refHairSprites = ethnoHairs[(int)ethno-1];
	}
	
	private void SetRefEyesList(Kicker.Ethnics ethno)
	{
		portraitHolder.refEyesSprites =  ethnoEyes[(int)ethno-1];
	}
	
	private void SetRefEarsList(Kicker.Ethnics ethno)
	{
		portraitHolder.refEarsSprites =  ethnoEars[(int)ethno-1];
	}

	private void SetRefNoseList(Kicker.Ethnics ethno)
	{
		portraitHolder.refNoseSprites =  ethnoNoses[(int)ethno-1];
	}
	
	private void SetRefMouthList(Kicker.Ethnics ethno)
	{
		portraitHolder.refMouthSprites =  ethnoMouths[(int)ethno-1];
	}
	
	private void SetRefNeckList(Kicker.Ethnics ethno)
	{
		portraitHolder.refNeckSprites =  ethnoNecks[(int)ethno-1];
	}

	private void SetRefShirtList(Kicker.Ethnics ethno)
	{
		portraitHolder.refShirtSprites =  ethnoShirts[(int)ethno-1];
	}
	#endregion

	/// <summary>
	/// EthnoPrefab has no Big prefabs, so Big resolves to the Small prefab of the same ethnicity.
	/// </summary>
	public enum PortraitSize 
	{
		Small,
		Medium,
		Big
	}
}
