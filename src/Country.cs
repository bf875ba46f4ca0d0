/*
 * Models one country: its ID, ISO codes, continent, player strength range, TV money, playability,
 * scouting area and flag image bytes. The fields are filled by the constructors, by Json.NET, or
 * by one of two Load overloads that read a DataRow or an IDataReader row. Both Load overloads size
 * leagues from the LeagueCount column but leave every slot null, so league objects must be
 * assigned before GetLeaguesByLevel runs. Save writes the fields back through a command the caller
 * prepares. getCountryFlag decodes Flag into a cached texture, and GetPercentalWorldPosition turns
 * ID into a percentage through a fixed table keyed by NAME_ID.
 */
using System.Collections.Generic;

using System;

using Newtonsoft.Json;

using System.Data;


using UnityEngine;

using System.Linq; // has collection [.ToList()]



/// <summary>
/// Json.NET's default opt-out mode serializes public members, so the public fields below are
/// written out and the private flagTexture is not. After deserialization the texture is therefore
/// null and gets rebuilt from Flag on the next getCountryFlag call.
/// </summary>
[JsonObject]

public class Country : ISaveGame

{
    // JSON properties

    // Name of the country

    public string Name;
    
    // int name id

    public int ID;
    
    // Country 2 digit ISO code

    public string ISO_2;

    
    // Country 3 digit ISO code

    public string ISO_3;

    
    // Id of the continent

    public int ContinentID;

    
    // Minimum player strength of country's players

    public int minimumPlayerStrength;

    
    // Maximum player strength of country's players

    public int maximumPlayerStrength;


    /// <summary>
    /// Stored as long and read with Convert.ToInt64 or GetInt64, so values above int range survive
    /// a load; the full constructor takes an int and widens it.
    /// </summary>
    public long TVMoney;


    /// <summary>
    /// The DataRow loader sets this with Convert.ToBoolean; the reader loader reads an int and
    /// treats any non-zero value as true.
    /// </summary>
    public bool isPlayable;

    
    // Leagues of the country

    public LeaguesV2.ILeague[] leagues;

    
    public Kicker[] NationalTeam;

    
    public UefaPoints UefaScore;


    /// <summary>
    /// Both loaders fall back to ScoutingArea.Area.None when the ScoutAreaID cell is DB null; Save
    /// writes the enum's integer value instead of a null.
    /// </summary>
    public ScoutingArea.Area Area;


    /// <summary>
    /// Holds encoded image bytes that getCountryFlag passes to Texture2D.LoadImage, which accepts
    /// PNG or JPG data. Only the first getCountryFlag call decodes them, so replacing this array
    /// later does not change the flag returned.
    /// </summary>
    public byte[] Flag;



    // Country Texture

    private Texture2D flagTexture;

    /// <summary>
    /// The integer values are compared against ID in GetPercentalWorldPosition, so each member's
    /// value has to equal the stored ID of that country. The numbering has gaps (for example no
    /// member has the value 64), so code must not assume the IDs are contiguous.
    /// </summary>
    public enum NAME_ID

    {

        Albanien = 1,

        Andorra = 2,

        Armenien = 3,

        Österreich = 4,

        Aserbaidschan = 5,

        Belarus = 6,

        Belgien = 7,

        Bosnien_Herzegowina = 8,

        Bulgarien = 9,

        Kroatien = 10,

        Zypern = 11,

        Tschechien = 12,

        Dänemark = 13,

        England = 14,

        Estland = 15,

        Färöer = 16,

        Finnland = 17,

        Frankreich = 18,

        Nordmazedonien = 19,

        Georgien = 20,

        Deutschland = 21,

        Griechenland = 22,

        Ungarn = 23,

        Island = 24,

        Irland = 25,

        Israel = 26,

        Italien = 27,

        Lettland = 28,

        Liechtenstein = 29,

        Litauen = 30,

        Luxemburg = 31,

        Malta = 32,

        Moldau = 33,

        Niederlande = 34,

        Nordirland = 35,

        Norwegen = 36,

        Polen = 37,

        Portugal = 38,

        Rumänien = 39,

        Russland = 40,

        San_Marino = 41,

        Schottland = 42,

        Slowakei = 43,

        Slowenien = 44,

        Spanien = 45,

        Schweden = 46,

        Schweiz = 47,

        Türkei = 48,

        Ukraine = 49,

        Wales = 50,

        Serbien = 51,



        Argentinien = 52,

        Bolivien = 53,

        Brasilien = 54,

        Chile = 55,

        Kolumbien = 56,

        Ecuador = 57,

        Paraguay = 58,

        Peru = 59,

        Uruguay = 60,

        Venezuela = 61,

        Neukaledonien = 62, 

        Antigua_und_Barbuda = 63,

        /// <summary>
        /// The value 64 is skipped here; casting an ID of 64 to NAME_ID yields an unnamed value,
        /// and GetPercentalWorldPosition maps it to the default case.
        /// </summary>
        Bahamas = 65,

        Barbados = 66,

        Belize = 67,

        Bermuda = 68,

        Kanada = 70,

        Costa_Rica = 72,

        Kuba = 73,

        Dominica = 74,

        Dominikanische_Republik = 75,

        El_Salvador = 76,

        Grenada = 77,

        Guatemala = 78,

        Guyana = 79,

        Haiti = 80,

        Honduras = 81,

        Jamaika = 82,

        Mexiko = 83,

        Nicaragua = 86,

        Panama = 87,

        Puerto_Rico = 88,

        St_Kitts_und_Nevis = 89,

        St_Lucia = 90,

        St_Vincent_und_die_Grenadinen = 91,

        Surinam = 92,

        Trinidad_und_Tobago = 93,

        USA = 95,



        Algerien = 97,

        Angola = 98,

        Benin = 99,

        Botswana = 100,

        Burkina_Faso = 101,

        Burundi = 102,

        Kamerun = 103,

        Kap_Verde = 104,

        Zentralafrikanische_Republik = 105,

        Tschad = 106,

        Kongo = 107,

        Elfenbeinküste = 108,

        Dschibuti = 109,

        DR_Kongo = 110,

        Ägypten = 111,

        Äquatorialguinea = 112,

        Eritrea = 113,

        Äthiopien = 114,

        Gabun = 115,

        Gambia = 116,

        Ghana = 117,

        Guinea = 118,

        Guinea_Bissau = 119,

        Kenia = 120,

        Lesotho = 121,

        Liberia = 122,

        Libyen = 123,

        Madagaskar = 124,

        Malawi = 125,

        Mali = 126,

        Mauretanien = 127,

        Mauritius = 128,

        Marokko = 129,

        Mosambik = 130,

        Namibia = 131,

        Niger = 132,

        Nigeria = 133,

        Ruanda = 134,

        Sao_Tome_und_Principe = 135,

        Senegal = 136,

        Seychellen = 137,

        Sierra_Leone = 138,

        Somalia = 139,

        Südafrika = 140,

        Sudan = 141,

        Eswatini = 142,

        Tansania = 143,

        Togo = 144,

        Tunesien = 145,

        Uganda = 146,

        Sambia = 147,

        Simbabwe = 148,




        Afghanistan = 149,

        Bahrain = 150,

        Bangladesch = 151,

        Bhutan = 152,

        Brunei = 153,

        Kambodscha = 154,

        China = 155,

        Taiwan = 156,

        /// <summary>
        /// Taiwan is 156 and Indien is 159, so 157 and 158 have no member.
        /// </summary>
        Indien = 159,

        Indonesien = 160,

        Iran = 161,

        Irak = 162,

        Japan = 163,

        Jordanien = 164,

        Kasachstan = 165,

        Nordkorea = 166,

        Südkorea = 167,

        Kuwait = 168,

        Kirgisien = 169, 

        Laos = 170,

        Libanon = 171,

        Malaysia = 173,

        Malediven = 174,

        Mongolei = 175,

        Myanmar = 176,

        Nepal = 177,

        Oman = 178,

        Pakistan = 179,

        Palästina = 180,

        Philippinen = 181,

        Katar = 182,

        Saudi_Arabien = 183,

        Singapur = 184,

        Sri_Lanka = 185,

        Syrien = 186,

        Tadschikistan = 187,

        Thailand = 188,

        Turkmenistan = 189,

        Vereinigte_Arabische_Emirate = 190,

        Usbekistan = 191,

        Vietnam = 192,

        Jemen = 193,



        /// <summary>
        /// Jemen is 193 and Australien is 195; the numbering then continues with 197, and the last
        /// members run from 205 to 210.
        /// </summary>
        Australien = 195,

        Fidschi = 197,

        Neuseeland = 198,

        Papua_Neuguinea = 199,

        Samoa = 200,

        Salomonen = 201,

        Tahiti = 202,

        Tonga = 203,

        Vanuatu = 204,




        Gibraltar = 205,

        Montenegro = 206,

        Kosovo = 207,

        Osttimor = 208,

        Südsudan = 209,

        Komoren = 210

    }

    /// <summary>
    /// Gives Json.NET an empty instance to populate field by field. Every reference field, leagues
    /// included, starts null.
    /// </summary>
    public Country()

    {

    }

    /// <summary>
    /// Only Name and ID are set here. leagues stays null, so Save (which reads leagues.Length) and
    /// GetLeaguesByLevel (which enumerates leagues) throw until an array is assigned.
    /// </summary>
    public Country(string name, int id)

    {

        Name = name;

        ID = id;

    }

    /// <summary>
    /// The parameter order is not the field order: continentid comes before id, and tvmoney is an
    /// int widened into the long TVMoney. leagues, NationalTeam and UefaScore are left null by this
    /// constructor.
    /// </summary>
    public Country(string name, string iso_2, string iso_3, int continentid, int id, int minPstr, int maxPstr, bool isplayable, ScoutingArea.Area area, int tvmoney, byte[] flag)
    {
        Name = name;
        ContinentID = continentid;
        ID = id;
        ISO_2 = iso_2;
        ISO_3 = iso_3;
        minimumPlayerStrength = minPstr;
        maximumPlayerStrength = maxPstr;
        isPlayable = isplayable;
        Area = area;
        TVMoney = tvmoney;
        Flag = flag;
    }




    // Get country flag

    public Sprite getCountryFlag()

    {

        // The texture is built lazily, once per instance. Later calls reuse it, so decoding runs
        // only on the first request, or again after deserialization, because flagTexture is not
        // serialized.
        if (flagTexture == null)

        {

            // The 64x64 size is only a starting allocation. LoadImage replaces the texture's size
            // with the dimensions of the decoded image.
            flagTexture = new Texture2D(64, 64);

            // Decodes Flag into the texture. Because this runs only when flagTexture is null, a
            // Flag changed after the first call is ignored.
            flagTexture.LoadImage(Flag);

        }



        // The rect is read from the texture after LoadImage, so it covers the decoded image's real
        // size, not the initial 64x64. The pivot (0.5, 0.5) centres the sprite.
        Sprite countryFlagTexture = Sprite.Create(flagTexture, new Rect(0, 0, flagTexture.width, flagTexture.height), new Vector2(0.5f, 0.5f));



        // Every call returns a new Sprite that shares the one cached texture; callers that call
        // repeatedly create one Sprite object per call.
        return countryFlagTexture;

    }



    // Get league dictionary

    public Dictionary<RulesStore.LeagueID, List<LeaguesV2.ILeague>> GetLeaguesByLevel()

    {

        // Builds a new dictionary on each call and caches nothing, so later changes to leagues
        // show up on the next call.
        Dictionary<RulesStore.LeagueID, List<LeaguesV2.ILeague>> leaguesByID = new Dictionary<RulesStore.LeagueID, List<LeaguesV2.ILeague>>();

        // Enumerating a null leagues array throws. Slots left null by the Load methods throw at
        // the GetLeagueID call below, so every slot must hold a league first. An empty array gives
        // an empty dictionary.
        foreach (LeaguesV2.ILeague league in leagues)

        {

            // Groups leagues by the value of GetLeagueID. Example: leagues whose IDs are A, B, A
            // give {A: [first, third], B: [second]}, with each list in array order.
            if (!leaguesByID.ContainsKey(league.GetLeagueID()))

            {

                // The first league seen for an ID creates that ID's list and is added at once.
                // Both branches add the league, so no league is dropped.
                leaguesByID.Add(league.GetLeagueID(), new List<LeaguesV2.ILeague>());

                leaguesByID[league.GetLeagueID()].Add(league);

            }

            else

            {

                leaguesByID[league.GetLeagueID()].Add(league);

            }

        }

        // Keys appear only for IDs that occur in leagues. An ID with no league has no entry, so
        // callers should use TryGetValue or ContainsKey and not the indexer.
        return leaguesByID;

    }



    /// <summary>
    /// Fills the fields from one DataRow of the country table. Each required column must be
    /// present, and any DB-null cell except ScoutAreaID makes its conversion throw. It returns true
    /// in every path that does not throw, so failures reach the caller as exceptions.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)

    {

        // Convert.ToInt32 accepts any numeric cell type whose value fits in an int. A DBNull cell
        // throws InvalidCastException, and an out-of-range number throws OverflowException.
        ID = Convert.ToInt32(dataRow["FMZockerID"]);

        ContinentID = Convert.ToInt32(dataRow["FMZockerContinentID"]);

        Name = dataRow["Name"].ToString();

        ISO_2 = dataRow["iso_2"].ToString();

        ISO_3 = dataRow["iso_3"].ToString();

        // The count is kept only to size the leagues array below; it is not stored in a field.
        int localLeagueCount = Convert.ToInt32(dataRow["LeagueCount"]);

        minimumPlayerStrength = Convert.ToInt32(dataRow["minPlayerStrength"]);

        maximumPlayerStrength = Convert.ToInt32(dataRow["maxPlayerStrength"]);
        TVMoney = Convert.ToInt64(dataRow["TVMoney"]);


        // A direct cast: the cell must already hold a byte array. A DBNull or any other type
        // throws InvalidCastException.
        Flag = (byte[])(dataRow["CountryFlag"]);



        // Convert.ToBoolean accepts a bool cell or a numeric one, where any non-zero number gives
        // true.
        isPlayable = Convert.ToBoolean(dataRow["isPlayable"]);



        // The raw value is read once so it can be checked against DBNull before conversion,
        // because Convert.ToInt32 would throw on DBNull.
        object dataRowValue = dataRow["ScoutAreaID"];

        // A null area becomes ScoutingArea.Area.None; otherwise the integer is cast to the enum
        // without any range check. For example, 3 becomes (Area)3 whether or not a member has that
        // value.
        Area = (DBNull.Value != dataRowValue) ? (ScoutingArea.Area)(Convert.ToInt32(dataRowValue)) : ScoutingArea.Area.None;



        // Allocates LeagueCount slots that all start null. A count of 0 gives an empty array, and
        // a negative count throws OverflowException.
        leagues = new LeaguesV2.ILeague[localLeagueCount];

        return true;

    }



    /// <summary>
    /// Reads the same country fields from the reader's current row, using typed getters instead of
    /// Convert. The caller must have positioned the reader on a row with Read(). It returns true in
    /// every path that does not throw.
    /// </summary>
    public bool Load(IDataReader reader, CoreData tempCoreData)

    {
        // IDataReader derives from IDataRecord, so this is the same object viewed through the
        // record interface.
        IDataRecord record = reader;

        // All column indexes are looked up by name before any value is read.
        // IDataRecord.GetOrdinal throws when a name is missing, so a row lacking any of these
        // columns fails before any field changes.
        int idOrdinal = record.GetOrdinal("FMZockerID");

        // The index found here is not kept, but the lookup still runs, so the result set must
        // contain an oldID column or loading throws.
        record.GetOrdinal("oldID");

        int continentOrdinal = record.GetOrdinal("FMZockerContinentID");

        int nameOrdinal = record.GetOrdinal("Name");

        int iso2Ordinal = record.GetOrdinal("ISO_2");

        int iso3Ordinal = record.GetOrdinal("ISO_3");

        int leagueCountOrdinal = record.GetOrdinal("LeagueCount");

        int minStrengthOrdinal = record.GetOrdinal("minPlayerStrength");

        int maxStrengthOrdinal = record.GetOrdinal("maxPlayerStrength");

        int tvMoneyOrdinal = record.GetOrdinal("TVMoney");

        int flagOrdinal = record.GetOrdinal("CountryFlag");

        int playableOrdinal = record.GetOrdinal("isPlayable");

        int areaOrdinal = record.GetOrdinal("ScoutAreaID");

        // The typed getters expect the exact provider type. For example, GetInt32 on a column the
        // provider returns as 64-bit can throw where the DataRow path's Convert.ToInt32 would
        // succeed.
        ID = record.GetInt32(idOrdinal);

        ContinentID = record.GetInt32(continentOrdinal);

        // GetString throws on a DB-null cell, so Name, ISO_2 and ISO_3 must be non-null in the
        // source.
        Name = record.GetString(nameOrdinal);

        ISO_2 = record.GetString(iso2Ordinal);

        ISO_3 = record.GetString(iso3Ordinal);

        int localLeagueCount = record.GetInt32(leagueCountOrdinal);

        minimumPlayerStrength = record.GetInt32(minStrengthOrdinal);

        maximumPlayerStrength = record.GetInt32(maxStrengthOrdinal);

        TVMoney = record.GetInt64(tvMoneyOrdinal);

        // GetValue returns the raw cell; the cast requires a byte array and throws for DBNull.
        Flag = (byte[])record.GetValue(flagOrdinal);

        // The flag is read as an integer and any non-zero value means playable. For example, 1
        // gives true and 0 gives false.
        isPlayable = record.GetInt32(playableOrdinal) == 0 ? false : true;

        // IsDBNull is checked first because GetInt32 would throw on a null ScoutAreaID.
        Area = record.IsDBNull(areaOrdinal) ? ScoutingArea.Area.None : (ScoutingArea.Area)record.GetInt32(areaOrdinal);


        // Leaves every league slot null, as in the DataRow overload.
        leagues = new LeaguesV2.ILeague[localLeagueCount];

        return true;

    }

    
    
    /// <summary>
    /// Writes ten values into caller-prepared parameters and executes dbcmd once. parameters must
    /// hold at least ten names in exactly this order (ID, continent, name, league count, min and
    /// max strength, playable, area, TV money, flag), and leagues must be non-null.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Values go through DBBase.SetParameterValue by parameter name, not through
        // dbcmd.Parameters. The order of assignment does not matter; only the index-to-column
        // pairing does.
        DBBase.SetParameterValue(parameters[0], ID); // FMZockerID

        DBBase.SetParameterValue(parameters[1], ContinentID); // ContinentID

        DBBase.SetParameterValue(parameters[2], Name);  // Name

        // The stored league count comes from the array length, so a country created without
        // leagues throws a NullReferenceException here.
        DBBase.SetParameterValue(parameters[3], leagues.Length); // LeagueCount

        DBBase.SetParameterValue(parameters[4], minimumPlayerStrength); // minPlayerStrength

        DBBase.SetParameterValue(parameters[5], maximumPlayerStrength); // maxPlayerStrength

        // Written as a bool; Load(IDataReader) later reads this column with GetInt32 and treats
        // any non-zero value as true.
        DBBase.SetParameterValue(parameters[6], isPlayable); // isPlayable
        
        // Area.None is written as its integer value, not as DB null, so it reloads through the
        // cast branch of the loaders and not their IsDBNull branch.
        DBBase.SetParameterValue(parameters[7], (int)Area); // ScoutingAreaID

        
        DBBase.SetParameterValue(parameters[8], TVMoney); // TVMoney
        DBBase.SetParameterValue(parameters[9], Flag); // CountryFlag

        // Runs only after all ten values are set. Any exception from the command propagates to the
        // caller.
        dbcmd.ExecuteNonQuery();

    }


    /// <summary>
    /// Looks up a fixed position for ID and scales it to a whole percentage from 0 to 100. Every
    /// listed country has a position between 1 and 211, so listed IDs give at least 1, and an ID
    /// missing from the table gives 0.
    /// </summary>
    public int GetPercentalWorldPosition()
    {
        // Divisor for the scaling. It equals the largest position in the table (San_Marino), so
        // that entry maps to exactly 100.
        const int MAXPOSITION = 211;

        int position;

        // Each case compares ID with a NAME_ID value cast to int, so a country's stored ID must
        // match its enum member for the right position to be found.
        switch(ID)
        {
            // Albanien: 66 × 100 / 211 = 31.28, rounded up to 32.
            case (int)Country.NAME_ID.Albanien:
                position = 66;
                break;
            case (int)Country.NAME_ID.Andorra:
                position = 152;
                break;
            case (int)Country.NAME_ID.Armenien:
                position = 92;
                break;
            case (int)Country.NAME_ID.Österreich:
                position = 33;
                break;
            case (int)Country.NAME_ID.Aserbaidschan:
                position = 128;
                break;
            case (int)Country.NAME_ID.Belarus:
                position = 96;
                break;
            // Belgien: 2 × 100 / 211 = 0.948, rounded up to 1, the same result Brasilien gets from
            // position 1, because rounding up merges neighbouring positions.
            case (int)Country.NAME_ID.Belgien:
                position = 2;
                break;
            case (int)Country.NAME_ID.Bosnien_Herzegowina:
                position = 57;
                break;
            case (int)Country.NAME_ID.Bulgarien:
                position = 74;
                break;
            case (int)Country.NAME_ID.Kroatien:
                position = 15;
                break;
            case (int)Country.NAME_ID.Zypern:
                position = 107;
                break;
            case (int)Country.NAME_ID.Tschechien:
                position = 32;
                break;
            case (int)Country.NAME_ID.Dänemark:
                position = 10;
                break;
            // England: 5 × 100 / 211 = 2.37, rounded up to 3.
            case (int)Country.NAME_ID.England:
                position = 5;
                break;
            case (int)Country.NAME_ID.Estland:
                position = 109;
                break;
            case (int)Country.NAME_ID.Färöer:
                position = 125;
                break;
            case (int)Country.NAME_ID.Finnland:
                position = 59;
                break;
            case (int)Country.NAME_ID.Frankreich:
                position = 4;
                break;
            case (int)Country.NAME_ID.Nordmazedonien:
                position = 64;
                break;
            case (int)Country.NAME_ID.Georgien:
                position = 82;
                break;
            // Deutschland: 11 × 100 / 211 = 5.21, rounded up to 6.
            case (int)Country.NAME_ID.Deutschland:
                position = 11;
                break;
            case (int)Country.NAME_ID.Griechenland:
                position = 48;
                break;
            case (int)Country.NAME_ID.Ungarn:
                position = 37;
                break;
            case (int)Country.NAME_ID.Island:
                position = 63;
                break;
            case (int)Country.NAME_ID.Irland:
                position = 47;
                break;
            case (int)Country.NAME_ID.Israel:
                position = 76;
                break;
            case (int)Country.NAME_ID.Italien:
                position = 7;
                break;
            case (int)Country.NAME_ID.Lettland:
                position = 129;
                break;
            case (int)Country.NAME_ID.Liechtenstein:
                position = 194;
                break;
            case (int)Country.NAME_ID.Litauen:
                position = 142;
                break;
            case (int)Country.NAME_ID.Luxemburg:
                position = 93;
                break;
            case (int)Country.NAME_ID.Malta:
                position = 168;
                break;
            case (int)Country.NAME_ID.Moldau:
                position = 178;
                break;
            case (int)Country.NAME_ID.Niederlande:
                position = 8;
                break;
            case (int)Country.NAME_ID.Nordirland:
                position = 58;
                break;
            case (int)Country.NAME_ID.Norwegen:
                position = 36;
                break;
            case (int)Country.NAME_ID.Polen:
                position = 26;
                break;
            case (int)Country.NAME_ID.Portugal:
                position = 9;
                break;
            case (int)Country.NAME_ID.Rumänien:
                position = 54;
                break;
            case (int)Country.NAME_ID.Russland:
                position = 35;
                break;
            // San_Marino holds the largest position: 211 × 100 / 211 = 100 exactly.
            case (int)Country.NAME_ID.San_Marino:
                position = 211;
                break;
            case (int)Country.NAME_ID.Schottland:
                position = 45;
                break;
            case (int)Country.NAME_ID.Slowakei:
                position = 51;
                break;
            case (int)Country.NAME_ID.Slowenien:
                position = 65;
                break;
            case (int)Country.NAME_ID.Spanien:
                position = 6;
                break;
            case (int)Country.NAME_ID.Schweden:
                position = 20;
                break;
            case (int)Country.NAME_ID.Schweiz:
                position = 16;
                break;
            case (int)Country.NAME_ID.Türkei:
                position = 42;
                break;
            case (int)Country.NAME_ID.Ukraine:
                position = 27;
                break;
            case (int)Country.NAME_ID.Wales:
                position = 19;
                break;
            case (int)Country.NAME_ID.Serbien:
                position = 25;
                break;

            case (int)Country.NAME_ID.Argentinien:
                position = 3;
                break;
            case (int)Country.NAME_ID.Bolivien:
                position = 81;
                break;
            // Brasilien has the smallest position: 1 × 100 / 211 = 0.474, rounded up to 1.
            case (int)Country.NAME_ID.Brasilien:
                position = 1;
                break;
            case (int)Country.NAME_ID.Chile:
                position = 29;
                break;
            case (int)Country.NAME_ID.Kolumbien:
                position = 17;
                break;
            case (int)Country.NAME_ID.Ecuador:
                position = 44;
                break;
            case (int)Country.NAME_ID.Paraguay:
                position = 50;
                break;
            case (int)Country.NAME_ID.Peru:
                position = 21;
                break;
            case (int)Country.NAME_ID.Uruguay:
                position = 13;
                break;
            case (int)Country.NAME_ID.Venezuela:
                position = 56;
                break;
            case (int)Country.NAME_ID.Neukaledonien:
                position = 160;
                break;
            case (int)Country.NAME_ID.Antigua_und_Barbuda:
                position = 132;
                break;
            case (int)Country.NAME_ID.Bahamas:
                position = 204;
                break;
            case (int)Country.NAME_ID.Barbados:
                position = 166;
                break;
            case (int)Country.NAME_ID.Belize:
                position = 175;
                break;
            case (int)Country.NAME_ID.Bermuda:
                position = 170;
                break;
            case (int)Country.NAME_ID.Kanada:
                position = 43;
                break;
            case (int)Country.NAME_ID.Costa_Rica:
                position = 34;
                break;
            case (int)Country.NAME_ID.Kuba:
                position = 167;
                break;
            case (int)Country.NAME_ID.Dominica:
                position = 185;
                break;
            case (int)Country.NAME_ID.Dominikanische_Republik:
                position = 151;
                break;
            case (int)Country.NAME_ID.El_Salvador:
                position = 71;
                break;
            case (int)Country.NAME_ID.Grenada:
                position = 171;
                break;
            case (int)Country.NAME_ID.Guatemala:
                position = 116;
                break;
            case (int)Country.NAME_ID.Guyana:
                position = 172;
                break;
            case (int)Country.NAME_ID.Haiti:
                position = 87;
                break;
            case (int)Country.NAME_ID.Honduras:
                position = 80;
                break;
            case (int)Country.NAME_ID.Jamaika:
                position = 62;
                break;
            case (int)Country.NAME_ID.Mexiko:
                position = 12;
                break;
            case (int)Country.NAME_ID.Nicaragua:
                position = 139;
                break;
            case (int)Country.NAME_ID.Panama:
                position = 61;
                break;
            case (int)Country.NAME_ID.Puerto_Rico:
                position = 169;
                break;
            case (int)Country.NAME_ID.St_Kitts_und_Nevis:
                position = 141;
                break;
            case (int)Country.NAME_ID.St_Lucia:
                position = 173;
                break;
            case (int)Country.NAME_ID.St_Vincent_und_die_Grenadinen:
                position = 180;
                break;
            case (int)Country.NAME_ID.Surinam:
                position = 143;
                break;
            case (int)Country.NAME_ID.Trinidad_und_Tobago:
                position = 101;
                break;
            case (int)Country.NAME_ID.USA:
                position = 14;
                break;

            case (int)Country.NAME_ID.Algerien:
                position = 41;
                break;
            case (int)Country.NAME_ID.Angola:
                position = 122;
                break;
            case (int)Country.NAME_ID.Benin:
                position = 91;
                break;
            case (int)Country.NAME_ID.Botswana:
                position = 149;
                break;
            case (int)Country.NAME_ID.Burkina_Faso:
                position = 55;
                break;
            case (int)Country.NAME_ID.Burundi:
                position = 140;
                break;
            case (int)Country.NAME_ID.Kamerun:
                position = 38;
                break;
            case (int)Country.NAME_ID.Kap_Verde:
                position = 72;
                break;
            case (int)Country.NAME_ID.Zentralafrikanische_Republik:
                position = 133;
                break;
            case (int)Country.NAME_ID.Tschad:
                position = 181;
                break;
            case (int)Country.NAME_ID.Kongo:
                position = 99;
                break;
            case (int)Country.NAME_ID.Elfenbeinküste:
                position = 52;
                break;
            case (int)Country.NAME_ID.Dschibuti:
                position = 193;
                break;
            case (int)Country.NAME_ID.DR_Kongo:
                position = 73;
                break;
            case (int)Country.NAME_ID.Ägypten:
                position = 40;
                break;
            case (int)Country.NAME_ID.Äquatorialguinea:
                position = 98;
                break;
            case (int)Country.NAME_ID.Eritrea:
                position = 202;
                break;
            case (int)Country.NAME_ID.Äthiopien:
                position = 138;
                break;
            case (int)Country.NAME_ID.Gabun:
                position = 79;
                break;
            case (int)Country.NAME_ID.Gambia:
                position = 124;
                break;
            case (int)Country.NAME_ID.Ghana:
                position = 60;
                break;
            case (int)Country.NAME_ID.Guinea:
                position = 83;
                break;
            case (int)Country.NAME_ID.Guinea_Bissau:
                position = 115;
                break;
            case (int)Country.NAME_ID.Kenia:
                position = 102;
                break;
            case (int)Country.NAME_ID.Lesotho:
                position = 146;
                break;
            case (int)Country.NAME_ID.Liberia:
                position = 150;
                break;
            case (int)Country.NAME_ID.Libyen:
                position = 120;
                break;
            case (int)Country.NAME_ID.Madagaskar:
                position = 105;
                break;
            case (int)Country.NAME_ID.Malawi:
                position = 121;
                break;
            case (int)Country.NAME_ID.Mali:
                position = 46;
                break;
            case (int)Country.NAME_ID.Mauretanien:
                position = 110;
                break;
            case (int)Country.NAME_ID.Mauritius:
                position = 179;
                break;
            case (int)Country.NAME_ID.Marokko:
                position = 22;
                break;
            case (int)Country.NAME_ID.Mosambik:
                position = 118;
                break;
            case (int)Country.NAME_ID.Namibia:
                position = 117;
                break;

            case (int)Country.NAME_ID.Niger:
                position = 119;
                break;
            case (int)Country.NAME_ID.Nigeria:
                position = 31;
                break;
            case (int)Country.NAME_ID.Ruanda:
                position = 136;
                break;
            case (int)Country.NAME_ID.Sao_Tome_und_Principe:
                position = 187;
                break;
            case (int)Country.NAME_ID.Senegal:
                position = 18;
                break;
            case (int)Country.NAME_ID.Seychellen:
                position = 195;
                break;
            case (int)Country.NAME_ID.Sierra_Leone:
                position = 113;
                break;
            case (int)Country.NAME_ID.Somalia:
                position = 200;
                break;
            case (int)Country.NAME_ID.Südafrika:
                position = 68;
                break;
            case (int)Country.NAME_ID.Sudan:
                position = 130;
                break;
            case (int)Country.NAME_ID.Eswatini:
                position = 144;
                break;
            case (int)Country.NAME_ID.Tansania:
                position = 131;
                break;
            case (int)Country.NAME_ID.Togo:
                position = 127;
                break;
            case (int)Country.NAME_ID.Tunesien:
                position = 30;
                break;
            case (int)Country.NAME_ID.Uganda:
                position = 90;
                break;
            case (int)Country.NAME_ID.Sambia:
                position = 88;
                break;
            case (int)Country.NAME_ID.Simbabwe:
                position = 123;
                break;

            case (int)Country.NAME_ID.Afghanistan:
                position = 154;
                break;
            case (int)Country.NAME_ID.Bahrain:
                position = 85;
                break;
            case (int)Country.NAME_ID.Bangladesch:
                position = 192;
                break;
            case (int)Country.NAME_ID.Bhutan:
                position = 186;
                break;
            case (int)Country.NAME_ID.Brunei:
                position = 190;
                break;
            case (int)Country.NAME_ID.Kambodscha:
                position = 174;
                break;
            case (int)Country.NAME_ID.China:
                position = 78;
                break;
            case (int)Country.NAME_ID.Taiwan:
                position = 157;
                break;
            case (int)Country.NAME_ID.Indien:
                position = 104;
                break;
            case (int)Country.NAME_ID.Indonesien:
                position = 155;
                break;
            case (int)Country.NAME_ID.Iran:
                position = 23;
                break;
            case (int)Country.NAME_ID.Irak:
                position = 70;
                break;
            case (int)Country.NAME_ID.Japan:
                position = 24;
                break;
            case (int)Country.NAME_ID.Jordanien:
                position = 86;
                break;
            case (int)Country.NAME_ID.Kasachstan:
                position = 114;
                break;
            case (int)Country.NAME_ID.Nordkorea:
                position = 112;
                break;
            case (int)Country.NAME_ID.Südkorea:
                position = 28;
                break;
            case (int)Country.NAME_ID.Kuwait:
                position = 148;
                break;
            case (int)Country.NAME_ID.Kirgisien:
                position = 95;
                break;
            case (int)Country.NAME_ID.Laos:
                position = 183;
                break;
            case (int)Country.NAME_ID.Libanon:
                position = 100;
                break;

            case (int)Country.NAME_ID.Malaysia:
                position = 147;
                break;
            case (int)Country.NAME_ID.Malediven:
                position = 156;
                break;
            case (int)Country.NAME_ID.Mongolei:
                position = 184;
                break;
            case (int)Country.NAME_ID.Myanmar:
                position = 158;
                break;
            case (int)Country.NAME_ID.Nepal:
                position = 176;
                break;
            case (int)Country.NAME_ID.Oman:
                position = 75;
                break;
            case (int)Country.NAME_ID.Pakistan:
                position = 196;
                break;
            case (int)Country.NAME_ID.Palästina:
                position = 94;
                break;
            case (int)Country.NAME_ID.Philippinen:
                position = 134;
                break;
            case (int)Country.NAME_ID.Katar:
                position = 49;
                break;
            case (int)Country.NAME_ID.Saudi_Arabien:
                position = 53;
                break;
            case (int)Country.NAME_ID.Singapur:
                position = 159;
                break;
            case (int)Country.NAME_ID.Sri_Lanka:
                position = 207;
                break;
            case (int)Country.NAME_ID.Syrien:
                position = 89;
                break;
            case (int)Country.NAME_ID.Tadschikistan:
                position = 108;
                break;
            case (int)Country.NAME_ID.Thailand:
                position = 111;
                break;
            case (int)Country.NAME_ID.Turkmenistan:
                position = 135;
                break;
            case (int)Country.NAME_ID.Vereinigte_Arabische_Emirate:
                position = 69;
                break;
            case (int)Country.NAME_ID.Usbekistan:
                position = 77;
                break;
            case (int)Country.NAME_ID.Vietnam:
                position = 97;
                break;
            case (int)Country.NAME_ID.Jemen:
                position = 153;
                break;

            case (int)Country.NAME_ID.Australien:
                position = 39;
                break;
            case (int)Country.NAME_ID.Fidschi:
                position = 163;
                break;
            case (int)Country.NAME_ID.Neuseeland:
                position = 103;
                break;
            case (int)Country.NAME_ID.Papua_Neuguinea:
                position = 161;
                break;
            case (int)Country.NAME_ID.Samoa:
                position = 191;
                break;
            case (int)Country.NAME_ID.Salomonen:
                position = 137;
                break;
            case (int)Country.NAME_ID.Tahiti:
                position = 162;
                break;
            case (int)Country.NAME_ID.Tonga:
                position = 198;
                break;
            case (int)Country.NAME_ID.Vanuatu:
                position = 164;
                break;

            case (int)Country.NAME_ID.Gibraltar:
                position = 201;
                break;
            case (int)Country.NAME_ID.Montenegro:
                position = 67;
                break;
            case (int)Country.NAME_ID.Kosovo:
                position = 106;
                break;
            case (int)Country.NAME_ID.Osttimor:
                position = 199;
                break;
            case (int)Country.NAME_ID.Südsudan:
                position = 165;
                break;
            case (int)Country.NAME_ID.Komoren:
                position = 126;
                break;

            // Any ID with no case, including the unassigned values in the NAME_ID numbering, ends
            // here and yields 0.
            default:
                position = 0;
                break;
        }

        // The multiplication uses float (100f), so integer division cannot truncate the result to
        // 0 before rounding. CeilToInt rounds up, which is why every position from 1 upward gives
        // at least 1.
        return Mathf.CeilToInt(position * 100f / MAXPOSITION);
    }
        
    
    // For Debugging
    public override string ToString()
    {
        // For example, a country with Name "Malta" and ID 32 prints as "Country Malta (32)".
        return string.Format("{0} {1} ({2})", "Country", Name, ID);
    }

}
