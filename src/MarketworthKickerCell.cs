/*
 * One row of the market-worth table, with a jersey number that can be edited in place. Clicking
 * the number button swaps the display for an input field prefilled with the kicker's squad number.
 * Ending the edit either applies a clamped number through the club's SquadNumbers or only restores
 * the display. UpdateDisplay refreshes the shown number of a sibling row for a given kicker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MarketworthKickerCell : MonoBehaviour
{
    public CellComponentFlag Flag;
    public CellComponentText KPos;
    public CellComponentText KStr;
    public CellComponentTalent KTalent;
    public CellComponentText KName;
    public CellComponentText KAge;
    public CellComponentText KMarketworth;
    public CellComponentText KTransferFee;
    public CellComponentText KDifference;
    public CellComponentJerseyNumber KJerseyNumber;
    public Button BtnKickerCell;
    /// <summary>
    /// The view sets this when the row spawns; it must be set before the number button is clicked.
    /// </summary>
    public Kicker targetKicker;
    public int ListIndex;

    private void Start()
    {
        KJerseyNumber.NumberButton.onClick.AddListener(() =>
        {
            KJerseyNumber.NumberInput.gameObject.SetActive(true);
            KJerseyNumber.NumberDisplay.gameObject.SetActive(false);
            KJerseyNumber.NumberButton.gameObject.SetActive(false);
            KJerseyNumber.NumberInput.text = targetKicker.SquadNumber.ToString();
            KJerseyNumber.NumberInput.Select();
        });
        KJerseyNumber.NumberInput.onEndEdit.AddListener(a => InputSubmitCallback());
    }

    private void OnDestroy()
    {
        KJerseyNumber.NumberButton.onClick.RemoveAllListeners();
        KJerseyNumber.NumberInput.onEndEdit.RemoveAllListeners();
        KJerseyNumber.NumberInput.onDeselect.RemoveAllListeners();
    }

    private void InputSubmitCallback()
    {
        // Whether the edit is applied depends on KeyBoardChecks.SubmitJerseyNumber; otherwise the
        // typed text is dropped and the display keeps the old number.
        if (KeyBoardChecks.SubmitJerseyNumber())
        {
            Debug.Log("Submitted");
            KJerseyNumber.NumberInput.gameObject.SetActive(false);
            KJerseyNumber.NumberDisplay.gameObject.SetActive(true);
            KJerseyNumber.NumberButton.gameObject.SetActive(true);
            JerseyNumberValidation();
            KJerseyNumber.NumberDisplay.text = targetKicker.SquadNumber.ToString();
        }
        else
        {
            KJerseyNumber.NumberInput.gameObject.SetActive(false);
            KJerseyNumber.NumberDisplay.gameObject.SetActive(true);
            KJerseyNumber.NumberButton.gameObject.SetActive(true);
        }
    }

    private void JerseyNumberValidation()
    {
        var newNumber = -1;
        // A failed parse leaves 0, because TryParse sets its out value to 0 on failure, so
        // non-numeric input becomes 1 after clamping.
        int.TryParse(KJerseyNumber.NumberInput.text, out newNumber);
        newNumber = LimitResult(newNumber);
        targetKicker.CurrentClub.SquadNumbers.CheckAndSwapKickerNumber(targetKicker, newNumber);
    }

    /// <summary>
    /// Clamps the value to 1..99: 0 or -5 gives 1, 150 gives 99, and 42 stays 42.
    /// </summary>
    private int LimitResult(int input)
    {
        if (input < 1)
            return 1;
        return input > 99 ? 99 : input;
    }

    private void UpdateDisplay(Kicker KickerWithSameJerseyNumber)
    {
        // Searches every MarketworthKickerCell under this cell's parent for the rows that show the
        // given kicker.
        var releatedKickers = transform.parent.GetComponentsInChildren<MarketworthKickerCell>();
        foreach (var kicker in releatedKickers)
            if (kicker.targetKicker == KickerWithSameJerseyNumber)
                kicker.KJerseyNumber.NumberDisplay.text = KickerWithSameJerseyNumber.SquadNumber.ToString();
    }
}
