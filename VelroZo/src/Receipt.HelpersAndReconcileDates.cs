/*
 * Holds the database helpers that receipt posting relies on. InsertContraDiscJournal adds a
 * discount debit line to the Journal through the caller's command and updates the nominal analysis
 * balance. The two fees-balance methods rebuild client and job fees balances from WIP and Journal
 * totals, using scratch tables named after the client; they run on Connection under SaveTran, so
 * that transaction must already be open. The lookups and the two payment-reference updates each
 * open their own connection from the connection string, so they run outside that transaction.
 * Errors go to a message box or to strErrMsg, and the method then returns false, null, zero or a
 * default date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Receipt
    {
        //This function will insert the Contra-Discount journal lines
        private bool InsertContraDiscJournal(SqlCommand objSQlComm)
        {
            // A zero discount posts nothing and counts as success, so the balance update below is
            // skipped too.
            if (dbl_DAmt == 0) return true;

            // The command is shared with the caller, so its earlier parameters are cleared before
            // the same names are added again below.
            objSQlComm.Parameters.Clear();


            try
            {
                // The statement has 29 columns and 29 matching placeholders. A column added here
                // also needs its placeholder and a parameter below, in the same order.
                string strOS1 = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strOS1 += "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                strOS1 += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,CONVDEBIT,CONVCREDIT,CONVDISCAMOUNT, ";
                strOS1 += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strOS1 += " VALUES ";
                strOS1 += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strOS1 += "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                strOS1 += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,@CONVDEBIT,@CONVCREDIT,@CONVDISCAMOUNT, ";
                strOS1 += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strOS1;

                // The parameters are only declared here with their SQL types. Their values are set
                // by name further down.
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVDEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVCREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVDISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // The fallback is written back into intCostCentreID itself, so later code that
                // reads that member also sees the default cost centre rather than zero.
                if (intCostCentreID == 0)
                    intCostCentreID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = int_TranID;
                objSQlComm.Parameters["@CLIENTID"].Value = int_CID;
                objSQlComm.Parameters["@JOBID"].Value = int_JID;
                objSQlComm.Parameters["@DocNO"].Value = str_DocNo;
                objSQlComm.Parameters["@REFNO"].Value = str_RefNo;
                objSQlComm.Parameters["@PayType"].Value = str_PayType;
                // Convert.ToDateTime(null) is DateTime.MinValue, so an unset date is sent as SQL
                // NULL. The test reads dtDocDate, while the value written is dt_DocDate.
                if (dtDocDate != Convert.ToDateTime(null)) objSQlComm.Parameters["@DOCDATE"].Value = dt_DocDate;
                else objSQlComm.Parameters["@DOCDATE"].Value = System.DBNull.Value;
                objSQlComm.Parameters["@TRANDATE"].Value = dt_TranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = int_PeriodNo;
                // Receipt/Analysis are the same type and subtype that CostCentre and
                // FetchReceiptDiscountData search for, so they find lines written here.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dbl_HeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = str_HeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = int_DiscountID;
                objSQlComm.Parameters["@ANALYSISID"].Value = int_AnalysisID;
                // The discount is posted only on the debit side of the discount nominal, and the
                // same amount is recorded as DiscAmount. Credit and allocation are zero.
                objSQlComm.Parameters["@DEBIT"].Value = dbl_DAmt;
                objSQlComm.Parameters["@CREDIT"].Value = 0d;
                objSQlComm.Parameters["@NARRATION"].Value = "";
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0d;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbl_DAmt;
                // Converted values are the amount times dblCurrencyFactor, rounded to 2 places by
                // Round. For example, 20 × 0.8333 = 16.666 becomes 1666.6 when scaled,
                // floor(1667.1) gives 1667, and the result is 16.67.
                objSQlComm.Parameters["@CONVDEBIT"].Value = Round(dbl_DAmt * dblCurrencyFactor, 2);
                objSQlComm.Parameters["@CONVCREDIT"].Value = 0.00;
                objSQlComm.Parameters["@CONVDISCAMOUNT"].Value = Round(dbl_DAmt * dblCurrencyFactor, 2);
                objSQlComm.Parameters["@YEARFLAG"].Value = str_YearFlag;
                objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // This runs on the caller's connection and any transaction set on the command.
                // Afterwards, unless intPeriodNo is 9999 or strYearFlag is "L",
                // Functions.UpdateNomAnalBalance receives intDiscountID, 0 and dbl_DAmt. These are
                // read from members other than the underscored ones used for the insert.
                objSQlComm.ExecuteNonQuery();


                //Update the NominalAnalysis Balance
                if (intPeriodNo != 9999 && strYearFlag != "L")
                    Functions.UpdateNomAnalBalance(objSQlComm, intDiscountID, 0d, dbl_DAmt);
                return true;
            }
            catch (SqlException SQLex)
            {
                // On a SQL error the caller's command is disposed here and false is returned, so
                // the caller must not reuse that command. Exceptions other than SqlException are
                // not caught.
                MessageBox.Show(SQLex.ToString());
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Scales the value by 10^intDigit, formats it to a string and parses it back, then adds
        /// 0.5, floors, reapplies the sign and scales back. Round(-1.234, 2): -123.4 →
        /// floor(-122.9) = -123 → -1.23. For negatives this equals floor(x + 0.5), so a scaled -2.5
        /// becomes -2, rounding the half toward zero.
        /// </summary>
        public static double Round(double dblVal, int intDigit)
        {
            double dblNum = Convert.ToDouble(
                    Convert.ToString(dblVal * Math.Pow(10, intDigit))
                );

            dblNum = Math.Sign(dblNum) * Math.Abs(Math.Floor(dblNum + .5));

            return dblNum / (Math.Pow(10, intDigit));
        }

        /// <summary>
        /// Finds the cost centre stored on the receipt's analysis lines for this transaction,
        /// client and job. It returns 0 when no row matches or the value is NULL or not numeric. It
        /// uses its own connection, outside any transaction on Connection.
        /// </summary>
        private int CostCentre(int intClientID, int intJobID, int intTranID)
        {
            int intCostCentreID = 0;
            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            SqlCommand comm = new SqlCommand();
            SqlDataReader reader = null;
            comm.Connection = CN;

            if (CN.State == ConnectionState.Closed) CN.Open();

            string strSQL = "Select CostCentreID from Journal where TranID=@TranID and TranType='Receipt' and TranSubType='Analysis' and ClientID=@ClientID and JobID=@JobID";
            comm.CommandText = strSQL;
            comm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
            comm.Parameters["@TRANID"].Value = intTranID;
            comm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            comm.Parameters["@CLIENTID"].Value = intClientID;
            comm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            comm.Parameters["@JOBID"].Value = intJobID;
            reader = comm.ExecuteReader();

            // Each row overwrites the previous value, so with several rows the last one read wins.
            // There is no ORDER BY, so which row that is isn't fixed.
            while (reader.Read())
            {
                // A NULL column gives an empty string, which Convert.ToInt32 rejects.
                // SetIntegerValue turns that into 0.
                intCostCentreID = SetIntegerValue(reader["CostCentreID"].ToString().Trim());
            }
            reader.Close();
            comm.Dispose();
            CN.Close();
            CN.Dispose();
            return intCostCentreID;
        }

        /// <summary>
        /// Recalculates one client's FeesBalance. It collects partial sums into a per-client
        /// scratch table, totals them into a second scratch table, and copies that total into
        /// Client. Every statement runs on Connection inside SaveTran, so all of it commits or
        /// rolls back with that transaction.
        /// </summary>
        public void UpdateClientFeesBalance(int intClientID)
        {
            SqlCommand comm = new SqlCommand("", Connection);
            comm.Transaction = SaveTran;
            comm.Parameters.Clear();

            string strSQL = string.Empty;

            //drop the table Temp_CFees
            string strTemp1 = "Temp_CFees" + intClientID.ToString();
            // Drops a table left over from an earlier run. The error when no such table exists is
            // swallowed.
            try
            {
                strSQL = "DROP TABLE " + strTemp1;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Create the table Temp_CFees
            strSQL = "CREATE TABLE " + strTemp1 + " (Amount numeric(16,2)) ";
            // Amount is numeric(16,2), so each partial sum is stored rounded to 2 decimal places.
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //Make inserts in the Temp_CFees table
            strSQL = "INSERT INTO " + strTemp1 + " SELECT SUM(GrossAmount) FROM WIP ";
            // Bills and sales credit notes add their GrossAmount as stored. These WIP rows are
            // matched on ParentClientID, while the Journal rows below are matched on ClientID.
            strSQL += "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            // With draft billing on, only signed-off rows, or rows whose flag is NULL or empty,
            // count toward the balance.
            if (DraftBilling == "Yes")
                strSQL += "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";
            strSQL += "And ParentClientID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            // Receipts subtract both amount and discount. A receipt with GrossAmount 100 and
            // AllocDisc 5 contributes -105.
            strSQL = "INSERT INTO " + strTemp1 + " SELECT SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strSQL += "WHERE TranType = 'Receipt' ";
            strSQL += "AND ParentClientID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            // Each of these SUMs has no GROUP BY, so each INSERT adds exactly one row, and that
            // row is NULL when nothing matches. Journal rows with a nonzero Debit add GrossAmount
            // here.
            strSQL = "INSERT INTO " + strTemp1 + " SELECT SUM(GrossAmount) FROM Journal ";
            strSQL += "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL += "AND Debit <> 0 ";
            strSQL += "And ClientID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            // Rows with a nonzero Credit subtract GrossAmount. A row with both Debit and Credit
            // nonzero is counted by both inserts.
            strSQL = "INSERT INTO " + strTemp1 + " SELECT SUM(-GrossAmount) FROM Journal ";
            strSQL += "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL += "AND Credit <> 0 ";
            strSQL += "And ClientID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //drop the table Temp_Balance
            string strTemp = "Temp_Balance" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTemp;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Create the table Temp_Balance
            strSQL = "CREATE TABLE " + strTemp + " (Amount numeric(16,2)) ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //Make inserts in the Temp_Balance table
            strSQL = "INSERT INTO " + strTemp + " SELECT SUM(Amount) FROM " + strTemp1 + " ";
            // SUM skips NULL parts. Bills 1000, receipts -400 and two empty journal sums give 600.
            // If all four parts are NULL, the total is NULL.
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();


            //drop the table Temp_CFees
            try
            {
                strSQL = "DROP TABLE " + strTemp1;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Update client balance
            strSQL = "UPDATE Client SET Client.FeesBalance = " + strTemp + ".Amount ";
            // Joins Client to the single-row balance table, so only the client with this ID
            // changes. A NULL total is written as NULL here.
            strSQL += "FROM Client, " + strTemp + " WHERE Client.ID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();
            //drop the table Temp_Balance
            try
            {
                strSQL = "DROP TABLE " + strTemp;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }
            //Update client balance if NULL
            strSQL = "UPDATE Client SET FeesBalance = 0 where FeesBalance is null ";
            // This reset has no client filter. It sets every client with a NULL FeesBalance to 0,
            // not only this one.
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();
            comm.Dispose();
            comm.Cancel();
        }

        /// <summary>
        /// Same process as UpdateClientFeesBalance, but per job. Each partial sum is grouped by
        /// JobID, and WIP is matched on ClientID rather than ParentClientID. Receipts count only
        /// for JobID &gt; 0. All statements run on Connection inside SaveTran.
        /// </summary>
        public void UpdateClientJobFeesBalance(int intClientID)
        {
            SqlCommand comm = new SqlCommand("", Connection);
            comm.Transaction = SaveTran;
            comm.Parameters.Clear();

            string strSQL = string.Empty;

            //drop the table Temp_CFees
            string strTemp1 = "Temp_CFees" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTemp1;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Create the table Temp_CFees
            strSQL = "CREATE TABLE " + strTemp1 + " (JobID int, Amount numeric(16,2)) ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //Make inserts in the Temp_CFees table
            strSQL = "INSERT INTO " + strTemp1 + " SELECT JobID, SUM(GrossAmount) FROM WIP ";
            strSQL += "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            if (DraftBilling == "Yes")
                strSQL += "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";
            // GROUP BY gives one row per job with matching bills, and none when nothing matches.
            // Jobs with no activity therefore get no row.
            strSQL += "and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            strSQL = "INSERT INTO " + strTemp1 + " SELECT JobID, SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strSQL += "WHERE TranType = 'Receipt' ";
            strSQL += "AND JobID > 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            strSQL = "INSERT INTO " + strTemp1 + " SELECT JobID, SUM(GrossAmount) FROM Journal ";
            strSQL += "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL += "AND Debit <> 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            strSQL = "INSERT INTO " + strTemp1 + " SELECT JobID, SUM(-GrossAmount) FROM Journal ";
            strSQL += "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL += "AND Credit <> 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //drop the table Temp_Balance
            string strTemp = "Temp_Balance" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTemp;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Create the table Temp_Balance
            strSQL = "CREATE TABLE " + strTemp + " (JobID int, Amount numeric(16,2)) ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();

            //Make inserts in the Temp_Balance table
            strSQL = "INSERT INTO " + strTemp + " SELECT JobID, SUM(Amount) FROM " + strTemp1 + " GROUP BY JobID ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();


            //drop the table Temp_CFees
            try
            {
                strSQL = "DROP TABLE " + strTemp1;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }

            //Update client job balance
            strSQL = "UPDATE Job SET Job.FeesBalance = " + strTemp + ".Amount ";
            // This is an inner join on JobID, so jobs of this client without a row in the balance
            // table keep their old FeesBalance. No NULL reset follows here.
            strSQL += "FROM Job, " + strTemp + " WHERE Job.ID = " + strTemp + ".JobID and Job.ClientID = " + intClientID.ToString() + " ";
            comm.CommandText = strSQL;
            comm.ExecuteNonQuery();
            //drop the table Temp_Balance
            try
            {
                strSQL = "DROP TABLE " + strTemp;
                comm.CommandText = strSQL;
                comm.ExecuteNonQuery();
            }
            catch { }
            comm.Dispose();
            comm.Cancel();
        }

        /// <summary>
        /// Takes the member ID as a Journal row ID, looks up that row's TranID, and returns every
        /// receipt analysis line of that transaction with a nonzero DiscAmount. On a SQL error it
        /// returns null and stores the message in strErrMsg, so callers must check for null.
        /// </summary>
        public DataTable FetchReceiptDiscountData()
        {
            DataTable dt = new DataTable();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string strSQL = "";

                strSQL = "Select ID,DiscAmount,Debit,Credit from Journal where TranType='Receipt' and TranSubType='Analysis' and DiscAmount<>0 and TranID in(Select TranID from Journal where ID=@ID) ";

                SqlCommand comm = new SqlCommand(strSQL, Connection);
                comm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                comm.Parameters["@ID"].Value = ID;
                SqlDataAdapter da = new SqlDataAdapter(comm);
                // Fill opens Connection if it is closed and closes it again afterwards. If
                // Connection is already open, it is left open.
                da.Fill(dt);
                Cursor.Current = Cursors.Default;
                return dt;
            }
            catch (SqlException SQLex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLex.Message;
                return null;
            }
        }

        double SetDoubleValue(object Val)
        {
            double DblVal = 0;
            try
            {
                DblVal = Convert.ToDouble(Val);
            }
            catch { }
            return DblVal;
        }

        /// <summary>
        /// Returns DateTime(1,1,1), which is DateTime.MinValue, when conversion fails. This is the
        /// same empty-date value that Convert.ToDateTime(null) gives elsewhere in this class.
        /// </summary>
        DateTime SetDateTimeValue(object Val)
        {
            DateTime tmDte = new DateTime(1, 1, 1);
            try
            {
                tmDte = Convert.ToDateTime(Val);
            }
            catch { }
            return tmDte;
        }
        /// <summary>
        /// Failing input such as "", "12.7" as a string, DBNull or an out-of-range number yields 0.
        /// A boxed double such as 12.7 is rounded to 13.
        /// </summary>
        int SetIntegerValue(object Val)
        {
            int IntVal = 0;
            try
            {
                IntVal = Convert.ToInt32(Val);
            }
            catch { }

            return IntVal;
        }

        /// <summary>
        /// Reads the rate for the currency whose date range contains dt. Both bounds are inclusive
        /// and compared using dt's full time of day. It returns 0 when no range matches or on a SQL
        /// error.
        /// </summary>
        private double GetCurrencyRate(int intCurrencyID, DateTime dt)
        {
            double DoubVal = 0.00;
            string strSQL = "SELECT RATE FROM CURRENCYRATE Where CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT";

            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            SqlCommand comm = new SqlCommand(strSQL, CN);

            try
            {
                if (CN.State == ConnectionState.Closed)
                {
                    CN.Open();
                }
                comm.Parameters.Add(new SqlParameter("@CURRID", SqlDbType.Int));
                comm.Parameters["@CURRID"].Value = intCurrencyID;

                comm.Parameters.Add(new SqlParameter("@DT", SqlDbType.DateTime));
                comm.Parameters["@DT"].Value = dt;

                SqlDataReader reader = comm.ExecuteReader();

                // Only the first row is used. Overlapping ranges have no ORDER BY, so which one is
                // read isn't fixed.
                if (reader.Read())
                {
                    DoubVal = SetDoubleValue(reader["RATE"].ToString());
                }

                reader.Close();
                CN.Close();
                CN.Dispose();
                comm.Dispose();

                return DoubVal;
            }
            catch (SqlException SQLex)
            {
                CN.Close();
                CN.Dispose();
                // The fixed text is passed as the message and the SQL error as the caption.
                // Execution then continues and returns 0.
                MessageBox.Show("Read Currency Rate", SQLex.Message.ToString());
                return DoubVal;
            }

        }

        /// <summary>
        /// Returns the client's CurrencyID. It gives 0 for an unknown client, a NULL value, or a
        /// SQL error, in which case the message goes to strErrMsg.
        /// </summary>
        private int ClientCurrencyID(int intClientID)
        {
            Cursor.Current = Cursors.WaitCursor;

            int intCurrencyID = 0;

            string strSQL = "Select CurrencyID from Client where ID=@ID ";
            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            SqlCommand comm = new SqlCommand(strSQL, CN);
            comm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            comm.Parameters["@ID"].Value = intClientID;
            SqlDataReader reader = null;

            try
            {
                if (CN.State == ConnectionState.Closed)
                {
                    CN.Open();
                }
                reader = comm.ExecuteReader();
                while (reader.Read())
                {
                    // A NULL CurrencyID reads as an empty string, so it is skipped and 0 is kept.
                    if (reader["CurrencyID"].ToString() != "")
                        intCurrencyID = SetIntegerValue(reader["CurrencyID"].ToString());
                }
                reader.Close();
                CN.Close();
                CN.Dispose();
                comm.Dispose();
                Cursor.Current = Cursors.Default;
                return intCurrencyID;
            }
            catch (SqlException SQLex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLex.Message;
                CN.Close();
                CN.Dispose();
                if (reader != null) reader.Close();
                comm.Dispose();
                return intCurrencyID;
            }
        }

        /// <summary>
        /// Sets ReceiptID on the ClientPayments row PayID. It uses its own connection with no
        /// transaction, so the change commits at once, independently of SaveTran. It returns true
        /// even when no row matches.
        /// </summary>
        public bool UpdateClientRecePaymentWithReceiptID(int mID, int PayID)
        {
            SqlConnection CN = new SqlConnection(ConnectionString);

            SqlCommand comm = null;

            try
            {
                string strSql;
                // mID is an int placed in the SQL text inside quotes, so the server converts that
                // literal to ReceiptID's column type.
                strSql = "UPDATE ClientPayments SET ReceiptID= '" + mID + "' WHERE ID = @ID";
                if (CN.State == ConnectionState.Closed)
                {
                    CN.Open();
                }
                comm = new SqlCommand(strSql, CN);
                comm.CommandText = strSql;
                comm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                comm.Parameters["@ID"].Value = PayID;
                comm.ExecuteNonQuery();
                comm.Dispose();
                CN.Close();
                return true;
            }
            catch (SqlException SQLex)
            {
                CN.Close();
                if (comm != null) comm.Dispose();
                strErrMsg = SQLex.Message;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Stores PaymentRefID on the Journal row mID, but only if that row's TranType is Receipt.
        /// Otherwise zero rows change, and true is still returned. The update commits at once on
        /// its own connection.
        /// </summary>
        public bool UpdateClientRecePaymentRefID(int mID, string PaymentRefID)
        {
            SqlConnection CN = new SqlConnection(ConnectionString);
            SqlCommand comm = null;


            try
            {
                string strSql;
                strSql = "UPDATE JOURNAL SET ClientAccRefID = @ClientAccRefID WHERE TRANTYPE = 'Receipt' AND ID = @ID";
                if (CN.State == ConnectionState.Closed)
                {
                    CN.Open();
                }
                comm = new SqlCommand(strSql, CN);

                comm.CommandText = strSql;
                comm.Parameters.Add(new SqlParameter("@ClientAccRefID", SqlDbType.VarChar));
                // PaymentRefID must not be null. ToString is called on it, and the resulting
                // NullReferenceException is not caught here.
                comm.Parameters["@ClientAccRefID"].Value = PaymentRefID.ToString();
                comm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                comm.Parameters["@ID"].Value = mID;
                comm.ExecuteNonQuery();
                comm.Dispose();
                CN.Close();
                return true;
            }
            catch (SqlException SQLex)
            {
                CN.Close();
                if (comm != null) comm.Dispose();
                strErrMsg = SQLex.Message;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Returns the reconcile date of the first Receipt Master Control row with this document
        /// number. It returns DateTime.MinValue when there is none, when the value won't parse, or
        /// on a SQL error. The connection is opened before the try, so a failure to open it
        /// propagates to the caller.
        /// </summary>
        public DateTime GetReconcileDate(string strTempDocNo)
        {
            DateTime dt = Convert.ToDateTime(null);

            Cursor.Current = Cursors.WaitCursor;

            string strSQL = "select ReconcileDate from Journal where DocNo=@DocNo and TranType='Receipt' and TranSubType='Master Control' and ReconcileDate is not null ";

            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            CN.Open();
            SqlCommand comm = new SqlCommand(strSQL, CN);
            comm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
            comm.Parameters["@DocNo"].Value = strTempDocNo;

            try
            {
                SqlDataReader reader = null;
                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    try
                    {
                        // The date is converted via its string form, using the current culture. A
                        // parse failure is swallowed and leaves MinValue.
                        dt = Convert.ToDateTime(reader["ReconcileDate"].ToString());
                    }
                    catch { }
                }
                CN.Close();
                reader.Close();
                comm.Dispose();
                Cursor.Current = Cursors.Default;
                return dt;
            }
            catch (SqlException SQLex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLex.Message;
                CN.Close();
                comm.Dispose();
                return dt;
            }
        }

        /// <summary>
        /// Returns the Reconciled value of the first matching Master Control row that has a
        /// reconcile date. It returns "No" when no dated row exists, even if Reconciled is set on
        /// an undated row. A NULL value comes back as an empty string.
        /// </summary>
        public string GetReconciled(string strTempDocNo)
        {
            string strReconciled = "No";

            Cursor.Current = Cursors.WaitCursor;

            string strSQL = "select Reconciled from Journal where DocNo=@DocNo and TranType='Receipt' and TranSubType='Master Control' and ReconcileDate is not null ";

            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            CN.Open();
            SqlCommand comm = new SqlCommand(strSQL, CN);
            comm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
            comm.Parameters["@DocNo"].Value = strTempDocNo;

            try
            {
                SqlDataReader reader = null;
                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    try
                    {
                        strReconciled = reader["Reconciled"].ToString();
                    }
                    catch { }
                }
                CN.Close();
                reader.Close();
                comm.Dispose();
                Cursor.Current = Cursors.Default;
                return strReconciled;
            }
            catch (SqlException SQLex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLex.Message;
                CN.Close();
                comm.Dispose();
                return strReconciled;
            }
        }

        /// <summary>
        /// Same lookup as the DocNo overload, keyed by TranID instead, with the same MinValue
        /// result when nothing is found or the query fails.
        /// </summary>
        public DateTime GetReconcileDate(int intTempTranID)
        {
            DateTime dt = Convert.ToDateTime(null);

            Cursor.Current = Cursors.WaitCursor;

            string strSQL = "select ReconcileDate from Journal where TranID=@TranID and TranType='Receipt' and TranSubType='Master Control' and ReconcileDate is not null ";

            SqlConnection CN = new SqlConnection(Connection.ConnectionString);
            CN.Open();
            SqlCommand comm = new SqlCommand(strSQL, CN);
            comm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            comm.Parameters["@TranID"].Value = intTempTranID;

            try
            {
                SqlDataReader reader = null;
                reader = comm.ExecuteReader();
                if (reader.Read())
                {
                    try
                    {
                        dt = Convert.ToDateTime(reader["ReconcileDate"].ToString());
                    }
                    catch { }
                }
                CN.Close();
                reader.Close();
                comm.Dispose();
                Cursor.Current = Cursors.Default;
                return dt;
            }
            catch (SqlException SQLex)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLex.Message;
                CN.Close();
                comm.Dispose();
                return dt;
            }
        }
    }
}
