/*
 * Loads the WIP (work-in-progress) ledger rows that a receipt can be allocated against and copies
 * them into a new DataTable with a fixed column set. FetchClientBasedAllocRecords totals rows per
 * journal, either for one parent client or for a comma list of client IDs that SafeIdList
 * normalises. FetchAllocRecords works per client and job, and left-joins the ALLOCATION rows
 * already held for the receipt. Both reuse a caller-supplied SqlCommand: they clear its
 * parameters, set its text and parameters, open the connection if it is closed, and read every
 * row. On a SqlException the message goes into the shared strErrMsg field and the method returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo 
{
	public partial class Receipt
	{
		/// <summary>
		/// Returns one row per journal, client name, document and rate group, with summed amounts.
		/// A receipt ID of zero lists only journals that still have an unallocated balance. Any
		/// other ID lists every qualifying journal, along with what is already allocated on it.
		/// </summary>
		public DataTable FetchClientBasedAllocRecords(SqlCommand objSQlComm,Int32 intClient,String strClient,Int32 intReceiptID,bool IsDraftBill,bool TransactionThisClient,Int32 intCostID)
		{
			Cursor.Current = Cursors.WaitCursor;
			// The same command object is reused between calls, so parameters left by an earlier
			// query are removed before this query adds its own.
			objSQlComm.Parameters.Clear();
			DataTable dt = new DataTable();
			SqlDataReader dr = null;
			string strSQL = "";
			// Zero means a receipt not yet saved. That branch puts an unallocated-balance test
			// into HAVING, and the edit branch further down leaves it out.
			if(intReceiptID == 0)//New
			{
				// A nonzero cost centre adds the @CostCentreID filter. The parameter is added
				// further down under the same nonzero test.
				if(intCostID != 0)
				{
					// When true, rows are matched on ParentClientID using the single number
					// intClient. Otherwise they are matched on ClientID against the list in
					// strClient.
					if(TransactionThisClient)
					{
						// Unallocated is gross minus allocated. AllocAmount is the constant 0
						// because a new receipt has nothing allocated yet.
						strSQL = "Select W.JournalID,N.Name,W.TRANDATE,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, 0 AS AllocAmount ";
						// SignedOff goes into both the select list and the GROUP BY, because SQL
						// Server rejects a selected column that is neither grouped nor aggregated.
						// The draft filter after HAVING also needs it.
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID  where W.ParentClientID IN( " + intClient.ToString().Trim() + ") AND W.CostCentreID=@CostCentreID group by W.JournalID ,N.Name,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE ";						
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						// AND binds tighter than OR. So a group qualifies either as a raised bill
						// or fees journal whose allocation is below its gross, or as a receipt
						// with negative gross that is not fully allocated. For example, gross 100
						// with 40 allocated passes and shows Unallocated 60. A receipt of -50 with
						// 50 allocated fails, because 50 is not below 50.
						strSQL = strSQL + "HAVING (W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT)) ";
						strSQL = strSQL + "OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
						// For draft bills, this keeps only signed-off or unflagged rows. Fees
						// journals are always kept.
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
					}
					else
					{
						strSQL = "Select W.JournalID,N.Name,W.TRANDATE,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, 0 AS AllocAmount ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						// SafeIdList keeps only the numeric entries. If strClient holds none, the
						// IN list is empty, the server rejects the statement, and the catch below
						// returns null.
						strSQL = strSQL + "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID  where W.ClientID IN( " + SafeIdList(strClient) + ") AND W.CostCentreID=@CostCentreID group by W.JournalID ,N.Name,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "HAVING (W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT)) ";
						strSQL = strSQL + "OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
					}
				}
				else //No CostID
				{
					// These two branches repeat the cost-centre pair without the @CostCentreID
					// condition.
					if(TransactionThisClient)
					{
						strSQL = "Select W.JournalID,N.Name,W.TRANDATE,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, 0 AS AllocAmount ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID  where W.ParentClientID IN( " + intClient.ToString().Trim() + ") group by W.JournalID ,N.Name,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "HAVING (W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT)) ";
						strSQL = strSQL + "OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
					}
					else
					{
						strSQL = "Select W.JournalID,N.Name,W.TRANDATE,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.DISCAMOUNT) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, 0 AS AllocAmount ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID  where W.ClientID IN( " + SafeIdList(strClient) + ") group by W.JournalID ,N.Name,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE ";
						if(IsDraftBill)
							strSQL = strSQL + ",W.SignedOff ";
						strSQL = strSQL + "HAVING (W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(sum(W.ALLOCAMOUNT)) < ABS(Sum(W.GROSSAMOUNT)) ";
						strSQL = strSQL + "OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0) AND Sum(ABS(W.ALLOCAMOUNT)) < Sum(ABS(W.GROSSAMOUNT))) ";
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null  or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
					}
				}
			}			
			else //Edit
			{
				// In edit mode the discount is the summed AllocDisc, and AllocAmount is allocation
				// net of that discount. For example, 100 allocated with a discount of 5 gives 95.
				strSQL = "Select W.JournalID,N.Name,W.TRANDATE,W.DOCNO,W.REFNO,W.TRANTYPE, W.TRANSUBTYPE,Sum(W.AllocDisc) AS DiscAmount, Sum(W.GROSSAMOUNT) as GrossAmount,Sum(W.CONVGROSSAMOUNT) as GrossAmountForeign,(Sum(W.GROSSAMOUNT)-sum(W.ALLOCAMOUNT)) As Unallocated,W.CONVERSIONRATE, (Sum(W.ALLOCAMOUNT)-Sum(W.AllocDisc)) AS AllocAmount ";
				if(IsDraftBill)
					strSQL = strSQL + ",W.SignedOff ";
				// The edit query always filters on the strClient list. It applies no cost-centre
				// filter, whatever TransactionThisClient and intCostID are.
				strSQL = strSQL + "FROM WIP W Inner Join Client C on C.ID=W.ParentClientID Inner join Name N on C.NameID=N.ID  where W.ClientID IN( " + SafeIdList(strClient) + ") group by W.JournalID ,N.Name,W.DOCNO,W.REFNO,W.TRANDATE,W.TRANTYPE, W.TRANSUBTYPE, W.CONVERSIONRATE ";
				if(IsDraftBill)
					strSQL = strSQL + ",W.SignedOff ";
				// There is no allocated-versus-gross comparison here, so journals already fully
				// allocated (including by this receipt) still appear.
				strSQL = strSQL + "HAVING (W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' ";
				strSQL = strSQL + "OR (W.TRANTYPE = 'Receipt' AND Sum(W.GrossAmount) < 0)) ";

				if(IsDraftBill)
					strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";


			}

			// Every branch ends after HAVING, so one ORDER BY (by date, then journal) serves them
			// all.
			strSQL = strSQL + "Order By W.TranDate,W.JournalID ";

			objSQlComm.CommandText = strSQL;

			// Added whenever intCostID is nonzero, which matches the new-receipt queries that
			// reference @CostCentreID.
			if(intCostID != 0)
			{
				objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
				objSQlComm.Parameters["@CostCentreID"].Value = intCostID;
			}

			objSQlComm.Parameters.Add(new SqlParameter("@ParentCLIENTID", System.Data.SqlDbType.Int));
			objSQlComm.Parameters["@ParentCLIENTID"].Value = intClient;			

			try
			{
				// The connection is opened only when it is closed, and it is never closed here. It
				// stays open for the caller's next use of the command.
				if(objSQlComm.Connection.State == ConnectionState.Closed)
				{
					objSQlComm.Connection.Open();
				}

				dr = objSQlComm.ExecuteReader();

				// The column order here must match the value order in Rows.Add below, because rows
				// are added positionally.
				dt.Columns.Add("JOURNALID", System.Type.GetType("System.String"));
				dt.Columns.Add("TRANDATE", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("CLIENT",System.Type.GetType("System.String"));
				dt.Columns.Add("DOCNO", System.Type.GetType("System.String"));
				dt.Columns.Add("REFNO", System.Type.GetType("System.String"));
				dt.Columns.Add("INVNO", System.Type.GetType("System.String"));
				dt.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
				dt.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
				dt.Columns.Add("CONVERSIONRATE", System.Type.GetType("System.Double"));
				dt.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("GROSSAMOUNTFOREIGN", System.Type.GetType("System.Double"));
				dt.Columns.Add("ALLOCAMOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("UNALLOCATED", System.Type.GetType("System.Double"));
				dt.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("THISALLOC", System.Type.GetType("System.Double"));
				
				// Convert.ToDateTime with a null string yields DateTime.MinValue. That value
				// stands in when TRANDATE is DBNull, since DBNull.ToString() is empty.
				DateTime GridDate = Convert.ToDateTime(null);
				Double GridThisAllocation, GridDiscount;
				Int32 GridJournalID;
				Double GridUnallocated;
				String GridClientName;


				while(dr.Read())
				{
					// Reset for each row, so that a row without a date does not inherit the
					// previous row's date.
					GridDate = Convert.ToDateTime(null);
					if(dr["TRANDATE"].ToString().Length > 0)
					{
						GridDate = Convert.ToDateTime(dr["TRANDATE"].ToString());
					}							
					GridThisAllocation = 0;
					// The query's AllocAmount alias feeds the THISALLOC column: 0 for new
					// receipts, or the net allocation when editing.
					if(dr["AllocAmount"].ToString() != "")
					{
						GridThisAllocation = SetDoubleValue(dr["AllocAmount"].ToString());
					}		
					GridDiscount = 0;
					if(dr["DiscAmount"].ToString() != "")
					{
						GridDiscount = SetDoubleValue(dr["DiscAmount"].ToString());
					}					
					GridJournalID = 0;
					// The journal number is parsed here and written into the INVNO column.
					if(dr["JournalID"].ToString() != "")
					{
						GridJournalID = SetIntegerValue(dr["JournalID"].ToString());
					}
					GridUnallocated = 0;
					if(dr["Unallocated"].ToString() != "")
					{
						GridUnallocated = SetDoubleValue(dr["Unallocated"].ToString());
					}
					GridClientName = "";
					if(dr["Name"].ToString()!="")
					{
						GridClientName = dr["Name"].ToString().Trim();
					}
					// SqlDataReader name lookup falls back to ignoring case. GROSSAMOUNT,
					// GROSSAMOUNTFOREIGN and ALLOCAMOUNT therefore read the aliases GrossAmount,
					// GrossAmountForeign and AllocAmount. As a result, ALLOCAMOUNT carries the
					// same AllocAmount value as THISALLOC.
					dt.Rows.Add(new object[]{dr["JOURNALID"].ToString(),GridDate,GridClientName,dr["DOCNO"].ToString(),dr["REFNO"].ToString(),GridJournalID.ToString(),dr["TRANTYPE"].ToString(),dr["TRANSUBTYPE"].ToString(),
												 SetDoubleValue(dr["CONVERSIONRATE"].ToString()), SetDoubleValue(dr["GROSSAMOUNT"].ToString()), SetDoubleValue(dr["GROSSAMOUNTFOREIGN"].ToString()),
												 SetDoubleValue(dr["ALLOCAMOUNT"].ToString()),GridUnallocated,GridDiscount,GridThisAllocation
							});
				}				
				// The reader must be closed before the same connection can run another command.
				dr.Close();
				Cursor.Current = Cursors.Default;
				return dt;
			}
			catch(SqlException objErr)
			{
				Cursor.Current = Cursors.Default;
				// Only SqlException is caught here. The caller gets null and reads the reason from
				// strErrMsg, and other exception types propagate.
				strErrMsg = objErr.Message;
				if(dr != null)
					dr.Close();
				return null;
			}
		}

		/// <summary>
		/// Splits on commas and keeps each part that parses as an Int32, rewritten in canonical
		/// form. For example, " 12, x,007 " becomes "12,7". Null or no numeric parts gives an empty
		/// string, so only digits, an optional sign and commas reach the SQL text.
		/// </summary>
		private static string SafeIdList(string strList)
		{
			if(strList == null)
				return "";
			List<string> ids = new List<string>();
			foreach(string part in strList.Split(','))
			{
				int id;
				if(Int32.TryParse(part.Trim(), out id))
					ids.Add(id.ToString());
			}
			return String.Join(",", ids);
		}

		/// <summary>
		/// Lists WIP rows for one client and job that a receipt or refund can be allocated against.
		/// Each row carries any existing allocation for intReceiptID taken from ALLOCATION, and a
		/// receipt ID of zero marks a new receipt.
		/// </summary>
		public DataTable FetchAllocRecords(SqlCommand objSQlComm,Int32 intClient,Int32 intJob,Int32 intReceiptID,Boolean Negative,bool IsDraftBill)
		{
			Cursor.Current = Cursors.WaitCursor;
			objSQlComm.Parameters.Clear();
			DataTable dt = new DataTable();
			SqlDataReader dr = null;
			string strSQL = "";
			// The value "No" adds a W.ParentClientID = @ParentClientID condition to all four
			// queries. Any other value takes the second set, which has the same queries without
			// that condition.
			if(EnhancedLinkedClientFunction =="No")
			{
				// For refunds the receipt is the allocation's DOCID and the WIP row is its ADJID,
				// so the join and INVNO use A.ADJID. Credit notes and receipts with positive gross
				// are eligible.
				if(Negative)// For Refunds
				{
					if(intReceiptID == 0)
					{
						// A new refund lists only rows with a balance left, since the strict <
						// drops rows that are fully allocated.
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.ADJID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.ADJID AND A.DOCID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID WHERE ((W.TRANTYPE IN('Bill','Fees Journal','Sales Credit Note') " +
							"AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT)";
						// The draft filter sits inside the bill group, so it does not restrict the
						// receipt rows.
						if(IsDraftBill)
							strSQL = strSQL + " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal')";
						strSQL = strSQL + ") OR (W.TRANTYPE='Receipt' AND W.GrossAmount>0 AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT))) AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID=@ParentClientID ORDER BY W.TRANDATE ";
					}
					else
					{
						// Editing drops the balance test on bills and uses <= on receipts, so
						// fully allocated rows stay listed. @JOURNALID holds the receipt's own ID,
						// which keeps the refund out of its own list.
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.ADJID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.ADJID AND A.DOCID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID WHERE ((W.TRANTYPE IN ('Bill','Fees Journal','Sales Credit Note') " +
							"AND W.TRANSUBTYPE = 'Bills Raised' ";
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal')";
						strSQL = strSQL + ") OR  " +
							"(W.TRANTYPE='Receipt' AND W.GrossAmount>0 AND W.JOURNALID<>@JOURNALID " +
							"AND ABS(W.ALLOCAMOUNT) <= ABS(W.GROSSAMOUNT)))  AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID=@ParentClientID ORDER BY W.TRANDATE ";
					}

				}
				else //For Invoices
				{
					// For invoices the direction is reversed: the WIP journal is the allocation's
					// DOCID and the receipt is its ADJID, and only receipts with negative gross
					// qualify.
					if(intReceiptID == 0)
					{
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID " +
							"WHERE ((W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT)";
						if(IsDraftBill)
							strSQL = strSQL + " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
						strSQL = strSQL + ") OR " + 
							" (W.TRANTYPE='Receipt' AND W.GrossAmount<0 AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT) )) AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID=@ParentClientID  ORDER BY W.TRANDATE ";
					}
					else
					{
						// The edit query leaves its outer parenthesis open, and one of the two
						// appends below closes it.
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID " +
							"WHERE ((W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised') OR (W.TRANTYPE='Receipt' AND W.GrossAmount<0 AND ABS(W.ALLOCAMOUNT) <= ABS(W.GROSSAMOUNT))";
						// With a draft bill, the parenthesis closes before the SignedOff test.
						// That test then applies to both bill and receipt rows, unlike the other
						// branches, where it sits inside the bill group.
						if(IsDraftBill)
							strSQL = strSQL + ") AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
						if(!IsDraftBill)
							strSQL = strSQL + " )  ";
						// JOURNALID<>@RECEIPTID keeps the receipt being edited out of its own
						// allocation list.
						strSQL = strSQL + " AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.ParentClientID=@ParentClientID AND W.JOURNALID<>@RECEIPTID  ORDER BY W.TRANDATE ";
					}
				}
			}
			else
			{
				// These four queries match the branch above without the ParentClientID condition.
				if(Negative)// For Refunds
				{
					if(intReceiptID == 0)
					{
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.ADJID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.ADJID AND A.DOCID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID WHERE ((W.TRANTYPE IN('Bill','Fees Journal','Sales Credit Note') " +
							"AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT)";
						if(IsDraftBill)
							strSQL = strSQL + " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal')";
						strSQL = strSQL + ") OR (W.TRANTYPE='Receipt' AND W.GrossAmount>0 AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT))) AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID ORDER BY W.TRANDATE ";
					}
					else
					{
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.ADJID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.ADJID AND A.DOCID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID WHERE ((W.TRANTYPE IN ('Bill','Fees Journal','Sales Credit Note') " +
							"AND W.TRANSUBTYPE = 'Bills Raised' ";
						if(IsDraftBill)
							strSQL = strSQL + "AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal')";
						strSQL = strSQL + ") OR  " +
							"(W.TRANTYPE='Receipt' AND W.GrossAmount>0 AND W.JOURNALID<>@JOURNALID " +
							"AND ABS(W.ALLOCAMOUNT) <= ABS(W.GROSSAMOUNT)))  AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID ORDER BY W.TRANDATE ";
					}

				}
				else //For Invoices
				{
					if(intReceiptID == 0)
					{
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID " +
							"WHERE ((W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT)";
						if(IsDraftBill)
							strSQL = strSQL + " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
						strSQL = strSQL + ") OR  (W.TRANTYPE='Receipt' AND W.GrossAmount<0 AND ABS(W.ALLOCAMOUNT) < ABS(W.GROSSAMOUNT) )) AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID ORDER BY W.TRANDATE ";
						
						
						
					}
					else
					{
						strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT,W.CONVERSIONRATE, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  " + 
							" FROM  WIP W LEFT OUTER  JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID AND A.CLIENTID = @CLIENTID  AND A.JOBID = @JOBID " +
							"WHERE ((W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised') OR (W.TRANTYPE='Receipt' AND W.GrossAmount<0 AND ABS(W.ALLOCAMOUNT) <= ABS(W.GROSSAMOUNT))";
						if(IsDraftBill)
							strSQL = strSQL + ") AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
						if(!IsDraftBill)
							strSQL = strSQL + " )  ";
						strSQL = strSQL + " AND W.CLIENTID = @CLIENTID AND W.JOBID = @JOBID AND W.JOURNALID<>@RECEIPTID  ORDER BY W.TRANDATE ";
					}
				}
			}
			objSQlComm.CommandText = strSQL;


			// All queries use @CLIENTID, @JOBID and @RECEIPTID. The left join uses them to pick
			// only this receipt's allocation rows for the client and job.
			objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
			objSQlComm.Parameters["@CLIENTID"].Value = intClient;

			objSQlComm.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
			objSQlComm.Parameters["@JOBID"].Value = intJob;

			objSQlComm.Parameters.Add(new SqlParameter("@RECEIPTID", System.Data.SqlDbType.Int));
			objSQlComm.Parameters["@RECEIPTID"].Value = intReceiptID;
			
			// @ParentClientID is taken from the intComboClientID field, not from the arguments. It
			// is added only for the query set that references it.
			if(EnhancedLinkedClientFunction == "No")
			{
				objSQlComm.Parameters.Add(new SqlParameter("@ParentClientID", System.Data.SqlDbType.Int));
				objSQlComm.Parameters["@ParentClientID"].Value = intComboClientID;
			}
			// @JOURNALID carries the same value as @RECEIPTID, under the name the refund edit
			// queries use.
			objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", System.Data.SqlDbType.Int));
			objSQlComm.Parameters["@JOURNALID"].Value = intReceiptID;
			try
			{
				if(objSQlComm.Connection.State == ConnectionState.Closed)
				{
					objSQlComm.Connection.Open();
				}

				dr = objSQlComm.ExecuteReader();
				// The column order must match the positional values in Rows.Add below.
				dt.Columns.Add("CLIENTID", System.Type.GetType("System.Int32"));
				dt.Columns.Add("JOBID", System.Type.GetType("System.Int32"));
				dt.Columns.Add("ID", System.Type.GetType("System.String"));
				dt.Columns.Add("JOURNALID", System.Type.GetType("System.String"));
				dt.Columns.Add("DOCNO", System.Type.GetType("System.String"));
				dt.Columns.Add("REFNO", System.Type.GetType("System.String"));
				dt.Columns.Add("INVNO", System.Type.GetType("System.String"));
				dt.Columns.Add("TRANDATE", System.Type.GetType("System.DateTime"));
				dt.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
				dt.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
				dt.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("DISCAMOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("ALLOCAMOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("UNALLOCATED", System.Type.GetType("System.Double"));
				dt.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("THISALLOC", System.Type.GetType("System.Double"));
				dt.Columns.Add("OLDDISCOUNT", System.Type.GetType("System.Double"));
				dt.Columns.Add("OLDTHISALLOC", System.Type.GetType("System.Double"));
				dt.Columns.Add("CONVERSIONRATE", System.Type.GetType("System.Double"));
				
				DateTime GridDate = Convert.ToDateTime(null);
				Int32 GridInvNumber;
				Double GridThisAllocation, GridDiscount, GridUnallocated;
				while(dr.Read())
				{
					GridDate = Convert.ToDateTime(null);
					if(dr["TRANDATE"].ToString().Length > 0)
					{
						GridDate = Convert.ToDateTime(dr["TRANDATE"].ToString());
					}					
					GridInvNumber = 0;
					// INVNO, THISALLOC and DISCOUNT come from the left-joined ALLOCATION row and
					// are DBNull when no allocation exists. The empty-string checks then leave
					// each one at 0.
					if(dr["INVNO"].ToString() != "")
					{
						GridInvNumber = SetIntegerValue(dr["INVNO"].ToString());
					}
					GridThisAllocation = 0;
					if(dr["THISALLOC"].ToString() != "")
					{
						GridThisAllocation = SetDoubleValue(dr["THISALLOC"].ToString());
					}		
					GridDiscount = 0;
					if(dr["DISCOUNT"].ToString() != "")
					{
						GridDiscount = SetDoubleValue(dr["DISCOUNT"].ToString());
					}		
					// UNALLOCATED is always 0 in this method. It is never derived from gross and
					// allocated amounts.
					GridUnallocated = 0;
					// CLIENTID and JOBID are filled from the arguments, not from the query.
					// OLDDISCOUNT and OLDTHISALLOC receive the same DISCOUNT and THISALLOC values,
					// so each row keeps a copy of the allocation as loaded.
					dt.Rows.Add(new object[]{intClient,intJob,dr["ID"].ToString(),dr["JOURNALID"].ToString(),dr["DOCNO"].ToString(),dr["REFNO"].ToString(),
												 GridInvNumber.ToString(),GridDate,dr["TRANTYPE"].ToString(),dr["TRANSUBTYPE"].ToString(),
												 SetDoubleValue(dr["GROSSAMOUNT"].ToString()), SetDoubleValue(dr["DISCAMOUNT"].ToString()),
												 SetDoubleValue(dr["ALLOCAMOUNT"].ToString()),GridUnallocated,GridDiscount,GridThisAllocation,GridDiscount, GridThisAllocation, SetDoubleValue(dr["CONVERSIONRATE"].ToString())
							});
				}				
				dr.Close();
				Cursor.Current = Cursors.Default;
				return dt;
			}
			catch(SqlException objErr)
			{
				Cursor.Current = Cursors.Default;
				// As in the method above, the caller receives null and the SqlException message is
				// left in strErrMsg.
				strErrMsg = objErr.Message;
				if(dr != null)
					dr.Close();
				return null;
			}
		}
	}
}
