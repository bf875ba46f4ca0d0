using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One inbox message row: text fields, buttons, icons and the data it shows.
/// </summary>
public class DayMessage : MonoBehaviour
{
    public CellComponentText    MessageText;        // Problem title
    public CellComponentText    DateText;           // Problem date
    public CellComponentText    CategoryText;       // Category Text

    public Button               DeleteButton;       // deltete/throw away button
    public Button               MessageButton;      // bring up message button

    public Image                ReadIcon;
    public Sprite               OpenedIcon;
    public Image                CategoryIcon;       // image displayed top left of message

    public Image                CategoryBackground; // backgoint colour of problem category;
    public Image                CategoryTopLight;   // Light image at the top

    public Inbox.InboxDataContainer data;       // Message data

    /// <summary>
    /// Writes the read state back into the shared message data, so it survives rebuilding the row.
    /// </summary>
    public void SetReadSprite(bool read)
    {
        data.WasOpenend = read;

        if(data.WasOpenend)
        {
            ReadIcon.overrideSprite = OpenedIcon;
        }
        else
        {
            // Clearing the override makes the image show its default unread sprite.
            ReadIcon.overrideSprite = null;
        }
    }

    void Start()
    {
        // Only sets the opened icon; an unread row keeps the prefab's default sprite.
        if(data.WasOpenend)
        {
            ReadIcon.overrideSprite = OpenedIcon;
        }
    }

    void Update()
    {
        
    }
}
