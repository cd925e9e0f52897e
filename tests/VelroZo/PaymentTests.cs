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

        [Fact]
        public void AnEarlierPaymentAllocatedToAnInvoiceConvertsItsAllocationByTheSupplierFactor()
        {
            int invoice = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, TranDate, GrossAmount) " +
                "VALUES (821, 'Purchase Invoice', 'Master Control', '2024-06-03', 100) SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, TranDate, CostCentreID, GrossAmount) VALUES (821, 'Purchase Invoice', 'Control', '2024-06-03', 1, 100)");
            int earlier = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, TranDate, DocNo, RefNo, PayType, PeriodNo, NominalID, AnalysisID, SupplierID, GrossAmount) " +
                "VALUES (822, 'Payment', 'Master Control', '2024-06-10', 'D1', 'R1', 'Cheque', 1, 5, 6, 7, 100) SELECT @@IDENTITY AS ID"));
            var payment = new Payment { Connection = db.Connection(), SuppCurrencyFactor = 0.8 };
            Assert.True(payment.InsertAllocationForPrevPayment(invoice, earlier, 5, 9, 0, 33.33), payment.ErrorMsg);
            Assert.True(string.IsNullOrEmpty(payment.ErrorMsg), payment.ErrorMsg);
            string allocation = " FROM Allocation WHERE AdjTranType = 'Payment' AND AdjID = " + earlier;
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT COUNT(*)" + allocation)));
            Assert.Equal(Math.Round(Convert.ToDouble(db.Scalar("SELECT Amount" + allocation)) / 0.8, 2), Convert.ToDouble(db.Scalar("SELECT ConvAmount" + allocation)));
        }
    }
}
