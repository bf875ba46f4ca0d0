/*
 * Exposes the sprite list through a static instance set in Awake; the last instance to wake wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrivateAssetsTempSprites : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();
	public static PrivateAssetsTempSprites instance;
	private void Awake()
	{
		instance = this;
	}
}
