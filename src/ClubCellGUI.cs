/*
 * A list cell showing a club's name, value and logo; when it belongs to a league card, clicking it
 * passes the cell's GameObject to that card as the selected club.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ClubCellGUI : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Value;

    public Image Logo;

    public Button Button;

    public LeagueCellGUI LeagueCellGUI;

    private void Start()
    {
        // The link is checked once in Start, so LeagueCellGUI must be assigned before then, as
        // LeagueCellGUI.spawnClub does right after instantiating; otherwise a click does nothing.
        if(LeagueCellGUI != null)
        {
            Button.onClick.AddListener(() =>
            {
                LeagueCellGUI.OnClubSelect(this.gameObject);
            });
        }
        else
        {
            Button.onClick.AddListener(() =>
            {
            });
        }

    }

    // Update is called once per frame
    void Update () {
	}
}
