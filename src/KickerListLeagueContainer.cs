/*
 * Inspector list of league filters, kept together as one asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class KickerListLeagueContainer : ScriptableObject
{
    public List<KickerListLeagueFilter> FilterData = new List<KickerListLeagueFilter>();
}
