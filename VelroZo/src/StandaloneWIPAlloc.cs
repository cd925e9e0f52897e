/*
 * Records allocations of work-in-progress (WIP) amounts against adjusting entries, and keeps the
 * related Bill rows and WIPANALYSIS debit and credit totals in step, all through SQL Server
 * commands. A caller sets Connection and calls BeginTransaction. It then sets the properties that
 * describe one allocation or bill and calls the write methods, which read those fields and run on
 * the shared connection inside sqlTran. It finishes with CommitTransaction or RollbackTransaction.
 * FetchAllocableData and the two WIPANALYSIS reset/recalculate methods open extra connections from
 * the same connection string and do not attach sqlTran to their commands. The field behind ID is
 * reused as the adjustment ID in allocations and as the JOURNALID in every bill-related method.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The private fields act as the arguments of most write methods, so the matching properties
	/// must be set before each call. Values stay between calls until they are overwritten, and
	/// FetchAllocableData overwrites ClientID and JobID as a side effect.
	/// </summary>
	public class StandaloneWIPAlloc
	{
		private SqlConnection sqlConn;
		/// <summary>
		/// Null until BeginTransaction succeeds. Each write method copies it onto the command it
		/// creates, and InsertWIPAlloc, InsertWIP and DeleteWIP roll it back themselves on a
		/// SqlException.
		/// </summary>
		private SqlTransaction sqlTran;
		private int intUserID;
		private String strWIPTranType;
		private String strADJTranType;
		private String strTranSubType;
		private int intClientID;
		private int intJobID;
		/// <summary>
		/// Has several roles: the ADJID in InsertWIPAlloc, the JOURNALID in UpdateWIPForWIPBilled,
		/// InsertWIP, UpdateWIPForAccrued and DeleteWIP, and the journal filter in
		/// UpdateWIPBalance.
		/// </summary>
		private int intID;
		/// <summary>
		/// The WIP row receiving an allocation. It is written as WIPALLOCATION.WIPID and is the ID
		/// of the WIP row whose ALLOCAMOUNT and BALANCE InsertWIPAlloc changes.
		/// </summary>
		private int intWIPID;
		private int intStaffID;
		/// <summary>
		/// Narrows the Accrued WIP NETAMOUNT updates to a single analysis code, so other accrued
		/// rows under the same journal are left untouched.
		/// </summary>
		private int intWIPDRID;
		/// <summary>
		/// Written to WIPCRID by InsertWIP only when the new row's sub-type is "WIP Billed". Every
		/// other inserted bill row gets 0 there.
		/// </summary>
		private int intWIPBilledControl;
		private DateTime dtWIPTranDate;
		private DateTime dtADJTranDate;
		/// <summary>
		/// Added to WIPALLOCATION.AMOUNT and WIP.ALLOCAMOUNT and subtracted from WIP.BALANCE
		/// exactly as supplied. A negative value therefore reverses an allocation.
		/// </summary>
		private Double dblAllocAmount;
		/// <summary>
		/// Added to NETAMOUNT of an existing bill row, or used as NETAMOUNT, GROSSAMOUNT and
		/// BALANCE when UpdateWIPForWIPBilled has to insert a new one.
		/// </summary>
		private Double dblTotalAmount;
        private int intCostCentreID; 

        /// <summary>
        /// Only the exact string "Yes" has an effect: FetchAllocableData then leaves out Accrued
        /// WIP rows whose SignedOff is "No".
        /// </summary>
        private String strDraftBilling = "No";

		/// <summary>
		/// Filled with the full exception text by methods that catch errors. It is never cleared on
		/// success, so it can still hold an earlier call's message.
		/// </summary>
		private string strErrMsg;
		/// <summary>
		/// Only stored and returned by its property; no method in this class reads it.
		/// </summary>
		private bool boolRelateUser;

		public StandaloneWIPAlloc()
		{
		}

		public int UserID
		{
			get{return this.intUserID;}
			set{intUserID = value;}
		}

		public String WIPTranType
		{
			get{return this.strWIPTranType;}
			set{strWIPTranType = value;}
		}
		
		public String ADJTranType
		{
			get{return this.strADJTranType;}
			set{strADJTranType = value;}
		}

		public String TranSubType
		{
			get{return this.strTranSubType;}
			set{strTranSubType = value;}
		}

		public int ClientID
		{
			get{return this.intClientID;}
			set{intClientID = value;}
		}

		public int JobID
		{
			get{return this.intJobID;}
			set{intJobID = value;}
		}

		public int StaffID
		{
			get {return this.intStaffID;}
			set {intStaffID = value;}
		}

		public int ID
		{
			get {return this.intID;}
			set {intID = value;}
		}

		public int WIPID
		{
			get {return this.intWIPID;}
			set {intWIPID = value;}
		}

		public int WIPDRID
		{
			get{return this.intWIPDRID;}
			set{intWIPDRID = value;}
		}

		public int WIPBilledControl
		{
			get{return this.intWIPBilledControl;}
			set{intWIPBilledControl = value;}
		}

		public DateTime WIPTranDate
		{
			get {return this.dtWIPTranDate;}
			set {dtWIPTranDate = value;}
		}

		public DateTime ADJTranDate
		{
			get {return this.dtADJTranDate;}
			set {dtADJTranDate = value;}
		}

		public Double AllocAmount
		{
			get {return this.dblAllocAmount;}
			set {dblAllocAmount = value;}
		}

		public Double TotalAmount
		{
			get {return this.dblTotalAmount;}
			set {dblTotalAmount = value;}
		}

		public int CostCentreID
		{
			get {return this.intCostCentreID;}
			set {intCostCentreID = value;}
		}

		/// <summary>
		/// BeginTransaction opens this connection and every write method uses it.
		/// FetchAllocableData and the analysis methods only take its ConnectionString to open
		/// further connections.
		/// </summary>
		public SqlConnection Connection
		{
			get{return sqlConn;}
			set{sqlConn = value;}
		}

		public string ErrorMsg
		{
			get{return strErrMsg;}
			set{strErrMsg = value;}
		}

		public bool RelateUser
		{
			get{return boolRelateUser;}
			set{boolRelateUser = value;}
		}

		public string DraftBilling
		{
			get{return strDraftBilling;}
			set{ strDraftBilling = value;}
		}

		/// <summary>
		/// An already-open connection is closed before reopening. Closing discards any transaction
		/// still pending on it, so calling this twice abandons the first transaction's uncommitted
		/// work. Any failure, including a null Connection, is caught, and the method returns false
		/// with the text in ErrorMsg.
		/// </summary>
		public bool BeginTransaction()
		{
			try
			{
				if (sqlConn.State == ConnectionState.Open) 
					sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				return true;
			}
			catch(System.Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}

		/// <summary>
		/// Errors are written to ErrorMsg instead of being thrown. The method returns nothing, so
		/// ErrorMsg is the caller's only sign that the commit did not happen.
		/// </summary>
		public void CommitTransaction()
		{
			try
			{
				sqlTran.Commit();
			}
			catch(System.Exception ex)
			{
				this.ErrorMsg = ex.ToString();
			}
		}

		/// <summary>
		/// If a write method has already rolled back sqlTran, this second rollback fails. Its
		/// message then replaces the earlier one in ErrorMsg.
		/// </summary>
		public void RollbackTransaction()
		{
			try
			{
				sqlTran.Rollback();
			}
			catch(System.Exception ex)
			{
				this.ErrorMsg = ex.ToString();
			}
		}

		/// <summary>
		/// Builds an in-memory grid of the client/job's WIP rows that still have an unallocated
		/// amount, oldest first. The rows are read on a private connection opened from
		/// Connection.ConnectionString, so the read sees only committed data unless the server's
		/// isolation says otherwise and is not part of sqlTran. It returns null on a SqlException.
		/// ClientID and JobID are copied into the fields first, so later write methods target the
		/// same client and job.
		/// </summary>
		public DataTable FetchAllocableData(int ClientID, int JobID, string Selection, bool boolIgnoreDirectLinkedOutlay, bool boolIgnoreInDirectLinkedOutlay)
		{
			this.intClientID = ClientID;
			this.intJobID = JobID;
			String strSQL, strType;
			SqlDataReader sqlRead = null;
			DataTable myTable = null;
			// The wait cursor is reset to the default on both the success path and the
			// SqlException path before returning.
			Cursor.Current = Cursors.WaitCursor;
			SqlCommand myCmd = new SqlCommand();
			SqlConnection myConn = null;
			Double Amount = 0, AllocAmt = 0;
			try
			{
				myTable = new DataTable();
				myConn = new SqlConnection(this.Connection.ConnectionString);
				myCmd.Connection = myConn;
				if(myConn.State == ConnectionState.Closed) 
				{
					myConn.Open();
				}

				// The WHERE clause keeps passed Time, Expense and Journal rows plus Bill rows with
				// sub-type Accrued WIP. Its amount test reduces to ABS(NetAmount) <>
				// ABS(AllocAmount), because the second branch repeats the first without the type
				// conditions. Net 100 with alloc 40 is kept. Net 100 with alloc 100, or net -100
				// with alloc 100, is dropped.
				strSQL="SELECT W.ID, W.JournalID, W.ClientID, W.JobID, W.TranDate,  W.TranType, W.TranSubType, W.ClientID, W.JobID,"; 
				strSQL+="W.NetAmount,W.GrossAmount, W.AllocAmount, W.StaffID,S.Code as StaffCode,W.WipDrID as WIPID, W.CostCentreID,W.SignedOff, ";
				strSQL+="WA.Code as WIPCODE, WA.Description,W.ExpenseType FROM WIP W LEFT OUTER JOIN STAFF S ON S.ID=W.StaffID ";
				strSQL+="LEFT OUTER JOIN WIPANALYSIS WA ON WA.ID=W.WipDrID ";
				strSQL+="WHERE ((W.TranType IN ('Time', 'Expense', 'Journal') AND W.PASSED='Yes') OR ";
				strSQL+="(W.TranType='Bill' AND W.TranSubType='Accrued WIP')) AND ";
				strSQL+="W.ClientID = @ClientID AND W.JobID = @JobID AND ((ABS(W.NetAmount) <> ABS(W.AllocAmount) AND ";
				strSQL+="TRANTYPE IN('Time', 'Expense', 'Journal') AND PASSED='Yes') OR " ;
				strSQL+=" (ABS(W.NetAmount) <> ABS(W.AllocAmount))) Order By W.TranDate, W.ID ";

				// UNALLOCAMOUNT holds NetAmount minus AllocAmount. ALLOCATION and TEMPALLOCATION
				// start at 0 as working columns for the caller to fill.
				myTable.Columns.Add("ID",Type.GetType("System.Int32"));
				myTable.Columns.Add("JOURNALID",Type.GetType("System.Int32"));
				myTable.Columns.Add("CLIENTID",Type.GetType("System.Int32"));
				myTable.Columns.Add("JOBID",Type.GetType("System.Int32"));
				myTable.Columns.Add("TRANDATE",Type.GetType("System.DateTime"));
				myTable.Columns.Add("STAFFID",Type.GetType("System.Int32"));
				myTable.Columns.Add("STAFFCODE",Type.GetType("System.String"));
				myTable.Columns.Add("WIPID",Type.GetType("System.Int32"));
				myTable.Columns.Add("WIPCODE",Type.GetType("System.String"));
				myTable.Columns.Add("WIPDESCRIPTION",Type.GetType("System.String"));
				myTable.Columns.Add("TRANTYPE",Type.GetType("System.String"));
				myTable.Columns.Add("NETAMOUNT",Type.GetType("System.Double"));
				myTable.Columns.Add("UNALLOCAMOUNT",Type.GetType("System.Double"));
				myTable.Columns.Add("ALLOCATION",Type.GetType("System.Double"));
				myTable.Columns.Add("TEMPALLOCATION", Type.GetType("System.Double"));
				myTable.Columns.Add("COSTCENTREID", Type.GetType("System.Int32"));
				myTable.Columns.Add("SignedOff", Type.GetType("System.String"));

				myCmd.CommandText = strSQL;
				myCmd.Parameters.Clear();

				myCmd.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
				myCmd.Parameters["@ClientID"].Value=ClientID;

				myCmd.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
				myCmd.Parameters["@JobID"].Value=JobID;

				sqlRead=myCmd.ExecuteReader();

				while(sqlRead.Read())
				{
					Amount = 0;
					AllocAmt = 0;
					// The two flags drop linked expense rows by their ExpenseType ("Direct" or
					// "Indirect"). Non-expense rows are never filtered here.
					if (sqlRead["TRANTYPE"].ToString() == "Expense")
					{
						if ((boolIgnoreDirectLinkedOutlay == true) && (sqlRead["ExpenseType"].ToString() == "Direct"))
						{continue;}
						if ((boolIgnoreInDirectLinkedOutlay == true) && (sqlRead["ExpenseType"].ToString() == "Indirect"))
						{continue;}
					}

					// Accrued WIP rows with a positive NetAmount are skipped. Only negative
					// accrued rows reach the table, since zero amounts are dropped further down.
					if (sqlRead["TranSubType"].ToString() == "Accrued WIP" && Convert.ToDouble(sqlRead["NETAMOUNT"]) > 0)
					{ continue; }

					// Applies the DraftBilling rule: when it is "Yes", accrued rows not yet signed
					// off are hidden.
					if((sqlRead["TranSubType"].ToString() == "Accrued WIP") && (this.DraftBilling == "Yes" && sqlRead["SignedOff"].ToString() == "No"))
					{continue;}

					// Both branches read the same amounts; the only difference is the type label.
					// Accrued rows show "Accrued WIP" in the TRANTYPE column instead of "Bill",
					// which lets callers tell them apart without reading the sub-type.
					if (sqlRead["TranSubType"].ToString() == "Accrued WIP")
					{
						strType = "Accrued WIP";
						Amount = Convert.ToDouble(sqlRead["NETAMOUNT"]);
						AllocAmt = Convert.ToDouble(sqlRead["ALLOCAMOUNT"]);
					}else {
						strType = sqlRead["TRANTYPE"].ToString();
						Amount = Convert.ToDouble(sqlRead["NETAMOUNT"]);
						AllocAmt = Convert.ToDouble(sqlRead["ALLOCAMOUNT"]);
					}
					// Rows whose net amount is exactly 0 have nothing to allocate and are skipped.
					if(Amount == 0) {continue;}
					// The unallocated column is Amount minus AllocAmt. Net 250 with 100 allocated
					// gives 150. An accrued row with net -80 and -30 allocated gives -50. A
					// missing staff or analysis match from the outer joins turns into an empty
					// string through Convert.ToString.
					myTable.Rows.Add(new object[] {Convert.ToInt32(sqlRead["ID"]),
													Convert.ToInt32(sqlRead["JOURNALID"]),
													Convert.ToInt32(sqlRead["CLIENTID"]),
													Convert.ToInt32(sqlRead["JOBID"]),
													Convert.ToDateTime(sqlRead["TRANDATE"]),
													Convert.ToInt32(sqlRead["STAFFID"]),
													Convert.ToString(sqlRead["STAFFCODE"]),
													Convert.ToInt32(sqlRead["WIPID"]),
													Convert.ToString(sqlRead["WIPCODE"]),
													Convert.ToString(sqlRead["DESCRIPTION"]),
													strType,
													Amount,
													Amount-AllocAmt,
													0,
													0,Convert.ToInt32(sqlRead["COSTCENTREID"])
													});
				}
				sqlRead.Close();
				myCmd.Dispose();
				myConn.Close();
				Cursor.Current =Cursors.Default;
				return myTable;
			}
			catch (SqlException)
			{
				if (sqlRead != null)
					sqlRead.Close();
				myConn.Close();
				myConn.Dispose();
				myConn = null;
				myCmd.Dispose();
				myCmd = null;
				Cursor.Current =Cursors.Default;
				return null;
			}
			finally 
			{
				// This runs after either return, so the connection and command are disposed on
				// every path.
				if (myConn != null)
				{
					myConn.Close();
					myConn.Dispose();
					myConn = null;
				}
				if (myCmd != null)
				{
					myCmd.Dispose();
					myCmd = null;
				}
			}
		}

		/// <summary>
		/// Adds dblAllocAmount to the WIPALLOCATION row keyed by (WIPID, ADJID), creating the row
		/// if needed, then moves the same amount on the WIP row. It runs inside sqlTran, so
		/// BeginTransaction must come first. On a SqlException it rolls back the whole transaction
		/// and closes the connection before returning false, which ends the batch the caller was
		/// building.
		/// </summary>
		public bool InsertWIPAlloc()
		{
			SqlCommand sqlCmd = null;
			SqlDataReader sqlRead;
			string strSQL;
			try
			{
				// Counts existing links between this WIP row and this adjustment, so that repeated
				// calls accumulate into one row instead of inserting duplicates.
				strSQL="SELECT COUNT(*) AS TCNT FROM WIPALLOCATION WHERE WIPID=@WIPID AND ADJID=@ADJID";
				if(sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}

				sqlCmd = new SqlCommand(strSQL, this.Connection);
				sqlCmd.Transaction = this.sqlTran;
				sqlCmd.Parameters.Add(new SqlParameter("@WIPID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@ADJID",SqlDbType.Int));
				sqlCmd.Parameters["@WIPID"].Value = this.intWIPID;
				sqlCmd.Parameters["@ADJID"].Value = this.intID;
				sqlRead = sqlCmd.ExecuteReader();
				int Cnt = 0;
				// COUNT(*) always returns one row, so Cnt ends up as the number of matching
				// allocation rows.
				while(sqlRead.Read())
					Cnt = int.Parse(sqlRead["TCNT"].ToString());
				sqlRead.Close();
				// With no link yet, a new allocation row is inserted. Otherwise the amount is
				// added to the existing row: 50 already allocated plus 30 now gives 80.
				if (Cnt <= 0)
				{
					strSQL = "INSERT INTO WIPALLOCATION(WIPID, WIPTRANTYPE, WIPTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, AMOUNT, STAFFID, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
					strSQL+= " VALUES ";
					strSQL+= "(@WIPID, @WIPTRANTYPE, @WIPTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, @AMOUNT, @STAFFID, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

					sqlCmd.Parameters.Clear();
					sqlCmd.CommandText = strSQL;
					sqlCmd.Parameters.Add(new SqlParameter("@WIPID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@WIPTRANTYPE",SqlDbType.VarChar));
					sqlCmd.Parameters.Add(new SqlParameter("@WIPTRANDATE",SqlDbType.DateTime));
					sqlCmd.Parameters.Add(new SqlParameter("@ADJID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@ADJTRANTYPE",SqlDbType.VarChar));
					sqlCmd.Parameters.Add(new SqlParameter("@ADJTRANDATE",SqlDbType.DateTime));
					sqlCmd.Parameters.Add(new SqlParameter("@AMOUNT",SqlDbType.Decimal));
					sqlCmd.Parameters.Add(new SqlParameter("@STAFFID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@CREATEDBY",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@CREATEDON",SqlDbType.DateTime));
					sqlCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON",SqlDbType.DateTime));

					sqlCmd.Parameters["@WIPID"].Value = this.intWIPID;
					sqlCmd.Parameters["@WIPTRANTYPE"].Value = this.strWIPTranType;
					sqlCmd.Parameters["@WIPTRANDATE"].Value = this.dtWIPTranDate;
					sqlCmd.Parameters["@ADJID"].Value = this.intID;
					sqlCmd.Parameters["@ADJTRANTYPE"].Value = this.strADJTranType;
					sqlCmd.Parameters["@ADJTRANDATE"].Value = this.dtADJTranDate;
					sqlCmd.Parameters["@AMOUNT"].Value = this.dblAllocAmount;
					sqlCmd.Parameters["@STAFFID"].Value = this.intStaffID;
					sqlCmd.Parameters["@CREATEDBY"].Value = this.UserID;
					// Both audit times come from the local machine clock, not the database server.
					sqlCmd.Parameters["@CREATEDON"].Value = DateTime.Now;
					sqlCmd.Parameters["@LASTCHANGEDBY"].Value = this.UserID;
					sqlCmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
				}else
				{
					strSQL="UPDATE WIPALLOCATION SET AMOUNT=AMOUNT+@AMOUNT WHERE WIPID=@WIPID AND ADJID=@ADJID";
					sqlCmd.Parameters.Clear();
					sqlCmd.CommandText = strSQL;
					sqlCmd.Parameters.Add(new SqlParameter("@WIPID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@ADJID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@AMOUNT",SqlDbType.Decimal));
					sqlCmd.Parameters["@WIPID"].Value = this.intWIPID;
					sqlCmd.Parameters["@ADJID"].Value = this.intID;
					sqlCmd.Parameters["@AMOUNT"].Value = this.dblAllocAmount;
				}
				sqlCmd.ExecuteNonQuery();
				// The TRANTYPE filter means an allocation against an Accrued WIP bill row still
				// writes WIPALLOCATION but leaves that row's ALLOCAMOUNT and BALANCE unchanged.
				// For a Time row with ALLOCAMOUNT 40 and BALANCE 60, an amount of 25 gives 65 and
				// 35.
				strSQL = "UPDATE WIP SET ALLOCAMOUNT=(ALLOCAMOUNT+@AMOUNT), BALANCE=(BALANCE-@AMOUNT) ";
				strSQL+= "WHERE ID = @ID AND TRANTYPE IN('Time','Expense','Journal') ";
				sqlCmd.CommandText = strSQL;
				sqlCmd.Parameters.Clear();
				sqlCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@AMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters["@ID"].Value = this.intWIPID;
				sqlCmd.Parameters["@AMOUNT"].Value = this.dblAllocAmount;
				sqlCmd.ExecuteNonQuery();

				return true;
			}
			catch(SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
				sqlTran.Rollback();
				sqlCmd.Dispose();
				sqlConn.Close();
				return false;
			}
		}
		//update WIP bill
		public bool UpdateWIPForWIPBilled()
		{
			// Makes sure a Bill row exists for journal ID with sub-type TranSubType for the
			// current client and job. It either inserts one holding TotalAmount or adds
			// TotalAmount to the existing NETAMOUNT. On a SqlException it only records ErrorMsg
			// and does not roll back, so the caller has to decide whether to call
			// RollbackTransaction.
			SqlCommand sqlCmd = null;
			try
			{
				string strSQL = "";
					DateTime mTranDate = Convert.ToDateTime(null);
			string DocNo = "",mRefNo = "",mProforma = "",YearFlag = "";
			int ParentClientID = 0;
			
			//check if the record exist in wip table
			
					strSQL = "SELECT COUNT(ID) AS CNT FROM WIP WHERE TRANTYPE='Bill' AND TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID";
					// Existence check, scoped by sub-type, journal, client and job.
					if(sqlConn.State == ConnectionState.Closed) 
					{
						sqlConn.Open();
					}
					sqlCmd = new SqlCommand(strSQL, this.Connection);
					sqlCmd.Transaction = this.sqlTran;
					sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
					sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID",SqlDbType.Int));
					sqlCmd.Parameters.Add(new SqlParameter("@JOBID",SqlDbType.Int));

					sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
					sqlCmd.Parameters["@TRANSUBTYPE"].Value = this.strTranSubType;
					sqlCmd.Parameters["@CLIENTID"].Value = this.intClientID;
					sqlCmd.Parameters["@JOBID"].Value = this.intJobID;

					SqlDataReader sqlRead = sqlCmd.ExecuteReader();
					int ncnt = 0;
					while(sqlRead.Read())
					{
						ncnt = Convert.ToInt32(sqlRead["CNT"].ToString());
					}
					sqlRead.Close();
						// When no row of this sub-type exists, document number, reference, year
						// flag, date, parent client, proforma flag and sign-off are copied from
						// the journal's "Bills Raised" row. If several match, the last one read
						// wins. If none match, the defaults stay: empty strings, parent 0, and
						// DateTime.MinValue from Convert.ToDateTime(null). That date is outside
						// the SQL datetime range, so InsertWIP then fails with a SqlTypeException
						// that it catches.
						if(ncnt==0)
						{
							//need to pick up the wip record of the bill
							strSQL = "SELECT DocNo, RefNo, YearFlag, TranDate, ParentClientID, ProformaBill,SignedOff FROM WIP WHERE TRANTYPE='Bill' AND TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID ";
							sqlCmd.Parameters.Clear();
							sqlCmd.CommandText = strSQL;
							sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
							sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
							sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID",SqlDbType.Int));
							sqlCmd.Parameters.Add(new SqlParameter("@JOBID",SqlDbType.Int));
							sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
							// The header source is always the "Bills Raised" row, whatever
							// TranSubType is being created.
							sqlCmd.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
							sqlCmd.Parameters["@CLIENTID"].Value = this.intClientID;
							sqlCmd.Parameters["@JOBID"].Value = this.intJobID;
							sqlRead.Close();
							sqlRead = sqlCmd.ExecuteReader();
							string mSignedOff = "";
							while(sqlRead.Read())
							{
								YearFlag = sqlRead["YearFlag"].ToString();
								DocNo = sqlRead["DocNo"].ToString();
								mRefNo = sqlRead["RefNo"].ToString();
								ParentClientID = Convert.ToInt32(sqlRead["ParentClientID"].ToString());
								mProforma = sqlRead["ProformaBill"].ToString();
								mSignedOff = sqlRead["SignedOff"].ToString();
								mTranDate = Convert.ToDateTime(sqlRead["TranDate"].ToString());
							}
							sqlRead.Close();
							// InsertWIP uses its own command. When it fails it has already rolled
							// back sqlTran, so this method just returns false.
							if (!this.InsertWIP(DocNo, mRefNo, ParentClientID, this.TranSubType, mTranDate, 0, this.dblTotalAmount, mProforma, YearFlag, mSignedOff))
								return false;
						}else
						{
							// Adds TotalAmount to the matching row's NETAMOUNT: 500 plus 120 gives
							// 620. For Accrued WIP the extra WIPDRID test limits the change to the
							// accrued row for one analysis code. This update has no TRANTYPE
							// filter.
							strSQL = "UPDATE WIP SET NETAMOUNT=NETAMOUNT + @AMOUNT WHERE TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID ";
							if(strTranSubType == "Accrued WIP") 
								strSQL += "AND WIPDRID=@WIPDRID";
							sqlCmd.Parameters.Clear();
							sqlCmd.CommandText = strSQL;
							sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
							sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
							sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID",SqlDbType.Int));
							sqlCmd.Parameters.Add(new SqlParameter("@JOBID",SqlDbType.Int));
							sqlCmd.Parameters.Add(new SqlParameter("@AMOUNT",SqlDbType.Decimal));
							if(strTranSubType == "Accrued WIP") 
								sqlCmd.Parameters.Add(new SqlParameter("@WIPDRID",SqlDbType.Int));
							sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
							sqlCmd.Parameters["@TRANSUBTYPE"].Value = this.strTranSubType;
							sqlCmd.Parameters["@CLIENTID"].Value = this.intClientID;
							sqlCmd.Parameters["@JOBID"].Value = this.intJobID;
							sqlCmd.Parameters["@AMOUNT"].Value = this.dblTotalAmount;
							if(strTranSubType == "Accrued WIP") 
								sqlCmd.Parameters["@WIPDRID"].Value = this.intWIPDRID;
						}

					// Runs the update prepared in the else branch.
					sqlCmd.ExecuteNonQuery();
				return true;
			}
			catch(SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
				return false;
			}
			finally{}
		}
		/// <summary>
		/// Loads the TRANDATE of JOURNAL row mID into ADJTranDate, which InsertWIPAlloc later
		/// writes as ADJTRANDATE. If the row is missing or its date is NULL, the previous value is
		/// kept. A SqlException is recorded in ErrorMsg and not thrown.
		/// </summary>
		public void GetBillTranDate(int mID)
		{
			SqlCommand sqlCmd = null;
			string strSQL;
			try
			{
				strSQL="SELECT TRANDATE FROM JOURNAL WHERE ID=@ID ";
				if(sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}

				sqlCmd = new SqlCommand(strSQL, this.Connection);
				sqlCmd.Transaction = this.sqlTran;
				sqlCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
							sqlCmd.Parameters["@ID"].Value = mID;
				SqlDataReader sqlRead = sqlCmd.ExecuteReader();
				while(sqlRead.Read())
				{
					if(sqlRead["TRANDATE"]!=System.DBNull.Value)
					{
						dtADJTranDate = Convert.ToDateTime(sqlRead["TRANDATE"].ToString());
					}
				}
				sqlRead.Close();
			}
			catch (SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
			}
		}
		/// <summary>
		/// Inserts one Bill row for journal ID and the current client and job. NETAMOUNT,
		/// GROSSAMOUNT and BALANCE all equal mAmount, VAT and ALLOCAMOUNT are 0, IGNOREWIP is "No"
		/// and WIPDRID is 0. On either caught exception type it rolls back sqlTran and returns
		/// false.
		/// </summary>
		public bool InsertWIP(string mDocNo, string mRefNo, int mParentClientID,string mTranSubType, DateTime mTranDate, int mPeriodNo,Double mAmount,String mProforma,String YearFlag,String mSignedOff)
		{
			SqlCommand sqlCmd;
			string strSQL;
			try
			{
				strSQL = "INSERT INTO WIP(JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,"; 
				strSQL+= "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,"; 
				strSQL+= "VATAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, BALANCE, PROFORMABILL, SignedOff,IGNOREWIP, COSTCENTREID,"; 
				strSQL+= "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
				strSQL+= " VALUES ";
				strSQL+= "(@JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,"; 
				strSQL+= "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,"; 
				strSQL+= "@GROSSAMOUNT, @ALLOCAMOUNT, @BALANCE, @PROFORMABILL,@SignedOff, @IGNOREWIP, @COSTCENTREID,"; 
				strSQL+= "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
				
				if(sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}

				sqlCmd = new SqlCommand(strSQL, this.Connection);
				sqlCmd.Transaction = this.sqlTran;

				sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@DOCNO",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@REFNO",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@TRANTYPE",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@TRANDATE",SqlDbType.DateTime));
				sqlCmd.Parameters.Add(new SqlParameter("@PERIODNO",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@PARENTCLIENTID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@JOBID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@WIPDRID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@WIPCRID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@DISCPERCENT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@DISCAMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@NETAMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@VATAMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@ALLOCAMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@BALANCE",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@PROFORMABILL",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@IGNOREWIP",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@SignedOff",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@COSTCENTREID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@YEARFLAG",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@CREATEDBY",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@CREATEDON",SqlDbType.DateTime));
				sqlCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON",SqlDbType.DateTime));

				sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
				sqlCmd.Parameters["@DOCNO"].Value = mDocNo;
				sqlCmd.Parameters["@REFNO"].Value = mRefNo;
				sqlCmd.Parameters["@TRANTYPE"].Value = "Bill";
				sqlCmd.Parameters["@TRANSUBTYPE"].Value = mTranSubType;
				sqlCmd.Parameters["@TRANDATE"].Value = mTranDate;
				sqlCmd.Parameters["@PERIODNO"].Value = mPeriodNo;
				sqlCmd.Parameters["@PARENTCLIENTID"].Value = mParentClientID;
				sqlCmd.Parameters["@CLIENTID"].Value =this.intClientID;
				sqlCmd.Parameters["@JOBID"].Value = this.intJobID;
				sqlCmd.Parameters["@WIPDRID"].Value = 0;
				sqlCmd.Parameters["@WIPCRID"].Value = 0;
				// Only "WIP Billed" rows get the control analysis code on the credit side.
				// UpdateWIPBalance later skips a side whose ID is 0, so other sub-types affect no
				// credit account there.
				if(mTranSubType == "WIP Billed")
				{
					sqlCmd.Parameters["@WIPCRID"].Value = this.intWIPBilledControl;
				}
				sqlCmd.Parameters["@NETAMOUNT"].Value = mAmount;
				sqlCmd.Parameters["@VATAMOUNT"].Value = 0;
				sqlCmd.Parameters["@ALLOCAMOUNT"].Value = 0;
				sqlCmd.Parameters["@BALANCE"].Value = mAmount;
				sqlCmd.Parameters["@GROSSAMOUNT"].Value = mAmount;
				sqlCmd.Parameters["@DISCPERCENT"].Value = 0;
				sqlCmd.Parameters["@DISCAMOUNT"].Value = 0;
				sqlCmd.Parameters["@PROFORMABILL"].Value = mProforma;
				sqlCmd.Parameters["@SignedOff"].Value = mSignedOff;
				sqlCmd.Parameters["@IGNOREWIP"].Value = "No";
				// The cost centre comes from the CostCentreID property, not from a parameter, so
				// it must be set before this call.
				sqlCmd.Parameters["@COSTCENTREID"].Value = intCostCentreID;
				sqlCmd.Parameters["@YEARFLAG"].Value = YearFlag;
				sqlCmd.Parameters["@CREATEDBY"].Value = this.UserID;
				sqlCmd.Parameters["@CREATEDON"].Value = DateTime.Now;
				sqlCmd.Parameters["@LASTCHANGEDBY"].Value = this.UserID;
				sqlCmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

				sqlCmd.ExecuteNonQuery();

				return true;
			}
			catch(SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
				sqlTran.Rollback();
				return false;
			}
			catch(System.Data.SqlTypes.SqlTypeException sqlTypeErr)
			{
				this.ErrorMsg = sqlTypeErr.ToString();
				sqlTran.Rollback();
				return false;
			}
		}

		/// <summary>
		/// Adds TotalAmount to NETAMOUNT of the row matching sub-type, journal, client, job and
		/// WIPDRID, with no existence check. If no row matches, nothing changes and the method
		/// still returns true. On a SqlException it records ErrorMsg and leaves the transaction
		/// open.
		/// </summary>
		public bool UpdateWIPForAccrued()
		{
			SqlCommand sqlCmd = null;
			try
			{
				string strSQL = "";

				strSQL = "UPDATE WIP SET NETAMOUNT=NETAMOUNT + @AMOUNT WHERE TRANSUBTYPE=@TRANSUBTYPE AND JOURNALID=@JOURNALID AND CLIENTID=@CLIENTID AND JOBID=@JOBID AND WIPDRID=@WIPDRID";
				if(sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}
				sqlCmd = new SqlCommand(strSQL, sqlConn);
				sqlCmd.Transaction = this.sqlTran;
				sqlCmd.Parameters.Clear();
				sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
				sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@JOBID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@AMOUNT",SqlDbType.Decimal));
				sqlCmd.Parameters.Add(new SqlParameter("@WIPDRID",SqlDbType.Int));
				sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
				sqlCmd.Parameters["@TRANSUBTYPE"].Value = this.strTranSubType;
				sqlCmd.Parameters["@CLIENTID"].Value = this.intClientID;
				sqlCmd.Parameters["@JOBID"].Value = this.intJobID;
				sqlCmd.Parameters["@AMOUNT"].Value = this.dblTotalAmount;
				sqlCmd.Parameters["@WIPDRID"].Value = intWIPDRID;
				
				sqlCmd.ExecuteNonQuery();
				return true;				
			}
			catch(SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
				return false;
			}
			finally{}
		}
		/// <summary>
		/// Removes WIP rows of journal ID with the given sub-type whose NETAMOUNT is exactly 0.
		/// Rows with any other amount are kept. The filter ignores client and job. A SqlException
		/// rolls back sqlTran and returns false.
		/// </summary>
		public bool DeleteWIP(string TRANSUBTYPE)
		{
			SqlCommand sqlCmd = null;
			try
			{
				string strSQL = "DELETE FROM WIP WHERE JOURNALID = @JOURNALID AND TRANSUBTYPE = @TRANSUBTYPE AND NETAMOUNT=0";
				if(sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}
				sqlCmd = new SqlCommand(strSQL, sqlConn);
				sqlCmd.Transaction = this.sqlTran;
				sqlCmd.Parameters.Add(new SqlParameter("@JOURNALID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE",SqlDbType.VarChar));
				sqlCmd.Parameters["@JOURNALID"].Value = this.intID;
				sqlCmd.Parameters["@TRANSUBTYPE"].Value = TRANSUBTYPE;
				sqlCmd.ExecuteNonQuery();
				return true;
			}
			catch(SqlException sqlErr)
			{
				this.ErrorMsg = sqlErr.ToString();
				sqlTran.Rollback();
				sqlCmd.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Resets Debit and Credit to 0 on every WIPANALYSIS row used as a debit or credit code by
		/// the selected WIP rows. Connection is closed and reopened first and its commands carry no
		/// transaction, so any transaction pending on it is discarded. The updates go through a
		/// second connection because the open reader keeps Connection busy. The intClientID
		/// parameter hides the field and is matched against ParentClientID.
		/// </summary>
		public void InitializeWIPAnalysisBalance(int intClientID)
		{
			//update wip analysis
			SqlConnection myConn1 = new SqlConnection(this.Connection.ConnectionString);
			if(this.Connection.State == System.Data.ConnectionState.Open)
			{
				this.Connection.Close();
			}
			string strSQL = "";				
			this.Connection.Open();
			SqlCommand sqlCmd = new SqlCommand(strSQL, this.Connection);
			SqlDataReader sqlRead = null;
			sqlCmd.Parameters.Add(new SqlParameter("@ParentClientID",SqlDbType.Int));
			sqlCmd.Parameters["@ParentClientID"].Value = intClientID;
			// AND binds tighter than OR, so the filter is (passed Time/Expense/Journal rows) OR
			// (other types whose WIPDrID appears for this parent client). Passed time, expense and
			// journal rows of every client are therefore included. DISTINCT with GROUP BY yields
			// each WIPDrID once.
			strSQL = "SELECT Distinct WIPDrID FROM WIP ";
			strSQL += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
			strSQL+="OR (TranType NOT IN ('Time','Expense','Journal')) and WIPDrID in(select Distinct WIPDrID from WIP where ParentClientID=@ParentClientID)";
			strSQL += " GROUP BY WIPDrID ";
			sqlCmd.CommandText = strSQL;
			sqlRead = sqlCmd.ExecuteReader();
			while(sqlRead.Read())
			{
				// The same connection object is closed and reopened for every row read.
				if (myConn1.State == System.Data.ConnectionState.Open)
				{
					myConn1.Close();
				}
				myConn1.Open();
				string strSQL1 = "UPDATE WIPANALYSIS SET Debit = @Debit,Credit = @Credit Where ID = @ID ";
			
				SqlCommand sqlCmd1 = new SqlCommand(strSQL1,myConn1);
				sqlCmd1.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				// A NULL WIPDrID makes Convert.ToInt32 throw, and nothing in this method catches
				// it.
				sqlCmd1.Parameters["@ID"].Value = Convert.ToInt32(sqlRead["WipDrID"]);
				sqlCmd1.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Float));
				sqlCmd1.Parameters["@Debit"].Value =  0;
				sqlCmd1.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Float));
				sqlCmd1.Parameters["@Credit"].Value = 0;
				sqlCmd1.ExecuteNonQuery();
			}
			sqlRead.Close();
			// The reader must be closed before the connection is cycled and the credit-side query
			// runs on it.
			if(this.Connection.State != System.Data.ConnectionState.Closed)
			{
				this.Connection.Close();
			}
			this.Connection.Open();
			strSQL = "SELECT WIPCrID FROM WIP ";
			strSQL += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
			strSQL+="OR (TranType NOT IN ('Time','Expense','Journal')) and WIPCrID in(select Distinct WIPCrID from WIP where ParentClientID=@ParentClientID)";
			strSQL += " GROUP BY WIPCrID ";
			sqlCmd.CommandText = strSQL;
			sqlCmd.Connection = this.Connection;
			sqlRead = sqlCmd.ExecuteReader();
			while(sqlRead.Read())
			{
				// The credit side opens a fresh connection for each row and closes it at the end
				// of the iteration.
				SqlConnection myConn2 = new SqlConnection(this.Connection.ConnectionString);
				if(myConn2.State != System.Data.ConnectionState.Closed)
				{
					myConn2.Close();
				}
				myConn2.Open();
				string strSQL1 = "UPDATE WIPANALYSIS SET Debit = @Debit,Credit = @Credit WHERE ID = @ID ";
			
				SqlCommand sqlCmd1 = new SqlCommand(strSQL1,myConn2);
				sqlCmd1.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlCmd1.Parameters["@ID"].Value = Convert.ToInt32(sqlRead["WipCrID"]);
				sqlCmd1.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Float));
				sqlCmd1.Parameters["@Debit"].Value =  0;
				sqlCmd1.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Float));
				sqlCmd1.Parameters["@Credit"].Value = 0;
				sqlCmd1.ExecuteNonQuery();
				myConn2.Close();
			}
			sqlRead.Close();
			myConn1.Close();
			myConn1.Dispose();
			sqlCmd.Dispose();
		}
		/// <summary>
		/// Overwrites WIPANALYSIS Debit with SUM(NetAmount) of rows using that ID as WIPDrID, and
		/// Credit with the sum for rows using it as WIPCrID. The row selection and connection
		/// handling match InitializeWIPAnalysisBalance. For example, rows on debit code 7 with net
		/// 100, 250 and -50 set Debit to 300. IDs that no longer appear keep their old values, so
		/// calling InitializeWIPAnalysisBalance first clears them.
		/// </summary>
		public void UpdateWIPAnalysisBalance(int intClientID)
		{
			//update wip analysis
			SqlConnection myConn1 = new SqlConnection(this.Connection.ConnectionString);
			if(this.Connection.State == System.Data.ConnectionState.Open)
			{
				this.Connection.Close();
			}
			string strSQL = "";				
			this.Connection.Open();
			SqlCommand sqlCmd = new SqlCommand(strSQL, this.Connection);
			SqlDataReader sqlRead = null;
			sqlCmd.Parameters.Add(new SqlParameter("@ParentClientID",SqlDbType.Int));
			sqlCmd.Parameters["@ParentClientID"].Value = intClientID;
			strSQL = "SELECT WIPDrID, SUM(NetAmount) AS DrAmt FROM WIP ";
			strSQL += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
			strSQL+="OR (TranType NOT IN ('Time','Expense','Journal')) and WIPDrID in(select Distinct WIPDrID from WIP where ParentClientID=@ParentClientID)";
			strSQL += " GROUP BY WIPDrID ";
			sqlCmd.CommandText = strSQL;
            // Allows the aggregate query up to 300 seconds instead of the 30-second default.
            sqlCmd.CommandTimeout = 300;
			sqlRead = sqlCmd.ExecuteReader();
			while(sqlRead.Read())
			{
				if (myConn1.State == System.Data.ConnectionState.Open)
				{
					myConn1.Close();
				}
				myConn1.Open();
				string strSQL1 = "UPDATE WIPANALYSIS SET Debit = @Debit Where ID = @ID ";
			
				SqlCommand sqlCmd1 = new SqlCommand(strSQL1,myConn1);
				sqlCmd1.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlCmd1.Parameters["@ID"].Value = Convert.ToInt32(sqlRead["WipDrID"]);
				sqlCmd1.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Float));
				sqlCmd1.Parameters["@Debit"].Value =  Convert.ToDouble(sqlRead["DrAmt"]);
				sqlCmd1.ExecuteNonQuery();
			}
			sqlRead.Close();
			if(this.Connection.State != System.Data.ConnectionState.Closed)
			{
				this.Connection.Close();
			}
			this.Connection.Open();
			// Same row filter as the debit query, but grouped on the credit code.
			strSQL = "SELECT WIPCrID, SUM(NetAmount) AS CrAmt FROM WIP ";
			strSQL += "WHERE (TranType IN ('Time','Expense','Journal') AND Passed='Yes') ";
			strSQL+="OR (TranType NOT IN ('Time','Expense','Journal')) and WIPCrID in(select Distinct WIPCrID from WIP where ParentClientID=@ParentClientID)";
			strSQL += " GROUP BY WIPCrID ";
			sqlCmd.CommandText = strSQL;
			sqlCmd.Connection = this.Connection;
            sqlCmd.CommandTimeout = 300;
			sqlRead = sqlCmd.ExecuteReader();
			while(sqlRead.Read())
			{
				SqlConnection myConn2 = new SqlConnection(this.Connection.ConnectionString);
				if(myConn2.State != System.Data.ConnectionState.Closed)
				{
					myConn2.Close();
				}
				myConn2.Open();
				string strSQL1 = "UPDATE WIPANALYSIS SET Credit = @Credit WHERE ID = @ID ";
			
				SqlCommand sqlCmd1 = new SqlCommand(strSQL1,myConn2);
				sqlCmd1.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlCmd1.Parameters["@ID"].Value = Convert.ToInt32(sqlRead["WipCrID"]);
				sqlCmd1.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Float));
				sqlCmd1.Parameters["@Credit"].Value = Convert.ToDouble(sqlRead["CrAmt"]);
				sqlCmd1.ExecuteNonQuery();
				myConn2.Close();
			}
			sqlRead.Close();
			myConn1.Close();
			myConn1.Dispose();
			sqlCmd.Dispose();
		}
		/// <summary>
		/// Applies the Bill rows of journal ID to WIPANALYSIS incrementally. Each amount is added
		/// to the debit code's Debit and the credit code's Credit, or subtracted from both when
		/// Reverse is true, which undoes an earlier forward call over the same rows. Negative
		/// amounts swap sides first. A SqlException from the opening query or reader is not caught
		/// here.
		/// </summary>
		public bool UpdateWIPBalance(bool Reverse)
		{
			SqlCommand sqlCmd = null;
			string strSQL = "";
			//get the credit and debit account
			strSQL = "SELECT WIPDRID, WIPCRID, NETAMOUNT, TRANSUBTYPE FROM WIP ";
			strSQL+= "WHERE TRANTYPE='Bill' AND JOURNALID=@ID";
			if(sqlConn.State == ConnectionState.Closed) 
			{
				sqlConn.Open();
			}
			sqlCmd = new SqlCommand(strSQL, this.Connection);
			sqlCmd.Transaction = this.sqlTran;
			sqlCmd.CommandText = strSQL;
			SqlDataReader sqlRead = null;
			sqlCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
			sqlCmd.Parameters["@ID"].Value = intID;
			sqlRead = sqlCmd.ExecuteReader();
			// The rows are buffered because the reader must be closed before the update commands
			// can run on the same connection.
			DataTable myTable = new DataTable();
			myTable.Columns.Add("WIPDRID", Type.GetType("System.Int32"));
			myTable.Columns.Add("WIPCRID", Type.GetType("System.Int32"));
			myTable.Columns.Add("NETAMOUNT", Type.GetType("System.Decimal"));
			int WIPDRID = 0, WIPCRID = 0, TempID = 0;
			double Amount = 0;
			//we should pick up all the records from the sqlread first as there might be more 
			//than one wip record per journal id
			while(sqlRead.Read())
			{
				WIPDRID = int.Parse(sqlRead["WIPDRID"].ToString());
				WIPCRID = int.Parse(sqlRead["WIPCRID"].ToString());
				Amount = double.Parse(sqlRead["NETAMOUNT"].ToString());
				// A negative amount swaps the codes and takes the absolute value. Debit 3, credit
				// 9 and net -200 becomes Debit +200 on code 9 and Credit +200 on code 3.
				if(Amount<0)
				{
					TempID = WIPDRID;
					WIPDRID = WIPCRID;
					WIPCRID = TempID;
					Amount = -Amount;
				}
				myTable.Rows.Add(new Object[] {WIPDRID, WIPCRID, Amount});
				WIPDRID = 0; 
				WIPCRID = 0; 
				TempID = 0;
				Amount = 0;
			}
			sqlRead.Close();
			//now update the balance in the wipanalysis column
			//first set the command
			if(myTable.Rows.Count>0)
			{
				strSQL="";
				if(Reverse)
				{
					strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT - @CREDIT, ";
					strSQL+= "DEBIT = DEBIT - @DEBIT WHERE ID = @ID ";
				}else
				{
					strSQL = "UPDATE WIPANALYSIS SET CREDIT = CREDIT + @CREDIT, ";
					strSQL+= "DEBIT = DEBIT + @DEBIT WHERE ID = @ID ";
				}
				sqlCmd.Parameters.Clear();
				sqlCmd.CommandText = strSQL;
				sqlCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlCmd.Parameters.Add(new SqlParameter("@CREDIT",SqlDbType.Float));
				sqlCmd.Parameters.Add(new SqlParameter("@DEBIT",SqlDbType.Float));
				//now update all the wip analysis
				for(int i=0;i<myTable.Rows.Count;i++)
				{
					try
					{
						WIPDRID = int.Parse(myTable.Rows[i]["WIPDRID"].ToString());
						WIPCRID = int.Parse(myTable.Rows[i]["WIPCRID"].ToString());
						Double Amt = double.Parse(myTable.Rows[i]["NETAMOUNT"].ToString());
						Double Amt1 = double.Parse(myTable.Rows[i]["NETAMOUNT"].ToString());
						// Codes of 0, which InsertWIP writes for WIPDRID and, outside "WIP
						// Billed", for WIPCRID, are skipped, so such a row updates only one side
						// or neither.
						if(WIPDRID>0)
						{
							sqlCmd.Parameters["@ID"].Value = WIPDRID;
							sqlCmd.Parameters["@DEBIT"].Value = Amt;
							sqlCmd.Parameters["@CREDIT"].Value = 0;
							sqlCmd.ExecuteNonQuery();
						}
						if(WIPCRID>0)
						{
							sqlCmd.Parameters["@ID"].Value = WIPCRID;
							sqlCmd.Parameters["@DEBIT"].Value = 0;
							sqlCmd.Parameters["@CREDIT"].Value = Amt1;
							sqlCmd.ExecuteNonQuery();
						}
					}
					catch(Exception)
					{
						return false;
					}
				}
			}
			sqlRead.Close();
			return true;
		}
	}
}
