/*
 * Loads one Communication row's edited fields into the database and reads a few related values. It
 * also lists e-mail and fax rows and their distinct start periods for reorganising folders. The
 * update and lookup methods share the class's objConnection, objCommand, objTransaction and
 * objReader fields. UpdateData_Mail, UpdateMailFromRML, CheckStatusOutstanding and
 * GetDefaultSignature each close and reopen that connection themselves, while
 * UpdateHistoryOrAssignToHistory and CheckStatus run on it as it stands. Exceptions are caught
 * rather than thrown; most handlers record the exception text in strErrMsg with strErrType
 * "System" and return false, zero or an empty value. The reorganise queries instead open a
 * connection of their own from the string they are given.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    #region CommunicationInformation
    public partial class Communication
    {
		#region Update Record
		/// <summary>
		/// Overwrites every editable column of the row whose ID is intID with the instance's field
		/// values inside one transaction. It returns true after the commit, or false after rolling
		/// back and recording the error.
		/// </summary>
		public bool UpdateData_Mail(int UserID)
		{
			// Any assignee ID below 1 falls back to the row's staff ID before it is bound as
			// @AssignToID further down.
			if (this.intAssignToID <1)
				this.intAssignToID=this.intStaffID;
			//******************the following statement is used to update one row in the table Communication.
			try
			{
			
				// Calling Open on a SqlConnection that is already open throws, so an open shared
				// connection left by an earlier call is closed first.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();

				// Cleared before Open so that if Open or BeginTransaction throws, the catch sees
				// null and skips Rollback instead of touching a transaction from an earlier call.
				objTransaction = null;
				objConnection.Open();
				//********************calling BeginTransaction() method to the SqlConnection object.
				objTransaction = objConnection.BeginTransaction();

				// A new command per call means parameters left on the shared field by an earlier
				// failed call, which never reached Parameters.Clear, are not carried into this
				// statement.
				objCommand = new SqlCommand();

				// SqlClient refuses to execute a command on a connection with a pending local
				// transaction unless the command's Transaction is set to it.
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;	
				//****************contains the sql text to update row information to the table Communication.
				objCommand.CommandText = "UPDATE Communication Set " 
					+ " StaffID = @StaffID, CommType = @CommType, "
					+ "Direction = @Direction,EndDate = @EndDate, Priority = "
					+ "@Priority, FromAddress = @FromAddress, ToAddress = @ToAddress, "
					+ "CCAddress = @CCAddress, BCCAddress = @BCCAddress,  "
					+ "HasAttachment = @HasAttachment, PlainText = @PlainText, "
					+ "ReadFlag = @ReadFlag, Subject = @Subject, "
					+ "Body = @Body, BodyText = @BodyText, Attachments = @Attachments, "
					+ "CampaignID = @CampaignID, Stage = @Stage, Weighting = @Weighting, "
					+ "CallTypeID = @CallTypeID, SendToHistory = @SendToHistory,StatusID = @StatusID,AssignToID = @AssignToID, "
					+ "Status = @Status, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, "
					+ "Contact = @Contact, Interest = @Interest, Completed = @Completed, CompletedOn = @CompletedOn, "
					+ " LastChangedBy = @LastChangedBy, CampaignValue = @CampaignValue, "
					+ "LastChangedOn = @LastChangedOn, WipID=@WipID,ActivityID=@ActivityID,CostID=@CostID,Amount=@Amount,Unit=@Unit,RateID=@RateID,RateAmount=@RateAmount, FollowupDate = @FollowupDate,Recipients=@Recipients,FolderID=@FolderID,Notes=@Notes,IncidentNo=@IncidentNo,GDPRRelevant=@GDPRRelevant,IncidentDescription=@IncidentDescription,CallSubTypeID=@CallSubTypeID,Issue=@Issue,TaskID=@TaskID,Query=@Query,Solution=@Solution,Description=@Description,AddToKB=@AddToKB"
					+ " Where ID = @ID";


                // Only the exact text "Yes" counts as completed. An unset CompletedOn (equal to
                // dtNull) is then stamped with the current time, while a date already set is kept.
                // Any other value, including "yes" or "", resets it to dtNull. So a first save as
                // "Yes" records now, a later "Yes" keeps that time, and saving "No" clears it.
                if (strCompleted == "Yes")
                {
                    //******if completed=yes , then set the CompletedOn date to currentdate
                    if (dtCompletedOn == dtNull)
                        dtCompletedOn = DateTime.Now;
                }
                else
                    dtCompletedOn = dtNull;

                AddCharParameter(objCommand, "Notes", strNotes);
                //*****************the following methods are used to create a command parameter object and add value to the parameter object to store the value from the communication data.
                AddIntParameter(objCommand, "@ID", intID);
                // SqlClient matches these parameters by name, so the binding order need not follow
                // the column order in the statement.
                AddIntParameter(objCommand, "@StaffID", intStaffID);
				AddCharParameter(objCommand, "@CommType", strCommType);
				AddCharParameter(objCommand, "@Direction", strDirection);
				AddDateParameter(objCommand, "@EndDate", dtEndDate);
				AddCharParameter(objCommand, "@Priority", strPriority);
				// Address, subject and other short text values pass through GetFieldValue with a
				// per-column number (100, 2047, 200, 20, 10, 50). Body, BodyText and Attachments
				// go in as NText parameters without it.
				AddCharParameter(objCommand, "@FromAddress", GetFieldValue(strFromAddress, 100));
				AddCharParameter(objCommand, "@ToAddress", GetFieldValue(strToAddress, 2047));
				AddCharParameter(objCommand, "@CCAddress", GetFieldValue(strCCAddress, 2047));
				AddCharParameter(objCommand, "@BCCAddress", GetFieldValue(strBCCAddress, 2047));
				AddCharParameter(objCommand, "@HasAttachment", strHasAttachment);
				AddCharParameter(objCommand, "@PlainText", strPlainText);
				AddCharParameter(objCommand, "@ReadFlag", strReadFlag);
				AddCharParameter(objCommand, "@Subject", GetFieldValue(strSubject, 200));
				AddNTextParameter(objCommand, "@Body", strBody);
				AddNTextParameter(objCommand, "@BodyText", strBodyText);
				AddNTextParameter(objCommand, "@Attachments", strAttachments);
				AddIntParameter(objCommand, "@CampaignID", intCampaignID);
				AddCharParameter(objCommand, "@Stage", GetFieldValue(strStage, 20));
				AddCharParameter(objCommand, "@Weighting", GetFieldValue(strWeighting, 20));
				AddIntParameter(objCommand, "@CallTypeID", intCallTypeID);
				// The boolean is stored as the text "Yes" or "No", the same form that CheckStatus
				// compares against when reading a flag back.
				if (boolSendToHistory)
					AddCharParameter(objCommand, "@SendToHistory", "Yes");
				else
					AddCharParameter(objCommand, "@SendToHistory", "No");
				// The numeric intCommStatusID fills StatusID, while strStatus fills the separate
				// text Status column.
				AddIntParameter(objCommand, "@StatusID", intCommStatusID);
                AddIntParameter(objCommand, "@AssignToID", intAssignToID);
				AddCharParameter(objCommand, "@Status", GetFieldValue(strStatus, 10));
				AddIntParameter(objCommand, "@ClientID", intClientID);
				AddIntParameter(objCommand, "@JobID", intJobID);
				AddIntParameter(objCommand, "@SupplierID", intSupplierID);
				AddCharParameter(objCommand, "@Contact", GetFieldValue(strContact, 50));
				AddCharParameter(objCommand, "@Interest", GetFieldValue(strInterest, 50));
				AddCharParameter(objCommand, "@Completed", strCompleted);
				// Takes the date settled by the completion block above, so that block has to run
				// before this binding.
				AddDateParameter(objCommand, "@CompletedOn", dtCompletedOn);
				AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
				AddFloatParameter(objCommand, "@CampaignValue", dblCampaignValue);
				// LastChangedBy and LastChangedOn are written exactly as they stand on the
				// instance; nothing here stamps them.
				AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
				AddIntParameter(objCommand, "@WipID", intWIPID);
				AddIntParameter(objCommand, "@ActivityID", intActivityID);
				AddIntParameter(objCommand, "@CostID", intCostID);
				AddFloatParameter(objCommand, "@Amount", dblAmount);
				AddFloatParameter(objCommand, "@Unit", dblUnit);
				AddIntParameter(objCommand, "@RateID", intRateID);
				AddFloatParameter(objCommand, "@RateAmount", dblRateAmount);
				AddDateParameter(objCommand, "@FollowupDate", dtFollowupDate);
				AddCharParameter(objCommand, "@Recipients", strRecipients);
				AddIntParameter(objCommand, "@FolderID", intFolderID);
				AddCharParameter(objCommand, "@IncidentNo",strIncidentNo);
				AddCharParameter(objCommand, "@GDPRRelevant",strGDPRRelevant);
				AddCharParameter(objCommand, "@IncidentDescription",strIncidentDescription);
				AddIntParameter(objCommand, "@CallSubTypeID",intCallSubTypeID);

				AddCharParameter(objCommand, "@Issue",strIssue);
				AddCharParameter(objCommand, "@TaskID",strTaskID);
				AddCharParameter(objCommand, "@Query",strQuery);
				AddCharParameter(objCommand, "@Solution",strSolution);
				AddCharParameter(objCommand, "@Description",strDescription);
				AddCharParameter(objCommand, "@AddToKB",strAddToKB);
                //****************this method executes the query in SqlCommand object to update the record to the table Communication.
                objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				//*******************this method commits the transaction.
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}	
			catch (System.Exception sysEx)
			{
				// The full exception text goes to strErrMsg for the caller to show after a false
				// result. Rollback runs only while the transaction still has a connection, because
				// after a commit or a server-side rollback its Connection is null and Rollback
				// would throw.
				strErrMsg = sysEx.ToString();
				strErrType = "System";
				//************rollback the transaction
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				// The connection stays open after both success and failure; the next method that
				// needs it closes it before reopening.
				return false;
			}

		}
		#endregion

	/// <summary>
	/// Overwrites only the message columns and the last-changed pair of row intID, using the same
	/// transaction and error pattern as UpdateData_Mail. Task, status, assignment and completion
	/// columns keep their stored values. Unlike the full update, it writes StartDate.
	/// </summary>
	public bool UpdateMailFromRML()
	{
		//******************the following statement is used to update one row in the table Communication.
		try
		{
			
			// The connection is closed first because Open throws on an open one, and the
			// transaction is cleared so a failed Open leaves nothing for the catch to roll back.
			if (objConnection.State == ConnectionState.Open)
				objConnection.Close();

			objTransaction = null;
			objConnection.Open();
			//********************calling BeginTransaction() method to the SqlConnection object.
			objTransaction = objConnection.BeginTransaction();

			// Each call builds a new command, enlisted in the transaction as SqlClient requires.
			objCommand = new SqlCommand();

			objCommand.Transaction = objTransaction;
			objCommand.Connection = objConnection;	
			//****************contains the sql text to update row information to the table Communication.
			objCommand.CommandText = "UPDATE Communication Set " 
				+ " StartDate = @StartDate,  "
				+ "FromAddress = @FromAddress, ToAddress = @ToAddress, "
				+ "CCAddress = @CCAddress, BCCAddress = @BCCAddress,  "
				+ "HasAttachment = @HasAttachment, PlainText = @PlainText, "
				+ "Subject = @Subject, "
				+ "Body = @Body, BodyText = @BodyText, Attachments = @Attachments, "
				+ " LastChangedBy = @LastChangedBy, "
				+ "LastChangedOn = @LastChangedOn  "
				+ " Where ID = @ID";

			//*****************the following methods are used to create a command parameter object and add value to the parameter object to store the value from the communication data.
			AddIntParameter(objCommand, "@ID", intID);
			AddDateParameter(objCommand, "@StartDate", dtStartDate);
			// The same GetFieldValue numbers as in UpdateData_Mail, so both updates treat the
			// address and subject columns alike.
			AddCharParameter(objCommand, "@FromAddress", GetFieldValue(strFromAddress, 100));
			AddCharParameter(objCommand, "@ToAddress", GetFieldValue(strToAddress, 2047));
			AddCharParameter(objCommand, "@CCAddress", GetFieldValue(strCCAddress, 2047));
			AddCharParameter(objCommand, "@BCCAddress", GetFieldValue(strBCCAddress, 2047));
			AddCharParameter(objCommand, "@HasAttachment", strHasAttachment);
			AddCharParameter(objCommand, "@PlainText", strPlainText);
			AddCharParameter(objCommand, "@Subject", GetFieldValue(strSubject, 200));
			AddNTextParameter(objCommand, "@Body", strBody);
			AddNTextParameter(objCommand, "@BodyText", strBodyText);
			AddNTextParameter(objCommand, "@Attachments", strAttachments);
			AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
			AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
			//****************this method executes the query in SqlCommand object to update the record to the table Communication.
			objCommand.ExecuteNonQuery();
			objCommand.Parameters.Clear();
			//*******************this method commits the transaction.
			objTransaction.Commit();
			objCommand.Dispose();
			return true;
		}	
		catch (System.Exception sysEx)
		{
			// The exception text is recorded and the transaction is rolled back only while it
			// still has a connection.
			strErrMsg = sysEx.ToString();
			strErrType = "System";
			//************rollback the transaction
			if (objTransaction != null && objTransaction.Connection != null)
				objTransaction.Rollback();
			if (objCommand != null)
				objCommand.Dispose();
			return false;
		}

	}

	/// <summary>
	/// Returns the ID of the CommStatus row whose Description is "Outstanding". It returns 0 when
	/// no row matches or the query fails; if several rows match, the first one read wins.
	/// </summary>
	public int CheckStatusOutstanding()
	{
            int intID=0;
            string strDescription ="Outstanding";

		strSQL = "SELECT ID FROM CommStatus WHERE Description = '" + strDescription + "'";
		try
		{
			if (objConnection.State == ConnectionState.Open)
				objConnection.Close();
			
			objConnection.Open();
			objCommand = new SqlCommand(strSQL, objConnection);
			objReader = objCommand.ExecuteReader();
			
			if (objReader.Read())
			{
				// The ID is converted through its string form, so a NULL ID becomes "" and Convert
				// throws. That lands in the catch with intID still 0.
				intID = Convert.ToInt32(objReader["ID"].ToString());
			}
			// The connection is left open here; later calls close it before reopening.
			objReader.Close();
			objCommand.Dispose();
		}
		catch(System.Exception sysEx1)
		{
			strErrMsg = sysEx1.ToString();
			strErrType = "System";
		}
		return intID;
	}
	#region Edit History or Assign to History

    /// <summary>
    /// Writes strYesNo to History when the row's staff ID equals UserID, and to AssignToHistory for
    /// any other user. It neither creates objCommand nor opens the connection, so both must already
    /// be set up by an earlier call. Exceptions are swallowed without recording a message.
    /// </summary>
    public void UpdateHistoryOrAssignToHistory(int UserID,string strYesNo)
    {            
        try
        {
            objCommand.Connection=objConnection;
            if (intStaffID == UserID)
                objCommand.CommandText = "Update Communication set History=@strYesNo where ID=@intID";
            else
                objCommand.CommandText = "Update Communication set AssignToHistory=@strYesNo where ID=@intID";
            
			AddCharParameter(objCommand, "@strYesNo", strYesNo);
            AddIntParameter(objCommand, "@intID", intID);
            objCommand.ExecuteNonQuery();
            // Parameters are cleared so the next method that reuses objCommand does not find
            // @intID or @strYesNo already attached.
            objCommand.Parameters.Clear();
            objCommand.Dispose();
        }	
        catch (System.Exception)
        {
        }

    }

    /// <summary>
    /// Reads the column named by strField from row intID and returns true only when its text is
    /// exactly "Yes". A missing row, NULL, "No", "yes" or any exception all give false. Like
    /// UpdateHistoryOrAssignToHistory, it relies on an existing objCommand and an open connection.
    /// </summary>
    public bool CheckStatus(string strField, int intID)
    {
        string strValue = "";
        try
        {
             objCommand.Connection = objConnection;
            
             // A column name cannot be passed as a parameter, so it is wrapped in brackets with
             // each ] doubled. For example, "History" becomes [History] and "a]b" becomes [a]]b].
             objCommand.CommandText = "select [" + strField.Replace("]", "]]") + "] from communication where id=@intID";
             
             AddIntParameter(objCommand, "@intID", intID);

             objReader = objCommand.ExecuteReader();
             // Only the first row read is used; ID is expected to identify one row.
             if (objReader.Read())
                 strValue = objReader[0].ToString();

            objReader.Close();
            objCommand.Parameters.Clear();
            objCommand.Dispose();

            if (strValue == "Yes")
                return true;
            else
                return false;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Returns the trimmed HTML text of the staff member's signature flagged IsDefault 'Yes',
    /// taking the first one if several are flagged. It returns "" when there is none or the query
    /// fails.
    /// </summary>
    public string GetDefaultSignature(int intStfID,bool type)
    {
        string strNull = "";
        strSQL = "SELECT SignatureTextHTML FROM MailSignature WHERE StaffID = @StaffID and IsDefault='Yes'";
        try
        {
            if (objConnection.State == ConnectionState.Open)
                objConnection.Close();

            objConnection.Open();

            objCommand = new SqlCommand(strSQL, objConnection);
            AddIntParameter(objCommand, "@StaffID", intStfID);
            objReader = objCommand.ExecuteReader();
            if (objReader.Read())
            {
                // A failure while reading the column leaves "" without recording an error, whereas
                // a failed query records its exception text.
                try 
                {
                    strNull = objReader["SignatureTextHTML"].ToString().Trim();
                }
                catch { }
            }

            objReader.Close();
            objCommand.Dispose();
        }
        catch (System.Exception sysEx)
        {
            strErrMsg = sysEx.ToString();
            strErrType = "System";
        }
        return strNull;
    }

	#region ReOrganise E-Mail Folder

	//*****************To Fectch Different start dates of E-mails to reOrganise 
	public System.Data.DataTable FetchEMailStartDates(string ConnStr,string strOrganiseBy)
        {
		// Returns the distinct periods of e-mail and fax start dates. "Yearly" fills a Years
		// column, "Monthly" fills Years and Months, and "Weekly" returns each distinct full
		// StartDate, leaving the grouping to the caller. Any other value, including a different
		// letter case, returns null. Each branch opens its own connection from ConnStr inside a
		// using block.
		if (strOrganiseBy == "Yearly")
		{
			System.Data.DataTable dtTable = new System.Data.DataTable();
   
			// The column is defined before Fill, so Years comes back as Int32, and a failed query
			// still returns a table with this column and no rows.
			dtTable.Columns.Add("Years",System.Type.GetType("System.Int32"));

			using (System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection(ConnStr))
			{
				try
				{
					string strSQLText ="";            
           
					// A row with a NULL StartDate yields one NULL year, which sorts first in
					// ascending order.
					strSQLText = "Select distinct Year(StartDate) as Years from Communication where commtype='E-mail' or commtype='Fax' order by Years ";	

					System.Data.SqlClient.SqlDataAdapter DataAdapter = new System.Data.SqlClient.SqlDataAdapter();
					System.Data.SqlClient.SqlCommand Command = new System.Data.SqlClient.SqlCommand(strSQLText,Connection);
					DataAdapter.SelectCommand = Command;
					dtTable.Rows.Clear();
					// Fill opens the closed connection itself and closes it again when done, so
					// the code never calls Open.
					DataAdapter.Fill(dtTable);
					Command.Dispose();
				}
				catch
				{
				}
			}
               	return dtTable;
		}
		else if (strOrganiseBy == "Monthly")
		{
			System.Data.DataTable dtTable = new System.Data.DataTable();
   
			dtTable.Columns.Add("Years",System.Type.GetType("System.Int32"));
			// Each year and month pair is one row, so mail in March of two different years gives
			// two rows with Months 3.
			dtTable.Columns.Add("Months",System.Type.GetType("System.Int32"));

			using (System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection(ConnStr))
			{
				try
				{
					string strSQLText ="";            
           
					strSQLText = "select distinct Year(StartDate) as Years,Month(StartDate) as Months from Communication where commtype='e-mail' or commtype='Fax' order by Years,Months";	

					System.Data.SqlClient.SqlDataAdapter DataAdapter = new System.Data.SqlClient.SqlDataAdapter();
					System.Data.SqlClient.SqlCommand Command = new System.Data.SqlClient.SqlCommand(strSQLText,Connection);
					DataAdapter.SelectCommand = Command;
					dtTable.Rows.Clear();
					DataAdapter.Fill(dtTable);
					Command.Dispose();
				}
				catch
				{
				}
			}
			return dtTable;	
		}
		else if (strOrganiseBy == "Weekly")
		{
			System.Data.DataTable dtTable = new System.Data.DataTable();
   
			// Whole StartDate values, time included, are returned, so distinct rows are per
			// timestamp rather than per week.
			dtTable.Columns.Add("StartDate",System.Type.GetType("System.DateTime"));

			using (System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection(ConnStr))
			{
				try
				{
					string strSQLText ="";            
           
					strSQLText = "Select distinct StartDate  from Communication where commtype='E-mail' or commtype='Fax' order by StartDate ";	

					System.Data.SqlClient.SqlDataAdapter DataAdapter = new System.Data.SqlClient.SqlDataAdapter();
					System.Data.SqlClient.SqlCommand Command = new System.Data.SqlClient.SqlCommand(strSQLText,Connection);
					DataAdapter.SelectCommand = Command;
					dtTable.Rows.Clear();
					DataAdapter.Fill(dtTable);
					Command.Dispose();
				}
				catch
				{
				}
			}
			return dtTable;	
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Lists the ID, StartDate and Direction of every e-mail and fax row, ordered by ID. No columns
	/// are defined beforehand, so Fill infers them from the result, and a failed query returns a
	/// table with no columns at all.
	/// </summary>
	public System.Data.DataTable FetchEMailsToReOrganise(string ConnStr)
	{
		System.Data.DataTable dtTable = new System.Data.DataTable();
   
		using (System.Data.SqlClient.SqlConnection Connection = new System.Data.SqlClient.SqlConnection(ConnStr))
		{
			try
			{
				string strSQLText ="";            
           
				strSQLText = "Select ID,StartDate,Direction from Communication where commtype='E-mail' or commtype='Fax' order by ID ";	

				System.Data.SqlClient.SqlDataAdapter DataAdapter = new System.Data.SqlClient.SqlDataAdapter();
				System.Data.SqlClient.SqlCommand Command = new System.Data.SqlClient.SqlCommand(strSQLText,Connection);
				DataAdapter.SelectCommand = Command;
				dtTable.Rows.Clear();
				DataAdapter.Fill(dtTable);
				Command.Dispose();
			}
			catch
			{
			}
		}
		return dtTable;	
	}
	#endregion
}
#endregion
}
