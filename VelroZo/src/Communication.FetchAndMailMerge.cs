/*
 * Loads one Communication record, selected by intID, into this class's fields. It can load the
 * record on its own (FetchData) or together with the CommunicationDtl row for one mail-merge link
 * (FetchDataMailMerge), and it also answers two CommunicationDtl lookups. Both fetch methods share
 * the objConnection, objCommand and objReader fields. They reopen the connection before querying
 * and leave it open afterwards, and IsFromMailMarge needs that because it never opens the
 * connection itself. Failures give false, with the exception text in strErrMsg and strErrType set
 * to "System". FetchMailMergeAddressID differs: it uses its own connection built from the passed
 * string and returns an empty string on any error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Communication
    {
        #region Methods
        /// <summary>
        /// Reads the Communication row whose ID is intID and copies each column into the matching
        /// field, with names joined in from Client, Supplier, Job, Campaign, Staff, CommType and
        /// CommStatus. It returns true both when the row was loaded and when no row matched. In the
        /// no-match case every field keeps its previous value, so the return value alone does not
        /// show whether anything was loaded. Any exception, including a failed conversion, is
        /// caught and gives false.
        /// </summary>
        public bool FetchData()
        {
            // All joins are LEFT JOINs, so a missing client, supplier, job, campaign, staff
            // member, call type or status still returns the row; the joined name columns are then
            // NULL and read as empty strings below. FolderID and DivNumber are not
            // table-qualified, so the query only runs while no other joined table has a column
            // with the same name.
            strSQL = "SELECT C.RefID, C.MessageID, C.CommType, C.Direction, C.Priority, C.HasAttachment, C.PlainText, C.StaffID, "
            + "C.StartDate, C.IndexYear, C.Published, C.Contact, C.MailSize, C.CallNumber, C.CallBackNumber, C.JobID, "
            + "C.SupplierID, C.Subject, C.EndDate, C.FromAddress, C.ToAddress, C.CCAddress, C.BCCAddress, C.ReadFlag, "
            + "C.AssignToReadFlag, C.IsNew, C.AssignToIsNew, C.DocumentFile, C.Body, C.BodyText, C.Attachments, C.CampaignID, "
            + "C.Stage, C.Weighting, C.CallTypeID, CT.Description as CallType, C.History, C.SendToHistory, C.StatusID, CS.Description "
            + "as CommStatus, C.AssignToID, SA.Name as AssignToStaffName, C.Status, C.ClientID, C.Interest, C.OtherRef, C.RecdByStaffID, C.ForWhomStaffID, C.TakenByStaffID, "
            + "C.Completed, C.CompletedOn, C.CampaignValue, C.CreatedBy, C.CreatedOn, C.LastChangedBy, C.LastChangedOn,C.FollowupDate,C.IsReadReceipt, CL.Code as ClientCode, NCL.Name as ClientName, "
            + "NSU.Name as SupplierName, C.WIPRefID, C.WipID, C.ActivityID, C.CostID, C.Amount, C.Unit, C.RateID, C.RateAmount, J.Name as JobName, CA.CampName as CampaignName, " 
            + "SR.Name as RecdByStaffName, SF.Name as ForWhomStaffName, ST.Name as TakenByStaffName,FolderID,DivNumber,C.Notes,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription,C.CallSubTypeID,C.Issue,C.TaskID,C.Query," +
            "C.Solution,C.Description,C.AddToKB,C.Recipients from Communication C Left Join Client CL on C.ClientID = CL.ID " + 
            "Left Join Name NCL on NCL.ID = CL.NameID Left Join Supplier SU on C.SupplierID = SU.ID Left Join Name NSU on NSU.ID = SU.NameID " +
            "Left Join Job J on C.JobID = J.ID Left Join Campaign CA on C.CampaignID = CA.ID Left Join Staff SR on C.RecdByStaffID = SR.ID " + 
            "Left Join Staff SF on C.ForWhomStaffID = SF.ID Left Join Staff ST on C.TakenByStaffID = ST.ID Left Join CommType CT on C.CallTypeID = CT.ID " + 
            "Left Join CommStatus CS on C.StatusID = CS.ID Left Join Staff SA on C.AssignToID = SA.ID Where C.ID = @ID";
            
            try
            {
                // Closing an already open connection first keeps Open below from throwing. The
                // connection stays open after the method returns, and later calls on the same
                // object such as IsFromMailMarge rely on that.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                
                objCommand = new SqlCommand(strSQL, objConnection);
                // intID must be set before calling, because it is the only filter on the query.
                AddIntParameter(objCommand, "@ID", intID);
                
                // objReader is a shared field. While it is open it holds the shared connection,
                // unless the connection string enables multiple active result sets.
                objReader = objCommand.ExecuteReader();
                // Only one row is read; when nothing matches, the whole block is skipped and every
                // field keeps its earlier value.
                if (objReader.Read())
                {
                    // ToString() on a DBNull column yields an empty string. That is why the checks
                    // below use ToString().Length > 0 to mean "not NULL", while the plain string
                    // copies turn NULL into "".
                    strNotes = objReader["Notes"].ToString().Trim();

                    // DivNumber is left unchanged when the column is NULL.
                    if (objReader["DivNumber"].ToString().Length > 0)
                    {
                        intDivNumber = Convert.ToInt32(objReader["DivNumber"]);
                    }

                    strMessageID = objReader["MessageID"].ToString().Trim();
                    strCommType = objReader["CommType"].ToString().Trim();
                    strDirection = objReader["Direction"].ToString().Trim();
                    strPriority = objReader["Priority"].ToString().Trim();
                    strHasAttachment = objReader["HasAttachment"].ToString().Trim();
                    strPlainText = objReader["PlainText"].ToString().Trim();
                    strContact = objReader["Contact"].ToString().Trim();
                    strMailSize = objReader["MailSize"].ToString().Trim();
                    strCallNumber = objReader["CallNumber"].ToString().Trim();
                    strCallBackNumber = objReader["CallBackNumber"].ToString().Trim();
                    strSubject = objReader["Subject"].ToString().Trim();
                    strFromAddress = objReader["FromAddress"].ToString().Trim();
                    strToAddress = objReader["ToAddress"].ToString().Trim();
                    strCCAddress = objReader["CCAddress"].ToString().Trim();
                    strBCCAddress = objReader["BCCAddress"].ToString().Trim();
                    strReadFlag = objReader["ReadFlag"].ToString().Trim();
                    strAssignToReadFlag = objReader["AssignToReadFlag"].ToString().Trim();
                    strIsNew = objReader["IsNew"].ToString().Trim();
                    strAssignToIsNew = objReader["AssignToIsNew"].ToString().Trim();
                    strDocumentFile = objReader["DocumentFile"].ToString().Trim();
                    strBody = objReader["Body"].ToString().Trim();
                    strBodyText = objReader["BodyText"].ToString().Trim();
                    strAttachments = objReader["Attachments"].ToString().Trim();
                    strStage = objReader["Stage"].ToString().Trim();
                    strWeighting = objReader["Weighting"].ToString().Trim();
                    strCallType = objReader["CallType"].ToString().Trim();
                    strCommStatus = objReader["CommStatus"].ToString().Trim();
                    strAssignTo = objReader["AssignToStaffName"].ToString().Trim();
                    strStatus = objReader["Status"].ToString().Trim();
                    strInterest = objReader["Interest"].ToString().Trim();
                    // OtherRef is the only string here copied without Trim, so any leading or
                    // trailing spaces from the column are kept.
                    strOtherRef = objReader["OtherRef"].ToString();
                    strCampaignName = objReader["CampaignName"].ToString().Trim();
                    strClientName = objReader["ClientName"].ToString().Trim();
                    // Appends the client code in brackets when one exists. For example, ClientName
                    // "North" with ClientCode "C01" gives "North [C01]", while a blank or NULL
                    // code gives the name alone.
                    if (objReader["ClientCode"].ToString().Trim().Length > 0)
                        strClientNameWithCode = strClientName + " [" + objReader["ClientCode"].ToString().Trim() + "]";
                    else
                        strClientNameWithCode = strClientName;

                    strSupplierName = objReader["SupplierName"].ToString().Trim();
                    strJobName = objReader["JobName"].ToString().Trim();
                    strRecdByStaffName = objReader["RecdByStaffName"].ToString().Trim();
                    strForWhomStaffName = objReader["ForWhomStaffName"].ToString().Trim();
                    strTakenByStaffName = objReader["TakenByStaffName"].ToString().Trim();
                    strCompleted = objReader["Completed"].ToString().Trim();

                    // The flag becomes true only when the text is exactly "Yes" after trimming.
                    // NULL, empty and any other text, including lower-case "yes", give false.
                    // SendToHistory below follows the same rule.
                    if (objReader["History"].ToString().Length > 0)
                    {
                        if (objReader["History"].ToString().Trim() == "Yes")
                            boolHistory = true;
                        else
                            boolHistory = false;
                    }
                    else
                        boolHistory = false;
                    if (objReader["SendToHistory"].ToString().Length > 0)
                    {
                        if (objReader["SendToHistory"].ToString().Trim() == "Yes")
                            boolSendToHistory = true;
                        else
                            boolSendToHistory = false;
                    }
                    else
                        boolSendToHistory = false;

                    // Apart from JobID, which is reset to zero first, the ID fields are only
                    // assigned when the column is non-empty, so a NULL leaves the previous value in
                    // place rather than resetting it to zero. Reusing
                    // one object for several records can therefore carry IDs over from an earlier
                    // fetch, which then also affects strCommunicationFor below.
                    intJobID = 0;
                    // A value that is not a valid integer makes Convert.ToInt32 throw. The catch
                    // then returns false, and the fields assigned before that point have already
                    // changed.
                    if (objReader["CallTypeID"].ToString().Length > 0)
                    {
                        intCallTypeID = Convert.ToInt32(objReader["CallTypeID"].ToString());
                    }
                    if (objReader["StatusID"].ToString().Length > 0)
                    {
                        intCommStatusID = Convert.ToInt32(objReader["StatusID"].ToString());
                    }
                    if (objReader["AssignToID"].ToString().Length > 0)
                    {
                        intAssignToID = Convert.ToInt32(objReader["AssignToID"].ToString());
                    }

                    if (objReader["RefID"].ToString().Length > 0)
                    {
                        intRefID = Convert.ToInt32(objReader["RefID"].ToString());
                    }
                    if (objReader["StaffID"].ToString().Length > 0)
                    {
                        intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
                    }
                    if (objReader["JobID"].ToString().Length > 0)
                    {
                        intJobID = Convert.ToInt32(objReader["JobID"].ToString());
                    }
                    if (objReader["SupplierID"].ToString().Length > 0)
                    {
                        intSupplierID = Convert.ToInt32(objReader["SupplierID"].ToString());
                    }
                    if (objReader["CreatedBy"].ToString().Length > 0)
                    {
                        intCreatedBy = Convert.ToInt32(objReader["CreatedBy"].ToString());
                    }
                    if (objReader["LastChangedBy"].ToString().Length > 0)
                    {
                        intLastChangedBy = Convert.ToInt32(objReader["LastChangedBy"].ToString());
                    }
                    if (objReader["CampaignID"].ToString().Length > 0)
                    {
                        intCampaignID = Convert.ToInt32(objReader["CampaignID"].ToString());
                    }
                    if (objReader["ClientID"].ToString().Length > 0)
                    {
                        intClientID = Convert.ToInt32(objReader["ClientID"].ToString());
                    }
                    if (objReader["RecdByStaffID"].ToString().Length > 0)
                    {
                        intRecdByStaffID = Convert.ToInt32(objReader["RecdByStaffID"].ToString());
                    }
                    if (objReader["ForWhomStaffID"].ToString().Length > 0)
                    {
                        intForWhomStaffID = Convert.ToInt32(objReader["ForWhomStaffID"].ToString());
                    }
                    if (objReader["TakenByStaffID"].ToString().Length > 0)
                    {
                        intTakenByStaffID = Convert.ToInt32(objReader["TakenByStaffID"].ToString());
                    }
                    if (objReader["IndexYear"].ToString().Length > 0)
                    {
                        intIndexYear = Convert.ToInt32(objReader["IndexYear"].ToString());
                    }
                    strPublished = objReader["Published"].ToString().Trim();
                    // Each later line overrides the earlier ones, so Job wins over Client, Client
                    // over Supplier, and Supplier over the "Staff" default. For example,
                    // SupplierID 3 with ClientID 5 and JobID 0 gives "Client", and adding JobID 12
                    // makes it "Job". Only values above zero count.
                    strCommunicationFor = "Staff";
                    if (intSupplierID > 0) strCommunicationFor = "Supplier";
                    if (intClientID > 0) strCommunicationFor = "Client";
                    if (intJobID > 0) strCommunicationFor = "Job";

                    if (objReader["StartDate"].ToString().Length > 0)
                    {
                        // Convert.ToDateTime parses the text form of the value using the current
                        // culture, so this conversion depends on ToString and the parse agreeing
                        // on the date format.
                        dtStartDate = Convert.ToDateTime(objReader["StartDate"].ToString());
                        strStartTime = GetTime(dtStartDate);
                        // The index year falls back to the start date's year only while
                        // intIndexYear is still zero, that is, when the column was NULL and no
                        // earlier fetch on this object set it.
                        if (intIndexYear == 0) intIndexYear = dtStartDate.Date.Year;
                    }
                    else
                        strStartTime = "";
                    if (objReader["EndDate"].ToString().Length > 0)
                    {
                        dtEndDate = Convert.ToDateTime(objReader["EndDate"].ToString());
                        strEndTime = GetTime(dtEndDate);
                    }
                    else
                        strEndTime = "";

                    // When Completed is not "Yes", the follow-up time replaces the end time in
                    // strEndTime. If both EndDate and FollowupDate are set, strEndTime comes from
                    // the follow-up. If FollowupDate is NULL, strEndTime is cleared even though
                    // dtEndDate still holds the end date. Completed records keep the time taken
                    // from EndDate.
                    if (strCompleted != "Yes")
                    {
                        if (objReader["FollowupDate"].ToString().Length > 0)
                        {
                            dtFollowupDate = Convert.ToDateTime(objReader["FollowupDate"].ToString());
                            strEndTime = GetTime(dtFollowupDate);
                        }
                        else
                            strEndTime = "";
                    }

                    // The completion, creation and last-change dates are only replaced when the
                    // column is present, so a NULL keeps the DateTime held from before.
                    if (objReader["CompletedOn"].ToString().Length > 0)
                    {
                        dtCompletedOn = Convert.ToDateTime(objReader["CompletedOn"].ToString());
                    }

                    if (objReader["CreatedOn"].ToString().Length > 0)
                    {
                        dtCreatedOn = Convert.ToDateTime(objReader["CreatedOn"].ToString());
                    }
                    if (objReader["LastChangedOn"].ToString().Length > 0)
                    {
                        dtLastChangedOn = Convert.ToDateTime(objReader["LastChangedOn"].ToString());
                    }

                    // These columns are compared with DBNull directly instead of through ToString,
                    // with the same effect: a NULL leaves the field as it was.
                    if (objReader["WipID"] != System.DBNull.Value)
                        intWIPID = Convert.ToInt32(objReader["WipID"]);
                    if (objReader["ActivityID"] != System.DBNull.Value)
                        intActivityID = Convert.ToInt32(objReader["ActivityID"]);
                    if (objReader["CostID"] != System.DBNull.Value)
                        intCostID = Convert.ToInt32(objReader["CostID"]);
                    if (objReader["Amount"] != System.DBNull.Value)
                        dblAmount = Convert.ToDouble(objReader["Amount"]);
                    if (objReader["Unit"] != System.DBNull.Value)
                        dblUnit = Convert.ToDouble(objReader["Unit"]);
                    if (objReader["RateID"] != System.DBNull.Value)
                        intRateID = Convert.ToInt32(objReader["RateID"]);
                    if (objReader["RateAmount"] != System.DBNull.Value)
                        dblRateAmount = Convert.ToDouble(objReader["RateAmount"]);
                    if (objReader["WIPRefID"] != System.DBNull.Value)
                        intWIPRefID = Convert.ToInt32(objReader["WIPRefID"]);
                    if (objReader["CampaignValue"] != System.DBNull.Value)
                        dblCampaignValue = Convert.ToDouble(objReader["CampaignValue"]);
                    // strIsReadReceipt is replaced only when the column is not NULL, whereas
                    // FetchDataMailMerge assigns it unconditionally.
                    if (objReader["IsReadReceipt"] != System.DBNull.Value)
                        strIsReadReceipt = objReader["IsReadReceipt"].ToString();
                    if (objReader["FolderID"] != System.DBNull.Value)
                        intFolderID = Convert.ToInt32(objReader["FolderID"]);


                    // From here on each field is first set to "" or 0 before its column is read. A
                    // NULL therefore resets these fields instead of keeping a value from an
                    // earlier fetch.
                    strIncidentNo = "";
                    if (objReader["IncidentNo"] != System.DBNull.Value)
                        strIncidentNo = objReader["IncidentNo"].ToString().Trim();

                    strGDPRRelevant = "";
                    if (objReader["GDPRRelevant"] != System.DBNull.Value)
                        strGDPRRelevant = objReader["GDPRRelevant"].ToString().Trim();

                    strIncidentDescription = "";
                    if (objReader["IncidentDescription"] != System.DBNull.Value)
                        strIncidentDescription = objReader["IncidentDescription"].ToString().Trim();

                    intCallSubTypeID = 0;
                    // CallSubTypeID is converted from its trimmed text, so surrounding spaces in
                    // the value do not stop the parse.
                    if (objReader["CallSubTypeID"] != System.DBNull.Value)
                        intCallSubTypeID = Convert.ToInt32(objReader["CallSubTypeID"].ToString().Trim());

                    strIssue = "";
                    if (objReader["Issue"] != System.DBNull.Value)
                        strIssue = objReader["Issue"].ToString().Trim();

                    strTaskID = "";
                    if (objReader["TaskID"] != System.DBNull.Value)
                        strTaskID = objReader["TaskID"].ToString().Trim();

                    strQuery = "";
                    if (objReader["Query"] != System.DBNull.Value)
                        strQuery = objReader["Query"].ToString().Trim();

                    strSolution = "";
                    if (objReader["Solution"] != System.DBNull.Value)
                        strSolution = objReader["Solution"].ToString().Trim();

                    strDescription = "";
                    if (objReader["Description"] != System.DBNull.Value)
                        strDescription = objReader["Description"].ToString().Trim();

                    strAddToKB = "";
                    if (objReader["AddToKB"] != System.DBNull.Value)
                        strAddToKB = objReader["AddToKB"].ToString().Trim();

                    strRecipients = "";
                    if (objReader["Recipients"] != System.DBNull.Value)
                        strRecipients = objReader["Recipients"].ToString().Trim();
                }
                // The reader and command are released only on this success path, and the
                // connection is deliberately left open.
                objReader.Close();
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type and stack trace as well as the message,
                // for the caller to show or log.
                strErrMsg = ex.ToString();
                strErrType = "System";
                return false;
            }
        }
        /// <summary>
        /// Collects the e-mail addresses stored in CommunicationDtl for one communication and one
        /// linked record, joined with commas. Unlike the fetch methods it builds its own connection
        /// from ConnStr, which the using block disposes, and it never touches objConnection. Any
        /// error gives an empty string, the same result as when no addresses exist.
        /// </summary>
        public string FetchMailMergeAddressID(int intCommID, int intTypeID, string strType,string ConnStr)
        {
            DataTable objDataTable = new DataTable();
            string strEmail = "";
            // The "Client" label is mapped to the longer LinkType text before querying. "Supplier"
            // and "Job" pass through unchanged, and any other value is used as given.
            if (strType == "Client") strType = "Client/Prospects/Contacts";
            if (strType == "Supplier") strType = "Supplier";
            if (strType == "Job") strType = "Job";
           
            using (SqlConnection objSqlConnection = new SqlConnection(ConnStr))
            {
                try
                {
                    
                    string strSQLs = "select EMail " +
                  " from CommunicationDtl where CommID=@CommID And LinkType=@LinkType And LinkID=@LinkID";
                    // SqlDataAdapter.Fill opens the closed connection for the query and closes it
                    // again afterwards, so no explicit Open is needed here.
                    SqlDataAdapter objSqlDataAdapter = new SqlDataAdapter();
					SqlCommand objSqlCommand = new SqlCommand(strSQLs, objSqlConnection);
					objSqlDataAdapter.SelectCommand = objSqlCommand;
					AddIntParameter(objSqlCommand, "@CommID", intCommID);
					// intTypeID is matched against the LinkID column, while the LinkType text is
					// matched separately.
					AddIntParameter(objSqlCommand, "@LinkID", intTypeID);
                    AddCharParameter(objSqlCommand, "@LinkType", strType);
                    
                   
                    objDataTable.Rows.Clear();
                    objSqlDataAdapter.Fill(objDataTable);
                    if (objDataTable != null)
                    {
                        // Blank e-mails are skipped, and each kept one gets a trailing comma that
                        // is removed at the end. For example, rows "a", "" and " b " give "a,b,"
                        // and then "a,b". With no rows the result is "".
                        foreach (DataRow objDataRow in objDataTable.Rows)
                        {
                            if (objDataRow["EMail"].ToString().Length > 0)
                                strEmail = strEmail + objDataRow["EMail"].ToString().Trim() + ",";
                        }
                        if (strEmail.EndsWith(","))
                            strEmail = strEmail.Substring(0, strEmail.Length - 1);
                    }
                    
                }
                catch
                {
                    strEmail = "";
                }

            }
            return strEmail;
        }
        /// <summary>
        /// Loads the same fields as FetchData, but only for the CommunicationDtl row with the given
        /// link type and link ID. Because CDtl.LinkID is tested in the WHERE clause, a
        /// communication with no such detail row returns no row at all. In that case the method
        /// still returns true and every field keeps its previous value. Field handling otherwise
        /// mirrors FetchData, apart from a few differences in reset and order noted below.
        /// </summary>
        public bool FetchDataMailMerge(string strLinkType,int intLinkID)
        {
            // The CASE uses the detail row's FolderID when CDtl.LinkID is non-zero. Since the
            // WHERE clause already requires CDtl.LinkID = @LinkID, the detail folder is used
            // whenever intLinkID is not 0, and the communication's own folder only when intLinkID
            // is 0. The LinkType filter sits in the join condition, while LinkID is filtered in
            // the WHERE clause.
            strSQL = "SELECT C.RefID, C.MessageID, C.CommType, C.Direction, C.Priority, C.HasAttachment, C.PlainText, C.StaffID, "
            + "C.StartDate, C.IndexYear, C.Published, C.Contact, C.MailSize, C.CallNumber, C.CallBackNumber, C.JobID, "
            + "C.SupplierID, C.Subject, C.EndDate, C.FromAddress, C.ToAddress, C.CCAddress, C.BCCAddress, C.ReadFlag, "
            + "C.AssignToReadFlag, C.IsNew, C.AssignToIsNew, C.DocumentFile, C.Body, C.BodyText, C.Attachments, C.CampaignID, "
            + "C.Stage, C.Weighting, C.CallTypeID, CT.Description as CallType, C.History, C.SendToHistory, C.StatusID, CS.Description "
            + "as CommStatus, C.AssignToID, SA.Name as AssignToStaffName, C.Status, C.ClientID, C.Interest, C.OtherRef, C.RecdByStaffID, C.ForWhomStaffID, C.TakenByStaffID, "
            + "C.Completed, C.CompletedOn, C.CampaignValue, C.CreatedBy, C.CreatedOn, C.LastChangedBy, C.LastChangedOn,C.FollowupDate,C.IsReadReceipt, CL.Code as ClientCode, NCL.Name as ClientName, "
            + "NSU.Name as SupplierName, C.WIPRefID, C.WipID, C.ActivityID, C.CostID, C.Amount, C.Unit, C.RateID, C.RateAmount, J.Name as JobName, CA.CampName as CampaignName, "
            + "SR.Name as RecdByStaffName, SF.Name as ForWhomStaffName, ST.Name as TakenByStaffName,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID,  DivNumber,C.Notes,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription,C.CallSubTypeID,C.Issue,C.TaskID,C.Query," +
            "C.Solution,C.Description,C.AddToKB,C.Recipients from Communication C Left Join Client CL on C.ClientID = CL.ID " +
            "Left Join Name NCL on NCL.ID = CL.NameID Left Join Supplier SU on C.SupplierID = SU.ID Left Join Name NSU on NSU.ID = SU.NameID " +
            "Left Join Job J on C.JobID = J.ID Left Join Campaign CA on C.CampaignID = CA.ID Left Join Staff SR on C.RecdByStaffID = SR.ID " + 
            "Left Join Staff SF on C.ForWhomStaffID = SF.ID Left Join Staff ST on C.TakenByStaffID = ST.ID Left Join CommType CT on C.CallTypeID = CT.ID " + 
            "Left Join CommStatus CS on C.StatusID = CS.ID Left Join Staff SA on C.AssignToID = SA.ID "+
            "Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = @LinkType) Where C.ID = @ID" +
            " And CDtl.LinkID=@LinkID";

			try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);
                objCommand.Parameters.Clear();
                AddIntParameter(objCommand, "@ID", intID);
                AddIntParameter(objCommand, "@LinkID", intLinkID);
                // strLinkType is compared with CDtl.LinkType in the join, so it must hold the
                // exact stored text. intID must be set before calling.
                AddCharParameter(objCommand, "@LinkType", strLinkType);

                objReader = objCommand.ExecuteReader();
                // If several CommunicationDtl rows share this communication, link type and link
                // ID, the join repeats the communication once per detail row. Only the first of
                // those rows is read.
                if (objReader.Read())
                {
                    strMessageID = objReader["MessageID"].ToString().Trim();
                    strCommType = objReader["CommType"].ToString().Trim();
                    strDirection = objReader["Direction"].ToString().Trim();
                    strPriority = objReader["Priority"].ToString().Trim();
                    strHasAttachment = objReader["HasAttachment"].ToString().Trim();
                    strPlainText = objReader["PlainText"].ToString().Trim();
                    strContact = objReader["Contact"].ToString().Trim();
                    strMailSize = objReader["MailSize"].ToString().Trim();
                    strCallNumber = objReader["CallNumber"].ToString().Trim();
                    strCallBackNumber = objReader["CallBackNumber"].ToString().Trim();
                    strSubject = objReader["Subject"].ToString().Trim();
                    strFromAddress = objReader["FromAddress"].ToString().Trim();
                    strToAddress = objReader["ToAddress"].ToString().Trim();
                    strCCAddress = objReader["CCAddress"].ToString().Trim();
                    strBCCAddress = objReader["BCCAddress"].ToString().Trim();
                    strReadFlag = objReader["ReadFlag"].ToString().Trim();
                    strAssignToReadFlag = objReader["AssignToReadFlag"].ToString().Trim();
                    strIsNew = objReader["IsNew"].ToString().Trim();
                    strAssignToIsNew = objReader["AssignToIsNew"].ToString().Trim();
                    strDocumentFile = objReader["DocumentFile"].ToString().Trim();
                    strBody = objReader["Body"].ToString().Trim();
                    strBodyText = objReader["BodyText"].ToString().Trim();
                    strAttachments = objReader["Attachments"].ToString().Trim();
                    strStage = objReader["Stage"].ToString().Trim();
                    strWeighting = objReader["Weighting"].ToString().Trim();
                    strCallType = objReader["CallType"].ToString().Trim();
                    strCommStatus = objReader["CommStatus"].ToString().Trim();
                    strAssignTo = objReader["AssignToStaffName"].ToString().Trim();
                    strStatus = objReader["Status"].ToString().Trim();
                    strInterest = objReader["Interest"].ToString().Trim();
                    strOtherRef = objReader["OtherRef"].ToString();
                    strCampaignName = objReader["CampaignName"].ToString().Trim();
                    strClientName = objReader["ClientName"].ToString().Trim();
                    if (objReader["ClientCode"].ToString().Trim().Length > 0)
                        strClientNameWithCode = strClientName + " [" + objReader["ClientCode"].ToString().Trim() + "]";
                    else
                        strClientNameWithCode = strClientName;

                    strSupplierName = objReader["SupplierName"].ToString().Trim();
                    strJobName = objReader["JobName"].ToString().Trim();
                    strRecdByStaffName = objReader["RecdByStaffName"].ToString().Trim();
                    strForWhomStaffName = objReader["ForWhomStaffName"].ToString().Trim();
                    strTakenByStaffName = objReader["TakenByStaffName"].ToString().Trim();
                    strCompleted = objReader["Completed"].ToString().Trim();

                    if (objReader["History"].ToString().Length > 0)
                    {
                        if (objReader["History"].ToString().Trim() == "Yes")
                            boolHistory = true;
                        else
                            boolHistory = false;
                    }
                    else
                        boolHistory = false;
                    if (objReader["SendToHistory"].ToString().Length > 0)
                    {
                        if (objReader["SendToHistory"].ToString().Trim() == "Yes")
                            boolSendToHistory = true;
                        else
                            boolSendToHistory = false;
                    }
                    else
                        boolSendToHistory = false;

                    intJobID = 0;
                    if (objReader["CallTypeID"].ToString().Length > 0)
                    {
                        intCallTypeID = Convert.ToInt32(objReader["CallTypeID"].ToString());
                    }
                    if (objReader["StatusID"].ToString().Length > 0)
                    {
                        intCommStatusID = Convert.ToInt32(objReader["StatusID"].ToString());
                    }
                    if (objReader["AssignToID"].ToString().Length > 0)
                    {
                        intAssignToID = Convert.ToInt32(objReader["AssignToID"].ToString());
                    }

                    if (objReader["RefID"].ToString().Length > 0)
                    {
                        intRefID = Convert.ToInt32(objReader["RefID"].ToString());
                    }
                    if (objReader["StaffID"].ToString().Length > 0)
                    {
                        intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
                    }
                    if (objReader["JobID"].ToString().Length > 0)
                    {
                        intJobID = Convert.ToInt32(objReader["JobID"].ToString());
                    }
                    if (objReader["SupplierID"].ToString().Length > 0)
                    {
                        intSupplierID = Convert.ToInt32(objReader["SupplierID"].ToString());
                    }
                    if (objReader["CreatedBy"].ToString().Length > 0)
                    {
                        intCreatedBy = Convert.ToInt32(objReader["CreatedBy"].ToString());
                    }
                    if (objReader["LastChangedBy"].ToString().Length > 0)
                    {
                        intLastChangedBy = Convert.ToInt32(objReader["LastChangedBy"].ToString());
                    }
                    if (objReader["CampaignID"].ToString().Length > 0)
                    {
                        intCampaignID = Convert.ToInt32(objReader["CampaignID"].ToString());
                    }
                    if (objReader["ClientID"].ToString().Length > 0)
                    {
                        intClientID = Convert.ToInt32(objReader["ClientID"].ToString());
                    }
                    if (objReader["RecdByStaffID"].ToString().Length > 0)
                    {
                        intRecdByStaffID = Convert.ToInt32(objReader["RecdByStaffID"].ToString());
                    }
                    if (objReader["ForWhomStaffID"].ToString().Length > 0)
                    {
                        intForWhomStaffID = Convert.ToInt32(objReader["ForWhomStaffID"].ToString());
                    }
                    if (objReader["TakenByStaffID"].ToString().Length > 0)
                    {
                        intTakenByStaffID = Convert.ToInt32(objReader["TakenByStaffID"].ToString());
                    }
                    if (objReader["IndexYear"].ToString().Length > 0)
                    {
                        intIndexYear = Convert.ToInt32(objReader["IndexYear"].ToString());
                    }
                    strPublished = objReader["Published"].ToString().Trim();
                    strCommunicationFor = "Staff";
                    if (intSupplierID > 0) strCommunicationFor = "Supplier";
                    if (intClientID > 0) strCommunicationFor = "Client";
                    // The precedence is the same as in FetchData. For example, with SupplierID,
                    // ClientID and JobID all zero the record counts as "Staff".
                    if (intJobID > 0) strCommunicationFor = "Job";

                    if (objReader["StartDate"].ToString().Length > 0)
                    {
                        dtStartDate = Convert.ToDateTime(objReader["StartDate"].ToString());
                        strStartTime = GetTime(dtStartDate);
                        if (intIndexYear == 0) intIndexYear = dtStartDate.Date.Year;
                    }
                    else
                        strStartTime = "";
                    if (objReader["EndDate"].ToString().Length > 0)
                    {
                        dtEndDate = Convert.ToDateTime(objReader["EndDate"].ToString());
                        strEndTime = GetTime(dtEndDate);
                    }
                    else
                        strEndTime = "";

                    if (strCompleted != "Yes")
                    {
                        if (objReader["FollowupDate"].ToString().Length > 0)
                        {
                            dtFollowupDate = Convert.ToDateTime(objReader["FollowupDate"].ToString());
                            strEndTime = GetTime(dtFollowupDate);
                        }
                        else
                            strEndTime = "";
                    }

                    if (objReader["CompletedOn"].ToString().Length > 0)
                    {
                        dtCompletedOn = Convert.ToDateTime(objReader["CompletedOn"].ToString());
                    }

                    if (objReader["CreatedOn"].ToString().Length > 0)
                    {
                        dtCreatedOn = Convert.ToDateTime(objReader["CreatedOn"].ToString());
                    }
                    if (objReader["LastChangedOn"].ToString().Length > 0)
                    {
                        dtLastChangedOn = Convert.ToDateTime(objReader["LastChangedOn"].ToString());
                    }

                    if (objReader["WipID"] != System.DBNull.Value)
                        intWIPID = Convert.ToInt32(objReader["WipID"]);
                    if (objReader["ActivityID"] != System.DBNull.Value)
                        intActivityID = Convert.ToInt32(objReader["ActivityID"]);
                    if (objReader["CostID"] != System.DBNull.Value)
                        intCostID = Convert.ToInt32(objReader["CostID"]);
                    if (objReader["Amount"] != System.DBNull.Value)
                        dblAmount = Convert.ToDouble(objReader["Amount"]);
                    if (objReader["Unit"] != System.DBNull.Value)
                        dblUnit = Convert.ToDouble(objReader["Unit"]);
                    if (objReader["RateID"] != System.DBNull.Value)
                        intRateID = Convert.ToInt32(objReader["RateID"]);
                    if (objReader["RateAmount"] != System.DBNull.Value)
                        dblRateAmount = Convert.ToDouble(objReader["RateAmount"]);
                    if (objReader["WIPRefID"] != System.DBNull.Value)
                        intWIPRefID = Convert.ToInt32(objReader["WIPRefID"]);
                    if (objReader["CampaignValue"] != System.DBNull.Value)
                        dblCampaignValue = Convert.ToDouble(objReader["CampaignValue"]);

                    // Unlike FetchData, IsReadReceipt is assigned even when NULL, and it then
                    // becomes "" because of DBNull.ToString().
                    strIsReadReceipt = objReader["IsReadReceipt"].ToString();

                    // FolderID here is the CASE result from the query, so it may come from
                    // CommunicationDtl rather than from the Communication row.
                    if (objReader["FolderID"] != System.DBNull.Value)
                        intFolderID = Convert.ToInt32(objReader["FolderID"]);

                    // Notes and DivNumber are read last here, rather than first as in FetchData.
                    // Each column is read independently of the others, so the order does not
                    // change the result.
                    strNotes = "";
                    strNotes = objReader["Notes"].ToString().Trim();

                    if (objReader["DivNumber"].ToString().Length > 0)
                    {
                        intDivNumber = Convert.ToInt32(objReader["DivNumber"]);
                    }

                    strIncidentNo = "";
                    if (objReader["IncidentNo"] != System.DBNull.Value)
                        strIncidentNo = objReader["IncidentNo"].ToString().Trim();

                    strGDPRRelevant = "";
                    if (objReader["GDPRRelevant"] != System.DBNull.Value)
                        strGDPRRelevant = objReader["GDPRRelevant"].ToString().Trim();

                    strIncidentDescription = "";
                    if (objReader["IncidentDescription"] != System.DBNull.Value)
                        strIncidentDescription = objReader["IncidentDescription"].ToString().Trim();

                    intCallSubTypeID = 0;
                    if (objReader["CallSubTypeID"] != System.DBNull.Value)
                        intCallSubTypeID = Convert.ToInt32(objReader["CallSubTypeID"].ToString().Trim());

                    strIssue = "";
                    if (objReader["Issue"] != System.DBNull.Value)
                        strIssue = objReader["Issue"].ToString().Trim();

                    strTaskID = "";
                    if (objReader["TaskID"] != System.DBNull.Value)
                        strTaskID = objReader["TaskID"].ToString().Trim();

                    strQuery = "";
                    if (objReader["Query"] != System.DBNull.Value)
                        strQuery = objReader["Query"].ToString().Trim();

                    strSolution = "";
                    if (objReader["Solution"] != System.DBNull.Value)
                        strSolution = objReader["Solution"].ToString().Trim();

                    strDescription = "";
                    if (objReader["Description"] != System.DBNull.Value)
                        strDescription = objReader["Description"].ToString().Trim();

                    strAddToKB = "";
                    if (objReader["AddToKB"] != System.DBNull.Value)
                        strAddToKB = objReader["AddToKB"].ToString().Trim();

                    strRecipients = "";
                    if (objReader["Recipients"] != System.DBNull.Value)
                        strRecipients = objReader["Recipients"].ToString().Trim();
                }
                objReader.Close();
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                strErrType = "System";
                return false;
            }
        }

        /// <summary>
        /// Reports whether CommunicationDtl holds at least one row for this communication, link
        /// type and link ID. It uses objConnection without opening it, so the connection must
        /// already be open, as FetchData and FetchDataMailMerge leave it. On an error it records
        /// the message in strErrMsg and strErrType and returns false, the same answer as when no
        /// row exists.
        /// </summary>
        public bool IsFromMailMarge(int intCommID, string strLinkType, int intLinkID)
        {
            bool bIsFromMM = false;

            // COUNT returns exactly one row even when nothing matches, so Read succeeds whenever
            // the query runs. A count of 0 gives false, and any count from 1 upwards gives true.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from CommunicationDtl Where CommID = @CommID AND LinkType = @LinkType AND LinkID = @LinkID";

            try
            {
                // objCommand and objReader are the shared fields also used by the fetch methods,
                // so this call replaces the objects they referred to.
                objCommand = new SqlCommand(strSQL, objConnection);
                AddIntParameter(objCommand, "@CommID", intCommID);
                AddCharParameter(objCommand, "@LinkType", strLinkType);
                AddIntParameter(objCommand, "@LinkID", intLinkID);

                objReader = objCommand.ExecuteReader();

                if (objReader.Read())
                {
                    int intRecCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                    if (intRecCount > 0) bIsFromMM = true;
                }
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                // No rethrow happens here: bIsFromMM is still false at this point, so callers must
                // check strErrMsg to tell a failure from a missing row.
                strErrMsg = ex.ToString();
                strErrType = "System";
            }

            return bIsFromMM;
        }

        #endregion
    }
}
