using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the match board's sponsor boards with the user's sponsor faces in random order.
/// </summary>
public class MatchboardInformationBoardGUI : MonoBehaviour
{
    public List<Image> SponsorSlots;
    public Image LeftActionSlot, RightActionSlot;

    // Start is called before the first frame update
    void Start()
    {
        var sponsManager = GameManager.Instance.SponsorMgr;
        var sponsorSprites = new List<Sprite>();
        var rnd = new System.Random();
        // With no sponsors the slots keep their default sprites.
        if (sponsManager.AllUserSponsors != null && sponsManager.AllUserSponsors.Count > 0)
        {
            // Put all Sponsor images in a pool for shuffling
            foreach (var sponsor in sponsManager.AllUserSponsors.Values)
            {
                foreach (var singleSponsor in sponsor)
                {
                    sponsorSprites.Add(singleSponsor.FaceID);
                }
            }
            // shuffle and then put into sponsor slots
            var faces = sponsorSprites.OrderBy(item => rnd.Next()).ToList();
            // Extra sponsors beyond the slot count are dropped; extra slots keep their default
            // sprite.
            int iterations = Mathf.Min(faces.Count, SponsorSlots.Count);
            for (int i = 0; i < iterations; i++)
            {
                SponsorSlots[i].overrideSprite = faces[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
