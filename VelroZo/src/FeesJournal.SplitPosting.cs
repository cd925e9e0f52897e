/*
 * Writes fees-journal entries into the JOURNAL table inside the shared SQLTran transaction on
 * this.Connection. InsertBillforSplit writes a pair of rows for one split line. The first is a VAT
 * row on the VAT control nominal. The second is an Analysis row on the caller's nominal, which
 * points back to the VAT row's ID. InsertControlForCostCentre writes one Control row on the sales
 * control nominal for a cost centre. Both methods convert amounts with ConversionRate, or with
 * CurrencyFactor when that is zero, into the CONV columns. Both also pick debit or credit from
 * strFeesMode, so the Control row lands on the side opposite the split rows.
 */
using System;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class FeesJournal
    {
        /// <summary>
        /// Inserts the VAT and Analysis rows for one split line and returns true when both are
        /// written. The caller supplies NET and VATAmt in document currency; VATAmt is not derived
        /// from VATRate here. Header values such as TranID, ClientID, DocNo, PeriodNo, Purpose and
        /// intCostCentreID come from instance state, so they must be set before the call. SQLTran
        /// must already be open on Connection.
        /// </summary>
        public bool InsertBillforSplit(double NET, int VATID, string VATCode,
            double VATRate,
            double VATAmt, int NomID, string Narr)
        {
            // A zero net skips both rows and reports success, even when VATAmt is non-zero.
            if (NET == 0)
                return true;

            // A zero ConversionRate falls back to CurrencyFactor, matching the Control row written
            // by InsertControlForCostCentre.
            double ConvNET = ConversionRate;
            if (ConvNET == 0)
                ConvNET = CurrencyFactor;
            // Converted amounts are rounded to two places. For example, NET 100, VATAmt 20 and
            // ConversionRate 1.25 give dNET 125.00 and dVATAMT 25.00.
            double dNET = Round(NET * ConvNET, 2);
            double dVATAMT = Round(VATAmt * ConvNET, 2);
            double dGROSS = dNET + dVATAMT;

            // When conversion rounds to zero the unconverted amount goes into the CONV columns
            // instead. This happens, for instance, with NET 0.004 at a rate of 1, or when both
            // ConversionRate and CurrencyFactor are zero.
            if (dNET == 0)
                dNET = NET;
            if (dVATAMT == 0)
                dVATAMT = VATAmt;
            if (dGROSS == 0)
                dGROSS = dNET + dGROSS;

            SqlCommand command = null;

            try
            {
                // The same column list serves both inserts below, and only the parameter values
                // change between them. Unlike the Control insert, it has no ALLOCAMOUNT column.
                string strQuery = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strQuery += "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strQuery += "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                strQuery += "NETAMOUNT, GROSSAMOUNT, BALANCE, PURPOSE, COSTCENTREID,";
                strQuery += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE,";
                strQuery += "CONVDEBIT, CONVCREDIT,CONVNETAMOUNT,CONVVATAMOUNT,";
                strQuery += "CONVGROSSAMOUNT, CONVGROSSAMOUNT1)";
                strQuery += " VALUES ";
                strQuery += "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strQuery += "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strQuery += "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strQuery += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @PURPOSE, @COSTCENTREID,";
                strQuery += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE,";
                strQuery += "@CONVDEBIT, @CONVCREDIT,@CONVNETAMOUNT,@CONVVATAMOUNT,";
                strQuery += "@CONVGROSSAMOUNT, @CONVGROSSAMOUNT1)";

                command = new SqlCommand(strQuery, this.Connection);
                // Enlisting the command in SQLTran makes both inserts and the select commit or
                // roll back together with the rest of that transaction. SqlClient rejects a
                // command that runs on a connection with a pending transaction unless the command
                // is enlisted in it.
                command.Transaction = SQLTran;
                // Parameters are matched by name, so the order they are added in need not follow
                // the column list. A new column needs both a placeholder in strQuery and a
                // parameter here, or the insert fails.
                command.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));

                command.Parameters.Add(new SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@VATAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@VATREFID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@VATCODE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@VATRATE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@NETAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@GROSSAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@BALANCE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@PURPOSE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                command.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));
                command.Parameters.Add(new SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@CONVERSIONRATE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVDEBIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVCREDIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", System.Data.SqlDbType.Decimal));

                // A positive CreatedBy keeps the stored creator and CreatedOn. Otherwise the
                // current user and time are recorded as the creator. The last-changed fields are
                // set to the current user and time in both cases.
                if (this.CreatedBy <= 0)
                {
                    command.Parameters["@CREATEDBY"].Value = this.UserID;
                    command.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    command.Parameters["@CREATEDBY"].Value = this.CreatedBy;
                    command.Parameters["@CREATEDON"].Value = this.CreatedOn;
                }

                command.Parameters["@LASTCHANGEDBY"].Value = this.UserID;
                command.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                command.Parameters["@TRANID"].Value = this.TranID;
                command.Parameters["@CLIENTID"].Value = this.ClientID;
                command.Parameters["@JOBID"].Value = this.JobID;
                command.Parameters["@DocNO"].Value = this.DocNo;
                command.Parameters["@REFNO"].Value = this.RefNo;
                command.Parameters["@TRANDATE"].Value = this.TranDate;
                command.Parameters["@PERIODNO"].Value = this.PeriodNo;
                // The first insert is the VAT row. It posts to VATControlID with SalesControlID as
                // its analysis, and its VATREFID is 0 because it is the row that the Analysis row
                // refers to.
                command.Parameters["@TRANTYPE"].Value = "Fees Journal";
                command.Parameters["@TRANSUBTYPE"].Value = "VAT";
                command.Parameters["@NOMINALID"].Value = this.VATControlID;
                command.Parameters["@ANALYSISID"].Value = this.SalesControlID;

                // In Debit mode the VAT goes to the credit side, opposite the Control row that
                // InsertControlForCostCentre debits. Any other strFeesMode value takes the else
                // branch, not just one particular word. DEBIT and CREDIT hold the unconverted
                // VATAmt.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@DEBIT"].Value = 0;
                    command.Parameters["@CREDIT"].Value = VATAmt;
                }
                else
                {
                    command.Parameters["@DEBIT"].Value = VATAmt;
                    command.Parameters["@CREDIT"].Value = 0;
                }

                command.Parameters["@VATAMOUNT"].Value = VATAmt;
                command.Parameters["@NARRATION"].Value = Narr;
                command.Parameters["@VATREFID"].Value = 0;
                command.Parameters["@VATID"].Value = VATID;
                command.Parameters["@VATCODE"].Value = VATCode;
                command.Parameters["@VATRATE"].Value = VATRate;
                command.Parameters["@NETAMOUNT"].Value = NET;
                // Gross and balance are NET plus VATAmt on both rows of the pair, so with NET 100
                // and VATAmt 20 each row carries 120.
                command.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                command.Parameters["@BALANCE"].Value = NET + VATAmt;
                command.Parameters["@PURPOSE"].Value = Purpose;
                command.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                command.Parameters["@YEARFLAG"].Value = YearFlag;
                // The raw ConversionRate is stored here, even when it is 0 and the arithmetic
                // above used CurrencyFactor instead.
                command.Parameters["@CONVERSIONRATE"].Value = ConversionRate;

                // The CONV columns follow the same side choice with the converted figures. In the
                // 1.25 example the VAT row gets CONVCREDIT 25.00 in Debit mode and CONVGROSSAMOUNT
                // 150.00.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@CONVDEBIT"].Value = 0;
                    command.Parameters["@CONVCREDIT"].Value = dVATAMT;
                }
                else
                {
                    command.Parameters["@CONVDEBIT"].Value = dVATAMT;
                    command.Parameters["@CONVCREDIT"].Value = 0;
                }

                command.Parameters["@CONVVATAMOUNT"].Value = dVATAMT;
                command.Parameters["@CONVNETAMOUNT"].Value = dNET;
                command.Parameters["@CONVGROSSAMOUNT"].Value = dNET + dVATAMT;
                command.Parameters["@CONVGROSSAMOUNT1"].Value = dNET + dVATAMT;

                // The VAT row must be written before the Analysis row so that its ID exists for
                // the Analysis row's VATREFID.
                command.ExecuteNonQuery();

                int VatRefID = 0;
                // The VAT row's ID is read back as the highest ID among the Fees Journal VAT rows
                // of this TRANID. The Analysis row relies on that being the row just
                // inserted, so this select must stay on the same command and transaction, directly
                // after the insert.
                string strQry = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ";
                strQry += "TRANTYPE = 'Fees Journal' AND TRANSUBTYPE='VAT' AND TRANID = @TRANID";
                // The select reuses the insert's command together with its bound @TRANID value.
                // The other bound parameters are ignored by this query.
                command.CommandText = strQry;
                SqlDataReader MyDataReader = null;
                MyDataReader = command.ExecuteReader();
                // MAX returns a single row, so this loop reads at most one value.
                while (MyDataReader.Read())
                    VatRefID = int.Parse(MyDataReader["MAXID"].ToString());
                // The reader must be closed before the command runs again, because an open reader
                // occupies the connection.
                MyDataReader.Close();

                // Restoring the insert text reuses every existing parameter. Any value not
                // reassigned below would carry over from the VAT row, which is why each one is set
                // again.
                command.CommandText = strQuery;
                command.Parameters["@TRANID"].Value = TranID;
                command.Parameters["@CLIENTID"].Value = ClientID;
                command.Parameters["@JOBID"].Value = JobID;
                command.Parameters["@DocNO"].Value = DocNo;
                command.Parameters["@REFNO"].Value = RefNo;
                command.Parameters["@TRANDATE"].Value = TranDate;
                command.Parameters["@PERIODNO"].Value = PeriodNo;
                command.Parameters["@TRANTYPE"].Value = "Fees Journal";
                // The Analysis row posts NET to the caller's NomID, still with SalesControlID as
                // the analysis, and links to the VAT row through VatRefID.
                command.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                command.Parameters["@NOMINALID"].Value = NomID;
                command.Parameters["@ANALYSISID"].Value = this.SalesControlID;

                // This uses the same side as the VAT row. In Debit mode the two split rows
                // together credit NET and VAT, for example 100 and 20, against the Control row's
                // debit of 120.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@DEBIT"].Value = 0;
                    command.Parameters["@CREDIT"].Value = NET;
                }
                else
                {
                    command.Parameters["@DEBIT"].Value = NET;
                    command.Parameters["@CREDIT"].Value = 0;
                }

                // VAT, gross and balance repeat the VAT row's values, so the full gross of the
                // line appears on both rows of the pair.
                command.Parameters["@VATAMOUNT"].Value = VATAmt;
                command.Parameters["@NARRATION"].Value = Narr;
                command.Parameters["@VATREFID"].Value = VatRefID;
                command.Parameters["@VATID"].Value = VATID;
                command.Parameters["@VATCODE"].Value = VATCode;
                command.Parameters["@VATRATE"].Value = VATRate;
                command.Parameters["@NETAMOUNT"].Value = NET;
                command.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                command.Parameters["@BALANCE"].Value = NET + VATAmt;
                command.Parameters["@PURPOSE"].Value = Purpose;
                command.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                command.Parameters["@YEARFLAG"].Value = YearFlag;
                command.Parameters["@CONVERSIONRATE"].Value = ConversionRate;

                // Here the converted side amount is dNET, for example 125.00, while the CONV net,
                // VAT and gross columns match the VAT row.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@CONVDEBIT"].Value = 0;
                    command.Parameters["@CONVCREDIT"].Value = dNET;
                }
                else
                {
                    command.Parameters["@CONVDEBIT"].Value = dNET;
                    command.Parameters["@CONVCREDIT"].Value = 0;
                }

                command.Parameters["@CONVVATAMOUNT"].Value = dVATAMT;
                command.Parameters["@CONVNETAMOUNT"].Value = dNET;
                command.Parameters["@CONVGROSSAMOUNT"].Value = dNET + dVATAMT;
                command.Parameters["@CONVGROSSAMOUNT1"].Value = dNET + dVATAMT;

                command.ExecuteNonQuery();

                // Reaching this point means both rows are written. Committing SQLTran is not done
                // here.
                return true;
            }
            catch (SqlException myerror)
            {
                // Only SqlException is caught. Its text goes to ErrorMsg and the shared
                // transaction is rolled back, which undoes the VAT row if the Analysis insert
                // failed, along with any earlier work in SQLTran. Other exceptions propagate
                // without a rollback.
                this.ErrorMsg = myerror.ToString();
                SQLTran.Rollback();
                // command is assigned before any statement runs, so it is non-null whenever a
                // SqlException reaches this point.
                command.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Inserts one Control row for a cost centre, carrying the gross of net plus VAT on the
        /// sales control nominal, on the side opposite the split rows. mAllocAmount is stored as
        /// the allocated amount and drives the balance. Returns true on success or when mNetAmount
        /// is zero.
        /// </summary>
        public bool InsertControlForCostCentre(int mCostCentreID, double mNetAmount, double mVATAmount,
            double mAllocAmount)
        {
            // A zero net writes nothing and reports success, like the matching check in
            // InsertBillforSplit.
            if (mNetAmount == 0)
                return true;

            //debit or credit will be determined by the mode
            double dNET = 0;
            double dVAT = 0;
            double dGROSS = 0;

            // As in InsertBillforSplit, a zero ConversionRate falls back to CurrencyFactor. For
            // example, with net 50, VAT 10 and CurrencyFactor 0.8, dNET is 40.00 and
            // dVAT is 8.00.
            if (this.ConversionRate == 0)
            {
                dNET = Round(mNetAmount * this.CurrencyFactor, 2);
                dVAT = Round(mVATAmount * this.CurrencyFactor, 2);
                dGROSS = dNET + dVAT;
            }
            else
            {
                dNET = Round(mNetAmount * this.ConversionRate, 2);
                dVAT = Round(mVATAmount * this.ConversionRate, 2);
                dGROSS = dNET + dVAT;
            }

            // This is the same fallback as for the split rows: a converted value that rounds to
            // zero is replaced by the unconverted one.
            if (dNET == 0)
                dNET = mNetAmount;
            if (dVAT == 0)
                dVAT = mVATAmount;
            if (dGROSS == 0)
                dGROSS = dNET + dVAT;

            SqlCommand command = null;
            try
            {
                string strQuery = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strQuery += "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strQuery += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strQuery += "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                // This column list adds ALLOCAMOUNT, which the split-row insert does not set.
                strQuery += "NETAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, BALANCE, PURPOSE, COSTCENTREID,";
                strQuery += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE,";
                strQuery += "CONVDEBIT, CONVCREDIT,CONVNETAMOUNT,CONVVATAMOUNT,";
                strQuery += "CONVGROSSAMOUNT, CONVGROSSAMOUNT1)";
                strQuery += " VALUES ";
                strQuery += "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strQuery += "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strQuery += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strQuery += "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strQuery += "@NETAMOUNT, @GROSSAMOUNT, @ALLOCAMOUNT, @BALANCE, @PURPOSE, @COSTCENTREID,";
                strQuery += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE,";
                strQuery += "@CONVDEBIT, @CONVCREDIT,@CONVNETAMOUNT,@CONVVATAMOUNT,";
                strQuery += "@CONVGROSSAMOUNT, @CONVGROSSAMOUNT1)";
                command = new SqlCommand(strQuery, this.Connection);
                // The Control row is enlisted in SQLTran, so it commits or rolls back with the
                // other work in that transaction.
                command.Transaction = SQLTran;
                command.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));

                command.Parameters.Add(new SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@VATAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@VATREFID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@VATCODE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@VATRATE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@NETAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@GROSSAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@BALANCE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@PURPOSE", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                command.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                command.Parameters.Add(new SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));
                command.Parameters.Add(new SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                command.Parameters.Add(new SqlParameter("@CONVERSIONRATE", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVDEBIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVCREDIT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", System.Data.SqlDbType.Decimal));
                command.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", System.Data.SqlDbType.Decimal));

                // The creator rule matches the split rows: a positive CreatedBy keeps the stored
                // creator and date, and otherwise the current user and time are used.
                if (this.CreatedBy <= 0)
                {
                    command.Parameters["@CREATEDBY"].Value = this.UserID;
                    command.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    command.Parameters["@CREATEDBY"].Value = this.CreatedBy;
                    command.Parameters["@CREATEDON"].Value = this.CreatedOn;
                }

                command.Parameters["@LASTCHANGEDBY"].Value = this.UserID;
                command.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                command.Parameters["@TRANID"].Value = this.TranID;
                command.Parameters["@CLIENTID"].Value = this.ClientID;
                command.Parameters["@JOBID"].Value = this.JobID;
                command.Parameters["@DocNO"].Value = this.DocNo;
                command.Parameters["@REFNO"].Value = this.RefNo;
                command.Parameters["@TRANDATE"].Value = this.TranDate;
                command.Parameters["@PERIODNO"].Value = this.PeriodNo;
                // Only the exact text "Currency Adjustment" in strFromPosting changes the
                // transaction type. The subtype stays Control in either case.
                if (strFromPosting == "Currency Adjustment")
                    command.Parameters["@TRANTYPE"].Value = "Currency Adjustment";
                else
                    command.Parameters["@TRANTYPE"].Value = "Fees Journal";
                command.Parameters["@TRANSUBTYPE"].Value = "Control";
                // The Control row posts to SalesControlID as its nominal, while the split rows use
                // that same ID as their analysis.
                command.Parameters["@NOMINALID"].Value = this.SalesControlID;
                // When boolIsSplitted is set the analysis is stored as 0. Otherwise the single
                // AnalysisID is stored on the Control row.
                if (boolIsSplitted)
                    command.Parameters["@ANALYSISID"].Value = 0;
                else
                    command.Parameters["@ANALYSISID"].Value = this.AnalysisID;

                // Debit mode debits the gross here while the split rows credit it. For example,
                // net 100 and VAT 20 give DEBIT 120 and CREDIT 0.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@DEBIT"].Value = mNetAmount + mVATAmount;
                    command.Parameters["@CREDIT"].Value = 0;
                }
                else
                {
                    command.Parameters["@DEBIT"].Value = 0;
                    command.Parameters["@CREDIT"].Value = mNetAmount + mVATAmount;
                }

                // The Control row has no narration, VAT code or VAT rate of its own, so these are
                // blank or zero, and VATREFID is 0.
                command.Parameters["@VATAMOUNT"].Value = mVATAmount;
                command.Parameters["@NARRATION"].Value = "";
                command.Parameters["@VATREFID"].Value = 0;
                command.Parameters["@VATID"].Value = 0;
                command.Parameters["@VATCODE"].Value = "";
                command.Parameters["@VATRATE"].Value = 0;
                command.Parameters["@NETAMOUNT"].Value = mNetAmount;
                command.Parameters["@GROSSAMOUNT"].Value = mNetAmount + mVATAmount;
                command.Parameters["@ALLOCAMOUNT"].Value = mAllocAmount;
                // Balance is the allocated amount minus the gross, so it is negative while less
                // than the gross is allocated. For example, an allocation of 50 against net 100
                // and VAT 20 gives -70, and an allocation of 0 gives -120.
                command.Parameters["@BALANCE"].Value = mAllocAmount - (mNetAmount + mVATAmount);
                command.Parameters["@PURPOSE"].Value = this.Purpose;
                // The cost centre comes from the argument, not from the intCostCentreID field that
                // the split rows use.
                command.Parameters["@COSTCENTREID"].Value = mCostCentreID;
                command.Parameters["@YEARFLAG"].Value = YearFlag;
                command.Parameters["@CONVERSIONRATE"].Value = this.ConversionRate;

                // The converted gross follows the same side. With CurrencyFactor 0.8, net 50 and
                // VAT 10, CONVDEBIT is 48.00 in Debit mode.
                if (strFeesMode == "Debit")
                {
                    command.Parameters["@CONVDEBIT"].Value = dNET + dVAT;
                    command.Parameters["@CONVCREDIT"].Value = 0;
                }
                else
                {
                    command.Parameters["@CONVDEBIT"].Value = 0;
                    command.Parameters["@CONVCREDIT"].Value = dNET + dVAT;
                }

                command.Parameters["@CONVVATAMOUNT"].Value = dVAT;
                command.Parameters["@CONVNETAMOUNT"].Value = dNET;
                command.Parameters["@CONVGROSSAMOUNT"].Value = dNET + dVAT;
                command.Parameters["@CONVGROSSAMOUNT1"].Value = dNET + dVAT;

                // A single insert finishes the Control row. Nothing is read back, because no other
                // row refers to it here.
                command.ExecuteNonQuery();

                return true;
            }
            catch (SqlException myerror)
            {
                // On a SqlException the text goes to ErrorMsg and SQLTran is rolled back, so rows
                // written earlier in the same transaction are lost too, and the method returns
                // false.
                this.ErrorMsg = myerror.ToString();
                SQLTran.Rollback();
                command.Dispose();
                return false;
            }
        }
    }
}
