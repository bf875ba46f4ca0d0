/*
 * Preseason summary panel: UpdateSummary reads the current user, coach and club from the given
 * GameManager. It fills the mode, flag, league and logo images and the localized text labels. The
 * mode image is picked from ModeSelection by a fixed enum-to-index mapping.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PreseasonPlayerSummary : MonoBehaviour {

    public Image UserImage, ModeImage, CountryImage, LeagueImage, ClubImage;
    public TextMeshProUGUI UserText, DifficultyText;
    public TextMeshProUGUI ModeText, CountryText;
    public TextMeshProUGUI LeagueText, LeagueNumber, ClubText;   

    public List<Sprite> ModeSelection;
    public Sprite LeagueSelection;


    void Start () {

    }
	
	void Update () {

	}

    /// <summary>
    /// ModeSelection needs at least five sprites for indices 0 to 4. RealManagerCareer reuses the
    /// FoundClub sprite, and any other mode returns null, which leaves the image showing its base
    /// sprite.
    /// </summary>
    Sprite GetModeSelectionSprite(User.GameMode mode)
    {
        switch (mode)
        {
            case User.GameMode.FoundClub:
                return ModeSelection[0];
            case User.GameMode.RandomClub:
                return ModeSelection[1];
            case User.GameMode.SelectClub:
                return ModeSelection[2];
            case User.GameMode.SwitchClub:
                return ModeSelection[3];
            case User.GameMode.None:
                return ModeSelection[4];
            case User.GameMode.RealManagerCareer:
                return ModeSelection[0];//default foundclub
            default:
                return null;
        }
    } 

    public void UpdateSummary(GameManager gM)
    {
        ModeImage.overrideSprite = GetModeSelectionSprite(gM.GetCurrentUser().CurrentGameMode);
        CountryImage.overrideSprite = gM.GetClubOfCurrentUser().Nation.getCountryFlag();
        LeagueImage.overrideSprite = LeagueSelection;
        ClubImage.overrideSprite = gM.GetClubOfCurrentUser().TeamLogo;

        UserText.text = gM.GetCoachOfCurrentUser().FirstName + " " + gM.GetCoachOfCurrentUser().LastName;
        // Text keys go to SettingsService by category: difficulty and mode names under Words, and
        // the nation ID as a string under Countries.
        DifficultyText.text = SettingsService.GetLocalizedText(gM.GetCurrentUser().difficulty.difficultyLocalization, LocalizationManager.Category.Words);
        ModeText.text = SettingsService.GetLocalizedText(gM.GetCurrentUser().CurrentGameMode.ToString(), LocalizationManager.Category.Words);
        CountryText.text = SettingsService.GetLocalizedText(gM.GetClubOfCurrentUser().Nation.ID.ToString(), LocalizationManager.Category.Countries);
        // The league key is the league type name passed through FirstCharToUpper, while
        // LeagueNumber shows the type's underlying integer value.
        LeagueText.text = SettingsService.GetLocalizedText(gM.GetClubOfCurrentUser().CurrentLeague.Type.ToString().FirstCharToUpper(), LocalizationManager.Category.Words);
        LeagueNumber.text = ((int)gM.GetClubOfCurrentUser().CurrentLeague.Type).ToString();
        ClubText.text = gM.GetClubOfCurrentUser().Name;
    }
}
