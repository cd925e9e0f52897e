/*
 * Records one transfer by transferor, transferee, date and long quantity; TransferDate is not
 * nullable, so an unset date reads as DateTime.MinValue, and TransfereeAddress stays null until
 * assigned.
 */
using System;
namespace CROCallDotNet
{
    #region Share Transfer
    public class ShareTransfer
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string TransferorName { get; set; }
        public DateTime TransferDate { get; set; }
        public long TransferQty { get; set; }
        public string TransfereeName { get; set; }
        public Address TransfereeAddress { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }

}
#endregion
