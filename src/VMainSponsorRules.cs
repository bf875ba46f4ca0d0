/*
 * Asset listing the main sponsor configurations for the third league, plus limits on accepted main
 * sponsors and on main sponsor offers.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new MainSponsorRules", menuName = "Anstoss/Finances/MainSponsorRules")]
public class VMainSponsorRules : ScriptableObject
{
    [Header("Data for main sponsors for the third league")]
    public List<MainSponsorConfig> MainSponsorData;
    
    [Space(5)]
    [Header("MISC")]
    public int MaxAcceptedMainSponsors;
    public int MaxOffersMainSponsors;
}
