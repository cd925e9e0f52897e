/*
 * Keeps stored balances in step with one sales credit note journal, identified by ID/intID. It
 * reads that journal's WIP rows and applies their amounts to WIP analysis, client and job fee
 * balances, and client and job WIP balances. Most writes go through Functions helpers, using a
 * command bound to Connection and SQLTran so they share the posting transaction. Each Update
 * method applies the opposite sign to its Reverse partner, so reversing and then updating with
 * unchanged WIP rows moves a balance by equal and opposite amounts. The allocation and editability
 * checks open their own connection from the same connection string, and UserLock guards the credit
 * note and its client.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class BillCreditNotePosting
	{
		/// <summary>
		/// Posts the journal's WIP rows into WIPANALYSIS: debit on the debit-side id, credit on the
		/// credit-side id, added when Reverse is false and subtracted when true. Returns false on
		/// the first row that throws, leaving earlier rows' updates already executed; returns true
		/// when there are no rows.
		/// </summary>
		public bool UpdateWIPBalance(bool Reverse)
		{
			SqlCommand cmd = null;	
			String strSQL = "";
			strSQL = "SELECT WIPDRID, WIPCRID, NETAMOUNT, TRANSUBTYPE FROM WIP ";
			strSQL += "WHERE TRANTYPE = @TRANTYPE AND JOURNALID=@ID";

			// Opened here only if closed; the command is also given SQLTran, so the caller is
			// expected to have started the transaction on this same connection.
			if( Connection.State == ConnectionState.Closed )
			{
				Connection.Open();
			}	

			cmd = new SqlCommand(strSQL, Connection);
			cmd.Transaction = SQLTran;
			cmd.CommandText = strSQL;
			SqlDataReader objDataReader=null;
			
			// Add Params
			cmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
			cmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = ID;

			// Execute the command.
			objDataReader = cmd.ExecuteReader();
			// Rows are buffered in a DataTable because the reader must be closed before the same
			// command and connection can run the UPDATE statements.
			DataTable dtbl = new DataTable();
			dtbl.Columns.Add("WIPDRID", System.Type.GetType("System.Int32"));
			dtbl.Columns.Add("WIPCRID", System.Type.GetType("System.Int32"));
			dtbl.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));
			int intDrID=0;
			int intCrID=0;
			int t=0;
			double amt = 0;
			while(objDataReader.Read())
			{
				intDrID= int.Parse(objDataReader["WIPDRID"].ToString());
				intCrID= int.Parse(objDataReader["WIPCRID"].ToString());
				amt = double.Parse(objDataReader["NETAMOUNT"].ToString());
				// A negative amount swaps the two sides and flips the sign, so only positive
				// amounts are posted. For example, debit 7, credit 9 and amount -120 becomes debit
				// 9, credit 7 and amount 120.
				if(amt < 0)
				{
					t = intDrID;
					intDrID = intCrID;
					intCrID = t;
					amt = -amt;
				}
				dtbl.Rows.Add(new object[] {intDrID,intCrID, amt});
				intDrID=0;
				intCrID=0;
				t=0;
				amt = 0;
			}
			objDataReader.Close();
			if(dtbl.Rows.Count > 0)
			{
				strSQL = "";
				// Reverse only changes + to -, so a reverse pass with the same rows undoes a
				// forward pass exactly.
				if(Reverse)
				{
					strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT - @CREDIT, ";
					strSQL += "DEBIT = DEBIT - @DEBIT WHERE ID = @ID ";
				}
				else
				{
					strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT + @CREDIT, ";
					strSQL += "DEBIT = DEBIT + @DEBIT WHERE ID = @ID ";
				}
				
				// The same command is reused with new text and parameters for every UPDATE, and
				// each row sets all three values before it runs.
				cmd.Parameters.Clear();
				cmd.CommandText = strSQL;
				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
				cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
			
				for(int i=0;i<dtbl.Rows.Count;i++)
				{
					try
					{
						int intDrID1 = int.Parse(dtbl.Rows[i]["WIPDRID"].ToString());
						int intCrID1 = int.Parse(dtbl.Rows[i]["WIPCRID"].ToString());
						double amt1 = double.Parse(dtbl.Rows[i]["NETAMOUNT"].ToString());
						double amt2 = double.Parse(dtbl.Rows[i]["NETAMOUNT"].ToString());

						// An id of 0 or less means that side has no analysis row, so that side is
						// skipped and the other side is still posted.
						if(intDrID1 > 0)
						{
							cmd.Parameters["@ID"].Value = intDrID1;
							cmd.Parameters["@DEBIT"].Value = amt1;
							cmd.Parameters["@CREDIT"].Value = 0;
							cmd.ExecuteNonQuery();
						}
						if(intCrID1 > 0)
						{
							cmd.Parameters["@ID"].Value = intCrID1;
							cmd.Parameters["@DEBIT"].Value = 0;
							cmd.Parameters["@CREDIT"].Value = amt2;
							cmd.ExecuteNonQuery();
						}
					}
					catch
					{
						return false;
					}
				}
			}
			objDataReader.Close();
			return true;
		}
		/// <summary>
		/// Hands the work to Functions.UpdateWIPBalance with the reverse flag set, on a command
		/// carrying this object's transaction.
		/// </summary>
		public void ReverseWIPAnalBal()
		{
			SqlCommand cmd;
			cmd = new SqlCommand("", this.Connection);
			cmd.Transaction = this.SQLTran ;
			Functions.UpdateWIPBalance(cmd, ID, "Sales Credit Note", true);
		}
		/// <summary>
		/// Same as ReverseWIPAnalBal with the flag false.
		/// </summary>
		public void UpdateWIPAnalBal()
		{
			SqlCommand cmd;
			cmd = new SqlCommand("", this.Connection);
			cmd.Transaction = this.SQLTran ;
			Functions.UpdateWIPBalance(cmd, ID, "Sales Credit Note", false);
		}
		/// <summary>
		/// Returns false if any Accrued WIP line of this journal already appears in WIPALLOCATION,
		/// otherwise true. A SqlException also yields false and puts its text in ErrorMsg.
		/// </summary>
		public bool IsBillEditable()
		{
			Cursor.Current = Cursors.WaitCursor;
			int intCnt = 0;
			string strSQL = "";
			
			strSQL = "SELECT COUNT(*) AS TCNT FROM WIPALLOCATION WHERE WIPID IN(";
			strSQL += "SELECT ID FROM WIP WHERE TRANTYPE='Sales Credit Note' AND TRANSUBTYPE='Accrued WIP' AND JOURNALID=@JOURNALID)";
			// A separate connection built from the same connection string, so this query does not
			// run on Connection or inside SQLTran.
			SqlConnection DbConn = new SqlConnection(this.Connection.ConnectionString);
			SqlCommand dCmd = new SqlCommand(strSQL, DbConn);
			
			if( DbConn.State == ConnectionState.Closed )
			{
				DbConn.Open();
			}
			dCmd = new SqlCommand(strSQL, DbConn);	
			try
			{
				SqlDataReader dRead=null;
				dCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				dCmd.Parameters["@JOURNALID"].Value = ID;
				dRead = dCmd.ExecuteReader();
				while (dRead.Read())
				{
					// COUNT(*) returns a single row; a DBNull value is treated as 0.
					if(dRead["TCNT"]==System.DBNull.Value)
						intCnt =0;
					else
						intCnt = int.Parse(dRead["TCNT"].ToString());
				}
				DbConn.Close();
				DbConn.Dispose();
				dRead.Close();
				dCmd.Dispose();
				if(intCnt>0)
					return false;
			
				return true;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				dCmd.Dispose();
				return false;
			}
		}
		
		/// <summary>
		/// True when ALLOCATION has rows whose ADJID is this credit note under the 'Sales Credit
		/// Note' type. A SqlException returns false, the same as no allocations, and sets ErrorMsg.
		/// </summary>
		public bool IsBillAllocated()
		{
			int intCnt = 0;
			string strSQL = "";
			strSQL = "SELECT COUNT(*) AS TCNT FROM ALLOCATION WHERE ADJID=@ADJID ";
			strSQL += "AND ADJTRANTYPE='Sales Credit Note'";
			
			SqlConnection DbConn = new SqlConnection(this.Connection.ConnectionString);
			SqlCommand dCmd = new SqlCommand(strSQL, DbConn);
			
			if( DbConn.State == ConnectionState.Closed )
			{
				DbConn.Open();
			}
			dCmd = new SqlCommand(strSQL, DbConn);	
			try
			{
				SqlDataReader dRead=null;
				dCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
				dCmd.Parameters["@ADJID"].Value = ID;
				dRead = dCmd.ExecuteReader();
				while (dRead.Read())
				{
					if(dRead["TCNT"]==System.DBNull.Value)
						intCnt =0;
					else
						intCnt = int.Parse(dRead["TCNT"].ToString());
				}
				DbConn.Close();
				DbConn.Dispose();
				dRead.Close();
				dCmd.Dispose();
				if(intCnt>0)
					return true;
			
				return false;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				dCmd.Dispose();
				return false;
			}
		}
		/// <summary>
		/// True if either WIPALLOCATION (type 'Sales Cr. Note') or ALLOCATION (type 'Sales Credit
		/// Note') has rows adjusted by this credit note. The second query runs only when the first
		/// finds none.
		/// </summary>
		public bool IsWIPAllocated()
		{
			int intCnt = 0;
			string strSQL = "";
			strSQL = "SELECT COUNT(*) AS TCNT FROM WIPALLOCATION WHERE ADJID=@ADJID ";
			strSQL += "AND ADJTRANTYPE='Sales Cr. Note'";
			
			SqlConnection DbConn = new SqlConnection(this.Connection.ConnectionString);
			SqlCommand dCmd = new SqlCommand(strSQL, DbConn);
			
			if( DbConn.State == ConnectionState.Closed )
			{
				DbConn.Open();
			}
			dCmd = new SqlCommand(strSQL, DbConn);	
			try
			{
				SqlDataReader dRead=null;
				dCmd.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
				dCmd.Parameters["@ADJID"].Value = ID;
				dRead = dCmd.ExecuteReader();
				while (dRead.Read())
				{
					if(dRead["TCNT"]==System.DBNull.Value)
						intCnt =0;
					else
						intCnt = int.Parse(dRead["TCNT"].ToString());
				}
				dRead.Close();
				dCmd.Dispose();
				if(intCnt>0)
				{
					// An early true closes the private connection here because the shared close
					// further down is skipped.
					DbConn.Close();
					DbConn.Dispose();
					return true;
				}
				// The command and its @ADJID parameter are kept, and only the SQL text changes for
				// the ALLOCATION count.
				intCnt = 0;
				strSQL = "";
				strSQL = "SELECT COUNT(*) AS TCNT FROM ALLOCATION WHERE ADJID=@ADJID ";
				strSQL += "AND ADJTRANTYPE='Sales Credit Note'";
				dCmd.CommandText = strSQL;
				dRead = dCmd.ExecuteReader();
				while (dRead.Read())
				{
					if(dRead["TCNT"]==System.DBNull.Value)
						intCnt =0;
					else
						intCnt = int.Parse(dRead["TCNT"].ToString());
				}
				DbConn.Close();
				DbConn.Dispose();
				dRead.Close();
				dCmd.Dispose();

				if(intCnt>0)
					return true;
			
				return false;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				dCmd.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Refills WipIDs with the Time, Expense and Journal WIP ids of a client, optionally
		/// limited to one job. Each entry is the id followed by a two-letter type code, so id 1234
		/// of type Time becomes "1234TS".
		/// </summary>
		private void GetBatchWIPID(int intClient, int intJob)
		{
			Cursor.Current = Cursors.WaitCursor;
			String strSQL ="SELECT ID, TRANTYPE FROM WIP WHERE TRANTYPE IN('Time','Expense','Journal') AND CLIENTID = @CLIENTID ";
			// The job filter is added only for a positive job id; @JOBID is still bound below, but
			// the query does not use it when the filter is absent.
			if(intJob > 0)
				strSQL += "AND JOBID=@JOBID";
			if( this.Connection.State == ConnectionState.Closed )
			{
				this.Connection.Open();
			}

			// No transaction is attached, so this read runs outside SQLTran.
			SqlCommand cmd = new SqlCommand(strSQL, this.Connection);

			// Add Params
			cmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			cmd.Parameters["@CLIENTID"].Value = intClient;
			cmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			cmd.Parameters["@JOBID"].Value = intJob;
					
			try
			{
				SqlDataReader objDataReader=null;
				
				// Execute the command.
				objDataReader = cmd.ExecuteReader();
				// Cleared after the reader opens, so a failed ExecuteReader leaves the previous
				// list in place.
				WipIDs.Clear();
				while (objDataReader.Read())
				{
					int mWipID = Convert.ToInt32(objDataReader["ID"].ToString());
					string mTranType = objDataReader["TRANTYPE"].ToString();
					if(mTranType == "Time")mTranType = "TS";
					if(mTranType == "Expense")mTranType = "OL";
					if(mTranType == "Journal")mTranType = "JN";
					WipIDs.Add(mWipID.ToString() + mTranType);
				}
				objDataReader.Close();
				cmd.Dispose();			
				Cursor.Current=Cursors.Default;
			}
			catch(SqlException SQLexc)
			{
				// Errors.
				Cursor.Current=Cursors.Default;
				// On a SQL error the message goes to strErrMsg and the shared Connection is
				// closed.
				strErrMsg = SQLexc.Message;
				this.Connection.Close();
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Takes a "BC" lock on the credit note and then a "CA" lock on its client, each only when
		/// its id is positive. If the client lock fails or throws, the credit note lock just taken
		/// is released, so a false result leaves neither lock taken here.
		/// </summary>
		public bool SetLock()
		{	
			try
			{
				bool blnexists;
				UserLock ulock = new UserLock();
				ulock.Connection = this.Connection;
				ulock.UserID = UserID;		
			
				if(intID > 0)
				{
					try
					{
						ulock.LockCode = "BC";
						ulock.LockUNO = ID;
						blnexists = ulock.Insertlock();
						if (blnexists == false)
						{
							// ErrorMsg is ulock.ErrorMsg with the locked item's name appended.
							ErrorMsg = ulock.ErrorMsg + "this Sales Credit Note";
							return false;
						}
					}
					catch
					{
						return false;
					}
				}
				if(intClientID > 0)
				{
					try
					{
						ulock.LockCode = "CA";
						ulock.LockUNO = ClientID;
						blnexists = ulock.Insertlock();
						if (blnexists == false)
						{
							if(intID > 0)
							{
								ulock.LockCode = "BC";
								ulock.LockUNO = ID;
								ulock.Releaselock();		
							}
							ErrorMsg = ulock.ErrorMsg + "this Client";
							return false;
						}
					}
					catch
					{
						if(intID > 0)
						{
							ulock.LockCode = "BC";
							ulock.LockUNO = ID;
							ulock.Releaselock();		
						}
						return false;
					}
				}
				return true;
			}
			catch(Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}
		/// <summary>
		/// Takes no lock. It returns false with ErrorMsg set when
		/// CheckIfItemAlreadyLockedBySameUser reports true for the client under "CA", and also
		/// returns false on any exception.
		/// </summary>
		public bool SetAllocLock()
		{	
			try
			{
				bool blnexists;
				UserLock ulock = new UserLock();
				ulock.Connection = this.Connection;
				ulock.UserID = intUserID;		

				ulock.LockCode = "CA";	
				ulock.LockUNO = intClientID;
				blnexists = ulock.CheckIfItemAlreadyLockedBySameUser();
				if (blnexists == true)
				{
					ErrorMsg = ulock.ErrorMsg + "this Client";
					return false;
				}
				return true;
			}
			catch(Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Releases the credit note "BC" lock and then the client "CA" lock. If the first release
		/// fails, the second is not attempted and false is returned.
		/// </summary>
		public bool ReleaseLock()
		{	
			try
			{
				bool blnexists;
				UserLock ulock = new UserLock();
				ulock.Connection = this.Connection;
				ulock.UserID = UserID;		
				
				try
				{		
					ulock.LockCode = "BC";
					ulock.LockUNO = ID;
					blnexists = ulock.Releaselock();		
					if(blnexists == false)	
					{
						ErrorMsg = ulock.ErrorMsg + "this Sales Credit Note";
						return false;
					}
				}
				catch
				{
					return false;
				}
				try
				{
					ulock.LockCode = "CA";
					ulock.LockUNO = intClientID;
					blnexists = ulock.Releaselock();
					if(blnexists == false)
					{
						ErrorMsg = ulock.ErrorMsg + "this Client";
						return false;
					}
				}
				catch
				{
					return false;
				}
				return true;
			}
			catch(Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Passes a nonzero amount to Functions.UpdateClientFeesBalance unchanged; zero is skipped,
		/// so no command runs.
		/// </summary>
		public void ReverseClientFeesBalance(int intclient, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateClientFeesBalance(cmd, intclient, dblAmount);
			}
		}
		/// <summary>
		/// Uses this object's intClientID and negates the amount, so 200 is posted as -200.
		/// </summary>
		public void UpdateClientFeesBalance(double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateClientFeesBalance(cmd, intClientID, -dblAmount);
			}
		}
		/// <summary>
		/// Passes a nonzero amount to Functions.UpdateJobFeesBalance unchanged.
		/// </summary>
		public void ReverseJobFeesBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateJobFeesBalance(cmd, JID, dblAmount);
			}

		}
		/// <summary>
		/// Negates the amount before posting, the opposite of ReverseJobFeesBalance(int, double).
		/// </summary>
		public void UpdateJobFeesBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateJobFeesBalance(cmd, JID, -dblAmount);
			}
		}

		/// <summary>
		/// Sums the journal's Bills Raised gross amounts per parent client and posts each sum
		/// negated. For example, a client total of 300 reaches Functions.UpdateClientFeesBalance as
		/// -300.
		/// </summary>
		public void ReverseClientFeesBalance()
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				String strSQL ="Select PARENTCLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\t";
                strSQL += "WIP Where TranType='Sales Credit Note' ";
				strSQL += " AND TranSubType='Bills Raised' And JournalID = @JournalID GROUP BY PARENTCLIENTID";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();

				double amt = 0;
				int mintCID=0;
				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));
			
				while(objDataReader.Read())
				{
					mintCID= int.Parse(objDataReader["PARENTCLIENTID"].ToString());
					amt= double.Parse(objDataReader["GROSSAMT"].ToString());
					dtbl.Rows.Add(new object[] {mintCID, amt});
				}
				// The reader is closed before posting because each posting runs a new command on
				// the same connection.
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					// The minus sign here is the only sign change on this path, because the
					// overload passes the amount through.
					ReverseClientFeesBalance(int.Parse(dr["CLIENTID"].ToString()), - double.Parse(dr["GROSSAMOUNT"].ToString()));
				}						

				dtbl.Dispose();
			}
			catch
			{				
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		
		/// <summary>
		/// Posts each Bills Raised WIP row of the journal to its job, one call per row with no
		/// grouping. A gross amount of 80 reaches Functions.UpdateJobFeesBalance as -80.
		/// </summary>
		public void ReverseJobFeesBalance()
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				String strSQL ="Select JOBID, GROSSAMOUNT From WIP Where TranType='Sales Credit Note' And ";
                strSQL += "TranSubType='Bills Raised' And JournalID = @JournalID";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();

				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));
			
				while(objDataReader.Read())
				{
					int mintID= int.Parse(objDataReader["JOBID"].ToString());
					double amt= double.Parse(objDataReader["GROSSAMOUNT"].ToString());
					dtbl.Rows.Add(new object[] {mintID, amt});
				}
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					ReverseJobFeesBalance(int.Parse(dr["JOBID"].ToString()), - double.Parse(dr["GROSSAMOUNT"].ToString()));
				}
		
				dtbl.Dispose();
			}
			catch
			{
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		
		/// <summary>
		/// Same per-client sums as ReverseClientFeesBalance(), but each total is passed positive
		/// through the pass-through overload, so 300 is posted as +300.
		/// </summary>
		public void UpdateClientFeesBalance()
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				String strSQL ="Select PARENTCLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\t";
                strSQL += "WIP Where TranType='Sales Credit Note' ";
				strSQL += " AND TranSubType='Bills Raised' And JournalID = @JournalID GROUP BY PARENTCLIENTID";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();

				double amt = 0;
				int mintCID=0;
				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));
			
				while(objDataReader.Read())
				{
					mintCID= int.Parse(objDataReader["PARENTCLIENTID"].ToString());
					amt= double.Parse(objDataReader["GROSSAMT"].ToString());
					dtbl.Rows.Add(new object[] {mintCID, amt});
				}
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					ReverseClientFeesBalance(int.Parse(dr["CLIENTID"].ToString()), double.Parse(dr["GROSSAMOUNT"].ToString()));
				}						
				dtbl.Dispose();
			}
			catch
			{				
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		
		/// <summary>
		/// Passes the negated gross amount to UpdateJobFeesBalance(int, double), which negates it
		/// again. A gross of 80 therefore reaches Functions.UpdateJobFeesBalance as +80, opposite
		/// to ReverseJobFeesBalance().
		/// </summary>
		public void UpdateJobFeesBalance()
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				String strSQL ="Select JOBID, GROSSAMOUNT From WIP Where TranType='Sales Credit Note' And ";
                strSQL += "TranSubType='Bills Raised' And JournalID = @JournalID";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();

				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));
			
				while(objDataReader.Read())
				{
					int mintID= int.Parse(objDataReader["JOBID"].ToString());
					double amt= double.Parse(objDataReader["GROSSAMOUNT"].ToString());
					dtbl.Rows.Add(new object[] {mintID, amt});
				}
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					UpdateJobFeesBalance(int.Parse(dr["JOBID"].ToString()), - double.Parse(dr["GROSSAMOUNT"].ToString()));
				}

				dtbl.Dispose();
			}
			catch
			{
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		
		/// <summary>
		/// Builds one row per client for each subtype: WIP Billed sums use negated NETAMOUNT, and
		/// Accrued WIP sums use NETAMOUNT as it is. A client can therefore get two rows. Each row
		/// is posted through ReverseClientWIPBalance(int, double), negated when Reverse is true.
		/// </summary>
		public void ReverseClientWIPBalance(bool Reverse)
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));
				
				double dblAmount = 0;
				int mintCID = 0;
				string strSQL = "";
				// The minus sign inside SUM turns billed WIP into a reduction. For example, billed
				// lines of 50 become -50, while accrued lines of 30 stay 30; with Reverse set they
				// post as 50 and -30.
				strSQL = "Select CLIENTID, SUM(-NETAMOUNT) AS TOTALLOC ";
                strSQL += "From WIP Where TranType='Sales Credit Note' And TranSubType IN('WIP Billed') ";
				strSQL += "And JOURNALID = @JournalID GROUP BY CLIENTID ";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();
			
				while(objDataReader.Read())
				{
					mintCID = int.Parse(objDataReader["CLIENTID"].ToString());
					dblAmount = Convert.ToDouble(objDataReader["TOTALLOC"].ToString());
					dtbl.Rows.Add(new object[]{mintCID, dblAmount});
				}
				objDataReader.Close();
				cmd.Dispose();

				// The second query uses a fresh command; its results are appended to the same
				// table, so both subtypes are posted in one loop.
				cmd.Parameters.Clear();
				strSQL = "Select CLIENTID, SUM(NETAMOUNT) AS TOTALLOC ";
                strSQL += "From WIP Where TranType='Sales Credit Note' And TranSubType IN('Accrued WIP') ";
				strSQL += "And JOURNALID = @JournalID GROUP BY CLIENTID ";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();
			
				while(objDataReader.Read())
				{
					mintCID = int.Parse(objDataReader["CLIENTID"].ToString());
					dblAmount = Convert.ToDouble(objDataReader["TOTALLOC"].ToString());
					dtbl.Rows.Add(new object[]{mintCID, dblAmount});
				}
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					if(Reverse)
						ReverseClientWIPBalance(int.Parse(dr["CLIENTID"].ToString()), -double.Parse(dr["NETAMOUNT"].ToString()));
					else
						ReverseClientWIPBalance(int.Parse(dr["CLIENTID"].ToString()), double.Parse(dr["NETAMOUNT"].ToString()));
				}

				dtbl.Dispose();
			}
			catch
			{
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		
		/// <summary>
		/// Groups the journal's WIP Billed and Accrued WIP amounts per job and subtype. It converts
		/// them to signed job WIP movements and posts each one through ReverseJobWIPBalance(int,
		/// double), negated when Reverse is true.
		/// </summary>
		public void ReverseJobWIPBalance(bool Reverse)
		{
			SqlCommand cmd = null;
			SqlDataReader objDataReader=null;

			try
			{
				String strSQL ="Select JOBID,TRANSUBTYPE, SUM(NETAMOUNT) AS TOTALLOC From WIP Where TranType='Sales Credit Note' And ";
				strSQL += "TranSubType IN('WIP Billed','Accrued WIP') And JournalID = @JournalID GROUP BY JOBID,TRANSUBTYPE";
				cmd = new SqlCommand(strSQL, this.Connection);
				cmd.Transaction = this.SQLTran ;
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				// Execute the command.
				objDataReader = cmd.ExecuteReader();

				DataTable dtbl = new DataTable();
				dtbl.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));
				double mamt=0;
				while(objDataReader.Read())
				{
					int mintJID = int.Parse(objDataReader["JOBID"].ToString());
					if(objDataReader["TRANSUBTYPE"].ToString().Trim() == "WIP Billed")
					{
						// Both branches give the negated total: -40 becomes 40 and 25 becomes -25,
						// so billed WIP is posted with its sign flipped.
						if(Convert.ToDouble(objDataReader["TOTALLOC"].ToString()) < 0)
							mamt = Math.Abs(Convert.ToDouble(objDataReader["TOTALLOC"].ToString()));
						else
							mamt = -1 * Convert.ToDouble(objDataReader["TOTALLOC"].ToString());
					}
					// Accrued WIP keeps its summed sign; mamt is set on every row because the
					// query returns only these two subtypes.
					if(objDataReader["TRANSUBTYPE"].ToString().Trim() == "Accrued WIP")
						mamt = Convert.ToDouble(objDataReader["TOTALLOC"].ToString());
                    dtbl.Rows.Add(new object[] { mintJID, mamt });
				}
				objDataReader.Close();
				cmd.Dispose();

				foreach(DataRow dr in dtbl.Rows)
				{
					if(Reverse)
						ReverseJobWIPBalance(int.Parse(dr["JOBID"].ToString()), -double.Parse(dr["NETAMOUNT"].ToString()));
					else
						ReverseJobWIPBalance(int.Parse(dr["JOBID"].ToString()), double.Parse(dr["NETAMOUNT"].ToString()));
				}

				dtbl.Dispose();
			}
			catch
			{
				if(objDataReader != null)
					objDataReader.Close();
				cmd.Dispose();
				throw;
			}
		}
		/// <summary>
		/// Negates a nonzero amount before posting it to the job's WIP balance; zero does nothing.
		/// </summary>
		public void UpdateJobWIPBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateJobWIPBalance(cmd, JID, -dblAmount);
			}
		}
				/// <summary>
				/// Passes a nonzero amount to Functions.UpdateClientWIPBalance unchanged.
				/// </summary>
				public void ReverseClientWIPBalance(int intclient, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateClientWIPBalance(cmd, intclient, dblAmount);
			}
		}
				/// <summary>
				/// Passes a nonzero amount to Functions.UpdateJobWIPBalance unchanged, the opposite
				/// sign to UpdateJobWIPBalance(int, double).
				/// </summary>
				public void ReverseJobWIPBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				SqlCommand cmd;
				cmd = new SqlCommand("", this.Connection);
				cmd.Transaction = this.SQLTran ;
				Functions.UpdateJobWIPBalance(cmd, JID, dblAmount);
			}
		}
		/// <summary>
		/// Replaces intID with mID before calling UpdateAllocatedAmtInControl, and intID keeps the
		/// new value afterwards.
		/// </summary>
		public void UpdateBillControl(int mID)
		{
			intID = mID;
			UpdateAllocatedAmtInControl();
		}
		/// <summary>
		/// Plain accessors over strInvType, strInvSubType and strBillType, with no checks on the
		/// stored values.
		/// </summary>
		public string InvoiceType
		{set{ strInvType = value; }
		 get{ return strInvType; }
		}
		public string InvoiceSubType
		{set{ strInvSubType = value; }
		 get{ return strInvSubType; }
		}
		public string BillType
		{set{ strBillType = value; }
		 get{ return strBillType; }
		}
	}
}
