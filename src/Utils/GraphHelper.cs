/*
 * Converts graph x-axis values between their types and screen distances. GetDifference turns two
 * values into a distance, AddX steps a value forward, and ToString labels it for a display format.
 * Values may be CalDate, int, float or decimal, and each method picks its branch from the runtime
 * type of its first argument. Month positions use a season axis that starts in July.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


namespace Utils
{
    class GraphHelper
    {
        /// <summary>
        /// Maps each calendar month to its place in a season running July to June, so July is 1 and
        /// June is 12.
        /// </summary>
        private static Dictionary<int, int> seasonMonthMapping = new Dictionary<int, int>
        {
            {7,1 },
            {8,2 },
            {9,3 },
            {10,4 },
            {11,5 },
            {12,6 },
            {1,7 },
            {2,8 },
            {3,9 },
            {4,10 },
            {5,11 },
            {6,12 },
        };


        /// <summary>
        /// Get the pro-rata difference between two IComparable objects, supporting CalDate, int and float.
        /// </summary>
        /// <param name="start">Base object</param>
        /// <param name="end">Step-ahead object</param>
        /// <param name="format">Display format of base and step-ahead</param>
        /// <param name="fixStepSize">Fixed number of pixels per unit to compensate time convert distortion.</param>
        /// <returns>Pro-rata float value on the graph between start and end</returns>
        public static float GetDifference(IComparable start, IComparable end, GraphScript.XAxisValueDisplayFormat format = GraphScript.XAxisValueDisplayFormat.Default, int fixStepSize = 0)
        {
            if (start.GetType() == typeof(CalDate))
            {
                var endC = end as CalDate;
                var startC = start as CalDate;

                if(format == GraphScript.XAxisValueDisplayFormat.Month)
                {
                    // Each date sits at its season month plus the elapsed fraction of that month.
                    // For 15 August in a 31-day month that is 2 + 15/31, about 2.48; for 1 October
                    // it is 4 + 1/31, about 4.03; the difference of about 1.55 is then multiplied
                    // by fixStepSize. With the default fixStepSize of 0 this returns 0, and two
                    // dates on either side of the July boundary give a negative value.
                    float after = (seasonMonthMapping[endC.GetMonth()] + ((float)endC.GetDay() / (float)endC.GetDaysInMonth()));
                    float before = (seasonMonthMapping[startC.GetMonth()] + ((float)startC.GetDay() / (float)startC.GetDaysInMonth()));

                    return (after - before) * fixStepSize;
                }

                //Day specific step size 
                return (float)((endC.GetDateTime() - startC.GetDateTime()).TotalDays);
            }
            if (start.GetType() == typeof(int))
            {
                // end is unboxed as the same type as start, so an end of another type throws
                // InvalidCastException.
                int endC = (int)end;
                int startC = (int)start;

                return endC - startC;
            }
            if (start.GetType() == typeof(float))
            {
                float endC = (float)end;
                float startC = (float)start;

                return endC - startC;
            }
            if (start.GetType() == typeof(decimal))
            {
                decimal endC = (decimal)end;
                decimal startC = (decimal)start;

                return (float)(endC - startC);
            }

            // Any other start type ends here.
            throw new Exception("Wrong type");
        }

        public static IComparable AddX(IComparable Base, int Add)
        {
            var type = Base.GetType();

            if (type == typeof(CalDate))
            {
                // The date moves by Add days, and the new CalDate carries Season.None.
                return new CalDate((Base as CalDate).AddDays(Add), EventDefinitions.Season.None);
            }
            else if (type == typeof(float))
            {
                return (float)Base + Add;
            }
            else if (type == typeof(decimal))
            {
                return (decimal)Base + Add;
            }
            else
            {
                // Every type not matched above is unboxed as int, which throws for anything but an
                // int.
                return (int)Base + Add;
            }

        }

        public static string ToString(IComparable value, GraphScript.XAxisValueDisplayFormat format)
        {
            if (value.GetType() == typeof(CalDate))
            {
                var convertValue = value as CalDate;

                switch (format)
                {
                    case GraphScript.XAxisValueDisplayFormat.MonthYear:
                        return convertValue.GetMonthName() + " " + convertValue.GetYearName();
                    case GraphScript.XAxisValueDisplayFormat.Year:
                        return convertValue.GetYearName();
                    case GraphScript.XAxisValueDisplayFormat.Month:
                        return convertValue.GetMonthName();
                    case GraphScript.XAxisValueDisplayFormat.Season:
                        string seasonLabel = "";
                        // Months before July belong to the season that began the year before:
                        // March 2021 is labelled 2020 / 2021, and September 2021 is labelled 2021
                        // / 2022.
                        if ((value as CalDate).GetMonth() < 7)
                        {
                            seasonLabel = ((value as CalDate).GetYear() - 1).ToString() + " / " + (value as CalDate).GetYear().ToString();
                        }
                        else
                        {
                            seasonLabel = ((value as CalDate).GetYear()).ToString() + " / " + ((value as CalDate).GetYear() + 1).ToString();
                        }

                        return seasonLabel;


                    // Any format without its own case falls through to the Full format's short
                    // date string.
                    default:
                    case GraphScript.XAxisValueDisplayFormat.Full:

                        return convertValue.ToString("d");
                }
            }
            else if (value.GetType() == typeof(int) && format == GraphScript.XAxisValueDisplayFormat.Month)
            {
                // Month numbers 1 to 12 are named by building a date in that month and reading its
                // month name; other ints fall through.
                if ((int)value <= 12 && (int)value > 0)
                {
                    CalDate convertValue = new CalDate(2020, (int)value, 15, EventDefinitions.Season.None);
                    return convertValue.GetMonthName();
                }
            }


            // Every remaining value is unboxed as int, so a float or decimal that reaches this
            // line throws InvalidCastException.
            return ((int)value).ToString();

        }


    }
}
