/// <summary>
/// Pairs a user's kicker with a transfer request as one value.
/// </summary>
public struct UserTransferRequest
{
    public Kicker UserKicker;
    public TransferRequest Request;

    public UserTransferRequest(Kicker k, TransferRequest r)
    {
        UserKicker = k;
        Request = r;
    }
}
