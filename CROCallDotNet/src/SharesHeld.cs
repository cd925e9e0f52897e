/*
 * Holds one holding as three strings, the share count included, so numeric work means parsing
 * ShareHeldNumberOfSharesHeld, unlike the long SharesHeld in ShareClass.
 */
namespace CROCallDotNet
{
    #region SharesHeld
    public class SharesHeld
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string ShareHeldName { get; set; }
        public string ShareHeldNumberOfSharesHeldClass { get; set; }
        public string ShareHeldNumberOfSharesHeld { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
