/*
 * Derives transfer window dates and checks from the month and day values in
 * GameDesignData.TransferMarketSettings, and builds each CalDate with Season.None.
 * GetCurrentTransferPeriod picks a window by month. The date checks compare a date with the
 * configured date in that date's own year, and the availability and break checks look at the month
 * alone.
 */
using System;

public static class TransferPeriodHelper
{
    /// <summary>
    /// Months 1 to 8 select the summer window of today's year, and later months select the winter
    /// window of the same year. A March date returns that year's summer window and an October date
    /// returns that year's winter window.
    /// </summary>
    public static Tuple<CalDate, CalDate> GetCurrentTransferPeriod(CalDate today)
    {
        CalDate start;
        CalDate end;

        int year = today.GetYear();

        if (today.GetMonth() <= 8)
        {
            //Summer period..
            start  = GetSummerPeriodStartDate(year);
            end  = GetSummerPeriodEndDate(year);
        }
        else
        {
            //Winter period..
            start = GetWinterPeriodStartDate(year);
            end = GetWinterPeriodEndDate(year);
        }

        return new Tuple<CalDate, CalDate>(start, end);
    }

    public static CalDate GetSummerPeriodEndDate(int year)
    {
        return new CalDate(year, GameDesignData.TransferMarketSettings.SummerPeriodEndMonth, GameDesignData.TransferMarketSettings.SummerPeriodEndDay, EventDefinitions.Season.None);
    }

    public static CalDate GetSummerPeriodStartDate(int year)
    {
        return new CalDate(year, GameDesignData.TransferMarketSettings.SummerPeriodStartMonth, GameDesignData.TransferMarketSettings.SummerPeriodStartDay, EventDefinitions.Season.None);
    }

    /// <summary>
    /// Winter start and end share WinterPeriodMonth, so the winter window falls inside one month
    /// and only the days differ.
    /// </summary>
    public static CalDate GetWinterPeriodEndDate(int year)
    {
        return new CalDate(year, GameDesignData.TransferMarketSettings.WinterPeriodMonth, GameDesignData.TransferMarketSettings.WinterPeriodEndDay, EventDefinitions.Season.None);
    }

    public static CalDate GetWinterPeriodStartDate(int year)
    {
        return new CalDate(year, GameDesignData.TransferMarketSettings.WinterPeriodMonth, GameDesignData.TransferMarketSettings.WinterPeriodStartDay, EventDefinitions.Season.None);
    }

    public static bool IsSummerPeriodEndDate(CalDate date)
    {
        return date.Equals(GetSummerPeriodEndDate(date.GetYear()));
    }

    public static bool IsSummerPeriodStartDate(CalDate date)
    {
        return date.Equals(GetSummerPeriodStartDate(date.GetYear()));
    }

    /// <summary>
    /// Ignores days: any day from the summer start month to the summer end month inclusive, or in
    /// the winter month, counts as open.
    /// </summary>
    public static bool IsTransferMarketAvailable(CalDate today)
    {
        int month = today.GetMonth();
        return (month >= GameDesignData.TransferMarketSettings.SummerPeriodStartMonth && month <= GameDesignData.TransferMarketSettings.SummerPeriodEndMonth) || (month == GameDesignData.TransferMarketSettings.WinterPeriodMonth);
    }

    public static bool IsTransferPeriodEndDate(CalDate date)
    {
        return IsSummerPeriodEndDate(date) || IsWinterPeriodEndDate(date);
    }

    public static bool IsTransferPeriodStartDate(CalDate date)
    {
        return IsSummerPeriodStartDate(date) || IsWinterPeriodStartDate(date);
    }

    /// <summary>
    /// True only for months strictly between the winter month and the summer end month. With a
    /// winter month of 1 and a summer end month of 8, months 2 to 7 qualify.
    /// </summary>
    public static bool IsWinterBreak(CalDate today)
    {
        int month = today.GetMonth();
        return month < GameDesignData.TransferMarketSettings.SummerPeriodEndMonth && month > GameDesignData.TransferMarketSettings.WinterPeriodMonth;
    }

    public static bool IsWinterPeriodEndDate(CalDate date)
    {
        return date.Equals(GetWinterPeriodEndDate(date.GetYear()));
    }

    public static bool IsWinterPeriodStartDate(CalDate date)
    {
        return date.Equals(GetWinterPeriodStartDate(date.GetYear()));
    }
}
