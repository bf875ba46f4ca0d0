/*
 * Picks sponsor templates by sponsor type. On first use it groups the templates from the game data
 * under each type they list, so a template with several types appears in several lists. A request
 * then draws one template at random from its type's list and adds that template's internal ID to
 * the caller's used set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "new Sponsortype Data", menuName = "Anstoss/Finances/Sponsortype Data")]
public class SponsorTypeData : ScriptableObject
{
    [SerializeField] private List<SponsorTemplate> SponsorTemplates = new List<SponsorTemplate>();
    [SerializeField] private List<ClubStrengthToTemplateRanges> SponsorClubStrengthRanges =
        new List<ClubStrengthToTemplateRanges>();

    private Dictionary<Sponsor.SponsorType, List<SponsorTemplate>> TemplateLibrary =
        new Dictionary<Sponsor.SponsorType, List<SponsorTemplate>>();

    private void FillTemplateLibrary()
    {
        // Enum values are walked by position and each index is cast back to the type; index 0 gets
        // no list.
        TemplateLibrary = new Dictionary<Sponsor.SponsorType, List<SponsorTemplate>>();

        for (int i = 0; i < Enum.GetValues(typeof(Sponsor.SponsorType)).Length; i++)
        {
            if (i != 0)
            {
                TemplateLibrary.Add((Sponsor.SponsorType) i, new List<SponsorTemplate>());

                // A template is added to every type contained in its SponsorshipTypes.
                IEnumerable<SponsorTemplate> list = GameManager.Instance.Data.SponsorTemplates.Values.Where(x => x.SponsorshipTypes.Contains((Sponsor.SponsorType)i));
                TemplateLibrary[(Sponsor.SponsorType) i].AddRange(list);
            }
        }
    }

    public SponsorTemplate GetSponsorTemplate(ref HashSet<int> usedSponsorIDs, int ClubAvgStrength, Sponsor.SponsorType type)
    {
        // Built lazily from the GameManager data on the first request.
        if (TemplateLibrary.Count == 0)
            FillTemplateLibrary();

        // None is rejected before any lookup.
        if (type == Sponsor.SponsorType.None)
            throw new Exception("SponsorTemplate was triggered with undefined Sponsortype");

        List<SponsorTemplate> templateList = FilterSponsorTemplateList(ClubAvgStrength, usedSponsorIDs, type);

        if (templateList.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so every index from 0 to Count-1
            // is equally likely.
            SponsorTemplate template = templateList[UnityEngine.Random.Range(0, templateList.Count)];
            usedSponsorIDs.Add(template.internalID);

            return template;
        }

        // Null means the type has no templates.
        return null;
    }

    private List<SponsorTemplate> FilterSponsorTemplateList(int clubStrength, HashSet<int> blockedIDs, Sponsor.SponsorType type)
    {
        // Returns the cached list itself rather than a copy, so callers share it with the library.
        return TemplateLibrary[type];
    }
}
