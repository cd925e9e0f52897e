/*
 * Recalculates the home-currency ("Conv") amounts of one fees journal transaction and loads fees
 * journal headers into grid tables. RecalculateConvertedAmount reads every Journal row of the
 * transaction, writes each amount multiplied by dblCurrencyFactor and rounded to two places, then
 * nudges single rows so that converted debits match converted credits and the Control totals match
 * the Master Control totals, and finally rescales the matching WIP rows. All of that runs on
 * Connection inside SQLTran, which the method neither commits nor rolls back, so the caller owns
 * the transaction. FetchGridData and FetchCurrencyAdjGridData build a parameterised query through
 * AddTranTypeParameters, open Connection if it is closed, copy the Master Control rows into a new
 * DataTable and close Connection again. On a SqlException each method stores the text in ErrorMsg
 * instead of throwing.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
    public partial class FeesJournal
    {
		/// <summary>
		/// Works in five passes over the rows of intTranID: convert every row, balance the
		/// converted debits against the converted credits on an Analysis row, total the Control and
		/// Master Control rows, push any gap between those totals onto one Control row, then update
		/// the WIP rows. The later passes read the sums the earlier passes wrote, so their order
		/// matters.
		/// </summary>
		public void RecalculateConvertedAmount()
        {
            string strSQL = "";
            double dblDebit = 0.0;
            double dblCredit = 0.0;
            double dblConvDiff = 0.0;
            int intID = 0;
            SqlDataReader dr = null;
            DataTable dtTable = null;

            // The wait cursor is reset on the success path and in the SqlException handler.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                dtTable = new DataTable();
                // One command object is reused for every statement below, so its parameter list is
                // cleared or extended before each new statement.
                SqlCommand Comm_Select = new SqlCommand();
                Comm_Select.Connection = Connection;
                // Every statement is enlisted in SQLTran, so the updates take effect only if the
                // caller commits that transaction.
                Comm_Select.Transaction = SQLTran;
                // Rows are buffered here so that the updates run only after the reader is closed,
                // because a connection cannot run another command while a data reader is open on
                // it unless multiple active result sets are enabled.
                DataTable dtJournalTemp = new DataTable();

                dtJournalTemp.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtJournalTemp.Columns.Add("Debit", System.Type.GetType("System.Double"));
                dtJournalTemp.Columns.Add("Credit", System.Type.GetType("System.Double"));
                dtJournalTemp.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dtJournalTemp.Columns.Add("VATAmount", System.Type.GetType("System.Double"));

                Comm_Select.Parameters.Clear();
                // This selects every row of the transaction, whatever its TranSubType (Master
                // Control, Control, Analysis and any others), so every row gets its converted
                // columns rewritten.
                strSQL = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Fees Journal' and TranID=@TranID";                
                Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                Comm_Select.Parameters["@TranID"].Value = intTranID;

                Comm_Select.CommandText = strSQL;
                dr = Comm_Select.ExecuteReader();
                while (dr.Read())
                {
                    DataRow drNew = dtJournalTemp.NewRow();
                    drNew["ID"] = Convert.ToInt32(dr["ID"].ToString());
                    drNew["Debit"] = Convert.ToDouble(dr["Debit"].ToString());
                    drNew["Credit"] = Convert.ToDouble(dr["Credit"].ToString());
                    drNew["NetAmount"] = Convert.ToDouble(dr["NetAmount"].ToString());
                    drNew["VATAmount"] = Convert.ToDouble(dr["VATAmount"].ToString());
                    dtJournalTemp.Rows.Add(drNew);
                }
                dr.Close();

                // These are declared outside the loop, so after it ends they still hold the raw
                // amounts of the last row handled; the Master Control fallback further down relies
                // on that.
                int intJournalID = 0;
                double Debit = 0.0;
                double Credit = 0.0;
                double NetAmount = 0.0;
                double VATAmount = 0.0;

                foreach (DataRow dRow in dtJournalTemp.Rows)
                {
                    intJournalID = 0;
                    Debit = 0.0;
                    Credit = 0.0;
                    NetAmount = 0.0;
                    VATAmount = 0.0;
                    intJournalID = Convert.ToInt32(dRow["ID"].ToString());
                    Debit = Convert.ToDouble(dRow["Debit"].ToString());
                    Credit = Convert.ToDouble(dRow["Credit"].ToString());
                    NetAmount = Convert.ToDouble(dRow["NetAmount"].ToString());
                    VATAmount = Convert.ToDouble(dRow["VATAmount"].ToString());
                    
                    strSQL = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strSQL = strSQL + "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    strSQL = strSQL + "ConvGrossAmount=@ConvGrossAmount,ConvGrossAmount1=@ConvGrossAmount1 Where ID=@ID";

                    // The parameters are cleared on each pass because the same command was used
                    // for the select and for the previous row's update.
                    Comm_Select.Parameters.Clear();
                    Comm_Select.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                    Comm_Select.Parameters["@ID"].Value = intJournalID;
                    // Each amount is converted and rounded on its own; for example, with a factor
                    // of 0.85, a Debit of 100.00 becomes 85.00 and a VATAmount of 20.00 becomes
                    // 17.00.
                    Comm_Select.Parameters["@ConvDebit"].Value = Round(Debit * dblCurrencyFactor, 2);
                    Comm_Select.Parameters["@ConvCredit"].Value = Round(Credit * dblCurrencyFactor, 2);
                    Comm_Select.Parameters["@ConvNetAmount"].Value = Round(NetAmount * dblCurrencyFactor, 2);
                    Comm_Select.Parameters["@ConvVATAmount"].Value = Round(VATAmount * dblCurrencyFactor, 2);
                    // Gross is worked out from the raw net plus VAT before rounding, so it can
                    // differ by a cent from ConvNetAmount plus ConvVATAmount. With the same
                    // factor, net 100 and VAT 20 give (120 x 0.85) = 102.00, and both gross
                    // columns get that value.
                    Comm_Select.Parameters["@ConvGrossAmount"].Value = Round((NetAmount + VATAmount) * dblCurrencyFactor, 2);
                    Comm_Select.Parameters["@ConvGrossAmount1"].Value = Round((NetAmount + VATAmount) * dblCurrencyFactor, 2);
                    Comm_Select.CommandText = strSQL;
                    Comm_Select.ExecuteNonQuery();
                }

                dtJournalTemp.Dispose();
                dtJournalTemp = null;

                // The Master Control row is left out, so this checks only that the detail rows
                // balance among themselves after each was rounded separately.
                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                strSQL = strSQL + "From Journal Where TranType='Fees Journal' and TranID=@TranID ";
                strSQL = strSQL + "and TranSubType<>'Master Control'";

                Comm_Select.Parameters.Clear();
                Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                Comm_Select.Parameters["@TranID"].Value = intTranID;

                Comm_Select.CommandText = strSQL;
                dr = Comm_Select.ExecuteReader();
                while (dr.Read())
                {
                    // An aggregate query returns a single row, so this loop runs once.
                    dblDebit = Convert.ToDouble(dr["TotalDebit"].ToString());
                    dblCredit = Convert.ToDouble(dr["TotalCredit"].ToString());
                }
                dr.Close();

                // Rounding each row can leave a cent or so of imbalance. For example, if converted
                // debits total 101.99 and credits 102.00, dblConvDiff is 0.01 and is added to the
                // ConvDebit of one Analysis row. A negative difference lowers that row's
                // ConvDebit.
                if (dblDebit != dblCredit)
                {
                    dblConvDiff = (dblCredit - dblDebit);
                    dblConvDiff = Round(dblConvDiff, 2);

                        strSQL = "";
                        // This reuses the @TranID parameter added for the previous sum, because
                        // the parameter list is not cleared in between.
                        strSQL = "Select ID from Journal Where TranType='Fees Journal' ";
                        strSQL = strSQL + "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
                        
                        Comm_Select.CommandText = strSQL;
                        dr = Comm_Select.ExecuteReader();
                        while (dr.Read())
                        {
                            // With the rows ordered by ID descending and the loop stopping after
                            // the first read, intID is the highest Analysis ID. If no Analysis row
                            // exists, intID keeps its earlier value.
                            intID = Convert.ToInt32(dr["ID"].ToString());
                            break;
                        }
                        dr.Close();

                        strSQL = "";
                        // @ID and @ConvDebit are added next to the leftover @TranID, which this
                        // statement does not use.
                        strSQL = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";
                        Comm_Select.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        Comm_Select.Parameters["@ID"].Value = intID;
                        Comm_Select.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                        Comm_Select.Parameters["@ConvDebit"].Value = dblConvDiff;
                        Comm_Select.CommandText = strSQL;
                        Comm_Select.ExecuteNonQuery();
                }

                double dblTotalDebit = 0.0;
                double dblTotalCredit = 0.0;
                double dblTotalNet = 0.0;
                double dblTotalVAT = 0.0;
                // These defaults apply only where the Master Control sum comes back NULL, for
                // example when no Master Control row exists. In that case the raw, unconverted
                // amounts of the last row from the conversion loop stand in for the master totals.
                double dblMasterTotalDebit = Debit;
                double dblMasterTotalCredit = Credit;
                double dblMasterTotalNet = NetAmount;
                double dblMasterTotalVAT = VATAmount;

                strSQL = "";
                Comm_Select.Parameters.Clear();
                // This totals the converted amounts of the Control rows. They are compared below
                // with the Master Control totals so that both levels agree after rounding.
                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQL = strSQL + "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSQL = strSQL + "Where TranType='Fees Journal' and TranID=@TranID and TranSubType='Control'";

                Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                Comm_Select.Parameters["@TranID"].Value = intTranID;

                Comm_Select.CommandText = strSQL;
                dr = Comm_Select.ExecuteReader();

                dblTotalDebit = 0.0;
                dblTotalCredit = 0.0;
                dblTotalNet = 0.0;
                dblTotalVAT = 0.0;

                while (dr.Read())
                {
                    // A SUM over no matching rows returns NULL, which is treated here as zero.
                    if (dr["TotalDebit"] == System.DBNull.Value) dblTotalDebit = 0.0;
                    else dblTotalDebit = Convert.ToDouble(dr["TotalDebit"].ToString());
                    if (dr["TotalCredit"] == System.DBNull.Value) dblTotalCredit = 0.0;
                    else dblTotalCredit = Convert.ToDouble(dr["TotalCredit"].ToString());
                    if (dr["TotalNet"] == System.DBNull.Value) dblTotalNet = 0.0;
                    else dblTotalNet = Convert.ToDouble(dr["TotalNet"].ToString());
                    if (dr["TotalVAT"] == System.DBNull.Value) dblTotalVAT = 0.0;
                    else dblTotalVAT = Convert.ToDouble(dr["TotalVAT"].ToString());
                }
                dr.Close();

                dblTotalDebit = Round(dblTotalDebit, 2);
                dblTotalCredit = Round(dblTotalCredit, 2);
                dblTotalNet = Round(dblTotalNet, 2);
                dblTotalVAT = Round(dblTotalVAT, 2);

                strSQL = "";
                Comm_Select.Parameters.Clear();
                strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQL = strSQL + "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                // This is the same aggregate for the Master Control rows. Their converted amounts
                // were already rounded in the conversion loop, so these totals are the target that
                // the Control rows must match.
                strSQL = strSQL + "Where TranType='Fees Journal' and TranID=@TranID and TranSubType='Master Control'";

                Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                Comm_Select.Parameters["@TranID"].Value = intTranID;

                Comm_Select.CommandText = strSQL;
                dr = Comm_Select.ExecuteReader();

                    while (dr.Read())
                    {
                        // A NULL sum leaves the fallback value from the conversion loop in place
                        // instead of zeroing it.
                        if (dr["TotalDebit"] != System.DBNull.Value) dblMasterTotalDebit = Convert.ToDouble(dr["TotalDebit"].ToString());
                        if (dr["TotalCredit"] != System.DBNull.Value) dblMasterTotalCredit = Convert.ToDouble(dr["TotalCredit"].ToString());
                        if (dr["TotalNet"] != System.DBNull.Value) dblMasterTotalNet = Convert.ToDouble(dr["TotalNet"].ToString());
                        if (dr["TotalVAT"] != System.DBNull.Value) dblMasterTotalVAT = Convert.ToDouble(dr["TotalVAT"].ToString());
                    }

                    dblMasterTotalDebit = Round(dblMasterTotalDebit, 2);
                    dblMasterTotalCredit = Round(dblMasterTotalCredit, 2);
                    dblMasterTotalNet = Round(dblMasterTotalNet, 2);
                    dblMasterTotalVAT = Round(dblMasterTotalVAT, 2);
                
                dr.Close();

                dblDebit = 0.0;
                dblCredit = 0.0;
                double dblNetDiff = 0.0;
                double dblVATDiff = 0.0;
                
                // Each difference is master minus control. For example, a master ConvCredit of
                // 500.00 against a Control total of 499.98 gives dblCredit = 0.02. The dblDebit
                // and dblCredit variables are reused here after their earlier balancing role.
                if (dblMasterTotalDebit != dblTotalDebit) dblDebit = dblMasterTotalDebit - dblTotalDebit;
                if (dblMasterTotalCredit != dblTotalCredit) dblCredit = dblMasterTotalCredit - dblTotalCredit;
                if (dblMasterTotalNet != dblTotalNet) dblNetDiff = dblMasterTotalNet - dblTotalNet;
                if (dblMasterTotalVAT != dblTotalVAT) dblVATDiff = dblMasterTotalVAT - dblTotalVAT;

                // The adjustment is written only when at least one of the four totals differs.
                if (dblDebit != 0 || dblCredit != 0 || dblNetDiff != 0 || dblVATDiff!=0 )
                {
                    strSQL = "";
                    Comm_Select.Parameters.Clear();
                    strSQL = "Select ID From Journal Where TranType='Fees Journal' and ";
                    strSQL = strSQL + "TranID=@TranID and TranSubType='Control' Order By ID DESC";

                    Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    Comm_Select.Parameters["@TranID"].Value = intTranID;

                    Comm_Select.CommandText = strSQL;
                    dr = Comm_Select.ExecuteReader();
                    intID = 0;
                    // The loop does not stop after the first row, so with the rows ordered by ID
                    // descending, intID ends up as the last row read, which is the lowest Control
                    // ID. For example, Control IDs 15 and 12 are read as 15 and then 12, leaving
                    // 12. With no Control row, intID stays 0.
                    while (dr.Read())
                    {
                        intID = Convert.ToInt32(dr["ID"].ToString());
                    }
                    dr.Close();
                    
                    strSQL = "";
                    Comm_Select.Parameters.Clear();
                    // All four differences are added to one row in a single statement, so the
                    // Control totals equal the master totals when this returns.
                    strSQL = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    strSQL = strSQL + "ConvCredit=ConvCredit+@ConvCredit,";
                    strSQL = strSQL + "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strSQL = strSQL + "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    strSQL = strSQL + "Where TranType='Fees Journal' and ";
                    strSQL = strSQL + "TranID=@TranID and ID=@ID";
                    Comm_Select.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    Comm_Select.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    Comm_Select.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    Comm_Select.Parameters["@TranID"].Value = intTranID;
                    Comm_Select.Parameters["@ID"].Value = intID;
                    Comm_Select.Parameters["@ConvDebit"].Value = dblDebit;
                    Comm_Select.Parameters["@ConvCredit"].Value = dblCredit;
                    Comm_Select.Parameters["@ConvNetAmount"].Value = dblNetDiff;
                    Comm_Select.Parameters["@ConvVATAmount"].Value = dblVATDiff;
                    Comm_Select.CommandText = strSQL;
                    Comm_Select.ExecuteNonQuery();
                }
                
                // Unlike the Journal pass, these WIP amounts are multiplied without rounding. The
                // rows are chosen by the TranType and by JournalID equal to ID, not by intTranID.
                strSQL = "Update WIP Set ConvNetAmount=NetAmount*@Conv,";
                strSQL = strSQL + "ConvGrossAmount=GrossAmount*@Conv,ConvGrossAmount1=GrossAmount*@Conv, ";
                strSQL = strSQL + "ConvVATAmount=VATAmount*@Conv ";
                strSQL = strSQL + "Where TranType='Fees Journal' and ";
                strSQL = strSQL + "JournalID=@ID";
                Comm_Select.Parameters.Clear();

                Comm_Select.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));                
                Comm_Select.Parameters.Add(new SqlParameter("@Conv", SqlDbType.Decimal));
                Comm_Select.Parameters["@ID"].Value = ID;
                Comm_Select.Parameters["@Conv"].Value = dblCurrencyFactor;
                Comm_Select.CommandText = strSQL;
                Comm_Select.ExecuteNonQuery();

                Cursor.Current = Cursors.Default;
                // The command is disposed only on this success path.
                Comm_Select.Dispose();
            }
            catch (SqlException er)
            {
                // The error is only recorded: no rollback happens here, and updates already sent
                // inside SQLTran stay pending until the caller acts on the transaction.
                ErrorMsg = er.ToString();
                if (dr != null) dr.Close();
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
      /// Function for Roundoff Calculations
      /// </summary>
        static public double Round(double dblVal, int intDigit)
        {            
            // The scaled value is passed through its default string form and parsed back, so
            // rounding works on the number as that string shows it rather than on the raw binary
            // product.
            double dblNumber=Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
            // Adding 0.5 and taking the floor rounds halves upward. For example, 3.125 scaled to
            // 312.5 becomes 313, so the result is 3.13, while -3.125 scaled to -312.5 becomes
            // floor(-312.0) = -312, so the result is -3.12. The sign times absolute value gives
            // the same result as the floor alone.
            dblNumber= Math.Sign(dblNumber) * Math.Abs(Math.Floor(dblNumber + 0.5));
            return dblNumber / Math.Pow(10, intDigit);
        }

        private static string AddTranTypeParameters(SqlCommand command, string strTranType)
        {
            // The input is treated as values joined by the quote-comma-quote separator, so "Fees
            // Journal','Credit Note" splits into two values. A quote at the very start or end is
            // not stripped and stays part of a value. A null or empty string yields one parameter
            // holding an empty string.
            string[] values = (strTranType ?? "").Split(new string[] { "','" }, StringSplitOptions.None);
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // The names are numbered by position, so a command should receive this call only
                // once or the names would clash.
                names[i] = "@TranType" + i;
                SqlParameter param = new SqlParameter(names[i], SqlDbType.VarChar);
                param.Value = values[i];
                command.Parameters.Add(param);
            }
            // The result is the placeholder list for an IN clause, such as "@TranType0,@TranType1"
            // for two values; the values themselves travel as VarChar parameters rather than as
            // text in the SQL.
            return string.Join(",", names);
        }
        #region Define Properties

        /// <summary>
        /// These properties read and write the backing fields directly, with no checks.
        /// </summary>
        public string InvoiceType
        {
            set { strInvType = value; }
            get { return strInvType; }
        }
        /// <summary>
        /// The grid fetch methods write strInvSubType into the TranSubType column of every row they
        /// return instead of the value stored in Journal.
        /// </summary>
        public string InvoiceSubType
        {
            set { strInvSubType = value; }
            get { return strInvSubType; }
        }
        public string BillType
        {
            set { strBillType = value; }
            get { return strBillType; }
        }
        #endregion

        /// <summary>
        /// This function will fetch the fees journals for the datagrid
        /// </summary>

        public DataTable FetchGridData(string strTranType, string TransactionYear)
        {
            // Returns one row per Master Control journal whose TranType is in strTranType, or null
            // after a SqlException, with the message left in ErrorMsg.
            string strSQL;
            SqlDataReader dr = null;
            DataTable dtTable = null;
            SqlCommand Comm_Select = new SqlCommand();

            Cursor.Current = Cursors.WaitCursor;

            // Client and Name use inner joins, so a journal without a matching client and name
            // record is left out. Job, analysis and period use outer joins and may come back NULL.
            strSQL = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.PeriodNo,PD.PeriodDesc,J.TranType, ";
            strSQL = strSQL + "J.TranSubType, J.Purpose, J.ClientID,J.JobID,J.NominalID,J.AnalysisID,NA.Description, ";
            strSQL = strSQL + "J.NetAmount,J.VATAmount,J.GrossAmount, J.VATCode,J.VATRate,J.Narration, ";
            strSQL = strSQL + "NM.Name ClientName,JB.Name As JobName, J.YearFlag From Journal J ";
            strSQL = strSQL + "Inner Join Client CL ON J.ClientID = CL.ID ";
            strSQL = strSQL + "Inner Join Name NM ON NM.ID = CL.NameID ";
            strSQL = strSQL + "Left Outer Join Job JB ON J.JobID = JB.ID ";
            strSQL = strSQL + "Left Outer Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) ";
            strSQL = strSQL + "Left Outer Join PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
            // The helper adds its parameters to Comm_Select while the SQL is being built, so this
            // command must be the one that runs the query.
            strSQL = strSQL + "Where J.TranType IN (" + AddTranTypeParameters(Comm_Select, strTranType) + ") AND ";
            strSQL = strSQL + "J.TranSubTYpe = 'Master Control' ";

            // Any TransactionYear text other than these two exact strings adds no year filter, so
            // rows of both years are returned.
            if (TransactionYear == "Current Year Transactions")
                strSQL = strSQL + "AND J.YearFlag = 'C' ";
            else if (TransactionYear == "Previous Year Transactions")
                strSQL = strSQL + "AND J.YearFlag = 'L' ";

            try
            {
                dtTable = new DataTable();
                Comm_Select.Connection = this.Connection;
                Comm_Select.CommandText = strSQL;
                
                // The connection is opened only if it is closed, but it is closed again on both
                // exit paths, even when it was already open on entry.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                dr = Comm_Select.ExecuteReader();

                // The column order here must match the position of each value in the object array
                // added per row below.
                dtTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                dtTable.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtTable.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranType", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranSubType", System.Type.GetType("System.String"));
                dtTable.Columns.Add("Purpose", System.Type.GetType("System.String"));
                dtTable.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dtTable.Columns.Add("JobId", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("JobName", System.Type.GetType("System.String"));
                dtTable.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dtTable.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                dtTable.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dtTable.Columns.Add("Analysis", System.Type.GetType("System.String"));
                dtTable.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dtTable.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dtTable.Columns.Add("Narration", System.Type.GetType("System.String"));
                dtTable.Columns.Add("YearFlag", System.Type.GetType("System.String"));
                
                while (dr.Read())
                {
                    // A NULL TranDate becomes DateTime.MinValue, which is what Convert.ToDateTime
                    // returns for null. dtTranDate and PeriodDesc are members, so they hold the
                    // last row's values after the loop.
                    if (dr["TranDate"] == System.DBNull.Value)
                    {
                        dtTranDate = Convert.ToDateTime(null);
                    }
                    else
                    {
                        dtTranDate = Convert.ToDateTime(dr["TranDate"]);
                    }

                    // A NULL job name from the outer join becomes an empty string through
                    // Convert.ToString.
                    string strJob = Convert.ToString(dr["JobName"]);
                    string strAnalysis = "";
                    strAnalysis = Convert.ToString(dr["Description"]);
                    // A missing or blank analysis description means the journal has no single
                    // analysis record, and it is shown as "Split Analysis".
                    if (strAnalysis.Trim() == "") strAnalysis = "Split Analysis";

                    // Current-year rows with period 9999 are labelled "Future Period". Other
                    // current-year rows use the PeriodsDate description, and every row whose
                    // YearFlag is not "C" is labelled "Previous Year".
                    if (Convert.ToString(dr["YearFlag"]) == "C")
                    {
                        if (Convert.ToInt32(dr["PeriodNo"]) == 9999) PeriodDesc = "Future Period";
                        else PeriodDesc = Convert.ToString(dr["PeriodDesc"]);
                    }
                    else
                    {
                        PeriodDesc = "Previous Year";
                    }

                    double NetAmount = Convert.ToDouble(dr["NetAmount"]);
                    double VATAmount = Convert.ToDouble(dr["VATAmount"]);
                    double GrossAmount = Convert.ToDouble(dr["GrossAmount"]);
                    string strPurpose = dr["Purpose"].ToString();
                    // Credit-type purposes are shown as negative amounts. For example, a "Rounding
                    // Credit" row with net 10.00, VAT 2.00 and gross 12.00 is shown as -10.00,
                    // -2.00 and -12.00.
                    if (strPurpose == "Op. Bal (Cr.)" || strPurpose == "Write-Off Bad Debts" || strPurpose == "Rounding Credit" || strPurpose == "Op. Bal (Cr.) without VAT" || strPurpose == "OpBal(Cr)NoVAT")
                    {
                        NetAmount = NetAmount * -1;
                        VATAmount = VATAmount * -1;
                        GrossAmount = GrossAmount * -1;
                    }

                    string strPurposeDesc = "";
                    // Two short stored codes are expanded for display. "OpBal(Cr)NoVAT" is both
                    // negated above and relabelled here, while "OpBal(Dr)NoVAT" is only
                    // relabelled.
                    if (Convert.ToString(dr["Purpose"]) == "OpBal(Dr)NoVAT")
                        strPurposeDesc = "Op. Bal (Dr.) without VAT";
                    else if (Convert.ToString(dr["Purpose"]) == "OpBal(Cr)NoVAT")
                        strPurposeDesc = "Op. Bal (Cr.) without VAT";
                    else
                        strPurposeDesc = Convert.ToString(dr["Purpose"]);

                    // The values must stay in the same order as the columns defined above, because
                    // the row is filled by position.
                    dtTable.Rows.Add(new object[] {
                         Convert.ToInt32(dr["ID"]),
                         Convert.ToInt32(dr["TRANID"]),
                         Convert.ToString(dr["DOCNO"]),
                         Convert.ToString(dr["RefNo"]),                         
                         dtTranDate,
                         Convert.ToInt32(dr["PeriodNo"]),
                         PeriodDesc,
                         Convert.ToString(dr["TranType"]),
                         strInvSubType,
                         strPurposeDesc,
                         Convert.ToInt32(dr["ClientID"]),
                         Convert.ToString(dr["ClientName"]),
                         Convert.ToInt32(dr["JobID"]),
                         strJob, 
                         Convert.ToInt32(dr["NominalID"]),
                         Convert.ToInt32(dr["AnalysisID"]),
                         NetAmount,
                         VATAmount,
                         GrossAmount,
                         strAnalysis,
                         Convert.ToString(dr["VATCode"]),
                         Convert.ToDouble(dr["VATRate"]),   
                         Convert.ToString(dr["Narration"]),
                         Convert.ToString(dr["YearFlag"])
                    }
                    );
                }
                dr.Close();

                Comm_Select.Dispose();
                // The connection is closed even if it was open before the call, so a caller
                // sharing it must reopen it.
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return dtTable;
            }
            catch (SqlException er)
            {
                // Callers must check for null and read ErrorMsg; an exception other than
                // SqlException is not caught here.
                ErrorMsg = er.ToString();
                if (dr != null) dr.Close();
                Comm_Select.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// This function will fetch the gridview with currency adjustment journals
        /// </summary>
        public DataTable FetchCurrencyAdjGridData(string strTranType, string TransactionYear)
        {
            // Works like FetchGridData but returns a narrower table holding only NetAmount,
            // without VAT or gross columns, and with Purpose shown as stored, with no sign change
            // or relabelling.
            string strSQL;
            SqlDataReader dr = null;
            DataTable dtTable = null;
            SqlCommand Comm_Select = new SqlCommand();

            Cursor.Current = Cursors.WaitCursor;

            // The joins and filters are the same as in FetchGridData, so the two grids list the
            // same journals and differ only in their columns.
            strSQL = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.PeriodNo,PD.PeriodDesc,J.TranType, ";
            strSQL = strSQL + "J.TranSubType,J.ClientID,J.JobID,J.NominalID,J.AnalysisID,J.Purpose,NA.Description, ";
            strSQL = strSQL + "J.NetAmount,J.Narration, ";
            strSQL = strSQL + "NM.Name ClientName,JB.Name As JobName, J.YearFlag From Journal J ";
            strSQL = strSQL + "Inner Join Client CL ON J.ClientID = CL.ID ";
            strSQL = strSQL + "Inner Join Name NM ON NM.ID = CL.NameID ";
            strSQL = strSQL + "Left Outer Join Job JB ON J.JobID = JB.ID ";
            strSQL = strSQL + "Left Outer Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) ";
            strSQL = strSQL + "Left Outer Join PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
            strSQL = strSQL + "Where J.TranType IN (" + AddTranTypeParameters(Comm_Select, strTranType) + ") AND ";
            strSQL = strSQL + "J.TranSubTYpe = 'Master Control' ";

            if (TransactionYear == "Current Year Transactions")
                strSQL = strSQL + "AND J.YearFlag = 'C' ";
            else if (TransactionYear == "Previous Year Transactions")
                strSQL = strSQL + "AND J.YearFlag = 'L' ";

            try
            {
                dtTable = new DataTable();
                Comm_Select.Connection = this.Connection;
                Comm_Select.CommandText = strSQL;

                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                dr = Comm_Select.ExecuteReader();

                // Purpose comes after AnalysisID in this table, unlike in FetchGridData, and the
                // row array below follows this order.
                dtTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                dtTable.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtTable.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranType", System.Type.GetType("System.String"));
                dtTable.Columns.Add("TranSubType", System.Type.GetType("System.String"));
                dtTable.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dtTable.Columns.Add("JobId", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("JobName", System.Type.GetType("System.String"));
                dtTable.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                dtTable.Columns.Add("Purpose", System.Type.GetType("System.String"));
                dtTable.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dtTable.Columns.Add("Analysis", System.Type.GetType("System.String"));
                dtTable.Columns.Add("Narration", System.Type.GetType("System.String"));
                dtTable.Columns.Add("YearFlag", System.Type.GetType("System.String"));

                while (dr.Read())
                {
                    if (dr["TranDate"] == System.DBNull.Value)
                    {
                        dtTranDate = Convert.ToDateTime(null);
                    }
                    else
                    {
                        dtTranDate = Convert.ToDateTime(dr["TranDate"]);
                    }

                    string strJob = Convert.ToString(dr["JobName"]);
                    string strAnalysis = "";
                    strAnalysis = Convert.ToString(dr["Description"]);
                    if (strAnalysis.Trim() == "") strAnalysis = "Split Analysis";

                    if (Convert.ToString(dr["YearFlag"]) == "C")
                    {
                        if (Convert.ToInt32(dr["PeriodNo"]) == 9999) PeriodDesc = "Future Period";
                        else PeriodDesc = Convert.ToString(dr["PeriodDesc"]);
                    }
                    else
                    {
                        PeriodDesc = "Previous Year";
                    }

                    string strPurposeDesc = "";

                    // NetAmount is copied with its stored sign, and TranSubType is again taken
                    // from strInvSubType rather than from the row.
                    dtTable.Rows.Add(new object[] {
                         Convert.ToInt32(dr["ID"]),
                         Convert.ToInt32(dr["TRANID"]),
                         Convert.ToString(dr["DOCNO"]),
                         Convert.ToString(dr["RefNo"]),                         
                         dtTranDate,
                         Convert.ToInt32(dr["PeriodNo"]),
                         PeriodDesc,
                         Convert.ToString(dr["TranType"]),
                         strInvSubType,
                         Convert.ToInt32(dr["ClientID"]),
                         Convert.ToString(dr["ClientName"]),
                         Convert.ToInt32(dr["JobID"]),
                         strJob, 
                         Convert.ToInt32(dr["NominalID"]),
                         Convert.ToInt32(dr["AnalysisID"]),  
                         Convert.ToString(dr["Purpose"]),    
                         Convert.ToDouble(dr["NetAmount"]), 
                         strAnalysis,
                         Convert.ToString(dr["Narration"]),
                         Convert.ToString(dr["YearFlag"])
                    }
                    );
                }
                dr.Close();

                Comm_Select.Dispose();
                Comm_Select = null;

                // As in FetchGridData, the connection is closed whatever its state was on entry.
                this.Connection.Close();

                Cursor.Current = Cursors.Default;
                return dtTable;
            }
            catch (SqlException er)
            {
                // The handler returns null and leaves the details in ErrorMsg; the reader is
                // closed only if it was opened before the failure.
                ErrorMsg = er.ToString();
                if (dr != null) dr.Close();
                Comm_Select.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }
    }
}
