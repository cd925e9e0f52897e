namespace DalvoTro
{
 	/// <summary>
 	/// Codes 1 to 24 are gateway results. DelayRequired sits apart at 100, so new gateway codes can
 	/// be added without clashing with it.
 	/// </summary>
 	public enum ResultCodes
	{
		Unknown = 0,

		OK = 1,
		NoUsername = 2,
		NoPassword = 3,
		NoTo = 4,
		NoText = 5,
		LoginInvalid = 6,
		InsufficientCredit = 7,
		GatewayError = 8,
		InternalError = 9,
		HTTPConnectionError = 10,  // and can't establish HTTPS connection
		InvalidNumber = 11,
		InvalidRequest = 12,
		ServerTooBusy = 13,	// Please try resending your request shortly
		MsgIdInvalid = 14,
		ParameterMissing = 15,
		ParameterInvalid = 16,
		AccountExists = 17,
		TooManyNumbers = 18,
		NoMsgId = 19,
		DailyAllowanceExceeded = 20,
		MonthlyAllowanceExceeded = 21,
		AuthParameterMissing = 22,
		AuthParameterInvalid = 23,
		ConnectionNotSecure = 24,

		DelayRequired = 100,
	}

	/// <summary>
	/// These statuses describe a message's delivery progress, separately from the request results
	/// in ResultCodes.
	/// </summary>
	public enum MessageStatus
	{
		Unknown = 0,

		OK = 1,                     // The request completed successfully.
		MessageQueued = 2,          // The message has been queued for delivery.
		MessageSent = 3,            // The message has been sent to the target network.
		MessageDelivered = 4,       // The message has reached the target handset.
		ErrorWithRequest = 5,       // There is something wrong with the request. (Eg missing fields, address invalid)
		UnableToDeliver = 6,        // The destination mobile is invalid or not able to receive SMS.
		RoutingError = 7,           // Failure to route the message via any available network.
		/// <summary>
		/// An expired message is a final failure, so it should not be polled again.
		/// </summary>
		MessageExpired = 8,         // The maximum time allowed for delivery of this message has expired, final failure.
	}
}
