/*
 * Shows a pop-up listing the clubs bidding in a negotiation, with one card spawned under an anchor
 * for each bidder. BidderPopUp sorts the bidders and fills each BidderCard's crest, name and
 * status text, while BidderCard only holds those three UI references.
 */
using System.Collections.Generic;
using System.Linq;
using MELVIREN.Negotiations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BidderCard : MonoBehaviour
{
    public Image ClubCrest;
    public TextMeshProUGUI ClubName;
    public TextMeshProUGUI BidderStatus;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

public class BidderPopUp : MonoBehaviour, IPopUp
{
    [SerializeField] private GameObject bidderEntryPrefab;
    [SerializeField] private Transform bidderCardAnchor;

    public PopUpManager Manager { get; set; }

    /// <summary>
    /// Sorting builds a new list, so the caller's list keeps its order, and bidders with equal
    /// percentages keep their input order. The top bidder is labelled Favorited and the rest
    /// Bidding, but any bidder at or below currentPercentage shows Out instead. Example: 70, 50 and
    /// 30 with a current value of 50 give Favorited (70), Out (50), Out (30).
    /// </summary>
    public void InitializeBidders(List<Bidder> bidders, int currentPercentage)
    {
        bidders = bidders.OrderByDescending(x => x.NegotiationPercentage).ToList();

        for (int i = 0; i < bidders.Count; i++)
        {
            var bidderEntry = GUIUtilities.SpawnGUI(bidderEntryPrefab, true, bidderCardAnchor).GetComponent<BidderCard>();
            bidderEntry.ClubCrest.sprite = bidders[i].BidderClub.TeamLogo;
            bidderEntry.ClubName.text = bidders[i].BidderClub.Name;

            string newPercentage = "";

            if (i == 0)
            {
                newPercentage = SettingsService.GetLocalizedText("Favorited", LocalizationManager.Category.Words)
                                + " (" + bidders[i].NegotiationPercentage + ")";
            }
            else
            {
                newPercentage = SettingsService.GetLocalizedText("Bidding", LocalizationManager.Category.Words)
                                + " (" + bidders[i].NegotiationPercentage + ")";
            }

            bidderEntry.BidderStatus.text = bidders[i].NegotiationPercentage <= currentPercentage ? 
                SettingsService.GetLocalizedText("Out", LocalizationManager.Category.Words)
                + " (" + bidders[i].NegotiationPercentage + ")" : 
                newPercentage;

        }
    }
    public void InitializeGUI()
    {
        
    }
}
