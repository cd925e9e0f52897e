/*
 * Keeps one mail account's settings in memory and reads and writes them to the MailSettings table
 * in SQL Server, keyed by row ID and grouped by staff ID. A caller sets Connection, fills StaffID
 * or ID and the other properties, then calls a fetch, insert, update, default or delete method.
 * Each method closes the connection if it is open, reopens it, and leaves it open afterwards. The
 * methods reuse the same command, reader and transaction fields. Failures never throw to the
 * caller: the exception text goes into ErrorMsg and the method returns 0, false or a partly built
 * table. The IsDefault and IsAuthenticate flags are stored as the strings "Yes" and "No", and at
 * most one row per staff is meant to be "Yes".
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin 
{
	/// <summary>
	/// MailSettings class.
	/// </summary>
	public class MailSettings
	{
		/// <summary>
		/// Working ADO.NET objects shared by every method; each call replaces them, so one instance
		/// should run only one operation at a time.
		/// </summary>
		private SqlDataReader objReader;
		private SqlConnection objConnection;
		private String strSQL;
		private SqlCommand objCommand;
		private SqlTransaction objTransaction;
		
		/// <summary>
		/// Row key of the MailSettings record. Set by FetchGridData for each row it reads and by
		/// InsertData from the new identity; used as the target by FetchData, UpdateData,
		/// SetAsDefault and DeleteData().
		/// </summary>
		private int intID;		
		/// <summary>
		/// Owner of the account. Several rows may share a staff ID, and the default-flag logic
		/// works over all of them.
		/// </summary>
		private int intStaffID;
		private string strAccountName;
		private string strEMail;
		private string strMailUserName;
		private string strMailUserPassword;

		/// <summary>
		/// Falls back to "POP3" when the column is empty; see FetchData.
		/// </summary>
		private string strMailServerType;
		private string strSMTPUserName;
		private string strSMTPUserPassword;
		private string strPOPServer;
		private short intPOPPort;
		private string strSMTPServer;
		private short intSMTPPort;
		private string strAttachmentStore;
		private string strKeepMail;
		private bool boolIsDefault;

		private bool boolIsAuthenticate;

		/// <summary>
		/// Full exception text of the last failure. Only InitDatabaseFields clears it, so it can
		/// still hold an old message after a later success.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// Resets every data field except ID and StaffID to empty, zero or false, and also clears
		/// ErrorMsg. The constructor calls it so the string fields never start as null.
		/// </summary>
		public void InitDatabaseFields() 
		{
			strAccountName = "";
			strEMail = "";
			strMailUserName = "";
			strMailUserPassword = "";

			strMailServerType="POP3";
			strSMTPUserName = "";
			strSMTPUserPassword = "";
			strPOPServer ="";
			intPOPPort= 0;
			strSMTPServer="";
			intSMTPPort= 0;
			strAttachmentStore= "";
			strKeepMail= "";			
			boolIsDefault = false;
			boolIsAuthenticate = false;
			strErrMsg = "";
		}

		public int ID 
		{
			get { return intID; }
			set { intID = value; }
		}

		public int StaffID 
		{
			get { return intStaffID; }
			set { intStaffID = value; }
		}

		public string AccountName 
		{
			get { return strAccountName; }
			set { strAccountName = value; }
		}

		public string Email 
		{
			get { return strEMail; }
			set { strEMail = value; }
		}

		public string MailUserName 
		{
			get { return strMailUserName; }
			set { strMailUserName = value; }
		}

		public string MailUserPassword 
		{
			get { return strMailUserPassword; }
			set { strMailUserPassword = value; }
		}

		public string MailServerType 
		{
			get { return strMailServerType; }
			set { strMailServerType = value; }
		}

		public string SMTPUserName 
		{
			get { return strSMTPUserName; }
			set { strSMTPUserName = value; }

		}

		public string SMTPUserPassword 
		{
			get { return strSMTPUserPassword; }
			set { strSMTPUserPassword = value; }

		}

		public string POPServer 
		{
			get { return strPOPServer; }
			set { strPOPServer = value; }
		}

		public short POPPort 
		{
			get { return intPOPPort; }
			set { intPOPPort = value; }
		}

		public string SMTPServer 
		{
			get { return strSMTPServer; }
			set { strSMTPServer = value; }
		}

		public short SMTPPort 
		{
			get { return intSMTPPort; }
			set { intSMTPPort = value; }
		}

		public string AttachmentStore 
		{
			get { return strAttachmentStore; }
			set { strAttachmentStore = value; }
		}

		public string KeepMail 
		{
			get { return strKeepMail; }
			set { strKeepMail = value; }
		}

		public bool IsDefault 
		{
			get { return boolIsDefault; }
			set { boolIsDefault = value; }
		}

		public bool IsAuthenticate 
		{
			get { return boolIsAuthenticate; }
			set { boolIsAuthenticate = value; }
		}

		/// <summary>
		/// Read-only; callers check it after a method returns 0 or false.
		/// </summary>
		public string ErrorMsg 
		{
			get { return strErrMsg; }
		}

		public MailSettings()
		{
			objTransaction = null;
			InitDatabaseFields();
		}

		/// <summary>
		/// Must be set before any data method is called. Every method calls State and Open on it.
		/// </summary>
		public SqlConnection Connection 
		{
			get { return objConnection; }
			set { objConnection = value; }
		}

		/// <summary>
		/// Adds a VarChar parameter. A null value is sent as an empty string, never as database
		/// NULL, so nullable columns receive "" for missing text.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue) 
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				// The result of Trim is discarded, so the value is sent exactly as given,
				// including any surrounding spaces.
				strValue.Trim();
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = strValue;
			}
		}

		/// <summary>
		/// Unlike AddCharParameter, a null value here is sent as database NULL, typed Char. Any
		/// other value is sent as NText, which suits long text such as the attachment store path.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue) 
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = Convert.DBNull;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = strValue;
			}
		}

		/// <summary>
		/// Used for ports as well; a short passes to the int parameter by implicit widening.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue) 
		{
			objCmd.Parameters.Add( new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		/// <summary>
		/// Counts the accounts for the current StaffID. It returns 0 both when there are none and
		/// when the query fails, so callers cannot tell the two apart without ErrorMsg.
		/// </summary>
		public int RecordCount() 
		{
			int intRecordCount = 0;
			strSQL = "Select Count(*) as RecordCount FROM MailSettings Where StaffID = @StaffID";
			
			try
			{
				// Closing first means the method always starts from a fresh open connection,
				// whatever state the previous call left it in.
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand, "@StaffID", intStaffID);

				objReader = objCommand.ExecuteReader();
				if( objReader.Read()) 
				{
					try 
					{
						intRecordCount = Convert.ToInt32(objReader["RecordCount"].ToString());
					}
					catch 
					{
						intRecordCount = 0;
					}
					objReader.Close();
				}

				objCommand.Dispose();

			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
			}
			return intRecordCount;

		}

		/// <summary>
		/// Loads the row whose ID equals the ID field into the fields. It returns true even when no
		/// row matches; the fields then keep their previous values, so callers should check a key
		/// field.
		/// </summary>
		public bool FetchData()
		{

			strSQL = "Select StaffID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, POPServer, POPPort, SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate FROM MailSettings Where ID = @ID";
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand, "@ID", intID);

				objReader = objCommand.ExecuteReader();

				if( objReader.Read()) 
				{
					// Text columns are trimmed, so fixed-width padding from the database is
					// removed. A NULL column becomes "" because DBNull.ToString() returns an empty
					// string.
					strAccountName = objReader["AccountName"].ToString().Trim();
					strEMail = objReader["EMail"].ToString().Trim();
					strMailUserName = objReader["MailUserName"].ToString().Trim();
					strMailUserPassword = objReader["MailUserPassword"].ToString().Trim();
					if(objReader["MailServerType"].ToString().Trim().Length >0)
						strMailServerType = objReader["MailServerType"].ToString().Trim();
					else
						strMailServerType = "POP3";
					strSMTPUserName = objReader["SMTPUserName"].ToString().Trim();
					strSMTPUserPassword = objReader["SMTPUserPassword"].ToString().Trim();
					strPOPServer = objReader["POPServer"].ToString().Trim();
					strSMTPServer = objReader["SMTPServer"].ToString().Trim();
					strAttachmentStore = objReader["AttachmentStore"].ToString().Trim();
					strKeepMail = objReader["KeepMail"].ToString().Trim();
					try 
					{
						// Only the exact text "Yes" after trimming counts as true. "yes", "Y" or
						// NULL all give false.
						if(objReader["IsDefault"].ToString().Trim() == "Yes")
							boolIsDefault = true;
						else
							boolIsDefault = false;
					}
					catch 
					{
						boolIsDefault = false;
					}

					try 
					{
						if(objReader["IsAuthenticate"].ToString().Trim() == "Yes")
							boolIsAuthenticate = true;
						else
							boolIsAuthenticate = false;
					}
					catch 
					{
						boolIsAuthenticate = false;
					}

                    try
                    {
                        // A NULL StaffID becomes "", Convert.ToInt32 throws a FormatException, and
                        // the catch stores 0.
                        intStaffID = Convert.ToInt32(objReader["StaffID"].ToString());
                    }
                    catch 
                    {
                        intStaffID = 0;
                    }

					try 
					{
						// Ports are parsed as Int16. A stored value such as 70000 overflows, so
						// the catch sets the port to 0, the same as a NULL or blank value.
						intPOPPort = Convert.ToInt16(objReader["POPPort"].ToString());
					}
					catch 
					{
						intPOPPort = 0;
					}

					try 
					{
						intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
					}
					catch 
					{
						intSMTPPort = 0;
					}

					objReader.Close();
				}

				objCommand.Dispose();

				return true;

			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Returns every account of the current StaffID as a DataTable ordered by ID, with ports as
		/// Int16 and flags as Boolean. For each row the ID, ports, server type and flags are parsed
		/// into the instance fields as scratch storage. After the call those fields hold the last
		/// row's values, or earlier values if there were no rows.
		/// </summary>
		public DataTable FetchGridData()
		{

			DataTable objDataTable = new DataTable();
			strSQL = "Select ID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, POPServer, POPPort, SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate FROM MailSettings Where StaffID = @StaffID Order By ID";
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand, "@StaffID", intStaffID);

				objReader = objCommand.ExecuteReader();

				// Columns are added only after the query runs. If the open or the query fails, the
				// returned table has no columns at all, while a successful query with no matches
				// returns the full column set and zero rows.
				objDataTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
				objDataTable.Columns.Add("AccountName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("EMail", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("MailUserName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("MailUserPassword", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("MailServerType", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("SMTPUserName", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("SMTPUserPassword", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("POPServer", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("POPPort", System.Type.GetType("System.Int16"));
				objDataTable.Columns.Add("SMTPServer", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("SMTPPort", System.Type.GetType("System.Int16"));
				objDataTable.Columns.Add("AttachmentStore", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("KeepMail", System.Type.GetType("System.String"));
				objDataTable.Columns.Add("IsDefault", System.Type.GetType("System.Boolean"));
				objDataTable.Columns.Add("IsAuthenticate", System.Type.GetType("System.Boolean"));

				while( objReader.Read()) 
				{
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
						intPOPPort = Convert.ToInt16(objReader["POPPort"].ToString());
					}
					catch 
					{
						intPOPPort = 0;
					}

					try 
					{
						intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
					}
					catch 
					{
						intSMTPPort = 0;
					}

					// This repeats the SMTPPort parse above with the same result, so it does not
					// change the output.
					try 
					{
						intSMTPPort = Convert.ToInt16(objReader["SMTPPort"].ToString());
					}
					catch 
					{
						intSMTPPort = 0;
					}

					if(objReader["MailServerType"].ToString().Trim().Length >0)
						strMailServerType = objReader["MailServerType"].ToString().Trim();
					else
						strMailServerType = "POP3";

					try 
					{
						if(objReader["IsDefault"].ToString().Trim() == "Yes")
							boolIsDefault = true;
						else
							boolIsDefault = false;
					}
					catch 
					{
						boolIsDefault = false;
					}

					try 
					{
						if(objReader["IsAuthenticate"].ToString().Trim() == "Yes")
							boolIsAuthenticate = true;
						else
							boolIsAuthenticate = false;
					}
					catch 
					{
						boolIsAuthenticate = false;
					}

					// The values follow the column order defined above. Text columns other than
					// MailServerType are passed untrimmed, unlike in FetchData.
					objDataTable.Rows.Add(new object[]{
						  intID,
						  objReader["AccountName"].ToString(),
						  objReader["EMail"].ToString(),
						  objReader["MailUserName"].ToString(),
						  objReader["MailUserPassword"].ToString(),
						  strMailServerType,

						  objReader["SMTPUserName"].ToString(),
						  objReader["SMTPUserPassword"].ToString(),
						  objReader["POPServer"].ToString(),

						  intPOPPort,
						  objReader["SMTPServer"].ToString(),
						  intSMTPPort,
						  objReader["AttachmentStore"].ToString(),
						  objReader["KeepMail"].ToString(),
						  boolIsDefault,
						  boolIsAuthenticate});
				}


				objReader.Close();

				objCommand.Dispose();
			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
			}
			return objDataTable;
		}


		/// <summary>
		/// Inserts the current fields as a new row for StaffID and returns its new ID, or 0 on
		/// failure. RecordCount runs first on its own connection cycle, before the transaction
		/// starts.
		/// </summary>
		public int InsertData()
		{
			int intRecordCount = RecordCount();
			
			try 
			{
				objReader = null;

				// A staff member's first account is forced to be the default. If RecordCount fails
				// it returns 0, so the new row is also marked default in that case.
				if (intRecordCount < 1)
					boolIsDefault = true;

				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();				

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;


				// When the new row is the default and other rows exist, all of the staff's rows
				// are set to "No" first, in the same transaction. For example, with two existing
				// rows and IsDefault true, both become "No" and the new row is inserted as "Yes".
				if(boolIsDefault && intRecordCount > 0)
				{
					objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
					AddCharParameter(objCommand, "@IsDefault", "No");
					AddIntParameter(objCommand, "@StaffID", intStaffID);
					objCommand.ExecuteNonQuery();
					// The parameters are cleared so the INSERT can add @IsDefault and @StaffID
					// again without duplicate-name conflicts.
					objCommand.Parameters.Clear();
				}


				// The trailing SELECT @@IDENTITY returns the identity generated by the insert,
				// which is read back through the data reader below.
				objCommand.CommandText = "INSERT INTO MailSettings (StaffID, AccountName, EMail, MailUserName, MailUserPassword, MailServerType, SMTPUserName, SMTPUserPassword, POPServer, POPPort, SMTPServer, SMTPPort, AttachmentStore, KeepMail, IsDefault, IsAuthenticate ) VALUES (@StaffID, @AccountName, @EMail, @MailUserName, @MailUserPassword, @MailServerType, @SMTPUserName, @SMTPUserPassword, @POPServer, @POPPort, @SMTPServer, @SMTPPort, @AttachmentStore, @KeepMail, @IsDefault, @IsAuthenticate ) SELECT @@IDENTITY AS ID";
				AddIntParameter(objCommand, "@StaffID", intStaffID);
				AddCharParameter(objCommand, "@AccountName", strAccountName);
				AddCharParameter(objCommand, "@EMail", strEMail);
				AddCharParameter(objCommand, "@MailUserName", strMailUserName);
				AddCharParameter(objCommand, "@MailUserPassword", strMailUserPassword);

				AddCharParameter(objCommand, "@MailServerType", strMailServerType);
				AddCharParameter(objCommand, "@SMTPUserName", strSMTPUserName);
				AddCharParameter(objCommand, "@SMTPUserPassword", strSMTPUserPassword);
				AddCharParameter(objCommand, "@POPServer", strPOPServer);
				AddIntParameter(objCommand, "@POPPort", intPOPPort);
				AddCharParameter(objCommand, "@SMTPServer", strSMTPServer);
				AddIntParameter(objCommand, "@SMTPPort", intSMTPPort);
				// AttachmentStore is the only value sent as NText, and it becomes NULL rather than
				// "" when the field is null.
				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
				AddCharParameter(objCommand, "@KeepMail", strKeepMail);

				if(boolIsDefault)
					AddCharParameter(objCommand, "@IsDefault", "Yes");
				else
					AddCharParameter(objCommand, "@IsDefault", "No");

				if(boolIsAuthenticate)
					AddCharParameter(objCommand, "@IsAuthenticate", "Yes");
				else
					AddCharParameter(objCommand, "@IsAuthenticate", "No");


				objReader = objCommand.ExecuteReader();
				if( objReader.Read()) 
				{
					// The new key is stored in the ID field, so later calls such as UpdateData or
					// SetAsDefault act on the row just inserted.
					intID = Convert.ToInt32(objReader["ID"]);
				}

				objReader.Close();

				objCommand.Parameters.Clear();
				// The reader is closed before the commit because SQL Server does not allow another
				// command on the connection while a reader is open.
				objTransaction.Commit();
				objCommand.Dispose();

				return intID;
			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
				if (objReader != null && !objReader.IsClosed)
					objReader.Close();
				// After a commit the transaction's Connection is null, so this check rolls back
				// only a transaction that is still active.
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if(objCommand != null) objCommand.Dispose();
				return 0;
			}
		}

		/// <summary>
		/// Rewrites every column of the row with the current ID from the fields, except StaffID,
		/// which is never changed here.
		/// </summary>
		public bool UpdateData()
		{
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();				

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;


				// If this row becomes the default, every row of the current StaffID is first set
				// to "No". StaffID must therefore belong to the same staff as ID, or another
				// staff's flags get cleared and this staff can end up with two defaults.
				if(boolIsDefault)
				{
					objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
					AddCharParameter(objCommand, "@IsDefault", "No");
					AddIntParameter(objCommand, "@StaffID", intStaffID);
					objCommand.ExecuteNonQuery();
					objCommand.Parameters.Clear();
				}


				objCommand.CommandText = "UPDATE MailSettings Set AccountName = @AccountName, EMail = @EMail, MailUserName = @MailUserName, MailUserPassword = @MailUserPassword,  MailServerType = @MailServerType, SMTPUserName = @SMTPUserName, SMTPUserPassword = @SMTPUserPassword, POPServer = @POPServer, POPPort = @POPPort, SMTPServer = @SMTPServer, SMTPPort = @SMTPPort, AttachmentStore = @AttachmentStore, KeepMail = @KeepMail, IsDefault = @IsDefault, IsAuthenticate = @IsAuthenticate Where ID = @ID";
				AddIntParameter(objCommand, "@ID", intID);
				AddCharParameter(objCommand, "@AccountName", strAccountName);
				AddCharParameter(objCommand, "@EMail", strEMail);
				AddCharParameter(objCommand, "@MailUserName", strMailUserName);
				AddCharParameter(objCommand, "@MailUserPassword", strMailUserPassword);

				AddCharParameter(objCommand, "@MailServerType", strMailServerType);
				AddCharParameter(objCommand, "@SMTPUserName", strSMTPUserName);
				AddCharParameter(objCommand, "@SMTPUserPassword", strSMTPUserPassword);
				AddCharParameter(objCommand, "@POPServer", strPOPServer);
				AddIntParameter(objCommand, "@POPPort", intPOPPort);
				AddCharParameter(objCommand, "@SMTPServer", strSMTPServer);

				AddIntParameter(objCommand, "@SMTPPort", intSMTPPort);
				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
				AddCharParameter(objCommand, "@KeepMail", strKeepMail);

				if(boolIsDefault)
					AddCharParameter(objCommand, "@IsDefault", "Yes");
				else
					AddCharParameter(objCommand, "@IsDefault", "No");

				if(boolIsAuthenticate)
					AddCharParameter(objCommand, "@IsAuthenticate", "Yes");
				else
					AddCharParameter(objCommand, "@IsAuthenticate", "No");

				objCommand.ExecuteNonQuery();
					
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}		

		/// <summary>
		/// Makes the row with the current ID the only default for the current StaffID. Both updates
		/// run in one transaction, so a failure between them leaves the previous default in place.
		/// </summary>
		public bool SetAsDefault()
		{
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();				

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where StaffID = @StaffID";
				AddCharParameter(objCommand, "@IsDefault", "No");
				AddIntParameter(objCommand, "@StaffID", intStaffID);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();

				objCommand.CommandText = "UPDATE MailSettings Set IsDefault = @IsDefault Where ID = @ID";
				AddCharParameter(objCommand, "@IsDefault", "Yes");
				AddIntParameter(objCommand, "@ID", intID);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();

				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Returns the lowest ID among the current staff's accounts. With no rows, MIN yields NULL,
		/// which converts to "" and fails to parse, so the result is 0, the same as on an error.
		/// </summary>
		public int GetFirstID() 
		{
			int intFirstID = 0;
			strSQL = "Select Min(ID) as FirstID FROM MailSettings Where StaffID = @StaffID";
			
			try
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				
				objCommand = new SqlCommand(strSQL, objConnection);
				AddIntParameter(objCommand, "@StaffID", intStaffID);
				objReader = objCommand.ExecuteReader();
				if( objReader.Read()) 
				{
					try 
					{
						intFirstID = Convert.ToInt32(objReader["FirstID"].ToString());
					}
					catch 
					{
						intFirstID = 0;
					}
					objReader.Close();
				}

				objCommand.Dispose();

			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
			}
			return intFirstID;

		}

		/// <summary>
		/// Deletes only the row with the current ID. It does not choose a new default, so removing
		/// the default account can leave the staff member with none until SetAsDefault is called.
		/// </summary>
		public bool DeleteData() 
		{
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();				

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				objCommand.CommandText = "DELETE FROM MailSettings WHERE ID = @ID";
				AddIntParameter(objCommand, "@ID", intID);

				objCommand.ExecuteNonQuery();
			
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e) 
			{
				strErrMsg = e.ToString();
				if (objTransaction != null && objTransaction.Connection != null)
					objTransaction.Rollback();
				if (objCommand != null)
					objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Deletes every account of the given staff ID. It uses the argument, not the StaffID
		/// field, and leaves the instance fields unchanged.
		/// </summary>
		public bool DeleteData(int intStfID) 
		{
			
			try 
			{
				if( objConnection.State == System.Data.ConnectionState.Open )
					objConnection.Close();

				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();				

				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;

				objCommand.CommandText = "DELETE FROM MailSettings WHERE StaffID = @StaffID";
				AddIntParameter(objCommand, "@StaffID", intStfID);

				objCommand.ExecuteNonQuery();
			
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e) 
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
