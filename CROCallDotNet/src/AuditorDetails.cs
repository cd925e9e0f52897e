/*
 * Holds four string fields for one auditor, each named like a member of
 * Enum.enumAttributeValueTypeId; the values are unchecked text that defaults to null.
 */
namespace CROCallDotNet
{
    #region Auditor Details
    public class AuditorDetails
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string AuditorExemptionType { get; set; }
        public string AuditorType { get; set; }
        public string AuditorRegistrationNumber { get; set; }
        public string AuditorName { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
