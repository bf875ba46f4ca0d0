/*
 * Loads a trait probability holder from a JSON file and groups its traits into lists for team
 * morale, self morale, goals, fouls, strength and kicker selection. Most getters clear one of
 * three scratch lists, fill it and return a copy, so returned lists do not change on later calls.
 * GetKickerSelectionTraits instead builds new lists on every call and returns them in a nested
 * tuple. Every getter reads the holder, so it must be loaded or serialized first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KickerTraitsConfig
{
    [SerializeField] private KickerTraitProbabilityHolder _kickerTraitProbabilityHolder;
    private string _jsonFileName = "KickerTraitValues.Json";

    /// <summary>
    /// The morale scratch list serves both morale getters; the foul one serves GetFoulRelatedTraits
    /// and GetRealStrengthTraits.
    /// </summary>
    private List<MoraleKickerTrait> _moraleTraitListCache = new List<MoraleKickerTrait>();
    private List<KickerTrait> _goalTraitListCache = new List<KickerTrait>();
    private List<KickerTrait> _foulTraitListCache = new List<KickerTrait>();

    public KickerTraitProbabilityHolder KickerTraitProbabilityHolder => _kickerTraitProbabilityHolder;

    public void LoadJsonData()
    {
        _kickerTraitProbabilityHolder = ProbabilityConfigSerializationHelper.DeserializeData<KickerTraitProbabilityHolder>(_jsonFileName);
    }

    /// <summary>
    /// Leader, TeamPlayer and Egoist; Egoist also appears in GetSelfAffectingTraits, so one trait
    /// can belong to both groups.
    /// </summary>
    public List<MoraleKickerTrait> GetTeamAffectingTraits()
    {
        _moraleTraitListCache.Clear();
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Leader);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.TeamPlayer);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Egoist);

        return new List<MoraleKickerTrait>(_moraleTraitListCache);
    }

    /// <summary>
    /// Ten traits in a fixed order, overwriting whatever GetTeamAffectingTraits left in the shared
    /// scratch list.
    /// </summary>
    public List<MoraleKickerTrait> GetSelfAffectingTraits()
    {
        _moraleTraitListCache.Clear();
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Sorehead);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Hardworking);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Lazy);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Follower);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Oversensitive);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Fighter);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.HomePlayer);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Joker);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.Egoist);
        _moraleTraitListCache.Add(_kickerTraitProbabilityHolder.FairWeatherPlayer);
   

        return new List<MoraleKickerTrait>(_moraleTraitListCache);
    }

    /// <summary>
    /// Four goal traits; the goal scratch list is used only here.
    /// </summary>
    public List<KickerTrait> GetGoalRelatedTraits()
    {
        _goalTraitListCache.Clear();

        _goalTraitListCache.Add(_kickerTraitProbabilityHolder.Unstoppable);
        _goalTraitListCache.Add(_kickerTraitProbabilityHolder.Unlucky);
        _goalTraitListCache.Add(_kickerTraitProbabilityHolder.Nervous);
        _goalTraitListCache.Add(_kickerTraitProbabilityHolder.LightFooted);

        return new List<KickerTrait>(_goalTraitListCache);
    }

    public List<KickerTrait> GetFoulRelatedTraits()
    {
        _foulTraitListCache.Clear();

        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.RefereesFavourite);
        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.SlyFox);
        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.FairPlayer);
        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.Bully);
 

        return new List<KickerTrait>(_foulTraitListCache);
    }

    /// <summary>
    /// Item1 and Item2 each pair plain traits with morale traits, and Item3 to Item5 are plain
    /// trait lists, labelled in the comments below.
    /// </summary>
    public (
        (
        List<KickerTrait>,
        List<MoraleKickerTrait>),
        (
        List<KickerTrait>, 
        List<MoraleKickerTrait>), 
        List<KickerTrait>,
        List<KickerTrait>, 
        List<KickerTrait>) GetKickerSelectionTraits()
    {
        var kickerSelectionTraitBundles = (
            ( // Traits_skilled
                new List<KickerTrait>(),
                new List<MoraleKickerTrait>()),
            ( //Traits_foul
                new List<KickerTrait>(),
                new List<MoraleKickerTrait>()),
            new List<KickerTrait>(), //traits_technic
            new List<KickerTrait>(), //traits_chance
            new List<KickerTrait>() //traits_shot
            );
        // FairPlayer, Bully, HotHead and Oversensitive go into both Item1 and Item2, so the two
        // bundles share entries; only Item2 adds RefereesFavourite and SlyFox.
        kickerSelectionTraitBundles.Item1.Item1.Add(_kickerTraitProbabilityHolder.FairPlayer);
        kickerSelectionTraitBundles.Item1.Item1.Add(_kickerTraitProbabilityHolder.Bully);
        kickerSelectionTraitBundles.Item1.Item2.Add(_kickerTraitProbabilityHolder.HotHead);
        kickerSelectionTraitBundles.Item1.Item2.Add(_kickerTraitProbabilityHolder.Oversensitive);

        kickerSelectionTraitBundles.Item2.Item1.Add(_kickerTraitProbabilityHolder.RefereesFavourite);
        kickerSelectionTraitBundles.Item2.Item1.Add(_kickerTraitProbabilityHolder.SlyFox);
        kickerSelectionTraitBundles.Item2.Item1.Add(_kickerTraitProbabilityHolder.FairPlayer);
        kickerSelectionTraitBundles.Item2.Item1.Add(_kickerTraitProbabilityHolder.Bully);
        kickerSelectionTraitBundles.Item2.Item2.Add(_kickerTraitProbabilityHolder.HotHead);
        kickerSelectionTraitBundles.Item2.Item2.Add(_kickerTraitProbabilityHolder.Oversensitive);

        kickerSelectionTraitBundles.Item3.Add(_kickerTraitProbabilityHolder.Tough);
        kickerSelectionTraitBundles.Item3.Add(_kickerTraitProbabilityHolder.Lightweight);

        kickerSelectionTraitBundles.Item4.Add(_kickerTraitProbabilityHolder.Nervous);
        kickerSelectionTraitBundles.Item4.Add(_kickerTraitProbabilityHolder.Unstoppable);
        kickerSelectionTraitBundles.Item4.Add(_kickerTraitProbabilityHolder.Unlucky);

        kickerSelectionTraitBundles.Item5.Add(_kickerTraitProbabilityHolder.LightFooted);

        // All seven lists are created on this call, so callers may change them without affecting
        // later calls.
        return kickerSelectionTraitBundles;
    }

    /// <summary>
    /// Reuses the foul scratch list, replacing its contents; the returned copy holds Tough and
    /// Lightweight.
    /// </summary>
    public List<KickerTrait> GetRealStrengthTraits()
    {
        _foulTraitListCache.Clear();

        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.Tough);
        _foulTraitListCache.Add(_kickerTraitProbabilityHolder.Lightweight);

        return new List<KickerTrait>(_foulTraitListCache);
    }
}
