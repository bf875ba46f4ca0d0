/*
 * Pairs a seat type with an int ticket value. Both are set in the inspector and exposed only
 * through read-only getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TicketValuesPerType.asset", menuName = "Anstoss/Tickets/new TicketValuePerType")]
public class TicketValuePerSeatType : ScriptableObject
{
    [SerializeField]
    private TicketManager.TicketSeatType SeatType;

    [SerializeField]
    private int Value;

    public int GetValue()
    {
        return Value;
    }

    public TicketManager.TicketSeatType GetSeatType()
    {
        return SeatType;
    }
}
