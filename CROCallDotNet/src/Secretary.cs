/*
 * Holds person fields and enterprise fields side by side with the SecretaryEntityType string, and
 * nothing here checks which group is filled or whether it matches that string.
 */
using System;
namespace CROCallDotNet
{
    #region Secretary Model
    public class Secretary
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string PreviousForename { get; set; }
        public string PreviousSurname { get; set; }
        public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// Flags stored on the secretary itself, independent of the AssistantSecretary and
        /// JointSecretary classes and of their lists on Company.
        /// </summary>
        public bool AssistantSecretary { get; set; }
        public bool SecretaryIsJointSecretary { get; set; }
        public string Email { get; set; }
        public Address SecAddress { get; set; }
        public string FullAddress { get; set; }
        public string EnterpriseName { get; set; }
        public string RegisteredNumber { get; set; }
        public string RelationshipId { get; set; }
        public string SecretaryEntityType { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
