using System;
using EvteLin;
using EvteLin.VATMTD;
using Xunit;

namespace Tests.Api
{
    [Collection("Api")]
    public class VatReturnsTests
    {
        public VatReturnsTests(ApiStandIn standIn) { }

        /// <summary>
        /// The pass code is set directly on the authorisation. An empty one makes the calls return
        /// empty values with a message, as the first test shows.
        /// </summary>
        static VATAPI Client(string vrn, string passCode = "pass-code-from-the-user")
        {
            var auth = new EvteLin.MTDAuthorisation(RelateApplication.RelateProducts.RAP, EvteLin.MTDAuthorisation.APIEnvironment.Sandbox) { PassCode = passCode };
            return new VATAPI(auth, vrn);
        }

        /// <summary>
        /// Builds a return whose figures agree: totalVatDue equals sales and netVatDue is the
        /// absolute difference, so 400 and 100 give 300, and 50 and 80 give 30.
        /// </summary>
        static VATReturns Return(string periodKey, double sales, double reclaimed) => new VATReturns
        {
            periodKey = periodKey, vatDueSales = sales, totalVatDue = sales, vatReclaimedCurrPeriod = reclaimed,
            netVatDue = Math.Abs(sales - reclaimed), totalValueSalesExVAT = sales * 5, finalised = true
        };

        [Fact]
        public void WithoutAPassCodeNothingIsAsked()
        {
            string msg = "";
            var vat = Client("123456789", "");
            // Each call returns an empty value and puts its reason in msg instead of throwing.
            Assert.Equal("", vat.GetVATObligationJSON(new DateTime(2017, 1, 1), new DateTime(2017, 12, 31), ref msg));
            Assert.StartsWith("Pass code is missing", msg);
            Assert.Equal("", vat.GetVATPaymentsJSON(new DateTime(2017, 1, 1), new DateTime(2017, 12, 31), ref msg));
            Assert.Equal("", vat.SubmitVATReturn(Return("17A1", 100, 20), ref msg).formBundleNumber);
        }

        [Fact]
        public void SubmittedReturnIsAcknowledgedAndASecondIsRefused()
        {
            string msg = "";
            var vat = Client("100000002");
            var receipt = vat.SubmitVATReturn(Return("17A2", 250.5, 50), ref msg);
            Assert.Equal("Created", msg);
            Assert.NotEqual("", receipt.processingDate);
            Assert.NotEqual("", receipt.formBundleNumber);

            // Submitting the same period again gives an empty formBundleNumber, with the service's
            // refusal text in msg.
            Assert.Equal("", vat.SubmitVATReturn(Return("17A2", 250.5, 50), ref msg).formBundleNumber);
            Assert.Contains("you have already submitted a VAT return", msg);
        }

        [Fact]
        public void ReturnWithWrongTotalsIsRefusedWithTheServiceReason()
        {
            string msg = "";
            var bad = Return("17A3", 100, 20);
            // 100 minus 20 is 80, so a net of 10 breaks the rule quoted in the assertion.
            bad.netVatDue = 10;
            Assert.Equal("", Client("100000003").SubmitVATReturn(bad, ref msg).formBundleNumber);
            Assert.Contains("Net VAT Due should be the difference", msg);
        }

        [Fact]
        public void ViewsASubmittedReturn()
        {
            string msg = "";
            var vat = Client("100000004");
            vat.SubmitVATReturn(Return("17A1", 400, 100), ref msg);
            var r = vat.GetVATReturnOBJECT("17A1", ref msg);
            Assert.Equal(400, r.vatDueSales);
            Assert.Equal(300, r.netVatDue);
            // A period with no submitted return comes back as an object with zero values; a null
            // here would throw before the assertion.
            Assert.Equal(0, vat.GetVATReturnOBJECT("17A2", ref msg).vatDueSales);
        }

        [Fact]
        public void RegistrationNumberIsSentWithoutItsSurroundingSpaces()
        {
            string msg = "";
            // Created is only reached if the spaces are trimmed off the number before it goes into
            // the request.
            Client(" 100000006 ").SubmitVATReturn(Return("17A1", 100, 20), ref msg);
            Assert.Equal("Created", msg);
        }

        [Fact]
        public void LiabilitiesAndPaymentsFollowTheReturnsAndJoinTheirObligations()
        {
            string msg = "";
            var vat = Client("100000005");
            vat.SubmitVATReturn(Return("17A1", 400, 100), ref msg);
            // The 17A3 return reclaims more than it owes (80 against 50).
            vat.SubmitVATReturn(Return("17A3", 50, 80), ref msg);

            // Only one liability comes back, and it is the 17A1 quarter: 2017-01-01 to 2017-03-31
            // with 400 minus 100 = 300.
            var liabilities = vat.GetVATLiabilitiesARREYOBJECT(new DateTime(2017, 1, 1), new DateTime(2017, 12, 31), ref msg);
            Assert.Single(liabilities);
            Assert.Equal(new[] { "2017-01-01", "2017-03-31" }, new[] { liabilities[0].taxPeriod.from, liabilities[0].taxPeriod.to });
            Assert.Equal(300, liabilities[0].originalAmount);

            var payments = vat.GetVATPaymentsARREYOBJECT(new DateTime(2017, 1, 1), new DateTime(2017, 12, 31), ref msg);
            Assert.Equal(300, payments[0].amount);

            // The table gives amounts as strings with two decimals, so the 300 liability reads
            // "300.00" and a row without one reads "0.00".
            var all = vat.GetAllVATReturns(new DateTime(2017, 1, 1), new DateTime(2017, 12, 31), ref msg);
            Assert.Equal("300.00", all.Rows[0]["OriginalAmount"]);
            Assert.Equal("0.00", all.Rows[2]["OriginalAmount"]);
            Assert.Equal("F", all.Rows[2]["ReturnStatus"]);
        }
    }
}
