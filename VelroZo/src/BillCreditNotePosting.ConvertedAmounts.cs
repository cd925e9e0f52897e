/*
 * Recomputes the currency-converted columns on a sales credit note's Journal rows and WIP lines,
 * and keeps the allocation totals on WIP and Journal rows in step with the Allocation table.
 * RecalculateConvertedAmount works through the class's shared Connection and SQLTran and reads
 * intTranID, ID and dblCurrencyFactor, so these must be set and the transaction open before it is
 * called. It converts each Journal row, then moves rounding gaps onto one Analysis row and one
 * Control row. RecalculateJournalAllocAmount runs on a command its caller supplies and rebuilds
 * allocation totals in three stages through work tables. The GetCRN lookups return small
 * DataTables, or null on a SQL error, and the Intial methods zero allocation fields on their own
 * short-lived connections, outside that transaction.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        /// <summary>
        /// Runs four passes on one command: convert every Journal row of the credit note, balance
        /// total debit against total credit on an Analysis row, bring the Control rows into line
        /// with the Master Control totals, then convert the WIP lines. A SqlException is caught,
        /// its text goes to ErrorMsg and the method returns normally, so a caller learns of that
        /// failure only through ErrorMsg.
        /// </summary>
        public void RecalculateConvertedAmount()
        {
            string strSql="";
            double dblTotalDebit = 0, dblTotalCredit = 0;
            double dblDiff = 0;
            int intJournalID = 0;

            SqlDataReader mySQLDR = null;
            DataTable dtbJournal = null;
                       
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {

                dtbJournal = new DataTable();

                SqlCommand myCommand = new SqlCommand();
                myCommand.Connection = this.Connection;
                // SqlClient rejects a command on a connection with a pending local transaction
                // unless the command carries that transaction, and carrying it makes every update
                // below commit or roll back with SQLTran.
                myCommand.Transaction = this.SQLTran;

                // Rows are buffered in memory because the reader must be closed before any update
                // can run on the same connection; a SqlConnection allows one open reader at a time
                // unless MARS is enabled.
                DataTable objAmountsTable = new DataTable();
                objAmountsTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
                objAmountsTable.Columns.Add("Debit", System.Type.GetType("System.Double"));
                objAmountsTable.Columns.Add("Credit", System.Type.GetType("System.Double"));
                objAmountsTable.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                objAmountsTable.Columns.Add("VATAmount", System.Type.GetType("System.Double"));

                //=====================
                // First Picking from Journal
                //=====================

                myCommand.Parameters.Clear();


                // Every subtype of the credit note is read, Master Control included, so all of its
                // rows get converted values; the later sums then select or exclude subtypes.
                strSql = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Sales Credit Note' and TranID=@TranID";

                myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                myCommand.Parameters["@TranID"].Value = intTranID;

                myCommand.CommandText = strSql;
                mySQLDR = myCommand.ExecuteReader();

                while (mySQLDR.Read())
                {
                    DataRow dRow = objAmountsTable.NewRow();
                    dRow["ID"] = System.Convert.ToInt32(mySQLDR["ID"].ToString());
                    dRow["Debit"] = System.Convert.ToDouble(mySQLDR["Debit"].ToString());
                    dRow["Credit"] = System.Convert.ToDouble(mySQLDR["Credit"].ToString());
                    dRow["NetAmount"] = System.Convert.ToDouble(mySQLDR["NetAmount"].ToString());
                    dRow["VATAmount"] = System.Convert.ToDouble(mySQLDR["VATAmount"].ToString());

                    objAmountsTable.Rows.Add(dRow);
                }

                mySQLDR.Close();

                int intJRNID = 0;
                double dblDebit = 0, dblCredit = 0, dblNet = 0, dblVAT = 0;
                // Each converted column comes from its own base column times dblCurrencyFactor and
                // is passed through Round separately, so the converted rows need not add up
                // exactly; passes two and three absorb the gap. Example: Net 80, VAT 16, factor
                // 1.25 give ConvNetAmount 100, ConvVATAmount 20 and ConvGrossAmount 120.
                foreach (DataRow dRow in objAmountsTable.Rows)
                {
                    intJRNID = 0;
                    dblDebit = 0; dblCredit = 0; dblNet = 0; dblVAT = 0;

                    intJRNID = System.Convert.ToInt32(dRow["ID"].ToString());
                    dblDebit = System.Convert.ToDouble(dRow["Debit"].ToString());
                    dblCredit = System.Convert.ToDouble(dRow["Credit"].ToString());
                    dblNet = System.Convert.ToDouble(dRow["NetAmount"].ToString());
                    dblVAT = System.Convert.ToDouble(dRow["VATAmount"].ToString());

                    strSql = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strSql += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    // ConvGrossAmount and ConvGrossAmount1 both receive the same @ConvGrossAmount
                    // value.
                    strSql += "ConvGrossAmount=@ConvGrossAmount,ConvGrossAmount1=@ConvGrossAmount Where ID=@ID";

                    // The command is shared, so its parameters are rebuilt on every iteration; the
                    // reader query left @TranID on it.
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    myCommand.Parameters.Add(new SqlParameter("@ConvDebit", System.Data.SqlDbType.Decimal));
                    myCommand.Parameters.Add(new SqlParameter("@ConvCredit", System.Data.SqlDbType.Decimal));
                    myCommand.Parameters.Add(new SqlParameter("@ConvNetAmount", System.Data.SqlDbType.Decimal));
                    myCommand.Parameters.Add(new SqlParameter("@ConvVATAmount", System.Data.SqlDbType.Decimal));
                    myCommand.Parameters.Add(new SqlParameter("@ConvGrossAmount", System.Data.SqlDbType.Decimal));

                    myCommand.Parameters["@ID"].Value = intJRNID;
                    myCommand.Parameters["@ConvDebit"].Value = Round(dblDebit * dblCurrencyFactor, 2);
                    myCommand.Parameters["@ConvCredit"].Value = Round(dblCredit * dblCurrencyFactor, 2);
                    myCommand.Parameters["@ConvNetAmount"].Value = Round(dblNet * dblCurrencyFactor, 2);
                    myCommand.Parameters["@ConvVATAmount"].Value = Round(dblVAT * dblCurrencyFactor, 2);
                    // Gross is converted from the unrounded sum of Net and VAT, not by adding the
                    // two rounded values, so it can differ from their sum by a cent.
                    myCommand.Parameters["@ConvGrossAmount"].Value = Round((dblNet + dblVAT) * dblCurrencyFactor, 2);


                    myCommand.CommandText = strSql;
                    myCommand.ExecuteNonQuery();
                }

                objAmountsTable.Dispose();
                objAmountsTable = null;
                //====================
                // Second Round, Balance it
                
                strSql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                // Totals every row of the credit note except Master Control; when balanced, these
                // converted debits and credits match.
                strSql += "From Journal Where TranType='Sales Credit Note' and TranID=@TranID ";
                strSql += "and TranSubType<>'Master Control'";

                myCommand.Parameters.Clear();
                myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                myCommand.Parameters["@TranID"].Value = intTranID;

                myCommand.CommandText = strSql;

                mySQLDR = myCommand.ExecuteReader();

                while (mySQLDR.Read())
                {
                    dblTotalDebit = System.Convert.ToDouble(mySQLDR["TotalDebit"].ToString());
                    dblTotalCredit = System.Convert.ToDouble(mySQLDR["TotalCredit"].ToString());
                }
                mySQLDR.Close();

                // The gap is credit minus debit, and it is added to ConvDebit, so debit rises to
                // meet credit, or falls when the gap is negative. Example: debits 100.00 and
                // credits 100.01 give dblDiff 0.01, and the Analysis row's ConvDebit goes up by
                // 0.01.
                if (dblTotalDebit != dblTotalCredit)
                {
                    dblDiff = dblTotalCredit - dblTotalDebit;
                    dblDiff = Round(dblDiff, 2);

                    strSql = "";

                    strSql = "Select ID from Journal Where TranType='Sales Credit Note' ";
                    strSql += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";

                    // This query runs with the @TranID parameter still set from the totals query,
                    // because the parameters are not cleared in this pass.
                    myCommand.CommandText = strSql;
                    mySQLDR = myCommand.ExecuteReader();

                    // ORDER BY ID DESC and the break keep the highest Analysis ID. If no Analysis
                    // row exists, intJournalID stays 0 and the update below targets ID 0.
                    while (mySQLDR.Read())
                    {
                        intJournalID = System.Convert.ToInt32(mySQLDR["ID"].ToString());
                        break;
                    }
                    mySQLDR.Close();

                    strSql = "";

                    strSql = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";

                    // @ID and @ConvDebit are added beside the leftover @TranID, which the UPDATE
                    // text does not reference.
                    myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    myCommand.Parameters["@ID"].Value = intJournalID;

                    myCommand.Parameters.Add(new SqlParameter("@ConvDebit", System.Data.SqlDbType.Decimal));
                    myCommand.Parameters["@ConvDebit"].Value = dblDiff;


                    myCommand.CommandText = strSql;
                    myCommand.ExecuteNonQuery();
                
                }

                //=======================
                //3rd Round Balance Control Account. (After posting on Analysis Account)
                strSql = "";

                // Pass three sums the Control rows here and the Master Control rows below, then
                // adds any gap in debit, credit, net or VAT to one Control row, so that the
                // Control totals equal the Master Control totals; the Master Control row itself is
                // never changed.
                myCommand.Parameters.Clear();

                strSql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSql += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSql += "Where TranType='Sales Credit Note' and TranID=@TranID and TranSubType='Control'";

                myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                myCommand.Parameters["@TranID"].Value = intTranID;

                myCommand.CommandText = strSql;

                mySQLDR = myCommand.ExecuteReader();
                double dblDebit2=0, dblCredit2=0,dblNet2=0,dblVAT2=0;
                while (mySQLDR.Read())
                {
                    // SUM over no rows returns NULL, so these checks leave a total at 0 when the
                    // credit note has no Control rows.
                    if (mySQLDR["TotalDebit"] != DBNull.Value)
                        dblDebit2 = System.Convert.ToDouble(mySQLDR["TotalDebit"].ToString());
                    if (mySQLDR["TotalCredit"] != DBNull.Value)
                        dblCredit2 = System.Convert.ToDouble(mySQLDR["TotalCredit"].ToString());
                    if (mySQLDR["TotalNet"] != DBNull.Value)
                        dblNet2 = System.Convert.ToDouble(mySQLDR["TotalNet"].ToString());
                    if (mySQLDR["TotalVAT"] != DBNull.Value)
                        dblVAT2 = System.Convert.ToDouble(mySQLDR["TotalVAT"].ToString());
                }
                mySQLDR.Close();
                // The sums of already-rounded values are rounded again, so the comparison below
                // works on two-decimal figures on both sides.
                dblDebit2 = Round(dblDebit2, 2);
                dblCredit2 = Round(dblCredit2, 2);
                dblNet2 = Round(dblNet2, 2);
                dblVAT2 = Round(dblVAT2, 2);
                
                strSql = "";

                myCommand.Parameters.Clear();

                strSql = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSql += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSql += "Where TranType='Sales Credit Note' and TranID=@TranID and TranSubType='Master Control'";

                myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                myCommand.Parameters["@TranID"].Value = intTranID;

                myCommand.CommandText = strSql;

                mySQLDR = myCommand.ExecuteReader();

				// These totals reuse dblDebit, dblCredit, dblNet and dblVAT from the conversion
				// pass, and each is overwritten only when its sum is not NULL.
				while (mySQLDR.Read())
                {
                    if (mySQLDR["TotalDebit"] != DBNull.Value)
						dblDebit = System.Convert.ToDouble(mySQLDR["TotalDebit"].ToString());
                    if (mySQLDR["TotalCredit"] != DBNull.Value)
						dblCredit = System.Convert.ToDouble(mySQLDR["TotalCredit"].ToString());
                    if (mySQLDR["TotalNet"] != DBNull.Value)
						dblNet = System.Convert.ToDouble(mySQLDR["TotalNet"].ToString());
                    if (mySQLDR["TotalVAT"] != DBNull.Value)
						dblVAT = System.Convert.ToDouble(mySQLDR["TotalVAT"].ToString());
                }
				dblDebit = Round(dblDebit, 2);
				dblCredit = Round(dblCredit, 2);
				dblNet = Round(dblNet, 2);
				dblVAT = Round(dblVAT, 2);
                
                mySQLDR.Close();

                double dblDiff1 = 0;
                double dblDiff2 = 0;
                double dblDiff3 = 0;
                double dblDiff4 = 0;

                // Each gap is Master Control minus Control. Example: a Master Control ConvDebit of
                // 250.00 and a Control total of 249.99 give dblDiff1 0.01, which is added to the
                // Control row's ConvDebit; equal values leave their gap at 0.
                if (dblDebit != dblDebit2)
                    dblDiff1 = dblDebit - dblDebit2;
				
				if (dblCredit != dblCredit2)
                    dblDiff2 = dblCredit - dblCredit2;

				if (dblNet != dblNet2)
                    dblDiff3 = dblNet - dblNet2;

				if (dblVAT != dblVAT2)
                    dblDiff4 = dblVAT - dblVAT2;
                
                // The adjustment runs only when at least one of the four gaps is non-zero.
                if ((dblDiff1 != 0) || (dblDiff2 != 0) || (dblDiff3 != 0) || (dblDiff4 != 0))
                { 
                        strSql = "";

                        myCommand.Parameters.Clear();

                        strSql = "Select ID From Journal Where TranType='Sales Credit Note' and ";
                        strSql += "TranID=@TranID and TranSubType='Control' Order By ID DESC";

                        myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                        myCommand.Parameters["@TranID"].Value = intTranID;

                        myCommand.CommandText = strSql;

                        mySQLDR = myCommand.ExecuteReader();

                        int intJournalID1 = 0;

                        // The loop reads every row without stopping, so intJournalID1 ends as the
                        // last ID returned, which under ORDER BY ID DESC is the lowest Control ID;
                        // with no Control rows it stays 0.
                        while (mySQLDR.Read())
                        {
                            intJournalID1 = System.Convert.ToInt32(mySQLDR["ID"].ToString());
                        }
                        mySQLDR.Close();

                        strSql = "";

                        myCommand.Parameters.Clear();

                    	strSql = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
						strSql += "ConvCredit=ConvCredit+@ConvCredit,";
						strSql += "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
						strSql += "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
						// The TranType and TranID conditions tie the update to this credit note,
						// so an ID that belongs to another transaction is left unchanged.
						strSql += "Where TranType='Sales Credit Note' and ";
						strSql += "TranID=@TranID and ID=@ID";


                        myCommand.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                        myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
						myCommand.Parameters.Add(new SqlParameter("@ConvDebit", System.Data.SqlDbType.Decimal));
						myCommand.Parameters.Add(new SqlParameter("@ConvCredit", System.Data.SqlDbType.Decimal));
						myCommand.Parameters.Add(new SqlParameter("@ConvNetAmount", System.Data.SqlDbType.Decimal));
						myCommand.Parameters.Add(new SqlParameter("@ConvVATAmount", System.Data.SqlDbType.Decimal));

                        myCommand.Parameters["@TranID"].Value = intTranID;
						myCommand.Parameters["@ID"].Value = intJournalID1;
						myCommand.Parameters["@ConvDebit"].Value = dblDiff1;
						myCommand.Parameters["@ConvCredit"].Value = dblDiff2;
						myCommand.Parameters["@ConvNetAmount"].Value = dblDiff3;
						myCommand.Parameters["@ConvVATAmount"].Value = dblDiff4;

                        myCommand.CommandText = strSql;
						myCommand.ExecuteNonQuery();


                        
                }

                
                //=======================
                //Last Round Work on WIP
                strSql = "";

                myCommand.Parameters.Clear();

                // WIP lines whose JournalID equals the class's ID are converted in SQL by a plain
                // multiply, with no Round step as on the Journal rows; the gross result feeds both
                // ConvGrossAmount columns.
                strSql = "Update WIP Set ConvNetAmount=NetAmount*@Conv,";
                strSql += "ConvGrossAmount=GrossAmount*@Conv,ConvGrossAmount1=GrossAmount*@Conv,";
                strSql += "ConvVATAmount=VATAmount*@Conv ";
                strSql += "Where TranType='Sales Credit Note' and ";
                strSql += "JournalID=@ID";

                myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@Conv", System.Data.SqlDbType.Decimal));

                myCommand.Parameters["@ID"].Value = ID;
                myCommand.Parameters["@Conv"].Value = dblCurrencyFactor;

                myCommand.CommandText = strSql;
                myCommand.ExecuteNonQuery();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                myCommand.Dispose();
            }
            catch (SqlException myException)
            {
                // ErrorMsg receives the full exception text, stack included. The reader is closed
                // so the connection can take later commands. Nothing is rolled back here, so
                // updates from earlier passes stay pending in SQLTran.
                ErrorMsg = myException.ToString();
                if (mySQLDR != null)
                    mySQLDR.Close();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        //This routine will Recalculate Journal Allocated amounts against a CRN
        private void RecalculateJournalAllocAmount(SqlCommand objSQlComm, int intPCID, int intCID, int intJID)
        {
            // Rebuilds allocation figures for one parent client, client and job through the
            // caller's command, so it shares whatever connection and transaction that command
            // carries. Stage one zeroes the job's WIP allocation columns and recomputes Journal
            // totals from WIP. Stage two rewrites the job's WIP AllocAmount and AllocDisc from the
            // Allocation table. Stage three recomputes the Journal totals again from those new WIP
            // values.
            try
            {
                //Step 1 : Initial clearing
                objSQlComm.Parameters.Clear();
                // The three parameters are added once and kept for every statement below;
                // statements that use only some of them still carry all three.
                objSQlComm.Parameters.Add(new SqlParameter("@PCID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@PCID"].Value = intPCID;
                objSQlComm.Parameters["@CID"].Value = intCID;
                objSQlComm.Parameters["@JID"].Value = intJID;
                // DoEvents lets the window handle pending messages between the long-running
                // statements.
                System.Windows.Forms.Application.DoEvents();

                // Time, Expense and Journal lines are left alone. Every other WIP line of this job
                // starts again from zero, including Balance and DiscAmount, which nothing later in
                // this method sets again.
                string strSQL = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
                strSQL += "WHERE TranType NOT IN ('Time','Expense','Journal') ";
                strSQL += "and ParentClientID=@PCID and ClientID=@CID and JobID=@JID ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();
                System.Windows.Forms.Application.DoEvents();

                //Step 2 : Drop Temp Table
                try
                {
                    // Temp_JRNAlloc has no # prefix, so it is an ordinary database table. This
                    // drop clears a copy left by an earlier failed run, and the empty catch covers
                    // the case where no such table exists.
                    strSQL = "DROP TABLE Temp_JRNAlloc ";
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.ExecuteNonQuery();
                }
                catch
                {
                }


                System.Windows.Forms.Application.DoEvents();


                //Step3 : Create Temp Table
                strSQL = "CREATE TABLE Temp_JRNAlloc (JournalID int, Amount numeric(16,2), Discount numeric(16,2)) ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step4 : Fill Temp Table with Bill Data
                strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal') ";
                strSQL += "AND ParentClientID=@PCID AND ClientID=@CID ";
                strSQL += "AND TranSubtype='Bills Raised' GROUP BY JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                System.Windows.Forms.Application.DoEvents();


                //Step5 : Fill Temp Table with Receipts
                strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Receipt') ";
                strSQL += "AND ParentClientID=@PCID AND ClientID=@CID ";
                strSQL += "GROUP BY JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                System.Windows.Forms.Application.DoEvents();


                //Step6: Update Journal Amounts
                strSQL = "UPDATE Journal SET Journal.AllocAmount = Temp_JRNAlloc.Amount,Journal.DiscAmount = Temp_JRNAlloc.Discount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_JRNAlloc GROUP BY JournalID) Temp_JRNAlloc ";
                strSQL += "WHERE Journal.ID = Temp_JRNAlloc.JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step7 : Drop Temp Table
                strSQL = "DROP TABLE Temp_JRNAlloc ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();




                //-----------------------------------------------------------------------
                //STart the Second Stage
                //Drop Temp Table if Exists
                try
                {
                    // As in stage one, the guarded drop removes any leftover Temp_CAlloc and
                    // ignores its absence.
                    strSQL = "DROP TABLE Temp_CAlloc ";
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.ExecuteNonQuery();
                }
                catch
                {
                }

                //Step5 : Create Temp Table
                strSQL = "CREATE TABLE Temp_CAlloc (ID int, ClientID int, JobID int, Amount numeric(16,2), Discount numeric(16,2)) ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step6 : Fill Temp Table With Document Data
                strSQL = "INSERT INTO Temp_CAlloc SELECT DocID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
                strSQL += "GROUP BY DocID, ClientID, JobID Having ClientID = @CID ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step7 : Fill Temp Table with Adjustment Data
                strSQL = "INSERT INTO Temp_CAlloc SELECT AdjID, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)) FROM Allocation ";
                strSQL += "GROUP BY AdjID, ClientID, JobID Having ClientID = @CID ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();
                // An ID that is both a document and an adjuster has two rows; the updates read their sum.
                string strCAlloc = "(SELECT ID, ClientID, JobID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_CAlloc GROUP BY ID, ClientID, JobID) Temp_CAlloc";

                System.Windows.Forms.Application.DoEvents();


                //Step8: Fill WIP Bill Amounts
                strSQL = "UPDATE WIP SET WIP.AllocAmount = (Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = Temp_CAlloc.Discount ";
                strSQL += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQL += "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQL += "AND (WIP.TranType IN ('Bill','Fees Journal') AND WIP.GrossAmount >= 0) AND WIP.TranSubType = 'Bills Raised' ";
                strSQL += "AND WIP.ParentClientID=@PCID AND WIP.ClientID=@CID AND WIP.JobID=@JID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                // Negative-gross bills and credit notes get the same figures negated, here -155
                // and -5. A Fees Journal with negative gross, or a Sales Credit Note with
                // non-negative gross, matches neither update and keeps the zero from step 1.
                strSQL = "UPDATE WIP SET WIP.AllocAmount = -(Temp_CAlloc.Amount + Temp_CAlloc.Discount), WIP.AllocDisc = -Temp_CAlloc.Discount ";
                strSQL += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQL += "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQL += "AND (WIP.TranType IN ('Bill','Sales Credit Note') AND WIP.GrossAmount < 0) ";
                strSQL += "AND WIP.TranSubType = 'Bills Raised' ";
                strSQL += "AND WIP.ParentClientID=@PCID AND WIP.ClientID=@CID AND WIP.JobID=@JID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step9 : Fill WIP Receipt Amounts
                strSQL = "UPDATE WIP SET WIP.AllocAmount = Temp_CAlloc.Amount, WIP.AllocDisc = Temp_CAlloc.Discount ";
                strSQL += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQL += "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQL += "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount >= 0 ";
                strSQL += "AND WIP.ParentClientID=@PCID AND WIP.ClientID=@CID AND WIP.JobID=@JID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();



                // A negative receipt gets the same figures negated, here -150 and -5.
                strSQL = "UPDATE WIP SET WIP.AllocAmount = -Temp_CAlloc.Amount, WIP.AllocDisc = -Temp_CAlloc.Discount ";
                strSQL += "FROM WIP, " + strCAlloc + " WHERE WIP.JournalID = Temp_CAlloc.ID ";
                strSQL += "AND WIP.ClientID = Temp_CAlloc.ClientID AND WIP.JobID = Temp_CAlloc.JobID ";
                strSQL += "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount < 0 ";
                strSQL += "AND WIP.ParentClientID=@PCID AND WIP.ClientID=@CID AND WIP.JobID=@JID ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step10 : Drop Temp Table
                strSQL = "DROP TABLE Temp_CAlloc ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Start Third Stage

                System.Windows.Forms.Application.DoEvents();


                //Step 3: Create Temp Table
                strSQL = "CREATE TABLE Temp_JRNAlloc (JournalID int, Amount numeric(16,2), Discount numeric(16,2)) ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step 4: Fill Temp Table with Bill Data
                strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal') ";
                strSQL += "AND ParentClientID=@PCID AND ClientID=@CID ";
                strSQL += "AND TranSubtype='Bills Raised' GROUP BY JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                System.Windows.Forms.Application.DoEvents();

                //Step 5: Fill Temp Table with Receipts
                strSQL = "INSERT INTO Temp_JRNAlloc SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc) FROM WIP where TranType IN ('Receipt') ";
                strSQL += "AND ParentClientID=@PCID AND ClientID=@CID  ";
                strSQL += "GROUP BY JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                System.Windows.Forms.Application.DoEvents();


                //Step 7: Update Journal Amounts
                strSQL = "UPDATE Journal SET Journal.AllocAmount = Temp_JRNAlloc.Amount,Journal.DiscAmount = Temp_JRNAlloc.Discount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount FROM Temp_JRNAlloc GROUP BY JournalID) Temp_JRNAlloc ";
                strSQL += "WHERE Journal.ID = Temp_JRNAlloc.JournalID ";

                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                //Step3 : Drop Temp Table
                strSQL = "DROP TABLE Temp_JRNAlloc ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();
                //End of Third Stage


                System.Windows.Forms.Application.DoEvents();

            }
            catch
            {
                // The exception is rethrown unchanged. Work tables left behind by a failure are
                // removed by the next run's guarded drops.
                throw;
            }
        }

        /// <summary>
        /// Lists each distinct client with WIP lines on the given journal. The command carries no
        /// transaction, and SqlDataAdapter.Fill opens a closed connection and closes it again
        /// afterwards. On a SqlException the message goes to strErrMsg and the method returns null,
        /// so callers must test for null as well as for an empty table.
        /// </summary>
        public DataTable GetCRNClient(int intJournalID)
        {
            DataTable thisDataTable = new DataTable();
            try
            {

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                string strSql = "";
                strSql = "Select Distinct ClientID from WIP where JournalID=@JournalID ";

                SqlCommand objCommand = new SqlCommand(strSql, this.Connection);

                objCommand.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;

                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

                objDataAdapter.Fill(thisDataTable);


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return thisDataTable;
            }
            catch (SqlException myException)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }
        /// <summary>
        /// intJournalID is matched against ADJID, so this returns each distinct document and client
        /// pair that the given adjuster was allocated against; a SqlException gives null, with the
        /// message in strErrMsg.
        /// </summary>
        public DataTable GetCRNJournalID(int intJournalID)
        {
            DataTable thisDataTable = new DataTable();
            try
            {

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                string strSql = "";
                strSql = "Select Distinct DocID,ClientID from Allocation where ADJID=@ADJID ";

                SqlCommand objCommand = new SqlCommand(strSql, this.Connection);

                objCommand.Parameters.Add(new SqlParameter("@ADJID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@ADJID"].Value = intJournalID;

                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

                objDataAdapter.Fill(thisDataTable);


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return thisDataTable;
            }
            catch (SqlException myException)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }
        /// <summary>
        /// Returns the distinct parent clients of the journal's WIP lines, or null on a
        /// SqlException.
        /// </summary>
        public DataTable GetCRNParentClient(int intJournalID)
        {
            DataTable thisDataTable = new DataTable();
            try
            {

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                string strSql = "";
                strSql = "Select Distinct ParentClientID from WIP where JournalID=@JournalID ";

                SqlCommand objCommand = new SqlCommand(strSql, this.Connection);

                objCommand.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;

                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

                objDataAdapter.Fill(thisDataTable);


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return thisDataTable;
            }
            catch (SqlException myException)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }
        /// <summary>
        /// Works like the one-argument overload but skips WIP lines of intClientID, so it yields
        /// parent clients reached through other clients; an empty table means there are none.
        /// </summary>
        public DataTable GetCRNParentClient(int intJournalID, int intClientID)
        {
            DataTable thisDataTable = new DataTable();
            try
            {

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                string strSql = "";
                strSql = "Select Distinct ParentClientID from WIP where JournalID=@JournalID and ClientID<>@ClientID";

                SqlCommand objCommand = new SqlCommand(strSql, this.Connection);

                objCommand.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;
                objCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                objCommand.Parameters["@ClientID"].Value = intClientID;

                SqlDataAdapter objDataAdapter = new SqlDataAdapter(objCommand);

                objDataAdapter.Fill(thisDataTable);


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return thisDataTable;
            }
            catch (SqlException myException)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }

        /// <summary>
        /// Uses a fresh connection built from this.Connection's connection string, so the update
        /// commits on its own, outside SQLTran, and a rollback of SQLTran does not undo it. Unlike
        /// step 1 of RecalculateJournalAllocAmount, it also spares Accrued WIP lines and covers
        /// every parent client and job of the client.
        /// </summary>
        public void IntialWIPAllocAmount(int intClientID)
        {
            SqlConnection myConnection = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand myCommand = new SqlCommand("", myConnection);

            myCommand.Parameters.Clear();
            myCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
            myCommand.Parameters["@ClientID"].Value = intClientID;

            if (myConnection.State == System.Data.ConnectionState.Closed)
                myConnection.Open();

            string strSQL = "UPDATE WIP Set AllocAmount = 0, AllocDisc = 0, Balance = 0, DiscAmount = 0 ";
            strSQL += "WHERE TranType NOT IN ('Time','Expense','Journal') And TranSubType NOT IN('Accrued WIP')";
            strSQL += "and ClientID=@ClientID ";
            
            myCommand.CommandText = strSQL;
            myCommand.ExecuteNonQuery();

            myConnection.Close();
            myConnection.Dispose();
            myCommand.Dispose();

            
        }

        /// <summary>
        /// Zeroes AllocAmount, DiscAmount and Balance on every Journal row of the client, on its
        /// own connection, so the change commits at once and outside SQLTran.
        /// </summary>
        public void IntialJournalAllocAmount(int intClientID)
        {
            SqlConnection myConnection = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand myCommand = new SqlCommand("", myConnection);

            myCommand.Parameters.Clear();
            myCommand.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
            myCommand.Parameters["@ClientID"].Value = intClientID;

            if (myConnection.State == System.Data.ConnectionState.Closed)
                myConnection.Open();

            string strSQL = "UPDATE Journal SET AllocAmount = 0, DiscAmount = 0, Balance = 0 Where ClientID=@ClientID ";

            myCommand.CommandText = strSQL;
            myCommand.ExecuteNonQuery();

            myConnection.Close();
            myConnection.Dispose();
            myCommand.Dispose();


        }

        /// <summary>
        /// Zeroes the same three columns on a single Journal row chosen by ID, also on a separate
        /// connection outside SQLTran.
        /// </summary>
        public void IntialLinkedJournalAllocAmount(int intJournalID)
        {
            SqlConnection myConnection = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand myCommand = new SqlCommand("", myConnection);

            myCommand.Parameters.Clear();
            myCommand.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
            myCommand.Parameters["@ID"].Value = intJournalID;

            if (myConnection.State == System.Data.ConnectionState.Closed)
                myConnection.Open();

            string strSQL = "UPDATE Journal SET AllocAmount = 0, DiscAmount = 0, Balance = 0 Where ID=@ID ";

            myCommand.CommandText = strSQL;
            myCommand.ExecuteNonQuery();

            myConnection.Close();
            myConnection.Dispose();
            myCommand.Dispose();
            
        }

    }
}
