/*
 * Checks Address.IsAddressDeletable against rows that still refer to an address. Address, Client
 * and Settings rows are seeded with raw SQL through the shared VelroZoDatabase fixture. Each check
 * builds an Address from a fresh connection and the address ID, then reads the boolean result and
 * ErrorMsg.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    /// <summary>
    /// The "VelroZo" collection makes xUnit run this class one test at a time alongside the other
    /// classes that share the same database fixture.
    /// </summary>
    [Collection("VelroZo")]
    public class AddressTests
    {
        readonly VelroZoDatabase db;
        public AddressTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void ClientAddressSharedThroughAnotherClientsFourthAddressIsKept()
        {
            int address = Convert.ToInt32(db.Scalar("INSERT INTO Address (Addr11) VALUES ('1 Main St') SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Client (Code, AddrID1) VALUES ('ADR1', " + address + ")");
            // The second client refers to the address only through AddrID4, so a false result
            // shows the check looks past the first address column. The message names other Clients
            // even though "Client" is the table passed in.
            db.Scalar("INSERT INTO Client (Code, AddrID4) VALUES ('ADR2', " + address + ")");
            var check = new Address { Connection = db.Connection(), ID = address };
            Assert.False(check.IsAddressDeletable("Client"));
            Assert.Equal("Address already exists for other Clients, cannot delete", check.ErrorMsg);
        }

        [Fact]
        public void AddressIsDeletableUnlessSettingsNamesIt()
        {
            int address = Convert.ToInt32(db.Scalar("INSERT INTO Address (Addr11) VALUES ('2 Side St') SELECT @@IDENTITY AS ID"));
            var check = new Address { Connection = db.Connection(), ID = address };
            Assert.True(check.IsAddressDeletable("Client"), check.ErrorMsg);

            // A Settings reference through AddrID3 is enough to turn the same check from true to
            // false.
            db.Scalar("INSERT INTO Settings (AddrID3) VALUES (" + address + ")");
            Assert.False(check.IsAddressDeletable("Client"));
            Assert.Equal("Address already exists for Settings, cannot delete", check.ErrorMsg);
            // Removing the Settings row keeps this address reference out of the shared database
            // for tests that run later.
            db.Scalar("DELETE FROM Settings WHERE AddrID3 = " + address);
        }
    }
}
