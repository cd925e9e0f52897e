/*
 * Wraps one string option, named like
 * Enum.enumAttributeValueTypeId.CompanyOtherDirectorshipOption, with no parsing or check on
 * allowed values; it defaults to null.
 */
namespace CROCallDotNet
{
    #region Company OtherDirectorship Option Model
    public class OtherDirectorshipOption
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string CompanyOtherDirectorshipOption { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
