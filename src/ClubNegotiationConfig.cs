/*
 * Holds lease and transfer sum bounds for club negotiations and maps kicker strength to a transfer
 * sum modifier. The serialized threshold list is copied into a dictionary on the first lookup,
 * which also records the smallest threshold as a fallback.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ClubNegotiationConfig", menuName = "Anstoss/Negotiations/ClubNegotiationConfig")]
public class ClubNegotiationConfig : ScriptableObject
{
	[SerializeField]
	private List<TransferSumModifier> TransferSumModifiers = new List<TransferSumModifier>();

	/// <summary>
	/// Not serialized by Unity, so it starts empty and is built from the list on first use.
	/// </summary>
	private Dictionary<int, float> TransferSumModifierLibrary = new Dictionary<int, float>();

	public float LeaseSumLowerModifier;

	public float LeaseSumUpperModifier;

	public float TransferSumLowerModifier;

	public float TransferSumUpperModifier;

	private int smallestStrength = 0;

	public float GetTransferSumModifier(int kickerStrength)
	{
		if (TransferSumModifierLibrary.Count == 0)
		{
			FillTransferSumModifierDictionary();
		}
		// Keeps the last key not above the strength in enumeration order: with thresholds 50, 70,
		// 90 added in that order, strength 75 yields 70's modifier. With no match, the smallest
		// threshold's modifier is used.
		int matchingStrength = 0;
		foreach (KeyValuePair<int, float> entry in TransferSumModifierLibrary)
		{
			if (kickerStrength >= entry.Key)
			{
				matchingStrength = entry.Key;
			}
		}
		if (matchingStrength != 0)
		{
			return TransferSumModifierLibrary[matchingStrength];
		}
		return TransferSumModifierLibrary[smallestStrength];
	}

	private void FillTransferSumModifierDictionary()
	{
		for (int i = 0; i < TransferSumModifiers.Count; i++)
		{
			if (smallestStrength == 0 || TransferSumModifiers[i].KickerStrength < smallestStrength)
			{
				smallestStrength = TransferSumModifiers[i].KickerStrength;
			}
			// Duplicate KickerStrength values make Add throw ArgumentException.
			TransferSumModifierLibrary.Add(TransferSumModifiers[i].KickerStrength, TransferSumModifiers[i].Modifier);
		}
	}
}
