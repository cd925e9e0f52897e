/*
 * Static helpers that call a remote REST API with JSON:API request bodies and turn its replies
 * into strings for the caller. A caller first gets a bearer token, either through
 * GetAccessTokenFromRegistry, which reuses a token cached under HKEY_CURRENT_USER until its stored
 * expiry, or directly through GetAccessTokenFromUrl. It then passes that token to the lookup,
 * search, submission, upload and download methods. MapCompany builds a Company from a JSON:API
 * company reply by following relationship ids into the included list, while GenerateCompanyData
 * builds one from a B1 submission's attribute list. Failures caught by the request methods come
 * back in the returned string, usually as a serialised RegistrationResponse with a message and
 * numeric code, and state shared between calls lives in the Windows registry as the cached token,
 * its expiry and the user name it was issued for.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;
using System.Net.Http.Headers;
using CROCallDotNet.VelroVo;

namespace CROCallDotNet
{
    public class clsApiCallMethod
    {
        /// <summary>
        /// Posts the API key, user name and password to Url and returns the access token taken from
        /// the reply. The same string carries either the bare token or error JSON, so a caller has
        /// to tell the two apart by their content.
        /// </summary>
        public static string GetAccessTokenFromUrl(string CROAPIKey, string CROUserName, string CROPassword, string Url)
        {
            // Create an HTTP web request using the URL:

            int iErrorCode = -1;
            string sMessge = "";
            // Reused for every error return in this method. Only message and errorCode are set,
            // and NullValueHandling.Ignore leaves any other null members out of the serialised
            // JSON.
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            // The URL is checked before the key, so when both are empty the reply carries code 1
            // only. User name and password are not checked; a null one is appended as nothing and
            // is sent as an empty string.
            if (Url == null || Url.Length <= 0)
            {
                iErrorCode = 1;
                sMessge = "API End point is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                // All methods here return either their result or this error JSON. errorCode 1
                // means a missing endpoint, 2 a missing key or token, 3 a failure while reading
                // the response, and 4 a failure while sending.
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            if (CROAPIKey == null || CROAPIKey.Length <= 0)
            {
                iErrorCode = 2;
                sMessge = "API key is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            string sAccessToken = string.Empty;

            // Providing the request body (Json)
            StringBuilder objStringBuilder = new StringBuilder();
            // The body follows the JSON:API shape, with the credentials under data.attributes.
            objStringBuilder.Append("{\"data\":{");
            // The resource type is the literal credentials. The spaces around the colons are
            // ordinary JSON whitespace and do not change the parsed object.
            objStringBuilder.Append("\"type\" : \"credentials\",");

            objStringBuilder.Append("\"attributes\":{");
            objStringBuilder.Append("\"apiKey\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROAPIKey);
            objStringBuilder.Append("\"");
            objStringBuilder.Append(",");
            objStringBuilder.Append("\"username\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROUserName);
            objStringBuilder.Append("\"");
            objStringBuilder.Append(",");
            objStringBuilder.Append("\"password\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROPassword);
            objStringBuilder.Append("\"");
            // The three closing braces end attributes, data and the outer object, in that order.
            // For key k, user u and password p the body reads {"data":{"type" :
            // "credentials","attributes":{"apiKey" :"k","username" :"u","password" :"p"}}}.
            objStringBuilder.Append("}}}");

            // The assembled body is parsed first, so credentials containing a quote raise an
            // exception here, before any request is sent.
            JObject Jobj = JObject.Parse(objStringBuilder.ToString());
            var sAccessTokenURL = Url;

            // Create an HTTP web request using the URL:
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sAccessTokenURL));
            // HttpWebRequest cannot send a body with GET, so the method has to be POST before
            // GetRequestStream is called below.
            request.Method = "POST";
            // The request is declared as the JSON:API media type, while the reply is asked for as
            // plain application/json.
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";

            string result = "";
            try
            {

                // Write HTTP request body to HttpWebRequest.
                byte[] bytes = Encoding.UTF8.GetBytes(objStringBuilder.ToString());
                // ContentLength is the UTF-8 byte length, which differs from the string length
                // when the credentials contain non-ASCII characters.
                request.ContentLength = bytes.Length;
                // Opening and writing the request stream sits only in the outer try. A failure to
                // connect or send therefore reaches the outer catch and is reported as code 4,
                // while failures after this point give code 3.
                using (Stream putStream = request.GetRequestStream())
                    putStream.Write(bytes, 0, bytes.Length);

                // Get the response.
                try
                {
                    // GetResponse throws a WebException for a 4xx or 5xx status. A rejected login
                    // therefore arrives in the inner catch as code 3 with the exception's message,
                    // and the server's error body is not read.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // Parse the response body. This is json data.

                        StreamReader reader = new StreamReader(response.GetResponseStream());

                        result = reader.ReadToEnd();

                        // Closing the reader also closes the response stream; the using block then
                        // disposes the response itself.
                        reader.Close();

                        // The reply must nest the token at data.attributes.accessToken. If any of
                        // those levels is absent, the member access on the next line throws and
                        // the inner catch returns code 3.
                        Authentication authentication = JsonConvert.DeserializeObject<Authentication>(result);

                        // On success the bare access token string is returned, not JSON.
                        sAccessToken = authentication.data.attributes.accessToken;

                        return sAccessToken;

                    }
                }
                catch (Exception exception)
                {
                    // Code 3 means the request was sent but its reply could not be obtained or
                    // read into a token.
                    iErrorCode = 3;
                    sMessge = "Exception :" + exception.Message;
                    objRegistrationResponse.message = sMessge;
                    objRegistrationResponse.errorCode = iErrorCode;


                    return JsonConvert.SerializeObject(objRegistrationResponse, settings);
                }

            }

            catch (Exception ex)
            {
                // Code 4 means the failure happened while encoding or sending the body, before any
                // response was requested.
                iErrorCode = 4;
                sMessge = "Exception :" + ex.Message;
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
        }

        /// <summary>
        /// Looks up an entity by registered number. It sends a GET to API_URL with the number
        /// appended, reads the JSON:API data array and returns the id of its first item. The result
        /// is that id, an empty string when nothing matched, or error JSON.
        /// </summary>
        public static string GetRelevantEntityID(string API_URL, string accessToken, string registeredNumber)
        {

            int iErrorCode = -1;
            string sReturnMessage = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            // The else-if chain reports only the first problem, so an empty URL gives code 1 even
            // when the token is also empty.
            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sReturnMessage = "API End point is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
            else if (accessToken == null || accessToken.Length <= 0)
            {
                iErrorCode = 2;
                sReturnMessage = "API key is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            // The number is appended directly, so the URL must already end with its path
            // separator.
            API_URL = API_URL + registeredNumber;
            // A null registeredNumber concatenates as nothing, so the request then goes to API_URL
            // unchanged.
            string sURL = API_URL;

            //* Api call to get Companiest details
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sURL));
            request.Method = "GET";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            // WebHeaderCollection.Add with a single string splits it at the first colon. The
            // result is an Authorization header whose value is Bearer, a space and the token.
            request.Headers.Add("Authorization:Bearer " + accessToken);

            string result = "";
            try
            {

                // This method has a single try, so connecting, a non-success status and parsing
                // all return code 3 when they fail; there is no code 4 here.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Parse the response body. This is json data.

                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    result = reader.ReadToEnd();

                    reader.Close();

                    RelevantEntity objRelevantEntity = new RelevantEntity();

                    // If the reply has no data array, FirstOrDefault below receives null and
                    // throws ArgumentNullException, which the catch turns into code 3.
                    objRelevantEntity = JsonConvert.DeserializeObject<RelevantEntity>(result);

                    Datum objResult = new Datum();

                    // Only the first matching entity is used; an empty string is returned when
                    // there is none or it has no id.
                    objResult = objRelevantEntity.data.FirstOrDefault();

                    if (objResult != null && objResult.id != null)
                    {
                        return objResult.id;
                    }
                    return string.Empty; ;
                }
            }
            catch (Exception ex)
            {
                iErrorCode = 3;
                sReturnMessage = "Exception :" + ex.Message;
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

        /// <summary>
        /// Fetches one company by entity id. With WithMap set, the JSON:API reply goes through
        /// MapCompany and the mapped Company JSON is returned; without it the raw reply body is
        /// returned. Input problems give codes 1 and 2, and request or mapping failures give code
        /// 3.
        /// </summary>
        public static string GetCompanyDetails(string API_URL, string CompanyEntityId, string accessToken, bool WithMap = false)
        {

            int iErrorCode = -1;
            string sReturnMessage = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            // Only the first missing input is reported, since the token check is an else-if.
            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sReturnMessage = "API End point is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
            else if (accessToken == null || accessToken.Length <= 0)
            {
                iErrorCode = 2;
                sReturnMessage = "API key is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            //{baseUrl}/api/v2/companies/{entity-id}  (The Entity ID from the search company by name results. GET request)
            API_URL = API_URL.Replace("id", CompanyEntityId);

            // The Replace above is ordinal, case-sensitive and changes every occurrence, so the
            // template must contain the two letters id only where the entity id belongs. For
            // .../companies/id and entity 123 the request goes to .../companies/123. A null entity
            // id removes the letters instead.
            string sURL = API_URL;

            //* Api call to get Companiest details
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sURL));
            request.Method = "GET";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            request.Headers.Add("Authorization:Bearer " + accessToken);

            string result = "";
            try
            {
                // The inner try wraps the request, the reading of the reply and the mapping, so
                // any of those failures returns code 3.
                try
                {
                    // A 4xx or 5xx status makes GetResponse throw, so such replies come back as
                    // code 3 carrying only the exception message, not the server's body.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // Parse the response body. This is json data.

                        StreamReader reader = new StreamReader(response.GetResponseStream());

                        result = reader.ReadToEnd();

                        reader.Close();

                        sReturnMessage += "OK\n";


                        // With WithMap set, the mapped Company JSON is returned; otherwise the raw
                        // response body is returned.
                        if (WithMap)
                        {
                            // Map all results and set data in "Company" object.
                            CompanyDetailsRootObject objCompanyDetailsRootObject = new CompanyDetailsRootObject();

                            // Mapping exceptions are caught by the inner catch as code 3, for
                            // example a reply without the relationships that MapCompany follows.
                            objCompanyDetailsRootObject = JsonConvert.DeserializeObject<CompanyDetailsRootObject>(result);

                            return MapCompany(objCompanyDetailsRootObject);
                        }
                        else
                        {
                            string objCompanyDetailsRootObject = GetCompanyDetailsTest(result);

                            // The body is returned exactly as it was read, with no serialisation
                            // round trip.
                            return result;
                        }

                    }

                }
                catch (Exception exception)
                {
                    iErrorCode = 3;
                    sReturnMessage = "Exception :" + exception.Message;
                    objRegistrationResponse.message = sReturnMessage;
                    objRegistrationResponse.errorCode = iErrorCode;
                    return JsonConvert.SerializeObject(objRegistrationResponse, settings);
                }
            }
            catch (Exception ex)
            {
                iErrorCode = 4;
                sReturnMessage = "Exception :" + ex.Message;
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

        // Map Company Returned Values
        private static string MapCompany(CompanyDetailsRootObject obj)
        {
            // Builds a Company from a JSON:API company reply. Plain fields come from
            // data.attributes. Related records are found by taking the id from a
            // data.relationships entry and searching obj.included for the item with that id. The
            // reply must carry data, data.attributes, the businessCodes, entityType and
            // registeredAddress relationships and an included list; if any of these is absent an
            // exception is thrown and passes out to the caller's catch.
            Company objCompany = new Company();


            objCompany.CompanyName = obj.data.attributes.registeredName;
            objCompany.CompanyNumber = obj.data.attributes.registeredNumber;
            objCompany.EntityID = obj.data.id;
            objCompany.RegisteredEmail = obj.data.attributes.registeredEmail;
            // ReturnDueDate keeps the full date here; CreateDataTable reduces it to day and month
            // only when building its rows.
            objCompany.ReturnDueDate = obj.data.attributes.annualReturnDueDate;
            objCompany.RegisteredDate = obj.data.attributes.registeredDate;

            // Only the first business-codes reference is used. Its code and description come from
            // the included item with the same id.
            CompanyDetailsDatum2 objBusinessCode = obj.data.relationships.businessCodes.data.Where(l => l.type == "business-codes").FirstOrDefault();

            // Without a business-codes reference, BusinessCode and businessDescription keep
            // whatever values Company starts with.
            if (objBusinessCode != null && objBusinessCode.id != null)
            {
                // The included item is matched by id alone, with no type check, so the first
                // included item carrying that id supplies the code and description.
                CompanyDetailsIncluded objBusinessCodeIncluded = obj.included.Where(l => l.id == objBusinessCode.id).FirstOrDefault();
                if (objBusinessCodeIncluded != null)
                {
                    objCompany.BusinessCode = objBusinessCodeIncluded.attributes.code;
                    objCompany.businessDescription = objBusinessCodeIncluded.attributes.description;
                }

            }

            CompanyDetailsEntityType objCompanyDetailsEntityType = obj.data.relationships.entityType;
            // The type string is compared exactly. Any other value skips the company type and
            // leaves CompanyTypeDescription and CompanyTypeCode unassigned.
            if (objCompanyDetailsEntityType.data.type == "entity-types")
            {

                // Only included items with a description qualify as the entity type. The
                // description's first word becomes CompanyTypeCode.
                CompanyDetailsIncluded objCompanyType = obj.included.Where(l => l.attributes != null && l.attributes.description != null && l.id == objCompanyDetailsEntityType.data.id).FirstOrDefault();
                if (objCompanyType != null)
                {
                    objCompany.CompanyTypeDescription = objCompanyType.attributes.description;

                    objCompany.CompanyTypeCode = findCompanyTypeCode(objCompany.CompanyTypeDescription);
                }

            }

            CompanyDetailsRegisteredAddress objCompanyDetailsRegisteredAddress = obj.data.relationships.registeredAddress;

            // Only a reference typed addresses is resolved, and the matched included item must
            // also have attributes.
            if (objCompanyDetailsRegisteredAddress.data.type == "addresses")
            {
                // The registered address is the included item whose id matches the address
                // reference.
                CompanyDetailsIncluded objAddress = obj.included.Where(l => l.attributes != null && l.id == objCompanyDetailsRegisteredAddress.data.id).FirstOrDefault();
                if (objAddress != null)
                {


                    if (objAddress != null)
                    {
                        // RegisterAddress is assigned only when a matching address item exists. If
                        // it remains null, CreateDataTable writes empty values for both the
                        // address row and the postcode row.
                        objCompany.RegisterAddress = new Address();
                        objCompany.RegisterAddress.AddrLine1 = objAddress.attributes.address1;
                        objCompany.RegisterAddress.AddrLine2 = objAddress.attributes.address2;
                        objCompany.RegisterAddress.AddrPostcode = objAddress.attributes.postalCode;
                        objCompany.RegisterAddress.AddressOneLine = objAddress.attributes.addressOneLine; // Used as temporary fix until 38 character limitation is enforced on filing.
                    }

                }
            }


            // Share capital is found in three steps. The attribute type is found by its
            // description. Then the included item whose attributeType points at it is found. That
            // item's id then selects the issued, authorised and currency values.
            CompanyDetailsIncluded objShareCapital = obj.included.Where(l => l.attributes != null && l.attributes.description != null && l.attributes.description == "Share Capital Information").FirstOrDefault();

            // This stays empty unless the link item below is found, and while it is empty the
            // three share helpers are not called.
            string Share_CapitalIncludedid = string.Empty;
            if (objShareCapital != null)
            {
                string ShareCapitalId = objShareCapital.id;

                // The link item is the one whose attributeType reference points at the Share
                // Capital Information item. Every step of that chain is null-checked, so included
                // items without relationships are skipped instead of throwing.
                CompanyDetailsIncluded objShareCapitalLink = obj.included.Where(l => l.relationships != null && l.relationships.attributeType != null && l.relationships.attributeType.data != null && l.relationships.attributeType.data.id == ShareCapitalId).FirstOrDefault();
                if (objShareCapitalLink != null)
                {
                    Share_CapitalIncludedid = objShareCapitalLink.id;
                }

                // Without a linked share-capital item, no share fields are set.
                if (!string.IsNullOrEmpty(Share_CapitalIncludedid))
                {
                    // The three helpers each search obj.included on their own and each write a
                    // single, different Company field, so the order of these calls does not change
                    // the result.
                    GetSharesIssued(obj, objCompany, Share_CapitalIncludedid);

                    GetSharesAuthorised(obj, objCompany, Share_CapitalIncludedid);

                    GetShareCurrency(obj, objCompany, Share_CapitalIncludedid);
                }
            }
            // Get Other Entities
            foreach (CompanyDetailsIncluded objincluded in obj.included)
            {
                // Items with no attributes or an empty description are ignored by this loop. The
                // switch then uses the description text alone to decide what each item represents.
                if (objincluded.attributes != null && !string.IsNullOrEmpty(objincluded.attributes.description))
                {
                    // The match is on the trimmed, upper-cased description, so case and outer
                    // spaces in the response do not matter.
                    switch (objincluded.attributes.description.Trim().ToUpper())
                    {
                        case "ULC - PRIVATE UNLIMITED COMPANY":
                            {

                                break;
                            }
                        case "ELECTRONIC FILING AGENT":
                            {
                                // FilingAgent is assigned, not appended, so when several included
                                // items carry this description the last one in the list wins.
                                objCompany.FilingAgent = getElectronicAgentData(objincluded, obj.included);
                                break;
                            }
                        case "NORMAL":
                            {


                                break;
                            }
                        case "COMPANIES":
                            {


                                break;
                            }
                        case "DIRECTOR":
                            {
                                // Each officer type calls getDirectorData for its own relationship
                                // type id; the alternates join the directors.
                                objCompany.Directors = (objCompany.Directors ?? new List<Director>()).Concat(getDirectorData(objincluded, obj.included)).ToList();
                                break;
                            }
                        case "DIRECTOR-ALTERNATE":
                            {
                                // Concat followed by ToList builds a new list each time, so people
                                // from DIRECTOR and DIRECTOR-ALTERNATE items accumulate in the
                                // order those type items appear in included.
                                objCompany.Directors = (objCompany.Directors ?? new List<Director>()).Concat(getDirectorData(objincluded, obj.included)).ToList();
                                break;
                            }
                        case "SECRETARY":
                            {
                                // Secretaries is assigned rather than concatenated, so a second
                                // SECRETARY item replaces the list built from the first one.
                                objCompany.Secretaries = getSecretaryData(objincluded, obj.included);
                                break;
                            }
                    }
                }
            }

            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            // Dates in the returned JSON are written as yyyy-MM-dd.
            settings.DateFormatString = "yyyy-MM-dd";
            // NullValueHandling.Ignore drops every null Company member from the JSON, so members
            // that were never given a value and are still null are absent rather than written as
            // null.
            var sJSONData = JsonConvert.SerializeObject(objCompany, settings);
            // The DataSet is built from the same Company object.
            DataSet objCompanyData = CreateDataTable(objCompany);
            return sJSONData;
        }

        /// <summary>
        /// Flattens a Company into a DataSet of up to two tables. The first holds one row per
        /// listed company field, with Fields naming it and CROData holding its text. The second
        /// holds one row per director or secretary, with name parts, date of birth, address and
        /// postcode. Company's properties are walked by reflection and only names listed in the
        /// switch add rows, so a new Company property adds nothing here without its own case. Rows
        /// follow the order in which GetProperties returns the properties.
        /// </summary>
        private static DataSet CreateDataTable(Company objCompany)
        {
            DataSet objDataSet = new DataSet();
            DataRow dr = null;
            DataTable objDataTableWithData = new DataTable();
            int indexval = 0;
            // The auto-increment ID starts at 1 and rises by 1 for each row added.
            DataColumn IdCol = objDataTableWithData.Columns.Add("ID", typeof(Int32));

            IdCol.AutoIncrement = true; // ID should be auto incremented:
            IdCol.AutoIncrementSeed = 1; // Starts from 1
            IdCol.AutoIncrementStep = 1; // Increments by 1

            // In the person table GroupId is 200 for directors and 300 for secretaries. The ID
            // column is filled automatically as each row is added.
            objDataTableWithData.Columns.Add("GroupId", typeof(System.String));
            objDataTableWithData.Columns.Add("Group", typeof(System.String));
            objDataTableWithData.Columns.Add("Forename", typeof(System.String));
            objDataTableWithData.Columns.Add("Surname", typeof(System.String));
            objDataTableWithData.Columns.Add("DateOfBirth", typeof(System.String));
            objDataTableWithData.Columns.Add("Address", typeof(System.String));
            objDataTableWithData.Columns.Add("Postcode", typeof(System.String));
            objDataTableWithData.Columns.Add("CROData", typeof(System.String));


            //Create Dataset for Properties:
            DataTable objDataTableForProperty = new DataTable();
            // The property table holds company-level values, and every row added to it has GroupId
            // 100 and Group Company.
            DataColumn IdCol1 = objDataTableForProperty.Columns.Add("ID", typeof(Int32));

            IdCol1.AutoIncrement = true; // ID should be auto incremented:
            IdCol1.AutoIncrementSeed = 1; // Starts from 1
            IdCol1.AutoIncrementStep = 1; // Increments by 1
            objDataTableForProperty.Columns.Add("GroupId", typeof(System.String));
            objDataTableForProperty.Columns.Add("Group", typeof(System.String));
            objDataTableForProperty.Columns.Add("Fields", typeof(System.String));
            objDataTableForProperty.Columns.Add("CROData", typeof(System.String));

            // GetProperties without arguments returns public properties only, so only public
            // Company members can reach the switch.
            System.Reflection.PropertyInfo[] properties = typeof(Company).GetProperties();
            try
            {
                foreach (System.Reflection.PropertyInfo property in properties)
                {
                    // The match is on the upper-cased property name, and a property with no case
                    // adds no row.
                    switch (property.Name.ToUpper())
                    {
                        case "COMPANYNAME":

                            // NewRow only creates a row with this table's columns. The row joins
                            // the table when Rows.Add runs, after GetDataRow has filled it.
                            dr = objDataTableForProperty.NewRow();
                            dr = GetDataRow(objCompany, dr, property, "100", "Company", "CompanyName");
                            objDataTableForProperty.Rows.Add(dr);

                            break;
                        case "COMPANYNUMBER":
                            dr = objDataTableForProperty.NewRow();
                            dr = GetDataRow(objCompany, dr, property, "100", "Company", "CompanyNumber");
                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "REGISTEREDEMAIL":
                            dr = objDataTableForProperty.NewRow();
                            dr = GetDataRow(objCompany, dr, property, "100", "Company", "RegisteredEmail");
                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "RETURNDUEDATE":
                            dr = objDataTableForProperty.NewRow();
                            // This case fills the row itself instead of using GetDataRow, because
                            // the stored text is a reformatted date rather than the property's
                            // plain string.
                            dr["GroupId"] = "100";
                            dr["Group"] = "Company";
                            dr["Fields"] = "ReturnDueDate";
                            // Dates on or before 2000-01-01, including DateTime.MinValue, count as
                            // unset and give an empty value.
                            if (objCompany.ReturnDueDate > new DateTime(2000, 1, 1))
                            {
                                DateTime dt = Convert.ToDateTime(objCompany.ReturnDueDate);
                                // The return due date keeps only day and month. For example,
                                // 2024-03-15 becomes "15-03" and then "15/03".
                                string val = dt.ToString("dd-MM");

                                dr["CROData"] = val.Replace("-", "/");
                            }
                            else
                            {
                                // An empty string is stored rather than DBNull, so this row's
                                // CROData is text in both branches.
                                dr["CROData"] = string.Empty;
                            }
                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "FYSTART":
                            dr = objDataTableForProperty.NewRow();
                            dr["GroupId"] = "100";
                            dr["Group"] = "Company";
                            dr["Fields"] = "FYStart";
                            // FYStart and FYEnd keep the full year-month-day text, unlike
                            // ReturnDueDate's day and month, and use the same cutoff for unset
                            // values.
                            if (objCompany.FYStart > new DateTime(2000, 1, 1))
                            {
                                dr["CROData"] = objCompany.FYStart.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                dr["CROData"] = string.Empty;
                            }

                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "FYEND":
                            dr = objDataTableForProperty.NewRow();
                            dr["GroupId"] = "100";
                            dr["Group"] = "Company";
                            dr["Fields"] = "FYEnd";
                            if (objCompany.FYEnd > new DateTime(2000, 1, 1))
                            {
                                dr["CROData"] = objCompany.FYEnd.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                dr["CROData"] = string.Empty;
                            }
                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "COMPANYSIZE":
                            dr = objDataTableForProperty.NewRow();
                            // CompanySize goes through Convert.ToString, so a numeric size is
                            // stored as its decimal digits.
                            dr = GetDataRow(objCompany, dr, property, "100", "Company", "CompanySize");
                            objDataTableForProperty.Rows.Add(dr);
                            break;

                        case "REGISTERADDRESS":
                            // This case adds two rows, RegisterAddress followed by
                            // RegisterAddrPostcode, both under GroupId 100.
                            dr = objDataTableForProperty.NewRow();
                            dr["GroupId"] = "100";
                            dr["Group"] = "Company";
                            dr["Fields"] = "RegisterAddress";


                            // The one-line address is used here, not AddrLine1 and AddrLine2. A
                            // null address or an empty one-line text gives an empty value.
                            if (objCompany.RegisterAddress != null && !string.IsNullOrEmpty(objCompany.RegisterAddress.AddressOneLine))
                            {
                                string AddressLine = string.Empty;
                                AddressLine = objCompany.RegisterAddress.AddressOneLine;
                                // Addresses of 100 characters or fewer are stored unchanged.
                                if (objCompany.RegisterAddress.AddressOneLine.Length > 100)
                                {
                                    // Worked through: a 120-character line containing an
                                    // 8-character postcode once and the word Ireland once drops to
                                    // 105 characters. That is still 100 or more, so it is cut to
                                    // 90. Had it dropped to 95 it would have been kept at 95.
                                    string postCode = Convert.ToString(objCompany.RegisterAddress.AddrPostcode);
                                    if (!string.IsNullOrEmpty(postCode))
                                    {
                                        // Replace removes every occurrence of the postcode,
                                        // wherever it appears in the line.
                                        AddressLine = AddressLine.Replace(postCode, "");
                                    }

                                    // The match is case-sensitive, so only this exact spelling is
                                    // removed.
                                    AddressLine = AddressLine.Replace("Ireland", "");

                                    if (!(AddressLine.Length < 100))
                                    {
                                        // Only addresses over 100 characters are shortened. The
                                        // postcode and "Ireland" are removed first, and if the
                                        // result still has 100 or more characters it is cut to its
                                        // first 90.
                                        AddressLine = AddressLine.Remove(90, AddressLine.Length - 90);
                                    }
                                }

                                dr["CROData"] = AddressLine;
                            }
                            else
                            {
                                dr["CROData"] = string.Empty;
                            }
                            objDataTableForProperty.Rows.Add(dr);

                            dr = objDataTableForProperty.NewRow();
                            dr["GroupId"] = "100";
                            dr["Group"] = "Company";
                            dr["Fields"] = "RegisterAddrPostcode";
                            // The postcode row is written with the postcode even when the one-line
                            // address was empty, as long as a postcode exists.
                            if (objCompany.RegisterAddress != null && objCompany.RegisterAddress.AddrPostcode != null)
                            {
                                dr["CROData"] = Convert.ToString(objCompany.RegisterAddress.AddrPostcode);
                            }
                            else
                            {
                                dr["CROData"] = string.Empty;
                            }
                            objDataTableForProperty.Rows.Add(dr);
                            break;
                        case "DIRECTORS":
                            {
                                // A null or empty director list adds no rows to the person table.
                                List<Director> objDirectors = objCompany.Directors;
                                if (objDirectors != null && objDirectors.Count > 0)
                                {
                                    foreach (var objDirector in objDirectors)
                                    {
                                        string firstName = string.Empty;
                                        string lastName = string.Empty;
                                        string directerDOB = string.Empty;
                                        string directerAddress = string.Empty;
                                        string post_Code = string.Empty;
                                        // The counter runs across all directors, giving group
                                        // names Director1, Director2 and so on.
                                        indexval = indexval + 1;

                                        // All Director properties are walked, but only the four
                                        // named cases set a local variable; every other property
                                        // is passed over.
                                        System.Reflection.PropertyInfo[] properties1 = typeof(Director).GetProperties();
                                        foreach (System.Reflection.PropertyInfo property1 in properties1)
                                        {

                                            switch (property1.Name.ToUpper())
                                            {
                                                case "FORENAME":
                                                    firstName = property1.GetValue(objDirector, null).ToString();
                                                    break;
                                                case "SURNAME":
                                                    lastName = property1.GetValue(objDirector, null).ToString();
                                                    break;
                                                case "DATEOFBIRTH":
                                                    // Only an unset date of birth (DateTime.MinValue)
                                                    // is written as empty.
                                                    if (objDirector.DateOfBirth > DateTime.MinValue)
                                                    {
                                                        directerDOB = objDirector.DateOfBirth.ToString("yyyy-MM-dd");
                                                    }
                                                    else
                                                    {
                                                        directerDOB = string.Empty;
                                                    }
                                                    break;
                                                case "DIRADDRESS":
                                                    if (objDirector.DirAddress != null && !string.IsNullOrEmpty(objDirector.DirAddress.AddrLine1))
                                                    {
                                                        directerAddress = objDirector.DirAddress.AddrLine1 + " " + objDirector.DirAddress.AddrLine2;
                                                    }
                                                    else
                                                    {
                                                        directerAddress = string.Empty;
                                                    }
                                                    if (objDirector.DirAddress != null && objDirector.DirAddress.AddrPostcode != null)
                                                    {
                                                        post_Code = objDirector.DirAddress.AddrPostcode;
                                                    }
                                                    else
                                                    {
                                                        post_Code = string.Empty;
                                                    }
                                                    break;
                                            }
                                        }
                                        // Each director gets one row. The Group label carries the
                                        // running number, so the third director overall is
                                        // Director3.
                                        dr = objDataTableWithData.NewRow();
                                        dr["GroupId"] = "200";
                                        dr["Group"] = "Director" + indexval.ToString();
                                        dr["Forename"] = firstName;
                                        dr["Surname"] = lastName;
                                        dr["DateOfBirth"] = directerDOB;
                                        dr["Address"] = directerAddress;
                                        // Postcode has its own column but is not part of the
                                        // CROData text built below.
                                        dr["Postcode"] = post_Code;

                                        // CROData joins name, date of birth and address with
                                        // commas, leaving out empty parts. For example, Ann Lee,
                                        // born 2001-02-03, at "1 Main St Town" gives "Ann
                                        // Lee,2001-02-03,1 Main St Town".
                                        string DirectorCROData = firstName + " " + lastName;
                                        if (!string.IsNullOrEmpty(directerDOB))
                                        {
                                            DirectorCROData = DirectorCROData + "," + directerDOB;
                                        }
                                        if (!string.IsNullOrEmpty(directerAddress))
                                        {
                                            DirectorCROData = DirectorCROData + "," + directerAddress;
                                        }
                                        dr["CROData"] = DirectorCROData;

                                        objDataTableWithData.Rows.Add(dr);
                                    }
                                }
                                break;
                            }
                        case "SECRETARIES":
                            {
                                // A null or empty secretary list adds no rows.
                                List<Secretary> objSecretaries = objCompany.Secretaries;
                                if (objSecretaries != null && objSecretaries.Count > 0)
                                {
                                    int index = 0;
                                    foreach (var objSec in objSecretaries)
                                    {
                                        string lastNameSec = string.Empty;
                                        string firstNameSec = string.Empty;
                                        string directerDOB = string.Empty;
                                        string directerAddress = string.Empty;
                                        string post_code = string.Empty;
                                        // Secretaries are numbered separately from directors, as
                                        // Secretary1, Secretary2 and so on.
                                        index = index + 1;

                                        System.Reflection.PropertyInfo[] properties1 = typeof(Secretary).GetProperties();
                                        foreach (System.Reflection.PropertyInfo property1 in properties1)
                                        {

                                            switch (property1.Name.ToUpper())
                                            {
                                                case "FORENAME":

                                                    // Convert.ToString turns a null name into an empty
                                                    // string, so a secretary that has only
                                                    // EnterpriseName set still produces a row.
                                                    firstNameSec = Convert.ToString(property1.GetValue(objSec, null));

                                                    break;
                                                case "SURNAME":
                                                    lastNameSec = Convert.ToString(property1.GetValue(objSec, null));
                                                    break;
                                                case "DATEOFBIRTH":
                                                    if (objSec.DateOfBirth > DateTime.MinValue)
                                                    {
                                                        directerDOB = objSec.DateOfBirth.ToString("yyyy-MM-dd");
                                                    }
                                                    else
                                                    {
                                                        directerDOB = string.Empty;
                                                    }
                                                    break;
                                                case "SECADDRESS":
                                                    if (objSec.SecAddress != null && !string.IsNullOrEmpty(objSec.SecAddress.AddrLine1))
                                                    {
                                                        directerAddress = objSec.SecAddress.AddrLine1 + " " + objSec.SecAddress.AddrLine2;
                                                    }
                                                    else
                                                    {
                                                        directerAddress = string.Empty;
                                                    }
                                                    if (objSec.SecAddress != null && objSec.SecAddress.AddrPostcode != null)
                                                    {
                                                        post_code = objSec.SecAddress.AddrPostcode;
                                                    }
                                                    else
                                                    {
                                                        post_code = string.Empty;
                                                    }
                                                    break;

                                            }
                                        }
                                        dr = objDataTableWithData.NewRow();
                                        dr["GroupId"] = "300";
                                        // Secretary rows use GroupId 300 and their own numbering,
                                        // so the first secretary is Secretary1 even after several
                                        // directors.
                                        dr["Group"] = "Secretary" + index.ToString();
                                        dr["Forename"] = firstNameSec;
                                        dr["Surname"] = lastNameSec;
                                        dr["DateOfBirth"] = directerDOB;
                                        dr["Address"] = directerAddress;
                                        dr["Postcode"] = post_code;

                                        // When forename and surname are both empty, the name part
                                        // is a single space. For example, with no date of birth
                                        // and address "A B", CROData becomes " ,A B".
                                        string SecretaryCROData = firstNameSec + " " + lastNameSec;
                                        if (!string.IsNullOrEmpty(directerDOB))
                                        {
                                            SecretaryCROData = SecretaryCROData + "," + directerDOB;
                                        }
                                        if (!string.IsNullOrEmpty(directerAddress))
                                        {
                                            SecretaryCROData = SecretaryCROData + "," + directerAddress;
                                        }
                                        dr["CROData"] = SecretaryCROData;

                                        objDataTableWithData.Rows.Add(dr);

                                    }
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling rows is rethrown with the message prefixed "Error
                // Parsing Column Name".
                throw new Exception(string.Format("Error Parsing Column Name : {0}", ex.Message.ToString()));
            }

            // If both tables are empty, the returned DataSet has no tables.
            if (objDataTableForProperty != null && objDataTableForProperty.Rows.Count > 0)
            {
                // The property table is added first. When both tables have rows, it is Tables[0]
                // and the person table is Tables[1]; when only the person table has rows, that
                // table becomes Tables[0].
                objDataSet.Tables.Add(objDataTableForProperty);
            }
            if (objDataTableWithData != null && objDataTableWithData.Rows.Count > 0)
            {
                objDataSet.Tables.Add(objDataTableWithData);
            }
            return objDataSet;
        }

        private static DataRow GetDataRowSecretary(Secretary objsec, DataRow dr, System.Reflection.PropertyInfo propertySec, string Id, string grp, string field)
        {
            dr["GroupId"] = Id;
            dr["Group"] = grp;
            dr["Fields"] = field;
            dr["CROData"] = propertySec.GetValue(objsec, null).ToString();
            return dr;
        }
        /// <summary>
        /// Fills the four property-table columns for a simple Company field and returns the same
        /// row it was given. Convert.ToString makes a null property value an empty CROData instead
        /// of throwing.
        /// </summary>
        private static DataRow GetDataRow(Company objCompany, DataRow dr, System.Reflection.PropertyInfo property, string Id, string grp, string field)
        {
            dr["GroupId"] = Id;
            dr["Group"] = grp;
            dr["Fields"] = field;
            dr["CROData"] = Convert.ToString(property.GetValue(objCompany, null));
            return dr;
        }

        private static DataRow GetDataRowDirector(Director objDirector, DataRow dr, System.Reflection.PropertyInfo property, string Id, string grp, string field)
        {
            dr["GroupId"] = Id;
            dr["Group"] = grp;
            dr["Fields"] = field;
            dr["CROData"] = property.GetValue(objDirector, null).ToString();
            return dr;
        }

        /// <summary>
        /// Turns a flat JSON array of flat objects into a DataTable by splitting text, not by
        /// parsing JSON. Worked through: [{"a":"1","b":"2"},{"a":"3"}] loses its brackets and
        /// splits into two object texts. The first object gives columns a and b, and the rows are 1
        /// and 2, then 3 with no value for b.
        /// </summary>
        public static DataTable JsonStringToDataTable(string jsonString)
        {
            DataTable dt = new DataTable();
            // This expects a flat JSON array of flat objects. Brackets are stripped and objects
            // are split on "},{" with no spaces around the separator.
            string[] jsonStringArray = Regex.Split(jsonString.Replace("[", "").Replace("]", ""), "},{");
            List<string> ColumnsName = new List<string>();
            foreach (string jSA in jsonStringArray)
            {
                // Splitting on every comma cuts a value that itself contains a comma into pieces.
                // A piece with no colon fails in the Substring call below and is skipped by the
                // empty catch.
                string[] jsonStringData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                foreach (string ColumnsNameData in jsonStringData)
                {
                    try
                    {
                        // IndexOf finds the first colon, so a colon inside a value stays in the
                        // value, while a colon inside a key would split the key.
                        int idx = ColumnsNameData.IndexOf(":");
                        // The character just before the first colon is dropped, and that is the
                        // key's closing quote. For example, "a":"1" has the colon at index 3, so
                        // the key is "a", which becomes a once quotes are removed.
                        string ColumnsNameString = ColumnsNameData.Substring(0, idx - 1).Replace("\"", "");
                        // A key repeated in the first object adds only one column.
                        if (!ColumnsName.Contains(ColumnsNameString))
                        {
                            ColumnsName.Add(ColumnsNameString);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Column names are taken from the first object only; keys that appear only in
                // later objects have no column.
                break;
            }
            foreach (string AddColumnName in ColumnsName)
            {
                // A column added by name alone is a string column, so every value, including
                // numbers and true or false, is stored as text.
                dt.Columns.Add(AddColumnName);
            }
            foreach (string jSA in jsonStringArray)
            {
                string[] RowData = Regex.Split(jSA.Replace("{", "").Replace("}", ""), ",");
                // Each object text gets its own row, and a key absent from an object leaves that
                // column without a value in its row.
                DataRow nr = dt.NewRow();
                foreach (string rowData in RowData)
                {
                    try
                    {
                        int idx = rowData.IndexOf(":");
                        string RowColumns = rowData.Substring(0, idx - 1).Replace("\"", "");
                        // Everything after the first colon, with quotes removed, becomes the
                        // value.
                        string RowDataString = rowData.Substring(idx + 1).Replace("\"", "");
                        // A key with no matching column makes this assignment throw, and the catch
                        // below skips that field.
                        nr[RowColumns] = RowDataString;
                    }
                    catch (Exception)
                    {
                    }
                }
                // The row is added even when every field in it failed, which gives a row with no
                // values.
                dt.Rows.Add(nr);
            }
            return dt;
        }

        /// <summary>
        /// Used by MapCompany to derive CompanyTypeCode from the company type description.
        /// </summary>
        private static string findCompanyTypeCode(string companyTypeDescription)
        {
            string CompanyTypeCode = string.Empty;
            // A null or empty description gives an empty code.
            if (!string.IsNullOrEmpty(companyTypeDescription))
            {
                // Splitting into at most two parts and keeping the first word gives the type code.
                // For example, "ULC - PRIVATE UNLIMITED COMPANY" gives "ULC".
                string[] words = companyTypeDescription.Split(new char[] { ' ' }, 2);
                // A description without spaces is returned whole, so "PLC" gives "PLC". One that
                // begins with a space splits into an empty first part and gives an empty code.
                CompanyTypeCode = words[0].Trim();
            }
            return CompanyTypeCode;
        }

        // Map Company Returned Values
        private static string MapListOfCompany(ListOfCompany.RootListOfCompany obj)
        {
            // Reduces a company search reply to a list of name and number pairs and serialises it;
            // GetListOfCompanyByName calls it. A null reply, or one whose data list is null or
            // empty, gives an empty string.
            SurfTimeCompanyList objSurfTimeCompanyList = null;
            string surfTimeCompanyList = string.Empty;
            List<SurfTimeCompanyList> listSurfTimeCompanyList = new List<SurfTimeCompanyList>();
            List<Datum> objCompanyListDatum = null;
            if (obj != null)
            {
                objCompanyListDatum = obj.data;
                if (objCompanyListDatum != null && objCompanyListDatum.Count > 0)
                {
                    foreach (var dr in objCompanyListDatum)
                    {
                        objSurfTimeCompanyList = new SurfTimeCompanyList();
                        // attributes is read without a null check, so an item lacking it throws
                        // and the caller's catch reports code 3.
                        objSurfTimeCompanyList.CompanyName = dr.attributes.registeredName;
                        objSurfTimeCompanyList.CompanyNumber = dr.attributes.registeredNumber;
                        listSurfTimeCompanyList.Add(objSurfTimeCompanyList);
                    }
                }
            }
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            settings.DateFormatString = "yyyy-MM-dd";
            // Serialisation happens only when at least one company was mapped.
            if (listSurfTimeCompanyList != null && listSurfTimeCompanyList.Count > 0)
                surfTimeCompanyList = JsonConvert.SerializeObject(listSurfTimeCompanyList, settings);
            return surfTimeCompanyList;
        }

        /// <summary>
        /// Resolves the electronic filing agent in two hops: first the relationship item whose
        /// relationshipType id equals this type item's id, then the entity whose id is that
        /// relationship's relatedTo id. The first matching relationship is used. If none matches,
        /// the lookup gives null and reading relatedTo throws; the exception leaves MapCompany and
        /// reaches the caller's catch.
        /// </summary>
        private static ElectronicFilingAgent getElectronicAgentData(CompanyDetailsIncluded objincluded, List<CompanyDetailsIncluded> list)
        {
            // Get Director Type Id
            string ElectronicAgentTypeId = objincluded.id;

            ElectronicFilingAgent objAgent = new ElectronicFilingAgent();

            // Get Relation objects
            CompanyDetailsIncluded objDirLinkedToRelation = list.Where(l => l.relationships != null && l.type == "relationships" && l.relationships.relationshipType.data.id == ElectronicAgentTypeId).FirstOrDefault();

            // Get Relation objectid'
            string AgentId = objDirLinkedToRelation.relationships.relatedTo.data.id;

            // Get Entity
            CompanyDetailsIncluded objElectronicAgent = list.Where(l => l.type == "entities" && l.id == AgentId).FirstOrDefault();

            // The agent fields stay at their defaults when the related entity or its attributes
            // are absent.
            if (objElectronicAgent != null && objElectronicAgent.attributes != null)
            {
                // relationshipId is the id of the relationship item, not of the entity. The
                // remaining fields are copied from the entity's attributes.
                objAgent.relationshipId = objDirLinkedToRelation.id;
                objAgent.isPerson = objElectronicAgent.attributes.isPerson;
                objAgent.registeredDate = objElectronicAgent.attributes.registeredDate;
                objAgent.registeredEmail = objElectronicAgent.attributes.registeredEmail;
                objAgent.registeredName = objElectronicAgent.attributes.registeredName;
                objAgent.registeredNumber = objElectronicAgent.attributes.registeredNumber;
            }

            return objAgent;
        }

        /// <summary>
        /// The currency value is the included item whose attribute points at the share capital item
        /// and whose attributeValueType points at the Share Capital Currency type found first. The
        /// currency text is taken from that item's description, while the issued and authorised
        /// amounts are taken from value.
        /// </summary>
        private static void GetShareCurrency(CompanyDetailsRootObject obj, Company objCompany, string ShareCapitalIncludedid)
        {
            // Get Share Capital Currency:
            CompanyDetailsIncluded objShareCapitalCurrency = obj.included.Where(l => l.attributes != null && l.attributes.description != null && l.attributes.description == "Share Capital Currency").FirstOrDefault();

            if (objShareCapitalCurrency != null)
            {
                CompanyDetailsIncluded objSharesCapitalCurrency = obj.included.Where(l => l.relationships != null && l.relationships.attribute != null && l.relationships.attributeValueType.data != null && l.relationships.attribute.data.id == ShareCapitalIncludedid && l.relationships.attributeValueType.data.id == objShareCapitalCurrency.id).FirstOrDefault();
                if (objSharesCapitalCurrency != null && objSharesCapitalCurrency.attributes != null && objSharesCapitalCurrency.attributes.description != null)
                {
                    objCompany.ShareCurrency = objSharesCapitalCurrency.attributes.description;
                }
            }
        }

        /// <summary>
        /// This uses the same two-step search as the currency, keyed on the description text
        /// written here. The comparison is exact and case-sensitive, so the text must match the
        /// reply character for character.
        /// </summary>
        private static void GetSharesAuthorised(CompanyDetailsRootObject obj, Company objCompany, string ShareCapitalIncludedid)
        {
            // Get Shares Authorised:
            CompanyDetailsIncluded objShareCapitalAuthorised = obj.included.Where(l => l.attributes != null && l.attributes.description != null && l.attributes.description == "Share Capital Authorsied Amount").FirstOrDefault();
            if (objShareCapitalAuthorised != null)
            {
                CompanyDetailsIncluded objSharesCapitalAuthorised = obj.included.Where(l => l.relationships != null && l.relationships.attribute != null && l.relationships.attributeValueType.data != null && l.relationships.attribute.data.id == ShareCapitalIncludedid && l.relationships.attributeValueType.data.id == objShareCapitalAuthorised.id).FirstOrDefault();
                if (objSharesCapitalAuthorised != null && objSharesCapitalAuthorised.attributes != null && objSharesCapitalAuthorised.attributes.value != null)
                {
                    objCompany.SharesAuthorised = objSharesCapitalAuthorised.attributes.value;
                }
            }
        }

        /// <summary>
        /// This is the same search for the issued amount; SharesIssued is set only when the value
        /// item and its value both exist.
        /// </summary>
        private static void GetSharesIssued(CompanyDetailsRootObject obj, Company objCompany, string ShareCapitalIncludedid)
        {
            // Get Shares Issued
            CompanyDetailsIncluded objShareCapitalIssued = obj.included.Where(l => l.attributes != null && l.attributes.description != null && l.attributes.description == "Share Capital Issued Amount").FirstOrDefault();
            if (objShareCapitalIssued != null)
            {
                CompanyDetailsIncluded objSharesCapitalIssued = obj.included.Where(l => l.relationships != null && l.relationships.attribute != null && l.relationships.attributeValueType.data != null && l.relationships.attribute.data.id == ShareCapitalIncludedid && l.relationships.attributeValueType.data.id == objShareCapitalIssued.id).FirstOrDefault();
                if (objSharesCapitalIssued != null && objSharesCapitalIssued.attributes != null && objSharesCapitalIssued.attributes.value != null)
                {
                    objCompany.SharesIssued = objSharesCapitalIssued.attributes.value;
                }
            }
        }

        /// <summary>
        /// Builds one Secretary for each relationship item whose relationshipType id equals this
        /// type item's id. Each matching relationship adds exactly one Secretary, even when its
        /// entity cannot be found, in which case the Secretary holds only default values.
        /// </summary>
        private static List<Secretary> getSecretaryData(CompanyDetailsIncluded objincluded, List<CompanyDetailsIncluded> list)
        {
            string SecreTaryId = string.Empty;

            // Get Director Type Id
            string SecreTaryTypeId = objincluded.id;

            List<Secretary> objSeceretaries = new List<Secretary>();

            // Get Relation objects
            List<CompanyDetailsIncluded> objSecLinkedToRelation = list.Where(l => l.relationships != null && l.type == "relationships" && l.relationships.relationshipType.data.id == SecreTaryTypeId).ToList();

            foreach (var els in objSecLinkedToRelation)
            {

                Secretary objSec = new Secretary();
                // relatedTo.data is read directly, so each matched relationship must name the
                // entity it points at.
                SecreTaryId = els.relationships.relatedTo.data.id;
                CompanyDetailsIncluded objSecretary = list.Where(l => l.type == "entities" && l.id == SecreTaryId).FirstOrDefault();

                // An entity that is not found, or that has no attributes, leaves the names and
                // numbers unassigned, but the Secretary is still added below.
                if (objSecretary != null && objSecretary.attributes != null)
                {
                    // RelationshipId is the relationship item's id, not the entity's id.
                    objSec.RelationshipId = els.id;
                    // Entities that are not persons fill EnterpriseName and RegisteredNumber;
                    // persons fill Forename and Surname in title case.
                    if (!Convert.ToBoolean(objSecretary.attributes.isPerson))
                    {
                        objSec.EnterpriseName = objSecretary.attributes.registeredName;
                        objSec.RegisteredNumber = objSecretary.attributes.registeredNumber;
                    }
                    else
                    {
                        objSec.Forename = ToTitleCase(objSecretary.attributes.firstName);
                        objSec.Surname = ToTitleCase(objSecretary.attributes.lastName);
                    }
                }
                // The address is read only for an entity whose registeredAddress reference is
                // typed addresses; otherwise SecAddress is not assigned.
                if (objSecretary != null && objSecretary.relationships != null &&
                    objSecretary.relationships.registeredAddress != null &&
                    objSecretary.relationships.registeredAddress.data.type == "addresses")
                {
                    // Get registered Addresss
                    string AddessId = objSecretary.relationships.registeredAddress.data.id;

                    // Unlike MapCompany's registered-address lookup, this one requires both the id
                    // and the type addresses to match.
                    CompanyDetailsIncluded objAddress = list.Where(l => l.id == AddessId && l.type == "addresses").FirstOrDefault();

                    if (objAddress != null)
                    {
                        // Get Director Address
                        objSec.SecAddress = new Address();
                        objSec.SecAddress.AddrLine1 = objAddress.attributes.address1;
                        objSec.SecAddress.AddrLine2 = objAddress.attributes.address2;
                        objSec.SecAddress.AddrPostcode = objAddress.attributes.postalCode;
                    }

                }


                objSeceretaries.Add(objSec);

            }
            return objSeceretaries;

        }

        /// <summary>
        /// Builds one Director for each relationship item whose relationshipType id equals this
        /// type item's id, following relatedTo to the entity and then to its registered address.
        /// MapCompany calls it once for each DIRECTOR or DIRECTOR-ALTERNATE item and joins the
        /// results.
        /// </summary>
        private static List<Director> getDirectorData(CompanyDetailsIncluded objincluded, List<CompanyDetailsIncluded> list)
        {


            // Get Director Type Id
            string DirectorTypeId = objincluded.id;
            string DirectorId = string.Empty;

            List<Director> objDirectors = new List<Director>();

            // Get Relation objects
            List<CompanyDetailsIncluded> objDirLinkedToRelation = list.Where(l => l.type == "relationships" && l.relationships != null && l.relationships.relationshipType != null && l.relationships.relationshipType.data != null && l.relationships.relationshipType.data.id == DirectorTypeId).ToList();
            // Every link of the relationshipType chain is null-checked in the filter above, so
            // relationship items without that reference are skipped.
            if (objDirLinkedToRelation != null && objDirLinkedToRelation.Count > 0)
            {
                foreach (var dirs in objDirLinkedToRelation)
                {
                    Director objDir = new Director();
                    DirectorId = dirs.relationships.relatedTo.data.id;

                    // Get Director Objects
                    CompanyDetailsIncluded objDirector = list.Where(l => l.type == "entities" && l.id == DirectorId).FirstOrDefault();

                    // Get Detaisls of Alternate Directors
                    if (objincluded.id == "2013")
                    {
                        // The flag depends on the type item's id, which is fixed for the whole
                        // call, so every director built in one call gets the same value. The id is
                        // compared as the string 2013.
                        objDir.AlternateDirector = true;
                    }

                    // relationshipId holds the relationship item's id rather than the entity's id.
                    objDir.relationshipId = dirs.id;
                    // The entity found above is used without a null check, so every director
                    // relationship must point at an entity in included that has attributes.
                    objDir.Forename = ToTitleCase(objDirector.attributes.firstName);
                    objDir.Surname = ToTitleCase(objDirector.attributes.lastName);
                    // The address is followed only when the entity's registeredAddress reference
                    // is typed addresses; otherwise DirAddress is not assigned.
                    if (objDirector.relationships != null && objDirector.relationships.registeredAddress != null && objDirector.relationships.registeredAddress.data.type == "addresses")
                    {
                        // Get registered Addresss
                        string AddessId = objDirector.relationships.registeredAddress.data.id;

                        CompanyDetailsIncluded objAddress = list.Where(l => l.id == AddessId && l.type == "addresses").FirstOrDefault();

                        if (objAddress != null)
                        {
                            // Get Director Address
                            objDir.DirAddress = new Address();
                            objDir.DirAddress.AddrLine1 = objAddress.attributes.address1;
                            objDir.DirAddress.AddrLine2 = objAddress.attributes.address2;
                            objDir.DirAddress.AddrPostcode = objAddress.attributes.postalCode;
                        }
                    }
                    objDirectors.Add(objDir);
                }
            }
            return objDirectors;
        }

        /// <summary>
        /// Returns the cached access token from the current user's registry key while it is still
        /// valid for this user. Otherwise it requests a new token through GetAccessTokenFromUrl and
        /// stores the token, its expiry and the user name back in the key. The key must already
        /// exist: OpenSubKey returns null for an absent key, the first GetValue then throws, and
        /// the catch returns error JSON with code 1. Here code 1 means any exception, not a missing
        /// endpoint.
        /// </summary>
        public static string GetAccessTokenFromRegistry(string CROAPIKey, string CROUserName, string CROPassword, string Url)
        {
            int iErrorCode = -1;
            string sMessge = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            try
            {
                // Open Registry to check for Access Token
                RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Relate Software\\Company Scretary", true);

                // Each value is cast to string, so a value stored under another registry type
                // throws InvalidCastException and ends in the code 1 reply. An absent value reads
                // as null.
                string CROAccessToken = (string)objRegistryKey.GetValue("CROAccessToken");



                string CRORefreshToken = (string)objRegistryKey.GetValue("CRORefreshToken");



                string sTokenExpiry = (string)objRegistryKey.GetValue("CROTokenExpiry");

                // An absent CROUser reads as null, which differs from any non-null CROUserName, so
                // the cache is bypassed.
                string CROUserNameFinger = (string)objRegistryKey.GetValue("CROUser");


                DateTime dtExpiry;

                // The stored expiry is parsed back from the yyyy-MM-dd HH:mm:ss text written by
                // GetTokenExpiry.
                if (sTokenExpiry != null && sTokenExpiry != "")
                {
                    // DateTime.Parse throws on text it cannot read, which sends the call to the
                    // code 1 reply instead of fetching a new token.
                    dtExpiry = DateTime.Parse(sTokenExpiry);
                }
                else
                {
                    // With no stored expiry, the expiry is set to the current time, so the "expiry
                    // > now" test fails and a fresh token is fetched.
                    dtExpiry = DateTime.Now;
                }



                // A cached token is reused only if all three hold: it is non-empty, its stored
                // expiry is still in the future, and it was issued for the same user name.
                // Otherwise a new token is requested.
                if (CROAccessToken != null && CROAccessToken != "" && dtExpiry > DateTime.Now && CROUserNameFinger == CROUserName)
                {
                    // if existing token has not expired and user is the same
                    return CROAccessToken;
                }

                // Call API to get Access Token:
                string sAccessToken = clsApiCallMethod.GetAccessTokenFromUrl(CROAPIKey, CROUserName, CROPassword, Url);

                // Save Access Token, Expiry and email to registry
                objRegistryKey.SetValue("CROAccessToken", sAccessToken);
                // The expiry is derived from the token just obtained and is stored next to it, so
                // both values describe the same token.
                objRegistryKey.SetValue("CROTokenExpiry", GetTokenExpiry(sAccessToken));
                // The user name is stored so that a different user signing in on the same account
                // forces a new token.
                objRegistryKey.SetValue("CROUser", CROUserName);

                return sAccessToken;
            }
            catch (Exception ex)
            {
                // Code 1 here covers any failure in reading the cache, requesting the token or
                // calculating the expiry.
                iErrorCode = 1;
                sMessge = "Exception :" + ex.Message;
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;

                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

        /// <summary>
        /// Works out a local expiry time for a JWT by decoding the claims in its payload. It throws
        /// when the token has fewer than two dot-separated parts or when the payload is not valid
        /// base64 or JSON; GetAccessTokenFromRegistry catches that.
        /// </summary>
        public static string GetTokenExpiry(string JWTToken)
        {

            // JWT segments are base64url, so '-' and '_' are mapped back to '+' and '/' before
            // standard base64 decoding. Only the middle segment, the claims payload, is read.
            string payload = JWTToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
            // This restores the '=' padding that base64url drops. A payload of length 10 gives 10
            // % 4 = 2, so mod4 = 2 and "==" is appended. A length already divisible by 4 gives
            // mod4 = 4, which matches no branch, so nothing is added.
            int mod4 = 4 - payload.Length % 4;
            if (mod4 == 3)
            {
                payload += "===";
            }
            else if (mod4 == 2)
            {
                payload += "==";
            }
            else if (mod4 == 1)
            {
                payload += "=";
            }
            // FromBase64String needs a length that is a multiple of four, which the padding above
            // supplies. A payload whose length leaves remainder 1 cannot be valid base64, and with
            // three padding characters added it throws here.
            byte[] data = Convert.FromBase64String(payload);
            string decodedString = Encoding.UTF8.GetString(data);

            // Without a target type, JsonConvert returns a JObject, and dynamic access reads its
            // claims by name.
            dynamic obj = JsonConvert.DeserializeObject(decodedString);

            // Both claims are whole seconds, and exp minus iat is the lifetime of the token.
            int iat = obj.iat;
            int exp = obj.exp;

            // Local time is used to match the DateTime.Now comparison made when the stored text is
            // read back.
            DateTime dt = DateTime.Now;

            // Expiry is local now plus the token's lifetime (exp - iat), not the absolute exp
            // claim. For example, iat 1000 and exp 4600 give 3600 seconds, so the expiry is one
            // hour from the moment this runs.
            dt = dt.AddSeconds(exp - iat);

            // This format is what GetAccessTokenFromRegistry stores and later reads back with
            // DateTime.Parse.
            return dt.ToString("yyyy-MM-dd HH:mm:ss");

        }

        /// <summary>
        /// Lower-cases the whole name and upper-cases each letter that starts a word, with the Mc
        /// and Van prefixes forced to that form. A word boundary falls before a letter that follows
        /// any non-letter, so "AB-CD" gives "Ab-Cd".
        /// </summary>
        public static string ToTitleCase(string name)
        {
            try
            {
                // A null name is returned as null.
                if (name != null)
                {
                    // The prefix is kept as "Mc" and the rest is capitalised at each word start.
                    // For example, "MCDONALD" gives "McDonald", because the remainder begins at a
                    // word boundary.
                    if (name.Length >= 2 && name.ToLower().Substring(0, 2) == "mc")
                    {
                        name = "Mc" + Regex.Replace(name.ToLower().Substring(2), @"\b[a-z]", m => m.Value.ToUpper());
                    }
                    else if (name.Length >= 3 && name.ToLower().Substring(0, 3) == "van")
                    {
                        // "VAN DYKE" gives "Van Dyke": the space keeps a word boundary before
                        // "dyke".
                        name = "Van" + Regex.Replace(name.ToLower().Substring(3), @"\b[a-z]", m => m.Value.ToUpper());
                    }
                    else
                    {
                        // Every letter that starts a word is upper-cased. For example, "o'brien"
                        // gives "O'Brien", since the apostrophe creates a word boundary.
                        name = Regex.Replace(name.ToLower(), @"\b[a-z]", m => m.Value.ToUpper());
                    }
                }



                return name;



            }
            catch (Exception exc)
            {


                // On any exception the name is returned as received.
                return name;
            }
        }

        /// <summary>
        /// Posts a prepared payload with the bearer token and returns the server's reply body as
        /// text. A success body is returned unchanged, and an HTTP error returns the server's own
        /// error body. Other failures return RegistrationResponse JSON with codes 1 to 4.
        /// </summary>
        public static string PostDataSubmission(string AccessToken, string API_URL, string Payload)
        {
            int iErrorCode = -1;
            string sMessge = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            // Check for valid url
            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sMessge = "API End point is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            // Check is valid token is provided
            if (AccessToken == null || AccessToken.Length <= 0)
            {
                iErrorCode = 2;
                sMessge = "Access Token is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            string updatedAPICall = API_URL;
            var request = (HttpWebRequest)WebRequest.Create(new Uri(updatedAPICall));
            // The payload is sent as it is under the JSON:API content type; it is not parsed or
            // checked before sending.
            request.Method = "POST";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            request.Headers.Add("Authorization:Bearer " + AccessToken);

            string result = "";
            try
            {
                // Write HTTP request body to HttpWebRequest.
                string RequestPayload = Payload;
                // A null Payload makes ToString throw here, inside the outer try, so it is
                // reported as code 4.
                byte[] bytes = Encoding.UTF8.GetBytes(RequestPayload.ToString());
                // ContentLength must be the UTF-8 byte count, not the character count.
                request.ContentLength = bytes.Length;
                using (Stream putStream = request.GetRequestStream())
                    putStream.Write(bytes, 0, bytes.Length);

                // Get the response.
                //3. Handle errors returned by the application
                try
                {
                    // Any 4xx or 5xx status throws WebException here, which the catch below turns
                    // into the server's error body.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // Parse the response body. This is json data.

                        StreamReader reader = new StreamReader(response.GetResponseStream());

                        result = reader.ReadToEnd();

                        reader.Close();

                        sMessge += "OK\n";

                        CompanyDetailsRootObject objCompanyDetailsRootObject = new CompanyDetailsRootObject();

                        // A success body is deserialised before it is returned, so one that
                        // Json.NET cannot read into CompanyDetailsRootObject raises an exception
                        // and comes back as code 3 instead.
                        objCompanyDetailsRootObject = JsonConvert.DeserializeObject<CompanyDetailsRootObject>(result);

                        return result;


                    }

                }
                catch (Exception ex)
                {
                    // For a WebException, the server's error response body is returned as-is, so
                    // callers see the registry's own error JSON. Other exceptions return error
                    // code 3.
                    switch (ex.GetType().ToString())
                    {
                        // The type is compared by its full name, so only an exception of exactly
                        // this type takes this branch.
                        case "System.Net.WebException":
                            {
                                System.Net.WebException wex = ex as System.Net.WebException;
                                // When the failure has no response, as with a name-resolution or
                                // connection error, WebException.Response is null. Reading it then
                                // throws inside this catch, and the outer catch reports code 4.
                                return new System.IO.StreamReader(wex.Response.GetResponseStream(), System.Text.Encoding.Default).ReadToEnd();
                            }
                        default:
                            iErrorCode = 3;
                            sMessge = "Exception :" + ex.Message;
                            objRegistrationResponse.message = sMessge;
                            objRegistrationResponse.errorCode = iErrorCode;
                            return JsonConvert.SerializeObject(objRegistrationResponse, settings);
                    }
                }

            }
            catch (Exception ex)
            {
                iErrorCode = 4;
                sMessge = "Exception :" + ex.Message;
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
        }

        /// <summary>
        /// Fetches the prepopulated B1 submission for an entity with a GET to API_URL with the id
        /// appended. With WithMap set, the reply goes through GenerateCompanyData and Company JSON
        /// is returned; otherwise the raw body is returned. Request, parse and mapping failures all
        /// share code 3.
        /// </summary>
        public static string GetPrepopulateB1submission(string API_URL, string accessToken, string CompanyEntityId, bool WithMap = false)
        {

            int iErrorCode = -1;
            string sReturnMessage = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sReturnMessage = "API End point is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
            else if (accessToken == null || accessToken.Length <= 0)
            {
                iErrorCode = 2;
                sReturnMessage = "API key is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            // The entity id is appended to the URL as given.
            API_URL = API_URL + CompanyEntityId;

            // A null CompanyEntityId appends nothing, so the request goes to API_URL as given.
            string sURL = API_URL;

            var request = (HttpWebRequest)WebRequest.Create(new Uri(sURL));
            request.Method = "GET";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            request.Headers.Add("Authorization:Bearer " + accessToken);

            string result = "";
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Parse the response body. This is json data.

                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    result = reader.ReadToEnd();

                    reader.Close();

                    b1RootObject objCompanyDetailsRootObject = new b1RootObject();

                    // The reply is deserialised whether or not WithMap is set, so a body that does
                    // not fit b1RootObject is reported as code 3 even when the raw text was asked
                    // for.
                    objCompanyDetailsRootObject = JsonConvert.DeserializeObject<b1RootObject>(result);

                    // With WithMap set, the B1 response is turned into Company JSON through
                    // GenerateCompanyData; otherwise the raw body is returned.
                    if (WithMap)
                    {
                        // Map all results and set data in "Company" object.
                        return GenerateCompanyData(result);
                    }

                    return result;

                }

            }
            catch (Exception ex)
            {
                iErrorCode = 3;
                sReturnMessage = "Exception :" + ex.Message;
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

        /// <summary>
        /// Runs MapCompany on a company reply that the caller already holds, without sending any
        /// request. It returns the Company JSON, or code 3 error JSON when deserialising or mapping
        /// fails.
        /// </summary>
        public static string GetCompanyDetailsTest(string result)
        {
            int iErrorCode = -1;
            string sReturnMessage = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            try
            {
                try
                {

                    CompanyDetailsRootObject objCompanyDetailsRootObject = new CompanyDetailsRootObject();


                    objCompanyDetailsRootObject = JsonConvert.DeserializeObject<CompanyDetailsRootObject>(result);

                    return MapCompany(objCompanyDetailsRootObject);



                }
                catch (Exception exception)
                {
                    iErrorCode = 3;
                    sReturnMessage = "Exception :" + exception.Message;
                    objRegistrationResponse.message = sReturnMessage;
                    objRegistrationResponse.errorCode = iErrorCode;
                    return JsonConvert.SerializeObject(objRegistrationResponse, settings);
                }
            }

            catch (Exception ex)
            {
                iErrorCode = 4;
                sReturnMessage = "Exception :" + ex.Message;
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
        }

        private static readonly HttpClient mHttpClient = new HttpClient();

        /// <summary>
        /// Uploads one file as multipart form data with a bearer token and returns the server's
        /// body. Its errors use an errors array with title and detail, not RegistrationResponse.
        /// Only HttpRequestException is caught, so other exceptions, such as a malformed Url or a
        /// failure while reading the file, reach the caller.
        /// </summary>
        public static string PostUpload(string AccessToken, string FilePath, string Url)
        {

            try
            {
                // 1. Check that file exists
                if (!File.Exists(FilePath))
                {
                    // Backslashes and quotes in the path are escaped so the error remains valid
                    // JSON.
                    return "{\"errors\": [{\"title\": \"File not found\",\"detail\": \"" + FilePath.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}]}";
                }

                // 2. Build POST upload
                HttpRequestMessage objActionRequest = new HttpRequestMessage(HttpMethod.Post, new Uri(Url));
                // The token is sent as a bearer Authorization header.
                objActionRequest.Headers.Authorization = new AuthenticationHeaderValue("BEARER", AccessToken);

                // The whole file is read into memory and sent as a single part.
                byte[] fileBytes = File.ReadAllBytes(FilePath);
                // The file is sent as multipart form data in a part named "files", under its own
                // file name.
                MultipartFormDataContent multiPartContent = new MultipartFormDataContent
                {
                    { new ByteArrayContent(fileBytes), "files", Path.GetFileName(FilePath) }
                };

                // Assigning the multipart content also gives the request a Content-Type that
                // carries the generated boundary.
                objActionRequest.Content = multiPartContent;

                var client = new HttpClient();

                // The send is waited on synchronously, so the calling thread blocks until the
                // reply arrives.
                HttpResponseMessage respone = client.SendAsync(objActionRequest).GetAwaiter().GetResult();

                // Only 200 and 201 count as success, and the body is returned unchanged.
                if (respone.StatusCode == HttpStatusCode.OK || respone.StatusCode == HttpStatusCode.Created) // HTTP Status 200 (OK) or 201 (Created)
                {
                    // A 200 or 201 body is returned as text, even when it is empty.
                    return respone.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
                else
                {
                    var sReturnedString = respone.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    // A JSON error body from the server is passed through. A non-JSON body is
                    // replaced by a generic error built from the reason phrase.
                    if (sReturnedString.Trim().StartsWith("{"))
                    {
                        // A body that starts with { after trimming is passed through as the error
                        // without checking that it parses.
                        return sReturnedString;
                    }

                    // Worked through: a 404 reply with reason phrase Not Found and an HTML body
                    // returns {"errors": [{"title": "Communication error","detail": "Not
                    // Found"}]}.
                    return "{\"errors\": [{\"title\": \"Communication error\",\"detail\": \"" + respone.ReasonPhrase + "\"}]}";

                }
            }
            catch (HttpRequestException ex)
            {
                // A network failure has no response body; the detail is the message of the
                // failure beneath, as a JSON string.
                string sErrorMessage = (ex.InnerException ?? ex).Message.Trim();

                // JsonConvert.ToString adds the surrounding quotes and escapes the message, so no
                // quotes are written around it here.
                return "{\"errors\": [{\"title\": \"Error\",\"detail\": " + JsonConvert.ToString(sErrorMessage) + "}]}";
            }
        }

        /// <summary>
        /// Builds a Company from a B1 submission reply. Each submission attribute carries an
        /// attribute type id and a group id; the switch picks the Company member by that pair and
        /// reads the needed values by AttributeValueTypeId. A repeated attribute type adds one
        /// entry each time to a list member, while scalar members keep the last value seen.
        /// Exceptions are not caught here and reach the caller.
        /// </summary>
        public static string GenerateCompanyData(string jsonResult)
        {
            CROCallDotNet.VelroVo.B1 objB1 = new CROCallDotNet.VelroVo.B1();

            // Data, Attributes and SubmissionAttributes must all be present, because the foreach
            // dereferences them directly.
            objB1 = JsonConvert.DeserializeObject<CROCallDotNet.VelroVo.B1>(jsonResult);

            Company objCompany = new Company();

            // Each submission attribute is mapped only when its attribute type and group pair
            // match a case below; any other pair is ignored.
            foreach (SubmissionAttribute attributeTypes in objB1.Data.Attributes.SubmissionAttributes)
            {
                var intAttributeTypeDto = attributeTypes.AttributeTypeDto.AttributeTypeId;
                var intGroup = attributeTypes.Group.AttributeGroupId;


                switch (intAttributeTypeDto)
                {
                    case 1005: //1005 Forms_Company_Name_Secretaries new add
                        // Every case also checks the group id, so an attribute type that appears
                        // under another group is ignored.
                        if (intGroup == 1002)
                        {
                            // Every value lookup in this method takes the first value entry with
                            // the requested AttributeValueTypeId; later entries of the same type
                            // are ignored.
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyEmail).FirstOrDefault();

                            // Here a present entry passes its Value through even when that Value
                            // is null, whereas many later fields also test Value for null.
                            objCompany.RegisteredEmail = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanySize).FirstOrDefault();

                            // CompanySize is parsed as a 16-bit integer and is 0 when absent.
                            objCompany.CompanySize = (objAttributeValuesObj == null) ? 0 : Convert.ToInt16(objAttributeValuesObj.Value);
                        }
                        break;

                    case 1006: // 1006 Forms_Accounts_AccountsFinancialYear new add
                        if (intGroup == 1002)
                        {
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.FinancialYearFromDate).FirstOrDefault();

                            // A missing financial-year date defaults to the current time, not to
                            // an empty value. The same default applies to the other dates below
                            // unless shown otherwise.
                            objCompany.FYStart = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.FinancialYearToDate).FirstOrDefault();

                            objCompany.FYEnd = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AnnualReturnDate).FirstOrDefault();

                            // ReturnDate is assigned only when a value exists; without one it
                            // keeps the value Company starts with.
                            if (objAttributeValuesObj != null && objAttributeValuesObj.Value != null)
                            {
                                objCompany.ReturnDate = Convert.ToDateTime(objAttributeValuesObj.Value);
                            }

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RetainChangeARD).FirstOrDefault();
                            // Convert.ToInt16 gives 0 for a null Value and throws FormatException
                            // for text that is not a whole number.
                            objCompany.RetainChangeARDValue = (objAttributeValuesObj == null) ? 0 : Convert.ToInt16(objAttributeValuesObj.Value);
                            // These two flags are set the same way whenever this attribute type
                            // appears.
                            objCompany.RetainARDAnniversary = true;
                            objCompany.DontRetainARDAnniversary = false;
                        }
                        break;

                    case 1007: // 1007 Forms_Accounts_AuditorDetails new add
                        if (intGroup == 1002)
                        {
                            // Each 1007 attribute in group 1002 adds one AuditorDetails entry,
                            // with empty strings for absent values.
                            AuditorDetails objAuditorDetails = new AuditorDetails();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AuditorName).FirstOrDefault();
                            objAuditorDetails.AuditorName = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AuditorRegistrationNumber).FirstOrDefault();
                            objAuditorDetails.AuditorRegistrationNumber = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AuditorType).FirstOrDefault();
                            objAuditorDetails.AuditorType = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AuditorExemptionType).FirstOrDefault();
                            objAuditorDetails.AuditorExemptionType = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;

                            // The list is created only when the first entry arrives. While it
                            // stays null, the serializer settings at the end leave it out of the
                            // JSON.
                            if (objCompany.AuditorDetails == null)
                            {
                                objCompany.AuditorDetails = new List<AuditorDetails>();
                            }
                            objCompany.AuditorDetails.Add(objAuditorDetails);
                        }
                        break;

                    case 1023:// 1023 Forms_Accounts_AccountsFinancialRequirements new add
                        if (intGroup == 1002)
                        {
                            ULCCompanyTypes objULCCompanyTypes = new ULCCompanyTypes();

                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.FinancialStatementsRequired).FirstOrDefault();
                            objULCCompanyTypes.FinancialStatementsRequired = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ReasonsForNoUpload).FirstOrDefault();
                            objULCCompanyTypes.ReasonsForNoUpload = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;
                        }
                        break;

                    case 1008:// 1008 Forms_Accounts_RegisteredOfficeAddress new add
                        if (intGroup == 1003)
                        {
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyRegisteredOfficeAddress).FirstOrDefault();

                            // The registered office address is stored as one string in
                            // RegisteredAddress, which is a different member from the
                            // RegisterAddress object that MapCompany fills.
                            objCompany.RegisteredAddress = (objAttributeValuesObj != null) ? objAttributeValuesObj.Value : string.Empty;
                        }
                        break;

                    case 1009:// Forms_Accounts_AccountsOtherAddress new add
                        if (intGroup == 1003)
                        {
                            CompanyOtherAddress objCompanyOtherAddress = new CompanyOtherAddress();

                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyOtherAddressesTypes).FirstOrDefault();
                            objCompanyOtherAddress.CompanyOtherAddressesTypes = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyOtherAddressIsWebAddress).FirstOrDefault();
                            objCompanyOtherAddress.CompanyOtherAddressIsWebAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyOtherFullAddress).FirstOrDefault();
                            objCompanyOtherAddress.CompanyOtherFullAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyOtherWebAddress).FirstOrDefault();
                            objCompanyOtherAddress.CompanyOtherWebAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;


                        }
                        break;

                    case 1010: // 1010 Forms_Accounts_Secretaries new add
                        if (intGroup == 1004)
                        {
                            // Group 1004 carries one secretary per attribute, and each becomes a
                            // new Secretary appended to Secretaries.
                            Secretary objSecretary = new Secretary();
                            // Organisation Type
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryFirstName).FirstOrDefault();
                            objSecretary.Forename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Organisation Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryLastName).FirstOrDefault();
                            objSecretary.Surname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Secretary Previous Forenames
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryPreviousFirstName).FirstOrDefault();
                            objSecretary.PreviousForename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Secretary Previous Surnames
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryPreviousLastName).FirstOrDefault();
                            objSecretary.PreviousSurname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Secretary Email Address
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryEmailAddress).FirstOrDefault();
                            objSecretary.Email = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Date of Birth
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryDob).FirstOrDefault();
                            objSecretary.DateOfBirth = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;
                            // Full Single line Address ex Nationality
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryAddress).FirstOrDefault();
                            objSecretary.FullAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Is Joint Secretary?
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryIsJointSecretary).FirstOrDefault();
                            // Convert.ToBoolean accepts True or False in any letter case, with
                            // surrounding whitespace; text such as 1 or yes throws
                            // FormatException.
                            objSecretary.SecretaryIsJointSecretary = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                            // Is Assistant Secretary?
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretary).FirstOrDefault();
                            objSecretary.AssistantSecretary = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;

                            // Secretary Entity Type:
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryEntityType).FirstOrDefault();
                            // Convert.ToInt16 throws FormatException here for non-numeric text,
                            // and that exception leaves the method.
                            int intEntityType = (objAttributeValuesObj == null || objAttributeValuesObj.Value == null) ? 0 : Convert.ToInt16(objAttributeValuesObj.Value);
                            // Entity types 1 to 6 map to a descriptive label; any other value
                            // leaves SecretaryEntityType unset.
                            switch (intEntityType)
                            {
                                case 1:
                                    objSecretary.SecretaryEntityType = "Body Corporate Registered Abroad";
                                    break;

                                case 2:
                                    objSecretary.SecretaryEntityType = "EEA Resident Individual";
                                    break;

                                case 3:
                                    objSecretary.SecretaryEntityType = "Irish Registered Company";
                                    break;
                                case 4:
                                    objSecretary.SecretaryEntityType = "Non - EEA Resident Individual";
                                    break;
                                case 5:
                                    objSecretary.SecretaryEntityType = "Other Body Corporate formed in Ireland";
                                    break;
                                case 6:
                                    objSecretary.SecretaryEntityType = "Partnership not registered as a business name in Ireland";
                                    break;
                            }

                            // CRO Number
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryCompanyNo).FirstOrDefault();
                            // RegisteredNumber and EnterpriseName are filled for every secretary,
                            // as empty strings when absent, whether or not the secretary is a
                            // person.
                            objSecretary.RegisteredNumber = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Where Registration Number not available
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.SecretaryCompanyName).FirstOrDefault();
                            objSecretary.EnterpriseName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            if (objCompany.Secretaries == null)
                            {
                                objCompany.Secretaries = new List<Secretary>();
                            }
                            objCompany.Secretaries.Add(objSecretary);
                        }
                        break;

                    case 1011: // 1011 Forms_Accounts_JointSecretaries new add
                        if (intGroup == 1004)
                        {
                            // Each 1011 attribute in group 1004 adds one JointSecretary; its
                            // boolean defaults to false when absent.
                            JointSecretary objJointSegretary = new JointSecretary();
                            // Is the joint secretary a body corporate?
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryIsCompany).FirstOrDefault();
                            objJointSegretary.JointSecretaryIsCompany = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                            // First Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryFirstName).FirstOrDefault();
                            objJointSegretary.JointSecretaryFirstName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Last Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryLastName).FirstOrDefault();
                            objJointSegretary.JointSecretaryLastName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Company Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryCompanyName).FirstOrDefault();
                            objJointSegretary.JointSecretaryCompanyName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Email Address
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryEmailAddress).FirstOrDefault();
                            objJointSegretary.JointSecretaryEmailAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Full Single line Address ex Nationality
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryAddress).FirstOrDefault();
                            objJointSegretary.JointSecretaryAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Date of Birth
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.JointSecretaryDob).FirstOrDefault();
                            objJointSegretary.JointSecretaryDob = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;

                            if (objCompany.JointSecretaries == null)
                            {
                                objCompany.JointSecretaries = new List<JointSecretary>();
                            }
                            objCompany.JointSecretaries.Add(objJointSegretary);
                        }
                        break;

                    case 1012: //1012 Forms_Accounts_AssistantSecretaries new add
                        if (intGroup == 1004)
                        {
                            // Each 1012 attribute in group 1004 adds one AssistantSecretary to
                            // AssistantSecretaries.
                            AssistantSecretary objAssistantSegretary = new AssistantSecretary();
                            // Is the assistant secretary a body corporate?
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryIsCompany).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryIsCompany = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                            // First Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryFirstName).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryFirstName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Last Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryLastName).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryLastName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            //Date of Birth
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryDob).FirstOrDefault();
                            // Unlike the other dates, a missing assistant secretary date of birth
                            // stays null.
                            objAssistantSegretary.AssistantSecretaryDob = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : null;
                            //Email
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryEmail).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryEmail = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Company Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryCompanyName).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryCompanyName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;


                            // Full Single line Address ex Nationality
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AssistantSecretaryAddress).FirstOrDefault();
                            objAssistantSegretary.AssistantSecretaryAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            if (objCompany.AssistantSecretaries == null)
                            {
                                objCompany.AssistantSecretaries = new List<AssistantSecretary>();
                            }
                            objCompany.AssistantSecretaries.Add(objAssistantSegretary);
                        }
                        break;

                    case 1013:// 1013 Forms_Accounts_Directors new add
                        if (intGroup == 1005)
                        {

                            // Each 1013 attribute in group 1005 adds one Director to Directors.
                            Director objDirector = new Director();
                            // Organisation Type

                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorType).FirstOrDefault();


                            if (objAttributeValuesObj != null && objAttributeValuesObj.Value != null)
                            {
                                // Director type values 2011, 2012 and 2013 map to labels; any
                                // other present value is stored as "0", and a missing value leaves
                                // the type unset.
                                if (Convert.ToInt16(objAttributeValuesObj.Value) == 2011)
                                {
                                    objDirector.DirectorType = "Director";
                                }
                                else if (Convert.ToInt16(objAttributeValuesObj.Value) == 2012)
                                {
                                    objDirector.DirectorType = "Director-Alternate";
                                }
                                else if (Convert.ToInt16(objAttributeValuesObj.Value) == 2013)
                                {
                                    objDirector.DirectorType = "Director-Shadow";
                                }
                                else
                                {
                                    objDirector.DirectorType = "0";
                                }
                            }

                            // AlternateDirector is assigned again below from attribute 2149, and
                            // that later assignment is the value kept.
                            objDirector.AlternateDirector = (objDirector.DirectorType == "Director-Alternate") ? true : false;
                            // Organisation Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorFirstName).FirstOrDefault();
                            objDirector.Forename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // First Name
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorLastName).FirstOrDefault();
                            objDirector.Surname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Director Previous Forenames
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorPreviousFirstName).FirstOrDefault();
                            objDirector.PreviousForename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Secretary Previous Surnames
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorPreviousLastName).FirstOrDefault();
                            objDirector.PreviousSurname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Delivering body Address?
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorEmailAddress).FirstOrDefault();
                            objDirector.Email = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Date of Birth
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorDob).FirstOrDefault();
                            objDirector.DateOfBirth = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;
                            // Is In the EEA?
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorEEAResident).FirstOrDefault();
                            objDirector.EEAResident = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                            // Nationality
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorNationality).FirstOrDefault();
                            ICountryProvider countryProvider = new CountryProvider();
                            // The value is an id looked up through the country provider, and the
                            // stored nationality is the provider's Name.
                            objDirector.Nationality = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? countryProvider.GetById(objAttributeValuesObj.Value).Name : string.Empty;
                            //Occupation
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorOccupation).FirstOrDefault();
                            IDirectorOccupationProvider directorOccupationProvider = new DirectorOccupationProvider();
                            // The occupation is stored as the provider's Name for the given id.
                            objDirector.Occupation = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? directorOccupationProvider.GetById(objAttributeValuesObj.Value).Name : string.Empty;
                            // Home Address
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.DirectorAddress).FirstOrDefault();
                            // The home address is a single text value, stored in DirectorAddress
                            // and not in the DirAddress object that MapCompany fills.
                            objDirector.DirectorAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            // Alternate Director
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.AlternateDirectorFirstName).FirstOrDefault();
                            // Any non-empty value for attribute 2149 counts as an alternate
                            // director.
                            objDirector.AlternateDirector = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value.Length > 0 : false;
                            if (objCompany.Directors == null)
                            {
                                objCompany.Directors = new List<Director>();
                            }
                            objCompany.Directors.Add(objDirector);
                        }
                        break;

                    case 1026: // 1026 Forms_Other_Directorships_Upload_Add new
                        if (intGroup == 1006)
                        {
                            OtherDirectorshipOption objODO = new OtherDirectorshipOption();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.CompanyOtherDirectorshipOption).FirstOrDefault();

                            if (Convert.ToInt16(objAttributeValuesObj.Value) == 1)
                            {
                                objODO.CompanyOtherDirectorshipOption = "Adding Other Directorship(s)";
                            }
                            else if (Convert.ToInt16(objAttributeValuesObj.Value) == 2)
                            {
                                objODO.CompanyOtherDirectorshipOption = "Uploaded Other Directorship(s)";
                            }
                            else
                            {
                                objODO.CompanyOtherDirectorshipOption = string.Empty;
                            }
                        }
                        break;

                    case 1014: //1014 Forms_Other_Directorships_Add new
                        if (intGroup == 1006)
                        {
                            // Each 1014 attribute in group 1006 adds one OtherDirectorship with
                            // name, company name and company number, each empty when absent.
                            OtherDirectorship objOthDirc = new OtherDirectorship();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.OtherDirectorName).FirstOrDefault();
                            objOthDirc.OtherDirectorName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.OtherDirectorCompanyName).FirstOrDefault();
                            objOthDirc.CompanyName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.OtherDirectorCompanyNumber).FirstOrDefault();
                            objOthDirc.CompanyNumber = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            if (objCompany.OtherDirectorship == null)
                            {
                                objCompany.OtherDirectorship = new List<OtherDirectorship>();
                            }
                            objCompany.OtherDirectorship.Add(objOthDirc);
                        }
                        break;

                    case 1015:// 1015 Forms_RegisteredPerson new add
                        if (intGroup == 1007)
                        {
                            List<RegisteredPerson> lstRegPersons = new List<RegisteredPerson>();
                            // Each 1015 attribute in group 1007 adds one RegisteredPerson with
                            // names, dates and a one-line address.
                            RegisteredPerson objRegPerson = new RegisteredPerson();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RegisteredPersonFirstName).FirstOrDefault();
                            objRegPerson.Forename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RegisteredPersonLastName).FirstOrDefault();
                            objRegPerson.Surname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RegisteredPersonDob).FirstOrDefault();
                            objRegPerson.DateOfBirth = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RegisteredPersonDateOfAppointment).FirstOrDefault();
                            objRegPerson.Appointed = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.RegisteredPersonAddress).FirstOrDefault();
                            objRegPerson.RegPersonFullAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            if (objCompany.RegisteredPersons == null)
                            {
                                objCompany.RegisteredPersons = new List<RegisteredPerson>();
                            }
                            objCompany.RegisteredPersons.Add(objRegPerson);
                        }
                        break;

                    case 1027:// 1027 Forms_ShareCapital new add
                        if (intGroup == 1009)
                        {

                        }
                        break;

                    case 1018:// 1018 Forms_MembersDetails new
                        if (intGroup == 1009)
                        {
                            // Each 1018 attribute in group 1009 adds one MemberDetails entry with
                            // forename, surname and address text.
                            MemberDetails objMembDetails = new MemberDetails();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.MemberDetailsFirstName).FirstOrDefault();
                            objMembDetails.Forename = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.MemberDetailsLastName).FirstOrDefault();
                            objMembDetails.Surname = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.MemberDetailsAddress).FirstOrDefault();
                            objMembDetails.MemberAddress = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            if (objCompany.MemberDetailsAll == null)
                            {
                                objCompany.MemberDetailsAll = new List<MemberDetails>();
                            }
                            objCompany.MemberDetailsAll.Add(objMembDetails);
                        }
                        break;

                    case 1019:// 1019 SharesHeld new
                        if (intGroup == 1009)
                        {
                            // The share counts and share class are kept as text exactly as the
                            // reply gives them, not parsed as numbers.
                            SharesHeld objShHeld = new SharesHeld();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareHeldName).FirstOrDefault();
                            objShHeld.ShareHeldName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareHeldNumberOfSharesHeld).FirstOrDefault();
                            objShHeld.ShareHeldNumberOfSharesHeld = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareHeldNumberOfSharesHeldClass).FirstOrDefault();
                            objShHeld.ShareHeldNumberOfSharesHeldClass = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;

                            if (objCompany.SharesHeldAll == null)
                            {
                                objCompany.SharesHeldAll = new List<SharesHeld>();
                            }
                            objCompany.SharesHeldAll.Add(objShHeld);
                        }
                        break;

                    case 1020:// 1020 ShareTransfer new
                        if (intGroup == 1009)
                        {
                            // Each 1020 attribute in group 1009 adds one ShareTransfer. A quantity
                            // that is not a whole number within the 64-bit range throws.
                            ShareTransfer objShTransfer = new ShareTransfer();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareTransferorName).FirstOrDefault();
                            objShTransfer.TransferorName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareTransfereeName).FirstOrDefault();
                            objShTransfer.TransfereeName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.TotalShareTransferred).FirstOrDefault();
                            // The transfer quantity is read as a 64-bit integer and is 0 when
                            // missing.
                            objShTransfer.TransferQty = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? System.Convert.ToInt64(objAttributeValuesObj.Value) : 0;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.ShareTransferDate).FirstOrDefault();
                            objShTransfer.TransferDate = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToDateTime(objAttributeValuesObj.Value) : DateTime.Now;

                            if (objCompany.ShareTransfers == null)
                            {
                                objCompany.ShareTransfers = new List<ShareTransfer>();
                            }
                            objCompany.ShareTransfers.Add(objShTransfer);
                        }
                        break;

                    case 1025: //1025 Forms_ChangeOfRegisteredMembers new
                        if (intGroup == 1010)
                        {

                        }
                        break;

                    case 1021: // 1021 PoliticalDonationDetails new
                        if (intGroup == 1010)
                        {
                            // Each 1021 attribute in group 1010 adds one PoliticalDonationDetails
                            // entry. float.Parse throws for text that is not a number, and a float
                            // keeps about seven significant digits, so 1234567.89 is stored as
                            // 1234567.875.
                            PoliticalDonationDetails objPoDonationDetails = new PoliticalDonationDetails();
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.PoliticalDonationName).FirstOrDefault();
                            objPoDonationDetails.PoliticalDonationName = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.PoliticalDonationCurrency).FirstOrDefault();
                            objPoDonationDetails.PoliticalDonationCurrency = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? objAttributeValuesObj.Value : string.Empty;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.PoliticalDonationAmount).FirstOrDefault();
                            // Parsing uses the invariant culture, so "1234.50" reads the same on
                            // any machine locale. A missing amount becomes 0.
                            objPoDonationDetails.PoliticalDonationAmount = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? float.Parse(objAttributeValuesObj.Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : float.Parse("0", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                            if (objCompany.PoliticalDonationDetailsAll == null)
                            {
                                objCompany.PoliticalDonationDetailsAll = new List<PoliticalDonationDetails>();
                            }
                            objCompany.PoliticalDonationDetailsAll.Add(objPoDonationDetails);
                        }
                        break;

                    case 1016:// 1016 Forms_Finance_Share_Capital_New new add
                        if (intGroup == 1008)
                        {
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.TotalAuthorisedShareCapital).FirstOrDefault();
                            // The authorised capital total also parses with the invariant culture;
                            // the currency is the provider's Name for the given id.
                            objCompany.TotalAuthorisedCapital = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? float.Parse(objAttributeValuesObj.Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : float.Parse("0", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.TotalAuthorisedShareCapitalCurrency).FirstOrDefault();
                            ICurrencyProvider currencyProvider = new CurrencyProvider();
                            objCompany.TotalAuthorisedShareCapitalCurrency = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? currencyProvider.GetById(objAttributeValuesObj.Value).Name : string.Empty;


                        }
                        break;

                    case 1017:// 1017 Forms_Finance_Share_Capital_Paid_up new add
                        if (intGroup == 1008)
                        {
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.IssuedShareCapital).FirstOrDefault();
                            // Issued capital follows the same invariant-culture rule, with 0 when
                            // missing.
                            objCompany.IssuedCapital = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? float.Parse(objAttributeValuesObj.Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : float.Parse("0", System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            ICurrencyProvider currencyProvider = new CurrencyProvider();
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.IssuedShareCapitalCurrency).FirstOrDefault();
                            objCompany.IssuedCapitalCurrency = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? currencyProvider.GetById(objAttributeValuesObj.Value).Name : string.Empty;
                        }
                        break;

                    case 1022: //1022 Forms_Accounts_Sign_Off new add
                        if (intGroup == 1011)
                        {
                            // The two verification flags default to false when absent and accept
                            // True or False text.
                            AttributeValuesDto objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.IsVerificationAccountDetailsOk).FirstOrDefault();
                            objCompany.IsVerificationAccountDetailsOk = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                            objAttributeValuesObj = attributeTypes.AttributeValuesDtos.Where(l => l.AttributeValueType.AttributeValueTypeId == (int)Enum.enumAttributeValueTypeId.IsVerificationDetailsOk).FirstOrDefault();
                            objCompany.IsVerificationDetailsOk = (objAttributeValuesObj != null && objAttributeValuesObj.Value != null) ? Convert.ToBoolean(objAttributeValuesObj.Value) : false;
                        }
                        break;
                }
            }

            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            // Dates in the result are written as yyyy-MM-dd.
            settings.DateFormatString = "yyyy-MM-dd";
            // Because dates are written as year-month-day only, the time part of values such as
            // the DateTime.Now defaults is dropped from the JSON.
            return JsonConvert.SerializeObject(objCompany, settings);
        }

        /// <summary>
        /// Downloads a document with a GET to API_URL with DocumentID appended, and writes the body
        /// into the folder FilePath under the name taken from the Content-Disposition header. It
        /// returns an empty string when the file was written, a plain-text message when the folder
        /// does not exist, and RegistrationResponse JSON for missing inputs or any exception.
        /// </summary>
        public static string DoDownload(string API_URL, string AccessToken, string DocumentID, string FilePath)
        {
            int iErrorCode = -1;
            string sMessge = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sMessge = "API End point is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
            else if (AccessToken == null || AccessToken.Length <= 0)
            {
                iErrorCode = 2;
                sMessge = "API key is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }



            // The document id is appended directly to the endpoint URL.
            API_URL = API_URL + DocumentID;

            string sURL = API_URL;

            //* Api call to GetDownloadDocID
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sURL));
            request.Method = "GET";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            request.Headers.Add("Authorization:Bearer " + AccessToken);

            string result = "";
            try
            {

                // A non-success status throws WebException here and returns code 3, so nothing is
                // written for an error reply.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // Get file name from http header:
                    var contentDisposition = response.Headers["Content-Disposition"];

                    string[] fileContentDisposition = contentDisposition.Split(';');

                    // The file name comes from the Content-Disposition header. For example,
                    // 'attachment; filename="report.pdf"' yields report.pdf after the quotes are
                    // trimmed.
                    string fileName = Array.FindAll(fileContentDisposition, s => s.Contains("filename="))[0];
                    fileName = fileName.Substring(fileName.IndexOf('=') + 1).Trim().Trim('"');
                    // Path.GetFileName keeps only the last path component, dropping any directory
                    // part the header value carries.
                    fileName = Path.GetFileName(fileName);

                    // A trailing backslash is needed so that concatenating the file name gives a
                    // path inside the folder. It also makes the prefix check below compare whole
                    // folder names.
                    if (!FilePath.EndsWith(@"\"))
                    {
                        // For example, C:\docs becomes C:\docs\, so the name a.pdf gives
                        // C:\docs\a.pdf rather than C:\docsa.pdf.
                        FilePath = FilePath + @"\";
                    }

                    BinaryReader sr = new BinaryReader(response.GetResponseStream());

                    // Exactly Content-Length bytes are read from the body stream.
                    byte[] b1 = sr.ReadBytes((int)response.ContentLength);

                    // The folder check runs after the body has been read, so the download
                    // completes even when the file will not be saved.
                    if (Directory.Exists(FilePath))
                    {
                        string baseFolder = Path.GetFullPath(FilePath);
                        // GetFullPath resolves any . and .. segments first, so the prefix test
                        // below compares the resolved locations.
                        string targetFile = Path.GetFullPath(FilePath + fileName);
                        // The write goes ahead only if the resolved target lies under the resolved
                        // folder and is longer than it. For example, folder C:\docs\ and name
                        // a.pdf give C:\docs\a.pdf, which passes; an empty name resolves to the
                        // folder itself and is rejected.
                        if (string.IsNullOrEmpty(fileName) || !targetFile.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase) || targetFile.Length <= baseFolder.Length)
                        {
                            throw new InvalidOperationException("Invalid file name: " + fileName);
                        }
                        // WriteAllBytes replaces an existing file of the same name.
                        File.WriteAllBytes(targetFile, b1);
                        // An empty string signals success; any other return is a message or error
                        // JSON.
                        result = "";
                    }
                    else
                    {
                        // A missing target folder is reported as plain text, not as error JSON.
                        result = "Location not found: " + FilePath;
                    }



                    // At this point result is either empty or the folder message; exceptions have
                    // already left through the catch.
                    return result;

                }

            }
            catch (Exception ex)
            {
                // Code 3 covers request failures, a bad header, the invalid-name check and
                // file-system errors alike. It also covers a reply without Content-Length, where
                // ContentLength is -1 and ReadBytes throws.
                iErrorCode = 3;
                sMessge = "Exception :" + ex.Message;
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

        /// <summary>
        /// Posts the same credentials body as GetAccessTokenFromUrl to Url, and this time also
        /// sends a bearer token header. A missing URL or key gives codes 1 and 2, and send and read
        /// failures give codes 4 and 3.
        /// </summary>
        public static string GeDownLoadDocId(string CROAPIKey, string CROUserName, string CROPassword, string Url, string accessToken)
        {

            int iErrorCode = -1;
            string sMessge = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            if (Url == null || Url.Length <= 0)
            {
                iErrorCode = 1;
                sMessge = "API End point is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            if (CROAPIKey == null || CROAPIKey.Length <= 0)
            {
                iErrorCode = 2;
                sMessge = "API key is missing";
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            string sAccessToken = string.Empty;

            // Providing the request body (Json)
            StringBuilder objStringBuilder = new StringBuilder();
            // This is the same JSON:API credentials layout as in GetAccessTokenFromUrl, but here
            // it is not parsed before sending, so the text goes out exactly as built.
            objStringBuilder.Append("{\"data\":{");
            objStringBuilder.Append("\"type\" : \"credentials\",");
            objStringBuilder.Append("\"attributes\":{");
            objStringBuilder.Append("\"apiKey\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROAPIKey);
            objStringBuilder.Append("\"");
            objStringBuilder.Append(",");
            objStringBuilder.Append("\"username\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROUserName);
            objStringBuilder.Append("\"");
            objStringBuilder.Append(",");
            objStringBuilder.Append("\"password\" :");
            objStringBuilder.Append("\"");
            objStringBuilder.Append(CROPassword);
            objStringBuilder.Append("\"");
            objStringBuilder.Append("}}}");


            var sAccessTokenURL = Url;

            // Create an HTTP web request using the URL:
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sAccessTokenURL));
            request.Method = "POST";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            // Unlike the token request, this one also carries the caller's bearer token.
            request.Headers.Add("Authorization:Bearer " + accessToken);

            string result = "";
            try
            {

                // Write HTTP request body to HttpWebRequest.
                byte[] bytes = Encoding.UTF8.GetBytes(objStringBuilder.ToString());
                request.ContentLength = bytes.Length;
                using (Stream putStream = request.GetRequestStream())
                    putStream.Write(bytes, 0, bytes.Length);

                // Get the response.
                try
                {
                    // A 4xx or 5xx status throws here and is reported as code 3.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // Parse the response body. This is json data.

                        StreamReader reader = new StreamReader(response.GetResponseStream());

                        result = reader.ReadToEnd();

                        reader.Close();


                        return sAccessToken;


                    }
                }
                catch (Exception exception)
                {
                    iErrorCode = 3;
                    sMessge = "Exception :" + exception.Message;
                    objRegistrationResponse.message = sMessge;
                    objRegistrationResponse.errorCode = iErrorCode;


                    return JsonConvert.SerializeObject(objRegistrationResponse, settings);
                }

            }

            catch (Exception ex)
            {
                iErrorCode = 4;
                sMessge = "Exception :" + ex.Message;
                objRegistrationResponse.message = sMessge;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
        }

        /// <summary>
        /// Searches companies by name and returns a JSON array of name and number pairs, an empty
        /// string when nothing matched, or error JSON with codes 1 to 3.
        /// </summary>
        public static string GetListOfCompanyByName(string API_URL, string accessToken, string CompanyName)
        {

            int iErrorCode = -1;
            string sReturnMessage = "";
            RegistrationResponse objRegistrationResponse = new RegistrationResponse();
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            if (API_URL == null || API_URL.Length <= 0)
            {
                iErrorCode = 1;
                sReturnMessage = "API End point is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }
            else if (accessToken == null || accessToken.Length <= 0)
            {
                iErrorCode = 2;
                sReturnMessage = "API key is missing";
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

            // The literal placeholder "CompanyName" in the URL template is replaced by the name
            // searched for, URL-encoded so that an ampersand or hash stays part of the name.
            API_URL = API_URL.Replace("CompanyName", Uri.EscapeDataString(CompanyName ?? ""));
            // For example, the name A & B is inserted as A%20%26%20B, and a null name inserts
            // nothing.
            string sURL = API_URL;

            //* Api call to get Companiest details
            var request = (HttpWebRequest)WebRequest.Create(new Uri(sURL));
            request.Method = "GET";
            request.ContentType = "application/vnd.api+json";
            request.Accept = "application/json";
            request.Headers.Add("Authorization:Bearer " + accessToken);

            string result = "";
            try
            {
                // A single try covers the request, the parsing and the mapping, so each of those
                // failures returns code 3.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Parse the response body. This is json data.

                    StreamReader reader = new StreamReader(response.GetResponseStream());

                    result = reader.ReadToEnd();

                    reader.Close();

                    ListOfCompany.RootListOfCompany objCompanyListDetailsRootObject = new ListOfCompany.RootListOfCompany();

                    objCompanyListDetailsRootObject = JsonConvert.DeserializeObject<ListOfCompany.RootListOfCompany>(result);

                    // Each match is reduced to name and number. No matches produce an empty string
                    // rather than an empty JSON array.
                    return MapListOfCompany(objCompanyListDetailsRootObject);

                }

            }

            catch (Exception ex)
            {
                iErrorCode = 3;
                sReturnMessage = "Exception :" + ex.Message;
                objRegistrationResponse.message = sReturnMessage;
                objRegistrationResponse.errorCode = iErrorCode;
                return JsonConvert.SerializeObject(objRegistrationResponse, settings);
            }

        }

    }
}
