/*
 * Maps one database row linking an asset ID to an asset-effect ID. Rows are loaded from a DataRow;
 * loading from a reader is unsupported and returns false.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;

public class PrivateAssetToPrivateAssetEffectDB : ISaveGame
{
    public int assetID;
    public int assetEffectID;
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        assetID = Convert.ToInt32(dataRow["assetID"]);
        assetEffectID = Convert.ToInt32(dataRow["assetEffectID"]);

        return true;
    }
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        return false;
    }
    /// <summary>
    /// parameters[0] and parameters[1] must name the assetID and assetEffectID parameters, in that
    /// order.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], assetID);
        DBBase.SetParameterValue(parameters[1], assetEffectID);

        dbcmd.ExecuteNonQuery();
    }
}
