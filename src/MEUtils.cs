/*
 * Maps a rating up to the next allowed grade from a fixed table.
 */
using System;

public static class MEUtils
{
     private static float[] grades = new[]
     {
         0, 1, 1.5f, 2, 2.5f, 3, 3.5f, 4, 4.5f, 5, 5.5f, 6
     };

    /// <summary>
    /// Returns the first grade that the rating is below or equal to: 2.2 gives 2.5, 0.3 gives 1 and
    /// 3 gives 3. Negative ratings, ratings above 6 and NaN throw.
    /// </summary>
    public static float RoundRatingToPointFiveValues(float actualRating)
    {
        float previousGrad = 0;
        
        foreach (var grad in grades)
        {
            if (actualRating >= previousGrad && actualRating < grad)
            {
                return grad;
            }
            else if (actualRating == grad)
            {
                return grad;
            }

            previousGrad = grad;
        }

        throw new Exception("Rating of " + actualRating + " is not a possible Value");
    }
}
