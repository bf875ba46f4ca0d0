/*
 * Base for inbox entry views: ReloadGUI runs ClearData, SetUpGUI and UpdateGUI in that order.
 * Subclasses implement these steps and ConvertInboxData.
 */
using UnityEngine;

public abstract class InboxEntryView : MonoBehaviour
{
    public void ReloadGUI()
    {
        ClearData();
        SetUpGUI();
        UpdateGUI();
    }

    public abstract void ConvertInboxData(Inbox.InboxDataContainer data);

    public abstract void SetUpGUI();

    public abstract void UpdateGUI();

    public abstract void ClearData();
}
