using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The lookups that the settings and mandatory-field pieces share.
	/// </summary>
	public partial class clsSettings
	{
		/// <summary>
		/// True when the SETTINGS table holds a row.
		/// </summary>
		public bool HasData()
		{
			return GetScalar("SELECT COUNT(*) FROM SETTINGS", 0) is int intCount && intCount > 0;
		}

		/// <summary>
		/// True when the mandatory-field table (ClientMandatory, JobMandatory, ...) holds a row.
		/// </summary>
		private bool HasMandatoryData(string strTable)
		{
			return GetScalar("SELECT COUNT(*) FROM " + strTable, 0) is int intCount && intCount > 0;
		}

		/// <summary>
		/// The Description (for the Name table the Name) of the row with that ID; "" when none.
		/// </summary>
		private string PopulateDescription(string strTable, int intID)
		{
			return PopulateDescription(strTable, strTable == "Name" ? "Name" : "Description", intID);
		}

		private string PopulateDescription(string strTable, string strColumn, int intID)
		{
			return Convert.ToString(GetScalar("SELECT " + strColumn + " FROM " + strTable + " WHERE ID = @ID", intID)).Trim();
		}

		/// <summary>
		/// The name of a client (through its Name row) or of another table's row, e.g. Staff.
		/// </summary>
		private string PopulateName(string strTable, int intID)
		{
			if (strTable == "Client")
				return Convert.ToString(GetScalar("SELECT N.Name FROM Client C INNER JOIN Name N ON C.NameID = N.ID WHERE C.ID = @ID", intID)).Trim();
			return Convert.ToString(GetScalar("SELECT Name FROM " + strTable + " WHERE ID = @ID", intID)).Trim();
		}

		/// <summary>
		/// The VAT code with its rate, e.g. "S (23%)"; "" when the VAT rate is not found.
		/// </summary>
		private string GetVATCodeRate(int intVATID)
		{
			string strCode = Convert.ToString(GetScalar("SELECT Code FROM VATRate WHERE ID = @ID", intVATID)).Trim();
			if (strCode.Length == 0)
				return "";
			return strCode + " (" + Convert.ToString(GetScalar("SELECT Rate FROM VATRate WHERE ID = @ID", intVATID)).Trim() + "%)";
		}

		/// <summary>
		/// How many times strFind stands in strText.
		/// </summary>
		private int GetOccurance(string strText, string strFind)
		{
			if (strFind.Length == 0)
				return 0;
			return (strText.Length - strText.Replace(strFind, "").Length) / strFind.Length;
		}

		// The first value of the query with @ID bound to intID; "" when there is none or the
		// query fails (ErrorMsg then holds the error). It runs on a connection of its own, since
		// the callers read the mandatory rows on Connection meanwhile.
		private object GetScalar(string strSQL, int intID)
		{
			SqlConnection conn = new SqlConnection(Connection.ConnectionString);
			SqlCommand cmd = new SqlCommand(strSQL, conn);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = intID;
			try
			{
				conn.Open();
				object objValue = cmd.ExecuteScalar();
				return (objValue == null || objValue == DBNull.Value) ? "" : objValue;
			}
			catch (SqlException e)
			{
				ErrorMsg = e.Message;
				return "";
			}
			finally
			{
				cmd.Dispose();
				conn.Close();
			}
		}
	}
}
