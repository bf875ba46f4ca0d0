/*
 * Inspector list of cluster position filters, kept together as one asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class KickerListPositionContainer : ScriptableObject
{
    public List<KickerListPositionFilter> FilterData = new List<KickerListPositionFilter>();

}
