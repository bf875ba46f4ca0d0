/*
 * Groups kickers into dictionaries by position, building fresh lists on each call. Both methods
 * first add an empty list for every enum value from 0 up to a count from LineUpHelper, so every
 * key in that range is present even when no kicker plays there. The cluster grouping derives the
 * cluster from newPosition, and the second grouping uses either newPosition or the position last
 * played in a match.
 */
using System.Collections.Generic;
using Utils;

public static class KickerFilters {

    /// <summary>
    /// Dictionary with all Clusters as key, each has a List with Kickers of that Position
    /// </summary>
    public static Dictionary<Kicker.Positions, List<Kicker>> FilterKickersByPositionCluster(List<Kicker> kickerList) {
        
        Dictionary<Kicker.Positions, List<Kicker>> dict = new Dictionary<Kicker.Positions, List<Kicker>>();

        for (int i = 0; i < LineUpHelper.KickerClusterCount; i++) {
            // Casting 0 to KickerClusterCount - 1 creates the keys; a cluster whose value lies
            // outside that range has no key and the lookups below would throw.
            dict.Add((Kicker.Positions)i, new List<Kicker>());
        }

        for (int i = 0; i < kickerList.Count; i++) {

            // Example: a CDM goes to Midfield; newPosition values not listed below add the kicker
            // nowhere.
            switch (kickerList[i].newPosition) {
                case Kicker.NewPositions.LW:    
                case Kicker.NewPositions.CF:    
                case Kicker.NewPositions.RW:
                    dict[Kicker.Positions.Forward].Add(kickerList[i]); 
                    break;
                
                case Kicker.NewPositions.LWB:   
                case Kicker.NewPositions.CDM:   
                case Kicker.NewPositions.RWB:  
                case Kicker.NewPositions.LM:   
                case Kicker.NewPositions.CM:   
                case Kicker.NewPositions.RM:    
                case Kicker.NewPositions.CAM:
                    dict[Kicker.Positions.Midfield].Add(kickerList[i]);
                    break;  
                
                case Kicker.NewPositions.LB:    
                case Kicker.NewPositions.CB:    
                case Kicker.NewPositions.RB:
                    dict[Kicker.Positions.Defense].Add(kickerList[i]);
                    break;  

                case Kicker.NewPositions.GK:
                    dict[Kicker.Positions.Goalkeeper].Add(kickerList[i]);
                    break;
                
                case Kicker.NewPositions.None:
                    // A kicker without a newPosition falls back to its Position cluster.
                    dict[kickerList[i].Position].Add(kickerList[i]);
                    break;
            }   
        }

        return dict;
    }

    /// <summary>
    /// Dictionary with all NewPositions as key, each has a List with kickers that have that newPosition
    /// </summary>
    public static Dictionary<Kicker.NewPositions, List<Kicker>> FilterKickersByPosition(List<Kicker> kickerList, bool lastPlayedPosition = false) {
        
        Dictionary<Kicker.NewPositions, List<Kicker>> dict = new Dictionary<Kicker.NewPositions, List<Kicker>>(LineUpHelper.KickerNewPositionsCount);

        for (int i = 0; i < LineUpHelper.KickerNewPositionsCount; i++) 
        {
            dict.Add((Kicker.NewPositions)i, new List<Kicker>());
        }
        
        foreach (Kicker kicker in kickerList) 
        {
            if (lastPlayedPosition) {
                // In last-played mode a kicker whose match position is None is left out of every
                // list.
                if (kicker.MatchKicker.CurrentPosition != Kicker.NewPositions.None) 
                {
                    dict[kicker.MatchKicker.CurrentPosition].Add(kicker);
                }
            }
            else {
                // Otherwise every kicker goes under its newPosition.
                dict[kicker.newPosition].Add(kicker);
            }
        }

        return dict;
    }
}
