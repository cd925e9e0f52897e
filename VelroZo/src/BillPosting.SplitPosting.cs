/*
 * Posts the journal rows for one sales invoice line to the JOURNAL table, using the connection,
 * transaction and bill header fields held on the shared BillPosting instance. InsertBillforSplit
 * writes a VAT row and then an Analysis row, and links the second row to the first through the VAT
 * row's identity value. InsertControlForCostCentre writes the matching Control row, which carries
 * the gross amount as a debit. Both methods build a parameterised INSERT, fill it from their
 * arguments and from instance fields, and run it inside SQLTran. Connection and SQLTran must
 * already be open and begun before either method is called. On a SqlException each method rolls
 * that transaction back, stores the message in ErrorMsg and returns false.
 */
using System;
using System.Data ;
using System.Data.SqlClient ;

namespace VelroZo
{
    
    public partial class 	BillPosting
    {
        //*****************************************************************
        //
        // This procedure will add entries for the Invoice split
        //
        //*****************************************************************
        public bool InsertBillforSplit (double NET, int mCostCentreID,int VATID, string VATCode, double VATRate,
            double VATAmt, int NomID, string Narr, double Discount)
        {
            // Declared outside the try block so the catch handler can still dispose the command.
            // The method writes two credit rows for one split line. With NET 100 and VATAmt 20,
            // the VAT row credits 20 and the Analysis row credits 100; for the same arguments
            // these together match the 120 debit that InsertControlForCostCentre writes.
            SqlCommand myCommand=null;

            // Only SqlException is handled here, so other exception types reach the caller without
            // the rollback done in the catch block.
            try{


                string myInsertSQL;
                // The column list and the VALUES list must stay in the same order, because SQL
                // Server pairs them by position. The parameters are matched by their @ names, not
                // by the order in which they are added below.
                myInsertSQL= "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                myInsertSQL=myInsertSQL + "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                myInsertSQL=myInsertSQL + "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                myInsertSQL=myInsertSQL + "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                myInsertSQL=myInsertSQL + "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT,";
                myInsertSQL=myInsertSQL + "PROFORMABILL, IGNOREWIP,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID, COSTCENTREID,";
                myInsertSQL=myInsertSQL + "VATDATE,";
                myInsertSQL=myInsertSQL + "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE)";
                myInsertSQL=myInsertSQL + " VALUES ";
                myInsertSQL=myInsertSQL + "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                myInsertSQL=myInsertSQL + "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                myInsertSQL=myInsertSQL + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                myInsertSQL=myInsertSQL + "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                myInsertSQL=myInsertSQL + "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @PROFORMABILL,";
                myInsertSQL=myInsertSQL + "@IGNOREWIP,@CurrentStatus,@DraftedByID,@DraftDate,@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID, @COSTCENTREID,";
				myInsertSQL=myInsertSQL + "@VATDATE,";
                myInsertSQL=myInsertSQL + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE)";

                // The command is bound to the shared Connection and enlisted in SQLTran. SqlClient
                // refuses to run a command on a connection with a pending local transaction unless
                // Transaction is set, so both must come from the same instance state.
                myCommand = new SqlCommand(myInsertSQL, Connection);
                myCommand.Transaction=SQLTran;

                // Each parameter is declared once and reused for both inserts of this method. The
                // VarChar parameters have no explicit size, so SqlClient infers the size from each
                // value assigned.
                myCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@LeadStaffID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@VATDATE", SqlDbType.DateTime));
                
                
                
                myCommand.Parameters.Add(new SqlParameter("@CREATEDBY",SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@CREATEDON",SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDBY",SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDON",SqlDbType.DateTime));

                // A CreatedBy of zero or less means no earlier author, so the current UserID and
                // the current time are stamped. Otherwise the original creator and CreatedOn are
                // kept, and only the LASTCHANGED columns move forward.
                if(this.CreatedBy<=0)
                {
                    myCommand.Parameters["@CREATEDBY"].Value=this.UserID;
                    myCommand.Parameters["@CREATEDON"].Value=DateTime.Now;
                }
                else
                {
                    myCommand.Parameters["@CREATEDBY"].Value=this.CreatedBy;
                    myCommand.Parameters["@CREATEDON"].Value=this.CreatedOn;
                }
                myCommand.Parameters["@LASTCHANGEDBY"].Value=this.UserID;
                myCommand.Parameters["@LASTCHANGEDON"].Value= DateTime.Now;

                // YEARFLAG, CONVERSIONRATE and the audit columns are assigned only once. Because
                // the same parameters are reused, the Analysis row written later inherits these
                // values unchanged.
                myCommand.Parameters["@YEARFLAG"].Value=strYearFlag;
                myCommand.Parameters["@CONVERSIONRATE"].Value=ConversionRate;
                // VATDATE starts as NULL and is replaced further down only when VATDate holds a
                // set date.
                myCommand.Parameters["@VATDATE"].Value=DBNull.Value;
                
                
                myCommand.Parameters["@TRANID"].Value=this.TranID;
                myCommand.Parameters["@CLIENTID"].Value=this.ClientID;
                myCommand.Parameters["@JOBID"].Value=this.JobID;
                myCommand.Parameters["@DocNO"].Value=this.DocNo;
                myCommand.Parameters["@REFNO"].Value=this.REFNO;
                myCommand.Parameters["@TRANDATE"].Value=this.TranDate;
                myCommand.Parameters["@PERIODNO"].Value=this.PeriodNo;
                // This fixed type and subtype mark the row as the VAT leg of a sales invoice. The
                // SELECT appended to the batch below filters on the same two strings, so a change
                // here needs the same change there.
                myCommand.Parameters["@TRANTYPE"].Value="Sales Invoice";
                myCommand.Parameters["@TRANSUBTYPE"].Value="VAT";
                // The VAT leg posts to VATControlID, while ANALYSISID carries SalesControlID.
                myCommand.Parameters["@NOMINALID"].Value= VATControlID;//nominalid int,
                myCommand.Parameters["@ANALYSISID"].Value=SalesControlID;//analysisid int,
                myCommand.Parameters["@COSTCENTREID"].Value=mCostCentreID;
                // The Decimal parameters receive double values, and SqlClient converts them when
                // the command runs.
                myCommand.Parameters["@DEBIT"].Value=0;//debit numeric(18,7),
                myCommand.Parameters["@CREDIT"].Value=VATAmt;//credit numeric(18,7),
                myCommand.Parameters["@VATAMOUNT"].Value=VATAmt;
                // Narration is cut to its first 2048 characters. Narr must not be null, because
                // its Length is read before any insert.
                if(Narr.Length > 2048 )
                 	myCommand.Parameters["@NARRATION"].Value=Narr.Substring(0,2048);
                else
                    myCommand.Parameters["@NARRATION"].Value=Narr;
                
                // Zero here because this row is itself the VAT row that the Analysis row will
                // point back to.
                myCommand.Parameters["@VATREFID"].Value=0;
                myCommand.Parameters["@VATID"].Value=VATID;//vatid int,
                myCommand.Parameters["@VATCODE"].Value=VATCode;//vatcode varchar(10),
                myCommand.Parameters["@VATRATE"].Value=VATRate;//vatrate numeric(18,4),
                myCommand.Parameters["@NETAMOUNT"].Value=NET;//netamount numeric(18,7),
                // Gross and balance are both NET plus VATAmt, so NET 100 and VATAmt 20 store 120
                // in both columns on both rows of this method.
                myCommand.Parameters["@GROSSAMOUNT"].Value=NET+VATAmt;//grossamount numeric(18,7),
                myCommand.Parameters["@BALANCE"].Value=NET+VATAmt;//balance numeric(18,7),
                myCommand.Parameters["@DISCAMOUNT"].Value=Discount;//discamount numeric(18,7),
                myCommand.Parameters["@PROFORMABILL"].Value=ProformaBill;
                myCommand.Parameters["@IGNOREWIP"].Value=IgnoreWIP;
                myCommand.Parameters["@CurrentStatus"].Value=CurrentStatus;
                    myCommand.Parameters["@DraftedByID"].Value=DraftedByID;
                    // A DateTime whose Year is 1 is the default, unset value and is written as
                    // NULL instead. The same test repeats for the review, approval and sign-off
                    // dates.
                    if(DraftDate.Year == 1)
                        myCommand.Parameters["@DraftDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@DraftDate"].Value=DraftDate;

                    myCommand.Parameters["@ReviewedByID"].Value=ReviewedByID;
                    if(ReviewDate.Year == 1)
                        myCommand.Parameters["@ReviewDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ReviewDate"].Value=ReviewDate;

                    myCommand.Parameters["@ApprovedByID"].Value=ApprovedByID;
                    if(ApproveDate.Year == 1)
                        myCommand.Parameters["@ApproveDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ApproveDate"].Value=ApproveDate;

                    myCommand.Parameters["@SignOffByID"].Value=SignOffByID;
                    if(SignOffDate.Year == 1)
                        myCommand.Parameters["@SignOffDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@SignOffDate"].Value=SignOffDate;
                    // Partner, manager and lead staff IDs are copied as they are, zero included,
                    // with no NULL substitution like the dates get.
                    myCommand.Parameters["@PartnerID"].Value=PartnerID;
                    myCommand.Parameters["@ManagerID"].Value=ManagerID;
                    myCommand.Parameters["@LeadStaffID"].Value=LeadStaffID;
               
                // Convert.ToDateTime(null) returns DateTime.MinValue, so this compares VATDate
                // with the unset default and leaves NULL in that case.
                if(VATDate!=Convert.ToDateTime(null))
                {
                    myCommand.Parameters["@VATDATE"].Value=VATDate;
                }   
                //VAT row is added by the batch below
                //Add Analysis
                int vatRef=0;
                string mSql;
                // Appends a SELECT to the same batch, so the INSERT becomes a query that returns a
                // result row. MAX over the single matching ID simply yields that ID.
                mSql=myInsertSQL + " SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ID = SCOPE_IDENTITY() AND ";
                mSql+="TRANTYPE = 'Sales Invoice' AND TRANSUBTYPE='VAT'";
                // Only CommandText changes. The parameter values assigned above stay attached and
                // feed the INSERT part of the batch.
                myCommand.CommandText =mSql;
                SqlDataReader myReader=null;  
                // The VAT row is inserted and its ID read back in one batch through
                // SCOPE_IDENTITY, so only the row this batch wrote can be returned. This runs on
                // the same command inside the caller's transaction. The parameters attached to
                // the command supply the VAT row's values.
                myReader = myCommand.ExecuteReader();
                // The loop keeps the last value read. MAX returns a single row, so vatRef ends up
                // as that row's MAXID, parsed from its string form.
                while (myReader.Read())
                    vatRef = int.Parse(myReader["MAXID"].ToString());
                // The reader must be closed before the next execution on this connection. A
                // SqlConnection without multiple active result sets allows only one open reader at
                // a time.
                myReader.Close();
                // Restores the plain INSERT so the second execution adds a row without the
                // trailing SELECT.
                myCommand.CommandText =myInsertSQL;

                // The header values are assigned again although they are unchanged. Only the
                // subtype, nominal, credit and VATREFID differ from the VAT row.
                myCommand.Parameters["@TRANID"].Value=this.TranID;
                myCommand.Parameters["@CLIENTID"].Value=this.ClientID;
                myCommand.Parameters["@JOBID"].Value=this.JobID;
                myCommand.Parameters["@DocNO"].Value=this.DocNo;
                myCommand.Parameters["@REFNO"].Value=this.REFNO;
                myCommand.Parameters["@TRANDATE"].Value=this.TranDate;
                myCommand.Parameters["@PERIODNO"].Value=this.PeriodNo;
                myCommand.Parameters["@TRANTYPE"].Value="Sales Invoice";
                // The Analysis row has the same invoice header but posts to the caller's NomID.
                myCommand.Parameters["@TRANSUBTYPE"].Value="Analysis";
                myCommand.Parameters["@NOMINALID"].Value=NomID;//nominalid int,
                myCommand.Parameters["@ANALYSISID"].Value=SalesControlID;//analysisid int,
                myCommand.Parameters["@COSTCENTREID"].Value=mCostCentreID;
				myCommand.Parameters["@DEBIT"].Value=0;//debit numeric(18,7),
                // With NET 100 this row credits 100, while its VATAMOUNT still shows the 20 of
                // VAT.
                myCommand.Parameters["@CREDIT"].Value=NET;//credit numeric(18,7),
                myCommand.Parameters["@VATAMOUNT"].Value=VATAmt;
                if(Narr.Length > 2048 )
                 	myCommand.Parameters["@NARRATION"].Value=Narr.Substring(0,2048);
                else
				myCommand.Parameters["@NARRATION"].Value=Narr;
                // Links this Analysis row to the VAT row just inserted, using the identity read
                // back from the batch.
                myCommand.Parameters["@VATREFID"].Value=vatRef;
                myCommand.Parameters["@VATID"].Value=VATID;//vatid int,
                myCommand.Parameters["@VATCODE"].Value=VATCode;//vatcode varchar(10),
                myCommand.Parameters["@VATRATE"].Value=VATRate;//vatrate numeric(18,4),
                myCommand.Parameters["@NETAMOUNT"].Value=NET;//netamount numeric(18,7),
                myCommand.Parameters["@GROSSAMOUNT"].Value=NET+VATAmt;//grossamount numeric(18,7),
                myCommand.Parameters["@BALANCE"].Value=NET+VATAmt;//balance numeric(18,7),
                // DISCAMOUNT is not reassigned in this block, so the Analysis row keeps the
                // Discount value set for the VAT row.
                myCommand.Parameters["@PROFORMABILL"].Value=ProformaBill;
                myCommand.Parameters["@IGNOREWIP"].Value=IgnoreWIP;
                myCommand.Parameters["@CurrentStatus"].Value=CurrentStatus;
                    myCommand.Parameters["@DraftedByID"].Value=DraftedByID;
                    if(DraftDate.Year == 1)
                        myCommand.Parameters["@DraftDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@DraftDate"].Value=DraftDate;

                    myCommand.Parameters["@ReviewedByID"].Value=ReviewedByID;
                    if(ReviewDate.Year == 1)
                        myCommand.Parameters["@ReviewDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ReviewDate"].Value=ReviewDate;

                    myCommand.Parameters["@ApprovedByID"].Value=ApprovedByID;
                    if(ApproveDate.Year == 1)
                        myCommand.Parameters["@ApproveDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ApproveDate"].Value=ApproveDate;

                    myCommand.Parameters["@SignOffByID"].Value=SignOffByID;
                    if(SignOffDate.Year == 1)
                        myCommand.Parameters["@SignOffDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@SignOffDate"].Value=SignOffDate;
                    myCommand.Parameters["@PartnerID"].Value=PartnerID;
                    myCommand.Parameters["@ManagerID"].Value=ManagerID;
                    myCommand.Parameters["@LeadStaffID"].Value=LeadStaffID;
                               
                // VATDATE still holds its value from the first insert at this point, and this
                // check yields the same result again.
                if(VATDate!=Convert.ToDateTime(null))
                {
                    myCommand.Parameters["@VATDATE"].Value=VATDate;
                }  

                // Second insert. No result is read, since nothing here refers back to the Analysis
                // row's ID.
                myCommand.ExecuteNonQuery();

                // Reached only when both inserts have succeeded. The transaction stays open.
                myCommand.Dispose();
                myCommand=null;

                return true;
            }
            catch(SqlException ex)
            {
                // The full exception text, including the stack trace, is kept so the caller can
                // read it after the false return.
                ErrorMsg=ex.ToString();
                // Rolls back the whole shared transaction, not only this method's rows, so every
                // row written earlier in it is undone too. A SqlTransaction cannot be committed
                // after a rollback.
                this.SQLTran.Rollback();
                myCommand.Dispose();
                return false;
            }
        }
        
        //*******************************************************
        //
        // this procedure will insert 
        // the control row in the Journal
        // table when called
        //
        //*******************************************************
        public bool InsertControlForCostCentre(double NET, int mCostCentreID,int VATID, string VATCode, double VATRate,
                                     double VATAmt, int NomID, string Narr, double Discount)
        {
            // Writes the single debit row that balances a split line. For NET 100 and VATAmt 20 it
            // debits 120 to SalesControlID, matching the 20 and 100 credits written by
            // InsertBillforSplit. Its VAT id, code, rate and reference columns are written as zero
            // or empty.
            SqlCommand myCommand = null;

            // As in the split insert, only SqlException triggers the rollback path.
            try{

                string myInsertSQL;

                // Uses the same columns as the split insert, but YEARFLAG and CONVERSIONRATE come
                // before VATDATE here. Position matters only between this column list and the
                // VALUES list.
                myInsertSQL= "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                myInsertSQL=myInsertSQL + "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                myInsertSQL=myInsertSQL + "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                myInsertSQL=myInsertSQL + "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                myInsertSQL=myInsertSQL + "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT,";
                myInsertSQL=myInsertSQL + "PROFORMABILL, IGNOREWIP,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID, COSTCENTREID, YEARFLAG,CONVERSIONRATE,";
                myInsertSQL=myInsertSQL + "VATDATE,";
                myInsertSQL=myInsertSQL + "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                myInsertSQL=myInsertSQL + " VALUES ";
                myInsertSQL=myInsertSQL + "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                myInsertSQL=myInsertSQL + "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                myInsertSQL=myInsertSQL + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                myInsertSQL=myInsertSQL + "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                myInsertSQL=myInsertSQL + "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @PROFORMABILL,";
                myInsertSQL=myInsertSQL + "@IGNOREWIP, @CurrentStatus,@DraftedByID,@DraftDate,@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID,@COSTCENTREID, @YEARFLAG,@CONVERSIONRATE,";
				myInsertSQL=myInsertSQL + "@VATDATE,";
                myInsertSQL=myInsertSQL + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                // The command runs in the same SQLTran field as the split rows, so these rows
                // commit or roll back together with them.
                myCommand = new SqlCommand(myInsertSQL, Connection);
                myCommand.Transaction=SQLTran;

                myCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@LeadStaffID", SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                myCommand.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                myCommand.Parameters.Add(new SqlParameter("@VATDATE", SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@CREATEDBY",SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@CREATEDON",SqlDbType.DateTime));
                myCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDBY",SqlDbType.Int));
                myCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDON",SqlDbType.DateTime));

                // Same audit rule as the split insert: a positive CreatedBy keeps the original
                // creator and creation time.
                if(this.CreatedBy<=0)
                {
                    myCommand.Parameters["@CREATEDBY"].Value=this.UserID;
                    myCommand.Parameters["@CREATEDON"].Value=DateTime.Now;
                }
                else
                {
                    myCommand.Parameters["@CREATEDBY"].Value=this.CreatedBy;
                    myCommand.Parameters["@CREATEDON"].Value=this.CreatedOn;
                }
                myCommand.Parameters["@LASTCHANGEDBY"].Value=this.UserID;
                myCommand.Parameters["@LASTCHANGEDON"].Value= DateTime.Now;
                // NULL unless VATDate is set, which is checked near the end of the method.
                myCommand.Parameters["@VATDATE"].Value=DBNull.Value;
                
                myCommand.Parameters["@TRANID"].Value=this.TranID;
                myCommand.Parameters["@CLIENTID"].Value=this.ClientID;
                myCommand.Parameters["@JOBID"].Value=this.JobID;
                myCommand.Parameters["@DocNO"].Value=this.DocNo;
                myCommand.Parameters["@REFNO"].Value=this.REFNO;
                myCommand.Parameters["@TRANDATE"].Value=this.TranDate;
                myCommand.Parameters["@PERIODNO"].Value=this.PeriodNo;
                myCommand.Parameters["@TRANTYPE"].Value="Sales Invoice";
                // The Control row posts to SalesControlID, the account that the split rows record
                // as ANALYSISID.
                myCommand.Parameters["@TRANSUBTYPE"].Value="Control";
                myCommand.Parameters["@NOMINALID"].Value=SalesControlID;//nominalid int,
                myCommand.Parameters["@YEARFLAG"].Value=strYearFlag;
                               myCommand.Parameters["@CONVERSIONRATE"].Value=ConversionRate;
				// When boolIsSplitted is true, ANALYSISID is zero; otherwise it carries
				// DefAnalysisID.
				if(boolIsSplitted)
                    myCommand.Parameters["@ANALYSISID"].Value=0;//analysisid int,
                else
                    myCommand.Parameters["@ANALYSISID"].Value=DefAnalysisID;//analysisid int,
                myCommand.Parameters["@COSTCENTREID"].Value=mCostCentreID;
                // Debit holds the gross amount and credit holds zero, the reverse of the credits
                // written on the split rows.
                myCommand.Parameters["@DEBIT"].Value=NET+VATAmt;//debit numeric(18,7),
                myCommand.Parameters["@CREDIT"].Value=0;//credit numeric(18,7), 
                myCommand.Parameters["@VATAMOUNT"].Value=VATAmt;
                if(Narr.Length > 2048 )
                 	myCommand.Parameters["@NARRATION"].Value=Narr.Substring(0,2048);
                else
                    myCommand.Parameters["@NARRATION"].Value=Narr;
                
                // The Control row points at no VAT row and holds no VAT id, code or rate, while
                // VATAMOUNT still records VATAmt.
                myCommand.Parameters["@VATREFID"].Value=0;
                myCommand.Parameters["@VATID"].Value=0;//vatid int,
                myCommand.Parameters["@VATCODE"].Value="";//vatcode varchar(10),
                myCommand.Parameters["@VATRATE"].Value=0;//vatrate numeric(18,4),
                // Net, gross and balance use the same arithmetic as the split rows, so NET 100
                // with VATAmt 20 gives 120 for gross and balance.
                myCommand.Parameters["@NETAMOUNT"].Value=NET;//netamount numeric(18,7),
                myCommand.Parameters["@GROSSAMOUNT"].Value=NET+VATAmt;//grossamount numeric(18,7),
                myCommand.Parameters["@BALANCE"].Value=NET+VATAmt;//balance numeric(18,7),
                myCommand.Parameters["@DISCAMOUNT"].Value=Discount;//discamount numeric(18,7),
                myCommand.Parameters["@PROFORMABILL"].Value=ProformaBill;
                myCommand.Parameters["@IGNOREWIP"].Value=IgnoreWIP;
                // The status, staff and workflow dates are filled in the same way as in the split
                // insert, with year-1 dates stored as NULL.
                myCommand.Parameters["@CurrentStatus"].Value=CurrentStatus;
                    myCommand.Parameters["@DraftedByID"].Value=DraftedByID;
                    if(DraftDate.Year == 1)
                        myCommand.Parameters["@DraftDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@DraftDate"].Value=DraftDate;

                    myCommand.Parameters["@ReviewedByID"].Value=ReviewedByID;
                    if(ReviewDate.Year == 1)
                        myCommand.Parameters["@ReviewDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ReviewDate"].Value=ReviewDate;

                    myCommand.Parameters["@ApprovedByID"].Value=ApprovedByID;
                    if(ApproveDate.Year == 1)
                        myCommand.Parameters["@ApproveDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@ApproveDate"].Value=ApproveDate;

                    myCommand.Parameters["@SignOffByID"].Value=SignOffByID;
                    if(SignOffDate.Year == 1)
                        myCommand.Parameters["@SignOffDate"].Value=DBNull.Value;
                    else
                        myCommand.Parameters["@SignOffDate"].Value=SignOffDate;
                    myCommand.Parameters["@PartnerID"].Value=PartnerID;
                    myCommand.Parameters["@ManagerID"].Value=ManagerID;
                    myCommand.Parameters["@LeadStaffID"].Value=LeadStaffID;
                       
                // As in the split insert, the MinValue default leaves VATDATE NULL.
                if(VATDate!=Convert.ToDateTime(null))
                {
                    myCommand.Parameters["@VATDATE"].Value=VATDate;
                }   
                        
                // A single insert, with no identity read back.
                myCommand.ExecuteNonQuery();

                myCommand.Dispose();
                myCommand=null;

                // Returns true with the transaction still open, leaving the commit to the caller.
                return true;
            }
            catch(SqlException ex)
            {
                // Keeps the full exception text for the caller to read after the false return.
                ErrorMsg=ex.ToString();
                // Undoes everything in the shared transaction, including any split rows already
                // written for this invoice.
                this.SQLTran.Rollback();
                myCommand.Dispose();
                return false;
            }
        }
    }
}
