/*
 * Tests the Supplier record against the shared VelroZo database. Saved creates a supplier on its
 * own connection and inserts Name and Address rows by SQL, using the returned @@IDENTITY values as
 * NameID and AddrID1. It then asserts that InsertData succeeded and shows ErrorMsg if it did not.
 * The tests either read the supplier back through a fresh object that holds only the ID, or call
 * the code and name lookups on the saved instance.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class SupplierTests
    {
        readonly VelroZoDatabase db;
        public SupplierTests(VelroZoDatabase db) { this.db = db; }

        Supplier Saved(string code, string name)
        {
            var supplier = new Supplier { Connection = db.Connection() };
            supplier.InitDatabaseFields();
            supplier.Code = code;
            supplier.NameID = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('" + name + "') SELECT @@IDENTITY AS ID"));
            supplier.AddrID1 = Convert.ToInt32(db.Scalar("INSERT INTO Address (City1, PostCode1, Country1) VALUES ('Leeds', 'LS1 4AP', 'England') SELECT @@IDENTITY AS ID"));
            Assert.True(supplier.InsertData(), supplier.ErrorMsg);
            return supplier;
        }

        [Fact]
        public void SupplierIsInsertedAndFetchedWithItsPostCodeAndCountry()
        {
            var read = new Supplier { Connection = db.Connection(), ID = Saved("SP0007", "Leeds Paper").ID };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("LS1 4AP", read.PostCode1);
            Assert.Equal("England", read.Country1);
        }

        [Fact]
        public void NextCodeAndDuplicateNameAreCheckedAgainstSuppliers()
        {
            var supplier = Saved("SQ0042", "Quill Supplies");
            // GetMaxCode returns the numeric part after the prefix as text, so the saved code
            // SQ0042 gives "42" and not "0042".
            Assert.Equal("42", supplier.GetMaxCode("SQ"));
            // An excluded ID other than the supplier's own finds the name as a duplicate, while
            // the supplier's own ID on the next line does not.
            Assert.True(supplier.IsDuplicateSuppName("Quill Supplies", supplier.ID + 1000));
            Assert.False(supplier.IsDuplicateSuppName("Quill Supplies", supplier.ID));
        }
    }
}
