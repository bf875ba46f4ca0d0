/*
 * Chooses which players of the two clubs take part in a match-engine action, weighting each
 * candidate by how often their recent run positions fall on a target position. Text delimiters of
 * an action map to indices, the first two letters of the action's TextID map to a position, and
 * GetKickerFromTeam draws a player from the on-field squad by cumulative weight. Each weighted or
 * fallback pick is stored in _blockedKickersPerTeam, so that club's next draw skips that player,
 * and InitializeLists must register both clubs before any draw. When no player qualifies, the
 * search widens to positions within _positionDistanceLimit of the target and finally to any
 * non-blocked outfield player in random order. Trait rules narrow the pool according to the
 * outcome of the latest action.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ME_KickerPositionModule
{
    private MatchEngineProcessor _mep;
    
    /// <summary>
    /// Holds the last player picked for each club, with null meaning nobody is blocked yet. Both
    /// clubs must be keys before a pick: the yellow-card paths read the indexer directly, and a
    /// missing key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<MatchClubCache,MatchKickerCache> _blockedKickersPerTeam = new Dictionary<MatchClubCache,MatchKickerCache>();
    
        
    /// <summary>
    /// Scratch slot for the player returned by a fallback search. It is cleared at the start of
    /// each pick and is not read elsewhere.
    /// </summary>
    private MatchKickerCache _fallBackKicker; 
    /// <summary>
    /// Trait lists are read once from the config in the constructor. The items are, in order: foul
    /// traits, yellow-card traits, injury traits, traits for the pool's own goal and traits for an
    /// opponent goal.
    /// </summary>
    private ((List<KickerTrait>, List<MoraleKickerTrait>), (List<KickerTrait>, List<MoraleKickerTrait>),List<KickerTrait>,List<KickerTrait>,List<KickerTrait>) _traitObj;
    private (List<KickerTrait>, List<MoraleKickerTrait>) _foulTraits;
    private (List<KickerTrait>, List<MoraleKickerTrait>) _yellowCardTraits;
    private List<KickerTrait> _InjuryTraits;
    private List<KickerTrait> _goalTraits;
    private List<KickerTrait> _opponentGoalTraits;
    
    /// <summary>
    /// These are set by RemoveOrAddTraitKickers from the current action and reset to null at the
    /// start of each call. Only the one matching the action type is non-null afterwards.
    /// </summary>
    private GoalChanceRecord _goalChance;
    private FoulRecord _foul;
    private InjuryRecord _injury;

    /// <summary>
    /// Two positions count as neighbours only when their distance is strictly below this value.
    /// </summary>
    private int _positionDistanceLimit = 12;



    /// <summary>
    /// Each row is {x, y, position enum value}. The third column is matched against (int)position
    /// to find a position's coordinates. Distances are measured between the first two columns.
    /// </summary>
    private int[,] attackingPositionLocations = new int[,] {
        {0,0,14}, {0,10,15}, {0,20,16},
        {5,10,12},
        {10,0,8},{12,10,9},{10,20,10},
        {15,10,6},
        {20,0,2},{20,10,3},{20,20,4}
    };
    /// <summary>
    /// This table has the same row layout as the attacking one. It gives the second point of a
    /// distance when neighbouring defender positions are searched.
    /// </summary>
    private int[,] defendingPositionLocations = new int[,] {
        {0,0,4}, {0,10,3}, {0,20,2},
        {5,10,6},
        {10,0,10},{12,10,9},{10,20,8},
        {17,10,12},
        {20,0,16},{25,10,15},{20,20,14}
    };
    
    /// <summary>
    /// Trait lists are split out of the config tuple here, so every later pick reuses the same
    /// lists.
    /// </summary>
    public ME_KickerPositionModule (MatchEngineProcessor mep) {
        _mep = mep;
        _traitObj = _mep.ProbabilityConfigs.KickerTraitsConfig.GetKickerSelectionTraits();
        _foulTraits = _traitObj.Item1;
        _yellowCardTraits = _traitObj.Item2;
        _InjuryTraits = _traitObj.Item3;
        _goalTraits = _traitObj.Item4;
        _opponentGoalTraits = _traitObj.Item5;
    }

    /// <summary>
    /// Appends one player to actionCache.InvolvedKickers for every match between a requested
    /// delimiter and the configured delimiter list, in the order of kickerDelimiter. The index of
    /// the match decides the club and position. currentHits[0] controls the trait rules for the
    /// ball-possessing club and currentHits[1] those for the defending club.
    /// </summary>
    public void SetChanceKicker(ME_ActionModule actionCache, List<string> kickerDelimiter, MatchClubCache ballPossessingTeam, MatchClubCache defendingTeam, bool[] currentHits)
    {
        List<string> kickerPositions = _mep.TextModeNodesConfig.GetTextDelimiter();

        foreach (string delimiter in kickerDelimiter)
        {
            for (int i = 0; i < kickerPositions.Count; i++)
            {
                // If a delimiter appears more than once in the configured list, a player is added
                // for each occurrence.
                if (delimiter == kickerPositions[i])
                {
                    actionCache.InvolvedKickers.Add(GetKickerByPosition(i, ballPossessingTeam, defendingTeam, actionCache, currentHits));
                }
            }
        }
    }

    /// <summary>
    /// Gathers every position within the distance limit of the ball carrier's position and picks
    /// one of them uniformly. The player then comes from the yellow-card path, which excludes
    /// booked players, or from the normal path, which has the trait rules on by default.
    /// </summary>
    public MatchKickerCache SetTacklingKicker(Kicker.NewPositions ballPossessingPosition, MatchClubCache tacklingClub, bool isForYellow)
    {
        List<Kicker.NewPositions> possiblePositions = new List<Kicker.NewPositions>();
        // The ball position is looked up in the attacking table and each candidate in the
        // defending table.
        GetNearestDefPositions(ballPossessingPosition, possiblePositions);
        
        if (isForYellow)
        {
            return GetKickerForYellowCardFromTeam(possiblePositions[UnityEngine.Random.Range(0,possiblePositions.Count)], tacklingClub);
        }
        else
        {
            return GetKickerFromTeam(possiblePositions[UnityEngine.Random.Range(0,possiblePositions.Count)], tacklingClub);
        }
    }

    /// <summary>
    /// Picks a position uniformly from the configured position keys and returns it together with a
    /// player drawn for it. The trait rules apply, because isFinalNodeKicker keeps its default of
    /// true.
    /// </summary>
    public (MatchKickerCache,Kicker.NewPositions) SetKickerOnRandomPosition(MatchClubCache club)
    {
        //Set Random Position using the PositionToPositionString Keys
        List<Kicker.NewPositions> positionKeys = _mep.TextModeNodesConfig.PositionToPositionString.Keys.ToList();
        Kicker.NewPositions randomPosition = positionKeys[Random.Range(0,positionKeys.Count)];
        return (GetKickerFromTeam(randomPosition, club), randomPosition);
    }

    /// <summary>
    /// Unlike SetChanceKicker, no player is drawn here. "%1" adds the given ball carrier and "%6"
    /// adds the given tackler. Any other delimiter is ignored, even when it appears in the
    /// configured list.
    /// </summary>
    public void AddFoulKickersToInvolvedKickers(ME_ActionModule action, List<string> kickerDelimiter, MatchKickerCache ballPossessingKicker, MatchKickerCache tacklingKicker)
    {
        List<string> kickerPositions = _mep.TextModeNodesConfig.GetTextDelimiter();

        foreach (string delimiter in kickerDelimiter)
        {
            for (int i = 0; i < kickerPositions.Count; i++)
            {
                if (delimiter == kickerPositions[i])
                {
                    if (delimiter == "%1")
                    {
                        action.InvolvedKickers.Add(ballPossessingKicker);
                    }
                    else if (delimiter == "%6")
                    {
                        action.InvolvedKickers.Add(tacklingKicker);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Must run with both clubs before any pick, because the selection methods read
    /// _blockedKickersPerTeam per club. Passing the same club twice makes Add throw on the
    /// duplicate key.
    /// </summary>
    public void InitializeLists(MatchClubCache attackingTeam, MatchClubCache defendingTeam)
    {
        // Clearing the map also lifts the previous blocks, so the first pick for each club can
        // choose anyone.
        _blockedKickersPerTeam.Clear();
        _blockedKickersPerTeam.Add(attackingTeam,null);
        _blockedKickersPerTeam.Add(defendingTeam,null);
    }

    /// <summary>
    /// Picks uniformly among on-field players of the tackling club with exactly one yellow card. If
    /// there are none, it throws instead of returning null.
    /// </summary>
    public MatchKickerCache GetKickerForYellowRedCards(MatchClubCache tacklingTeam)
    {
        List<MatchKickerCache> possibleKickers = new List<MatchKickerCache>();
        foreach (MatchKickerCache kicker in tacklingTeam.KickersOnField.Values)
        {
            if (kicker.YellowCards == 1)
            {
                possibleKickers.Add(kicker);
            }
        }

        if (possibleKickers.Count > 0)
        {
            return possibleKickers[Random.Range(0,possibleKickers.Count)];
        }

        throw new System.Exception("No Kickers with only one Yellow Card - Team: " + tacklingTeam.Club.Name +" At Slot: " + _mep.CurrentActionSlot);
    }

    #region Main Selection
    /// <summary>
    /// Delimiter indices 0 to 4 select from the ball-possessing club and indices 5 and up from the
    /// defending club. Each side passes its own entry of currentHits as the trait-rule switch.
    /// </summary>
    private MatchKickerCache GetKickerByPosition(int delimiterIndex, MatchClubCache ballPossessingTeam, MatchClubCache defendingTeam, ME_ActionModule actionCache, bool[] currentHits)
    {
        if (delimiterIndex < 5)
        {
            Kicker.NewPositions position = GetClusterByTextID(actionCache.TextID, true, delimiterIndex);
            MatchKickerCache kicker = GetKickerFromTeam(position, ballPossessingTeam, currentHits[0]);

            Debug.Log("SelectedKicker: " + kicker.Kicker.LastName + " with nominal position of: " + kicker.CurrentPosition + " For Pos: " + position);
            return kicker;
        }
        else if (delimiterIndex >= 5)
        {
            Kicker.NewPositions position2 = GetClusterByTextID(actionCache.TextID, false, delimiterIndex);
            MatchKickerCache kicker2 = GetKickerFromTeam(position2, defendingTeam, currentHits[1]);

            Debug.Log("SelectedKicker: " + kicker2.Kicker.LastName + " with nominal position of: " + kicker2.CurrentPosition + " For Pos: " + position2);
            return kicker2;
        }
        else
        {
            throw new System.Exception("No Kicker Found.");
        }

    }

    /// <summary>
    /// Returns the position the player is drawn for. The ball-possessing side gets the mapped
    /// position itself. The defending side gets the goalkeeper for delimiter index 10, or otherwise
    /// a random neighbouring defender position.
    /// </summary>
    private Kicker.NewPositions GetClusterByTextID(string textID, bool ballPossessingTeam, int delimiterIndex)
    {
        // Substring throws if textID is shorter than two characters, and an unknown prefix throws
        // from the switch default.
        string foulAbriv = textID.Substring(0,2);
        List<Kicker.NewPositions> possiblePositions = new List<Kicker.NewPositions>();
        // For "AT", Random.Range(0,3) returns 0, 1 or 2, giving LB, RB or CB with equal chance,
        // except at delimiter index 10, which gives GK.
        Kicker.NewPositions position = foulAbriv switch
        {
            "LA" => Kicker.NewPositions.LW,
            "LM" => Kicker.NewPositions.LM,
            "RA" => Kicker.NewPositions.RW,
            "RM" => Kicker.NewPositions.RM,
            "MS" => Kicker.NewPositions.CF,
            "OM" => Kicker.NewPositions.CAM,
            "ZM" => Kicker.NewPositions.CM,
            "DM" => Kicker.NewPositions.CDM,
            "LV" => Kicker.NewPositions.LB,
            "IV" => Kicker.NewPositions.CB,
            "RV" => Kicker.NewPositions.RB,
            "AT" => delimiterIndex != 10 ? UnityEngine.Random.Range(0,3) switch {
                2 => Kicker.NewPositions.CB,
                1 => Kicker.NewPositions.RB,
                _ => Kicker.NewPositions.LB
            } : Kicker.NewPositions.GK,
            _ => throw new System.Exception("Position does not exist! " + foulAbriv)
        };

        // The "AT" result is returned as it is for both clubs, so the neighbour search below never
        // applies to it.
        if (foulAbriv == "AT")
        {
            return position;
        }

        if (ballPossessingTeam)
        {
            return position;
        }
        else
        {
            if (delimiterIndex == 10)
            {
                return Kicker.NewPositions.GK;
            }
            else
            {
                // For example, if the mapped position sits at (0,0) in the attacking table, every
                // position whose defending-table row lies less than 12 units away is a candidate.
                // One of them is chosen uniformly.
                GetNearestDefPositions(position, possiblePositions);
                position = possiblePositions[Random.Range(0,possiblePositions.Count)];
                return position;
            }
        }
    }

    /// <summary>
    /// Weighted draw: each eligible player gets a weight equal to their recent attendance on the
    /// position, and a random number from 1 to the total picks the first player whose cumulative
    /// bound reaches it. Except for the goalkeeper shortcut, the chosen player becomes the club's
    /// blocked player.
    /// </summary>
    private MatchKickerCache GetKickerFromTeam(Kicker.NewPositions position, MatchClubCache matchClub, bool isFinalNodeKicker = true)
    {
        // The goalkeeper is returned directly, without a draw and without updating the blocked
        // player.
        if (position == Kicker.NewPositions.GK)
        {
            return matchClub.Goalkeeper;
        }

        // Positions arrive in home orientation. For the away club they are translated through
        // CellPositionsHomeToAway before attendance is counted.
        if (matchClub == _mep.LiveMatchDataHandler.Away)
        {
            position = _mep.TextModeNodesConfig.CellPositionsHomeToAway[position];
        }

        Dictionary<MatchKickerCache, int> consideredKickers = new Dictionary<MatchKickerCache, int>();
        Dictionary<MatchKickerCache, int> endIndices = new Dictionary<MatchKickerCache, int>();
        int end = 0;
        _fallBackKicker = null;
        
        foreach (var kicker in matchClub.KickersOnField.Values)
        {
            var count = ReturnKickerAttendanceOnPosition(position, kicker);
            
            // A player whose club is not a registered key is skipped, which keeps the indexer read
            // below from throwing.
            if (!(_blockedKickersPerTeam.ContainsKey(kicker.MatchTeam)))
            {
                Debug.LogError("TODO Dana : MatchKicker has different club. probably has to to with lend kickers, but could not be reproduced by Milo or me. Savegame was from external user - This is a workaround to remove the blocker");
                continue;
            }
            
            // A count of 0 excludes the player, as does being the team's last pick.
            // consideredKickers maps each remaining player to their count and endIndices to a
            // cumulative upper bound. For example, counts 3, 1 and 4 give bounds 3, 4 and 8.
            if (count > 0 && _blockedKickersPerTeam[kicker.MatchTeam] != kicker)
            {

                if (!consideredKickers.ContainsKey(kicker))
                {
                    consideredKickers.Add(kicker, count);
                    end += consideredKickers[kicker];
                    endIndices.Add(kicker, end);
                }
                else
                {
                    Debug.LogError($"'{this.GetType()}'.GetKickerFromTeam() - Kicker '{kicker.Kicker.GetFullFormattedName()}' already added to consideredKickers and endIndices!");
                }
            }
        }

        // Trait rules only narrow the pool for the final node of an action. They read
        // _mep.LatestAction, so that field must already describe the current event. They take
        // players out of the counts, and the bounds are built again from the players left.
        if (isFinalNodeKicker)
        {
            RemoveOrAddTraitKickers(consideredKickers, _mep.LatestAction, ref end);
            int bound = 0;
            endIndices = consideredKickers.ToDictionary(entry => entry.Key, entry => bound += entry.Value);
        }

        // Unity's integer Random.Range excludes its maximum, so this yields 1 to end inclusive.
        // With bounds 3, 4 and 8, a roll of 4 selects the second player. With an empty pool, end
        // is 0 and the call returns 1.
        int randomIndex = Random.Range(1, end + 1);

        // The last bound equals end, so any non-empty pool returns inside this loop.
        foreach (var kicker in endIndices)
        {
            if (randomIndex <= kicker.Value)
            {
                _blockedKickersPerTeam[kicker.Key.MatchTeam] = kicker.Key;
                return kicker.Key;
            }
        }
        
        // This is reached when no player had attendance on the position or all were blocked. The
        // fallback searches neighbouring positions instead.
        if (endIndices.Count < 1)
        {
            _fallBackKicker = GetFallbackKicker(position, matchClub);
            Debug.Log("FallbackUsed: " + _fallBackKicker.Kicker.LastName);

            _blockedKickersPerTeam[_fallBackKicker.MatchTeam] = _fallBackKicker;
            return _fallBackKicker;
        }
        throw new System.Exception("Kicker could not be determined");
    }

    /// <summary>
    /// Applies trait rules to the pool of counts. "Hit" players are taken out. If any player is
    /// marked "reset", only the reset players stay. Both steps run only while the pool stays larger
    /// than the marked list. endIndex is reduced by the stored value of each player removed.
    /// </summary>
    private void RemoveOrAddTraitKickers(Dictionary<MatchKickerCache, int> eligableKickers, ME_Action action, ref int endIndex)
    {
        // Players can match several traits and be added more than once, so both lists are
        // de-duplicated after the switch.
        List<MatchKickerCache> hitKickers = new List<MatchKickerCache>();
        List<MatchKickerCache> resetKickers = new List<MatchKickerCache>();
        _goalChance = null;
        _foul = null;
        _injury = null;

        // The pool's players all come from one club. Which list a matching trait puts a player
        // into depends on the action type, its result and whether the player belongs to the
        // action's team.
        switch (action)
        {
            // Only a scored goal applies traits. A missed chance leaves the pool unchanged.
            case GoalChanceRecord:
                _goalChance = action as GoalChanceRecord;
                if (_goalChance.ResultIsGoal)
                {
                    foreach (MatchKickerCache keyValuePair in eligableKickers.Keys)
                    {
                        foreach (KickerTraitObject t in keyValuePair.Kicker.Traits)
                        {
                            
                            List<KickerTrait> traitList;
                            // The first key's club stands for the whole pool. For the scoring
                            // club, good goal traits keep a player and bad ones remove them. For
                            // the other club, opponent-goal traits work the other way round.
                            if (_goalChance.Team == eligableKickers.Keys.First().MatchTeam)
                            {
                                traitList = _goalTraits;
                            }
                            else
                            {
                                traitList = _opponentGoalTraits;
                            }


                            foreach (KickerTrait trait in traitList)
                            {
                                if (t.NameLocaKey == trait.LocaKey)
                                {
                                    if (traitList == _goalTraits)
                                    {
                                        if (trait.IsGoodTrait)
                                        {
                                            resetKickers.Add(keyValuePair);
                                        }
                                        else
                                        {
                                            hitKickers.Add(keyValuePair);
                                        }
                                    }
                                    else
                                    {
                                        if (!trait.IsGoodTrait)
                                        {
                                            resetKickers.Add(keyValuePair);
                                        }
                                        else
                                        {
                                            hitKickers.Add(keyValuePair);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
                break;
            case FoulRecord:
                Debug.Log("FoulRecordCount");
                _foul = action as FoulRecord;
                // Without an injury, the yellow-card lists apply if the foul gave a yellow card,
                // and the plain foul lists otherwise. With an injury, the injury list applies.
                if (!_foul.ResultIsInjury)
                {
                    foreach (MatchKickerCache keyValuePair in eligableKickers.Keys)
                    {
                        foreach (KickerTraitObject t in keyValuePair.Kicker.Traits)
                        {
                            (List<KickerTrait>, List<MoraleKickerTrait>) traitList = _foul.ResultIsYellowCard ? _yellowCardTraits : _foulTraits;

                            foreach (KickerTrait trait in traitList.Item1)
                            {
                                if (t.NameLocaKey == trait.LocaKey)
                                {
                                    DebugHitTraits(keyValuePair, trait.Name, action);
                                    // "SlyFox" keeps a player who is not on the fouling team.
                                    // Other basic traits only act on the fouling team's players,
                                    // where a good trait removes the player and a bad one keeps
                                    // them.
                                    if (trait.Name == "SlyFox" && _foul.Team != keyValuePair.MatchTeam)
                                    {
                                        resetKickers.Add(keyValuePair);
                                    }
                                    else if(_foul.Team == keyValuePair.MatchTeam)
                                    {
                                        if (trait.IsGoodTrait)
                                        {
                                            hitKickers.Add(keyValuePair);
                                        }
                                        else
                                        {
                                            resetKickers.Add(keyValuePair);
                                        }
                                    }
                                }
                            }

                            // Morale traits act only on players of the fouling team: good removes
                            // the player and bad keeps them.
                            foreach (MoraleKickerTrait trait in traitList.Item2)
                            {
                                if (t.NameLocaKey == trait.LocaKey)
                                {
                                    DebugHitTraits(keyValuePair, trait.Name, action);

                                    if (_foul.Team == keyValuePair.MatchTeam)
                                    {
                                        if (trait.IsGoodTrait)
                                        {
                                            hitKickers.Add(keyValuePair);
                                        }
                                        else
                                        {
                                            resetKickers.Add(keyValuePair);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Here only players outside the fouling team are affected: a bad injury trait
                    // removes the player and a good one keeps them.
                    foreach (MatchKickerCache keyValuePair in eligableKickers.Keys)
                    {
                        foreach (KickerTraitObject t in keyValuePair.Kicker.Traits)
                        {

                            List<KickerTrait> traitList = _InjuryTraits;

                            foreach (KickerTrait trait in traitList)
                            {
                                if (t.NameLocaKey == trait.LocaKey)
                                {
                                    DebugHitTraits(keyValuePair, trait.Name, action);

                                    if (_foul.Team != keyValuePair.MatchTeam)
                                    {
                                        if (!trait.IsGoodTrait)
                                        {
                                            hitKickers.Add(keyValuePair);
                                        }
                                        else
                                        {
                                            resetKickers.Add(keyValuePair);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // A standalone injury affects only players of the injured team: good traits remove the
            // player and bad traits keep them.
            case InjuryRecord:
                _injury = action as InjuryRecord;
                foreach (MatchKickerCache keyValuePair in eligableKickers.Keys)
                {
                    foreach (KickerTraitObject t in keyValuePair.Kicker.Traits)
                    {

                        List<KickerTrait> traitList = _InjuryTraits;
                        
                        foreach (KickerTrait trait in traitList)
                        {
                            if (t.NameLocaKey == trait.LocaKey)
                            {
                                DebugHitTraits(keyValuePair, trait.Name, action);
                                if (_injury.Team == keyValuePair.MatchTeam)
                                {
                                    if (trait.IsGoodTrait)
                                    {
                                        hitKickers.Add(keyValuePair);
                                    }
                                    else
                                    {
                                        resetKickers.Add(keyValuePair);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            default:
                throw new System.Exception("The Type " + action.GetType() + " is not a viable type.");
        }

        hitKickers = hitKickers.Distinct().ToList();
        resetKickers = resetKickers.Distinct().ToList();
        // For example, with a pool A=2, B=1, C=3 (end 6) and hits [B], B is removed and end
        // becomes 5. If all three were hit, nothing would be removed, because the pool must stay
        // larger than the list.
        if (hitKickers.Count > 0 && eligableKickers.Count > hitKickers.Count)
        {
            for (int i = hitKickers.Count - 1; i >= 0; i--)
            {
                endIndex = endIndex - eligableKickers[hitKickers[i]];
                eligableKickers.Remove(hitKickers[i]);
            }
        }

        // Continuing the example, resets [C] on the pool A, C keep only C, and end drops from 5 to
        // 3. A reset list as large as the pool leaves the pool as it is.
        if (resetKickers.Count > 0 && eligableKickers.Count > resetKickers.Count)
        {

            List<MatchKickerCache> list = eligableKickers.Keys.ToList();
            
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (!resetKickers.Contains(list[i]))
                {
                    endIndex = endIndex - eligableKickers[list[i]];
                    eligableKickers.Remove(list[i]);
                }
            }
        }
    }

    private void DebugHitTraits(MatchKickerCache kicker, string traitName, ME_Action action)
    {
    }

    /// <summary>
    /// Counts how many of the newest run positions, at most 12, have this position as their cell
    /// group. The result ranges from 0 to 12. With 5 recorded entries, all 5 are checked.
    /// </summary>
    private int ReturnKickerAttendanceOnPosition(Kicker.NewPositions positionToCheck, MatchKickerCache matchKicker)
    {
        int attendence = 0;
        // A player currently in goal always scores 0, so goalkeepers never enter a weighted pool.
        if (matchKicker.CurrentPosition == Kicker.NewPositions.GK) return 0;

        int positionCount = matchKicker.RunPositions.Count;
        int limit = positionCount < 12 ? positionCount : 12;

        for (int i = 0; i < limit; i++)
        {
            if (matchKicker.RunPositions[positionCount - 1 - i].CellGroup == positionToCheck) attendence++;
        }
        return attendence;
    }

    /// <summary>
    /// Walks the neighbouring positions from nearest to farthest, and the target itself comes first
    /// at distance 0. Players with attendance on each cell are added to one growing pool, and a
    /// draw follows each cell. The first cell that leaves the pool non-empty decides.
    /// </summary>
    private MatchKickerCache GetFallbackKicker(Kicker.NewPositions unmannedPosition, MatchClubCache matchClub)
    {
        Dictionary<Kicker.NewPositions, float> sortedPossiblePositions = GetSortedNearestPositions(unmannedPosition, matchClub);
        Dictionary<MatchKickerCache, int> consideredKickers = new Dictionary<MatchKickerCache, int>();
        int end = 0;
        foreach (var cell in sortedPossiblePositions.OrderBy(entry => entry.Value))
        {
            foreach (var kicker in matchClub.KickersOnField.Values)
            {
                int count = ReturnKickerAttendanceOnPosition(cell.Key, kicker);

                if (!(_blockedKickersPerTeam.ContainsKey(kicker.MatchTeam)))
                {
                    Debug.LogError("TODO Dana : MatchKicker has different club. probably has to to with lend kickers, but could not be reproduced by Milo or me. Savegame was from external user - This is a workaround to remove the blocker");
                    continue;
                }
                
                // Unlike GetKickerFromTeam, the stored value is already the cumulative bound, so
                // the draw compares against it directly.
                if (count > 0 && _blockedKickersPerTeam[kicker.MatchTeam] != kicker)
                {
                    if (!consideredKickers.ContainsKey(kicker))
                    {
                        end = end + count;
                        consideredKickers.Add(kicker, end);
                    }
                    else
                    {
                        Debug.LogError($"'{this.GetType()}'.GetFallbackKicker() - Kicker '{kicker.Kicker.GetFullFormattedName()}' already added to endIndices!");
                    }
                }
            }

            // While the pool is still empty, end is 0, the roll is 1, nothing matches, and the
            // loop moves on to the next cell.
            int randomIndex = Random.Range(1, end + 1);
            foreach (var kicker in consideredKickers)
            {
                if (randomIndex <= kicker.Value)
                {
                    _blockedKickersPerTeam[kicker.Key.MatchTeam] = kicker.Key;
                    return kicker.Key;
                }
            }
        }

        // As a last resort, the first lineup player in random order who is neither blocked nor the
        // club's goalkeeper is chosen. If every player is excluded, the method throws.
        foreach (MatchKickerCache kicker in matchClub.GetLineUpInRandomOrder())
        {
            if (!(_blockedKickersPerTeam.ContainsKey(kicker.MatchTeam)))
            {
                Debug.LogError("TODO Dana : MatchKicker has different club. probably has to to with lend kickers, but could not be reproduced by Milo or me. Savegame was from external user - This is a workaround to remove the blocker");
                continue;
            }
            
            if (kicker != _blockedKickersPerTeam[kicker.MatchTeam] && kicker != matchClub.Goalkeeper)
            {
                Debug.Log("Random Fallback Kicker used: " + kicker.Kicker.LastName);
                _blockedKickersPerTeam[kicker.MatchTeam] = kicker;
                return kicker;
            }
        }

        throw new System.Exception("No Fallback Kicker found!");
    }

    #endregion
    #region Defender
    private void GetNearestDefPositions(Kicker.NewPositions ballPossessingPosition, List<Kicker.NewPositions> possiblePositions)
    {
        foreach (Kicker.NewPositions position in _mep.TextModeNodesConfig.PositionToPositionString.Keys)
        {
            float dist = GetDistanceBetweenPositions(ballPossessingPosition, position, true);
            // Appends to the caller's list instead of replacing it. If nothing lies within range,
            // the list stays empty.
            if (dist < _positionDistanceLimit)
            {
                possiblePositions.Add(position);
            }
        }
    }
    #endregion
    #region Fallback

    /// <summary>
    /// Returns the positions within range together with their distances, using the attacking table
    /// for both points. The result is not ordered here; the callers sort it by distance.
    /// </summary>
    private Dictionary<Kicker.NewPositions, float> GetSortedNearestPositions(Kicker.NewPositions unmannedPosition, MatchClubCache matchClub)
    {
        Dictionary<Kicker.NewPositions, float> possiblePositions = new Dictionary<Kicker.NewPositions, float>();

        foreach (Kicker.NewPositions position in _mep.TextModeNodesConfig.PositionToPositionString.Keys)
        {
            float dist = GetDistanceBetweenPositions(unmannedPosition, position, false);
            if(dist < _positionDistanceLimit)
            {
                possiblePositions.Add(position, dist);
            }
        }

        return possiblePositions;
    }

    #endregion

    /// <summary>
    /// Euclidean distance between the x and y columns. For example, (5,10) to (0,0) is about 11.18
    /// and counts as near, while (0,0) to (12,10) is about 15.62 and does not.
    /// </summary>
    private float GetDistanceBetweenPositions(Kicker.NewPositions pos1, Kicker.NewPositions pos2, bool isSearchingDefender)
    {
        int[] loc1 = GetPositionLocationInAttackArray(pos1);
        // pos1 always uses the attacking table. pos2 uses the defending table only when
        // neighbouring defenders are searched.
        int[] loc2 = isSearchingDefender ? GetPositionLocationInDefenceArray(pos2) : GetPositionLocationInAttackArray(pos2);
        Vector2Int vector1 = new Vector2Int(loc1[0], loc1[1]);
        Vector2Int vector2 = new Vector2Int(loc2[0], loc2[1]);
        return Vector2Int.Distance(vector1, vector2);
    }
    
    private int[] GetPositionLocationInAttackArray(Kicker.NewPositions position)
    {
        for (int i = 0; i < attackingPositionLocations.GetLength(0); i++)
        {
            if (attackingPositionLocations[i, 2] == (int)position)
            {
                return new [] { attackingPositionLocations[i, 0], attackingPositionLocations[i, 1], attackingPositionLocations[i, 2]};
            }
        }
        // A position missing from the table comes back as {0,0,0}, so distances are then measured
        // from the point (0,0).
        return new int[3];
    }
    
    private int[] GetPositionLocationInDefenceArray(Kicker.NewPositions position)
    {
        for (int i = 0; i < defendingPositionLocations.GetLength(0); i++)
        {
            if (defendingPositionLocations[i, 2] == (int)position)
            {
                return new [] { defendingPositionLocations[i, 0], defendingPositionLocations[i, 1], defendingPositionLocations[i, 2]};
            }
        }
        return new int[3];
    }

    /// <summary>
    /// Same weighted draw as GetKickerFromTeam, but players with any yellow card are excluded and
    /// the trait rules always apply. There is no check for unregistered clubs, so every player's
    /// club must be a key of the blocked map.
    /// </summary>
    private MatchKickerCache GetKickerForYellowCardFromTeam(Kicker.NewPositions position, MatchClubCache matchClub)
    {
        if (position == Kicker.NewPositions.GK)
        {
            return matchClub.Goalkeeper;
        }

        if (matchClub == _mep.LiveMatchDataHandler.Away)
        {
            position = _mep.TextModeNodesConfig.CellPositionsHomeToAway[position];
        }

        Dictionary<MatchKickerCache, int> consideredKickers = new Dictionary<MatchKickerCache, int>();
        Dictionary<MatchKickerCache, int> endIndices = new Dictionary<MatchKickerCache, int>();
        int end = 0;
        _fallBackKicker = null;
        
        foreach (var kicker in matchClub.KickersOnField.Values)
        {
            var count = ReturnKickerAttendanceOnPosition(position, kicker);
            
            if(count > 0 && _blockedKickersPerTeam[kicker.MatchTeam] != kicker && kicker.YellowCards == 0)
            {

                if (!consideredKickers.ContainsKey(kicker))
                {
                    consideredKickers.Add(kicker, count);
                    end += consideredKickers[kicker];
                    endIndices.Add(kicker, end);
                }
                else
                {
                    Debug.LogError($"'{this.GetType()}'.GetKickerFromTeam() - Kicker '{kicker.Kicker.GetFullFormattedName()}' already added to consideredKickers and endIndices!");
                }
            }
        }
        RemoveOrAddTraitKickers(consideredKickers, _mep.LatestAction, ref end);
        int bound = 0;
        endIndices = consideredKickers.ToDictionary(entry => entry.Key, entry => bound += entry.Value);
        // end has already been reduced by the trait removals, so it equals the last rebuilt bound.
        int randomIndex = Random.Range(1, end + 1);

        foreach (var kicker in endIndices)
        {
            if (randomIndex <= kicker.Value)
            {
                _blockedKickersPerTeam[kicker.Key.MatchTeam] = kicker.Key;
                return kicker.Key;
            }
        }
        if (endIndices.Count < 1)
        {
            _fallBackKicker = GetYellowCardFallbackKicker(position, matchClub);
            Debug.Log("FallbackUsed: " + _fallBackKicker.Kicker.LastName);

            _blockedKickersPerTeam[_fallBackKicker.MatchTeam] = _fallBackKicker;
            return _fallBackKicker;
        }
        throw new System.Exception("Kicker could not be determined");
    }
    /// <summary>
    /// Same nearest-cell search as GetFallbackKicker, with players who have any yellow card left
    /// out of the weighted pool.
    /// </summary>
    private MatchKickerCache GetYellowCardFallbackKicker(Kicker.NewPositions unmannedPosition, MatchClubCache matchClub)
    {
        Dictionary<Kicker.NewPositions, float> sortedPossiblePositions = GetSortedNearestPositions(unmannedPosition, matchClub);
        Dictionary<MatchKickerCache, int> consideredKickers = new Dictionary<MatchKickerCache, int>();
        int end = 0;
        foreach (var cell in sortedPossiblePositions.OrderBy(entry => entry.Value))
        {
            foreach (var kicker in matchClub.KickersOnField.Values)
            {
                int count = ReturnKickerAttendanceOnPosition(cell.Key, kicker);

                if (count > 0 && _blockedKickersPerTeam[kicker.MatchTeam] != kicker && kicker.YellowCards == 0)
                {
                    if (!consideredKickers.ContainsKey(kicker))
                    {
                        end = end + count;
                        consideredKickers.Add(kicker, end);
                    }
                    else
                    {
                        Debug.LogError($"'{this.GetType()}'.GetFallbackKicker() - Kicker '{kicker.Kicker.GetFullFormattedName()}' already added to endIndices!");
                    }
                }
            }

            int randomIndex = Random.Range(1, end + 1);
            foreach (var kicker in consideredKickers)
            {
                if (randomIndex <= kicker.Value)
                {
                    _blockedKickersPerTeam[kicker.Key.MatchTeam] = kicker.Key;
                    return kicker.Key;
                }
            }
        }

        // This last-resort pass only skips the blocked player and the goalkeeper. It does not look
        // at yellow cards, and it reads the blocked map without checking for the club first.
        foreach (MatchKickerCache kicker in matchClub.GetLineUpInRandomOrder())
        {
            if (kicker != _blockedKickersPerTeam[kicker.MatchTeam] && kicker != matchClub.Goalkeeper)
            {
                Debug.Log("Random Fallback Kicker used: " + kicker.Kicker.LastName);
                _blockedKickersPerTeam[kicker.MatchTeam] = kicker;
                return kicker;
            }
        }

        throw new System.Exception("No Fallback Kicker found!");
    }
}
