using System;
using System.Collections.Generic;
using System.Xml;
using DesktopLicensing;
using IxbeRa;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Api
{
    [Collection("Api")]
    public class RegistrationAndLicensingTests
    {
        readonly string url;

        public RegistrationAndLicensingTests(ApiStandIn standIn) { url = standIn.Url; }

        static XmlDocument Registration(string serial)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<DocumentElement><Registration><PRACTICENAME>Quay Accountants</PRACTICENAME><EMAIL>info@quay.example</EMAIL>"
                + "<SERIALNUMBER>" + serial + "</SERIALNUMBER><PRODUCT>RAP</PRODUCT><ComputerName>DESK-01</ComputerName>"
                + "<RENEWALDATE>2027-03-31</RENEWALDATE><NUMBERUSERS>3</NUMBERUSERS></Registration></DocumentElement>");
            return doc;
        }

        [Fact]
        public void RegistrationIsAnsweredFromWhatWasSent()
        {
            var reply = JObject.Parse(new OnlineRegistration().CheckRegStatusReturnJSON(Registration("SN-1001"), url + "/registration/register", "sub-key"));
            Assert.Equal(0, (int)reply["errorCode"]);
            Assert.Contains("SN-1001", (string)reply["message"]);

            var xml = new OnlineRegistration().CheckRegStatusReturnXML(Registration("SN-1002"), url + "/registration/register", "sub-key");
            // The renewal date in the reply is the one sent in the XML.
            Assert.Equal("2027-03-31", xml.SelectSingleNode("/Response/renewalDate").InnerText);
        }

        [Fact]
        public void RegistrationMissingARequiredFieldIsRefusedBeforeSending()
        {
            var reply = JObject.Parse(new OnlineRegistration().CheckRegStatusReturnJSON(Registration(""), "http://127.0.0.1:9/unused", "sub-key"));
            Assert.Equal(3, (int)reply["errorCode"]);
            Assert.Contains("Exception", (string)reply["message"]);
        }

        [Fact]
        public void LicenceServerRefusesTheKeys()
        {
            var info = new LicenseInfo();
            var reply = info.CheckRegStatusReturnJSON("LIC-123", "SRV-456", "gbp", "PRODUCTION");
            // A null ErrorMsg means the call itself succeeded and only the keys were judged
            // invalid. A blank key (last line) is refused with a message instead.
            Assert.Null(reply.ErrorMsg);
            Assert.False(reply.LicenseKeyIsValid);
            Assert.False(reply.ServerKeyIsValid);
            // With no valid licence, no component counts as valid.
            Assert.False(info.IsValidComponent(new List<Component> { new Component { Name = "Ledger", AllocatedQuantity = 1 } }, reply));
            Assert.Equal("Licence Key and Server Key should not be blank", info.CheckRegStatusReturnJSON("", "SRV-456").ErrorMsg);
        }

        [Fact]
        public void UsageIsPostedWithTheSubscriptionKey()
        {
            var dto = new WriteToAzureDTO { SerialNo = "SN-1001", Product = "RAP", ComputerName = "DESK-01", RenewalDate = new DateTime(2027, 3, 31) };
            Assert.Equal("", new WriteToAzure().PostToAzure(dto, url + "/registration/usage", "sub-key"));
            Assert.Contains("400", new WriteToAzure().PostToAzure(new WriteToAzureDTO(), url + "/registration/usage", "sub-key"));
        }
    }
}
