/*
 * Serializable record of one league's calendar, match intervals and table-place lists, read and
 * written as JSON with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using LeaguesV2;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class LeagueDataObject
{
   public int LeagueID; 
   /// <summary>
   /// A value of -1 marks the fallback entry that LeagueConfigs returns for unmatched league IDs.
   /// </summary>
   public int CountryID;
   public string Name;
   public int StartMonth;
   public int EndMonth;
   /// <summary>
   /// Newtonsoft.Json writes each KeyValuePair as an object with Key and Value properties.
   /// </summary>
   public KeyValuePair<int, int> WinterHolidaysStartDayMonthPair;
   public KeyValuePair<int, int> WinterHolidaysEndDayMonthPair;
   public int RelegationMatchDayCount;
   public int RelegationMatchInterval;
   public int RegularMatchInterval;
   public DayOfWeek[] PotentialMatchDays;

   //for promotion/relegation use
   public List<int> ChampionsLeaguePlaces;
   public List<int> EuroLeaguePlaces;
   public List<int> ConferenceLeaguePlaces;
   public List<int> DirectPromotionPlaces;
   public List<int> DirectDecentPlaces;
   public List<int> RelegationDecentPlaces;
   public List<int> RelegationPromotionPlaces;

}
