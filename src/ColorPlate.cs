/*
 * ScriptableObject asset holding a list of colors plus a maximum and a minimum marker color.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New ColorPlate", menuName = "Anstoss/Colors/ColorPlate")]
public class ColorPlate : ScriptableObject
{

    public Color MarkerColorMax;
    public Color MarkerColorMin;

    public List<Color> Colors = new List<Color>();

}
