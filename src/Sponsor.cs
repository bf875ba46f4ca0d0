/*
 * Holds one sponsor deal: a template that supplies name, description and logo, a contract that
 * supplies the payment terms, and a type, an ID and an index. Load rebuilds a sponsor from a
 * database row by resolving template and contract IDs against core data that is already loaded,
 * then hands the ExtensionData text to a virtual hook. Save writes the same columns back through
 * named parameters. Subclasses add their own fields through the two extension hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using UnityEngine;

public class Sponsor : ISaveGame
{
    /// <summary>
    /// Each value is stored as its integer in the SponsorType column, so reordering members changes
    /// what saved rows mean; index 0 (None) is skipped wherever the code loops over the types.
    /// </summary>
    public enum SponsorType
    {
        None, //used for list iteration (workaround)
        Main,
        Premium,
        Outfitter,
        Partner,
        Perimeter,
        StadiumName
    }

    public int SponsorID { get; set; }
    public string Name
    {
        get
        {
            return Template.SponsorName;
        }
    }
    public string Industry
    {
        get
        {
            return Template.SponsorDescription;
        }

    }
    public SponsorType Sponsortype { get; set; }
    public Sprite FaceID
    {
        get
        {
            return Template.SponsorLogo;
        }
    }
    public string LogoResource
    {
        get
        {
            return Template.LogoResource;
        }
    }

    public int ContractID { get; private set; }
    public SponsorContract Contract;
    public SponsorTemplate Template;

    public int Index;
    public Sponsor() { }

    public Sponsor(SponsorTemplate template, SponsorContract contract)
    {
        Template = template;
        Contract = contract;
    }

    protected virtual Dictionary<object, object> FetchExtensionProperties()
    {
        return new Dictionary<object, object>();
    }

    protected virtual void LoadExtensionProperties(string extensionData)
    {
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        SponsorID = Convert.ToInt32(dataRow["SponsorID"]);
        Sponsortype = (SponsorType)Convert.ToInt32(dataRow["SponsorType"]);
        int templateID = Convert.ToInt32(dataRow["SponsorTemplateID"]);
        // Contracts must already be in tempCoreData.SponsorContracts and templates in
        // SponsorTemplates; a missing ID returns false before the remaining fields and the
        // extension data are read.
        if (tempCoreData.SponsorTemplates.ContainsKey(templateID))
        {
            Template = tempCoreData.SponsorTemplates[templateID];
        }
        else
        {
            return false; //very important check (otherwise game crashes, if template not found)
        }

        int contractID = Convert.ToInt32(dataRow["ContractID"]);
        if (tempCoreData.SponsorContracts.ContainsKey(contractID))
        {
            Contract = tempCoreData.SponsorContracts[contractID];
        }
        else
        {
            return false; //very important check (otherwise game crashes, if contract not found)
        }

        Index = Convert.ToInt32(dataRow["Idx"]);

        string extensionData = dataRow["ExtensionData"].ToString();
        LoadExtensionProperties(extensionData);
        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Numbering starts at 1, so parameters[0] is not set here; the order below must match the
        // order of the parameter list.
        int index = 1;
        DBBase.SetParameterValue(parameters[index++], SponsorID);
        DBBase.SetParameterValue(parameters[index++], this.GetType());
        DBBase.SetParameterValue(parameters[index++], (int)Sponsortype);
        DBBase.SetParameterValue(parameters[index++], Template.internalID);
        DBBase.SetParameterValue(parameters[index++], Contract.ContractID);
        DBBase.SetParameterValue(parameters[index++], Index);
        var extensionData = string.Empty;
        var extensionProps = FetchExtensionProperties();
        if (extensionProps != null)
        {
            foreach (var data in extensionProps)
            {
                // Starting from an empty string, each pair appends ",(key=value)", e.g.
                // ",(PerimeterCount=5)"; the regex parse in PerimeterSponsor ignores the leading
                // comma.
                extensionData = string.Join(',', extensionData,
                    string.Format("({0}={1})", data.Key.ToString(), data.Value.ToString()));
            }
        }
        DBBase.SetParameterValue(parameters[index++], extensionData);

        dbcmd.ExecuteNonQuery();
    }
}
