/*
 * Sends a product registration to a web API and returns the outcome either as JSON text or as an
 * XML document. Both public entry points check the endpoint and the security token, confirm that
 * the input document reloads as XML, map its DocumentElement/Registration children into a
 * CommonRegistration through CreateJSON_Body, POST that JSON with InvokeAPI, and turn the reply
 * into the caller's format. Failures while building and sending are reported rather than thrown:
 * the helpers append text containing "Exception" to a shared ref string, and the callers test for
 * that word and answer with error code 3. The JSON entry point returns the server's reply
 * reformatted, while the XML entry point picks message, errorCode and renewalDate out of it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using System.Globalization;
namespace IxbeRa
{
	/// <summary>
	/// Has no fields; each call works only from its arguments and locals.
	/// </summary>
	public class OnlineRegistration
	{
        /// <summary>
        /// Returns JSON text. A guard failure, an XML failure or a build or transport failure gives
        /// a serialized RegistrationResponse such as {"message":"Security Token is
        /// missing","errorCode":3}, with renewalDate left out because it is null. A successful call
        /// returns the server's own reply as reformatted by ProcessResponseJSON, not a
        /// RegistrationResponse.
        /// </summary>
        public string CheckRegStatusReturnJSON(XmlDocument _RegXMLDoc, string API_URL, string SecurityToken)
        {
            Int32 _ErrorCode = -1;
            string _ErrorMsg = "";
            string JSONResponse = string.Empty;
            string xmlResponse = string.Empty;
            RegistrationResponse objRes = new RegistrationResponse();
            JsonSerializerSettings settingDate;

            // NullValueHandling.Ignore is what drops the null renewalDate from error replies; the
            // date format has no effect here because no date is ever set on them.
            settingDate = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
            };
            settingDate.DateFormatString = "yyyy-MM-dd";
            // Null and empty are checked separately, first for the endpoint and then for the
            // token, so when both are missing the endpoint error is the one reported.
            if (API_URL == null)
            {
                _ErrorCode = 3;
                _ErrorMsg = "API End point is missing";
                objRes.message = _ErrorMsg;
                objRes.errorCode = _ErrorCode;
                return JsonConvert.SerializeObject(objRes, settingDate);
            }
            if (API_URL.Length <= 0)
            {
                _ErrorCode = 3;
                _ErrorMsg = "API End point is missing";
                objRes.message = _ErrorMsg;
                objRes.errorCode = _ErrorCode;
                return JsonConvert.SerializeObject(objRes, settingDate);
            }
            if (SecurityToken == null)
            {
                _ErrorCode = 3;
                _ErrorMsg = "Security Token is missing";
                objRes.message = _ErrorMsg;
                objRes.errorCode = _ErrorCode;
                return JsonConvert.SerializeObject(objRes, settingDate);
            }
            if (SecurityToken.Length <= 0)
            {
                _ErrorCode = 3;
                _ErrorMsg = "Security Token is missing";
                objRes.message = _ErrorMsg;
                objRes.errorCode = _ErrorCode;
                return JsonConvert.SerializeObject(objRes, settingDate);
            }
            // Reloading OuterXml catches a document with no content: an empty XmlDocument has an
            // empty OuterXml, LoadXml rejects it, and the reply is "Invalid XML Document".
            if (IsValidXML(_RegXMLDoc.OuterXml) == true)
            {
                string _JSONBuild = CreateJSON_Body(_RegXMLDoc, ref _ErrorMsg);
                // CreateJSON_Body reports failure only through _ErrorMsg. Its text contains
                // "Exception", e.g. " On Creating JSON - Exception : Serial No. is missing.", and
                // that text becomes the message sent back.
                if (_ErrorMsg.IndexOf("Exception") >= 0)
                {
                    _ErrorCode = 3;
                    objRes.message = _ErrorMsg;
                    objRes.errorCode = _ErrorCode;
                    return JsonConvert.SerializeObject(objRes, settingDate);
                }
                // Reached only with a JSON body that passed the required-field checks; a transport
                // or HTTP failure again shows up as "Exception" in _ErrorMsg.
                JSONResponse = InvokeAPI(_JSONBuild, ref _ErrorMsg, API_URL, SecurityToken);
                if (_ErrorMsg.IndexOf("Exception") >= 0)
                {
                    _ErrorCode = 3;
                    objRes.message = _ErrorMsg;
                    objRes.errorCode = _ErrorCode;
                    return JsonConvert.SerializeObject(objRes, settingDate);
                }
                _ErrorMsg = "";
                // The reply is passed through as JSON, so any fields the server adds reach the
                // caller unchanged.
                return ProcessResponseJSON(JSONResponse);
            }
            else
            {
                _ErrorMsg = "Invalid XML Document\n";
                _ErrorCode = 3;
                objRes.message = _ErrorMsg;
                objRes.errorCode = _ErrorCode;
                return JsonConvert.SerializeObject(objRes, settingDate);
            }
        }
        /// <summary>
        /// Uses the same checks in the same order as CheckRegStatusReturnJSON, but every outcome,
        /// errors included, is returned as a &lt;Response&gt; document built by CretaeResponseXML.
        /// </summary>
        public XmlDocument CheckRegStatusReturnXML(XmlDocument _RegXMLDoc, string API_URL, string SecurityToken)
		{
			Int32 _ErrorCode = -1;
			string _ErrorMsg = "";
			string JSONResponse = string.Empty;
			string xmlResponse = string.Empty;
			RegistrationResponse objRes = new RegistrationResponse();
			XmlDocument _RtnXMLDocument = new XmlDocument();
            JsonSerializerSettings settingDate;

            settingDate = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
            };
            settingDate.DateFormatString = "yyyy-MM-dd";
            if (API_URL == null)
			{
				_ErrorCode = 3;
				_ErrorMsg = "API End point is missing";
				objRes.message = _ErrorMsg;
				objRes.errorCode = _ErrorCode;
				return CretaeResponseXML(objRes);
			}
			if (API_URL.Length <= 0)
			{
				_ErrorCode = 3;
				_ErrorMsg = "API End point is missing";
				objRes.message = _ErrorMsg;
				objRes.errorCode = _ErrorCode;
				return CretaeResponseXML(objRes);
			}
			if (SecurityToken == null)
			{
				_ErrorCode = 3;
				_ErrorMsg = "Security Token is missing";
				objRes.message = _ErrorMsg;
				objRes.errorCode = _ErrorCode;
				return CretaeResponseXML(objRes);
			}
			if (SecurityToken.Length <= 0)
			{
				_ErrorCode = 3;
				_ErrorMsg = "Security Token is missing";
				objRes.message = _ErrorMsg;
				objRes.errorCode = _ErrorCode;
				return CretaeResponseXML(objRes);
			}
			if (IsValidXML(_RegXMLDoc.OuterXml) == true)
			{
				string _JSONBuild = CreateJSON_Body(_RegXMLDoc, ref _ErrorMsg);
				if (_ErrorMsg.IndexOf("Exception") >= 0)
				{
					_ErrorCode = 3;
					objRes.message = _ErrorMsg;
					objRes.errorCode = _ErrorCode;
					return CretaeResponseXML(objRes);
				}
				JSONResponse = InvokeAPI(_JSONBuild, ref _ErrorMsg, API_URL, SecurityToken);
				if (_ErrorMsg.IndexOf("Exception") >= 0)
				{
					_ErrorCode = 3;
					objRes.message = _ErrorMsg;
					objRes.errorCode = _ErrorCode;
					return CretaeResponseXML(objRes);
				}
				_ErrorMsg = "";
				// Unlike the JSON path, the reply is reduced to message, errorCode and renewalDate
				// and all other fields are dropped. A reply that cannot be parsed becomes
				// errorCode 3 with the parser's error text.
				objRes = ProcessResponse(JSONResponse);
				return CretaeResponseXML(objRes);
			}
			else
			{
				_ErrorMsg = "Invalid XML Document\n";
				_ErrorCode = 3;
				objRes.message = _ErrorMsg;
				objRes.errorCode = _ErrorCode;
				return CretaeResponseXML(objRes);
			}
		}
        /// <summary>
        /// Round-trips the text through a fresh XmlDocument. Any exception from LoadXml means
        /// invalid, and nothing from the load is kept.
        /// </summary>
        private bool IsValidXML(string xmlContent)
        {
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                xmlDoc.LoadXml(xmlContent);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps elements onto a CommonRegistration, checks the required fields and serializes with
        /// yyyy-MM-dd dates. Any exception, including the required-field ones thrown here, is
        /// caught and appended to _ErrorMsg, and the empty string is returned.
        /// </summary>
        private string CreateJSON_Body(XmlDocument _RegXMLDoc, ref string _ErrorMsg)
        {

            string _JSONBody = string.Empty;
            CommonRegistration tb_Reg = new CommonRegistration();

            try
            {
                // Only the path DocumentElement > Registration > field is read, with names
                // compared case-insensitively through ToUpper; elements anywhere else are ignored.
                // If several Registration elements appear, later values overwrite earlier ones.
                foreach (XmlNode xNode_documentElement in _RegXMLDoc.ChildNodes)
                {
                    if (xNode_documentElement.LocalName.ToUpper() == "DOCUMENTELEMENT")
                    {
                        foreach (XmlNode xNode_Registration in xNode_documentElement.ChildNodes)
                        {
                            if (xNode_Registration.LocalName.ToUpper() == "REGISTRATION")
                            {
                                foreach (XmlNode i in xNode_Registration.ChildNodes)
                                {
                                    // Unknown names fall to default and are ignored. Text fields
                                    // are trimmed. Counts go through SetIntegerValue, so " 5 "
                                    // gives 5, and an empty element gives 0 rather than leaving
                                    // the count null.
                                    switch (i.LocalName.ToUpper())
                                    {
                                        case "PRACTICENAME":
                                            tb_Reg.practiceName = i.InnerText.Trim();
                                            break;
                                        case "EMAIL":
                                            tb_Reg.email = i.InnerText.Trim();
                                            break;

                                        case "SERIALNUMBER":
                                            tb_Reg.SerialNo = i.InnerText.Trim();
                                            break;

                                        case "PRACTICECODE":
                                            tb_Reg.clientCode = i.InnerText.Trim();
                                            break;


                                        case "PRODUCT":
                                            tb_Reg.product=i.InnerText.Trim();
                                            break;

                                        case "COMPUTERNAME":
                                            tb_Reg.computerName=i.InnerText.Trim();
                                            break;
                                        case "RENEWALDATE":
                                            // An empty or unparseable date becomes 0001-01-01
                                            // through SetDateTimeValue, and the renewal-date check
                                            // below rejects that value.
                                            tb_Reg.renewalDate=SetDateTimeValue(i.InnerText.Trim());
                                            break;


                                        case "NUMBERBOOKKEEPINGCLIENTS":
                                            tb_Reg.numberofBookkeepingClients= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NUMBERCREDITUNIONCLIENTS":
                                            tb_Reg.numberofCreditUnionClients= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NUMBERCHARITYCLIENTS":
                                            tb_Reg.numberofCharityClients= SetIntegerValue(i.InnerText.Trim());
                                            break;

                                        case "COREMODULESUSERS":
                                            tb_Reg.coreModulesUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "BOOKKEEPINGUSERS":
                                            tb_Reg.bookKeepingUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "FIXEDASSETREGISTERUSERS":
                                            tb_Reg.fixedAssetRegisterUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "LOANREGISTERUSERS":
                                            tb_Reg.loanRegisterUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "WORKINGPAPERUSERS":
                                            tb_Reg.workingPaperUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "ICAIPACKDATASETS":
                                            tb_Reg.icaiPackDatasets= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "CONTACTUSER":
                                            tb_Reg.contactManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "BILLINGUSER":
                                            tb_Reg.billingManagementandFeesLedger= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "PROJECTUSER":
                                            tb_Reg.jobProjectManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "MARKETINGUSER":
                                            tb_Reg.marketingandOpportunityManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "FINANCIALUSER":
                                            tb_Reg.financialandNominalLedger=SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "PURCHASEUSER":
                                            tb_Reg.purchaseLedger= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "MULTICURRENCYUSER":
                                            tb_Reg.multicurrency= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "CLIENTACCUSER":
                                            tb_Reg.clientAccounting= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "DOCMANAGEMENTUSER":
                                            tb_Reg.documentManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "DEADLINEMANAGEMENTUSER":
                                            tb_Reg.deadlineManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "FUNDMANAGEMENTUSER":
                                            tb_Reg.fundManagement= SetIntegerValue(i.InnerText.Trim());
                                            break;

                                        // Two element names feed noOfUsers, and two feed noStaff
                                        // below; whichever appears later in the Registration
                                        // element wins.
                                        case "NUMBERUSERS":
                                            tb_Reg.noOfUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NOUSERS":
                                            tb_Reg.noOfUsers= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NUMBERCLIENTS":
                                            tb_Reg.noOfCompanies= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NUMBERSTAFF":
                                            tb_Reg.noStaff= SetIntegerValue(i.InnerText.Trim());
                                            break;
                                        case "NOSTAFFS":
                                            tb_Reg.noStaff= SetIntegerValue(i.InnerText.Trim());
                                            break;

                                        case "PRODUCTVERSION":
                                            tb_Reg.productVersion = i.InnerText.Trim();
                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }
                        }

                    }
                }
                // SerialNumber, Product and ComputerName must be present and non-empty after
                // trimming. They are checked in that order, so only the first one missing is
                // reported.
                if (tb_Reg.SerialNo == null)
                {
                    throw new Exception("Serial No. is missing.");
                }
                if (tb_Reg.SerialNo.Length <= 0)
                {
                    throw new Exception("Serial No. is missing.");
                }
                if (tb_Reg.product == null)
                {
                    throw new Exception("Product name is missing.");
                }
                if (tb_Reg.product.Length <= 0)
                {
                    throw new Exception("Product name is missing.");
                }
                if (tb_Reg.computerName == null)
                {
                    throw new Exception("Computer name is missing.");
                }
                if (tb_Reg.computerName.Length <= 0)
                {
                    throw new Exception("Computer name is missing.");
                }

                // A missing RenewalDate leaves the default DateTime of 0001-01-01, and a bad one
                // is mapped to the same value, so both are rejected here.
                if (SetDateTimeValue(tb_Reg.renewalDate) == Convert.ToDateTime(new DateTime(1, 1, 1)))
                {
                    throw new Exception("Renewal Date is missing.");
                }



                // Nullable counts that were never set are omitted, and renewalDate is written as
                // yyyy-MM-dd, e.g. "2025-03-31".
                JsonSerializerSettings settingDate;
                settingDate = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                };
                settingDate.DateFormatString = "yyyy-MM-dd";


                _JSONBody = JsonConvert.SerializeObject(tb_Reg, settingDate);
            }
            catch (Exception ex2)
            {
                // Any text already in the message is kept, and the word Exception is the signal
                // that both callers look for.
                _ErrorMsg = _ErrorMsg + " On Creating JSON - ";
                _ErrorMsg = _ErrorMsg + "Exception : " + ex2.Message;
            }
            return _JSONBody;

        }
        /// <summary>
        /// POSTs the JSON and returns the response body as text. On failure it returns "Exception
        /// :" plus the error, and appends the same error, prefixed with " On Calling API - ", to
        /// _ErrorMsg.
        /// </summary>
        private string InvokeAPI(string JSON_data, ref string _ErrorMsg, string API_URL, string SecurityToken)
        {
            string url = API_URL;


            // The Uri is built before the try, so a URL that is not an absolute URI throws to the
            // caller instead of being recorded in _ErrorMsg.
            HttpWebRequest webReq = WebRequest.Create(new Uri(url)) as HttpWebRequest;
            webReq.Method = "POST";

            webReq.ContentType = "application/json;charset=\"utf-8\"";

            // Headers.Add with a single "name:value" string splits it at the colon; the security
            // token is sent in the Ocp-Apim-Subscription-Key header.
            webReq.Headers.Add("SOAPAction:" + url);
            webReq.Headers.Add("Ocp-Apim-Subscription-Key:" + SecurityToken);

            webReq.UseDefaultCredentials = true;
            webReq.Accept = "application/json";
            // Timeout is in milliseconds, so the request fails after 5 seconds without a response.
            webReq.Timeout = 5000;
            string result = "";

            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(JSON_data);


                // ContentLength must be the byte count, not the character count: é is one
                // character but two UTF-8 bytes.
                Byte[] byteArray = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                webReq.ContentLength = byteArray.LongLength;

                using (Stream stream = webReq.GetRequestStream())
                {
                    stream.Write(byteArray, 0, byteArray.Length);
                }
                try
                {
                    // GetResponse throws a WebException for HTTP error statuses, so a 4xx or 5xx
                    // reply is reported through the catch below rather than returned as text.
                    using (HttpWebResponse webResponse = webReq.GetResponse() as HttpWebResponse)
                    {
                        StreamReader httpResponseStreamReader = new StreamReader(webResponse.GetResponseStream());

                        result = httpResponseStreamReader.ReadToEnd();
                        httpResponseStreamReader.Close();
                    }
                }
                catch (Exception ex2)
                {
                    _ErrorMsg = _ErrorMsg + " On Calling API - ";
                    result = "Exception :" + ex2.Message;
                    _ErrorMsg = _ErrorMsg + " Exception :" + ex2.Message;
                }
            }
            catch (Exception ex)
            {
                _ErrorMsg = _ErrorMsg + " On Calling API - ";
                result = "Exception :" + ex.Message;
                _ErrorMsg = _ErrorMsg + " Exception :" + ex.Message;
            }

            return result;



        }
        /// <summary>
        /// Re-serializes the reply to text and scans it token by token. Path is the property path,
        /// so only the top-level message, renewalDate and errorCode match, case-insensitively, and
        /// a nested data.message is ignored. Fields that are absent keep their defaults: message
        /// null, errorCode 0, renewalDate null.
        /// </summary>
        private RegistrationResponse ProcessResponse(string _JSONParam)
        {
            RegistrationResponse objRes = new RegistrationResponse();
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.StringEscapeHandling = StringEscapeHandling.Default;

                var msg = JsonConvert.DeserializeObject(_JSONParam.ToString(), settings).ToString();
                StringReader strReader = new StringReader(msg);

                JsonTextReader jsonRdr = new JsonTextReader(strReader);

                while (jsonRdr.Read())
                {
                    if (jsonRdr.Value != null)
                    {

                        var v = jsonRdr.TokenType;
                        switch (jsonRdr.TokenType)
                        {
                            case JsonToken.String:
                                if (jsonRdr.Path.ToUpper() == "MESSAGE")
                                {
                                    objRes.message = jsonRdr.Value.ToString();
                                }
                                if (jsonRdr.Path.ToUpper() == "RENEWALDATE")
                                {
                                    objRes.renewalDate =SetDateTimeValue(jsonRdr.Value);
                                }

                                break;
                            // Json.NET reads integers as Int64, and SetIntegerValue converts them,
                            // so 3 gives 3 while a value beyond the int range gives 0.
                            case JsonToken.Integer:
                                if (jsonRdr.Path.ToUpper() == "ERRORCODE")
                                {
                                    objRes.errorCode = SetIntegerValue(jsonRdr.Value);
                                }
                                break;
                            default:
                                break;
                        }
                    }



                }
            }
            catch (Exception ex)
            {
                // Replies that are not JSON land here as errorCode 3 with the parser's message.
                objRes.errorCode = 3;
                objRes.message = ex.Message;
            }
            return objRes;
        }
        /// <summary>
        /// Parsing without a target type and then calling ToString reformats the reply as indented
        /// JSON. If parsing fails, or yields nothing as it does for empty text, the raw text is
        /// returned unchanged.
        /// </summary>
        private string ProcessResponseJSON(string _JSONParam)
        {
            string _PrettyJSON;
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.StringEscapeHandling = StringEscapeHandling.Default;
                _PrettyJSON = JsonConvert.DeserializeObject(_JSONParam.ToString(), settings).ToString();
            }
            catch(Exception)
            {
                _PrettyJSON = _JSONParam;
            }
            return _PrettyJSON;
        }

        /// <summary>
        /// Never throws; any conversion failure returns 0. For example, "12" gives 12, while "12.5"
        /// or "" give 0. Strings are parsed with the current culture.
        /// </summary>
        private static int SetIntegerValue(object Val)
        {
            int _val = 0;
            try
            {
                _val = Convert.ToInt32(Val);
            }
            catch
            {

            }

            return _val;
        }
        /// <summary>
        /// Returns 0001-01-01 when conversion fails, and callers treat that date as the marker for
        /// a missing date. Text is parsed with the current culture, so "03/04/2025" can mean March
        /// or April depending on the machine's settings.
        /// </summary>
        private DateTime SetDateTimeValue(object Val)
        {
            DateTime _val = Convert.ToDateTime(new DateTime(1, 1, 1));
            try
            {
                _val = Convert.ToDateTime(Val);
            }
            catch
            {

            }

            return _val;
        }
        private DateTime SetDateTimeValueFormat(object Val)
        {
            DateTime _val = Convert.ToDateTime(new DateTime(1, 1, 1));
            try
            {

                IFormatProvider _culture;
                DateTimeStyles _styles;

                _culture = CultureInfo.InvariantCulture; ;
                CultureInfo cultureWithoutPM = new CultureInfo("en-ZA", true);

                _styles = DateTimeStyles.None;

                _val = DateTime.ParseExact(Val.ToString(), "yyyy-MM-dd", _culture);

                _val = Convert.ToDateTime(Val);
            }
            catch(Exception ex)
            {
                var msg=ex.Message;
            }

            return _val;

        }
        /// <summary>
        /// Reverses the missing-date marker: 0001-01-01, null or input that cannot be converted
        /// gives an empty string, and any other date is written invariantly as yyyy-MM-dd, e.g.
        /// "2025-03-31".
        /// </summary>
        private string SetDateTimeToString(object Val)
        {
            DateTime _val = Convert.ToDateTime(new DateTime(1, 1, 1));
            string strDate = "";
            try
            {
                _val = Convert.ToDateTime(Val);
                if (_val == new DateTime(1, 1, 1))
                {
                    strDate = "";
                }
                else
                {
                    strDate = _val.ToString("yyyy-MM-dd",  CultureInfo.InvariantCulture);
                }

            }
            catch(Exception ex)
            {
                var msg = ex.Message;
                strDate = "";
            }

            return strDate;
        }

        /// <summary>
        /// Builds &lt;Response&gt; with message, errorCode and renewalDate children in that order;
        /// renewalDate is empty when no date was returned. Any exception is swallowed, and the
        /// document is returned as far as it got.
        /// </summary>
        private XmlDocument CretaeResponseXML(RegistrationResponse objRes)
		{
			XmlDocument _RtnXMLDocument = new XmlDocument();
			try
			{
				XmlNode xmlNode_Response = _RtnXMLDocument.CreateElement("Response");
				_RtnXMLDocument.AppendChild(xmlNode_Response);

				XmlNode xmlNode_message = _RtnXMLDocument.CreateElement("message");
				xmlNode_message.InnerText = objRes.message;
				xmlNode_Response.AppendChild(xmlNode_message);

				xmlNode_message = _RtnXMLDocument.CreateElement("errorCode");
				xmlNode_message.InnerText = objRes.errorCode.ToString();
				xmlNode_Response.AppendChild(xmlNode_message);

				xmlNode_message = _RtnXMLDocument.CreateElement("renewalDate");
				xmlNode_message.InnerText = SetDateTimeToString(objRes.renewalDate);
				xmlNode_Response.AppendChild(xmlNode_message);

			}
			catch
			{

			}
			return _RtnXMLDocument;
		}
	}
}
