/*
 * Serializes a list of Difficulty assets; its empty OnEnable adds no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class Difficulties : ScriptableObject
{
	public List<Difficulty> list;

	private void OnEnable()
	{
	}
}
