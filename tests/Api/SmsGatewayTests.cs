using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using DalvoTro;
using Xunit;

namespace Tests.Api
{
    [Collection("Api")]
    public class SmsGatewayTests
    {
        readonly string url;

        public SmsGatewayTests(ApiStandIn standIn) { url = standIn.Url; }

        /// <summary>
        /// The defaults match the "sender" account that ApiStandIn creates.
        /// </summary>
        static QuaneLio Gateway(string key = "sender", string secret = "s3cret") => new QuaneLio { AccessKey = key, SecretKey = secret };

        static StringCollection Numbers(params string[] numbers)
        {
            var list = new StringCollection();
            list.AddRange(numbers);
            return list;
        }

        // The account "sender" starts with 20 credits; each message part to each recipient costs one.
        [Fact]
        public void SendsTextUnicodeAndMmsAndChargesTheBalance()
        {
            // Other tests in the run also spend "sender" credits, so the test compares against
            // this reading rather than against 20.
            int before = Gateway().GetBalance();
            Assert.Matches("^[0-9]+$", Gateway().SendMsg("353871234567", "Your documents are ready", "Quay"));

            var unicode = Gateway().SendUnicodeMsg(Numbers("353871234567", "353861112223"), "Fáilte — ready", "Quay");
            Assert.Equal(2, unicode.Count);
            Assert.Equal(ResultCodes.OK, unicode[1].ResultCode);

            var mms = new MMSMessage { Subject = "Scan" };
            mms.MessageParts.Add(new MessagePart { Filename = "note.txt", ContentType = "text/plain", Text = "Signed copy attached" });
            Assert.Equal(ResultCodes.OK, Gateway().SendMMSMessage(Numbers("353871234567"), mms)[0].ResultCode);

            // One text, plus the unicode message to two recipients, plus one MMS: 1 + 2 + 1 = 4
            // credits.
            Assert.Equal(before - 4, Gateway().GetBalance());
        }

        [Fact]
        public void GatewayErrorsBecomeResultCodes()
        {
            // A wrong secret raises QuaneLioException with LoginInvalid.
            var refused = Assert.Throws<QuaneLioException>(() => Gateway("sender", "wrong").SendMsg("353871234567", "hi", "Quay"));
            Assert.Equal(ResultCodes.LoginInvalid, refused.ResultCode);
            var poor = Gateway("poor");
            poor.SendMsg("353871234567", "hi", "Quay");
            Assert.Equal(ResultCodes.InsufficientCredit, Assert.Throws<QuaneLioException>(() => poor.SendMsg("353871234567", "hi", "Quay")).ResultCode);

            // A bad number fails only its own recipient, as a result code rather than an
            // exception.
            var mixed = Gateway().SendMsgToMultipleRecipients(Numbers("353871234567", "12ab"), "hi", "Quay");
            Assert.Equal(ResultCodes.OK, mixed[0].ResultCode);
            Assert.Equal(ResultCodes.InvalidNumber, mixed[1].ResultCode);
        }

        [Fact]
        public void AGatewayThatAnswersNonsenseIsLeftForTheBackup()
        {
            Environment.SetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY", url + "/licence");
            try
            {
                Assert.Matches("^[0-9]+$", Gateway().SendMsg("353871234567", "via backup", "Quay"));
            }
            finally
            {
                // Restored in finally, because the variable is process-wide and the other SMS
                // tests need the real primary.
                Environment.SetEnvironmentVariable("DALVOTRO_PRIMARY_GATEWAY", url + "/sms");
            }
        }
    }
}
