/*
 * Shows a knockout-draw inbox notification as a popup that lists the drawn pairings in a grid.
 * ConvertInboxData must store a NotificationContainer before SetUpGUI passes its fields to
 * InitializeGUI. InitializeGUI sets the title, wires Delete and Close, parses the serialized
 * message into club pairs and spawns one pair view per pair through SpawnNewPair. SpawnNewPair
 * also fills the big header for the user's own match, or else the not-qualified panel.
 * SetupPopupHeight then sizes the popup from the number of grid rows, switching the scroll bar on
 * past twelve rows, and SetPopupPosition centres it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Newtonsoft.Json;

public class KoDrawNotificationPopup : InboxEntryView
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
    public TextMeshProUGUI bigHomeTeamName;
    public TextMeshProUGUI bigAwayTeamName;
    public Image bigHomeTeamLogo;
    public Image bigAwayTeamLogo;
    public LayoutElement notificationHeightLayoutSetter;

    /// <summary>
    /// Set by ConvertInboxData; null when the container given there is not a NotificationContainer.
    /// </summary>
    private Inbox.NotificationContainer notificationData { get; set; }

    public PopUpManager Manager { get; set; }

    [Header("Popup regions")]
    [SerializeField] private RectTransform header;
    [SerializeField] private RectTransform footer;
    [SerializeField] private RectTransform lowerContent;

    [Header("Show Pairs")]
    public float pairRows;
    public float yOffset;
    /// <summary>
    /// Number of pairs parsed by the last InitializeGUI call; reset to zero before parsing starts.
    /// </summary>
    public int pairCount;
    public bool needScrollBar;
    [SerializeField] private Transform pairPrefab;
    [SerializeField] private Transform allPairs;
    [SerializeField] private ScrollRect pairScrollRect;
    /// <summary>
    /// Panel used for both not-qualified messages; SpawnNewPair activates it and rewrites its logo,
    /// name and text.
    /// </summary>
    [SerializeField] private GameObject notQualifiedObject;

    /// <summary>
    /// Current user's club, read in InitializeGUI before any pair is spawned; SpawnNewPair checks
    /// its cup standing.
    /// </summary>
    private Club userClub;
    #endregion

    #region Popup Basics
    public override void ClearData()
    {
    }

    #endregion

    #region KO Pair creation and destruction

    private KoDrawNotificationPair CreateNewPair()
    {
        // Instantiates the prefab directly under the pair container, so allPairs.childCount grows
        // by one at once and SetupPopupHeight can count it.
        return Instantiate(pairPrefab, pairPrefab.transform.position, Quaternion.identity, allPairs).GetComponent<KoDrawNotificationPair>();
    }

    private KoDrawNotificationPair SpawnNewPair(Club homeClub, int homeClubLeague, Club awayClub, int awayClubLeague)
    {
        KoDrawNotificationPair pairElement = CreateNewPair();
        RectTransform pairTransform = pairElement.GetComponent<RectTransform>();

        RectTransform allPairsParent = pairElement.transform.parent.GetComponent<RectTransform>();

        // Starts the pair at the container's position; the grid layout on allPairs then places it
        // in its cell by sibling order.
        pairTransform.SetPositionAndRotation(allPairsParent.position, Quaternion.identity);

        pairElement.SetupPair(pairElement.HomeTeamLib, homeClub, homeClubLeague, pairElement.AwayTeamLib, awayClub, awayClubLeague);


        // A pair containing the user's club gets the selector highlight and copies both clubs into
        // the big header. Otherwise the user's own standing decides: no current national cup gives
        // the not-qualified text, and a reached-round value at or above the cup's current match
        // index gives the does-not-participate text. These branches run for every pair without the
        // user's club and write the same values each time.
        if (homeClub == GameManager.Instance.GetClubOfCurrentUser() || awayClub == GameManager.Instance.GetClubOfCurrentUser())
        {
            // The grid spacing is passed so the selector grows into the gap around this pair's
            // cell.
            pairElement.ShowPlayerMatchSelector(allPairs.GetComponent<GridLayoutGroup>().spacing);
            bigHomeTeamLogo.sprite = homeClub.TeamLogo;
            bigHomeTeamName.text = homeClub.Name;
            bigAwayTeamLogo.sprite = awayClub.TeamLogo;
            bigAwayTeamName.text = awayClub.Name;
        }
        else if (userClub.CurrentNatCup == null)
        {
            notQualifiedObject.SetActive(true);
            DrawClubEliminatedPanelLib eliminatedPair = notQualifiedObject.GetComponent<DrawClubEliminatedPanelLib>();
            eliminatedPair.ClubLogo.overrideSprite = userClub.TeamLogo;
            eliminatedPair.ClubName.text = userClub.Name;
            eliminatedPair.DetailText.text = SettingsService.GetLocalizedPhrase("TeamIsNotQualified");
        }
        else if (userClub.CurrentNatCup != null && userClub.CurrentNatCup.ClubReachedRound[userClub] >= userClub.CurrentNatCup.currentMatchIndex)
        {
            notQualifiedObject.SetActive(true);
            DrawClubEliminatedPanelLib eliminatedPair = notQualifiedObject.GetComponent<DrawClubEliminatedPanelLib>();
            eliminatedPair.ClubLogo.overrideSprite = userClub.TeamLogo;
            eliminatedPair.ClubName.text = userClub.Name;
            eliminatedPair.DetailText.text = SettingsService.GetLocalizedPhrase("UserDoesNotParticipateInCurrentRound");
        }

        return pairElement;
    }

    private void DespawnPair(Transform pair)
	{
        DestroyPair(pair.gameObject);
	}

    private void DestroyPair(GameObject pair)
    {
        Destroy(pair);
    }

    /// <summary>
    /// Walks the pair container's transform children. Destroy takes effect at frame end, so the child
    /// count stays stable during the loop.
    /// </summary>
    private void DespawnAllPairs()
	{
        for(int i = 0; i < allPairs.childCount; i++)
		{
            DespawnPair(allPairs.GetChild(i));
		}
	}
	#endregion

    public override void ConvertInboxData(Inbox.InboxDataContainer data)
    {
        // The `as` cast gives null for any other container type, so this must receive a
        // NotificationContainer before SetUpGUI runs.
        notificationData = data as Inbox.NotificationContainer;
    }

    public void InitializeGUI(string title, string openingText, string contentText, string endText, UnityEngine.Events.UnityAction buttonAction, string buttonText, string overrideTitle, UnityEngine.Events.UnityAction TextLinkAction, string serializedMessage = "")
    {
        Inbox.InboxMessageSerializeObject inboxMessageSerializeObject = new Inbox.InboxMessageSerializeObject();
        // The override is appended after the title with a space; it is unpacked first only when it
        // contains both '#' and '_'.
        if (overrideTitle != "")
        {
            if (overrideTitle.Contains('#') && overrideTitle.Contains('_'))
            {
                overrideTitle = inboxMessageSerializeObject.DeserializePackagePart(overrideTitle);
            }
            title = title + " " + overrideTitle;
        }
        PopupTitle.text = title;

        // Order matters: pair views are destroyed and the inbox entry removed before the Close
        // handler despawns the popup.
        Delete.onClick.AddListener(delegate { DespawnAllPairs(); DeleteAndUpdateInbox(); Close.onClick.Invoke(); });

        Close.onClick.AddListener(delegate { GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None); });

        string myExtraData = notificationData.ExtraData;

        // With no serialized message, no pairs are spawned and the height and position steps are
        // skipped too.
        if (serializedMessage == "")
        {
            return;
        }

        // Each segment has two characters before its first number and ends at the next '}'. It
        // holds four comma-separated integers: home club index into coreData.Clubs, home league,
        // away club index and away league. Starting at 2 with length IndexOf('}') - 1 keeps the
        // '}' itself, which the away-league parse uses as its terminator. For example, two leading
        // characters followed by "12,3,45,6}" give Clubs[12] in league 3 against Clubs[45] in
        // league 6.
        string myPairs = serializedMessage.Substring(2, serializedMessage.IndexOf('}') - 1);

        userClub = GameManager.Instance.GetClubOfCurrentUser();
        CoreData coreData = GameManager.Instance.Data;

        Club homeClub = coreData.Clubs[int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')))];
        myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
        int homeClubLeague = int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')));
        myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
        Club awayClub = coreData.Clubs[int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')))];
        myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
        int awayClubLeague = int.Parse(myPairs.Substring(0, myPairs.IndexOf('}')));

        pairCount = 0;

        // Each pass handles the first remaining segment, and the step clause then removes
        // everything through its '}'. The loop ends when no '}' is left, so any text after the
        // last '}' is ignored.
        for(;serializedMessage.Contains('}');serializedMessage = serializedMessage.Remove(0, serializedMessage.IndexOf('}') + 1))
		{
            pairCount++;
            myPairs = serializedMessage.Substring(2, serializedMessage.IndexOf('}') - 1);

            homeClub = coreData.Clubs[int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')))];
            myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
            homeClubLeague = int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')));
            myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
            awayClub = coreData.Clubs[int.Parse(myPairs.Substring(0, myPairs.IndexOf(',')))];
            myPairs = myPairs.Remove(0, myPairs.IndexOf(',') + 1);
            awayClubLeague = int.Parse(myPairs.Substring(0, myPairs.IndexOf('}')));

            // Pair views are created in message order, so the grid shows them in that order.
            SpawnNewPair(homeClub, homeClubLeague, awayClub, awayClubLeague);

            myPairs = myPairs.Remove(0, myPairs.IndexOf('}') + 1);
        }


        // Sizing runs after all pairs exist because it counts the container's children.
        SetupPopupHeight();

        SetPopupPosition();
    }

    private void DeleteAndUpdateInbox()
    {
        // The entry is removed from the current user's inbox list for its day.
        GameManager.Instance.GetCurrentUser().InboxItems[notificationData.DayID].Remove(notificationData);

        //Only of Inbox is open since we need to enable player to read old notifications within the inbox of the schedule
        if (GUIManager.Instance.WeeklySchedule != null && GUIManager.Instance.WeeklySchedule.gameObject.activeInHierarchy)
        {
            GUIManager.Instance.WeeklySchedule.UpdateInboxItems();
        }
        // The ticker's inbox is refreshed only while the home GUI state machine is in its Ticker
        // state.
        if (SMUtils.Select<StateMachines.HomeGUIProcessor>().currentState.ID == StateIDs.Ticker)
        {
            StateMachines.GameMenuStates.HomeStates.ShowTicker.Instance.tickerRef.GetComponent<TickerView>().Inbox.UpdateInboxItems();
        }
        Debug.Log("Updating Inbox Item after deleting Item");
    }

    private void SetupPopupHeight()
	{
        // Despite its name, 12 is the number of grid rows shown before the list scrolls; rows are
        // counted as three pairs each.
        int maxPairsPerRow = 12;

        float popupHeight;
        GridLayoutGroup layoutGroup = allPairs.GetComponent<GridLayoutGroup>();
        float cellHeight = layoutGroup.cellSize.y + layoutGroup.spacing.y;

        //number of pair rows currently filled with pairs
        float currentRowAmount = Mathf.Ceil(allPairs.childCount / 3.0f);
        //numbers of pair rows to be filled before the rect needs to extend
        float pairsToBeFilled = maxPairsPerRow * cellHeight - layoutGroup.spacing.y + layoutGroup.padding.top + layoutGroup.padding.bottom;

        float pairsInUse = cellHeight * currentRowAmount - layoutGroup.spacing.y + layoutGroup.padding.top + layoutGroup.padding.bottom;


        // With cell height 40, spacing 10 and padding 5 top and bottom, cellHeight is 50 and the
        // limit is 12 × 50 − 10 + 10 = 600. Seven pairs make 3 rows, so 150 stays under the limit,
        // there is no scrolling, and 22 is added for the top padding, giving 172. Forty pairs make
        // 14 rows, and 700 − 1 > 600, so scrolling turns on and the limit drops by half a cell to
        // 575, which then caps the height. The −1 keeps exactly twelve rows from scrolling.
        if (pairsInUse - 1 > pairsToBeFilled)
        {
            pairScrollRect.enabled = true;
            pairScrollRect.verticalScrollbar.gameObject.SetActive(true);
            pairScrollRect.vertical = true;
            pairsToBeFilled -= 0.5f * cellHeight; //shrink rect, so scroll wheel appears
            allPairs.GetComponent<GridLayoutGroup>().padding.left = 10;//left pairs touch border
        }
        else
        {
            pairScrollRect.enabled = false;
            pairScrollRect.verticalScrollbar.gameObject.SetActive(false);
            pairScrollRect.vertical = false;
            allPairs.GetComponent<GridLayoutGroup>().padding.left = 27;//left pairs overlap border
            allPairs.GetComponent<GridLayoutGroup>().padding.top = 22; //no scroll wheel needs to be hidden
            pairsInUse += 22;
        }

        // Caps the grid height at the limit in both branches.
        pairsInUse = Mathf.Min(pairsInUse, pairsToBeFilled); //make sure rect doesn't exceeds scroll wheel zone
        // Popup height is the grid height plus the header, footer and lower content heights,
        // applied as sizeDelta.y with the width unchanged.
        popupHeight = pairsInUse + header.rect.height + footer.rect.height + lowerContent.rect.height;

        Rect thisRect = GetComponent<RectTransform>().rect;
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, popupHeight);
        allPairs.GetComponent<RectTransform>().rect.size.Set(allPairs.GetComponent<RectTransform>().rect.size.x, pairsInUse);
	}

    private void SetPopupPosition()
	{
        // Zero local position puts the popup's pivot at the origin of its parent's space.
        transform.GetComponent<RectTransform>().localPosition = Vector3.zero;
	}



	public override void SetUpGUI()
    {
        // Forwards the stored notification's fields; the serialized message carries the pairs.
        InitializeGUI(notificationData.TitleKey, notificationData.Data.OpeningText, notificationData.Data.ContentText, notificationData.Data.EndText, notificationData.Data.ButtonAction ,notificationData.Data.ButtonText, notificationData.Data.OverrideTitle, notificationData.Data.TextLinkAction, notificationData.SerializedMessage);
    }

    public override void UpdateGUI()
    {
    }
}
