/*
 * Serializable training achievement record. TrainingAchievementValue is an auto-property, which
 * Unity's serializer skips, unlike the public fields.
 */
using Enums.Training;
using System;
using UnityEngine;

[Serializable]
public class TrainingAchievement
{
    public string Name;
    public string LocaKey;
    public string Description;
    public string FormularDescription;
    public string LimitDescription;
    public float ChancePercentage;
    public int LimitAmount;
    public int TrainingAchievementValue { get; set; }
}
