using System;

/// <summary>
/// Runs an action on a condition written as a chain: If(condition).Then(action).Else(action).
/// </summary>
public static class IfthenElse
{
    public static Branch If(bool condition)
    {
        return new Branch(condition);
    }

    /// <summary>
    /// Holds the condition of one If, so that Then and Else each run only on their side of it.
    /// </summary>
    public struct Branch
    {
        private readonly bool condition;

        public Branch(bool condition)
        {
            this.condition = condition;
        }

        public Branch Then(Action action)
        {
            if (condition)
            {
                action();
            }
            return this;
        }

        public void Else(Action action)
        {
            if (!condition)
            {
                action();
            }
        }
    }
}
