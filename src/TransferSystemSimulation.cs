using System;
using System.Collections.Generic;

public partial class TransferSystem
{
    /// <summary>
    /// Runs one whole transfer period at once (the developer shortcut SimulateTransferMarketSeason):
    /// the market of the period holding startDay is set up, the requests are solved workday by workday
    /// as in ManageActiveTransferPeriod, and the period is closed as on its end day, which moves the
    /// period dates, LendableDay among them, to the next period.
    /// </summary>
    private void SimulateTransferPeriod(CalDate startDay)
    {
        Tuple<CalDate, CalDate> period = TransferPeriodHelper.GetCurrentTransferPeriod(startDay);

        InitiateTransferMarket(period.Item1);

        for (CalDate day = period.Item1; day <= period.Item2; day = new CalDate(day.AddDays(1), EventDefinitions.Season.None))
        {
            if (IsWorkDay(day))
            {
                RequestSolver.CalculateDailyRequests(new List<Kicker>(currentUserref.currentClub.Kickers));
            }
        }

        ContractHandler.RemoveExpiringContractKickersAtTransferPeriodEnd(period.Item2);
        ResetTransfermarket();
        SetUpNextPeriodDates(new CalDate(period.Item2.AddDays(1), EventDefinitions.Season.None));
    }
}
