/*
 * Holds one class of shares with current and previous counts as long and a float NominalValue;
 * nothing computes the change between SharesHeld and PrevSharesHeld.
 */
namespace CROCallDotNet
{
    #region Share Class Items
    public class ShareClass
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public long SharesHeld { get; set; }
        public long PrevSharesHeld { get; set; }
        public string Description { get; set; }
        public float NominalValue { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
