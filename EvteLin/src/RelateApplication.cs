using MTDAuthorisation;

namespace EvteLin
{
    public class RelateApplication
    {
        public enum RelateProducts
        {
            RAP = 1,
            DRIVE=2,
            SurfAccounts=3
        };
        /// <summary>
        /// Stays at its default of zero, which matches no listed product, unless the product
        /// constructor sets it.
        /// </summary>
        private RelateProducts _currentProduct;

        #region fixed ids
        private string _applicationName;
        private string _clientID;
        private string _clientSecret;
        private string _serverToken;

        private bool _IsWinApp;       
        private string _redirectUri = "";

        #endregion

        #region accessors
        public RelateProducts CurrentProduct
        {
            get { return _currentProduct; }
        }
        public string ApplicationName
        {
            get { return _applicationName; }
        }

        /// <summary>
        /// Gets or set the ID of this application, required to recieve authentication when making calls to the a MTD web service.
        /// </summary>
        public string ClientID
        {
            get { return _clientID; }
            set { _clientID = value; }
        }
        /// <summary>
        /// Gets or set the ID of the secret key of this application, required to recieve authentication when making calls to the a MTD web service.
        /// </summary>
        public string ClientSecret
        {
            get { return _clientSecret; }
            set { _clientSecret = value; }
        }
        /// <summary>
        /// Gets or set the the server token of this application, required to recieve authentication when making calls to the a MTD web service.
        /// </summary>
        public string ServerToken
        {
            get { return _serverToken; }
            set { _serverToken = value; }
        }
        /// <summary>
        /// Gets or set the the URI that should be redirected to once HMRC has processed authentication requests 
        /// </summary>
        public string RedirectUri
        {
            get { return _redirectUri; }
            set { _redirectUri = value; }
        }

        /// <summary>
        /// RAP, DRIVE and instances constructed with the desktop flag count as desktop apps.
        /// Otherwise SurfAccounts and any unlisted value give false.
        /// </summary>
        public bool IsWinApp
        {
            get
            {
                if (_IsWinApp || CurrentProduct == RelateProducts.RAP || CurrentProduct == RelateProducts.DRIVE)
                    return true;
                else if (CurrentProduct == RelateProducts.SurfAccounts)
                    return false;
                return false;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// creastes and initialises a new instance of this class
        /// </summary>
        public RelateApplication() { }
        /// <summary>
        /// creastes and initialises a new instance of this class
        /// </summary>
        /// <param name="clientID">The client ID of the application calling the HMRC web service</param>
        /// <param name="ClientSecreat">teh client secret of the application calling the HMRC web service</param>
        /// <param name="serverToken">teh server token of the application calling the HMRC web service</param>
        public RelateApplication(string clientID, string ClientSecreat, string serverToken, bool isWinApp)
        {
            _IsWinApp = isWinApp;
            Init(clientID, ClientSecreat, serverToken);
        }
        /// <summary>
        /// creastes and initialises a new instance of this class
        /// </summary>
        /// <param name="Product">The product calling the HMRC web service</param>
        /// <param name="env">The HMRC environment whose credentials are used</param>
        public RelateApplication(RelateProducts Product, APIEnvironment env)
        {
            // Must be set before Init, because Init reads IsWinApp, which is derived from the
            // product.
            _currentProduct = Product;
            Init(env);
            _IsWinApp = false;
        }
        #endregion

        /// <summary>
        /// Fills the name and credentials for the current product. Any environment other than
        /// Sandbox gets the production set. A product outside the list leaves the fields unchanged.
        /// </summary>
        public void Init(APIEnvironment env)
        {
            if (IsWinApp)
            {
                // This is the OAuth out-of-band redirect for installed apps: the authorisation
                // code is shown to the user instead of being sent to a web address. Other products
                // keep whatever RedirectUri already holds.
                _redirectUri = "urn:ietf:wg:oauth:2.0:oob";                
            }


            if (env == APIEnvironment.Sandbox)
            {
                //sanbox
                if (_currentProduct == RelateProducts.RAP)
                {
                    // RAP uses the same application name in both environments; only the
                    // credentials differ.
                    _applicationName = "Brightfield Accounts Production";
                    _clientID = "<sandbox-rap-client-id>";
                    _clientSecret = "<sandbox-rap-client-secret>";
                    _serverToken = "<sandbox-rap-server-token>";
                }
                else if (_currentProduct == RelateProducts.DRIVE)
                {
                    _applicationName = "DRIVE";
                    _clientID = "<sandbox-drive-client-id>";
                    _clientSecret = "<sandbox-drive-client-secret>";
                    _serverToken = "<sandbox-drive-server-token>";
                }
                else if (_currentProduct == RelateProducts.SurfAccounts)
                {
                    _applicationName = "Surf Accounts";
                    _clientID = "<sandbox-surfaccounts-client-id>";
                    _clientSecret = "<sandbox-surfaccounts-client-secret>";
                    _serverToken = "<sandbox-surfaccounts-server-token>";
                }
            }
            else
            {
                //producion
                if (_currentProduct == RelateProducts.RAP)
                {
                    _applicationName = "Brightfield Accounts Production";
                    _clientID = "<production-rap-client-id>";
                    _clientSecret = "<production-rap-client-secret>";
                    _serverToken = "<production-rap-server-token>";
                }
                else if (_currentProduct == RelateProducts.DRIVE)
                {
                    _applicationName = "Brightfield DRIVE CRM";
                    _clientID = "<production-drive-client-id>";
                    _clientSecret = "<production-drive-client-secret>";
                    _serverToken = "<production-drive-server-token>";
                }
               
                else if (_currentProduct == RelateProducts.SurfAccounts)
                {
                    _applicationName = "Surf Accounts";
                    _clientID = "<production-surfaccounts-client-id>";
                    _clientSecret = "<production-surfaccounts-client-secret>";
                    _serverToken = "<production-surfaccounts-server-token>";
                }
            }
        }


        /// <summary>
        /// Replaces all three credentials with the given values. The application name and product
        /// are left as they are.
        /// </summary>
        public void Init(string clientID, string ClientSecreat, string serverToken)
        {
            // Same desktop redirect rule as the environment overload, decided by the current
            // product or the desktop flag.
            if (IsWinApp)
            {
                _redirectUri = "urn:ietf:wg:oauth:2.0:oob";
            }

            _clientID = clientID;
            _clientSecret = ClientSecreat;
            _serverToken = serverToken;
        }

    }
}
