/*
 * Asset that lists one float factor per league position for ticket calculations.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LeaguePositionFactors.asset", menuName = ("Anstoss/Tickets/new LeaguePositionFactorContainer"))]
public class LeaguePositionFactors : ScriptableObject
{
    public List<float> LeaguePositionFactorList;
}
