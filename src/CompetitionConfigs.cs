/*
 * Holds the inspector-assigned tournament fee asset, read through Verify, and a public interval
 * value that defaults to 2.
 */
using UnityEngine;

public class CompetitionConfigs : MonoBehaviour
{
	#region Tournament

	[Header("Tournament")]
	[SerializeField]
	private TournamentFee tournamentFee;

	#endregion

	#region Eredivisie Media Week

	public int EMWMInterval = 2;

	#endregion

	public TournamentFee TournamentFee { get { return tournamentFee.Verify("tournamentFee"); } }
}
