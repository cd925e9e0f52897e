/*
 * Defines the aggregate company record and a separate other-address record as mutable property
 * bags with no constructors or methods. A Company refers to the other model types by reference: a
 * Presenter, an ElectronicFilingAgent, several Address objects, and lists of officers,
 * shareholders, transfers and donations. Nothing initialises these references, so every list and
 * nested object is null until a caller assigns one. No property is derived from another.
 */
using System;
using System.Collections.Generic;

namespace CROCallDotNet
{
    #region Company Model
    /// <summary>
    /// Several facts appear twice in different forms, such as RegisteredAddress beside
    /// RegisterAddress and AuditorRegNo beside the AuditorDetails list; each pair is independent,
    /// so a writer must update both.
    /// </summary>
    public class Company
    {
        #region Company Model
        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string EntityID { get; set; }
        public string RegisteredEmail { get; set; }
        public string CompanyName { get; set; }
        public string CompanyNumber { get; set; }

        /// <summary>
        /// Nullable, so an absent return date is null, unlike FYStart and FYEnd below, which read
        /// as DateTime.MinValue when unset.
        /// </summary>
        public DateTime? ReturnDate { get; set; }
        public DateTime? ReturnDueDate { get; set; }

        /// <summary>
        /// Kept apart from DontRetainARDAnniversary; nothing makes the two opposites, so both may
        /// be true or both false.
        /// </summary>
        public Boolean RetainARDAnniversary { get; set; }

        public Boolean DontRetainARDAnniversary { get; set; }

        public int RetainChangeARDValue { get; set; }
        public DateTime FYStart { get; set; }
        public DateTime FYEnd { get; set; }
        public int CompanySize { get; set; }
        public Boolean SmallCompanyExempt { get; set; }
        public Boolean SmallGrpExempt { get; set; }
        public Boolean DormantExempt { get; set; }
        public string AuditorRegNo { get; set; }
        public Presenter Presenter { get; set; }
        public string RegisteredAddress { get; set; }
        public Address RegisterAddress { get; set; }
        public Address MembersAddress { get; set; }
        public Address DebenturesAddress { get; set; }
        /// <summary>
        /// Null until assigned: set Secretaries = new List&lt;Secretary&gt;() before calling Add,
        /// or a NullReferenceException follows.
        /// </summary>
        public List<Secretary> Secretaries { get; set; }
        public List<AssistantSecretary> AssistantSecretaries { get; set; }
        public List<JointSecretary> JointSecretaries { get; set; }
        public List<AuditorDetails> AuditorDetails { get; set; }
        public List<OtherDirectorship> OtherDirectorship { get; set; }
        public List<Director> Directors { get; set; }
        public List<RegisteredPerson> RegisteredPersons { get; set; }
        public Boolean AuthorisedCapitalRequired { get; set; }
        /// <summary>
        /// A float keeps about seven significant digits, so 12345678.9 is stored as 12345679.
        /// </summary>
        public float TotalAuthorisedCapital { get; set; }
        public float IssuedCapital { get; set; }
        public string IssuedCapitalCurrency { get; set; }
        public List<Shareholder> Shareholders { get; set; }
        public Boolean ShareholdersOnCD { get; set; }
        public DateTime RegisteredDate { get; set; }
        public string BusinessCode { get; set; }
        public string businessDescription { get; set; }
        /// <summary>
        /// Share counts here are strings, held apart from the float IssuedCapital and
        /// TotalAuthorisedCapital with no conversion between them.
        /// </summary>
        public string SharesIssued { get; set; }
        public string SharesAuthorised { get; set; }
        public string ShareCurrency { get; set; }
        public ElectronicFilingAgent FilingAgent { get; set; }
        public bool IsVerificationAccountDetailsOk { get; set; }
        public bool IsVerificationDetailsOk { get; set; }
        public string TotalAuthorisedShareCapitalCurrency { get; set; }
        public List<MemberDetails> MemberDetailsAll { get; set; }
        public List<SharesHeld> SharesHeldAll { get; set; }
        public List<ShareTransfer> ShareTransfers { get; set; }
        public List<PoliticalDonationDetails> PoliticalDonationDetailsAll { get; set; }

        public string CompanyTypeDescription { get; set; }
        public string CompanyTypeCode { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
        #endregion
    }
}
#endregion

namespace CROCallDotNet
{
    #region Company Other Address
    /// <summary>
    /// The flag and both address strings are set independently, and nothing here chooses one string
    /// by the flag; the property names match members of Enum.enumAttributeValueTypeId.
    /// </summary>
    public class CompanyOtherAddress
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string CompanyOtherAddressesTypes { get; set; }
        public string CompanyOtherFullAddress { get; set; }
        public Boolean CompanyOtherAddressIsWebAddress { get; set; }
        public string CompanyOtherWebAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
