/*
 * Builds and runs the SQL behind the client and job grids, and returns each result as a DataTable.
 * FetchGridData builds its SELECT list and joins from the column names in arrColumns, so only the
 * requested columns and the tables they need are queried. FetchGridData1 runs one fixed query and
 * copies each reader row into a typed table, reformatting dates and balances on the way.
 * FetchJobData copies job rows the same way. All three write their query text to the shared strSQL
 * field and use the shared sqlConn connection, closing it first if it is open; access and
 * client-type filters are bound as @FilterID and @ClientType parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Client
    {
        #region Methods

        /// <summary>
        /// Returns one row per client, ordered by code: the fixed leading columns plus whatever
        /// arrColumns names. strAccess chooses which client field intFilterID is matched against,
        /// strType limits the client type, and GetHideClosedClients can drop closed clients. On a
        /// SqlException the message goes to ErrorMsg and the table, empty or partly filled, is
        /// still returned, so the table alone does not tell a failure from a query with no rows.
        /// </summary>
        public DataTable FetchGridData(string strType, string strAccess, int intFilterID)
        {
            DataTable dtblResult = new DataTable();
            SqlDataAdapter sqlAdap = new SqlDataAdapter();
            bool boolClientType = false;
            // Cln collects the SELECT list. Every piece added ends in a comma so the next piece
            // can follow, and the last comma is cut off before the query is assembled.
            string Cln = "";
            // strTablesSQL only ever holds the Address join, so each address column below can test
            // it for empty and add that join just once.
            string strTablesSQL = "";
            // strOthUDFCols collects every other join, in the order the aliases are introduced.
            string strOthUDFCols = "";

            Cln = "SELECT C.ID, C.RefID, C.AddrID1 as AddrID, C.NameID, C.Code, C.ClientType As DisplayType, ET.Description as Entity, ";
            
            // EntityType is always joined because the base list reads ET.Description.
            // ClientOtherInfo is always joined so that the COI columns from the loop below
            // resolve.
            strOthUDFCols = " Left Join EntityType ET on C.EntityTypeID = ET.ID ";
            strOthUDFCols += " Left Join ClientOtherInfo COI on C.ID = COI.ClientID ";

            string strTemp;
            // Set when any requested column is a GDPR consent column, so the GDPRClientData join
            // is added once after the loop, however many such columns there are.
            bool boolcondTmpTble = false;
            for (int intCtrWrk = 0; intCtrWrk < arrColumns.Count; intCtrWrk++)
            {
                strTemp = arrColumns[intCtrWrk].ToString().Trim();
                // Any column whose name contains Field is read from ClientOtherInfo; for example
                // Field3 enters the list as COI.Field3.
                if ((strTemp.IndexOf("Field")) >= 0)
                {
                    strTemp = "COI." + arrColumns[intCtrWrk].ToString().Trim();
                    Cln += strTemp + ",";
                }
                // Consent columns are read only when boolGDPRClientDataFetch is set. Otherwise
                // names containing these suffixes add nothing and no GDPR join is made.
                if (boolGDPRClientDataFetch == true)
                {
                    // A substring match against twenty suffixes, four for each of the five
                    // channels; a matching column is read from the CGDPR alias.
                    if ((strTemp.IndexOf("_EmailTicked")) >= 0 || (strTemp.IndexOf("_EmailOptInDate")) >= 0 || (strTemp.IndexOf("_EmailOptOutDate")) >= 0 || (strTemp.IndexOf("_EmailExpiryDate")) >= 0 ||
                        (strTemp.IndexOf("_PhoneTicked")) >= 0 || (strTemp.IndexOf("_PhoneOptInDate")) >= 0 || (strTemp.IndexOf("_PhoneOptOutDate")) >= 0 || (strTemp.IndexOf("_PhoneExpiryDate")) >= 0 ||
                        (strTemp.IndexOf("_TextTicked")) >= 0 || (strTemp.IndexOf("_TextOptInDate")) >= 0 || (strTemp.IndexOf("_TextOptOutDate")) >= 0 || (strTemp.IndexOf("_TextExpiryDate")) >= 0 ||
                        (strTemp.IndexOf("_MailTicked")) >= 0 || (strTemp.IndexOf("_MailOptInDate")) >= 0 || (strTemp.IndexOf("_MailOptOutDate")) >= 0 || (strTemp.IndexOf("_MailExpiryDate")) >= 0 ||
                        (strTemp.IndexOf("_FaxTicked")) >= 0 || (strTemp.IndexOf("_FaxOptInDate")) >= 0 || (strTemp.IndexOf("_FaxOptOutDate")) >= 0 || (strTemp.IndexOf("_FaxExpiryDate")) >= 0)
                    {
                        boolcondTmpTble = true;
                        strTemp = "CGDPR." + arrColumns[intCtrWrk].ToString().Trim();
                        Cln += strTemp + ",";
                    }
                }
            }

            // The join matches Reftype 'Client' and the client ID. It is left out when no consent
            // column was chosen, so the query then never reads GDPRClientData.
            if (boolcondTmpTble == true)
                strOthUDFCols += "left join GDPRClientData CGDPR on (CGDPR.Reftype='Client' and CGDPR.RefID= C.Id) ";

            // From here each recognised column name adds its select expression and, if it comes
            // from another table, the join it needs. IndexOf here is a whole-element equality
            // test, unlike the substring tests in the loop above.
            if (arrColumns.IndexOf("QuoteBalance") >= 0)
            {
                Cln += " C.QuoteBalance, ";
            }
            if (arrColumns.IndexOf("Turnover") >= 0)
            {
                Cln += " C.Turnover, ";
            }
            // EntityType reuses the ET join that is always present, so no join is added.
            if (arrColumns.IndexOf("EntityType") >= 0)
            {
                Cln += " ET.Description as EntityType, ";
            }
            if (arrColumns.IndexOf("Name") >= 0)
            {
                Cln += "BN.Name, ";
                strOthUDFCols += " LEFT Join Name BN on C.NameID = BN.ID ";
            }
            if (arrColumns.IndexOf("FileAs") >= 0)
            {
                Cln += "C.FileAs, ";
            }
            if (arrColumns.IndexOf("Address") >= 0)
            {
                // Joins the four address lines with spaces and trims the ends. Under SQL Server's
                // default null handling, one NULL line makes the whole concatenation NULL.
                Cln += "LTRIM(RTRIM(A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 + ' ' + A.Addr14)) as Address, ";
                strTablesSQL += " Left Join Address A on C.AddrID1 = A.ID ";
            }
            if (arrColumns.IndexOf("City1") >= 0)
            {
                Cln += "A.City1, ";
                // Only the first address column to run adds the join. For example, with City1 and
                // PostCode1 chosen, City1 adds it and PostCode1 finds strTablesSQL already set.
                if (strTablesSQL == "")
                    strTablesSQL += "Left Join Address A on C.AddrID1 = A.ID ";
            }
            if (arrColumns.IndexOf("County1") >= 0)
            {
                Cln += "A.County1, ";
                if (strTablesSQL == "")
                    strTablesSQL += "Left Join Address A on C.AddrID1 = A.ID ";
            }
            if (arrColumns.IndexOf("Country1") >= 0)
            {
                Cln += "A.Country1, ";
                if (strTablesSQL == "")
                    strTablesSQL += "Left Join Address A on C.AddrID1 = A.ID ";
            }
            if (arrColumns.IndexOf("PostCode1") >= 0)
            {
                Cln += "A.PostCode1, ";
                if (strTablesSQL == "")
                    strTablesSQL += "Left Join Address A on C.AddrID1 = A.ID ";
            }
            if (arrColumns.IndexOf("Phone1") >= 0)
            {
                Cln += "C.Phone1, ";
            }
            if (arrColumns.IndexOf("SkypeID") >= 0)
            {
                Cln += "C.SkypeID, ";
            }
            if (arrColumns.IndexOf("FeesBudget") >= 0)
            {
                Cln += "C.FeesBudget, ";
            }
            if (arrColumns.IndexOf("WIPBudget") >= 0)
            {
                Cln += "C.WIPBudget, ";
            }
            if (arrColumns.IndexOf("Contact1") >= 0)
            {
                // Contact1 and Contact1_Name both read the first contact's name, under two
                // different column names.
                Cln += "NCON1.Name as Contact1, ";
            }
            if (arrColumns.IndexOf("Contact1_Name") >= 0)
            {
                Cln += "NCON1.Name as Contact1_Name,";
            }
            if (arrColumns.IndexOf("Contact1_Phone1") >= 0)
            {
                Cln += "CON1.Phone1 as Contact1_Phone1,";
            }
            if (arrColumns.IndexOf("Contact1_Phone2") >= 0)
            {
                Cln += "CON1.Phone2 as Contact1_Phone2,";
            }
            if (arrColumns.IndexOf("Contact1_Mobile1") >= 0)
            {
                Cln += "CON1.Mobile1 as Contact1_Mobile1,";
            }
            if (arrColumns.IndexOf("Contact1_Mobile2") >= 0)
            {
                Cln += "CON1.Mobile2 as Contact1_Mobile2,";
            }
            if (arrColumns.IndexOf("Contact1_Email1") >= 0)
            {
                Cln += "CON1.Email1 as Contact1_Email1,";
            }
            if (arrColumns.IndexOf("Contact1_Email2") >= 0)
            {
                Cln += "CON1.Email2 as Contact1_Email2,";
            }
            if (arrColumns.IndexOf("Contact1_Fax") >= 0)
            {
                Cln += "CON1.Fax as Contact1_Fax,";
            }
            if (arrColumns.IndexOf("Contact1_Web") >= 0)
            {
                Cln += "CON1.Web as Contact1_Web,";
            }
            if (arrColumns.IndexOf("Contact1_Other1") >= 0)
            {
                Cln += "CON1.Other1 as Contact1_Other1,";
            }
            if (arrColumns.IndexOf("Contact1_Other2") >= 0)
            {
                Cln += "CON1.Other2 as Contact1_Other2,";
            }
            // The CON1 and NCON1 joins are added once if any first-contact column was chosen,
            // since the expressions above read both aliases.
            if (arrColumns.IndexOf("Contact1") >= 0 || arrColumns.IndexOf("Contact1_Name") >= 0 || arrColumns.IndexOf("Contact1_Phone1") >= 0 || arrColumns.IndexOf("Contact1_Phone2") >= 0 || arrColumns.IndexOf("Contact1_Mobile1") >= 0 || arrColumns.IndexOf("Contact1_Mobile2") >= 0 || arrColumns.IndexOf("Contact1_Email1") >= 0 || arrColumns.IndexOf("Contact1_Email2") >= 0 || arrColumns.IndexOf("Contact1_Fax") >= 0 || arrColumns.IndexOf("Contact1_Web") >= 0 || arrColumns.IndexOf("Contact1_Other1") >= 0 || arrColumns.IndexOf("Contact1_Other2") >= 0)
            {
                strOthUDFCols += "Left Join Contact CON1 on C.Contact1ID = CON1.ID ";
                strOthUDFCols += "Left Join Name NCON1 on CON1.NameID = NCON1.ID ";
            }

            if (arrColumns.IndexOf("Contact2_Name") >= 0)
            {
                Cln += "NCON2.Name as Contact2_Name,";
            }
            if (arrColumns.IndexOf("Contact2_Phone1") >= 0)
            {
                Cln += "CON2.Phone1 as Contact2_Phone1,";
            }
            if (arrColumns.IndexOf("Contact2_Phone2") >= 0)
            {
                Cln += "CON2.Phone2 as Contact2_Phone2,";
            }
            if (arrColumns.IndexOf("Contact2_Mobile1") >= 0)
            {
                Cln += "CON2.Mobile1 as Contact2_Mobile1,";
            }
            if (arrColumns.IndexOf("Contact2_Mobile2") >= 0)
            {
                Cln += "CON2.Mobile2 as Contact2_Mobile2,";
            }
            if (arrColumns.IndexOf("Contact2_Email1") >= 0)
            {
                Cln += "CON2.Email1 as Contact2_Email1,";
            }
            if (arrColumns.IndexOf("Contact2_Email2") >= 0)
            {
                Cln += "CON2.Email2 as Contact2_Email2,";
            }
            if (arrColumns.IndexOf("Contact2_Fax") >= 0)
            {
                Cln += "CON2.Fax as Contact2_Fax,";
            }
            if (arrColumns.IndexOf("Contact2_Web") >= 0)
            {
                Cln += "CON2.Web as Contact2_Web,";
            }
            if (arrColumns.IndexOf("Contact2_Other1") >= 0)
            {
                Cln += "CON2.Other1 as Contact2_Other1,";
            }
            if (arrColumns.IndexOf("Contact2_Other2") >= 0)
            {
                Cln += "CON2.Other2 as Contact2_Other2,";
            }
            // Same rule for the second contact: the CON2 and NCON2 joins are added once if any
            // Contact2 column was requested.
            if (arrColumns.IndexOf("Contact2_Name") >= 0 || arrColumns.IndexOf("Contact2_Phone1") >= 0 || arrColumns.IndexOf("Contact2_Phone2") >= 0 || arrColumns.IndexOf("Contact2_Mobile1") >= 0 || arrColumns.IndexOf("Contact2_Mobile2") >= 0 || arrColumns.IndexOf("Contact2_Email1") >= 0 || arrColumns.IndexOf("Contact2_Email2") >= 0 || arrColumns.IndexOf("Contact2_Fax") >= 0 || arrColumns.IndexOf("Contact2_Web") >= 0 || arrColumns.IndexOf("Contact2_Other1") >= 0 || arrColumns.IndexOf("Contact2_Other2") >= 0)
            {
                strOthUDFCols += "Left Join Contact CON2 on C.Contact2ID = CON2.ID ";
                strOthUDFCols += "Left Join Name NCON2 on CON2.NameID = NCON2.ID ";
            }
            if (arrColumns.IndexOf("ClientType") >= 0)
            {
                Cln += "C.ClientType, ";
            }
            if (arrColumns.IndexOf("ParentName") >= 0)
            {
                // The parent name needs two joins: first the parent client row through ParentID,
                // then that row's Name.
                Cln = Cln + " PN.Name as ParentName, ";
                strOthUDFCols = strOthUDFCols + "Left Join Client CP on C.ParentID = CP.ID ";
                strOthUDFCols = strOthUDFCols + "Left join Name PN on CP.NameID = PN.ID ";
            }
            if (arrColumns.IndexOf("WorkflowStatus") >= 0)
            {
                // strTempTableWorkFlowStatus is cleared before ProcessWorkflowStatus runs. The
                // column and its join on ClientID are added only if the field holds a table name
                // afterwards; if it is still empty, WorkflowStatus is left out of the result.
                strTempTableWorkFlowStatus = "";
                ProcessWorkflowStatus();
                if (strTempTableWorkFlowStatus != "")
                {
                    Cln = Cln + " CWS.WorkflowStatus, ";
                    strOthUDFCols = strOthUDFCols + "Left Join " + strTempTableWorkFlowStatus + " CWS on CWS.ClientID = C.ID ";
                }
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                Cln = Cln + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                Cln += "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("Mobile1") >= 0)
            {
                Cln += "C.Mobile1, ";
            }
            if (arrColumns.IndexOf("Fax") >= 0)
            {
                Cln += "C.Fax, ";
            }
            if (arrColumns.IndexOf("Email1") >= 0)
            {
                Cln += "C.Email1, ";
            }
            if (arrColumns.IndexOf("TakeOnDate") >= 0)
            {
                Cln += "C.TakeOnDate, ";
            }
            if (arrColumns.IndexOf("BusinessType") >= 0)
            {
                Cln = Cln + "BT.Description as BusinessType, ";
                strOthUDFCols = strOthUDFCols + "Left Join BusinessType BT on C.BusinessTypeID = BT.ID  ";
            }
            if (arrColumns.IndexOf("YearEnd") >= 0)
            {
                // YearEnd and ARDate are cast to text and cut to their first six characters, so
                // the result depends on how the server renders the value as varchar.
                Cln = Cln + "Left(Cast(C.YearEnd as varchar(255)),6) as YearEnd, ";
            }
            if (arrColumns.IndexOf("ARDate") >= 0)
            {
                Cln = Cln + "Left(Cast(C.ARDate as varchar(255)),6) as ARDate, ";
            }
            if (arrColumns.IndexOf("FeesBalance") >= 0)
            {
                Cln += "C.FeesBalance, ";
            }
            if (arrColumns.IndexOf("WIPBalance") >= 0)
            {
                Cln += "C.WIPBalance, ";
            }
            if (arrColumns.IndexOf("Office") >= 0)
            {
                Cln += "O.Description as Office, ";
                strOthUDFCols = strOthUDFCols + "Left Join Office O on C.OfficeID = O.ID ";
            }
            // Asking for either the name or the code brings both, since they come from the same
            // join. Staff is joined under separate aliases SP, SM and S for partner, manager and
            // lead staff, so all three can appear together.
            if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
            {
                Cln += "SP.Name as Partner,SP.Code as PartnerCode, ";
                strOthUDFCols = strOthUDFCols + "Left Join Staff SP on C.PartnerID = SP.ID ";
            }
            if (arrColumns.IndexOf("Department") >= 0)
            {
                Cln += "D.Description as Department, ";
                strOthUDFCols = strOthUDFCols + "Left Join Department D on C.DeptID = D.ID ";
            }
            if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
            {
                Cln += "SM.Name as Manager,SM.Code as ManagerCode, ";
                strOthUDFCols = strOthUDFCols + "Left Join Staff SM on C.ManagerID = SM.ID ";
            }
            if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
            {
                Cln += "S.Name as LeadStaff,S.Code as LeadStaffCode, ";
                strOthUDFCols = strOthUDFCols + "Left Join Staff S on C.LeadStaffID = S.ID ";
            }
            if (arrColumns.IndexOf("ClientStatus") >= 0)
            {
                // Reads SC, whose join is added unconditionally once the list is complete.
                Cln += "SC.Description as ClientStatus, ";
            }
            if (arrColumns.IndexOf("CategoriesDesc") >= 0)
            {
                Cln += "C.CategoriesDesc, ";
            }
            if (arrColumns.IndexOf("RegNo_NI_LLPRegNo_UTR") >= 0)
            {
                Cln += "C.RegNo_NI_LLPRegNo_UTR, ";
            }
            if (arrColumns.IndexOf("CTRef_UTR") >= 0)
            {
                Cln += "C.CTRef_UTR, ";
            }
            if (arrColumns.IndexOf("VATNumber") >= 0)
            {
                Cln += "C.VATNumber, ";
            }
            if (arrColumns.IndexOf("PayeRef") >= 0)
            {
                Cln += "C.PayeRef, ";
            }
            if (arrColumns.IndexOf("Unallocated") >= 0)
            {
                Cln += "C.Unallocated, ";
            }
            if (arrColumns.IndexOf("Current") >= 0)
            {
                // Current is bracketed because CURRENT is a reserved word in T-SQL.
                Cln += "C.CurrentBal as [Current], ";
            }
            // The four ageing columns map in turn to the 30, 60, 90 and 120 day balances.
            if (arrColumns.IndexOf("Ageing1") >= 0)
            {
                Cln += "C.Aged30Days as Ageing1, ";
            }
            if (arrColumns.IndexOf("Ageing2") >= 0)
            {
                Cln += "C.Aged60Days as Ageing2, ";
            }
            if (arrColumns.IndexOf("Ageing3") >= 0)
            {
                Cln += "C.Aged90Days as Ageing3, ";
            }
            if (arrColumns.IndexOf("Ageing4") >= 0)
            {
                Cln += "C.Aged120Days as Ageing4, ";
            }
            if (arrColumns.IndexOf("LastBillDate") >= 0)
            {
                Cln += "C.LastBillDate, ";
            }
            if (arrColumns.IndexOf("LastBillAmount") >= 0)
            {
                Cln += "C.LastBillAmount, ";
            }
            // Either the code or the name brings both columns from the one CostCentre join.
            if (arrColumns.IndexOf("CCCode") >= 0 || arrColumns.IndexOf("CCName") >= 0)
            {
                Cln += "CC.Code as CCCode, CC.Description as CCName,";
                strOthUDFCols += "Left Join CostCentre CC on C.CostCentreID = CC.ID ";
            }

            // Trimming first removes any trailing space, so the cut always drops the final comma.
            // For example, '... C.Phone1, ' becomes '... C.Phone1,' and then '... C.Phone1'. With
            // no extra columns, the cut drops the comma after Entity.
            Cln = Cln.Trim();
            Cln = Cln.Substring(0, Cln.Length - 1);
            // The ClientStatus join is always present because both the ClientStatus column and the
            // closed-client test read SC.
            strOthUDFCols = strOthUDFCols + " Left Join ClientStatus SC on C.StatusID = SC.ID ";
            strSQL = "";

            // Joins in strOthUDFCols come before the Address join. Each join refers only to C or
            // to an alias joined earlier in the text.
            strSQL = Cln + " From Client C " + strOthUDFCols + strTablesSQL;

            // C.ID <> 0 opens the WHERE clause so every later condition can start with AND. It
            // also excludes a client row whose ID is 0.
            strSQL = strSQL + " Where C.ID <>0 ";
            // With intFilterID zero or less, no access filter is applied. An access name not
            // listed below adds no condition, though @FilterID is still bound.
            if (intFilterID > 0)
            {
                if (strAccess == "Staffwise")
                    strSQL = strSQL + " AND C.LeadStaffID = @FilterID ";
                else if (strAccess == "Managerwise")
                    strSQL = strSQL + " AND C.ManagerID = @FilterID ";
                else if (strAccess == "Deptwise")
                    strSQL = strSQL + " AND C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                else if (strAccess == "Partnerwise")
                    strSQL = strSQL + " AND C.PartnerID = @FilterID ";
                else if (strAccess == "Officewise")
                    strSQL = strSQL + " AND C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                // The client-type test is added the same way in both branches, and boolClientType
                // records that @ClientType must be bound.
                if (strType != "")
                {
                    strSQL = strSQL + "And C.ClientType = @ClientType ";
                    boolClientType = true;
                }
            }
            else
            {
                if (strType != "")
                {
                    strSQL = strSQL + "And C.ClientType = @ClientType ";
                    boolClientType = true;
                }
            }

            // Clients with no status row have a NULL description and are kept by the IS NULL
            // branch.
            if (GetHideClosedClients() == "Yes")
                strSQL = strSQL + "AND (SC.Description <> 'Closed' OR SC.Description IS NULL)";

            strSQL = strSQL + "Order By C.CODE";

            // The connection is closed before Fill. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again when done.
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            sqlAdap.SelectCommand = new SqlCommand(strSQL, sqlConn);
            if (intFilterID > 0)
            {
                sqlAdap.SelectCommand.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                sqlAdap.SelectCommand.Parameters["@FilterID"].Value = intFilterID;
            }
            if (boolClientType == true)
            {
                // The type is passed as a VarChar parameter, so its text never becomes part of the
                // SQL.
                sqlAdap.SelectCommand.Parameters.Add(new SqlParameter("@ClientType", SqlDbType.VarChar));
                sqlAdap.SelectCommand.Parameters["@ClientType"].Value = strType;
            }
            try
            {
                // Allows the query up to 300 seconds before it times out.
                sqlAdap.SelectCommand.CommandTimeout = 300;
                sqlAdap.Fill(dtblResult);
            }
            catch (SqlException sqlerr)
            {
                // Only SqlException is caught here; any other exception leaves the method after
                // the finally block.
                ErrorMsg = sqlerr.Message.ToString();
            }
            finally
            {
                // Runs on success and on failure, leaving the shared connection closed.
                sqlConn.Close();
                sqlAdap.Dispose();
            }
            return dtblResult;
        }

        /// <summary>
        /// Returns every client that passes the filters, with one fixed set of columns, into a
        /// table built here. Its column names and types differ from the query: Addr1 becomes
        /// Address, OfficeDesc becomes Office and so on; balances become doubles, and YearEnd and
        /// ARDate become day-and-month labels. On a SqlException it returns null.
        /// </summary>
        public DataTable FetchGridData1(string strType, string strAccess, int intFilterID)
        {
            DataTable dtblResult = new DataTable();
            // Per-row text for the three date columns. The try blocks in the loop set each one
            // again on every row.
            string strTakeonDate = null;
            string strYearEnd = null;
            string strArDate = null;
            // Records that @ClientType appears in the text and must be bound.
            bool boolClientType = false;

            // All joins are always present. Unlike FetchGridData, there is no WHERE C.ID <> 0 to
            // start from, so the filter code below chooses between Where and And.
            strSQL = "SELECT C.ID, C.RefID, C.AddrID1, C.Code, BN.Name, C.ClientType, C.FileAs, " +
                    "PN.Name as ParentName, C.OtherRef, NCON1.Name as Contact1, C.TakeOnDate, C.BusinessTypeID, " +
                    "C.YearEnd, C.ARDate, C.FeesBalance, C.WIPBalance, ET.Description as EntityType, " +
                    "LTRIM(RTRIM(A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 + ' ' + A.Addr14)) as Addr1, " +
                    "A.City1, A.County1, A.PostCode1, A.Country1, C.Phone1, C.Mobile1, C.Fax, C.SkypeID, " +
                    "C.Email1, BT.Description as BusinessType, O.Description as OfficeDesc, " +
                    "SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, " +
                    "SC.Description as ClientStatus " +
                    "from Client C Left Join Name BN on C.NameID = BN.ID " +
                    "Left Join Contact CON1 on C.Contact1ID = CON1.ID " +
                    "Left Join Name NCON1 on CON1.NameID = NCON1.ID " +
                    "Left Join EntityType ET on C.EntityTypeID = ET.ID " +
                    "Left Join Client CP on C.ParentID = CP.ID " +
                    "Left Join Name PN on CP.NameID = PN.ID " +
                    "Left Join Address A on C.AddrID1 = A.ID " +
                    "Left Join BusinessType BT on C.BusinessTypeID = BT.ID  " +
                    "Left Join Office O on C.OfficeID = O.ID   " +
                    "Left Join Staff SP on C.PartnerID = SP.ID  " +
                    "Left Join Department D on C.DeptID = D.ID  " +
                    "Left Join Staff SM on C.ManagerID = SM.ID  " +
                    "Left Join ClientStatus SC on C.StatusID = SC.ID ";

            // This filter starts the WHERE clause itself. Department and office access go
            // through the staff member's own DeptID or OfficeID, as in FetchGridData.
            if (intFilterID > 0)
            {
                // Each access name opens the clause with its own Where.
                if (strAccess == "Staffwise")
                    strSQL = strSQL + "Where C.LeadStaffID = @FilterID ";
                else if (strAccess == "Managerwise")
                    strSQL = strSQL + "Where C.ManagerID = @FilterID ";
                else if (strAccess == "Deptwise")
                    strSQL = strSQL + "Where C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                else if (strAccess == "Partnerwise")
                    strSQL = strSQL + "Where C.PartnerID = @FilterID ";
                else if (strAccess == "Officewise")
                    strSQL = strSQL + "Where C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                if (strType != "")
                {
                    // If an access filter already opened the clause, the type test joins it with
                    // And. For example, Staffwise gives 'Where C.LeadStaffID = @FilterID And
                    // C.ClientType = @ClientType'.
                    strSQL = strSQL + (strSQL.Contains("Where ") ? "And" : "Where") + " C.ClientType = @ClientType ";
                    boolClientType = true;
                }
            }
            else
            {
                if (strType != "")
                {
                    strSQL = strSQL + "Where C.ClientType = @ClientType ";
                    boolClientType = true;
                }
            }

            // With an access value not listed above, or with no filter and no type, no WHERE has
            // been written yet, so the type or closed test opens it.
            if (GetHideClosedClients() == "Yes")
                strSQL = strSQL + (strSQL.Contains("Where ") ? "AND" : "Where") + " SC.Description <> 'Closed' ";

            // Unlike FetchGridData, the closed test here has no IS NULL branch. So when it
            // applies, clients with no status row are dropped too, because a NULL description
            // fails the comparison.
            strSQL = strSQL + "Order By C.CODE";

            try
            {
                // sqlComm is a shared field, replaced on each call. Its connection is closed if
                // open, the parameters are bound, and then it is opened again.
                sqlComm = new SqlCommand(strSQL, sqlConn);
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    sqlComm.Connection.Close();
                }

                if (intFilterID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                    sqlComm.Parameters["@FilterID"].Value = intFilterID;
                }
                if (boolClientType == true)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ClientType", SqlDbType.VarChar));
                    sqlComm.Parameters["@ClientType"].Value = strType ?? "";
                }

                sqlComm.Connection.Open();
                // oReader is also a shared field and holds the open reader until the loop ends.
                oReader = sqlComm.ExecuteReader();

                // The table is built by hand. The values added for each row must follow this
                // column order exactly, because Rows.Add fills cells by position.
                dtblResult.Columns.Add("ID", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("RefID", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("AddrID", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Code", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Name", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("FileAs", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Address", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("City1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("County1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Phone1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Contact1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("EntityType", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("ClientType", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("ParentName", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("OtherRef", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("PostCode1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Country1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Mobile1", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Fax", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("SkypeID", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Email1", System.Type.GetType("System.String"));
                // TakeOnDate is typed DateTime, while YearEnd and ARDate stay text because they
                // are turned into day-and-month labels.
                dtblResult.Columns.Add("TakeOnDate", System.Type.GetType("System.DateTime"));
                dtblResult.Columns.Add("BusinessType", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("YearEnd", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("ARDate", System.Type.GetType("System.String"));
                // Both balances are stored as doubles produced by ConvertString.
                dtblResult.Columns.Add("FeesBalance", System.Type.GetType("System.Double"));
                dtblResult.Columns.Add("WIPBalance", System.Type.GetType("System.Double"));
                dtblResult.Columns.Add("Office", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Partner", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Department", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("Manager", System.Type.GetType("System.String"));
                dtblResult.Columns.Add("ClientStatus", System.Type.GetType("System.String"));
                double dblWip, dblFees;
                string strAdd1 = "";
                while (oReader.Read())
                {
                    // A NULL balance reads as an empty string, which ConvertString turns into 0.
                    dblWip = ConvertString(oReader["WIPBalance"].ToString());
                    dblFees = ConvertString(oReader["FeesBalance"].ToString());
                    try
                    {
                        // A NULL date makes Convert.ToDateTime throw, and the catch stores null so
                        // the cell stays empty. Otherwise the DateTime column converts the text
                        // back when the row is added.
                        strTakeonDate = Convert.ToDateTime(oReader["TakeOnDate"]).ToString();
                    }
                    catch
                    {
                        strTakeonDate = null;
                    }
                    try
                    {
                        strYearEnd = Convert.ToDateTime(oReader["YearEnd"]).ToString();
                        // dtYearEnd is a field, so after the loop it holds the YearEnd of the last
                        // row that had a readable one.
                        dtYearEnd = Convert.ToDateTime(oReader["YearEnd"]);
                        string strMonthName = GetMonthName(dtYearEnd.Month);
                        string strDay = dtYearEnd.Day.ToString();
                        // The suffix comes from the last digit of the day: 1 gives st, 2 gives nd,
                        // 3 gives rd, and anything else gives th, each followed by a space. A year
                        // end of 30 June gives '30th ' followed by whatever GetMonthName returns
                        // for 6.
                        if (strDay.Trim().EndsWith("1"))
                            strDay = strDay + "st ";
                        else if (strDay.Trim().EndsWith("2"))
                            strDay = strDay + "nd ";
                        else if (strDay.Trim().EndsWith("3"))
                            strDay = strDay + "rd ";
                        else strDay = strDay + "th ";
                        // Replaces the earlier ToString value, so only the day-and-month label
                        // reaches the table and the year is dropped.
                        strYearEnd = strDay + strMonthName;

                    }
                    catch
                    {
                        strYearEnd = null;
                    }
                    try
                    {
                        strArDate = Convert.ToDateTime(oReader["ARDate"]).ToString();
                        // Same treatment as YearEnd. dtARDate is likewise a field left holding the
                        // last readable value.
                        dtARDate = Convert.ToDateTime(oReader["ARDate"]);
                        string strMonthName = GetMonthName(dtARDate.Month);
                        string strDay = dtARDate.Day.ToString();
                        if (strDay.Trim().EndsWith("1"))
                            strDay = strDay + "st ";
                        else if (strDay.Trim().EndsWith("2"))
                            strDay = strDay + "nd ";
                        else if (strDay.Trim().EndsWith("3"))
                            strDay = strDay + "rd ";
                        else strDay = strDay + "th ";
                        // Only the day-and-month label is kept for ARDate.
                        strArDate = strDay + strMonthName;
                    }
                    catch
                    {
                        strArDate = null;
                    }
                    // Addr1 is the trimmed address text built by the query; it is trimmed again
                    // when added to the row.
                    strAdd1 = oReader["Addr1"].ToString().Trim();

                    // Reader columns are looked up by name. SqlDataReader falls back to a
                    // case-insensitive match, so postCode1 and EMail1 find PostCode1 and Email1.
                    dtblResult.Rows.Add(new object[] { oReader["ID"].ToString(),
                        oReader["RefID"].ToString(),
                        oReader["AddrID1"].ToString(),
                        oReader["Code"].ToString(),
                        oReader["Name"].ToString(),
                        oReader["FileAs"].ToString(),
                        strAdd1.Trim(),
                        oReader["City1"].ToString(),
                        oReader["County1"].ToString(),
                        oReader["Phone1"].ToString(),
                        oReader["Contact1"].ToString(),
                        oReader["EntityType"].ToString(),
                        oReader["ClientType"].ToString(),
                        oReader["ParentName"].ToString(),
                        oReader["OtherRef"].ToString(),
                        oReader["postCode1"].ToString(),
                        oReader["Country1"].ToString(),
                        oReader["Mobile1"].ToString(),
                        oReader["Fax"].ToString(),
                        oReader["SkypeID"].ToString(),
                        oReader["EMail1"].ToString(),
                        strTakeonDate,
                        oReader["BusinessType"].ToString(),
                        strYearEnd,
                        strArDate,
                        dblFees,
                        dblWip,
                        oReader["OfficeDesc"].ToString(),
                        oReader["PartnerName"].ToString(),
                        oReader["DeptDesc"].ToString(),
                        oReader["ManagerName"].ToString(),
                        oReader["ClientStatus"].ToString()});
                }
                // Cleanup on the success path: close the reader first, then the shared connection.
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (SqlException sqlerr)
            {
                // On a SqlException the message goes to ErrorMsg and null is returned, unlike
                // FetchGridData, which returns its table. Only SqlException is handled here.
                ErrorMsg = sqlerr.Message.ToString();
                sqlConn.Close();
                sqlComm.Dispose();
                return null;
            }
            return dtblResult;
        }

        /// <summary>
        /// Returns every job with a client ID above zero and a non-null code, ordered by client ID.
        /// Category, office, partner, department and manager are looked up through left joins and
        /// given Job-prefixed column names. There is no try block, so any exception reaches the
        /// caller.
        /// </summary>
        public DataTable FetchJobData()
        {
            DataTable dtblResult = new DataTable();
            strSQL = "SELECT J.ID, J.CLIENTID, J.ADDRID1, " +
                    "J.CODE, J.NAME, JC.Description as CATEGORYDESC, " +
                    "O.Description as OFFICEDESC, " +
                    "SP.Name as PARTNERNAME, D.Description as DEPTDESC, " +
                    "SM.Name as MANAGERNAME " +
                    "FROM Job J Left Join JobCategory JC on J.CategoryID = JC.ID " +
                    "Left Join Office O on J.OfficeID = O.ID " +
                    "Left Join Staff SP on J.PartnerID = SP.ID " +
                    "Left Join Department D on J.DeptID = D.ID " +
                    "Left Join Staff SM on J.ManagerID = SM.ID " +
                    "WHERE J.CLIENTID > 0 AND J.CODE IS NOT NULL " +
                    "ORDER BY J.CLIENTID";
            // Reuses the shared sqlComm and sqlConn. The connection is closed if open, then opened
            // fresh for the reader.
            sqlComm = new SqlCommand(strSQL, sqlConn);
            if (sqlComm.Connection.State != ConnectionState.Closed)
            {
                sqlComm.Connection.Close();
            }
            sqlComm.Connection.Open();
            oReader = sqlComm.ExecuteReader();

            // Values added for each row below must follow this column order, because Rows.Add
            // fills cells by position.
            dtblResult.Columns.Add("ID", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("ADDRID", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobCode", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobName", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobCategory", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobOffice", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobPartner", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobDepartment", System.Type.GetType("System.String"));
            dtblResult.Columns.Add("JobManager", System.Type.GetType("System.String"));

            while (oReader.Read())
            {
                // Names such as ClientID and AddrID1 are matched to the query's upper-case aliases
                // by SqlDataReader's case-insensitive fallback lookup.
                dtblResult.Rows.Add(new object[] {oReader["ID"].ToString(),
                                                        oReader["ClientID"].ToString(),
                                                        oReader["AddrID1"].ToString(),
                                                        oReader["Code"].ToString(),
                                                        oReader["Name"].ToString(),
                                                        oReader["CategoryDesc"].ToString(),
                                                        oReader["OfficeDesc"].ToString(),
                                                        oReader["PartnerName"].ToString(),
                                                        oReader["DeptDesc"].ToString(),
                                                        oReader["ManagerName"].ToString()});
            }
            // Closes the reader before the connection it reads from.
            oReader.Close();
            sqlComm.Connection.Close();
            sqlComm.Dispose();
            return dtblResult;
        }

        private double ConvertString(string strValue)
        {
            strValue.Trim();
            double dblResult = 0;
            if (strValue.Length > 0)
            {
                dblResult = Convert.ToDouble(strValue);
            }
            return dblResult;
        }
        #endregion
    }
}
