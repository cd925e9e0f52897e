/*
 * Writes a fees journal or currency adjustment as balanced rows in the JOURNAL table, all inside
 * the class's open transaction SQLTran on Connection. InsertJournal reads its amounts, IDs and
 * modes from the partial class's fields. One parameterised INSERT command is built and reused for
 * up to three rows: a Master Control row on the sales control nominal, written only in Add mode,
 * then, unless the entry is split, a VAT row and an Analysis row. In Add mode the new master row's
 * identity is read back into ID. Allocation records are then adjusted through
 * AdjustAllocationGridRecords. Any SqlException rolls the transaction back and returns false with
 * the text in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class FeesJournal
    {
        /// <summary>
        /// bolSplit true means no VAT or Analysis rows are written here, and the master row carries
        /// AnalysisID 0 and blank VAT fields. In Edit mode no master row is inserted, so Edit with
        /// bolSplit true writes no JOURNAL rows at all and only adjusts allocations.
        /// </summary>
        public bool InsertJournal(bool bolSplit)
        {
            // DeleteBill and UpdateBill run before the VAT fields are cleared below, so they still
            // see the entry's original VAT values.
            if (strAddEditMode == "Edit")
            {
                DeleteBill();
                UpdateBill(bolSplit);
            }
            // Clearing the VAT fields makes every amount below collapse to net. For example,
            // NetAmount 100 posts a gross, debit or credit of 100 rather than 100 plus VAT.
            if (boolHideVAT)
            {
                VATID = 0;
                VATCode = "";
                VATAmount = 0;
                VATRate = 0;
                VATRefID = 0;
                VATControlID = 0;
            }
            string strSQL;
            // cmd starts as null so the catch block can refer to it.
            SqlCommand cmd = null;
            // intMasterID stays 0 unless the Add branch inserts a master row, and it is read back
            // only in Add mode.
            int intMasterID = 0;
            try
            {
                strSQL = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strSQL += "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,ALLOCAMOUNT,";
                strSQL += "NARRATION, VATID, VATCODE, VATRATE, NETAMOUNT,";
                strSQL += "GROSSAMOUNT, BALANCE, PURPOSE, COSTCENTREID,";
                strSQL += "CREATEDBY, CREATEDON,YEARFLAG,CONVERSIONRATE,";
                strSQL += "CONVDEBIT, CONVCREDIT,CONVNETAMOUNT,CONVVATAMOUNT,";
                strSQL += "CONVGROSSAMOUNT, CONVGROSSAMOUNT1,InterestCalc)";
                strSQL += " VALUES ";
                strSQL += "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strSQL += "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strSQL += "@VATAMOUNT, @ALLOCAMOUNT, @NARRATION, @VATID, @VATCODE, @VATRATE,";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @PURPOSE,@COSTCENTREID,";
                strSQL += "@CREATEDBY, @CREATEDON,@YEARFLAG,@CONVERSIONRATE,";
                strSQL += "@CONVDEBIT, @CONVCREDIT,@CONVNETAMOUNT,@CONVVATAMOUNT,";
                strSQL += "@CONVGROSSAMOUNT, @CONVGROSSAMOUNT1,@InterestCalc)";

                // SqlClient requires the command to carry the connection's pending transaction, so
                // the Transaction assignment must stay with the command creation.
                cmd = new SqlCommand(strSQL, Connection);
                cmd.Transaction = SQLTran;
                // Parameters are declared once and reused for every insert. A value persists from
                // one row to the next, so each row must set every field that differs from the row
                // before it.
                cmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@PURPOSE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVDEBIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVCREDIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@InterestCalc", SqlDbType.VarChar));

                //Parameters for the above query
                cmd.Parameters["@DocNO"].Value = DocNo;
                // The document, date, period, purpose, cost centre and creator values are set once
                // here and shared by every row the call inserts.
                cmd.Parameters["@REFNO"].Value = RefNo;
                cmd.Parameters["@TRANDATE"].Value = TranDate;
                cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                // Only the exact text "Currency Adjustment" changes the type. The ID lookup
                // further down branches on the same test, so the two must stay in step.
                if (strFromPosting == "Currency Adjustment") cmd.Parameters["@TRANTYPE"].Value = "Currency Adjustment";
                else cmd.Parameters["@TRANTYPE"].Value = "Fees Journal";

                cmd.Parameters["@PURPOSE"].Value = Purpose;
                cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                // A positive CreatedBy keeps the stored creator and CreatedOn. Otherwise the
                // current UserID and the local clock are used.
                if (CreatedBy > 0)
                {
                    cmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                    cmd.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                else
                {
                    cmd.Parameters["@CREATEDBY"].Value = UserID;
                    cmd.Parameters["@CREATEDON"].Value = DateTime.Now;
                }

                // The master row carries the gross amount on the sales control nominal. Its side
                // is the opposite of the VAT and Analysis rows, so the three balance.
                if (strAddEditMode == "Add")
                {
                    cmd.Parameters["@TRANID"].Value = TranID;
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    cmd.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                    cmd.Parameters["@NOMINALID"].Value = SalesControlID;
                    if (bolSplit == false) cmd.Parameters["@ANALYSISID"].Value = AnalysisID;
                    else cmd.Parameters["@ANALYSISID"].Value = 0;
                    // Any strFeesMode other than exactly "Debit" posts as a credit.
                    if (strFeesMode == "Debit")
                    {
                        // Worked example in Debit mode with NetAmount 100 and VATAmount 20: this
                        // row debits 120, the VAT row credits 20 and the Analysis row credits 100.
                        cmd.Parameters["@DEBIT"].Value = NetAmount + VATAmount;
                        cmd.Parameters["@CREDIT"].Value = 0;
                    }
                    else
                    {
                        cmd.Parameters["@DEBIT"].Value = 0;
                        cmd.Parameters["@CREDIT"].Value = NetAmount + VATAmount;
                    }
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    cmd.Parameters["@NARRATION"].Value = Narration;

                    if (bolSplit == false)
                    {
                        cmd.Parameters["@VATID"].Value = VATID;
                        cmd.Parameters["@VATCODE"].Value = VATCode;
                        cmd.Parameters["@VATRATE"].Value = VATRate;
                    }
                    else
                    {
                        cmd.Parameters["@VATID"].Value = 0;
                        cmd.Parameters["@VATCODE"].Value = "";
                        cmd.Parameters["@VATRATE"].Value = 0;
                    }

                    // Only the master row takes dblAllocAmount. The VAT row below sets it to 0.
                    cmd.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    cmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                    // The balance starts at the full gross, the same as GROSSAMOUNT.
                    cmd.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    if (strFeesMode == "Debit")
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = ConvNetAmount + ConvVATAmount;
                        cmd.Parameters["@CONVCREDIT"].Value = 0;
                    }
                    else
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = 0;
                        cmd.Parameters["@CONVCREDIT"].Value = ConvNetAmount + ConvVATAmount;
                    }
                    cmd.Parameters["@CONVVATAMOUNT"].Value = ConvVATAmount;
                    cmd.Parameters["@CONVNETAMOUNT"].Value = ConvNetAmount;
                    cmd.Parameters["@CONVGROSSAMOUNT"].Value = ConvNetAmount + ConvVATAmount;

                    // A ConvGrossAmount1 of 0 falls back to the converted gross. For example,
                    // ConvNetAmount 50 and ConvVATAmount 10 give 60.
                    if (ConvGrossAmount1 == 0) cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvNetAmount + ConvVATAmount;
                    else cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvGrossAmount1;
                    cmd.Parameters["@InterestCalc"].Value = InterestCalc;

                    // SCOPE_IDENTITY is appended so that the same batch returns the identity of
                    // this master row.
                    cmd.CommandText = strSQL + "; SELECT CAST(SCOPE_IDENTITY() AS INT)";
                    intMasterID = Convert.ToInt32(cmd.ExecuteScalar());
                    // The plain INSERT text is restored so the VAT and Analysis rows run without
                    // the identity select.
                    cmd.CommandText = strSQL;
                }

                // This runs in both Add and Edit modes. In Edit mode these two rows are the only
                // inserts.
                if (bolSplit == false)
                {
                    cmd.Parameters["@TRANID"].Value = TranID;
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    // The VAT row posts to VATControlID, and its ANALYSISID holds SalesControlID
                    // rather than an analysis code.
                    cmd.Parameters["@TRANSUBTYPE"].Value = "VAT";
                    cmd.Parameters["@NOMINALID"].Value = VATControlID;
                    cmd.Parameters["@ANALYSISID"].Value = SalesControlID;
                    if (strFeesMode == "Debit")
                    {
                        cmd.Parameters["@DEBIT"].Value = 0;
                        // In Debit mode only the VAT portion is credited here. The converted
                        // amounts below follow the same side.
                        cmd.Parameters["@CREDIT"].Value = VATAmount;
                    }
                    else
                    {
                        cmd.Parameters["@DEBIT"].Value = VATAmount;
                        cmd.Parameters["@CREDIT"].Value = 0;
                    }
                    // The allocation amount is reset to 0 so the master row's value does not carry
                    // over.
                    cmd.Parameters["@ALLOCAMOUNT"].Value = 0;
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    cmd.Parameters["@NARRATION"].Value = Narration;
                    cmd.Parameters["@VATID"].Value = VATID;
                    cmd.Parameters["@VATCODE"].Value = VATCode;
                    cmd.Parameters["@VATRATE"].Value = VATRate;
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    cmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    if (strFeesMode == "Debit")
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = 0;
                        cmd.Parameters["@CONVCREDIT"].Value = ConvVATAmount;
                    }
                    else
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = ConvVATAmount;
                        cmd.Parameters["@CONVCREDIT"].Value = 0;
                    }
                    cmd.Parameters["@CONVVATAMOUNT"].Value = ConvVATAmount;
                    cmd.Parameters["@CONVNETAMOUNT"].Value = ConvNetAmount;
                    cmd.Parameters["@CONVGROSSAMOUNT"].Value = ConvNetAmount + ConvVATAmount;

                    if (ConvGrossAmount1 == 0) cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvNetAmount + ConvVATAmount;
                    else cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvGrossAmount1;
                    cmd.Parameters["@InterestCalc"].Value = InterestCalc;

                    cmd.ExecuteNonQuery();

                    cmd.Parameters["@TRANID"].Value = TranID;
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    // The Analysis row posts the net amount to the AnalysisID nominal. VATAMOUNT
                    // still records the full VAT for reference.
                    cmd.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                    cmd.Parameters["@NOMINALID"].Value = AnalysisID;
                    cmd.Parameters["@ANALYSISID"].Value = SalesControlID;
                    if (strFeesMode == "Debit")
                    {
                        cmd.Parameters["@DEBIT"].Value = 0;
                        cmd.Parameters["@CREDIT"].Value = NetAmount;
                    }
                    else
                    {
                        cmd.Parameters["@DEBIT"].Value = NetAmount;
                        cmd.Parameters["@CREDIT"].Value = 0;
                    }
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    // This row uses SplitNarration, while the master and VAT rows use Narration.
                    cmd.Parameters["@NARRATION"].Value = SplitNarration;
                    cmd.Parameters["@VATID"].Value = VATID;
                    cmd.Parameters["@VATCODE"].Value = VATCode;
                    cmd.Parameters["@VATRATE"].Value = VATRate;
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    cmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    if (strFeesMode == "Debit")
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = 0;
                        cmd.Parameters["@CONVCREDIT"].Value = ConvNetAmount;
                    }
                    else
                    {
                        cmd.Parameters["@CONVDEBIT"].Value = ConvNetAmount;
                        cmd.Parameters["@CONVCREDIT"].Value = 0;
                    }
                    cmd.Parameters["@CONVVATAMOUNT"].Value = ConvVATAmount;
                    cmd.Parameters["@CONVNETAMOUNT"].Value = ConvNetAmount;
                    cmd.Parameters["@CONVGROSSAMOUNT"].Value = ConvNetAmount + ConvVATAmount;

                    if (ConvGrossAmount1 == 0) cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvNetAmount + ConvVATAmount;
                    else cmd.Parameters["@CONVGROSSAMOUNT1"].Value = ConvGrossAmount1;

                    cmd.Parameters["@InterestCalc"].Value = InterestCalc;

                    cmd.ExecuteNonQuery();
                }

                // The master ID lookup is needed only when a master row was inserted.
                if (strAddEditMode == "Add")
                {
                    // The insert parameters are cleared before the command text is replaced.
                    // The command stays enlisted in SQLTran and so sees this transaction's own
                    // uncommitted rows.
                    cmd.Parameters.Clear();
                    int intID = 0;
                    strSQL = "";
                    if (strFromPosting == "Currency Adjustment")
                    {
                        // Currency adjustments and fees journals are kept apart by TRANTYPE. The
                        // Master Control ID of the matching type written by this call is taken as
                        // this entry's ID.
                        strSQL = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ";
                        strSQL += "TRANTYPE = 'Currency Adjustment' AND TRANSUBTYPE='Master Control'";
                    }
                    else
                    {
                        strSQL = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ";
                        strSQL += "TRANTYPE = 'Fees Journal' AND TRANSUBTYPE='Master Control'";
                    }
                    // ID = @MASTERID limits MAX to the row just inserted. TRANTYPE was chosen by
                    // the same strFromPosting test, so that row matches and MAXID equals
                    // intMasterID.
                    strSQL += " AND ID = @MASTERID";
                    cmd.Parameters.Add(new SqlParameter("@MASTERID", SqlDbType.Int));
                    cmd.Parameters["@MASTERID"].Value = intMasterID;

                    cmd.CommandText = strSQL;
                    SqlDataReader dr = null;
                    dr = cmd.ExecuteReader();
                    // MAX is an aggregate, so the reader yields a single row.
                    while (dr.Read())
                        intID = int.Parse(dr["MAXID"].ToString());
                    // ID is assigned only in Add mode. In Edit mode it keeps whatever value it
                    // had.
                    ID = intID;
                    // The reader must be closed before AdjustAllocationGridRecords runs further
                    // commands on the same connection.
                    dr.Close();
                }
                // Allocations are adjusted in both modes, and only after every journal line has
                // been written. A failure there has already rolled back the lines.
                if (!AdjustAllocationGridRecords())
                    return false;
                // Nothing here commits SQLTran. A true result only means every statement ran.
                return true;
            }
            catch (SqlException ex)
            {
                // ErrorMsg receives the full exception text, including the stack trace. Only
                // SqlException is caught, so any other exception leaves the method without this
                // rollback.
                ErrorMsg = ex.ToString();
                // The rollback undoes every row this call inserted, together with anything else
                // done earlier in SQLTran.
                SQLTran.Rollback();
                cmd.Dispose();
                return false;
            }
        }
    }
}
