/*
 * Holds one asset effect's ID, name and value range, loaded from a DataRow by column name. Save
 * fills four positional parameters and executes the command. The IDataReader load path throws
 * NotSupportedException.
 */
using System.Collections.Generic;
using System;
using System.Data;
using Newtonsoft.Json;
using UnityEngine;

[JsonObject]
public class PrivateAssetEffect : ISaveGame
{
    private int assetEffectID;
    private string assetEffectName;
    private float minRange;
    private float maxRange;


    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.assetEffectID = Convert.ToInt32(dataRow["assetEffectID"]);
        this.assetEffectName = dataRow["assetEffectName"].ToString();
        // Range bounds are read as double and narrowed to float.
        this.minRange = (float)Convert.ToDouble(dataRow["minRange"]);
        this.maxRange = (float)Convert.ToDouble(dataRow["maxRange"]);
        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        throw new System.NotSupportedException();
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], assetEffectID);
        DBBase.SetParameterValue(parameters[1], assetEffectName);
        DBBase.SetParameterValue(parameters[2], minRange);
        DBBase.SetParameterValue(parameters[3], maxRange);

        dbcmd.ExecuteNonQuery();
    }
}
