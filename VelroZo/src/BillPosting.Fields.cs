/*
 * Holds the state of one bill posting as plain fields and properties: journal header values, VAT,
 * approval stages, cost centre, currency and allocation data, plus the connection and transaction
 * that other parts of the partial class run their commands on. Nothing here reads or writes the
 * database, and every value stays as set until changed. Unset members keep their language
 * defaults, so numbers read 0, dates read DateTime.MinValue and the initialised strings read empty
 * rather than null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The fields and properties of one bill posting (journal header, VAT, approval stages,
	/// cost centre, allocation state).
	/// </summary>
	public partial class BillPosting
	{
		#region Private Variables
		/// <summary>
		/// These backing fields feed the properties below. The setters store any value without a
		/// check, so range and consistency rules belong to the callers.
		/// </summary>
		private int intID;
		private int intTranID;
		private int intClientID;
		private int intJobID;
		private DateTime dtTranDate;
		private int intCostCentreID;
		/// <summary>
		/// Each approval stage (draft, review, approve, sign-off) is a date paired with a staff ID.
		/// A date that is never set stays at DateTime.MinValue.
		/// </summary>
		private DateTime dtApproveDate;
		private int intApprovedByID;
		private DateTime dtDraftDate;
		private int intDraftedByID;
		private DateTime dtReviewDate;
		private int intReviewedByID;
		private DateTime dtSignOffDate;
		private int intSignOffByID;
		private int intLeadStaffID;
		private int intManagerID;
		private int intPartnerID;
		private int intTemplateID;
		private DateTime dtVATDate;
		private string strNarration = "";
		private string strProformaBill = "";
		private string strREFNO = "";
		private string strYearFlag = "";
		/// <summary>
		/// Starts empty, so ErrorMsg reads empty until something assigns a message to it.
		/// </summary>
		private string strErrMsg = "";
		private bool boolIsLink;
		private bool boolIsSplitted;
		private bool boolRelateUser;
		/// <summary>
		/// CurrencyFactor and ConversionRate are stored separately, and nothing here derives one
		/// from the other.
		/// </summary>
		private double dblCurrencyFactor;
		private int intBatchID;
		private int intParentClientID;
		private int intWIPCreditID;
		private string strClientLink = "";
		#endregion

		#region Properties
		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}
		public int TranID
		{
			get { return intTranID; }
			set { intTranID = value; }
		}
		public int ClientID
		{
			get { return intClientID; }
			set { intClientID = value; }
		}
		public int JobID
		{
			get { return intJobID; }
			set { intJobID = value; }
		}
		public DateTime TranDate
		{
			get { return dtTranDate; }
			set { dtTranDate = value; }
		}
		public int CostCentreID
		{
			get { return intCostCentreID; }
			set { intCostCentreID = value; }
		}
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
		public DateTime SignOffDate
		{
			get { return dtSignOffDate; }
			set { dtSignOffDate = value; }
		}
		public int SignOffByID
		{
			get { return intSignOffByID; }
			set { intSignOffByID = value; }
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
		public int TemplateID
		{
			get { return intTemplateID; }
			set { intTemplateID = value; }
		}
		public DateTime VATDate
		{
			get { return dtVATDate; }
			set { dtVATDate = value; }
		}
		public string Narration
		{
			get { return strNarration; }
			set { strNarration = value; }
		}
		public string ProformaBill
		{
			get { return strProformaBill; }
			set { strProformaBill = value; }
		}
		public string REFNO
		{
			get { return strREFNO; }
			set { strREFNO = value; }
		}
		public string YearFlag
		{
			get { return strYearFlag; }
			set { strYearFlag = value; }
		}
		public string ErrorMsg
		{
			get { return strErrMsg; }
			set { strErrMsg = value; }
		}
		public double CurrencyFactor
		{
			get { return dblCurrencyFactor; }
			set { dblCurrencyFactor = value; }
		}
		/// <summary>
		/// These are only held here. Nothing in this part of the class opens, commits or disposes
		/// them, so whoever assigns them owns that work.
		/// </summary>
		public SqlConnection Connection { get; set; }
		/// <summary>
		/// A connection string kept beside Connection; the two are not tied to each other here.
		/// </summary>
		public string ConnStr { get; set; } = "";
		public SqlTransaction SQLTran { get; set; }
		public double ConversionRate { get; set; }
		public int CreatedBy { get; set; }
		public DateTime CreatedOn { get; set; }
		public string CurrentStatus { get; set; } = "";
		public int DefAnalysisID { get; set; }
		/// <summary>
		/// The discount amount and percentage are stored independently, and neither is computed
		/// from the other here.
		/// </summary>
		public double DiscAmount { get; set; }
		public double DiscPercent { get; set; }
		public string DocNo { get; set; } = "";
		public string FixedBill { get; set; } = "";
		/// <summary>
		/// Gross, net and VAT amounts are independent properties. Nothing here keeps GrossAmount
		/// equal to NetAmount plus VATAmount.
		/// </summary>
		public double GrossAmount { get; set; }
		public string IgnoreWIP { get; set; } = "";
		public double NetAmount { get; set; }
		public string PeriodDesc { get; set; } = "";
		public int PeriodNo { get; set; }
		public string RecoveryNarration { get; set; } = "";
		public int SalesControlID { get; set; }
		public string SplitNarration { get; set; } = "";
		public string Status { get; set; } = "";
		public string TranType { get; set; } = "";
		public int UserID { get; set; }
		public double VATAmount { get; set; }
		public string VATCode { get; set; } = "";
		public int VATControlID { get; set; }
		public int VATID { get; set; }
		public double VATRate { get; set; }
		/// <summary>
		/// The write-off amount and its ID are set separately, and both default to zero.
		/// </summary>
		public double WriteOffAmount { get; set; }
		public int WriteOffID { get; set; }
		#endregion

		private DataTable dtblAdjustedAllocation;
		// WIP keys (ID and type code) of the bill, filled by the WIP fetches.
		public System.Collections.ArrayList WipIDs = new System.Collections.ArrayList();

	}
}
