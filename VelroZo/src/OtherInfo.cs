/*
 * Writes one field or tab-page definition to a table whose name is built from OtherInfoFor. Its
 * default is "Client", so the default target is ClientOtherInfoDef. InsertData and UpdateData only
 * compose SQL text from the shared strColumns list. Execute then opens a fresh connection, binds
 * every property as a parameter, runs the statement and closes the connection. Both return true on
 * success, or false with the exception message in ErrorMsg.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// The definition of one "other information" field or tab page of a client
	/// (table ClientOtherInfoDef while OtherInfoFor is "Client").
	/// </summary>
	public class OtherInfo
	{
		#region ( DECALARATIONS )

		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;

		/// <summary>
		/// Names are separated by a comma and one space, which the INSERT and UPDATE builders rely
		/// on to derive parameter names. Each name must have a matching parameter in Execute.
		/// </summary>
		private const string strColumns = "FieldDesc, FieldType, TabPageName, FieldSize, FieldDec, FieldMandatory, FieldDefault, FieldLookUp, FieldCheckList, EntityType, AccessRight, ApplicableFor, AccessGroup";

		#endregion

		#region ( INSERT / UPDATE )

		public bool InsertData()
		{
			// The value list is the column list with "@" in front of each name; for example
			// "FieldDesc, FieldType" becomes "@FieldDesc, @FieldType".
			return Execute( "INSERT INTO " + TableName + " (" + strColumns + ") VALUES (@" + strColumns.Replace(", ", ", @") + ")" );
		}

		/// <summary>
		/// Rewrites the definition with this ID.
		/// </summary>
		public bool UpdateData()
		{
			string strSet = "";
			// Builds "FieldDesc = @FieldDesc, FieldType = @FieldType, ...", adding the separator
			// only after the first pair.
			foreach (string strColumn in strColumns.Split(new string[] { ", " }, StringSplitOptions.None))
			{
				strSet += (strSet == "" ? "" : ", ") + strColumn + " = @" + strColumn;
			}
			return Execute( "UPDATE " + TableName + " SET " + strSet + " WHERE ID = @ID" );
		}

		private string TableName
		{
			// The table name goes into the SQL text directly rather than as a parameter, so
			// OtherInfoFor must be a prefix that forms an existing table name.
			get{ return OtherInfoFor + "OtherInfoDef"; }
		}

		private bool Execute(string strSQL)
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Open ) sqlConn.Close();
				sqlConn.Open();

				objSQlComm = new SqlCommand( strSQL, sqlConn );
				// @ID is bound for both statements. The INSERT text never refers to it, while the
				// UPDATE uses it in its WHERE clause.
				objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) ).Value = ID;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldDesc", SqlDbType.VarChar) ).Value = FieldDesc;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldType", SqlDbType.VarChar) ).Value = FieldType;
				objSQlComm.Parameters.Add ( new SqlParameter ("@TabPageName", SqlDbType.VarChar) ).Value = TabPageName;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldSize", SqlDbType.Int) ).Value = FieldSize;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldDec", SqlDbType.Int) ).Value = FieldDec;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldMandatory", SqlDbType.VarChar) ).Value = FieldMandatory;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldDefault", SqlDbType.VarChar) ).Value = FieldDefault;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldLookUp", SqlDbType.VarChar) ).Value = FieldLookUp;
				objSQlComm.Parameters.Add ( new SqlParameter ("@FieldCheckList", SqlDbType.VarChar) ).Value = FieldCheckList;
				objSQlComm.Parameters.Add ( new SqlParameter ("@EntityType", SqlDbType.VarChar) ).Value = EntityType;
				objSQlComm.Parameters.Add ( new SqlParameter ("@AccessRight", SqlDbType.VarChar) ).Value = AccessRight;
				objSQlComm.Parameters.Add ( new SqlParameter ("@ApplicableFor", SqlDbType.VarChar) ).Value = ApplicableFor;
				objSQlComm.Parameters.Add ( new SqlParameter ("@AccessGroup", SqlDbType.VarChar) ).Value = AccessGroup;
				// An UPDATE that matches no row still counts as success.
				objSQlComm.ExecuteNonQuery();

				objSQlComm.Dispose();
				sqlConn.Close();
				return true;
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return false;
			}
		}

		#endregion

		#region ( PROPERTIES )

		public int ID { get; set; }
		public string OtherInfoFor { get; set; } = "Client";
		public string TabPageName { get; set; } = "";
		public string FieldDesc { get; set; } = "";
		public string FieldType { get; set; } = "";
		public int FieldSize { get; set; }
		public int FieldDec { get; set; }
		public string FieldMandatory { get; set; } = "";
		public string FieldDefault { get; set; } = "";
		public string FieldLookUp { get; set; } = "";
		public string FieldCheckList { get; set; } = "";
		public string EntityType { get; set; } = "";
		public string AccessRight { get; set; } = "";
		public string ApplicableFor { get; set; } = "";
		public string AccessGroup { get; set; } = "";

		public SqlConnection Connection
		{
			set{ sqlConn = value; }
		}

		public string ErrorMsg { get; set; } = "";

		#endregion
	}
}
