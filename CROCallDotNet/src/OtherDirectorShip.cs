/*
 * Describes one other directorship as plain properties; OtherDirectorIsIrishCompany is a separate
 * bool, and nothing ties it to Country or checks CompanyNumber against it.
 */
using System;

namespace CROCallDotNet
{
    #region Company Other Directorship
    public class OtherDirectorship
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string CompanyName { get; set; }      
        public string CompanyNumber { get; set; }
        public string Country { get; set; }
        public string OtherDirectorName { get; set; }
        public Boolean OtherDirectorIsIrishCompany { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
