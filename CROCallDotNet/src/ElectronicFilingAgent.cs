/*
 * Holds one filing agent's registration details; isPerson and registeredDate are nullable, so a
 * missing value stays null rather than false or DateTime.MinValue. Apart from relationshipId, the
 * lower-case names match fields of CompanyDetailsAttributes3.
 */
using System;
namespace CROCallDotNet
{
    #region ElectronicFilingAgent Model
    public class ElectronicFilingAgent
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties

        public bool? isPerson { get; set; }
        public string registeredEmail { get; set; }
        public DateTime? registeredDate { get; set; }
        public string registeredName { get; set; }
        public string registeredNumber { get; set; }
        public string relationshipId { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
