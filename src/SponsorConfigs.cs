/*
 * Exposes three serialized sponsor settings objects, each read through Verify with its field's
 * name instead of directly.
 */
using UnityEngine;

public class SponsorConfigs : MonoBehaviour
{
    public VMainSponsorRules MainSponsorRules => mainSponsorRules.Verify(nameof(mainSponsorRules));
    public SponsorRules SponsorRules => sponsorRules.Verify(nameof(sponsorRules));
    public SponsorBonus SponsorBetSettings => sponsorBetSettings.Verify(nameof(sponsorBetSettings));

    [SerializeField]
    private VMainSponsorRules mainSponsorRules = default;
    
    [SerializeField] 
    private SponsorRules sponsorRules = default;

    [SerializeField] 
    private SponsorBonus sponsorBetSettings = default;
}
