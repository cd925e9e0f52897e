using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CROCallDotNet;
using CROCallDotNet.VelroVo;
using Data = CROCallDotNet.VelroVo.Data;
using Attributes = CROCallDotNet.VelroVo.Attributes;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Api
{
    [Collection("Api")]
    public class CompanyRegistryTests
    {
        readonly string api;
        readonly string token;

        public CompanyRegistryTests(ApiStandIn standIn)
        {
            api = standIn.Url + "/cro/api/v2";
            token = clsApiCallMethod.GetAccessTokenFromUrl("key", "agent", "pwd", api + "/auth/login");
        }

        [Fact]
        public void LoginGivesAJwtThatTheRegistryCacheKeepsPerUser()
        {
            // A JWT is three base64url parts joined by dots, so three pieces show the login
            // returned a token and not the error JSON that a refused login gives.
            Assert.Equal(3, token.Split('.').Length);
            // The expiry read from the token must lie more than 59 minutes after the moment of
            // this check.
            Assert.True(DateTime.Parse(clsApiCallMethod.GetTokenExpiry(token)) > DateTime.Now.AddMinutes(59));

            // The cache lives under this key of HKEY_CURRENT_USER; deleting it (false means no
            // error if it is absent) and recreating it empty means the first lookup below starts
            // from an empty cache.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\Relate Software\\Company Scretary", false);
            Registry.CurrentUser.CreateSubKey("Software\\Relate Software\\Company Scretary").Dispose();
            string first = clsApiCallMethod.GetAccessTokenFromRegistry("key", "agent", "pwd", api + "/auth/login");
            // Waiting past a whole second lets the equality below show that the token came from
            // the cache rather than from a new login at a later second.
            System.Threading.Thread.Sleep(1100);
            Assert.Equal(first, clsApiCallMethod.GetAccessTokenFromRegistry("key", "agent", "pwd", api + "/auth/login"));
            // A different user name must not be given agent's cached token, which shows the cache
            // is kept per user.
            Assert.NotEqual(first, clsApiCallMethod.GetAccessTokenFromRegistry("key", "other", "pwd", api + "/auth/login"));

            // GeDownLoadDocId posts the same credentials body, which the server must be able to read.
            Assert.Equal("", clsApiCallMethod.GeDownLoadDocId("key", "agent", "pwd", api + "/auth/login", token));
        }

        [Fact]
        public void RefusedLoginAndMissingOrForeignTokensGiveTheErrorCodes()
        {
            // With an empty password the client returns the server's error JSON in place of a
            // token, and errorCode 3 marks a refused login.
            Assert.Equal(3, (int)JObject.Parse(clsApiCallMethod.GetAccessTokenFromUrl("key", "agent", "", api + "/auth/login"))["errorCode"]);
            // An empty token gives errorCode 2, which is distinct from the 3 given below for a
            // token that fails checking.
            Assert.Equal(2, (int)JObject.Parse(clsApiCallMethod.GetRelevantEntityID(api + "/companies/search?registeredNumber=", "", "654321"))["errorCode"]);
            // Keeps the header and payload with their trailing dot and puts AAAA where the
            // signature was, so the token is still well formed but its signature cannot match.
            string forged = token.Substring(0, token.LastIndexOf('.') + 1) + "AAAA";
            Assert.Equal(3, (int)JObject.Parse(clsApiCallMethod.GetRelevantEntityID(api + "/companies/search?registeredNumber=", forged, "654321"))["errorCode"]);
        }

        [Fact]
        public void FindsACompanyByNumberAndByName()
        {
            // Registered number 654321 maps to entity id E0100234, which the detail and prefill
            // tests look up. An unknown number gives an empty string rather than an error.
            Assert.Equal("E0100234", clsApiCallMethod.GetRelevantEntityID(api + "/companies/search?registeredNumber=", token, "654321"));
            Assert.Equal("", clsApiCallMethod.GetRelevantEntityID(api + "/companies/search?registeredNumber=", token, "999"));

            // Lower-case harbour still finds HARBOUR VIEW TRADING LIMITED (654321). Only the first
            // two results are checked, in the order 654321 then 712004, and a search with no match
            // gives an empty string instead of an empty array.
            var list = JArray.Parse(clsApiCallMethod.GetListOfCompanyByName(api + "/companies/search?registeredName=CompanyName", token, "harbour"));
            Assert.Equal(new[] { "654321", "712004" }, new[] { (string)list[0]["CompanyNumber"], (string)list[1]["CompanyNumber"] });
            Assert.Equal("", clsApiCallMethod.GetListOfCompanyByName(api + "/companies/search?registeredName=CompanyName", token, "nomatch"));
            // An unencoded & would end the query value at "Harbour ", so a single match of 733150
            // shows the whole name reached the server.
            var quay = JArray.Parse(clsApiCallMethod.GetListOfCompanyByName(api + "/companies/search?registeredName=CompanyName", token, "Harbour & Quay"));
            Assert.Equal("733150", (string)Assert.Single(quay)["CompanyNumber"]);
        }

        [Fact]
        public void CompanyDetailsMapOfficersAddressAndType()
        {
            // The final true asks for the mapped form (CompanyName, Directors, Secretaries and so
            // on), while the call without it returns the service's own JSON with data.id.
            var c = JObject.Parse(clsApiCallMethod.GetCompanyDetails(api + "/companies/id", "E0100234", token, true));
            Assert.Equal("HARBOUR VIEW TRADING LIMITED", (string)c["CompanyName"]);
            Assert.Equal("LTD", (string)c["CompanyTypeCode"]);
            Assert.Equal("6920", (string)c["BusinessCode"]);
            Assert.Equal("H91 X2C3", (string)c["RegisterAddress"]["AddrPostcode"]);
            Assert.Equal("O'Brien", (string)c["Directors"][0]["Surname"]);
            // Alternate directors stay in the Directors list, marked by AlternateDirector.
            Assert.True((bool)c["Directors"][1]["AlternateDirector"] && (string)c["Directors"][1]["Surname"] == "Fahy");
            Assert.Equal("McDonald", (string)c["Secretaries"][0]["Surname"]);
            // E0100871 has a corporate secretary, whose name comes through in EnterpriseName.
            var corporate = JObject.Parse(clsApiCallMethod.GetCompanyDetails(api + "/companies/id", "E0100871", token, true));
            Assert.Equal("SHANNON SECRETARIAL LIMITED", (string)corporate["Secretaries"][0]["EnterpriseName"]);

            var raw = JObject.Parse(clsApiCallMethod.GetCompanyDetails(api + "/companies/id", "E0100234", token));
            Assert.Equal("E0100234", (string)raw["data"]["id"]);
            // An unknown entity id in the mapped call also gives errorCode 3.
            Assert.Equal(3, (int)JObject.Parse(clsApiCallMethod.GetCompanyDetails(api + "/companies/id", "E404", token, true))["errorCode"]);
        }

        [Fact]
        public void B1PrefillMapsEmailYearAuditorAndDirectors()
        {
            var c = JObject.Parse(clsApiCallMethod.GetPrepopulateB1submission(api + "/submissions/prefill/b1/", token, "E0100871", true));
            Assert.Equal("hello@harbourlights.example", (string)c["RegisteredEmail"]);
            Assert.Equal("2026-06-30", (string)c["FYEnd"]);
            Assert.Equal("New Caledonia", (string)c["Directors"][0]["Nationality"]);

            c = JObject.Parse(clsApiCallMethod.GetPrepopulateB1submission(api + "/submissions/prefill/b1/", token, "E0100234", true));
            Assert.Equal("Corrib Audit Partners", (string)c["AuditorDetails"][0]["AuditorName"]);
            Assert.Equal("Ireland", (string)c["Directors"][0]["Nationality"]);
        }

        /// <summary>
        /// Builds one joint secretary entry as attribute type 1011 in group 1004, with each (type,
        /// value) pair becoming one value of that value type. The assertions below show that 2057
        /// ends up in JointSecretaryFirstName and 2060 in JointSecretaryEmailAddress.
        /// </summary>
        static SubmissionAttribute JointSecretary(params (int type, string value)[] values) => new SubmissionAttribute
        {
            AttributeTypeDto = new AttributeTypeDto { AttributeTypeId = 1011 }, Group = new Group { AttributeGroupId = 1004 },
            AttributeValuesDtos = values.Select(v => new AttributeValuesDto { AttributeValueType = new AttributeValueType { AttributeValueTypeId = v.type }, Value = v.value }).ToList()
        };

        [Fact]
        public void B1JointSecretaryKeepsFirstNameAndEmailApart()
        {
            // The second entry has no 2057 value, so its first name must come back empty rather
            // than be filled from its email or from the first entry.
            string form = JsonConvert.SerializeObject(new B1 { Data = new Data { Attributes = new Attributes { SubmissionAttributes = new List<SubmissionAttribute> {
                JointSecretary((2057, "Siobhan"), (2058, "Walsh"), (2060, "siobhan.walsh@claddaghbay.example")),
                JointSecretary((2056, "true"), (2059, "Harbour Secretarial Ltd"), (2060, "office@harboursec.example")) } } } });
            var s = JObject.Parse(clsApiCallMethod.GenerateCompanyData(form))["JointSecretaries"];
            Assert.Equal(new[] { "Siobhan", "siobhan.walsh@claddaghbay.example" }, new[] { (string)s[0]["JointSecretaryFirstName"], (string)s[0]["JointSecretaryEmailAddress"] });
            Assert.Equal(new[] { "", "office@harboursec.example" }, new[] { (string)s[1]["JointSecretaryFirstName"], (string)s[1]["JointSecretaryEmailAddress"] });
        }

        /// <summary>
        /// Builds a B2 submission for the given entity that carries one value of type 2142 in
        /// attribute 1005, group 1002. The test below shows that this value lands in
        /// RegisteredEmail.
        /// </summary>
        static string Submission(string entityId, string email) => JsonConvert.SerializeObject(new B2
        {
            Data = new Data
            {
                Attributes = new Attributes
                {
                    RelatedEntityDetailDto = new RelatedEntityDetailDto { EntityId = entityId },
                    SubmissionAttributes = new List<SubmissionAttribute> { new SubmissionAttribute {
                        AttributeTypeDto = new AttributeTypeDto { AttributeTypeId = 1005 }, Group = new Group { AttributeGroupId = 1002 },
                        AttributeValuesDtos = new List<AttributeValuesDto> { new AttributeValuesDto {
                            AttributeValueType = new AttributeValueType { AttributeValueTypeId = 2142 }, Value = email } } } }
                }
            }
        });

        [Fact]
        public void SubmissionChangesTheRegisterAndUnknownEntitiesAreRefused()
        {
            var reply = JObject.Parse(clsApiCallMethod.PostDataSubmission(token, api + "/submissions", Submission("E0100234", "new@harbourview.example")));
            Assert.StartsWith("B1-", (string)reply["data"]["attributes"]["submissionReferenceNumber"]);
            var c = JObject.Parse(clsApiCallMethod.GetCompanyDetails(api + "/companies/id", "E0100234", token, true));
            Assert.Equal("new@harbourview.example", (string)c["RegisteredEmail"]);

            // E404 is not in the register, and the refusal comes back as a JSON errors array
            // rather than as an exception.
            var refused = JObject.Parse(clsApiCallMethod.PostDataSubmission(token, api + "/submissions", Submission("E404", "x@example")));
            Assert.Equal("Unknown entity", (string)refused["errors"][0]["title"]);
        }

        [Fact]
        public void UploadedFileDownloadsIntoAFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "cro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "accounts.pdf");
            File.WriteAllText(file, "%PDF-1.4 accounts");

            var uploaded = JObject.Parse(clsApiCallMethod.PostUpload(token, file, api + "/documents"));
            string docId = (string)uploaded["data"][0]["id"];
            // Binding to port 0 lets the system choose a free port. Stopping the listener at once
            // leaves that port with nothing listening, so the upload to it cannot connect.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/documents";
            listener.Stop();
            // A failed connection comes back as JSON with an errors entry titled Error rather than
            // as an exception.
            Assert.Equal("Error", (string)JObject.Parse(clsApiCallMethod.PostUpload(token, file, closed))["errors"][0]["title"]);
            // Deleting the local copy ensures that the file read after the download can only have
            // come from the server.
            File.Delete(file);

            // The download writes the document into the folder under its uploaded name,
            // accounts.pdf, and returns an empty string on success.
            Assert.Equal("", clsApiCallMethod.DoDownload(api + "/documents/", token, docId, folder));
            Assert.Equal("%PDF-1.4 accounts", File.ReadAllText(file));
            // Uploading a path that does not exist returns text containing File not found rather
            // than throwing.
            Assert.Contains("File not found", clsApiCallMethod.PostUpload(token, file + ".missing", api + "/documents"));
        }
    }
}
