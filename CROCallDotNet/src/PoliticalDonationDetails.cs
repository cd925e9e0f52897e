/*
 * Records one political donation by name, currency and amount; the amount is a float, so
 * 1234567.89 is held as 1234567.875.
 */
namespace CROCallDotNet
{
    #region Politicl Donation Details
    public class PoliticalDonationDetails
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string PoliticalDonationName { get; set; }
        public string PoliticalDonationCurrency { get; set; }
        public float PoliticalDonationAmount { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
