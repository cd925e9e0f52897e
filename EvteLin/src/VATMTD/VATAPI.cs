using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using EvteLin.HMRCConfigurations;
using Newtonsoft.Json;
using EvteLin.VATMTD;


namespace EvteLin.VATMTD
{
    /// <summary>
    /// This class is used for doing all the submission and data reterival releted to VAT Api.
    /// </summary>
    public class VATAPI
    {
        /// <summary>
        /// Holds the registration number passed to the constructor, trimmed of surrounding spaces
        /// as the checks there see it.
        /// </summary>
        string _VRN;

        /// <summary>
        /// Read-only access within the assembly. The value can only be set through the constructor.
        /// </summary>
        internal string VRN
        {
            get { return _VRN; }
        }

        MTDAuthorisation MTDAuth;

        /// <summary>
        /// Constructor takes object of MTDAuthorisation class and VAT Registration Number.
        /// </summary>
        /// <param name="authorisation">Provide object of MTDAuthorisation class</param>
        /// <param name="vrn">Provide VAT Registration Number</param>
        public VATAPI(MTDAuthorisation authorisation, string vrn)
        {
            long num;
            // Digits are checked before length. For example, "12345678A" fails the parse first,
            // and "12345678" parses but then fails the length rule.
            if (!long.TryParse(vrn.Trim(), out num))
            {
                throw new Exception("VAT Registration Number must be nine-digit number");
            }
            // The number must be exactly nine characters once surrounding spaces are removed.
            // "123456789" passes both checks.
            if (vrn.Trim().Length != 9)
            {
                throw new Exception("The length of VAT Registration Number must be 9.");
            }

            _VRN = vrn.Trim();
            this.MTDAuth = authorisation;
        }

       

        #region Create Report

        //https://api.service.hmrc.gov.uk/organisations/vat/{VRN}/obligations?from={from}&to={to}
        /// <summary>
        /// This method is used for obtaining the Obligation data as a JSON string. 
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <param name="status">Provide status of Obligation data. 'O' for Open, 'F' for Fulfilled. 
        /// It also can be blank for all the data</param>
        /// <returns>Returns Obligation data as a JSON string</returns>
        public string GetVATObligationJSON(DateTime from, DateTime to, ref string ExceptionMsg, string status = "")
        {            
            // Only "O", "F" or an empty string are accepted. An empty status leaves the status
            // parameter out of the query, so every obligation in the range comes back.
            if (status != "" && status != "O" && status != "F")
                throw new ArgumentException("Invalid status. Should be either 'O' or 'F' or blank.", "status");

            // Equal dates are allowed. Only a start after the end is rejected, and that happens
            // before any network call.
            if (from > to)
                throw new Exception("Invalid date range.");

            // CheckPassCode must report "OK" or an empty string before a request is built. Any
            // other text is left in ExceptionMsg and an empty string is returned, so callers read
            // ExceptionMsg to tell an auth failure from an empty result.
            ExceptionMsg = MTDAuth.CheckPassCode();
            if (ExceptionMsg != "OK" && ExceptionMsg != "") return "";

            string ResponseString = "";   

            // Dates are sent as yyyy-MM-dd with no time part. For example, 2 January 2017 becomes
            // from=2017-01-02.
            string URL = MTDAuth.APIBaseURL + "/organisations/vat/" + _VRN + "/obligations?" + "from=" + from.ToString("yyyy-MM-dd") + "&to=" + to.ToString("yyyy-MM-dd");
            if (status != "")
                URL = URL + "&status=" + status;

            // This sets the protocol for the whole process, and it must happen before the request
            // is created. The service only accepts TLS 1.2 connections.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(URL);
            // The API version goes into the media type. An APIVersion of "1.0" gives
            // application/vnd.hmrc.1.0+json.
            request.Accept = "application/vnd.hmrc." + MTDAuth.APIVersion + "+json";
            request.Headers.Add("Authorization", "Bearer " + MTDAuth.AccessToken);
            request.ContentType = "application/json";
            // The anti-fraud headers are added after the standard headers and before the request
            // is sent.
            MTDAuth.AddAntiFraudHeaders(ref request);

            if (MTDAuth.Environment == MTDAuthorisation.APIEnvironment.Sandbox)
            {
                // In the sandbox a fixed test scenario is requested, so the obligations returned
                // are canned data rather than real ones.
                request.Headers.Add("Gov-Test-Scenario", "QUARTERLY_TWO_MET");
            }

            try
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();
                // On success, ExceptionMsg becomes the status code name, such as "OK". Callers
                // compare it against "OK" and "" to decide whether to go on.
                ExceptionMsg = httpResponse.StatusCode.ToString();

                using (Stream dataStream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    ResponseString = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    httpResponse.Close();
                }
            }
            catch (WebException ex)
            {
                // A WebException with no response means the request never got an HTTP reply, for
                // example on a DNS or connection failure, so only the exception message is
                // available.
                if (ex.Response == null)
                {
                    ExceptionMsg = ex.Message;
                }
                else
                {
                    using (Stream dataStream = ex.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        // The server's error body is read first and then replaced by the text
                        // GetErrorDetails builds from it. The format depends on whether the
                        // application is a desktop one.
                        ExceptionMsg = reader.ReadToEnd();
                        ExceptionMsg = ErrorResponse.GetErrorDetails(ExceptionMsg, MTDAuth.relateApplication.IsWinApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message;
            }

            // On any failure this is still the empty string set above, and the error text is in
            // ExceptionMsg.
            return ResponseString;
        }

        /// <summary>
        /// This method is used for obtaining the Obligation data as a DataTable.
        /// This method calls GetVATObligationARREYOBJECT method first to obtain the Obligation data as a collection and then
        /// converts it into a DataTable.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <param name="status">Provide status of Obligation data. 'O' for Open, 'F' for Fulfilled. 
        /// It also can be blank for all the data</param>
        /// <returns>Obligation data as a DataTable</returns>
        public DataTable GetVATObligationDATATABLE(DateTime from, DateTime to, ref string ExceptionMsg, string status = "")
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Start");
            dt.Columns.Add("End");
            dt.Columns.Add("Due");
            dt.Columns.Add("Status");
            dt.Columns.Add("PeriodKey");
            dt.Columns.Add("Received");

            // On failure this list is empty, so the table still has its six columns but no rows.
            List<VATObligations> Obligations = GetVATObligationARREYOBJECT(from, to, ref ExceptionMsg, status);
            foreach (VATObligations Obligation in Obligations)
            {
                dt.Rows.Add(Obligation.start, Obligation.end, Obligation.due, Obligation.status, Obligation.periodKey,
                            Obligation.received == null ? "" : Obligation.received);

            }

            return dt;
        }

        /// <summary>
        /// This method is used for obtaining the Obligation data as a collection.
        /// This method calls GetVATObligationJSON, converts it into an object of VATObligations class using
        /// Microsoft.CSharp.RuntimeBinder.Binder.Convert class and returns the object ase a collection.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <param name="status">Provide status of Obligation data. 'O' for Open, 'F' for Fulfilled. 
        /// It also can be blank for all the data</param>
        /// <returns>Obligation data as a collection.</returns>
        public List<VATObligations> GetVATObligationARREYOBJECT(DateTime from, DateTime to, ref string ExceptionMsg, string status = "")
        {
            try
            {
                string json = GetVATObligationJSON(from, to, ref ExceptionMsg, status);
                // If the JSON call failed and returned "", deserializing gives null. Reading
                // obligations from null then throws, and the catch below turns that into an empty
                // list.
                dynamic jsonObject1 = Newtonsoft.Json.JsonConvert.DeserializeObject(json);

                return (List<VATObligations>)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonObject1.obligations.ToString(), typeof(List<VATObligations>));
            }
            catch
            {
                // Any parse or network error ends up as an empty list. The reason is only in
                // ExceptionMsg when the JSON call set it.
                return new List<VATObligations>();
            }
        }

        //https://api.service.hmrc.gov.uk/organisations/vat/{vrn}/returns
        /// <summary>
        /// This method is used for submitting the VAT return. It posts all the return data as a JSON string along with the 
        /// period key.
        /// </summary>
        /// <param name="VATDetails">Provide VAT return data</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Returns object of HMRCConfigurations.VATReturnResponse class. 
        /// The class objcets id HAL object which provides HATEOAS link for the success. </returns>
        public VATReturnResponse SubmitVATReturn(VATReturns VATDetails, ref string ExceptionMsg)
        {
            // The period key is checked before the passcode and before any network traffic. It
            // must be non-empty and exactly four characters.
            if (VATDetails.periodKey == "")
                throw new Exception("Provide period key.");

            if (VATDetails.periodKey.Length != 4)
                throw new Exception("Length of period key must be 4.");

            // This empty response is what callers get back whenever the passcode check or the
            // request fails.
            VATReturnResponse VATReturnResponse = new VATReturnResponse();

            ExceptionMsg = MTDAuth.CheckPassCode();
            if (ExceptionMsg != "OK" && ExceptionMsg != "") return VATReturnResponse;

            string URL = MTDAuth.APIBaseURL + "/organisations/vat/" + _VRN + "/returns";

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(URL);
            request.Accept = "application/vnd.hmrc." + MTDAuth.APIVersion + "+json";
            request.Headers.Add("Authorization", "Bearer " + MTDAuth.AccessToken);
            request.ContentType = "application/json";
            request.Method = "POST";
            MTDAuth.AddAntiFraudHeaders(ref request);

            // The serialized return becomes the POST body. It must be written before GetResponse,
            // because that call sends the request.
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(VATDetails);
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            try
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();
                ExceptionMsg = httpResponse.StatusCode.ToString();

                using (Stream dataStream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    string ResponseString = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    httpResponse.Close();

                    // Only a successful response replaces the empty object. Error bodies go to
                    // ExceptionMsg instead.
                    VATReturnResponse = (VATReturnResponse)Newtonsoft.Json.JsonConvert.DeserializeObject(ResponseString, typeof(VATReturnResponse));
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    ExceptionMsg = ex.Message;
                }
                else
                {
                    using (Stream dataStream = ex.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        ExceptionMsg = reader.ReadToEnd();
                        ExceptionMsg = ErrorResponse.GetErrorDetails(ExceptionMsg, MTDAuth.relateApplication.IsWinApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message;
            }

            return VATReturnResponse;
        }

        // https://api.service.hmrc.gov.uk/organisations/vat/{vrn}/returns/{periodKey}
        /// <summary>
        /// This method is used for obtaining the already submitted return as a JSON string.
        /// </summary>
        /// <param name="periodKey">Provide period key</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Returns already submitted return as a JSON string</returns>
        public string GetVATReturnJSON(string periodKey, ref string ExceptionMsg)
        {

            // The same four-character rule as for submission applies here, checked before the
            // passcode.
            if (periodKey == "")
                throw new Exception("Provide period key.");

            if (periodKey.Length != 4)
                throw new Exception("Length of period key must be 4.");

            string ResponseString = "";

            // The period key is URL-encoded so any reserved characters stay inside the path
            // segment.
            string URL = MTDAuth.APIBaseURL + "/organisations/vat/" + _VRN + "/returns/" + HttpUtility.UrlEncode(periodKey);

            ExceptionMsg = MTDAuth.CheckPassCode();
            if (ExceptionMsg != "OK" && ExceptionMsg != "") return "";

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(URL);
            request.Accept = "application/vnd.hmrc." + MTDAuth.APIVersion + "+json";
            request.Headers.Add("Authorization", "Bearer " + MTDAuth.AccessToken);
            request.ContentType = "application/json";
            MTDAuth.AddAntiFraudHeaders(ref request);

            try
            {
                var httpResponse = (HttpWebResponse)request.GetResponse();
                ExceptionMsg = httpResponse.StatusCode.ToString();

                using (Stream dataStream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    ResponseString = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    httpResponse.Close();
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    ExceptionMsg = ex.Message;
                }
                else
                {
                    using (Stream dataStream = ex.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        ExceptionMsg = reader.ReadToEnd();
                        ExceptionMsg = ErrorResponse.GetErrorDetails(ExceptionMsg, MTDAuth.relateApplication.IsWinApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message;
            }

            return ResponseString;
        }

        /// <summary>
        /// This method is used for obtaining the already submitted return as an object.
        /// The method obtains the return details as a string first using GetVATReturnJSON method and deserializes
        /// the string into a VATReturns object.
        /// </summary>
        /// <param name="periodKey">Provide period key</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Already submitted return as an object</returns>
        public VATReturns GetVATReturnOBJECT(string periodKey, ref string ExceptionMsg)
        {
            VATReturns VATDetails = new VATReturns();
            try
            {
                 // Errors from the JSON call are reported through ExceptionMsg. Exceptions raised
                 // while deserializing are swallowed.
                 string json = GetVATReturnJSON(periodKey, ref ExceptionMsg);
                 VATDetails = (VATReturns)Newtonsoft.Json.JsonConvert.DeserializeObject(json, typeof(VATReturns)) ?? VATDetails;
            }
            catch { }
            // If the request failed, json is empty and this is the empty VATReturns created above.
            return VATDetails;
        }


        #endregion

        #region View reports api



        /// <summary>
        ///  This method returns the user’s VAT liabilities(if any) as JSON within the specified date range.
        /// </summary>
        /// <param name="from">Enter from date</param>
        /// <param name="to">Enter to date </param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Returns the user’s VAT liabilities detail as a JSON</returns>
        public string GetVATLiabilitiesJSON(DateTime from, DateTime to, ref string ExceptionMsg )
        {
            // The range check happens before the passcode check, so a bad range throws even when
            // not authorised.
            if (from > to)
            {
                throw new Exception("Invalid date range.");
            }

            string ResponseString = "";

            ExceptionMsg = MTDAuth.CheckPassCode();
            if (ExceptionMsg != "OK" && ExceptionMsg != "") return "";

            string URL = MTDAuth.APIBaseURL + "/organisations/vat/" + _VRN + "/liabilities?" + "from=" + from.ToString("yyyy-MM-dd") + "&to=" + to.ToString("yyyy-MM-dd");

            var request = (HttpWebRequest)WebRequest.Create(URL);
            request.Accept = "application/vnd.hmrc." + MTDAuth.APIVersion + "+json";
            request.Headers.Add("Authorization", "Bearer " + MTDAuth.AccessToken);
            request.ContentType = "application/json";
            MTDAuth.AddAntiFraudHeaders(ref request);

            // In the sandbox the test scenario is chosen from the exact date range. 2017-01-02 to
            // 2017-02-02 asks for a single liability, 2017-04-05 to 2017-12-21 asks for several,
            // and any other range falls back to a single liability.
            if (MTDAuth.Environment == MTDAuthorisation.APIEnvironment.Sandbox)
            {
                if (from.ToString("yyyy-MM-dd") == "2017-01-02" && to.ToString("yyyy-MM-dd") == "2017-02-02")
                {
                    request.Headers.Add("Gov-Test-Scenario", "SINGLE_LIABILITY");
                }
                else if (from.ToString("yyyy-MM-dd") == "2017-04-05" && to.ToString("yyyy-MM-dd") == "2017-12-21")
                {
                    request.Headers.Add("Gov-Test-Scenario", "MULTIPLE_LIABILITIES");
                }
                else
                {
                    request.Headers.Add("Gov-Test-Scenario", "SINGLE_LIABILITY");
                }
            }

            try
            {
                // Here the protocol is set inside the try block, after the request object has been
                // created.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpResponse = (HttpWebResponse)request.GetResponse();
                ExceptionMsg = httpResponse.StatusCode.ToString();

                using (Stream dataStream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    ResponseString = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    httpResponse.Close();
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    ExceptionMsg = ex.Message;
                }
                else
                {
                    using (Stream dataStream = ex.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        ExceptionMsg = reader.ReadToEnd();
                        ExceptionMsg = ErrorResponse.GetErrorDetails(ExceptionMsg, MTDAuth.relateApplication.IsWinApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message;
            }

            return ResponseString;
        }

        /// <summary>
        /// This method is used for obtaining the VAT liabilities data as a collection.
        /// This method calls GetVATLiabilitiesJSON, converts it into an object of VATLiabilities class using
        /// Microsoft.CSharp.RuntimeBinder.Binder.Convert class and returns the object as a collection.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
         /// <returns>VAT liabilities data as a collection.</returns>
        public List<VATLiabilities> GetVATLiabilitiesARREYOBJECT(DateTime from, DateTime to, ref string ExceptionMsg)
        {
            try
            {
                string json = GetVATLiabilitiesJSON(from, to, ref ExceptionMsg);
                dynamic jsonObject1 = Newtonsoft.Json.JsonConvert.DeserializeObject(json);

                // An empty or failed response makes the liabilities lookup throw, which the catch
                // turns into an empty list.
                return (List<VATLiabilities>)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonObject1.liabilities.ToString(), typeof(List<VATLiabilities>));           
            }
            catch
            {
                return new List<VATLiabilities>();
            }
        }

        /// <summary>
        /// ////This method is used for obtaining the VAT Liabilities data as a DataTable.
        /// This method calls GetVATLiabilitiesARREYOBJECT method first to obtain the VAT Liabilities data as a collection 
        ///and then converts it into a DataTable.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>VAT Liabilities data as a DataTable </returns>
        public DataTable GetVATLiabilitiesDATATABLE(DateTime from, DateTime to, ref string ExceptionMsg)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("taxPeriodFrom");
            dt.Columns.Add("taxPeriodTo");
            dt.Columns.Add("type");
            dt.Columns.Add("originalAmount");
            dt.Columns.Add("outstandingAmount");
            dt.Columns.Add("due");

            List<VATLiabilities> Liabilities = GetVATLiabilitiesARREYOBJECT(from, to, ref ExceptionMsg);
            foreach (VATLiabilities Liability in Liabilities)
            {
                // Amounts are written as text with two decimals, so 1234.5 becomes "1234.50". The
                // taxPeriod dates are taken from the nested object.
                dt.Rows.Add(Liability.taxPeriod.from, Liability.taxPeriod.to, Liability.type, Liability.originalAmount.ToString("0.00"), Liability.outstandingAmount.ToString("0.00"), Liability.due);

            }

            return dt;
        }
        /// <summary>
        /// This method is used for obtaining the VAT Payments data as a JSON string.
        /// </summary>
        /// <param name="from">Enter from date</param>
        /// <param name="to">Enter to date</param>
        /// <param name="ExceptionMsg">variable to show any Exception message (if occurred)</param>
        /// <returns>Return the VAT Payments data as a JSON string</returns>
        public string GetVATPaymentsJSON(DateTime from, DateTime to, ref string ExceptionMsg )
        {
            if (from > to)
                throw new Exception("Invalid date range.");

            string ResponseString = "";

            ExceptionMsg = MTDAuth.CheckPassCode();
            if (ExceptionMsg != "OK" && ExceptionMsg != "") return "";

            string URL = MTDAuth.APIBaseURL + "/organisations/vat/" + _VRN + "/payments?" + "from=" + from.ToString("yyyy-MM-dd") + "&to=" + to.ToString("yyyy-MM-dd");

            var request = (HttpWebRequest)WebRequest.Create(URL);
            request.Accept = "application/vnd.hmrc." + MTDAuth.APIVersion + "+json";
            request.Headers.Add("Authorization", "Bearer " + MTDAuth.AccessToken);
            request.ContentType = "application/json";
            MTDAuth.AddAntiFraudHeaders(ref request);

            if (MTDAuth.Environment == MTDAuthorisation.APIEnvironment.Sandbox)
            {
                // The sandbox scenario depends on the exact range. 2017-01-02 to 2017-02-02 asks
                // for a single payment, 2017-02-27 to 2017-12-21 asks for several, and anything
                // else asks for a single payment.
                if (from.ToString("yyyy-MM-dd") == "2017-01-02" && to.ToString("yyyy-MM-dd") == "2017-02-02")
                {
                    request.Headers.Add("Gov-Test-Scenario", "SINGLE_PAYMENT");
                }
                else if (from.ToString("yyyy-MM-dd") == "2017-02-27" && to.ToString("yyyy-MM-dd") == "2017-12-21")
                {
                    request.Headers.Add("Gov-Test-Scenario", "MULTIPLE_PAYMENTS");
                }
                else
                {
                    request.Headers.Add("Gov-Test-Scenario", "SINGLE_PAYMENT");
                }
            }

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpResponse = (HttpWebResponse)request.GetResponse();
                ExceptionMsg = httpResponse.StatusCode.ToString();

                using (Stream dataStream = httpResponse.GetResponseStream())
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    ResponseString = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    httpResponse.Close();
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    ExceptionMsg = ex.Message;
                }
                else
                {
                    using (Stream dataStream = ex.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        ExceptionMsg = reader.ReadToEnd();
                        ExceptionMsg = ErrorResponse.GetErrorDetails(ExceptionMsg, MTDAuth.relateApplication.IsWinApp);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMsg = ex.Message;
            }

            return ResponseString;
        }

        /// <summary>
        /// This method is used for obtaining the Paymennt data as a collection.
        /// This method calls GetVATPaymentsJSON, converts it into an object of VATPayments class using
        /// Microsoft.CSharp.RuntimeBinder.Binder.Convert class and returns the object as a collection.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Payment data as a collection.</returns>
        public List<VATPayments> GetVATPaymentsARREYOBJECT(DateTime from, DateTime to, ref string ExceptionMsg)
        {
            try
            {
                string json = GetVATPaymentsJSON(from, to, ref ExceptionMsg);
                dynamic jsonObject1 = Newtonsoft.Json.JsonConvert.DeserializeObject(json);

                // The payments array is taken from the top-level object. Any failure gives an
                // empty list.
                return (List<VATPayments>)Newtonsoft.Json.JsonConvert.DeserializeObject(jsonObject1.payments.ToString(), typeof(List<VATPayments>));            
            }
            catch
            {
                return new List<VATPayments>();
            }
        }

        /// <summary>
        /// This method is used for obtaining the VAT Payments data as a DataTable.
        /// This method calls GetVATPaymentsARREYOBJECT method first to obtain the VAT Payments data as a collection and then
        /// converts it into a DataTable.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>VAT Payments data as a DataTable</returns>
        public DataTable GetVATPaymentsDATATABLE(DateTime from, DateTime to, ref string ExceptionMsg)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("amount");
            dt.Columns.Add("received");

            List<VATPayments> Payments = GetVATPaymentsARREYOBJECT(from, to, ref ExceptionMsg);
            foreach (VATPayments Payment in Payments)
            {
                // Each row holds the amount as two-decimal text, for example 250 becomes "250.00",
                // along with the received date as returned.
                dt.Rows.Add(Payment.amount.ToString("0.00"), Payment.received);

            }

            return dt;
        }

        /// <summary>
        /// This method is used for obtaining all the information related to a return in one place.
        /// This method calls GetVATObligationARREYOBJECT and GetVATLiabilitiesARREYOBJECT methods first 
        /// to obtain the obligation and liabilities data as a collection and then Cpmbines theose two collections to generate 
        /// a DataTable.
        /// </summary>
        /// <param name="from">Start time</param>
        /// <param name="to">End Time</param>
        /// <param name="ExceptionMsg">Show (if occurred) Exception message into this variable</param>
        /// <returns>Returns all the information related to a return in a DataTable.</returns>
        public DataTable GetAllVATReturns(DateTime from, DateTime to, ref string ExceptionMsg)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("StartDate");
            dt.Columns.Add("EndDate");
            dt.Columns.Add("DueDate");
            dt.Columns.Add("DateReceived");
            dt.Columns.Add("OriginalAmount");
            dt.Columns.Add("OutstandingAmount");
            dt.Columns.Add("ReturnStatus");
            dt.Columns.Add("periodKey");

            // Obligations drive the rows. Every row in the result matches one obligation, and
            // liabilities only add amounts to them.
            List<VATObligations> Obligations = GetVATObligationARREYOBJECT(from, to, ref ExceptionMsg);
            // Liabilities are fetched only if the obligations call ended with "OK" or "".
            // Otherwise the table comes back with columns but no rows, and the error stays in
            // ExceptionMsg.
            if (ExceptionMsg == "OK" || ExceptionMsg == "")
            {
                // Liability errors go into a separate variable that is not reported. A failed
                // liabilities call just leaves the amount columns filled from a fresh
                // VATLiabilities.
                string Exmsg = "";
                List<VATLiabilities> Liabilities = GetVATLiabilitiesARREYOBJECT(from, to, ref Exmsg);
                VATLiabilities Liability;
                foreach (VATObligations Obligation in Obligations)
                {
                    // This is reset for each obligation so that a match from an earlier row is
                    // never carried over.
                    Liability = new VATLiabilities();
                    foreach (VATLiabilities L in Liabilities)
                    {
                        // A liability belongs to an obligation only when both period bounds match
                        // exactly. The first match is used and any later duplicates are ignored.
                        if (L.taxPeriod.from == Obligation.start && L.taxPeriod.to == Obligation.end)
                        {
                            Liability = L;
                            break;
                        }
                    }
                                     
                    // Column order must match the columns added above: dates, received, amounts,
                    // status, then period key.
                    dt.Rows.Add(Obligation.start, 
                                Obligation.end, 
                                Obligation.due, 
                                Obligation.received, 
                                Liability.originalAmount.ToString("0.00"), 
                                Liability.outstandingAmount.ToString("0.00"), 
                                Obligation.status, 
                                Obligation.periodKey);

                }
            }
            return dt;
        }
        #endregion
    }
}
