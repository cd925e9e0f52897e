/*
 * Holds the state of one credit note posting and rewrites its JOURNAL rows inside the transaction
 * in SQLTran, on the connection in Connection; both must be set before any of the three methods
 * runs. DeleteBill removes the dependent lines, UpdateBill rewrites the Master Control row from
 * the properties, and UpdateAllocatedAmtInControl hands the same connection and transaction to
 * FeesJournal. On a SqlException, the first two roll back the whole transaction, store the error
 * text in ErrorMsg and return false, so after a false return the caller must not commit or roll
 * back again. Journal rows are found by TranID together with the type code in strInvType, while
 * the allocation update is keyed by intID.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The fields and properties of one credit note posting beside those in
	/// BillCreditNotePosting.EditChecks.cs, and the journal-line rewrites for editing it.
	/// </summary>
	public partial class BillCreditNotePosting
	{
		#region Private Variables
		/// <summary>
		/// The approval-stage dates and staff IDs are plain values. A date that is never assigned
		/// stays DateTime.MinValue.
		/// </summary>
		private DateTime dtApproveDate;
		private int intApprovedByID;
		private int intCostCentreID;
		private DateTime dtDraftDate;
		private int intDraftedByID;
		private int intLeadStaffID;
		private int intManagerID;
		private int intPartnerID;
		private int intPeriodNo;
		private DateTime dtReviewDate;
		private int intReviewedByID;
		private int intSignOffByID;
		private DateTime dtSignOffDate;
		private int intUserID;
		private double dblVATAmount;
		private bool boolHideVAT;
		/// <summary>
		/// The string fields start empty, so reading them gives null only if null is assigned.
		/// </summary>
		private string strAddEditMode = "";
		private bool boolIsSplitted;
		private double dblCurrencyFactor;
		private string strDraftBilling = "";
		private bool boolIsLink;
		private double dblAllocAmount;
		private double dblNetAmount;
		private double dblWIPAllocAmount;
		private DateTime dtTranDate;
		private DateTime dtVATDate;
		private int intBillRaisedCont;
		/// <summary>
		/// UpdateAllocatedAmtInControl passes this to FeesJournal as its ID. It is separate from
		/// TranID, which the journal queries use.
		/// </summary>
		private int intID;
		private int intJobID;
		private int intParentClientID;
		private int intWIPBilledCont;
		private string strBillType = "";
		private string strClientLink = "";
		private string strInvSubType = "";
		/// <summary>
		/// DeleteBill and UpdateBill use this as their TRANTYPE filter, so it must hold the credit
		/// note's type code before either runs. Any other value would touch rows of that other type
		/// that share the same TRANID.
		/// </summary>
		private string strInvType = "";
		#endregion

		#region Properties
		public DateTime ApproveDate
		{
			get { return dtApproveDate; }
			set { dtApproveDate = value; }
		}
		public int ApprovedByID
		{
			get { return intApprovedByID; }
			set { intApprovedByID = value; }
		}
		public int CostCentreID
		{
			get { return intCostCentreID; }
			set { intCostCentreID = value; }
		}
		public DateTime DraftDate
		{
			get { return dtDraftDate; }
			set { dtDraftDate = value; }
		}
		public int DraftedByID
		{
			get { return intDraftedByID; }
			set { intDraftedByID = value; }
		}
		public int LeadStaffID
		{
			get { return intLeadStaffID; }
			set { intLeadStaffID = value; }
		}
		public int ManagerID
		{
			get { return intManagerID; }
			set { intManagerID = value; }
		}
		public int PartnerID
		{
			get { return intPartnerID; }
			set { intPartnerID = value; }
		}
		public int PeriodNo
		{
			get { return intPeriodNo; }
			set { intPeriodNo = value; }
		}
		public DateTime ReviewDate
		{
			get { return dtReviewDate; }
			set { dtReviewDate = value; }
		}
		public int ReviewedByID
		{
			get { return intReviewedByID; }
			set { intReviewedByID = value; }
		}
		public int SignOffByID
		{
			get { return intSignOffByID; }
			set { intSignOffByID = value; }
		}
		public DateTime SignOffDate
		{
			get { return dtSignOffDate; }
			set { dtSignOffDate = value; }
		}
		public int UserID
		{
			get { return intUserID; }
			set { intUserID = value; }
		}
		public double VATAmount
		{
			get { return dblVATAmount; }
			set { dblVATAmount = value; }
		}
		public bool HideVAT
		{
			get { return boolHideVAT; }
			set { boolHideVAT = value; }
		}
		public string AddEditMode
		{
			get { return strAddEditMode; }
			set { strAddEditMode = value; }
		}
		public bool IsSplitted
		{
			get { return boolIsSplitted; }
			set { boolIsSplitted = value; }
		}
		public double CurrencyFactor
		{
			get { return dblCurrencyFactor; }
			set { dblCurrencyFactor = value; }
		}
		public string DraftBilling
		{
			get { return strDraftBilling; }
			set { strDraftBilling = value; }
		}
		/// <summary>
		/// Every command here joins this transaction. A SqlCommand on a connection with an open
		/// local transaction must carry that transaction, and a failed command here rolls it back.
		/// </summary>
		public SqlTransaction SQLTran { get; set; }
		public string ConnStr { get; set; } = "";
		public int AnalysisID { get; set; }
		public double ConversionRate { get; set; }
		public int CreatedBy { get; set; }
		public DateTime CreatedOn { get; set; }
		public string DocNo { get; set; } = "";
		public string FixedBill { get; set; } = "";
		/// <summary>
		/// UpdateBill does not read this property; it writes the gross column as NetAmount plus
		/// VATAmount.
		/// </summary>
		public double GrossAmount { get; set; }
		public string IgnoreWIP { get; set; } = "";
		public bool IsJobSplitted { get; set; }
		/// <summary>
		/// UpdateBill cuts this to its first 2048 characters before saving, so it must not be null
		/// when that method runs.
		/// </summary>
		public string Narration { get; set; } = "";
		public string PeriodDesc { get; set; } = "";
		public string ProformaBill { get; set; } = "";
		public string RecoveryNarration { get; set; } = "";
		public string RefNo { get; set; } = "";
		/// <summary>
		/// UpdateBill writes this to the NOMINALID column of the Master Control row.
		/// </summary>
		public int SalesControlID { get; set; }
		public string SplitNarration { get; set; } = "";
		public int SuspenCostCentreID { get; set; }
		public int TemplateID { get; set; }
		public string UseCostCentre { get; set; } = "";
		/// <summary>
		/// When UpdateBill is called with bolSplit true, it writes an empty VATCODE and zero VATID
		/// and VATRATE in place of these properties.
		/// </summary>
		public string VATCode { get; set; } = "";
		public int VATControlID { get; set; }
		public int VATID { get; set; }
		public double VATRate { get; set; }
		public int VATRefID { get; set; }
		public string YearFlag { get; set; } = "";
		#endregion

		// WIP keys (ID and type code) of the credit note, filled by the WIP fetches.
		public System.Collections.ArrayList WipIDs = new System.Collections.ArrayList();

		#region Journal lines
		/// <summary>
		/// Deletes the Analysis, VAT and Control lines of the credit note inside SQLTran, so they
		/// can be posted again while the Master Control row and its ID remain.
		/// </summary>
		public bool DeleteBill()
		{
			try
			{
				// Only these three subtypes are removed. The Master Control row with the same
				// TRANID and TRANTYPE survives for UpdateBill to rewrite.
				SqlCommand cmdSave = new SqlCommand("DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE IN('Analysis', 'VAT', 'Control')", this.Connection);
				// Without this, the command is refused on a connection with a pending transaction,
				// and the delete would not be undone by a later rollback.
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				cmdSave.Parameters["@TRANID"].Value = this.TranID;
				cmdSave.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				cmdSave.Parameters["@TRANTYPE"].Value = strInvType;
				cmdSave.ExecuteNonQuery();
				cmdSave.Dispose();
				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				// This undoes everything done so far in SQLTran, not just this delete, and
				// afterwards the transaction can no longer be committed. Only SqlException is
				// caught, so any other exception reaches the caller with the transaction still
				// open.
				SQLTran.Rollback();
				return false;
			}
		}

		/// <summary>
		/// Rewrites the Master Control row of the credit note from the properties inside SQLTran;
		/// a split credit note keeps no single analysis code.
		/// </summary>
		public bool UpdateBill(bool bolSplit)
		{
			try
			{
				// The WHERE clause matches only the Master Control row, so the Analysis, VAT and
				// Control lines are left as they are.
				string strSQL = "UPDATE JOURNAL SET TRANDATE=@TRANDATE, PERIODNO=@PERIODNO, DOCNO=@DOCNO, REFNO=@REFNO, CREDIT=@CREDIT, CLIENTID=@CLIENTID, JOBID=@JOBID, "
					+ "NETAMOUNT=@NETAMOUNT, VATAMOUNT=@VATAMOUNT, GROSSAMOUNT=@GROSSAMOUNT, VATID=@VATID, VATCODE=@VATCODE, VATRATE=@VATRATE, NARRATION=@NARRATION, "
					+ "NOMINALID=@NOMINALID, ANALYSISID=@ANALYSISID, PROFORMABILL=@PROFORMABILL, FIXEDBILL=@FIXEDBILL, YEARFLAG=@YEARFLAG, IGNOREWIP=@IGNOREWIP, "
					+ "TEMPLATEID=@TEMPLATEID, LASTCHANGEDBY=@LASTCHANGEDBY, LASTCHANGEDON=@LASTCHANGEDON, CONVERSIONRATE=@CONVERSIONRATE "
					+ "WHERE TRANID = @TRANID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE = 'Master Control'";
				SqlCommand cmdSave = new SqlCommand(strSQL, this.Connection);
				cmdSave.Transaction = SQLTran;
				cmdSave.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int)).Value = TranID;
				cmdSave.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar)).Value = strInvType;
				cmdSave.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime)).Value = TranDate;
				cmdSave.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int)).Value = PeriodNo;
				cmdSave.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar)).Value = DocNo;
				cmdSave.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar)).Value = RefNo;
				// The credit column holds net plus VAT. For example, 100 net and 20 VAT give 120,
				// the same figure written to GROSSAMOUNT below.
				cmdSave.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal)).Value = NetAmount + VATAmount;
				cmdSave.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int)).Value = ClientID;
				cmdSave.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int)).Value = JobID;
				cmdSave.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal)).Value = NetAmount;
				cmdSave.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal)).Value = VATAmount;
				cmdSave.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal)).Value = NetAmount + VATAmount;
				// When bolSplit is true, this value and the VATCODE, VATRATE and ANALYSISID values
				// below are written as 0 or empty instead of the properties.
				cmdSave.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int)).Value = bolSplit ? 0 : VATID;
				cmdSave.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar)).Value = bolSplit ? "" : VATCode;
				cmdSave.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal)).Value = bolSplit ? 0 : VATRate;
				// For example, a 3000-character narration keeps only its first 2048 characters,
				// while a shorter one is sent whole.
				cmdSave.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar)).Value = Narration.Length > 2048 ? Narration.Substring(0, 2048) : Narration;
				cmdSave.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int)).Value = SalesControlID;
				cmdSave.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int)).Value = bolSplit ? 0 : AnalysisID;
				cmdSave.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar)).Value = ProformaBill;
				cmdSave.Parameters.Add(new SqlParameter("@FIXEDBILL", SqlDbType.VarChar)).Value = FixedBill;
				cmdSave.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar)).Value = YearFlag;
				cmdSave.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar)).Value = IgnoreWIP;
				cmdSave.Parameters.Add(new SqlParameter("@TEMPLATEID", SqlDbType.Int)).Value = TemplateID;
				// These two parameters stamp the row with UserID and the local clock time as its
				// last change.
				cmdSave.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int)).Value = UserID;
				cmdSave.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime)).Value = DateTime.Now;
				cmdSave.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal)).Value = ConversionRate;
				cmdSave.ExecuteNonQuery();
				cmdSave.Dispose();
				return true;
			}
			catch (SqlException SqlErr)
			{
				this.ErrorMsg = SqlErr.ToString();
				// As in DeleteBill, the whole transaction is rolled back, so an earlier successful
				// delete in it is undone as well.
				SQLTran.Rollback();
				return false;
			}
		}

		/// <summary>
		/// Spreads the allocated amounts over the Master Control rows of the bills and fees
		/// journals this credit note (intID) is allocated to, as FeesJournal does for a journal.
		/// </summary>
		public bool UpdateAllocatedAmtInControl()
		{
			// The new FeesJournal shares this object's connection and transaction, so its writes
			// commit or roll back together with the credit note's.
			FeesJournal objFeesJournal = new FeesJournal();
			objFeesJournal.Connection = this.Connection;
			objFeesJournal.SQLTran = this.SQLTran;
			// The allocation spread is keyed by intID, not by TranID.
			objFeesJournal.ID = intID;
			bool boolResult = objFeesJournal.UpdateAllocatedAmtInControl();
			// Only the message text is copied. Whether SQLTran was rolled back on this path is
			// decided inside FeesJournal.
			if (!boolResult)
				this.ErrorMsg = objFeesJournal.ErrorMsg;
			return boolResult;
		}
		#endregion

	}
}
