using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web;
using Newtonsoft.Json;

namespace MTDAuthorisation
{
    /// <summary>
    /// The HMRC environment whose credentials and address are used (RelateApplication.Init).
    /// </summary>
    public enum APIEnvironment
    {
        Sandbox = 0,
        Production = 1
    }
}

namespace EvteLin
{
    /// <summary>
    /// The OAuth side of the VAT calls: turns the pass code the user got when authorising the
    /// application into an access token (and refreshes it), and adds the fraud-prevention headers
    /// to each request. The service address comes from the EVTELIN_API_BASE_URL environment
    /// variable when it is set, else from the environment.
    /// </summary>
    public class MTDAuthorisation
    {
        public enum APIEnvironment
        {
            Sandbox = 0,
            Production = 1
        }

        #region fields
        private APIEnvironment _environment;
        private RelateApplication _relateApplication;
        private string _apiBaseURL;
        private string _apiVersion = "1.0";
        private string _passCode = "";
        private string _accessToken = "";
        private string _refreshToken = "";
        private DateTime _tokenExpiry = DateTime.MinValue;
        #endregion

        #region accessors
        public APIEnvironment Environment
        {
            get { return _environment; }
        }
        public RelateApplication relateApplication
        {
            get { return _relateApplication; }
        }
        public string APIBaseURL
        {
            get { return _apiBaseURL; }
        }
        public string APIVersion
        {
            get { return _apiVersion; }
            set { _apiVersion = value; }
        }
        /// <summary>
        /// The authorisation code the user copied after granting the application access.
        /// </summary>
        public string PassCode
        {
            get { return _passCode; }
            set { _passCode = value == null ? "" : value.Trim(); }
        }
        public string AccessToken
        {
            get { return _accessToken; }
        }
        #endregion

        public MTDAuthorisation(RelateApplication.RelateProducts product, APIEnvironment environment)
        {
            _environment = environment;
            _relateApplication = new RelateApplication(product, (global::MTDAuthorisation.APIEnvironment)(int)environment);
            _apiBaseURL = System.Environment.GetEnvironmentVariable("EVTELIN_API_BASE_URL");
            if (string.IsNullOrEmpty(_apiBaseURL))
                _apiBaseURL = environment == APIEnvironment.Sandbox ? "https://test-api.service.hmrc.gov.uk" : "https://api.service.hmrc.gov.uk";
        }

        /// <summary>
        /// Returns "OK" when a live access token is held or could be had from the pass code or the
        /// refresh token; otherwise the reason, which the VAT calls hand back in ExceptionMsg.
        /// </summary>
        public string CheckPassCode()
        {
            if (_accessToken != "" && DateTime.Now < _tokenExpiry)
                return "OK";
            if (_refreshToken != "")
                return RequestToken("grant_type=refresh_token&refresh_token=" + HttpUtility.UrlEncode(_refreshToken));
            if (_passCode == "")
                return "Pass code is missing. Authorise the application and enter the pass code.";
            return RequestToken("grant_type=authorization_code&code=" + HttpUtility.UrlEncode(_passCode)
                + "&redirect_uri=" + HttpUtility.UrlEncode(_relateApplication.RedirectUri));
        }

        private string RequestToken(string grant)
        {
            string body = grant + "&client_id=" + HttpUtility.UrlEncode(_relateApplication.ClientID)
                + "&client_secret=" + HttpUtility.UrlEncode(_relateApplication.ClientSecret);
            _accessToken = "";
            _refreshToken = "";
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var request = (HttpWebRequest)WebRequest.Create(_apiBaseURL + "/oauth/token");
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                    streamWriter.Write(body);
                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    dynamic token = JsonConvert.DeserializeObject(reader.ReadToEnd());
                    _accessToken = (string)token.access_token;
                    _refreshToken = (string)token.refresh_token ?? "";
                    _tokenExpiry = DateTime.Now.AddSeconds((double)(token.expires_in ?? 14400));
                    _passCode = "";
                    return "OK";
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                    return ex.Message;
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                    return ErrorResponse.GetErrorDetails(reader.ReadToEnd(), _relateApplication.IsWinApp);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Adds the fraud-prevention headers that describe this desktop client.
        /// </summary>
        public void AddAntiFraudHeaders(ref HttpWebRequest request)
        {
            List<string> localIPs = new List<string>();
            List<string> macs = new List<string>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = ni.GetPhysicalAddress().ToString();
                if (mac.Length == 12)
                    macs.Add(HttpUtility.UrlEncode(string.Join(":", new[] { mac.Substring(0, 2), mac.Substring(2, 2), mac.Substring(4, 2), mac.Substring(6, 2), mac.Substring(8, 2), mac.Substring(10, 2) })));
                foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        localIPs.Add(ip.Address.ToString());
            }
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
            request.Headers.Add("Gov-Client-Connection-Method", _relateApplication.IsWinApp ? "DESKTOP_APP_DIRECT" : "OTHER_DIRECT");
            request.Headers.Add("Gov-Client-Device-ID", System.Environment.MachineName);
            request.Headers.Add("Gov-Client-User-IDs", "os=" + HttpUtility.UrlEncode(System.Environment.UserName));
            request.Headers.Add("Gov-Client-Timezone", "UTC" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hh\\:mm"));
            request.Headers.Add("Gov-Client-Local-IPs", string.Join(",", localIPs));
            request.Headers.Add("Gov-Client-MAC-Addresses", string.Join(",", macs));
            request.Headers.Add("Gov-Client-User-Agent", "os-family=" + HttpUtility.UrlEncode(System.Environment.OSVersion.Platform.ToString())
                + "&os-version=" + HttpUtility.UrlEncode(System.Environment.OSVersion.Version.ToString()));
            request.Headers.Add("Gov-Vendor-Version", HttpUtility.UrlEncode(_relateApplication.ApplicationName ?? "") + "=" + typeof(MTDAuthorisation).Assembly.GetName().Version);
        }
    }
}
