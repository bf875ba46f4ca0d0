/*
 * Holds one manager talent's designer-set data and turns its keys into display text through the
 * settings localization service. GetTalentName picks the lookup by tier: tier Five reads a phrase
 * and strips its line breaks, while other tiers read words and join a comma-separated pair as "A &
 * B Mastery". GetBonusValue and GetMaxLevel both read the per-point bonus list, whose length is
 * the talent's maximum level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Career
{
    [CreateAssetMenu(fileName = "TalentConfig", menuName = "Anstoss/Career/TalentConfig")]
    public class TalentConfig : ScriptableObject
    {
        [SerializeField]         private ManagerTalentEnums.Tier TalentTier;
        [SerializeField]         private string                  TalentName;
        [SerializeField]         private string                  TalentDescription;
        [SerializeField]         private Image                   TalentImage;
        [SerializeField]         private Color                   TalentColor;
        [SerializeField]         private List<float>             BonusValuePerPointsSpent;


        /// <summary>
        /// Example: the key "Speed, Power" on a tier other than Five looks up "Speed", "Power"
        /// (spaces removed from the second part) and "Mastery", giving "&lt;Speed&gt; &amp;
        /// &lt;Power&gt; &lt;Mastery&gt;". Any parts after a second comma are ignored.
        /// </summary>
        public string GetTalentName()
        {
            string name = "";
            if (TalentTier == ManagerTalentEnums.Tier.Five)
            {
                // Tier Five goes through GetLocalizedText in the phrases category rather than
                // Localization.GetLocalizedValue. Removing "\r" and "\n" keeps the name on one
                // line.
                name = SettingsService.GetLocalizedText(TalentName, LocalizationManager.Category.Phrases);
                name = name.Replace("\r", "").Replace("\n", "");
            }
            else
            {
                if (TalentName.Contains(","))
                {
                    name = SettingsService.Localization.GetLocalizedValue(TalentName.Split(',')[0], LocalizationManager.Category.Words) + " & " 
                           + SettingsService.Localization.GetLocalizedValue(TalentName.Split(',')[1].Replace(" ", string.Empty), LocalizationManager.Category.Words) + " " 
                           + SettingsService.Localization.GetLocalizedValue("Mastery", LocalizationManager.Category.Words);
                }
                else
                {
                    name = SettingsService.Localization.GetLocalizedValue(TalentName, LocalizationManager.Category.Words);
                }
            }
            return name;
        }
        public string GetTalentNameLocaKey()
        {
            return TalentName;
        }
        public string GetTalentDescription()
        {
            return SettingsService.Localization.GetLocalizedValue(TalentDescription, LocalizationManager.Category.Phrases);
        }
        public Image GetTalentImage() { return TalentImage; }
        public Color GetTalentColor() { return TalentColor; }
        /// <summary>
        /// Clamps the points into the list: with three values, 0 gives the first, 5 gives the last
        /// and -1 gives the first. An empty list logs a warning and yields 0.
        /// </summary>
        public float GetBonusValue(int pointsSpent)
        {
            if (BonusValuePerPointsSpent.Count > 0)
            {
                int fixedIndex = Mathf.Clamp(pointsSpent, 0, BonusValuePerPointsSpent.Count - 1);
                return BonusValuePerPointsSpent[fixedIndex];
            }
            else
            {
                Debug.LogWarning($"{this} has no BonusValues set? Check talent config ScripObjs");
                return 0f;
            }
        }
        /// <summary>
        /// Equals the number of bonus entries, so the top level's bonus sits at index GetMaxLevel()
        /// - 1.
        /// </summary>
        public int GetMaxLevel()
        {
            return BonusValuePerPointsSpent.Count;
        }

        public ManagerTalentEnums.Tier GetTalentTier()
        {
            return TalentTier;
        }
    }
}
