/*
 * Common state and persistence for quests: content type, subtype, target, a counter, a completion
 * flag and an end timestamp. CompleteQuest and FailQuest only set the flag here, and subclasses
 * override them to add rewards and penalties. Saving writes the shared columns and the runtime
 * type name, then lets the subclass add its fields to a string blob through SaveToBlob; loading
 * restores the columns and hands the blob to LoadFromBlob.
 */
using Career;
using System;

public abstract class Quest : ISaveGame
{
    public Career.Quest.QuestContentTypes QuestContentType;
    public Career.Quest.QuestTypes QuestType;
    public string Target;
    public int Counter;

    protected bool _completed;
    /// <summary>
    /// End date as the timestamp CalDate.GetTimeStamp returns; it is 0 until set.
    /// </summary>
    protected long _endDate;

    public Quest(Career.Quest.QuestContentTypes questContentType, Career.Quest.QuestTypes questSubType, string questTarget = "")
    {
        this.QuestContentType = questContentType;
        this.QuestType = questSubType;
        this.Target = questTarget;
        this._completed = false;
        this._endDate = 0;
    }
    protected Quest()
    {
    }

    public virtual void CompleteQuest()
    {
        this._completed = true;
    }

    public virtual void FailQuest()
    {
        // Failing only clears the flag, the same as ResetQuest; any penalty lives in the override.
        this._completed = false;
    }

    public bool IsQuestCompleted()
    {
        return this._completed == true;
    }

    public void ResetQuest()
    {
        this._completed = false;
    }

    public void SetQuestEndDate(CalDate questEndDate)
    {
        this.SetQuestEndDate(questEndDate.GetTimeStamp());
    }

    public void SetQuestEndDate(long questEndDate)
    {
        this._endDate = questEndDate;
    }

    public long GetQuestEndDate()
    {
        return this._endDate;
    }

    #region Saving Loading
    public bool Load(System.Data.DataRow dataRow, CoreData tempCoreData)
    {
        this.QuestContentType = (Career.Quest.QuestContentTypes)Convert.ToInt32(dataRow["ContentType"]);
        this.QuestType = (Career.Quest.QuestTypes)Convert.ToInt32(dataRow["Type"]);
        // A null Target column loads as null, not as the empty string the constructor defaults to.
        this.Target = dataRow["Target"] != DBNull.Value ? Convert.ToString(dataRow["Target"]) : null;
        this.Counter = Convert.ToInt32(dataRow["Counter"]);
        this._completed = Convert.ToBoolean(dataRow["Completed"]);
        this._endDate = Convert.ToInt64(dataRow["EndDate"]);

        bool nextStepOk = false;
        using (SaveStringReader blobReader = new SaveStringReader(dataRow["ExtraData"] != DBNull.Value ? Convert.ToString(dataRow["ExtraData"]) : null))
        {
            // The subclass's result becomes Load's result; the base LoadFromBlob accepts any blob.
            nextStepOk = this.LoadFromBlob(blobReader);
        }
        return nextStepOk;
    }
    protected virtual bool LoadFromBlob(ISaveStringReader blobReader)
    {
        return true;
    }

    public bool Load(System.Data.IDataReader reader, CoreData tempCoreData)
    {
        return false;
    }

    public void Save(System.Data.IDbCommand dbcmd, System.Collections.Generic.List<string> parameters)
    {
        // Parameter 0 is not filled here; parameter 1 stores the runtime type's full name, so the
        // row records which subclass was saved.
        DBBase.SetParameterValue(parameters[1], this.GetType().FullName);
        DBBase.SetParameterValue(parameters[2], this.QuestContentType);
        DBBase.SetParameterValue(parameters[3], this.QuestType);
        DBBase.SetParameterValue(parameters[4], this.Target);
        DBBase.SetParameterValue(parameters[5], this.Counter);
        DBBase.SetParameterValue(parameters[6], this._completed);
        DBBase.SetParameterValue(parameters[7], this._endDate);

        using (SaveStringWriter blobWriter = new SaveStringWriter())
        {
            // The subclass fields go into one string, in the order SaveToBlob writes them, stored
            // as parameter 8.
            this.SaveToBlob(blobWriter);
            DBBase.SetParameterValue(parameters[8], blobWriter.GetString());
        }
        dbcmd.ExecuteNonQuery();
    }
    protected virtual void SaveToBlob(ISaveStringWriter blobWriter)
    {
    }
    #endregion Saving Loading
}
