/*
 * Holds the seven layered Image components of one portrait and sets each layer's sprite either
 * directly or by index into a reference list. PortraitGenerator assigns those lists for one
 * ethnicity on first use, marks the holder initialized, then drives the index setters; the shirt
 * layer can also be tinted with a jersey color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MPortraitHolder : MonoBehaviour
{
	[SerializeField] private Image hairSpriteRenderer;
	[SerializeField] private Image eyesSpriteRenderer;
	[SerializeField] private Image earsSpriteRenderer;
	[SerializeField] private Image noseSpriteRenderer;
	[SerializeField] private Image mouthSpriteRenderer;
	[SerializeField] private Image neckSpriteRenderer;
	[SerializeField] private Image shirtSpriteRenderer;

	/// <summary>
	/// The generator assigns its own list objects here rather than copies, and each index setter
	/// reads its list, so an index must be from 0 to Count-1.
	/// </summary>
	public List<Sprite> refHairSprites;
	public List<Sprite> refEyesSprites;
	public List<Sprite> refEarsSprites;
	public List<Sprite> refNoseSprites;
	public List<Sprite> refMouthSprites;
	public List<Sprite> refNeckSprites;
	public List<Sprite> refShirtSprites;

	/// <summary>
	/// PortraitGenerator sets this after assigning the ref lists, so a reused holder keeps the
	/// lists from its first kicker.
	/// </summary>
	public bool initialized = false;

	public enum Bodypart{
		Hair,
		Eyes,
		Ears,
		Nose,
		Mouth,
		Neck,
		Shirt,
		/// <summary>
		/// Not a layer: PortraitGenerator.Switch uses it to step all layers at once.
		/// </summary>
		WholeBody
	} 

	public void SetHairSprite(Sprite sprite)
	{
		hairSpriteRenderer.sprite = sprite;
	}
	public void SetEyesSprite(Sprite sprite)
	{
		eyesSpriteRenderer.sprite = sprite;
	}
	public void SetEarsSprite(Sprite sprite)
	{
		earsSpriteRenderer.sprite = sprite;
	}
	public void SetNoseSprite(Sprite sprite)
	{
		noseSpriteRenderer.sprite = sprite;
	}
	public void SetMouthSprite(Sprite sprite)
	{
		mouthSpriteRenderer.sprite = sprite;
	}
	public void SetNeckSprite(Sprite sprite)
	{
		neckSpriteRenderer.sprite = sprite;
	}
	public void SetShirtSprite(Sprite sprite)
	{
		shirtSpriteRenderer.sprite = sprite;
	}

	// The following methods take the index of the sprite in the list
	public void SetHairSprite(int spriteIndex)
	{
		hairSpriteRenderer.sprite = refHairSprites[spriteIndex];
	}
	public void SetEyesSprite(int spriteIndex)
	{
		eyesSpriteRenderer.sprite = refEyesSprites[spriteIndex];
	}
	public void SetEarsSprite(int spriteIndex)
	{
		earsSpriteRenderer.sprite = refEarsSprites[spriteIndex];
	}
	public void SetNoseSprite(int spriteIndex)
	{
		noseSpriteRenderer.sprite = refNoseSprites[spriteIndex];
	}
	public void SetMouthSprite(int spriteIndex)
	{
		mouthSpriteRenderer.sprite = refMouthSprites[spriteIndex];
	}
	public void SetNeckSprite(int spriteIndex)
	{
		neckSpriteRenderer.sprite = refNeckSprites[spriteIndex];
	}
	public void SetShirtSprite(int spriteIndex)
	{
		shirtSpriteRenderer.sprite = refShirtSprites[spriteIndex];
	}

	/// <summary>
	/// Image.color multiplies the sprite's pixels, so white shirt areas take the jersey color.
	/// </summary>
	public void SetJerseyColor(Color color)
	{
		shirtSpriteRenderer.color = color;
	}
	
}
