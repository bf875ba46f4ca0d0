/*
 * Drives the club offer popup. CalculateClubOffer wires Accept and Reject to run their handler and
 * then despawn the popup, builds the offer list, shows one club button per offer with the offering
 * club's logo and fills the matching panel through InitGUI, then leaves only the first panel
 * visible. Clicking a club button calls SetButton, which shows that panel and stores its index in
 * curIndex; AcceptButtonPressed reads curIndex to find the chosen panel's MyClub. InitializeGUI is
 * the entry point that feeds CalculateClubOffer from the popup Manager and does nothing while
 * Manager is null.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIClubOffer : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    public PopUpManager Manager { get; set; }

    private OldClubOfferCalculator Calculator;

    [SerializeField]
    private ClubOfferSettings settings;

    public List<GameObject> Panels;
    public ClubOffer_Kicker OfferClubKickerPrefab;

    public Button Buttonprefab;
    public Transform buttonParent;
    public List<Button> ClubButtons;

    //Current GameObject that is activated
    private GameObject curActivatedObj;

    public Button AcceptButton;
    public Button RejectButton;

    /// <summary>
    /// Index of the visible panel; it starts at 0 to match InitializePanels and changes only when
    /// SetButton gets an index inside Panels.
    /// </summary>
    private int curIndex;

    public bool AllowCloseByEsc { get; set; } = true;

    public void IsClubOfferAvailable()
    {
        return;
    }

    public bool CalculateClubOffer(Club ownerClub, List<Dictionary<int, Dictionary<RulesStore.LeagueID, ContestStatistics>>> statistics, FinanceManager Finance)
    {
        Calculator = new OldClubOfferCalculator();
        // Listeners accumulate, so each call of CalculateClubOffer adds one more handler pair to
        // these two buttons.
        AcceptButton.onClick.AddListener(() => { this.AcceptButtonPressed(); GUIManager.Instance.PopUpMgr.DespawnPopUp(); });
        RejectButton.onClick.AddListener(() => { this.RejectButtonPressed(); GUIManager.Instance.PopUpMgr.DespawnPopUp(); });

        Club testData = new Club();
        testData.Name = "Hans";
        testData.CurrentLeague = GameManager.Instance.GetClubOfCurrentUser().CurrentLeague;
        foreach (Kicker kicker in GameManager.Instance.GetClubOfCurrentUser().Kickers)
        {
            testData.AddKicker(kicker);
        }

        List<ClubOfferActualOffer> clubOffers = new List<ClubOfferActualOffer>();

        // All club buttons are hidden first so only buttons for the current offers reappear; offer
        // i uses ClubButtons[i], so there must be at least as many buttons as offers.
        DeactivateButtons();
        for (var i = 0; i < clubOffers.Count; i++)
        {
            // Copied into a per-iteration local because the lambda would otherwise capture the
            // single loop variable i and every button would see its final value.
            var buttonIndex = i;

            var button = ClubButtons[i];
            button.gameObject.SetActive(true);
            this.SetButtonImage(button, clubOffers[i].Club);
            button.onClick.AddListener(() => this.SetButton(buttonIndex));

            // An offer beyond the panel count still gets a button but no filled panel; clicking
            // that button hides all panels and leaves curIndex unchanged.
            if (i < Panels.Count)
            {
                this.InitGUI(clubOffers[i], Panels[i].GetComponent<GUIClubOfferReferences>());
            }
        }

        InitializePanels();

        // Returns false when there are no offers, after the buttons and panels have already been
        // reset.
        if (clubOffers == null || clubOffers.Count == 0)
        {
            return false;
        }

        return true;
    }

    //Sets the Button sprite
    private void SetButtonImage(Button button, Club club)
    {
        var buttonImage = button.GetComponent<Image>();
        if (buttonImage != null)
        {
            buttonImage.sprite = club.TeamLogo;
        }
    }

    //Sets all Panels except the first one inactive
    private void InitializePanels()
    {
        for (var i = 0; i < Panels.Count; i++)
        {
            if (i == 0)
            {
                Panels[0].gameObject.SetActive(true);
            }
            else
            {
                Panels[i].gameObject.SetActive(false);
            }
        }
    }
    //Deactivates all Buttons
    private void DeactivateButtons()
    {
        foreach (var item in ClubButtons)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void SetButton(int index)
    {
        foreach (var item in Panels)
        {
            item.gameObject.SetActive(false);
        }

        if (Panels.Count > index)
        {
            Panels[index].gameObject.SetActive(true);
            curIndex = index;
        }
    }

    private void AcceptButtonPressed()
    {
        // Reads the panel at curIndex; the null-conditional access makes an unfilled panel log
        // null instead of throwing.
        Debug.Log(Panels[curIndex].GetComponent<GUIClubOfferReferences>().MyClub?.Name);
        Destroy(gameObject);
    }

    private void RejectButtonPressed()
    {
        Destroy(gameObject);
    }

    private void InitGUI(ClubOfferActualOffer clubOffer, GUIClubOfferReferences panel)
    {
        var offered_club = clubOffer.Club;

        panel.MyClub = offered_club;
        panel.MyClubIcon.sprite = GameManager.Instance.GetClubOfCurrentUser().TeamLogo;

        foreach (var clubImage in panel.OfferClubIcon)
        {
            clubImage.sprite = offered_club.TeamLogo;
        }

        panel.OfferClubName.text = offered_club.Name;
        // Builds text such as "2. Liga - Tabellenplatz: 5" from the league type's integer value
        // and the club's table position.
        panel.OfferClubLiga.text = ((int)offered_club.CurrentLeague.Type).ToString() + ". Liga - Tabellenplatz: " + offered_club.CurrentLeague.GetPositionOfClub(offered_club).ToString();

        panel.BankBalance.text = GUIUtilities.ConvertDecimalToString(clubOffer.BankBalance);
        panel.Credit.text = GUIUtilities.ConvertDecimalToString(clubOffer.Credit);

        panel.StadionSize.text = clubOffer.stadionSize.ToString();

        panel.OfferClubInformationNextSeason.text = "NaN";
        panel.OfferClubInformationNatCup.text = "NaN";

        List<Kicker> kickers = new List<Kicker>();

        foreach (Kicker kicker in offered_club.Kickers)
        {
            kickers.Add(kicker);
        }

        var PlayerRow = 0;
        var PanelCounter = 0;

        // Rows go into panel.Panels in blocks of PlayerRowCapacity, capped at MaxPlayerNumbers
        // kickers; with the defaults 9 and 20, kickers 0-8 land in Panels[0], 9-17 in Panels[1]
        // and 18-19 in Panels[2], so Panels needs enough entries for that spread.
        for (int i = 0; i < kickers.Count && i < panel.MaxPlayerNumbers; i++)
        {
            if (PlayerRow >= panel.PlayerRowCapacity)
            {
                PlayerRow = 0;
                PanelCounter++;
            }

            var classObject = Instantiate(OfferClubKickerPrefab, panel.Panels[PanelCounter]);

            if (classObject != null)
            {
                classObject.Init(kickers[i]);
            }

            PlayerRow++;
        }
    }

    public void InitializeGUI()
    {
        if (Manager != null)
        {
            this.CalculateClubOffer(Manager.userClub, Manager.SeasonalLeagueStatistics, Manager.Finances);
        }
    }
}
