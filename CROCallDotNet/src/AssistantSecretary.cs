/*
 * Carries one assistant secretary's details as plain settable properties whose names match the
 * AssistantSecretary members of Enum.enumAttributeValueTypeId; the class has no behaviour.
 */
using System;
namespace CROCallDotNet
{
    #region Assistant Secretary Model
    public class AssistantSecretary
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public Boolean AssistantSecretaryIsCompany { get; set; }
        public string AssistantSecretaryFirstName { get; set; }
        public string AssistantSecretaryLastName { get; set; }
        public string AssistantSecretaryCompanyName { get; set; }
        public string AssistantSecretaryEmail { get; set; }
        /// <summary>
        /// Nullable, so an unknown birth date reads as null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? AssistantSecretaryDob { get; set; }
        public string AssistantSecretaryAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
