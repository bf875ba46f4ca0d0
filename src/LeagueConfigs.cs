/*
 * Loads league data from a JSON file on Awake and looks up entries by league ID, falling back to a
 * default entry when no ID matches.
 */
using System.Collections.Generic;
using LeaguesV2;
using UnityEngine;

public class LeagueConfigs : MonoBehaviour
{
    [SerializeField]
    private List<LeagueDataObject> _leagueConfigObjects;

    
    public List<LeagueDataObject> LeagueConfigObjects  { get { return _leagueConfigObjects; } private set { _leagueConfigObjects = value; } }

    private string _jsonFilename = "LeagueDataConfigData.Json";
    
    private LeagueDataObject _defaultObject;

    private void Awake()
    {
        // Replaces whatever list was assigned in the inspector. SetDefaultObject must run after
        // this so it scans the loaded data.
        _leagueConfigObjects = JsonLeagueDataDeserializationHelper.DeserializeData<List<LeagueDataObject>>(_jsonFilename);
        SetDefaultObject();

    }
    
    /// <summary>
    /// Linear search that returns the first entry whose LeagueID equals league.ID. Otherwise it
    /// returns _defaultObject, which is null if no entry has CountryID -1.
    /// </summary>
    public LeagueDataObject GetLeagueData(ILeague league)
    {
        foreach (LeagueDataObject leagueData in _leagueConfigObjects)
        {
            if (leagueData.LeagueID == league.ID)
                return leagueData;
        }
        
        return _defaultObject;
    }
    
    private void SetDefaultObject()
    {
        // The loop does not stop at a match, so if several entries have CountryID -1, the last one
        // becomes the default.
        foreach (var leagueData in _leagueConfigObjects)
        {
            if (leagueData.CountryID == -1)
                _defaultObject = leagueData;
        }
    }
    
}
