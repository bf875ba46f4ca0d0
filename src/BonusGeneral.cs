/*
 * Shows one bonus line of text in a UI label; setup only forwards to the updater, which skips the
 * write when no label is assigned.
 */
using UnityEngine;
using TMPro;

public class BonusGeneral : MonoBehaviour {

    [Header("GUI Texts")]
    [Space(5)]
    public TextMeshProUGUI BonusGeneralTxt;

    void Start () {
		
	}

    public void SetupBonusGeneral(string bonusText)
    {
        UpdateBonusGeneralText(bonusText);
    }

    public void UpdateBonusGeneralText(string bonusText)
    {
        if (BonusGeneralTxt != null)
        {
            BonusGeneralTxt.text = bonusText;
        }

    }
}
