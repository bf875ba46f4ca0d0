/*
 * Shows a pop-up for planning a tournament on a given calendar date and commits the result. Init
 * passes the club, finances, manager and date to the controller and wires the two buttons. Update
 * then keeps the continue button enabled only while the controller reports valid input. Pressing
 * continue stores the controller's save data under the date, refreshes the calendar if one was
 * given, books the data's Money as a cost and closes the pop-up; exit just closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITournament : MonoBehaviour, IPopUp
{
    [SerializeField] private TournamentController _controller;
    [SerializeField] private GameObject _continueButtonParent;
    [SerializeField] private Button _continueButton;
    [SerializeField] private Button _exitButton;

    private CalDate _calDate;
    private TournamentManager _tournamentManager;

    private GUICalendar _calendar;
    public PopUpManager Manager { get; set; }

    public void Init(CalDate calDate, Club club, decimal finances, TournamentManager tournamentManager, GUICalendar calendar = null)
    {
        _calendar = calendar;
        _calDate = calDate;
        _tournamentManager = tournamentManager;
        _controller.Init(club, finances, tournamentManager, calDate);

        _controller.CheckInteractable(_continueButton);

        _continueButton.onClick.AddListener(() =>
        {
            ContinueButtonPressed();
        });

        _exitButton.onClick.AddListener(() =>
        {
            RejectButtionPressed();
        });

        // When the manager already holds data for this date, the continue button's parent is
        // hidden so this pop-up cannot commit a second entry for it. If no parent is assigned,
        // nothing is hidden.
        if (tournamentManager.GetTorunamentData(calDate) != null && _continueButtonParent)
        {
            _continueButtonParent.gameObject.SetActive(false);
        }
        StartCoroutine(DevOptions.CancelTournamentPopUp());
    }

    private void Update()
    {
        _continueButton.interactable = _controller.IsValid();
    }

    private void RejectButtionPressed()
    {
        DespawnPopUp();
    }

    private void SetInteractableContinueButton(bool args)
    {
        _continueButton.interactable = args;
    }

    private void ContinueButtonPressed()
    {
        if (_controller.IsValid())
        {
            TournamentData data = _controller.GetSaveData();
            _tournamentManager.AddTournamentData(_calDate, data);
            
            if (_calendar)
            {
                _calendar.UpdateCalendar();
            }
            
            // The cost is booked at the tournament date's timestamp, not the current time, using
            // the Money stored in the saved data.
            GameManager.Instance.Finances.ExecuteCost("TournamentPreperation", data.Money, FinanceManager.BookingType.Other, _calDate.GetTimeStamp());
            DespawnPopUp();
        }
    }

    private void DespawnPopUp()
    {
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
    }

    public void InitializeGUI()
    {

    }
}
