/*
 * General helpers: a null check with a settings-oriented error, creating a GameObject with a
 * component whose public Awake and Start are invoked by reflection, index search and swap on
 * sequences, removing departed players from a lineup, scaling bonuses by building decay, and
 * inclusive date-range tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// These are general C# Extension commands.
/// They can be called by adding using extensions on the top of your file or by calling extensions.xxxxx
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Checks if the object is set and not null or throws an Exception if it is not set.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <param name="Name"></param>
    /// <returns></returns>
    public static T Verify<T>(this T obj, string Name = "")
    {
        if (obj == null)
        {
            throw new Exception(string.Format("No Data set for {0}. Please check, if {0} is populated in GameDesignData under Settings Prefab.", Name));
        }
        // Returning obj lets callers check and assign in one expression.
        return obj;
    }

    public static T CreateObjectAndAddComponent<T>(this T obj, string GameObjectName, GameObject parent) where T : Component
    {
        var NewObject = new GameObject(GameObjectName);
        NewObject.AddComponent<T>();
        NewObject.transform.parent = parent.transform.parent;

        var C = NewObject.GetComponent<T>();
        // GetMethod without binding flags finds only public methods, so a private Awake or Start
        // is not called here.
        var AwakeMethod = typeof(T).GetMethod("Awake");
        var StartMethod = typeof(T).GetMethod("Start");
        if (AwakeMethod != null)
        {
            AwakeMethod.Invoke(C, null);
        }
        if (StartMethod != null)
        {
            StartMethod.Invoke(C, null);
        }

        Debug.Log("HURTIGPFURT");
        return NewObject.GetComponent<T>();
    }

    public static int FindIndex<T>(this IEnumerable<T> list, Predicate<T> finder)
    {
        // Positions count in enumeration order; the first match returns its position, and -1 means
        // none, including for an empty sequence.
        int index = 0;
        foreach (var item in list)
        {
            if(finder.Invoke(item))
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    public static int FindIndex<T>(this IEnumerable<T> list, T obj, IEqualityComparer<T> comparer)
    {
        int index = 0;
        foreach(var item in list)
        {
            if(comparer.Equals(item, obj))
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    public static void Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        // Both indices must be valid for the list; equal indices leave it unchanged.
        T temp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = temp;
    }

    public static void CleanUp(this LineUp lineup, List<Kicker> currentKickerInClub)
    {
        // Pairs are immutable, so a departed player's slot gets a new pair with a null player but
        // the same position, keeping the slot in place.
        List<List<KeyValuePair<Kicker, Vector2>>> lists = lineup.GetAllLists();
        for(int i = 0; i < lists.Count; i++)
        {
            for (int j = 0; j < lists[i].Count; j++)
            {
                if(!currentKickerInClub.Contains(lists[i][j].Key))
                {
                    //player has left the club
                    lists[i][j] = new KeyValuePair<Kicker, Vector2>(null, lists[i][j].Value);
                }
            }
        }
        for (int i = 0; i < lineup.Bench.Count; i++)
        {
            if (!currentKickerInClub.Contains(lineup.Bench[i].Key))
            {
                //player has left the club
                lineup.Bench[i] = new KeyValuePair<Kicker, Vector2>(null, lineup.Bench[i].Value);
            }
        }
        if (!currentKickerInClub.Contains(lineup.Goalkeeper.Key))
        {
            //player has left the club
            lineup.Goalkeeper = new KeyValuePair<Kicker, Vector2>(null, lineup.Goalkeeper.Value);
        }
    }

    public static float GetBuildingDecayBonusReduction(this StadiumSpace.Interior inn, float bonus)
    {
        // Example: decay 0 or 50 gives factor 1 and no reduction; decay 75 gives 0.5, so half the
        // bonus is returned; decay 100 returns the whole bonus.
        float inverseFactorDecayToOne = Mathf.Min(1.0f, 2*((100.0f - inn.Decay) / 100.0f));

        // The result is the part of the bonus lost, not what remains.
        return bonus - bonus * inverseFactorDecayToOne;
    }

    public static float GetBuildingDecayBonusReduction(this StadiumSpace.Building ex, float bonus)
    {
        // Same formula as the Interior overload, applied to building decay.
        float inverseFactorDecayToOne = Mathf.Min(1.0f, 2 * ((100.0f - ex.Decay) / 100.0f));

        return bonus - bonus * inverseFactorDecayToOne;
    }

    public static float GetBuildingDecayBonusReduction(this StadiumSpace.Sector sec, float bonus)
    {
        // Same formula again, for a sector.
        float inverseFactorDecayToOne = Mathf.Min(1.0f, 2 * ((100.0f - sec.Decay) / 100.0f));

        return bonus - bonus * inverseFactorDecayToOne;
    }

    public static bool IsWithinRange(this CalDate cd, CalDate date1, CalDate date2)
    {
        // Equal bounds reduce the range to a single date.
        if (date1 == date2)
            return cd == date1 && true;
        // Bounds may come in either order; they are swapped so date1 is the earlier, and both ends
        // are inclusive.
        if (date1 > date2)
        {
            CalDate tmp = date2;
            date2 = date1;
            date1 = tmp;
        }
        return (cd >= date1) && (cd <= date2);

    }

    public static bool IsWithinRange(this CalDate cd, (CalDate, CalDate) dateRange)
    {
        // The tuple overloads forward to the two-date version, so the same order-independence
        // applies.
        return cd.IsWithinRange(dateRange.Item1, dateRange.Item2);
    }

    public static bool IsWithinRange(this CalDate cd, Tuple<CalDate, CalDate> dateRange)
    {
        return cd.IsWithinRange(dateRange.Item1, dateRange.Item2);
    }

}
