/*
 * Loads three lists of club-and-finances quest definitions, for transfer, sponsoring and balance
 * quests, each from its own JSON file. Initialize must run before the pools are read, since it is
 * the only code here that fills them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ClubAndFinancesQuestConfigs : IQuestSubConfig
{
    public List<ClubAndFinancesQuestConfigObject> TransferQuestPool;
    public List<ClubAndFinancesQuestConfigObject> SponsoringQuestPool;
    public List<ClubAndFinancesQuestConfigObject> BilanceQuestPool;

    private string _transferFileName = "ClubAndFinancesTransferQuestData.Json";
    private string _sponsoringFileName = "ClubAndFinancesSponsoringData.Json";
    private string _bilanceFileName = "ClubAndFinancesBilanceQuestData.Json";
    
    
    /// <summary>
    /// Each pool is replaced by whatever JsonQuestDeserializationHelper returns for its file name,
    /// so calling this again reloads all three lists.
    /// </summary>
    public void Initialize()
    {
        TransferQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<ClubAndFinancesQuestConfigObject>>(_transferFileName);
        SponsoringQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<ClubAndFinancesQuestConfigObject>>(_sponsoringFileName);
        BilanceQuestPool =
            JsonQuestDeserializationHelper.DeserializeData<List<ClubAndFinancesQuestConfigObject>>(_bilanceFileName);
    }
}
