/*
 * Holds one statistics row's player and enemy texts and buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchboardStastisticsTableCell : MonoBehaviour 
{

	public CellComponentText PlayerKicker, PlayerStat, EnemyKicker, EnemyStat;
	public Button PlayerKickerBtn, EnemyKickerBtn;

}
