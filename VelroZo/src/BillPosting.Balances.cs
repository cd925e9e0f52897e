/*
 * Applies and reverses the balance postings of a bill journal for jobs, clients and analysis
 * balances, all on the shared Connection inside SQLTran. The parameterless fee and WIP methods
 * read WIP rows of TranType 'Bill' for journal intID and copy the job or client amounts into a
 * DataTable. They then call the two-argument overloads, which skip zero amounts and pass a signed
 * amount to Functions on a new command. Fee postings use GROSSAMOUNT of 'Bills Raised' rows, and
 * WIP postings use NETAMOUNT of 'WIP Billed' and 'Accrued WIP' rows. Each Update/Reverse pair
 * sends opposite signs, or an opposite reverse flag, for the same rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class BillPosting
	{
		/// <summary>
		/// Negates the amount before passing it to Functions.UpdateJobFeesBalance, so 120 posts as
		/// -120. A zero amount returns without creating a command.
		/// </summary>
		public void ReverseJobFeesBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				// The command must be enlisted in SQLTran, because SqlClient rejects a command on
				// a connection that has a pending local transaction unless the command's
				// Transaction is set.
				cmd.Transaction = SQLTran;

				Functions.UpdateJobFeesBalance(cmd, JID, -dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Passes the amount with its sign unchanged, so 120 posts as +120, the opposite of
		/// ReverseJobFeesBalance(int, double).
		/// </summary>
		public void UpdateJobFeesBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				cmd.Transaction = SQLTran;

				Functions.UpdateJobFeesBalance(cmd, JID, dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Sums the 'Bills Raised' gross per parent client for journal intID. Each total goes with
		/// its sign unchanged to the two-argument ReverseClientFeesBalance overload.
		/// </summary>
		public void ReverseClientFeesBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select PARENTCLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\tWIP Where TranType='Bill' And ";
				strSQL += "TranSubType='Bills Raised' And JournalID = @JournalID GROUP BY PARENTCLIENTID";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				// The journal id is bound as a typed parameter rather than joined into the SQL
				// text.
				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				double dblTotalLoc = 0;
				int intClient = 0;
				// Rows are copied before any posting because an open SqlDataReader blocks other
				// commands on the same connection unless multiple active result sets are enabled.
				DataTable dtClients = new DataTable();
				dtClients.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtClients.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					// Values pass through ToString and Parse. A DBNull id or sum gives an empty
					// string, Parse throws, and the catch below closes the reader and rethrows.
					intClient = int.Parse(oRead["PARENTCLIENTID"].ToString());
					dblTotalLoc = double.Parse(oRead["GROSSAMT"].ToString());
					dtClients.Rows.Add(new object[]{intClient, dblTotalLoc});
				}

				// The reader is closed here so that the postings in the loop can run their own
				// commands on Connection.
				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtClients.Rows)
				{
					ReverseClientFeesBalance(int.Parse(row["CLIENTID"].ToString()), double.Parse(row["GROSSAMOUNT"].ToString()));
				}
			
				dtClients.Dispose();
				dtClients = null;
			}
			catch
			{
				// Frees the reader and command, then rethrows with the original stack. SQLTran
				// itself is not touched here.
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}

		/// <summary>
		/// Reads each bill row without grouping, so a job with three 'Bills Raised' rows gets three
		/// postings. The overload negates each one: a gross of 80 reaches Functions as -80.
		/// </summary>
		public void ReverseJobFeesBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select JOBID, GROSSAMOUNT From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType = 'Bills Raised' And JournalID = @JournalID";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				DataTable dtJob = new DataTable();
				dtJob.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtJob.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					int intJob = int.Parse(oRead["JOBID"].ToString());
					double dblTotalLoc = double.Parse(oRead["GROSSAMOUNT"].ToString());
					dtJob.Rows.Add(new object[]{intJob, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtJob.Rows)
				{
					ReverseJobFeesBalance(int.Parse(row["JOBID"].ToString()), double.Parse(row["GROSSAMOUNT"].ToString()));
				}
			
				dtJob.Dispose();
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		

		/// <summary>
		/// Runs the same query as ReverseClientFeesBalance() and calls the same overload, but
		/// negates each total first. A client total of 300 arrives as -300, the opposite of the
		/// reverse path.
		/// </summary>
		public void UpdateClientFeesBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select PARENTCLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\tWIP Where TranType='Bill' And ";
				strSQL += "TranSubType='Bills Raised' And JournalID = @JournalID GROUP BY PARENTCLIENTID";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				double dblTotalLoc = 0;
				int intClient = 0;
				DataTable dtClients = new DataTable();
				dtClients.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtClients.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					intClient = int.Parse(oRead["PARENTCLIENTID"].ToString());
					dblTotalLoc = double.Parse(oRead["GROSSAMT"].ToString());
					dtClients.Rows.Add(new object[]{intClient, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtClients.Rows)
				{
					ReverseClientFeesBalance(int.Parse(row["CLIENTID"].ToString()), - double.Parse(row["GROSSAMOUNT"].ToString()));
				}
			
				dtClients.Dispose();
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}

		/// <summary>
		/// Negates each row's gross and passes it to ReverseJobFeesBalance(int, double), which
		/// negates it again. A gross of 80 becomes -80, then +80 at Functions. The IN list with one
		/// value matches the same rows as an equality test.
		/// </summary>
		public void UpdateJobFeesBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select JOBID, GROSSAMOUNT From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType IN('Bills Raised') And JournalID = @JournalID";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				DataTable dtJob = new DataTable();
				dtJob.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtJob.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					int intJob = int.Parse(oRead["JOBID"].ToString());
					double dblTotalLoc = double.Parse(oRead["GROSSAMOUNT"].ToString());
					dtJob.Rows.Add(new object[]{intJob, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtJob.Rows)
				{
					ReverseJobFeesBalance(int.Parse(row["JOBID"].ToString()), - double.Parse(row["GROSSAMOUNT"].ToString()));
				}
			
				dtJob.Dispose();
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		
	

		/// <summary>
		/// Passes the amount unchanged to Functions.UpdateClientWIPBalance for the given client. A
		/// zero amount is skipped.
		/// </summary>
		public void ReverseClientWIPBalance(int intclient, double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				cmd.Transaction = SQLTran;

				Functions.UpdateClientWIPBalance(cmd, intclient, dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Takes the client from the intClientID field rather than a parameter and negates the
		/// amount, so 50 posts as -50.
		/// </summary>
		public void UpdateClientWIPBalance(double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				cmd.Transaction = SQLTran;

				Functions.UpdateClientWIPBalance(cmd, intClientID, -dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Passes the amount unchanged to Functions.UpdateJobWIPBalance. Zero is skipped.
		/// </summary>
		public void ReverseJobWIPBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				cmd.Transaction = SQLTran;

				Functions.UpdateJobWIPBalance(cmd, JID, dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Negates before posting, the opposite of ReverseJobWIPBalance(int, double).
		/// </summary>
		public void UpdateJobWIPBalance(int JID, double dblAmount)
		{
			if(dblAmount != 0)
			{
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
				cmd.Transaction = SQLTran;

				Functions.UpdateJobWIPBalance(cmd, JID, -dblAmount);
				cmd.Dispose();
				cmd = null;
			}
		}

		/// <summary>
		/// Sums NETAMOUNT per client and subtype. A client with both 'WIP Billed' and 'Accrued WIP'
		/// rows produces two result rows and two separate postings.
		/// </summary>
		public void ReverseClientWIPBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select CLIENTID, TRANSUBTYPE, SUM(NETAMOUNT) AS TOTALLOC From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType IN('WIP Billed', 'Accrued WIP') And JOURNALID = @JournalID GROUP BY CLIENTID, TRANSUBTYPE";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				double dblTotalLoc = 0;
				int intClient = 0;
				DataTable dtClients = new DataTable();
				dtClients.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtClients.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					intClient = int.Parse(oRead["CLIENTID"].ToString());
					dblTotalLoc = double.Parse(oRead["TOTALLOC"].ToString());

					// 'WIP Billed' totals are flipped, so billed and accrued amounts carry
					// opposite signs before any later negation.
					if(oRead["TRANSUBTYPE"].ToString()=="WIP Billed")
						dblTotalLoc = -dblTotalLoc;

					dtClients.Rows.Add(new object[]{intClient, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtClients.Rows)
				{
					// Negates again on the way to the overload. An accrued total of 50 is stored
					// as 50 and posted as -50. A billed total of 200 is stored as -200 and posted
					// as +200.
					ReverseClientWIPBalance(int.Parse(row["CLIENTID"].ToString()), - double.Parse(row["NETAMOUNT"].ToString()));
				}
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		
	

		/// <summary>
		/// Uses the same grouping and 'WIP Billed' flip as ReverseClientWIPBalance(), keyed by job,
		/// and negates the stored value before the overload passes it on unchanged.
		/// </summary>
		public void ReverseJobWIPBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select JOBID, TRANSUBTYPE, SUM(NETAMOUNT) AS TOTALLOC From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType IN('WIP Billed', 'Accrued WIP') And JournalID = @JournalID GROUP BY JOBID, TRANSUBTYPE";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				DataTable dtJob = new DataTable();
				dtJob.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtJob.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));
 
				while(oRead.Read())
				{
					int intJob = int.Parse(oRead["JOBID"].ToString());
					double dblTotalLoc = double.Parse(oRead["TOTALLOC"].ToString());
					
					if(oRead["TRANSUBTYPE"].ToString()=="WIP Billed")
						dblTotalLoc = -dblTotalLoc;

					dtJob.Rows.Add(new object[]{intJob, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtJob.Rows)
				{
					// Example: 'Accrued WIP' 40 posts as -40, and 'WIP Billed' 150 posts as +150.
					ReverseJobWIPBalance(int.Parse(row["JOBID"].ToString()), - double.Parse(row["NETAMOUNT"].ToString()));
				}
			
				dtJob.Dispose();
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		
	


		/// <summary>
		/// Uses the same query and 'WIP Billed' flip as ReverseClientWIPBalance() but leaves out
		/// the final negation. 'WIP Billed' 200 posts as -200 and 'Accrued WIP' 50 posts as +50,
		/// the opposite of the reverse path.
		/// </summary>
		public void UpdateClientWIPBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select CLIENTID, TRANSUBTYPE, SUM(NETAMOUNT) AS TOTALLOC From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType IN('WIP Billed', 'Accrued WIP') And JOURNALID = @JournalID GROUP BY CLIENTID, TRANSUBTYPE";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				double dblTotalLoc = 0;
				int intClient = 0;
				DataTable dtClients = new DataTable();
				dtClients.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dtClients.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));

				while(oRead.Read())
				{
					intClient = int.Parse(oRead["CLIENTID"].ToString());
					dblTotalLoc = double.Parse(oRead["TOTALLOC"].ToString());

					if(oRead["TRANSUBTYPE"].ToString()=="WIP Billed")
						dblTotalLoc = -dblTotalLoc;

					dtClients.Rows.Add(new object[]{intClient, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtClients.Rows)
				{
					ReverseClientWIPBalance(int.Parse(row["CLIENTID"].ToString()), double.Parse(row["NETAMOUNT"].ToString()));
				}
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		

	
		/// <summary>
		/// Mirrors UpdateClientWIPBalance() per job. The stored value goes through
		/// ReverseJobWIPBalance(int, double) unchanged, so 'WIP Billed' 150 posts as -150.
		/// </summary>
		public void UpdateJobWIPBalance()
		{
			System.Data.SqlClient.SqlCommand cmd = null;
			System.Data.SqlClient.SqlDataReader oRead = null;		
						
			try
			{
				string strSQL = "Select JOBID, TRANSUBTYPE, SUM(NETAMOUNT) AS TOTALLOC From WIP Where TranType='Bill' And ";
				strSQL += "TranSubType IN('WIP Billed', 'Accrued WIP') And JournalID = @JournalID GROUP BY JOBID, TRANSUBTYPE";
			
				cmd = new System.Data.SqlClient.SqlCommand(strSQL, Connection);
				cmd.Transaction = SQLTran;

				cmd.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				cmd.Parameters["@JournalID"].Value = intID;

				oRead = cmd.ExecuteReader();

				DataTable dtJob = new DataTable();
				dtJob.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dtJob.Columns.Add("NETAMOUNT", System.Type.GetType("System.Decimal"));
  
				while(oRead.Read())
				{
					int intJob = int.Parse(oRead["JOBID"].ToString());
					double dblTotalLoc = double.Parse(oRead["TOTALLOC"].ToString());
					
					if(oRead["TRANSUBTYPE"].ToString()=="WIP Billed")
						dblTotalLoc = -dblTotalLoc;

					dtJob.Rows.Add(new object[]{intJob, dblTotalLoc});
				}

				oRead.Close();
				cmd.Dispose();
				cmd = null;

				foreach(DataRow row in dtJob.Rows)
				{
					ReverseJobWIPBalance(int.Parse(row["JOBID"].ToString()), double.Parse(row["NETAMOUNT"].ToString()));
				}
			
				dtJob.Dispose();
			}
			catch
			{
				if(oRead != null)
					oRead.Close();
				if(cmd != null)
					cmd.Dispose();
				cmd = null;
				throw;
			}
		}
		

		/// <summary>
		/// Passes the ID field, the type 'Sales Invoice' and a reverse flag of true to
		/// Functions.UpdateNomAnalBalance, on a command enlisted in SQLTran.
		/// </summary>
		public void ReverseNomAnalBal()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
			cmd.Transaction = SQLTran;

			Functions.UpdateNomAnalBalance(cmd, ID, "Sales Invoice", true);
			cmd.Dispose();
			cmd = null;
		}


		/// <summary>
		/// Makes the same call as ReverseNomAnalBal but with the flag set to false.
		/// </summary>
		public void UpdateNomAnalBal()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
			cmd.Transaction = SQLTran;

			Functions.UpdateNomAnalBalance(cmd, ID, "Sales Invoice", false);
			cmd.Dispose();
			cmd = null;
		}

		/// <summary>
		/// Passes the ID field, the type 'Bill' and a flag of true to Functions.UpdateWIPBalance.
		/// </summary>
		public void ReverseWIPAnalBal()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
			cmd.Transaction = SQLTran;

			Functions.UpdateWIPBalance(cmd, ID, "Bill", true);
			cmd.Dispose();
			cmd = null;
		}

		/// <summary>
		/// Makes the same call as ReverseWIPAnalBal but with the flag set to false.
		/// </summary>
		public void UpdateWIPAnalBal()
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", Connection);
			cmd.Transaction = SQLTran;

			Functions.UpdateWIPBalance(cmd, ID, "Bill", false);
			cmd.Dispose();
			cmd = null;
		}
	}
}
