/*
 * Lazy shuffling of any sequence: the public overloads check for null when called, and the private
 * iterator buffers the source and draws one element per step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// based on https://stackoverflow.com/questions/3118048/randomize-linqextension
/// </summary>
public static class EnumerableExtension
{
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
    {
        return source.Shuffle(new Random());
    }

    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, Random rng)
    {
        if (source == null) throw new ArgumentNullException("Source is null");
        return ShuffleIterator(source, rng);
    }

    private static IEnumerable<T> ShuffleIterator<T>(this IEnumerable<T> source, Random rng)
    {
        List<T> buffer = source.ToList();
        for (int i = 0; i < buffer.Count; i++)
        {
                // Partial Fisher-Yates: j is picked from the untaken range i..Count-1, the picked
                // item is yielded, and buffer[i] moves into slot j so it stays available.
                int j = rng.Next(i, buffer.Count);
                yield return buffer[j];

                buffer[j] = buffer[i];
        }
    }
}
