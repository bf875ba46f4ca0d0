/*
 * Asset listing the entry fee per seat type. GetContainer returns the first entry with the
 * requested type, or null when there is none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new FriendlyMatchSettingContainer", menuName = "Anstoss/FriendlyMatch/SettingContainer")]
public class FriendlyMatchSeatSettingContainer : ScriptableObject
{
    public enum ESeat { None, VIP, SeatRoofed, Seat, StandRoofed, Stand };
    [Serializable]
    public class Container
    {
        public ESeat Seats;
        public int EntryFee;
    }

    public List<Container> seatsSettings;
    public Container GetContainer(ESeat item) { return seatsSettings.Find(x => x.Seats == item); }
}
