/*
 * Shows a season-end result popup for the current user's club. The typed InitializeGUI uses the
 * ResultType to pick a title, a background colour and the localized detail text, and to show
 * either a trophy or an animated character. It then starts a text animation between two scene
 * positions. The Next button plays the character's button animation and despawns the popup through
 * PopUpManager. Update restarts the blend-in whenever the background title sits at the end
 * position.
 */
using TMPro;
using DorlaRen.UI.Animations;
using UnityEngine;
using UnityEngine.UI;

public class CompetitionResultPopup : MonoBehaviour, IPopUp
{
    /// <summary>
    /// Selects the switch branch in InitializeGUI: Promoted and Relegated show the character
    /// container, while the two winner types show the trophy container.
    /// </summary>
    public enum ResultType
    {
        Relegated,
        Promoted,
        CupWinner,
        LeagueWinner,
    }

    public PopUpManager Manager { get; set; }

    [SerializeField]
    private Image BackgroundImage;

    [SerializeField]
    private TextMeshProUGUI BackgroundTitle;

    [SerializeField]
    private Sprite CupTrophy;

    [SerializeField]
    private TextMeshProUGUI DetailText;

    /// <summary>
    /// EndPosition and StartPosition only supply local positions, both to TextAnimation and to the
    /// check in Update.
    /// </summary>
    [SerializeField]
    private Transform EndPosition;

    [SerializeField]
    private CellComponentFlag FlagImage;

    [SerializeField]
    private Sprite LeagueTrophy;

    [SerializeField]
    private Button NextButton;

    [SerializeField]
    private PallinoAnimation PalinoAnimation;

    [SerializeField]
    private GameObject PalinoContainer;

    [SerializeField]
    private Transform StartPosition;

    [SerializeField]
    private MoveTo TextAnimation;

    [SerializeField]
    private TextMeshProUGUI Title;

    [SerializeField]
    private GameObject TrophyContainer;

    [SerializeField]
    private Image TrophyImage;


    public void InitializeGUI(ResultType type)
    {
        Club userClub = GameManager.Instance.GetClubOfCurrentUser();
        // Manager is assigned the global popup manager here, so the Next listener below despawns
        // through it whatever value it held before.
        Manager = GUIManager.Instance.PopUpMgr;

        string detailTextString = "";

        // The lambda reads Manager only when the button is clicked, so it uses the value the
        // property holds at that moment.
        NextButton.onClick.AddListener(() =>
        {
            PalinoAnimation.PlayButtonNextAnimation();
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        switch (type)
        {
            case ResultType.CupWinner:
                Title.text = SettingsService.GetLocalizedWord("CupWinner");
                BackgroundTitle.text = Title.text;
                BackgroundImage.color = GameDesignData.Colors.GuiBase.BrightGreen;

                detailTextString = SettingsService.GetLocalizedPhrase("CupWinnerDetailText");
                // The XXX token in the phrase receives the literal text NationalCup, while the
                // league branches insert localized names.
                detailTextString = detailTextString.Replace("XXX", "NationalCup");

                DetailText.text = detailTextString;

                TrophyImage.overrideSprite = CupTrophy;
                TrophyContainer.SetActive(true);

                break;
            case ResultType.LeagueWinner:
                Title.text = SettingsService.GetLocalizedWord("Champion");
                BackgroundTitle.text = Title.text;
                BackgroundImage.color = GameDesignData.Colors.GuiBase.BrightGreen;

                detailTextString = SettingsService.GetLocalizedPhrase("LeagueChampionDetailText");
                // A non-empty league name is used as it is; an empty one falls back to the
                // localized word for the league's ID. YYY then takes the nation's name.
                detailTextString = detailTextString.Replace("XXX", userClub.CurrentLeague.Name != string.Empty ? userClub.CurrentLeague.Name : SettingsService.GetLocalizedWord(userClub.CurrentLeague.GetLeagueID().GetLocalizationKey()));
                detailTextString = detailTextString.Replace("YYY", userClub.Nation.Name);

                DetailText.text = detailTextString;

                TrophyImage.overrideSprite = LeagueTrophy;
                TrophyContainer.SetActive(true);

                break;
            case ResultType.Promoted:
                // The league named is the enum member one below the current league's ID: if the
                // current ID casts to 3, the text uses the key of ID 2.
                RulesStore.LeagueID leagueID = (RulesStore.LeagueID)((int)userClub.CurrentLeague.GetLeagueID() - 1);

                Title.text = SettingsService.GetLocalizedWord("LeaguePromotion");
                BackgroundTitle.text = Title.text;
                BackgroundImage.color = GameDesignData.Colors.GuiBase.BrightGreen;

                detailTextString = SettingsService.GetLocalizedPhrase("LeaguePromotionDetailText");
                detailTextString = detailTextString.Replace("XXX", SettingsService.GetLocalizedWord(leagueID.GetLocalizationKey()));

                DetailText.text = detailTextString;

                PalinoAnimation.initialAnimationType = PallinoAnimation.PallinoAnimations.Proud;
                PalinoContainer.SetActive(true);

                break;
            case ResultType.Relegated:
                // Mirrors the promotion case in the other direction, so a current ID of 3 gives
                // the key of ID 4.
                RulesStore.LeagueID leagueID2 = (RulesStore.LeagueID)((int)userClub.CurrentLeague.GetLeagueID() + 1);

                Title.text = SettingsService.GetLocalizedWord("CompetitionResultRelegationTitle");
                BackgroundTitle.text = Title.text;
                BackgroundImage.color = GameDesignData.Colors.GuiBase.BrightRed;

                detailTextString = SettingsService.GetLocalizedPhrase("CompetitionResultRelegationDetailText");
                detailTextString = detailTextString.Replace("XXX", SettingsService.GetLocalizedWord(leagueID2.GetLocalizationKey()));

                DetailText.text = detailTextString;

                PalinoAnimation.initialAnimationType = PallinoAnimation.PallinoAnimations.Disappointed;
                PalinoContainer.SetActive(true);

                break;
            // Reached only for values outside the four named members. Texts, colours and
            // containers are then left as they are, but the text animation still starts.
            default:
                break;
        }

        // The positions are passed before the blend-in starts, so the animation runs from
        // StartPosition to EndPosition in local space.
        TextAnimation.SetFirstPosition(StartPosition.localPosition);
        TextAnimation.SetSecondPosition(EndPosition.localPosition);
        TextAnimation.StartBlendInAnimation(true);
    }

    /// <summary>
    /// Takes no action; the popup is filled only by the ResultType overload.
    /// </summary>
    public void InitializeGUI()
    {

    }

    private void Update()
    {
        // Unity's Vector3 equality is approximate, so this fires once the title is within a tiny
        // distance of the end point and again on every frame it stays there.
        if (BackgroundTitle.transform.localPosition == EndPosition.localPosition)
        {
            TextAnimation.StartBlendInAnimation(true);
        }
    }
}
