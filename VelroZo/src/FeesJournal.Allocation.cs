/*
 * Keeps the ALLOCATION table in step with a fees journal and feeds its allocation grid.
 * FetchAllocRecords reads candidate documents for a client and job from WIP: bills and fees
 * journals raised as bills, plus receipts. Each is joined to this journal's allocation row, if one
 * exists. FetchAllocGridData then derives the allocated and unallocated figures for each row and
 * drops rows already fully allocated elsewhere. AdjustAllocationGridRecords writes the edited grid
 * back through SQLTran on Connection. The write helpers store ErrorMsg and roll SQLTran back on
 * failure, so a transaction must already be open and callers must stop after a false return.
 * DeleteData runs its own transaction on DelConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace VelroZo
{
	//**********************************************************
	// CLASS TO MANAGE FeesAdmin_FeesJournal

	public partial class FeesJournal
	{
        /// <summary>
		/// INSERT DATA INTO ALLOCATION 
		/// </summary>
		private bool InsertToAllocation(int intDocID, double dblAllocationAmt,double dblDiscountAmt, string strDocTranType)
		{
			// A zero allocation with a zero discount writes no row and still counts as success.
			// AdjustAllocationGridRecords then leaves the document with no allocation for this
			// journal.
			if(dblAllocationAmt==0 && dblDiscountAmt==0) 
				return true;

			// The command joins SQLTran, so the insert commits or rolls back with the rest of the
			// journal save. Connection must be the connection SQLTran was begun on.
			SqlCommand objSQlComm = new SqlCommand("",Connection);
			objSQlComm.Transaction = SQLTran;
			
			objSQlComm.Parameters.Clear();
	
			try
			{
				string strSQL = "INSERT INTO ALLOCATION";
				strSQL += "(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
				strSQL += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
				strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVAMOUNT)";
				strSQL += " VALUES ";
				strSQL += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
				strSQL += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
				strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVAMOUNT)";
			
				objSQlComm.CommandText = strSQL;
			
				objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANDATE", SqlDbType.DateTime));

				objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
				
				objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVAMOUNT", SqlDbType.Decimal));

                // The DOC columns identify the document being allocated to (the grid row's
                // JOURNALID). The ADJ columns identify this fees journal (intID) with the fixed
                // type "Fees Journal". Both dates come from this journal's dtTranDate, not from
                // the document's own date.
                objSQlComm.Parameters["@DOCID"].Value = intDocID;
				objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
				objSQlComm.Parameters["@DOCTRANDATE"].Value = dtTranDate;
                
				objSQlComm.Parameters["@ADJID"].Value = intID;
				objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Fees Journal";
				objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;

				objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
				objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
				objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@JOBID"].Value = intJobID;
				
				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
				// Only the amount is multiplied by dblCurrencyFactor; the discount is stored
				// unconverted. For example, an allocation of 50 with a factor of 1.1 stores 55
				// here.
				objSQlComm.Parameters["@CONVAMOUNT"].Value = Round(dblAllocationAmt* dblCurrencyFactor,2);

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException err)
			{
				// The whole of SQLTran is rolled back here, including earlier rows already written
				// in the same save, so the caller must not commit or reuse the transaction after a
				// false return.
				ErrorMsg = err.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}
				
		}

		
		/// <summary>
		/// DELETE DATA FROM ALLOCATION
		/// </summary>
		private bool DeleteFromAllocation(int intDocID, int intFeesJournalID)
		{
			SqlCommand objSQlComm = new SqlCommand("",Connection);
			objSQlComm.Transaction = SQLTran;
			
			objSQlComm.Parameters.Clear();
	
			try
			{
				// Removes any allocation linking this document to the given journal. Deleting zero
				// rows is not an error, which lets AdjustAllocationGridRecords delete and then
				// insert whether or not a row existed before.
				string strSQL = "DELETE FROM ALLOCATION WHERE DOCID = @DOCID AND ADJID = @ADJID";
				
				objSQlComm.CommandText = strSQL;
			
				objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
			
				objSQlComm.Parameters["@DOCID"].Value = intDocID;
				objSQlComm.Parameters["@ADJID"].Value = intFeesJournalID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException err)
			{
				// Same failure contract as InsertToAllocation: ErrorMsg is set and SQLTran is
				// rolled back before returning false.
				ErrorMsg = err.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}

		}

		/// <summary>
		/// INSERT/DELETE TO/FROM ALLOCATION
		/// </summary>
		private bool AdjustAllocationGridRecords()
		{
			try
			{
                DataTable dbOldAllocationDataTable = new DataTable();
                dbOldAllocationDataTable = GetResultTable();

				// A null or empty grid counts as success and changes nothing.
				if(dtblAllocationDataTable == null)
					return true;

				if(dtblAllocationDataTable.Rows.Count == 0) 
					return true;

				// For each row the WIP and journal balances are updated from the row's current and
				// OLD values before the ALLOCATION row is replaced. The journal receives discount
				// plus allocation. For example, THISALLOC 80 and DISCOUNT 20, loaded as 50 and 0,
				// pass 100 as the new total and 50 as the old one. The first false return ends the
				// loop. The delete and insert steps have already rolled back SQLTran by then.
				foreach(DataRow dr in dtblAllocationDataTable.Rows)
				{
					//UPDATE WIP
					if(!UpdateWIPAllocAmount(Convert.ToDouble(dr["THISALLOC"]), Convert.ToDouble(dr["OLDTHISALLOC"]), Convert.ToInt32(dr["ID"])))
						return false;

					//UPDATE JOURNAL
					if(!UpdateJournalAllocAmount(Convert.ToInt32(dr["JOURNALID"]), Convert.ToDouble(dr["DISCOUNT"]) + Convert.ToDouble(dr["THISALLOC"]),
						Convert.ToDouble(dr["OLDDISCOUNT"]) + Convert.ToDouble(dr["OLDTHISALLOC"]), dr["TRANTYPE"].ToString().Trim()))
						return false;
			
					//DELETE FROM ALLOCATION IF EXISTS
					if(!DeleteFromAllocation(Convert.ToInt32(dr["JOURNALID"]), intID))
						return false;

					//INSERT INTO ALLOCATION
					if(!InsertToAllocation(Convert.ToInt32(dr["JOURNALID"]), Convert.ToDouble(dr["THISALLOC"]), Convert.ToDouble(dr["DISCOUNT"]), dr["TRANTYPE"].ToString()))
						return false;
					
				}	
				// Reached only when every row passed all four steps.
				return true;
			}
			catch(Exception err)
			{
				// This catches any exception, including conversion failures when a grid cell is
				// DBNull or non-numeric, and rolls back the transaction.
				ErrorMsg = err.ToString();
				SQLTran.Rollback();
				return false;
			}
		}

		/// <summary>
		/// GET TOTAL ALLOCATED AMOUNT
		/// </summary>
		public double GetTotalAllocAmount(SqlCommand objSQlComm, int intClient, int intJob, int intDoc)
		{
			// Parameters are cleared because FetchAllocGridData reuses one command for every row
			// it checks.
			objSQlComm.Parameters.Clear();
			double dblAllocAmt = 0;
				
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// The total includes discounts and allocations from every adjusting item, this journal
			// included. SUM over no rows yields NULL, and so does the whole expression when either
			// sum is NULL; that NULL reads back as an empty string and becomes 0.
			string strSQL = "SELECT  (SUM (AMOUNT) + SUM (DISCOUNT)) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID AND CLIENTID=@CLIENTID AND JOBID=@JOBID";

			objSQlComm.CommandText = strSQL;

			
			//ADD PARAMETERS
			objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
			objSQlComm.Parameters["@DOCID"].Value = intDoc;
			
			objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			objSQlComm.Parameters["@CLIENTID"].Value = intClient;
			
			objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			objSQlComm.Parameters["@JOBID"].Value = intJob;

			try
			{
				SqlDataReader objSQlReader=null;		

				//READ THE RECORDS
				objSQlReader = objSQlComm.ExecuteReader();

				// An aggregate query without GROUP BY returns exactly one row, so the loop body
				// runs once.
				while(objSQlReader.Read())
				{
					if(objSQlReader["ALLOCAMT"].ToString() == "")
					{
						dblAllocAmt = 0;
					}
					else
					{
						dblAllocAmt = Convert.ToDouble(objSQlReader["ALLOCAMT"].ToString());
					}
				}
				objSQlReader.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;  

				return dblAllocAmt;
				

			}
			catch (SqlException err)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;  
				// On error the method returns the amount read so far (normally 0) and reports
				// through strErrMsg, not ErrorMsg. No transaction is touched.
				strErrMsg = err.Message;
			
				return dblAllocAmt;
			}

		}
        /// <summary>
		/// FETCH ALLOCATION GRID DATA WITH ALLOCATED AND UNALLOCATED AMOUNTS
		/// </summary>
		public DataTable FetchAllocGridData(int intClient, int intJob, int intFeesJournalID, bool IsDraftBill)
		{
			// The command carries no transaction. FetchAllocRecords closes and reopens its
			// connection before reading.
			SqlCommand objSQlComm = new SqlCommand("" , Connection);
			objSQlComm.Parameters.Clear();

			DataTable dtbl = new DataTable();
			dtbl = FetchAllocRecords(objSQlComm, intClient, intJob, intFeesJournalID,IsDraftBill);
               
			DataTable dtTemp = new DataTable("TEMPTABLE");
			// The copy keeps the schema and rows. dtbl is emptied and then refilled only with rows
			// that pass the filter below.
			dtTemp = dtbl.Copy(); 
			dtbl.Rows.Clear();
           
			foreach(DataRow dr in dtTemp.Rows)
			{
				double doubleGrossAmt = Convert.ToDouble(dr["GROSSAMOUNT"].ToString());

				double doubleAllocAmt = 0;

				// A non-zero INVNO means this journal already has an ALLOCATION row for the
				// document, so the total is summed from ALLOCATION. Otherwise the absolute value
				// of WIP's own ALLOCAMOUNT is used.
				if(Convert.ToInt32(dr["INVNO"].ToString()) != 0)
				{
					doubleAllocAmt = this.GetTotalAllocAmount(objSQlComm, intClient,intJob, Convert.ToInt32(dr["INVNO"].ToString())); 
				}
				else
				{
					doubleAllocAmt = Math.Abs(Convert.ToDouble(dr["ALLOCAMOUNT"].ToString()));
				}

				double doubleThisAlloc = Convert.ToDouble(dr["THISALLOC"].ToString());

				double doubleDiscount = Convert.ToDouble(dr["DISCOUNT"].ToString());
				
				// ALLOCAMOUNT becomes the amount allocated by other items. For example, gross 500
				// with a total allocated of 300, of which this journal has 100 plus a discount of
				// 20, gives ALLOCAMOUNT 300 - 120 = 180. It also gives UNALLOCATED 500 - (300 +
				// 20) = 180.
				dr["ALLOCAMOUNT"] = doubleAllocAmt - (doubleThisAlloc + doubleDiscount);
				dr["UNALLOCATED"] = doubleGrossAmt -  (doubleAllocAmt + doubleDiscount);


                double dblTranCurrencyRate = Convert.ToDouble(dr["CONVERSIONRATE"].ToString());

                // A stored rate of zero is replaced by the rate for the client's currency on the
                // row's transaction date.
                if (dblTranCurrencyRate == 0)
                {
                    int intClientId = intClient;
                    DateTime dtTranDate = Convert.ToDateTime(dr["TRANDATE"].ToString());
                    int intCurrencyId = ClientCurrencyID(intClientId);
                    dr["CONVERSIONRATE"] = GetCurrencyRate(intCurrencyId, dtTranDate);

                }
                else
                {
                    dr["CONVERSIONRATE"] = dr["CONVERSIONRATE"];
                }


				
				// A row is kept only when its gross and its amount allocated by others differ at
				// two decimal places. In the example, 500 against 180 is kept; 500 against 500
				// would be hidden as fully allocated.
				if(Round(Convert.ToDouble(dr["GROSSAMOUNT"].ToString()),2) != Round(Convert.ToDouble(dr["ALLOCAMOUNT"].ToString()),2))
				{
					// The values must follow the column order FetchAllocRecords defined for the
					// table.
					dtbl.Rows.Add(new object[] {dr["ID"],
																dr["JOURNALID"], 
																dr["DOCNO"],
																dr["REFNO"],
																dr["INVNO"],
																dr["TRANDATE"],
																dr["TRANTYPE"],
																dr["TRANSUBTYPE"],
																dr["GROSSAMOUNT"],
																dr["DISCAMOUNT"], 
																dr["ALLOCAMOUNT"],
																dr["UNALLOCATED"],
																dr["DISCOUNT"], 
																dr["THISALLOC"],
																dr["OLDDISCOUNT"],
																dr["OLDTHISALLOC"],
																dr["VATAMOUNT"],
																dr["CALCVATAMOUNT"],
																dr["CONVERSIONRATE"]});
				}
			}

			return dtbl;
		}

		private bool IsFeesJournalDebit(int mID)
		{
			// The result is true when the Journal row with this ID has one of the listed purposes.
			string sqlstr = "Select Count(*) as TCNT from Journal Where ID=@ID and Purpose in('Repayments','Rounding Debit','Op. Bal (Dr.)','OpBal(Dr)NoVAT')";
			// A separate connection built from the same connection string lets this query run
			// while FetchAllocRecords still has a reader open on its own connection. Without MARS,
			// a connection allows only one open reader.
			SqlConnection objSQlConn = new SqlConnection(Connection.ConnectionString);
			objSQlConn.Close();
			objSQlConn.Open();
			SqlCommand objSQlComm=new SqlCommand("" , objSQlConn);
			
			objSQlComm.CommandText = sqlstr;
			
			objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objSQlComm.Parameters["@ID"].Value = mID;

			SqlDataReader objSQlReader=null;		

			//READ THE RECORDS
			objSQlReader = objSQlComm.ExecuteReader();
			
			int cnt = 0;
			while(objSQlReader.Read())
				cnt = Convert.ToInt32(objSQlReader["TCNT"].ToString());

			objSQlReader.Close();
			objSQlConn.Close();
			objSQlConn.Dispose();
			objSQlComm.Dispose();
			
			// A missing journal gives a count of 0 and therefore false.
			return (cnt >0); 
		}
		/// <summary>
		/// FETCH RECORDS FROM WIP DEPENDING ON CLIENT/ JOB
		/// </summary>
		public DataTable FetchAllocRecords(SqlCommand objSQlComm, int intClient, int intJob, int intFeesJournalID, bool IsDraftBill)
		{

				// The wait cursor is reset to the default on both the success path and the
				// SqlException path.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;    

				objSQlComm.Parameters.Clear();

				DataTable dbresultTable = new DataTable();


                string strSQL = "";

                // There are four query variants. When EnhancedLinkedClientFunction is "No", rows
                // must also have ParentClientID equal to the client. When intFeesJournalID is 0
                // (an unsaved journal), bills must also be under-allocated and the journal's own
                // ID is excluded from receipts too.
                if (EnhancedLinkedClientFunction == "No")
                {
                    if (intFeesJournalID == 0)
                    {
                        // The first half selects positive-gross bills and fees journals of subtype
                        // "Bills Raised". The UNION adds receipts with negative gross. The outer
                        // join supplies this journal's allocation, or NULLs when there is none.
                        strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        // For draft bills, only signed-off bills are offered; fees journal rows
                        // pass regardless of sign-off.
                        if (IsDraftBill)
                            strSQL += "AND (W.SignedOff='Yes' or W.Trantype='Fees Journal') ";

                        strSQL += "AND W.GROSSAMOUNT>0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID = @ParentClientID "
                               + "AND W.ALLOCAMOUNT < W.GROSSAMOUNT AND W.JOURNALID<>@FEESJOURNALID  "
                               + "Union SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE = 'Receipt' AND W.GROSSAMOUNT<0  AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID = @ParentClientID "
                               + "AND W.JOURNALID<>@FEESJOURNALID ORDER BY W.TRANDATE  ";
                    }
                    else
                    {
                        // An existing journal omits the ALLOCAMOUNT < GROSSAMOUNT filter. That
                        // keeps bills this journal has already allocated; FetchAllocGridData later
                        // drops the fully allocated ones.
                        strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                                + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                                + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                                + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                                + "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        if (IsDraftBill)
                            strSQL += "AND (W.SignedOff='Yes' or W.Trantype='Fees Journal') ";

                        strSQL += "AND W.GROSSAMOUNT>0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID = @ParentClientID "
                               + "AND W.JOURNALID<>@FEESJOURNALID  "
                               + "Union SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE = 'Receipt' AND W.GROSSAMOUNT<0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID = @ParentClientID "
                               + "ORDER BY W.TRANDATE  ";
                    }
                }
                else
                {
                    // This branch matches the one above without the ParentClientID condition.
                    if (intFeesJournalID == 0)
                    {
                        strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        if (IsDraftBill)
                            strSQL += "AND (W.SignedOff='Yes' or W.Trantype='Fees Journal') ";

                        strSQL += "AND W.GROSSAMOUNT>0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID "
                               + "AND W.ALLOCAMOUNT < W.GROSSAMOUNT AND W.JOURNALID<>@FEESJOURNALID  "
                               + "Union SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE = 'Receipt' AND W.GROSSAMOUNT<0  AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID "
                               + "AND W.JOURNALID<>@FEESJOURNALID ORDER BY W.TRANDATE  ";
                    }
                    else
                    {
                        strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                                + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                                + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                                + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                                + "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
                        if (IsDraftBill)
                            strSQL += "AND (W.SignedOff='Yes' or W.Trantype='Fees Journal') ";

                        strSQL += "AND W.GROSSAMOUNT>0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.JOURNALID<>@FEESJOURNALID  "
                               + "Union SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, "
                               + "W.GROSSAMOUNT, W.ALLOCAMOUNT, W.VATAMOUNT, A.DISCOUNT, "
                               + "A.AMOUNT AS THISALLOC, A.DOCID AS INVNO,W.CONVERSIONRATE  "
                               + "FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @FEESJOURNALID "
                               + "WHERE W.TRANTYPE = 'Receipt' AND W.GROSSAMOUNT<0 AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID "
                               + "ORDER BY W.TRANDATE  ";
                    }
                }
				
				
					objSQlComm.CommandText = strSQL;
			
					objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
					objSQlComm.Parameters["@CLIENTID"].Value = intClient;
			
					objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
					objSQlComm.Parameters["@JOBID"].Value = intJob;

					objSQlComm.Parameters.Add(new SqlParameter("@FEESJOURNALID", SqlDbType.Int));
					objSQlComm.Parameters["@FEESJOURNALID"].Value = intFeesJournalID;

                    // The parameter is added only in the branch whose SQL references
                    // @ParentClientID.
                    if (EnhancedLinkedClientFunction == "No")
                    {
                        objSQlComm.Parameters.Add(new SqlParameter("@ParentClientID", SqlDbType.Int));
                        objSQlComm.Parameters["@ParentClientID"].Value = intClient;
                    }

					SqlDataReader objSQlReader=null;		

			try
			{
					//READ THE RECORDS
				
					objSQlComm.Connection.Close();
					// Reopening ensures the command's connection is open before reading, whatever
					// state it was left in.
					objSQlComm.Connection.Open();
					

					objSQlReader = objSQlComm.ExecuteReader();
					
					// ID, JOURNALID and INVNO are stored as strings, so consumers convert them
					// with Convert.ToInt32.
					dbresultTable.Columns.Add("ID", Type.GetType("System.String"));
					dbresultTable.Columns.Add("JOURNALID", Type.GetType("System.String"));
					dbresultTable.Columns.Add("DOCNO", Type.GetType("System.String"));
					dbresultTable.Columns.Add("REFNO", Type.GetType("System.String"));
					dbresultTable.Columns.Add("INVNO", Type.GetType("System.String"));
					dbresultTable.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
					dbresultTable.Columns.Add("TRANTYPE", Type.GetType("System.String"));
					dbresultTable.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
					dbresultTable.Columns.Add("GROSSAMOUNT", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("DISCAMOUNT", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("UNALLOCATED", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("DISCOUNT", Type.GetType("System.Double"));  
					dbresultTable.Columns.Add("THISALLOC", Type.GetType("System.Double"));

					dbresultTable.Columns.Add("OLDDISCOUNT", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("OLDTHISALLOC", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
					dbresultTable.Columns.Add("CALCVATAMOUNT", Type.GetType("System.Double"));
                    dbresultTable.Columns.Add("CONVERSIONRATE", Type.GetType("System.Double"));

					while(objSQlReader.Read())
					{
						// Convert.ToDateTime(null) yields DateTime.MinValue, which stays in the
						// row when TRANDATE is NULL.
						DateTime dtTranDate = Convert.ToDateTime(null);

						if(objSQlReader["TRANDATE"].ToString().Length > 0 )
							dtTranDate = Convert.ToDateTime(objSQlReader["TRANDATE"].ToString());

						int intID = 0;
						// A NULL INVNO (no allocation by this journal) becomes "0".
						// FetchAllocGridData tests for that value.
						if(objSQlReader["INVNO"].ToString() != "")
							intID = Convert.ToInt32(objSQlReader["INVNO"].ToString());

						double dblThisAlloc = 0;
						if(objSQlReader["THISALLOC"].ToString() != "")
							dblThisAlloc = Convert.ToDouble(objSQlReader["THISALLOC"].ToString());

						double dblDiscount = 0;
						if(objSQlReader["DISCOUNT"].ToString() != "")
							dblDiscount = Convert.ToDouble(objSQlReader["DISCOUNT"].ToString());

						// UNALLOCATED is left at 0 here; FetchAllocGridData computes it.
						double dblUnAllocated = 0;
						int intJournalId = Convert.ToInt32(objSQlReader["JOURNALID"].ToString());
						// Bills and receipts are always kept. Fees journal rows are kept only when
						// IsFeesJournalDebit reports a debit purpose. That check runs first in the
						// condition, so it issues one extra query and connection for every row
						// read.
						if((IsFeesJournalDebit(intJournalId) && objSQlReader["TRANTYPE"].ToString() == "Fees Journal") 
							|| objSQlReader["TRANTYPE"].ToString() !="Fees Journal")
						{
							// Gross is stored as an absolute value, so negative receipts show
							// positive. OLDDISCOUNT and OLDTHISALLOC start equal to DISCOUNT and
							// THISALLOC so later edits can be compared. CALCVATAMOUNT starts at 0.
							dbresultTable.Rows.Add(new object[] {objSQlReader["ID"].ToString(),
																	objSQlReader["JOURNALID"].ToString(), 
																	objSQlReader["DOCNO"].ToString(), 
																	objSQlReader["REFNO"].ToString(), 
																	intID.ToString(),
																	dtTranDate, 
																	objSQlReader["TRANTYPE"].ToString(),
																	objSQlReader["TRANSUBTYPE"].ToString(),
																	Math.Abs(Convert.ToDouble(objSQlReader["GROSSAMOUNT"].ToString())),
																	Convert.ToDouble(objSQlReader["DISCAMOUNT"].ToString()),
																	Convert.ToDouble(objSQlReader["ALLOCAMOUNT"].ToString()),
																	Math.Abs(dblUnAllocated),
																	dblDiscount,
																	dblThisAlloc, 
																	dblDiscount,
																	dblThisAlloc, 
																	Convert.ToDouble(objSQlReader["VATAMOUNT"].ToString()),
                                                                    0,Convert.ToDouble(objSQlReader["CONVERSIONRATE"].ToString())});
						}
					}
					objSQlReader.Close();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;    

					return dbresultTable;
				
			}
			catch (SqlException err)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;    

				// Failure is reported by returning null, with the message in strErrMsg.
				strErrMsg = err.Message;

				if(objSQlReader != null)
					objSQlReader.Close();
				return null;
			}

		}

		/// <summary>
		/// CHECK IF FEES JOURNAL HAS BEEN ALLOCATED 
		/// </summary>
		public bool IsFeesJournalAdjust()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;    

			bool blnAllocated = false;

			string strSQL ="";

			// strFromPosting chooses whether to look for allocations against this record as a
			// currency adjustment or as a fees journal document. A positive count means something
			// has been allocated to it.
			if(strFromPosting == "Currency Adjustment")
			{
				strSQL = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Currency Adjustment' ";
			}
			else
			{
				strSQL = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Fees Journal' ";
			}


			strSQL += "AND DOCID = @ID ";

			// The shared Connection is opened if closed and left open afterwards.
			if(Connection.State == ConnectionState.Closed)
			{
				Connection.Open();
			}

			SqlCommand objSQlComm=new SqlCommand(strSQL, Connection);

			SqlDataReader objSQlReader = null;

			try
			{
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intID;
				
				objSQlReader =  objSQlComm.ExecuteReader();

				while(objSQlReader.Read())
				{
					if(objSQlReader["CNT"] == DBNull.Value)
					{
					}
					else
					{
						if(int.Parse(objSQlReader["CNT"].ToString()) > 0)
						{
							blnAllocated = true;
							break;
						}
					}
				}

				objSQlReader.Close();
				
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;    

				objSQlComm.Dispose();

				return blnAllocated;
			}
			catch(SqlException err)
			{
				if(objSQlReader != null)
					objSQlReader.Close();
				objSQlComm.Dispose();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;    
				// An error returns false, the same as "not allocated", so ErrorMsg is the only way
				// to tell the two apart.
				ErrorMsg = err.ToString(); 
				return  false;
			}
	
		}

		/// <summary>
		/// CHECK IF RECEIPT ALLOCATIONS EXIST FOR THIS FEES JOURNAL
		/// </summary>
		public bool IsExist()
		{
			SqlCommand objSQlComm = null; 
			SqlDataReader objSQlReader = null;
			bool blnIsExist = false;
			string strSQlCommand = "";

			if(this.Connection.State == ConnectionState.Closed)
			{
				this.Connection.Open();
			}

			// The count covers rows where this journal is the adjusting item and the allocated
			// document is a receipt.
			strSQlCommand = "Select count(*) as CNT from Allocation where AdjID=@AdjID and DocTranType=@DocTranType ";

			try
			{
				objSQlComm = new SqlCommand(strSQlCommand, this.Connection);

				objSQlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
				objSQlComm.Parameters["@AdjID"].Value = intID;
				
				objSQlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
				objSQlComm.Parameters["@DocTranType"].Value = "Receipt";
				
				objSQlReader = objSQlComm.ExecuteReader();

				if(objSQlReader.Read())
				{
					if(Convert.ToInt32(objSQlReader["CNT"]) > 0)
						blnIsExist = true;
					else
						blnIsExist = false;
				}

				objSQlComm.Dispose();
				objSQlReader.Close();
				
				return blnIsExist;
			}
			catch(SqlException )
			{
				objSQlComm.Dispose();
				if(objSQlReader != null)
					objSQlReader.Close();
				return false;
			}
		
		}

		/// <summary>
		/// DELETE FEES JOURNAL ONLY
		/// </summary>
		public bool DeleteFeesJournal()
		{
			SqlCommand objSQlComm = null;

			try
			{
				// Deletes every Journal row with this TranID of type "Fees Journal", inside
				// SQLTran. ALLOCATION and WIP rows are left in place.
				string strSQL = "DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Fees Journal'";
				
				objSQlComm = new SqlCommand(strSQL, Connection);
				objSQlComm.Transaction = SQLTran;
			
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
			
				objSQlComm.Parameters["@TRANID"].Value = TranID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException err)
			{
				ErrorMsg = err.ToString();
				// A failure rolls back the whole caller transaction, not just this delete.
				SQLTran.Rollback();
				return false;
			}
		}
		
		/// <summary>
		/// DELETE FEES JOURNAL CASCADE
		/// </summary>
		public bool DeleteData(int intRecID, int intRecTranID, int intRecClient, int intRecJob, string strDoc)
		{
			SqlCommand objSQlComm = new SqlCommand();
			SqlTransaction objSQlTran = null;
			SqlConnection objSQlCon = null;
						
			// The method works on DelConnection, closed and reopened to a fresh state, with its
			// own transaction independent of SQLTran.
			objSQlCon = DelConnection;
			//connection.open
			if(objSQlCon.State == ConnectionState.Open)
				objSQlCon.Close();
			objSQlCon.Open();
			
			//begin transaction
			objSQlTran = objSQlCon.BeginTransaction();

			objSQlComm.Connection = objSQlCon;
			objSQlComm.Transaction = objSQlTran;

			try
			{	
				if(intRecClient != 0)
				{
					// When a client is given, balances and control amounts are updated while the
					// allocation rows still exist. Then the allocation, journal and WIP rows are
					// deleted in that order.
					UpdateAllocationBalances(objSQlComm, intRecID, intRecClient, intRecJob);
					UpdateAllocatedAmtInControl(objSQlComm, intRecID);
					DeleteAllocation(objSQlComm, intRecID);
					DeleteFeesJournal(objSQlComm, strDoc, intRecTranID);
					DeleteWIP(objSQlComm, intRecID);
				}

				else
				{
					// Without a client, only the allocation and journal rows are removed and WIP
					// is not touched.
					DeleteAllocation(objSQlComm, intRecID);
					DeleteFeesJournal(objSQlComm, strDoc, intRecTranID);
				}

				// The commit runs once every helper returns without throwing. Rollback happens
				// only when a SqlException reaches the catch below.
				objSQlTran.Commit();

				objSQlTran.Dispose();
				objSQlComm.Dispose();
				objSQlCon.Close();
				objSQlCon.Dispose();
				return true;
			}
			catch (SqlException err)
			{
				// The message goes to strErrMsg, and the connection is closed and disposed on this
				// path as well.
				strErrMsg = err.Message;
				objSQlTran.Rollback();
				objSQlTran.Dispose();
				objSQlComm.Dispose();
				objSQlCon.Close();
				objSQlCon.Dispose();
				return false;
			}

		}

		

	}
}
