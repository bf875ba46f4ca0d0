/*
 * Shows a hint box that slides up and down and changes its tip on a timer. Start registers the box
 * with the tips manager, saves the box's rest position, loads a first message and wires the toggle
 * button. Each frame, Update shows or hides the side button to match the user's hints setting, and
 * closes an open box once hints are off. While the box is open, a coroutine swaps in a new message
 * every SecondsToAlterMessage seconds. The alteringMessage flag makes sure only one such timer
 * runs at a time.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PalinoTipsBox : MonoBehaviour
{
    [field: SerializeField] public bool TipIsHidden { get; private set; } = true;
    /// <summary>
    /// True while a swap timer is pending. Update starts a timer only when this is false, and the
    /// end of the timer or MoveMessageBoxUp clears it so that the next one can start.
    /// </summary>
    private bool alteringMessage = false;
    [SerializeField] private int SecondsToAlterMessage;

    [SerializeField] private Button _button;
    [SerializeField] private TextMeshProUGUI _messageText;
    [SerializeField] private Image _messageImage;
    [SerializeField] private RectTransform _messageBox;
    [SerializeField] private GameObject LeftButton;

    /// <summary>
    /// The resting position, saved in Start; both slide methods measure their movement from it.
    /// </summary>
    private Vector3 _messageBoxStartPosition;

    private Coroutine alteringMessageRoutine;

    public void MoveMessageBoxDown()
    {
        float height = GetContentHeight(_messageBox);

        // Snaps the box one content height above the resting point, then slides it down by the
        // same distance over 0.2 s. The height is scaled by lossyScale.y to turn local height into
        // world units.
        _messageBox.position = (_messageBoxStartPosition + Vector3.up * height * _messageBox.lossyScale.y);
        StartCoroutine(GUIUtilities.LerpMove(_messageBox, Vector3.down * height * _messageBox.lossyScale.y, 0.2f, GUIUtilities.LerpStyle.smootherStep));

        TipIsHidden = true;
    }

    public void MoveMessageBoxUp()
    {
        // Snaps back to the resting point first, so repeated toggles do not drift, then slides up
        // by the scaled content height.
        _messageBox.position = _messageBoxStartPosition;
        StartCoroutine(GUIUtilities.LerpMove(_messageBox, Vector3.up * GetContentHeight(_messageBox) * _messageBox.lossyScale.y, 0.2f, GUIUtilities.LerpStyle.smootherStep));
        TipIsHidden = false;
        alteringMessage = false;
    }

    public void ToggleMessageBox()
    {
        if (TipIsHidden)
        {
            MoveMessageBoxUp();
        }
        else
        {
            // Stops the pending swap before closing, so the message does not change while the box
            // is hidden.
            StopAlteringMessage();
            MoveMessageBoxDown();
        }
    }

    public void RefreshMessage()
    { 
        SetMessageTextAndSprite(GameDesignData.PallinoTipsMessages.GetMessage());
    }

    private void SetMessageTextAndSprite(PallinoTipsMessage message)
    {
        _messageText.text = SettingsService.GetLocalizedText(message.MessageTextID, LocalizationManager.Category.Phrases);
        _messageImage.overrideSprite = message.MessageSprite;
    }

    /// <summary>
    /// Returns the largest rect height among the descendants. GetComponentsInChildren also returns
    /// the parent itself, so the parent is skipped; with no children the result is 0.
    /// </summary>
    private float GetContentHeight(RectTransform parent)
    {
        float maxHeight = 0f;
        foreach (RectTransform child in parent.GetComponentsInChildren<RectTransform>()) { if (child != parent && maxHeight < child.rect.height) maxHeight = child.rect.height; }
        return maxHeight;
    }

    private void Start()
    {
        GameManager.Instance.PalinoTipsManager.RegisterPalinoTips(this);

        _messageBoxStartPosition = _messageBox.position;

        RefreshMessage();
        SetUpButton();
    }

    private void isHintsActive()
    {
        // Reads the user's hints setting every frame, so turning hints off takes effect at once.
        LeftButton.SetActive(GameManager.Instance.GetCurrentUser().userSettings.ShowPallinosHints);

        if (!LeftButton.activeInHierarchy && !TipIsHidden)
        {
            MoveMessageBoxDown();
            StopAlteringMessage();
            TipIsHidden = true;
        }
    }

    private void SetUpButton()
    {
        _button.onClick.AddListener(() =>
        {
            ToggleMessageBox();
        });
    }

    private void Update()
    {
        isHintsActive();

        // Starts one timer when the box is open and none is pending, stopping any leftover routine
        // first. Because the flag clears when the timer ends, the message keeps changing for as
        // long as the box stays open.
        if (!TipIsHidden && !alteringMessage)
        {
            alteringMessage = true;
            StopAlteringMessage();
            alteringMessageRoutine = StartCoroutine(AlterMessageAfterSeconds(SecondsToAlterMessage));
        }
    }

    private void StopAlteringMessage()
    {
        if(alteringMessageRoutine != null)
        {
            StopCoroutine(alteringMessageRoutine);
        }
    }

    private IEnumerator AlterMessageAfterSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        RefreshMessage();
        alteringMessage = false;
    }
}
