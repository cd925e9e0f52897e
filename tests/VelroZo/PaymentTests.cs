using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class PaymentTests
    {
        readonly VelroZoDatabase db;
        public PaymentTests(VelroZoDatabase db) { this.db = db; }

        int Journal(int tranID, string subType, int costCentre, double gross) =>
            Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, TranDate, CostCentreID, GrossAmount, AllocAmount, DiscAmount) " +
                "VALUES (" + tranID + ", 'Payment', '" + subType + "', '2024-06-03', " + costCentre + ", " + gross + ", 0, 0) SELECT @@IDENTITY AS ID"));

        [Fact]
        public void TwoAllocationsAgainstARefundAddUpOnItsRowsAndCostCentres()
        {
            int refund = Journal(811, "Master Control", 0, -100);
            int first = Journal(811, "Control", 1, -60);
            int second = Journal(811, "Control", 2, -40);
            var payment = new Payment
            {
                Connection = db.Connection(), ID = Journal(812, "Master Control", 0, 80), TranID = 812, TranDate = new DateTime(2024, 6, 3),
                ChequeNo = "C1", RefNo = "R1", PayType = "Cheque", Narration = "Refund", YearFlag = "C"
            };
            payment.boolSameCurrency = true;
            payment.boolPaymentAsInvoice = true;
            foreach (double amount in new[] { 30.0, 50.0 })
            {
                Assert.True(payment.BeginTransaction(), payment.ErrorMsg);
                Assert.True(payment.InsertAllocation(refund, 1, 0, amount, "", "C"), payment.ErrorMsg);
                payment.CommitTransaction();
            }
            Assert.Equal(-80.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + refund)));
            Assert.Equal(-48.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + first)));
            Assert.Equal(-32.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + second)));
        }
    }
}
