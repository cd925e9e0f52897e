/*
 * Persists and looks up Communication records and a few related tables through one SQL Server
 * connection held in class fields. Each write method closes any open connection, reopens it,
 * starts a transaction, runs parameterised commands and commits. On an exception a write method
 * stores the exception text in strErrMsg, sets strErrType to "System", attempts a rollback and
 * returns false. Read methods run a query, use at most the first row, and return a default (0, 1
 * or an empty string) when no row comes back or an exception occurs, recording the same error
 * fields. Several methods read or write instance fields such as intID, intClientID, intSupplierID,
 * strClientName and strSupplierName, so callers set these before a call and can read them
 * afterwards. Client and supplier names with codes take the form "Name [Code]"; the name builders
 * produce it and the ID lookups' fallback search looks for it.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Communication
    {
        /// <summary>
        /// This procedure updates Communication.
        /// </summary>
        /// <returns>
        /// A bool value
        /// </returns>

        public bool UpdateData()
        {
            // A record with no assignee (an ID below 1) is assigned to its own staff member. The
            // field itself is changed, so the new value remains after the call.
            if (intAssignToID < 1) intAssignToID = intStaffID;
            try
            {
                // Closing an already open connection means each call starts on a freshly opened
                // connection, whatever an earlier method left behind. The transaction created next
                // goes into the shared objTransaction field so the catch block can reach it.
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                // Every column except ID is overwritten from the instance fields. All fields must
                // hold the record's intended values, or the stored data is replaced by whatever
                // those fields currently carry.
                objCommand.CommandText = @"UPDATE Communication Set RefID = @RefID, MessageID = @MessageID, StaffID = @StaffID, CommType = @CommType, Direction = @Direction, StartDate = @StartDate, IndexYear = @IndexYear, Published = @Published, EndDate = @EndDate, Priority = @Priority, FromAddress = @FromAddress, ToAddress = @ToAddress, CCAddress = @CCAddress, BCCAddress = @BCCAddress, HasAttachment = @HasAttachment, PlainText = @PlainText, ReadFlag = @ReadFlag, AssignToReadFlag = @AssignToReadFlag, IsNew = @IsNew, AssignToIsNew = @AssignToIsNew, Subject = @Subject,GDPRRelevant=@GDPRRelevant, DocumentFile = @DocumentFile, Body = @Body, BodyText = @BodyText, Attachments = @Attachments, CampaignID = @CampaignID, Stage = @Stage, Weighting = @Weighting, CallTypeID = @CallTypeID, History = @History, SendToHistory = @SendToHistory, StatusID = @StatusID, AssignToID = @AssignToID, Status = @Status, ClientID = @ClientID, JobID = @JobID, SupplierID = @SupplierID, Contact = @Contact, MailSize = @MailSize, CallNumber = @CallNumber, CallBackNumber = @CallBackNumber, Interest = @Interest, OtherRef = @OtherRef, RecdByStaffID = @RecdByStaffID, ForWhomStaffID = @ForWhomStaffID, TakenByStaffID = @TakenByStaffID, Completed = @Completed, CompletedOn = @CompletedOn, LastChangedBy = @LastChangedBy, CampaignValue = @CampaignValue, LastChangedOn = @LastChangedOn, WipID=@WipID,ActivityID=@ActivityID,CostID=@CostID,Amount=@Amount,Unit=@Unit,RateID=@RateID,RateAmount=@RateAmount, FollowupDate = @FollowupDate,IndexOn=@IndexOn,ArchiveFlag=@ArchiveFlag,Recipients=@Recipients,IsReadReceipt=@IsReadReceipt,FolderID=@FolderID,Notes=@Notes Where ID = @ID";

                // Completion date rule: when Completed is "Yes", an unset date (equal to dtNull)
                // is stamped with the current time and an existing date is kept. Any other
                // Completed value resets the date to dtNull. The field is updated in place, so the
                // caller sees the stamped date afterwards.
                if (strCompleted == "Yes")
                {
                    if (dtCompletedOn == dtNull) dtCompletedOn = System.DateTime.Now;
                }
                else dtCompletedOn = dtNull;
                AddCharParameter(objCommand, "Notes", strNotes);
                // SqlClient binds parameters by name, so the order of these Add calls does not
                // have to follow the column order in the statement.
                AddIntParameter(objCommand, "@ID", intID);
                AddIntParameter(objCommand, "@RefID", intRefID);
                // Text values passed through GetFieldValue carry a number for each column: 300
                // here, 2047 for the address lists, 10 for Status. The remaining text and NText
                // values go in as they are.
                AddCharParameter(objCommand, "@MessageID", GetFieldValue(strMessageID, 300));
                AddIntParameter(objCommand, "@StaffID", intStaffID);
                AddCharParameter(objCommand, "@CommType", strCommType);
                AddCharParameter(objCommand, "@Direction", strDirection);
                AddDateParameter(objCommand, "@StartDate", dtStartDate);
                AddIntParameter(objCommand, "@IndexYear", intIndexYear);
                AddCharParameter(objCommand, "@Published", strPublished);
                AddDateParameter(objCommand, "@EndDate", dtEndDate);
                AddCharParameter(objCommand, "@Priority", strPriority);
                AddCharParameter(objCommand, "@FromAddress", GetFieldValue(strFromAddress, 100));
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
                AddNTextParameter(objCommand, "@Body", strBody);
                AddNTextParameter(objCommand, "@BodyText", strBodyText);
                AddNTextParameter(objCommand, "@Attachments", strAttachments);
                AddIntParameter(objCommand, "@CampaignID", intCampaignID);
                AddCharParameter(objCommand, "@Stage", GetFieldValue(strStage, 20));
                AddCharParameter(objCommand, "@Weighting", GetFieldValue(strWeighting, 20));
                AddIntParameter(objCommand, "@CallTypeID", intCallTypeID);
                // The boolean history flags are stored as the strings "Yes" and "No", the same
                // text convention the other flag columns use.
                if (boolHistory) AddCharParameter(objCommand, "@History", "Yes"); 
                else AddCharParameter(objCommand, "@History", "No");
                if (boolSendToHistory) AddCharParameter(objCommand, "@SendToHistory", "Yes"); 
                else AddCharParameter(objCommand, "@SendToHistory", "No");
                // The StatusID column takes intCommStatusID, while the separate Status text column
                // takes strStatus.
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
                AddCharParameter(objCommand, "@IsReadReceipt", strIsReadReceipt);
                AddIntParameter(objCommand, "@FolderID", intFolderID);
                AddCharParameter(objCommand, "@GDPRRelevant", strGDPRRelevant);
                // Parameters are cleared before the commit. The command is then disposed, but the
                // connection stays open for later calls.
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eUpdate)
            {
                // strErrMsg receives the full exception text including the stack trace. strErrType
                // "System" marks an unexpected failure, as opposed to the "Validation" type set
                // elsewhere.
                strErrMsg = eUpdate.ToString();
                strErrType = "System";
                // Rollback has its own try because it can itself throw, for example on a broken
                // connection. If the failure came before BeginTransaction, objTransaction still
                // holds an earlier call's transaction, and any exception from rolling that back is
                // swallowed as well.
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                // objCommand may still refer to an earlier call's command when the failure
                // happened before it was replaced.
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }
        /// <summary>
        /// This procedure updates Communication.
        /// </summary>
        /// 
        /// <returns>
        /// A bool value
        /// </returns>

        public bool UpdateData(int intID)
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new System.Data.SqlClient.SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // Only the Body column of the given ID is written, taken from the strBody field.
                // The ID comes from the argument, not from the intID field.
                objCommand.CommandText = "UPDATE Communication Set Body = @Body Where ID = @ID";
                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@Body", strBody);

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eUpdate)
            {
                strErrMsg = eUpdate.ToString();
                strErrType = "System";
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// This procedure updates statuss.
        /// </summary>
        /// 
        /// <returns>
        /// A bool value
        /// </returns>

        public bool UpdateStatus(int intID)
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new System.Data.SqlClient.SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // Marks the reminder as shown and resets the snooze: SnoozeDateTime is set to an
                // empty string literal and SnoozeStatus to 'No'. Only ReminderShown and the ID go
                // through parameters.
                objCommand.CommandText = "UPDATE Communication Set ReminderShown =@ReminderShown ,SnoozeDateTime ='',SnoozeStatus = 'No'  Where ID = @ID";

                AddIntParameter(objCommand, "@ID", intID);
                AddNTextParameter(objCommand, "@ReminderShown", "Yes");
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eUpdate)
            {
                strErrMsg = eUpdate.ToString();
                strErrType = "System";
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// This procedure updates Incident Descriotion.
        /// </summary>
        /// 
        /// <returns>
        /// A bool value
        /// </returns>

        public bool UpdateIncidentDesc(string Incident)
        {
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new System.Data.SqlClient.SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // The WHERE clause matches on IncidentNo, so every communication sharing that
                // incident number receives the same description. When no row matches, the method
                // still returns true.
                objCommand.CommandText = "UPDATE Communication Set IncidentDescription =@IncidentDescription Where IncidentNo = @IncidentNo";

              
                // Both values are trimmed. A null argument or a null strIncidentDescription throws
                // inside the try, which leads to a rollback and a false result.
                AddCharParameter(objCommand, "@IncidentNo", Incident.Trim());
                AddCharParameter(objCommand, "@IncidentDescription", strIncidentDescription.Trim());
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eUpdate)
            {
                strErrMsg = eUpdate.ToString();
                strErrType = "System";
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// This procedure deletes Communications.
        /// </summary>
        /// 
        /// <returns>
        /// A bool value
        /// </returns>

        public bool DeleteData(string strIDType, int intLinkID)
        {
            bool boolReComm = false;// to check whether the comm has a relationship (either a forward or reply to).
            
            // The caller's "Client" type is mapped to the link type text
            // "Client/Prospects/Contacts" used in CommunicationDtl. Any other type passes through
            // unchanged.
            string strDelLinkType;
            if (strIDType == "Client") strDelLinkType = "Client/Prospects/Contacts"; else strDelLinkType = strIDType;
            // Staff links skip the relationship check, so a staff delete always removes the whole
            // communication. The check and both deletes use the intID field, which must hold the
            // communication to delete.
            if (strDelLinkType != "Staff") boolReComm = IsFromMailMarge(intID, strDelLinkType, intLinkID);
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new System.Data.SqlClient.SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // There are two paths. With a relationship, only the one CommunicationDtl row for
                // this link type, link ID and comm ID is removed, and the Communication row stays.
                // Without one, the Communication row is deleted and then, below, all its detail
                // rows. For example, type "Client" with link 12 and a relationship found removes
                // only the detail row with LinkType "Client/Prospects/Contacts" and LinkID 12.
                if (boolReComm) objCommand.CommandText = "DELETE FROM CommunicationDtl WHERE LinkType = @LinkType AND LinkID = @LinkID AND CommID = @ID";
                else objCommand.CommandText = "DELETE FROM Communication WHERE ID = @ID";
                if (boolReComm)
                {
                    AddCharParameter(objCommand, "@LinkType", strDelLinkType);
                    AddIntParameter(objCommand, "@LinkID", intLinkID);
                }
                AddIntParameter(objCommand, "@ID", intID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                // Both deletes share one transaction, so a failure while removing the detail rows
                // also rolls back the Communication delete.
                if (!boolReComm)
                {
                    objCommand.CommandText = "DELETE FROM CommunicationDtl WHERE CommID = @ID";
                    AddIntParameter(objCommand, "@ID", intID);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eDel)
            {
                strErrMsg = eDel.ToString();
                strErrType = "System";
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// This procedure deletes task.
        /// </summary>
        /// 
        /// <returns>
        /// A bool value
        /// </returns>

        public bool DeleteTaskData(int intTaskID)
        {
            try
            {
                int intPlID = 0;
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                objCommand = new System.Data.SqlClient.SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;
                // The task's plan ID is read first, inside the same transaction. A missing task
                // leaves intPlID at 0 and lets the delete go ahead. A NULL PLANID becomes an empty
                // string, which Convert.ToInt32 rejects, so that case ends in the catch block.
                objCommand.CommandText = "SELECT PLANID FROM TASK WHERE ID = @ID";
                AddIntParameter(objCommand, "@ID", intTaskID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intPlID = System.Convert.ToInt32(objReader["PLANID"].ToString());
                // The reader must be closed before the same connection can run the delete.
                objReader.Close();
                objCommand.Parameters.Clear();
                // A task linked to a job plan is refused with a validation message, and strErrType
                // "Validation" lets callers tell this apart from a system failure. The commit only
                // ends the transaction, since nothing was changed.
                if (intPlID > 0)
                {
                    strErrMsg = "This task is associated with Job Plan, cannot delete";
                    strErrType = "Validation";
                    objTransaction.Commit();
                    objCommand.Dispose();
                    return false;
                }
                objCommand.CommandText = "DELETE FROM TASK WHERE ID = @ID";
                AddIntParameter(objCommand, "@ID", intTaskID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception eDel)
            {
                strErrMsg = eDel.ToString();
                strErrType = "System";
                try { if (objTransaction != null) objTransaction.Rollback(); } catch { }
                if (objCommand != null) objCommand.Dispose();
                return false;
            }
        }


        /// <summary>
        /// This procedure gets count based upon Message ID.
        /// </summary>
        /// 
        /// <returns>
        /// A integer value
        /// </returns>

        public int GetMessageCount(string strMessageID, int intStfID, string strDir)
        {
            int intRecCount = 0;
            // An empty message ID returns 0 without querying. The length check and the connection
            // reset sit outside the try, so a null ID or a failure to open the connection reaches
            // the caller as an exception.
            if (strMessageID.Length > 0)
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                // The count is limited to one staff member and one direction, so the same message
                // ID stored for another staff member or the other direction is not counted.
                strSQL = "SELECT COUNT(ID) AS RECCOUNT from Communication Where MessageID = @MessageID AND Direction = @Direction AND StaffID = @StfID";
                try
                {
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddCharParameter(objCommand, "@MessageID", strMessageID);
                    AddCharParameter(objCommand, "@Direction", strDir);
                    AddIntParameter(objCommand, "@StfID", intStfID);
                    objReader = objCommand.ExecuteReader();
                    // COUNT returns exactly one row, so Read succeeds whenever the query runs; 0
                    // means no match.
                    if (objReader.Read()) intRecCount = System.Convert.ToInt32(objReader["RECCOUNT"].ToString());
                    objReader.Close();
                    objCommand.Dispose();
                }
                catch (Exception eRead)
                {
                    strErrMsg = eRead.ToString();
                    strErrType = "System";
                }
            }
            return intRecCount;
        }

        /// <summary>
        /// This procedure gets call type ID.
        /// </summary>
        /// 
        /// <returns>
        /// A integer value
        /// </returns>

        public int GetPrivateCallTypeID()
        {
            // Defaults to 1 when no CommType row has the description 'Private' or when the query
            // fails.
            int intTypeID = 1;
            strSQL = "SELECT ID from CommType Where Description = 'Private'";
            try
            {
                // This method does not reopen the connection, so it depends on objConnection
                // already being open. On a closed connection ExecuteReader throws, and the default
                // 1 is returned.
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intTypeID = System.Convert.ToInt32(objReader["ID"].ToString());
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return intTypeID;
        }


        /// <summary>
        /// This procedure gets Attachments.
        /// </summary>
        /// 
        /// <returns>
        /// A string value
        /// </returns>

        public string GetAttachments(int intCommunicationID)
        {
            string strAttachments = "";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand("SELECT Attachments from Communication Where ID = @ID", objConnection);
                AddIntParameter(objCommand, "@ID", intCommunicationID);
                objReader = objCommand.ExecuteReader();
                // A NULL Attachments value becomes an empty string through ToString. A missing
                // row, a NULL column and an error therefore all give "" after the final Trim.
                if (objReader.Read()) strAttachments = objReader["Attachments"].ToString();
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strAttachments.Trim();
        }


        /// <summary>
        /// This procedure gets ID based upon Message ID.
        /// </summary>
        /// 
        /// <returns>
        /// A integer value
        /// </returns>

        public int GetID(string strMessageID, int intStfID, string strDir)
        {
            // Works on the intID field rather than a local. When a row is found, intID is
            // overwritten. When none is found, or the message ID is empty, the method returns
            // whatever intID already held. The connection is assumed to be open already.
            if (strMessageID.Length > 0)
            {
                strSQL = "SELECT ID from Communication Where MessageID = @MessageID AND Direction = @Direction AND StaffID = @StfID";
                try
                {
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddCharParameter(objCommand, "@MessageID", strMessageID);
                    AddCharParameter(objCommand, "@Direction", strDir);
                    AddIntParameter(objCommand, "@StfID", intStfID);
                    objReader = objCommand.ExecuteReader();
                    // If several rows match, only the first ID read is used.
                    if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"].ToString());
                    objReader.Close();
                    objCommand.Dispose();
                }
                catch (Exception eRead)
                {
                    strErrMsg = eRead.ToString();
                    strErrType = "System";
                }
            }
            return intID;
        }

        #region Not used
        /// <summary>
        /// This procedure gets ID based upon Reference ID.
        /// </summary>
        /// 
        /// <returns>
        /// A integer value
        /// </returns>

        private int GetID(int intRID)
        {
            int intCommID = 0;
            strSQL = "SELECT ID from Communication Where RefID = @RefID";
            try
            {
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@RefID", intRID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intCommID = System.Convert.ToInt32(objReader["ID"].ToString());
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return intCommID;
        }
        #endregion

        /// <summary>
        /// This procedure gets Client Matter Code.
        /// </summary>
        /// 
        /// <returns>
        /// A string value
        /// </returns>

        public string GetClientCode(string strClient)
        {
            string strCode = "";
            // The Name subquery uses '=', so if more than one Name row has this name SQL Server
            // raises an error, which is caught and gives an empty result. Clients whose code is
            // empty are excluded.
            strSQL = "SELECT Code FROM Client WHERE Code <> '' and NameID = (Select ID From Name Where Name = @Name)";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddCharParameter(objCommand, "@Name", strClient);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) strCode = objReader["Code"].ToString();
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strCode;
        }

        /// <summary>
        /// This procedure gets Client ID based on CLient Code/Name.
        /// </summary>
        /// 
        /// <returns>
        /// A int value
        /// </returns>

        public int GetClientIDByCodeAndName(string strName, string strCode)
        {
            int intID = 0;
            strName = strName.Trim();
            strCode = strCode.Trim();
            // Inputs are trimmed first. The first query then matches the name exactly and, when a
            // code is given, the client code as well.
            strSQL = "SELECT CL.ID FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE NCL.Name = @Name";
            if (strCode.Length > 0) strSQL += " and CL.Code =@Code ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddCharParameter(objCommand, "@Name", strName);
                if (strCode.Length > 0) AddCharParameter(objCommand, "@Code", strCode);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                objReader.Close();
                objCommand.Dispose();

                // Fallback for names stored with their code appended. With name "Alpha" and code
                // "C01" not found as a pair, the second query looks for a Name row equal to "Alpha
                // [C01]", with no code condition. This is the format GetClientNameWithCode builds.
                if (intID == 0 && strCode.Length > 0) //try the second one
                {
                    strSQL = "SELECT CL.ID FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE NCL.Name = @Name";
                    // Closing and reopening gives the fallback query a fresh connection, the same
                    // reset done at the start of the method.
                    objConnection.Close();
                    objConnection.Open();
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddCharParameter(objCommand, "@Name", strName+" ["+strCode+"]");
                    objReader = objCommand.ExecuteReader();
                    if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                    objReader.Close();
                    objCommand.Dispose();
                }
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return intID;
        }
        /// <summary>
        /// Same two-step search as GetClientIDByCodeAndName, run against the Supplier table. The
        /// first query uses the exact name plus the optional code. If a code was given and nothing
        /// matched, the second looks for the "Name [Code]" form. The result is 0 when neither query
        /// finds a row.
        /// </summary>
        public int GetSupplierIDByCodeAndName(string strName, string strCode)
        {
            int intID = 0;
            strName = strName.Trim();
            strCode = strCode.Trim();
            strSQL = "SELECT SU.ID FROM Supplier SU Left Join Name NCL on NCL.ID = SU.NameID WHERE NCL.Name = @Name";
            if (strCode.Length > 0) strSQL += " and SU.Code =@Code ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddCharParameter(objCommand, "@Name", strName);
                if (strCode.Length > 0) AddCharParameter(objCommand, "@Code", strCode);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                objReader.Close();
                objCommand.Dispose();

                if (intID == 0 && strCode.Length > 0) //try the second one
                {
                    strSQL = "SELECT SU.ID FROM Supplier SU Left Join Name NCL on NCL.ID = SU.NameID WHERE NCL.Name = @Name";
                    objConnection.Close();
                    objConnection.Open();
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddCharParameter(objCommand, "@Name", strName + " [" + strCode + "]");
                    objReader = objCommand.ExecuteReader();
                    if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                    objReader.Close();
                    objCommand.Dispose();
                }
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return intID;
        }
        /// <summary>
        /// This procedure gets Client ID based on the Code, Name and Type.
        /// </summary>
        /// 
        /// <returns>
        /// A int value
        /// </returns>

        public int GetClientIDByCodeAndNameByType(string strName, string strCode, string strType)
        {
            int intID = 0;
            strName = strName.Trim();
            strCode = strCode.Trim();
            strSQL = "SELECT CL.ID FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE NCL.Name = @Name";
            if (strCode.Length > 0) strSQL += " and CL.Code =@Code ";
            // The client type filter applies only to the first query. The "Name [Code]" fallback
            // below matches on the name alone, so it can return a client of another type.
            if (strType.Length > 0) strSQL += " and CL.ClientType =@Type ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddCharParameter(objCommand, "@Name", strName);
                if (strCode.Length > 0) AddCharParameter(objCommand, "@Code", strCode);
                if (strType.Trim().Length > 0) AddCharParameter(objCommand, "@Type", strType.Trim());
                objReader = objCommand.ExecuteReader();
                if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                objReader.Close();
                objCommand.Dispose();
                if (intID == 0 && strCode.Length > 0) //try the second one
                {
                    strSQL = "SELECT CL.ID FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE NCL.Name = @Name";
                    objConnection.Close();
                    objConnection.Open();
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddCharParameter(objCommand, "@Name", strName + " [" + strCode + "]");
                    objReader = objCommand.ExecuteReader();
                    if (objReader.Read()) intID = System.Convert.ToInt32(objReader["ID"]);
                    objReader.Close();
                    objCommand.Dispose();
                }
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return intID;
        }

        /// <summary>
        /// This procedure gets Client Name with Name and with Code.
        /// </summary>
        /// 
        /// <returns>
        /// A string value
        /// </returns>

        public string GetClientNameWithCode()
        {
            string strClientFullName = "";
            // The client ID comes from the intClientID field and is formatted into the SQL text as
            // an integer. A missing client leaves the result empty and strClientName unchanged.
            strSQL = "SELECT CL.Code, NCL.Name FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE CL.ID = " + intClientID.ToString();
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // Builds "Name [Code]" when the client has a code and just the name otherwise;
                    // name "Alpha" with code "C01" gives "Alpha [C01]". The plain trimmed name is
                    // also stored in strClientName.
                    strClientFullName = objReader["Code"].ToString().Trim();
                    strClientName = objReader["Name"].ToString().Trim();
                    if (strClientFullName.Length > 0) strClientFullName = strClientName + " [" + strClientFullName + "]";
                    else strClientFullName = strClientName;
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strClientFullName;
        }
        /// <summary>
        /// This procedure gets Supplier Name with Name and with Code.
        /// </summary>
        /// 
        /// <returns>
        /// A string value
        /// </returns>

        public string GetSupplierNameWithCode()
        {
            string strClientFullName = "";
            // Supplier counterpart of GetClientNameWithCode, keyed on intSupplierID. It stores the
            // plain name in strSupplierName and returns "Name [Code]", or just the name when the
            // code is empty.
            strSQL = "SELECT SU.Code, NCL.Name FROM Supplier SU Left Join Name NCL on NCL.ID = SU.NameID WHERE SU.ID = " + intSupplierID.ToString();
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    strClientFullName = objReader["Code"].ToString().Trim();
                    strSupplierName = objReader["Name"].ToString().Trim();
                    if (strClientFullName.Length > 0) strClientFullName = strSupplierName + " [" + strClientFullName + "]";
                    else strClientFullName = strSupplierName;
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strClientFullName;
        }
        /// <summary>
        /// Returns only the trimmed supplier name for intSupplierID, with no code, and also stores
        /// it in strSupplierName. The result is empty when no supplier row is found.
        /// </summary>
        public string GetSupplierName()
        {
            string strSupplierFullName = "";
            strSQL = "SELECT  NCL.Name FROM Supplier SU Left Join Name NCL on NCL.ID = SU.NameID WHERE SU.ID = " + intSupplierID.ToString();
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    strSupplierName = objReader["Name"].ToString().Trim();
                    strSupplierFullName = strSupplierName;
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strSupplierFullName;
        }

        /// <summary>
        /// This procedure gets generic Email.
        /// </summary>
        /// 
        /// <returns>
        /// A string value
        /// </returns>

        public string GetEMailAddress(string strTableName, int intTableID)
        {
            string strEmailAddress = "";
            string strEmail1 = "";
            string strEmail2 = "";
            // A table name cannot be passed as a parameter, so it is placed in the statement text.
            // The checks below return "" before any query runs when the name is empty, the ID is
            // 0, or the name contains anything other than letters, digits, underscores and dots.
            strSQL = "SELECT Email1, Email2 FROM " + strTableName + " WHERE ID = @ID";
            if (strTableName.Length == 0) return "";
            else if (intTableID == 0) return "";
            else if (!System.Text.RegularExpressions.Regex.IsMatch(strTableName, @"^[A-Za-z0-9_\.]+$")) return "";
            else
            {
                try
                {
                    if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                    objConnection.Open();
                    objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                    AddIntParameter(objCommand, "@ID", intTableID);
                    objReader = objCommand.ExecuteReader();
                    if (objReader.Read())
                    {
                        // Each column read has its own try, so a table lacking one of the two
                        // columns still yields the other address.
                        try { strEmail1 = objReader["Email1"].ToString().Trim(); } catch { strEmail1 = ""; };
                        try { strEmail2 = objReader["Email2"].ToString().Trim(); } catch { strEmail2 = ""; };
                        // Combines the two addresses. If only one is present, that one is
                        // returned; if both are present, the result is "first,second"; if neither
                        // is, it stays "".
                        if (strEmail1.Length > 0 && strEmail2.Length == 0) strEmailAddress = strEmail1;
                        if (strEmail1.Length == 0 && strEmail2.Length > 0) strEmailAddress = strEmail2;
                        if (strEmail1.Length > 0 && strEmail2.Length > 0) strEmailAddress = strEmail1 + "," + strEmail2;
                    }
                    objReader.Close();
                    objCommand.Dispose();
                }
                catch (Exception eRead)
                {
                    strErrMsg = eRead.ToString();
                    strErrType = "System";
                }
                return strEmailAddress;
            }
        }
        public string GetDefaultSignature(int intStfID)
        {
            string strSignatureText = "";
            // Looks up the staff member's signature flagged IsDefault = "Yes". If several are
            // flagged, only the first row read is used; if none is, the result is an empty string.
            strSQL = "SELECT SignatureTextHTML FROM MailSignature WHERE StaffID = @StfID AND IsDefault = @IsDefault ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@StfID", intStfID);
                AddCharParameter(objCommand, "@IsDefault", "Yes");
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // A failure reading the column is swallowed, which leaves the empty default.
                    try { strSignatureText = objReader["SignatureTextHTML"].ToString().Trim(); }
                    catch { }
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strSignatureText;
        }

        public string GetSignature(int intSigID)
        {
            string strSignatureText = "";
            // Fetches a signature by its own ID, whatever its default flag. The HTML text is
            // trimmed, and a missing row gives an empty string.
            strSQL = "SELECT SignatureTextHTML FROM MailSignature WHERE ID = @ID ";
            try
            {
                if (objConnection.State == System.Data.ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@ID", intSigID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    try { strSignatureText = objReader["SignatureTextHTML"].ToString().Trim(); }
                    catch { }
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception eRead)
            {
                strErrMsg = eRead.ToString();
                strErrType = "System";
            }
            return strSignatureText;
        }

    }

}
