/*
 * Converts a sales invoice's journal and WIP amounts into a second currency and patches the
 * rounding differences, rebuilds WIPANALYSIS debit and credit totals, and reads bill-reversal and
 * VAT-date facts from the database. RecalculateConvertedAmount runs on the shared Connection
 * inside SQLTran and reads intTranID, dblCurrencyFactor and this.ID. It writes the converted
 * columns first, then rereads the sums it just wrote and adds each difference to a single row. The
 * WIPANALYSIS methods close and reopen Connection and issue their updates on separate connections
 * while a reader is open. The small Set…Value helpers turn failed conversions into default values,
 * and Round does the two-place rounding that every comparison here depends on.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;

namespace VelroZo
{
    public partial class BillPosting
    {

        /// <summary>
        /// Does five passes in a fixed order, each reading what the one before wrote: convert every
        /// journal row, make the Control rows' sum match the Master Control sum, rebalance debits
        /// against credits, convert the WIP bill rows, then make WIP 'Bills Raised' match the
        /// journal row. Amounts are rounded to two places before each comparison, so differences
        /// below half a cent count as zero. On a SqlException the message goes to ErrorMsg and the
        /// method returns without rethrowing; other exceptions reach the caller.
        /// </summary>
        public void RecalculateConvertedAmount()
        {
            string strQry = "";
            double dblDebit = 0.0;
            double dblCredit = 0.0;
            double dblDiff = 0.0;
            int intJournalID = 0;

            SqlDataReader dr = null;
            DataTable dt = null;
            SqlCommand cmd = null;

            try
            {

                dt = new DataTable();
                cmd = new SqlCommand();
                // One command object is reused for every statement, so each step either clears
                // Parameters or relies on parameters left over from an earlier step.
                cmd.Connection = this.Connection;
                cmd.Transaction = this.SQLTran;

                // The journal rows are first copied into memory so the reader can be closed before
                // the per-row UPDATEs run on the same connection and transaction, which a
                // connection with an open reader would reject.
                DataTable dtJournalRecords = new DataTable();
                dtJournalRecords.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtJournalRecords.Columns.Add("Debit", System.Type.GetType("System.Double"));
                dtJournalRecords.Columns.Add("Credit", System.Type.GetType("System.Double"));
                dtJournalRecords.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dtJournalRecords.Columns.Add("VATAmount", System.Type.GetType("System.Double"));

                cmd.Parameters.Clear();
                strQry = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Sales Invoice' and TranID=@TranID";
                cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                cmd.Parameters["@TranID"].Value = intTranID;
                cmd.CommandText = strQry;

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DataRow dtRow = dtJournalRecords.NewRow();
                    dtRow["ID"] = Convert.ToInt32(dr["ID"].ToString());
                    dtRow["Debit"] = Convert.ToDouble(dr["Debit"].ToString());
                    dtRow["Credit"] = Convert.ToDouble(dr["Credit"].ToString());
                    dtRow["NetAmount"] = Convert.ToDouble(dr["NetAmount"].ToString());
                    dtRow["VATAmount"] = Convert.ToDouble(dr["VATAmount"].ToString());
                    dtJournalRecords.Rows.Add(dtRow);
                }
                dr.Close();

                int ID = 0;
                double Debit = 0, Credit = 0;
                double NetAmount = 0, VATAmount = 0;

                // Each row's five values are reset and reread, so nothing from the previous
                // iteration leaks into the UPDATE.
                foreach (DataRow dtRow in dtJournalRecords.Rows)
                {
                    ID = 0;
                    Debit = 0;
                    Credit = 0;
                    NetAmount = 0;
                    VATAmount = 0;

                    ID = Convert.ToInt32(dtRow["ID"].ToString());
                    Debit = Convert.ToDouble(dtRow["Debit"].ToString());
                    Credit = Convert.ToDouble(dtRow["Credit"].ToString());
                    NetAmount = Convert.ToDouble(dtRow["NetAmount"].ToString());
                    VATAmount = Convert.ToDouble(dtRow["VATAmount"].ToString());


                    strQry = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strQry += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    strQry += "ConvGrossAmount=@ConvGrossAmount,ConvGrossAmount1=@ConvGrossAmount1 Where ID=@ID";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));

                    cmd.Parameters["@ID"].Value = ID;
                    // Each converted column is the original times dblCurrencyFactor, rounded to
                    // two places. Example: debit 200.00 with factor 0.5 gives ConvDebit 100.00.
                    cmd.Parameters["@ConvDebit"].Value = Round(Debit * dblCurrencyFactor, 2);
                    cmd.Parameters["@ConvCredit"].Value = Round(Credit * dblCurrencyFactor, 2);
                    cmd.Parameters["@ConvNetAmount"].Value = Round(NetAmount * dblCurrencyFactor, 2);
                    cmd.Parameters["@ConvVATAmount"].Value = Round(VATAmount * dblCurrencyFactor, 2);
                    // Gross is net plus VAT before conversion, and both gross columns get the same
                    // value. Example: net 100 and VAT 20 with factor 0.5 give ConvNetAmount 50,
                    // ConvVATAmount 10 and ConvGrossAmount 60.
                    cmd.Parameters["@ConvGrossAmount"].Value = Round((NetAmount + VATAmount) * dblCurrencyFactor, 2);
                    cmd.Parameters["@ConvGrossAmount1"].Value = Round((NetAmount + VATAmount) * dblCurrencyFactor, 2);
                    cmd.CommandText = strQry;
                    cmd.ExecuteNonQuery();
                }
                dtJournalRecords.Dispose();
                dtJournalRecords = null;

                strQry = "";
                cmd.Parameters.Clear();
                // Sums the converted amounts over the 'Control' rows only. An aggregate with no
                // matching rows returns NULLs, which the DBNull checks below leave as zero.
                strQry = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strQry += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strQry += "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Control'";
                cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                cmd.Parameters["@TranID"].Value = intTranID;
                cmd.CommandText = strQry;

                dr = cmd.ExecuteReader();
                double dblSubDebit = 0;
                double dblSubCredit = 0;
                double dblSubNetAmt = 0;
                double dblSubVatAmt = 0;
                while (dr.Read())
                {
                    if (dr["TotalDebit"] != DBNull.Value) dblSubDebit = Convert.ToDouble(dr["TotalDebit"].ToString());
                    if (dr["TotalCredit"] != DBNull.Value) dblSubCredit = Convert.ToDouble(dr["TotalCredit"].ToString());
                    if (dr["TotalNet"] != DBNull.Value) dblSubNetAmt = Convert.ToDouble(dr["TotalNet"].ToString());
                    if (dr["TotalVAT"] != DBNull.Value) dblSubVatAmt = Convert.ToDouble(dr["TotalVAT"].ToString());
                }
                dr.Close();
                // The per-row values were already rounded, but adding doubles can leave binary
                // noise, so the totals are rounded again before they are compared.
                dblSubDebit = Round(dblSubDebit, 2);
                dblSubCredit = Round(dblSubCredit, 2);
                dblSubNetAmt = Round(dblSubNetAmt, 2);
                dblSubVatAmt = Round(dblSubVatAmt, 2);

                strQry = "";
                cmd.Parameters.Clear();
                // The same sums for the 'Master Control' rows go into the loop variables Debit,
                // Credit, NetAmount and VATAmount, which are reused here as totals.
                strQry = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strQry += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strQry += "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Master Control'";
                cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                cmd.Parameters["@TranID"].Value = intTranID;
                cmd.CommandText = strQry;

                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr["TotalDebit"] != DBNull.Value) Debit = Convert.ToDouble(dr["TotalDebit"].ToString());
                    if (dr["TotalCredit"] != DBNull.Value) Credit = Convert.ToDouble(dr["TotalCredit"].ToString());
                    if (dr["TotalNet"] != DBNull.Value) NetAmount = Convert.ToDouble(dr["TotalNet"].ToString());
                    if (dr["TotalVAT"] != DBNull.Value) VATAmount = Convert.ToDouble(dr["TotalVAT"].ToString());
                }
                Debit = Round(Debit, 2);
                Credit = Round(Credit, 2);
                NetAmount = Round(NetAmount, 2);
                VATAmount = Round(VATAmount, 2);
                dr.Close();

                double intSubDebit = 0, intSubCredit = 0;
                double intSubNetAmt = 0, intSubVatAmt = 0;
                // Each difference is Master Control minus Control. Example: Master Control net
                // 500.00 and Control net 499.99 give intSubNetAmt 0.01.
                if (Debit != dblSubDebit) intSubDebit = Debit - dblSubDebit;
                if (Credit != dblSubCredit) intSubCredit = Credit - dblSubCredit;
                if (NetAmount != dblSubNetAmt) intSubNetAmt = NetAmount - dblSubNetAmt;
                if (VATAmount != dblSubVatAmt) intSubVatAmt = VATAmount - dblSubVatAmt;
                intSubDebit = Round(intSubDebit, 2);
                intSubCredit = Round(intSubCredit, 2);
                intSubNetAmt = Round(intSubNetAmt, 2);
                intSubVatAmt = Round(intSubVatAmt, 2);

                // A single Control row takes all four differences, so after the update the Control
                // sums equal the Master Control sums.
                if (intSubDebit != 0 || intSubCredit != 0 || intSubNetAmt != 0 || intSubVatAmt != 0)
                {
                    strQry = "";
                    cmd.Parameters.Clear();
                    strQry = "Select ID From Journal Where TranType='Sales Invoice' and ";
                    strQry += "TranID=@TranID and TranSubType='Control' Order By ID DESC";
                    cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    cmd.Parameters["@TranID"].Value = intTranID;
                    cmd.CommandText = strQry;

                    dr = cmd.ExecuteReader();
                    int intJID = 0;
                    // The loop keeps the last ID it reads. Under ORDER BY ID DESC that is the
                    // Control row with the lowest ID.
                    while (dr.Read())
                    {
                        intJID = Convert.ToInt32(dr["ID"].ToString());
                    }
                    dr.Close();

                    strQry = "";
                    cmd.Parameters.Clear();
                    // The differences are added to the stored values rather than overwriting them,
                    // so the row keeps its own converted amount plus the correction.
                    strQry = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    strQry += "ConvCredit=ConvCredit+@ConvCredit,";
                    strQry += "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strQry += "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    strQry += "Where TranType='Sales Invoice' and ";
                    strQry += "TranID=@TranID and ID=@ID";
                    cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    cmd.Parameters["@TranID"].Value = intTranID;
                    cmd.Parameters["@ID"].Value = intJID;
                    cmd.Parameters["@ConvDebit"].Value = intSubDebit;
                    cmd.Parameters["@ConvCredit"].Value = intSubCredit;
                    cmd.Parameters["@ConvNetAmount"].Value = intSubNetAmt;
                    cmd.Parameters["@ConvVATAmount"].Value = intSubVatAmt;
                    cmd.CommandText = strQry;
                    cmd.ExecuteNonQuery();
                }

                // Master Control rows are left out, so this checks that the converted debits and
                // credits of the remaining rows balance. The Control rows were just adjusted, so
                // the check sees the corrected values.
                strQry = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                strQry += "From Journal Where TranType='Sales Invoice' and TranID=@TranID ";
                strQry += "and TranSubType<>'Master Control'";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                cmd.Parameters["@TranID"].Value = intTranID;
                cmd.CommandText = strQry;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    dblDebit = Convert.ToDouble(dr["TotalDebit"].ToString());
                    dblCredit = Convert.ToDouble(dr["TotalCredit"].ToString());
                }
                dr.Close();
                if (dblDebit != dblCredit)
                {
                    // A positive dblDiff means debits exceed credits, and it is added to
                    // ConvCredit. Example: debit 100.00 and credit 100.02 give -0.02, so the
                    // Analysis credit shrinks by 0.02. Also see the note on line 241.
                    dblDiff = dblDebit - dblCredit;
                    dblDiff = Round(dblDiff, 2);

                    strQry = "";
                    strQry = "Select ID from Journal Where TranType='Sales Invoice' ";
                    strQry += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
                    // Parameters were not cleared after the balance query, so @TranID is still
                    // bound for this lookup.
                    cmd.CommandText = strQry;

                    dr = cmd.ExecuteReader();
                    // The break stops at the first row, which under ORDER BY ID DESC is the
                    // Analysis row with the highest ID.
                    while (dr.Read())
                    {
                        intJournalID = Convert.ToInt32(dr["ID"].ToString());
                        break;
                    }
                    dr.Close();

                    strQry = "";
                    // @ID and @ConvCredit are added to the collection next to the @TranID left
                    // over from the balance query. If no Analysis row was found, intJournalID
                    // stays 0.
                    strQry = "Update Journal Set ConvCredit=ConvCredit+@ConvCredit Where ID=@ID";
                    cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    cmd.Parameters["@ID"].Value = intJournalID;
                    cmd.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    cmd.Parameters["@ConvCredit"].Value = dblDiff;
                    cmd.CommandText = strQry;
                    cmd.ExecuteNonQuery();
                }

                // Converts the WIP bill rows tied to this.ID in SQL with the raw factor and no
                // rounding, so their sums can drift from the rounded journal values. The next
                // query measures that drift.
                strQry = "Update WIP Set ConvNetAmount=NetAmount*@Conv,";
                strQry += "ConvGrossAmount=GrossAmount*@Conv,ConvGrossAmount1=GrossAmount*@Conv,";
                strQry += "ConvVATAmount=VATAmount*@Conv ";
                strQry += "Where TranType='Bill' and ";
                strQry += "JournalID=@ID";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@Conv", SqlDbType.Decimal));
                cmd.Parameters["@ID"].Value = this.ID;
                cmd.Parameters["@Conv"].Value = this.dblCurrencyFactor;
                cmd.CommandText = strQry;
                cmd.ExecuteNonQuery();

                // Matches the journal row this.ID against the sum of its 'Bills Raised' WIP rows.
                // Because j.id is fixed to this.ID and the GROUP BY uses that single row's
                // columns, at most one row comes back.
                strQry = "select w.Journalid,(j.ConvNetAmount) JNet,sum((w.convNetamount)) WNet,";
                strQry += "(j.ConvVATAmount) JVAT,sum((w.convVATamount)) as WVAT, ";
                strQry += "(j.ConvGrossAmount) JGross,sum((w.convgrossamount)) WGross, ";
                strQry += "(j.ConvGrossAmount1) JGross1,sum((w.convgrossamount1)) WGross1 ";
                strQry += "from journal j,wip w ";
                strQry += "where j.id = w.journalid ";
                strQry += "and JournalID=@JournalID and W.TranSubType='Bills Raised' ";
                strQry += "group by w.Journalid,j.ConvNetAmount,j.ConvVATAmount,j.ConvGrossAmount,j.ConvGrossAmount1 ";
                // Only a gross mismatch returns a row. If gross agrees, all four differences stay
                // zero even when net or VAT differ.
                strQry += "having (j.ConvGrossAmount)<>sum((w.convgrossamount)) ";
                // @ID and @Conv from the WIP update stay in the collection. @JournalID is added
                // next to them.
                cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                cmd.Parameters["@JournalID"].Value = this.ID;
                cmd.CommandText = strQry;

                dr = cmd.ExecuteReader();
                double dblNetAmt = 0, dblVatAmt = 0;
                double dblGrossAmt = 0, dblGrossAmt1 = 0;
                while (dr.Read())
                {
                    // SetDoubleValue turns a NULL sum into 0: the empty string from DBNull fails
                    // to convert and is replaced by zero.
                    dblNetAmt = SetDoubleValue(dr["JNet"].ToString()) - SetDoubleValue(dr["WNet"].ToString());
                    dblVatAmt = SetDoubleValue(dr["JVAT"].ToString()) - SetDoubleValue(dr["WVAT"].ToString());
                    dblGrossAmt = SetDoubleValue(dr["JGross"].ToString()) - SetDoubleValue(dr["WGross"].ToString());
                    dblGrossAmt1 = SetDoubleValue(dr["JGross1"].ToString()) - SetDoubleValue(dr["WGross1"].ToString());
                }
                dblNetAmt = Round(dblNetAmt, 2);
                dblVatAmt = Round(dblVatAmt, 2);
                dblGrossAmt = Round(dblGrossAmt, 2);
                dblGrossAmt1 = Round(dblGrossAmt1, 2);
                dr.Close();
                // Example: journal gross 60.00 and WIP gross sum 59.99 give dblGrossAmt 0.01,
                // which is added to one WIP row.
                if (dblGrossAmt != 0 || dblGrossAmt1 != 0)
                {
                    strQry = "";
                    cmd.Parameters.Clear();
                    strQry = "Select ID From WIP Where TranType='Bill' and TranSubType='Bills Raised' ";
                    strQry += "and JournalID=@JournalID Order By ID DESC";
                    cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                    cmd.Parameters["@JournalID"].Value = this.ID;
                    cmd.CommandText = strQry;

                    dr = cmd.ExecuteReader();
                    int intWID = 0;
                    // As with the Control lookup, the last ID read wins, which under descending
                    // order is the lowest-ID 'Bills Raised' row.
                    while (dr.Read())
                    {
                        intWID = Convert.ToInt32(dr["ID"].ToString());
                    }
                    dr.Close();

                    strQry = "";
                    cmd.Parameters.Clear();
                    strQry = "Update WIP Set ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strQry += "ConvVATAmount=ConvVATAmount+@ConvVATAmount, ";
                    strQry += "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
                    strQry += "ConvGrossAmount1=ConvGrossAmount1+@ConvGrossAmount1 ";
                    strQry += "Where TranType='Bill' and TranSubType='Bills Raised' and ";
                    strQry += "ID=@ID";
                    cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                    cmd.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                    cmd.Parameters["@ID"].Value = intWID;
                    cmd.Parameters["@ConvNetAmount"].Value = dblNetAmt;
                    cmd.Parameters["@ConvVATAmount"].Value = dblVatAmt;
                    cmd.Parameters["@ConvGrossAmount"].Value = dblGrossAmt;
                    cmd.Parameters["@ConvGrossAmount1"].Value = dblGrossAmt1;
                    cmd.CommandText = strQry;
                    cmd.ExecuteNonQuery();
                }
                // The reader was closed after each use, so only the command remains to release.
                // The DataTable was disposed after the conversion loop.
                cmd.Dispose();
                cmd = null;
            }
            catch (SqlException er)
            {
                this.ErrorMsg = er.ToString();
                // dr can still be open if the exception came during a read, so it is closed here
                // before the command is disposed.
                if (dr != null) dr.Close();
                cmd.Dispose();
                cmd = null;
            }
        }
        /// <summary>
        /// Converts any object to double and returns 0 when the conversion throws, for example on
        /// the empty string that DBNull.ToString() produces. String input is parsed with the
        /// current culture.
        /// </summary>
        private double SetDoubleValue(object Val)
        {
            double intVal = 0;
            try
            {
                intVal = Convert.ToDouble(Val);
            }
            catch { }
            return intVal;
        }
        /// <summary>
        /// Returns DateTime(1, 1, 1), the smallest DateTime value, when the conversion throws.
        /// </summary>
        private DateTime SetDateTimeValue(object Val)
        {
            DateTime intVal = new DateTime(1, 1, 1);
            try
            {
                intVal = Convert.ToDateTime(Val);
            }
            catch { }
            return intVal;
        }
        /// <summary>
        /// Returns 0 when the conversion throws. Convert.ToInt32 rounds a fractional double to the
        /// nearest even integer rather than cutting it off.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int intVal = 0;
            try
            {
                intVal = Convert.ToInt32(Val);
            }
            catch { }
            return intVal;
        }
        /// <summary>
        /// Rounds to intDigit decimal places. Halves move toward positive infinity: 0.125 becomes
        /// 12.5, then 13, then 0.13, while -0.125 becomes -12.5, then Floor(-12.0) = -12, then
        /// -0.12.
        /// </summary>
        private double Round(double dblVal, int intDigit)
        {
            // The scaled value is passed through a string and back before rounding, so the result
            // depends on how double formats as text.
            double Val = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
            // Multiplying Sign by Abs of Floor gives the same value as Floor(Val + 0.5). Inputs
            // between -0.5 and 0 end as zero.
            Val = Math.Sign(Val) * Math.Abs(Math.Floor(Val + 0.5));
            return Val / Math.Pow(10, intDigit);
        }
        /// <summary>
        /// Sets Debit and Credit to 0 on every WIPANALYSIS row whose ID appears as a WIPDrID or
        /// WIPCrID in the selected WIP rows. Connection is closed and reopened at the start and
        /// left open at the end. Calling this before UpdateWIPAnalysisBalance means a row used only
        /// as a debit ID ends with Credit 0 rather than an earlier value.
        /// </summary>
        public void InitializeWIPAnalysisBalance(int intClientID)
        {

            // A second connection is needed because Connection is busy with the open reader while
            // the updates run.
            SqlConnection conn = new SqlConnection(Connection.ConnectionString);
            if (Connection.State == ConnectionState.Open)
            {
                Connection.Close();
            }

            string strSelQry = "";
            // Any state on Connection is dropped here, since it was closed just above before this
            // reopen.
            Connection.Open();
            SqlCommand cmd = new SqlCommand(strSelQry, Connection);
            SqlDataReader resDrID = null;

            strSelQry = "SELECT Distinct WIPDrID FROM WIP ";
            strSelQry += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
            // intClientID is an int and is placed straight into the SQL text.
            strSelQry += "OR (TranType NOT IN ('Time','Expense','Journal')) and WIPDrID in(select Distinct WIPDrID from WIP where ParentClientID=" + intClientID + ")";
            strSelQry += " GROUP BY WIPDrID ";
            cmd.CommandText = strSelQry;
            resDrID = cmd.ExecuteReader();
            while (resDrID.Read())
            {
                // conn is closed and reopened for every row. It stays open after the loop until it
                // is closed further down.
                if (conn.State == ConnectionState.Open) { conn.Close(); }
                conn.Open();
                string strWIPAnalysisQry = "UPDATE WIPANALYSIS SET Debit = @Debit,Credit = @Credit Where ID = @ID ";

                SqlCommand cmdWIPAnalysisQry = new SqlCommand(strWIPAnalysisQry, conn);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdWIPAnalysisQry.Parameters["@ID"].Value = Convert.ToInt32(resDrID["WipDrID"]);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                cmdWIPAnalysisQry.Parameters["@Debit"].Value = 0;
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                cmdWIPAnalysisQry.Parameters["@Credit"].Value = 0;
                cmdWIPAnalysisQry.ExecuteNonQuery();

            }
            resDrID.Close();



            // Connection must be closed after the first reader, because the command is pointed at
            // Connection again for the credit-side query.
            if (Connection.State != ConnectionState.Closed) { Connection.Close(); }

            Connection.Open();
            strSelQry = "SELECT WIPCrID FROM WIP ";
            strSelQry += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
            strSelQry += "OR (TranType NOT IN ('Time','Expense','Journal')) and WIPCrID in(select Distinct WIPCrID from WIP where ParentClientID=" + intClientID + ")";
            strSelQry += " GROUP BY WIPCrID ";
            cmd.CommandText = strSelQry;
            cmd.Connection = Connection;
            resDrID = cmd.ExecuteReader();

            while (resDrID.Read())
            {
                // The credit pass opens a fresh connection for each row and closes it after its
                // single update.
                SqlConnection conn1 = new SqlConnection(Connection.ConnectionString);
                if (conn1.State != ConnectionState.Closed) { conn1.Close(); }
                conn1.Open();
                string strWIPAnalysisQry = "UPDATE WIPANALYSIS SET Debit = @Debit,Credit = @Credit WHERE ID = @ID ";

                SqlCommand cmdWIPAnalysisQry = new SqlCommand(strWIPAnalysisQry, conn1);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdWIPAnalysisQry.Parameters["@ID"].Value = Convert.ToInt32(resDrID["WipCrID"]);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                cmdWIPAnalysisQry.Parameters["@Debit"].Value = 0;
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                cmdWIPAnalysisQry.Parameters["@Credit"].Value = 0;
                cmdWIPAnalysisQry.ExecuteNonQuery();
                conn1.Close();

            }
            resDrID.Close();


            // Only conn and cmd are released here. Connection stays open after the second reader
            // closes.
            conn.Close();
            conn.Dispose();
            cmd.Dispose();

        }

        /// <summary>
        /// Writes each WIPANALYSIS row's Debit as the sum of NetAmount over the WIP rows that use
        /// it as WIPDrID, and its Credit the same way for WIPCrID. It follows the same connection
        /// pattern as InitializeWIPAnalysisBalance.
        /// </summary>
        public void UpdateWIPAnalysisBalance(int intClientID)
        {
            SqlConnection conn = new SqlConnection(Connection.ConnectionString);
            if (Connection.State == ConnectionState.Open)
            {
                Connection.Close();
            }

            string strSelQry = "";
            Connection.Open();
            SqlCommand cmd = new SqlCommand(strSelQry, Connection);
            SqlDataReader resDrID = null;

            strSelQry = "SELECT WIPDrID, SUM(NetAmount) AS DrAmt FROM WIP ";
            strSelQry += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
            strSelQry += "OR (TranType NOT IN ('Time','Expense','Journal')) and WIPDrID in(select Distinct WIPDrID from WIP where ParentClientID=" + intClientID + ")";
            strSelQry += " GROUP BY WIPDrID ";
            cmd.CommandText = strSelQry;
            resDrID = cmd.ExecuteReader();
            while (resDrID.Read())
            {
                if (conn.State == ConnectionState.Open) { conn.Close(); }
                conn.Open();
                // Only Debit is written in this pass, so each row's Credit is left for the second
                // pass or keeps its stored value.
                string strWIPAnalysisQry = "UPDATE WIPANALYSIS SET Debit = @Debit Where ID = @ID ";

                SqlCommand cmdWIPAnalysisQry = new SqlCommand(strWIPAnalysisQry, conn);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdWIPAnalysisQry.Parameters["@ID"].Value = Convert.ToInt32(resDrID["WipDrID"]);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                // DrAmt comes from SUM(NetAmount) for one WIPDrID group, stored as SQL float.
                cmdWIPAnalysisQry.Parameters["@Debit"].Value = Convert.ToDouble(resDrID["DrAmt"]);
                cmdWIPAnalysisQry.ExecuteNonQuery();
            }
            resDrID.Close();



            if (Connection.State != ConnectionState.Closed) { Connection.Close(); }

            Connection.Open();
            strSelQry = "SELECT WIPCrID, SUM(NetAmount) AS CrAmt FROM WIP ";
            strSelQry += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
            strSelQry += "OR (TranType NOT IN ('Time','Expense','Journal')) and WIPCrID in(select Distinct WIPCrID from WIP where ParentClientID=" + intClientID + ")";
            strSelQry += " GROUP BY WIPCrID ";
            cmd.CommandText = strSelQry;
            cmd.Connection = Connection;
            resDrID = cmd.ExecuteReader();

            while (resDrID.Read())
            {
                SqlConnection conn1 = new SqlConnection(Connection.ConnectionString);
                if (conn1.State != ConnectionState.Closed) { conn1.Close(); }
                conn1.Open();
                // Only Credit is written here. A row that appears only as a debit ID is not
                // touched by this pass.
                string strWIPAnalysisQry = "UPDATE WIPANALYSIS SET Credit = @Credit WHERE ID = @ID ";

                SqlCommand cmdWIPAnalysisQry = new SqlCommand(strWIPAnalysisQry, conn1);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdWIPAnalysisQry.Parameters["@ID"].Value = Convert.ToInt32(resDrID["WipCrID"]);
                cmdWIPAnalysisQry.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                cmdWIPAnalysisQry.Parameters["@Credit"].Value = Convert.ToDouble(resDrID["CrAmt"]);
                cmdWIPAnalysisQry.ExecuteNonQuery();
                conn1.Close();

            }
            resDrID.Close();


            // Connection is left open after the credit reader closes.
            conn.Close();
            conn.Dispose();
            cmd.Dispose();
        }
        /// <summary>
        /// Returns true when at least one WIPAllocation row has AdjTranType 'Bill' and AdjID equal
        /// to intBillID. It returns false when there is none or when a SqlException occurs, so the
        /// caller cannot tell a failure from a plain "no" without checking ErrorMsg.
        /// </summary>
        public bool IsBillForWIPReverse(int intBillID)
        {
            bool blnRetVal = false;
            string strSQL = "";
            strSQL = "Select count(*) as CNT from WIPAllocation where AdjTranType='Bill' and AdjID=@ADJID";
            // The connection is opened only if it was closed, and it is not closed again
            // afterwards.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand cmd = new SqlCommand(strSQL, Connection);
            try
            {
                SqlDataReader dr = null;
                cmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                cmd.Parameters["@ADJID"].Value = intBillID;
                dr = cmd.ExecuteReader();
                // COUNT(*) always returns one row, so the loop runs once. A count of 0 leaves the
                // result false.
                while (dr.Read())
                {
                    if (dr["CNT"] != DBNull.Value)
                    {
                        if (int.Parse(dr["CNT"].ToString()) > 0)
                        {
                            blnRetVal = true;
                            break;
                        }
                    }
                }
                dr.Close();
                cmd.Dispose();
                return blnRetVal;
            }
            catch (SqlException er)
            {
                // The catch resets the cursor to default even though this method never sets a wait
                // cursor.
                Cursor.Current = Cursors.Default;
                ErrorMsg = er.ToString();
                cmd.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Returns the VatDate of a Sales Invoice journal row for TranID. It returns DateTime(1, 1,
        /// 1) when no row has a non-null VatDate, and the same value after a SqlException. Errors
        /// go to strErrMsg, not ErrorMsg.
        /// </summary>
        public DateTime GetVATDate(int TranID)
        {
            // Convert.ToDateTime(null) gives the smallest DateTime, which serves as the "not
            // found" value.
            DateTime retVatDate = Convert.ToDateTime(null);
            // The wait cursor is reset to default on both the success path and the SqlException
            // path.
            Cursor.Current = Cursors.WaitCursor;
            string sSQL = "select VatDate from Journal where TranID=@TranID and TranType='Sales Invoice' and VatDate is not null ";
            SqlCommand cmd = new SqlCommand(sSQL, Connection);
            cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            cmd.Parameters["@TranID"].Value = TranID;
            try
            {
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataReader drVATDate = null;
                drVATDate = cmd.ExecuteReader();
                // With several matching rows, each read overwrites the result, so the last row
                // returned wins. The query has no ORDER BY, so which row that is depends on the
                // database.
                while (drVATDate.Read())
                {
                    retVatDate = Convert.ToDateTime(drVATDate["VATDate"].ToString());
                }
                drVATDate.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                return retVatDate;
            }
            catch (SqlException er)
            {
                // The shared Connection is closed on failure, so later calls that expect it to be
                // open must reopen it.
                Cursor.Current = Cursors.Default;
                strErrMsg = er.Message;
                Connection.Close();
                cmd.Dispose();
                return retVatDate;
            }
        }
        /// <summary>
        /// Same as the overload above, but the transaction type comes from the caller and is sent
        /// as a parameter.
        /// </summary>
        public DateTime GetVATDate(string strTemptrantype, int TranID)
        {
            DateTime retVatDate = Convert.ToDateTime(null);
            Cursor.Current = Cursors.WaitCursor;
            string sSQL = "select VatDate from Journal where TranID=@TranID and TranType=@TranType and VatDate is not null ";
            SqlCommand cmd = new SqlCommand(sSQL, Connection);
            cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            cmd.Parameters["@TranID"].Value = TranID;
            cmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
            // A null type is sent as an empty string, which matches no TranType unless one is
            // stored as empty.
            cmd.Parameters["@TranType"].Value = strTemptrantype ?? "";
            try
            {
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataReader drVATDate = null;
                drVATDate = cmd.ExecuteReader();
                // As above, the last matching row read sets the result.
                while (drVATDate.Read())
                {
                    retVatDate = Convert.ToDateTime(drVATDate["VATDate"].ToString());
                }
                drVATDate.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                return retVatDate;
            }
            catch (SqlException er)
            {
                // On a SqlException the method returns DateTime(1, 1, 1), unless a row was read
                // before the failure.
                Cursor.Current = Cursors.Default;
                strErrMsg = er.Message;
                Connection.Close();
                cmd.Dispose();
                return retVatDate;
            }


        }



    }
}
