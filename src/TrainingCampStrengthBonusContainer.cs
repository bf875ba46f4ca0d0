/*
 * Asset listing TrainingCampStrengthBonus entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingCampStrengthBonusContainer : ScriptableObject
{
    public List<TrainingCampStrengthBonus> StrengthBoni;
}
