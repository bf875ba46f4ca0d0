/*
 * Shows one medical notification row: the date in the "d" format, the message text, and a
 * background color chosen by the caller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class MedicalNotificationTableRow : MonoBehaviour
{
#region EditorFields
    [SerializeField]
    private TextMeshProUGUI DateText;
    [SerializeField]
    private TextMeshProUGUI NotificationText;
    [SerializeField]
    Image BackgroundImage;
#endregion

#region API
    public void Init(CalDate notificationDate, string message)
    {
        DateText.text = notificationDate.ToString("d");
        NotificationText.text = message;
    }

    public void SetBackgroundColor(Color col)
    {
        this.BackgroundImage.color = col;
    }
#endregion
}
