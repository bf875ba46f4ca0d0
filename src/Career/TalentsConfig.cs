/*
 * Serves as the lookup for manager talent trees: it maps each tree to a colour, an icon and a
 * per-tier table of TalentConfig assets. The table is built lazily on the first GetTalentConfig
 * call from the serialized Talents list and is kept afterwards, so later changes to that list are
 * not picked up. Each tree row holds one left/right pair per tier except the last tier, which
 * holds the mastery talent with no partner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Career
{
    [CreateAssetMenu(fileName = "TalentsConfig", menuName = "Anstoss/Career/TalentsConfig")]
    public class TalentsConfig : ScriptableObject
    {
        [SerializeField]         private Color32                  NegotiationColor;
        [SerializeField]         private Color32                  TrainingPlanColor;
        [SerializeField]         private Color32                  CharismaticColor;
        [SerializeField]         private Color32                  NetworkerColor;
        [SerializeField]         private Sprite                   NegotiationIcon;
        [SerializeField]         private Sprite                   TrainingPlanIcon;
        [SerializeField]         private Sprite                   CharismaticIcon;
        [SerializeField]         private Sprite                   NetworkerIcon;
        [SerializeField]         private List<TalentContainer>    Talents;

        /// <summary>
        /// For each tree, index i holds the talent pair for tier i, and the final entry's Item2 is
        /// null. GetTalentConfig indexes this list with the tier's integer value, so tier values
        /// must run from 0 to the tier count - 1 in order.
        /// </summary>
        private Dictionary<ManagerTalentEnums.Tree, List<Tuple<TalentConfig, TalentConfig>>>
            TalentDataDictionary;

        /// <summary>
        /// Builds the table only while the field is still null. If Tier has five values, each tree
        /// gets four pairs from LeftTalentConfigs[0..3] and RightTalentConfigs[0..3], plus the
        /// mastery talent at index 4. Both lists therefore need at least tierCount - 1 entries, and
        /// two containers with the same Tree make Dictionary.Add throw.
        /// </summary>
        private void SetupTalentDataDictionary()
        {
            if (TalentDataDictionary == null)
            {
                TalentDataDictionary = new Dictionary<ManagerTalentEnums.Tree, List<Tuple<TalentConfig, TalentConfig>>>();
                //Setup DataDictionary
                var tierCount = Enum.GetValues(typeof(ManagerTalentEnums.Tier)).Length;
                for (int i = 0; i < Talents.Count; i++)
                {
                    TalentDataDictionary.Add(Talents[i].Tree, new List<Tuple<TalentConfig, TalentConfig>>());
                    for (int j = 0; j < tierCount - 1; j++)
                    {
                        TalentDataDictionary[Talents[i].Tree].Add(
                            new Tuple<TalentConfig, TalentConfig>(Talents[i].LeftTalentConfigs[j],
                                Talents[i].RightTalentConfigs[j]));
                    }

                    TalentDataDictionary[Talents[i].Tree]
                        .Add(new Tuple<TalentConfig, TalentConfig>(Talents[i].MasteryTalentConfig, null));
                }
            }
        }

        /// <summary>
        /// A talentIndex of 0 picks the left talent and any other value picks the right one; for
        /// the last tier, the right slot is null. A tree missing from the table throws
        /// KeyNotFoundException.
        /// </summary>
        public TalentConfig GetTalentConfig(ManagerTalentEnums.Tree    tree,
                                            ManagerTalentEnums.Tier    tier,
                                            int                        talentIndex)
        {
            SetupTalentDataDictionary();
            if (talentIndex == 0)
            {
                return TalentDataDictionary[tree][(int) tier].Item1;
            }
            else
            {
                return TalentDataDictionary[tree][(int) tier].Item2;
            }
        }

        /// <summary>
        /// Trainer, and any tree without its own case, falls back to the training plan colour;
        /// GetTreeIcon below uses the same mapping.
        /// </summary>
        public Color32 GetTreeColor(ManagerTalentEnums.Tree tree)
        {
            switch (tree)
            {
                case ManagerTalentEnums.Tree.Negotiator:
                    return NegotiationColor;
                case ManagerTalentEnums.Tree.Charismatic:
                    return CharismaticColor;
                case ManagerTalentEnums.Tree.Networker:
                    return NetworkerColor;
                case ManagerTalentEnums.Tree.Trainer:
                    return TrainingPlanColor;
                default:
                    return TrainingPlanColor;
            }
        }

        public Sprite GetTreeIcon(ManagerTalentEnums.Tree tree)
        {
            switch (tree)
            {
                case ManagerTalentEnums.Tree.Negotiator:
                    return NegotiationIcon;
                case ManagerTalentEnums.Tree.Charismatic:
                    return CharismaticIcon;
                case ManagerTalentEnums.Tree.Networker:
                    return NetworkerIcon;
                case ManagerTalentEnums.Tree.Trainer:
                    return TrainingPlanIcon;
                default:
                    return TrainingPlanIcon;
            }
        }
    }
}
