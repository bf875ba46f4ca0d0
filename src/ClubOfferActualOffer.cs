/// <summary>
/// Class containing a club offer with its starting bank balance and credit
/// </summary>
[System.Serializable]
public class ClubOfferActualOffer
{
	/// <summary>
	/// Starting bank balance and credit for the offered club.
	/// </summary>
	public decimal BankBalance;
	public decimal Credit;
	public Club Club;
	public int stadionSize;

	public ClubOfferActualOffer(Club club, decimal bankBalance, decimal credit)
	{
		Club = club;
		BankBalance = bankBalance;
		Credit = credit;
	}
}
