/*
 * Holds inspector-assigned references for one team entry in the draw UI: background images, logo,
 * name and league texts, layout group and button. It also holds the Club the entry shows.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KoDrawTeamLib : MonoBehaviour
{
    [SerializeField]
    public Image Background;

    [SerializeField]
    public Image TeamLogo;

    [SerializeField]
    public TextMeshProUGUI ClubName;

    [SerializeField]
    public TextMeshProUGUI League;

    [SerializeField]
    public HorizontalLayoutGroup Layoutgroup;

    [SerializeField]
    public Button Button;

    [SerializeField]
    public GameObject BlueBackground;

    [SerializeField]
    public GameObject RedBackground;

    //Team
    public Club Club;
}
