using System.Collections.Generic;

namespace MELVIREN.Negotiations
{ 
	/// <summary>
	/// Holds all Negotiation Parameters in its library and offers generic type accessors.
	/// </summary>
	public class NegotiationDataHolder
	{
		/// <summary>
		/// Keyed by int; the engine sums over all entries regardless of key.
		/// </summary>
		public Dictionary<int, NegotiationData > NegotiationDataLibrary = new Dictionary<int, NegotiationData>();
		public long StartDate;

		public NegotiationDataHolder()
		{

		}

		public NegotiationDataHolder(int id, long startDate, int duration)
		{
			// id and duration are accepted but not stored.
			StartDate = startDate;
		}
		}

	public class SponsorNegotiationDataHolder : NegotiationDataHolder
	{
		public SponsorNegotiationDataHolder()
		{

		}
		}
}
