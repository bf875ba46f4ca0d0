/*
 * Holds the text fields of one cup result row: both club names, the result details and the first
 * and second round results.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class MatchDayCupResultRowLib : MonoBehaviour {

    #region Public Members

    public TextMeshProUGUI LeftClub;
    public TextMeshProUGUI RightClub;

    public TextMeshProUGUI ResultDetails;
    public TextMeshProUGUI ResultFirstRound;
    public TextMeshProUGUI ResultSecondRound;
    #endregion
}
