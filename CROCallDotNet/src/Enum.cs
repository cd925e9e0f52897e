/*
 * Gives named integer codes for attribute value types, grouped by comments into company,
 * secretary, director, person, share, address, donation and return sections. The enum is nested in
 * a class, so code names a member as Enum.enumAttributeValueTypeId.CompanySize, and casting that
 * to int gives 2001. Because this class is called Enum, the simple name Enum means this class
 * inside the CROCallDotNet namespace, and System.Enum's static helpers must be written with their
 * full name there.
 */
using System;

namespace CROCallDotNet
{
    public class Enum
    {
        /// <summary>
        /// Values are neither contiguous nor in declaration order, and the last block jumps between
        /// 2002 and 2134. No two members share a value, so ToString on a listed value returns one
        /// name. Casting an int with no member, such as 2011, still succeeds and gives an unnamed
        /// value that System.Enum.IsDefined reports as undefined.
        /// </summary>
        public enum enumAttributeValueTypeId //attributeValueTypeId
        {
            //Company Details Attribute Values Type
            CompanySize = 2001,
            CompanyEmail = 2142,
            CompanyRegisteredOfficeAddress = 2010,

            //Secretary Details Attribute Values Type
            SecretaryEntityType = 2027,
            SecretaryCompanyNo = 2032,
            SecretaryCompanyName = 2033,
            SecretaryFirstName = 2028,
            SecretaryLastName = 2029,
            SecretaryPreviousFirstName = 2030,
            SecretaryPreviousLastName = 2031,
            SecretaryEmailAddress = 2034,
            SecretaryDob = 2035,
            SecretaryAddress = 2036,
            AssistantSecretary = 2044,
            SecretaryIsJointSecretary = 2037,

            //Joint Secretary
            JointSecretaryIsCompany = 2056,
            JointSecretaryFirstName = 2057,
            JointSecretaryLastName = 2058,
            JointSecretaryCompanyName = 2059,
            JointSecretaryEmailAddress = 2060,
            JointSecretaryDob = 2061,
            JointSecretaryAddress = 2062,

            //Assistant Secretary
            AssistantSecretaryIsCompany = 2063,
            AssistantSecretaryFirstName = 2064,
            AssistantSecretaryLastName = 2065,
            AssistantSecretaryCompanyName = 2066,
            /// <summary>
            /// Declared before AssistantSecretaryEmail but one higher, so ordering members by value
            /// and by declaration gives different sequences.
            /// </summary>
            AssistantSecretaryDob = 2068,
            AssistantSecretaryEmail = 2067,
            AssistantSecretaryAddress = 2069,

            //Directors Details Attribute Values Type
            DirectorType = 2070,
            DirectorFirstName = 2071,
            DirectorLastName = 2072,
            DirectorPreviousFirstName = 2073,
            DirectorPreviousLastName = 2074,
            DirectorEmailAddress = 2075,
            DirectorDob = 2076,
            DirectorEEAResident = 2077,
            DirectorNationality = 2078,
            DirectorOccupation = 2079,
            DirectorSection = 2080,
            DirectorAddress = 2081,
            OtherDirectorName = 2082,
            OtherDirectorIsIrishCompany = 2083,
            OtherDirectorCompanyNumber = 2084,
            OtherDirectorCompanyName = 2085,
            /// <summary>
            /// These two sit in the director block yet take values above 2142, the largest value
            /// elsewhere, so numeric ranges do not mark the groups.
            /// </summary>
            AlternateDirectorFirstName = 2149,
            AlternateDirectorLastName = 2150,

            //Registered Person Details Attribute Values Type
            RegisteredPersonFirstName = 2087,
            RegisteredPersonLastName = 2088,
            RegisteredPersonDob = 2089,
            RegisteredPersonDateOfAppointment = 2090,
            RegisteredPersonAddress = 2091,

            //Share Capital Details Attribute Values Type
            TotalAuthorisedShareCapitalCurrency = 2092,
            TotalAuthorisedShareCapital = 2093,
            IssuedShareCapitalCurrency = 2094,
            IssuedShareCapital = 2095,

            //Shareholders Details Attribute Values Type
            MemberDetailsFirstName = 2096,
            MemberDetailsLastName = 2097,
            MemberDetailsAddress = 2098,

            /// <summary>
            /// Transfer and holding codes are out of numeric order: the held block, 2099 to 2101,
            /// is listed after the transfer block, and no member takes 2103.
            /// </summary>
            ShareTransferorName = 2102,
            TotalShareTransferred = 2104,
            ShareTransfereeName = 2105,
            ShareTransferDate = 2106,
            ShareHeldName = 2099,
            ShareHeldNumberOfSharesHeldClass = 2100,
            ShareHeldNumberOfSharesHeld = 2101,

            //Other Address Details Attribute Values Type
            CompanyOtherAddressesTypes = 2023,
            CompanyOtherFullAddress = 2024,
            CompanyOtherAddressIsWebAddress = 2025,
            CompanyOtherWebAddress = 2026,

            //Company Other Directorshio
            CompanyOtherDirectorshipOption = 2038,

            //Company Political Donation
            PoliticalDonationName = 2012,
            PoliticalDonationCurrency = 2013,
            PoliticalDonationAmount = 2014,

            AnnualReturnDate = 2002,
            AuditorExemptionType = 2004,
            AuditorType = 2017,
            AuditorRegistrationNumber = 2018,
            AuditorName = 2019,
            FinancialYearFromDate = 2007,
            FinancialYearToDate = 2008,
            FinancialStatementsRequired = 2005,
            ReasonsForNoUpload = 2009,
            RetainChangeARD = 2003,
            IsVerificationAccountDetailsOk = 2133,
            /// <summary>
            /// A new member needs a value not already listed, or two names will share it and
            /// ToString will return only one of them.
            /// </summary>
            IsVerificationDetailsOk = 2134

        }

    }
}
