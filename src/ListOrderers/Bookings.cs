/*
 * Sorts booking lists by category, date, income or outcome and returns a new sorted list, leaving
 * the input list unchanged. Each attribute maps to a key selector that SmartOrder passes to LINQ's
 * stable OrderBy or OrderByDescending, so bookings with equal keys keep their input order.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace ListOrderers
{
    public class Bookings
    {
        public enum OrderAttribute
        {
            Category,
            Date,
            Income,
            Outcome
        }
        /// <summary>
        /// The result is a new list, or null for an attribute value the switch does not handle.
        /// </summary>
        public static List<Booking> GetOrderedStaffList(List<Booking> targetList, OrderAttribute targetValue, bool descending = false)
        {
            return OrderListBasedOnTarget(targetList, targetValue, descending);
        }
        private static List<Booking> OrderListBasedOnTarget(List<Booking> booking, OrderAttribute target, bool descending)
        {
            switch (target)
            {
                case OrderAttribute.Category:
                    return SmartOrder(booking, x => x.Type, descending);
                case OrderAttribute.Date:
                    return SmartOrder(booking, x => x.DateTimeStamp, descending);
                case OrderAttribute.Income:
                    return SmartOrder(booking, x => x.Value, descending);
                case OrderAttribute.Outcome:
                    // Outcome sorts by the negated Value. For values 50, -20 and -80, ascending
                    // Income gives -80, -20, 50, while ascending Outcome gives 50, -20, -80.
                    return SmartOrder(booking, x =>-x.Value, descending);
                default:
                    return null;
            }
        }

         /// <summary>
         /// Without a comparer, the default comparer for T orders the keys; otherwise the given
         /// comparer does.
         /// </summary>
         public static List<Booking> SmartOrder<T>(List<Booking> bookings, Func<Booking, T> keySelector, bool descending, IComparer<T> comparer = null)
        {
            if (comparer == null)
            {
                if (!descending)
                {
                    return bookings.OrderBy(keySelector).ToList();
                }
                return bookings.OrderByDescending(keySelector).ToList();
            }
            if (!descending)
            {
                return bookings.OrderBy(keySelector, comparer).ToList();
            }
            return bookings.OrderByDescending(keySelector, comparer).ToList();
        }


    }
}
