/*
 * Editor-created Unity asset holding calendar presentation data. It contains a list pairing Season
 * values with prefabs, a general prefab, background sprites per kind of event, and weather
 * sprites. The sprites are set in the inspector and exposed through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CalendarEventsSettings", menuName = "Anstoss/Calendar/CalendarEventsSettings")]
public class CalendarEventsSettings : ScriptableObject
{
    /// <summary>
    /// Each entry pairs an event type with a prefab; nothing here stops two entries from sharing
    /// one Season.
    /// </summary>
    public List<Container> CalendarEventInformation;
    public GameObject prefab;

    [SerializeField]
    private Sprite amCupBg;

    public Sprite AmCupBg => amCupBg;

    [SerializeField]
    private Sprite leagueBg;

    public Sprite LeagueBg => leagueBg;

    [SerializeField]
    private Sprite natCupBg;

    public Sprite NatCupBg => natCupBg;

    [SerializeField]
    private Sprite friendly;

    public Sprite Friendly => friendly;

    [SerializeField]
    private Sprite winterBreakBg;

    public Sprite WinterBreakBg => winterBreakBg;

    [SerializeField]
    private Sprite newYear;

    public Sprite NewYear => newYear;

    [SerializeField]
    private Sprite sylvester;

    public Sprite Sylvester => sylvester;

    [SerializeField]
    private Sprite cupDrawBg;

    public Sprite CupDrawBg => cupDrawBg;

    [SerializeField]
    private Sprite relegationBg;

    public Sprite RelegationBg => relegationBg;

    [SerializeField]
    private Sprite[] weatherSprites;

    /// <summary>
    /// Exposes the array as an IReadOnlyList, so callers read it by index without being handed a
    /// settable array property.
    /// </summary>
    public IReadOnlyList<Sprite> WeatherSprites => weatherSprites;

    [System.Serializable]
    public class Container
    {
        public EventDefinitions.Season EventType;
        public GameObject Prefab;
    }
}
