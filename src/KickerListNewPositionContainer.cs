/*
 * Inspector list of fine-position filters, kept together as one asset.
 */
using System.Collections.Generic;
using UnityEngine;

public class KickerListNewPositionContainer : ScriptableObject
{
    public List<KickerListNewPositionFilter> FilterData = new List<KickerListNewPositionFilter>();
}
