/*
 * ScriptableObject asset holding the list of colors offered as jersey swatches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New JerseySwatchColor Container", menuName = "Anstoss/JerseyManager/Jersey Swatch Color Container")]
public class JerseySwatchColors : ScriptableObject
{
    public List<Color> Colors = new List<Color> ();

}
