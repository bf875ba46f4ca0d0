/*
 * Keeps the user's merchandise settings and writes them to and reads them from one database row
 * keyed by the user ID. Load reads named columns, while Save binds eleven values by position, so
 * the parameter list must follow the order used there. Save takes the seasonal totals and weekly
 * income history from GameManager.Instance.MerchandiseMgr, not from this object's own fields. An
 * empty history is stored as a list holding only -1 and read back as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Enums.Finances.Merch;
using UnityEngine;

/// <summary>
/// This class holds the merchandise settings of the user.
/// </summary>
public class MerchandiseUserSettings : ISaveGame
{
    #region CrowdControl
    float _fanDiscount = 0;
    public float FanDiscount
    {
        get
        {
            return _fanDiscount;
        }
        set
        {
            // Kept within 0 to 0.9: 1.2 becomes 0.9 and -0.1 becomes 0; Load assigns through this
            // setter, so saved values are clamped too.
            _fanDiscount = Mathf.Clamp(value, 0f, 0.9f);
        }
    }
    #endregion

    #region DiscountsDemandModifiers
    public float SmallAmountDiscount = 0;
    public float MediumAmountDiscount = 0;
    public float LargeAmountDiscount = 0;
    public float VeryLargeAmountDiscount = 0;
    #endregion

    #region HistoryDataData
    public List<decimal> WeeklyIncomeHistory = new List<decimal>();
    public decimal SeasonalPurchaseExpenses = 0;
    public decimal SeasonalIncome = 0;
    #endregion

    #region Automation
    public bool IsAutomationEnabled = false;
    public BatchOrderType AutomatedBatchOrder = BatchOrderType.Small;
    #endregion

    #region ISaveGameImplementation
    /// <summary>
    /// Laden der Library.
    /// </summary>
    /// <param name="dataRow">Datenzeile, aus welcher die Datensätze geladen werden.</param>
    /// <returns>True, wenn Datensätze geladen wurden, andernfalls False.</returns>
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        // Columns go through Convert.ToDecimal and then to float, so any numeric column type is
        // accepted.
        SmallAmountDiscount = (float)Convert.ToDecimal(dataRow["SmallAmountDiscount"]);
        MediumAmountDiscount = (float)Convert.ToDecimal(dataRow["MediumAmountDiscount"]);
        LargeAmountDiscount = (float)Convert.ToDecimal(dataRow["LargeAmountDiscount"]);
        VeryLargeAmountDiscount = (float)Convert.ToDecimal(dataRow["VeryLargeAmountDiscount"]);
        FanDiscount = (float)Convert.ToDecimal(dataRow["FanDiscount"]);
        // Only the stored value 1 means enabled; Save writes 1 or 0.
        IsAutomationEnabled = (Convert.ToInt32(dataRow["IsAutomationEnabled"]) == 1);
        AutomatedBatchOrder = (BatchOrderType)Convert.ToInt32(dataRow["AutomatedBatchOrder"]);
        SeasonalPurchaseExpenses = Convert.ToDecimal(dataRow["SeasonalPurchaseExpenses"]);
        SeasonalIncome = Convert.ToDecimal(dataRow["SeasonalIncome"]);

        using (var sr = new SaveStringReader(Convert.ToString(dataRow["WeeklyIncomeHistory"])))
        {
            var incmHist = sr.ReadDecimalList();
            // A first element of -1 marks the placeholder Save writes for an empty history.
            WeeklyIncomeHistory = incmHist[0] == -1 ? new List<decimal>() : incmHist;
        }

        return true;
    }

    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        return false;
    }

    /// <summary>
    /// Sichern der Library.
    /// </summary>
    /// <param name="dbcmd">Datenbankbefehl</param>
    /// <param name="parameters">Liste der Parameter, an die die Daten geschickt werden.</param>
    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        //primaryKeys
        DBBase.SetParameterValue(parameters[0], GameManager.Instance.GetCurrentUser().userID);

        //saveableData
        DBBase.SetParameterValue(parameters[1], SmallAmountDiscount);
        DBBase.SetParameterValue(parameters[2], MediumAmountDiscount);
        DBBase.SetParameterValue(parameters[3], LargeAmountDiscount);
        DBBase.SetParameterValue(parameters[4], VeryLargeAmountDiscount);
        DBBase.SetParameterValue(parameters[5], FanDiscount);
        DBBase.SetParameterValue(parameters[6], IsAutomationEnabled ? 1 : 0);
        DBBase.SetParameterValue(parameters[7], (int)AutomatedBatchOrder);
        // The seasonal totals come from the manager, so this object's SeasonalPurchaseExpenses and
        // SeasonalIncome are not what gets saved.
        DBBase.SetParameterValue(parameters[8], GameManager.Instance.MerchandiseMgr.SeasonalPurchaseExpenses);
        DBBase.SetParameterValue(parameters[9], GameManager.Instance.MerchandiseMgr.SeasonalIncome);

        using (var sw = new SaveStringWriter())
        {
            // An empty history is written as a single -1 so the saved string always holds at least
            // one value for Load to check.
            var placeHolderInList = new List<decimal> { -1 };
            sw.WriteDecimalList(GameManager.Instance.MerchandiseMgr.WeeklyIncomeHistory.Count == 0 ? placeHolderInList : GameManager.Instance.MerchandiseMgr.WeeklyIncomeHistory);
            DBBase.SetParameterValue(parameters[10], sw.GetString());
        }

        dbcmd.ExecuteNonQuery();
    }
    #endregion
}
