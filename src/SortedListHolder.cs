/*
 * Builds two strength-ordered lookups once at startup, from the clubs and countries in
 * GameManager.Instance.Data. Start fills the kicker lists for each club first, then the club lists
 * for each league, and logs how long each fill took. Both dictionaries are only added to and never
 * cleared, so calling a fill method a second time would make Dictionary.Add throw on an existing
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SortedListHolder : MonoBehaviour
{
    void Start()
    {
        FillKickersByStrength();
        FillLeaguesByStrength();
    }

    //since Kickers are sorted by Name only atm, we need to add strength sorting at runtime
    //one time here instead of multiple sortings in multiple UIs
    public Dictionary<Club, List<Kicker>> ClubKickersByStrength = new Dictionary<Club, List<Kicker>>();


    /// <summary>
    /// Keyed by the pair of country and league type, giving one entry per league in each country.
    /// </summary>
    public Dictionary<KeyValuePair<Country, RulesStore.LeagueID>, List<Club>> LeagueClubsByStrength = new Dictionary<KeyValuePair<Country, RulesStore.LeagueID>, List<Club>>();

    private void FillLeaguesByStrength()
    {
        StopWatchHelper stopWatchHelper = new StopWatchHelper();
        stopWatchHelper.StartStopwatch();
        foreach (var country in GameManager.Instance.Data.Countries)
        {
            for (int i = 0, k = country.Value.leagues.Length; i < k; i++)
            {
                KeyValuePair<Country, RulesStore.LeagueID> keyValuePair = new KeyValuePair<Country, RulesStore.LeagueID>(country.Value, country.Value.leagues[i].Type);
                LeagueClubsByStrength.Add(keyValuePair, new List<Club>());
                // OrderBy sorts ascending, so the club with the lowest top strength comes first.
                // This list replaces the empty one added on the line above.
                List<Club> leagueClubsList = country.Value.leagues[i].Group.OrderBy(x => Utils.ClubHelper.GetTopStrengthOfClub(x)).ToList();
                LeagueClubsByStrength[keyValuePair] = leagueClubsList;
            }
        }
        Debug.Log(stopWatchHelper.EndStopwatch("Creating the League Club List and sorting took ms: "));
    }

    void FillKickersByStrength()
    {
        StopWatchHelper stopWatchHelper = new StopWatchHelper();
        stopWatchHelper.StartStopwatch();
        foreach (var clubData in GameManager.Instance.Data.Clubs)
        {
            List<Kicker> kickerList = ListOrderers.Kickers.GetOrderedList(clubData.Value.Kickers, ListOrderers.Kickers.OrderAttribute.Strength, false);
            ClubKickersByStrength.Add(clubData.Value, kickerList);
        }
        Debug.Log(stopWatchHelper.EndStopwatch("Creating the Club Kicker List and sorting took ms: "));

    }


}
