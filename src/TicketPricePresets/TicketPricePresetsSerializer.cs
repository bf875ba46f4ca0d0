/*
 * Reads PricePresets/PricePresetsPerLeague.json from Unity's StreamingAssets folder and
 * deserializes it with Json.NET into price arrays listed per league.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace TicketPricePresets
{
    public static class TicketPricePresetsSerializer
    {

        public static PricePresetsPerLeague LoadPricePresets()
        {

            var json = System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, "PricePresets", "PricePresetsPerLeague.json"));



            return JsonConvert.DeserializeObject<PricePresetsPerLeague>(json);
        }
        
    }

    public class PricePresetsPerLeague
    {

        /// <summary>
        /// Filled from the JSON property of the same name; each element pairs a league string with
        /// its prices.
        /// </summary>
        public PricePresetPerSeatType[] PricePresetsPerLeagueID;

    }

    public class PricePresetPerSeatType
    {
        public string League;
        public decimal[] Prices;
    }
}
