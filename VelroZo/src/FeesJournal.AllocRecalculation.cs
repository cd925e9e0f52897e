/*
 * Rebuilds the allocated-amount and discount columns of WIP and Journal rows from the Allocation
 * table, and also provides a few small lookups. RecalculateJournalAllocAmount runs on the shared
 * Connection inside SQLTran for one parent client, client and job. It zeros that job's WIP
 * allocation columns, sums Allocation rows per document into Temp_CAlloc, writes signed totals
 * back to WIP, and rolls WIP totals up to Journal through Temp_JRNAlloc. UpdateWIPAllocAmount and
 * UpdateJournalAllocAmount do the same work client-wide, each on its own connection with
 * client-suffixed temp tables, and the Journal pass then spreads Master Control totals over
 * Control rows. Those two set only rows that match an allocation, so other rows keep their earlier
 * values unless the Intial methods have zeroed them first.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class FeesJournal
    {
        /// <summary>
        /// Every statement is built by concatenating the integer IDs, so no quoting is involved,
        /// and the statements run in a fixed order because each one reads what an earlier one
        /// wrote. WIP updates filter by all three IDs, but the Journal roll-ups filter WIP only by
        /// parent client and client. A journal shared by several jobs of the client is therefore
        /// totalled from all of its WIP rows for that client.
        /// </summary>
        public void RecalculateJournalAllocAmount(int intPCID,int intCID,int intJID)
        {
          // Any failure, including a failed DROP after CREATE, is passed on to the caller, so it
          // can tell whether the recalculation completed. The temp tables may be left behind for the
          // next run's leading DROP to remove.
          try
          {
            // The command joins the caller's open Connection and SQLTran, so every statement below
            // commits or rolls back with the caller's work. SqlCommand will not run on a
            // connection that has a pending local transaction unless that transaction is set on
            // the command.
            SqlCommand cmd = new SqlCommand("",Connection);
            cmd.Transaction = SQLTran;
            cmd.Parameters.Clear();
            cmd.Parameters.Clear();

            // DoEvents lets the window repaint and handle input between the long statements; the
            // same call recurs below.
            Application.DoEvents();

            // Clears the allocation columns of every row of this job whose type is not Time,
            // Expense or Journal. Rows that match no allocation further down then end at zero
            // instead of keeping old totals.
            String strSQL = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
            strSQL = strSQL + "WHERE TranType NOT IN ('Time','Expense','Journal') ";
            strSQL = strSQL + "and ParentClientID=" + intPCID.ToString() + " and ClientID=" + intCID.ToString() + " and JobID=" + intJID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();


            Application.DoEvents();
			// The DROP fails when the table does not exist; that error is swallowed so the CREATE
			// below always starts from a fresh table.
			try{
              strSQL = "DROP TABLE Temp_JRNAlloc ";
              cmd.CommandText = strSQL;
              cmd.ExecuteNonQuery();
			}catch{}

            Application.DoEvents();
            strSQL = "CREATE TABLE Temp_JRNAlloc (JournalID int, Amount numeric(16,2), Discount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // First roll-up: sums the current WIP allocation columns per journal for bills, credit
            // notes and fees journals of subtype Bills Raised. The next insert does the same for
            // receipts, so one journal may get a row from each insert.
            strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal') ";
            strSQL = strSQL + "AND ParentClientID=" + intPCID.ToString() + " AND ClientID=" + intCID.ToString() + " ";
            strSQL = strSQL + "AND TranSubtype='Bills Raised' GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            Application.DoEvents();
            // The receipt insert has no subtype test, so receipts of every subtype are counted.
            strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Receipt') ";
            strSQL = strSQL + "AND ParentClientID=" + intPCID.ToString() + " AND ClientID=" + intCID.ToString() + " ";
            strSQL = strSQL + "GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            Application.DoEvents();
            // The derived table adds together a journal's rows from both inserts, e.g. 120 from
            // bills and 30 from receipts gives 150. Journals with no matching WIP row are not
            // updated.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = Temp_JRNAlloc.Amount,Journal.DiscAmount = Temp_JRNAlloc.Discount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_JRNAlloc GROUP BY JournalID) Temp_JRNAlloc ";
            strSQL = strSQL + "WHERE Journal.ID = Temp_JRNAlloc.JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "DROP TABLE Temp_JRNAlloc ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

		    // Swallowed for the same reason as the Temp_JRNAlloc drop: the table may not exist
		    // yet.
		    try{ 
  			    strSQL = "DROP TABLE Temp_CAlloc ";
			    cmd.CommandText = strSQL;
			    cmd.ExecuteNonQuery();
            }catch{}

            // Temp_CAlloc holds allocation totals per document ID, client and job. Amounts and
            // discounts are summed as absolute values, so the sign is reapplied from the WIP row
            // when the totals are written back.
            strSQL = "CREATE TABLE Temp_CAlloc (ID int, ClientID int, JobID int, Amount numeric(16,2), Discount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            
            // HAVING keeps the groups of this client across all of its jobs; the job filter is
            // applied only in the WIP updates. Example: allocations of -100 and 50 with a discount
            // of 5 on DocID 42 give one row for 42 with Amount 150 and Discount 5.
            strSQL = "INSERT INTO Temp_CAlloc SELECT DocID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
            strSQL = strSQL + "GROUP BY DocID, ClientID, JobID Having ClientID = " + intCID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            
            // If the same ID appears as both DocID and AdjID for this client and job, it has two
            // Temp_CAlloc rows. The updates below read their sum through strCAlloc.
            strSQL = "INSERT INTO Temp_CAlloc SELECT AdjID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
            strSQL = strSQL + "GROUP BY AdjID, ClientID, JobID Having ClientID = " + intCID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            string strCAlloc = "(SELECT ID, ClientID, JobID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_CAlloc GROUP BY ID, ClientID, JobID) Temp_CAlloc";
         
            Application.DoEvents();
            // Positive bills and fees journals of subtype Bills Raised get the allocated amount
            // plus the discount. Matched to the row above, that gives AllocAmount 155 and
            // AllocDisc 5.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = (Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = Temp_CAlloc.Discount ";
            strSQL = strSQL + "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
            strSQL = strSQL + "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Fees Journal') AND WIP.GrossAmount >= 0) AND WIP.TranSubType = 'Bills Raised' ";
            strSQL = strSQL + "AND WIP.ParentClientID=" + intPCID.ToString() + " AND WIP.ClientID=" + intCID.ToString() + " AND WIP.JobID=" + intJID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Negative bills and credit notes get the same totals negated, e.g. -155 and -5. A
            // credit note with GrossAmount >= 0, or a fees journal below zero, matches none of
            // these four updates and stays at the zero set above.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = -(Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = -Temp_CAlloc.Discount ";
            strSQL = strSQL + "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
            strSQL = strSQL + "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Sales Credit Note') AND WIP.GrossAmount < 0) ";
            strSQL = strSQL + "AND WIP.TranSubType = 'Bills Raised' ";
            strSQL = strSQL + "AND WIP.ParentClientID=" + intPCID.ToString() + " AND WIP.ClientID=" + intCID.ToString() + " AND WIP.JobID=" + intJID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Receipts take the amount without the discount added. A positive receipt matched to
            // the row above gets AllocAmount 150 and AllocDisc 5, and a negative one gets -150 and
            // -5.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = Temp_CAlloc.Amount, WIP.AllocDisc = Temp_CAlloc.Discount ";
            strSQL = strSQL + "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
            strSQL = strSQL + "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount >= 0 ";
            strSQL = strSQL + "AND WIP.ParentClientID=" + intPCID.ToString() + " AND WIP.ClientID=" + intCID.ToString() + " AND WIP.JobID=" + intJID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "UPDATE WIP SET WIP.AllocAmount = -Temp_CAlloc.Amount, WIP.AllocDisc = -Temp_CAlloc.Discount ";
            strSQL = strSQL + "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
            strSQL = strSQL + "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount < 0 ";
            strSQL = strSQL + "AND WIP.ParentClientID=" + intPCID.ToString() + " AND WIP.ClientID=" + intCID.ToString() + " AND WIP.JobID=" + intJID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "DROP TABLE Temp_CAlloc ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            Application.DoEvents();
            // Second roll-up, the same as the first but reading the WIP totals just rebuilt from
            // Allocation, so Journal ends up matching them.
            strSQL = "CREATE TABLE Temp_JRNAlloc (JournalID int, Amount numeric(16,2), Discount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal') ";
            strSQL = strSQL + "AND ParentClientID=" + intPCID.ToString() + " AND ClientID=" + intCID.ToString() + " ";
            strSQL = strSQL + "AND TranSubtype='Bills Raised' GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            Application.DoEvents();
            strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Receipt') ";
            strSQL = strSQL + "AND ParentClientID=" + intPCID.ToString() + " AND ClientID=" + intCID.ToString() + "  ";
            strSQL = strSQL + "GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            Application.DoEvents();
            strSQL = "UPDATE Journal SET Journal.AllocAmount = Temp_JRNAlloc.Amount,Journal.DiscAmount = Temp_JRNAlloc.Discount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_JRNAlloc GROUP BY JournalID) Temp_JRNAlloc ";
            strSQL = strSQL + "WHERE Journal.ID = Temp_JRNAlloc.JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "DROP TABLE Temp_JRNAlloc ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

          }catch{ throw; }
        }

        /// <summary>
        /// Looks up the rate for a currency on a date through a separate connection built from the
        /// same connection string, so the query runs outside SQLTran. The first row the reader
        /// returns whose StartDate to FinishDate window contains the date is used; with no such row
        /// the result is 0.
        /// </summary>
        private Double GetCurrencyRate(int intCurrencyID, DateTime dt)
        {
            Double dblRate = 0;

            string SQLStatement = "SELECT RATE FROM CURRENCYRATE Where CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT";
            SqlConnection conDetail = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmdDetail = new SqlCommand(SQLStatement, conDetail);
            try
            {
                if (conDetail.State == ConnectionState.Closed) { conDetail.Open(); }
                cmdDetail.Parameters.Add(new SqlParameter("@CURRID", System.Data.SqlDbType.Int));
                cmdDetail.Parameters["@CURRID"].Value = intCurrencyID;
                cmdDetail.Parameters.Add(new SqlParameter("@DT", System.Data.SqlDbType.DateTime));
                cmdDetail.Parameters["@DT"].Value = dt;
                SqlDataReader rdrDetail = cmdDetail.ExecuteReader();
                if (rdrDetail.Read())
                {
                    dblRate = Convert.ToDouble(rdrDetail["RATE"].ToString());
                }
                rdrDetail.Close();
                conDetail.Close();
                conDetail.Dispose();
                cmdDetail.Dispose();
                return dblRate;
            }
            catch (System.Data.SqlClient.SqlException SQLexc)
            {
                // On a SqlException the message box shows the fixed label as its text and the
                // server message as its caption. The method then returns the rate read so far,
                // normally 0.
                conDetail.Close();
                conDetail.Dispose();
                MessageBox.Show("Read Currency Rate", SQLexc.Message.ToString());
                return dblRate;
            }
        }
        /// <summary>
        /// Returns one client's CurrencyID, read on its own connection. The loop keeps the last
        /// non-empty value it reads, and a NULL CurrencyID reads as an empty string, which leaves
        /// 0. On a SqlException the message goes to strErrMsg and 0 is also returned, so strErrMsg
        /// is the only sign of the error.
        /// </summary>
        private int ClientCurrencyID(int intClientID)
        {
            Cursor.Current = Cursors.WaitCursor;

            int intCurrencyID = 0;
            string SQLStatement = "Select CurrencyID from Client where ID=@ID ";
            SqlConnection conDetail = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmdDetail = new SqlCommand(SQLStatement, conDetail);
            cmdDetail.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            cmdDetail.Parameters["@ID"].Value = intClientID;
            SqlDataReader dtrDetail = null;
            try
            {
                if (conDetail.State == ConnectionState.Closed) { conDetail.Open(); }
                dtrDetail = cmdDetail.ExecuteReader();
                while (dtrDetail.Read())
                {
                    if (dtrDetail["CurrencyID"].ToString() != "") intCurrencyID = Convert.ToInt32(dtrDetail["CurrencyID"].ToString());
                }
                dtrDetail.Close();
                conDetail.Close();
                conDetail.Dispose();
                cmdDetail.Dispose();
                Cursor.Current = Cursors.Default;
                return intCurrencyID;
            }
            catch (SqlException SQLexc)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                conDetail.Close();
                conDetail.Dispose();
                if (dtrDetail != null) dtrDetail.Close();
                cmdDetail.Dispose();
                return intCurrencyID;
            }
        }
        /// <summary>
        /// Lists the distinct clients that have WIP rows for one journal. An unknown journal gives
        /// an empty table, while a SqlException gives null with the message in strErrMsg. The
        /// command uses the shared Connection without SQLTran, and Fill opens that connection
        /// itself if it is closed and closes it again afterwards.
        /// </summary>
        public DataTable GetCRNClient(int intJournalID)
        {
            DataTable dtbl = new DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                String SQlStatement = "";
                SQlStatement = "Select Distinct ClientID from WIP where JournalID=@JournalID ";
                SqlCommand cmd = new SqlCommand(SQlStatement, Connection);
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                cmd.Parameters["@JournalID"].Value = intJournalID;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtbl);
                Cursor.Current = Cursors.Default;
                return dtbl;
            }
            catch (SqlException SQLexc)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                return null;
            }
        }
        /// <summary>
        /// Works like GetCRNClient but returns the distinct parent clients, with the same empty,
        /// null and error results.
        /// </summary>
        public DataTable GetCRNParentClient(int intJournalID)
        {
            DataTable dtbl = new DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                String SQlStatement = "";
                SQlStatement = "Select Distinct ParentClientID from WIP where JournalID=@JournalID ";
                SqlCommand cmd = new SqlCommand(SQlStatement, Connection);
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                cmd.Parameters["@JournalID"].Value = intJournalID;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtbl);
                Cursor.Current = Cursors.Default;
                return dtbl;
            }
            catch (SqlException SQLexc)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                return null;
            }
        }
        /// <summary>
        /// Returns the distinct DocIDs of allocations whose AdjID is the given journal ID. Empty,
        /// null and error results follow GetCRNClient.
        /// </summary>
        public DataTable GetFeesJournalID(int intJournalID)
        {
            DataTable dtbl = new DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                String SQlStatement = "";
                SQlStatement = "Select Distinct DocID from Allocation where ADJID=@ADJID ";
                SqlCommand cmd = new SqlCommand(SQlStatement, Connection);
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                cmd.Parameters["@ADJID"].Value = intJournalID;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtbl);
                Cursor.Current = Cursors.Default;
                return dtbl;
            }
            catch (SqlException SQLexc)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                return null;
            }
        }
        /// <summary>
        /// Zeros the allocation columns of a client's WIP rows across all parent clients and jobs,
        /// on its own connection and outside SQLTran, so the change is committed at once. Accrued
        /// WIP rows keep their values, as do Time, Expense and Journal rows. UpdateWIPAllocAmount
        /// sets only rows that match an allocation, so this is what clears rows whose allocations
        /// have been removed.
        /// </summary>
        public void IntialWIPAllocAmount(int intClientID)
        {
            SqlConnection conUpdate = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", conUpdate);
            cmd.Parameters.Clear();
            if (conUpdate.State == ConnectionState.Closed) conUpdate.Open();
            String strSQL = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
            strSQL = strSQL + "WHERE TranType NOT IN ('Time','Expense','Journal') and TranSubType<>'Accrued WIP' ";
            strSQL = strSQL + "and ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conUpdate.Dispose();
            return;
        }
        /// <summary>
        /// Zeros AllocAmount, DiscAmount and Balance on every Journal row of the client, on its own
        /// connection. ConvDiscAmount, which UpdateJournalAllocAmount also writes, is not reset
        /// here.
        /// </summary>
        public void IntialJournalAllocAmount(int intClientID)
        {
            SqlConnection conUpdate = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", conUpdate);
            cmd.Parameters.Clear();
            if (conUpdate.State == ConnectionState.Closed) conUpdate.Open();
            String strSQL = "UPDATE Journal SET AllocAmount = 0, DiscAmount = 0, Balance = 0 Where ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conUpdate.Dispose();
            return;
        }
        /// <summary>
        /// Zeros the same three columns on the single Journal row with this ID.
        /// </summary>
        public void IntialLinkJournalAllocAmount(int intJournalID)
        {
            SqlConnection conUpdate = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", conUpdate);
            cmd.Parameters.Clear();
            if (conUpdate.State == ConnectionState.Closed) conUpdate.Open();
            String strSQL = "UPDATE Journal SET AllocAmount = 0, DiscAmount = 0, Balance = 0 Where ID=" + intJournalID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conUpdate.Dispose();
            return;
        }
        /// <summary>
        /// Client-wide version of the WIP pass in RecalculateJournalAllocAmount, with no
        /// parent-client or job filter. Currency Adjustment rows count alongside positive bills,
        /// and converted discounts are carried into ConvAllocDisc. The finally block disposes the
        /// command and connection whatever happens, and any failure outside the wrapped DROPs goes
        /// to the caller.
        /// </summary>
        public void UpdateWIPAllocAmount(int intClientID)
        {
            SqlConnection conUpdate = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", conUpdate);
            cmd.Parameters.Clear();
            if (conUpdate.State == ConnectionState.Closed) conUpdate.Open();
            try
            {
            string strSQL = "";
            // The temp table name carries the client ID, e.g. Temp_Alloc17 for client 17, so runs
            // for different clients use different tables.
            string TempTableName = "Temp_Alloc" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE  " + TempTableName + "  (ID int,TranType Varchar(20), ClientID int, JobID int, Amount numeric(16,2), Discount numeric(16,2),ConvDiscount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Document and adjuster totals keep their tran type in the temp table. strAlloc groups
            // without the type, so one ID's rows under different types are added together.
            strSQL = "INSERT INTO " + TempTableName + " SELECT DocID,DocTranType, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)), SUM(ABS(ConvDiscount)) FROM Allocation Where ClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY DocID,DocTranType, ClientID, JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "INSERT INTO " + TempTableName + " SELECT AdjID,AdjTranType, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)), SUM(ABS(ConvDiscount)) FROM Allocation Where ClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY AdjID,AdjTranType, ClientID, JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // An ID that is both a document and an adjuster has two rows here; the updates read
            // their sum.
            string strAlloc = "(SELECT ID, ClientID, JobID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + TempTableName + " GROUP BY ID, ClientID, JobID) " + TempTableName;

            // The sign rules match the job-level pass. Positive bills, fees journals and currency
            // adjustments get Amount + Discount, negative bills and credit notes get the negation,
            // and receipts get Amount alone with the sign of their gross. ConvAllocDisc follows
            // the sign of AllocDisc.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = (" + TempTableName + ".Amount + " + TempTableName + ".Discount), WIP.AllocDisc = " + TempTableName + ".Discount, WIP.ConvAllocDisc = " + TempTableName + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + TempTableName + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + TempTableName + ".ClientID AND WIP.JobID = " + TempTableName + ".JobID ";
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Fees Journal','Currency Adjustment') AND WIP.GrossAmount >= 0) AND WIP.TranSubType = 'Bills Raised' ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "UPDATE WIP SET WIP.AllocAmount = -(" + TempTableName + ".Amount + " + TempTableName + ".Discount), WIP.AllocDisc = -" + TempTableName + ".Discount, WIP.ConvAllocDisc = -" + TempTableName + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + TempTableName + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + TempTableName + ".ClientID AND WIP.JobID = " + TempTableName + ".JobID ";
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Sales Credit Note') AND WIP.GrossAmount < 0) ";
            strSQL = strSQL + "AND WIP.TranSubType = 'Bills Raised' ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "UPDATE WIP SET WIP.AllocAmount = " + TempTableName + ".Amount, WIP.AllocDisc = " + TempTableName + ".Discount, WIP.ConvAllocDisc = " + TempTableName + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + TempTableName + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + TempTableName + ".ClientID AND WIP.JobID = " + TempTableName + ".JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount >= 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "UPDATE WIP SET WIP.AllocAmount = -" + TempTableName + ".Amount, WIP.AllocDisc = -" + TempTableName + ".Discount, WIP.ConvAllocDisc = -" + TempTableName + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + TempTableName + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + TempTableName + ".ClientID AND WIP.JobID = " + TempTableName + ".JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount < 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // The closing DROP is swallowed too, so a leftover table does not fail the call; the
            // leading DROP of the next run removes it.
            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            }
            finally
            {
                cmd.Dispose();
                conUpdate.Dispose();
            }
        }
        /// <summary>
        /// Rolls WIP totals up to Journal, shares Master Control totals out over Control journal
        /// rows, and copies journal dates onto Allocation. Here intClientID is compared with
        /// WIP.ParentClientID, not with ClientID. Every statement runs on the method's own
        /// connection, outside SQLTran.
        /// </summary>
        public void UpdateJournalAllocAmount(int intClientID)
        {
            SqlConnection conUpdate = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", conUpdate);
            cmd.Parameters.Clear();
            if (conUpdate.State == ConnectionState.Closed) conUpdate.Open();
            string strSQL = "";
            string TempTableName = "Temp_JRNAlloc" + intClientID.ToString();

            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            // The client-suffixed name, e.g. Temp_JRNAlloc17, keeps this table apart from the
            // unsuffixed one used by RecalculateJournalAllocAmount.
            strSQL = "CREATE TABLE " + TempTableName + " (JournalID int, Amount numeric(16,2), Discount numeric(16,2), ConvDiscount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Only WIP rows with a non-zero AllocAmount or AllocDisc contribute. A journal whose
            // rows are all zero is therefore not updated and keeps its prior totals.
            strSQL = "INSERT INTO " + TempTableName + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal','Currency Adjustment') ";
            strSQL = strSQL + "AND TranSubtype='Bills Raised' and (AllocAmount<>0 or AllocDisc <> 0)  ";
            strSQL = strSQL + "and ParentClientID=" + intClientID.ToString() + " GROUP BY JournalID";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "INSERT INTO " + TempTableName + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Receipt')and (AllocAmount<>0 or AllocDisc <>0) and ParentClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // As in the job-level roll-up, the derived table sums each journal's bill and receipt
            // rows before the update, here including ConvDiscount.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + TempTableName + ".Amount,Journal.DiscAmount = " + TempTableName + ".Discount,Journal.ConvDiscAmount = " + TempTableName + ".ConvDiscount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + TempTableName + " GROUP BY JournalID) " + TempTableName + " WHERE Journal.ID = " + TempTableName + ".JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            TempTableName = "";
            TempTableName = "Temp_Journal1" + intClientID.ToString();

            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            strSQL = "CREATE TABLE " + TempTableName + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2), ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // For every journal regardless of client, this collects each Master Control row with
            // its totals. The next insert adds each Control row on the suspense cost centre with
            // its gross negated and zero totals; SuspenCostCentreID is used there whatever
            // UseCostCentre holds.
            strSQL = "INSERT INTO " + TempTableName + " SELECT TranID, TranType, GrossAmount, AllocAmount, DiscAmount,ConvDiscAmount FROM Journal ";
            strSQL = strSQL + "WHERE TranSubType = 'Master Control' ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "INSERT INTO " + TempTableName + " SELECT TranID, TranType, -GrossAmount, 0, 0,0 FROM Journal ";
            strSQL = strSQL + "WHERE TranSubType = 'Control' AND CostCentreID = " + SuspenCostCentreID.ToString().Trim() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            string TempTableName2 = "Temp_Journal" + intClientID.ToString();

            try
            {
                strSQL = "DROP TABLE " + TempTableName2;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            strSQL = "CREATE TABLE " + TempTableName2 + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2),ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Summing by TranID and TranType gives each transaction's Master Control totals
            // against a gross reduced by its suspense Control rows.
            strSQL = "INSERT INTO " + TempTableName2 + " SELECT TranID, TranType, SUM(GrossAmount), SUM(AllocAmount), SUM(DiscAmount),SUM(ConvDiscAmount) FROM " + TempTableName + " GROUP BY TranID, TranType ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Each Control row gets a share of the totals in proportion to its gross. Example: a
            // master gross of 1000 with AllocAmount 400 and a suspense row of 200 leaves a net
            // gross of 800. Control rows of 600 and 200 then get ROUND(600/800*400,2)=300 and 100.
            // Rounding each share to 2 places can leave the shares a cent away from the total.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = ROUND((Journal.GrossAmount / " + TempTableName2 + ".GrossAmount) * " + TempTableName2 + ".AllocAmount, 2), ";
            strSQL = strSQL + "Journal.DiscAmount = ROUND((Journal.GrossAmount / " + TempTableName2 + ".GrossAmount) * " + TempTableName2 + ".DiscAmount, 2), ";
            strSQL = strSQL + "Journal.ConvDiscAmount = ROUND((Journal.GrossAmount / " + TempTableName2 + ".GrossAmount) * " + TempTableName2 + ".ConvDiscAmount, 2) ";
            strSQL = strSQL + "FROM Journal, " + TempTableName2 + " WHERE Journal.TranID = " + TempTableName2 + ".TranID AND Journal.TranType = " + TempTableName2 + ".TranType AND Journal.TranSubType = 'Control' ";
            // With UseCostCentre "Yes" the suspense cost centre's Control rows are left out of the
            // share; otherwise they take one like any other Control row. The GrossAmount <> 0 test
            // keeps the division from using a zero divisor.
            if (UseCostCentre=="Yes")strSQL = strSQL + "AND " + TempTableName2 + ".GrossAmount <> 0 AND Journal.CostCentreID <> " + SuspenCostCentreID.ToString().Trim() + " ";
            else strSQL = strSQL + "AND " + TempTableName2 + ".GrossAmount <> 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Where the net gross is zero, the proportional update skipped the rows, so each
            // Control row of that transaction receives the full totals instead.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + TempTableName2 + ".AllocAmount, ";
            strSQL = strSQL + "Journal.DiscAmount = " + TempTableName2 + ".DiscAmount, ";
            strSQL = strSQL + "Journal.ConvDiscAmount = " + TempTableName2 + ".ConvDiscAmount ";
            strSQL = strSQL + "FROM Journal, " + TempTableName2 + " WHERE Journal.TranID = " + TempTableName2 + ".TranID AND Journal.TranType = " + TempTableName2 + ".TranType AND Journal.TranSubType = 'Control' ";
            strSQL = strSQL + "AND " + TempTableName2 + ".GrossAmount = 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            try
            {
                strSQL = "DROP TABLE " + TempTableName;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            try
            {
                strSQL = "DROP TABLE " + TempTableName2;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            // Copies each journal's TranDate onto the Allocation rows that refer to it as
            // adjuster, then as document, across all clients. Rows whose dates already match are
            // skipped. A NULL date on either side makes <> unknown, so that row is not changed.
            strSQL = "UPDATE Allocation SET AdjTranDate = Trandate FROM Journal WHERE Journal.ID = Allocation.AdjID AND AdjTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "UPDATE Allocation SET DocTranDate = TranDate FROM Journal WHERE Journal.ID = Allocation.DocID AND DocTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            conUpdate.Dispose();
        }


    }
}
