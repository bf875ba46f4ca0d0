/// <summary>
/// A club's request for a kicker of a position within a strength range, filled from the
/// transferrable kickers (TransferRequestSolver) or by a newly generated kicker.
/// </summary>
public class TransferRequest
{
    public int FromClubID { get; }
    public float RequiredMinStrength { get; }
    public float RequiredMaxStrength { get; }
    public Kicker.NewPositions RequiredNewPosition { get; }

    /// <summary>
    /// Set once a kicker was transferred or generated for this request.
    /// </summary>
    public bool granted;

    public TransferRequest(int fromClubID, float requiredMinStrength, float requiredMaxStrength, Kicker.NewPositions requiredNewPosition)
    {
        FromClubID = fromClubID;
        RequiredMinStrength = requiredMinStrength;
        RequiredMaxStrength = requiredMaxStrength;
        RequiredNewPosition = requiredNewPosition;
    }
}
