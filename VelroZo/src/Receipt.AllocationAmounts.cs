/*
 * Keeps the money a receipt allocates in step across three tables: running ALLOCAMOUNT and
 * DISCAMOUNT totals on JOURNAL rows, discount written onto WIP rows for a receipt and job, and
 * link rows inserted into ALLOCATION. The private helpers take a SqlCommand from the caller, clear
 * its parameters and reuse it, so they must run one after another on that command. The two public
 * methods instead build a fresh SaveComm on this.Connection, enlist it in SaveTran, and write
 * absolute totals for the receipt's own intID. Each method catches only SqlException, copies its
 * text into ErrorMsg, disposes the command and returns false. Any other exception reaches the
 * caller.
 */
namespace VelroZo
{
	#region Using Directives

	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;

	#endregion

	public partial class Receipt
	{
		#region Functions

		/// <summary>
		/// Sets the allocated discount on the WIP row or rows for one receipt journal and job, or
		/// creates a WIP row to hold it. A zero intWIPID returns true at once and touches nothing.
		/// </summary>
		private bool UpdateWIPDiscAmount(SqlCommand objSQlComm, double dbldisc,
					int intWIPID, int intCLIENT, int intJOB)
		{
			if (intWIPID == 0) return (true);
			string sqlstmt = "";
			// The command is shared with the caller, so parameters left over from an earlier
			// statement are cleared before this query binds its own.
			objSQlComm.Parameters.Clear();
			try
			{
				// Existence check only. The selected IDs are never read, and the result decides
				// between the UPDATE path and the INSERT path below.
				sqlstmt = "SELECT ID FROM WIP WHERE JOURNALID = @ID AND TRANTYPE = 'Receipt' AND JOBID = @JOBID";
				objSQlComm.CommandText = sqlstmt;
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

				objSQlComm.Parameters["@ID"].Value = intWIPID;
				objSQlComm.Parameters["@JOBID"].Value = intJOB;

				SqlDataReader objReader = null;
				objReader = objSQlComm.ExecuteReader();
				int intCount = 0;
				// Counts matching rows. Only whether the count is above zero matters, so one row
				// or several rows both lead to the update.
				while (objReader.Read())
				{
					intCount++;
				}
				// The reader is closed before the same command runs again, because an open reader
				// keeps the connection busy and the next Execute call would fail.
				objReader.Close();

				// Overwrites ALLOCDISC on every matching row rather than adding to it. For
				// example, with dbldisc 12.5 each matching row ends at 12.5 whatever it held
				// before.
				if (intCount > 0)
				{
					sqlstmt = "";
					sqlstmt = "UPDATE WIP SET ALLOCDISC = @ALLOCDISC WHERE JOURNALID = @ID ";
					sqlstmt += "AND TRANTYPE = 'Receipt' AND JOBID = @JOBID";
					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText = sqlstmt;
					objSQlComm.Parameters.Add(new SqlParameter("@ALLOCDISC", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

					objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc;
					objSQlComm.Parameters["@ID"].Value = intWIPID;
					objSQlComm.Parameters["@JOBID"].Value = intJOB;
					objSQlComm.ExecuteNonQuery();
					return true;
				}


				// No WIP row exists for this receipt and job yet, so a new 'Receipt' row is
				// inserted. Every amount column is zero except ALLOCDISC.
				sqlstmt = "";
				sqlstmt = "INSERT INTO WIP(COSTCENTREID, JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
				sqlstmt += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
				sqlstmt += "VATAMOUNT, GROSSAMOUNT, BALANCE,ALLOCAMOUNT,";
				sqlstmt += "DISCPERCENT, DISCAMOUNT, ALLOCDISC, ";
				sqlstmt += "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
				sqlstmt += " VALUES ";
				sqlstmt += "(@COSTCENTREID, @JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
				sqlstmt += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
				sqlstmt += "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
				sqlstmt += "@DISCPERCENT, @DISCAMOUNT, @ALLOCDISC,";
				sqlstmt += "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = sqlstmt;

				objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCDISC", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

				// Apart from the arguments, the row's identity comes from class state: the default
				// cost centre, DocNo, RefNo, TranDate, period, parent client, year flag and user
				// IDs. These fields must be set before this method is called.
				objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
				objSQlComm.Parameters["@JOURNALID"].Value = intWIPID;
				objSQlComm.Parameters["@DOCNO"].Value = DocNo;
				objSQlComm.Parameters["@REFNO"].Value = RefNo;
				objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
				objSQlComm.Parameters["@TRANSUBTYPE"].Value = "";
				objSQlComm.Parameters["@TRANDATE"].Value = TranDate;
				objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
				objSQlComm.Parameters["@PARENTCLIENTID"].Value = ParentClientID;
				objSQlComm.Parameters["@CLIENTID"].Value = intCLIENT;
				objSQlComm.Parameters["@JOBID"].Value = intJOB;
				objSQlComm.Parameters["@WIPDRID"].Value = 0;
				objSQlComm.Parameters["@WIPCRID"].Value = 0;
				// The net, VAT, gross, balance and allocated amounts are written as zero. This row
				// carries only the discount that dbldisc supplies.
				objSQlComm.Parameters["@NETAMOUNT"].Value = 0;
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
				objSQlComm.Parameters["@BALANCE"].Value = 0;
				objSQlComm.Parameters["@GROSSAMOUNT"].Value = 0;
				objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc;
				objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLerr)
			{
				// On failure the caller's command is disposed, so the caller cannot run it again
				// after a false result. ErrorMsg then holds the full exception text.
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Applies a change to an existing JOURNAL row's totals by adding the difference between
		/// the new and previous figures. For example, previous alloc 100 and new 150 adds 50, and
		/// previous disc 5 with new 0 subtracts 5. This keeps the totals right only if the previous
		/// figures match what was last applied.
		/// </summary>
		private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, int intJournalID,
			   double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
		{
			objSQlComm.Parameters.Clear();
			try
			{
				string sqlstmt = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,";
				sqlstmt += " DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE ID = @ID ";
				objSQlComm.CommandText = sqlstmt;
				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				// The differences are computed in double and then sent as Decimal. A negative
				// difference lowers the stored total.
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
				objSQlComm.Parameters["@DISCAMOUNT"].Value = (dbldisc - dblPrevDisc);
				objSQlComm.Parameters["@ID"].Value = intJournalID;
				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Reverses an earlier allocation against a bill's JOURNAL row. ALLOCAMOUNT drops by
		/// allocation plus discount, and DISCAMOUNT drops by the discount alone. For example, alloc
		/// 90 and disc 10 on a row holding 100 and 10 leave 0 and 0.
		/// </summary>
		private bool UpdateBillAllocAmount(SqlCommand objSQlComm, double OldAllocation,
			double OldDiscount, int intJournalID, string strTranType)
		{

			bool blnReturn = false;

			objSQlComm.Parameters.Clear();

			try
			{
				string strSQL;

				strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT-@ALLOCAMOUNT, ";
				strSQL += " DISCAMOUNT = DISCAMOUNT-@DISCAMOUNT WHERE ID = @ID ";

				objSQlComm.CommandText = strSQL;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				// The bill's ALLOCAMOUNT counts the discount as settled too, which is why the
				// amount subtracted is the sum of the two old values.
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = (OldAllocation + OldDiscount);
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters["@DISCAMOUNT"].Value = OldDiscount;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intJournalID;
				objSQlComm.ExecuteNonQuery();

				blnReturn = true;
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				blnReturn = false;
			}
			return blnReturn;
		}



		/// <summary>
		/// Clears both allocation totals on one JOURNAL row to zero, whatever they held, instead of
		/// reversing specific amounts.
		/// </summary>
		private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, int intJournalID, string strTranType)
		{
			bool blnReturn = false;

			objSQlComm.Parameters.Clear();

			try
			{
				string strSQL;

				strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = 0,  DISCAMOUNT =0 WHERE ID = @ID ";

				objSQlComm.CommandText = strSQL;

				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value = intJournalID;
				objSQlComm.ExecuteNonQuery();

				blnReturn = true;
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				blnReturn = false;
			}
			return blnReturn;
		}
		/// <summary>
		/// Reverses or reapplies old allocation figures on one JOURNAL row, choosing the SQL by
		/// which of the two amounts is non-zero. The four conditions cannot hold together, so at
		/// most one statement runs. A 'Receipt' row gets the amounts added, and any other type gets
		/// them subtracted.
		/// </summary>
		private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, double OldAllocation,
			double OldDiscount, int intJournalID, string strTranType)
		{


			bool blnReturn = false;

			// With both amounts zero no statement runs and the method returns false. A false
			// result here does not mean an SqlException occurred.
			if (OldAllocation == 0 && OldDiscount == 0)
				blnReturn = false;

			// Allocation only. ALLOCAMOUNT is adjusted by OldAllocation, and DISCAMOUNT is set to
			// 0 instead of being left unchanged.
			if (OldAllocation != 0 && OldDiscount == 0)
			{
				objSQlComm.Parameters.Clear();

				try
				{
					string strSQL;

					if (OldAllocation != 0)
					{
						if (strTranType == "Receipt")
							strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT+@ALLOCAMOUNT, DISCAMOUNT = 0 WHERE ID = @ID ";
						else
							strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT-@ALLOCAMOUNT, DISCAMOUNT = 0 WHERE ID = @ID ";
					}
					else
					{
						if (strTranType == "Receipt")
							strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = 0, DISCAMOUNT = 0 WHERE ID = @ID ";
						else
							strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = 0, DISCAMOUNT = 0 WHERE ID = @ID ";
					}

					objSQlComm.CommandText = strSQL;

					if (OldAllocation != 0)
					{
						objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
						objSQlComm.Parameters["@ALLOCAMOUNT"].Value = OldAllocation;
					}

					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value = intJournalID;
					objSQlComm.ExecuteNonQuery();

					blnReturn = true;
				}
				catch (SqlException SQLerr)
				{
					ErrorMsg = SQLerr.ToString();
					objSQlComm.Dispose();
					blnReturn = false;
				}
			}

			// Discount only. DISCAMOUNT is adjusted by OldDiscount, and ALLOCAMOUNT is set to 0
			// instead of being left unchanged.
			if (OldAllocation == 0 && OldDiscount != 0)
			{
				objSQlComm.Parameters.Clear();

				try
				{
					string strSQL = "";

					if (strTranType == "Receipt")
						strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = 0, DISCAMOUNT = DISCAMOUNT+@DISCAMOUNT WHERE ID = @ID ";
					else
						strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = 0, DISCAMOUNT = DISCAMOUNT-@DISCAMOUNT WHERE ID = @ID ";

					objSQlComm.CommandText = strSQL;

					objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters["@DISCAMOUNT"].Value = OldDiscount;

					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value = intJournalID;
					objSQlComm.ExecuteNonQuery();

					blnReturn = true;
				}
				catch (SqlException SQLerr)
				{
					ErrorMsg = SQLerr.ToString();
					objSQlComm.Dispose();
					blnReturn = false;
				}
			}

			// Both non-zero. For a type other than 'Receipt' this matches UpdateBillAllocAmount:
			// alloc 90 and disc 10 take 100 off ALLOCAMOUNT and 10 off DISCAMOUNT. For a 'Receipt'
			// row only 90 is added to ALLOCAMOUNT.
			if (OldAllocation != 0 && OldDiscount != 0)
			{
				objSQlComm.Parameters.Clear();

				try
				{
					string strSQL = "";

					if (strTranType == "Receipt")

						strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT+@ALLOCAMOUNT, DISCAMOUNT = DISCAMOUNT+@DISCAMOUNT WHERE ID = @ID ";
					else
						strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT-(@ALLOCAMOUNT+@DISCAMOUNT), DISCAMOUNT = DISCAMOUNT-@DISCAMOUNT WHERE ID = @ID ";

					objSQlComm.CommandText = strSQL;

					objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters["@ALLOCAMOUNT"].Value = OldAllocation;
					objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters["@DISCAMOUNT"].Value = OldDiscount;

					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value = intJournalID;
					objSQlComm.ExecuteNonQuery();

					blnReturn = true;
				}
				catch (SqlException SQLerr)
				{
					ErrorMsg = SQLerr.ToString();
					objSQlComm.Dispose();
					blnReturn = false;
				}
			}
			// Holds the result of whichever branch ran. It stays false if no branch ran or the
			// statement failed.
			return blnReturn;
		}
		/// <summary>
		/// Overwrites the allocation and discount totals on this receipt's own JOURNAL row, the one
		/// keyed by intID, with absolute values rather than differences.
		/// </summary>
		public bool UpdateJournalAllocAmount(double Allocation, double Discount)
		{
			// A new command replaces whatever SaveComm held. It is bound to the class connection
			// and to SaveTran, so the write commits or rolls back with that transaction.
			SaveComm = new SqlCommand(" ", this.Connection);
			SaveComm.Transaction = SaveTran;
			// Update into JOURNAL
			try
			{
				string strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = @ALLOCAMOUNT, ";
				strSQL += "DISCAMOUNT=@DISCAMOUNT WHERE ID = @ID";
				SaveComm.CommandText = strSQL;
				SaveComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				SaveComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				SaveComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				SaveComm.Parameters["@ALLOCAMOUNT"].Value = Allocation;
				SaveComm.Parameters["@DISCAMOUNT"].Value = Discount;

				SaveComm.Parameters["@ID"].Value = intID;
				SaveComm.ExecuteNonQuery();
				return (true);
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				SaveComm.Dispose();
				return (false);
			}
		}

		/// <summary>
		/// Overwrites ALLOCAMOUNT and DISCAMOUNT on every WIP row whose JOURNALID is this receipt's
		/// intID, across all jobs.
		/// </summary>
		public bool UpdateWIPAllocAmount(double Allocation, double Discount)
		{
			SaveComm = new SqlCommand(" ", this.Connection);
			SaveComm.Transaction = SaveTran;
			// Update into WIP
			try
			{
				// Writes WIP.DISCAMOUNT, not the ALLOCDISC column that UpdateWIPDiscAmount
				// maintains.
				string strSQL = "UPDATE WIP SET ALLOCAMOUNT = @ALLOCAMOUNT, ";
				strSQL += "DISCAMOUNT=@DISCAMOUNT WHERE JOURNALID = @ID";
				SaveComm.CommandText = strSQL;
				SaveComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				SaveComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				SaveComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				SaveComm.Parameters["@ALLOCAMOUNT"].Value = Allocation;
				SaveComm.Parameters["@DISCAMOUNT"].Value = Discount;

				SaveComm.Parameters["@ID"].Value = intID;
				SaveComm.ExecuteNonQuery();
				return (true);
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				SaveComm.Dispose();
				return (false);
			}
		}

		/// <summary>
		/// Records one allocation link. The target document sits on the DOC side, and this receipt
		/// sits on the ADJ side as intID, 'Receipt' and dtTranDate. When both the amount and the
		/// discount are zero no row is written, and the method returns true.
		/// </summary>
		private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, string strDocTranType,
			DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt, int Clientid, int Jobid)
		{
			if (dblAllocationAmt == 0 && dblDiscountAmt == 0)
				return (true);
			objSQlComm.Parameters.Clear();

			try
			{
				string strSQL;

				strSQL = "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
				strSQL += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
				strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
				strSQL += " VALUES ";
				strSQL += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
				strSQL += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
				strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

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


				objSQlComm.Parameters["@DOCID"].Value = intDocID;
				objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
				objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
				// The adjusting side always comes from class state, so intID and dtTranDate must
				// already hold the saved receipt's values.
				objSQlComm.Parameters["@ADJID"].Value = intID;
				objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Receipt";
				objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
				objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
				objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
				objSQlComm.Parameters["@CLIENTID"].Value = Clientid;

				objSQlComm.Parameters["@JOBID"].Value = Jobid;

				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Mirror of InsertToAllocation for negative receipts. The receipt is the DOC side, typed
		/// 'Receipt' with the given intDocID and date. The other document is the ADJ side, taking
		/// intAdjID and strDocTranType. When both amounts are zero no row is written.
		/// </summary>
		private bool InsertToNegativeReceiptAllocation(SqlCommand objSQlComm, int intDocID, int intAdjID, string strDocTranType,
			DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt, int Clientid, int Jobid)
		{
			if (dblAllocationAmt == 0 && dblDiscountAmt == 0)
				return (true);
			objSQlComm.Parameters.Clear();

			try
			{
				string strSQL;

				strSQL = "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
				strSQL += "AMOUNT, DISCOUNT, CLIENTID, JOBID, ";
				strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
				strSQL += " VALUES ";
				strSQL += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
				strSQL += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, ";
				strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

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


				objSQlComm.Parameters["@DOCID"].Value = intDocID;
				// strDocTranType here names the adjusting document's type, despite its name. The
				// DOC type is fixed to 'Receipt'.
				objSQlComm.Parameters["@DOCTRANTYPE"].Value = "Receipt";
				objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
				objSQlComm.Parameters["@ADJID"].Value = intAdjID;
				objSQlComm.Parameters["@ADJTRANTYPE"].Value = strDocTranType;
				// ADJTRANDATE comes from the class field dtTranDate, not from a parameter.
				// dtDocTranDate applies only to the DOC side.
				objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
				objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
				objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
				objSQlComm.Parameters["@CLIENTID"].Value = Clientid;

				objSQlComm.Parameters["@JOBID"].Value = Jobid;

				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLerr)
			{
				ErrorMsg = SQLerr.ToString();
				objSQlComm.Dispose();
				return false;
			}
		}
		#endregion
	}
}
