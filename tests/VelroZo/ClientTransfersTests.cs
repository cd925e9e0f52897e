/*
 * Tests that a transfer between two clients, saved with a transfer type, keeps that type after it
 * is fetched and saved again. Both clients are linked to the same bank, and both bank fields point
 * at it.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class ClientTransfersTests
    {
        readonly VelroZoDatabase db;
        public ClientTransfersTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void TransferKeepsItsTypeWhenFetchedAndSavedAgain()
        {
            int type = Convert.ToInt32(db.Scalar("INSERT INTO ClientTransferType (Description) VALUES ('Fees') SELECT @@IDENTITY AS ID"));
            int bank = Convert.ToInt32(db.Scalar("INSERT INTO BankMaster (BankCode, BankName) VALUES ('CTB', 'Client account') SELECT @@IDENTITY AS ID"));
            int[] clients = new int[2];
            for (int i = 0; i < 2; i++)
            {
                int name = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('Transfer " + i + "') SELECT @@IDENTITY AS ID"));
                clients[i] = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, NameID) VALUES ('CTR" + i + "', " + name + ") SELECT @@IDENTITY AS ID"));
                // Links each client to the shared bank, so each side of the transfer names a bank
                // linked to its client.
                db.Scalar("INSERT INTO ClientBankLink (ClientID, BankID) VALUES (" + clients[i] + ", " + bank + ")");
            }
            var transfer = new ClientTransfers { Connection = db.Connection(), TranDate = new DateTime(2024, 6, 3), FClientID = clients[0], TClientID = clients[1],
                FBankID = bank, TBankID = bank, RefNo = "CT1", TranTypeID = type, Amount = 50, UserID = 1 };
            Assert.True(transfer.InsertData(), transfer.ErrorMsg);

            // A fresh object is located by reference number, so the fetch fills every field from
            // the stored row.
            var read = new ClientTransfers { Connection = db.Connection(), ID = Convert.ToInt32(db.Scalar("SELECT ID FROM ClientTransfers WHERE RefNo = 'CT1'")) };
            Assert.True(read.FetchData(), read.ErrorMsg);
            read.Note = "Moved";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            // Only the note was changed, so the stored transfer type must still be the one
            // inserted.
            Assert.Equal(type, Convert.ToInt32(db.Scalar("SELECT TranTypeID FROM ClientTransfers WHERE ID = " + read.ID)));
        }
    }
}
