/*
 * Serializable pair of a staff type and a float modifier, set in the inspector or through the
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public struct PositionModificator
{
	public PositionModificator (StaffConfigs.StaffType type, float modificator)
	{
		StaffType = type;
		Modificator = modificator;
	}

	public StaffConfigs.StaffType StaffType;

	public float Modificator;
}
