/*
 * Pop-up front end for running a tournament. Init wires the Continue and Fast buttons to the
 * controller and starts it, and Update then watches the controller's IsFinished flag. On the first
 * frame it sees the tournament finished, it relabels Continue as Next and rebinds it, so the next
 * press closes the pop-up instead of advancing the controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUITournamentExecute : MonoBehaviour, IPopUp
{
    [SerializeField]
    private TournamentExecuteController _controller;

    [SerializeField]
    private Button _continueButton;

    [SerializeField]
    private TextMeshProUGUI _continueButtonText;

    [SerializeField]
    private Button _fastButton;

    [SerializeField]
    private Color _defaultColor = new Color(0, 0, 0, 1);

    [SerializeField]
    private Color _deactiveColor = new Color(0, 0, 0, 1);

    /// <summary>
    /// Latches the finished transition so the relabel and listener swap run once rather than every
    /// frame.
    /// </summary>
    private bool _tournamentFinished = false;

    public PopUpManager Manager { get; set; }


    public void Init(TournamentData data, Club playerClub, CalDate _calDate)
    {
        _continueButton.onClick.AddListener(ContinueButtonPressed);
        _fastButton.onClick.AddListener(FastButtonPressed);
        _continueButtonText.text = SettingsService.GetLocalizedText("Continue", LocalizationManager.Category.Words);
        _controller.Init(data, playerClub, _calDate);  
    }

    private void FastButtonPressed()
    {
        _controller.FastButtonPressed();
    }

    private void ContinueButtonPressed()
    {
        _controller.ContinueButtonPressed();
    }

    private void Update()
    {
        GameManager.Instance.GetClubOfCurrentUser();
       
        if (_controller.IsFinished && !_tournamentFinished)
        {
            _tournamentFinished = true;
            _continueButtonText.text = SettingsService.GetLocalizedText("Next", LocalizationManager.Category.Words);
            // Listeners are cleared first, so a press after finishing no longer reaches the
            // controller's ContinueButtonPressed.
            _continueButton.onClick.RemoveAllListeners();
            _continueButton.onClick.AddListener(ExitTournament);
        }
    }

    private void ExitTournament()
    {
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        
    }

    public void InitializeGUI()
    {

    }
}
