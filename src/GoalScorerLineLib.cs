/*
 * Holds inspector-assigned references to one goal scorer line's texts, special sort button and
 * club logo image, which other code fills.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GoalScorerLineLib : MonoBehaviour {

    #region Public Members

    public TextMeshProUGUI Position;
    public TextMeshProUGUI GoalCount;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Club;
    public LegendMarkerKickers SpecialSortButton;
    public Image ClubLogo;

    #endregion
}
