/*
 * Sends a WriteToAzureDTO as a JSON POST to a caller-supplied endpoint and reports any failure as
 * text. PostToAzure serializes the DTO and hands the JSON to InvokeAPI, which builds the request,
 * writes the body, reads the reply and appends any exception message to the error string passed by
 * reference. The caller only sees that error string, and an empty result means no exception was
 * caught.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace DesktopLicensing
{
    /// <summary>
    /// Serialized with its C# property names, as no JsonProperty attributes are set; int and
    /// DateTime members are never null, so they are always written, zero values included.
    /// </summary>
    public class WriteToAzureDTO
    {
        public string PracticeName { get; set; }
        public string Email { get; set; }
        public string SerialNo { get; set; }
        public string ClientCode { get; set; }
        public string Product { get; set; }
        public string ComputerName { get; set; }
        public DateTime RenewalDate { get; set; }
        public int NumberofBookkeepingClients { get; set; }
        public int NumberofCreditUnionClients { get; set; }
        public int NumberofCharityClients { get; set; }
        public int CoreModulesUsers { get; set; }
        public int BookKeepingUsers { get; set; }
        public int FixedAssetRegisterUsers { get; set; }
        public int LoanRegisterUsers { get; set; }
        public int WorkingPaperUsers { get; set; }
        public int ICAIPackDatasets { get; set; }
        public int ContactManagement { get; set; }
        public int BillingManagementandFeesLedger { get; set; }
        public int JobProjectManagement { get; set; }
        public int MarketingandOpportunityManagement { get; set; }
        public int FinancialandNominalLedger { get; set; }
        public int PurchaseLedger { get; set; }
        public int MultiCurrency { get; set; }
        public int ClientAccounting { get; set; }
        public int DocumentManagement { get; set; }
        public int DeadlineManagement { get; set; }
        public int FundManagement { get; set; }
        public int NoOfUsers { get; set; }
        public int NoOfCompanies { get; set; }
        public int NoStaff { get; set; }
        public string ProductVersion { get; set; }
        public string LoginStatus { get; set; }
    }

    public class WriteToAzure
    {
        public String PostToAzure(WriteToAzureDTO writetoazuredto, String apiUrl, String securityToken)
        {
            String _ErrorMsg = "";
            // Serialize WriteToAzureDTO to JSON String
                var jsonSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,// Handles database outer join nulls
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    DateFormatString = "yyyy-MM-dd"               // converts to format Azure expects
                };
            // Null strings are left out of the JSON, and RenewalDate is written as year-month-day
            // only, so its time of day is dropped.
            string _JSON_data = JsonConvert.SerializeObject(writetoazuredto, jsonSettings);
                   
            // The response body that InvokeAPI returns is discarded here; only _ErrorMsg reaches
            // the caller, and it stays empty unless a catch block ran.
            InvokeAPI(_JSON_data,ref _ErrorMsg, apiUrl, securityToken);

            return _ErrorMsg;
        }

        #region Private Methods
        /// <summary>
        /// Both catch blocks build the same text: starting from an empty _ErrorMsg, a failure with
        /// message X leaves " On Calling API -  Exception :X" in _ErrorMsg, and the method returns
        /// "Exception :X".
        /// </summary>
        private string InvokeAPI(string JSON_data,ref string _ErrorMsg, String API_URL, String SecurityToken)
        {
            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(new Uri(API_URL));
            http.Method = "POST";
            http.ContentType = "application/json;charset=\"utf-8\"";
            http.Headers.Add("SOAPAction:" + API_URL);
            // Headers.Add splits each "name:value" string at the colon, so SecurityToken becomes
            // the value of the Ocp-Apim-Subscription-Key header.
            http.Headers.Add("Ocp-Apim-Subscription-Key:" + SecurityToken);
            http.UseDefaultCredentials = true;
            http.Accept = "application/json";
            // Five seconds, which HttpWebRequest applies to both GetRequestStream and GetResponse.
            http.Timeout = 5000;

            string responseContent = "";

            try
            {
                StringBuilder stbr = new StringBuilder();
                stbr.Append(JSON_data);

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stbr.ToString());
                // ContentLength has to be set before GetRequestStream opens the body stream, and
                // it counts UTF-8 bytes, not characters.
                http.ContentLength = bytes.Length;

                using (Stream newStream = http.GetRequestStream())
                {
                    newStream.Write(bytes, 0, bytes.Length);
                }

                try
                {
                    // A non-success HTTP status makes GetResponse throw a WebException, which
                    // lands in the inner catch below.
                    HttpWebResponse response1 = http.GetResponse() as HttpWebResponse;
                    StreamReader reader = new StreamReader(response1.GetResponseStream());
                    responseContent = reader.ReadToEnd();
                    reader.Close();
                    return responseContent;
                }
                catch (Exception ex)
                {
                    _ErrorMsg = _ErrorMsg + " On Calling API - ";
                    responseContent = "Exception :" + ex.Message;
                    _ErrorMsg = _ErrorMsg + " Exception :" + ex.Message;
                    return responseContent;
                }
            }
            catch (Exception ex)
            {
                _ErrorMsg = _ErrorMsg + " On Calling API - ";
                responseContent = "Exception :" + ex.Message;
                _ErrorMsg = _ErrorMsg + " Exception :" + ex.Message;
                return responseContent;
            }

        }
        #endregion
    }
}
