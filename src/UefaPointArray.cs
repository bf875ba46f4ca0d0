/*
 * Builds a fixed lookup table from integer keys to arrays of five decimal values, filled once by
 * the static constructor before the class is first used. Callers read it straight through the
 * public Dict field, since the class has no lookup method. The field is public and writable, so
 * other code can replace the dictionary or change an array after construction.
 */
using System.Collections.Generic;

public static class UefaPointArray
{
    /// <summary>
    /// Keys must be unique: Dictionary.Add throws on a duplicate, and inside the static constructor
    /// that surfaces as a TypeInitializationException on first use of the class.
    /// </summary>
    public static Dictionary<int, decimal[]> Dict;
    /// <summary>
    /// Keeps argument order, so index 0 holds p1 and index 4 holds p5; each call allocates a new
    /// array, so no two entries share storage.
    /// </summary>
    private static decimal[] EnList(decimal p1, decimal p2, decimal p3, decimal p4, decimal p5)
    {
        return new decimal[] { p1, p2, p3, p4, p5 };
    }

    static UefaPointArray()
    {
        // The static constructor runs only once, so the table is built a single time and every
        // entry below is added to this instance.
        Dict = new Dictionary<int, decimal[]>();

        // Enumerating Dict does not guarantee this insertion order, so code that needs ranked
        // entries must sort them itself.
        Dict.Add(159, EnList(17.714M, 23.000M, 20.214M, 23.928M, 20.142M));
        Dict.Add(34, EnList(17.928M, 14.714M, 15.857M, 16.428M, 14.571M));
        Dict.Add(41, EnList(16.428M, 16.785M, 13.571M, 14.250M, 14.928M));
        Dict.Add(66, EnList(14.416M, 14.166M, 19.000M, 11.500M, 14.250M));
        Dict.Add(46, EnList(11.750M, 8.500M, 10.916M, 11.083M, 14.416M));
        Dict.Add(140, EnList(9.750M, 10.416M, 9.666M, 11.500M, 9.200M));
        Dict.Add(137, EnList(11.750M, 9.916M, 9.083M, 10.500M, 8.083M));
        Dict.Add(186, EnList(9.500M, 7.833M, 10.000M, 9.800M, 5.500M));
        Dict.Add(18, EnList(6.500M, 6.400M, 9.600M, 7.400M, 12.500M));
        Dict.Add(184, EnList(10.200M, 6.700M, 6.000M, 6.600M, 9.700M));
        Dict.Add(179, EnList(8.500M, 8.000M, 3.875M, 7.300M, 5.500M));
        Dict.Add(148, EnList(8.375M, 7.200M, 6.900M, 5.300M, 4.300M));
        Dict.Add(119, EnList(4.214M, 5.916M, 6.083M, 5.750M, 9.100M));
        Dict.Add(52, EnList(4.400M, 6.100M, 6.200M, 5.400M, 5.800M));
        Dict.Add(126, EnList(2.250M, 7.800M, 4.125M, 3.800M, 7.375M));
        Dict.Add(84, EnList(4.375M, 4.375M, 6.875M, 4.500M, 5.125M));
        Dict.Add(139, EnList(6.800M, 6.875M, 5.125M, 2.250M, 3.300M));
        Dict.Add(33, EnList(3.300M, 3.800M, 2.900M, 5.500M, 8.500M));
        Dict.Add(197, EnList(4.500M, 1.750M, 5.500M, 5.125M, 3.000M));
        Dict.Add(136, EnList(2.500M, 3.125M, 4.750M, 5.500M, 3.875M));
        Dict.Add(147, EnList(5.125M, 3.200M, 3.900M, 4.750M, 2.750M));
        Dict.Add(65, EnList(3.250M, 5.750M, 1.375M, 2.250M, 6.750M));
        Dict.Add(149, EnList(4.300M, 3.250M, 4.000M, 3.000M, 4.375M));
        Dict.Add(198, EnList(4.000M, 2.750M, 3.300M, 3.000M, 5.500M));
        Dict.Add(125, EnList(4.900M, 2.600M, 2.200M, 7.250M, 1.375M));
        Dict.Add(12, EnList(3.000M, 2.500M, 3.625M, 4.375M, 4.250M));
        Dict.Add(27, EnList(0.750M, 5.625M, 4.250M, 1.000M, 4.250M));
        Dict.Add(156, EnList(3.000M, 2.500M, 2.750M, 4.250M, 2.875M));
        Dict.Add(75, EnList(1.375M, 3.125M, 3.375M, 4.625M, 2.750M));
        Dict.Add(157, EnList(3.250M, 2.625M, 4.000M, 1.000M, 2.250M));
        Dict.Add(151, EnList(1.500M, 1.625M, 2.750M, 3.750M, 2.125M));
        // A zero here is a stored value, not a missing entry; key 79 below is present even though
        // all five of its slots are zero.
        Dict.Add(92, EnList(0.000M, 1.000M, 2.500M, 5.000M, 2.500M));
        Dict.Add(187, EnList(3.000M, 0.875M, 2.125M, 1.625M, 1.875M));
        Dict.Add(108, EnList(2.250M, 3.375M, 1.750M, 1.250M, 0.875M));
        Dict.Add(64, EnList(1.250M, 2.500M, 2.500M, 1.125M, 1.000M));
        Dict.Add(45, EnList(2.000M, 0.500M, 2.400M, 1.000M, 1.750M));
        Dict.Add(5, EnList(0.750M, 2.000M, 0.875M, 2.125M, 0.875M));
        Dict.Add(63, EnList(1.000M, 0.250M, 2.000M, 0.700M, 2.625M));
        Dict.Add(23, EnList(1.250M, 1.500M, 1.750M, 1.500M, 0.500M));
        Dict.Add(49, EnList(1.500M, 1.875M, 1.250M, 0.625M, 1.125M));
        Dict.Add(89, EnList(1.250M, 1.625M, 0.250M, 1.625M, 1.375M));
        Dict.Add(105, EnList(1.250M, 0.500M, 1.125M, 1.500M, 1.250M));
        Dict.Add(43, EnList(0.375M, 1.000M, 1.500M, 1.000M, 1.375M));
        Dict.Add(111, EnList(1.375M, 1.250M, 0.750M, 1.000M, 0.875M));
        Dict.Add(11, EnList(0.875M, 1.125M, 0.375M, 1.625M, 1.125M));
        Dict.Add(94, EnList(1.375M, 1.500M, 0.500M, 0.750M, 0.750M));
        Dict.Add(123, EnList(1.000M, 0.875M, 1.375M, 0.750M, 0.500M));
        Dict.Add(93, EnList(1.125M, 1.250M, 0.500M, 0.750M, 0.500M));
        Dict.Add(100, EnList(0.875M, 0.875M, 0.125M, 0.875M, 1.250M));
        Dict.Add(196, EnList(0.500M, 0.750M, 0.125M, 1.500M, 1.000M));
        Dict.Add(192, EnList(0.500M, 0.875M, 1.375M, 0.375M, 0.375M));
        Dict.Add(109, EnList(0.000M, 0.000M, 0.250M, 0.750M, 1.500M));
        // Decimal literals are stored exactly as written, so sums come out exact: 0.000 + 0.333 +
        // 0.500 + 0.166 + 0.166 = 1.165.
        Dict.Add(7, EnList(0.000M, 0.333M, 0.500M, 0.166M, 0.166M));
        Dict.Add(144, EnList(0.000M, 0.333M, 0.000M, 0.000M, 0.000M));
        Dict.Add(79, EnList(0.000M, 0.000M, 0.000M, 0.000M, 0.000M));
    }
}
