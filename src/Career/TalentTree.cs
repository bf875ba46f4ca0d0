/*
 * Collects talents in pairs, appended in call order to TierTalents; AddTalents leaves the second
 * slot null when only one talent is given.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Career
{
    public class TalentTree
    {
        public List<System.Tuple<Talent, Talent>> TierTalents;

        public TalentTree()
        {
            TierTalents = new List<System.Tuple<Talent, Talent>>();
        }

        public void AddTalents(Talent firstTalent, Talent secondTalent = null)
        {
            TierTalents.Add(new System.Tuple<Talent, Talent>(firstTalent, secondTalent));
        }
    }
}
