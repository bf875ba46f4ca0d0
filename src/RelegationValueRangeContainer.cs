/*
 * Asset holding an ordered list of ValueRange assets, each a float minimum and maximum.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RelegationValueRangeContainer.asset", menuName = ("Anstoss/Tickets/new RelegationValueRangeContainer"))]
public class RelegationValueRangeContainer : ScriptableObject
{
    public List<ValueRange> ValueRanges;
}
