/*
 * Holds a set of per-staff values in memory: text settings, leave amounts, two folder IDs, two
 * flags and a connection string. Each property reads and writes only its own backing field. There
 * is no validation, trimming, conversion, persistence or change notice, so a caller gets back
 * exactly what it last set. Nothing in this part loads or saves these values; that work is left to
 * whatever code fills and reads the object.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The newer Staff columns (leave entitlements, default folders, footer, inbox, alerts, mail
	/// options) beside the field piece in Staff.FieldsAndProperties.cs and
	/// Staff.ContactAndMandatoryProperties.cs.
	/// </summary>
	public partial class Staff
	{
		#region Private Variables
		/// <summary>
		/// Every string field starts as an empty string, so a new Staff object returns "" rather
		/// than null from these properties until something else is assigned. A null passed to a
		/// setter is stored as is and is then returned by the getter.
		/// </summary>
		private string strApprovalLevel = "";
		private string strApproveOtherBills = "";
		private string strAutoUpdateContactEMail = "";
		private string strCommClientMandatory = "";
		private string strCommFolderIDMandatory = "";
		private string strCommJobMandatory = "";
		private string strCommStatusMandatory = "";
		private string strCommSubContactMandatory = "";
		private string strCommTypeMandatory = "";
		private string strDefJobCode = "";
		private string strEmailRecipientDeliveryReceipt = "";
		private string strEncrptPass = "";
		private string strFooterText = "";
		private string strFooterTextHTML = "";
		private string strInboxDir = "";
		private string strOutOfOfficeSubject = "";
		private string strPassSalt = "";
		private string strReadReceipt = "";
		private string strSIP9Category = "";
		private string strSendReceipt = "";
		private string strSkypeId = "";
		private string strSpellOption = "";
		private string strStartFinishTime = "";
		private string strUseIndividualFooter = "";
		private string strUserEMail = "";
		private string strVersion3 = "";
		/// <summary>
		/// The leave amounts are doubles, so a fractional amount such as 12.5 is held exactly as
		/// given. All of them start at 0, and nothing here limits their sign or size.
		/// </summary>
		private double dblHolidayEntitlement;
		private double dblStudyLeaveEntitlement;
		private double dblExamLeaveEntitlement;
		private double dblUDLeave1Entitlement;
		private double dblUDLeave2Entitlement;
		private double dblUDLeave3Entitlement;
		private double dblUDLeave4Entitlement;
		private double dblUDLeave5Entitlement;
		private double dblPHolidayEntitlement;
		/// <summary>
		/// TOILCarriedFwd is a double too and also starts at 0. A negative carried-forward amount
		/// is stored without complaint.
		/// </summary>
		private double dblTOILCarriedFwd;
		/// <summary>
		/// Both default folder IDs start at 0 when they are never set. Nothing here checks that an
		/// ID refers to an existing folder.
		/// </summary>
		private int intDefClientFolderID;
		private int intDefSupplierFolderID;
		/// <summary>
		/// Both flags start as false.
		/// </summary>
		private bool boolShowNewBooksInAlart;
		private bool boolTSMPassedunits;
		private string strQuotesAlert = "";
		private string strChangeAMLDtls = "";
		private string strChangeEngagementLetterDtls = "";
		private string strChangeQuoteLetterDtls = "";
		#endregion

		#region Properties
		/// <summary>
		/// Each property below is a plain pass-through to the field declared above. Any checking of
		/// a value has to happen in the code that sets it.
		/// </summary>
		public string ApprovalLevel
		{
			get { return strApprovalLevel; }
			set { strApprovalLevel = value; }
		}
		public string ApproveOtherBills
		{
			get { return strApproveOtherBills; }
			set { strApproveOtherBills = value; }
		}
		public string AutoUpdateContactEMail
		{
			get { return strAutoUpdateContactEMail; }
			set { strAutoUpdateContactEMail = value; }
		}
		public string CommClientMandatory
		{
			get { return strCommClientMandatory; }
			set { strCommClientMandatory = value; }
		}
		public string CommFolderIDMandatory
		{
			get { return strCommFolderIDMandatory; }
			set { strCommFolderIDMandatory = value; }
		}
		public string CommJobMandatory
		{
			get { return strCommJobMandatory; }
			set { strCommJobMandatory = value; }
		}
		public string CommStatusMandatory
		{
			get { return strCommStatusMandatory; }
			set { strCommStatusMandatory = value; }
		}
		public string CommSubContactMandatory
		{
			get { return strCommSubContactMandatory; }
			set { strCommSubContactMandatory = value; }
		}
		public string CommTypeMandatory
		{
			get { return strCommTypeMandatory; }
			set { strCommTypeMandatory = value; }
		}
		public string DefJobCode
		{
			get { return strDefJobCode; }
			set { strDefJobCode = value; }
		}
		public string EmailRecipientDeliveryReceipt
		{
			get { return strEmailRecipientDeliveryReceipt; }
			set { strEmailRecipientDeliveryReceipt = value; }
		}
		/// <summary>
		/// EncrptPass and PassSalt are stored and returned exactly as assigned. Nothing here
		/// computes, compares or pairs them, so keeping the two consistent is left to the code that
		/// sets them.
		/// </summary>
		public string EncrptPass
		{
			get { return strEncrptPass; }
			set { strEncrptPass = value; }
		}
		public string FooterText
		{
			get { return strFooterText; }
			set { strFooterText = value; }
		}
		public string FooterTextHTML
		{
			get { return strFooterTextHTML; }
			set { strFooterTextHTML = value; }
		}
		public string InboxDir
		{
			get { return strInboxDir; }
			set { strInboxDir = value; }
		}
		public string OutOfOfficeSubject
		{
			get { return strOutOfOfficeSubject; }
			set { strOutOfOfficeSubject = value; }
		}
		public string PassSalt
		{
			get { return strPassSalt; }
			set { strPassSalt = value; }
		}
		public string ReadReceipt
		{
			get { return strReadReceipt; }
			set { strReadReceipt = value; }
		}
		public string SIP9Category
		{
			get { return strSIP9Category; }
			set { strSIP9Category = value; }
		}
		public string SendReceipt
		{
			get { return strSendReceipt; }
			set { strSendReceipt = value; }
		}
		public string SkypeId
		{
			get { return strSkypeId; }
			set { strSkypeId = value; }
		}
		public string SpellOption
		{
			get { return strSpellOption; }
			set { strSpellOption = value; }
		}
		public string StartFinishTime
		{
			get { return strStartFinishTime; }
			set { strStartFinishTime = value; }
		}
		public string UseIndividualFooter
		{
			get { return strUseIndividualFooter; }
			set { strUseIndividualFooter = value; }
		}
		public string UserEMail
		{
			get { return strUserEMail; }
			set { strUserEMail = value; }
		}
		public string Version3
		{
			get { return strVersion3; }
			set { strVersion3 = value; }
		}
		public double HolidayEntitlement
		{
			get { return dblHolidayEntitlement; }
			set { dblHolidayEntitlement = value; }
		}
		public double StudyLeaveEntitlement
		{
			get { return dblStudyLeaveEntitlement; }
			set { dblStudyLeaveEntitlement = value; }
		}
		public double ExamLeaveEntitlement
		{
			get { return dblExamLeaveEntitlement; }
			set { dblExamLeaveEntitlement = value; }
		}
		public double UDLeave1Entitlement
		{
			get { return dblUDLeave1Entitlement; }
			set { dblUDLeave1Entitlement = value; }
		}
		public double UDLeave2Entitlement
		{
			get { return dblUDLeave2Entitlement; }
			set { dblUDLeave2Entitlement = value; }
		}
		public double UDLeave3Entitlement
		{
			get { return dblUDLeave3Entitlement; }
			set { dblUDLeave3Entitlement = value; }
		}
		public double UDLeave4Entitlement
		{
			get { return dblUDLeave4Entitlement; }
			set { dblUDLeave4Entitlement = value; }
		}
		public double UDLeave5Entitlement
		{
			get { return dblUDLeave5Entitlement; }
			set { dblUDLeave5Entitlement = value; }
		}
		public double PHolidayEntitlement
		{
			get { return dblPHolidayEntitlement; }
			set { dblPHolidayEntitlement = value; }
		}
		public double TOILCarriedFwd
		{
			get { return dblTOILCarriedFwd; }
			set { dblTOILCarriedFwd = value; }
		}
		public int DefClientFolderID
		{
			get { return intDefClientFolderID; }
			set { intDefClientFolderID = value; }
		}
		public int DefSupplierFolderID
		{
			get { return intDefSupplierFolderID; }
			set { intDefSupplierFolderID = value; }
		}
		public bool ShowNewBooksInAlart
		{
			get { return boolShowNewBooksInAlart; }
			set { boolShowNewBooksInAlart = value; }
		}
		public bool TSMPassedunits
		{
			get { return boolTSMPassedunits; }
			set { boolTSMPassedunits = value; }
		}
		public string QuotesAlert
		{
			get { return strQuotesAlert; }
			set { strQuotesAlert = value; }
		}
		public string ChangeAMLDtls
		{
			get { return strChangeAMLDtls; }
			set { strChangeAMLDtls = value; }
		}
		public string ChangeEngagementLetterDtls
		{
			get { return strChangeEngagementLetterDtls; }
			set { strChangeEngagementLetterDtls = value; }
		}
		public string ChangeQuoteLetterDtls
		{
			get { return strChangeQuoteLetterDtls; }
			set { strChangeQuoteLetterDtls = value; }
		}
		/// <summary>
		/// ConnStr is an auto-property that starts as an empty string. It has no named backing
		/// field, unlike every other member of this part.
		/// </summary>
		public string ConnStr { get; set; } = "";
		#endregion
	}
}
