/*
 * Loads, lists, adds and removes links between a staff member and nominal analysis accounts kept
 * in the MyAccount table, and reads the linked NominalAnalysis columns with them. A caller sets
 * Connection and the key fields before each call: ID for FetchData, StaffID for FetchGridData, and
 * StaffID and NominalID for InsertData and the parameterless DeleteData. Each data method closes
 * an open connection and reopens it, so a call does not depend on connection state left by the
 * previous one. Each data method also catches exceptions, stores their full text in ErrorMsg and
 * reports failure through its return value.
 */
using System;
using System.Data.SqlClient;
using System.Data;


namespace VelroZo
{
	/// <summary>
	/// The public fields and the properties below share the same storage, so setting intStaffID or
	/// StaffID has the same effect. Debit and Credit can be reached only through their properties.
	/// </summary>
	public class MyAccount
	{

		/// <summary>
		/// All data methods share the reader and the connection. Connection must be assigned by the
		/// caller before any of them runs, and each method opens it itself.
		/// </summary>
		private SqlDataReader objReader;
		private SqlConnection objConnection;


        private string strSQL;
        private SqlCommand objCommand;
        /// <summary>
        /// The last transaction stays in this field after a call. The rollback checks in the delete
        /// methods look at it.
        /// </summary>
        private SqlTransaction objTransaction;

		/// <summary>
		/// Row key of the MyAccount table. InitDatabaseFields leaves it untouched, so an ID set for
		/// FetchData survives a reset. FetchGridData overwrites it row by row, so afterwards it
		/// holds the last row's ID.
		/// </summary>
		public int intID;
        public int intStaffID;
		public int intNominalID;
        public string strCode;
        public string strDescription;
        public string strType;
        public string strAccClass;
        public string strAccType;
        public int intAccHeadID;
        public string strIsBankAcc;
		public int intCurrencyID;
        public int intDefVATId;
        /// <summary>
        /// Filled only by the fetch methods from NominalAnalysis. InsertData and the delete methods
        /// never send these values to the database.
        /// </summary>
        private double dblDebit;
        private double dblCredit;
		public int intLevelID;

		/// <summary>
		/// Holds the full exception text from the last failing method. A successful data call does
		/// not clear it; only InitDatabaseFields does.
		/// </summary>
		private string strErrMsg;


		/// <summary>
		/// Resets every field except intID and the connection objects to zero or empty. The
		/// constructor calls it, so a new object starts with no staff, nominal or amounts.
		/// </summary>
		public void InitDatabaseFields()
		{
			intStaffID = 0;
            intNominalID = 0;
            strCode = "";
            strDescription = "";
            strType = "";
            strAccClass = "";
            strAccType = "";
            intAccHeadID = 0;
            strIsBankAcc = "";
            intCurrencyID = 0;
            intDefVATId = 0;
            dblDebit = 0;
            dblCredit = 0;
			intLevelID = 0;

            strErrMsg = "";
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

		public int NominalID
		{
			get
			{
				return intNominalID;
			}
			set
			{
				intNominalID = value;
			}
		}

        public int AccHeadID
        {
            get
            {
                return intAccHeadID;
            }
            set
            {
                intAccHeadID = value;
            }
        }

		public int CurrencyID
		{
			get
			{
				return intCurrencyID;
			}
			set
			{
				intCurrencyID = value;
			}
		}


        public int DefVATId
        {
            get
            {
                return intDefVATId;
            }
            set
            {
                intDefVATId = value;
            }
        }

		public int LevelID
		{
			get
			{
				return intLevelID;
			}
			set
			{
				intLevelID = value;
			}
		}

		public double Debit
        {
            get { return dblDebit; }
            set { dblDebit = value; }
        }

        public double Credit
        {
            get { return dblCredit; }
            set { dblCredit = value; }
        }

		public string Code
		{
			get
			{
				return strCode;
			}
			set
			{
				strCode = value;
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

		public string Type
		{
			get
			{
				return strType;
			}
			set
			{
				strType = value;
			}
		}

        public string AccClass
        {
            get
            {
                return strAccClass;
            }
            set
            {
                strAccClass = value;
            }
        }

        public string AccType
        {
            get
            {
                return strAccType;
            }
            set
            {
                strAccType = value;
            }
        }

        public string IsBankAcc
        {
            get
            {
                return strIsBankAcc;
            }
            set
            {
                strIsBankAcc = value;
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

		public MyAccount()
		{

			objTransaction = null;


			InitDatabaseFields();
		}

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

        /// <summary>
        /// Types the parameter as Int so SQL Server receives an int rather than text. The name must
        /// match a placeholder in the command text.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

		/// <summary>
		/// Reads the link whose MyAccount.ID equals intID, together with its NominalAnalysis
		/// columns. It returns true even when no row matches, and every field then keeps its
		/// earlier value. False means an exception occurred, and ErrorMsg holds it.
		/// </summary>
		public bool FetchData()
		{
            strSQL = "SELECT N.Code, N.Description, N.Type, N.AccClass, N.AccType, N.AccHeadID, N.IsBankAcc, "; 
			strSQL += "N.CurrencyID, N.DefVATId, N.Debit, N.Credit, N.LevelID ";
			strSQL += "FROM MyAccount M ";
			// The left join keeps the MyAccount row even when its NominalID has no NominalAnalysis
			// match. All N columns then come back NULL: the string reads below turn them into
			// empty strings, while the numeric fields keep their earlier values.
			strSQL += "Left Join NominalAnalysis N on M.NominalID = N.ID ";
			strSQL += "Where M.ID = @ID";

			try
			{
                // Closing first and reopening gives this call a fresh open connection, so a reader
                // left open by an earlier call no longer holds it.
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);

                AddIntParameter(objCommand, "@ID", intID);

                objReader = objCommand.ExecuteReader();

                if (objReader.Read())
                {
                    strCode = objReader["Code"].ToString();
                    strDescription = objReader["Description"].ToString();
                    strType = objReader["Type"].ToString();
                    strAccClass = objReader["AccClass"].ToString();
                    strAccType = objReader["AccType"].ToString();
                    strIsBankAcc = objReader["IsBankAcc"].ToString();
                    // A NULL column becomes an empty string through ToString, so the length check
                    // skips the conversion and leaves the field unchanged. For example, if an
                    // earlier fetch set intAccHeadID to 7 and this row's AccHeadID is NULL, the
                    // field stays 7.
                    if (objReader["AccHeadID"].ToString().Length > 0)
                    {
                        intAccHeadID = Convert.ToInt32(objReader["AccHeadID"].ToString());
                    }
                    if (objReader["CurrencyID"].ToString().Length > 0)
                    {
                        intCurrencyID = Convert.ToInt32(objReader["CurrencyID"].ToString());
                    }
                    if (objReader["DefVATId"].ToString().Length > 0)
                    {
                        intDefVATId = Convert.ToInt32(objReader["DefVATId"].ToString());
                    }
					if (objReader["LevelID"].ToString().Length > 0)
					{
						intLevelID = Convert.ToInt32(objReader["LevelID"].ToString());
					}
					if (objReader["Debit"].ToString().Length > 0)
					{
						dblDebit = Convert.ToDouble(objReader["Debit"].ToString());
					}
                    if (objReader["Credit"].ToString().Length > 0)
                    {
                        dblCredit = Convert.ToDouble(objReader["Credit"].ToString());
                    }

                    objReader.Close();
                }

                objCommand.Dispose(); 
                
				return true;
			}

			catch (Exception myerror)
			{
				// ToString stores the exception type and stack trace in ErrorMsg, not only the
				// message.
				strErrMsg = myerror.ToString();

				return false;
			}
		}

        /// <summary>
        /// Builds a table of all links for intStaffID, ordered by MyAccount ID, with the
        /// NominalAnalysis columns alongside. The returned table is never null. On error, ErrorMsg
        /// is set and the table holds whatever was built so far. If the failure came before the
        /// Columns.Add calls, the table has no columns at all.
        /// </summary>
        public DataTable FetchGridData()
        {
            DataTable dataTable = new DataTable();

            strSQL = "SELECT M.ID, N.ID as NominalID, N.Code, N.Description, N.Type, N.AccClass, N.AccType, N.AccHeadID, "; 
			strSQL += "N.IsBankAcc, N.CurrencyID, N.DefVATId, N.Debit, N.Credit, N.LevelID ";
			strSQL += "FROM MyAccount M ";
			strSQL += "Left Join NominalAnalysis N on M.NominalID = N.ID ";
			// StaffID is not selected. The StaffID column is filled from intStaffID, which this
			// filter makes equal to every row's value.
			strSQL += "Where M.StaffID = @StaffID ";

			strSQL += "Order by M.ID";


            try
            {
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL, objConnection);

                AddIntParameter(objCommand, "@StaffID", intStaffID);

                objReader = objCommand.ExecuteReader();

				// Columns are added only after ExecuteReader succeeds. Their order matches the
				// object array passed to Rows.Add below, which fills them by position.
				dataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
				dataTable.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("Code", System.Type.GetType("System.String"));
                dataTable.Columns.Add("Description", System.Type.GetType("System.String"));
                dataTable.Columns.Add("Type", System.Type.GetType("System.String"));
                dataTable.Columns.Add("AccClass", System.Type.GetType("System.String"));
                dataTable.Columns.Add("AccType", System.Type.GetType("System.String"));
                dataTable.Columns.Add("AccHeadID", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("IsBankAcc", System.Type.GetType("System.String"));
                dataTable.Columns.Add("CurrencyID", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("DefVATId", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("Debit", System.Type.GetType("System.Double"));
                dataTable.Columns.Add("Credit", System.Type.GetType("System.Double"));
                dataTable.Columns.Add("LevelID", System.Type.GetType("System.Int32"));

                // The conversions in this loop write into the object's own fields, so after the
                // loop intID, intNominalID and the other numeric fields hold the last row's
                // values.
                while (objReader.Read())
                {
                    // Each numeric column is converted in its own try, so a NULL or unparsable
                    // value becomes 0 for that column only. A NULL reads as "",
                    // Convert.ToInt32("") throws FormatException, and the catch turns that into 0.
                    try
                    {
                        intID = Convert.ToInt32(objReader["ID"].ToString());
                    }
                    catch
                    {
                        intID = 0;
                    }

					try
					{
						// NominalID comes from N.ID. A link whose NominalID has no NominalAnalysis
						// row therefore shows 0 here, even when MyAccount.NominalID is set.
						intNominalID = Convert.ToInt32(objReader["NominalID"].ToString());
					}
					catch
					{
						intNominalID = 0;
					}

                    try
                    {
                        intAccHeadID = Convert.ToInt32(objReader["AccHeadID"].ToString());
                    }
                    catch
                    {
                        intAccHeadID = 0;
                    }
                    
					
					try
                    {
                        intCurrencyID = Convert.ToInt32(objReader["CurrencyID"].ToString());
                    }
                    catch
                    {
                        intCurrencyID = 0;
                    }

                    try
                    {
                        intDefVATId = Convert.ToInt32(objReader["DefVATId"].ToString());
                    }
                    catch
                    {
                        intDefVATId = 0;
                    }
                    try
                    {
                        dblDebit = Convert.ToDouble(objReader["Debit"].ToString());
                    }
                    catch
                    {
                        dblDebit = 0;
                    }
                    try
                    {
                        dblCredit = Convert.ToDouble(objReader["Credit"].ToString());
                    }
                    catch
                    {
                        dblCredit = 0;
                    }
					try
					{
						intLevelID = Convert.ToInt32(objReader["LevelID"].ToString());
					}
					catch
					{
						intLevelID = 0;
					}

					// The array order must match the Columns.Add order above. String columns are
					// read straight from the reader, so NULLs become empty strings.
					dataTable.Rows.Add(new object[] 
					{
						intID, intStaffID, intNominalID, objReader["Code"].ToString(), objReader["Description"].ToString(), 
						objReader["Type"].ToString(), objReader["AccClass"].ToString(), objReader["AccType"].ToString(), 
						intAccHeadID, objReader["IsBankAcc"].ToString(), intCurrencyID, intDefVATId, dblDebit, dblCredit, intLevelID
					});
                }

                objReader.Close();
                
				objCommand.Dispose();

			}

			catch (Exception myerror)
			{
				strErrMsg = myerror.ToString();

			}

			return dataTable;

		}

		/// <summary>
		/// Inserts a link for intStaffID and intNominalID inside a transaction. It returns the new
		/// identity value, or 0 on failure or when no ID row comes back. The local intID hides the
		/// field, so the object's ID field is not updated with the new value.
		/// </summary>
		public int InsertData()
		{
			try
			{
				objReader = null;

                int intID = 0;

                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();
                objTransaction = objConnection.BeginTransaction();
                
				objCommand = new SqlCommand();

				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;


                strSQL = "INSERT INTO MyAccount ";
				strSQL += "(StaffID, NominalID) ";
				strSQL += "VALUES (@StaffID, @NominalID) ";
				// @@IDENTITY returns the last identity value created in this session. The same
				// command reads it back through the reader below.
				strSQL += "SELECT @@IDENTITY AS ID";
                objCommand.CommandText = strSQL;

                AddIntParameter(objCommand, "@StaffID", intStaffID);
                AddIntParameter(objCommand, "@NominalID", intNominalID);

				objReader = objCommand.ExecuteReader();

				// @@IDENTITY comes back as a numeric value that Convert.ToInt32 turns into an int;
				// for example, a decimal 42 becomes 42.
				if (objReader.Read())
					intID = Convert.ToInt32(objReader["ID"]);

				// The reader is closed before Commit because the transaction cannot commit while a
				// reader is open on its connection.
				objReader.Close();
				objCommand.Parameters.Clear();
				objTransaction.Commit();

				objCommand.Dispose();
				
				return intID;
			}

			catch(Exception myerror)
			{
				strErrMsg = myerror.ToString();
				
				if (objCommand != null) objCommand.Dispose();
				
				return 0;
			}
		}

		/// <summary>
		/// Deletes the single link whose MyAccount.ID equals intLinkID, regardless of intID. It
		/// returns true even when no row matched, because the affected row count is not checked.
		/// </summary>
		public bool DeleteData(int intLinkID)
		{
			try
			{
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();

                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                strSQL = "DELETE FROM MyAccount ";
				strSQL += "WHERE ID = @ID";

				objCommand.CommandText = strSQL;

                AddIntParameter(objCommand, "@ID", intLinkID);

				objCommand.ExecuteNonQuery();

				objCommand.Parameters.Clear();

				objTransaction.Commit();

				objCommand.Dispose();
				
				return true;
			}

			catch(Exception myerror)
			{
				strErrMsg = myerror.ToString();

                // Nothing is rolled back if the error came before BeginTransaction.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                
				if (objCommand != null) objCommand.Dispose();

				return false;
			}
		}

		/// <summary>
		/// Deletes every link that matches both intStaffID and intNominalID, so duplicate links for
		/// the same pair all go in one call.
		/// </summary>
		public bool DeleteData()
		{
			try
			{
                if (objConnection.State == ConnectionState.Open) objConnection.Close();
                objConnection.Open();

                objTransaction = objConnection.BeginTransaction();

                objCommand = new SqlCommand();

                objCommand.Transaction = objTransaction;
                objCommand.Connection = objConnection;

                strSQL = "DELETE FROM MyAccount ";
				strSQL += "WHERE StaffID = @StaffID AND NominalID = @NominalID";

				objCommand.CommandText = strSQL;

                AddIntParameter(objCommand, "@StaffID", intStaffID);
                AddIntParameter(objCommand, "@NominalID", intNominalID);

				objCommand.ExecuteNonQuery();

				objCommand.Parameters.Clear();

				objTransaction.Commit();

				objCommand.Dispose();
				
				return true;
			}

			catch(Exception myerror)
			{
				strErrMsg = myerror.ToString();

                // SqlTransaction.Connection becomes null once a transaction is committed or rolled
                // back. A transaction left in objTransaction by an earlier successful call is
                // therefore not rolled back again.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();

				if (objCommand != null) objCommand.Dispose();

				return false;
			}
		}
	}
}
