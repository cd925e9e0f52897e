/*
 * Reconciles fee-journal allocation amounts between the WIP, JOURNAL and ALLOCATION tables for the
 * FeesJournal class, and accumulates per-cost-centre control totals in memory. The methods share
 * the instance's Connection and SQLTran and the current journal keys intID, intTranID and
 * intClientID. Most helpers take a SqlCommand, clear its parameters and replace its CommandText,
 * so a caller can push one command through a chain of them: UpdateJournalAllocAmt hands its
 * command to UpdateAllocationBalances, which passes it on to the WIP, journal, lookup and
 * invoice-control updates. Failures are caught, not rethrown: the text goes into ErrorMsg or
 * strErrMsg, and most update helpers also roll back SQLTran.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class FeesJournal
	{
		#region semi Public Methods

		/// <summary>
		/// Sums GROSSAMOUNT of the master control rows of journal intID per client and hands the
		/// negated total to ReverseClientFeesBalance. The query runs inside SQLTran, so it sees
		/// rows the open transaction has already written.
		/// </summary>
		public void UpdateClientFeesBalance()
		{
			SqlCommand objCommand = null;
			SqlDataReader objDataReader = null;

			try
			{ 
				var strSQL = "";

				// strFromPosting only decides which TranType is read, 'Currency Adjustment' or
				// 'Fees Journal'. Every other value, including null, takes the 'Fees Journal'
				// branch.
				if (strFromPosting == "Currency Adjustment")
				{
					strSQL = "Select CLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\tJournal Where TranType='Currency Adjustment' And ";
					strSQL += "TranSubType='Master Control' And ID = @JournalID Group By CLIENTID";
				}
				else
				{
					strSQL = "Select CLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From\tJournal Where TranType='Fees Journal' And ";
					strSQL += "TranSubType='Master Control' And ID = @JournalID Group By CLIENTID";
				}

				objCommand = new SqlCommand(strSQL, Connection);
				objCommand.Transaction = SQLTran;
				objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				objCommand.Parameters["@JournalID"].Value = intID;

				objDataReader = objCommand.ExecuteReader();

				double amt = 0;
				int clientid = 0;
				// Each row overwrites clientid and amt, so the last row returned is the one used.
				// With no rows, the call below goes out with client 0 and amount 0.
				while (objDataReader.Read())
				{
					clientid = int.Parse(objDataReader["CLIENTID"].ToString());
					amt = double.Parse(objDataReader["GROSSAMT"].ToString());
				}

				// The reader is closed before the reversal call, which may issue further commands
				// on the same connection.
				objDataReader.Close();
				objCommand.Dispose();

				// The sign is flipped before passing it on. For example, a GROSSAMT of 250 becomes
				// -250.
				ReverseClientFeesBalance(clientid, -amt);
			}
			catch (Exception objException)
			{
				ErrorMsg = objException.ToString();
				if (objDataReader != null) objDataReader.Close();
				objCommand.Dispose();
			}
		}

		/// <summary>
		/// Works like UpdateClientFeesBalance but groups by JOBID and passes the negated job total
		/// to ReverseJobFeesBalance. If several jobs come back, the last row's job and amount are
		/// the ones used.
		/// </summary>
		public void UpdateJobFeesBalance()
		{
			SqlCommand objCommand = null;
			SqlDataReader objDataReader = null;

			try
			{
				var strSQL = "";

				if (strFromPosting == "Currency Adjustment")
				{
					strSQL = "Select JOBID, SUM(GROSSAMOUNT) AS GROSSAMT From Journal Where TranType='Currency Adjustment' And ";
					strSQL += "TranSubType='Master Control' And ID = @JournalID Group By JOBID";
				}
				else
				{
					strSQL = "Select JOBID, SUM(GROSSAMOUNT) AS GROSSAMT From Journal Where TranType='Fees Journal' And ";
					strSQL += "TranSubType='Master Control' And ID = @JournalID Group By JOBID";
				}

				objCommand = new SqlCommand(strSQL, Connection);
				objCommand.Transaction = SQLTran;
				objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				objCommand.Parameters["@JournalID"].Value = intID;

				objDataReader = objCommand.ExecuteReader();

				var jobid = 0;
				double gross =0;
				while (objDataReader.Read())
				{
					jobid = int.Parse(objDataReader["JOBID"].ToString());
					gross = double.Parse(objDataReader["GROSSAMT"].ToString());
				}

				objDataReader.Close();
				objCommand.Dispose();
				ReverseJobFeesBalance(jobid, -gross);
			}
			catch (Exception objException)
			{
				ErrorMsg = objException.ToString();
				if (objDataReader != null) objDataReader.Close();
				objCommand.Dispose();
			}
		}

		/// <summary>
		/// Reports whether any master control row of transaction intTranID in the fees journal
		/// already carries a non-zero ALLOCAMOUNT. The query is COUNT(ID), so it yields a single
		/// row.
		/// </summary>
		public bool IsBillAdjust()
		{
			var blnExist = false;
			var strSQLComm = "";
			strSQLComm = "SELECT COUNT(ID) AS CNT FROM JOURNAL WHERE TRANTYPE='Fees Journal' AND TRANSUBTYPE='Master Control' ";
			strSQLComm += "AND TRANID = @TRANID AND ALLOCAMOUNT<>0";

			// The connection is opened on demand, and this command is not enlisted in SQLTran.
			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}

			var objSQLComm = new SqlCommand(strSQLComm, Connection);
			SqlDataReader objSQLReader = null;

			try
			{
				objSQLComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQLComm.Parameters["@TRANID"].Value = intTranID;

				objSQLReader = objSQLComm.ExecuteReader();
				while (objSQLReader.Read())
				{
					// A NULL count is treated like zero. A count of 1 or more sets the result to
					// true and leaves the loop.
					if (objSQLReader["CNT"] != DBNull.Value)
					{
						if (int.Parse(objSQLReader["CNT"].ToString()) > 0)
						{
							blnExist = true;
							break;
						}
					}
				}

				objSQLReader.Close();
				objSQLComm.Dispose();
				return blnExist;
			}
			catch (SqlException objSQLException)
			{
				// On a SqlException the cursor is reset, the error is stored, and the result is
				// false, which is the same value as "no allocation found".
				Cursor.Current = Cursors.Default;
				if (objSQLReader != null) objSQLReader.Close();
				objSQLComm.Dispose();
				ErrorMsg = objSQLException.ToString();
				return false;
			}
		}

		/// <summary>
		/// Builds and runs "SELECT field From table condition" inside SQLTran. For example,
		/// ("Journal", "TRANID", "WHERE ID = 5") runs "SELECT TRANID From Journal WHERE ID = 5".
		/// The condition is used as given after trimming, so it must include its own WHERE keyword.
		/// </summary>
		public int GetIntFieldValue(string strTableName, string strFieldName, string strCondition)
		{
			int intFeild = 0;
			var strSQLComm = "SELECT " + strFieldName + " From " + strTableName + " ";

			if (strCondition.Trim() != "")
			{
				strSQLComm += strCondition.Trim();
			}

			SqlDataReader objSQLReader = null;

			try
			{
				var objSQLComm = new SqlCommand(strSQLComm, Connection);
				objSQLComm.Transaction = SQLTran;

				objSQLReader = objSQLComm.ExecuteReader();
				// Only the first row is read. With no rows the result stays 0. A NULL field makes
				// Convert.ToInt32 throw, and the catch block then also returns 0.
				if (objSQLReader.Read())
				{
					intFeild = Convert.ToInt32(objSQLReader[strFieldName]);
				}
				objSQLReader.Close();

				return intFeild;
			}
			catch (Exception objException)
			{
				ErrorMsg = objException.ToString();
				if (objSQLReader != null) objSQLReader.Close();
				return 0;
			}
		}

		/// <summary>
		/// Copies the "Bills Raised" WIP allocation totals of journal intID onto the matching
		/// 'Control' journal rows of transaction intTranID, one cost centre at a time, and then
		/// runs UpdateAllocationBalances with the same command.
		/// </summary>
		public void UpdateJournalAllocAmt()
		{
			var objSQLComm = new SqlCommand("", Connection);
			objSQLComm.Transaction = SQLTran;
			objSQLComm.Parameters.Clear();

			try
			{
				// The WIP rows are first buffered into a DataTable, because the reader must be
				// closed before the same command can run the updates.
				var strSQLComm =
					"select CostCentreID, sum(AllocAmount) as AllocAmount from WIP Where JournalID=@ID and TranType='Fees Journal' and TranSubType='Bills Raised' Group By CostCentreID";
				objSQLComm.CommandText = strSQLComm;
				objSQLComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQLComm.Parameters["@ID"].Value = intID;

				SqlDataReader objSQLReader = null;
				objSQLReader = objSQLComm.ExecuteReader();

				var tblJournalAlloc = new DataTable();
				// COSTCENTREID is declared as a string column, so the Int32 added below is stored
				// as text and is converted back when the parameter is set.
				tblJournalAlloc.Columns.Add("COSTCENTREID", Type.GetType("System.String"));
				tblJournalAlloc.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Double"));

				while (objSQLReader.Read())
				{
					tblJournalAlloc.Rows.Add(Convert.ToInt32(objSQLReader["COSTCENTREID"].ToString()),
													   Convert.ToDouble(objSQLReader["ALLOCAMOUNT"].ToString()));
				}
				objSQLReader.Close();

				// AllocAmount is assigned rather than incremented, so running this again for the
				// same journal gives the same totals.
				strSQLComm =
					"Update Journal Set AllocAmount=@AllocAmount Where CostCentreID=@CostCentreID and TranType='Fees Journal'and TranSubType='Control' and TranID=@TranID";
				objSQLComm.Parameters.Clear();
				objSQLComm.CommandText = strSQLComm;

				foreach (DataRow tblRow in tblJournalAlloc.Rows)
				{
					objSQLComm.Parameters.Clear();
					objSQLComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
					objSQLComm.Parameters["@TranID"].Value = intTranID;
					objSQLComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
					objSQLComm.Parameters["@CostCentreID"].Value = Convert.ToDouble(tblRow["COSTCENTREID"].ToString());
					objSQLComm.Parameters.Add(new SqlParameter("@AllocAmount",	SqlDbType.Decimal));
					objSQLComm.Parameters["@AllocAmount"].Value = Convert.ToDouble(tblRow["ALLOCAMOUNT"].ToString());

					objSQLComm.ExecuteNonQuery();
				}

				tblJournalAlloc.Dispose();

				// The same command and transaction continue into UpdateAllocationBalances, which
				// disposes the command when it finishes.
				UpdateAllocationBalances(objSQLComm, intID, intClientID);
			}
			catch (SqlException objSQLException)
			{
				ErrorMsg = objSQLException.ToString();
				SQLTran.Rollback();
				objSQLComm.Dispose();
			}
		}

		/// <summary>
		/// Returns every JOURNAL row of transaction intTranID with its type, subtype and
		/// ALLOCAMOUNT. The connection is opened if needed, and the command runs outside SQLTran.
		/// </summary>
		public DataTable GetJournalAllocAmount()
		{
			var strSQLComm = "SELECT ID, TRANTYPE, TRANSUBTYPE, ALLOCAMOUNT FROM JOURNAL WHERE TRANID=@TRANID";

			if (Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}

			var objSQLComm = new SqlCommand(strSQLComm, Connection);
			objSQLComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
			objSQLComm.Parameters["@TRANID"].Value = intTranID;

			var tblResult = new DataTable();
			tblResult.Columns.Add("ID", Type.GetType("System.Int32"));
			tblResult.Columns.Add("TRANTYPE", Type.GetType("System.String"));
			tblResult.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
			tblResult.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Decimal"));

			try
			{
				SqlDataReader objSQLReader = null;
				objSQLReader = objSQLComm.ExecuteReader();

				while (objSQLReader.Read())
				{
					tblResult.Rows.Add(objSQLReader["ID"],objSQLReader["TRANTYPE"],objSQLReader["TRANSUBTYPE"],
								   objSQLReader["ALLOCAMOUNT"]);
				}

				objSQLReader.Close();

				objSQLComm.Dispose();
				objSQLComm = null;

				// The connection is closed here even if it was already open when the method
				// started.
				Connection.Close();
				return tblResult;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// For each ALLOCATION row whose ADJID is intRecID and that links to a "Bills Raised" WIP
		/// row of parent client intRecClient, applies that allocation plus its discount to the WIP
		/// row, the source journal and its sales-invoice control record.
		/// </summary>
		public bool UpdateAllocationBalances(SqlCommand objSQlComm, int intRecID, int intRecClient)
		{
			var blnRetVal = false;
			objSQlComm.Parameters.Clear();
			var strSQLComm =
					"SELECT W.ID, A.DOCID AS JOURNALID, A.JOBID, A.DISCOUNT, A.AMOUNT AS THISALLOC FROM WIP W, ALLOCATION A WHERE A.ADJID = @FEESID AND A.DOCID = W.JOURNALID AND A.CLIENTID=W.CLIENTID AND A.JOBID=W.JOBID AND W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE='Bills Raised' AND W.PARENTCLIENTID=@CLIENTID";

			objSQlComm.CommandText = strSQLComm;

			objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			objSQlComm.Parameters["@CLIENTID"].Value = intRecClient;
			objSQlComm.Parameters.Add(new SqlParameter("@FEESID", SqlDbType.Int));
			objSQlComm.Parameters["@FEESID"].Value = intRecID;

			var tblAllocation = new DataTable();
			tblAllocation.Columns.Add("ID", Type.GetType("System.Int32"));
			tblAllocation.Columns.Add("JOURNALID", Type.GetType("System.Int32"));
			tblAllocation.Columns.Add("JOBID", Type.GetType("System.Int32"));
			tblAllocation.Columns.Add("DISCOUNT", Type.GetType("System.Decimal"));
			tblAllocation.Columns.Add("THISALLOC", Type.GetType("System.Decimal"));

			try
			{
				if (Connection.State == ConnectionState.Closed)
				{
					Connection.Open();
				}

				// All rows are loaded into tblAllocation before any update, because the command
				// being reused cannot run again while its reader is open.
				SqlDataReader objSQLReader = null;
				objSQLReader = objSQlComm.ExecuteReader();
				double dblDisc = 0;
				double dblAllocation = 0;
				var intWIPRecID = 0;
				var intTranID = 0;

				while (objSQLReader.Read())
				{
					tblAllocation.Rows.Add(objSQLReader["ID"], objSQLReader["JOURNALID"], objSQLReader["JOBID"], objSQLReader["DISCOUNT"],
												objSQLReader["THISALLOC"]);
				}

				objSQLReader.Close();

				foreach (DataRow tblRow in tblAllocation.Rows)
				{
					dblDisc = 0;
					dblAllocation = 0;
					// An empty field (DBNull) counts as 0 for both the allocation and the
					// discount.
					if (tblRow["THISALLOC"].ToString() != "") dblAllocation = Convert.ToDouble(tblRow["THISALLOC"].ToString());
					if (tblRow["DISCOUNT"].ToString() != "") dblDisc = Convert.ToDouble(tblRow["DISCOUNT"].ToString());
					
					// The WIP row and the journal both receive allocation plus discount, with 0 as
					// the previous amount. For example, THISALLOC 100 and DISCOUNT 5 apply 105,
					// with 5 recorded as the discount.
					UpdateWIPAllocAmount(objSQlComm, dblDisc + dblAllocation, 0, Convert.ToInt32(tblRow["ID"]));
					UpdateJournalAllocAmount(objSQlComm, Convert.ToInt32(tblRow["JOURNALID"].ToString()), dblDisc + dblAllocation, 0, dblDisc, 0);
																	
					// GetMasterTranID and GetWIPCostCentre resolve the transaction and cost centre
					// that UpdateInvoiceControl needs to locate the control row.
					intWIPRecID = GetMasterTranID(objSQlComm, Convert.ToInt32(tblRow["JOURNALID"].ToString()));
					intTranID = GetWIPCostCentre(objSQlComm, Convert.ToInt32(tblRow["JOURNALID"].ToString()), intClientID, Convert.ToInt32(tblRow["JOBID"].ToString()), "Bill");
																	
					// The invoice control discount uses this row's dblDisc, the same discount the
					// WIP and journal updates use.
					UpdateInvoiceControl(objSQlComm, intWIPRecID, intTranID, dblDisc + dblAllocation, 0, dblDisc, 0, "Sales Invoice");
				}

				// The passed-in command is disposed here, so the caller must not reuse it after
				// this method returns.
				objSQlComm.Dispose();
				return blnRetVal;
			}
			catch (Exception objException)
			{
				ErrorMsg = objException.ToString();
				// The rollback is guarded against a transaction that has already ended, since a
				// nested helper may have rolled SQLTran back already.
				if (SQLTran != null && SQLTran.Connection != null) SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Adds the difference between the new and previous allocation and discount to the
		/// 'Control' JOURNAL row for the given transaction, cost centre and TRANTYPE. Passing the
		/// previous values lets one call both reverse the old amounts and apply the new ones.
		/// </summary>
		private bool UpdateInvoiceControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, string AdjType)
		{
			objSQlComm.Parameters.Clear();
			try
			{
				var strSQLComm = "UPDATE JOURNAL SET "; 
				strSQLComm +=" ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ";
				strSQLComm +=" DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT ";
				strSQLComm +=" WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE = 'Control'";
				
				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT",SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID",SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				// The difference becomes the increment. For example, new 105 with previous 0 adds
				// 105, while new 80 with previous 105 adds -25.
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
				objSQlComm.Parameters["@TRANID"].Value = TranID;
				objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
				objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException objSQLException)
			{
				ErrorMsg = objSQLException.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Looks up the TRANID of the JOURNAL row with the given ID. It returns 0 if there is no
		/// such row or the value is NULL, and the last value read if several rows match.
		/// </summary>
		public int GetMasterTranID(SqlCommand objSQlComm, int MasterControlID)
		{
			objSQlComm.Parameters.Clear();
			var GetIntField = 0;
			// The wait cursor is reset on the normal path and in the SqlException handler.
			Cursor.Current = Cursors.WaitCursor;
			var strSQLComm = "SELECT  TRANID FROM JOURNAL WHERE ID=@ID ";

			objSQlComm.CommandText = strSQLComm;

			objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objSQlComm.Parameters["@ID"].Value = MasterControlID;

			try
			{
				SqlDataReader objSQLReader = null;
				objSQLReader = objSQlComm.ExecuteReader();

				while (objSQLReader.Read())
				{
					if (objSQLReader["TRANID"].ToString() == "")
					{
						GetIntField = 0;
					}
					else
					{
						GetIntField = Convert.ToInt32(objSQLReader["TRANID"].ToString());
					}
				}

				objSQLReader.Close();
				Cursor.Current = Cursors.Default;
				return GetIntField;
			}
			catch (SqlException objSQLException)
			{
				// On a SqlException the message goes into strErrMsg, not ErrorMsg, and whatever
				// value was read before the error is returned.
				Cursor.Current = Cursors.Default;
				strErrMsg = objSQLException.Message;
				return GetIntField;
			}
		}

		/// <summary>
		/// Finds the COSTCENTREID of the WIP row that matches the journal, client, job and
		/// TRANTYPE. It returns 0 if nothing is found or the value is NULL.
		/// </summary>
		public int GetWIPCostCentre(SqlCommand objSQlComm, int JID, int Client, int Job, string AdjType)
		{
			objSQlComm.Parameters.Clear();
			var GetIntField = 0;
			Cursor.Current = Cursors.WaitCursor;
			var strSQLComm = "SELECT  COSTCENTREID FROM WIP WHERE JOURNALID=@JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID AND TRANTYPE = @TRANTYPE ";
			// Only "Sales Credit Note" and "Bill" are further restricted to the "Bills Raised"
			// subtype. The matching parameter below is added under the same condition, so the SQL
			// and its parameters stay in step.
			if(AdjType=="Sales Credit Note" || AdjType=="Bill") strSQLComm +=" AND TRANSUBTYPE = @TRANSUBTYPE";
			objSQlComm.CommandText = strSQLComm;

			objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
			objSQlComm.Parameters["@JOURNALID"].Value = JID;

			objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			objSQlComm.Parameters["@CLIENTID"].Value = Client;

			objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			objSQlComm.Parameters["@JOBID"].Value = Job;

			objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
			objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;

			if(AdjType=="Sales Credit Note" || AdjType=="Bill"){
				objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
			}

			try
			{
				SqlDataReader objSQLReader = null;
				objSQLReader = objSQlComm.ExecuteReader();

				while (objSQLReader.Read())
				{
					if (objSQLReader["COSTCENTREID"].ToString() == "")
					{
						GetIntField = 0;
					}
					else
					{
						GetIntField = Convert.ToInt32(objSQLReader["COSTCENTREID"].ToString());
					}
				}

				objSQLReader.Close();
				Cursor.Current = Cursors.Default;
				return GetIntField;
			}
			catch (SqlException objSQLException)
			{
				Cursor.Current = Cursors.Default;
				strErrMsg = objSQLException.Message;
				return GetIntField;
			}
		}

		#endregion semi public methods

		#region Private Methods

		/// <summary>
		/// Creates an empty nine-column table in which every column, including the amounts and the
		/// date, is typed as a string.
		/// </summary>
		private DataTable GetResultTable()
		{
			var tblResult = new DataTable();
			tblResult.Columns.Add("DOCID", Type.GetType("System.String"));
			tblResult.Columns.Add("ADJID", Type.GetType("System.String"));
			tblResult.Columns.Add("ALLOCATION", Type.GetType("System.String"));
			tblResult.Columns.Add("DISCOUNT", Type.GetType("System.String"));
			tblResult.Columns.Add("OLDALLOCATION", Type.GetType("System.String"));
			tblResult.Columns.Add("OLDDISCOUNT", Type.GetType("System.String"));
			tblResult.Columns.Add("WIPID", Type.GetType("System.String"));
			tblResult.Columns.Add("TRANTYPE", Type.GetType("System.String"));
			tblResult.Columns.Add("TRANDATE", Type.GetType("System.String"));

			return tblResult;
		}


		/// <summary>
		/// Lists the amounts still open for the given client and job. A first row for the current
		/// journal is added when its header allocation is positive, followed by each other
		/// fees-journal WIP row with an unallocated balance, ordered by ID.
		/// </summary>
		private DataTable FetchUnallocatedReceipts(SqlCommand Comm, int ClientID, int JOBID)
		{
			var grossfeesbalance = GetHeaderAllocation(ClientID, JOBID);

			Cursor.Current = Cursors.WaitCursor;

			var tblResult = new DataTable();
			// The parameters are cleared after GetHeaderAllocation has run, so whatever that call
			// did to the command does not leak into this query.
			Comm.Parameters.Clear();

			var strSQLComm =
			"SELECT * FROM WIP WHERE (GROSSAMOUNT - ALLOCAMOUNT) > 0 AND TRANTYPE = 'Fees Journal' AND CLIENTID = @CLIENTID AND JOURNALID <> @JOURNALID AND JOBID = @JOBID ORDER BY ID";
			Comm.CommandText = strSQLComm;

			Comm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			Comm.Parameters["@CLIENTID"].Value = ClientID;

			Comm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			Comm.Parameters["@JOBID"].Value = JOBID;

			Comm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
			Comm.Parameters["@JOURNALID"].Value = intID;

			SqlDataReader objSQLReader = null;

			try
			{
				objSQLReader = Comm.ExecuteReader();

				tblResult.Columns.Add("JOURNALID", Type.GetType("System.String"));
				tblResult.Columns.Add("GROSSAMOUNT", Type.GetType("System.String"));
				tblResult.Columns.Add("LEFTAMOUNT", Type.GetType("System.String"));
				tblResult.Columns.Add("BALANCEAMOUNT", Type.GetType("System.String"));

				double dblLeftAmount = 0;

				// The current journal's row uses 0 for GROSSAMOUNT and the header balance for both
				// the left and the balance columns.
				if(grossfeesbalance>0) tblResult.Rows.Add(new object[] { intID, 0, grossfeesbalance, grossfeesbalance});

				while (objSQLReader.Read())
				{
					// The open amount is gross minus allocated. For example, GROSSAMOUNT 500 with
					// ALLOCAMOUNT 200 gives 300 in both LEFTAMOUNT and BALANCEAMOUNT.
					dblLeftAmount = Convert.ToDouble(objSQLReader["GROSSAMOUNT"].ToString()) - Convert.ToDouble(objSQLReader["ALLOCAMOUNT"].ToString());
					tblResult.Rows.Add(new Object[] {objSQLReader["JOURNALID"].ToString(), Convert.ToDouble(objSQLReader["GROSSAMOUNT"].ToString()), dblLeftAmount, dblLeftAmount});
				}

				objSQLReader.Close();
				Cursor.Current = Cursors.Default;
				return tblResult;
			}
			catch (SqlException objSQLException)
			{
				Cursor.Current = Cursors.Default;
				strErrMsg = objSQLException.Message;
				if (objSQLReader != null) objSQLReader.Close();
				return null;
			}
		}



		/// <summary>
		/// Removes the ALLOCATION link rows that match all four keys: document, adjustment, client
		/// and job. Deleting zero rows still counts as success.
		/// </summary>
		private bool DeleteFromAllocation(SqlCommand objSQlComm, int intDocID, int intReceiptID, int Clientid, int Jobid)
		{
			objSQlComm.Parameters.Clear();

			try
			{

				var strSQLComm = "DELETE FROM ALLOCATION WHERE DOCID = @DOCID AND ADJID = @ADJID AND CLIENTID=@CLIENTID AND JOBID = @JOBID";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));

				objSQlComm.Parameters["@DOCID"].Value = intDocID;
				objSQlComm.Parameters["@ADJID"].Value = intReceiptID;
				objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
				objSQlComm.Parameters["@JOBID"].Value = Jobid;
				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException objSQLException)
			{
				ErrorMsg = objSQLException.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Folds every row of dtblJobDataTable into tblCostCentreControl, keyed by each job's
		/// header cost centre, and adds up gross, discount and allocation. It does nothing when
		/// CostCentreSplit is false.
		/// </summary>
		public void AdjustControlRecords()
		{
			if (!CostCentreSplit) return;
			var dblTotalBalance = 0.0;
			var intCheckJobID = -1;
			
			foreach (DataRow DRow in dtblJobDataTable.Rows)
			{
				double dblDiscount = 0;
				double dblAlloc = 0;
		
				var intCostCentreID = 0;
				var intJobID = 0;
				var intClientID = 0;

				if (DRow["CLIENTID"].ToString() != "") intClientID = Convert.ToInt32(DRow["CLIENTID"]);
				if (DRow["JOBID"].ToString() != "") intJobID = Convert.ToInt32(DRow["JOBID"]);
				if (DRow["DISCOUNT"].ToString() != "") dblDiscount = Convert.ToDouble(DRow["DISCOUNT"]);
				if (DRow["THISALLOC"].ToString() != "") dblAlloc = Convert.ToDouble(DRow["THISALLOC"]);

				intCostCentreID = GetHeaderCostCentre(intClientID, intJobID);
				// The header amount is added only on the first row of each job, so a job's gross
				// is not counted twice. This relies on dtblJobDataTable rows for the same job being
				// next to each other.
				if (intCheckJobID != intJobID)
					dblTotalBalance = GetHeaderAmount(intClientID, intJobID);
				else
					dblTotalBalance = 0;
				intCheckJobID = intJobID;
				
				// A row that has only a discount, with no header amount and no allocation, is
				// skipped.
				if (dblTotalBalance > 0 || dblAlloc > 0)
				{
					var intRowIndex = GetDataIndex(tblCostCentreControl,intCostCentreID);
					if (intRowIndex < 0)
					{
						// The values must follow the column order of tblCostCentreControl: cost
						// centre, job, gross, discount, allocation. For example, cost centre 3,
						// job 7, header 1000, discount 10 and allocation 400 adds {3, 7, 1000, 10,
						// 400}.
						tblCostCentreControl.Rows.Add(new object[] { intCostCentreID, intJobID, dblTotalBalance, dblDiscount, dblAlloc});
					}
					else
					{
						tblCostCentreControl.Rows[intRowIndex]["GROSS"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["GROSS"].ToString()) + dblTotalBalance;
						tblCostCentreControl.Rows[intRowIndex]["DISCOUNT"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["DISCOUNT"].ToString()) + dblDiscount;
						tblCostCentreControl.Rows[intRowIndex]["ALLOCATION"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["ALLOCATION"].ToString()) + dblAlloc;
						// Once a second row is merged into a cost centre, JOBID becomes 0, so the
						// row no longer names a single job.
						tblCostCentreControl.Rows[intRowIndex]["JOBID"] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Adds one allocation to tblCostCentreControl. The caller passes intPrevJob so that the
		/// header gross is counted only when the job changes.
		/// </summary>
		public void AdjustControlRecords(double dblDiscount, double dblAllocation, int intClient, int intJob, int intPrevJob)
		{
			int intCostCentreID;
			// Without a cost-centre split, every amount goes to the instance's own cost centre.
			// With a split, the job's header cost centre is used, falling back to the instance's
			// cost centre when that lookup returns 0.
			if (!CostCentreSplit)
			{
				intCostCentreID = this.intCostCentreID;
				if (intCostCentreID == 0) intCostCentreID = this.intCostCentreID;
			}
			else
			{
				intCostCentreID = GetHeaderCostCentre(intClient, intJob);
				if (intCostCentreID == 0) intCostCentreID = this.intCostCentreID;
			}

			double dblTotalBalance;
			if (intPrevJob != intJob)
				dblTotalBalance = GetHeaderAmount(intClient, intJob);
			else
				dblTotalBalance = 0;
			
			// Unlike the parameterless overload, a discount on its own is also enough to record
			// the row.
			if (dblTotalBalance > 0 || dblAllocation > 0 || dblDiscount > 0)
			{
				var intRowIndex = GetDataIndex(tblCostCentreControl,intCostCentreID);

				if (intRowIndex < 0)
				{
					tblCostCentreControl.Rows.Add(new object[] { intCostCentreID, intJob, dblTotalBalance, dblDiscount, dblAllocation});
				}
				else
				{
					tblCostCentreControl.Rows[intRowIndex]["GROSS"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["GROSS"].ToString()) + dblTotalBalance;
					tblCostCentreControl.Rows[intRowIndex]["DISCOUNT"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["DISCOUNT"].ToString()) + dblDiscount;
					tblCostCentreControl.Rows[intRowIndex]["ALLOCATION"] = Convert.ToDouble(tblCostCentreControl.Rows[intRowIndex]["ALLOCATION"].ToString()) + dblAllocation;
					tblCostCentreControl.Rows[intRowIndex]["JOBID"] = 0;
				}
			}
		}

		/// <summary>
		/// Adds dblAllocationAmt to the ALLOCAMOUNT of the matching fees-journal WIP rows that have
		/// an empty subtype. The intWipRecID argument is matched against JOURNALID.
		/// </summary>
		private bool UpdateWIP(SqlCommand objSQlComm, int intWipRecID, double dblAllocationAmt, int Clientid, int Jobid)
		{
			// A zero amount returns success at once without touching the command, so its
			// parameters and text stay as they were.
			if (dblAllocationAmt == 0) return true;

			objSQlComm.Parameters.Clear();

			try
			{
				var strSQLComm = "UPDATE WIP SET ";
				strSQLComm += "ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT ";
				strSQLComm += " WHERE TRANTYPE = 'Fees Journal' AND TRANSUBTYPE = '' AND JOURNALID = @JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocationAmt;
				objSQlComm.Parameters["@JOURNALID"].Value = intWipRecID;
				objSQlComm.Parameters["@CLIENTID"].Value = Clientid;
				objSQlComm.Parameters["@JOBID"].Value = Jobid;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException objSQLException)
			{
				ErrorMsg = objSQLException.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Applies the same new-minus-previous increments as UpdateInvoiceControl, but the TRANTYPE
		/// is always 'Fees Journal'.
		/// </summary>
		private bool UpdatePreviousReceiptControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
		{
			objSQlComm.Parameters.Clear();

			try
			{
				var strSQLComm = "UPDATE JOURNAL SET ";
				strSQLComm += " ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ";
				strSQLComm += " DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT ";
				strSQLComm += " WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = 'Fees Journal' AND TRANSUBTYPE = 'Control'";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));

				// For example, an allocation changed from 250 to 300 adds 50, and a discount
				// changed from 10 to 0 adds -10.
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
				objSQlComm.Parameters["@TRANID"].Value = TranID;
				objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException objSQLException)
			{
				ErrorMsg = objSQLException.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
		}
		#endregion Private Methods
	}
}
