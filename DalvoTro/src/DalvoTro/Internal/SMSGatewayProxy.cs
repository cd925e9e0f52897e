/*
 * Sends SMS, binary, WAP push and multipart messages, reads the balance and creates sub-accounts
 * by posting form data to relative paths on one of two gateway base addresses. SMSGatewayProxy
 * builds each request body and hands it to SMSGatewayService. There, MakeServiceRequest retries
 * once after a server-requested delay, MakeGatewayRequest picks primary or backup from failure
 * times shared by every instance, and MakeHTTPRequest posts and maps the reply text to a
 * ResultCodes value. Connect must be called first so the connection is open and the gateway
 * addresses are set. Multi-recipient sends then split the raw reply into one SendStatus per line.
 */
using System;
using System.Collections.Specialized;

using Lanlero.Common;
using DalvoTro.Common;

namespace DalvoTro.Internal
{
	//The Proxy is loadspread between two Front-End servers
	internal class SMSGatewayProxy
	{
		/// <summary>
		/// Each proxy owns its own service and HTTP connection; only the gateway failure times
		/// inside the service are shared between instances.
		/// </summary>
		SMSGatewayService		m_SMSGatewayService	= new SMSGatewayService();
		
		public SMSGatewayProxy()
		{
		}
		
		/// <summary>
		/// When sProxyAddress is null or empty the service opens the connection directly, otherwise
		/// through the HTTP proxy; it then stores both gateway base addresses.
		/// </summary>
		public void Connect(string sPrimaryGateway, string sBackupGateway, string sProxyAddress, string sProxyUsername, string sProxyPassword)
		{
			m_SMSGatewayService.Connect(sPrimaryGateway, sBackupGateway, sProxyAddress, sProxyUsername, sProxyPassword);
		}
	
		public void Close()
		{
			m_SMSGatewayService.Close();
		}

		public bool IsConnected
		{
			get
			{	return m_SMSGatewayService.IsConnected;		}
		}

		/// <summary>
		/// Builds an ampersand-joined string, e.g. clientid=A&amp;clientver=1&amp;appver=2 when
		/// sAppId and sAppLic are empty. Clientid and clientver are always present, and values are
		/// concatenated as given rather than passed through HTTPUtils.EncodeFormData. The service
		/// appends the string to later form posts sent to the primary gateway.
		/// </summary>
		public void SetAppDetails(string sClientId, string sClientVer, string sAppId, string sAppVer, string sAppLic)
		{
			string		sLogParams;
			
			sLogParams = "clientid=" + sClientId;
			sLogParams = sLogParams + "&clientver=" + sClientVer;
			if (sAppId != "")
			{	sLogParams = sLogParams + "&appid=" + sAppId;		}
			if (sAppVer != "")
			{	sLogParams = sLogParams + "&appver=" + sAppVer;		}
			if (sAppLic != "")
			{	sLogParams = sLogParams + "&applic=" + sAppLic;		}
			
			m_SMSGatewayService.SetLogParams(sLogParams);
		}

		/// <summary>
		/// The returned string is what the service cut out after the ID: prefix, i.e. the message
		/// id, and is only meaningful when ResultCode is OK.
		/// </summary>
		public string SendMessage(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sText, 
									string sUserContext, bool bRequestDeliveryRpt, int nMaxConCatMsgs,
									out ResultCodes ResultCode)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";
			string			FormData = GenerateFormDataForSendMessage(sAccessKey, sSecretKey, sTo, sFrom, sText, sUserContext, bRequestDeliveryRpt, nMaxConCatMsgs);

			string			sRawResponse;
			return m_SMSGatewayService.MakeServiceRequest(sURL, FormData, c_sIdPrefix, true, out sRawResponse, out ResultCode);
		}

		/// <summary>
		/// Same request as SendMessage, but the extracted id is ignored. The whole raw reply is
		/// split into per-recipient statuses, which may also turn a partly failed ResultCode into
		/// OK.
		/// </summary>
		public void SendMessageToMultipleRecipients(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sText, 
										string sUserContext, bool bRequestDeliveryRpt, int nMaxConCatMsgs,
										out ResultCodes ResultCode, out SendStatusCollection SendStatus)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";
			string			FormData = GenerateFormDataForSendMessage(sAccessKey, sSecretKey, sTo, sFrom, sText, sUserContext, bRequestDeliveryRpt, nMaxConCatMsgs);

			string			sRawResponse;
			m_SMSGatewayService.MakeServiceRequest(sURL, FormData, c_sIdPrefix, true, out sRawResponse, out ResultCode);
			
			PopulateSendStatus(out SendStatus, sTo, ref ResultCode, sRawResponse);
		}

		/// <summary>
		/// Text is cut to 1600 characters before encoding. Optional fields are added only when they
		/// differ from the defaults: usercontext when non-empty, delrpt=1 when requested, and
		/// maxconcat when not 1, e.g. 3 adds &amp;maxconcat=3.
		/// </summary>
		public string GenerateFormDataForSendMessage(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sText, string sUserContext, bool bRequestDeliveryRpt, int nMaxConCatMsgs)
		{
			//One to 10 works out at about 1600 characters	(160*10)
			sText		= StringUtils.TruncateString(sText, 1600);	
			
			string			FormData = "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey) + "&";
			FormData = FormData + "to="		  + HTTPUtils.EncodeFormData(sTo) + "&";
			FormData = FormData + "from="	  + HTTPUtils.EncodeFormData(sFrom) + "&";
			FormData = FormData + "text="	  + HTTPUtils.EncodeFormData(sText);
			if (sUserContext.Length > 0)
			{	FormData = FormData + "&usercontext=" + HTTPUtils.EncodeFormData(sUserContext);					}
			if (bRequestDeliveryRpt == true)
			{	FormData = FormData + "&delrpt=1";																}
			if (nMaxConCatMsgs != 1)
			{	FormData = FormData + "&maxconcat=" + HTTPUtils.EncodeFormData(nMaxConCatMsgs.ToString());		}
			return FormData;
		}

		public void SendUnicodeMessageHex(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sUnicodeTextHex, bool bRequestDeliveryRpt, int nMaxConCatMsgs,
													out ResultCodes ResultCode, out SendStatusCollection SendStatus)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";

			// Hex text is cut to 28 * 100 = 2800 characters. Type=2 and the hex field replace the
			// plain text field used by GenerateFormDataForSendMessage, and there is no usercontext
			// option.
			sUnicodeTextHex		= StringUtils.TruncateString(sUnicodeTextHex, 28 * 100);
			string	FormData = "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey) + "&";
			FormData = FormData + "to="		  + HTTPUtils.EncodeFormData(sTo) + "&";
			FormData = FormData + "from="	  + HTTPUtils.EncodeFormData(sFrom) + "&";
			FormData = FormData + "type=2&";
			FormData = FormData + "hex=" + HTTPUtils.EncodeFormData(sUnicodeTextHex);

			if (bRequestDeliveryRpt == true)
			{	FormData = FormData + "&delrpt=1";																}
			if (nMaxConCatMsgs != 1)
			{	FormData = FormData + "&maxconcat=" + HTTPUtils.EncodeFormData(nMaxConCatMsgs.ToString());		}
			
			string			sRawResponse;
			m_SMSGatewayService.MakeServiceRequest(sURL, FormData, c_sIdPrefix, true, out sRawResponse, out ResultCode);
			
			PopulateSendStatus(out SendStatus, sTo, ref ResultCode, sRawResponse);
		}

		/// <summary>
		/// Prefix marking a message id in replies; it is used both to extract the id in
		/// MakeHTTPRequest and to recognise per-recipient rows in ParseStatus.
		/// </summary>
		const string		c_sIdPrefix						= "ID:";
		const int			c_nTextMessage_MaxSize			= 160;
		const int			c_nTextMessage_MaxSize_Unicode	= 70;

		/// <summary>
		/// Posts type=3 with the user data header and user data as separate hex fields, cut to 140
		/// and 1400 characters; there is no maxconcat option.
		/// </summary>
		public void SendBinaryMessage(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sUserDataHeaderHex, string sUserDataHex, bool bRequestDeliveryRpt, 
													out ResultCodes ResultCode, out SendStatusCollection SendStatus)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";

			sUserDataHeaderHex		= StringUtils.TruncateString(sUserDataHeaderHex, 140);
			//8bit message (2 digits per character)
			sUserDataHex			= StringUtils.TruncateString(sUserDataHex, 1400);
			string	FormData = "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey) + "&";
			FormData = FormData + "to="		  + HTTPUtils.EncodeFormData(sTo) + "&";
			FormData = FormData + "from="	  + HTTPUtils.EncodeFormData(sFrom) + "&";
			FormData = FormData + "type=3&";
			FormData = FormData + "udh="	  + HTTPUtils.EncodeFormData(sUserDataHeaderHex) + "&";
			FormData = FormData + "ud="	      + HTTPUtils.EncodeFormData(sUserDataHex);
			if (bRequestDeliveryRpt == true)
			{	FormData = FormData + "&delrpt=1";																}
			
			string			sRawResponse;
			m_SMSGatewayService.MakeServiceRequest(sURL, FormData, c_sIdPrefix, true, out sRawResponse, out ResultCode);
			
			PopulateSendStatus(out SendStatus, sTo, ref ResultCode, sRawResponse);
		}

		public void SendWapPushMessage(string sAccessKey, string sSecretKey, string sTo, string sFrom, string sTitle, string sHRef, bool bRequestDeliveryRpt, 
													out ResultCodes ResultCode, out SendStatusCollection SendStatus)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";

			// Title and link are each cut to 300 characters; the title travels in the text field
			// alongside href, with type=4.
			sTitle		= StringUtils.TruncateString(sTitle, 300);
			sHRef		= StringUtils.TruncateString(sHRef, 300);
			string	FormData = "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey) + "&";
			FormData = FormData + "to="		  + HTTPUtils.EncodeFormData(sTo) + "&";
			FormData = FormData + "from="	  + HTTPUtils.EncodeFormData(sFrom) + "&";
			FormData = FormData + "type=4&";
			FormData = FormData + "text="	  + HTTPUtils.EncodeFormData(sTitle) + "&";
			FormData = FormData + "href=" + HTTPUtils.EncodeFormData(sHRef);
			if (bRequestDeliveryRpt == true)
			{	FormData = FormData + "&delrpt=1";																}
			
			string			sRawResponse;
			m_SMSGatewayService.MakeServiceRequest(sURL, FormData, c_sIdPrefix, true, out sRawResponse, out ResultCode);
			
			PopulateSendStatus(out SendStatus, sTo, ref ResultCode, sRawResponse);
		}

		/// <summary>
		/// Unlike the other send methods this posts multipart form data. Plain fields go in a
		/// NameValueCollection and each message part becomes a MIMEPart, so the message's
		/// interfaces decide which fields and attachments are present.
		/// </summary>
		public void SendIntelliMessage(string sAccessKey, string sSecretKey, string sTo, IntelliMessage Message,
										out ResultCodes ResultCode, out SendStatusCollection SendStatus)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/sendmsg.aspx";
			
			NameValueCollection		PostFields = new NameValueCollection();
			PostFields.Add("accesskey", sAccessKey);
			PostFields.Add("secretkey", sSecretKey);
			PostFields.Add("to", sTo);
			// A null sender is posted as an empty field rather than omitted.
			PostFields.Add("from", Message.From == null ? "" : Message.From);
			PostFields.Add("type", Message.MessageType.ToString());
			
			// The text field is only added for messages that provide text; other message types
			// post no text field.
			if (Message is IMessageTextProvider)
			{
				PostFields.Add("text", ((IMessageTextProvider)Message).Text);
			}

			MIMEPartCollection		MIMEParts = new MIMEPartCollection();
			if (Message is IMessagePartsProvider)
			{
				foreach (MessagePart MP in ((IMessagePartsProvider)Message).MessageParts)
				{
					MIMEPart	p = new MIMEPart();
						p.Filename		= MP.Filename;
						p.ContentType	= MP.ContentType;
						p.Content_Stream 
							= MP.SourceStream;
						p.Content_FilePath
							= MP.SourceFilename;
						p.ContentType	= MP.ContentType;
					// Text content is sent as UTF-8 bytes. The stream and file path are copied
					// whatever their values, so one part may carry more than one content source.
					if (MP.Text != null)
					{
						byte[]	aText_BA = System.Text.Encoding.UTF8.GetBytes(MP.Text);
						p.Content_ByteArray = aText_BA;
					}

					MIMEParts.Add(p);
				}
			}
			
			SMSGatewayRequestData_HTTPMultipartFormPost FormPostData = new SMSGatewayRequestData_HTTPMultipartFormPost();
			FormPostData.PostFields = PostFields;
			FormPostData.MIMEParts = MIMEParts;

			// The request data defaults to allowing the backup gateway; only messages exposing
			// submission control info can turn that off, which pins the request to the primary.
			if (Message is ISubmissionControlInfo)
			{
				FormPostData.UseBackupGatewayOnFailure = ((ISubmissionControlInfo)Message).UseBackupGatewayOnFailure;
			}

			string			sRawResponse;
			// The multipart request data ignores AddAdditionalParams, so the app details from
			// SetAppDetails are not sent on this path.
			m_SMSGatewayService.MakeServiceRequest(sURL, FormPostData, c_sIdPrefix, true, out sRawResponse, out ResultCode);

			PopulateSendStatus(out SendStatus, sTo, ref ResultCode, sRawResponse);
		}


		/// <summary>
		/// The service strips the BALANCE: prefix, e.g. a reply BALANCE:250 yields 250; a non-OK
		/// code leaves the balance at 0.
		/// </summary>
		public int GetBalance(string sAccessKey, string sSecretKey, out ResultCodes ResultCode)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL 		= "api/https/getbalance.aspx";
			string			FormData	= "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey);

			string			sRawResponse;
			string			sResponse = m_SMSGatewayService.MakeServiceRequest(sURL, FormData, "BALANCE:", true, out sRawResponse, out ResultCode);

			int			nBalance = 0;
			if (ResultCode == ResultCodes.OK)
			{	nBalance = Convert.ToInt32(sResponse);					}
			return nBalance;
		}

		public void CreateSubAccount(string sAccessKey, string sSecretKey, string sSubAcc_Username,
					string sSubAcc_Password, int nSubAccService, string sSubAcc_Fullname, string sSubAcc_Company,
					string sSubAcc_Address, string sSubAcc_Town, string sSubAcc_County, string sSubAcc_Country,
					string sSubAcc_Postcode, string sSubAcc_Email, string sSubAcc_Phone, string sSubAcc_Fax,
					out ResultCodes ResultCode)
		{
			ResultCode = ResultCodes.Unknown;
			
			string			sURL = "api/https/createsubacc.aspx";

			string	FormData = "";
			FormData = FormData + "accesskey=" + HTTPUtils.EncodeFormData(sAccessKey) + "&";
			FormData = FormData + "secretkey=" + HTTPUtils.EncodeFormData(sSecretKey) + "&";
			FormData = FormData + "subacc_username="	+ HTTPUtils.EncodeFormData(sSubAcc_Username) + "&";
			FormData = FormData + "subacc_password="	+ HTTPUtils.EncodeFormData(sSubAcc_Password) + "&";
			FormData = FormData + "subacc_service="		+ HTTPUtils.EncodeFormData(nSubAccService.ToString()) + "&";
			FormData = FormData + "subacc_fullname="	+ HTTPUtils.EncodeFormData(sSubAcc_Fullname) + "&";
			FormData = FormData + "subacc_company="		+ HTTPUtils.EncodeFormData(sSubAcc_Company) + "&";
			FormData = FormData + "subacc_address="	+ HTTPUtils.EncodeFormData(sSubAcc_Address) + "&";
			FormData = FormData + "subacc_town="		+ HTTPUtils.EncodeFormData(sSubAcc_Town) + "&";
			FormData = FormData + "subacc_county="		+ HTTPUtils.EncodeFormData(sSubAcc_County) + "&";
			FormData = FormData + "subacc_country="		+ HTTPUtils.EncodeFormData(sSubAcc_Country) + "&";
			FormData = FormData + "subacc_postcode="	+ HTTPUtils.EncodeFormData(sSubAcc_Postcode) + "&";
			FormData = FormData + "subacc_email="		+ HTTPUtils.EncodeFormData(sSubAcc_Email) + "&";
			FormData = FormData + "subacc_phone="		+ HTTPUtils.EncodeFormData(sSubAcc_Phone) + "&";
			FormData = FormData + "subacc_fax="			+ HTTPUtils.EncodeFormData(sSubAcc_Fax);

			string			sRawResponse;
			// Uses OK as the success prefix and skips the app details; only ResultCode reports the
			// outcome.
			m_SMSGatewayService.MakeServiceRequest(sURL, FormData, "OK", false, out sRawResponse, out ResultCode);
		}

		/// <summary>
		/// Decides whether the raw reply is a per-recipient list: OK and InvalidNumber are always
		/// parsed, and InvalidRequest only when the reply holds a comma, i.e. at least one
		/// number,status row. Every other code leaves the list empty and ResultCode unchanged.
		/// </summary>
		public void PopulateSendStatus(out SendStatusCollection SendStatusList, string sTo, ref ResultCodes ResultCode, string sRawResponse)
		{
			SendStatusList = new SendStatusCollection();

			bool	bParseStatus = false;
			if (ResultCode == ResultCodes.OK || ResultCode == ResultCodes.InvalidNumber)
			{	bParseStatus = true;		}
			else if (ResultCode == ResultCodes.InvalidRequest)
			{
				//If 1 of our numbers is valid then we will parse the result
				if (sRawResponse.IndexOf(',') != -1)
				{	bParseStatus = true;	}
			}

			if (bParseStatus == true)
			{
				string[] aRows = sRawResponse.Split('\n');
				// String.Split returns at least one element, so this test always passes and
				// ResultCode becomes OK whenever parsing starts; per-recipient outcomes then live
				// in the list.
				if (aRows.Length != 0)
				{
					ResultCode = ResultCodes.OK;
				
					foreach (string sRow in aRows)
					{
						string[] aCols = sRow.Split(',');
						// A row such as 111,ID:42 gives To 111 and, via ParseStatus, MessageId 42
						// with OK; a row 222,ERR:INVALID_NUMBER gives To 222 with InvalidNumber.
						if (aCols.Length >= 2)
						{
							SendStatus	objSendStatus = new SendStatus();
							objSendStatus.To			= aCols[0];	//This is the original number as requested, could be different to the active number
							
							string	sStatus			= aCols[1];
							ParseStatus(sStatus, ref objSendStatus);
							
							SendStatusList.Add(objSendStatus);
						}
						else
						{
							// A row without a comma is a single-recipient reply, so it is
							// attributed to the requested sTo with commas stripped. Blank rows,
							// such as the one after a trailing newline, are skipped.
							if (sRow.Trim().Length != 0)
							{
								SendStatus		objSendStatus = new SendStatus();
								objSendStatus.To			= sTo.Replace(",", "");

								ParseStatus(sRow, ref objSendStatus);
								SendStatusList.Add(objSendStatus);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the text between ID: and the last digit in the string, e.g. ID:42 followed by a
		/// carriage return gives 42. ERR: replies are mapped by the service's ParseResultCode. A
		/// status with neither prefix leaves objSendStatus as it was.
		/// </summary>
		public void ParseStatus(string sResponse, ref SendStatus objSendStatus)
		{
			if (sResponse.IndexOf(c_sIdPrefix) != -1)
			{
				int		nStart	= sResponse.IndexOf(c_sIdPrefix) + c_sIdPrefix.Length;
				int		nEnd	= sResponse.LastIndexOfAny("0123456789".ToCharArray());

				objSendStatus.MessageId		= sResponse.Substring(nStart, nEnd - nStart + 1);
				objSendStatus.ResultCode	= ResultCodes.OK;
				return;
			}
			if (sResponse.IndexOf("ERR:") != -1)
			{
				objSendStatus.MessageId		= "";
				objSendStatus.ResultCode	= this.m_SMSGatewayService.ParseResultCode(sResponse);
				return;
			}
		}
	}

	/// <summary>
	/// Request body handed to the service. UseBackupGatewayOnFailure lets MakeGatewayRequest fall
	/// over to the second gateway and defaults to true.
	/// </summary>
	internal abstract class SMSGatewayRequestData
	{
		public bool		UseBackupGatewayOnFailure = true;

		public abstract void AddAdditionalParams(string sAdditionalParams);
	}

	internal class SMSGatewayRequestData_HTTPMultipartFormPost : SMSGatewayRequestData
	{
		public NameValueCollection		PostFields;
		public MIMEPartCollection		MIMEParts;

		/// <summary>
		/// Left empty, so log parameters are never added to multipart posts.
		/// </summary>
		public override void AddAdditionalParams(string sAdditionalParams)
		{
		}
	}

	internal class SMSGatewayRequestData_HTTPPost : SMSGatewayRequestData
	{
		public string			FormData;

		/// <summary>
		/// Appends another ampersand-separated pair string to the urlencoded body, e.g. to=1 plus
		/// a=b gives to=1&amp;a=b.
		/// </summary>
		public override void AddAdditionalParams(string sAdditionalParams)
		{
			//The data must be correctly escaped before it is inserted into a HTTP POST
			this.FormData = this.FormData + "&" + sAdditionalParams;
		}
	}
	
	internal class SMSGatewayService
	{
		/// <summary>
		/// Static, so the last failure times of the primary (index 0) and backup (index 1) gateways
		/// are shared by every service instance; a NULL time means no recent failure.
		/// </summary>
		static private	TickTime[]	g_LastFailedTime;
		
		HTTPConnection	m_HTTPConnection	= new HTTPConnection();
		string			m_sLogParams		= null;
		string			m_sPrimaryGateway;
		string			m_sBackupGateway;
		
		public SMSGatewayService()
		{
			m_HTTPConnection.UserAgent = "QuaneLio";
		}
		
		static SMSGatewayService()
		{
			//Initialise static fields if not already been done
			if (g_LastFailedTime == null)
			{
				// Slot 0 tracks the primary and slot 1 the backup, matching the order of
				// aConnectionAddress in MakeGatewayRequest.
				g_LastFailedTime = new TickTime[2];
				if (g_LastFailedTime[0] == null)
				{	g_LastFailedTime[0] = new TickTime();					}
				if (g_LastFailedTime[1] == null)
				{	g_LastFailedTime[1] = new TickTime();					}
			}
		}
		
		public void Connect(string sPrimaryGateway, string sBackupGateway, string sProxyAddress, string sProxyUsername, string sProxyPassword)
		{
			//Open the connection either via a http proxy if required or directly if not
			if ((sProxyAddress == null) || (sProxyAddress.Length == 0))
			{
				m_HTTPConnection.Open(false, false, "", "", "");
			}
			else
			{
				m_HTTPConnection.Open(false, true, sProxyAddress, sProxyUsername, sProxyPassword);
			}
			// Stored as base addresses; each request URL is the base, a slash and the relative
			// path such as api/https/getbalance.aspx.
			m_sPrimaryGateway	= sPrimaryGateway;
			m_sBackupGateway	= sBackupGateway;
		}
	
		public void Close()
		{
			m_HTTPConnection.Close();
		}

		public bool IsConnected
		{
			get
			{	return m_HTTPConnection.IsConnected;		}
		}

		/// <summary>
		/// Kept for MakeGatewayRequest, which appends it to requests bound for the primary gateway
		/// when the caller asks for it.
		/// </summary>
		public void SetLogParams(string sLogParams)
		{
			m_sLogParams		= sLogParams;
		}
		
		//This routine attempts a call to our backup gateway if the first fails
		//and probably will look complex but really is just book keeping.
		public string MakeServiceRequest(string sURL, string sFormData, string sReturnCodePrefix, bool bSendLogParams, out string sRawResponse, out ResultCodes ResultCode)
		{
			// Wraps plain urlencoded form data so both body styles go through the same delay and
			// failover logic.
			SMSGatewayRequestData_HTTPPost		FormPostData = new SMSGatewayRequestData_HTTPPost();
										FormPostData.FormData = sFormData;
			
			return MakeServiceRequest(sURL, FormPostData, sReturnCodePrefix, bSendLogParams, out sRawResponse, out ResultCode);
		}

		//This handles the Delay which occurs from time to time
		public string MakeServiceRequest(string sURL, SMSGatewayRequestData objSMSGatewayRequestData, string sReturnCodePrefix, bool bSendLogParams, out string sRawResponse, out ResultCodes ResultCode)
		{
			sRawResponse		= "";
			// sResponse is what MakeHTTPRequest cut out after the matched prefix, so for
			// DelayRequired it holds the digits after DELAY:.
			string	sResponse	= MakeGatewayRequest(sURL, objSMSGatewayRequestData, sReturnCodePrefix, bSendLogParams, out sRawResponse, out ResultCode);

			//If a delay is required then retry after DelayRequired seconds
			if (ResultCode == ResultCodes.DelayRequired)
			{
				int		nDelaySec = Convert.ToInt32(sResponse);
				// A requested delay over 120 seconds is replaced by 15, e.g. DELAY:30 sleeps 30 s
				// but DELAY:300 sleeps 15 s. The calling thread blocks for the whole wait, and
				// only one retry is made.
				if (nDelaySec > 120)
				{	nDelaySec = 15;		}
				System.Threading.Thread.Sleep(nDelaySec * 1000);
				sResponse = MakeGatewayRequest(sURL, objSMSGatewayRequestData, sReturnCodePrefix, bSendLogParams, out sRawResponse, out ResultCode);
			}
			
			//If we get dealayrequired twice in a row then server is busy
			if (ResultCode == ResultCodes.DelayRequired)
			{	ResultCode = ResultCodes.ServerTooBusy;			}
			return sResponse;
		}

		/// <summary>
		/// Makes at most two sends. After a gateway, internal or connection error, with backup
		/// allowed, the loop picks again, so the second attempt usually goes to the other gateway.
		/// Any other code, including errors the gateway reports such as LoginInvalid, ends the loop
		/// at once.
		/// </summary>
		public string MakeGatewayRequest(string sURL, SMSGatewayRequestData objSMSGatewayRequestData, string sReturnCodePrefix, bool bSendLogParams, out string sRawResponse, out ResultCodes ResultCode)
		{
			ResultCode			= ResultCodes.Unknown;
			sRawResponse		= "";
			string		sResponse = "";

			TickTime	LastAllowedFailedTime = TickTime.GetCurrentTime();
			LastAllowedFailedTime.SubtractMilliseconds(5 * 60 * 1000);		//Failures older than 5 minutes ago can be retried

   			//Primary gateway		Backup gateway
			int						nConnectionIndex = 0;
			// An index into this array is also the index into g_LastFailedTime.
			string[]				aConnectionAddress = new string[] { m_sPrimaryGateway, m_sBackupGateway };
			
			//Keep track of exception for future error handling
			System.Exception			InternalException = null;
			
			//For both primary and backup
			for (int n = 0; n < 2; n++)
			{
				//Pick our gateway to try based on availability
				if (objSMSGatewayRequestData.UseBackupGatewayOnFailure == true)
				{
					//Operate in round-robin unless an error occurs
					if ((g_LastFailedTime[0].IsNULL == true) || (g_LastFailedTime[0] < LastAllowedFailedTime))
					{			nConnectionIndex = 0;		}
					else if	((g_LastFailedTime[1].IsNULL == true) || (g_LastFailedTime[1] < LastAllowedFailedTime))
					{			nConnectionIndex = 1;		}
					else if	(nConnectionIndex == 0)
					{			nConnectionIndex = 1;		}
					else
					{			nConnectionIndex = 0;		}
				}
				else
				{	nConnectionIndex = 0;				}

				// Selection example: the primary failed 1 minute ago and the backup never failed,
				// so the first pass picks index 1. If the backup then fails, both marks are recent
				// and the alternation branch flips from 1 to 0 for the second pass. With backup
				// disabled the index is always 0.
				string		RequestURL	= aConnectionAddress[nConnectionIndex] + "/" + sURL;

				//Send app params only to primary gateway
				if ((bSendLogParams == true) && (nConnectionIndex == 0))
				{
					// Only SMSGatewayRequestData_HTTPPost acts on this; the multipart type's
					// override is empty.
					if (!string.IsNullOrEmpty(m_sLogParams))
						objSMSGatewayRequestData.AddAdditionalParams(m_sLogParams);
				}

				//Send
				sResponse = MakeHTTPRequest(RequestURL, objSMSGatewayRequestData, sReturnCodePrefix, out sRawResponse, out ResultCode, out InternalException);
				
				//Mark the failure time if something goes wrong
				g_LastFailedTime[nConnectionIndex] = TickTime.NULLTime;
				// The mark was cleared first, so any reply that is not one of these three codes
				// counts as success for gateway selection, even an error reply such as
				// InsufficientCredit.
				if ((ResultCode == ResultCodes.InternalError)
				|| (ResultCode == ResultCodes.HTTPConnectionError)
				|| (ResultCode == ResultCodes.GatewayError))
				{
					// Recording the time now makes selection skip this gateway for the next five
					// minutes while the other one has no recent failure.
					g_LastFailedTime[nConnectionIndex] = TickTime.GetCurrentTime();
					// Without backup permission, a failure is returned after one attempt.
					if (objSMSGatewayRequestData.UseBackupGatewayOnFailure == false)
					{	break;															}
				}
				else
				{	break;																	}
			}
			
			// A connection error that carries an exception is thrown rather than returned, so
			// callers get a QuaneLioException here instead of a code.
			if ((ResultCode == ResultCodes.HTTPConnectionError) && (InternalException != null))
			{	throw new QuaneLioException(ResultCode, "HTTP Error occurred trying to connecting to the DalvoTro gateway, see InnerException for details", InternalException);		}

			// For error codes sResponse is empty, since MakeHTTPRequest only fills it on a prefix
			// or DELAY: match.
			return sResponse;
		}

		/// <summary>
		/// Posts urlencoded or multipart data depending on the runtime type of the request data,
		/// then classifies the reply text. Connection problems and unrecognised replies come back
		/// as HTTPConnectionError with InternalException set rather than being thrown.
		/// </summary>
		public string MakeHTTPRequest(string sURL, SMSGatewayRequestData objSMSGatewayRequestData, string sReturnCodePrefix, out string sRawResponse, out ResultCodes ResultCode, out System.Exception InternalException)
		{
			InternalException	= null;
			ResultCode			= ResultCodes.Unknown;
			sRawResponse		= "";
			string		sResponse = "";

			try
			{
				sRawResponse = "";
				string		SrvResponse;
				
				if (objSMSGatewayRequestData is SMSGatewayRequestData_HTTPPost)
				{
					SMSGatewayRequestData_HTTPPost	RD = (SMSGatewayRequestData_HTTPPost)objSMSGatewayRequestData;
					SrvResponse = m_HTTPConnection.HTTPPost(sURL, RD.FormData, "application/x-www-form-urlencoded");
				}
				else if (objSMSGatewayRequestData is SMSGatewayRequestData_HTTPMultipartFormPost)
				{
					SMSGatewayRequestData_HTTPMultipartFormPost	RD = (SMSGatewayRequestData_HTTPMultipartFormPost)objSMSGatewayRequestData;
					SrvResponse = m_HTTPConnection.MultipartFormDataHTTPRequest(sURL, RD.PostFields, RD.MIMEParts);
				}
				else
				{
					// Thrown inside the try, so it is caught below and reported as
					// HTTPConnectionError like any other exception.
					throw new Exception("Internal Error - SMSGatewayRequestData invalid type");
				}

				sRawResponse = SrvResponse;

				//Check for the return prefix which means OK - e.g. ID
				if (SrvResponse.LastIndexOf(sReturnCodePrefix) != -1)
				{
					// Checked before DELAY: and ERR:, so a reply containing the success prefix
					// anywhere wins. The value runs from after the last prefix to the last digit
					// in the reply, e.g. ID:12345 followed by a newline gives nStart 3, nEnd 7 and
					// 12345.
					int		nStart	= SrvResponse.LastIndexOf(sReturnCodePrefix) + sReturnCodePrefix.Length;
					int		nEnd	= SrvResponse.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });

					sResponse = SrvResponse.Substring(nStart, nEnd - nStart + 1);
					ResultCode = ResultCodes.OK;
				}
				//Ask for delay ?
				else if (SrvResponse.LastIndexOf("DELAY:") != -1)
				{
					// Same cut as above, leaving just the number of seconds for MakeServiceRequest
					// to wait.
					int		nStart	= SrvResponse.LastIndexOf("DELAY:") + "DELAY:".Length;
					int		nEnd	= SrvResponse.LastIndexOfAny("0123456789".ToCharArray());

					sResponse = SrvResponse.Substring(nStart, nEnd - nStart + 1);
					ResultCode = ResultCodes.DelayRequired;
				}
				//Other generic return codes use the ERR prefix
				else if (SrvResponse.LastIndexOf("ERR:") != -1)
				{
					// The specific error is read from keywords in the reply; an ERR: reply with no
					// known keyword stays Unknown.
					ResultCode = ParseResultCode(SrvResponse);
				}
				else
				{
					// A reply with none of the expected markers is treated as a connection
					// failure. This lets MakeGatewayRequest try the backup and, if the last
					// attempt also fails this way, throw.
					ResultCode = ResultCodes.HTTPConnectionError;
					InternalException = new Exception("Invalid HTTP Response from DalvoTro gateway (" + SrvResponse + ")");
				}
			}
			catch (HTTPConnectionException e)
			{
				//Handle gateway and internal error seperatly
				if (e.ExceptionCause == HTTPConnectionException.Causes.HTTPConnection)
				{
					ResultCode = ResultCodes.HTTPConnectionError;
					InternalException = e.InnerException;
				}
				else
				{
					// Other causes, such as failing to acquire MIME source data, rethrow the inner
					// exception. An exception thrown from a catch block is not caught by the
					// sibling catch below, so it leaves this method.
					throw e.InnerException;
				}
			}
			catch (Exception e)
			{
				ResultCode = ResultCodes.HTTPConnectionError;
				InternalException = e;
			}
			
			return sResponse;
		}

		/// <summary>
		/// Order matters because matching is by substring. AUTH_PARAMETER_MISSING and
		/// AUTH_PARAMETER_INVALID contain PARAMETER_MISSING and PARAMETER_INVALID, so the longer
		/// keys are tested first. The first match wins, and no match gives Unknown.
		/// </summary>
		public ResultCodes ParseResultCode(string sResponse)
		{
			ResultCodes	ResultCode	= ResultCodes.Unknown;
			
			if (sResponse.LastIndexOf("NO_USERNAME") != -1)						{	ResultCode = ResultCodes.NoUsername;						}
			else if (sResponse.LastIndexOf("NO_PASSWORD") != -1)				{	ResultCode = ResultCodes.NoPassword;						}
			else if (sResponse.LastIndexOf("NO_TO") != -1)						{	ResultCode = ResultCodes.NoTo;								}
			else if (sResponse.LastIndexOf("NO_TEXT") != -1)					{	ResultCode = ResultCodes.NoText;							}
			else if (sResponse.LastIndexOf("LOGIN_INVALID") != -1)				{	ResultCode = ResultCodes.LoginInvalid;						}
			else if (sResponse.LastIndexOf("INSUFFICIENT_CREDIT") != -1)		{	ResultCode = ResultCodes.InsufficientCredit;				}
			else if (sResponse.LastIndexOf("GATEWAY_ERROR") != -1)				{	ResultCode = ResultCodes.GatewayError;						}
			else if (sResponse.LastIndexOf("INTERNAL_ERROR") != -1)				{	ResultCode = ResultCodes.InternalError;						}
			else if (sResponse.LastIndexOf("INVALID_NUMBER") != -1)				{	ResultCode = ResultCodes.InvalidNumber;						}
			else if (sResponse.LastIndexOf("INVALID_REQUEST") != -1)			{	ResultCode = ResultCodes.InvalidRequest;					}
			else if (sResponse.LastIndexOf("MSGID_INVALID") != -1)				{	ResultCode = ResultCodes.MsgIdInvalid;						}
			else if (sResponse.LastIndexOf("AUTH_PARAMETER_MISSING") != -1)		{	ResultCode = ResultCodes.AuthParameterMissing;				}
			else if (sResponse.LastIndexOf("AUTH_PARAMETER_INVALID") != -1)		{	ResultCode = ResultCodes.AuthParameterInvalid;				}
			else if (sResponse.LastIndexOf("PARAMETER_MISSING") != -1)			{	ResultCode = ResultCodes.ParameterMissing;					}
			else if (sResponse.LastIndexOf("PARAMETER_INVALID") != -1)			{	ResultCode = ResultCodes.ParameterInvalid;					}
			else if (sResponse.LastIndexOf("ACCOUNT_EXISTS") != -1)				{	ResultCode = ResultCodes.AccountExists;						}
			else if (sResponse.LastIndexOf("TOO_MANY_NUMBERS") != -1)			{	ResultCode = ResultCodes.TooManyNumbers;					}
			else if (sResponse.LastIndexOf("NO_MSGID") != -1)					{	ResultCode = ResultCodes.NoMsgId;							}
			else if (sResponse.LastIndexOf("DAILY_ALLOWANCE_EXCEEDED") != -1)	{	ResultCode = ResultCodes.DailyAllowanceExceeded;			}
			else if (sResponse.LastIndexOf("MONTHLY_ALLOWANCE_EXCEEDED") != -1)	{	ResultCode = ResultCodes.MonthlyAllowanceExceeded;			}
			else if (sResponse.LastIndexOf("CONNECTION_NOT_SECURE") != -1)		{	ResultCode = ResultCodes.ConnectionNotSecure;				}
			return ResultCode;
		}

		/// <summary>
		/// Masks the secretkey value with asterisks for display, e.g.
		/// accesskey=a&amp;secretkey=b&amp;to=c becomes accesskey=a&amp;secretkey=*******&amp;to=c.
		/// A secretkey at the end is masked to the end of the string. Only the first occurrence is
		/// masked, and any exception returns the input unchanged.
		/// </summary>
		public string HideSecretKeydInFormData(string sFormData)
		{
			//Blank out this item from the form data
			string		sFormDataReadableOnly = sFormData;
			try
			{
				int		nStart	= sFormDataReadableOnly.IndexOf("secretkey=");
				if (nStart != -1)
				{
					nStart = nStart + "secretkey=".Length;
					int		nEnd		= sFormDataReadableOnly.IndexOf('&', nStart);
					if (nEnd != -1)
					{	sFormDataReadableOnly = sFormDataReadableOnly.Substring(0, nStart) + "*******" + sFormDataReadableOnly.Substring(nEnd);	}
					else
					{	sFormDataReadableOnly = sFormDataReadableOnly.Substring(0, nStart) + "*******";	}
				}
			}
			catch {}
			
			return sFormDataReadableOnly;
		}
	}
}
