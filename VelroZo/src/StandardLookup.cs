#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
	/// <summary>
	/// A one-column lookup table (BusinessType, EntityType, ClientSource, Country, Department ...):
	/// TableName names the table and FieldName its text column (Description unless set).
	/// </summary>
	public partial class StandardLookup
	{
		#region ( DECALARATIONS )

		private string strTableName;
		private string strFieldName;
		private string strItem;
		private string strCategoryType;
		private int intUserID;
		private int intID;

		private SqlConnection sqlConn;
		private SqlCommand objSQlComm;

		private string strErrMsg;

		#endregion

		public StandardLookup()
		{
			strTableName = "";
			strFieldName = "Description";
			strItem = "";
			strCategoryType = "";
			intUserID = 0;
			strErrMsg = "";
		}

		#region ( INSERT )

		/// <summary>
		/// Adds Item to the lookup table.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Closed )
				{
					sqlConn.Open();
				}

				objSQlComm = new SqlCommand( "INSERT INTO " + TableName + " (" + FieldName + ") VALUES (@Item)", sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Item", SqlDbType.VarChar) );
				objSQlComm.Parameters["@Item"].Value = Item;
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

		/// <summary>
		/// With boolIfMissing true, Item is added only when the table does not hold it yet.
		/// </summary>
		public bool InsertData(bool boolIfMissing)
		{
			if ( boolIfMissing && GetID() > 0 )
			{
				return true;
			}
			return InsertData();
		}

		#endregion

		#region ( FETCH RECORDS )

		/// <summary>
		/// The ID of the row whose FieldName equals Item, or 0 when there is none.
		/// </summary>
		public int GetID()
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Closed )
				{
					sqlConn.Open();
				}

				objSQlComm = new SqlCommand( "SELECT ID FROM " + TableName + " WHERE " + FieldName + " = @Item", sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Item", SqlDbType.VarChar) );
				objSQlComm.Parameters["@Item"].Value = Item;
				object objID = objSQlComm.ExecuteScalar();

				objSQlComm.Dispose();
				sqlConn.Close();
				return ( objID == null || objID == DBNull.Value ) ? 0 : Convert.ToInt32( objID );
			}
			catch (Exception err)
			{
				ErrorMsg = err.Message;
				sqlConn.Close();
				return 0;
			}
		}

		/// <summary>
		/// The ID of the client's job whose FieldName equals Item, or 0 when there is none.
		/// </summary>
		public int GetJobID(int intClientID)
		{
			object objID = Scalar( "SELECT ID FROM Job WHERE ClientID = @ClientID AND " + FieldName + " = @Item", intClientID );
			return ( objID == null || objID == DBNull.Value ) ? 0 : Convert.ToInt32( objID );
		}

		/// <summary>
		/// The text in FieldName of the row with this ID, or "" when there is none. A client's or supplier's Name is
		/// kept in the Name table.
		/// </summary>
		public string GetString()
		{
			object objValue = ( TableName == "Client" || TableName == "Supplier" ) && FieldName == "Name"
				? Scalar( "SELECT N.Name FROM " + TableName + " C INNER JOIN Name N ON C.NameID = N.ID WHERE C.ID = @ID", 0 )
				: Scalar( "SELECT " + FieldName + " FROM " + TableName + " WHERE ID = @ID", 0 );
			return ( objValue == null || objValue == DBNull.Value ) ? "" : objValue.ToString();
		}

		/// <summary>
		/// The number in FieldName of the row with this ID, or 0.
		/// </summary>
		public double GetDouble()
		{
			object objValue = Scalar( "SELECT " + FieldName + " FROM " + TableName + " WHERE ID = @ID", 0 );
			return ( objValue == null || objValue == DBNull.Value ) ? 0 : Convert.ToDouble( objValue );
		}

		/// <summary>
		/// How many other rows (ID other than intID) of strTable hold strFieldValue in strFieldName.
		/// </summary>
		public int FetchSelectedData(string strTable, string strFieldName, string strFieldValue, int intID)
		{
			Item = strFieldValue;
			ID = intID;
			return Convert.ToInt32( Scalar( "SELECT COUNT(*) FROM " + strTable + " WHERE " + strFieldName + " = @Item AND ID <> @ID", 0 ) );
		}

		private object Scalar(string strSQL, int intClientID)
		{
			try
			{
				if ( sqlConn.State == ConnectionState.Closed )
				{
					sqlConn.Open();
				}
				objSQlComm = new SqlCommand( strSQL, sqlConn );
				objSQlComm.Parameters.Add ( new SqlParameter ("@Item", SqlDbType.VarChar) ).Value = Item;
				objSQlComm.Parameters.Add ( new SqlParameter ("@ID", SqlDbType.Int) ).Value = ID;
				objSQlComm.Parameters.Add ( new SqlParameter ("@ClientID", SqlDbType.Int) ).Value = intClientID;
				return objSQlComm.ExecuteScalar();
			}
			finally
			{
				objSQlComm.Dispose();
				sqlConn.Close();
			}
		}

		#endregion

		#region ( PROPERTIES )

		public int ID
		{
			get{ return intID; }
			set{ intID = value; }
		}


		public string TableName
		{
			get{ return strTableName; }
			set{ strTableName = value; }
		}

		public string FieldName
		{
			get{ return strFieldName; }
			set{ strFieldName = value; }
		}

		public string Item
		{
			get{ return strItem; }
			set{ strItem = value; }
		}

		public string CategoryType
		{
			get{ return strCategoryType; }
			set{ strCategoryType = value; }
		}

		public int UserID
		{
			get{ return intUserID; }
			set{ intUserID = value; }
		}

		public SqlConnection Connection
		{
			set{ sqlConn = value; }
		}

		public string ErrorMsg
		{
			get{ return strErrMsg; }
			set{ strErrMsg = value; }
		}

		#endregion
	}
}
