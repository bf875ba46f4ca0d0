/*
 * Small array and list helpers: filling the first empty slot, a linear membership test, and an
 * in-place Fisher-Yates shuffle that falls back to one shared Random when none is given.
 */
using System;
using System.Collections.Generic;

public static class ArrayExtension
{
    /// <summary>
    /// Writes obj into the first null slot only and then stops; a full array is left unchanged.
    /// </summary>
    public static void AddToArrayHelper<T>(ref T[] targetArray, ref T obj)
    {
        for (int i = 0; i < targetArray.Length; i++)
        {
            if (targetArray[i] == null)
            {
                targetArray[i] = obj;
                break;
            }
        }
    }

    public static bool Contains<T>(this T[] array, T obj)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // A null element is compared without throwing.
            if (EqualityComparer<T>.Default.Equals(array[i], obj))
            {
                return true;
            }
        }
        return false;
    }

    public static void FisherYatesShuffle<T>(this IList<T> array, System.Random random = null)
    {
        if(random == null)
        {
            random = rng;
        }
        int n = array.Count;
        while (n > 1)
        {
            n--;
            // k ranges over 0..n inclusive, so the element may stay where it is; for three items n
            // runs 2 and then 1.
            int k = random.Next(n + 1);
            T value = array[k];
            array[k] = array[n];
            array[n] = value;
        }
    }

    static System.Random rng = new System.Random();
}
