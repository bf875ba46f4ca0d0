/*
 * Records one medical notification for a kicker and stores it through the ISaveGame load and save
 * pair. Save writes the kicker ID, date timestamp, injury type, cause and notification type in
 * that parameter order, matching the columns Load reads. A missing injury ID or cause is saved as
 * Other and Training, so it loads back as those values instead of null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Enums;
using Enums.Medicine;
using UnityEngine;

public class MedicalNotification : ISaveGame
{
    public Enums.Medicine.MessageType NotificationType;
    public CalDate NotificationDate;
    public int KickerID;
    /// <summary>
    /// Left null for build-up notifications, which carry no injury.
    /// </summary>
    public InjuryID? InjuryID;
    public InjuryCause? InjuryCause;

    #region LOAD/SAVE
    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        KickerID = Convert.ToInt32(dataRow["KickerID"]);
        NotificationDate = new CalDate(Convert.ToInt64(dataRow["Date"]), EventDefinitions.Season.None);
        InjuryID = (InjuryID)Convert.ToInt32(dataRow["InjuryType"]);
        InjuryCause = (InjuryCause)Convert.ToInt32(dataRow["InjuryCause"]);
        NotificationType = (Enums.Medicine.MessageType)Convert.ToInt32(dataRow["NotificationType"]);
        
        return true;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        int j = 0;

        DBBase.SetParameterValue(parameters[j++], KickerID);
        DBBase.SetParameterValue(parameters[j++], NotificationDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[j++], InjuryID ?? Enums.Medicine.InjuryID.Other);
        DBBase.SetParameterValue(parameters[j++], InjuryCause ?? Enums.Medicine.InjuryCause.Training);
        DBBase.SetParameterValue(parameters[j++], NotificationType);

        dbcmd.ExecuteNonQuery();
    }
    #endregion
}
