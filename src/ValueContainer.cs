/*
 * Gives Container an asset menu entry without adding any members.
 */
using FenteRex.SOPackages;
using UnityEngine;


[CreateAssetMenu(fileName = "new ValueContainer", menuName = "Anstoss/Value Container")]
public class ValueContainer : Container
{
   
}
