/*
 * Holds one shareholder with an address object and a list of ShareClass entries; the list is null
 * until a caller creates it, so adding the first class needs new List<ShareClass>() beforehand.
 */
using System.Collections.Generic;
namespace CROCallDotNet
{
    #region Share Holder Model
    public class Shareholder
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string FolioNumber { get; set; }
        public Address SHolderAddress { get; set; }
        public List<ShareClass> ShareClasses { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
