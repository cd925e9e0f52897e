/*
 * Holds one joint secretary's details; each property is named like a JointSecretary member of
 * Enum.enumAttributeValueTypeId, and there is no logic or validation.
 */
using System;
namespace CROCallDotNet
{
    #region Joint Secretary Model
    public class JointSecretary
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public Boolean JointSecretaryIsCompany { get; set; }
        public string JointSecretaryFirstName { get; set; }
        public string JointSecretaryLastName { get; set; }
        public string JointSecretaryCompanyName { get; set; }
        public string JointSecretaryEmailAddress { get; set; }
        /// <summary>
        /// Unlike AssistantSecretaryDob this is not nullable, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime JointSecretaryDob { get; set; }
        public string JointSecretaryAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
