/*
 * Holds one private-life asset read from a database row and writes it back through a parameterized
 * command. Load maps named columns to fields and resets both effect lists to empty. Save fills the
 * parameter names it is given by position, then executes the command. Only the DataRow load path
 * is supported; the IDataReader overload throws.
 */
using System.Collections.Generic;
using System;
using System.Data;
using Newtonsoft.Json;
using UnityEngine;

[JsonObject]
public class PrivateAsset : ISaveGame
{
    public enum Effect
    {
        PlayerReputation,
        GeneralReputation,
        MentalConstitution,
        MentalChangeDurationInWeeks,
        LanguageEnglish,
        LanguageSpanish,
        LanguageItalian
    }

    public int assetID;
    public string assetName;
    /// <summary>
    /// Cast directly from the row, so the Image column must hold a byte array; a DBNull value makes
    /// the cast throw.
    /// </summary>
    public byte[] assetImage;
    public bool playerOwnsAsset;
    public string assetDescription;
    /// <summary>
    /// Stored as float but loaded through Convert.ToInt32 and saved with an int cast, so loaded
    /// values round-trip as whole numbers; a fractional value set in memory is truncated on Save.
    /// </summary>
    public float cost;
    public float sellValue;
    public float maintenanceCost;
    public int daysToExpireOnInit;
    public int daysToExpireLeft;
    public int category;
    /// <summary>
    /// Both effect lists are emptied on Load and are not written by Save.
    /// </summary>
    private List<PrivateAssetEffect> effectBlueprints = new List<PrivateAssetEffect>();
    private List<PrivateAssetEffect> effectsInUse = new List<PrivateAssetEffect>();

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        this.assetID = Convert.ToInt32(dataRow["ID"]);
        this.assetName = Convert.ToString(dataRow["Name"].ToString());
        this.assetImage = (byte[])dataRow["Image"];
        // Any value other than 1, including 0, loads as not owned.
        this.playerOwnsAsset = Convert.ToInt32(dataRow["PlayerOwned"]) == 1 ? true : false;
        this.assetDescription = Convert.ToString(dataRow["Description"]);
        this.cost = Convert.ToInt32(dataRow["Cost"]);
        this.sellValue = Convert.ToInt32(dataRow["SellValue"]);
        this.maintenanceCost = Convert.ToInt32(dataRow["MaintenanceCostPerMonth"]);
        this.daysToExpireOnInit = Convert.ToInt32(dataRow["DaysToExpireOnInit"]);
        // Remaining days are read from DaysToExpireLeft, which Save writes.
        this.daysToExpireLeft = Convert.ToInt32(dataRow["DaysToExpireLeft"]);
        this.category = Convert.ToInt32(dataRow["Category"]);

        this.effectBlueprints = new List<PrivateAssetEffect>();
        this.effectsInUse = new List<PrivateAssetEffect>();

        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// parameters must hold at least eleven names in this order: ID, name, description, image,
    /// cost, sell value, maintenance, initial days, remaining days, owned flag, category. This
    /// order differs from the column order read in Load.
    /// </summary>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        DBBase.SetParameterValue(parameters[0], this.assetID);
        DBBase.SetParameterValue(parameters[1], this.assetName);
        DBBase.SetParameterValue(parameters[2], this.assetDescription);
        // A null image is written as an empty array rather than as a database null.
        DBBase.SetParameterValue(parameters[3], this.assetImage == null ? new byte[0] : this.assetImage);
        DBBase.SetParameterValue(parameters[4], (int)this.cost);
        DBBase.SetParameterValue(parameters[5], (int)this.sellValue);
        DBBase.SetParameterValue(parameters[6], (int)this.maintenanceCost);
        DBBase.SetParameterValue(parameters[7], this.daysToExpireOnInit);
        DBBase.SetParameterValue(parameters[8], this.daysToExpireLeft);
        DBBase.SetParameterValue(parameters[9], this.playerOwnsAsset ? 1 : 0);
        DBBase.SetParameterValue(parameters[10], this.category);
        dbcmd.ExecuteNonQuery();
    }
}
