using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace VelroZo
{
	/// <summary>
	/// The tax reference properties of the client (the names that Client.InsertAndDelete.cs uses for ref1, ref2 and ref3) and the helpers that the other pieces call.
	/// </summary>
	public partial class Client
	{
		#region Properties
		public string RegNumber { get { return ref1; } set { ref1 = value; } }
		public string CTNumberorUTRNumber { get { return ref2; } set { ref2 = value; } }
		public string PayeReferenceNo { get { return ref3; } set { ref3 = value; } }
		#endregion

		#region Helpers
		/// <summary>
		/// The HideClosedClients setting ("Yes" or "No").
		/// </summary>
		private string GetHideClosedClients()
		{
			SqlCommand cmd = new SqlCommand("SELECT HideClosedClients FROM Settings", sqlConn);
			if (sqlConn.State != ConnectionState.Closed)
				sqlConn.Close();
			sqlConn.Open();
			object objValue = cmd.ExecuteScalar();
			sqlConn.Close();
			cmd.Dispose();
			return (objValue == null || objValue == DBNull.Value) ? "" : objValue.ToString();
		}

		/// <summary>
		/// The English name of the month 1-12; "" for any other number.
		/// </summary>
		private string GetMonthName(int intMonth)
		{
			if (intMonth < 1 || intMonth > 12)
				return "";
			return new DateTime(2000, intMonth, 1).ToString("MMMM", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The stored year-end text as a date; an empty text gives the blank date.
		/// </summary>
		private DateTime GetYearEndDate(string strDate)
		{
			if (strDate.Trim().Length == 0)
				return new DateTime(1, 1, 1);
			return Convert.ToDateTime(strDate);
		}

		/// <summary>
		/// No client workflow status table is kept in this database, so the grid's
		/// WorkflowStatus column is left out (strTempTableWorkFlowStatus stays "").
		/// </summary>
		private void ProcessWorkflowStatus()
		{
		}

		/// <summary>
		/// False, with ErrorMsg set, when the master name is used by another client, supplier,
		/// banker, solicitor, tax or VAT office or contact, either as their name or as a contact
		/// of theirs; the record of type strOption itself may use it once.
		/// </summary>
		private bool IsNameDeletable(string strOption, int intMasterNameID)
		{
			string[] arrTables = { "Client", "Supplier", "Banker", "Solicitor", "TaxOffice", "VATOffice", "Contact" };
			string[] arrNames = { "Client", "Supplier", "Banker", "Solicitor", "Tax Office", "VAT Office", "Contact" };
			for (int intPass = 0; intPass < 2; intPass++)
			{
				// The second pass looks at the contact columns of the tables from Banker on.
				string strWhere = (intPass == 0) ? "NameID = @NameKey" : "Contact1ID = @NameKey OR Contact2ID = @NameKey";
				string strSuffix = (intPass == 0) ? "" : " Contact";
				for (int i = intPass * 2; i < arrTables.Length; i++)
				{
					SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM " + arrTables[i] + " WHERE " + strWhere, sqlConn);
					cmd.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
					cmd.Parameters["@NameKey"].Value = intMasterNameID;
					if (sqlConn.State != ConnectionState.Closed)
						sqlConn.Close();
					sqlConn.Open();
					int intCount = Convert.ToInt32(cmd.ExecuteScalar());
					sqlConn.Close();
					cmd.Dispose();
					if (intCount == 0)
						continue;
					if (strOption != arrTables[i])
					{
						ErrorMsg = "Name already exists for " + arrNames[i] + strSuffix + ", cannot delete";
						return false;
					}
					if (intCount > 1)
					{
						ErrorMsg = "Name already exists for other " + arrNames[i] + "s" + strSuffix + ", cannot delete";
						return false;
					}
				}
			}
			return true;
		}
		#endregion
	}
}
