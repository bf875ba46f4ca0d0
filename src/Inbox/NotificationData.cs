/*
 * Value type carrying a notification's texts, its optional button and text-link callbacks, its
 * button settings, and the inbox keys. InboxDataContainer.Load builds one with only a title key
 * and empty texts when it rebuilds a type 8 row.
 */
using UnityEngine.Events;
using UnityEngine.UI;
namespace Inbox
{
    public struct NotificationData : IInboxContainer, IInboxData
    {
        public int UserID { readonly get; set; }
        public long DayID { readonly get; set; }
        public int OrderID { readonly get; set; }
        public int ContentOrderID { readonly get; set; }
        public string TitleKey;
        public string OpeningText;
        public string ContentText;
        public string EndText;
        /// <summary>
        /// These UnityAction callbacks are not among the row columns Load reads; rebuilt
        /// notifications start with none.
        /// </summary>
        public UnityAction ButtonAction;
        public string ButtonText;
        public string OverrideTitle;
        public UnityAction TextLinkAction;
        public NotificationContainer.NotificationButtonType ButtonType;

        /// <summary>
        /// Only the title, the texts and the keys are required. Leaving the rest out gives no
        /// callbacks, empty button text and override title, and button type None.
        /// </summary>
        public NotificationData(string titleKey, string openingText, string contentText, string endText, long dayID, int orderID, int contentOrderID, int userID, UnityAction buttonAction = null, string buttonText = "", string overrideTitle = "", UnityAction textLinkAction = null, NotificationContainer.NotificationButtonType buttonType = NotificationContainer.NotificationButtonType.None)
        {
            this.TitleKey = titleKey;
            this.OpeningText = openingText;
            this.ContentText = contentText;
            this.EndText = endText;
            this.ButtonAction = buttonAction;
            this.ButtonText = buttonText;
            this.DayID = dayID;
            this.OrderID = orderID;
            this.ContentOrderID = contentOrderID;
            this.UserID = userID;
            this.OverrideTitle = overrideTitle;
            this.TextLinkAction = textLinkAction;

            this.ButtonType = buttonType;
        }


    }

}
