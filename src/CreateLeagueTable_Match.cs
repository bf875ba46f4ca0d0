/*
 * Instantiates one match row under the anchor per call, either blank or filled for a pairing. With
 * match data the row shows the scores, otherwise dashes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateLeagueTable_Match : MonoBehaviour, ICreateTableMatch
{
    [SerializeField] CupCompDescription_Match _matchDescriptionPrefab;

    [SerializeField] Transform _anchor;

    public void CreateBlanko()
    {
        CupCompDescription_Match table = Instantiate(_matchDescriptionPrefab, _anchor);
        table.InitBlanko();
    }

    public void CreateTables(KeyValuePair<Club, Club> club, Club curUserClub, MatchData data)
    {
        if(data != null)
        {
            Debug.Log("MatchDayIndex: " + data.MatchDayIndex);
        }

        CupCompDescription_Match table = Instantiate(_matchDescriptionPrefab, _anchor);
        if(data != null)
        {
            // Goals index 0 is shown for the home (left) club and index 1 for the away (right)
            // club.
            table.Init(club, curUserClub, data.Goals[0], data.Goals[1]);
        }
        else
        {
            table.InitNoData(club, curUserClub);
        }
   

    }
}
