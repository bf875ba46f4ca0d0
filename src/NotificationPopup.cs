/*
 * Shows a general inbox notification as a popup with a title, opening, content and end texts, an
 * optional action button and a clickable text link. ConvertInboxData stores the
 * NotificationContainer, and SetUpGUI passes its fields to InitializeGUI. InitializeGUI unpacks
 * packaged strings, wires the buttons and resizes the scroll table. Deleting removes the entry
 * from the user's inbox, refreshes any open inbox views and closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Newtonsoft.Json;

public class NotificationPopup : InboxEntryView
{
	#region ComponentReferences
	public TextMeshProUGUI OpeningText;
	public TextMeshProUGUI ContentText;
	public TextMeshProUGUI EndText;
	public Button Button;
	public TextMeshProUGUI ButtonText;
	public TextMeshProUGUI PopupTitle;
	public Button Delete;
	public Button Close;
    [SerializeField] private DataTable dataTable;
    [SerializeField] private InteractableTextSegment interactableText;

    private Inbox.NotificationContainer notificationData { get; set; }

	public PopUpManager Manager { get; set; }
	#endregion


    public override void ClearData()
    {
    }

	public override void ConvertInboxData(Inbox.InboxDataContainer data)
	{
		notificationData = data as Inbox.NotificationContainer;
	}

    public void InitializeGUI(string title, string openingText, string contentText, string endText, UnityEngine.Events.UnityAction buttonAction, string buttonText, string overrideTitle, UnityEngine.Events.UnityAction TextLinkAction, string serializedMessage = "")
	{
		Inbox.InboxMessageSerializeObject inboxMessageSerializeObject = new Inbox.InboxMessageSerializeObject();
		// Cached here because the Close listener calls DespawnPopUp through it.
		Manager = GUIManager.Instance.PopUpMgr;
		if (overrideTitle != "")
        {
			// Unlike the knockout popup, a '#' alone is enough to unpack the override title.
			if (overrideTitle.Contains('#'))
			{
				overrideTitle = inboxMessageSerializeObject.DeserializePackagePart(overrideTitle);
			}
			title = title + " " + overrideTitle;
		}
		PopupTitle.text = title;

		string myContentText = "";
		// Content comes from the serialized message, not from the contentText argument.
		myContentText = inboxMessageSerializeObject.DeserializePackagePart(serializedMessage);
		endText = inboxMessageSerializeObject.DeserializePackagePart(endText);
		openingText = inboxMessageSerializeObject.DeserializePackagePart(openingText);

		OpeningText.text = openingText;
		ContentText.text = myContentText;
		EndText.text = endText;

		// An empty button text leaves the label as it is. Otherwise a '#' means a packaged string.
		// An '_' splits a category prefix from a key, so "X_Y" looks up "Y" in the category
		// GetLocaCategory picks. Anything else is shown as given.
		if(buttonText != "")
        {
			string notificationPopupButton = "";
			if (buttonText.Contains('#'))
			{
				notificationPopupButton = inboxMessageSerializeObject.DeserializePackagePart(buttonText);
				ButtonText.text = notificationPopupButton;
			}
			else if (buttonText.Contains('_'))
			{
				LocalizationManager.Category locCategory = Inbox.InboxDataContainer.GetLocaCategory(buttonText);
				ButtonText.text = SettingsService.GetLocalizedText(buttonText.Remove(0, buttonText.IndexOf('_') + 1), locCategory);
			}
			else
            {
				ButtonText.text = buttonText;
            }
		}

		if (buttonAction != null)
		{
			Button.onClick.AddListener(buttonAction);
		}
		else
		{
			// With no action, the button's parent object is hidden, taking the whole button area
			// with it.
			Button.transform.parent.gameObject.SetActive(false);
		}

		// The inbox entry is removed before Close despawns the popup.
		Delete.onClick.AddListener(delegate { DeleteAndUpdateInbox(); Close.onClick.Invoke(); });

		Close.onClick.AddListener(delegate { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });

		// Layout is rebuilt immediately so the table scales from the sizes of the texts just set,
		// not from the previous frame's layout.
		LayoutRebuilder.ForceRebuildLayoutImmediate(dataTable.scrollRect.GetComponent<RectTransform>());
		dataTable.ScaleScrollTable(null, 0.0f, RectTransform.Axis.Vertical, true, true);

		// Clicking the linked text segment runs TextLinkAction.
		interactableText.Action = TextLinkAction;
	}

	private void DeleteAndUpdateInbox()
	{
		GameManager.Instance.GetCurrentUser().InboxItems[notificationData.DayID].Remove(notificationData);

		//Only of Inbox is open since we need to enable player to read old notifications within the inbox of the schedule
		if(GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
        {
			GUIManager.Instance.WeeklySchedule.UpdateInboxItems();
		}
		if (SMUtils.Select<StateMachines.HomeGUIProcessor>().currentState.ID == StateIDs.Ticker)
		{
			StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance.tickerRef.GetComponent<TickerView>().Inbox.UpdateInboxItems();
        }
		Debug.Log("Updating Inbox Item after deleting Item");
    }



	public override void SetUpGUI()
    {
        InitializeGUI(notificationData.TitleKey, notificationData.Data.OpeningText, notificationData.Data.ContentText, notificationData.Data.EndText, notificationData.Data.ButtonAction ,notificationData.Data.ButtonText, notificationData.Data.OverrideTitle, notificationData.Data.TextLinkAction, notificationData.SerializedMessage);
    }

    public override void UpdateGUI()
    {
    }
}
