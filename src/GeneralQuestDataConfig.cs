/*
 * When Initialize is called, loads from one JSON file a table mapping each club chairman type to a
 * float quest modifier, replacing the dictionary on each call.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GeneralQuestDataConfig : IQuestSubConfig
{
    public Dictionary<Enums.Club.ChairmenType, float> ClubChairmenQuestModifier;

    private string _chairmenModifierFileName = "ClubChairmenQuestModifierData.Json";

    public void Initialize()
    {
        ClubChairmenQuestModifier =
            JsonQuestDeserializationHelper.DeserializeData<Dictionary<Enums.Club.ChairmenType, float>>(
                _chairmenModifierFileName);
    }
}
