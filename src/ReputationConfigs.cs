/*
 * Exposes six reputation settings objects, serialized on the component, through read-only
 * properties. Each property passes its private field to Verify together with the field's name, so
 * every read goes through that call instead of returning the field directly.
 */
using UnityEngine;

public class ReputationConfigs : MonoBehaviour
{
    public ReputationGameStartConfig GameStart => gameStart.Verify(nameof(gameStart));

    public ReputationMainConfig Main => main.Verify(nameof(main));

    public ReputationMatchAndLeagueConfig MatchAndLeague => matchAndLeague.Verify(nameof(matchAndLeague));
    
    public ReputationCupConfig Cup => cup.Verify(nameof(cup));

    /// <summary>
    /// The main sponsor and regular sponsor bonuses share one config type but come from separate
    /// serialized fields.
    /// </summary>
    public ReputationSponsorRankingConfig MainSponsorBonus => mainSponsorBonus.Verify(nameof(mainSponsorBonus));

    public ReputationSponsorRankingConfig SponsorBonus => sponsorBonus.Verify(nameof(sponsorBonus));

    [SerializeField]
    private ReputationGameStartConfig gameStart = default;

    [SerializeField]
    private ReputationMainConfig main = default;

    [SerializeField]
    private ReputationMatchAndLeagueConfig matchAndLeague = default;

    [SerializeField]
    private ReputationCupConfig cup = default;

    [SerializeField]
    private ReputationSponsorRankingConfig mainSponsorBonus = default;

    [SerializeField]
    private ReputationSponsorRankingConfig sponsorBonus = default;
}
