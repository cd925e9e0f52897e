using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Receipt
	{
		/// <summary>
		/// The Purpose of the journal, read on the command's connection and transaction; "" when
		/// the journal has none.
		/// </summary>
		private string GetPurpose(SqlCommand objSQlComm, int intJournalID)
		{
			SqlCommand cmd = new SqlCommand("SELECT Purpose FROM Journal WHERE ID = @ID", objSQlComm.Connection, objSQlComm.Transaction);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = intJournalID;
			object objPurpose = cmd.ExecuteScalar();
			cmd.Dispose();
			return (objPurpose == null || objPurpose == DBNull.Value) ? "" : objPurpose.ToString().Trim();
		}
	}
}
