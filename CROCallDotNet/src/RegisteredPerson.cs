/*
 * Holds one registered person's details; the address exists both as an Address object and as a
 * full-address string that are set separately, and both dates read as DateTime.MinValue when
 * unset.
 */
using System;
namespace CROCallDotNet
{
    #region Register Person
    public class RegisteredPerson
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string Forename { get; set; }
        public string Surname { get; set; }
        public DateTime DateOfBirth { get; set; }
        public DateTime Appointed { get; set; }
        public Address RegPersonAddress { get; set; }
        public string RegPersonFullAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }

}
#endregion
