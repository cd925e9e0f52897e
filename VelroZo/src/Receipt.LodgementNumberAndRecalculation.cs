/*
 * Keeps receipt postings in the database consistent. It recomputes the converted
 * (currency-factored) amounts on the Journal rows of one receipt and rebalances them, rebuilds
 * allocation totals on WIP and Journal rows, issues the next free lodgement document number from
 * the TOKEN counter, and reads or writes receipt VAT dates. RecalculateConvertedAmount,
 * RecalculateJournalAllocAmount and IntialWIPAllocAmount run on this.Connection under the shared
 * SaveTran, so they belong inside a save the caller has already opened. GetNextLodgementNumber
 * instead reopens sqlConn, starts and commits its own transaction, and passes one command in turn
 * to GetLastLodgementToken, LodgementExists and UpdateToken. Most methods catch SqlException
 * (RecalculateJournalAllocAmount catches any exception) and report it through ErrorMsg or
 * strErrMsg instead of throwing.
 */
using System;
using System.Data; 
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Receipt
    {
        /// <summary>
        /// Procedure (void)
        /// </summary>
        /// <param name="_AdJID">int</param>
        public void RecalculateConvertedAmount(int _AdJID)
        {
            // Sql is reused for every statement below. dblBalance holds the debit/credit gap found
            // after conversion, and intRecID holds the Analysis row that absorbs that gap.
            string Sql = "";
            double dblTotalDebit = 0;
            double dblTotalCredit = 0;
            double dblBalance = 0;
            int intRecID=0;
            int intTranID = 0;
            SqlDataReader dtrRead = null;
            DataTable objSource = null;

            Cursor.Current = Cursors.WaitCursor;

            // A zero or negative currency factor is replaced by 1, so converted amounts then equal
            // the original amounts. dblClientCurrencyFactor, which is used only for
            // ConvGrossAmount1, gets no such check.
            if (dblCurrencyFactor <= 0)
                dblCurrencyFactor = 1;

            try
            {
                objSource = new DataTable(); 
                // Every statement runs on this.Connection inside SaveTran, so the connection must
                // already be open with that transaction begun. All updates made here commit or
                // roll back together with it.
                SqlCommand objSQlComm = new SqlCommand();
                objSQlComm.Connection = this.Connection;
                objSQlComm.Transaction = SaveTran;

                // The receipt's rows are first copied into this table because the reader must be
                // closed before the UPDATE commands can run on the same connection. Only one open
                // reader per connection is allowed unless multiple active result sets are enabled.
                DataTable _tmpJournal = new DataTable();
                _tmpJournal.Columns.Add("ID", System.Type.GetType("System.Int32"));
                _tmpJournal.Columns.Add("Debit", System.Type.GetType("System.Double"));
                _tmpJournal.Columns.Add("Credit", System.Type.GetType("System.Double"));
                _tmpJournal.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                _tmpJournal.Columns.Add("VATAmount", System.Type.GetType("System.Double"));

                objSQlComm.Parameters.Clear();
                // The given ID names one Journal row, and its TranID identifies the whole receipt.
                // Every later query works on all Receipt rows with that TranID. If several rows
                // matched, the last one read would win.
                Sql = "Select TranID From Journal Where TranType='Receipt' and ID=@ID";
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = _AdJID;
                objSQlComm.CommandText = Sql;
                dtrRead = objSQlComm.ExecuteReader();
                while (dtrRead.Read())
                {
                    intTranID = SetIntegerValue(dtrRead["TranID"].ToString());
                }
                dtrRead.Close();

                // When no Receipt row matches, intTranID stays 0 and the method ends without
                // changing anything.
                if (intTranID <= 0)
                    return;

                objSQlComm.Parameters.Clear();
                Sql = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Receipt' and TranID=@TranID";
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intTranID;
                objSQlComm.CommandText = Sql;
                dtrRead = objSQlComm.ExecuteReader();
                while (dtrRead.Read())
                {
                    DataRow objNewRow = _tmpJournal.NewRow();
                    objNewRow["ID"] = SetIntegerValue(dtrRead["ID"].ToString());
                    objNewRow["Debit"] = SetDoubleValue(dtrRead["Debit"].ToString());
                    objNewRow["Credit"] = SetDoubleValue(dtrRead["Credit"].ToString());
                    objNewRow["NetAmount"] = SetDoubleValue(dtrRead["NetAmount"].ToString());
                    objNewRow["VATAmount"] = SetDoubleValue(dtrRead["VATAmount"].ToString());
                    _tmpJournal.Rows.Add(objNewRow);

                }
                dtrRead.Close();

                int intID = 0;
                double dblDebit = 0;
                double dblCredit=0;
                double dblNetAmount=0;
                double dblVATAmount=0;

                // Each row's converted columns are overwritten from its own Debit, Credit,
                // NetAmount and VATAmount multiplied by the factor, then rounded to 2 places by
                // Round.
                foreach (DataRow dr2 in _tmpJournal.Rows)
                {
                    intID = 0;
                    dblDebit = 0;
                    dblCredit = 0;
                    dblNetAmount=0;
                    dblVATAmount=0;


                    intID = SetIntegerValue(dr2["ID"].ToString());
                    dblDebit = SetDoubleValue(dr2["Debit"].ToString());
                    dblCredit = SetDoubleValue(dr2["Credit"].ToString());
                    dblNetAmount = SetDoubleValue(dr2["NetAmount"].ToString());
                    dblVATAmount = SetDoubleValue(dr2["VATAmount"].ToString());

                    Sql = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    Sql += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    Sql += "ConvGrossAmount=@ConvGrossAmount, ConvGrossAmount1=@ConvGrossAmount1 Where ID=@ID";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));
                    objSQlComm.Parameters["@ID"].Value = intID;
                    objSQlComm.Parameters["@ConvDebit"].Value = Round(dblDebit * dblCurrencyFactor, 2);
                    objSQlComm.Parameters["@ConvCredit"].Value = Round(dblCredit * dblCurrencyFactor, 2);
                    objSQlComm.Parameters["@ConvNetAmount"].Value = Round(dblNetAmount * dblCurrencyFactor, 2);
                    objSQlComm.Parameters["@ConvVATAmount"].Value = Round(dblVATAmount * dblCurrencyFactor, 2);
                    // Gross is net plus VAT, rounded first and then converted with each factor.
                    // Net 100, VAT 20, dblCurrencyFactor 1.1 and dblClientCurrencyFactor 0.9 give
                    // ConvGrossAmount 132.00 and ConvGrossAmount1 108.00.
                    double _dbGross=0;
                    _dbGross=Round(dblNetAmount + dblVATAmount, 2);
                    objSQlComm.Parameters["@ConvGrossAmount"].Value = Round(_dbGross * dblCurrencyFactor, 2);
                    objSQlComm.Parameters["@ConvGrossAmount1"].Value = Round(_dbGross * dblClientCurrencyFactor, 2);
                    objSQlComm.CommandText = Sql;
                    objSQlComm.ExecuteNonQuery();
                }

                _tmpJournal.Dispose();
                _tmpJournal = null;

                // Rounding each row separately can leave converted debits and credits unequal.
                // These totals exclude the Master Control row, so only the other rows are balanced
                // against each other.
                Sql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                Sql += "From Journal Where TranType='Receipt' and TranID=@TranID ";
                Sql += "and TranSubType<>'Master Control'";
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intTranID;
                objSQlComm.CommandText = Sql;
                dtrRead = objSQlComm.ExecuteReader();
                while (dtrRead.Read())
                {
                    dblTotalDebit = SetDoubleValue(dtrRead["TotalDebit"].ToString());
                    dblTotalCredit = SetDoubleValue(dtrRead["TotalCredit"].ToString());
                }
                dtrRead.Close();

                // Any gap is pushed into one Analysis row's ConvDebit. A total debit of 150.01
                // against a credit of 150.00 gives dblBalance -0.01, which lowers that ConvDebit
                // by 0.01 so both totals match.
                if (dblTotalDebit != dblTotalCredit)
                {
                    dblBalance = (dblTotalCredit - dblTotalDebit);
                    dblBalance = Round(dblBalance, 2);

                    Sql = "";
                    // The @TranID parameter added for the previous sum is still in the collection,
                    // so this query reuses it. The descending order plus the break picks the
                    // highest-ID Analysis row; if there is none, intRecID stays 0.
                    Sql = "Select ID from Journal Where TranType='Receipt' ";
                    Sql += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
                    objSQlComm.CommandText = Sql;
                    dtrRead = objSQlComm.ExecuteReader();
                    while (dtrRead.Read())
                    {
                        intRecID = SetIntegerValue(dtrRead["ID"].ToString());
                        break;
                    }
                    dtrRead.Close();

                    Sql = "";
                    // The parameters are not cleared here, so @TranID stays in the collection
                    // alongside the new @ID and @ConvDebit. The statement references only those
                    // two.
                    Sql = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value=intRecID;
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objSQlComm.Parameters["@ConvDebit"].Value=dblBalance;
                    objSQlComm.CommandText = Sql;
                    objSQlComm.ExecuteNonQuery();
                }

                Sql = "";
                objSQlComm.Parameters.Clear();
                // Control rows are then reconciled with the Master Control row. Both sets of
                // converted totals are summed and rounded, and for each of the four columns the
                // master total minus the control total gives the adjustment.
                Sql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                Sql += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                Sql += "Where TranType='Receipt' and TranID=@TranID and TranSubType='Control'";
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value=intTranID;
                objSQlComm.CommandText=Sql;
                dtrRead=objSQlComm.ExecuteReader();
                double dbTotalControlDebit = 0;
                double dbTotalControlCredit = 0;
                double dbTotalControlNet = 0;
                double dbTotalControlVAT = 0;
                while (dtrRead.Read())
                {
                    dbTotalControlDebit = SetDoubleValue(dtrRead["TotalDebit"].ToString());
                    dbTotalControlCredit = SetDoubleValue(dtrRead["TotalCredit"].ToString());
                    dbTotalControlNet = SetDoubleValue(dtrRead["TotalNet"].ToString());
                    dbTotalControlVAT = SetDoubleValue(dtrRead["TotalVAT"].ToString());
                }
                dtrRead.Close();
                dbTotalControlDebit = Round(dbTotalControlDebit, 2);
                dbTotalControlCredit = Round(dbTotalControlCredit, 2);
                dbTotalControlNet = Round(dbTotalControlNet, 2);
                dbTotalControlVAT = Round(dbTotalControlVAT, 2);

                Sql = "";
                objSQlComm.Parameters.Clear();
                Sql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                Sql += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                Sql += "Where TranType='Receipt' and TranID=@TranID and TranSubType='Master Control'";
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intTranID; 
                objSQlComm.CommandText = Sql;
                dtrRead = objSQlComm.ExecuteReader();
                while (dtrRead.Read())
                {
                    dblDebit = SetDoubleValue(dtrRead["TotalDebit"].ToString());
                    dblCredit = SetDoubleValue(dtrRead["TotalCredit"].ToString());
                    dblNetAmount = SetDoubleValue(dtrRead["TotalNet"].ToString());
                    dblVATAmount = SetDoubleValue(dtrRead["TotalVAT"].ToString()); 
                }
                dblDebit = Round(dblDebit, 2);
                dblCredit = Round(dblCredit, 2);
                dblNetAmount = Round(dblNetAmount, 2);
                dblVATAmount = Round(dblVATAmount, 2);
                dtrRead.Close();

                double dblControlDebit = 0;
                double dblControlCredit = 0;
                double dblControlNetAmount = 0;
                double dblControlVATAmount = 0;
                // Each difference stays 0 when the rounded totals agree. A master ConvNetAmount of
                // 500.00 against a control total of 499.98 gives dblControlNetAmount 0.02.
                if (dblDebit != dbTotalControlDebit)
                    dblControlDebit = dblDebit - dbTotalControlDebit;
                if (dblCredit != dbTotalControlCredit)
                    dblControlCredit = dblCredit - dbTotalControlCredit;

                if (dblNetAmount != dbTotalControlNet)
                    dblControlNetAmount = dblNetAmount - dbTotalControlNet;
                if (dblVATAmount != dbTotalControlVAT)
                    dblControlVATAmount = dblVATAmount - dbTotalControlVAT;

                if (dblControlDebit != 0 || dblControlCredit != 0 || dblControlNetAmount != 0 || dblControlVATAmount != 0) 
                {
                    Sql = "";
                    objSQlComm.Parameters.Clear();
                    Sql = "Select ID From Journal Where TranType='Receipt' and ";
                    Sql += "TranID=@TranID and TranSubType='Control' Order By ID DESC";
                    objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    objSQlComm.Parameters["@TranID"].Value = intTranID; 
                    objSQlComm.CommandText = Sql;
                    dtrRead = objSQlComm.ExecuteReader();
                    // Rows come back in descending ID order and the loop keeps the last one read,
                    // so intControlID ends as the lowest Control ID.
                    int intControlID = 0;
                    while (dtrRead.Read())
                    {
                        intControlID = SetIntegerValue(dtrRead["ID"].ToString());
                    }
                    dtrRead.Close();

                    Sql = "";
                    objSQlComm.Parameters.Clear();
                    // The differences are added to that single Control row, which brings the
                    // Control totals to the Master Control values. TranID in the WHERE clause
                    // keeps the update within this receipt.
                    Sql = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    Sql += "ConvCredit=ConvCredit+@ConvCredit,";
                    Sql += "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    Sql += "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    Sql += "Where TranType='Receipt' and ";
                    Sql += "TranID=@TranID and ID=@ID";
                    objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    objSQlComm.Parameters["@TranID"].Value = intTranID;
                    objSQlComm.Parameters["@ID"].Value = intControlID;
                    objSQlComm.Parameters["@ConvDebit"].Value = dblControlDebit;
                    objSQlComm.Parameters["@ConvCredit"].Value = dblControlCredit;
                    objSQlComm.Parameters["@ConvNetAmount"].Value = dblControlNetAmount;
                    objSQlComm.Parameters["@ConvVATAmount"].Value = dblControlVATAmount;
                    objSQlComm.CommandText = Sql;
                    objSQlComm.ExecuteNonQuery();
                }

                //Update Allocation
                Sql = "Update Allocation Set ConvAmount=Amount*@Conv,";
                Sql += "ConvDiscount=Discount*@Conv ";
                Sql += "Where ADJTranType='Receipt' and ";
                Sql += "AdjID=@ID";
                // Allocation rows are matched on AdjID against the ID passed in, not on TranID.
                // They get ConvAmount and ConvDiscount as Amount and Discount times the factor,
                // with no rounding in C#, unlike the Journal columns.
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Conv", SqlDbType.Decimal));
                objSQlComm.Parameters["@ID"].Value = _AdJID;
                objSQlComm.Parameters["@Conv"].Value = dblCurrencyFactor;
                objSQlComm.CommandText = Sql;
                objSQlComm.ExecuteNonQuery();

                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();

            }
            catch (SqlException er)
            {
                // Only SqlException is caught. Its full text goes to ErrorMsg, any open reader is
                // closed, and the method returns normally, so callers must check ErrorMsg to
                // detect failure. Updates that already ran remain part of SaveTran for the caller
                // to commit or roll back.
                ErrorMsg = er.ToString();
                if (dtrRead != null)
                    dtrRead.Close();
                Cursor.Current = Cursors.Default;
            }
            return;
        }

        /// <summary>
        /// Procedure (void)
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <param name="intRecID">int</param>
        private void DeleteClientPayments(SqlCommand objSQlComm, int intRecID)
        {
            // This method uses the caller's command, so its text and parameters are replaced. It
            // reads one Master Control Journal row by ID for three values: ClientACCRefID (a
            // comma-separated list of IDs that are handed to ClientPayments), ClientBankID and
            // GrossAmount. Null columns leave these at empty, 0 and 0.
            objSQlComm.Parameters.Clear();
            SqlDataReader dtrRead = null;
            string _saveIDs = "";
            int _intBankID = 0;
            double _dbGross = 0;
            try
            {
                string Sql = "Select ID, ClientBankID, ClientACCRefID, GrossAmount FROM JOURNAL WHERE ID = @ID AND TRANTYPE = 'Receipt' and TranSubType='Master Control'";
                objSQlComm.CommandText = Sql;
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = intRecID;
                dtrRead = objSQlComm.ExecuteReader();
                while (dtrRead.Read())
                {
                    if (dtrRead["ClientACCRefID"] != DBNull.Value)
                    {
                        _saveIDs = dtrRead["ClientACCRefID"].ToString();
                    }

                    if (dtrRead["ClientBankID"] != DBNull.Value)
                    {
                        _intBankID = SetIntegerValue(dtrRead["ClientBankID"].ToString());
                    }

                    if (dtrRead["GrossAmount"] != DBNull.Value)
                    {
                        _dbGross = SetDoubleValue(dtrRead["GrossAmount"].ToString());                        
                    }

                }
                dtrRead.Close();

                // Splitting "12,15," yields "12", "15" and an empty entry, which the check below
                // skips. An empty ClientACCRefID yields a single empty entry, so nothing is
                // deleted.
                string[] arrClientAccIDs = _saveIDs.Split(',');
                int _accID = 0;
                foreach (string id in arrClientAccIDs)
                {
                    if (id != "")
                    {
                        // Entries are acted on only when a bank ID was found. Each one gets a
                        // ClientPayments object on its own newly opened connection, built from the
                        // command's connection string, so these deletes are not part of any
                        // transaction set on objSQlComm.
                        if (_intBankID > 0)
                        {
                            _accID = SetIntegerValue(id);

                            ClientPayments objClientPayment = new ClientPayments();
                            SqlConnection oSQLCon = new SqlConnection(objSQlComm.Connection.ConnectionString);
                            oSQLCon.Open();
                            objClientPayment.Connection = oSQLCon;
                            objClientPayment.ID = _accID;

                            // The result of DeleteClientPayments is not used: a false return is
                            // passed over and the next ID is processed.
                            if (objClientPayment.DeleteClientPayments())
                            {

                            }

                            oSQLCon.Close();
                            oSQLCon.Dispose();
                            oSQLCon = null;
                        }
                    }
                }

                // After the payments, the bank balance is adjusted once through BankMaster on
                // another fresh connection, using the row's GrossAmount and the flag true. This
                // also happens when the ID list was empty.
                if (_intBankID > 0)
                {
                    SqlConnection oSQLCon = new SqlConnection(objSQlComm.Connection.ConnectionString);
                    oSQLCon.Open();
                    BankMaster objBankMaster = new BankMaster();
                    objBankMaster.Connection = oSQLCon;
                    objBankMaster.InitDatabaseFields();
                    objBankMaster.UpdateBalance(true, _intBankID, _dbGross);

                    oSQLCon.Close();
                    oSQLCon.Dispose();
                    oSQLCon = null;
                }
            }
            catch (SqlException er)
            {
                // On SqlException the message is stored and the caller's command is disposed, so
                // the caller must not reuse that command afterwards.
                ErrorMsg = er.ToString();
                objSQlComm.Dispose();
            }
        }

        #region Process Number
        /// <summary>
        /// Function (int)
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <returns>int</returns>
        private int GetLastLodgementToken(SqlCommand objSQlComm)
        {
            //create a local variable to return 
            int intMessage = 0;
            // This runs on the caller's command and therefore inside its transaction. It reads
            // LASTLODGEMENTNO from TOKEN; with several rows the last one read wins. No row, or a
            // NULL value (whose text is empty), yields 0.
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "SELECT LASTLODGEMENTNO FROM TOKEN";

            try
            {
                objSQlComm.CommandText = strSQL;
                SqlDataReader oSQLRead = null;
                oSQLRead = objSQlComm.ExecuteReader();
                while (oSQLRead.Read())
                {
                    if (oSQLRead["LASTLODGEMENTNO"].ToString() == "")
                    {
                        intMessage = 0;
                    }
                    else
                    {
                        intMessage = SetIntegerValue(oSQLRead["LASTLODGEMENTNO"].ToString());
                    }
                }
                oSQLRead.Close();
                Cursor.Current = Cursors.Default;
                return intMessage;
            }
            catch (SqlException er)
            {
                Cursor.Current = Cursors.Default;
                // On SqlException the message goes to strErrMsg and 0 is returned, the same value
                // an empty counter gives.
                strErrMsg = er.Message;
                return 0;
            }
        }

        /// <summary>
        /// Procedure (void)
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <param name="TokenValue">int</param>
        private void UpdateToken(SqlCommand objSQlComm, int TokenValue)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // There is no WHERE clause, so every row of TOKEN gets the new value. Errors go to
                // ErrorMsg, not to strErrMsg as in the other token methods, and are not rethrown.
                string strSQL = "UPDATE TOKEN SET LASTLODGEMENTNO = @LASTLODGEMENTNO";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@LASTLODGEMENTNO", SqlDbType.Int));
                objSQlComm.Parameters["@LASTLODGEMENTNO"].Value = TokenValue;

                objSQlComm.ExecuteNonQuery();
            }
            catch (SqlException er)
            {
                ErrorMsg = er.ToString();
            }
        }
        /// <summary>
        /// Function (bool)
        /// </summary>
        /// <param name="objSQlComm">SqlCommand</param>
        /// <param name="intLodgDoc">string</param>
        /// <returns>bool</returns>
        private bool LodgementExists(SqlCommand objSQlComm, string intLodgDoc)
        {
            bool blnMessage = false;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;

            // Returns true when any Receipt row in Journal with YEARFLAG 'C' has this DOCNO; one
            // row is enough. intLodgDoc carries the full document string, prefix included.
            string strSQL = "SELECT ID FROM JOURNAL WHERE DOCNO = @DOCNO AND TRANTYPE = 'Receipt' AND YEARFLAG = 'C' ";

            try
            {
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters["@DOCNO"].Value = intLodgDoc;

                SqlDataReader oSQLRead = null;
                oSQLRead = objSQlComm.ExecuteReader();
                while (oSQLRead.Read())
                {
                    blnMessage = true;
                }
                oSQLRead.Close();
                Cursor.Current = Cursors.Default;
                return blnMessage;
            }
            catch (SqlException er)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = er.Message;
                // A SqlException also yields false, with the message stored in strErrMsg.
                return false;
            }
        }
        /// <summary>
        /// Function (string)
        /// Global Function
        /// </summary>
        /// <param name="LodgPrefix">string</param>
        /// <param name="intLodgStart">int</param>
        /// <param name="intLodgDigits">int</param>
        /// <returns>string</returns>
        public string GetNextLodgementNumber(string LodgPrefix, int intLodgStart, int intLodgDigits)
        {
            SqlTransaction TK = null;
            // SaveComm is replaced by a fresh command bound to sqlConn, which is closed and
            // reopened before the local transaction TK starts on it. The token read, the existence
            // checks and the token updates all run under TK and are committed together.
            SaveComm = new SqlCommand();
            
            try
            {
               
                sqlConn.Close();
                sqlConn.Open();
                // The transaction is given a name, and the rollback in the catch uses that same
                // name.
                TK = sqlConn.BeginTransaction("SampleTransaction");

                SaveComm.Connection = sqlConn;
                SaveComm.Transaction = TK;

                int intLastToken = 0;
                string strTemp2 = "";
                string strTemp3 = "";

                intLastToken = GetLastLodgementToken(SaveComm);

                // A stored token below intLodgStart jumps to the start value; otherwise it is
                // incremented by one. With start 1000, a stored 0 gives 1000 and a stored 1041
                // gives 1042.
                if (intLastToken < intLodgStart)
                    intLastToken = intLodgStart;
                else
                    intLastToken = intLastToken + 1;

                string strZeros = "";
                // strZeros holds intLodgDigits zeros, used as left padding.
                for (int i = 1; i <= intLodgDigits; ++i)
                {
                    strZeros = strZeros + "0";
                }

                string strTemp = "";
                // Short numbers are padded and then cut to exactly intLodgDigits characters. With
                // 5 digits and token 42, "00000" + "42" gives "0000042", whose last five
                // characters are "00042". A number already that long or longer, such as 123456, is
                // used as is and never truncated.
                if (intLodgDigits > (intLastToken.ToString()).Length)
                {
                    strTemp = strZeros + intLastToken.ToString();
                    strTemp3 = strTemp.Substring(strTemp.Length - intLodgDigits, intLodgDigits);

                }
                else
                    strTemp3 = intLastToken.ToString();

                // With a prefix of "LD", the example above becomes "LD00042".
                strTemp2 = LodgPrefix + strTemp3;

                // While the candidate already exists, the next value is the stored token plus one
                // (not the candidate plus one), and it is saved at once. Traced with a stored 41:
                // the first candidate LD00042 exists, so the first pass rebuilds LD00042 and
                // stores 42, and the second pass builds LD00043 and stores 43. The loop ends once
                // that number is free. Inside the loop intLodgStart no longer applies.
                while (LodgementExists(SaveComm, strTemp2))
                {
                    intLastToken = GetLastLodgementToken(SaveComm) + 1;
                    if (intLodgDigits > (intLastToken.ToString()).Length)
                    {
                        strTemp = strZeros + intLastToken.ToString();
                        strTemp3 = strTemp.Substring(strTemp.Length - intLodgDigits, intLodgDigits);
                    }
                    else
                        strTemp3 = intLastToken.ToString();

                    strTemp2 = LodgPrefix + strTemp3;

                    UpdateToken(SaveComm, intLastToken);
                }


                // The issued number is stored as the last token before the commit, so the next
                // call starts one above it.
                UpdateToken(SaveComm, intLastToken);

                // sqlConn is left open after the commit.
                TK.Commit();
                return strTemp2;
            }
            catch (SqlException er)
            {
                // On SqlException, TK is rolled back by name, the class-level SaveTran (not TK) is
                // disposed if set, SaveComm is disposed and sqlConn is closed. The empty string
                // returned marks the failure.
                strErrMsg = er.Message;
                if (TK != null)
                    TK.Rollback("SampleTransaction");
                if (SaveTran != null)
                    SaveTran.Dispose();
                SaveComm.Dispose();
                sqlConn.Close();
                return "";
            }
        }

        #endregion

        /// <summary>
        /// Procedure (void)
        /// </summary>
        /// <param name="intPCID">int</param>
        /// <param name="intCID">int</param>
        /// <param name="intJID">int</param>
        public void RecalculateJournalAllocAmount(int intPCID, int intCID, int intJID)
        {
            try
            {

                // Recomputes allocation totals for one parent client, client and job, on
                // this.Connection under SaveTran. The three parameters are added once and reused
                // by every statement below; a statement that does not mention a parameter ignores
                // it.
                SqlCommand objSQLComm = new SqlCommand("", this.Connection);
                objSQLComm.Transaction = SaveTran;
                objSQLComm.Parameters.Clear();
                objSQLComm.Parameters.Add(new SqlParameter("@ParentClientID", SqlDbType.Int));
                objSQLComm.Parameters["@ParentClientID"].Value = intPCID;
                objSQLComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objSQLComm.Parameters["@ClientID"].Value = intCID;
                objSQLComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                objSQLComm.Parameters["@JobID"].Value = intJID;

                // Calling Application.DoEvents between statements lets the form process pending
                // window messages during the long run.
                Application.DoEvents();

                // First, every WIP row of this parent client, client and job is zeroed, except
                // Time, Expense and Journal types. Rows with no allocations therefore end at 0
                // after the updates below.
                string strSQLComm = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
                strSQLComm += "WHERE TranType NOT IN ('Time','Expense','Journal') ";
                strSQLComm = strSQLComm + "and ParentClientID=@ParentClientID and ClientID=@ClientID and JobID=@JobID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                Application.DoEvents();

                //Drop the temp table if it exists
                try
                {
                    // Temp_CAlloc and Temp_JRNAlloc are ordinary database tables that are created
                    // and dropped on each run. A DROP that fails because the table is absent is
                    // swallowed so the CREATE can follow.
                    strSQLComm = "DROP TABLE Temp_CAlloc ";
                    objSQLComm.CommandText = strSQLComm;
                    objSQLComm.ExecuteNonQuery();
                }
                catch { }

                // The numeric(16,2) columns store the sums at two decimal places.
                strSQLComm = "CREATE TABLE Temp_CAlloc (ID int, ClientID int, JobID int, Amount numeric(16,2), Discount numeric(16,2)) ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                // Allocation amounts are totalled twice, once keyed by DocID and once by AdjID,
                // for this client only but across all jobs. ABS makes every total non-negative:
                // allocations of -50 and 30 for one DocID give Amount 80.
                strSQLComm = "INSERT INTO Temp_CAlloc SELECT DocID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
                strSQLComm = strSQLComm + "GROUP BY DocID, ClientID, JobID Having ClientID = @ClientID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm =
                    "INSERT INTO Temp_CAlloc SELECT AdjID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
                strSQLComm = strSQLComm + "GROUP BY AdjID, ClientID, JobID Having ClientID = @ClientID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();
                // An ID that is both a document and an adjuster has two rows; the updates read their sum.
                string strCAlloc = "(SELECT ID, ClientID, JobID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_CAlloc GROUP BY ID, ClientID, JobID) Temp_CAlloc";

                // The four updates below copy these totals onto WIP rows with a matching
                // JournalID, client and job, taking the sign from the row type and the sign of
                // GrossAmount. Bills and Fees Journals with a gross of zero or more get Amount
                // plus Discount; Bills below zero and Sales Credit Notes get the same value
                // negated. Both cases apply only to the 'Bills Raised' subtype. With Amount 50 and
                // Discount 5, such a bill gets AllocAmount 55 and AllocDisc 5, and a credit note
                // gets -55 and -5.
                Application.DoEvents();

                //SQL the WIP
                strSQLComm =
                    "UPDATE WIP SET WIP.AllocAmount = (Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = Temp_CAlloc.Discount ";
                strSQLComm += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQLComm +=
                    "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQLComm += "AND (WIP.TranType IN ('Bill','Fees Journal') AND WIP.GrossAmount >= 0) AND WIP.TranSubType = 'Bills Raised' ";
                strSQLComm = strSQLComm + "AND WIP.ParentClientID=@ParentClientID AND WIP.ClientID=@ClientID AND WIP.JobID=@JobID ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm =
                    "UPDATE WIP SET WIP.AllocAmount = -(Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = -Temp_CAlloc.Discount ";
                strSQLComm += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQLComm +=
                    "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQLComm +=
                    "AND (WIP.TranType IN ('Bill','Sales Credit Note') AND WIP.GrossAmount < 0) ";
                strSQLComm += "AND WIP.TranSubType = 'Bills Raised' ";
                strSQLComm = strSQLComm + "AND WIP.ParentClientID=@ParentClientID AND WIP.ClientID=@ClientID AND WIP.JobID=@JobID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                // Receipts of any subtype get Amount alone rather than Amount plus Discount. With
                // Amount 50 and Discount 5, AllocAmount is 50 and AllocDisc is 5, or -50 and -5
                // when GrossAmount is negative.
                strSQLComm =
                    "UPDATE WIP SET WIP.AllocAmount = Temp_CAlloc.Amount, WIP.AllocDisc = Temp_CAlloc.Discount ";
                strSQLComm += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQLComm +=
                    "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQLComm += "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount >= 0 ";
                strSQLComm = strSQLComm + "AND WIP.ParentClientID=@ParentClientID AND WIP.ClientID=@ClientID AND WIP.JobID=@JobID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm =
                    "UPDATE WIP SET WIP.AllocAmount = -Temp_CAlloc.Amount, WIP.AllocDisc = -Temp_CAlloc.Discount ";
                strSQLComm += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQLComm +=
                    "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQLComm += "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount < 0 ";
                strSQLComm = strSQLComm + "AND WIP.ParentClientID=@ParentClientID AND WIP.ClientID=@ClientID AND WIP.JobID=@JobID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm = "DROP TABLE Temp_CAlloc ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                Application.DoEvents();

                try
                {
                    // A leftover Temp_JRNAlloc from an earlier failed run is dropped, as
                    // Temp_CAlloc is above. The error raised when it does not exist is ignored.
                    strSQLComm = "DROP TABLE Temp_JRNAlloc ";
                    objSQLComm.CommandText = strSQLComm;
                    objSQLComm.ExecuteNonQuery();
                }
                catch { }

                // Temp_JRNAlloc gathers the new WIP allocation totals per JournalID. It is filled
                // first from Bills Raised bills, credit notes and fees journals, then from
                // receipts of any subtype.
                strSQLComm =
                    "CREATE TABLE Temp_JRNAlloc (JournalID int, Amount numeric(16,2), Discount numeric(16,2)) ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm =
                    "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal') ";
                strSQLComm = strSQLComm + "AND ParentClientID=@ParentClientID AND ClientID=@ClientID AND JobID=@JobID ";
                strSQLComm += "AND TranSubtype='Bills Raised' GROUP BY JournalID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                Application.DoEvents();

                strSQLComm =
                    "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Receipt') ";
                strSQLComm = strSQLComm + "AND ParentClientID=@ParentClientID AND ClientID=@ClientID AND JobID=@JobID ";
                strSQLComm += "GROUP BY JournalID ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                Application.DoEvents();

                // Journal AllocAmount and DiscAmount are increased by the grouped totals rather
                // than replaced, so the result adds to whatever those columns held before the
                // call. Journal rows with no WIP match are left unchanged.
                strSQLComm =
                    "UPDATE Journal SET Journal.AllocAmount = Journal.AllocAmount + Temp_JRNAlloc.Amount,Journal.DiscAmount = Journal.DiscAmount+Temp_JRNAlloc.Discount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_JRNAlloc GROUP BY JournalID) Temp_JRNAlloc ";
                strSQLComm += "WHERE Journal.ID = Temp_JRNAlloc.JournalID ";

                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

                strSQLComm = "DROP TABLE Temp_JRNAlloc ";
                objSQLComm.CommandText = strSQLComm;
                objSQLComm.ExecuteNonQuery();

            }
            catch (Exception er)
            {
                // Any exception, SQL or otherwise, is stored in ErrorMsg and the method returns
                // without rethrowing. Statements that already ran stay part of SaveTran.
                ErrorMsg = er.ToString();
                return;
            }
            return;
        }

        /// <summary>
        /// Function (DateTime)
        /// </summary>
        /// <param name="TranID">int</param>
        /// <returns>DateTime</returns>
        public System.DateTime GetVATDate(int TranID)//get VAT Date
        {
            // Converting null gives DateTime.MinValue, which is what is returned when no Receipt
            // row of this TranID has a VatDate.
            DateTime VatDate = Convert.ToDateTime(null);

            Cursor.Current = Cursors.WaitCursor;
            string strSql = "select VatDate from Journal where TranID=@TranID and TranType='Receipt' and VatDate is not null ";

            // This command uses Connection without SaveTran, and the code opens the connection
            // itself when it is closed.
            SqlCommand objSqlCmd = new SqlCommand(strSql, Connection);
            objSqlCmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            objSqlCmd.Parameters["@TranID"].Value = TranID;
            try
            {
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                SqlDataReader dtrRead = null;
                dtrRead = objSqlCmd.ExecuteReader();
                // With several dated rows the last one read wins. The value is turned into text
                // and back with Convert.ToDateTime, so it is parsed using the current culture.
                while (dtrRead.Read())
                {
                    VatDate = Convert.ToDateTime(dtrRead["VATDate"].ToString());
                }
                dtrRead.Close();
                objSqlCmd.Dispose();
                Cursor.Current = Cursors.Default;
                return VatDate;
            }
            catch (SqlException er)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = er.Message;
                // On SqlException the message goes to strErrMsg, the connection is closed, and
                // either MinValue or the date read so far is returned.
                Connection.Close();
                objSqlCmd.Dispose();
                return VatDate;
            }
        }

        /// <summary>
        /// Procedure (void)
        /// </summary>
        /// <param name="dtVateDate">DateTime</param>
        /// <param name="TranID">int</param>
        public void UpdateVATDate(DateTime dtVateDate, int TranID)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Sets the same VatDate on every Receipt row of the TranID except Master Control; the
            // Master Control row keeps its own VatDate.
            string strSql = "Update Journal Set VatDate=@VatDate where TranID=@TranID and TranType='Receipt' and TranSubType<>'Master Control' ";
            SqlCommand objSqlCmd = new SqlCommand(strSql, Connection);
            objSqlCmd.Parameters.Add(new SqlParameter("@VatDate", SqlDbType.DateTime));
            objSqlCmd.Parameters["@VatDate"].Value = dtVateDate;
            objSqlCmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            objSqlCmd.Parameters["@TranID"].Value = TranID;
            try
            {

                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }
                objSqlCmd.ExecuteNonQuery();

            }
            catch (SqlException er)
            {
                Cursor.Current = Cursors.Default;
                // Errors go to strErrMsg and close the connection. Nothing is rethrown, so
                // strErrMsg is the only sign of failure.
                strErrMsg = er.Message;
                Connection.Close();
                objSqlCmd.Dispose();
            }
        }

        /// <summary>
        /// Procedure (void)
        /// </summary>
        public void IntialWIPAllocAmount(int intClientID)
        {

            // Zeroes the WIP allocation fields for one client across every parent client and job,
            // on this.Connection under SaveTran. Compared with the reset in
            // RecalculateJournalAllocAmount, it also skips 'Accrued WIP' rows. There is no
            // try/catch, so a SqlException reaches the caller.
            SqlCommand objSQLComm = new SqlCommand("", this.Connection);
            objSQLComm.Transaction = SaveTran;
            objSQLComm.Parameters.Clear();
            objSQLComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
            objSQLComm.Parameters["@ClientID"].Value = intClientID;

            //Initialize all WIP AllocAmount to 0   
            string strSQLComm = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
            strSQLComm += "WHERE TranType NOT IN ('Time','Expense','Journal') and TranSubType<>'Accrued WIP'  ";
            strSQLComm = strSQLComm + "and ClientID=@ClientID ";
            objSQLComm.CommandText = strSQLComm;
            objSQLComm.ExecuteNonQuery();

          

        }
    }


}
