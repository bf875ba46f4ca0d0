/*
 * Holds the kicker-list filter containers assigned in the Unity inspector, and exposes each
 * through a read-only property that passes it to Verify along with its field name.
 */
using UnityEngine;

public class FilterConfigs : MonoBehaviour {
    [Header("KickerFilter")]
    [SerializeField] KickerListFilterContainer kickerAge;
    [SerializeField] KickerListFilterContainer kickerStrength;
    [SerializeField] KickerListFilterContainer kickerTalent;
    [SerializeField] KickerListLeagueContainer kickerLeague;
    [SerializeField] KickerListPositionContainer kickerPosition;
    [SerializeField] KickerListNewPositionContainer kickerNewPosition;

    /// <summary>
    /// nameof keeps the label passed to Verify in step with the field name if the field is renamed.
    /// </summary>
    public KickerListFilterContainer KickerAge => kickerAge.Verify(nameof(kickerAge));
    public KickerListFilterContainer KickerStrength => kickerStrength.Verify(nameof(kickerStrength));
    public KickerListFilterContainer KickerTalent => kickerTalent.Verify(nameof(kickerTalent));
    public KickerListLeagueContainer KickerLeague => kickerLeague.Verify(nameof(kickerLeague));
    public KickerListPositionContainer KickerPosition => kickerPosition.Verify(nameof(kickerPosition));
    public KickerListNewPositionContainer KickerNewPosition => kickerNewPosition.Verify(nameof(kickerNewPosition));
}
