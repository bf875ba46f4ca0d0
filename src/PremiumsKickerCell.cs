/*
 * Holds inspector-assigned references to the text, talent and flag cell components and the button
 * of one kicker cell on the premiums squad page, plus an index. It has no logic; other code fills
 * these fields to show a kicker.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

///Description: Used to pass through information to the prefab for
/// each Kicker cell in the PremiumsSquad page
public class PremiumsKickerCell : MonoBehaviour
{
    [SerializeField] public CellComponentText KPos;
    [SerializeField] public CellComponentText KName;
    [SerializeField] public CellComponentText KStrength;
    [SerializeField] public CellComponentText KMatchpremium;
    [SerializeField] public CellComponentText KGoalPremium;
    [SerializeField] public CellComponentText KPointPremium;
    [SerializeField] public CellComponentText KMasterPremium;
    [SerializeField] public CellComponentText KNonRelegationPremium;
    [SerializeField] public CellComponentText KIntPokalPremium;
    [SerializeField] public CellComponentTalent KTalent;
    [SerializeField] public CellComponentFlag Flag;
    [SerializeField] public Button BtnKickerCell;
    [SerializeField] public int ListIndex;
}
