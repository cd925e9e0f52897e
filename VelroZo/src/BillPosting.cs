/*
 * Reads and changes a sales invoice's rows in the JOURNAL table, together with the Allocation,
 * WIPAllocation and WIP rows tied to it. The check methods run on the shared Connection, opening
 * it if it is closed, and use no transaction. The audit-copy, delete and update methods run on
 * Connection inside SQLTran, which the caller must already have begun; they never commit it, and
 * on a SqlException they roll it back, put the text in ErrorMsg and return false. ApproveBill
 * builds its own connection and transaction from ConnStr and commits or rolls back by itself.
 * GetAdjustedAlloc fills dtblAdjustedAllocation, which the two private per-job lookups read
 * afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Common;

namespace VelroZo
{		
	public partial class BillPosting
	{
		#region Public Methods

		/// <summary>
		/// Returns true when the bill's Master Control row has a nonzero ALLOCAMOUNT. If not, it
		/// also returns true when a WIP item that this bill allocated has since been adjusted by a
		/// sales credit note. A SqlException also yields false, so only ErrorMsg tells a failed
		/// check apart from an unallocated bill.
		/// </summary>
		public bool IsBillAdjust()
		{
			//Check if atleast 1pcs of bill amount is available for delete 
			bool boolIsAllocated = false;
			string strSQl = "";

			// COUNT always gives one row with a number, so the read loop runs once. The DBNull
			// test and the break only guard that single value.
			strSQl = "SELECT COUNT(ID) AS CNT FROM JOURNAL WHERE TRANTYPE='Sales Invoice' AND TRANSUBTYPE='Master Control' ";
			strSQl += "AND TRANID = @TRANID AND ALLOCAMOUNT<>0";
			// The open sits outside the try, so a failure to connect is thrown to the caller
			// rather than stored in ErrorMsg. The connection is left open when the method ends.
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			SqlCommand cmdLoad = new SqlCommand(strSQl, Connection);
			try
			{
				SqlDataReader objReader = null;

				cmdLoad.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdLoad.Parameters["@TRANID"].Value = intTranID;
				objReader = cmdLoad.ExecuteReader();

							
				while (objReader.Read())
				{
					if (objReader["CNT"] != System.DBNull.Value)
					{
						if (int.Parse(objReader["CNT"].ToString()) > 0)
						{
							boolIsAllocated = true;
							break;
						}
					}
				}

				// The WIP check runs only when the journal check found nothing. The first reader
				// is closed before the command runs again, because a SqlConnection allows one open
				// reader at a time unless MARS is on.
				if (boolIsAllocated == false)
				{
					objReader.Close();

					strSQl = "";
					// The subquery picks WIP IDs allocated to this bill (AdjTranType 'Bill', AdjID
					// = intID) whose WIP row carries the same ProformaBill value. The outer query
					// counts credit note allocations on those IDs. Example: WIP 17 billed here and
					// later credited gives CNT 1, so the method returns true.
					strSQl = "Select count(*) as CNT from WIPAllocation where AdjTranType='Sales Cr. Note' ";
					strSQl += "and WIPID in(Select WA.WIPID from WIPAllocation WA, WIP W where WA.AdjID=@ADJID and WA.AdjTranType='Bill' ";
					strSQl += "and W.JournalID=WA.JournalID and W.ProformaBill=@ProformaBill)";
					cmdLoad.CommandText = strSQl;
					// The command object is reused, so the old @TRANID is dropped before the two
					// parameters of the new text are added.
					cmdLoad.Parameters.Clear();

					cmdLoad.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
					cmdLoad.Parameters["@ProformaBill"].Value = strProformaBill;
					cmdLoad.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
					cmdLoad.Parameters["@ADJID"].Value = intID;

					objReader = cmdLoad.ExecuteReader();

					while (objReader.Read())
					{
						if (objReader["CNT"] != System.DBNull.Value)
						{
							if (int.Parse(objReader["CNT"].ToString()) > 0)
							{
								boolIsAllocated = true;
								break;
							}
						}
					}
				}

				// Closes whichever reader was opened last, the first one or the one from the WIP
				// query.
				objReader.Close();
				cmdLoad.Dispose();
				
				return boolIsAllocated;
			}
			catch (SqlException SqlErr)
			{
				// Puts the cursor back to the default, because the error is swallowed here and the
				// caller sees only false.
				Cursor.Current = Cursors.Default;
				this.ErrorMsg = SqlErr.ToString();
				cmdLoad.Dispose();
				return false;
			}						
		}

		/// <summary>
		/// Returns the trimmed CurrentStatus of the bill's Master Control row for intTranID. It
		/// returns "" when no row matches, when the column is NULL (DBNull converts to an empty
		/// string), or on a SqlException. Only the first row read counts.
		/// </summary>
		public string GetBillCurrentStatus()
		{
			string currStatus = "";			
			string strSQl = "";

			strSQl = "SELECT CurrentStatus  FROM JOURNAL WHERE TRANTYPE='Sales Invoice' AND TRANSUBTYPE='Master Control' ";
			strSQl += "AND TRANID = @TRANID ";			
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			SqlCommand cmdLoad = new SqlCommand(strSQl, Connection);
			try
			{
				SqlDataReader objReader = null;

				cmdLoad.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdLoad.Parameters["@TRANID"].Value = intTranID;
				objReader = cmdLoad.ExecuteReader();
				while (objReader.Read())
				{	
					currStatus=objReader["CurrentStatus"].ToString().Trim();
					break;						
				}

				objReader.Close();
				cmdLoad.Dispose();
				
				return currStatus;
			}
			catch (SqlException SqlErr)
			{
				Cursor.Current = Cursors.Default;
				this.ErrorMsg = SqlErr.ToString();
				cmdLoad.Dispose();
				return "";
			}						
		}

		/// <summary>
		/// Same journal test as the first step of IsBillAdjust, but for a 'Sales Credit Note'
		/// transaction. It has no WIP step, so only a nonzero ALLOCAMOUNT on its Master Control row
		/// makes it true.
		/// </summary>
		public bool IsCRAdjust()
		{
			//Check if atleast 1pcs of bill amount is available for delete 
			bool boolIsAllocated = false;
			string strSQl = "";

			strSQl = "SELECT COUNT(ID) AS CNT FROM JOURNAL WHERE TRANTYPE='Sales Credit Note' AND TRANSUBTYPE='Master Control' ";
			strSQl += "AND TRANID = @TRANID AND ALLOCAMOUNT<>0";
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}
			SqlCommand cmdLoad = new SqlCommand(strSQl, Connection);
			try
			{
				SqlDataReader objReader = null;

				cmdLoad.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdLoad.Parameters["@TRANID"].Value = intTranID;
				objReader = cmdLoad.ExecuteReader();
				while (objReader.Read())
				{
					if (objReader["CNT"] != System.DBNull.Value)
					{
						if (int.Parse(objReader["CNT"].ToString()) > 0)
						{
							boolIsAllocated = true;
							break;
						}
					}
				}
				objReader.Close();
				cmdLoad.Dispose();
				
				return boolIsAllocated;
			}
			catch (SqlException SqlErr)
			{
				Cursor.Current = Cursors.Default;
				this.ErrorMsg = SqlErr.ToString();
				cmdLoad.Dispose();
				return false;
			}						
		}
		
		/// <summary>
		/// Copies every JOURNAL row of this sales invoice (all subtypes) into AuditJournal, column
		/// for column, inside SQLTran. It has to run before DeleteBillJournal in the same
		/// transaction, or the SELECT would find nothing to copy. Both column lists must stay the
		/// same length and in the same order.
		/// </summary>
		public bool InsertAuditJournal()
		{
			SqlCommand cmdSave = null;
			try
			{
				string strSQL = "Insert Into AuditJournal (ID,TranID,DocNo,DocDate,RefNo,TranDate,PeriodNo,TranType,TranSubType,ClientID,JobID,SupplierID,NominalID,AnalysisID,Debit,Credit, ";
				strSQL += "NetAmount,VATAmount,GrossAmount,BaseAmount,AllocAmount,Balance,VATID,VATRefID,VATCode,VATRate,VATDate,DiscAmount,Reconciled,ReconcileDate,Narration,HeaderNarration,Purpose,HeaderTotal,YearFlag,ProcessFlag, ";
				strSQL += "ProformaBill,IgnoreWIP,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,CostCentreID,FixedBill,TemplateID,TemplateOfficeAddr,TemplateClientAddr,TemplateDateFormat,LinkedOutlay,ConvDebit,ConvCredit,ConvNetAmount, ";
				strSQL += "ConvVATAmount,ConvGrossAmount,ConvDiscAmount,ConvGrossAmount1,ClientBankID,ClientAccRefID,Payee,OriginalDate,Status,ConversionRate,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate, ";
				strSQL += "ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID,PayType ) select ID,TranID,DocNo,DocDate,RefNo,TranDate,PeriodNo,TranType,TranSubType,ClientID,JobID,SupplierID,NominalID,AnalysisID,Debit,Credit, ";
				strSQL += "NetAmount,VATAmount,GrossAmount,BaseAmount,AllocAmount,Balance,VATID,VATRefID,VATCode,VATRate,VATDate,DiscAmount,Reconciled,ReconcileDate,Narration,HeaderNarration,Purpose,HeaderTotal,YearFlag,ProcessFlag, ";
				strSQL += "ProformaBill,IgnoreWIP,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,CostCentreID,FixedBill,TemplateID,TemplateOfficeAddr,TemplateClientAddr,TemplateDateFormat,LinkedOutlay,ConvDebit,ConvCredit,ConvNetAmount, ";
				strSQL += "ConvVATAmount,ConvGrossAmount,ConvDiscAmount,ConvGrossAmount1,ClientBankID,ClientAccRefID,Payee,OriginalDate,Status,ConversionRate,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate, ";
				strSQL += "ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID,PayType FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Sales Invoice' ";
				cmdSave = new SqlCommand(strSQL, this.Connection);
				// A command on a connection that has a pending transaction must be enlisted in it,
				// or SqlClient refuses to execute it.
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdSave.Parameters["@TRANID"].Value = this.TranID;
				cmdSave.ExecuteNonQuery();

				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				// Once rolled back, SQLTran is finished for the caller. Any later step that uses
				// it will fail, so the caller must check this return value before going on.
				SQLTran.Rollback();
				return false;
			}			
		}
		
		/// <summary>
		/// Removes every JOURNAL row of the sales invoice for TranID, the Master Control header
		/// included. DeleteBill, by contrast, keeps the header.
		/// </summary>
		public bool DeleteBillJournal()
		{
			SqlCommand cmdSave = null;
			try
			{
				string strSQL = "DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Sales Invoice'";
									
				cmdSave = new SqlCommand(strSQL, this.Connection);
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdSave.Parameters["@TRANID"].Value = this.TranID;
				cmdSave.ExecuteNonQuery();

				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				SQLTran.Rollback();
				return false;
			}			
		}
	
		/// <summary>
		/// Deletes only the Analysis, VAT and Control lines. The 'Master Control' row is left in
		/// place, so UpdateBill can still rewrite it afterwards in the same transaction.
		/// </summary>
		public bool DeleteBill()
		{
			SqlCommand cmdSave = null;
			try
			{
				string strSQL = "DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Sales Invoice' AND TRANSUBTYPE IN('Analysis', 'VAT', 'Control')";
									
				cmdSave = new SqlCommand(strSQL, this.Connection);
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdSave.Parameters["@TRANID"].Value = this.TranID;
				cmdSave.ExecuteNonQuery();

				cmdSave.Dispose();			
				cmdSave=null;

				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				SQLTran.Rollback();
				return false;
			}			
		}

		/// <summary>
		/// Rewrites the bill's Master Control row from the object's properties. It then moves the
		/// transaction date onto the Allocation rows and the non-write-off WIPAllocation rows for
		/// intID, all inside SQLTran. bolSplit decides whether the header keeps one analysis and
		/// VAT code or gets blanked values.
		/// </summary>
		public bool UpdateBill(bool bolSplit) 
		{
			SqlCommand cmdSave = null;
			try
			{
				string strSQL = "UPDATE JOURNAL SET TRANDATE=@TRANDATE, PERIODNO=@PERIODNO, DOCNO = @DOCNO,";
				strSQL += "REFNO=@REFNO, DEBIT=@DEBIT, CLIENTID=@CLIENTID,";
				strSQL += "JOBID=@JOBID, NETAMOUNT=@NETAMOUNT, VATAMOUNT=@VATAMOUNT,";							
				strSQL += "GROSSAMOUNT=@GROSSAMOUNT, VATID=@VATID, VATCODE=@VATCODE,";
				strSQL += "VATRATE=@VATRATE, NARRATION=@NARRATION,NOMINALID=@NOMINALID, ANALYSISID=@ANALYSISID,PROFORMABILL=@PROFORMABILL, ";
				strSQL += "FIXEDBILL=@FIXEDBILL,YEARFLAG=@YEARFLAG,IGNOREWIP=@IGNOREWIP,CurrentStatus=@CurrentStatus,DraftedByID=@DraftedByID,DraftDate=@DraftDate,ReviewedByID=@ReviewedByID,ReviewDate=@ReviewDate,ApprovedByID=@ApprovedByID,ApproveDate=@ApproveDate,SignOffByID=@SignOffByID,SignOffDate=@SignOffDate,PartnerID=@PartnerID,ManagerID=@ManagerID,LeadStaffID=@LeadStaffID, TEMPLATEID=@TEMPLATEID, LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON, CONVERSIONRATE = @CONVERSIONRATE ";
				strSQL += "WHERE TRANID = @TRANID AND ";
				strSQL += "TRANTYPE='Sales Invoice' AND TRANSUBTYPE ='Master Control'";
			
				cmdSave = new SqlCommand(strSQL, this.Connection);
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));			
				cmdSave.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
				cmdSave.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
				cmdSave.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
				cmdSave.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));			
				cmdSave.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
				cmdSave.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));		
				cmdSave.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
				cmdSave.Parameters.Add(new SqlParameter("@FIXEDBILL", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
				cmdSave.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
				cmdSave.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
				cmdSave.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
				cmdSave.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@LeadStaffID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@TEMPLATEID", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
				cmdSave.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				cmdSave.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));	
				cmdSave.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));	

				cmdSave.Parameters["@TRANID"].Value = TranID;
				cmdSave.Parameters["@CLIENTID"].Value = ClientID;
				cmdSave.Parameters["@JOBID"].Value = JobID;
				cmdSave.Parameters["@TRANTYPE"].Value = "Sales Invoice";
				cmdSave.Parameters["@TRANSUBTYPE"].Value = "Master Control";
				cmdSave.Parameters["@DOCNO"].Value = DocNo;
				cmdSave.Parameters["@REFNO"].Value = REFNO;
				cmdSave.Parameters["@TRANDATE"].Value = TranDate;
				cmdSave.Parameters["@PERIODNO"].Value = PeriodNo;
				// The header row always posts to the sales control nominal, whatever analysis is
				// chosen below.
				cmdSave.Parameters["@NOMINALID"].Value = SalesControlID;
				// For a split bill the header gets AnalysisID 0, because it carries no single
				// analysis code.
				if (!bolSplit)
					cmdSave.Parameters["@ANALYSISID"].Value = DefAnalysisID;
				else
					cmdSave.Parameters["@ANALYSISID"].Value = 0;

			    // Debit and gross are both net plus VAT. For example, net 100 and VAT 20 store 120
			    // in each.
			    cmdSave.Parameters["@DEBIT"].Value = NetAmount + VATAmount;
				cmdSave.Parameters["@VATAMOUNT"].Value = VATAmount;
				// Narration longer than 2048 characters is cut to its first 2048. For example,
				// 3000 characters store 2048.
				if (Narration.Length > 2048)
					cmdSave.Parameters["@NARRATION"].Value = Narration.Substring(0, 2048);
				else
					cmdSave.Parameters["@NARRATION"].Value = Narration;

				// A split bill gets VAT ID 0, an empty code and rate 0 on the header, in place of
				// the object's VAT settings.
				if (!bolSplit)
				{
					cmdSave.Parameters["@VATID"].Value = VATID;
					cmdSave.Parameters["@VATCODE"].Value = VATCode;
					cmdSave.Parameters["@VATRATE"].Value = VATRate;
				}
				else
				{
					cmdSave.Parameters["@VATID"].Value = 0;
					cmdSave.Parameters["@VATCODE"].Value = "";
					cmdSave.Parameters["@VATRATE"].Value = 0;
				}

				cmdSave.Parameters["@NETAMOUNT"].Value = NetAmount;
                cmdSave.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                cmdSave.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
				cmdSave.Parameters["@FIXEDBILL"].Value = FixedBill;
				cmdSave.Parameters["@YEARFLAG"].Value = YearFlag;
				cmdSave.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
				cmdSave.Parameters["@CurrentStatus"].Value = CurrentStatus;
				cmdSave.Parameters["@DraftedByID"].Value = DraftedByID;
				// A DateTime left at its default has year 1. That value is written as NULL, so
				// unset stage dates stay empty in the table.
				if (DraftDate.Year == 1)  //date not assigned
					cmdSave.Parameters["@DraftDate"].Value = System.DBNull.Value;
				else
					cmdSave.Parameters["@DraftDate"].Value = DraftDate;
				cmdSave.Parameters["@ReviewedByID"].Value = ReviewedByID;
				if (ReviewDate.Year == 1) //date not assigned
					cmdSave.Parameters["@ReviewDate"].Value = System.DBNull.Value;
				else
					cmdSave.Parameters["@ReviewDate"].Value = ReviewDate;
				cmdSave.Parameters["@ApprovedByID"].Value = ApprovedByID;
				if (ApproveDate.Year == 1) //date not assigned
					cmdSave.Parameters["@ApproveDate"].Value = System.DBNull.Value;
				else
					cmdSave.Parameters["@ApproveDate"].Value = ApproveDate;
				cmdSave.Parameters["@SignOffByID"].Value = SignOffByID;
				if (SignOffDate.Year == 1) //date not assigned
					cmdSave.Parameters["@SignOffDate"].Value = System.DBNull.Value;
				else
					cmdSave.Parameters["@SignOffDate"].Value = SignOffDate;
				cmdSave.Parameters["@PartnerID"].Value = PartnerID;
				cmdSave.Parameters["@ManagerID"].Value = ManagerID;
				cmdSave.Parameters["@LeadStaffID"].Value = LeadStaffID;			
				cmdSave.Parameters["@PROFORMABILL"].Value = ProformaBill;
				cmdSave.Parameters["@LASTCHANGEDBY"].Value = UserID;
				// LastChangedOn takes the local clock at save time, not TranDate.
				cmdSave.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;		
				cmdSave.Parameters["@TEMPLATEID"].Value = intTemplateID;
				cmdSave.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
				cmdSave.ExecuteNonQuery();

			    // The same command, still on SQLTran, is reused. Allocation rows whose DocID is
			    // intID get dtTranDate, the field, while the header above used the TranDate
			    // property.
			    cmdSave.Parameters.Clear();
			    cmdSave.CommandText = "Update Allocation Set DocTranDate=@DocTranDate Where DocID=@DocID";
			    cmdSave.Parameters.Clear();
			    cmdSave.Parameters.Add(new SqlParameter("@DOCTRANDATE", SqlDbType.DateTime));
			    cmdSave.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
			    cmdSave.Parameters["@DOCTRANDATE"].Value = this.dtTranDate;
			    cmdSave.Parameters["@DOCID"].Value = this.intID;
			    cmdSave.ExecuteNonQuery();

                cmdSave.Parameters.Clear();
                // WIPAllocation rows adjusted by this bill take the new date too. Rows whose
                // AdjTranType is 'Write-Off' keep their own date.
                cmdSave.CommandText = "Update WIPAllocation Set AdjTranDate=@AdjTranDate Where AdjID=@AdjID and AdjTrantype<>'Write-Off'";
                cmdSave.Parameters.Clear();
                cmdSave.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
                cmdSave.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                cmdSave.Parameters["@AdjTranDate"].Value = this.dtTranDate;
                cmdSave.Parameters["@AdjID"].Value = this.intID;
                cmdSave.ExecuteNonQuery();

                cmdSave.Dispose();			
				cmdSave = null;

				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				SQLTran.Rollback();
				return false;
			}					
		}


		/// <summary>
		/// Uses its own connection and transaction from ConnStr, apart from Connection and SQLTran,
		/// and commits them itself. It stamps every JOURNAL row of the invoice, not only the
		/// header, with the new status and the staff and date for the given level. It then sets
		/// SignedOff on the WIP bill rows linked to those journal rows. A level other than the
		/// three names leaves a trailing comma before WHERE, so the SQL fails and the call returns
		/// false.
		/// </summary>
		public bool ApproveBill(int intStaffID, string strApprovalLevel, bool boolUpdateBillNo)
		{
			//intStaffID -> ID of staff, who has approved the Bill
			//strApprovalLevel -> Approval level [Review/Approve/SignOff]
			//boolUpdateBillNo -> In case of SignOff, ProF. Bill no wuill be changed to actual Bill No, should bill no will re-start in the first month of each year.

			using (SqlConnection cnn = new SqlConnection(this.ConnStr))
			{
				cnn.Open();

				SqlCommand cm = cnn.CreateCommand();
				SqlTransaction transaction = cnn.BeginTransaction("DITransaction");

				cm.Connection = cnn;
				cm.Transaction = transaction;

				try
				{
					// The DocNo column is included only when signing off with renumbering; the
					// single & here acts as a plain logical AND on bools.
					if (strApprovalLevel == "SignOff" & boolUpdateBillNo)
						cm.CommandText = "UPDATE JOURNAL SET DocNo=@DocNo,CurrentStatus=@CurrentStatus,";
					else
						cm.CommandText = "UPDATE JOURNAL SET CurrentStatus=@CurrentStatus,";

					// Exactly one of these branches appends the staff and date pair for the level,
					// and it closes the SET list.
					if (strApprovalLevel == "Review")
						cm.CommandText += "ReviewedByID=@ReviewedByID,ReviewDate=@ReviewDate ";
					if (strApprovalLevel == "Approve")
						cm.CommandText += "ApprovedByID=@ApprovedByID,ApproveDate=@ApproveDate ";
					if (strApprovalLevel == "SignOff")
						cm.CommandText += "SignOffByID=@SignOffByID,SignOffDate=@SignOffDate ";

					cm.CommandText += "WHERE TRANID = @TRANID AND ";
					cm.CommandText += "TRANTYPE='Sales Invoice' ";

					cm.Parameters.Clear();		

					cm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
					cm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
					if (strApprovalLevel == "Review")
					{
						cm.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
						cm.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
					}
					if (strApprovalLevel == "Approve")
					{
						cm.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
						cm.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
					}
					if (strApprovalLevel == "SignOff")
					{
						cm.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
						cm.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
						if (boolUpdateBillNo)
							cm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
					}

					cm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
					cm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

					// CurrentStatus becomes "Reviewed", "Approved" or "Signed Off" according to
					// the level.
					cm.Parameters["@TRANID"].Value = TranID;
					if (strApprovalLevel == "Review")
						cm.Parameters["@CurrentStatus"].Value = "Reviewed";
					if (strApprovalLevel == "Approve")
						cm.Parameters["@CurrentStatus"].Value = "Approved";
					if (strApprovalLevel == "SignOff")
						cm.Parameters["@CurrentStatus"].Value = "Signed Off";

					if (strApprovalLevel == "Review")
					{
						cm.Parameters["@ReviewedByID"].Value = intStaffID;
						// The stage dates use DateTime.Today, so they hold no time of day.
						cm.Parameters["@ReviewDate"].Value = DateTime.Today;
					}
					if (strApprovalLevel == "Approve")
					{
						cm.Parameters["@ApprovedByID"].Value = intStaffID;
						cm.Parameters["@ApproveDate"].Value = DateTime.Today;
					}
					if (strApprovalLevel == "SignOff")
					{
						cm.Parameters["@SignOffByID"].Value = intStaffID;
						cm.Parameters["@SignOffDate"].Value = DateTime.Today;
						if (boolUpdateBillNo)
							cm.Parameters["@DocNo"].Value = DocNo;
					}
					cm.Parameters["@LASTCHANGEDBY"].Value = UserID;
					cm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;

					cm.ExecuteNonQuery();
					cm.Parameters.Clear();

					// WIP rows are found through the Journal join: any 'Bill' WIP row whose
					// JournalID is one of this TranID's journal rows. DocNo is copied only when
					// renumbering at sign-off.
					if (strApprovalLevel == "SignOff" & boolUpdateBillNo)
						cm.CommandText = "Update WIP set DocNo=@DocNo,SignedOff=@SignedOff from Journal J where WIP.Journalid=J.ID and WIP.Trantype='Bill' and  J.Tranid=@TranID";
					else
						cm.CommandText = "Update WIP set SignedOff=@SignedOff from Journal J where WIP.Journalid=J.ID and WIP.Trantype='Bill' and  J.Tranid=@TranID";

					if (strApprovalLevel == "SignOff" & boolUpdateBillNo)
						cm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));

					cm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
					cm.Parameters["@TRANID"].Value = TranID;
					
					cm.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
					// SignedOff is "Yes" only at sign-off; a Review or Approve call writes "No".
					if (strApprovalLevel == "SignOff")
					{
						cm.Parameters["@SignedOff"].Value = "Yes";
						if (boolUpdateBillNo)
							cm.Parameters["@DocNo"].Value = DocNo;
					}
					else
						cm.Parameters["@SignedOff"].Value = "No";

					cm.ExecuteNonQuery();
					cm.Parameters.Clear();

					// Both updates commit together, so the journal status and the WIP flag change
					// as one unit.
					transaction.Commit();

					return true;
				}

				catch
				{
					// Every exception type lands here. The transaction is rolled back, ErrorMsg is
					// not set, and a rollback failure is swallowed too, so the caller sees only
					// false. The using block then disposes the connection.
					try
					{
						transaction.Rollback();
						return false;
					}
					catch
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Scans dtblAdjustedAllocation for the first row of the given job and returns its
		/// allocated amount. It returns 0 before GetAdjustedAlloc has filled the table, or when the
		/// job has no row. Example: a row (5, 250, 10) gives 250 for job 5 and 0 for job 6.
		/// </summary>
		private double GetAdjustedAllocAmount(int _jobid)
		{
			//Adjusted Alloc values from WIP screen
			if (this.dtblAdjustedAllocation == null) 
				return 0;
			else 
			{
				foreach(DataRow row in dtblAdjustedAllocation.Rows)
				{
					if (int.Parse(row["JOBID"].ToString()) == _jobid) 
						return double.Parse(row["ALLOCAMOUNT"].ToString());
				}
				return 0;
			}
		}

		/// <summary>
		/// Same lookup as GetAdjustedAllocAmount, but it returns the DISCAMOUNT column. For the row
		/// (5, 250, 10), job 5 gives 10.
		/// </summary>
		private double GetAdjustedDiscAmount(int _jobid)
		{
			//Adjusted Disc values from WIP screen
			if (this.dtblAdjustedAllocation == null) 
				return 0;
			else 
			{
				foreach(DataRow row in dtblAdjustedAllocation.Rows)
				{
					if (int.Parse(row["JOBID"].ToString()) == _jobid) 
						return double.Parse(row["DISCAMOUNT"].ToString());
				}
				return 0;
			}
		}
		/// <summary>
		/// Loads this bill's WIP allocations per job into dtblAdjustedAllocation. DiscPercent ends
		/// up as the value of the last row read. This runs on SQLTran's connection while that
		/// transaction is open, and otherwise on a separate connection that is closed afterwards.
		/// Any exception is left in ErrorMsg, with the table unset or partly filled.
		/// </summary>
		public void GetAdjustedAlloc()
		{
			SqlCommand cmdSave = null;
			SqlDataReader objReader = null;
			SqlConnection cnn = null;
			bool boolOwnCnn = false;
			try 
			{
				string strSQL = "Select JobID, AllocAmount,AllocDisc, DiscPercent From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType='Bills Raised' And JournalID = @JournalID";

				// When a transaction is open, the read goes through its connection and is enlisted
				// in it below, because a command on that connection must carry the transaction.
				boolOwnCnn = (SQLTran == null || SQLTran.Connection == null);
				cnn = boolOwnCnn ? new SqlConnection(this.Connection.ConnectionString) : SQLTran.Connection;
				if (cnn.State == ConnectionState.Closed) 
				{
					cnn.Open();
				}

				cmdSave = new SqlCommand(strSQL, cnn);
				// When the method opened its own connection, SQLTran is null here, so the command
				// simply runs without a transaction.
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmdSave.Parameters["@JournalID"].Value = this.intID;

				objReader = cmdSave.ExecuteReader();

				// The table holds three columns; DISCAMOUNT is filled from the WIP AllocDisc
				// column.
				this.dtblAdjustedAllocation = new DataTable();
				this.dtblAdjustedAllocation.Columns.Add("JOBID",System.Type.GetType("System.Int32"));
				this.dtblAdjustedAllocation.Columns.Add("ALLOCAMOUNT",System.Type.GetType("System.Decimal"));
				this.dtblAdjustedAllocation.Columns.Add("DISCAMOUNT",System.Type.GetType("System.Decimal"));

				while (objReader.Read())
				{
					// SqlDataReader falls back to a case-insensitive name match, so "JOBID" and
					// "ALLOCAMOUNT" find JobID and AllocAmount from the SELECT.
					int intJobID = int.Parse(objReader["JOBID"].ToString());
					double dblAllocAmount = double.Parse(objReader["ALLOCAMOUNT"].ToString());
					double dblDiscAmount  =double.Parse(objReader["AllocDisc"].ToString());
					
					this.dtblAdjustedAllocation.Rows.Add(new object[] {intJobID, dblAllocAmount,dblDiscAmount});
					this.DiscPercent = double.Parse(objReader["DiscPercent"].ToString());
				}

				objReader.Close();
				cmdSave.Dispose();
				cmdSave = null;
				// Only a connection created here is disposed; a borrowed one still belongs to the
				// open transaction.
				if (boolOwnCnn)
					cnn.Dispose();
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				if (objReader != null)
					objReader.Close();
				if (cmdSave != null)
					cmdSave.Dispose();
				if (boolOwnCnn && cnn != null)
					cnn.Dispose();
				cmdSave = null;				
			}			
		}
		
		/// <summary>
		/// Passes the negated amount for the given client to Functions.UpdateClientFeesBalance on a
		/// command within SQLTran. For example, 150 becomes -150. A zero amount creates no command
		/// at all. Exceptions from the helper are not caught here.
		/// </summary>
		public void ReverseClientFeesBalance(int intclient, double dblAmount)
		{
			if (dblAmount != 0)
			{
				SqlCommand cmdSave = new SqlCommand("", this.Connection);
                cmdSave.Transaction = SQLTran;
				Functions.UpdateClientFeesBalance(cmdSave, intclient, -dblAmount);
				cmdSave.Dispose();
				cmdSave = null;
			}
		}
		
		/// <summary>
		/// Same as ReverseClientFeesBalance but keeps the sign and uses the bill's own intClientID
		/// instead of a passed client.
		/// </summary>
		public void UpdateClientFeesBalance(double dblAmount)
		{
			if (dblAmount != 0)
			{
				SqlCommand cmdSave = new SqlCommand("", this.Connection);
				cmdSave.Transaction = SQLTran;
				Functions.UpdateClientFeesBalance(cmdSave, intClientID, dblAmount);
				cmdSave.Dispose();
				cmdSave = null;
			}
		}
		#endregion	
	}
}
