/*
 * Extracts member names from lambda expressions, so the names come from compiled code rather than
 * string literals. The method overloads read the called method from a call body, and the property
 * overloads read the accessed member from a member-access body.
 */
using System;
using System.Linq.Expressions;

namespace EvtaTro.UnityExtensions.Utilities
{
    public static class NameOf
    {
        private static string InternalGetMethodName(LambdaExpression expression)
        {
            // Throws InvalidCastException unless the body is a method call; () => Save() gives
            // "Save".
            return ((MethodCallExpression)expression.Body).Method.Name;
        }


        public static string GetMethodName(Expression<Action> expression)
        {
            return InternalGetMethodName(expression);
        }


        public static string GetMethodName<T>(Expression<Action<T>> expression)
        {
            return InternalGetMethodName(expression);
        }


        private static string InternalGetPropertyName(LambdaExpression expression)
        {
            // Works for fields as well as properties. A body that is not a member access, such as
            // x => x.A + 1, throws on the cast.
            return ((MemberExpression)expression.Body).Member.Name;
        }


        public static string GetPropertyName<TResult>(Expression<Func<TResult>> expression)
        {
            return InternalGetPropertyName(expression);
        }


        public static string GetPropertyName<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            return InternalGetPropertyName(expression);
        }
    }
}
