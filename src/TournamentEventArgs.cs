/*
 * Event data carrying the club involved and its gage.
 */
using System;

public class TournamentEventArgs : EventArgs
{
    public Club Club { get; set; }
    public decimal Gage { get; set; }
}
