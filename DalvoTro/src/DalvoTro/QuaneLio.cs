using System;
using System.Xml.Serialization;
using System.Collections.Specialized;

namespace DalvoTro
{
	/// <summary>
	/// Thrown when the gateway answers with any result code other than OK; ResultCode carries that
	/// code so callers can branch on it without parsing the message text.
	/// </summary>
	public class QuaneLioException : Exception
	{
		public ResultCodes ResultCode;

		public QuaneLioException(ResultCodes resultCode, 
								   string description) : base(description)
		{
			ResultCode = resultCode;
		}

		/// <summary>
		/// Same as the two-argument form but keeps the underlying failure as InnerException.
		/// </summary>
		public QuaneLioException(ResultCodes resultCode, 
								   string description,
								   Exception innerException) : base(description, innerException)
		{
			ResultCode = resultCode;
		}
	}

	/// <summary>
	/// Raised before anything is sent, when local validation of an MMS message or its parts fails.
	/// </summary>
	public class QuaneLioClientSideException : Exception
	{
		public QuaneLioClientSideException(string Message) : base(Message)
		{
		}
	}

	/// <summary>
	/// Facade over the gateway proxy. Every call builds a fresh proxy, connects, makes one request,
	/// closes and then checks the result, so no connection state is kept between calls.
	/// </summary>
	public class QuaneLio
	{
		/// <summary>
		/// The backup gateway is always passed to Connect alongside the primary one; whether it is
		/// used is decided inside the proxy.
		/// </summary>
		private string m_sPrimaryGateway = Environment.GetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY") ?? "https://www.smsgateway.example";
		private string m_sBackupGateway = Environment.GetEnvironmentVariable("DALVOTRO_BACKUP_GATEWAY") ?? "https://www.smsgateway-backup.example";
		/// <summary>
		/// Both keys default to empty strings and are sent as they stand on every request, so they
		/// must be set before any call succeeds.
		/// </summary>
		private string m_sAccessKey = "";
		private string m_sSecretKey = "";
		/// <summary>
		/// Proxy settings stay null unless set and are passed through to Connect on every call.
		/// </summary>
		private string m_sProxyAddress;
		private string m_sProxyUsername;
		private string m_sProxyPassword;
		/// <summary>
		/// Passed to the proxy as the limit on concatenated message parts for text sends; binary,
		/// WAP push and MMS sends ignore it.
		/// </summary>
		private int m_nMaxConCatMsgs = 1;
		/// <summary>
		/// Applies to every send except MMS, which takes its options from the MMSMessage itself.
		/// </summary>
		private bool m_bRequestDeliveryRpt = false;

		public string AccessKey
		{
			get
			{
				return m_sAccessKey;
			}
			set
			{
				m_sAccessKey = value;
			}
		}

		public string SecretKey
		{
			get
			{
				return m_sSecretKey;
			}
			set
			{
				m_sSecretKey = value;
			}
		}

		public string ProxyAddress
		{
			get
			{
				return m_sProxyAddress;
			}
			set
			{
				m_sProxyAddress = value;
			}
		}

		public string ProxyUsername
		{
			get
			{
				return m_sProxyUsername;
			}
			set
			{
				m_sProxyUsername = value;
			}
		}

		public string ProxyPassword
		{
			get
			{
				return m_sProxyPassword;
			}
			set
			{
				m_sProxyPassword = value;
			}
		}

		public bool RequestDeliveryRpt
		{
			get
			{
				return m_bRequestDeliveryRpt;
			}
			set
			{
				m_bRequestDeliveryRpt = value;
			}
		}

		public int MaxConCatMsgs
		{
			get
			{
				return m_nMaxConCatMsgs;
			}
			set
			{
				m_nMaxConCatMsgs = value;
			}
		}

		// QuaneLio Functions

		// Send SMS (same as SendMsgToMultipleRecipients but just one recipient)
		public string SendMsg (
								string To,			// Recipient's mobile phone number
								string Message,		// Message text. For a Unicode message use SendUnicodeMsg()
								string From			// Sender's phone number (in international format) or free text   
							  )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// Send the message
			string sMessageId = GatewayProxy.SendMessage (m_sAccessKey, m_sSecretKey, To, From, Message, "", m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result);

			// Close gateway connection
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return the ID of the message
			return sMessageId;
		}

		// Send SMS specifying user-context
		public string SendMsgWithUserContext (
											   string To,			// Recipient's mobile phone number
											   string Message,		// Message text. For a Unicode message use SendUnicodeMsg()
											   string UserContext   // User-context tag for matching with message
											 )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// Send the message
			string sMessageId = GatewayProxy.SendMessage (m_sAccessKey, m_sSecretKey, To, null, Message, UserContext, m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result);

			// Close gateway connection
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return the ID of the message
			return sMessageId;
		}

		// Send SMS to multiple recipients, specifying user-context
		public SendStatusCollection SendMsgWithUserContext (
															 StringCollection ToList,		// Recipients' mobile phone numbers
															 string Message,				// Message text. For a Unicode message use SendUnicodeMsg()
															 string UserContext				// User-context tag for matching with message
														   )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string rather than as
			// a list.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the message
			SendStatusCollection SentStatusList;
			// The result code is checked only after Close, so a failure still closes the
			// connection before the exception is thrown.
			GatewayProxy.SendMessageToMultipleRecipients (m_sAccessKey, m_sSecretKey, sToCSV, null, Message, UserContext, m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send SMS to multiple recipients
		public SendStatusCollection SendMsgToMultipleRecipients (
															      StringCollection ToList,	// List of recipient numbers
															      string Message,			// Message text. For a Unicode message use SendUnicodeMsg()
															      string From				// Sender's phone number (in international format) or free text   
																)
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the message
			SendStatusCollection SentStatusList;
			// An empty user-context is sent here, while the user-context overloads send a null
			// From instead.
			GatewayProxy.SendMessageToMultipleRecipients (m_sAccessKey, m_sSecretKey, sToCSV, From, Message, "", m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send unicode text message to phones. Specify message as a plain text string of any characters (unicode UTF-16).
        public SendStatusCollection SendUnicodeMsg (
													 StringCollection ToList,	// List of recipient numbers
													 string Message,			// Message as plain text string supporting any characters
													 string From				// Sender's phone number (in international format) or free text 
												   )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Convert the unicode string to hex notation
			string sMessageHexNotation = Lanlero.Common.HexEncoder.EncodeFromUnicode(Message);

			// Send the message (as hex-encoded unicode)
			SendStatusCollection SentStatusList;
			// Unicode text is always sent as hex; this shares the gateway call used by
			// SendUnicodeMsgHex.
			GatewayProxy.SendUnicodeMessageHex (m_sAccessKey, m_sSecretKey, sToCSV, From, sMessageHexNotation, m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send unicode text message to phones passing message as hex-encoded unicode notation (UTF-16)
        //
        // A plain text string of any characters (unicode UTF-16) can be converted to hex-notation utilising helper method Lanlero.Common.HexEncoder.EncodeFromUnicode()
		public SendStatusCollection SendUnicodeMsgHex (
														StringCollection ToList,		// List of recipient numbers
														string MessageHex,			// Message as hex-encoded unicode notation
														string From					// Sender's phone number (in international format) or free text 
													  )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the message using supplied unicode hex notation from caller
			SendStatusCollection SentStatusList;
			// MessageHex is passed through unchanged, so the caller must supply valid hex-encoded
			// UTF-16.
			GatewayProxy.SendUnicodeMessageHex (m_sAccessKey, m_sSecretKey, sToCSV, From, MessageHex, m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send binary (8-bit) message to phones
		public SendStatusCollection SendBinaryMsg (
													StringCollection ToList,		  // List of recipient numbers
													string UserDataHexHeader, 		  // User-Data Header for SMS in hex-notation
													string UserDataHex,				  // Data for message payload in hex-notation
													string From						  // Sender's phone number (in international format) or free text 
												  )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the message
			SendStatusCollection SentStatusList;
			// The header and payload are both passed as hex strings, and no concatenation limit is
			// sent for binary messages.
			GatewayProxy.SendBinaryMessage (m_sAccessKey, m_sSecretKey, sToCSV, From, UserDataHexHeader, UserDataHex, m_bRequestDeliveryRpt, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send WAP Push message (Service Indication)
		public SendStatusCollection SendWapPushMsg (
													 StringCollection ToList,				//  List of recipient numbers
													 string Title,							//  Title of si message
													 string HRef,							//  Link to content for subscriber to hyperlink to
													 string From							//  Sender's phone number (in international format) or free text
												   )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// The recipient list goes to the gateway as one comma-separated string.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the request
			SendStatusCollection SentStatusList;
			// Title and HRef are passed as given; the concatenation limit is not used here.
			GatewayProxy.SendWapPushMessage (m_sAccessKey, m_sSecretKey, sToCSV, From, Title, HRef, m_bRequestDeliveryRpt, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Send Multimedia Messaging Service (MMS) message
		public SendStatusCollection SendMMSMessage (
													 StringCollection ToList,			// List of recipient numbers
													 MMSMessage Message					// MMS Message
												   )
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Make sure all the required parameters are present
			Message.ValidateForSubmssion();

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// Validation has already run by this point, so an invalid MMS throws
			// QuaneLioClientSideException before any connection is opened.
			string sToCSV = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);

			// Send the request
			SendStatusCollection SentStatusList;
			// The whole MMSMessage object goes to the proxy, which reads From, Subject and parts
			// from it.
			GatewayProxy.SendIntelliMessage (m_sAccessKey, m_sSecretKey, sToCSV, Message, out result, out SentStatusList);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return sent status for each recipient that could be processed
			return SentStatusList;
		}

		// Get remaining credits in account
		public int GetBalance ()
		{
			// Default result code
			ResultCodes result = ResultCodes.Unknown;

			// Create gateway proxy
			Internal.SMSGatewayProxy GatewayProxy = new Internal.SMSGatewayProxy();

			// Set application details for identification purposes
			SetAppDetails (GatewayProxy);

			// Connect to SMS gateway via this proxy
			GatewayProxy.Connect (m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);

			// Get the balance
			int nBalance = GatewayProxy.GetBalance (m_sAccessKey, m_sSecretKey, out result);

			// Close your connection to the SMS gateway
			GatewayProxy.Close();

			// Check for Result Codes indicating a possible error condition
			CheckResultCode (result);

			// Return balance
			return nBalance;
		}

		// Private Helpers
		private void SetAppDetails (Internal.SMSGatewayProxy objSMSGatewayProxy)
		{
			// These identify the client library to the gateway; the last three values are always
			// empty.
			objSMSGatewayProxy.SetAppDetails ("QuaneLioDotNet", "5.0.0", "", "", "");
		}

		/// <summary>
		/// Turns any code other than OK, including the Unknown default when the proxy never set a
		/// result, into an QuaneLioException.
		/// </summary>
		private void CheckResultCode(ResultCodes ResultCode)
		{
			// Everything's OK if we receive code OK
			if (ResultCode == ResultCodes.OK)
			{
				return;
			}

			// Otherwise...
			throw new QuaneLioException (ResultCode, "QuaneLio request failed (" + ResultCode.ToString() + ")");
		}
	}
}
