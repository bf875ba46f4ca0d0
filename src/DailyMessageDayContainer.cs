/*
 * Builds one day's block of the inbox list. DisplayMessages spawns a row from the template under
 * MessageContent for each entry, fills its title and wires its button to the InboxView given to
 * SetUp, then resizes the content and the whole container to fit. SetUp must run before any row is
 * clicked, because the click handler reads Mgr at click time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyMessageDayContainer : MonoBehaviour
{
    /// <summary>
    /// Spawned row objects; the DisplayMessages parameter of the same name hides this field inside
    /// that method.
    /// </summary>
    public List<GameObject> messages = new List<GameObject>();   // array of inbox message objects

    [SerializeField]
    private GameObject DayMessageRow;  // row template for the day container

    [SerializeField]
    private RectTransform MessageContent; // content for container

    [SerializeField]
    private float HeaderSize;

    public CellComponentText DayText;   // Day Text

    InboxView Mgr;

    public void SetUp(InboxView popUp)
    {
        Mgr = popUp;
    }
    public void DisplayMessages(List<Inbox.InboxDataContainer> messages)
    {
        for (int i=0;i< messages.Count;i++ )
        {
            SpawnMessageRow(messages[i]);
        }
        ScaleDayContainer(messages.Count);
    }

    void SpawnMessageRow(Inbox.InboxDataContainer message)
    {
        GameObject MiniMessage = GUIUtilities.SpawnGUI(DayMessageRow, true, MessageContent);

        DayMessage DayMessage = MiniMessage.GetComponent<DayMessage>();

        // With no dynamic part the title is the key alone; otherwise the key and the dynamic title
        // are joined by one space.
        if(string.IsNullOrEmpty(message.DynamicTitle))
        {
            DayMessage.MessageText.SetText(message.TitleKey);
        }
        else
        {
            DayMessage.MessageText.SetText(message.TitleKey + " " + message.DynamicTitle);
        }
        
        DayMessage.data = message;

        DayMessage.MessageButton.onClick.AddListener(delegate
        {
            Mgr.DisplaySelectedInboxView(message);
        });


        messages.Add(MiniMessage);
    }

    void ScaleDayContainer(int count)
    {
        // Height is taken from the first spawned row, so at least one row must exist. Example:
        // rows 80 high, 3 messages and HeaderSize 40 give content 240 and container 280.
        float messageContainer_height = messages[0].GetComponent<RectTransform>().sizeDelta.y;
        Vector2 DayContainer_size = GetComponent<RectTransform>().sizeDelta;


        MessageContent.sizeDelta = new Vector2(MessageContent.sizeDelta.x, messageContainer_height*count);
        MessageContent.sizeDelta = new Vector2(MessageContent.sizeDelta.x, messageContainer_height * count);


        DayContainer_size.y = HeaderSize + messageContainer_height * count;
        GetComponent<RectTransform>().sizeDelta = DayContainer_size;
    }
}
