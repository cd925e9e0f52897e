/*
 * Holds two string fields named after the enum members FinancialStatementsRequired and
 * ReasonsForNoUpload; neither is parsed, and both default to null.
 */
namespace CROCallDotNet
{
    #region ULC Company Types
    public class ULCCompanyTypes
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string FinancialStatementsRequired { get; set; }
        public string ReasonsForNoUpload { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
