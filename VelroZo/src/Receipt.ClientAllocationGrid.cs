/*
 * Builds the rows for a receipt allocation grid from WIP transactions.
 * FetchClientBasedAllocRecords picks one of five SQL variants: a new receipt or an existing one, a
 * client or a parent client, and with or without a cost centre filter. It loads the summed totals
 * of each transaction into a DataTable with fixed columns. FetchClientBasedAllocGridData reruns
 * that fetch on a command bound to the class connection and recomputes each row's allocated,
 * unallocated, this-receipt and discount figures through helper queries on the same command
 * object. It then fills a zero conversion rate and re-adds only the rows that pass its filters. A
 * SqlException during the fetch sets strErrMsg and yields null, which the grid method returns as
 * is.
 */
namespace VelroZo
{
    #region "Using"

    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;
    #endregion

    public partial class Receipt
    {
        #region "Receipt :GridFunctions"

        /*Function to fetch all Unallocated Invoice Line for the selected client 
         * (plus all related clients) in a datatable*/
        public System.Data.DataTable FetchClientBasedAllocRecords(System.Data.SqlClient.SqlCommand objSQlComm, int intClient,
            int intReceiptID, bool IsDraftBill, bool TransactionThisClient, int intCostID)
        {
            // The wait cursor set here is put back to the default cursor both after the rows are
            // read and in the SqlException handler.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The caller supplies the command, so any parameters from an earlier query are dropped
            // and only the ones added below go with this statement.
            objSQlComm.Parameters.Clear();		//Clear the parameter collection 
            System.Data.DataTable objDataTable = new System.Data.DataTable();		//create a grid for the time group records
            string strSql = "";
            // A zero receipt ID takes one of four queries, chosen by the cost centre filter and by
            // matching ClientID or ParentClientID. Any other receipt ID takes a single
            // parent-client query that also returns amounts already allocated.
            if (intReceiptID == 0)
            {
                if (intCostID != 0)
                {
                    if (TransactionThisClient)
                    {
                        // Each result row is one transaction total, grouped by journal and
                        // document. Unallocated is the gross sum minus the allocated sum, and
                        // AllocAmount is a constant 0 because a new receipt has allocated nothing
                        // yet. The left join keeps WIP lines whose job has no status row, since a
                        // null Description passes the IS NULL test.
                        strSql = "Select W.JournalID,W.TRANDATE,N.Name,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, W.ClientID, 0 AS AllocAmount ";
                        // SignedOff is added to both the select list and the GROUP BY, because a
                        // non-aggregated selected column must be grouped.
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "FROM WIP W Inner Join Client C on C.ID=W.ClientID Inner join Name N on C.NameID=N.ID   ";
                        strSql += "Inner Join Job J on W.JobID = J.ID ";
                        strSql += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                        strSql += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                        strSql += "group by W.JournalID,N.Name ,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE, W.ClientID ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        // Bills and fees journals with subtype Bills Raised stay only while the
                        // absolute allocated sum is below the absolute gross. For example, gross
                        // 500 with 200 allocated stays, but with 500 allocated it drops. Because
                        // AND binds tighter than OR, the trailing allocation test pairs only with
                        // the receipt branch, which needs a negative gross total.
                        strSql += "HAVING ((W.TRANTYPE IN ('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        strSql += "AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT))) ";
                        strSql += " OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
                        // These filters sit after the outer bracket, so they apply to both HAVING
                        // branches. They can live in HAVING because ClientID is a grouped column.
                        strSql += "AND W.ClientID =@ClientID AND W.CostCentreID=@CostCentreID ";
                        // For draft bills, rows are kept when SignedOff is Yes, null or empty, and
                        // fees journals are kept whatever their sign-off.
                        if (IsDraftBill) strSql += "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                    }
                    else
                    {
                        // This is the same query keyed on ParentClientID, so rows from every
                        // client with that parent are summed per transaction. The joined Name is
                        // the parent client's name.
                        strSql = "Select W.JournalID,W.TRANDATE,N.Name,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, W.ParentCLientID, 0 AS AllocAmount ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID ";
                        strSql += "Inner Join Job J on W.JobID = J.ID ";
                        strSql += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                        strSql += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                        strSql += "group by W.JournalID,N.Name ,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE, W.ParentClientID ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "HAVING ((W.TRANTYPE IN ('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        strSql += "AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT))) ";
                        strSql += " OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
                        // The parameter name here must match the one added in the else branch
                        // below, since a single @ParentCLIENTID value serves both this query and
                        // the receipt query.
                        strSql += "AND W.ParentCLIENTID =@ParentCLIENTID AND W.CostCentreID=@CostCentreID ";
                        if (IsDraftBill) strSql += "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                    }
                }
                else
                {
                    // Without a cost centre, the two queries are the same as above except that
                    // CostCentreID is not filtered and no @CostCentreID parameter is added.
                    if (TransactionThisClient)
                    {
                        strSql = "Select W.JournalID,W.TRANDATE,N.Name,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, W.ClientID, 0 AS AllocAmount ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "FROM WIP W Inner Join Client C on C.ID=W.ClientID Inner join Name N on C.NameID=N.ID  ";
                        strSql += "Inner Join Job J on W.JobID = J.ID ";
                        strSql += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                        strSql += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                        strSql += "group by W.JournalID,N.Name ,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE, W.ClientID ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "HAVING ((W.TRANTYPE IN ('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        strSql += "AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT))) ";
                        strSql += " OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
                        strSql += "AND W.ClientID = @ClientID ";
                        if (IsDraftBill) strSql += "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                    }
                    else
                    {
                        strSql = "Select W.JournalID,W.TRANDATE,N.Name,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, W.ParentCLientID, 0 AS AllocAmount ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID ";
                        strSql += "Inner Join Job J on W.JobID = J.ID ";
                        strSql += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
                        strSql += " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL) ";
                        strSql += "group by W.JournalID,N.Name ,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE, W.ParentClientID ";
                        if (IsDraftBill) strSql += ",W.SignedOff ";
                        strSql += "HAVING ((W.TRANTYPE IN ('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        strSql += "AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT))) ";
                        strSql += " OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
                        strSql += "AND W.ParentCLIENTID = @ParentCLIENTID ";
                        if (IsDraftBill) strSql += "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                    }
                }
            }
            else
            {
                // For an existing receipt, DiscAmount sums AllocDisc and AllocAmount is the
                // allocated sum minus that discount. For example, 300 allocated with 20 of
                // discount gives 280.
                strSql = "Select W.JournalID,W.TRANDATE,N.Name,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.AllocDisc) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, W.ParentCLientID, (Sum(W.ALLOCAMOUNT)-Sum(W.AllocDisc)) AS AllocAmount ";
                if (IsDraftBill) strSql += ",W.SignedOff ";
                // This variant has no Job or JobStatus join, so transactions on closed jobs are
                // not excluded here.
                strSql += "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID group by W.JournalID,N.Name ,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE, W.ParentClientID  ";
                if (IsDraftBill) strSql += ",W.SignedOff ";
                // The bill branch has no allocation test, and the receipt branch uses <=, so fully
                // allocated items remain in the result.
                strSql += "HAVING ((W.TRANTYPE IN('Bill', 'Fees Journal') ";
                strSql += "AND W.TRANSUBTYPE = 'Bills Raised') OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) <= Sum(ABS(W.GROSSAMOUNT))) ";
                strSql += "AND W.ParentCLIENTID = @ParentCLIENTID ";
                if (IsDraftBill) strSql += "AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
            }
            // The ordering is appended after whichever variant was built, so every query returns
            // rows by transaction date, then journal.
            strSql += "Order By W.TranDate,W.JournalID ";
            objSQlComm.CommandText = strSql;
            // Parameters must match the query chosen above: the cost centre only when filtered,
            // and either the client or the parent client depending on TransactionThisClient,
            // except that editing a receipt always uses the parent client.
            if (intCostID != 0)
            {
                //Add parameters to the comman collection.
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@CostCentreID"].Value = intCostID;
            }
            if (TransactionThisClient && intReceiptID == 0)
            {
                //Add parameters to the comman collection.
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@ClientID"].Value = intClient;
            }
            else
            {
                //Add parameters to the comman collection.
                objSQlComm.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentCLIENTID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@ParentCLIENTID"].Value = intClient;
            }

            // The reader is declared outside the try so the SqlException handler can close it if
            // it was opened.
            System.Data.SqlClient.SqlDataReader objSQLReader = null;
            try
            {
                // The connection is opened only when closed and is not closed here, so callers
                // that pass an open connection keep it open.
                if (objSQlComm.Connection.State == System.Data.ConnectionState.Closed)
                {
                    objSQlComm.Connection.Open();
                }
                objSQLReader = objSQlComm.ExecuteReader();
                // Rows.Add below passes values by position, so the order of these columns must
                // match that object array. INVNO is filled from the journal ID, and the grid
                // method uses it as the key for its per-transaction lookups.
                objDataTable.Columns.Add("JOURNALID", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("TRANDATE", System.Type.GetType("System.DateTime"));
                objDataTable.Columns.Add("CLIENT", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("REFNO", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("INVNO", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("CONVERSIONRATE", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("GROSSAMOUNTFOREIGN", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("ALLOCAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("UNALLOCATED", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("THISALLOC", System.Type.GetType("System.Double"));
                while (objSQLReader.Read())
                {
                    // Convert.ToDateTime on a null string gives DateTime.MinValue, which stays as
                    // the date when TRANDATE is empty.
                    System.DateTime dtTrandate = Convert.ToDateTime((string)null);
                    // A DBNull column turns into an empty string through ToString, so each of
                    // these length or empty checks keeps the zero or blank default for null
                    // columns.
                    if (objSQLReader["TRANDATE"].ToString().Length > 0)
                        dtTrandate = Convert.ToDateTime(objSQLReader["TRANDATE"].ToString());

                    double dblAllocAmount = 0;
                    if (objSQLReader["AllocAmount"].ToString() != "")
                        dblAllocAmount = SetDoubleValue(objSQLReader["AllocAmount"].ToString());

                    double dblDiscAmount = 0;
                    if (objSQLReader["DiscAmount"].ToString() != "")
                        dblDiscAmount = SetDoubleValue(objSQLReader["DiscAmount"].ToString());

                    int intJournal = 0;
                    if (objSQLReader["JournalID"].ToString() != "")
                        intJournal = SetIntegerValue(objSQLReader["JournalID"].ToString());

                    double dblUnAlloc = 0;
                    if (objSQLReader["Unallocated"].ToString() != "")
                        dblUnAlloc = SetDoubleValue(objSQLReader["Unallocated"].ToString());

                    string strClient = "";
                    if (objSQLReader["Name"].ToString() != "")
                        strClient = objSQLReader["Name"].ToString().Trim();

                    // Reader lookup by name falls back to a case-insensitive match. ALLOCAMOUNT
                    // therefore reads the AllocAmount alias, the same value that fills THISALLOC.
                    // GROSSAMOUNT and GROSSAMOUNTFOREIGN read the GrossAmount and
                    // GrossAmountForeign aliases.
                    objDataTable.Rows.Add(new object[]{objSQLReader["JOURNALID"].ToString(), dtTrandate,strClient,
                                                             objSQLReader["DOCNO"].ToString(), objSQLReader["REFNO"].ToString(),
                                                             intJournal.ToString(),objSQLReader["TRANTYPE"].ToString(),
                                                             objSQLReader["TRANSUBTYPE"].ToString(),SetDoubleValue(objSQLReader["CONVERSIONRATE"].ToString()),
                                                             SetDoubleValue(objSQLReader["GROSSAMOUNT"].ToString()),
                                                             SetDoubleValue(objSQLReader["GROSSAMOUNTFOREIGN"].ToString()),
                                                             SetDoubleValue(objSQLReader["ALLOCAMOUNT"].ToString()),
                                                             dblUnAlloc,dblDiscAmount,dblAllocAmount});
                }
                // The reader is closed before returning so the connection is free for the helper
                // queries the grid method runs on the same command.
                objSQLReader.Close();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return objDataTable;
            }
            catch (System.Data.SqlClient.SqlException objErr)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                // The message is kept in strErrMsg for the caller, and null signals the failure
                // instead of an empty table.
                strErrMsg = objErr.Message;
                if (objSQLReader != null)
                    objSQLReader.Close();
                return null;
            }
        }

        /// <summary>
        /// Fetches the raw rows, then replaces their allocation figures per transaction and keeps
        /// only the rows the receipt grid should offer. A null fetch result is passed back
        /// unchanged.
        /// </summary>
        public System.Data.DataTable FetchClientBasedAllocGridData(int intClient, string strClient,
            int intReceiptID, bool IsDraftBill, bool TransactionThisClient, int intCostID, bool boolActiveJobOnly)
        {
            //Declare a sql command
            System.Data.SqlClient.SqlCommand objSQlComm = new System.Data.SqlClient.SqlCommand();

            //Initialise the command
            objSQlComm.Connection = this.Connection;
            //Create a data grid
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            //Get All the time entries
            objDataTable = FetchClientBasedAllocRecords(objSQlComm, intClient, strClient, intReceiptID, IsDraftBill, TransactionThisClient, intCostID);

            // Rows are rewritten only when the fetch succeeded and found something. Otherwise the
            // null or empty table is returned directly.
            if (objDataTable != null && objDataTable.Rows.Count > 0)
            {
                //Create a temp data table
                DataTable objTempTable = new DataTable("TEMPTABLE");
                // Copy keeps both schema and rows. Clearing the original leaves its columns in
                // place, so filtered rows can be re-added in the same layout.
                objTempTable = objDataTable.Copy();
                objDataTable.Rows.Clear();
                string strPurpose = "";
                foreach (DataRow dr in objTempTable.Rows)
                {
                    // Debit is the absolute gross, so a negative receipt and a positive bill of
                    // the same size are treated alike below.
                    double Debit;
                    Debit = Math.Abs(SetDoubleValue(dr["GROSSAMOUNT"].ToString()));
                    double dblClientAlloc = 0;
                    double dblClientAllocThis = 0;
                    double dblOtherDisc = 0;
                    double dblThisAllo = SetDoubleValue(dr["THISALLOC"].ToString());
                    double dblDiscRecord = SetDoubleValue(dr["DISCOUNT"].ToString());
                    // On negative-gross rows the this-receipt amount is made positive to match the
                    // absolute Debit.
                    if (SetDoubleValue(dr["GROSSAMOUNT"].ToString()) < 0)
                        dblThisAllo = Math.Abs(dblThisAllo);
                    if (SetIntegerValue(dr["INVNO"].ToString()) != 0)
                    {
                        // With a nonzero journal ID, the totals come from helper lookups. For
                        // example, Debit 1000, client total 600, this allocation 100 and discount
                        // 20 give ALLOCAMOUNT 480 and UNALLOCATED 400.
                        dblClientAlloc = GetTotalAllocAmount(objSQlComm, SetIntegerValue(dr["INVNO"].ToString()), boolActiveJobOnly);
                        dr["ALLOCAMOUNT"] = (dblClientAlloc - (dblThisAllo + dblDiscRecord));
                        dr["UNALLOCATED"] = Debit - dblClientAlloc;
                        dblClientAllocThis = GetTotalAllocAmountByReceipt(objSQlComm, SetIntegerValue(dr["INVNO"].ToString()),
                            intReceiptID, boolActiveJobOnly);
                        dr["THISALLOC"] = dblClientAllocThis;
                        // The discount is replaced only when an existing receipt is being edited.
                        // For a new receipt the fetched DiscAmount stays.
                        if (intReceiptID > 0)
                        {
                            dblOtherDisc = GetTotalDiscAmountByReceipt(objSQlComm, SetIntegerValue(dr["INVNO"].ToString()),
                                intReceiptID, boolActiveJobOnly);
                            dr["DISCOUNT"] = dblOtherDisc;
                        }
                    }
                    else
                    {
                        // With a zero journal ID, the row's own fetched figures are used. For
                        // example, an allocated amount of -300 counts as 300.
                        dblClientAlloc = Math.Abs(SetDoubleValue(dr["ALLOCAMOUNT"].ToString()));
                        dr["ALLOCAMOUNT"] = dblClientAlloc - (dblThisAllo + dblDiscRecord);
                        dr["UNALLOCATED"] = Math.Abs(Debit) - Math.Abs(dblClientAlloc);
                    }
                    // For a new receipt, UNALLOCATED is recomputed to also subtract the discount,
                    // replacing the value set above. For example, Debit 1000, allocated 600 and
                    // discount 50 leave 350.
                    if (intReceiptID == 0)
                    {
                        dr["DISCOUNT"] = dr["DISCOUNT"];
                        dr["UNALLOCATED"] = Debit - dblClientAlloc - SetDoubleValue(dr["DISCOUNT"]);
                    }

                    //Exchange rate
                    double dblRate = SetDoubleValue(dr["CONVERSIONRATE"].ToString());
                    // A zero rate is replaced by the rate looked up for the currency of intClient
                    // on the transaction date. intClient is passed as given, even when it holds a
                    // parent client ID.
                    if (dblRate == 0)
                    {
                        DateTime dtTransDate = Convert.ToDateTime(dr["TRANDATE"].ToString());
                        int intCurrency = ClientCurrencyID(intClient);
                        dr["CONVERSIONRATE"] = GetCurrencyRate(intCurrency, dtTransDate);
                    }
                    else
                    {
                        dr["CONVERSIONRATE"] = dr["CONVERSIONRATE"];
                    }
                    // --------------------------	 filtering the different cases    -----------------
                    if (Round(SetDoubleValue(dr["UNALLOCATED"].ToString()), 2) == 0)
                    {
                        if (Round(SetDoubleValue(dr["THISALLOC"].ToString()), 2) == 0 &&
                            Round(SetDoubleValue(dr["DISCOUNT"].ToString()), 2) == 0)
                        {
                            continue;
                        }
                    }
                    // A row whose rounded allocated amount equals its rounded signed gross is
                    // dropped.
                    if (Round(SetDoubleValue(dr["GROSSAMOUNT"].ToString()), 2) == Round(SetDoubleValue(dr["ALLOCAMOUNT"].ToString()), 2))
                        continue;
                    else
                    {
                        // The purpose is looked up per surviving row by journal ID. A row is kept
                        // when that purpose is one of the four listed values, or it is a positive
                        // bill, or it is a negative receipt. Every other row is left out.
                        strPurpose = GetPurpose(objSQlComm, SetIntegerValue(dr["JOURNALID"].ToString()));
                        if ((strPurpose == "Repayments") || (strPurpose == "Rounding Debit") || (strPurpose == "Op. Bal (Dr.)") || (strPurpose == "OpBal(Dr)NoVAT")
                            || (dr["TRANTYPE"].ToString() == "Bill" && SetDoubleValue(dr["GROSSAMOUNT"].ToString()) > 0)
                            || (dr["TRANTYPE"].ToString() == "Receipt" && SetDoubleValue(dr["GROSSAMOUNT"].ToString()) < 0))
                        {
                            // Amounts are re-added as absolute values, so the grid shows positive
                            // gross, foreign, allocated and unallocated figures whatever the
                            // transaction's sign.
                            objDataTable.Rows.Add(new object[]{dr["JOURNALID"],dr["TRANDATE"], dr["CLIENT"], dr["DOCNO"], 
                                dr["REFNO"],dr["INVNO"], dr["TRANTYPE"], dr["TRANSUBTYPE"], dr["CONVERSIONRATE"], 
                                Math.Abs(SetDoubleValue(dr["GROSSAMOUNT"])),
                                Math.Abs(SetDoubleValue(dr["GROSSAMOUNTFOREIGN"])), 
                                Math.Abs(SetDoubleValue(dr["ALLOCAMOUNT"])), 
                                Math.Abs(SetDoubleValue(dr["UNALLOCATED"])), dr["DISCOUNT"], dr["THISALLOC"]});
                        }
                    }


                }
            }
            // The table is null if the fetch failed, unchanged if it came back empty, and
            // otherwise holds only the rows that passed the filters above.
            return objDataTable;
        }
        #endregion

    }
}
