/*
 * Fills the coach profile panel with the name, manager level and picture, plus the favourite
 * country and club looked up by ID in the game data. An ID of 0 means no favourite, which shows
 * "-" and hides the matching flag or club group.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable CharacterSetTooNarrowByGlobalCulture

public class InformationsGUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI favouriteCountry;
    [SerializeField] private TextMeshProUGUI favouriteClub;
    [SerializeField] private TextMeshProUGUI coachName;
    [SerializeField] private TextMeshProUGUI managerLevel;

    [SerializeField] private Image managerImage;
    [SerializeField] private Image flagImage;

    [SerializeField] private Image countryIcon;
    [SerializeField] private Image clubIcon;

    [SerializeField] private GameObject wholeFlag;
    [SerializeField] private GameObject wholeClub;

    public void InitializeGUI(Coach coach)
    {
        coachName.text = coach.FirstName + " " + coach.LastName;
        // E.g. level 7 gives "Managerlevel 7".
        managerLevel.text = "Managerlevel " + coach.Level;
        managerImage.sprite = coach.CoachSprite;
        // The lookup runs only for non-zero IDs, so 0 never reaches the Countries or Clubs
        // collections.
        favouriteCountry.text = coach.favouriteCountryID == 0 ? "-" : GameManager.Instance.Data.Countries[coach.favouriteCountryID].Name;
        favouriteClub.text = coach.favouriteClubID == 0 ? "-" : GameManager.Instance.Data.Clubs[coach.favouriteClubID].Name;

        if (coach.favouriteCountryID == 0) {
            wholeFlag.SetActive(false);
        } else {
            var country = coach.favouriteCountryID;
            // The flag sprite comes from GameDesignData by country ID, not from the Countries
            // entry.
            countryIcon.sprite = GameDesignData.Flags.GetFlag(country);
        }

        if (coach.favouriteClubID == 0) {
            wholeClub.SetActive(false);
        } else {
            var club = GameManager.Instance.Data.Clubs[coach.favouriteClubID];
            clubIcon.sprite = club.TeamLogo;
        }
    }
}
