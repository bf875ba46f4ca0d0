/*
 * Kit colour record for a club that fills itself from a database reader row and writes itself
 * through named command parameters. Load reads the club ID and three colour columns. Save binds
 * ten parameters in a fixed order, puts zero in every slot other than ID and the three colours,
 * then executes the command.
 */
using System.Collections.Generic;
using System.Data;

public class Jersey : ISaveGame
{

    public int JerseyColorID;
    public int ShortsColorID;
    public int SocksColorID;
    public int ShoesColorID;

    /// <summary>
    /// Set only by the reader-based Load, from the ClubID column; the constructors leave it at 0.
    /// </summary>
    public int ID { get; private set; }

    public Jersey()
    {
        JerseyColorID = 0;
        ShortsColorID = 0;
        SocksColorID = 0;
        ShoesColorID = 0;
    }

    public Jersey(int jersey, int shorts, int socks, int shoes)
    {
        JerseyColorID = jersey;
        ShortsColorID = shorts;
        SocksColorID = socks;
        ShoesColorID = shoes;
    }

    /// <summary>
    /// Row-based loading is not supported here, so callers get false.
    /// </summary>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        return false;
    }

    /// <summary>
    /// Reads the current row of DBBase.reader and looks up each column by name, so ClubID, jColor,
    /// tColor and sColor must be present and hold integers. ShoesColorID is left unchanged.
    /// </summary>
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        var index = DBBase.reader.GetOrdinal("ClubID");
        var iJersey = DBBase.reader.GetOrdinal("jColor");
        var iShorts = DBBase.reader.GetOrdinal("tColor");
        var iSocks = DBBase.reader.GetOrdinal("sColor");

        ID = DBBase.reader.GetInt32(index);
        var jersey = DBBase.reader.GetInt32(iJersey);
        var shorts = DBBase.reader.GetInt32(iShorts);
        var socks = DBBase.reader.GetInt32(iSocks);
        
        var tJersey = jersey;
        var tShorts = shorts;
        var tSocks = socks;

        JerseyColorID = tJersey;
        ShortsColorID = tShorts;
        SocksColorID = tSocks;

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // parameters must hold at least ten names, in the order the command's SQL expects; a
        // shorter list throws ArgumentOutOfRangeException.
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], 0);
        DBBase.SetParameterValue(parameters[2], 0);
        DBBase.SetParameterValue(parameters[3], 0);

        DBBase.SetParameterValue(parameters[4], JerseyColorID);
        DBBase.SetParameterValue(parameters[5], ShortsColorID);
        DBBase.SetParameterValue(parameters[6], SocksColorID);
        DBBase.SetParameterValue(parameters[7], 0);
        DBBase.SetParameterValue(parameters[8], 0);
        DBBase.SetParameterValue(parameters[9], 0);

        dbcmd.ExecuteNonQuery();
    }

}
