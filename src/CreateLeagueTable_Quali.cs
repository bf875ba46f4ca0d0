/*
 * Instantiates one qualification table under the anchor for each league entry in the dictionary,
 * passing that league's clubs and its ID; an empty dictionary creates no tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateLeagueTable_Quali : MonoBehaviour, ICreateTablesQuali
{

    [SerializeField]  CupCompTable_Quali _tablePrefab;

    [SerializeField] Transform _anchorTable;

    public void CreateTables(Dictionary<RulesStore.LeagueID, List<Club>> content)
    {
        foreach (var item in content)
        {
            CupCompTable_Quali table = Instantiate(_tablePrefab, _anchorTable);
            table.Init(item.Value, item.Key);
        }

    }
}
