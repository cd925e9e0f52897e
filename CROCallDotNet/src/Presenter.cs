/*
 * Holds a presenter's contact details as settable properties with no logic; PresenterAddress is a
 * nested Address that stays null until assigned, and RegisteredOnCore defaults to false.
 */
namespace CROCallDotNet
{
    #region Presenter Model
    public class Presenter
    {

        #region Private Variable
        #endregion

        #region Constructor
        #endregion

        #region Properties
        public bool RegisteredOnCore { get; set; }
        public string Name { get; set; }
        public Address PresenterAddress { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string CareOfName { get; set; }
        /// <summary>
        /// DXNumber and DXExchange are independent strings, and nothing checks that both are set
        /// together.
        /// </summary>
        public string DXNumber { get; set; }
        public string DXExchange { get; set; }
        public string Reference { get; set; }
        #endregion

        #region Private Methods
        #endregion

        #region Public Methods
        #endregion

    }
}
#endregion
