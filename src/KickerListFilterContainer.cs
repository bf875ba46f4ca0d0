/*
 * Inspector list of kicker list filters, kept together as one asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class KickerListFilterContainer : ScriptableObject
{
    public List<KickerListFilter> FilterData = new List<KickerListFilter>();
}
