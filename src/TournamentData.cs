/*
 * Serializable tournament input: participating clubs, rejected clubs and base money.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TournamentData
{
    public List<Club> Clubs;
    public List<Club> RejectClubs;
    public decimal Money;
}
