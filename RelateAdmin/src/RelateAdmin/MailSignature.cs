/*
 * Maps one row of the MailSignature table to an object and runs its reads and writes over a
 * SqlConnection that the caller supplies. A caller assigns Connection and the key field (ID or
 * StaffID), then calls one operation. Each operation closes and reopens the connection, builds a
 * fresh command in the shared objCommand field, and binds values through the Add*Parameter
 * helpers. Fetch methods copy column values into the fields and write methods read from them, so
 * field state carries from one call to the next. Errors never escape: the exception text goes to
 * ErrorMsg and the method returns 0, false or a table with whatever rows it had built.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	/// <summary>
	/// Summary description for MailSignature.
	/// </summary>
	public class MailSignature
	{
		//declaration
		SqlDataReader objReader;
		/// <summary>
		/// The caller owns this connection. Every operation closes it if it is open and then
		/// reopens it, and no operation closes it afterwards.
		/// </summary>
		SqlConnection objConnection;
		string strSQL;
		SqlCommand objCommand;
		/// <summary>
		/// Only the write methods set this. Their catch blocks roll back only while it still has a
		/// Connection, which is no longer the case after Commit or an earlier rollback, so a
		/// transaction left over from a previous call is not touched.
		/// </summary>
		SqlTransaction objTransaction;
		/// <summary>
		/// InsertData fills this from the identity value, and FetchGridData overwrites it with each
		/// row's ID, so after a grid fetch it holds the ID of the last row read.
		/// </summary>
		int intID;
		int intStaffID;
		string strSignatureName;
		string strSignatureText;
		string strSignatureTextHTML;
		bool boolIsDefault;
		/// <summary>
		/// Holds the full exception text of the last failed operation. Only InitDatabaseFields
		/// clears it, so an old message stays visible after later calls succeed.
		/// </summary>
		string strErrMsg;
		//========================================
		//subroutine to initialize the variables
		//========================================
		public void InitDatabaseFields()
		{
			// Resets every field except ID, and also clears any stored error text.
			intStaffID = 0;
			strSignatureName="";
			strSignatureText="";
			strSignatureTextHTML="";
			boolIsDefault=false;
			strErrMsg="";				
		}
		//========================================
		//public properties
		//========================================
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
		public string SignatureName	
		{
			get
			{
				return strSignatureName;
			}
			set
			{
				strSignatureName = value;
			}
		}
		public string SignatureText	
		{
			get
			{
				return strSignatureText;
			}
			set
			{
				strSignatureText = value;
			}
		}
		public string SignatureTextHTML	
		{
			get
			{
				return strSignatureTextHTML;
			}
			set
			{
				strSignatureTextHTML = value;
			}
		}
		public bool IsDefault	
		{
			get
			{
				return boolIsDefault;
			}
			set
			{
				boolIsDefault = value;
			}
		}
		/// <summary>
		/// Has no setter: the catch blocks write it and InitDatabaseFields clears it.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
		}
		//========================================
		//constructor
		//========================================
		public MailSignature()
		{
			// No connection is set here. If a database method runs before Connection is assigned,
			// the resulting NullReferenceException lands in that method's catch block and is
			// recorded in ErrorMsg.
			objTransaction = null;
			InitDatabaseFields();
		}
		//========================================
		//database connection
		//========================================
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
		//================================================
		//subroutine to add char parameter into database
		//================================================
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			//if value is null
            if (strValue == null)
            {
                // A null value is bound as an empty VarChar rather than DBNull, so the column
                // receives '' and not NULL.
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
			else
			{
				//trim value
				strValue = strValue.Trim();
				// A non-null value is trimmed before binding, so " Sales " is stored as "Sales".
				objCmd.Parameters.Add( new SqlParameter( strParameterName, SqlDbType.VarChar ) );
				objCmd.Parameters[strParameterName].Value = strValue;
			}
		}
		//================================================
		//subroutine to add ntext/text parameter into database
		//================================================
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			//if value is null
			if (strValue == null )
			{
				// Unlike AddCharParameter, a null value here becomes DBNull. A non-null value is
				// trimmed and bound as NText.
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = Convert.DBNull;
			}
			else
			{
				//trim value
				strValue = strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = strValue;
			}
		}
		//================================================
		//subroutine to add int parameter into database
		//================================================
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue )
		{
			// Zero is bound as the number 0, never as NULL.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		//========================================
		//fetch record count from database
		//========================================
		public int RecordCount()
		{
			int intCount = 0;
			// Counts the signatures that belong to the current StaffID.
			strSQL = "Select Count(*) as RecordCount FROM MailSignature Where StaffID = @StaffID";
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand,"@StaffID",intStaffID);
				objReader = objCommand.ExecuteReader();
				//go through every records
				if (objReader.Read())
				{					
					try
					{
						// A value that cannot be read gives 0, and any exception also returns 0. A
						// result of 0 therefore does not tell "no rows" apart from a failure;
						// ErrorMsg has to be checked.
						intCount = Convert.ToInt32(objReader["RecordCount"].ToString());
					}
					catch
					{
						intCount = 0;
					}
					objReader.Close();					
				}
				objCommand.Dispose();
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
			}
			return intCount;
		}
		//========================================
		//fetch data from database
		//========================================
		public bool FetchData()
		{
			// Loads the single row whose ID matches into the fields.
			strSQL = "Select StaffID, SignatureName, SignatureText, IsDefault, SignatureTextHTML FROM MailSignature Where ID = @ID";
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand,"@ID",intID);
				objReader = objCommand.ExecuteReader();
				//go through every records
				if (objReader.Read())
				{
					// Each text column is trimmed, and a NULL column becomes "" through ToString.
					strSignatureName = objReader["SignatureName"].ToString().Trim();
					strSignatureText = objReader["SignatureText"].ToString().Trim();
					strSignatureTextHTML = objReader["SignatureTextHTML"].ToString().Trim();
					try
					{
						// Only the exact, case-sensitive text "Yes" after trimming counts as the
						// default. "yes", "No" or NULL all give false.
						if (objReader["IsDefault"].ToString().Trim() == "Yes")
							boolIsDefault = true;
						else
							boolIsDefault = false;
					}
					catch
					{
						boolIsDefault=false;
					}
					try
					{
						// A StaffID that cannot be converted leaves the field at 0.
						intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
					}
					catch
					{
						intStaffID = 0;
					}
					objReader.Close();					
				}
				objCommand.Dispose();
				// Also returns true when no row matched. In that case every field keeps its
				// previous value.
				return true;
			}			
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				return false;
			}
		}
		//========================================
		//fetch data from database
		//========================================
		public DataTable FetchGridData()
		{
			DataTable dbtbl = new DataTable();
			// Returns every signature of StaffID, ordered by ID. The columns are added only after
			// the query has run, so if the query fails the returned table has no columns at all.
			strSQL = "Select ID, SignatureName, SignatureText, IsDefault, SignatureTextHTML FROM MailSignature Where StaffID = @StaffID Order By ID";
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand,"@StaffID",intStaffID);
				objReader = objCommand.ExecuteReader();
				
				dbtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
				dbtbl.Columns.Add("SignatureName", System.Type.GetType("System.String"));
				dbtbl.Columns.Add("SignatureText", System.Type.GetType("System.String"));
				dbtbl.Columns.Add("SignatureTextHTML", System.Type.GetType("System.String"));
				dbtbl.Columns.Add("IsDefault", System.Type.GetType("System.Boolean"));
				//go through every records
				while (objReader.Read())
				{
					try
					{
						// Uses the ID and IsDefault fields as scratch space, so afterwards the
						// object reflects the last row read rather than its earlier state.
						intID = Convert.ToInt32(objReader["ID"].ToString());
					}
					catch
					{
						intID = 0;
					}
					try
					{
						if (objReader["IsDefault"].ToString().Trim() == "Yes")
							boolIsDefault = true;
						else
							boolIsDefault = false;
					}
					catch
					{
						boolIsDefault = false;
					}
					// The values follow the order in which the columns were added above. Unlike
					// FetchData, the text here is not trimmed.
					dbtbl.Rows.Add(new object [] {intID, 
													 objReader["SignatureName"].ToString(), 
													 objReader["SignatureText"].ToString(), 
													 objReader["SignatureTextHTML"].ToString(), 
													 boolIsDefault});
				}
				objReader.Close();					
				objCommand.Dispose();				
			}			
			catch (Exception e)
			{
				strErrMsg = e.ToString();
			}
			return dbtbl;
		}
		//========================================
		//insert data into database
		//========================================
		public int InsertData()
		{
			try
			{
				// Cleared so that the catch block only closes a reader created by this call.
				objReader = null;
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				
				//begin transaction
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				// The INSERT and SELECT @@IDENTITY run as one batch. The first row of the reader
				// carries the new identity value, which becomes ID.
				objCommand.CommandText = "INSERT INTO MailSignature (StaffID, SignatureName, SignatureText, SignatureTextHTML, IsDefault) VALUES (@StaffID, @SignatureName, @SignatureText, @SignatureTextHTML, @IsDefault) SELECT @@IDENTITY AS ID";
				AddIntParameter(objCommand,"@StaffID",intStaffID);
				AddCharParameter(objCommand,"@SignatureName",strSignatureName);
				AddNTextParameter(objCommand,"@SignatureText",strSignatureText);
				AddNTextParameter(objCommand,"@SignatureTextHTML",strSignatureTextHTML);
				// The flag is stored as the text "Yes" or "No", which matches what the fetch
				// methods parse.
				if (boolIsDefault)
					AddCharParameter(objCommand,"@IsDefault","Yes");
				else
					AddCharParameter(objCommand,"@IsDefault","No");
				objReader = objCommand.ExecuteReader();
				if (objReader.Read())
					intID = Convert.ToInt32(objReader["ID"]);
				objReader.Close();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				// Returns the new ID. If the batch returned no row, the ID the object held before
				// is returned unchanged.
				return intID;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (objReader != null && !objReader.IsClosed)
					objReader.Close();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				// On failure this returns 0 after the rollback. Unlike UpdateData, an insert never
				// clears the default flag on the staff's other signatures.
				return 0;
			}
		}
		//========================================
		//update data into database
		//========================================
		public bool UpdateData()
		{
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();

				//begin transaction
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				// When this signature becomes the default, every signature of the same StaffID is
				// first set to "No" inside the same transaction. The statement that follows then
				// makes the updated row the only "Yes", provided that row belongs to that staff.
				if (boolIsDefault)
				{
					objCommand.CommandText = "UPDATE MailSignature Set IsDefault = @IsDefault Where StaffID = @StaffID";
					AddCharParameter(objCommand,"@IsDefault","No");
					AddIntParameter(objCommand,"@StaffID",intStaffID);					
					objCommand.ExecuteNonQuery();					
					// The same command is reused for the next statement, so its parameters are
					// cleared first; otherwise @IsDefault would already exist, holding "No".
					objCommand.Parameters.Clear();
				}

				// StaffID is not part of this update, so a row never moves to another staff member
				// here.
				objCommand.CommandText = "UPDATE MailSignature Set SignatureName = @SignatureName, SignatureText = @SignatureText, SignatureTextHTML = @SignatureTextHTML, IsDefault = @IsDefault Where ID = @ID";
				AddIntParameter(objCommand,"@ID",intID);
				AddCharParameter(objCommand,"@SignatureName",strSignatureName);
				AddNTextParameter(objCommand,"@SignatureText",strSignatureText);
				AddNTextParameter(objCommand,"@SignatureTextHTML",strSignatureTextHTML);
				if (boolIsDefault)
					AddCharParameter(objCommand,"@IsDefault","Yes");
				else
					AddCharParameter(objCommand,"@IsDefault","No");
				
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{				
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}
		//========================================
		//delete data from database
		//========================================
		public bool DeleteData()
		{
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				
				//begin transaction
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				// Deletes one row by ID. It still succeeds when no row matches.
				objCommand.CommandText = "DELETE FROM MailSignature WHERE ID = @ID";
				AddIntParameter(objCommand,"@ID",intID);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}
		//========================================
		//delete data from database
		//========================================
		public bool DeleteData(int intStfID)
		{
			try
			{
				//open connection
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();
				
				//begin transaction
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				// Deletes every signature of the staff member passed in. It uses the argument, not
				// the StaffID field.
				objCommand.CommandText = "DELETE FROM MailSignature WHERE StaffID = @StaffID";
				AddIntParameter(objCommand,"@StaffID",intStfID);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}
	}
}
