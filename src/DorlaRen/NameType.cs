using System;

namespace DorlaRen
{
    /// <summary>
    /// Kinds of names in the name lists. Flags, so several lists can be drawn from at once, e.g.
    /// COMMON | OLD for a last name that is either common or old-fashioned.
    /// </summary>
    [Flags]
    public enum NameType
    {
        Male = 1,
        LastName = 2,
        COMMON = 4,
        OLD = 8
    }
}
