/*
 * Holds one director's details as mutable properties with no logic. Address data appears both as
 * the DirAddress object and as the DirectorAddress string, and the two are set independently.
 * OtherDirectorships stays null until a caller creates the list.
 */
using System;
using System.Collections.Generic;
namespace CROCallDotNet
{
    #region Director Model
    public class Director
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string relationshipId { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string PreviousForename { get; set; }
        public string PreviousSurname { get; set; }
        public string Email { get; set; }
        public string Nationality { get; set; }
        /// <summary>
        /// Not nullable, so an unknown birth date reads as DateTime.MinValue, unlike the nullable
        /// AssistantSecretaryDob.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public string Occupation { get; set; }
        public Boolean EEAResident { get; set; }
        public Boolean AlternateDirector { get; set; }
        public Address DirAddress { get; set; }
        public List<OtherDirectorship> OtherDirectorships { get; set; }
        public string DirectorAddress { get; set; }
        public string DirectorType { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
