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
	public class StandardLookup
	{
		#region ( DECALARATIONS )

		private string strTableName;
		private string strFieldName;
		private string strItem;
		private string strCategoryType;
		private int intUserID;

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

		#endregion

		#region ( PROPERTIES )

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
