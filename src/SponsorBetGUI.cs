/*
 * Runs the sponsor bet panel: on Start it slides in from above, asks a SponsorCalculator for the
 * premium of each outcome (Draw, Win, Win2G, Win3G) and shows them beside four buttons. A click
 * first tells the calculator which outcome was chosen; DeactivateAllButtons then lets every
 * button's redesign script react, stores the selected premium and the chosen condition in the
 * match-day data, and raises FinishedSponsorBet. The Pressed call must come first because
 * DeactivateAllButtons reads the choice back from the calculator.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SponsorBetGUI : MonoBehaviour
{
    public SponsorCalculator Calculator;
    public SponsorBonus Settings;

    public Button DrawButton;
    public ButtonScript_Redesign DrawButtonRedesign;

    public TextMeshProUGUI Draw;

    public Button WinButton;
    public ButtonScript_Redesign WinButtonRedesign;

    public TextMeshProUGUI Win;

    public Button Win2GButton;
    public ButtonScript_Redesign Win2ButtonRedesign;

    public TextMeshProUGUI Win2G;

    public Button Win3GButton;
    public ButtonScript_Redesign Win3GButtonButtonRedesign;

    public TextMeshProUGUI Win3G;

    /// <summary>
    /// A public delegate field rather than an event, so outside code can assign it as well as add
    /// handlers; OnFinishedSponsorBet invokes it only when it is not null.
    /// </summary>
    public EventHandler FinishedSponsorBet;
    private Vector3 destination;

    private void DeactivateAllButtons(Button selected){
        DrawButtonRedesign.AskForActiveButton(selected);
        WinButtonRedesign.AskForActiveButton(selected);
        Win2ButtonRedesign.AskForActiveButton(selected);
        Win3GButtonButtonRedesign.AskForActiveButton(selected);
        GameManager.Instance.MatchMgr.MatchDayData.SetHomeSponsorPremium(Calculator.GetSelectedSponsorPremium());
        GameManager.Instance.MatchMgr.MatchDayData.SetSponsorCondition(Calculator.GetDrawButtonPressed, Calculator.GetWinButtonPressed, Calculator.GetWin2gButtonPressed, Calculator.GetWin3gButtonPressed);
        OnFinishedSponsorBet();
    }

    protected virtual void OnFinishedSponsorBet(){
        FinishedSponsorBet?.Invoke(this, EventArgs.Empty);
    }

    void Start()
    {
        // The panel jumps up by its own height and destination is that raised position minus the
        // same height, i.e. its layout position; e.g. y 0 and height 300 move it to 300 with
        // destination 0.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + GetComponent<RectTransform>().sizeDelta.y, transform.localPosition.z);
        destination = new Vector3(transform.localPosition.x, transform.localPosition.y - GetComponent<RectTransform>().sizeDelta.y, transform.localPosition.z);

        SponsorBetGUI mdesInstance = this;

        mdesInstance.Calculator = new SponsorCalculator();
        // Today's calendar event, Clubs[0] and Clubs[1] of the user's match data, the Settings
        // asset and the user's difficulty feed the calculation; every premium read below depends
        // on it, so it must run first.
        mdesInstance.Calculator.Calucalte(GameManager.Instance.Calendar.GetCurrentDate().Event, GameManager.Instance.MatchMgr.UserMatchData.Clubs[0], GameManager.Instance.MatchMgr.UserMatchData.Clubs[1], Settings, GameManager.Instance.GetCurrentUser().difficulty);
        // Premiums are shown with zero decimal places.
        mdesInstance.Draw.text = GUIUtilities.ConvertDecimalToString(mdesInstance.Calculator.GetSponsorPremiumDraw(), 0);
        mdesInstance.DrawButton.onClick.AddListener(() =>
        {
            mdesInstance.Calculator.DrawButtonPressed();
            DeactivateAllButtons(DrawButton);
            // Runs after FinishedSponsorBet has been raised, so the selected button's script
            // receives AskForActiveButton a second time after subscribers have run.
            DrawButtonRedesign.AskForActiveButton(DrawButton);
        });

        mdesInstance.Win.text = GUIUtilities.ConvertDecimalToString(mdesInstance.Calculator.GetSponsorPremiumWin(), 0);
        mdesInstance.WinButton.onClick.AddListener(() =>
        {
            mdesInstance.Calculator.WinButtonPressed();
            DeactivateAllButtons(WinButton);
            WinButtonRedesign.AskForActiveButton(WinButton);
        });

        mdesInstance.Win2G.text = GUIUtilities.ConvertDecimalToString(mdesInstance.Calculator.GetSponsorPremiumWin2g(), 0);
        mdesInstance.Win2GButton.onClick.AddListener(() =>
        {
            mdesInstance.Calculator.Win2GButtonPressed();
            DeactivateAllButtons(Win2GButton);
            Win2ButtonRedesign.AskForActiveButton(Win2GButton);
        });

        mdesInstance.Win3G.text = GUIUtilities.ConvertDecimalToString(mdesInstance.Calculator.GetSponsorPremiumWin3g(), 0);
        mdesInstance.Win3GButton.onClick.AddListener(() =>
        {
            mdesInstance.Calculator.Win3GButtonPressed();
            DeactivateAllButtons(Win3GButton);
            Win3GButtonButtonRedesign.AskForActiveButton(Win3GButton);
        });
    }

    void Update()
    {
        // Lerp by deltaTime closes about that fraction of the remaining gap each frame, so the
        // panel eases in and only approaches destination; at 60 fps roughly 1.7% of the gap closes
        // per frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition, destination, 1 * Time.deltaTime);
    }
}
