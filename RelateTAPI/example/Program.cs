/*
 * Reads or creates one client row, then loads it into the dialog. The ID comes from the lookup, or
 * from SCOPE_IDENTITY after the three inserts. The connection is closed before it is handed to the
 * dialog.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RelateTAPI.Example
{
	/// <summary>
	/// Opens frm_ClientInfoDlg for the client coded EXAMPLE (added first when the database has
	/// none) and prints what the dialog shows; with "show" it also shows the dialog.
	/// Usage: mono RelateTAPIExample.exe "connection string" [show]
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			// The connection string is required; with no arguments args[0] throws.
			SqlConnection objConnection = new SqlConnection(args[0]);
			objConnection.Open();
			object objID = new SqlCommand("SELECT ID FROM Client WHERE Code = 'EXAMPLE'", objConnection).ExecuteScalar();
			// ExecuteScalar gives null only when no row matches, so the insert runs just once per
			// database.
			if (objID == null)
			{
				// Client links to the newest Name and Address rows through MAX(ID); SCOPE_IDENTITY
				// returns a decimal, which Convert.ToInt32 later turns into the ID.
				SqlCommand objCommand = new SqlCommand("INSERT INTO Name (Name) VALUES (@Name); " +
					"INSERT INTO Address (Addr11, Addr12, City1, PostCode1, Country1) VALUES (@Addr11, @Addr12, @City1, @PostCode1, @Country1); " +
					"INSERT INTO Client (Code, NameID, AddrID1, Phone1, Phone2, Mobile1, Fax, Email1) " +
					"VALUES ('EXAMPLE', (SELECT MAX(ID) FROM Name), (SELECT MAX(ID) FROM Address), @Phone1, @Phone2, @Mobile1, @Fax, @Email1); " +
					"SELECT SCOPE_IDENTITY()", objConnection);
				objCommand.Parameters.AddWithValue("@Name", "Example Trading Ltd");
				objCommand.Parameters.AddWithValue("@Addr11", "1 High Street");
				objCommand.Parameters.AddWithValue("@Addr12", "Unit 4");
				objCommand.Parameters.AddWithValue("@City1", "Leeds");
				objCommand.Parameters.AddWithValue("@PostCode1", "LS1 1AA");
				objCommand.Parameters.AddWithValue("@Country1", "United Kingdom");
				objCommand.Parameters.AddWithValue("@Phone1", "0113 496 0000");
				objCommand.Parameters.AddWithValue("@Phone2", "0113 496 0001");
				objCommand.Parameters.AddWithValue("@Mobile1", "07700 900000");
				objCommand.Parameters.AddWithValue("@Fax", "0113 496 0009");
				objCommand.Parameters.AddWithValue("@Email1", "office@example.com");
				objID = objCommand.ExecuteScalar();
			}
			objConnection.Close();

			using (frm_ClientInfoDlg objDialog = new frm_ClientInfoDlg(objConnection, Convert.ToInt32(objID)))
			{
				// Walks Controls from last to first; Substring(4) drops "txt_", so txt_Phone1
				// prints as "Phone1: ...".
				for (int i = objDialog.Controls.Count - 1; i >= 0; i--)
					if (objDialog.Controls[i].Name.StartsWith("txt_"))
						Console.WriteLine(objDialog.Controls[i].Name.Substring(4) + ": " + objDialog.Controls[i].Text);
				// The match is case-sensitive, so "Show" does not open the dialog.
				if (args.Length > 1 && args[1] == "show")
					objDialog.ShowDialog();
			}
			return 0;
		}
	}
}
