/*
 * Component that only exposes one CellComponentText field, LeaugeSeparator, for assignment in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class TVMoneyLeagueSeparator : MonoBehaviour {
    public CellComponentText LeaugeSeparator;
}
