/*
 * Inbox entry that shows a knockout draw. ConvertInboxData stores the container as a
 * KoDrawContainer. SetUpGUI passes its pairings and display key to the KoDrawGUI on the same
 * object, together with the true flag and the FinalDrawAmCup season event.
 */
using UnityEngine;
using UnityEngine.UI;

public class InboxKoDrawView : InboxEntryView
{
    private Inbox.KoDrawContainer drawData;
    private KoDrawGUI drawInstance;

    public override void ClearData()
    {
        return; // NOP
    }

    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        // The "as" cast yields null for any other container type. SetUpGUI needs a KoDrawContainer
        // to have been stored first.
        drawData = data as Inbox.KoDrawContainer;
    }

    public override void SetUpGUI()
    {
        drawInstance = GetComponent<KoDrawGUI>();
        drawInstance.RealInitializeGUI(drawData.GetAllPairings(), drawData.displayLocaKey, true, EventDefinitions.Season.FinalDrawAmCup);
    }

    public override void UpdateGUI()
    {
        return; // NOP
    }
}
