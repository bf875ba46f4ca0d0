namespace MELVIREN.Negotiations
{
	/// <summary>
	/// Index of each value in the parameter list of the negotiations insert (DBQueriesUpsertDB.UpsertNegotiations),
	/// in the order of its columns.
	/// </summary>
	public enum ParameterName
	{
		ScheduledDate,
		InitiatorClubID,
		ContractorClubID,
		IsInitiatorUser,
		IsContractorUser,
		NegotiationType,
		SaveString
	}
}
