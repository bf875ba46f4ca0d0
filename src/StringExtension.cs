/*
 * Returns the string with its first character upper-cased and the rest unchanged.
 */
using System.Linq;
using UnityEngine;

public static class StringExtension
{
    public static string FirstCharToUpper(this string input)
    {
        switch (input)
        {
            case null: throw new System.ArgumentNullException(nameof(input));
            // Empty input throws too, because there is no first character to change.
            case "": throw new System.ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
            default:
                var firstLetter = input.First();
                // ToUpper uses the current culture.
                return firstLetter.ToString().ToUpper() + input.Substring(1);
        }
    }
}
