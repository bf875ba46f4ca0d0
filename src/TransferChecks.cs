using System;
using MELVIREN.Core.Domain;
using MELVIREN.Negotiations;

public static class TransferChecks
{
    /// <summary>
    /// Each access goes through the instances live, so the checks follow the GameManager currently
    /// loaded.
    /// </summary>
    private static GameManager GameManager => GameManager.Instance;
    private static CalendarManager CalendarManager => GameManager == null ? null : GameManager.Calendar;
    private static NegotiationManager NegotiationManager => GameManager == null ? null : GameManager.NegotiationMgr;

    /// <summary>
    /// Runs once, on first use of the class. It only logs missing managers. Checks that need them
    /// will still throw later.
    /// </summary>
    static TransferChecks()
    {
        if(GameManager == null)
        {
            UnityEngine.Debug.LogException(new NullReferenceException($"{nameof(TransferChecks)} requires {nameof(GameManager)} for some checks!" +
                $" {nameof(GameManager)} is NULL"));
        }
        if(NegotiationManager == null)
        {
            UnityEngine.Debug.LogException(new NullReferenceException($"{nameof(TransferChecks)} requires {nameof(NegotiationManager)} for some checks!" +
                $" {nameof(NegotiationManager)} is NULL"));
        }
        if (CalendarManager == null)
        {
            UnityEngine.Debug.LogException(new NullReferenceException($"{nameof(TransferChecks)} requires {nameof(CalendarManager)} for some checks!" +
                $" {nameof(CalendarManager)} is NULL"));

        }
    }

    /// <summary>
    /// Checks if the given <see cref="Kicker"/> can be dismissed. This method adheres to the clubs minimum kicker size because
    /// no finished negotiation should put the club below its minimum kicker size.
    /// </summary>
    /// <param name="kicker">The player that shall be checked.</param>
    /// <param name="currentClub">The club that posesses the player. (Defaults to the players current <see cref="Kicker.CurrentClub"/>)</param>
    /// <returns></returns>
    public static bool CanBeDismissed(this Kicker kicker, Club currentClub = null)
    {
        // A club below or at the minimum count blocks dismissal. A player without a club can never
        // be dismissed.
        if (currentClub == null) currentClub = kicker.CurrentClub;
        bool kickerCountHigherThanMinKickerCount = currentClub != null && GetTrueKickerCount(currentClub) > GameDesignData.NewNegotiationConfigs.MinKickerCount;
        return kickerCountHigherThanMinKickerCount;
    }

    /// <summary>
    /// Checks if the given <see cref="Kicker"/> can be marked for <see cref="Transfer"/>, meaning that the execuanve board
    /// decided that this player is unsatisfactory and should be transferred. This method adheres to the clubs minimum kicker size because
    /// no finished negotiation should put the club below its minimum kicker size.
    /// </summary>
    /// <param name="kicker">The player that shall be checked.</param>
    /// <param name="currentClub">The club that posesses the player. (Defaults to the players current <see cref="Kicker.CurrentClub"/>)</param>
    /// <returns></returns>
    public static bool CanBeMarkedForTransfer(this Kicker kicker, Club currentClub = null)
    {
        if (currentClub == null) currentClub = kicker.CurrentClub;
        // Unlike dismissal, a player with no club passes the count check here. Lent players are
        // always refused.
        bool kickerCountHigherThanMinKickerCount = currentClub == null || GetTrueKickerCount(currentClub) > GameDesignData.NewNegotiationConfigs.MinKickerCount;
        return kickerCountHigherThanMinKickerCount && !kicker.IsCurrentlyLent();
    }


    /// <summary>
    /// Calculates the true <see cref="Club.Kickers">kicker</see> count of a <see cref="Club"/> based on the amount of
    /// players that are currently <see cref="Kicker.IsCurrentlyLent" >lent</see> as well as all kickers 
    /// to be transferred later.
    /// </summary>
    /// <param name="club"></param>
    /// <returns></returns>
    private static int GetTrueKickerCount(Club club)
    {
        if(club != GameManager.GetClubOfCurrentUser()){
            return club.Kickers.Count - GetLentKickerCount(club);
        }
        return club.Kickers.Count 
            - GetKickersInTransferCount(club)
            - GetLentKickerCount(club);
    }

    /// <summary>
    /// Checks if the given <see cref="Kicker"/> can be negotiated for.
    /// </summary>
    /// <param name="kicker">The player that shall be checked.</param>
    /// <param name="currentClub">The club that posesses the player. (Defaults to the players current <see cref="Kicker.CurrentClub"/>)</param>
    /// <param name="ignoreCooldown">Do not limit the <see cref="Kicker.NegotiationWaitingDays">negotiation cooldown</see> to the
    /// player. (Defaults to <value>false</value>)</param>
    /// <returns></returns>
    public static bool CanBeNegotiatedWith(this Kicker kicker, Club currentClub = null, bool ignoreCooldown = false)
    {
        if (currentClub == null) currentClub = kicker.CurrentClub;
        bool isOnCooldown = kicker.NegotiationWaitingDays > 0;

        bool isClubOfCurrentUser = currentClub == GameManager.GetClubOfCurrentUser();
        //if the player is a free agent, then there are no cooldown limitation, because there is possibly no negotiation range for a free agent
        //free agents should not be on cooldown

        if (currentClub == null)
        {
            return ignoreCooldown || !isOnCooldown;
        }


        //if the transfer market is open and the currentClub can buy another kicker
        bool isTransferMarketAvailable = TransferPeriodHelper.IsTransferMarketAvailable(CalendarManager.GetCurrentDate());
        // Outside an open transfer window, or for players not marked for transfer, the result is
        // always false.
        if (isTransferMarketAvailable && IsMarkedForTransfer(kicker))
        {

            
            //if the kicker can be negotiated with (countdown hit 0 and window still open)
            if(ignoreCooldown || !isOnCooldown)
            {
                // For the user's club, negotiations already scheduled count toward the maximum.
                // That way several pending deals cannot push the squad over the limit together.
                bool canAnotherKickerBeAdded = currentClub.Kickers.Count + (isClubOfCurrentUser ? NegotiationManager.GetCountOfScheduledNegotiations() : 0) < GameDesignData.NewNegotiationConfigs.MaxKickerCount;
                bool kickerCountHigherThanMinKickerCount = GetTrueKickerCount(currentClub) > GameDesignData.NewNegotiationConfigs.MinKickerCount;
                bool playerNotAlreadyPartOfNegotiation = !NegotiationManager.CheckIfKickerIsAlreadyScheduled(kicker.ID);
                bool playerNotLent = !kicker.IsCurrentlyLent();
                bool playerNotTransferedThisPeriod = !kicker.WasTransferredThisPeriod();

                bool canKickerBeBought = !kicker.currentlyBuying;


                return  canAnotherKickerBeAdded &&
                        kickerCountHigherThanMinKickerCount &&
                        playerNotAlreadyPartOfNegotiation && 
                        playerNotLent && 
                        playerNotTransferedThisPeriod && 
                        canKickerBeBought;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks if a <see cref="Kicker"/> allows a <see cref="ContractRenewal"/>.
    /// </summary>
    /// <param name="kicker"></param>
    /// <param name="maxAllowedRemainingContractMonths">The maximum months that the currently active contract should
    /// have left. (Defaults to 6 months as defined in the nominal rules.)</param>
    /// <returns></returns>
    public static bool AllowsContractExtension(this Kicker kicker, int? maxAllowedRemainingContractMonths = null)
    {
        // Extension is allowed only once the negotiation cooldown has expired and the current
        // contract has at most this many months left. For example, 6 months left passes the
        // default and 7 does not.
        if (maxAllowedRemainingContractMonths == null) maxAllowedRemainingContractMonths = 6;
        if(kicker.NegotiationWaitingDays <= 0)
        {
            return kicker.GetCurrentContract().GetRemainingContractDurationInMonths() <= maxAllowedRemainingContractMonths;
        }
        return false;
    }

    /// <summary>
    /// Checks if a <see cref="Kicker"/> was transferred (or planned to be transferred) in the current 
    /// or given <see cref="Tuple{CalDate, CalDat}">transfer period</see>.
    /// </summary>
    /// <param name="kicker"></param>
    /// <param name="currentClub">The club that posesses the player. (Defaults to the players current
    /// <see cref="Kicker.CurrentClub"/>).
    /// Needed for updated ClubWindow.</param>
    /// <param name="transferPeriodStartEnd">The transfer period that should be checked.
    /// (Defaults to current <see cref="TransferPeriodHelper.GetCurrentTransferPeriod(CalDate)">transfer period</see>).</param>
    /// <returns><see langword="true"/> if the player was <see cref="Transfer">transferred</see>
    /// in the given period , otherwise <see langword="false"/>.</returns>
    public static bool WasTransferredThisPeriod(this Kicker kicker, Club currentClub = null ,System.Tuple<CalDate, CalDate> transferPeriodStartEnd = null)
    {
        // Any signed future contract counts as transferred, whatever the period.
        if (kicker.GetFutureContract() != null)
            return true;

        if (transferPeriodStartEnd == null)
            transferPeriodStartEnd = TransferPeriodHelper.GetCurrentTransferPeriod(CalendarManager.GetCurrentDate());

        if (currentClub == null) currentClub = kicker.CurrentClub;
        var seasonStartDate = GameDesignData.SeasonData.StartDate;
        // In the window that starts the season, a player with at most one contract got it at game
        // start and is not treated as freshly transferred.
        bool isFirstTransferWindowDuringPreseason = transferPeriodStartEnd.Item1.GetMonth() == seasonStartDate.GetMonth()
            && transferPeriodStartEnd.Item1.GetYear() == seasonStartDate.GetYear()
            && kicker.GetAllContracts().Count <= 1;
        return currentClub != null && !isFirstTransferWindowDuringPreseason
            && kicker.GetCurrentContract().StartDate.IsWithinRange(transferPeriodStartEnd);
    }

    /// <summary>
    /// Checks if a <see cref="Kicker"/> is within the <see cref="KickerNegotiationValidator.ValidateKickerNegotiation">
    /// allowed strength range</see>.
    /// </summary>
    /// <param name="kicker"></param>
    /// <returns></returns>
    public static bool IsWithinAllowedStrengthRange(this Kicker kicker)
    {
        // Logs on every call, whatever the validator returns.
        LOG.PrintSingle("Not Negotiable", LOG.COLOR.lime, "Marktweg");
        return KickerNegotiationValidator.ValidateKickerNegotiation(kicker);
    }

    /// <summary>
    /// Updated ClubWindow: Gets the number of all <see cref="Kicker">kickers</see> of
    /// the given <see cref="Club"/> that are currently <see cref="Kicker.IsCurrentlyLent()">lent</see>.
    /// </summary>
    /// <param name="club"></param>
    /// <returns></returns>
    public static int GetLentKickerCount(this Club club)
    {
        return club.Kickers.FindAll(k => k.IsCurrentlyLent()).Count;
    }

    /// <summary>
    /// Gets the number of all <see cref="Kicker">kickers</see> of
    /// the given <see cref="Club"/> that are going to be or are currently going to be 
    /// <see cref="Kicker.Transfer">transfered</see>.
    /// </summary>
    /// <param name="club"></param>
    /// <returns></returns>
    public static int GetKickersInTransferCount(this Club club)
    {
        return club.Kickers.FindAll(IsMarkedForTransfer).Count;
    }

    /// <summary>
    /// Relies on the enum's numeric order. Only values strictly between KeepWithOutRenewal and
    /// KeepNoTransferWindow count as marked.
    /// </summary>
    public static bool IsMarkedForTransfer(this Kicker kicker)
    {
        return kicker.Transfer > TransferOrder.KeepWithOutRenewal 
            && kicker.Transfer < TransferOrder.KeepNoTransferWindow;
    }
}
