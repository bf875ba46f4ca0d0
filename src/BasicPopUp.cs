/*
 * Shows the current calendar date's event name in a popup. The popup is destroyed when OK is
 * pressed or once the game's turn count rises above the turn recorded when it was enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BasicPopUp : MonoBehaviour
{

    private int TurnOnCreation;

    public Button ButtonOk;
    public TextMeshProUGUI EventName;
    public TextMeshProUGUI EventDescr;

    void Start()
    {
        armButton();
    }

    void Update()
    {
        if (TurnOnCreation < GameManager.Instance.Data.Counts.Turns)
        {
            GUIUtilities.DestroyGUI(gameObject);
        }
    }

    private void OnEnable()
    {
        EventName.text = GameManager.Instance.Calendar.GetCurrentDate().GetEvent().ToString();
        TurnOnCreation = GameManager.Instance.Data.Counts.Turns;
    }

    private void armButton()
    {
        ButtonOk.onClick.AddListener(() =>
        {
            GUIUtilities.DestroyGUI(gameObject);
        });
    }
}
