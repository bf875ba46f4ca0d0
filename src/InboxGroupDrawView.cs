/*
 * Inbox entry that shows a group draw. ConvertInboxData stores the container as a
 * GroupDrawContainer. SetUpGUI passes its participants and display key to the GroupDrawGUI on the
 * same object. Clearing and updating do nothing.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A group draw is shown once, so ClearData and UpdateGUI have nothing to do.
/// </summary>
public class InboxGroupDrawView : InboxEntryView
{
    private Inbox.GroupDrawContainer drawData;
    private GroupDrawGUI drawInstance;

    public override void ClearData()
    {
        return; // NOP
    }

    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        // The "as" cast yields null for any other container type. SetUpGUI needs a
        // GroupDrawContainer to have been stored first.
        drawData = data as Inbox.GroupDrawContainer;
    }

    public override void SetUpGUI()
    {
        drawInstance = GetComponent<GroupDrawGUI>();
        drawInstance.RealInitializeGUI(drawData.GetAllParticipents(), drawData.displayLocaKey);
    }

    public override void UpdateGUI()
    {
        return; // NOP
    }
}
