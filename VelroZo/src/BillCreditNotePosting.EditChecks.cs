/*
 * Checks sales credit notes against the WIP, WIPAllocation and Journal tables for the
 * BillCreditNotePosting class. IsEditable and FillDataforEditableCheck copy WIP rows into a work
 * table named TempWip plus the journal ID. They then subtract the journal's own WIPAllocation
 * amounts (matched on adjid) and either count rows that are over-allocated or return the rows.
 * Both methods open a private connection built from the connection string of Connection.
 * GetBillCurrentStatus and GetVATDate use the shared Connection itself and leave it open when they
 * succeed. SqlException failures are caught and their text is stored in ErrorMsg or strErrMsg.
 */
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System;

namespace VelroZo
{

    public partial class BillCreditNotePosting
    {

        private int intTranID;
        /// <summary>
        /// Holds the message of a SqlException caught in GetVATDate; the other query methods write
        /// ErrorMsg instead.
        /// </summary>
        private string strErrMsg;
        private int intClientID;

        /// <summary>
        /// Used as the journal ID when IsAccruedWIPAllocated looks for accrued WIP rows.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Selects the master control journal row read by GetBillCurrentStatus.
        /// </summary>
        public int TranID { get; set; }
        public DateTime TranDate { get { return dtTranDate; } set { dtTranDate = value; } }
        public string TranType { get; set; }
        public string TranSubType { get; set; }
        public int ParentClientID { get; set; }
        public int ClientID { get; set; }
        public int JobID { get; set; }
        public double Credit { get; set; }
        public double NetAmount { get; set; }
        public double AllocAmount { get; set; }
        public string CurrentStatus { get; set; }
        /// <summary>
        /// Set to the full exception text when GetBillCurrentStatus or IsAccruedWIPAllocated
        /// catches a SqlException.
        /// </summary>
        public string ErrorMsg { get; set; }
        /// <summary>
        /// The shared connection: status and VAT lookups open it in place, while the work-table
        /// methods only copy its connection string.
        /// </summary>
        public SqlConnection Connection { get; set; }

        public DateTime VATDate { get; set; }

        /// <summary>
        /// Replaces this journal's existing allocation on WIP row intWIPID with dblAllocAmt and
        /// tests the outcome. It returns false if the row's allocated amount would then exceed its
        /// net amount in size. The sums are done in a work table, so the WIP table is only read.
        /// </summary>
        public bool IsEditable(int intJournalID, int intWIPID, double dblAllocAmt)
        {
            // Checks to see if this credit note can be edited
            // A credit note cannot be edited if there is at least one allocation for it 
            // the updated allocation will exceed the current credit note net amount.

            bool bEditable = true;
            string strSQL = "";

            // A separate connection keeps the work-table statements away from the shared
            // connection's state.
            SqlConnection cnn = new SqlConnection(this.Connection.ConnectionString);

            if (cnn.State != ConnectionState.Closed)
                cnn.Close();

            cnn.Open();

            SqlCommand PostCommand = new SqlCommand("", cnn);
            // Allows each work-table statement up to 300 seconds.
            PostCommand.CommandTimeout = 300;

            // create a temporary table in which we will calculate the final allocamount

            String TempWipTable = "TempWip" + intJournalID.ToString();

            // Drops any work table left by an earlier call for the same journal; the empty catch
            // absorbs the error raised when no such table exists.
            try
            {
                strSQL = "DROP TABLE " + TempWipTable.Trim();
                PostCommand.CommandText = strSQL;
                PostCommand.ExecuteNonQuery();
            }
            catch { }

            // get the current allocated amount for the credit note

            strSQL = "select ID,TranDate,TranType,ClientID,JobID,NetAmount,AllocAmount into " 
                + TempWipTable.Trim() + " from wip where ID=" + intWIPID.ToString();
            // SELECT INTO creates the work table and fails if it already exists, which is why the
            // drop comes first. If no WIP row has this ID, the table is empty and the later count
            // is 0.
            PostCommand.CommandText = strSQL;
            PostCommand.ExecuteNonQuery();


            // adjust for original allocamount before the user changed the allocation amount
            strSQL = "update " + TempWipTable.Trim() + " set " + TempWipTable.Trim() +
                ".allocamount = " + TempWipTable.Trim() + ".allocamount - wipallocation.amount from " + TempWipTable.Trim() + ", wipallocation ";
            // Only a WIP row that has an allocation from this journal is reduced; with no such
            // allocation the row keeps its current AllocAmount.
            strSQL = strSQL + "where " + TempWipTable.Trim() + ".id = wipallocation.wipid and wipallocation.adjid = " + intJournalID.ToString();
            PostCommand.CommandText = strSQL;
            PostCommand.ExecuteNonQuery();

            // adjust for user entered changed amount
            strSQL = "update " + TempWipTable.Trim() + " set " + TempWipTable.Trim() +
                ".allocamount =  " + TempWipTable.Trim() + ".allocamount + @allocamount ";
            // Applies the user's amount to the WIP row whether or not this journal already has an
            // allocation row for it.
            strSQL = strSQL + "where " + TempWipTable.Trim() + ".id = " + intWIPID.ToString();

            PostCommand.CommandText = strSQL;
            // The double amount is sent as a decimal parameter.
            PostCommand.Parameters.Add(new SqlParameter("@allocamount", SqlDbType.Decimal));
            PostCommand.Parameters["@allocamount"].Value = dblAllocAmt;
            // Example: AllocAmount -300 including -100 from this journal gives -200 after the
            // first update. A user amount of -350 then gives -200 + (-350) = -550, and abs(-550) >
            // abs(500) makes it not editable.
            PostCommand.ExecuteNonQuery();

            // now check if there are allocations that exceed net amount

            strSQL = "select Count(*) as CNT from " + TempWipTable.Trim() + " where abs(allocamount) > abs(netamount) ";
            // abs is used so that negative credit-note amounts are compared by size.
            PostCommand.CommandText = strSQL;
            SqlDataReader rdr = PostCommand.ExecuteReader();
            if (rdr.Read())
            {
                // The count is read through its string form; any over-allocated row, even one,
                // makes the note not editable.
                if (SetIntegerValue(rdr["CNT"].ToString()) > 0)
                {             
                    bEditable=false;
                }
            }
            rdr.Close();

            // The connection is closed here and reopened for the drop that follows.
            cnn.Close();
            PostCommand.Dispose();

            // drop the temporary table
            try
            {
                // The drop reuses the command with its parameters cleared. A failure here is
                // swallowed and does not change the result, and the opening drop of the next call
                // removes a leftover table.
                strSQL = "DROP TABLE " + TempWipTable.Trim();
                cnn.Open();
                PostCommand.Parameters.Clear();
                PostCommand.CommandText = strSQL;
                PostCommand.ExecuteNonQuery();
                cnn.Close();
            }
            catch { }
            
            cnn.Dispose();
            return bEditable;
        }

        /// <summary>
        /// Returns CurrentStatus, trimmed, from the Sales Credit Note master control journal row
        /// for TranID. It returns an empty string when no row matches or on a SqlException. It
        /// opens the shared connection if it is closed and does not close it.
        /// </summary>
        public string GetBillCurrentStatus()
        {
            string strCurrentStatus = "";
            string strSQL = "";

            strSQL = "SELECT CurrentStatus  FROM JOURNAL WHERE TRANTYPE='Sales Credit Note' AND TRANSUBTYPE='Master Control' ";
            strSQL += "AND TRANID = @TRANID ";

            if (Connection.State==ConnectionState.Closed )
            {
                Connection.Open();
            }

            SqlCommand getCurrentStatus = new SqlCommand(strSQL, Connection);
            try
            {
                SqlDataReader rdr = null;
                getCurrentStatus.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                getCurrentStatus.Parameters["@TRANID"].Value = TranID;
                rdr = getCurrentStatus.ExecuteReader();
                while (rdr.Read())
                {
                    strCurrentStatus = rdr["CurrentStatus"].ToString().Trim();
                    // Only the first matching row is used.
                    break;
                }
                rdr.Close();
                getCurrentStatus.Dispose();

                return strCurrentStatus;
            }
            catch (SqlException ex)
            {
                // Restores the default cursor before reporting the failure through ErrorMsg.
                Cursor.Current = Cursors.Default;
                this.ErrorMsg = ex.ToString();
                getCurrentStatus.Dispose();
                return "";
            }
        }

        /// <summary>
        /// Returns 0 when conversion throws, for example for DBNull or the text "abc"; a null
        /// object also converts to 0.
        /// </summary>
        private double SetDoubleValue(object Val)
        {
            double rValue = 0;
            try
            {
                rValue = Convert.ToDouble(Val);
            }
            catch
            {
            }
            return rValue;
        }

        /// <summary>
        /// Falls back to 1 January of year 1, the same value as DateTime.MinValue, when conversion
        /// fails.
        /// </summary>
        private DateTime SetDateTimeValue(object Val)
        {
            DateTime rValue = new DateTime(1, 1, 1);
            try
            {
                rValue = Convert.ToDateTime(Val);
            }
            catch
            {
            }
            return rValue;
        }

        /// <summary>
        /// IsEditable passes the count as text, so "2" gives 2; non-numeric text or a value outside
        /// the int range gives 0.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int rValue = 0;
            try
            {
                rValue = Convert.ToInt32(Val);
            }
            catch
            {
            }
            return rValue;
        }

        /// <summary>
        /// Returns true when at least one WIPAllocation row points at an Accrued WIP row of type
        /// Sales Credit Note whose JournalID equals ID. On a SqlException it returns false and sets
        /// ErrorMsg. The private connection is closed and disposed in finally on every path.
        /// </summary>
        public bool IsAccruedWIPAllocated()
        {
            int iCnt = 0;
            string strSQL = "";

            strSQL = "Select Count(WIPID) as TCNT from WIPAllocation where WIPID in(Select ID from WIP where TranType='Sales Credit Note'  " +
            "and TranSubType='Accrued WIP' and JournalID=@JOURNALID) ";

            SqlConnection conn = new SqlConnection(this.Connection.ConnectionString);
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }

            SqlCommand cmdCount = new SqlCommand(strSQL, conn);
            try
            {
                SqlDataReader rdr = null;
                cmdCount.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                cmdCount.Parameters["@JOURNALID"].Value = this.ID;
                rdr = cmdCount.ExecuteReader();
                while (rdr.Read())
                {
                    // A DBNull count is treated as zero; otherwise the count text is parsed.
                    if (rdr["TCNT"] == System.DBNull.Value) iCnt = 0;
                    else iCnt = int.Parse(rdr["TCNT"].ToString());
                }
                rdr.Close();
                cmdCount.Dispose();
                cmdCount = null;

                if (iCnt > 0) return true;

                return false;
            }
            catch (SqlException ex)
            {
                this.ErrorMsg = ex.ToString();
                cmdCount.Dispose();
                cmdCount = null;
                return false;

            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Returns the VatDate of a Sales Credit Note journal row for the given TranID, ignoring
        /// rows where VatDate is null. The TranID parameter, not the property, is used. The result
        /// is DateTime.MinValue, which is what converting a null string gives, when no row is found
        /// or a SqlException occurs.
        /// </summary>
        public DateTime GetVATDate(int TranID) // return a date to save as VAT Date
        {
            DateTime dtDateTime = Convert.ToDateTime((string)null);
            Cursor.Current = Cursors.WaitCursor;

            string strSQL = "select VatDate from Journal where TranID=@TranID and TranType='Sales Credit Note' and VatDate is not null ";
            
            SqlCommand getVATDate = new SqlCommand(strSQL, this.Connection);
            getVATDate.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            getVATDate.Parameters["@TranID"].Value = TranID;
            try
            {
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                SqlDataReader rdr = null;
                rdr = getVATDate.ExecuteReader();
                while (rdr.Read())
                {
                    // Each row read overwrites the date, so when several rows match, the last one
                    // read wins. The value is converted through its string form.
                    dtDateTime = Convert.ToDateTime(rdr["VATDate"].ToString());
                }
                rdr.Close();

                getVATDate.Dispose();
                Cursor.Current = Cursors.Default;
                return dtDateTime;
            }
            catch (SqlException ex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = ex.Message;
                // On failure the shared connection is closed, unlike on the success path.
                this.Connection.Close();
                getVATDate.Dispose();
                return dtDateTime;
            }
           
        }

        /// <summary>
        /// Returns the client's WIP rows with this journal's own allocations backed out. The caller
        /// sees each row's allocation as it stood before this journal. It uses the same TempWip
        /// name as IsEditable for the same journal ID.
        /// </summary>
        public DataSet FillDataforEditableCheck(int intJournalID, int intClientID)
        {
            string strSQL = "";

            SqlConnection cnn = new SqlConnection(this.Connection.ConnectionString);

            if (cnn.State != ConnectionState.Closed)
                cnn.Close();

            cnn.Open();

            SqlCommand PostCommand = new SqlCommand("", cnn);
            PostCommand.CommandTimeout = 300;

            // create a temporary table in which we will calculate the final allocamount

            String TempWipTable = "TempWip" + intJournalID.ToString();

            try
            {
                strSQL = "DROP TABLE " + TempWipTable.Trim();
                PostCommand.CommandText = strSQL;
                PostCommand.ExecuteNonQuery();
            }
            catch { }

            // get the current allocated amounts for the client's work in progress

            strSQL = "select ID,TranDate,TranType,ClientID,JobID,NetAmount,AllocAmount into " + TempWipTable.Trim() +
                " from wip where clientid>0 ";
            strSQL = strSQL + "and (TranType in ('Time','Expense','Journal') and ClientID=" + intClientID.ToString() + ")";
            // AND binds tighter than OR, so the filter reads as (clientid > 0 and
            // Time/Expense/Journal for ClientID) or (Accrued WIP Bill/Sales Credit Note for
            // ParentClientID). The clientid > 0 test therefore applies only to the first group.
            strSQL = strSQL + " or ((TranType in ('Bill','Sales Credit Note') and TranSubType='Accrued WIP') and ParentClientID=" + intClientID.ToString() + ")";

            PostCommand.CommandText = strSQL;
            PostCommand.ExecuteNonQuery();


            // adjust for original allocamount before the user changed the allocation amount
            strSQL = "update " + TempWipTable.Trim() + " set " + TempWipTable.Trim() +
                ".allocamount = " + TempWipTable.Trim() + ".allocamount - wipallocation.amount from " + TempWipTable.Trim() + ", wipallocation ";
            strSQL = strSQL + "where " + TempWipTable.Trim() + ".id = wipallocation.wipid and wipallocation.adjid = " + intJournalID.ToString();
            PostCommand.CommandText = strSQL;
            PostCommand.ExecuteNonQuery();
            
            DataSet Ds = new DataSet();

            strSQL = "select ID,TranDate,TranType,ClientID,JobID,NetAmount,AllocAmount from " + TempWipTable.Trim();

            SqlDataAdapter adp = new SqlDataAdapter(strSQL, cnn);
            // Fill runs on the already open connection and leaves it open; the data set gets one
            // table holding every work-table row.
            adp.Fill(Ds);
            adp.Dispose();

            cnn.Close();
            PostCommand.Dispose();

            // drop the temporary table
            try
            {
                strSQL = "DROP TABLE " + TempWipTable.Trim();
                cnn.Open();
                PostCommand.Parameters.Clear();
                PostCommand.CommandText = strSQL;
                PostCommand.ExecuteNonQuery();
                cnn.Close();
            }
            catch { }
            
            // The connection is disposed only after the drop attempt, and the filled data set
            // stays usable once it is disconnected.
            cnn.Dispose();
            return Ds;
        }
    }
}
