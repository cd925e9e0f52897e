/*
 * Tests for recurring bills: the grid carries each entry's cost centre, a repeated fetch keeps the
 * VAT total, VAT code and rate lookups keep the VATID, a rate-less VAT code does not block the
 * next lookup, and WIP saved for a new record records the current user as creator.
 */
using System;
using System.Data;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class RecurringBillTests
    {
        readonly VelroZoDatabase db;
        public RecurringBillTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void TheGridListsRecurringEntriesWithTheirCostCentre()
        {
            // An entry of 120 to be posted 12 times, none posted yet, on cost centre 7.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO RecurringJournal (DocNO, TranType, TranSubType, Debit, Credit, NoOfEntries, EntriesPosted, CostCentreID) " +
                "VALUES ('RB1', 'Sales Invoice', 'Master Control', 120, 0, 12, 0, 7) SELECT @@IDENTITY AS ID"));
            var bill = new RecurringBill { Connection = db.Connection() };
            DataTable grid = bill.FetchGridData();
            DataRow[] rows = grid.Select("ID = " + id);
            Assert.True(rows.Length == 1, bill.ErrorMsg);
            Assert.Equal(7, rows[0]["CostCentreID"]);
        }

        [Fact]
        public void FetchingATemplateTwiceKeepsItsVATTotal()
        {
            int vat = Convert.ToInt32(db.Scalar("INSERT INTO VATRate (Code, Rate) VALUES ('S', 20) SELECT @@IDENTITY AS ID"));
            // A single VAT line of 20 for template 9401.
            db.Scalar("INSERT INTO RecurringJournal (TranID, TranType, TranSubType, VATID, Credit) VALUES (9401, 'Sales Invoice', 'VAT', " + vat + ", 20)");
            var bill = new RecurringBill { Connection = db.Connection(), TranID = 9401 };
            Assert.True(bill.FetchData(), bill.ErrorMsg);
            // The second fetch must reload the total, giving 20 rather than 40.
            Assert.True(bill.FetchData(), bill.ErrorMsg);
            Assert.Equal(20.0, bill.VATAmount);
        }

        [Fact]
        public void LookingUpTheVATCodeAndRateKeepsTheVATID()
        {
            int vat = Convert.ToInt32(db.Scalar("INSERT INTO VATRate (Code, Rate) VALUES ('R', 13.5) SELECT @@IDENTITY AS ID"));
            var bill = new RecurringBill { Connection = db.Connection(), VATID = vat };
            // The code and rate are filled from the VATRate row, and VATID keeps the ID it was
            // given.
            bill.SetVATCodeRate();
            Assert.True(bill.VATCode == "R", bill.ErrorMsg);
            Assert.Equal(13.5, bill.VATRate);
            Assert.Equal(vat, bill.VATID);
        }

        [Fact]
        public void AVATCodeWithoutARateLeavesTheConnectionFreeForTheNextLookup()
        {
            // A VAT code with a NULL rate, set as the client's default.
            int vat = Convert.ToInt32(db.Scalar("INSERT INTO VATRate (Code, Rate) VALUES ('N', NULL) SELECT @@IDENTITY AS ID"));
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, VATID) VALUES ('RB2', " + vat + ") SELECT @@IDENTITY AS ID"));
            var bill = new RecurringBill { Connection = db.Connection(), ClientID = client };
            // Record.Exception absorbs any failure from the first lookup, so the test goes on to
            // the second one.
            Record.Exception(() => bill.GetDefaultVAT("Client"));
            db.Scalar("UPDATE VATRate SET Rate = 0 WHERE ID = " + vat);
            // After the rate is set to 0, the same object must return the VATID, which shows the
            // first lookup left its connection free.
            Assert.Equal(vat, bill.GetDefaultVAT("Client"));
        }

        [Fact]
        public void WIPSavedForANewRecordIsCreatedByTheCurrentUser()
        {
            // ID 9411 becomes the JournalID of the WIP rows, and LastChangedBy 7 is the current
            // user.
            var bill = new RecurringBill { Connection = db.Connection(), ID = 9411, ClientID = 5, TranDate = DateTime.Today, LastChangedBy = 7 };
            Assert.True(bill.InsertRecurringWIP(3, 0, 0, 150), bill.ErrorMsg);
            // CreatedBy takes the value of LastChangedBy, 7.
            Assert.Equal(7, Convert.ToInt32(db.Scalar("SELECT CreatedBy FROM RecurringWIP WHERE JournalID = 9411")));
        }
    }
}
