using System;
using System.Collections.Generic;
using Object = System.Object;
using LeaguesV2;
using UnityEngine;

public class ContestSchedule
{
    //List of matches which will be played on a certain day
    //Int is the LeagueDateCounter
    //List<Match> are the pairings on that day
    //Match has a Hash function if you want to use the pairings as a key for a dictionary as in statistics
    public Dictionary<int, List<IMatch>> PairingsPerDay;

    public ContestSchedule()
    {
        PairingsPerDay = new Dictionary<int, List<IMatch>>();
    }

    public Dictionary<int, List<IMatch>> GetAllPairings()
    {
        return PairingsPerDay;
    }


    /// <summary>
    /// Returns list of matches which are played on the 'currentMatchDay'
    /// </summary>
    /// <param name="currentMatchDay"></param>
    /// <returns></returns>
    public List<IMatch> GetCurrentPairing(int currentMatchDay, int scheduleLimit, List<Club> Group)
    {
        List<IMatch> clubList = null;

        // Past the limit the schedule keeps returning the last scheduled day, so day 40 with limit
        // 34 gives day 34's pairings.
        if (currentMatchDay <= scheduleLimit)
        {
            PairingsPerDay.TryGetValue(currentMatchDay, out clubList);
        }
        else
        {
            PairingsPerDay.TryGetValue(scheduleLimit, out clubList);
        }

        if (clubList == null)
        {
            // A missing day yields null, which callers must handle.
            Debug.Log("Stop");
        }

        return clubList;
    }

    /// <summary>
    /// return the last played matches as the inverted of currentPairing is null in the starting phase
    /// </summary>
    /// <returns></returns>
    public List<IMatch> GetLastPairing(int lastMatchDay, List<Club> Group)
    {
        List<IMatch> clubList = new List<IMatch>();
        // An unknown day returns an empty list, never null.
        if (PairingsPerDay.ContainsKey(lastMatchDay)) {
        PairingsPerDay.TryGetValue(lastMatchDay, out clubList);
        }
        return clubList;
    }

    private List<KeyValuePair<Club, Club>> ConvertToClubReferences(List<KeyValuePair<int, int>> PairingIndices, List<Club> Group)
    {
        List<KeyValuePair<Club, Club>> clubReferences = new List<KeyValuePair<Club, Club>>();

        if (PairingIndices != null)
        {
            foreach (KeyValuePair<int, int> pairing in PairingIndices)
            {
                Club HomeClub = null;
                Club AwayClub = null;

                // A negative index stands for no opponent, leaving that side null.
                if (pairing.Key >= 0)
                {
                    HomeClub = Group[pairing.Key];
                }
                if (pairing.Value >= 0)
                {
                    AwayClub = Group[pairing.Value];
                }

                clubReferences.Add(new KeyValuePair<Club, Club>(HomeClub, AwayClub));
            }
        }

        return clubReferences;
    }
}
