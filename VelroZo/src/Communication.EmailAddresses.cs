/*
 * Builds and runs the SQL behind the communication screens through the class's shared connection
 * and its fields strSQL, objCommand, objReader and objTransaction, which each call overwrites. Two
 * methods gather every email address held on staff, clients, jobs, suppliers, contacts, offices,
 * mail settings and email groups into one DataSet sorted by name. The others delete a
 * Communication row, read a staff member's private-mail setting, look up the ID of the "Private"
 * communication type, and rewrite a whole Communication row from the class's fields inside a
 * transaction. Failures are reported by setting strErrMsg and strErrType and returning an empty
 * DataSet, an empty string, 0 or false; the two fetch methods catch only SqlException, so other
 * exceptions from them propagate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Communication
	{
        #region Public Methods-Dralezo Methods

        /// <summary>
        /// Wraps all branches in the derived table Temp_EmailAddr so that one outer SELECT DISTINCT
        /// and ORDER BY Name apply to the whole union. Because UNION takes column names from its
        /// first branch, every address appears in column Email1, whether it came from an Email1,
        /// Email2, EMail or GroupName column.
        /// </summary>
        public DataSet FetchEMailAddresses()
        {
            // A DataSet with no tables is what the caller gets back if the query fails.
            DataSet returnValue = new DataSet();
            strSQL = "SELECT DISTINCT Title, Name, Email1,ID,TableName,AssociatedWith,Type FROM ( ";
            // Staff rows carry ID 0 and a single space for Title, AssociatedWith and Type, so
            // every branch returns the same seven columns with non-empty placeholders.
            strSQL += "SELECT DISTINCT ' ' as Title,N.Name, N.Email1,0 as ID,'Staff' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Staff N  ";
            strSQL += "Where N.Email1 <> ''  ";
            strSQL += "union  ";
            // Clients take Title and Name from the Name table through NameID, and their own ID is
            // returned so the row can be traced back to the Client table.
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Client' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Client C  ";
            strSQL += "inner join Name N on C.NameID = N.ID Where C.Email1 <> ''  ";
            strSQL += "union  ";
            // The display name joins client and job names; for client "Smith" and job "Roof" it
            // yields "Smith (Roof) ", trailing space included.
            strSQL += "SELECT DISTINCT CN.Title as Title,CN.Name +' (' +J.Name+') ' as Name, J.Email1,J.ID,'Job' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Job J  ";
            strSQL += "inner join Client Cl on J.ClientID = Cl.ID  ";
            strSQL += "inner join Name CN on Cl.NameID = CN.ID  ";
            // A job address is listed only when it differs from both of its client's addresses, so
            // an address shared with the client appears once, under the client.
            strSQL += "Where J.Email1 <> '' and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Supplier' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Supplier C  ";
            strSQL += "inner join Name N on C.NameID=N.ID Where C.Email1 <> ''  ";
            strSQL += "union  ";
            // Contacts are split into four branches by Type. Client and Supplier contacts get
            // their owner's name in AssociatedWith through a second join to Name, while Staff and
            // Job contacts get a blank.
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            // Because these are inner joins, a contact whose REFID has no matching row in the
            // table named by its Type is left out, as is any contact whose Type is none of the
            // four handled.
            strSQL += "inner join Client CL on CL.ID=C.REFID And C.Type='Client' ";
            strSQL += "inner join Name AN on CL.NameID=AN.ID ";
            strSQL += "Where C.Email1 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Supplier CL on CL.ID=C.REFID And C.Type='Supplier' ";
            strSQL += "inner join Name AN on CL.NameID=AN.ID ";
            strSQL += "Where C.Email1 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Staff CL on CL.ID=C.REFID And C.Type='Staff' ";
            strSQL += "Where C.Email1 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Job CL on CL.ID=C.REFID And C.Type='Job' ";
            strSQL += "Where C.Email1 <> ''  ";
            strSQL += "union  ";
            // Offices have no Name row, so Description fills the Name column.
            strSQL += "SELECT DISTINCT ' ' as Title,C.Description as Name, C.Email1,C.ID,'Office' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Office C Where C.Email1 <> ''  ";
            strSQL += "union  ";
            // The second half repeats every branch for the Email2 columns, so a record with two
            // different addresses yields two rows. Identical rows are merged by UNION.
            strSQL += "SELECT DISTINCT ' ' as Title,N.Name, N.Email2,0 as ID,'Staff' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Staff N  ";
            strSQL += "Where N.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Client' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Client C  ";
            strSQL += "inner join Name N on C.NameID = N.ID Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT CN.Title,CN.Name +' (' +J.Name+') ' as Name, J.Email2,J.ID,'Job' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Job J  ";
            strSQL += "inner join Client Cl on J.ClientID = Cl.ID  ";
            strSQL += "inner join Name CN on Cl.NameID = CN.ID  ";
            strSQL += "Where J.Email2 <> '' and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Supplier' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Supplier C  ";
            strSQL += "inner join Name N on C.NameID=N.ID Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Client CL on CL.ID=C.REFID And C.Type='Client' ";
            strSQL += "inner join Name AN on CL.NameID=AN.ID ";
            strSQL += "Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Supplier CL on CL.ID=C.REFID And C.Type='Supplier' ";
            strSQL += "inner join Name AN on CL.NameID=AN.ID ";
            strSQL += "Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Staff CL on CL.ID=C.REFID And C.Type='Staff' ";
            strSQL += "Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type ";
            strSQL += "FROM Contact C  ";
            strSQL += "inner join Name N on C.NameID=N.ID  ";
            strSQL += "inner join Job CL on CL.ID=C.REFID And C.Type='Job' ";
            strSQL += "Where C.Email2 <> ''  ";
            strSQL += "union  ";
            strSQL += "SELECT DISTINCT ' ' as Title,C.Description as Name, C.Email2,C.ID,'Office' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM Office C Where C.Email2 <> ''  ";
            strSQL += "union  ";
            // Mail-settings addresses are shown under the linked staff member's name, with ID 0
            // and a blank TableName.
            strSQL += "SELECT DISTINCT ' ' as Title,S.Name, M.EMail,0 as ID,' ' as TableName,' ' as AssociatedWith,' ' as Type ";
            strSQL += "FROM MailSettings M  ";
            strSQL += "inner join Staff S on M.StaffID=S.ID  "; 
            strSQL += "Where M.EMail <> ''   ";
            strSQL += "union ";
            // Email groups put GroupName in both the Name and address positions and have no
            // filter, so every group is listed.
            strSQL += "SELECT DISTINCT ' ' as Title,N.GroupName as Name,N.GroupName as Name,N.ID,'EmailGroup' as TableName,' ' as AssociatedWith,' ' as Type FROM EmailGroup N  ";
            strSQL += ") Temp_EmailAddr ORDER BY Name ";

            try
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter();
                // Leaving the connection closed lets Fill open it and close it again itself, so
                // the connection ends up closed after the call.
                if (objConnection.State != ConnectionState.Closed) objConnection.Close();
                objAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                objAdapter.Fill(returnValue);
                objAdapter.Dispose();
                // Sorting the default view by Name gives bound controls an alphabetical list. If
                // the query failed, Tables[0] does not exist and control reaches the catch block
                // only when the exception is a SqlException.
                returnValue.Tables[0].DefaultView.Sort = "Name";
            }
            catch (SqlException e)
            {
                // On a SqlException only the message text is kept, unlike the other methods, which
                // store the whole exception text.
                strErrMsg = e.Message.ToString();
                strErrType = "System";
            }
            return returnValue;
        }

        /// <summary>
        /// Runs the same branches as FetchEMailAddresses as a single literal without the outer
        /// derived table. Connection handling, sorting of the view and error handling are the same.
        /// </summary>
        public DataSet OldFetchEMailAddresses()
        {
            DataSet returnValue = new DataSet();
            strSQL = "SELECT DISTINCT ' ' as Title,N.Name, N.Email1,0 as ID,'Staff' as TableName,' ' as AssociatedWith,' ' as Type FROM Staff N  Where N.Email1 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Client' as TableName,' ' as AssociatedWith,' ' as Type FROM Client C  inner join Name N on C.NameID = N.ID Where C.Email1 <> ''  union  SELECT DISTINCT CN.Title as Title,CN.Name +' (' +J.Name+') ' as Name, J.Email1,J.ID,'Job' as TableName,' ' as AssociatedWith,' ' as Type FROM Job J  inner join Client Cl on J.ClientID = Cl.ID  inner join Name CN on Cl.NameID = CN.ID  Where J.Email1 <> '' and J.Email1 <> Cl.Email1 and J.Email1 <> Cl.Email2  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Supplier' as TableName,' ' as AssociatedWith,' ' as Type FROM Supplier C  inner join Name N on C.NameID=N.ID Where C.Email1 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Client CL on CL.ID=C.REFID And C.Type='Client' inner join Name AN on CL.NameID=AN.ID Where C.Email1 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Supplier CL on CL.ID=C.REFID And C.Type='Supplier' inner join Name AN on CL.NameID=AN.ID Where C.Email1 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Staff CL on CL.ID=C.REFID And C.Type='Staff' Where C.Email1 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email1,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Job CL on CL.ID=C.REFID And C.Type='Job' Where C.Email1 <> ''  union  SELECT DISTINCT ' ' as Title,C.Description as Name, C.Email1,C.ID,'Office' as TableName,' ' as AssociatedWith,' ' as Type FROM Office C Where C.Email1 <> ''  union  SELECT DISTINCT ' ' as Title,N.Name, N.Email2,0 as ID,'Staff' as TableName,' ' as AssociatedWith,' ' as Type FROM Staff N  Where N.Email2 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Client' as TableName,' ' as AssociatedWith,' ' as Type FROM Client C  inner join Name N on C.NameID = N.ID Where C.Email2 <> ''  union  SELECT DISTINCT CN.Title,CN.Name +' (' +J.Name+') ' as Name, J.Email2,J.ID,'Job' as TableName,' ' as AssociatedWith,' ' as Type FROM Job J  inner join Client Cl on J.ClientID = Cl.ID  inner join Name CN on Cl.NameID = CN.ID  Where J.Email2 <> '' and J.Email2 <> Cl.Email1 and J.Email2 <> Cl.Email2  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Supplier' as TableName,' ' as AssociatedWith,' ' as Type FROM Supplier C  inner join Name N on C.NameID=N.ID Where C.Email2 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Client CL on CL.ID=C.REFID And C.Type='Client' inner join Name AN on CL.NameID=AN.ID Where C.Email2 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,AN.Name as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Supplier CL on CL.ID=C.REFID And C.Type='Supplier' inner join Name AN on CL.NameID=AN.ID Where C.Email2 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Staff CL on CL.ID=C.REFID And C.Type='Staff' Where C.Email2 <> ''  union  SELECT DISTINCT N.Title as Title,N.Name, C.Email2,C.ID,'Contact' as TableName,' ' as AssociatedWith,C.Type as Type FROM Contact C  inner join Name N on C.NameID=N.ID  inner join Job CL on CL.ID=C.REFID And C.Type='Job' Where C.Email2 <> ''  union  SELECT DISTINCT ' ' as Title,C.Description as Name, C.Email2,C.ID,'Office' as TableName,' ' as AssociatedWith,' ' as Type FROM Office C Where C.Email2 <> ''  union  SELECT DISTINCT ' ' as Title,S.Name, M.EMail,0 as ID,' ' as TableName,' ' as AssociatedWith,' ' as Type FROM MailSettings M  inner join Staff S on M.StaffID=S.ID  Where M.EMail <> ''   union SELECT DISTINCT ' ' as Title,N.GroupName as Name,N.GroupName as Name,N.ID,'EmailGroup' as TableName,' ' as AssociatedWith,' ' as Type FROM EmailGroup N  ORDER BY N.Name ";

           
            try
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter();
                if (objConnection.State != ConnectionState.Closed) objConnection.Close();
                objAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                objAdapter.Fill(returnValue);
                objAdapter.Dispose();
                returnValue.Tables[0].DefaultView.Sort = "Name";
            }
            catch (SqlException e)
            {
                strErrMsg = e.Message.ToString();
                strErrType = "System";
            }
            return returnValue;
        }

        /// <summary>
        /// Deletes the Communication row whose ID equals the class field intID, so intID must be
        /// set before the call. It returns true whether or not a row matched, because the count
        /// from ExecuteNonQuery is not checked.
        /// </summary>
        public bool DeleteSentIndividualMail()
        {
            try
            {
                // Closing before Open avoids the exception that opening an already open connection
                // throws. The connection stays open after the method returns.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand();
                objCommand.Connection = objConnection;
                objCommand.CommandText = "DELETE FROM Communication WHERE ID = @ID ";
                // The ID goes in as a parameter instead of being spliced into the text.
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objCommand.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, is kept for the caller, and
                // false signals that nothing was deleted.
                strErrMsg = e.ToString();
                strErrType = "System";
                objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Only reads the Staff.SetEMailasPrivate value for one staff member, trimmed, and returns
        /// "" when there is no such row, the column is NULL (DBNull converts to ""), or the query
        /// fails. The parameter hides the class field of the same name, so the argument is the one
        /// used.
        /// </summary>
        public string SetEMailasPrivate(int intStaffID)
        {
            string returnValue = "";
            strSQL = "SELECT SetEMailasPrivate from Staff where ID=" + intStaffID.ToString();
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                // Only the first row is read, so an ID matching several rows returns the first
                // value the reader delivers.
                if (objReader.Read())
                    returnValue = objReader["SetEMailasPrivate"].ToString().Trim();
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the ID of the CommType whose Description is "Private", or 0 when there is no
        /// such row or the lookup fails.
        /// </summary>
        public int PrivateID()
        {
            int returnValue = 0;
            string strCommTypeDescription = "Private";
            strSQL = "SELECT ID FROM CommType WHERE Description = '" + strCommTypeDescription + "'";
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                // The value goes through its string form, so a NULL ID becomes "", Convert.ToInt32
                // throws FormatException, and the catch leaves the result at 0 with the error
                // recorded.
                if (objReader.Read())
                    returnValue = Convert.ToInt32(objReader["ID"].ToString());
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
            }
            return returnValue;
        }

        /// <summary>
        /// Overwrites every listed column of the Communication row identified by intID with the
        /// current values of the class's fields. It returns true after the commit, even when no row
        /// had that ID.
        /// </summary>
        public bool UpdateData_PhnAndMail( int UserID)
        {
            // An unset assignee falls back to the owning staff member, and the field itself is
            // changed: intAssignToID 0 with intStaffID 7 stores and keeps 7 on this instance.
            if (intAssignToID < 1) intAssignToID = intStaffID;
            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                // The single UPDATE runs inside a transaction, so the catch block can roll back a
                // partly failed write.
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                objCommand.CommandText = "UPDATE Communication Set " +
                "RefID = @RefID, " +
                "MessageID = @MessageID, " +
                "StaffID = @StaffID, " +
                "CommType = @CommType, " +
                "Direction = @Direction, " +
                "StartDate = @StartDate, " +
                "IndexYear = @IndexYear, " +
                "Published = @Published, " +
                "EndDate = @EndDate, " +
                "Priority = @Priority, " +
                "FromAddress = @FromAddress, " +
                "ToAddress = @ToAddress, " +
                "CCAddress = @CCAddress, " +
                "BCCAddress = @BCCAddress, " +
                "HasAttachment = @HasAttachment, " +
                "PlainText = @PlainText, " +
                "ReadFlag = @ReadFlag, " +
                "AssignToReadFlag = @AssignToReadFlag, " +
                "IsNew = @IsNew, " +
                "AssignToIsNew = @AssignToIsNew, " +
                "Subject = @Subject, " +
                "DocumentFile = @DocumentFile, " +
                "Body = @Body, " +
                "BodyText = @BodyText, " +
                "Attachments = @Attachments, " +
                "CampaignID = @CampaignID, " +
                "Stage = @Stage, " +
                "Weighting = @Weighting, " +
                "CallTypeID = @CallTypeID, " +
                "SendToHistory = @SendToHistory, " +
                "StatusID = @StatusID, " +
                "AssignToID = @AssignToID, " +
                "Status = @Status, " +
                "ClientID = @ClientID, " +
                "JobID = @JobID, " +
                "SupplierID = @SupplierID, " +
                "Contact = @Contact, " +
                "MailSize = @MailSize, " +
                "CallNumber = @CallNumber, " +
                "CallBackNumber = @CallBackNumber, " +
                "Interest = @Interest, " +
                "OtherRef = @OtherRef, " +
                "RecdByStaffID = @RecdByStaffID, " +
                "ForWhomStaffID = @ForWhomStaffID, " +
                "TakenByStaffID = @TakenByStaffID, " +
                "Completed = @Completed, " +
                "CompletedOn = @CompletedOn, " +
                "LastChangedBy = @LastChangedBy, " +
                "CampaignValue = @CampaignValue, " +
                "LastChangedOn = @LastChangedOn, " +
                "WipID=@WipID," +
                "ActivityID=@ActivityID," +
                "CostID=@CostID," +
                "Amount=@Amount," +
                "Unit=@Unit," +
                "RateID=@RateID," +
                "RateAmount=@RateAmount, " +
                "FollowupDate = @FollowupDate," +
                "IndexOn=@IndexOn," +
                "ArchiveFlag=@ArchiveFlag," +
                "Recipients=@Recipients," +
                "FolderID=@FolderID," +
                "Notes=@Notes," +
                "IncidentNo=@IncidentNo," +
                "GDPRRelevant=@GDPRRelevant," +
                "IncidentDescription=@IncidentDescription," +
                "CallSubTypeID=@CallSubTypeID," +
                "Issue=@Issue," +
                "TaskID=@TaskID," +
                "Query=@Query," +
                "Solution=@Solution," +
                "Description=@Description," +
                "AddToKB=@AddToKB " +
                "Where ID = @ID";
                
                // Decides CompletedOn from strCompleted. Exactly "Yes" with no date yet stamps the
                // current time, "Yes" with a date already set keeps it, and any other value,
                // including "yes", clears it to dtNull.
                if (strCompleted == "Yes")
                {
                    if (dtCompletedOn == dtNull) dtCompletedOn = DateTime.Now;
                }
                else dtCompletedOn = dtNull;
                
                AddCharParameter(objCommand, "Notes", strNotes);                
                AddIntParameter(objCommand, "@ID", intID);
                AddIntParameter(objCommand, "@RefID", intRefID);
                // Most text values pass through GetFieldValue with a per-column length (300 here,
                // then 100, 2047, 200, 50 and others), while Notes, Recipients, IncidentNo and the
                // knowledge-base fields are passed unchanged.
                AddCharParameter(objCommand, "@MessageID", GetFieldValue (strMessageID,300));
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                AddCharParameter(objCommand, "@CommType", strCommType);
                AddCharParameter(objCommand, "@Direction", strDirection);
                AddDateParameter(objCommand, "@StartDate", dtStartDate);
                AddIntParameter(objCommand, "@IndexYear", intIndexYear);
                AddCharParameter(objCommand, "@Published", strPublished);
                AddDateParameter(objCommand, "@EndDate", dtEndDate);
                AddCharParameter(objCommand, "@Priority", strPriority);
                AddCharParameter(objCommand, "@FromAddress",GetFieldValue ( strFromAddress,100));
                AddCharParameter(objCommand, "@ToAddress", GetFieldValue(strToAddress, 2047));
                AddCharParameter(objCommand, "@CCAddress", GetFieldValue(strCCAddress, 2047));
                AddCharParameter(objCommand, "@BCCAddress", GetFieldValue(strBCCAddress, 2047));
                AddCharParameter(objCommand, "@HasAttachment", strHasAttachment);
                AddCharParameter(objCommand, "@PlainText", strPlainText);
                AddCharParameter(objCommand, "@ReadFlag", strReadFlag);
                AddCharParameter(objCommand, "@AssignToReadFlag", strAssignToReadFlag);
                AddCharParameter(objCommand, "@IsNew", strIsNew);
                AddCharParameter(objCommand, "@AssignToIsNew", strAssignToIsNew);
                AddCharParameter(objCommand, "@Subject", GetFieldValue(strSubject, 200));
                AddCharParameter(objCommand, "@DocumentFile", GetFieldValue(strDocumentFile, 100));
                // Body, BodyText and Attachments use the NText helper instead of the char helper.
                AddNTextParameter(objCommand, "@Body", strBody);
                AddNTextParameter(objCommand, "@BodyText", strBodyText);
                AddNTextParameter(objCommand, "@Attachments", strAttachments);
                AddIntParameter(objCommand, "@CampaignID", intCampaignID);
                AddCharParameter(objCommand, "@Stage", GetFieldValue (strStage ,20));
                AddCharParameter(objCommand, "@Weighting", GetFieldValue(strWeighting,20));
                AddIntParameter(objCommand, "@CallTypeID", intCallTypeID);
                // The boolean flag is stored as the text "Yes" or "No".
                if (boolSendToHistory) AddCharParameter(objCommand, "@SendToHistory", "Yes");
                else AddCharParameter(objCommand, "@SendToHistory", "No");
                // The StatusID column receives intCommStatusID, while the Status column below
                // receives the text field strStatus.
                AddIntParameter(objCommand, "@StatusID", intCommStatusID);
                AddIntParameter(objCommand, "@AssignToID", intAssignToID);
                AddCharParameter(objCommand, "@Status", GetFieldValue(strStatus, 10));
                AddIntParameter(objCommand, "@ClientID", intClientID);
                AddIntParameter(objCommand, "@JobID", intJobID);
                AddIntParameter(objCommand, "@SupplierID", intSupplierID);
                AddCharParameter(objCommand, "@Contact", GetFieldValue(strContact, 50));
                AddCharParameter(objCommand, "@MailSize", GetFieldValue(strMailSize, 30));
                AddCharParameter(objCommand, "@CallNumber", GetFieldValue(strCallNumber, 2047));
                AddCharParameter(objCommand, "@CallBackNumber", GetFieldValue(strCallBackNumber, 50));
                AddCharParameter(objCommand, "@Interest", GetFieldValue(strInterest, 50));
                AddCharParameter(objCommand, "@OtherRef", GetFieldValue(strOtherRef, 100));
                AddIntParameter(objCommand, "@RecdByStaffID", intRecdByStaffID);
                AddIntParameter(objCommand, "@ForWhomStaffID", intForWhomStaffID);
                AddIntParameter(objCommand, "@TakenByStaffID", intTakenByStaffID);
                AddCharParameter(objCommand, "@Completed", strCompleted);
                AddDateParameter(objCommand, "@CompletedOn", dtCompletedOn);
                AddIntParameter(objCommand, "@LastChangedBy", intLastChangedBy);
                AddFloatParameter(objCommand, "@CampaignValue", dblCampaignValue);
                AddDateParameter(objCommand, "@LastChangedOn", dtLastChangedOn);
                AddIntParameter(objCommand, "@WipID", intWIPID);
                AddIntParameter(objCommand, "@ActivityID", intActivityID);
                AddIntParameter(objCommand, "@CostID", intCostID);
                AddFloatParameter(objCommand, "@Amount", dblAmount);
                AddFloatParameter(objCommand, "@Unit", dblUnit);
                AddIntParameter(objCommand, "@RateID", intRateID);
                AddFloatParameter(objCommand, "@RateAmount", dblRateAmount);
                AddDateParameter(objCommand, "@FollowupDate", dtFollowupDate);
                AddCharParameter(objCommand, "@IndexOn", strIndexOn);
                AddCharParameter(objCommand, "@ArchiveFlag", strArchiveFlag);
                AddCharParameter(objCommand, "@Recipients", strRecipients);
                AddIntParameter(objCommand, "@FolderID", intFolderID);
                AddCharParameter(objCommand, "@IncidentNo", strIncidentNo);
                AddCharParameter(objCommand, "@GDPRRelevant", strGDPRRelevant);
                AddCharParameter(objCommand, "@IncidentDescription", strIncidentDescription);
                AddIntParameter(objCommand, "@CallSubTypeID", intCallSubTypeID);
                AddCharParameter(objCommand, "@Issue", strIssue);
                AddCharParameter(objCommand, "@TaskID", strTaskID);
                AddCharParameter(objCommand, "@Query", strQuery);
                AddCharParameter(objCommand, "@Solution", strSolution);
                AddCharParameter(objCommand, "@Description", strDescription);
                AddCharParameter(objCommand, "@AddToKB", strAddToKB);

                // Parameters are cleared only after a successful execute, so objCommand carries no
                // stale parameters into later use. Commit follows, making the update permanent.
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception e)
            {
                strErrMsg = e.ToString();
                strErrType = "System";
                // Rollback happens only when the transaction is still attached to a connection.
                // After a commit its Connection is null, so a failure after the commit does not
                // try to roll back.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                // Returns false with the full exception text in strErrMsg, leaving the connection
                // open.
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }


        #endregion
    }
}
