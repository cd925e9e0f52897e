namespace DalvoTro
{
	/// <summary>
	/// Message status info for each recipient
	/// </summary>
	public class SendStatus
	{
		private string m_sTo;
		/// <summary>
		/// Starts as Unknown until the gateway result is filled in for this recipient.
		/// </summary>
		private ResultCodes m_eResultCode = ResultCodes.Unknown;
		private string m_sMessageId;

		/// <summary>
		/// Recipient's number
		/// </summary>
		public string To
		{
			get {return(m_sTo);}
			set {m_sTo = value;}
		}

		/// <summary>
		/// Message ID
		/// </summary>
		public string MessageId
		{
			get {return(m_sMessageId);}
			set {m_sMessageId = value;}
		}
		
		/// <summary>
		/// Result Code
		/// </summary>
		public ResultCodes ResultCode
		{
			get {return(m_eResultCode);}
			set {m_eResultCode = value;}
		}		
	}
}
