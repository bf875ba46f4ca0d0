namespace Enums
{
    /// <summary>
    /// The countries with their own league tables, under their English names. The values are the
    /// stored country IDs of Country.NAME_ID.
    /// </summary>
    public enum Country
    {
        England = (int)global::Country.NAME_ID.England,
        France = (int)global::Country.NAME_ID.Frankreich,
        Germany = (int)global::Country.NAME_ID.Deutschland,
        Italy = (int)global::Country.NAME_ID.Italien,
        Spain = (int)global::Country.NAME_ID.Spanien
    }
}
