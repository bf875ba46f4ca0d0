/*
 * Shows one club's name and logo in a friendly match slot, or a "---" placeholder with no logo
 * when the club is null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FriendlyMatchClubText : MonoBehaviour
{

    [SerializeField] TextMeshProUGUI _clubName;
    [SerializeField] Image _clubLogo;

    public void SetClubText(Club club)
    {
        if (club != null)
        {
            _clubName.text = club.Name;
            _clubLogo.sprite = club.TeamLogo;
        }
        else
        {
            _clubLogo.sprite = null;
            _clubName.text = "---";
        }
    }
}
