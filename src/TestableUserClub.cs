/*
 * Holds a club that tests can inject with OverrideUserClub; when none is set, CheckUserClub fills
 * it with the current user's club from GameManager.
 */
using Mono.Data.Sqlite;
using System.Xml.Serialization;

public abstract class TestableUserClub
{
    // Overriding User Club for Testing purposes
    private Club userClub = null;

    public void OverrideUserClub(Club club)
    {
        this.userClub = club;
    }

    private void CheckUserClub()
    {
        if (userClub == null)
        {
            userClub = GameManager.Instance.GetClubOfCurrentUser();
        }
    }
}
