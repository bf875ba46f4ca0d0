/// <summary>
/// Constants of the 32-bit FNV-1a hash, which the equality comparers use to spread the hash codes
/// of their keys: hash = (OffsetBasis ^ value) * Prime.
/// </summary>
public static class FNVConstants
{
    /// <summary>
    /// The 32-bit offset basis 2166136261, kept as int so that it mixes with int hash codes.
    /// </summary>
    public const int OffsetBasis = unchecked((int)2166136261);

    public const int Prime = 16777619;
}
