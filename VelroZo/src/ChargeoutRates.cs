/*
 * Saves one row of charge-out rates, either inserting it or updating it by ID. Both statements
 * build their column lists from strColumns. Execute then binds every parameter from the
 * properties, reading the numbered rate and description properties by name through reflection.
 * Each call opens its own connection from ConnStr and reports failure through ErrorMsg and a false
 * return instead of an exception.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// The nine charge-out and cost rates, their descriptions and the mileage rate of a staff
	/// member or grade (table ChargeoutRates, one row per RefType and RefID).
	/// </summary>
	public class ChargeoutRates
	{
		#region ( DECALARATIONS )

		/// <summary>
		/// The column names are joined by a comma and a space, and both methods split or rewrite on
		/// that exact separator. A new column must use the same spacing and also needs its
		/// parameter bound in Execute.
		/// </summary>
		private const string strColumns = "ChargeRate1, CostRate1, Desc1, ChargeRate2, CostRate2, Desc2, ChargeRate3, CostRate3, Desc3, ChargeRate4, CostRate4, Desc4, ChargeRate5, CostRate5, Desc5, ChargeRate6, CostRate6, Desc6, ChargeRate7, CostRate7, Desc7, ChargeRate8, CostRate8, Desc8, ChargeRate9, CostRate9, Desc9";

		#endregion

		#region ( INSERT / UPDATE )

		public bool InsertChargeoutRate()
		{
			// Prefixes every name with @. For example, "ChargeRate1, CostRate1" becomes
			// "@ChargeRate1, @CostRate1", which gives the VALUES list in the same order as the
			// columns.
			string strValues = "@" + strColumns.Replace(", ", ", @");
			// Execute also binds @ID, but this statement does not use it.
			return Execute("INSERT INTO ChargeoutRates (RefID, RefType, Mileage, " + strColumns + ") VALUES (@RefID, @RefType, @Mileage, " + strValues + ")");
		}

		/// <summary>
		/// Rewrites the rates of the row with this ID in the named rates table.
		/// </summary>
		public bool UpdateChargeoutRate(int intID, string strTableName)
		{
			string strSet = "";
			// Builds ", ChargeRate1 = @ChargeRate1, CostRate1 = @CostRate1, ...". The leading
			// comma joins it onto the fixed part of the SET clause.
			foreach (string strColumn in strColumns.Split(new string[] { ", " }, StringSplitOptions.None))
			{
				strSet += ", " + strColumn + " = @" + strColumn;
			}
			// Stored in the property because Execute binds @ID from ID, not from this argument.
			ID = intID;
			// The table name is spliced in as text, so the named table must have the same columns
			// and an ID column.
			return Execute("UPDATE " + strTableName + " SET RefID = @RefID, RefType = @RefType, Mileage = @Mileage" + strSet + " WHERE ID = @ID");
		}

		private bool Execute(string strSQL)
		{
			// Each call gets a fresh connection, which the using block closes even when the
			// command fails. It never takes part in an outer transaction.
			using (SqlConnection sqlConn = new SqlConnection(ConnStr))
			{
				try
				{
					SqlCommand objSQlComm = new SqlCommand(strSQL, sqlConn);
					// Every parameter is added whatever the statement, so one binder serves both
					// the insert and the update.
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int)).Value = ID;
					objSQlComm.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int)).Value = RefID;
					objSQlComm.Parameters.Add(new SqlParameter("@RefType", SqlDbType.VarChar)).Value = RefType;
					objSQlComm.Parameters.Add(new SqlParameter("@Mileage", SqlDbType.Float)).Value = Mileage;
					for (int i = 1; i <= 9; i++)
					{
						// Reflection reads ChargeRate1..9, CostRate1..9 and Desc1..9 by name. If
						// one of them is renamed, GetProperty returns null, the call throws, and
						// the catch below turns that into a false return.
						objSQlComm.Parameters.Add(new SqlParameter("@ChargeRate" + i, SqlDbType.Float)).Value = GetType().GetProperty("ChargeRate" + i).GetValue(this, null);
						objSQlComm.Parameters.Add(new SqlParameter("@CostRate" + i, SqlDbType.Float)).Value = GetType().GetProperty("CostRate" + i).GetValue(this, null);
						objSQlComm.Parameters.Add(new SqlParameter("@Desc" + i, SqlDbType.VarChar)).Value = GetType().GetProperty("Desc" + i).GetValue(this, null);
					}
					// The connection is opened only after every parameter is built, so a binding
					// failure never opens it.
					sqlConn.Open();
					objSQlComm.ExecuteNonQuery();
					return true;
				}
				catch (Exception err)
				{
					// Only the message text is kept, and the exception goes no further than this.
					ErrorMsg = err.Message;
					return false;
				}
			}
		}

		#endregion

		#region ( PROPERTIES )

		public string ConnStr { get; set; } = "";
		public int ID { get; set; }
		public int RefID { get; set; }
		public string RefType { get; set; } = "";
		public double Mileage { get; set; }
		public double ChargeRate1 { get; set; }
		public double CostRate1 { get; set; }
		public string Desc1 { get; set; } = "";
		public double ChargeRate2 { get; set; }
		public double CostRate2 { get; set; }
		public string Desc2 { get; set; } = "";
		public double ChargeRate3 { get; set; }
		public double CostRate3 { get; set; }
		public string Desc3 { get; set; } = "";
		public double ChargeRate4 { get; set; }
		public double CostRate4 { get; set; }
		public string Desc4 { get; set; } = "";
		public double ChargeRate5 { get; set; }
		public double CostRate5 { get; set; }
		public string Desc5 { get; set; } = "";
		public double ChargeRate6 { get; set; }
		public double CostRate6 { get; set; }
		public string Desc6 { get; set; } = "";
		public double ChargeRate7 { get; set; }
		public double CostRate7 { get; set; }
		public string Desc7 { get; set; } = "";
		public double ChargeRate8 { get; set; }
		public double CostRate8 { get; set; }
		public string Desc8 { get; set; } = "";
		public double ChargeRate9 { get; set; }
		public double CostRate9 { get; set; }
		public string Desc9 { get; set; } = "";
		public string ErrorMsg { get; set; } = "";

		#endregion
	}
}
