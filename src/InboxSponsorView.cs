/*
 * Opens a sponsor inbox entry by passing the entry's sponsor type to the SponsorView on the same
 * GameObject, which preselects a free slot of that type.
 */
using UnityEngine;


public class InboxSponsorView : InboxEntryView
{
    Inbox.SponsorContainer sponsorData;
    SponsorView sponsorViewInstance;

    public override void ClearData()
    {
    }

    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        sponsorData = data as Inbox.SponsorContainer;
    }

    public override void SetUpGUI()
    {
        sponsorViewInstance = GetComponent<SponsorView>();
        sponsorViewInstance.PreSelectFreeSlotType(sponsorData.Type);
    }

    public override void UpdateGUI()
    {
    }
}
