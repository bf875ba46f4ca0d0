/*
 * Holds two Inspector-assigned objects, one per team side.
 */
using UnityEngine;

public class MatchDayStatisticsLib : MonoBehaviour
{
    public GameObject HomeTeam;
    public GameObject AwayTeam;
}
