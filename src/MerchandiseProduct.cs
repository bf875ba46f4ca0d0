/*
 * Models one merchandise item: its ID, prices, sell factor, stock count, purchase price history
 * and last week's sales figures, persisted as one database row. Name and Icon resolve lazily: an
 * explicit value wins, otherwise they fall back to a localised word and a design-data icon.
 * StorageCount and ResidualDiscount clamp every value written to them. Save and Load use -1 as a
 * marker for an empty price history so the list always serialises with at least one entry.
 */
using System.Collections.Generic;
using System.Data;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class MerchandiseProduct : ISaveGame
{
    public Enums.Finances.Merch.Products ProductID;
    public int PurchaseValue;
    public int SaleValue;
    public float SellFactor;

    private string _name;
    private Sprite _icon;
    private int _storageCount;
    private float _residualDiscount;

    public string NameLocaKey { get; set; }

    public string Name
    {
        // Both values empty returns a fixed marker string; a non-empty custom name wins; otherwise
        // the name is looked up from NameLocaKey on every call.
        get
        {
            //Happens with unintialized MerchProduct
            if (_name == "" && NameLocaKey == "")
            {
                return $"NAME AND LOCA KEY ARE BOTH EMPTY";
            }

            if (_name != "" && _name != null)
            {
                return _name;
            }
            else
            {
                return SettingsService.GetLocalizedWord(NameLocaKey);
            }
        }
        set
        {
            _name = value;
        }
    }

    public Sprite Icon
    {
        // Icons for 'Other' products are never looked up in design data; they stay null unless set
        // explicitly.
        get
        {
            //Unique icon overrides automatic loading
            if (_icon != null)
            {
                return _icon;
            }

            //Workaround to skip icon getter for "Other" products and circumvent errors.
            if (ProductID == Enums.Finances.Merch.Products.Other)
            {
                return null;
            }

            return GameDesignData.Merchandise.GetProductIcon(ProductID);
        }
        set
        {
            _icon = value;
        }
    }

    public int StorageCount
    {
        get
        {
            return _storageCount;
        }
        set
        {
            // Negative values become 0, e.g. a set to -3 stores 0.
            _storageCount = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }

    public float ResidualDiscount
    {
        get
        {
            return _residualDiscount;
        }
        set
        {
            // Kept between 0 and 0.9, e.g. a set to 1.2 stores 0.9.
            _residualDiscount = Mathf.Clamp(value, 0f, 0.9f);
        }
    }

    public List<decimal> PurchasePriceHistory = new List<decimal>();

    //Weekly Simulation Infos
    public int WeeklySales;
    public decimal WeeklyIncome;

    public MerchandiseProduct() { }

    public MerchandiseProduct(
        Enums.Finances.Merch.Products productID, 
        string productLocaKey, 
        string productName, 
        Sprite productIcon, 
        int purchaseValue, 
        int saleValue, 
        float sellFactor, 
        int storageCount = 0, 
        float residualDiscount = 0)
    {
        this.ProductID = productID;
        this.NameLocaKey = productLocaKey;
        this.Name = productName;
        this.Icon = productIcon;
        this.PurchaseValue = purchaseValue;
        this.SaleValue = saleValue;
        this.SellFactor = sellFactor;
        this.StorageCount = storageCount;
        this.ResidualDiscount = residualDiscount; 
    }

    /// <summary>
    /// Copies Name and Icon through their getters, so a resolved localised name and the default
    /// icon become fixed custom values in the copy. The price history and weekly figures are not
    /// copied and start empty and zero.
    /// </summary>
    public MerchandiseProduct(MerchandiseProduct otherProduct)
    {
        this.Name = otherProduct.Name;
        this.NameLocaKey = otherProduct.NameLocaKey;
        this.ProductID = otherProduct.ProductID;
        this.Icon = otherProduct.Icon;
        this.PurchaseValue = otherProduct.PurchaseValue;
        this.SaleValue = otherProduct.SaleValue;
        this.SellFactor = otherProduct.SellFactor;
        this.StorageCount = otherProduct.StorageCount;
        this.ResidualDiscount = otherProduct.ResidualDiscount;
    }

    /// <summary>
    /// Prices are rounded to whole units and only the latest 20 are kept.
    /// </summary>
    public void AddPriceToPriceHistory(decimal price)
    {
        PurchasePriceHistory.Add(decimal.Round(price));

        if(PurchasePriceHistory.Count > 20)
        {
            PurchasePriceHistory.RemoveAt(0);
        }
    }

    #region Database functions

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ProductID = (Enums.Finances.Merch.Products)System.Convert.ToInt32(dataRow["ProductID"]);
        NameLocaKey = System.Convert.ToString(dataRow["NameLocaKey"]);
        PurchaseValue = System.Convert.ToInt32(dataRow["PurchaseValue"]);
        SaleValue = System.Convert.ToInt32(dataRow["SaleValue"]);
        SellFactor = (float)System.Convert.ToDecimal(dataRow["SellFactor"]);
        StorageCount = System.Convert.ToInt32(dataRow["StorageCount"]);
        ResidualDiscount = (float)System.Convert.ToDecimal(dataRow["ResidualDiscount"]);
        WeeklySales = System.Convert.ToInt32(dataRow["WeeklySales"]);
        WeeklyIncome = System.Convert.ToDecimal(dataRow["WeeklyIncome"]);

        using (SaveStringReader reader = new SaveStringReader(System.Convert.ToString(dataRow["PurchasePriceHistory"])))
        {
            List<decimal> list = reader.ReadDecimalList();
            // A saved list starting with -1 is the empty-history marker written by Save.
            PurchasePriceHistory = list[0] == -1 ? new List<decimal>() : list;
        }

        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Parameter order is fixed and must match the prepared command: user ID first, then the
        // product fields, then the serialised price history.
        DBBase.SetParameterValue(parameters[0], GameManager.Instance.GetCurrentUser().userID);
        DBBase.SetParameterValue(parameters[1], (int)ProductID);
        DBBase.SetParameterValue(parameters[2], NameLocaKey);
        DBBase.SetParameterValue(parameters[3], PurchaseValue);
        DBBase.SetParameterValue(parameters[4], SaleValue);
        DBBase.SetParameterValue(parameters[5], SellFactor);
        DBBase.SetParameterValue(parameters[6], StorageCount);
        DBBase.SetParameterValue(parameters[7], ResidualDiscount);
        DBBase.SetParameterValue(parameters[8], WeeklySales);
        DBBase.SetParameterValue(parameters[9], WeeklyIncome);

        using (SaveStringWriter writer = new SaveStringWriter())
        {
            List<decimal> fallBackList = new List<decimal>() { -1 };
            // An empty history is saved as the single value -1 so Load can restore it as an empty
            // list.
            writer.WriteDecimalList(PurchasePriceHistory.Count == 0 ? fallBackList : PurchasePriceHistory);
            DBBase.SetParameterValue(parameters[10], writer.GetString());
        }

        dbcmd.ExecuteNonQuery();
    }

    #endregion
}
