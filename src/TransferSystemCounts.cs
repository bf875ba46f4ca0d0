/// <summary>
/// Holds four public integer counters for a transfer period: day count, current iteration step,
/// full request count and previous-day count variation. The parameterless constructor zeroes all
/// four, and the other sets them in that order.
/// </summary>
public class TransferSystemCounts
{
  public int TransferPeriodDayCount;
  public int CurrentIterationStep;
  public int FullRequestCount;
  public int PreviousDayCountVariation;

  public TransferSystemCounts()
  {
    TransferPeriodDayCount = 0;
    CurrentIterationStep = 0;
    FullRequestCount = 0;
    PreviousDayCountVariation = 0;
  }

  public TransferSystemCounts(int transferPeriodDayCount, int currentTransferPeriodIterationStep
                              , int fullTransferRequestCount, int previousDayCountVariation)
  {
    TransferPeriodDayCount = transferPeriodDayCount;
    CurrentIterationStep = currentTransferPeriodIterationStep;
    FullRequestCount = fullTransferRequestCount;
    PreviousDayCountVariation = previousDayCountVariation;
  }
}
