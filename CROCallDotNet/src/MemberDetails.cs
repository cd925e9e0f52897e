/*
 * Holds one member's name and address as three unchecked strings that default to null, with no
 * behaviour or derived values.
 */
namespace CROCallDotNet
{
    #region Member Details
    public class MemberDetails
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string MemberAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion
    }
}
#endregion
