/*
 * Holds one currency record in memory and reads, lists, inserts, updates and deletes it in the
 * Currency table, along with its CurrencyRate rows, over a SqlConnection the caller hands in
 * through the Connection setter. Each public write method first calls its private validate method,
 * which checks required fields and then runs COUNT queries for duplicates or references. Only
 * after that does it run the real statement inside a transaction. Every method returns a bool and
 * leaves its message in ErrorMsg, and it opens and closes the shared connection itself. The
 * command and transaction fields are shared by all methods and are rebuilt on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace VelroZo
{
	public class Currency
	{
		/// <summary>
		/// Must be set through Connection before any method runs. Every method dereferences it and
		/// leaves it closed when it returns.
		/// </summary>
		private SqlConnection			sqlConn;
		private SqlCommand				sqlComm;
		private SqlTransaction			sqlTran;

		/// <summary>
		/// Starts true and is set false by any validation failure. Nothing in this class sets it
		/// back to true, so it reflects whether any validation has failed on this instance.
		/// </summary>
		private bool					boolValid = true;
		private int						intID = 0;
		private double					dblRate = 0d;
		private string					strCode = "";
		/// <summary>
		/// Compared with Code in UpdateValidate, ignoring case and surrounding spaces, so the
		/// duplicate-code query runs only when the code really changed. For example, Code " usd "
		/// against OldCode "USD" gives "USD" both times, so no query runs.
		/// </summary>
		private string					strOldCode = "";
		private string					strDescName = "";
		/// <summary>
		/// Plays the same role as strOldCode for the description duplicate check in UpdateValidate.
		/// </summary>
		private string					strOldDescName = "";
		private string					strCurrencySymbol = "";
		private int						intUserID = 0;
		/// <summary>
		/// Holds the message from the last failure, whether a validation text or a SqlException
		/// message. It is not cleared on success, so read it only after a method returns false.
		/// </summary>
		private string					strErrMsg = "";

		public int ID
		{
			get { return intID; }
			set { intID = value; }
		}

		public string Code
		{
			get { return strCode; }
			set { strCode = value; }
		}

		public string OldCode
		{
			get { return strOldCode; }
			set { strOldCode = value; }
		}

		public string Description
		{
			get { return strDescName; }
			set { strDescName = value; }
		}

		public string OldDescription
		{
			get { return strOldDescName; }
			set { strOldDescName = value; }
		}

		public string CurrencySymbol
		{
			get { return strCurrencySymbol; }
			set { strCurrencySymbol = value; }
		}

		public double Rate
		{
			get { return dblRate; }
			set { dblRate = value; }
		}

		public int UserID
		{
			get { return intUserID; }
			set { intUserID = value; }
		}
		public bool IsValidData
		{
			get { return boolValid; }
		}

		public string ErrorMsg
		{
			get { return strErrMsg; }
		}

		public SqlConnection Connection
		{
			set { sqlConn = value; }

		}

		/// <summary>
		/// Loads the currency whose ID is intID into Code, Description, CurrencySymbol and Rate. If
		/// no row matches, it returns false with "Record not Found" and leaves the earlier field
		/// values untouched.
		/// </summary>
		public bool FetchData()
		{
            Cursor.Current = Cursors.WaitCursor;

			SqlDataReader dtrTemp = null;
			bool boolSuccess = true;

			try
			{
				// Closed first because the Open below would throw on a connection that is already
				// open.
				if (sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                string strSQL = "SELECT C.ID, C.Code, C.Description, C.CurrencySymbol, CR.Rate FROM Currency C ";
                strSQL += "left JOIN CurrencyRate CR ON (C.ID = Cr.CurrencyID and ";
                // The correlated subquery joins only the CurrencyRate row with the highest ID for
                // this currency. With rate rows 4 and 9, Rate comes from row 9; with no rate rows
                // the left join still returns the currency with a NULL Rate.
                strSQL += "CR.ID = (Select Max(CR.ID) from CurrencyRate CR where Cr.CurrencyID = C.ID)) ";
                strSQL += " WHERE C.ID = @ID ";


                sqlComm = new SqlCommand(strSQL, sqlConn);
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value				= intID;
				sqlConn.Open();
				dtrTemp = sqlComm.ExecuteReader();
				if(dtrTemp.Read())
				{
					strCode	= dtrTemp["Code"].ToString();
					strDescName = dtrTemp["Description"].ToString();
					
					// If reading the symbol throws anything, the symbol is left empty and the rest
					// of the load goes on.
					try
					{
						strCurrencySymbol = dtrTemp["CurrencySymbol"].ToString();
					}
					catch
					{
						strCurrencySymbol = "";
					}

					// A currency with no rate row yields a NULL Rate; in that case dblRate is
					// reset to its initial value of zero.
					if (!dtrTemp.IsDBNull(dtrTemp.GetOrdinal("Rate")))
						dblRate			= Convert.ToDouble(dtrTemp["Rate"]);
					else
						dblRate			= 0d;

				}
				else
				{
					boolSuccess = false;
					strErrMsg = "Record not Found";
				}
				//Close the data-reader
				dtrTemp.Close();
			}
			catch(SqlException SqlErr)
			{
				// A SQL error ends the method with false. The connection is still closed and the
				// command disposed below, because this catch swallows the exception.
				boolSuccess = false;
				strErrMsg	= SqlErr.Message;
			}

			//Close the connection
			sqlConn.Close();
			
			//Dispose the objects
			sqlComm.Dispose();

            Cursor.Current = Cursors.Default;
			return boolSuccess;
		}

		/// <summary>
		/// Fills dtbl with every currency and its latest rate, using the same join as the
		/// single-record load, sorted by Code and then Description. These rows carry no
		/// CurrencySymbol column.
		/// </summary>
		public bool FetchData(DataTable dtbl)
		{
			// Existing rows are cleared so repeated calls replace the list instead of appending to
			// it.
			if(dtbl!=null)
				dtbl.Rows.Clear();

			bool boolSuccess = true;

			// Left closed on purpose: SqlDataAdapter.Fill opens a closed connection itself and
			// closes it again afterwards.
			if(sqlConn.State!=ConnectionState.Closed)
				sqlConn.Close();


			SqlDataAdapter sqlDAdap = new SqlDataAdapter();

			string queStmt ="";
			queStmt  ="SELECT C.ID, C.Code, C.Description, CR.Rate FROM Currency C ";
            queStmt += "left JOIN CurrencyRate CR ON (C.ID = Cr.CurrencyID and ";
            queStmt += "CR.ID = (Select Max(CR.ID) from CurrencyRate CR where Cr.CurrencyID = C.ID)) ";
            queStmt += "ORDER BY C.Code, C.Description ";
			
			sqlDAdap.SelectCommand = new SqlCommand(queStmt, sqlConn);


			try
			{
				sqlDAdap.Fill(dtbl);
			}
			catch(SqlException e)
			{
				boolSuccess = false;
				strErrMsg = e.Message;
			}
			finally
			{
				sqlConn.Close();
				sqlDAdap.Dispose();
			}

			return boolSuccess;
		}

		/// <summary>
		/// Runs InsertValidate and, if it passes, inserts the record and stores the new identity in
		/// ID. A later UpdateDate or DeleteData on this instance then targets the new row.
		/// </summary>
		public bool InsertData()
		{
            Cursor.Current = Cursors.WaitCursor;
			//Validate data
			if(!InsertValidate())
			{
				Cursor.Current = Cursors.Default;
				return false;
			}

			SqlDataReader dtrTemp = null;
			bool boolSuccess = true;

			try
			{
                string strSQL = "INSERT INTO Currency (Code, Description, CurrencySymbol, CreatedBy, CreatedOn) ";
                strSQL += "VALUES (@Code, @Description, @CurrencySymbol, @CreatedBy, @CreatedOn) ";
                // The same batch returns @@IDENTITY, so the reader below gets the new row's ID
                // within the insert's transaction and session.
                strSQL += "SELECT @@IDENTITY AS ID ";

				// InsertValidate always closes the connection in its finally, so it is normally
				// closed here and gets opened.
				if(sqlConn.State == ConnectionState.Closed)
					sqlConn.Open();

				sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(strSQL, sqlConn);
				
				sqlComm.Transaction = sqlTran;
				
				sqlComm.Parameters.Add(new SqlParameter("@Code", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CurrencySymbol", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

				// Code and description are trimmed before storing, but the symbol is stored
				// exactly as given. Validation only required its trimmed form to be non-empty.
				sqlComm.Parameters["@Code"].Value				= strCode.Trim();
				sqlComm.Parameters["@Description"].Value		= strDescName.Trim();
				sqlComm.Parameters["@CurrencySymbol"].Value		= strCurrencySymbol;
				sqlComm.Parameters["@CreatedBy"].Value	= intUserID;
				sqlComm.Parameters["@CreatedOn"].Value	= System.DateTime.Now;

				//Execute the sql statement and get the data-reader
				dtrTemp = sqlComm.ExecuteReader();
				// If the batch returns no row, intID keeps its previous value even though the
				// insert committed.
				if(dtrTemp.Read())
				{
					intID		= Convert.ToInt32(dtrTemp["ID"]);
				}
				dtrTemp.Close();
                
                sqlTran.Commit();
			}
			catch(SqlException SqlErr)
			{
				// Rolls back only while the transaction still has a connection. After a commit, or
				// a rollback done by the server, SqlTransaction.Connection is null and Rollback
				// would throw.
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg	= SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				sqlConn.Close();
				if(sqlComm != null) sqlComm.Dispose();
				if(sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
			}


			return boolSuccess;
		}

		/// <summary>
		/// Checks in this order: code empty, description empty, symbol empty, code already used,
		/// description already used. It stops at the first failure, setting ErrorMsg and clearing
		/// IsValidData.
		/// </summary>
		private bool InsertValidate()
		{
			//Check if the Code is Empty
			if(strCode.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Code";
				return false;
			}

            //Check if the Description is Empty
			if(strDescName.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Description";
				return false;
			}

			//Check if the Currency Symbol is Empty
			if(strCurrencySymbol.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Symbol";
				return false;
			}


			
			bool boolSuccess	= true;

			SqlDataReader dtrTemp = null;

			try
			{

				// Closed first so the explicit Open below does not throw on an open connection.
				if(sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();
				//Check if the Code Name already exist
                string strSQL = "SELECT COUNT(ID) AS CNT FROM Currency WHERE Code = @Code ";

				sqlComm = new SqlCommand(strSQL, sqlConn);

				sqlComm.Parameters.Add(new SqlParameter("@Code", System.Data.SqlDbType.VarChar));

				sqlComm.Parameters["@Code"].Value	= strCode.Trim();


				sqlConn.Open();

				dtrTemp = sqlComm.ExecuteReader();    
				
				// COUNT always returns one row, so CNT above zero means another Currency row
				// already has this trimmed code.
				if(dtrTemp.Read())
				{
					if(Convert.ToInt32(dtrTemp["CNT"])>0)
					{
						boolValid		= false;
						strErrMsg		= "This Code already exists";
						boolSuccess		= false;
					}
				}
                dtrTemp.Close();
				sqlConn.Close();

				// Cleared so the same command can be reused for the description query with only
				// @Description bound.
				sqlComm.Parameters.Clear();

				// Returning from inside the try still runs the finally, so the connection is
				// closed and the command disposed.
				if(!boolSuccess)
					return boolSuccess;

				//Check if the Description already exist
                strSQL = "SELECT COUNT(ID) AS CNT FROM Currency WHERE Description = @Description";

				sqlComm.CommandText = strSQL;


				sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));

				sqlComm.Parameters["@Description"].Value		= strDescName.Trim();


				sqlConn.Open();

				dtrTemp = sqlComm.ExecuteReader();    
				
				if(dtrTemp.Read())
				{
					if(Convert.ToInt32(dtrTemp["CNT"])>0)
					{
						boolValid		= false;
						strErrMsg		= "This Description already exists";
						boolSuccess		= false;
					}
				}
				dtrTemp.Close();

			}
			catch(SqlException SqlErr)
			{
				strErrMsg	= SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				sqlConn.Close();
				sqlComm.Dispose();
                Cursor.Current = Cursors.Default;

			}

			return boolSuccess;
		}

        
		/// <summary>
		/// Runs UpdateValidate and then rewrites the row with ID intID in a transaction, stamping
		/// LastChangedBy with UserID and LastChangedOn with the local time. The affected-row count
		/// is not read, so an ID with no row still returns true.
		/// </summary>
		public bool UpdateDate()
		{
            Cursor.Current = Cursors.WaitCursor;
			//Validate the data before updating
			if(!UpdateValidate())
			{
				Cursor.Current = Cursors.Default;
				return false;
			}

			
			bool boolSuccess					= true;

			try
			{
                string strSQL = "UPDATE Currency SET Code = @Code, Description = @Description, CurrencySymbol = @CurrencySymbol,";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL += "WHERE ID = @ID";

				if(sqlConn.State == System.Data.ConnectionState.Closed)
					sqlConn.Open();

				sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand(strSQL, sqlConn);
				
				
				sqlComm.Transaction = sqlTran;


				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@Code", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CurrencySymbol", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

				// intID selects the row to change. Code and Description may themselves be new
				// values, already checked against other rows by UpdateValidate.
				sqlComm.Parameters["@ID"].Value					= intID;
				sqlComm.Parameters["@Code"].Value				= strCode.Trim();
				sqlComm.Parameters["@Description"].Value		= strDescName.Trim();
				sqlComm.Parameters["@CurrencySymbol"].Value	= strCurrencySymbol;
				sqlComm.Parameters["@LastChangedBy"].Value	= intUserID;
				sqlComm.Parameters["@LastChangedOn"].Value	= System.DateTime.Now;

				
				//Execute the query
				sqlComm.ExecuteNonQuery();
				
				sqlTran.Commit();
				
			}
			catch(SqlException SqlErr)
			{
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				sqlConn.Close();

				if(sqlComm != null) sqlComm.Dispose();

				if(sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }

			return boolSuccess;
		}


		/// <summary>
		/// Uses the same required-field checks as InsertValidate. It runs the duplicate queries
		/// only for a field whose trimmed, upper-cased value differs from its Old counterpart, so
		/// saving a record with only a case change to its code or description skips those queries.
		/// </summary>
		private bool UpdateValidate()
		{
			//Check if the code is Empty
			if(strCode.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Code";
				return false;
			}

			//Check if the Description Name is Empty
			if(strDescName.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Description";
				return false;
			}

			//Check if the Currency Symbol is Empty
			if(strCurrencySymbol.Trim()=="")
			{
				boolValid		= false;
				strErrMsg		= "Enter Currency Symbol";
				return false;
			}

			
			bool boolSuccess	= true;

			SqlDataReader dtrTemp = null;


			try
			{

				if(sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();

				string strSQL = "";
				// Created without a connection; each branch below attaches sqlConn before
				// executing. If neither value changed, the command is disposed without ever
				// running.
				sqlComm = new SqlCommand();

				//Check if the Code already exist
				if(strCode.Trim().ToUpper() != strOldCode.Trim().ToUpper())
				{
					strSQL = "SELECT COUNT(ID) AS CNT FROM Currency WHERE Code = @Code ";
					sqlComm.Connection = sqlConn;
					sqlComm.CommandText	= strSQL;
				
					sqlComm.Parameters.Add(new SqlParameter("@Code", System.Data.SqlDbType.VarChar));

					sqlComm.Parameters["@Code"].Value	= strCode.Trim();


					sqlConn.Open();

					dtrTemp = sqlComm.ExecuteReader();    
				
					if(dtrTemp.Read())
					{
						if(Convert.ToInt32(dtrTemp["CNT"])>0)
						{
							boolValid			= false;
							strErrMsg			= "This Code already exists";
							boolSuccess			= false;
						}
					}
					dtrTemp.Close();

					sqlConn.Close();
					// Cleared so the description branch can add @Description to the same command
					// without the earlier @Code parameter still attached.
					sqlComm.Parameters.Clear();

				
				}
				
				// A code clash stops validation before the description is checked. ErrorMsg
				// therefore names only the first problem.
				if(!boolSuccess)
					return boolSuccess;


				//Check if the Description Name already exist
				if(strDescName.Trim().ToUpper() != strOldDescName.Trim().ToUpper())
				{
					strSQL = "SELECT COUNT(ID) AS CNT FROM Currency WHERE Description = @Description";

					sqlComm.CommandText = strSQL;
					sqlComm.Connection = sqlConn;

					sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));

					sqlComm.Parameters["@Description"].Value		= strDescName.Trim();


					sqlConn.Open();

					dtrTemp = sqlComm.ExecuteReader();    
				
					if(dtrTemp.Read())
					{
						if(Convert.ToInt32(dtrTemp["CNT"])>0)
						{
							boolValid		= false;
							strErrMsg		= "This Description already exists";
							boolSuccess		= false;
						}
					}
					dtrTemp.Close();

				}

			}
			catch(SqlException SqlErr)
			{
				strErrMsg	= SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				sqlConn.Close();
				sqlComm.Dispose();

                Cursor.Current = Cursors.Default;
			}

			return boolSuccess;
		}

		/// <summary>
		/// Runs DeleteValidate, then deletes the currency's CurrencyRate rows and the Currency row
		/// inside one transaction. Either both deletes commit or, on a SqlException, both are
		/// rolled back.
		/// </summary>
		public bool DeleteData()
		{
			Cursor.Current = Cursors.WaitCursor;
			//Validate the data
			if(!DeleteValidate())
			{
				Cursor.Current = Cursors.Default;
				return false;
			}
			
			bool boolSuccess	= true;

			try
			{
                // Rate rows are removed first so no CurrencyRate row is left pointing at a
                // currency that is already gone.
                string strSQL = "DELETE FROM CurrencyRate WHERE CurrencyID = @CurrencyID ";

				if(sqlConn.State == ConnectionState.Closed)
					sqlConn.Open();

				sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(strSQL, sqlConn);
				
				sqlComm.Transaction = sqlTran;
				
				sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", System.Data.SqlDbType.Int));

				sqlComm.Parameters["@CurrencyID"].Value = intID;

				
				sqlComm.ExecuteNonQuery();
				// Cleared because the second statement binds @ID instead of @CurrencyID.
				sqlComm.Parameters.Clear();

                strSQL = "DELETE FROM Currency WHERE ID = @ID ";
				sqlComm.CommandText = strSQL;


				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));

				sqlComm.Parameters["@ID"].Value = intID;

				

				sqlComm.ExecuteNonQuery();

				sqlTran.Commit();
			}
			catch(SqlException SqlErr)
			{
				if(sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				strErrMsg = SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				sqlConn.Close();
				if(sqlComm != null) sqlComm.Dispose();
				if(sqlTran != null) sqlTran.Dispose();

                Cursor.Current = Cursors.Default;

            }

			return boolSuccess;
		}

		/// <summary>
		/// Checks that the Currency row with ID intID exists, then that no Client row and then no
		/// Supplier row uses it as CurrencyID. Each later check runs only if the earlier ones
		/// passed, and the first failure sets ErrorMsg. Unlike the other validators it does not
		/// look at the text fields.
		/// </summary>
		private bool DeleteValidate()
		{
			bool boolSuccess					= true;

			SqlDataReader dtrTemp = null;

			try
			{

				if(sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();

                string strSQL = "SELECT COUNT(ID) AS CNT FROM Currency WHERE ID = @ID ";

				sqlComm = new SqlCommand(strSQL, sqlConn);

				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));

				sqlComm.Parameters["@ID"].Value	= intID;


				sqlConn.Open();

				dtrTemp = sqlComm.ExecuteReader();    
				
				if(dtrTemp.Read())
				{
					// Here a count of zero is the failure case, because the row to delete must
					// exist.
					if(Convert.ToInt32(dtrTemp["CNT"])==0)
					{
						boolValid		= false;
						strErrMsg		= "Record not Found";
						boolSuccess		= false;
					}
				}
				dtrTemp.Close();
				sqlConn.Close();


				if(boolSuccess)
				{

					if(sqlConn.State!=ConnectionState.Closed)
						sqlConn.Close();

					strSQL = "SELECT COUNT(ID) AS CNT FROM Client WHERE CurrencyID = @CurrencyID ";

					sqlComm.CommandText = strSQL;

					// The same command is reused, so its parameters are cleared before @CurrencyID
					// is bound for the Client query.
					sqlComm.Parameters.Clear();

					sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", System.Data.SqlDbType.Int));

					sqlComm.Parameters["@CurrencyID"].Value			= intID;


					sqlConn.Open();

					dtrTemp = sqlComm.ExecuteReader();    
				
					if(dtrTemp.Read())
					{
						// Any Client row still pointing at this currency blocks the delete, so the
						// Client rows are never left referring to a missing currency.
						if(Convert.ToInt32(dtrTemp["CNT"])>0)
						{
							boolValid		= false;
							strErrMsg		= "This Currency has reference in Client, cannot delete";
							boolSuccess		= false;
						}
					}
					dtrTemp.Close();
					sqlConn.Close();
				}

                if (boolSuccess)
                {

                    if (sqlConn.State != ConnectionState.Closed)
                        sqlConn.Close();

                    // Reached only when the row exists and no Client references it, and it applies
                    // the same reference rule to Supplier rows.
                    strSQL = "SELECT COUNT(ID) AS CNT FROM Supplier WHERE CurrencyID = @CurrencyID ";

                    sqlComm.CommandText = strSQL;

                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", System.Data.SqlDbType.Int));

                    sqlComm.Parameters["@CurrencyID"].Value = intID;


                    sqlConn.Open();

                    dtrTemp = sqlComm.ExecuteReader();

                    if (dtrTemp.Read())
                    {
                        if (Convert.ToInt32(dtrTemp["CNT"]) > 0)
                        {
                            boolValid = false;
                            strErrMsg = "This Currency has reference in Supplier, cannot delete";
                            boolSuccess = false;
                        }
                    }
                    dtrTemp.Close();
                    sqlConn.Close();
                }



            }
			catch(SqlException SqlErr)
			{
				strErrMsg	= SqlErr.Message;
				boolSuccess = false;
			}
			finally
			{
				// Runs on every path, including the early SqlException, so the connection is
				// closed and the shared command disposed before DeleteData opens its own.
				sqlConn.Close();
				sqlComm.Dispose();
                Cursor.Current = Cursors.Default;

            }

			return boolSuccess;
		}
	}
}
