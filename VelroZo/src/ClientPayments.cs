/*
 * Maps rows of the ClientPayments table to one in-memory object and reads and writes them through
 * ADO.NET SqlClient. The caller sets Connection, fills the properties, and then calls one data
 * method. FetchGridData lists every payment, FetchData and GetAmount load one row by ID, and
 * InsertData, UpdateData and DeleteClientPayments write to it inside a transaction. Each method
 * closes the shared connection if it is open, does its work and then closes it again. A
 * SqlException, or any exception in the delete, is stored in ErrorMsg and reported as false, 0 or
 * an empty table instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public class ClientPayments
	{
		/// <summary>
		/// All data methods reuse the reader, command and transaction fields and replace them on
		/// every call, so overlapping calls on one instance would overwrite each other's objects.
		/// </summary>
		private SqlDataReader oReader;
		private SqlConnection sqlConn;
		private string strSQL;
		private SqlCommand sqlComm;
		private SqlTransaction sqlTran;
		/// <summary>
		/// Nothing clears this text on success, so it can still hold the message of an earlier
		/// failed call.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// Equals default(DateTime), 0001-01-01. AddDateParameter sends any date in year 1 as NULL,
		/// so this value means "no date".
		/// </summary>
		DateTime dtNull;
		int intID;
		DateTime dtTranDate;
		int intClientID;
		int intJobID;
		int intBankID;
		string strRefNo;
		int intPaymentTypeID;
		string strNote;
		double dblAmount;
		int intUserID;
		/// <summary>
		/// Lookup values shown with a payment. FetchData fills the codes, names, bank, balance and
		/// description among them. InsertData and UpdateData never send any of them.
		/// </summary>
		int intCID;
		string strClientCode;
		int intNameID;
		int intNID;
		string strName;
		int intJID;
		string strJobCode;
		string strJob;
		int intBID;
		string strBankCode;
		string strBankDes;
		double dblBalance;
		string strDescription;

		/// <summary>
		/// Resets the values to 0, empty string or dtNull. ID, JobCode, BankCode and ReceiptID are
		/// left as they are.
		/// </summary>
		public void InitDatabaseFields()
		{
			int nullforint = 0;
			// When called from the constructor, dtNull has not been assigned yet and still holds
			// default(DateTime). That is the same value as DateTime(1,1,1), so the result does not
			// depend on the order of the two constructor lines.
			DateTime nullfordate = dtNull;
			string nullforstring = "";
			double nullfordouble = 0;

			dtTranDate = nullfordate;
			intClientID = nullforint;
			intJobID=nullforint;
			intBankID=nullforint;
			strRefNo=nullforstring;
			intPaymentTypeID=nullforint;
			strNote=nullforstring;
			dblAmount=nullfordouble;
			intUserID=nullforint;
			intCID=nullforint;
			strClientCode=nullforstring;
			intNameID=nullforint;
			intNID=nullforint;
			strName=nullforstring;
			intJID=nullforint;
			strJob=nullforstring;
			intBID=nullforint;
			strBankDes=nullforstring;
			dblBalance=nullfordouble;
			strDescription=nullforstring;
		}

		/// <summary>
		/// FetchData fills this from CP.ReceiptID, with 0 for NULL. No write method sends it.
		/// </summary>
		public int ReceiptID = 0;

		public ClientPayments()
		{
			InitDatabaseFields();
			dtNull=new DateTime(1,1,1);
		}

		public int ID
		{
			get
			{
				return intID;
			}
			set
			{
				intID=value;
			}
		}
		public DateTime TranDate
		{
			get
			{
				return dtTranDate;
			}
			set
			{
				dtTranDate=value;
			}
		}
		public int ClientID
		{
			get
			{
				return intClientID;
			}
			set
			{
				intClientID=value;
			}
		}
		public int JobID
		{
			get
			{
				return intJobID;
			}
			set
			{
				intJobID=value;
			}
		}
		public int BankID
		{
			get
			{
				return intBankID;
			}
			set
			{
				intBankID=value;
			}
		}
		public string RefNo
		{
			get
			{
				return strRefNo;
			}
			set
			{
				strRefNo=value;
			}
		}
		/// <summary>
		/// Holds the PaymentTypeID column, not the payment row's own key, which is ID.
		/// </summary>
		public int PaymentID
		{
			get
			{
				return intPaymentTypeID;
			}
			set
			{
				intPaymentTypeID=value;
			}
		}
		public string Note
		{
			get
			{
				return strNote;
			}
			set
			{
				strNote=value;
			}
		}
		public double Amount
		{
			get
			{
				return dblAmount;
			}
			set
			{
				dblAmount=value;
			}
		}
		public int CID
		{
			get
			{
				return intCID;
			}
			set
			{
				intCID=value;
			}
		}
		public string Code
		{
			get
			{
				return strClientCode;
			}
			set
			{
				strClientCode=value;
			}
		}
		public int NameID
		{
			get
			{
				return intNameID;
			}
			set
			{
				intNameID=value;
			}
		}
		public int NID
		{
			get
			{
				return intNID;
			}
			set
			{
				intNID=value;
			}
		}
		public string Name
		{
			get
			{
				return strName;
			}
			set
			{
				strName=value;
			}
		}
		public int JID
		{
			get
			{
				return intJID;
			}
			set
			{
				intJID=value;
			}
		}
		public string JobCode
		{
			get
			{
				return strJobCode;
			}
			set
			{
				strJobCode=value;
			}
		}
		public string Job
		{
			get
			{
				return strJob;
			}
			set
			{
				strJob=value;
			}
		}
		public int BID
		{
			get
			{
				return intBID;
			}
			set
			{
				intBID=value;
			}
		}
		public string BankCode
		{
			get
			{
				return strBankCode;
			}
			set
			{
				strBankCode=value;
			}
		}
		public string Bank
		{
			get
			{
				return strBankDes;
			}
			set
			{
				strBankDes=value;
			}
		}
		public double Balance
		{
			get
			{
				return dblBalance;
			}
			set
			{
				dblBalance=value;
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
				strDescription=value;
			}
		}
		public int UserID
		{
			get
			{
				return intUserID;
			}
			set
			{
				intUserID=value;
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
				strErrMsg=value;
			}
		}
		/// <summary>
		/// Must be set before any data method is called, because every one of them uses sqlConn
		/// without checking it.
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return sqlConn;
			}
			set
			{
				sqlConn=value;
			}
		}

		/// <summary>
		/// For example, an unset TranDate of 0001-01-01 has Year 1 and is stored as NULL. A date in
		/// 2 AD or later is passed through unchanged.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd,string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value=(dtValue.Year>1?dtValue:System.Convert.DBNull);
		}

		/// <summary>
		/// The text goes in as a Char parameter. An empty string stays an empty string rather than
		/// becoming NULL, unlike unset dates.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd,string strParameterName, string strValue)
		{
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value=(strValue.Length>0?strValue:"");
		}

		/// <summary>
		/// Zero is sent as 0, not NULL, so an unset JobID of 0 is written as 0.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd,string strParameterName, Int32 iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value=iValue;
		}

		/// <summary>
		/// Sent as a SQL float. An unset Amount of 0 is stored as 0.
		/// </summary>
		private void AddDblParameter(SqlCommand objCmd,string strParameterName, Double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value=dblValue;
		}

		/// <summary>
		/// Returns one row per payment together with its description, client, job and bank names.
		/// The inner joins drop any payment whose client, name or client-bank link row is missing.
		/// The left joins keep payments without a payment type or job and show NULLs for those
		/// columns.
		/// </summary>
		public DataTable FetchGridData()
		{
			DataTable dt = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter ();

		#region Gather the dependencies data
			strSQL="SELECT CP.ID,CP.TranDate,PT.Description,CP.ClientID,C.CODE AS ClientCode,N.NAME AS ClientName,CP.JobID,J.Name AS JobName,CP.BankID,BM.BankName,CP.RefNo,CP.Narrative,CP.Amount,BM.Balance, CP.ReceiptID "+
					" FROM ClientPayments CP LEFT Join PaymentType PT on CP.PaymentTypeID=PT.ID "+
					" INNER Join Client C on CP.ClientID=C.ID "+
					" INNER Join Name N on C.NameID=N.ID "+
					" LEFT Join Job J on CP.JobID=J.ID "+
					" INNER Join ClientBankLink CBL on CBL.ClientID=CP.ClientID and CBL.BankID=CP.BankID "+
					" INNER Join BankMaster BM on CBL.BankID=BM.ID " ;
		#endregion

			// Fill opens a closed connection and closes it again afterwards, so closing first
			// leaves the adapter in charge of the connection.
			if (sqlConn.State != ConnectionState.Closed) sqlConn.Close();

			da.SelectCommand = new SqlCommand(strSQL, sqlConn);

			try
			{
				// Only a SqlException is caught. The table is then returned empty or partly
				// filled, and ErrorMsg holds the text.
				da.Fill(dt);
			}
			catch (SqlException sqlExc)
			{
				ErrorMsg = sqlExc.Message.ToString();
			}
			finally
			{
				sqlConn.Close();
				da.Dispose();
			}

			return dt;
		}


		/// <summary>
		/// Loads the row whose key is ID into the properties and returns true, even when no row
		/// matches. In that case every property keeps its earlier value.
		/// </summary>
		public bool FetchData()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "SELECT CP.TranDate,CP.PaymentTypeID,PT.Description,C.Code,N.NAME,J.CODE,J.Name,BM.BankCode,CP.ClientID,CP.JobID,CP.BankID,BM.BankName,CP.RefNo,CP.Narrative,CP.Amount,BM.Balance, CP.ReceiptID "+
							"FROM ClientPayments CP " +
							"INNER Join Client C on CP.ClientID=C.ID "+
							"LEFT Join PaymentType PT on CP.PaymentTypeID=PT.ID "+
							"INNER Join Name N on C.NameID=N.ID "+
							"LEFT Join Job J on CP.JobID=J.ID "+
							"INNER Join ClientBankLink CBL on CBL.ClientID=CP.ClientID and CBL.BankID=CP.BankID "+
							"INNER Join BankMaster BM on CBL.BankID=BM.ID where CP.ID=@ID";
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value=ID;
				oReader=sqlComm.ExecuteReader();
				if(oReader.Read())
				{
					// A NULL date leaves the earlier TranDate in place rather than resetting it.
					if(oReader["TranDate"].ToString().Length>0)
					{
						TranDate=Convert.ToDateTime(oReader["TranDate"].ToString());
					}
					ClientID=Convert.ToInt32(oReader["ClientID"].ToString());
					JobID=Convert.ToInt32(oReader["JobID"].ToString());
					BankID=Convert.ToInt32(oReader["BankID"].ToString());

					// The select returns both C.Code and J.CODE, and both N.NAME and J.Name.
					// SqlDataReader looks up a column name case-sensitively first, so "Code" and
					// "NAME" read the client's columns and "CODE" and "Name" read the job's.
					Code=oReader["Code"].ToString();
					Name=oReader["NAME"].ToString();
					JobCode=oReader["CODE"].ToString();
					Job=oReader["Name"].ToString();
					BankCode=oReader["BankCode"].ToString();
					Bank=oReader["BankName"].ToString();
					RefNo=oReader["RefNo"].ToString();
					// A NULL payment type becomes 0, the same value InsertData would write for
					// "none".
					if(oReader["PaymentTypeID"]!=System.DBNull.Value)
					{
						PaymentID=Convert.ToInt32(oReader["PaymentTypeID"].ToString());
					}
					else PaymentID= 0;
					Description=oReader["Description"].ToString();
					Note=oReader["Narrative"].ToString();
					// A NULL Amount or Balance keeps the value already held, so a stale figure can
					// remain from an earlier load.
					if(oReader["Amount"].ToString().Length>0)
					{
						Amount=Convert.ToDouble(oReader["Amount"].ToString());
					}
					if(oReader["Balance"].ToString().Length>0)
					{
						Balance=Convert.ToDouble(oReader["Balance"].ToString());
					}
					// Reset first, so that a NULL ReceiptID on this row does not keep the number
					// from a previous fetch.
					ReceiptID = 0;
					if(oReader["ReceiptID"]!=System.DBNull.Value)
					{
						ReceiptID=Convert.ToInt32(oReader["ReceiptID"].ToString());
					}
				}
				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return true;
			}
			catch(SqlException sqlExc)
			{
				ErrorMsg=sqlExc.Message.ToString();
				sqlConn.Close();
				if(sqlComm!=null) sqlComm.Dispose();
				return false;
			}
			finally
			{

			}
			
		}

		/// <summary>
		/// Reads only the Amount column for ID, stores it in Amount and returns it. If no row
		/// matches or the value is NULL, the current Amount is returned, for example 50 stays 50.
		/// On a SqlException it returns 0 and leaves Amount unchanged.
		/// </summary>
		public double GetAmount()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "SELECT Amount FROM ClientPayments where ID=@ID";
				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value=ID;
				oReader=sqlComm.ExecuteReader();
				if(oReader.Read())
				{
					if(oReader["Amount"]!=System.DBNull.Value)
					{
						Amount=Convert.ToDouble(oReader["Amount"].ToString());
					}
				}
				oReader.Close();
				sqlConn.Close();
				sqlComm.Dispose();
				return Amount;
			}
			catch(SqlException sqlExc)
			{
				ErrorMsg=sqlExc.Message.ToString();
				sqlConn.Close();
				if(sqlComm!=null) sqlComm.Dispose();
				return 0;
			}
			finally
			{

			}
			
		}
		public bool InsertData()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran=sqlConn.BeginTransaction();
				SqlDataReader oReader=null;
				
				sqlComm = new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "INSERT INTO ClientPayments(TranDate,ClientID,JobID,BankID,RefNo,PaymentTypeID,Narrative,Amount,"+
					"CreatedBy,CreatedOn,LastChangedBy,LastChangedOn) "+
					"VALUES (@TranDate,@ClientID,@JobID,@BankID,@RefNo,@PaymentTypeID,@Narrative,@Amount,"+
					"@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) SELECT @@IDENTITY AS ID";

				AddDateParameter(sqlComm,"@TranDate",TranDate);
				AddIntParameter(sqlComm,"@ClientID",ClientID);
				AddIntParameter(sqlComm,"@JobID",JobID);
				AddIntParameter(sqlComm,"@BankID",BankID);
				AddCharParameter(sqlComm,"@RefNo",RefNo);
				AddIntParameter(sqlComm,"@PaymentTypeID",PaymentID);
				AddCharParameter(sqlComm,"@Narrative",Note);
				AddDblParameter(sqlComm,"@Amount",Amount);
				
				// The creation and last-change columns both get UserID and the local time. Each
				// DateTime.Now call is separate, so the two times can differ slightly.
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn",SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				sqlComm.Parameters["@CreatedBy"].Value=UserID;			
				sqlComm.Parameters["@CreatedOn"].Value=DateTime.Now;	
				sqlComm.Parameters["@LastChangedBy"].Value=UserID;	
				sqlComm.Parameters["@LastChangedOn"].Value=DateTime.Now;	
				
				// ExecuteReader is used because the batch returns the identity as a result set. If
				// the loop saw several rows, the last one would win.
				oReader=sqlComm.ExecuteReader();

				while(oReader.Read())
				{
					intID=Convert.ToInt32(oReader["ID"].ToString());
				}
				// The reader is closed before Commit, because the connection cannot commit while a
				// reader is still open on it.
				oReader.Close();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();
				sqlTran.Dispose();

				return true;
			}
			catch(SqlException sqlExc)
			{
				ErrorMsg=sqlExc.Message;
				// Rollback runs only while the transaction is still tied to a connection. After a
				// commit or a server-side abort, Connection is null and Rollback would throw.
				if(sqlTran!=null && sqlTran.Connection!=null) sqlTran.Rollback();
				if(sqlComm!=null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{
			}
		
		}

		/// <summary>
		/// Overwrites every editable column of the row with key ID and sets the last-change user
		/// and time. The creation columns are not touched. It returns true even when no row
		/// matched, because the affected count is not checked.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran=sqlConn.BeginTransaction();
				
				sqlComm = new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "UPDATE ClientPayments "+
					"Set TranDate=@TranDate,ClientID=@ClientID,JobID=@JobID,BankID=@BankID,RefNo=@RefNo,"+
					"PaymentTypeID=@PaymentTypeID,Narrative=@Narrative,Amount=@Amount,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn "+
					"Where ID = @ID";
				// The parameters are matched by name, so the order they are added in need not
				// follow their order in the SQL text.
				AddIntParameter(sqlComm,"@ID",ID);
				AddDateParameter(sqlComm,"@TranDate",TranDate);
				AddIntParameter(sqlComm,"@ClientID",ClientID);
				AddIntParameter(sqlComm,"@JobID",JobID);
				AddIntParameter(sqlComm,"@BankID",BankID);
				AddCharParameter(sqlComm,"@RefNo",RefNo);
				AddIntParameter(sqlComm,"@PaymentTypeID",PaymentID);
				AddCharParameter(sqlComm,"@Narrative",Note);
				AddDblParameter(sqlComm,"@Amount",Amount);
				
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy",SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn",SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedBy"].Value=UserID;	
				sqlComm.Parameters["@LastChangedOn"].Value=DateTime.Now;	
				
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;
			}
			catch(SqlException sqlExc)
			{
				ErrorMsg=sqlExc.Message.ToString();
				if(sqlTran!=null && sqlTran.Connection!=null) sqlTran.Rollback();
				if(sqlComm!=null) sqlComm.Dispose();
				sqlConn.Close();
				return false;
			}
			finally
			{

			}
		}
		/// <summary>
		/// Deletes the row with key ID inside a transaction. Unlike the other methods, this one
		/// catches every exception type and stores the full ex.ToString() text, including the stack
		/// trace, in ErrorMsg.
		/// </summary>
		public bool DeleteClientPayments()
		{
			try
			{
				if(sqlConn.State==ConnectionState.Open) sqlConn.Close();
				sqlConn.Open();
				sqlTran=sqlConn.BeginTransaction();
				
				sqlComm = new SqlCommand();
				sqlComm.Transaction=sqlTran;
				sqlComm.Connection = sqlConn;
				sqlComm.CommandText = "DELETE FROM ClientPayments WHERE ID = @ID";
				AddIntParameter(sqlComm,"@ID",ID);
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();
				sqlTran.Commit();
				sqlConn.Close();
				sqlComm.Dispose();

				return true;
			}
			catch(Exception ex)
			{
				strErrMsg=ex.ToString();
				if(sqlTran!=null && sqlTran.Connection!=null) sqlTran.Rollback();
				if(sqlConn!=null) sqlConn.Close();
				if(sqlComm!=null) sqlComm.Dispose();
				return  false;
			}
		}
	}
}
