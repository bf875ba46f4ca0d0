/*
 * Runs the start-of-game and new-game season setup as Unity coroutines, and offers two static
 * checks used when loading saved data. InitializeKickersAndLeagues resets every kicker and assigns
 * coaches to clubs. Unless statistics are being updated at season end, it also starts a new season
 * in every league. InitializeLeaguesForNewgame does only the season and league part, for a given
 * set of countries. Both loop on the shared finished flag, which the league pass or the season-end
 * branch sets, so each loop body runs once per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LeaguesV2;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;

public class DBDataHelper
{
    private StopWatchHelper sWatch;
    /// <summary>
    /// Set to true by either league pass or by the season-end branch, and never reset. After one
    /// coroutine completes, a later call on the same instance skips its loop body.
    /// </summary>
    private bool finished = false;

    #region Constructor

    public DBDataHelper() { }
    #endregion


    public IEnumerator InitializeKickersAndLeagues(CoreData cData)
    {
        // Every path through the body sets finished, so this loop makes one pass and then ends
        // after a single end-of-frame wait.
        while (finished == false)
        {
            // Kickers and coaches are prepared before the season branch, so they are set up even
            // when statistics are updated at season end.
            InitializeKickerOverClubs(cData);
            InitializeCoachToClub(cData);
            
            
            if (cData.CompData.UpdateStatisticsBySeasonEnd == false)
            {
                cData.CompData.InitializeNewSeason(cData.Countries);
                // Runs after CompData.InitializeNewSeason, which keeps the competition-wide season
                // start ahead of each league's StartNewSeason; this call also sets finished.
                InitializeLeagues(cData);
            }
            else
            {
                finished = true;
            }

            yield return new WaitForEndOfFrame();
        }


    }

    public IEnumerator InitializeLeaguesForNewgame(Dictionary<int, Country> selectableCountries, CompetitionData competitionData)
    {
        // InitializeLeagues sets finished, so the loop runs once with no yield inside it; the
        // single end-of-frame wait comes after the loop.
        while (finished == false)
        {
            competitionData.InitializeNewSeason(selectableCountries);
            
            InitializeLeagues(selectableCountries, competitionData);
        }
        yield return new WaitForEndOfFrame();
    }



    private void InitializeKickerOverClubs(CoreData cData)
    {
        int kickerCount = 0;
        foreach (KeyValuePair<int, Club> club in cData.Clubs)
        {
            if (club.Value == null)
            {
                Debug.Log("<color=red> Why is there an Empty Club? </color>");
                continue;
            }

            foreach (Kicker kicker in club.Value.Kickers)
            {
                if (kicker == null)
                {
                    Debug.Log("<color=red> Why is there an empty Kicker?</color>");
                    continue;
                }
                // Every argument is -1. Each non-null kicker in each non-null club gets the same
                // call, and the count only feeds the log line.
                kicker.Initialize( -1, -1, -1, -1, -1);
                kickerCount++;
            }
        }

        Debug.Log("DBDataHelper: " + kickerCount + " Kickers were initialized max ID: " + cData.NextKickerID);
    }

    private void InitializeLeagues(CoreData cData)
    {
        // While a save game is loading, no league starts a new season, but finished is still set
        // below, so the calling loop ends.
        if (SettingsService.Instance.IsSaveGameLoading == false)
        {
            foreach (var country in cData.Countries)
        {
            if (country.Value == null)
            {
                Debug.LogWarning("Why is there an empty Country?");
                continue;
            }

            if (country.Value != null)
            {
                foreach (var league in country.Value.leagues)
                {
                    if (league == null)
                    {
                        Debug.LogWarning("Why is there an empty League?");
                    }

                    if (league != null)
                    {
                        league.StartNewSeason(cData.CompData);
                    }
                    
                }
            }
        }
        }

        finished = true;
    }

    /// <summary>
    /// Looks up every coach's club by ClubID through the indexer; a coach without a club (ClubID 0,
    /// a manager career's coach before the first contract) is skipped. A player coach overwrites a club that already has a coach; any other coach is set
    /// only on a club with no coach. When two non-player coaches share a club, the outcome depends
    /// on whether setting CoachID also fills Coach.
    /// </summary>
    private void InitializeCoachToClub(CoreData cData)
    {
        foreach (var coach in cData.AvailableCoaches)
        {
            if (coach.Value.ClubID == 0)
                continue;
            if (coach.Value.IsPlayer && cData.Clubs[coach.Value.ClubID].Coach != null)
            {
                cData.Clubs[coach.Value.ClubID].CoachID = coach.Value.ID;
                Debug.Log("DBDataHelper: " + coach.Value.FirstName  + " " + coach.Value.LastName + " " + coach.Value.ClubID);
                Debug.Log("<color=red> DBDataHelper:  CLUB " + cData.Clubs[coach.Value.ClubID].ID + " Name: " + cData.Clubs[coach.Value.ClubID].Name + " overridden Player Coach set.</color>");
            }
            else if (cData.Clubs[coach.Value.ClubID].Coach == null)
            {
                cData.Clubs[coach.Value.ClubID].CoachID = coach.Value.ID;
            }
        }
    }

    /// <summary>
    /// Same league pass as the CoreData overload, but over the given country dictionary and
    /// competition data, with no save-loading check.
    /// </summary>
    private void InitializeLeagues(Dictionary<int, Country> playableCountries, CompetitionData compData)
    {
        foreach (var country in playableCountries)
        {
            if (country.Value == null)
            {
                Debug.LogWarning("Why is there an empty Country?");
                continue;
            }

            if (country.Value != null)
            {
                foreach (var league in country.Value.leagues)
                {
                    if (league == null)
                    {
                        Debug.LogWarning("Why is there an empty League?");
                    }

                    if (league != null)
                    {
                        league.StartNewSeason(compData);
                    }

                }
            }
        }

        finished = true;
    }


    /// <summary>
    ///  Tests if the value is convertible via System.IConvertible.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsTypeConvertible(System.Object value, Type conversionType)
    {
        // it's null -> not convertible
        if (conversionType == null)
        {
            return false;
        }

        // it's null -> not convertible
        if (value == null)
        {
            return false;
        }

        // not IConvertible -> not convertible
        if (!(value is IConvertible))
        {
            // Only the null checks and the IConvertible interface are tested, and conversionType
            // is never compared with the value. A string such as "abc" with target int returns
            // true, yet Convert.ChangeType would then throw. DBNull.Value implements IConvertible,
            // so a database null also passes.
            return false;
        }

        // can be converted
        return true;
    }

    /// <summary>
    ///  Tests if both lists contain the same elements in the same order.
    /// </summary>
    /// <param name="sourceColumnList"></param>
    /// <param name="targetColumnList"></param>
    /// <returns></returns>
    public static bool ContainsAllSaveableData(List<String> sourceColumnList, List<String> targetColumnList)
    {
        // input check
        if (sourceColumnList == null || targetColumnList == null)
        {
            // A null list logs and returns false; two empty lists pass every check and return
            // true.
            Debug.LogError("Error: Can't check saveable data, source/target column list is empty!");
            return false;
        }

        // list length?
        if (sourceColumnList.Count != targetColumnList.Count)
        {
            // get the arraysizes for debug output
            Debug.Log("source count: " + sourceColumnList.Count);
            Debug.Log("target count: " + targetColumnList.Count);
            Debug.LogError("Error: Can't check saveable data, source/target column count does not match!");
            return false;
        }

        // check element-by-element
        for (int i = 0; i < sourceColumnList.Count; i++)
        {
            // The comparison is ordinal and case-sensitive: source ["ID","Name"] against target
            // ["ID","name"] fails at index 1. A null source element throws here.
            if (!sourceColumnList[i].Equals(targetColumnList[i]))
            {
                Debug.LogError("Error: Check saveable data failed: Source column '" + sourceColumnList[i] + "' does not match target column '" + targetColumnList[i] + "'!");
                return false;
            }
        }

        return true;
    }

}
