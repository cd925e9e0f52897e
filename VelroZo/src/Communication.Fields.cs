/*
 * Holds the state of one Communication row as plain backing fields behind pass-through properties,
 * plus the helpers the rest of the partial class builds on. The string helpers parse an address
 * out of display text, strip list brackets and format times. GetLogonAccessRight reads the logon
 * user's Staff row into an AccessRight. GetAccessRightSQL and GetTaskAccessRightSQL turn that
 * right into WHERE fragments on the aliases C and T. The public lookup and update methods all go
 * through ExecuteScalar, which restores the connection state it found. The two access-right
 * helpers instead open the shared objConnection when needed and leave it open.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The fields of one Communication row and the grid filters, their properties, and the
	/// address, time and access-right helpers that the other pieces call.
	/// </summary>
	public partial class Communication
	{
		#region Private Variables
		private bool boolHistory;
		private bool boolSendToHistory;
		private double dblAmount;
		private double dblCampaignValue;
		private double dblRateAmount;
		private double dblUnit;
		/// <summary>
		/// DateTime fields are never initialised here, so an unset date reads as DateTime.MinValue.
		/// </summary>
		private DateTime dtCompletedOn;
		private DateTime dtCreatedOn;
		private DateTime dtEndDate;
		private DateTime dtFollowupDate;
		private DateTime dtLastChangedOn;
		private DateTime dtStartDate;
		/// <summary>
		/// Unset int IDs read as 0, the same value the lookup methods below return for "not found".
		/// </summary>
		private int intActivityID;
		private int intAssignToID;
		private int intCallSubTypeID;
		private int intCallTypeID;
		private int intCampaignID;
		private int intClientID;
		private int intCommStatusID;
		private int intCostID;
		private int intCreatedBy;
		private int intDivNumber;
		private int intFolderID;
		private int intForWhomStaffID;
		private int intID;
		private int intIndexYear;
		private int intJobID;
		private int intLastChangedBy;
		private int intRateID;
		private int intRecdByStaffID;
		private int intRefID;
		private int intStaffID;
		private int intSupplierID;
		private int intTakenByStaffID;
		private int intWIPID;
		private int intWIPRefID;
		/// <summary>
		/// Every string field starts as "", so a getter returns "" rather than null until the field
		/// is assigned. The setters accept null unchanged.
		/// </summary>
		private string strAddToKB = "";
		private string strArchiveFlag = "";
		private string strAssignTo = "";
		private string strAssignToIsNew = "";
		private string strAssignToReadFlag = "";
		private string strAttachments = "";
		private string strBCCAddress = "";
		private string strBody = "";
		private string strBodyText = "";
		private string strCCAddress = "";
		private string strCallBackNumber = "";
		private string strCallNumber = "";
		private string strCallType = "";
		private string strCampaignName = "";
		private string strClientName = "";
		private string strClientNameWithCode = "";
		private string strCommDept = "";
		private string strCommStatus = "";
		private string strCommType = "";
		private string strCommunicationFor = "";
		private string strCompleted = "";
		private string strContact = "";
		private string strDescription = "";
		private string strDirection = "";
		private string strDocumentFile = "";
		private string strEndTime = "";
		private string strForWhomStaffName = "";
		private string strFromAddress = "";
		private string strGDPRRelevant = "";
		private string strHasAttachment = "";
		private string strIncidentDescription = "";
		private string strIncidentNo = "";
		private string strInterest = "";
		private string strIsNew = "";
		private string strIsReadReceipt = "";
		private string strIssue = "";
		private string strJobName = "";
		private string strMailSize = "";
		private string strMessageID = "";
		private string strNotes = "";
		private string strOtherRef = "";
		private string strPlainText = "";
		private string strPriority = "";
		private string strPublished = "";
		private string strQuery = "";
		private string strReadFlag = "";
		private string strRecdByStaffName = "";
		private string strRecipients = "";
		private string strSolution = "";
		private string strStage = "";
		private string strStartTime = "";
		private string strStatus = "";
		private string strSubject = "";
		private string strSupplierName = "";
		private string strTakenByStaffName = "";
		private string strTaskID = "";
		private string strToAddress = "";
		private string strWeighting = "";
		private int intOwnerID;
		private string strIndexOn = "";
		private string strStaffID = "";
		#endregion

		#region Properties
		/// <summary>
		/// Like every property in this region, this only reads or writes its backing field, with no
		/// validation or change notification.
		/// </summary>
		public bool History
		{
			get { return boolHistory; }
			set { boolHistory = value; }
		}
		public bool SendToHistory
		{
			get { return boolSendToHistory; }
			set { boolSendToHistory = value; }
		}
		public double Amount
		{
			get { return dblAmount; }
			set { dblAmount = value; }
		}
		public double CampaignValue
		{
			get { return dblCampaignValue; }
			set { dblCampaignValue = value; }
		}
		public double RateAmount
		{
			get { return dblRateAmount; }
			set { dblRateAmount = value; }
		}
		public double Unit
		{
			get { return dblUnit; }
			set { dblUnit = value; }
		}
		public DateTime CompletedOn
		{
			get { return dtCompletedOn; }
			set { dtCompletedOn = value; }
		}
		public DateTime CreatedOn
		{
			get { return dtCreatedOn; }
			set { dtCreatedOn = value; }
		}
		public DateTime EndDate
		{
			get { return dtEndDate; }
			set { dtEndDate = value; }
		}
		public DateTime FollowupDate
		{
			get { return dtFollowupDate; }
			set { dtFollowupDate = value; }
		}
		public DateTime LastChangedOn
		{
			get { return dtLastChangedOn; }
			set { dtLastChangedOn = value; }
		}
		public DateTime StartDate
		{
			get { return dtStartDate; }
			set { dtStartDate = value; }
		}
		public int ActivityID
		{
			get { return intActivityID; }
			set { intActivityID = value; }
		}
		public int AssignToID
		{
			get { return intAssignToID; }
			set { intAssignToID = value; }
		}
		public int CallSubTypeID
		{
			get { return intCallSubTypeID; }
			set { intCallSubTypeID = value; }
		}
		public int CallTypeID
		{
			get { return intCallTypeID; }
			set { intCallTypeID = value; }
		}
		public int CampaignID
		{
			get { return intCampaignID; }
			set { intCampaignID = value; }
		}
		public int ClientID
		{
			get { return intClientID; }
			set { intClientID = value; }
		}
		public int CommStatusID
		{
			get { return intCommStatusID; }
			set { intCommStatusID = value; }
		}
		public int CostID
		{
			get { return intCostID; }
			set { intCostID = value; }
		}
		public int CreatedBy
		{
			get { return intCreatedBy; }
			set { intCreatedBy = value; }
		}
		public int DivNumber
		{
			get { return intDivNumber; }
			set { intDivNumber = value; }
		}
		public int FolderID
		{
			get { return intFolderID; }
			set { intFolderID = value; }
		}
		public int ForWhomStaffID
		{
			get { return intForWhomStaffID; }
			set { intForWhomStaffID = value; }
		}
		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}
		public int IndexYear
		{
			get { return intIndexYear; }
			set { intIndexYear = value; }
		}
		public int JobID
		{
			get { return intJobID; }
			set { intJobID = value; }
		}
		public int LastChangedBy
		{
			get { return intLastChangedBy; }
			set { intLastChangedBy = value; }
		}
		public int RateID
		{
			get { return intRateID; }
			set { intRateID = value; }
		}
		public int RecdByStaffID
		{
			get { return intRecdByStaffID; }
			set { intRecdByStaffID = value; }
		}
		public int RefID
		{
			get { return intRefID; }
			set { intRefID = value; }
		}
		public int StaffID
		{
			get { return intStaffID; }
			set { intStaffID = value; }
		}
		public int SupplierID
		{
			get { return intSupplierID; }
			set { intSupplierID = value; }
		}
		public int TakenByStaffID
		{
			get { return intTakenByStaffID; }
			set { intTakenByStaffID = value; }
		}
		public int WIPID
		{
			get { return intWIPID; }
			set { intWIPID = value; }
		}
		public int WIPRefID
		{
			get { return intWIPRefID; }
			set { intWIPRefID = value; }
		}
		public string AddToKB
		{
			get { return strAddToKB; }
			set { strAddToKB = value; }
		}
		public string ArchiveFlag
		{
			get { return strArchiveFlag; }
			set { strArchiveFlag = value; }
		}
		public string AssignTo
		{
			get { return strAssignTo; }
			set { strAssignTo = value; }
		}
		public string AssignToIsNew
		{
			get { return strAssignToIsNew; }
			set { strAssignToIsNew = value; }
		}
		public string AssignToReadFlag
		{
			get { return strAssignToReadFlag; }
			set { strAssignToReadFlag = value; }
		}
		public string Attachments
		{
			get { return strAttachments; }
			set { strAttachments = value; }
		}
		public string BCCAddress
		{
			get { return strBCCAddress; }
			set { strBCCAddress = value; }
		}
		public string Body
		{
			get { return strBody; }
			set { strBody = value; }
		}
		public string BodyText
		{
			get { return strBodyText; }
			set { strBodyText = value; }
		}
		public string CCAddress
		{
			get { return strCCAddress; }
			set { strCCAddress = value; }
		}
		public string CallBackNumber
		{
			get { return strCallBackNumber; }
			set { strCallBackNumber = value; }
		}
		public string CallNumber
		{
			get { return strCallNumber; }
			set { strCallNumber = value; }
		}
		public string CallType
		{
			get { return strCallType; }
			set { strCallType = value; }
		}
		public string CampaignName
		{
			get { return strCampaignName; }
			set { strCampaignName = value; }
		}
		public string ClientName
		{
			get { return strClientName; }
			set { strClientName = value; }
		}
		public string ClientNameWithCode
		{
			get { return strClientNameWithCode; }
			set { strClientNameWithCode = value; }
		}
		public string CommDept
		{
			get { return strCommDept; }
			set { strCommDept = value; }
		}
		public string CommStatus
		{
			get { return strCommStatus; }
			set { strCommStatus = value; }
		}
		public string CommType
		{
			get { return strCommType; }
			set { strCommType = value; }
		}
		public string CommunicationFor
		{
			get { return strCommunicationFor; }
			set { strCommunicationFor = value; }
		}
		public string Completed
		{
			get { return strCompleted; }
			set { strCompleted = value; }
		}
		public string Contact
		{
			get { return strContact; }
			set { strContact = value; }
		}
		public string Description
		{
			get { return strDescription; }
			set { strDescription = value; }
		}
		public string Direction
		{
			get { return strDirection; }
			set { strDirection = value; }
		}
		public string DocumentFile
		{
			get { return strDocumentFile; }
			set { strDocumentFile = value; }
		}
		public string EndTime
		{
			get { return strEndTime; }
			set { strEndTime = value; }
		}
		public string ForWhomStaffName
		{
			get { return strForWhomStaffName; }
			set { strForWhomStaffName = value; }
		}
		public string FromAddress
		{
			get { return strFromAddress; }
			set { strFromAddress = value; }
		}
		public string GDPRRelevant
		{
			get { return strGDPRRelevant; }
			set { strGDPRRelevant = value; }
		}
		public string HasAttachment
		{
			get { return strHasAttachment; }
			set { strHasAttachment = value; }
		}
		public string IncidentDescription
		{
			get { return strIncidentDescription; }
			set { strIncidentDescription = value; }
		}
		public string IncidentNo
		{
			get { return strIncidentNo; }
			set { strIncidentNo = value; }
		}
		public string Interest
		{
			get { return strInterest; }
			set { strInterest = value; }
		}
		public string IsNew
		{
			get { return strIsNew; }
			set { strIsNew = value; }
		}
		public string IsReadReceipt
		{
			get { return strIsReadReceipt; }
			set { strIsReadReceipt = value; }
		}
		public string Issue
		{
			get { return strIssue; }
			set { strIssue = value; }
		}
		public string JobName
		{
			get { return strJobName; }
			set { strJobName = value; }
		}
		public string MailSize
		{
			get { return strMailSize; }
			set { strMailSize = value; }
		}
		public string MessageID
		{
			get { return strMessageID; }
			set { strMessageID = value; }
		}
		public string Notes
		{
			get { return strNotes; }
			set { strNotes = value; }
		}
		public string OtherRef
		{
			get { return strOtherRef; }
			set { strOtherRef = value; }
		}
		public string PlainText
		{
			get { return strPlainText; }
			set { strPlainText = value; }
		}
		public string Priority
		{
			get { return strPriority; }
			set { strPriority = value; }
		}
		public string Published
		{
			get { return strPublished; }
			set { strPublished = value; }
		}
		public string Query
		{
			get { return strQuery; }
			set { strQuery = value; }
		}
		public string ReadFlag
		{
			get { return strReadFlag; }
			set { strReadFlag = value; }
		}
		public string RecdByStaffName
		{
			get { return strRecdByStaffName; }
			set { strRecdByStaffName = value; }
		}
		public string Recipients
		{
			get { return strRecipients; }
			set { strRecipients = value; }
		}
		public string Solution
		{
			get { return strSolution; }
			set { strSolution = value; }
		}
		public string Stage
		{
			get { return strStage; }
			set { strStage = value; }
		}
		public string StartTime
		{
			get { return strStartTime; }
			set { strStartTime = value; }
		}
		public string Status
		{
			get { return strStatus; }
			set { strStatus = value; }
		}
		public string Subject
		{
			get { return strSubject; }
			set { strSubject = value; }
		}
		public string SupplierName
		{
			get { return strSupplierName; }
			set { strSupplierName = value; }
		}
		public string TakenByStaffName
		{
			get { return strTakenByStaffName; }
			set { strTakenByStaffName = value; }
		}
		public string TaskID
		{
			get { return strTaskID; }
			set { strTaskID = value; }
		}
		public string ToAddress
		{
			get { return strToAddress; }
			set { strToAddress = value; }
		}
		public string Weighting
		{
			get { return strWeighting; }
			set { strWeighting = value; }
		}
		/// <summary>
		/// The only auto-property, initialised to "" like the string fields so it also never reads
		/// as null until set.
		/// </summary>
		public string EmailContactName { get; set; } = "";
		#endregion

		#region Helpers
		/// <summary>
		/// The address inside angle brackets, or the part before a bracketed name; the value
		/// itself when it holds neither.
		/// </summary>
		private string GetEmailAddressOnly(string strEmail)
		{
			// Starts as the input, so text with neither brackets nor parentheses comes back
			// unchanged apart from the final Trim.
			string strEmailAdd = strEmail;
			try
			{
				int iIndex = strEmail.IndexOf("<") + 1;
				int iEndIndex = strEmail.IndexOf(">");
				if (iIndex > 0 && iEndIndex > 0)
					strEmailAdd = strEmail.Substring(iIndex, iEndIndex - iIndex);
				iIndex = strEmailAdd.IndexOf("(");
				iEndIndex = strEmailAdd.IndexOf(")");
				if (iIndex > 0 && iEndIndex > 0)
					strEmailAdd = strEmailAdd.Substring(0, iIndex);
				strEmailAdd = strEmailAdd.Trim();
			}
			catch { }
			// When Substring throws, e.g. ">" before "<" gives a negative length, the empty catch
			// returns the value as it stood. A null input throws at the first IndexOf, so null is
			// returned.
			return strEmailAdd;
		}

		/// <summary>
		/// An address list item without its square brackets, e.g. "[a@b.com]" gives "a@b.com".
		/// </summary>
		private string RemoveBracket(string strValue)
		{
			// Every "[" and "]" is removed wherever it occurs, not only at the ends. A null value
			// throws.
			return strValue.Replace("[", "").Replace("]", "").Trim();
		}

		private string GetTime(DateTime DateValue)
		{
			// Uses the 24-hour "HH:mm" pattern and drops the date and seconds, so 2:05:40 pm gives
			// "14:05".
			return DateValue.ToString("HH:mm").Trim();
		}

		/// <summary>
		/// Reads the logon user's access type and group and returns an AccessRight set up for
		/// the option in the "Data Selection" section ("Special" access is keyed on the staff ID).
		/// </summary>
		private AccessRight GetLogonAccessRight(int intLogonUserID, string strOption)
		{
			// The AccessRight shares this object's connection, so any queries it runs itself use
			// the same objConnection.
			AccessRight objAccessRight = new AccessRight();
			objAccessRight.Connection = objConnection;
			// AccessType is preset to "" so a logon ID with no Staff row yields an empty type. In
			// that case AccessGroupID is left at whatever AccessRight starts with.
			objAccessRight.AccessType = "";
			if (objConnection.State != ConnectionState.Open)
				objConnection.Open();
			SqlCommand objCmd = new SqlCommand("SELECT AccessType, AccessGrpID FROM Staff WHERE ID = @ID", objConnection);
			AddIntParameter(objCmd, "@ID", intLogonUserID);
			// The reader is closed before returning because the connection stays open and is
			// reused by the callers' later commands.
			SqlDataReader objRd = objCmd.ExecuteReader();
			if (objRd.Read())
			{
				objAccessRight.AccessType = objRd["AccessType"].ToString().Trim();
				// "Special" access, or a NULL AccessGrpID, keys the right on the user's own ID.
				// Otherwise the group ID is used. For example, user 12 with AccessGrpID 3 gets 3,
				// but as "Special" gets 12.
				objAccessRight.AccessGroupID = (objAccessRight.AccessType == "Special" || objRd["AccessGrpID"] == DBNull.Value) ? intLogonUserID : Convert.ToInt32(objRd["AccessGrpID"]);
			}
			objRd.Close();
			objCmd.Dispose();
			// The section and option name which AccessRight entry is consulted. Both callers pass
			// an option of their own: "CommunicationData" or "TaskData".
			objAccessRight.SectionName = "Data Selection";
			objAccessRight.OptionName = strOption;
			return objAccessRight;
		}

		/// <summary>
		/// The condition on alias C that hides the communication types whose "No ..." function is
		/// ticked for the logon user; "" when every type may be seen.
		/// </summary>
		private string GetAccessRightSQL(int intLogonUserID)
		{
			AccessRight objAccessRight = GetLogonAccessRight(intLogonUserID, "CommunicationData");
			string strTypes = "";
			// The quoted values come only from this fixed list, so the built fragment never
			// contains caller text. The list order fixes the order inside the NOT IN.
			foreach (string strType in new string[] { "Memo", "Document", "SMS", "E-Mail", "Fax", "Phone" })
				if (objAccessRight.GetCommunicationCriteria(strType, false) == "None")
					strTypes += (strTypes.Length > 0 ? "," : "") + "'" + strType + "'";
			// For example, if Memo and SMS return "None", the result is "C.CommType NOT IN
			// ('Memo','SMS')". The caller must have the communication table under alias C.
			return strTypes.Length > 0 ? "C.CommType NOT IN (" + strTypes + ")" : "";
		}

		/// <summary>
		/// The condition on alias T that keeps the tasks the logon user may see by the task
		/// selection right: theirs, or those of the staff sharing their manager, department,
		/// partner or office; "" for All and a false condition for None.
		/// </summary>
		private string GetTaskAccessRightSQL(int intLogonUserID)
		{
			// Only the result of GetSelectionCriteria is used. Any value other than the five named
			// below, such as "All", returns "" and adds no restriction.
			string strCriteria = GetLogonAccessRight(intLogonUserID, "TaskData").GetSelectionCriteria(false);
			string strColumn = "";
			// "1 = 0" is a condition no row satisfies, so a caller appending it hides every task.
			if (strCriteria == "None")
				return "1 = 0";
			else if (strCriteria == "Staffwise")
				strColumn = "ID";
			else if (strCriteria == "Managerwise")
				strColumn = "ManagerID";
			else if (strCriteria == "Deptwise")
				strColumn = "DeptID";
			else if (strCriteria == "Partnerwise")
				strColumn = "PartnerID";
			else if (strCriteria == "Officewise")
				strColumn = "OfficeID";
			else
				return "";

			// The logon user's own ID is always in the list. Staffwise uses only this ID and skips
			// the query.
			string strIDs = intLogonUserID.ToString();
			if (strColumn != "ID")
			{
				if (objConnection.State != ConnectionState.Open)
					objConnection.Open();
				// strColumn comes only from the fixed branches above, so the concatenated column
				// name is never caller text. The self-join returns every staff member sharing the
				// user's value in that column, including the user, whose ID then appears twice. A
				// NULL value matches nothing, leaving just the user's ID.
				SqlCommand objCmd = new SqlCommand("SELECT S.ID FROM Staff S, Staff U WHERE U.ID = @ID AND S." + strColumn + " = U." + strColumn, objConnection);
				AddIntParameter(objCmd, "@ID", intLogonUserID);
				SqlDataReader objRd = objCmd.ExecuteReader();
				while (objRd.Read())
					strIDs += "," + objRd["ID"].ToString();
				objRd.Close();
				objCmd.Dispose();
			}
			// The three ORed terms have no surrounding parentheses, so a caller that joins this
			// with AND must bracket it to keep the OR local. Tasks the user created always pass,
			// whatever the column.
			return "T.StaffID IN (" + strIDs + ") or T.AssignToID IN (" + strIDs + ") or T.CreatedBy = " + intLogonUserID.ToString();
		}
		#endregion


		#region Methods the dialogs call
		/// <summary>
		/// The ID of the staff member with that name, or 0 when there is none.
		/// </summary>
		public int GetStaffID(string strName)
		{
			// Names must match exactly. If several staff share a name, the first row the server
			// returns wins, and with no ORDER BY that order is unspecified.
			object objID = ExecuteScalar("SELECT ID FROM Staff WHERE Name = @Name", "@Name", strName);
			return (objID == null || objID == DBNull.Value) ? 0 : Convert.ToInt32(objID);
		}

		/// <summary>
		/// The link type of the mail-merge recipients of the communication (the LinkType of its
		/// CommunicationDtl rows), or "" when it was not sent by mail merge.
		/// </summary>
		public string GetMailMargeType(int intCommID)
		{
			object objType = ExecuteScalar("SELECT LinkType FROM CommunicationDtl WHERE CommID = @ID", "@ID", intCommID);
			// No row and a NULL LinkType both give "". When the communication has several
			// CommunicationDtl rows, only the first returned row's LinkType is read.
			return (objType == null || objType == DBNull.Value) ? "" : objType.ToString().Trim();
		}

		/// <summary>
		/// The job of the communication's mail-merge row for the client intLinkID (any row when
		/// intLinkID is 0), or 0 when there is none.
		/// </summary>
		public int GetMailMargeJobID(int intCommID, int intLinkID)
		{
			// When intLinkID is 0 the LinkID clause is left out. ExecuteScalar then skips the
			// "@LinkID" pair because the statement no longer contains that name. For example, (5,
			// 0) runs with only @ID = 5.
			object objJobID = ExecuteScalar("SELECT JobID FROM CommunicationDtl WHERE CommID = @ID" + (intLinkID > 0 ? " AND LinkID = @LinkID" : ""),
				"@ID", intCommID, "@LinkID", intLinkID);
			return (objJobID == null || objJobID == DBNull.Value) ? 0 : Convert.ToInt32(objJobID);
		}

		/// <summary>
		/// Sets the read flag of this communication (intID) for the staff member: ReadFlag when it
		/// is theirs, AssignToReadFlag when it is assigned to them.
		/// </summary>
		public bool MakeRead(string strFlag, int intReaderID)
		{
			try
			{
				// Both updates always run. A communication whose StaffID and AssignToID are both
				// the reader gets both flags set, and one matching neither changes nothing yet
				// still returns true.
				ExecuteScalar("UPDATE Communication SET ReadFlag = @Flag WHERE ID = @ID AND StaffID = @StaffID", "@Flag", strFlag, "@ID", intID, "@StaffID", intReaderID);
				ExecuteScalar("UPDATE Communication SET AssignToReadFlag = @Flag WHERE ID = @ID AND AssignToID = @StaffID", "@Flag", strFlag, "@ID", intID, "@StaffID", intReaderID);
				return true;
			}
			catch (SqlException e)
			{
				strErrMsg = e.Message;
				strErrType = "System";
				return false;
			}
		}

		// Runs one statement with the name/value pairs as parameters on the connection and
		// returns its first value; the connection is opened if needed and left as it was.
		private object ExecuteScalar(string strStatement, params object[] arrParameters)
		{
			// Remembers whether this call opened the connection, so the finally block closes only
			// a connection it opened. One that was already open stays open.
			bool boolOpened = objConnection.State != ConnectionState.Open;
			if (boolOpened)
				objConnection.Open();
			SqlCommand objCmd = new SqlCommand(strStatement, objConnection);
			// Arguments are read as name/value pairs. The i + 1 bound ignores a trailing name with
			// no value, so (stmt, "@ID", 5, "@X") binds only @ID.
			for (int i = 0; i + 1 < arrParameters.Length; i += 2)
				if (strStatement.Contains(arrParameters[i].ToString()))
				{
					// Boxed ints go through AddIntParameter. Every other value is bound as text
					// through ToString, so a null value throws here.
					if (arrParameters[i + 1] is int)
						AddIntParameter(objCmd, arrParameters[i].ToString(), (int)arrParameters[i + 1]);
					else
						AddCharParameter(objCmd, arrParameters[i].ToString(), arrParameters[i + 1].ToString());
				}
			try
			{
				// Returns the first column of the first row, null when there are no rows, and
				// DBNull for a NULL value. The callers check for both.
				return objCmd.ExecuteScalar();
			}
			finally
			{
				// Runs even when the statement throws, so the command is always disposed and a
				// connection opened here is closed again.
				objCmd.Dispose();
				if (boolOpened)
					objConnection.Close();
			}
		}
		#endregion
	}
}
