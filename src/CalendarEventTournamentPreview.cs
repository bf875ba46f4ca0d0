/*
 * Calendar entry announcing a tournament. Init shows the localized prize-pool label followed by
 * that date's tournament money times 8. The private getters fetch the managers, user club and
 * balance from the game and GUI singletons, and LinkToTournament hands them to a tournament setup
 * pop-up.
 */
using TMPro;
using UnityEngine;

public class CalendarEventTournamentPreview : MonoBehaviour, ICalendarEventInit, ICalendarAnimation, ICalendarEventLinker {
    CalDate _calDate;

    [SerializeField]
    private TextMeshProUGUI _text;

    public bool AllowAnimation() {
        return true;
    }

    public void Init(CalDate caldate, CompetitionManager competitonManager) {
        _calDate = caldate;

        var tData  = competitonManager.TournamentManager.GetTorunamentData(caldate);
        if (tData != null) {
            // Money is cast to int before scaling, so any fraction is dropped first; for example,
            // 12.7 becomes 12 and shows as 96. With no tournament data, the text is left as it is.
            _text.text = SettingsService.GetLocalizedText("PricePool", LocalizationManager.Category.Words) + (((int)tData.Money)*8).ToString();
        }
    }

    public void LinkToWindow() {

    }

    CompetitionManager GetCompetitionManager() {
        return GameManager.Instance.CompetitionMgr;
    }

    FinanceManager GetFinanceManager() {
        return GameManager.Instance.Finances;
    }

    PopUpManager GetPopUpManager() {
        return GUIManager.Instance.PopUpMgr;
    }

    decimal GetTournamentFinances(FinanceManager manager) {
        return manager.Balance;
    }

    TournamentManager GetTournamentManager(CompetitionManager args) {
        return args.TournamentManager;
    }

    Club GetUserClub() {
        return GameManager.Instance.GetClubOfCurrentUser();
    }

    void LinkToTournament(GUICalendar calendar) {
        GetPopUpManager().SpawnPopUp(GetPopUpManager().TournamentSetupPopUp).GetComponent<GUITournament>()
            .Init(_calDate, GetUserClub(), GetTournamentFinances(GetFinanceManager()), GetTournamentManager(GetCompetitionManager()), calendar);
    }
}
