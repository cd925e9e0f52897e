using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class OfficeTests
    {
        readonly VelroZoDatabase db;
        public OfficeTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void OfficeIsSavedAfterALookupThatFindsNoRow()
        {
            var office = new Office { Connection = db.Connection(), Description = "Harrogate" };
            Assert.False(office.FetchData());
            Assert.True(office.InsertData(), office.ErrorMsg);
            Assert.Equal(1, System.Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM Office WHERE Description = 'Harrogate'")));
        }
    }
}
