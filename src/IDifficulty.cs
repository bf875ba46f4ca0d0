using UnityEngine;

/// <summary>
/// Calculates a sponsor bonus factor based on the game difficulty
/// </summary>
public interface IDifficulty
{
	/// <summary>
	/// Checks the sponsor bonus factor.
	/// </summary>
	/// <returns>The sponsor bonus factor.</returns>
	float CheckSponsorBonusFactor();
}
