namespace DalvoTro
{
	/// <summary>
	/// Message Status Returned by the gateway
	/// </summary>
	public enum MessageStatus
	{
		/// <summary>
		/// Unknown is 0, so a status that was never set reads as Unknown.
		/// </summary>
		Unknown = 0,
		OK = 1,
		MessageQueued = 2,
		MessageSent = 3,
		MessageDelivered = 4,
		ErrorWithRequest = 5,
		UnableToDeliver = 6,
		RoutingError = 7,
		MessageExpired = 8,
	} // End of MessageStatus
}
