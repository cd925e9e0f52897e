/*
 * Holds one postal address as independent settable strings, with no constructor, logic or
 * validation; every property starts as null until a caller assigns it.
 */
namespace CROCallDotNet
{
    #region Address Model
    public class Address
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public string AddrLine1 { get; set; }
        public string AddrLine2 { get; set; }
        public string AddrLine3 { get; set; }
        public string AddrLine4 { get; set; }
        public string AddrLine5 { get; set; }
        public string AddrPostcode { get; set; }
        public string AddrCountry { get; set; }
        /// <summary>
        /// Not built from the numbered lines: setting AddrLine1 leaves this null, so callers keep
        /// the two forms in step themselves.
        /// </summary>
        public string AddressOneLine { get; set; }
        public string CityName { get; set; }
        public string StateName { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
