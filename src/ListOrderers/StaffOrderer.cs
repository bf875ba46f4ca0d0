/*
 * Sorts staff lists by one chosen attribute and returns a new sorted list, leaving the input
 * unchanged. OrderListBasedOnTarget maps the attribute to a key selector, and SmartOrder applies
 * LINQ's stable ascending or descending order with that key, so staff with equal keys keep their
 * input order. The value None, like any unhandled value, returns null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ListOrderers
{
    public class StaffOrderer
    {
        public enum OrderAttribute
        {
            None,
            Talent,
            Name,
            Age,
            Salary,
            ContractEnd,
            Country,
            Skills
        }
        public static List<Staff> GetOrderedStaffList(List<Staff> targetList, OrderAttribute targetValue, bool descending = false)
        {
            return OrderListBasedOnTarget(targetList, targetValue, descending);
        }
        private static List<Staff> OrderListBasedOnTarget(List<Staff> staff, OrderAttribute target, bool descending)
        {
            switch (target)
            {
                case OrderAttribute.None:
                    // None means no ordering was chosen; callers get null, not the unsorted list.
                    return null;
                case OrderAttribute.Talent:
                    return SmartOrder(staff, x => x.Talent, descending); 
                case OrderAttribute.Name:
                    // The key is "First Last", so names are compared as whole strings: first names
                    // decide, and last names only break ties. For example, "Anna Zed" sorts before
                    // "Ben Abe".
                    return SmartOrder(staff, x => x.FirstName + " " + x.LastName, descending); 
                case OrderAttribute.Age:
                    return SmartOrder(staff, x => x.Age, descending);
                case OrderAttribute.Salary:
                    // Salary and ContractEnd read x.Contract, so every staff member needs a
                    // non-null Contract for these attributes or a NullReferenceException is
                    // thrown.
                    return SmartOrder(staff, x => x.Contract.YearlySalary, descending);
                case OrderAttribute.ContractEnd:
                    // The contract end is wrapped in a CalDate, and the default comparer for
                    // CalDate decides the order.
                    return SmartOrder(staff, x => new CalDate(x.Contract.ContractEnd), descending); 
                case OrderAttribute.Country:
                    return SmartOrder(staff, x => x.NativeCountry.Name, descending);
                case OrderAttribute.Skills:
                    // The skill count is computed by calling GetSkillCount during sorting.
                    return SmartOrder(staff, x => x.GetSkillCount(), descending);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Without a comparer, the default comparer for T orders the keys; otherwise the given
        /// comparer does. The result is always a new list.
        /// </summary>
        public static List<Staff> SmartOrder<T>(List<Staff> staff, Func<Staff, T> keySelector, bool descending, IComparer<T> comparer = null)
        {
            if (comparer == null)
            {
                if (!descending)
                {
                    return staff.OrderBy(keySelector).ToList();
                }
                return staff.OrderByDescending(keySelector).ToList();
            }
            if (!descending)
            {
                return staff.OrderBy(keySelector, comparer).ToList();
            }
            return staff.OrderByDescending(keySelector, comparer).ToList();
        }
    }
}
