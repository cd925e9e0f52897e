/*
 * Maps one row of the StaffDoc table onto public fields and moves it to and from SQL Server
 * through a connection the caller supplies. A caller sets Connection, then sets ID before
 * FetchData, UpdateData or DeleteData, sets StaffID before FetchGridData, and fills the other
 * fields before InsertData or UpdateData. Each database method closes and reopens the shared
 * connection, builds its command in the shared objCommand field, and turns any exception into a
 * false, zero or partly filled result, with the exception text in ErrorMsg. The three
 * Add*Parameter helpers decide which field values are written as SQL NULL.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public class StaffDoc
	{
		private SqlDataReader		objReader;
		private SqlConnection		objConnection;
		private string				strSQL;
		private SqlCommand			objCommand;
		private SqlTransaction		objTransaction = null;
		/// <summary>
		/// Year-1 value that stands for "no date": InitDatabaseFields starts both date fields at
		/// it, and AddDateParameter writes any year-1 date as NULL.
		/// </summary>
		private DateTime			dtNull = new DateTime(1, 1, 1);

		public int intID;
		public int intStaffID;
		public string strDocType;
		public string strDescription;
		public string strDocumentFile;
		public int intCreatedBy;
		public DateTime dtCreatedOn;
		public int intLastChangedBy;
		public DateTime dtLastChangedOn;
		private string strErrMsg;

		/// <summary>
		/// Resets every public field except intID to empty, zero or dtNull, and clears the error
		/// text. Because the constructor calls it, a fresh object writes NULL for its strings and
		/// dates and 0 for its ids until they are set.
		/// </summary>
		public void InitDatabaseFields()
		{
		 intStaffID		= 0;
		 strDocType		= String.Empty;
		 strDescription		= String.Empty;
		 strDocumentFile		= String.Empty;
		 intCreatedBy		= 0;
		 dtCreatedOn		= dtNull;
		 intLastChangedBy		= 0;
		 dtLastChangedOn		= dtNull;
		 strErrMsg		= String.Empty;
		}

		public int ID
		{
			get 
			{
				return intID;
			}
			set 
			{
				intID = value;
			}
		}

		public int StaffID
		{
			get 
			{
				return intStaffID;
			}
			set 
			{
				intStaffID = value;
			}
		}

		public string DocType
		{
			get 
			{
				return strDocType;
			}
			set 
			{
				strDocType = value;
			}
		}

		public string Description
		{
			get 
			{
				return strDescription;
			}
			set 
			{
				strDescription = value;
			}
		}

		public string DocumentFile
		{
			get 
			{
				return strDocumentFile;
			}
			set 
			{
				strDocumentFile = value;
			}
		}

		public int CreatedBy
		{
			get 
			{
				return intCreatedBy;
			}
			set 
			{
				intCreatedBy = value;
			}
		}

		public DateTime CreatedOn
		{
			get 
			{
				return dtCreatedOn;
			}
			set 
			{
				dtCreatedOn = value;
			}
		}

		public int LastChangedBy
		{
			get 
			{
				return intLastChangedBy;
			}
			set 
			{
				intLastChangedBy = value;
			}
		}

		public DateTime LastChangedOn
		{
			get 
			{
				return dtLastChangedOn;
			}
			set 
			{
				dtLastChangedOn = value;
			}
		}

		public string ErrorMsg
		{
			get 
			{
				return strErrMsg;
			}
			set 
			{
				strErrMsg = value;
			}
		}

		public StaffDoc()
		{
			InitDatabaseFields();
		}

		/// <summary>
		/// Must be set before any database method runs. Each method closes and reopens it, which
		/// also ends any reader left open by an earlier call, and leaves it open on exit, so
		/// closing it is up to the caller.
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return objConnection;
			}
			set
			{
				objConnection = value;
			}
		}
	
		/* Functions to assist with SQL parameters and building queries */

		private void AddVarCharParameter( 
			SqlCommand objCmd,
			string strParameterName,
			string strValue
			)
		{
			// A null value is written as NULL.
			if( strValue == null )
			{
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.VarChar ));
				objCmd.Parameters[strParameterName].Value = DBNull.Value;
			}
			else
			{
				// Trimming first means "  " becomes empty and is written as NULL, while " Passport
				// " is stored as "Passport", so an empty string is never written.
				strValue = strValue.Trim();
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.VarChar ));
				objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue :  DBNull.Value;
			}
		}

		private void AddDateParameter( 
			SqlCommand objCmd,
			string strParameterName,
			DateTime dtValue
			)
		{
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.DateTime ));
				// Any date in year 1, including dtNull, goes out as NULL; for example, the
				// CreatedOn of a fresh object writes NULL.
				objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue :  DBNull.Value;
		}

		private void AddIntParameter( 
			SqlCommand objCmd,
			string strParameterName,
			int intValue
			)
		{
			objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.Int ));
			// Zero is sent as 0 and not as NULL, so an unset StaffID inserts a row with StaffID 0.
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		/// <summary>
		/// Loads the row whose ID equals intID into the fields. Returns true even when no row
		/// matches, which leaves the fields unchanged; only a thrown exception returns false.
		/// </summary>
		public bool FetchData()
		{
			strSQL = "SELECT StaffID, DocType, Description, DocumentFile, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn FROM StaffDoc Where ID = @ID";

			try
			{
				if (objConnection.State == ConnectionState.Open) 
					objConnection.Close();

				objConnection.Open();

				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter( objCommand,
					"@ID",
					intID);

				objReader = objCommand.ExecuteReader();

				if (objReader.Read())
				{
					// A NULL string column arrives here as an empty string.
					strDocType			= objReader["DocType"].ToString();
					strDescription			= objReader["Description"].ToString();
					strDocumentFile			= objReader["DocumentFile"].ToString();
					
					// A NULL column reads as DBNull, whose ToString is empty, so these checks skip
					// it and the field keeps its value from before the call instead of becoming
					// zero or dtNull.
					if (objReader["StaffID"].ToString().Length > 0)
					{
						intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
					}
					
					if (objReader["CreatedBy"].ToString().Length > 0)
					{
						intCreatedBy = Convert.ToInt32(objReader["CreatedBy"].ToString());
					}
					
					if (objReader["LastChangedBy"].ToString().Length > 0)
					{
						intLastChangedBy = Convert.ToInt32(objReader["LastChangedBy"].ToString());
					}
					
					if (objReader["CreatedOn"].ToString().Length > 0)
					{
						dtCreatedOn = Convert.ToDateTime(objReader["CreatedOn"].ToString());
					}
					
					if (objReader["LastChangedOn"].ToString().Length > 0)
					{
						dtLastChangedOn = Convert.ToDateTime(objReader["LastChangedOn"].ToString());
					}

					objReader.Close();
				}

				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}			


		/// <summary>
		/// Lists every document whose StaffID equals intStaffID, ordered by ID. On an exception it
		/// still returns the table, with no columns if the failure came before the columns were
		/// added, or else with the rows read so far, and ErrorMsg holds the text.
		/// </summary>
		public DataTable FetchGridData()
		{
			DataTable Results =	new DataTable();

			strSQL = "SELECT ID, StaffID, DocType, Description, DocumentFile FROM StaffDoc Where StaffID = @StaffID Order By ID";

			try
			{
				if (objConnection.State == ConnectionState.Open) 
					objConnection.Close();

				objConnection.Open();

				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter( objCommand,
					"@StaffID",
					intStaffID);

				objReader = objCommand.ExecuteReader();

				Results.Columns.Add("ID", System.Type.GetType("System.Int32"));
				Results.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
				Results.Columns.Add("DocType", System.Type.GetType("System.String"));
				Results.Columns.Add("Description", System.Type.GetType("System.String"));
				Results.Columns.Add("DocumentFile", System.Type.GetType("System.String"));

				while (objReader.Read())
				{
					Results.Rows.Add(new object[]{
													 Convert.ToInt32(objReader["ID"].ToString()),			
													 Convert.ToInt32(objReader["StaffID"].ToString()),			
													 objReader["DocType"].ToString(),
													 objReader["Description"].ToString(),
													 objReader["DocumentFile"].ToString()
												 });
				}
				objReader.Close();
				objCommand.Dispose();
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
			}
			return Results;
		}			


		/// <summary>
		/// Inserts the fields as a new row inside a transaction and returns the new ID. intID is
		/// not updated, so set ID from the return value before calling UpdateData or DeleteData.
		/// </summary>
		public int InsertData()
		{
			try
			{
				int intRecordId = 0;

				objReader = null;

				if (objConnection.State == ConnectionState.Open) 
					objConnection.Close();

				objConnection.Open();

				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				// The INSERT and the SELECT run as one batch, and the INSERT returns no rows, so
				// the first result set ExecuteReader sees is the identity row.
				objCommand.CommandText = "INSERT INTO StaffDoc (StaffID, DocType, Description, DocumentFile, CreatedBy, CreatedOn,LastChangedBy, LastChangedOn) VALUES " + 
					"(@StaffID, @DocType, @Description, @DocumentFile, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) " +
					"SELECT @@IDENTITY AS ID";

				AddIntParameter( objCommand,
					"@StaffID",
					intStaffID);
	
				AddVarCharParameter( objCommand,
					"@DocType",
					 strDocType);

				AddVarCharParameter( objCommand,
					"@Description",
					 strDescription);

				AddVarCharParameter( objCommand,
					"@DocumentFile",
					 strDocumentFile);

				AddIntParameter( objCommand,
					"@LastChangedBy",
					intLastChangedBy);
				
				AddDateParameter( objCommand,
					"@LastChangedOn",
					dtLastChangedOn);
				
				AddIntParameter( objCommand,
					"@CreatedBy",
					intCreatedBy);
				
				AddDateParameter( objCommand,
					"@CreatedOn",
					dtCreatedOn);
				objReader = objCommand.ExecuteReader();

				if (objReader.Read())
					intRecordId = Convert.ToInt32(objReader["ID"]);
		
				// The reader is closed before Commit because the connection cannot complete the
				// commit while a reader on it is still open.
				objReader.Close();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return intRecordId;
			}
			catch (Exception e)
			{
				// On failure the open transaction is rolled back here, and 0 is returned,
				// which callers cannot tell apart from a missing identity row.
				strErrMsg = e.ToString();
				if (objReader != null) objReader.Close();
				// After Commit or Rollback a transaction's Connection is null, so this check skips
				// a transaction that is already finished, such as one left over from an earlier
				// successful call.
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return 0;
			}
		}			
		
		/// <summary>
		/// Overwrites the row whose ID is intID and leaves CreatedBy and CreatedOn untouched. It
		/// returns true even when no row has that ID, because the count from ExecuteNonQuery is not
		/// checked.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				if (objConnection.State == ConnectionState.Open) 
					objConnection.Close();
				
				objConnection.Open();

				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.CommandText = "UPDATE StaffDoc Set StaffID = @StaffID, DocType = @DocType, Description = @Description, DocumentFile = @DocumentFile, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";

				AddIntParameter( objCommand,
					"@ID",
					intID);

				AddIntParameter( objCommand,
					"@StaffID",
					intStaffID);
	
				AddVarCharParameter( objCommand,
					"@DocType",
					 strDocType);

				AddVarCharParameter( objCommand,
					"@Description",
					 strDescription);

				AddVarCharParameter( objCommand,
					"@DocumentFile",
					 strDocumentFile);

				AddIntParameter( objCommand,
					"@LastChangedBy",
					intLastChangedBy);
				
				AddDateParameter( objCommand,
					"@LastChangedOn",
					dtLastChangedOn);
				

				objCommand.ExecuteNonQuery();
				
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				// The rollback runs only for a transaction BeginTransaction gave this call. If
				// Open or BeginTransaction throws, objTransaction may be null or belong to an
				// earlier call.
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}	

		/// <summary>
		/// Deletes the row whose ID is intID inside its own transaction. A missing ID still returns
		/// true, and the object's fields keep their values.
		/// </summary>
		public bool DeleteData()
		{
			try
			{
				if (objConnection.State == ConnectionState.Open) 
					objConnection.Close();
				
				objConnection.Open();

				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.CommandText = "DELETE FROM StaffDoc WHERE ID = @ID";

				AddIntParameter( objCommand,
					"@ID",
					intID);

				objCommand.ExecuteNonQuery();

				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}	
	}
}
