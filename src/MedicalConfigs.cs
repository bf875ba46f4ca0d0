/*
 * Keeps the master list of injury definitions, replaced on Awake from a JSON file in
 * StreamingAssets. Callers get new Injury objects, filtered by match eligibility, category or
 * severity, or looked up by ID.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

public class MedicalConfigs : MonoBehaviour
{

    public List<Injury> InjuryList = new List<Injury>();

    private void Awake()
    {
        LoadJsonConfigs();
    }

    public List<Injury> GetInjuryList(bool onlyMatchInjuries = false)
    {
        // Builds a new list with a new Injury constructed from each kept entry. With
        // onlyMatchInjuries true, only entries flagged CanHappenDuringMatch are kept: entries A
        // (true) and B (false) give a list holding just a new A.
        var copy = new List<Injury>();

        foreach (var item in InjuryList)
        {
            if (!onlyMatchInjuries)
                copy.Add(new Injury(item));
            else if (onlyMatchInjuries && item.CanHappenDuringMatch)
                copy.Add(new Injury(item));
        }

        return copy;
    }

    public List<Injury> GetInjuriesByCategory(Enums.Medicine.InjuryCategory category, bool onlyMatchInjuries = false)
    {
        return GetInjuryList(onlyMatchInjuries).FindAll(x  => x.Category == category);
    }

    public List<Injury> GetInjuriesBySeverity(Enums.Medicine.InjurySeverity severity, bool onlyMatchInjuries = false, bool sortDescending = false)
    {
        var injuries = new List<Injury>();

        injuries = GetInjuryList(onlyMatchInjuries).FindAll(x => x.Severity == severity);

        // Every remaining entry has the same severity, so the sort keys are equal. Because LINQ
        // ordering is stable, either branch keeps the entries in InjuryList order.
        if (!sortDescending)
            return injuries.OrderBy(x => (int)x.Severity).ToList();
        else
            return injuries.OrderByDescending(x => (int)x.Severity).ToList();
    }

    public Injury GetInjuryByType(Enums.Medicine.InjuryID type)
    {
        // Uses the first entry in InjuryList whose InjuryID matches type.
        return new Injury(InjuryList.Find(x => x.InjuryID == type));
    }

    private void LoadJsonConfigs()
    {
        var path = Application.streamingAssetsPath + "/MedicalConfigs/InjuryData.json";

        // If the file is absent, InjuryList stays as initialized or assigned in the inspector.
        // Otherwise the deserialized list replaces it completely.
        if (System.IO.File.Exists(path))
        {
            var data = System.IO.File.ReadAllText(path, System.Text.Encoding.GetEncoding("utf-8"));
            InjuryList = JsonConvert.DeserializeObject<List<Injury>>(data);
        }
    }
}
