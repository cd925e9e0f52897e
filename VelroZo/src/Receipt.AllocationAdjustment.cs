/*
 * Allocates a receipt's amounts across a job's WIP rows and records the result in allocation,
 * journal and cost-centre control data. Each AdjustAllocationGrid variant works in two passes. The
 * first pairs WIP rows in dblJobDataTable with unallocated receipt rows into a result table. The
 * second writes each result row to the database through the shared SqlCommand. The
 * AdjustControlRecords and AdjustHeaderControlRecords overloads add gross, discount and allocation
 * per cost centre into tblCostCentreControl, and UpdateReceiptAllocatedAmtInControl spreads a
 * master allocation total over the matching control journal rows.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Data;

namespace VelroZo
{
	/// <summary>
	/// Summary description for Receipt.
	/// </summary>
	public partial class Receipt
	{
		/// <summary>
		/// Works like a merge of two queues: WIP rows with a positive BALANCE are paired in order
		/// with receipts whose BALANCEAMOUNT is not negative, each pairing takes the smaller of the
		/// two balances, and every pairing becomes one result row. WIP rows whose BALANCE is not
		/// positive go straight to the result with their THISALLOC against intID. Example: WIP
		/// balances 100 and 50 and one receipt of 120 give 100 to the first row, then 20 to the
		/// second, which keeps 30.
		/// </summary>
		public void AdjustAllocationGrid(int intJob)
		{
			// September 18 2018
			// To Replace AdjustAllocationGrid1 - added a flag to succesfully diffe
			// negative receipts from positive receipts with a debit balance
			bool IsNegReceipt = false;

			// The result table's column order must match the positional Rows.Add calls below:
			// DOCID, ADJID, ALLOCATION, DISCOUNT, OLDALLOCATION, OLDDISCOUNT, WIPID, TRANTYPE,
			// TRANDATE.
			DataTable tblResult = new DataTable();
			tblResult = GetResultTable();
	
			try
			{
				// One command object on the shared Connection is reused by every query and write
				// in this method; its text is replaced by each helper before it runs.
				SqlCommand objSQLComm = new SqlCommand(" ",Connection);

				// A null job table means nothing is loaded, so nothing is allocated or totalled.
				if(dblJobDataTable == null)
				{
					return;
				}
				// An empty job table still needs the job header's gross added to the cost-centre
				// totals, so only that step runs.
				if(dblJobDataTable.Rows.Count==0)
				{
					AdjustHeaderControlRecords(intJob);
					return;
				}
			
				DataTable tblReceipts = new DataTable();
				// Client and job are read from the first row only; every later step treats all
				// rows as belonging to that one client and job.
				int	intJobClientID		  = SetIntegerValue(dblJobDataTable.Rows[0]["CLIENTID"]);
				int	intJobID			  = SetIntegerValue(dblJobDataTable.Rows[0]["JOBID"]);
			
				//-------------------------Add a new column 'BALANCE' to DataTable dblJobDataTable--------------------
				dblJobDataTable.Columns.Add("BALANCE", System.Type.GetType("System.Double"));
			
				//---The 'Balance' column will have the same value as 'THISALLOC' column
				foreach(DataRow row in dblJobDataTable.Rows)
				{
					// BALANCE starts as a working copy of THISALLOC that the matching loop draws
					// down. The column is added to the shared table itself, so a second call on
					// the same loaded table fails because the column name already exists.
					row["BALANCE"] = row["THISALLOC"];
				}
			
				//--------------------Get unallocated receipts for the job and remaining clients----------------------
				tblReceipts = FetchUnallocatedReceipts(objSQLComm,intJobClientID,intParentClientID,intJobID);

				// The sign of the job header amount chooses negative-receipt mode, which swaps the
				// document and adjustment ids and negates matched amounts; a header amount of zero
				// counts as positive.
				if (GetHeaderAmount(intJobClientID, intJobID) >= 0)
					IsNegReceipt = false;
				else
					IsNegReceipt = true;

				int i=0,j=0;
				double dblAmountToAlocate=1,dblDiscount=0,dblOldAlloc=0,dblOldDisc=0,dblParentThisAlloc=0; 
				int intDocID=0,intAdjID=0,intDataID=0;
				string strTranType="";
				DateTime dteTranDate;
			
				double dblThisAllocRemaining = 0;

				//-----Loop through all the WIP records of the JOB----------
				foreach (DataRow dr in dblJobDataTable.Rows)
				{
					// dblThisAllocRemaining starts as the sum of all non-null THISALLOC values and
					// falls as pairings are recorded; once it reaches exactly zero, the outer loop
					// stops matching.
					if(dr["THISALLOC"]!=System.DBNull.Value)
					{
						dblThisAllocRemaining+=SetDoubleValue(dr["THISALLOC"].ToString());
					}
				}
				

				// intPrevJobID starts at -1 so the first AdjustControlRecords call in the write
				// pass sees a new job and adds the header gross once.
				int intPrevJobID = -1;
				j = 0;
				while (i<dblJobDataTable.Rows.Count)	
				{
					if (SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) > 0)
					{
						// Leaving here ends the whole loop, so any WIP rows not yet reached get no
						// result row at all.
						if (dblThisAllocRemaining == 0)
						{
							break;
						}
						// When receipts are used up or the current one is negative, this WIP row
						// is skipped without a result row; j is not reset, so receipts are
						// consumed in order across all WIP rows.
						if (j >= tblReceipts.Rows.Count || SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) < 0)
						{
							i++;
							continue;
						}
						while (j < tblReceipts.Rows.Count && SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) >= 0)
						{
							// The full-allocation branch advances i, so i can run past the last
							// WIP row while receipt balance remains.
							if(i >= dblJobDataTable.Rows.Count)
							{
								break;
							}

							// Full-allocation case: the WIP balance fits in what is left of the
							// receipt, so the WIP row reaches zero and i advances, while j stays
							// on the same receipt for the next row.
							if (SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) <= SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]))
							{
								dblAmountToAlocate = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]);
								dblJobDataTable.Rows[i]["BALANCE"] = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) - dblAmountToAlocate;
								tblReceipts.Rows[j]["BALANCEAMOUNT"] = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) - dblAmountToAlocate;
							
								// In negative-receipt mode the receipt journal becomes the
								// document and the WIP journal the adjustment, and the recorded
								// amount is negated.
								if (IsNegReceipt)  // Negative receipt
								{
									intDocID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
									intAdjID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
									dblAmountToAlocate = -1 * dblAmountToAlocate;
								}
								else
								{
									intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
									intAdjID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
									dblAmountToAlocate = 1 * dblAmountToAlocate;
								}

								dblDiscount = SetDoubleValue(dblJobDataTable.Rows[i]["DISCOUNT"]);
								dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
								dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
								intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
								strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();
								dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);
							
								// A WIP row reached inside this loop with a BALANCE of zero gives
								// a zero amount; leaving before i++ and before the row is added
								// lets the outer loop's else branch record it with its THISALLOC
								// instead.
								if (dblAmountToAlocate == 0)
								{
									break;
								}
								i++;
							}
							else
							{
								// Partial case: the receipt balance is smaller than the WIP
								// balance, so the whole receipt is used, the WIP row keeps the
								// rest and j moves to the next receipt. Discount is set to 0 here
								// and the ids are not swapped for negative receipts.
								dblAmountToAlocate = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]);
								dblJobDataTable.Rows[i]["BALANCE"] = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) - dblAmountToAlocate;
								tblReceipts.Rows[j]["BALANCEAMOUNT"] = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) - dblAmountToAlocate;
							
								intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
								intAdjID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
							
								dblDiscount = 0;
								dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
								dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
								intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
								strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();
								dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);

								j++;
							}
						
							// Each pairing, whether full or partial, adds exactly one result row,
							// so a WIP row split over two receipts appears twice.
							tblResult.Rows.Add(intDocID,intAdjID,dblAmountToAlocate,dblDiscount,dblOldAlloc,dblOldDisc,intDataID,strTranType,dteTranDate);

							dblThisAllocRemaining -= dblAmountToAlocate;

							// This holds only after the partial branch has used up the last
							// receipt; i is advanced past the part-paid WIP row before leaving.
							if (tblReceipts.Rows.Count - 1 < j)
							{
								i++;
								break;
							}

							// A receipt drained exactly by the full branch ends the inner loop;
							// the outer loop then tests the next WIP row again against the same j.
							if (SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) == 0)
								break;
						}
					}
					else
					{
						// Rows with no positive balance keep their existing THISALLOC and are tied
						// to this receipt's own id, intID, as document or adjustment depending on
						// the mode.
						dblParentThisAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["THISALLOC"]);
						if (IsNegReceipt) // Negative receipt
						{
							intDocID = intID;
							intAdjID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
						}
						else
						{
							intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
							intAdjID = intID;
						}

						dblDiscount = SetDoubleValue(dblJobDataTable.Rows[i]["DISCOUNT"]);
						dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
						dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
						intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
						strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();
						dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);
						i++;

						tblResult.Rows.Add(intDocID,intAdjID,dblParentThisAlloc,dblDiscount,dblOldAlloc,dblOldDisc,intDataID,strTranType,dteTranDate);
					}
				} //------End of while i<dblJobDataTable.Rows----

				// Second pass: every result row is written in the order the first pass produced.
				int intNewJobID=0,intOldJobID=0;
				foreach (DataRow row in tblResult.Rows)
				{
					intDocID		=	SetIntegerValue(row["DOCID"].ToString());
					intAdjID		=	SetIntegerValue(row["ADJID"].ToString());
					dblAmountToAlocate =	SetDoubleValue(row["ALLOCATION"].ToString());
					dblDiscount	=	SetDoubleValue(row["DISCOUNT"].ToString());
					dblOldAlloc		=	SetDoubleValue(row["OLDALLOCATION"].ToString());
					dblOldDisc =	SetDoubleValue(row["OLDDISCOUNT"].ToString());
					intDataID		=	SetIntegerValue(row["WIPID"].ToString());
					strTranType		=	row["TRANTYPE"].ToString();
					dteTranDate = Convert.ToDateTime(row["TRANDATE"].ToString());

      
					// Called with zero discount and allocation, so only the job header gross
					// reaches the cost-centre totals, and only on the first row, because
					// intPrevJobID equals the job id from then on.
					AdjustControlRecords(0.00, 0.00, intJobClientID, intJobID, intPrevJobID);
					intPrevJobID = intJobID;

					// Requires the preceding
					if (EnhancedLinkedClientFunction == "Yes")
					{
						// Old journal amounts are only touched when the allocation or the discount
						// differs from what was stored before.
						if (dblAmountToAlocate!=dblOldAlloc || dblDiscount!=dblOldDisc)
						{
							// 170611 - if we receipt zero on a bill, but change the discount, previously we would have
							// reverted back to the previous allocation and just updated the discount
							// here we need to check whether we are going back to zero because of no receipt PLUS discount
							//of no receipt and reversing it back to zero
							if (dblAmountToAlocate == 0)
							{
								UpdateJournalAllocAmount(objSQLComm,dblOldAlloc,dblOldDisc,intDocID,strTranType.Trim());
								if(IsNegReceipt) UpdateJournalAllocAmount(objSQLComm,intAdjID,"");
							}
							else
							//else we revert back to the previous allocation and discount before we reallocate to the new allocation and discount
							{
								UpdateJournalAllocAmount(objSQLComm,dblOldAlloc,dblOldDisc,intDocID,strTranType.Trim());
								if(IsNegReceipt) UpdateJournalAllocAmount(objSQLComm,dblOldAlloc,dblOldDisc,intAdjID,"");
							}
						}
					}

					// Existing allocation rows for this document and receipt are removed first, so
					// the insert below replaces them rather than adding a second copy.
					DeleteFromAllocation(objSQLComm,intDocID,intID,intJobClientID,intJobID);
				
					if (IsNegReceipt)
					{
						// Matched rows of a negative receipt were negated in the first pass, so
						// negating again here passes the positive amount that was paired.
						InsertToNegativeReceiptAllocation(objSQLComm,intDocID,intAdjID,strTranType,dteTranDate,-1*dblAmountToAlocate,dblDiscount,intJobClientID,intJobID);
					}
					else
					{
						InsertToAllocation(objSQLComm,intDocID,strTranType,dteTranDate,1*dblAmountToAlocate,dblDiscount,intJobClientID,intJobID);
					}
				}//------end of for each row in tblResult------

				tblResult.Dispose();
				tblReceipts.Dispose();

				//-------Get the discount total---------------
				double dblDiscountTotal;
				// The discount total and the closing control update run once after all rows; the
				// control update receives intDocID as the loops left it, the last document id
				// assigned.
				dblDiscountTotal =GetDiscountTotal();

				//---This function updates the Discount Amount in WIP table
				if (dblDiscountTotal>0)
				{
					UpdateWIPDiscAmount(objSQLComm,dblDiscountTotal,intID,intJobClientID,intJobID);
				}

				//------Update the ReceiptedAmt field in the Control record-----
				UpdateReceiptAllocatedAmtInControl(objSQLComm,intDocID);
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
				throw;
			}
		}

		/// <summary>
		/// Returns true only when a Bill row with this WIP id has a negative GrossAmount; with
		/// several rows the last one read decides, and with none the result is false. On
		/// SqlException it records ErrorMsg, disposes the caller's command and returns false; other
		/// exceptions reach the caller.
		/// </summary>
		private bool IsNegativeBill(SqlCommand objSQlComm, int intID)

		{
			objSQlComm.Parameters.Clear();
			
			try
			{
				// The connection is closed if open and then opened again, so the reader always
				// runs on a freshly opened connection.
				if(objSQlComm.Connection.State==ConnectionState.Open)
				{
					objSQlComm.Connection.Close();
				}
				
				objSQlComm.Connection.Open();

				bool IsNegativeBill = false;

				string strSelect = "Select GrossAmount from WIP where TRANTYPE='Bill' AND ID = @ID ";


				objSQlComm.CommandText = strSelect;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intID;

				SqlDataReader objSQLReader=null;
				objSQLReader= objSQlComm.ExecuteReader();

				while(objSQLReader.Read())
				{
					if (SetDoubleValue(objSQLReader["GrossAmount"].ToString().Trim())<0)	IsNegativeBill=true;
					else IsNegativeBill=false;
				}
				objSQLReader.Close();

				return(IsNegativeBill);
			}
			catch(SqlException sqle)
			{
				ErrorMsg = sqle.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Same test as IsNegativeBill for a Receipt row, but the connection is used in whatever
		/// state it is in, so the caller must have it open.
		/// </summary>
		private bool IsNegativeReceipt(SqlCommand objSQlComm, int intID)

		{
			objSQlComm.Parameters.Clear();
			
			try
			{
				bool IsNegativeReceipt = false;

				string strSelect = "Select GrossAmount from WIP where TRANTYPE='Receipt' AND ID = @ID ";

				objSQlComm.CommandText = strSelect;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intID;

				SqlDataReader objSQLReader=null;
				objSQLReader= objSQlComm.ExecuteReader();

				while(objSQLReader.Read())
				{
					if (SetDoubleValue(objSQLReader["GrossAmount"].ToString().Trim())<0)	IsNegativeReceipt=true;
					else IsNegativeReceipt=false;
				}
				objSQLReader.Close();

				return(IsNegativeReceipt);
			}
			catch(SqlException sqle)
			{
				ErrorMsg = sqle.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Same two-pass pairing as AdjustAllocationGrid, but the writes run under SaveTran, the
		/// receipt scan restarts at the first receipt for each WIP row, and the write pass tells
		/// invoice rows from credit-note rows by whether ADJID equals intID.
		/// </summary>
		public void AdjustAllocationGrid1(int intJob)
		{
			// September 18 2018
			// To Replace AdjustAllocationGrid - no changes
			bool IsNegReceipt = false;

			DataTable tblResult = new DataTable();
			tblResult=GetResultTable();
	
			try
			{
				SqlCommand objSQLComm = new SqlCommand(" ",Connection);
				// Binding the command to SaveTran makes every query and write below part of that
				// transaction.
				objSQLComm.Transaction = SaveTran;

				if(dblJobDataTable == null)
				{
					return;
				}
				if(dblJobDataTable.Rows.Count==0)
				{
					AdjustHeaderControlRecords(intJob);
					return;
				}
			
				DataTable tblReceipts = new DataTable();
				int	intJobClientID		  = SetIntegerValue(dblJobDataTable.Rows[0]["CLIENTID"]);
				int	intJobID			  = SetIntegerValue(dblJobDataTable.Rows[0]["JOBID"]);
			
				//-------------------------Add a new column 'BALANCE' to DataTable dblJobDataTable--------------------
				dblJobDataTable.Columns.Add("BALANCE",System.Type.GetType("System.Double"));
			
				//---The 'Balance' column will have the same value as 'THISALLOC' column
				foreach(DataRow row in dblJobDataTable.Rows)
				{
					row["BALANCE"] = row["THISALLOC"];
				}
			
				//--------------------Get unallocated receipts for the job and remaining clients----------------------
				tblReceipts = FetchUnallocatedReceipts(objSQLComm,intJobClientID,intParentClientID,intJobID);

				// Quick check to see if it is a negative receipt!
				int j=0;

				// Negative-receipt mode here only swaps document and adjustment ids in the
				// full-allocation branch; amounts keep their sign.
				if (GetHeaderAmount(intJobClientID, intJobID) >= 0)
					IsNegReceipt = false;
				else
					IsNegReceipt = true;


				int i=0,x=0;
				double dblAmountToAlocate=1,dblDiscount=0,dblOldAlloc=0,dblOldDisc=0,dblParentThisAlloc=0; 
				int intDocID=0,intAdjID=0,intDataID=0;
				string strTranType="";
				DateTime dteTranDate;

				// Starts at -1 so the first control update in the write pass adds the job header
				// gross.
				int intPrevJobID = -1;					
			
				//-----Loop through all the WIP records of the JOB----------
				while (i<dblJobDataTable.Rows.Count)	
				{
					if (SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) > 0)
					{
						// j is reset for every WIP row, so receipts already drained to zero are
						// passed over again.
						j=0;
						// Only the first receipt is tested: if there are none, or the first one is
						// negative, this WIP row is skipped without a result row.
						if (tblReceipts.Rows.Count == 0 || SetDoubleValue(tblReceipts.Rows[0]["BALANCEAMOUNT"]) < 0)
						{
							i++;
							continue;
						}
						//---Loop through all the receipts----
						while (j < tblReceipts.Rows.Count && SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) >= 0)
						{
							// intStartRow records where this inner pass began, so the exits below
							// can tell whether i moved and force progress when it did not.
							int intStartRow = i;
							
							if(i >= dblJobDataTable.Rows.Count)
							{
								break;
							}
							//-----If WIPBALANCE<= RECEIPTBAL, allocate the full amount------
							if (SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) <= SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]))
							{
								dblAmountToAlocate = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]);
								dblJobDataTable.Rows[i]["BALANCE"] = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) - dblAmountToAlocate;
								tblReceipts.Rows[j]["BALANCEAMOUNT"] = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) - dblAmountToAlocate;

								if (IsNegReceipt)  // Negative receipt
								{
									intDocID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
									intAdjID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
								}
								else
								{
									intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
									intAdjID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
								}

								dblDiscount = SetDoubleValue(dblJobDataTable.Rows[i]["DISCOUNT"]);
								dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
								dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
								intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
								strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();
								dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);
							
								// A WIP row reached here with a BALANCE of zero leaves before
								// being recorded; the outer loop's else branch then records it
								// with its THISALLOC.
								if (dblAmountToAlocate == 0)
								{
									break;
								}
								i++;
							}
							else
							{
								//----Else If WIPBALANCEAMOUNT > RECEIPTBALANCEAMOUNT, partial allocation-----
								dblAmountToAlocate = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]);
								dblJobDataTable.Rows[i]["BALANCE"] = SetDoubleValue(dblJobDataTable.Rows[i]["BALANCE"]) - dblAmountToAlocate;
								tblReceipts.Rows[j]["BALANCEAMOUNT"] = SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) - dblAmountToAlocate;

								intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
								intAdjID = SetIntegerValue(tblReceipts.Rows[j]["JOURNALID"]);
							
								// Partial allocations carry no discount; discount is only passed
								// on when a WIP row is paid in full.
								dblDiscount = 0;
								dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
								dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
								intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
								strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();
								dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);
							
								j++;
							}

							// Every pairing adds one result row, so a WIP row split between
							// receipts appears once per receipt.
							tblResult.Rows.Add(intDocID,intAdjID,dblAmountToAlocate,dblDiscount,dblOldAlloc,dblOldDisc,intDataID,strTranType,dteTranDate);

							// The test uses <=, so reaching the last receipt index ends the pass.
							// With a single receipt this ends the pass after every pairing.
							// Example: WIP 100 and 50, receipt 120: the first pass gives 100 and
							// stops; the next, from j=0, gives the remaining 20 and leaves the
							// second row at 30.
							if (tblReceipts.Rows.Count - 1 <= j)
							{
								// If i did not move, the partial branch ran; stepping past the row
								// keeps the outer loop from starting again on the same row.
								if (i == intStartRow) i++;
								break;
							}

							// A drained receipt ends this pass; the next WIP row starts again from
							// the first receipt.
							if (SetDoubleValue(tblReceipts.Rows[j]["BALANCEAMOUNT"]) == 0)
							{
								if (i == intStartRow) i++;
								break;
							}
						}
					}
					else
					{
						// Rows with no positive balance are always recorded with the WIP journal
						// as document and this receipt as adjustment, whatever the sign of the
						// receipt.
						dblParentThisAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["THISALLOC"]);
						intDocID = SetIntegerValue(dblJobDataTable.Rows[i]["JOURNALID"]);
						intAdjID = intID;
						dblDiscount = SetDoubleValue(dblJobDataTable.Rows[i]["DISCOUNT"]);
						dblOldAlloc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDTHISALLOC"]);
						dblOldDisc = SetDoubleValue(dblJobDataTable.Rows[i]["OLDDISCOUNT"]);
						intDataID = SetIntegerValue(dblJobDataTable.Rows[i]["ID"]);
						strTranType = dblJobDataTable.Rows[i]["TRANTYPE"].ToString();

						dteTranDate = Convert.ToDateTime(dblJobDataTable.Rows[i]["TRANDATE"]);
						i++;
						tblResult.Rows.Add(intDocID,intAdjID,dblParentThisAlloc,dblDiscount,dblOldAlloc,dblOldDisc,intDataID,strTranType,dteTranDate);
					}
				} //------End of while i<dblJobDataTable.Rows----


				int intWIPCC;
				foreach (DataRow row in tblResult.Rows)
				{
					intDocID		=	SetIntegerValue(row["DOCID"].ToString());
					intAdjID		=	SetIntegerValue(row["ADJID"].ToString());
					dblAmountToAlocate =	SetDoubleValue(row["ALLOCATION"].ToString());
					dblDiscount	=	SetDoubleValue(row["DISCOUNT"].ToString());
					dblOldAlloc		=	SetDoubleValue(row["OLDALLOCATION"].ToString());
					dblOldDisc =	SetDoubleValue(row["OLDDISCOUNT"].ToString());
					intDataID		=	SetIntegerValue(row["WIPID"].ToString());
					strTranType		=	row["TRANTYPE"].ToString();
					dteTranDate = Convert.ToDateTime(row["TRANDATE"].ToString());

					// Result rows whose adjustment is this receipt are treated as invoice
					// receipts; any other adjustment id came from a receipt row fetched earlier
					// and is treated as a credit-note allocation.
					if (intAdjID == intID) // INVOICE RECEIPT
					{
						// New and old totals are passed as discount plus allocation, together with
						// the separate discounts. Example: 90 allocated with 10 discount, where 50
						// and 0 were stored before, passes 100 and 50, then 10 and 0.
						UpdateWIPAllocAmount(objSQLComm,dblDiscount+dblAmountToAlocate,dblOldDisc+dblOldAlloc,dblDiscount,dblOldDisc,intDataID);
						UpdateJournalAllocAmount(objSQLComm,intDocID,dblDiscount+dblAmountToAlocate,dblOldDisc+dblOldAlloc,dblDiscount,dblOldDisc);
						
						// The document's master transaction id and its billing cost centre select
						// which invoice control record receives the same new and old totals.
						x = GetMasterTranID(objSQLComm,intDocID);
						intWIPCC = GetWIPCostCentre(objSQLComm,intDocID,intJobClientID,intJobID,"B");
						UpdateInvoiceControl(objSQLComm,x,intWIPCC,dblDiscount+dblAmountToAlocate,dblOldDisc+dblOldAlloc,dblDiscount,dblOldDisc,"Sales Invoice");

						// The old allocation row for this document and receipt is removed before
						// the new one is inserted, so each pair holds one row.
						DeleteFromAllocation(objSQLComm,intDocID,intID,intJobClientID,intJobID);
						
						InsertToAllocation(objSQLComm,intDocID,strTranType,dteTranDate,dblAmountToAlocate,dblDiscount,intJobClientID,intJobID);
						
						// The real discount and allocation go into the cost-centre totals here;
						// the header gross is added only for the first row of the job.
						AdjustControlRecords(dblDiscount,dblAmountToAlocate,intJobClientID,intJobID,intPrevJobID);							
						intPrevJobID = intJobID;
					
					}
					else // CREDIT NOTE
					{
						// For a credit-note pairing both sides change: the invoice document's WIP,
						// journal and invoice control get the allocation with no discount, and the
						// earlier receipt's journal and receipt control get the same amount.
						UpdateWIP(objSQLComm,intAdjID,dblAmountToAlocate,intJobClientID,intJobID);
						UpdateWIPAllocAmount(objSQLComm,0.00+dblAmountToAlocate,dblOldDisc+dblOldAlloc,
							0,dblOldAlloc,intDataID);
						UpdateJournalAllocAmount(objSQLComm,intDocID,0.00+dblAmountToAlocate,
							dblOldDisc+dblOldAlloc,0,dblOldDisc);

						// new fix - 151209
						x = GetMasterTranID(objSQLComm,intDocID);
						intWIPCC = GetWIPCostCentre(objSQLComm,intDocID,intJobClientID,intJobID,"B");
						UpdateInvoiceControl(objSQLComm,x,intWIPCC,0.00+dblAmountToAlocate,
							dblOldDisc+dblOldAlloc,0,dblOldDisc,"Sales Invoice");

						// The second journal update targets the earlier receipt's id, not the
						// document's.
						UpdateJournalAllocAmount(objSQLComm,intAdjID,dblAmountToAlocate,dblOldAlloc,0,dblOldDisc);

						// The master transaction id and the receipt-side cost centre must be
						// fetched again for intAdjID; the values from the invoice lookup above
						// would update the wrong control record.
						x = GetMasterTranID(objSQLComm,intAdjID); // very important!
						intWIPCC = GetWIPCostCentre(objSQLComm,intAdjID,intJobClientID,intJobID,"R");
						UpdatePreviousReceiptControl(objSQLComm,x,intWIPCC,dblAmountToAlocate,dblOldAlloc,0,dblOldDisc);

						// An existing allocation between this document and receipt is updated in
						// place; otherwise a new row is inserted, passing the negative-receipt
						// flag.
						if ( CheckAllocationExist(objSQLComm,intDocID,intAdjID,intJobClientID,intJobID) )
						{
							UpdateAllocation(objSQLComm,intDocID,intAdjID,dblAmountToAlocate,0,intJobClientID,intJobID);
						}
						else
						{
							InsertToAllocation(objSQLComm,intDocID,intAdjID,strTranType,dteTranDate,dblAmountToAlocate,0,intJobClientID,intJobID,IsNegReceipt);
						}

						RecalculateConvertedAmount(intAdjID); // receipt
						
						// Only the header gross is added here; credit-note amounts are not put
						// into the cost-centre allocation totals.
						AdjustControlRecords(0,0,intJobClientID,intJobID,intPrevJobID);							
						intPrevJobID=intJobID;
					}
				}//------end of for each row in tblResult------

				tblResult.Dispose();
				tblReceipts.Dispose();

				//-------Get the discount total---------------
				double dblDiscountTotal;
				// Runs once after all rows; the control update afterwards uses the last intDocID
				// assigned.
				dblDiscountTotal =GetDiscountTotal();

				//---This function updates the Discount Amount in WIP table
				if (dblDiscountTotal>0)
				{
					UpdateWIPDiscAmount(objSQLComm,dblDiscountTotal,intID,intJobClientID,intJobID);
				}

				//------Update the ReceiptedAmt field in the Control record-----
				UpdateReceiptAllocatedAmtInControl(objSQLComm,intDocID);
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
				throw;
			}
		}

		/// <summary>
		/// Spreads a master allocation total over control journal rows in proportion to their
		/// gross: ratio = master allocation / total gross, each row gets its gross times the ratio
		/// rounded to 2 places, and the last row takes what is left so the rows add up exactly.
		/// Returns true after all updates; on SqlException it records ErrorMsg and returns false,
		/// and other exceptions reach the caller.
		/// </summary>
		public bool UpdateReceiptAllocatedAmtInControl(SqlCommand objSQlComm, int intJournalID)
		{
			double dblAlloc = 0,dblTotGross=0,dblAllocPer=0,dblAllocAmt=0,dblGross=0,dblRowAlloc=0;
			int i=0;

			objSQlComm.Parameters.Clear();

			try
			{
				//-----1)Get the allocation total for the Receipt---------------
				objSQlComm.Parameters.Clear();
				string strSelect ="";
				// Step 1 sums ALLOCAMOUNT of the Master Control journal row with the given id;
				// with no row or a null sum the total stays 0.
				strSelect = "SELECT SUM(ALLOCAMOUNT) AS TOTALLOC FROM JOURNAL WHERE TRANSUBTYPE='Master Control'";
				strSelect += " AND ID=@ID";

				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSelect;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intJournalID;

				SqlDataReader objSQLReader1=null;
				objSQLReader1= objSQlComm.ExecuteReader();

				while(objSQLReader1.Read())
				{
					if(objSQLReader1["TOTALLOC"]!=System.DBNull.Value)
					{
						dblAlloc	= SetDoubleValue(objSQLReader1["TOTALLOC"].ToString());
					}
				}
				objSQLReader1.Close();
			
				//----2) Total Gross for FEES TYPE---
				objSQlComm.Parameters.Clear();

				// Step 2 sums the gross of Sales Invoice or Fees Journal rows with that id, which
				// becomes the divisor of the ratio.
				strSelect = "SELECT SUM(GROSSAMOUNT) AS TOTGROSS FROM JOURNAL WHERE TRANTYPE IN('Sales Invoice', 'Fees Journal')";
				strSelect += " AND ID=@ID";

				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSelect;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intJournalID;

				SqlDataReader objSQLReader2=null;
				objSQLReader2= objSQlComm.ExecuteReader();

				while(objSQLReader2.Read())
				{
					if(objSQLReader2["TOTGROSS"]!=System.DBNull.Value)
					{
						dblTotGross	= SetDoubleValue(objSQLReader2["TOTGROSS"].ToString());
					}
				}
				objSQLReader2.Close();

				//---3) GET ALLOCATION PERCENTAGE---
				objSQlComm.Parameters.Clear();

				// With a total gross of zero the ratio stays 0, so every row but the last gets 0
				// and the last gets the whole allocation.
				if (dblTotGross!=0)	dblAllocPer = dblAlloc/dblTotGross;

				// The rows are collected in memory first so that step 5 can run its updates after
				// the reader is closed, on the same command.
				DataTable tblInvoices = new DataTable();
				tblInvoices.Columns.Add("ID",System.Type.GetType("System.Int32"));
				tblInvoices.Columns.Add("GrossAmount",System.Type.GetType("System.Double"));
				tblInvoices.Columns.Add("AllocAmount",System.Type.GetType("System.Double"));

				//---4) GET INVOICE ALLOCATIONS INTO ARRAY (WE DONT WANT ANY FUNNY ROUNDING!)---
				strSelect = "SELECT ID, GROSSAMOUNT FROM JOURNAL WHERE TRANSUBTYPE='Control' AND TRANTYPE IN('Sales Invoice', 'Fees Journal') AND TRANID IN";
				// Targets the Control rows that share a TRANID with the given journal row and are
				// Sales Invoice or Fees Journal.
				strSelect += "(SELECT TRANID FROM JOURNAL WHERE ID=@ID";
				strSelect += " AND TRANTYPE IN('Sales Invoice', 'Fees Journal')) ";

				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSelect;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intJournalID;

				SqlDataReader objSQLReader3=null;
				objSQLReader3= objSQlComm.ExecuteReader();

				// intRows counts the collected rows so the update loop can recognise the last one.
				int intRows=0, intRow=0;
				while(objSQLReader3.Read())
				{
					i=SetIntegerValue(objSQLReader3["ID"].ToString());
					
					// A null GROSSAMOUNT leaves dblGross as it was, so that row reuses the
					// previous row's gross, or 0 for the first row.
					if(objSQLReader3["GROSSAMOUNT"]!=System.DBNull.Value)
					{
						dblGross = SetDoubleValue(objSQLReader3["GROSSAMOUNT"].ToString());
					}

					DataRow dr = tblInvoices.NewRow();
					dr["ID"] = i;
					dr["GrossAmount"] = dblGross;
					// Example: an allocation of 100 over three rows of gross 100 each gives a
					// ratio of 0.3333 and 33.33 per row before the remainder rule.
					dblAllocAmt = Round(dblGross * dblAllocPer,2);
					if (dblAllocAmt>dblGross) dblAllocAmt=dblGrossAmount;
					dr["AllocAmount"] = dblAllocAmt;
					tblInvoices.Rows.Add(dr);
					intRows++;
				}
				objSQLReader3.Close();

				objSQlComm.Parameters.Clear();

				i=0;
				// dblAllocAmt is reset so it can total the amounts given to every row except the
				// last.
				dblAllocAmt=0;
				foreach (DataRow row in tblInvoices.Rows)
				{
					intRow+=1;
					i = SetIntegerValue(row["ID"].ToString());
					dblRowAlloc = SetDoubleValue(row["AllocAmount"].ToString());

					if (intRows==intRow)
					{
						// The last row takes allocation minus the sum so far: with the example
						// above, 100 - 66.66 = 33.34, so rounding never changes the total. A
						// single row receives the whole allocation.
						dblRowAlloc = dblAlloc-dblAllocAmt;
					}
					else
					{
						dblAllocAmt+=dblRowAlloc;
					}
					//-----INVOICE UPDATE START------
					strSelect = "UPDATE JOURNAL SET ALLOCAMOUNT = @ALLOCAMOUNT WHERE TRANSUBTYPE='Control'";
					strSelect += " AND ID=@ID";

					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText = strSelect;
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value = i;
					objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblRowAlloc;

					// Each row gets its own UPDATE on the shared command; a SqlException part-way
					// leaves earlier rows updated unless a surrounding transaction is rolled back.
					objSQlComm.ExecuteNonQuery();
				}
				return true;
			}
			catch(SqlException sqle)
			{
				// Only SqlException is turned into false; any other exception reaches the caller.
				ErrorMsg = sqle.ToString();
				return false;
			}
		}

		/// <summary>
		/// Adds every job row's THISALLOC and DISCOUNT into tblCostCentreControl per header cost
		/// centre, but only when CostCentreSplit is on. A job header's gross is added only when the
		/// job id differs from the row before, so for jobs 5, 5, 7 the gross of job 5 is counted
		/// once and that of job 7 once.
		/// </summary>
		public void AdjustControlRecords()
		{
			// ignore is not diff fees
			if (!CostCentreSplit) return;

			double dblGross=0;
			int intPrevJobID = -1;

			foreach (DataRow row in dblJobDataTable.Rows)
			{
				double dblDiscount = 0;
				double dblAllocation = 0;
				int intCostCentre = 0;
				int intJobID = 0;
				int intClientID = 0;

				// An empty field, including DBNull, whose string form is empty, leaves the value
				// at 0 instead of being converted.
				if (row["CLIENTID"].ToString() != "") intClientID = SetIntegerValue(row["CLIENTID"]);
				if (row["JOBID"].ToString() != "") intJobID = SetIntegerValue(row["JOBID"]);
				if (row["DISCOUNT"].ToString() != "") dblDiscount = SetDoubleValue(row["DISCOUNT"]);
				if (row["THISALLOC"].ToString() != "") dblAllocation = SetDoubleValue(row["THISALLOC"]);
				
				intCostCentre = GetHeaderCostCentre(intClientID,intJobID);

				if (intPrevJobID != intJobID)
					dblGross = GetHeaderAmount(intClientID,intJobID);
				else
					dblGross = 0;
					
				intPrevJobID = intJobID;
				
				// Rows with neither new header gross nor allocation add nothing; a row with only a
				// discount is skipped.
				if (dblGross != 0 || dblAllocation != 0)
				{
					int i=0;
					// A negative index means the cost centre has no total yet, so a new row is
					// added in the order cost centre, job, gross, discount, allocation.
					i = GetDataIndex(tblCostCentreControl,intCostCentre);
					if (i<0)
					{
						tblCostCentreControl.Rows.Add(intCostCentre, intJobID, dblGross, dblDiscount ,dblAllocation);
					}
					else
					{
						tblCostCentreControl.Rows[i]["GROSS"] = SetDoubleValue(tblCostCentreControl.Rows[i]["GROSS"].ToString()) + dblGross;
						tblCostCentreControl.Rows[i]["DISCOUNT"] = SetDoubleValue(tblCostCentreControl.Rows[i]["DISCOUNT"].ToString()) + dblDiscount;
						tblCostCentreControl.Rows[i]["ALLOCATION"] = SetDoubleValue(tblCostCentreControl.Rows[i]["ALLOCATION"].ToString()) + dblAllocation;
						// A cost-centre total built from more than one row gets JOBID 0, which
						// marks it as no longer tied to one job.
						tblCostCentreControl.Rows[i]["JOBID"] = 0;
					}
				}
			}	
		}

		/// <summary>
		/// Adds one pairing's discount and allocation to its cost centre's total, together with the
		/// job header gross when intJob differs from intPrevJob. Without cost-centre splitting the
		/// receipt's own cost centre is used; with it, the job header's; in both cases 0 falls back
		/// to the default cost centre.
		/// </summary>
		public void AdjustControlRecords(double dblDiscount, double dblAllocation,int intClient,int intJob,int intPrevJob)
		{
			int intCostCentre=0;

			// Fees journal may be set to Ignore on the No Cost Centre Splitting basis only
			if (!CostCentreSplit)
			{
				// Ignore is default
				intCostCentre = intCostCentreID;
				if (intCostCentre == 0)  intCostCentre = intDefaultCostID;
			}
			else
			{
				intCostCentre = GetHeaderCostCentre(intClient,intJob);
				if (intCostCentre == 0) intCostCentre = intDefaultCostID;
			}

			double dblGross = 0;


			if (intPrevJob != intJob)
				dblGross = GetHeaderAmount(intClient,intJob);
			else
				dblGross = 0;
					
			// Unlike the parameterless overload, a discount on its own is enough to record the
			// row.
			if (dblGross != 0 || dblAllocation != 0 || dblDiscount != 0)
			{
				int i = GetDataIndex(tblCostCentreControl,intCostCentre);
				if (i<0)
				{
					tblCostCentreControl.Rows.Add(intCostCentre, intJob, dblGross, dblDiscount ,dblAllocation);
				}
				else
				{
					tblCostCentreControl.Rows[i]["GROSS"] = SetDoubleValue(tblCostCentreControl.Rows[i]["GROSS"].ToString()) + dblGross;
					tblCostCentreControl.Rows[i]["DISCOUNT"] = SetDoubleValue(tblCostCentreControl.Rows[i]["DISCOUNT"].ToString()) + dblDiscount;
					tblCostCentreControl.Rows[i]["ALLOCATION"] = SetDoubleValue(tblCostCentreControl.Rows[i]["ALLOCATION"].ToString()) + dblAllocation;
					tblCostCentreControl.Rows[i]["JOBID"] = 0;
				}
			}
		}
	
		/// <summary>
		/// Adds the AMOUNT of each header row with a non-zero amount to its cost centre's gross,
		/// whether or not anything is allocated; discount and allocation are always added as 0, and
		/// rows with a zero amount add nothing.
		/// </summary>
		public void AdjustHeaderControlRecords()
		{
			foreach (DataRow row in dblHeaderTable.Rows)
			{
				double dblGross = 0;
				double dblAlloc = 0;
				int intCostCentre = 0;
				int intJobID = 0;
				int intClientID = 0;

				if (row["CLIENTID"].ToString() != "") intClientID = SetIntegerValue(row["CLIENTID"]);
				if (row["JOBID"].ToString() != "") intJobID = SetIntegerValue(row["JOBID"]);
				if (row["COSTCENTREID"].ToString() != "") intCostCentre=SetIntegerValue(row["COSTCENTREID"]);
				// When cost centres are not in use, every header is counted under the default cost
				// centre.
				if (strUseCostCentre!="Yes") intCostCentre=intDefaultCostID;
				if (row["AMOUNT"].ToString() != "") dblGross=SetDoubleValue(row["AMOUNT"]);
				if (row["ALLOCATED"].ToString() != "") dblAlloc = SetDoubleValue(row["ALLOCATED"]);
				
				if (dblGross!=0 && dblAlloc==0)
				{
					int i=0;
					i = GetDataIndex(tblCostCentreControl,intCostCentre);
					if (i<0)
					{
						tblCostCentreControl.Rows.Add(intCostCentre,intJobID,dblGross,0,0);
					}
					else
					{
						tblCostCentreControl.Rows[i]["GROSS"] = SetDoubleValue(tblCostCentreControl.Rows[i]["GROSS"].ToString()) + dblGross;
						tblCostCentreControl.Rows[i]["JOBID"] = 0;
					}
				}
				
				if (dblGross!=0 && dblAlloc!=0)
				{
					int i=0;
					i = GetDataIndex(tblCostCentreControl,intCostCentre);
					if (i<0)
					{
						tblCostCentreControl.Rows.Add(intCostCentre,intJobID, dblGross ,0 ,0);
					}
					else
					{
						tblCostCentreControl.Rows[i]["GROSS"] = SetDoubleValue(tblCostCentreControl.Rows[i]["GROSS"].ToString()) + dblGross;
						tblCostCentreControl.Rows[i]["JOBID"] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Adds one job header's gross to its cost centre only when the header has a non-zero gross
		/// and nothing allocated, so a header that is already allocated adds nothing.
		/// </summary>
		public void AdjustHeaderControlRecords(int intJob)
		{
			double dblGross = 0;
			double dblAlloc = 0;
			int intCostCentre = 0;
			int intJobID = 0;

			// GetHeaderDetails fills the job id, cost centre, gross and allocated amount through
			// the ref arguments; a new row, however, is stored with intJob.
			GetHeaderDetails(intJob,ref intJobID,ref intCostCentre, ref dblGross, ref dblAlloc);
			if (strUseCostCentre != "Yes") intCostCentre=intDefaultCostID;
			
			if (dblGross != 0 && dblAlloc == 0)
			{
				int i = GetDataIndex(tblCostCentreControl,intCostCentre);
				if(i < 0)
				{
					tblCostCentreControl.Rows.Add(intCostCentre,intJob,dblGross,0,0);
				}
				else
				{
					tblCostCentreControl.Rows[i]["GROSS"] = SetDoubleValue(tblCostCentreControl.Rows[i]["GROSS"].ToString()) + dblGross;
					tblCostCentreControl.Rows[i]["JOBID"] = 0;
				}
			}			
		}

		/// <summary>
		/// Reads the deleted receipt's Master Control gross and discount and passes their sum to
		/// the fees balance update. An empty column counts as 0; a failure closes the reader and
		/// goes on to the caller, which rolls the delete back.
		/// </summary>
		public void ReverseClientFeesBalance(SqlCommand _com, int _id)
		{
			//-------Reflect deleted Receipt------
			SqlDataReader _reader=null;
			try
			{
				// Reads the Receipt row of subtype Master Control with this journal id.
				string _strUpd = "Select CLIENTID, GROSSAMOUNT, DISCAMOUNT From Journal Where TranType='Receipt' And ";
				_strUpd += "TranSubType='Master Control' And ID = @JournalID";

				_com.Parameters.Clear();
				_com.CommandText = _strUpd;
				_com.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				_com.Parameters["@JournalID"].Value = _id;

				_reader = _com.ExecuteReader();
				double dblGross = 0, dblDisc = 0;
				int intJournalClientID=0;

				// With several matching rows the last one read sets the values; with none they
				// stay 0.
				while(_reader.Read())
				{
					intJournalClientID = SetIntegerValue(_reader["CLIENTID"]);
					dblGross = SetDoubleValue(_reader["GROSSAMOUNT"]);
					dblDisc = SetDoubleValue(_reader["DISCAMOUNT"]);
				}
				_reader.Close();
				
				// When both gross and discount are zero, the fees balance is left unchanged.
				if (dblGross != 0 || dblDisc != 0)
				{
					Functions.UpdateClientFeesBalance(_com, intClientID, dblGross + dblDisc);
				}
			}
			catch
			{
				if (_reader != null) _reader.Close();
				throw;
			}
		}
	}
}
