/*
 * Keeps one VAT office record in memory and moves it to and from the VATOffice table, using a
 * SqlConnection the caller assigns through Connection. InsertData, UpdateData and DeleteData open
 * the connection if it is closed, run one parameterized statement in a new transaction, and leave
 * the connection open. The read methods close the connection and reopen it; FetchData closes it
 * again afterwards. InsertData returns no key, so GetVatOfficeID looks the row up by NameID and
 * stores the result in ID, which UpdateData and FetchData then use. A failure shows up as a false
 * or 0 return, with the SQL error text left in ErrorMsg.
 */
namespace VelroZo
{
	using System;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;

	/// <summary>
	/// This class is used for Vat Office details Data
	/// </summary>
	public class VATOffice
	{
		//Attributes
		private int 			intID;
		/// <summary>
		/// Links the row to the Name table. FetchData joins on it to fill Description, and
		/// GetVatOfficeID, GetAddrID and DeleteData select rows by it.
		/// </summary>
		private int 			intNameID;
		private string 			strDescription;
		private string 			strFileAs;
		/// <summary>
		/// The three address keys are held as integers, with 0 standing for none; GetAddrID maps a
		/// NULL column to 0.
		/// </summary>
		private int 			intAddrID1;
		private int 			intAddrID2;
		private int 			intAddrID3;
		private string 			strPhone1;
		private string 			strPhone2;
		private string 			strMobile1;
		private string 			strMobile2;
		private string 			strFax;
		private string 			strEmail1;
		private string 			strEmail2;
		private string 			strWeb;
		private string 			strOther1;
		private string 			strOther2;
		private int 			intContact1ID;
		private string 			strContact1;
		private string 			strPosition1;
		private int 			intContact2ID;
		private string 			strContact2;
		private string 			strPosition2;
		/// <summary>
		/// Written to CreatedBy and LastChangedBy on insert, and to LastChangedBy on update.
		/// </summary>
		private int 			intUserID;
		/// <summary>
		/// Every data method uses this connection, and it can be set only through the write-only
		/// Connection property. Each method uses it before doing anything else, so it must be
		/// assigned first, or the call throws an exception that the SqlException handlers do not
		/// catch.
		/// </summary>
		private SqlConnection 	sqlConn;
		/// <summary>
		/// Holds the command of the latest call. Each method creates a new one, and the catch
		/// blocks dispose whichever one is current.
		/// </summary>
		private SqlCommand 		objSQlComm;
		/// <summary>
		/// Set by the three write methods and kept after commit, which is why the rollback checks
		/// that its Connection is still non-null.
		/// </summary>
		private SqlTransaction	sqlTran;
		/// <summary>
		/// Holds the text of the last SqlException; a successful call does not clear it.
		/// </summary>
		private string			strErrMsg;
		//Constructor
		public VATOffice()
		{
			// Strings start empty and keys start at 0, so an object that was never filled in
			// inserts empty text and zero keys rather than NULLs.
			strDescription		="";
			strFileAs			="";
			intContact1ID		=0;
			strContact1			="";
			strPosition1		="";
			intContact2ID		=0;
			strContact2			="";
			strPosition2		="";
			intNameID			=0;
			intAddrID1			=0;	
			intAddrID2			=0;	
			intAddrID3			=0;	
			strPhone1			="";
			strPhone2			="";
			strMobile1			="";
			strMobile2			="";
			strFax				="";
			strEmail1			="";
			strEmail2			="";
			strWeb				="";
			strOther1			="";
			strOther2			="";
			intID				=0;	
			intUserID			=0;
			sqlConn				=null;
			objSQlComm			=null;
			strErrMsg			="";
		}

		//To Validate the entries
		private bool ValidateData()
		{
			// Always returns true, so InsertData and UpdateData never stop at this check.
			return true;
		}

		//To Enter the data into VatOffice table
		public bool InsertData()
		{
			if (!ValidateData()) return false;
		
			string strSQLComm;
			
			try  
			{
				// Only a closed connection is opened; one left open by an earlier call is reused
				// as it is.
				if (sqlConn.State==ConnectionState.Closed)
					sqlConn.Open();
				
				//Begin Transaction
				sqlTran = sqlConn.BeginTransaction();

				//creating the command object
				objSQlComm = new SqlCommand();
				// SqlClient rejects a command on a connection that has a pending local transaction
				// unless the command's Transaction refers to it, so the assignment below is
				// required.
				objSQlComm.Connection = sqlConn;

				//assigning the Transaction to the Command
				objSQlComm.Transaction = sqlTran;

				//create the SQL Statement for inserting
				strSQLComm = "INSERT INTO VATOffice (NameID, AddrID, AddrID1, AddrID2, AddrID3, ";
				strSQLComm = strSQLComm + "Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, ";
				strSQLComm = strSQLComm + "FileAs, Contact1ID, Contact1, Position1, Contact2ID, Contact2, Position2, ";
				strSQLComm = strSQLComm + "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
				strSQLComm = strSQLComm + "VALUES (@NameID, @AddrID, @AddrID1, @AddrID2, @AddrID3, ";
				strSQLComm = strSQLComm + "@Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, ";
				strSQLComm = strSQLComm + "@FileAs, @Contact1ID, @Contact1, @Position1, @Contact2ID, @Contact2, @Position2, ";
				strSQLComm = strSQLComm + "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

				//adding the SQl in the command object
				objSQlComm.CommandText = strSQLComm;

				//adding the parameters
				objSQlComm.Parameters.Add(new SqlParameter("@NameID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID1",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID2",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID3",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Mobile1",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Mobile2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Email2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Web",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact1",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Position1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Position2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				
				objSQlComm.Parameters["@NameID"].Value  = NameID;
				// The AddrID column is always written as 0; the address keys go into AddrID1 to
				// AddrID3.
				objSQlComm.Parameters["@AddrID"].Value  = 0;
				objSQlComm.Parameters["@AddrID1"].Value	= AddrID1;
 				objSQlComm.Parameters["@AddrID2"].Value	= AddrID2;
 				objSQlComm.Parameters["@AddrID3"].Value	= AddrID3;
				objSQlComm.Parameters["@Phone1"].Value  = Phone1;
				objSQlComm.Parameters["@Phone2"].Value  = Phone2;
				objSQlComm.Parameters["@Mobile1"].Value = Mobile1;
				objSQlComm.Parameters["@Mobile2"].Value = Mobile2;
				objSQlComm.Parameters["@Fax"].Value 	= Fax;
				objSQlComm.Parameters["@Email1"].Value  = Email1;
				objSQlComm.Parameters["@Email2"].Value  = Email2;
				objSQlComm.Parameters["@Web"].Value		= Web;
				objSQlComm.Parameters["@Other1"].Value	= Other1;
				objSQlComm.Parameters["@Other2"].Value	= Other2;
				objSQlComm.Parameters["@FileAs"].Value  = FileAs;
				objSQlComm.Parameters["@Contact1ID"].Value 	 = Contact1ID;
				objSQlComm.Parameters["@Contact1"].Value  	 = Contact1;
				objSQlComm.Parameters["@Position1"].Value 	 = Position1;
				objSQlComm.Parameters["@Contact2ID"].Value   = Contact2ID;
				objSQlComm.Parameters["@Contact2"].Value  	 = Contact2;
				objSQlComm.Parameters["@Position2"].Value 	 = Position2;
				// A new row gets the same UserID and the current local time in both its created
				// and its last-changed audit columns.
				objSQlComm.Parameters["@CreatedBy"].Value	 = UserID;
				objSQlComm.Parameters["@CreatedOn"].Value	 = DateTime.Now;
				objSQlComm.Parameters["@LastChangedBy"].Value= UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value= DateTime.Now;
				
				// The affected-row count is ignored; success means only that no SqlException was
				// raised.
				objSQlComm.ExecuteNonQuery();

				//commit the changes
				sqlTran.Commit();
				
				//disposing the command object
				objSQlComm.Dispose();

				return true;
			}
			catch(SqlException er)
			{
				// SqlTransaction.Connection becomes null once a transaction has committed or
				// rolled back, so the check below rolls back only a transaction that is still
				// pending, not one finished by an earlier call.
				ErrorMsg = er.Message.ToString();

				//Incase of any errors, rollback the transaction
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally { }
		}
		/// <summary>
		/// Finds the ID of the first VATOffice row whose NameID equals intName_ID and also stores
		/// it in ID for UpdateData and FetchData. With no match, both the return value and ID
		/// become 0. A SqlException returns 0, leaves ID unchanged and records the message.
		/// </summary>
		public int GetVatOfficeID(int intName_ID)
		{
			string strSQL;
			int intLastID=0;
			SqlDataReader dr= null;
			try
			{
				// The connection is closed first because opening one that is already open throws;
				// the command's Connection.Open below reopens it, and it stays open afterwards.
				if (sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();

				strSQL="SELECT ID FROM VATOffice WHERE NameID = @NameID";

				objSQlComm = new SqlCommand(strSQL,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@NameID",SqlDbType.Int));
				objSQlComm.Parameters["@NameID"].Value	= intName_ID;
				objSQlComm.Connection.Open();
				dr=objSQlComm.ExecuteReader();

				if (dr!=null)
				{
					// Only the first matching row is read, and the value passes through its text
					// form, so a stored 42 becomes "42" and then 42.
					if(dr.Read())
						intLastID = Convert.ToInt32(dr["ID"].ToString());
					dr.Close();
				}

				objSQlComm.Dispose();

				ID=intLastID;
				return intLastID;
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
				objSQlComm.Dispose();
				return 0;
			}
			finally {}
		}
		/// <summary>
		/// Reloads AddrID1 to AddrID3 from the first row whose NameID equals the NameID property,
		/// then returns AddrID1. With no matching row, the three properties keep their values and
		/// the current AddrID1 is returned. A SqlException returns 0.
		/// </summary>
		public int GetAddrID()
		{
			string strSQL;
			SqlDataReader dr= null;
			try
			{
				// Closed first so that the Open call below starts from a closed connection; the
				// connection is left open when the method returns.
				if (sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();

				strSQL="SELECT AddrID1,AddrID2,AddrID3 FROM VATOffice WHERE NameID = @NameID";

				objSQlComm = new SqlCommand(strSQL,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@NameID",SqlDbType.Int));
				objSQlComm.Parameters["@NameID"].Value	= NameID;
				objSQlComm.Connection.Open();
				dr=objSQlComm.ExecuteReader();

				if (dr!=null)
				{
					if(dr.Read())
					{
						// A NULL column reads as DBNull, whose ToString is empty, so it maps to 0;
						// a stored 17 becomes "17" and then 17.
						if(dr["AddrID1"].ToString().Length > 0) 
							AddrID1 = Convert.ToInt32(dr["AddrID1"].ToString());
						else
							AddrID1 = 0;
						if(dr["AddrID2"].ToString().Length > 0) 
							AddrID2 = Convert.ToInt32(dr["AddrID2"].ToString());
						else
							AddrID2 = 0;
						if(dr["AddrID3"].ToString().Length > 0) 
							AddrID3 = Convert.ToInt32(dr["AddrID3"].ToString());
						else
							AddrID3 = 0;
					}
					dr.Close();
				}

				objSQlComm.Dispose();

				return AddrID1;
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
				objSQlComm.Dispose();
				return 0;
			}
			finally {}
		}
		//Update details of the vat office
		public bool UpdateData()
		{
			if (!ValidateData()) return false;
		
			string strSQLComm;
			
			try  
			{
				// As in InsertData, an open connection is reused and a fresh transaction is begun
				// on it.
				if (sqlConn.State==ConnectionState.Closed)
					sqlConn.Open();
				
				//Begin Transaction
				sqlTran = sqlConn.BeginTransaction();

				//creating the command object
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;

				//assigning the Transaction to the Command
				objSQlComm.Transaction = sqlTran;

				//create the SQL Statement for updating
				strSQLComm = "UPDATE VATOffice SET NameID = @NameID, FileAs = @FileAs, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
				strSQLComm = strSQLComm + "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
				strSQLComm = strSQLComm + "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, ";
				strSQLComm = strSQLComm + "Contact1ID = @Contact1ID, Contact1 = @Contact1, Position1 = @Position1, ";
				strSQLComm = strSQLComm + "Contact2ID = @Contact2ID, Contact2 = @Contact2, Position2 = @Position2, ";
				// CreatedBy and CreatedOn are not in the SET list, so they keep the values written
				// at insert time.
				strSQLComm = strSQLComm + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				// The row is chosen by ID, not NameID, so ID must be set first, for example by
				// GetVatOfficeID. If no row has that ID, nothing changes and the method still
				// commits and returns true.
				strSQLComm = strSQLComm + "WHERE ID = @ID";

				//adding the SQl in the command object
				objSQlComm.CommandText = strSQLComm;

				//adding the parameters
				objSQlComm.Parameters.Add(new SqlParameter("@NameID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID1",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID2",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AddrID3",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Mobile1",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Mobile2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Email2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Web",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact1",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Position1", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@Contact2",SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@Position2", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				
				objSQlComm.Parameters["@NameID"].Value  = NameID;
				objSQlComm.Parameters["@FileAs"].Value  = FileAs;
				objSQlComm.Parameters["@AddrID1"].Value	= AddrID1;
 				objSQlComm.Parameters["@AddrID2"].Value	= AddrID2;
 				objSQlComm.Parameters["@AddrID3"].Value	= AddrID3;
				objSQlComm.Parameters["@Phone1"].Value  = Phone1;
				objSQlComm.Parameters["@Phone2"].Value  = Phone2;
				objSQlComm.Parameters["@Mobile1"].Value = Mobile1;
				objSQlComm.Parameters["@Mobile2"].Value = Mobile2;
				objSQlComm.Parameters["@Fax"].Value 	= Fax;
				objSQlComm.Parameters["@Email1"].Value  = Email1;
				objSQlComm.Parameters["@Email2"].Value  = Email2;
				objSQlComm.Parameters["@Web"].Value		= Web;
				objSQlComm.Parameters["@Other1"].Value	= Other1;
				objSQlComm.Parameters["@Other2"].Value	= Other2;
				objSQlComm.Parameters["@Contact1ID"].Value 	 = Contact1ID;
				objSQlComm.Parameters["@Contact1"].Value  	 = Contact1;
				objSQlComm.Parameters["@Position1"].Value 	 = Position1;
				objSQlComm.Parameters["@Contact2ID"].Value   = Contact2ID;
				objSQlComm.Parameters["@Contact2"].Value  	 = Contact2;
				objSQlComm.Parameters["@Position2"].Value 	 = Position2;
				objSQlComm.Parameters["@LastChangedBy"].Value= UserID;
				objSQlComm.Parameters["@LastChangedOn"].Value= DateTime.Now;
				// Description is not part of the update; it comes only from the Name table in
				// FetchData.
				objSQlComm.Parameters["@ID"].Value			 = ID;
				
				objSQlComm.ExecuteNonQuery();

				//commit the changes
				sqlTran.Commit();
				
				//disposing the command object
				objSQlComm.Dispose();

				return true;
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();

				//Incase of any errors, rollback the transaction
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally { }
		}

		//Delete data from the vat office
		public bool DeleteData()
		{
			// Removes every row whose NameID equals the NameID property, not only the row with the
			// current ID. Finding no match still commits and returns true.
			string strSQLComm;
			
			try  
			{
				if (sqlConn.State==ConnectionState.Closed)
					sqlConn.Open();
				
				//Begin Transaction
				sqlTran = sqlConn.BeginTransaction();

				//creating the command object
				objSQlComm = new SqlCommand();
				objSQlComm.Connection = sqlConn;

				//assigning the Transaction to the Command
				objSQlComm.Transaction = sqlTran;

				//create the SQL Statement for deleting
				strSQLComm = "DELETE FROM VATOffice WHERE NameID = @NameID";

				//adding the SQl in the command object
				objSQlComm.CommandText = strSQLComm;
				objSQlComm.Parameters.Add(new SqlParameter("@NameID",SqlDbType.VarChar));
				objSQlComm.Parameters["@NameID"].Value	= NameID;

				objSQlComm.ExecuteNonQuery();

				//commit the changes
				sqlTran.Commit();
				
				//disposing the command object
				objSQlComm.Dispose();

				return true;
			}
			catch(SqlException er)
			{
				// This handler writes the backing field directly, which has the same effect as
				// setting ErrorMsg.
				strErrMsg = er.Message.ToString();

				//Incase of any errors, rollback the transaction
				if (sqlTran != null && sqlTran.Connection != null)
					sqlTran.Rollback();

				//disposing the variables
				if (objSQlComm != null)
					objSQlComm.Dispose();
				return false;
			}
			finally{	}
		}
		
		//To fetch the details of a particular vat office
		public bool FetchData()
		{
			// Loads every field of the row whose key equals ID, closing the connection both before
			// and after. It returns true whether or not a row was found; when none is, every
			// property keeps its previous value.
			string strSQL;
			SqlDataReader dr= null;
			try
			{
				if (sqlConn.State!=ConnectionState.Closed)
					sqlConn.Close();

				//create the string for SQL
				strSQL  = "SELECT T.NameID, N.Name as Description,T.AddrID1, T.AddrID2, T.AddrID3, T.Phone1, T.Phone2, T.Mobile1, T.Mobile2, T.Fax, ";
				strSQL += "T.Email1, T.Email2, T.Web, T.Other1, T.Other2, T.FileAs, T.Contact1ID, T.Contact1, T.Position1, ";
				strSQL += "T.Contact2ID, T.Contact2, T.Position2 ";
				// The left join keeps the VAT office row even when no Name matches; Description
				// then reads as DBNull, which ToString turns into an empty string.
				strSQL += "FROM VATOffice T Left Join Name N On N.ID = T.NameID ";
				strSQL += "WHERE T.ID = @ID";

				//open the connection and create data reader
				objSQlComm = new SqlCommand(strSQL,sqlConn);
				objSQlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value	= ID;
				objSQlComm.Connection.Open();
				dr=objSQlComm.ExecuteReader();
				
				if (dr!=null)
				{
					if(dr.Read())
					{
						//set the fields
						Description 	= dr["Description"].ToString();
						FileAs			= dr["FileAs"].ToString();
						NameID 			= Convert.ToInt32(dr["NameID"].ToString());
						// NULL address and contact keys are skipped, so those properties keep
						// their previous values instead of being reset to 0 as in GetAddrID.
						if(dr["AddrID1"].ToString().Length > 0) 
							AddrID1 = Convert.ToInt32(dr["AddrID1"].ToString());
						if(dr["AddrID2"].ToString().Length > 0) 
							AddrID2 = Convert.ToInt32(dr["AddrID2"].ToString());
						if(dr["AddrID3"].ToString().Length > 0) 
							AddrID3 = Convert.ToInt32(dr["AddrID3"].ToString());
						Phone1			= dr["Phone1"].ToString();
						Phone2			= dr["Phone2"].ToString();
						Mobile1			= dr["Mobile1"].ToString();
						Mobile2			= dr["Mobile2"].ToString();
						Fax				= dr["Fax"].ToString();
						Email1			= dr["Email1"].ToString();
						Email2			= dr["Email2"].ToString();
						Web				= dr["Web"].ToString();
						Other1			= dr["Other1"].ToString();
						Other2			= dr["Other2"].ToString();
						if(dr["Contact1ID"].ToString().Length > 0)
							Contact1ID		= Convert.ToInt32(dr["Contact1ID"].ToString());
						Contact1		= dr["Contact1"].ToString();
						Position1		= dr["Position1"].ToString();
						if(dr["Contact2ID"].ToString().Length > 0)
							Contact2ID		= Convert.ToInt32(dr["Contact2ID"].ToString());
						Contact2		= dr["Contact2"].ToString();
						Position2		= dr["Position2"].ToString();
						
						// The reader is closed before the connection, and the connection is closed
						// before the command is disposed.
						dr.Close();
						sqlConn.Close();
			
						objSQlComm.Dispose();
					}
					else
					{
						dr.Close();
						sqlConn.Close();
						objSQlComm.Dispose();
					}
				}
				else
				{
					sqlConn.Close();
					objSQlComm.Dispose();
				}
				return true;
			}
			catch(SqlException er)
			{
				ErrorMsg = er.Message.ToString();
				// Closing here means the next write method finds the connection closed and opens
				// it again.
				sqlConn.Close();
				objSQlComm.Dispose();
				return false;
			}
			finally {}
		}

		//To Set the lock while editing.
		public bool SetLock(out string strLockMsg)
		{
			// strLockMsg is always set to empty. A refusal is reported through ErrorMsg instead,
			// built from the lock object's own ErrorMsg plus a fixed suffix.
			strLockMsg="";
			try
			{
				bool blnReturn;
				// The lock object works on this class's shared connection, so Connection must
				// already be set.
				UserLock objLock = new UserLock();
				objLock.Connection = sqlConn;
				blnReturn		= objLock.Insertlock();
				if (!blnReturn)
				{
					ErrorMsg =objLock.ErrorMsg + "\nis already working on Other Information" ;
				}
				return blnReturn;
			}
			catch
			{
				// Any exception, not only SqlException, gives false here, and ErrorMsg keeps its
				// previous text.
				return false;
			}
		}

		//To Release the lock while editing.
		public bool ReleaseLock()
		{
			// Uses a new UserLock on the shared connection; any exception becomes false without
			// recording a message.
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = sqlConn;
				return objLock.Releaselock();
			}
			catch
			{
				return false;
			}
		}

		#region Public Property
		public int NameID
		{
			get{return intNameID;}
			set{intNameID=value;}
		}

		/// <summary>
		/// Filled only by FetchData from the joined Name row; no write method stores it.
		/// </summary>
		public string Description
		{
			get{return strDescription;}
			set{strDescription=value;}
		}

		public string FileAs
		{
			get{return strFileAs;}
			set{strFileAs=value;}
		}
		
		public int Contact1ID
		{
			get{ return intContact1ID;}
			set{intContact1ID = value;}
		}

		public string Contact1
		{
			get{ return strContact1;}
			set{strContact1 = value;}
		}
		
		public int Contact2ID
		{
			get{ return intContact2ID;}
			set{intContact2ID = value;}
		}
		
		public string Contact2
		{
			get{ return strContact2;}
			set{strContact2 = value;}
		}
		
		public string Position1
		{
			get{ return strPosition1;}
			set{strPosition1 = value;}
		}

		public string Position2
		{
			get{ return strPosition2;}
			set{strPosition2	= value;}
		}
		
		public int AddrID1
		{
			get{ return intAddrID1;}
			set{intAddrID1		= value;}
		}

		public int AddrID2
		{
			get{ return intAddrID2;}
			set{intAddrID2		= value;}
		}

		public int AddrID3
		{
			get{ return intAddrID3;}
			set{intAddrID3		= value;}
		}
		
		public string Phone1
		{
			get{ return strPhone1;}
			set{strPhone1		= value;}
		}
		
		public string Phone2
		{
			get{ return strPhone2;}
			set{strPhone2		= value;}
		}
		
		public string Mobile1
		{
			get{ return strMobile1;}
			set{strMobile1		= value;}
		}
		
		public string Mobile2
		{
			get{ return strMobile2;}
			set{strMobile2		= value;}
		}
		
		public string Fax
		{
			get{ return strFax;}
			set{strFax			= value;}
		}
		
		public string Email1
		{
			get{ return strEmail1;}
			set{strEmail1		= value;}
		}
		
		public string Email2
		{
			get{ return strEmail2;}
			set{strEmail2		= value;}
		}
		
		public string Web
		{
			get{ return strWeb;}
			set{strWeb			= value;}
		}
		
		public string Other1
		{
			get{ return strOther1;}
			set{strOther1		= value;}
		}
		
		public string Other2
		{
			get{ return strOther2;}
			set{strOther2		= value;}
		}
		
		/// <summary>
		/// The key used by UpdateData and FetchData; set either by the caller or by GetVatOfficeID.
		/// </summary>
		public int ID
		{
			get{return intID;}
			set{intID			= value;}
		}

		public int UserID
		{
			get{return intUserID;}
			set{intUserID		= value;}
		}
		
		/// <summary>
		/// There is no getter, so callers must keep their own reference to the connection they pass
		/// in.
		/// </summary>
		public SqlConnection Connection
		{
			set{sqlConn = value;}
		}

		/// <summary>
		/// Read this after a false or 0 return to get the SQL error text; it may still hold an
		/// older message.
		/// </summary>
		public string ErrorMsg
		{
			get{return strErrMsg;}
			set{strErrMsg = value;}
		}
		#endregion
	}
}
