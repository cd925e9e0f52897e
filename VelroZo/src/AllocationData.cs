/*
 * Merges incoming allocation rows with the allocations already stored for one client and job, then
 * writes the result in one transaction. The caller sets con, dtblInput, CID and JID, then calls
 * DeleteDuplicateAllocation, then Process. DeleteDuplicateAllocation loads the stored rows and
 * folds the amounts of each stored row that matches an input row into that input row. It also
 * queues a delete for each match in pendingDeletes. Process runs those queued deletes and inserts
 * the input rows under a single transaction, then empties the queue whether it commits or rolls
 * back.
 */
#region Nameapace

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

#endregion

namespace VelroZo
{
	#region AllocationData class

	/// <summary>
	/// Holds state between the two calls: the connection, the input table, the client and job
	/// filter, and the queue of pending delete commands.
	/// </summary>
	public class AllocationData
	{
		#region Private Declaration

		/// <summary>
		/// adapter
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter			tmpadp;
		/// <summary>
		/// row
		/// </summary>
		private System.Data.DataRow								dr1;

		/// <summary>
		/// row
		/// </summary>
		private System.Data.DataRow								dr2;
		/// <summary>
		/// int
		/// </summary>
		private int												i;

		/// <summary>
		/// int
		/// </summary>
		private int												j;

		/// <summary>
		/// Delete commands run by Process inside its transaction
		/// </summary>
		private System.Collections.ArrayList					pendingDeletes = new System.Collections.ArrayList();
		#endregion

		#region Public Declaration

		/// <summary>
		/// Connection
		/// </summary>
		public SqlConnection con									= null;

		/// <summary>
		/// Input Given
		/// </summary>
		public DataTable	dtblInput								= null;
	
		/// <summary>
		/// Temporary table created to compare so that differences are deleted
		/// </summary>
		private DataTable tmpdtbl									= null;

		/// <summary>
		/// flag
		/// </summary>
		private int flag											= 1;

		/// <summary>
		/// Client ID
		/// </summary>
		private int intCID											= 0;

		/// <summary>
		/// Job ID
		/// </summary>
		private int intJID											= 0;

		#endregion

		#region Property

		/// <summary>
		/// To get Client ID
		/// </summary>
		public int CID
		{
			// CID and JID only filter the stored rows that DeleteDuplicateAllocation reads, so
			// they must be set before that call.
			get
			{
				return intCID;
			}
			set
			{
				intCID							= value;
			}
		}

		/// <summary>
		/// To get Job ID
		/// </summary>
		public int JID
		{
			get
			{
				return intJID;
			}
			set
			{
				intJID							= value;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Allocation DataTable
		/// </summary>
		public AllocationData()
		{
			
		}
		#endregion

		#region Public Module

		/// <summary>
		/// This function marks the duplicate allocation for deletion and replaces with the updated one
		/// </summary>
		public void DeleteDuplicateAllocation()
		{
			// The connection is opened here if needed and left open, because Process later uses
			// the same connection for its transaction.
			if(con.State == ConnectionState.Closed)
				con.Open();

			// The stored rows are read by column position in the loop below: 0 DocID, 1 AdjID, 2
			// ClientID, 3 JobID, 4 Amount, 5 Discount, 6 ConvAmount, 7 ConvDiscount.
			tmpadp						= new SqlDataAdapter("Select DocID,AdjID,ClientID,JobID,Amount,Discount,ConvAmount,ConvDiscount from Allocation where ClientID =" + intCID.ToString() + " and JobID=" + intJID.ToString(),con);
			tmpdtbl						= new DataTable();

			tmpadp.Fill(tmpdtbl);

			// Every input row is compared with every stored row. The input table is read by
			// position: 0 DocID, 3 AdjID, 6 Amount, 7 Discount, 8 ClientID, 9 JobID, 14
			// ConvAmount, 15 ConvDiscount. These positions line up with the insert's column list
			// in Process.
			for(i = 0 ; i <= dtblInput.Rows.Count - 1 ; i++)
			{
				DataRow dr1					= dtblInput.Rows[i];

				for(j = 0 ; j <= tmpdtbl.Rows.Count - 1 ; j++)
				{
					DataRow dr2				= tmpdtbl.Rows[j];

					// A match needs all four keys equal. Convert.ToInt32 throws if any of these
					// cells is DBNull or not numeric.
					if(Convert.ToInt32(dr1[0]) == Convert.ToInt32(dr2[0]) && Convert.ToInt32(dr1[3]) == Convert.ToInt32(dr2[1]) && Convert.ToInt32(dr1[8]) == Convert.ToInt32(dr2[2]) && Convert.ToInt32(dr1[9]) == Convert.ToInt32(dr2[3]))
					{
						double mAmount					= Convert.ToDouble(dr1[6]);
						double mConvAmount				= Convert.ToDouble(dr1[14]);

						// The stored amount is added to the input amount, so the row inserted
						// later carries the combined total. For example, an input Amount of 100
						// matched to a stored 40 becomes 140.
						mAmount							= mAmount + Convert.ToDouble(dr2[4]);
						mConvAmount						= mConvAmount + Convert.ToDouble(dr2[6]);

						dr1[6]							= mAmount;
						dr1[14]							= mConvAmount;

						double mDiscount				= Convert.ToDouble(dr1[7]);
						double mConvDiscount			= Convert.ToDouble(dr1[15]);

						// Discounts are combined the same way as amounts, in both the plain and
						// the converted columns.
						mDiscount						= mDiscount + Convert.ToDouble(dr2[5]);
						mConvDiscount					= mConvDiscount + Convert.ToDouble(dr2[7]);

						dr1[7]							= mDiscount;
						dr1[15]							= mConvDiscount;

						// The delete is held until Process, which runs it in the insert's
						// transaction so a rollback keeps the saved row.
						SqlCommand SqlCmd				= new SqlCommand("delete allocation where DocId=@DocID and AdjID=@AdjID and ClientID=@ClientID and JobID=@JobID",con);

						SqlCmd.Parameters.Add("@DocID",SqlDbType.Int);
						SqlCmd.Parameters.Add("@AdjID",SqlDbType.Int);
						SqlCmd.Parameters.Add("@ClientID",SqlDbType.Int);
						SqlCmd.Parameters.Add("@JobID",SqlDbType.Int);

						// Key values are taken from the input row, and these equal the stored
						// row's keys because the match above required it.
						SqlCmd.Parameters["@DocID"].Value	= Convert.ToInt32(dr1[0]);
						SqlCmd.Parameters["@AdjID"].Value	= Convert.ToInt32(dr1[3]);
						SqlCmd.Parameters["@ClientID"].Value	= Convert.ToInt32(dr1[8]);
						SqlCmd.Parameters["@JobId"].Value		= Convert.ToInt32(dr1[9]);

						// Commands pile up across calls and are emptied only by Process.
						pendingDeletes.Add(SqlCmd);

					}
				}	
			}

		}

		/// <summary>
		/// Allocation Process
		/// </summary>
		public bool Process()
		{
			string SqlStmt							= "Select * from Allocation";

			if(con.State == ConnectionState.Closed)
				con.Open();

			// This select command only completes the adapter. Update runs the insert command and
			// does not run this query.
			System.Data.SqlClient.SqlCommand			SqlCommandSelect		= new SqlCommand(SqlStmt,this.con);
			string										InsertSql				= "";

			// The tabs are only whitespace inside the SQL text. The column order here matches the
			// column positions read in DeleteDuplicateAllocation.
			InsertSql								= 
				" INSERT INTO dbo.Allocation (" +
				"\t\t\t\tDocID\t\t," +
				"\tDocTranType\t\t," +
				"\tDocTranDate\t\t," +
				"\tAdjID\t\t," +
				"\tAdjTranType\t\t," +
				"\tAdjTranDate\t\t," +
				"\tAmount\t\t," +
				"\tDiscount\t\t," +
				"\tClientID\t\t," +
				"\tJobID\t\t," +
				"\tCreatedBy\t\t," +
				"\tCreatedOn\t\t," + 
				"\tLastChangedBy\t\t," +
				"\tLastChangedOn\t\t," +
				"\tConvAmount\t\t," +
				"\tConvDiscount\t\t)" +
				"\t\t\tVALUES (" +
				"\t\t\t\t@DocID\t\t," +
				"\t@DocTranType\t\t," +
				"\t@DocTranDate\t\t," +
				"\t@AdjID\t\t," +
				"\t@AdjTranType\t\t," +
				"\t@AdjTranDate\t\t," +
				"\t@Amount\t\t," +
				"\t@Discount\t\t," +
				"\t@ClientID\t\t," +
				"\t@JobID\t\t," +
				"\t@CreatedBy\t\t," +
				"\t@CreatedOn\t\t," +
				"\t@LastChangedBy\t\t," +
				"\t@LastChangedOn\t\t," +
				"\t@ConvAmount\t\t," +
				"\t@ConvDiscount\t\t)" ;

			SqlCommand SqlCommandInsert				= new SqlCommand(InsertSql,this.con);


			// Each parameter names its source column, so the adapter fills it by name from the
			// Current version of each dtblInput row.
			SqlCommandInsert.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DocID", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar, 4000, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DocTranType", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@DocTranDate", SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DocTranDate", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AdjID", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar, 4000, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AdjTranType", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AdjTranDate", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Amount", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Discount", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "ClientID", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "JobID", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "CreatedBy", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "CreatedOn", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "LastChangedBy", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime, 8, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "LastChangedOn", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@ConvAmount", SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "ConvAmount", System.Data.DataRowVersion.Current, null));

			SqlCommandInsert.Parameters.Add(new SqlParameter("@ConvDiscount", SqlDbType.Decimal, 9, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "ConvDiscount", System.Data.DataRowVersion.Current, null));

			// Only an insert command is assigned, so Update can write only rows whose state is
			// Added. Editing an Added row's values, as DeleteDuplicateAllocation does, keeps it
			// Added, so the summed values are what get inserted.
			SqlDataAdapter MyAdapter					= new SqlDataAdapter("Select * from Allocation",this.con);

			MyAdapter.SelectCommand						= SqlCommandSelect;		
			MyAdapter.InsertCommand						= SqlCommandInsert;	
        
			SqlTransaction SqlTran						= null;

			// The transaction is given to the insert command and the held deletes, so every
			// change is committed or rolled back together.
			SqlTran										= MyAdapter.InsertCommand.Connection.BeginTransaction();

			// SqlClient refuses to run a command on a connection with an open transaction unless
			// the command is given that transaction, so both the insert and each delete get it.
			MyAdapter.InsertCommand.Transaction			= SqlTran;
		
			try
			{	

				// The deletes run before the inserts. The stored row with the same four keys is
				// removed before its merged replacement is written.
				foreach(SqlCommand delCmd in pendingDeletes)
				{
					delCmd.Transaction					= SqlTran;
					delCmd.ExecuteNonQuery();
				}

				// On success the adapter accepts the inserted rows' changes, so calling Update
				// again would not insert them a second time.
				MyAdapter.Update(dtblInput);
				SqlTran.Commit();
				// Emptying the queue after commit keeps a later Process from running these deletes
				// again.
				pendingDeletes.Clear();
				return true;
			}
			catch (SqlException e)
			{
				string sMsg	= e.Message;
                
				MessageBox.Show(sMsg);
				SqlTran.Rollback();
				// The queue is emptied on rollback too, so a later Process runs no deletes from
				// this round.
				pendingDeletes.Clear();
				return false;
			}
		}
		#endregion
	}
	#endregion
}
