/*
 * Holds inspector-assigned references to one kicker card's name and club texts, logo and kicker
 * images, background holder, border and name and club buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class KickerCardLib : MonoBehaviour {

    #region Public Members

    public TextMeshProUGUI KickerName;
    public TextMeshProUGUI ClubName;
    public Image ClubLogo;
    public Image KickerImage;
    public GameObject BackgroundHolder;
    public Button KickerNameBtn;
    public Button KickerClubBtn;
    public Image Border;

    #endregion
}
