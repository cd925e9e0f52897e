using System;
using System.Web;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace DalvoTro
{
	/// <summary>
	/// DalvoTro.QuaneLio
	/// STANDARD QuaneLio CLASS FOR .NET APPLICATIONS
	/// 
	/// QuaneLio to use a QuaneLio Server. The class contains
	/// three standard methods: SendMsg, SendMsgToMultipleRecipients 
	/// and GetBalance. The remaining methods are provided to send
	/// concatenated messages and delivery report information.
	/// </summary>
	public class QuaneLio
	{
		// Private Class variables
		private string m_sPrimaryGateway = "www.smsgateway.example";
		/// <summary>
		/// Used only when the gateway proxy cannot complete a request through PrimaryGateway; both
		/// hosts are passed to every Connect call.
		/// </summary>
		private string m_sBackupGateway = "www.smsgateway2.example";
		/// <summary>
		/// Username and password are sent with every request and are never checked locally, so an
		/// empty value surfaces only as a non-OK result code from the gateway.
		/// </summary>
		private string m_sUsername = "";
		private string m_sPassword = "";
		/// <summary>
		/// Proxy fields stay null until set; they are passed to Connect as they stand, null
		/// included.
		/// </summary>
		private string m_sProxyAddress;
		private string m_sProxyUsername;
		private string m_sProxyPassword;

		private bool m_bRequestDeliveryRpt = false;
		/// <summary>
		/// Defaults to 1, so a long text is not split into concatenated parts unless this is
		/// raised. It applies only to the plain text sends.
		/// </summary>
		private int m_nMaxConCatMsgs = 1;

		/// <summary>
		/// Primary gateway to send messages
		/// </summary>
		public string PrimaryGateway
		{
			get {return(m_sPrimaryGateway);}
			set {m_sPrimaryGateway = value;}
		}

		/// <summary>
		/// Backup gateway to send messages
		/// </summary>
		public string BackupGateway
		{
			get {return(m_sBackupGateway);}
			set {m_sBackupGateway = value;}
		}

		/// <summary>
		/// DalvoTro Username/Client ID
		/// </summary>
		public string Username
		{
			get {return(m_sUsername);}
			set {m_sUsername = value;}
		}
		/// <summary>
		/// DalvoTro Password
		/// </summary>
		public string Password
		{
			get {return(m_sPassword);}
			set {m_sPassword = value;}
		}

		/// <summary>
		/// HTTP Proxy Address. Set this property
		/// to the Proxy Server address if the webserver
		/// sits behind a HTTP proxy server. The property should
		/// be set in the following format: address:port (no http:// prefix required)
		/// </summary>
		public string ProxyAddress
		{
			get {return(m_sProxyAddress);}
			set {m_sProxyAddress = value;}
		}

		/// <summary>
		/// HTTP Proxy Username.
		///
		/// Set this property to the HTTP Proxy Username
		/// required to access the ProxyAddress.
		/// </summary>
		public string ProxyUsername
		{
			get {return(m_sProxyUsername);}
			set {m_sProxyUsername = value;}
		}

		/// <summary>
		/// HTTP Proxy Password.
		///
		/// Set this property to the HTTP Proxy Password
		/// required to access the ProxyAddress.
		/// </summary>
		public string ProxyPassword
		{
			get {return(m_sProxyPassword);}
			set {m_sProxyPassword = value;}
		}

		/// <summary>
		/// SET to true to recieve a delivery report for each submitted message.
		/// </summary>
		public bool RequestDeliveryRpt
		{
			get {return(m_bRequestDeliveryRpt);}
			set {m_bRequestDeliveryRpt = value;}
		}

		/// <summary>
		/// Set this property to ammend the maximum number of concatenated SMS messages
		/// a message can be broken into in each sms message submission.
		/// </summary>
		public int MaxConCatMsgs
		{
			get {return(m_nMaxConCatMsgs);}
			set {m_nMaxConCatMsgs = value;}
		}

		/// <summary>
		/// Send an SMS message
		/// </summary>
		/// <param name="To">Recipient MSISDN (mobile phone number)</param>
		/// <param name="Message">The text to send in the SMS message</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Message ID</returns>
		public string SendMsg(string To, string Message, string From)
		{
			// Starts as Unknown so that a gateway call which never sets the code still fails
			// CheckResultCode.
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			// App details must be set before Connect, since every request method follows the same
			// order: details, connect, call, close.
			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			string retMsgID =  objSMSGateway.SendMessage(m_sUsername, m_sPassword, To, From, Message, "", m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out eResultCode);
			// Close comes before CheckResultCode so the connection is released even when the
			// result is an error. If SendMessage itself throws, Close is skipped.
			objSMSGateway.Close();

			// Any code other than OK throws QuaneLioException, so a caller never gets back a
			// message ID from a failed send.
			CheckResultCode(eResultCode);

			return retMsgID;
		}

		/// <summary>
		/// Send an SMS message with specified user context data
		/// </summary>
		/// <param name="To">Recipient MSISDN (mobile phone number)</param>
		/// <param name="Message">The text to send in the SMS message</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <param name="UserContext">Optional user-context data. Maxmimum length of 200 chars</param>
		/// <returns>Message ID</returns>
		public string SendMsgWithUserContext(string To, string Message, string From, string UserContext)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// UserContext is passed through unchecked; the 200 character limit is not enforced
			// here.
			string retMsgID =  objSMSGateway.SendMessage(m_sUsername, m_sPassword, To, From, Message, UserContext, m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out eResultCode);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMsgID;
		}

		/// <summary>
		/// Send an SMS message to multiple recipients
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="Message">The text to send in the SMS message</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendMsgToMultipleRecipients(StringCollection ToList, string Message, string From)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			// Assigned by the gateway call as an out parameter, so no local initialisation is
			// needed.
			SendStatusCollection retMessageStatus;
			objSMSGateway.SendMessageToMultipleRecipients(m_sUsername, m_sPassword, sToList, From, Message, "", m_bRequestDeliveryRpt, m_nMaxConCatMsgs, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			// A non-OK overall code throws before the per-recipient statuses reach the caller, so
			// partial results are lost in that case.
			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Send a unicode SMS message (if the recipients phone supports unicode)
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="Message">The text to send in the SMS message</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendUnicodeMsg(StringCollection ToList, string Message, string From)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			// Encode Unicode string to hex string
			string sUnicodeMessageHex = Lanlero.Common.HexEncoder.EncodeFromUnicode(Message);
			SendStatusCollection retMessageStatus;
			// The Unicode and binary paths take no MaxConCatMsgs, unlike the plain text sends.
			objSMSGateway.SendUnicodeMessageHex(m_sUsername, m_sPassword, sToList, From, sUnicodeMessageHex, m_bRequestDeliveryRpt, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Send a unicode SMS message (hex encoded)
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="MessageHex">The hex-encoded text to send in the SMS message (hex encoded unicode characters)</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendUnicodeMsgHex(StringCollection ToList, string MessageHex, string From)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			SendStatusCollection retMessageStatus;
			// MessageHex is forwarded as given, with no local check that it is valid hex.
			objSMSGateway.SendUnicodeMessageHex(m_sUsername, m_sPassword, sToList, From, MessageHex, m_bRequestDeliveryRpt, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Send a binary SMS message (UDH/port-to-port)
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="UserDataHexHeader">The binary UserDataHexHeader including to provided in hexadecimal format</param>
		/// <param name="UserDataHex">The binary UserData to provided in hexadecimal format</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendBinaryMsg(StringCollection ToList, string UserDataHexHeader, string UserDataHex, string From)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			SendStatusCollection retMessageStatus;
			objSMSGateway.SendBinaryMessage(m_sUsername, m_sPassword, sToList, From, UserDataHexHeader, UserDataHex, m_bRequestDeliveryRpt, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Send a WAP Push SMS message
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="Title">Title to be display as the message text</param>
		/// <param name="HRef">The URL for the message</param>
		/// <param name="From">OPTIONAL. Source address or Caller ID to be displayed to the recipient. This must either
		/// be a numeric value or alphanumeric up to 11 characters in length</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendWapPushMsg(StringCollection ToList, string Title, string HRef, string From)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			SendStatusCollection retMessageStatus;
			objSMSGateway.SendWapPushMessage(m_sUsername, m_sPassword, sToList, From, Title, HRef, m_bRequestDeliveryRpt, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Send an MMS message
		/// </summary>
		/// <param name="ToList">List of recipient MSISDN numbers</param>
		/// <param name="Message">Message</param>
		/// <returns>Send status of each recipient</returns>
		public SendStatusCollection SendMMSMessage(StringCollection ToList, MMSMessage Message)
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			// Validation runs before any connection is opened, so an incomplete MMS throws
			// QuaneLioClientSideException without contacting the gateway.
			Message.ValidateForSubmssion();

			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// Convert toList to csv string
			string sToList = Lanlero.Common.StringUtils.StringArrayToCSV(ToList);
			SendStatusCollection retMessageStatus;
			objSMSGateway.SendLanleroMessage(m_sUsername, m_sPassword, sToList, Message, out eResultCode, out retMessageStatus);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retMessageStatus;
		}

		/// <summary>
		/// Get SMS Message Balance for account
		/// </summary>
		/// <returns>Integer value of sms message credits</returns>
		public int GetBalance()
		{
			ResultCodes eResultCode = ResultCodes.Unknown;
			DalvoTro.Internal.SMSGatewayProxy objSMSGateway = new DalvoTro.Internal.SMSGatewayProxy();

			SetAppDetails(objSMSGateway);
			objSMSGateway.Connect(m_sPrimaryGateway, m_sBackupGateway, m_sProxyAddress, m_sProxyUsername, m_sProxyPassword);
			// The balance is returned only after CheckResultCode passes; on failure the caller
			// gets an exception, not a zero or negative count.
			int retBalance =  objSMSGateway.GetBalance(m_sUsername, m_sPassword, out eResultCode);
			objSMSGateway.Close();

			CheckResultCode(eResultCode);

			return retBalance;
		}

		private void SetAppDetails(DalvoTro.Internal.SMSGatewayProxy objSMSGatewayProxy)
		{
			// Identifies this client to the gateway on every request. The three trailing fields
			// are always empty.
			objSMSGatewayProxy.SetAppDetails("CaltaFen", "4.4.10", "", "", "");
		}

		private void CheckResultCode(ResultCodes ResultCode)
		{
			// The code's name is put into the message text, and the raw code is also kept on the
			// exception for callers to branch on.
			if(ResultCode != ResultCodes.OK)    
				throw new QuaneLioException(ResultCode,  "QuaneLio request failed (" + ResultCode + ")");
		}
	}
}
