using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class ClientTests
    {
        readonly VelroZoDatabase db;
        public ClientTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void ClientIsInsertedFetchedAndUpdated()
        {
            var client = new Client { Connection = db.Connection() };
            client.InitDatabaseFields();
            client.Code = "AC01";
            client.PersonalName = "Acme Ltd";
            client.ClientType = "Client";
            Assert.True(client.InsertData(), client.ErrorMsg);
            Assert.True(client.ID > 0);

            var read = new Client { Connection = db.Connection() };
            read.InitDatabaseFields();
            read.ID = client.ID;
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("AC01", read.Code.Trim());

            read.Phone1 = "01 234567";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            Assert.Equal("01 234567", db.Scalar("SELECT Phone1 FROM Client WHERE ID = " + client.ID).ToString().Trim());
        }
    }
}
