/*
 * A serializable value pairing a club with an integer negotiation percentage; its constructor only
 * copies the two arguments into the public fields.
 */
using UnityEngine;
using System;
using System.Security;
using UnityEngine.UI;
using TMPro;
using static PopUpManager;

namespace MELVIREN.Negotiations
{
    [Serializable]
    public struct Bidder
    {
        public Club BidderClub;
        public int NegotiationPercentage;

        public Bidder(Club club, int negotiationPercentage)
        {
            this.BidderClub = club;
            this.NegotiationPercentage = negotiationPercentage;
        }
    }
}
