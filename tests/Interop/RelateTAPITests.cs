/*
 * Tests the client information dialog against a shared practice database fixture. Each test
 * inserts a client with its name, address and contact details in one SQL batch, then opens the
 * dialog on that client's id. It reads the top-level text boxes to check how the dialog joins and
 * drops the address parts, phone numbers and e-mail addresses.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using RelateTAPI;
using Tests.VelroZo;
using Xunit;

namespace Tests.Interop
{
	/// <summary>
	/// 039 RelateTAPI: frm_ClientInfoDlg over VelroZo.Client in a practice database on the SQL
	/// Server stand-in.
	/// </summary>
	public class RelateTAPITests : IClassFixture<VelroZoDatabase>
	{
		private readonly VelroZoDatabase objDatabase;

		public RelateTAPITests(VelroZoDatabase Database)
		{
			objDatabase = Database;
		}

		private int AddClient(string Name, string[] Address, string Phone1, string Phone2, string Email1, string Email2)
		{
			using (SqlConnection objConnection = objDatabase.Connection())
			{
				objConnection.Open();
				// Links the client to the newest Name and Address rows by MAX(ID). ExecuteScalar
				// returns the SCOPE_IDENTITY value, the client's new id, because the inserts
				// return no rows.
				SqlCommand objCommand = new SqlCommand("INSERT INTO Name (Name) VALUES (@Name); " +
					"INSERT INTO Address (Addr11, Addr12, Addr13, Addr14, City1, County1, PostCode1, Country1) VALUES (@A1, @A2, @A3, @A4, @A5, @A6, @A7, @A8); " +
					"INSERT INTO Client (NameID, AddrID1, Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2) " +
					"VALUES ((SELECT MAX(ID) FROM Name), (SELECT MAX(ID) FROM Address), @Phone1, @Phone2, '', '', '', @Email1, @Email2); " +
					"SELECT SCOPE_IDENTITY()", objConnection);
				objCommand.Parameters.AddWithValue("@Name", Name);
				// The address array must have at least eight parts. They fill the four address
				// lines, then city, county, post code and country.
				for (int i = 0; i < 8; i++)
					objCommand.Parameters.AddWithValue("@A" + (i + 1), Address[i]);
				objCommand.Parameters.AddWithValue("@Phone1", Phone1);
				objCommand.Parameters.AddWithValue("@Phone2", Phone2);
				objCommand.Parameters.AddWithValue("@Email1", Email1);
				objCommand.Parameters.AddWithValue("@Email2", Email2);
				return Convert.ToInt32(objCommand.ExecuteScalar());
			}
		}

		private static string Shown(Form Dialog, string Name)
		{
			// Looks up only the form's direct children by name; a missing name gives null and a
			// NullReferenceException.
			return Dialog.Controls[Name].Text;
		}

		[Fact]
		public void DialogShowsTheClientsNameAddressPhonesAndEmail()
		{
			int intID = AddClient("Acme Ltd", new[] { "1 High St", "", "Unit 4", "", "Leeds", "", "LS1 1AA", "" }, "0113 1", "0113 2", "a@acme.test", "");
			using (frm_ClientInfoDlg objDialog = new frm_ClientInfoDlg(objDatabase.Connection(), intID))
			{
				Assert.Equal("Acme Ltd", Shown(objDialog, "txt_Name"));
				// The second address part is empty, so the dialog moves the third part up, then
				// shows city and post code with labels.
				Assert.Equal("1 High St", Shown(objDialog, "txt_Address1"));
				Assert.Equal("Unit 4", Shown(objDialog, "txt_Address2"));
				Assert.Equal("City : Leeds", Shown(objDialog, "txt_Address3"));
				Assert.Equal("Post Code : LS1 1AA", Shown(objDialog, "txt_Address4"));
				// Both phone numbers are joined with a comma and a space.
				Assert.Equal("0113 1, 0113 2", Shown(objDialog, "txt_Phone"));
				Assert.Equal("a@acme.test", Shown(objDialog, "txt_EMail"));
			}
		}

		[Fact]
		public void OnlyTheSecondNumberAndTheFirstFourAddressPartsAreShown()
		{
			int intID = AddClient("Bay Co", new[] { "A", "B", "C", "D", "Leeds", "", "", "" }, "", "0113 2", "", "b@bay.test");
			using (frm_ClientInfoDlg objDialog = new frm_ClientInfoDlg(objDatabase.Connection(), intID))
			{
				// With all four address lines filled, the fourth shows the fourth part and the
				// city is not shown.
				Assert.Equal("D", Shown(objDialog, "txt_Address4"));
				// An empty first number shows the second number alone, and with no first e-mail
				// the second one is shown.
				Assert.Equal("0113 2", Shown(objDialog, "txt_Phone"));
				Assert.Equal("b@bay.test", Shown(objDialog, "txt_EMail"));
			}
		}
	}
}
