using System.Collections.Generic;


/// <summary>
/// Clubs are equal exactly when their IDs match, so two instances loaded for the same club count as
/// one in sets and dictionaries.
/// </summary>
public class ClubIDComparer : IEqualityComparer<Club>
{
    public bool Equals(Club x, Club y)
    {
        return x.ID == y.ID;
    }

    //Dieser Hashcode basiert auf der ID des Clubs => Wir vergleichen Clubs nach ID also müssen wir hiernach auch hashen
    public int GetHashCode(Club obj)
    {
        return (FNVConstants.OffsetBasis ^ obj.ID.GetHashCode()) * FNVConstants.Prime;
    }
}
