/*
 * Holds the UI references for one league row: its title and the grid that receives club cells.
 */
using TMPro;
using UnityEngine;

public class SeasonWinnersAndLosersLeagueRowLib : MonoBehaviour
{
	public TextMeshProUGUI LeagueTitle;
	public Transform Grid;
	public GameObject CellPrefab;
}
