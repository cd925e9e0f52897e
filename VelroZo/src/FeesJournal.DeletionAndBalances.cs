/*
 * Reverses and deletes the ledger, allocation and WIP effects of a posted fees journal or currency
 * adjustment, writes its WIP record, and moves nominal, analysis, client and job balances. The
 * shared field strFromPosting picks the transaction type in most statements: "Currency Adjustment"
 * when it holds that text, otherwise "Fees Journal". Most statements run on the shared Connection
 * under SQLTran, and helpers that take a caller's SqlCommand clear its parameters first so one
 * command can carry several steps. Failures store the exception text in ErrorMsg and return false,
 * and several also roll back SQLTran. The fees balance methods read strFeesMode, so AssignFeesMode
 * or AssignCurrencyAdjMode must run before them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class FeesJournal
	{
		#region Update Nominal, Analysis and Client Balances

		/// <summary>
		/// Reads the 'Fees Journal' lines for one document and transaction number and, for each,
		/// passes the negated amount to Functions.UpdateNomAnalBalance along with the caller's
		/// DeleteSQlComm. A Master Control line with DEBIT 120 passes 0 and -120 as the last two
		/// arguments; an Analysis line with CREDIT 100 passes -100 and 0. Lines of any other
		/// subtype are read but left alone. The type is fixed to 'Fees Journal' here rather than
		/// taken from strFromPosting.
		/// </summary>
		private bool UpdateNominalBalances(SqlCommand DeleteSQlComm, int intRecTranID, string strDoc)
		{	
			bool Result = false;
            // Clears any parameters left on the caller's command from its previous statement
            // before it is handed to Functions.UpdateNomAnalBalance.
            DeleteSQlComm.Parameters.Clear();

			string strSQLComm;
			strSQLComm = "SELECT ID, TRANID, DOCNO, TRANTYPE, TRANSUBTYPE, NOMINALID,";
			strSQLComm = strSQLComm + " DEBIT, CREDIT FROM JOURNAL WHERE TRANTYPE = 'Fees Journal' ";
			strSQLComm = strSQLComm + "AND DOCNO = @DOCNO AND TRANID = @TRANID ";

			if (Connection.State==ConnectionState.Open)
			{
				Connection.Close();
			}

			SqlCommand objSQlComm = new SqlCommand(strSQLComm, this.Connection);
			objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
			objSQlComm.Parameters["@DOCNO"].Value = strDoc;
			objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
			objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
			
			try
			{
				if (Connection.State==ConnectionState.Closed)
				{
					Connection.Open();
				}

				SqlDataReader objRdr=null;
				objRdr = objSQlComm.ExecuteReader();

				while ( objRdr.Read() ) 
				{
					// The values go through ToString, so a NULL NOMINALID, DEBIT or CREDIT becomes
					// an empty string and Convert throws FormatException, which the SqlException
					// handler below does not catch.
					if (objRdr["TRANSUBTYPE"].ToString() == "Master Control")
						Functions.UpdateNomAnalBalance(DeleteSQlComm,
							Convert.ToInt32(objRdr["NOMINALID"].ToString()), 0, -Convert.ToDouble(objRdr["DEBIT"].ToString()));

					if (objRdr["TRANSUBTYPE"].ToString() == "Analysis")
						Functions.UpdateNomAnalBalance(DeleteSQlComm,
							Convert.ToInt32(objRdr["NOMINALID"].ToString()), -Convert.ToDouble(objRdr["CREDIT"].ToString()), 0);
				}
				objRdr.Close();
				objSQlComm.Dispose();

				return Result;

			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				objSQlComm.Dispose();
				return false;
			}			
		}

		
		/// <summary>
		/// Finds each allocation whose ADJID is this fees journal and whose target is a 'Bills
		/// Raised' WIP row of the given client and job. It then lowers the target JOURNAL row's
		/// ALLOCAMOUNT by amount plus discount and its DISCAMOUNT by the discount. With THISALLOC
		/// 100 and DISCOUNT 5, ALLOCAMOUNT drops by 105 and DISCAMOUNT by 5. The join ties A.DOCID
		/// to W.JOURNALID, so JOURNALID in the result is the journal row the allocation pointed at.
		/// </summary>
		private bool UpdateAllocationBalances(SqlCommand DeleteSQlComm, int intRecID, int intRecClient, int intRecJob)
		{
			//This allocation is being deleted so add it's value back to the journal

			bool Result = false;
            DeleteSQlComm.Parameters.Clear();

			string strSQLComm;
			strSQLComm = "SELECT W.ID, A.DOCID AS JOURNALID, A.DISCOUNT,";
            strSQLComm = strSQLComm + " A.AMOUNT AS THISALLOC FROM WIP W, ALLOCATION A WHERE";
			strSQLComm = strSQLComm + " A.ADJID = @FEESJOURNALID";
			strSQLComm = strSQLComm + " AND A.DOCID = W.JOURNALID";
			strSQLComm = strSQLComm + " AND A.CLIENTID=W.CLIENTID";
			strSQLComm = strSQLComm + " AND A.JOBID=W.JOBID";
			strSQLComm = strSQLComm + " AND W.TRANTYPE IN('Bill', 'Fees Journal')";
			strSQLComm = strSQLComm + " AND W.TRANSUBTYPE='Bills Raised'";
			strSQLComm = strSQLComm + " AND W.JOBID=@JOBID";
			strSQLComm = strSQLComm + " AND W.CLIENTID=@CLIENTID";


			if (Connection.State==ConnectionState.Open)
			{
				Connection.Close();
			}

			SqlCommand objSQlComm = new SqlCommand(strSQLComm, this.Connection);
			objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			objSQlComm.Parameters["@CLIENTID"].Value = intRecClient;
			objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
			objSQlComm.Parameters["@JOBID"].Value = intRecJob;
			objSQlComm.Parameters.Add(new SqlParameter("@FEESJOURNALID", SqlDbType.Int));
			objSQlComm.Parameters["@FEESJOURNALID"].Value = intRecID;

			
			try
			{
				if (Connection.State==ConnectionState.Closed)
				{
					Connection.Open();
				}

				SqlDataReader objRdr=null;
				objRdr = objSQlComm.ExecuteReader();

				double dblAmount = 0;
				double dblDisc = 0;

				while ( objRdr.Read() ) 
				{
					if (objRdr["THISALLOC"].ToString()!= "")
						dblAmount = Convert.ToDouble(objRdr["THISALLOC"]);

					//Not using Discount but might as well remove in case we use it in the future

					if (objRdr["DISCOUNT"].ToString() != "")
						dblDisc = Convert.ToDouble(objRdr["DISCOUNT"]);

					// Both previous-value arguments are 0, so UpdateJournalAllocAmount applies the
					// negated totals directly as the change to each column.
					UpdateJournalAllocAmount(DeleteSQlComm, Convert.ToInt32(objRdr["JOURNALID"]),
						-(dblDisc+dblAmount), 0, -dblDisc, 0);

				}
				objRdr.Close();
				objSQlComm.Dispose();

				return Result;

			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				objSQlComm.Dispose();
				return false;
			}			
		}

		#endregion

		#region Insert / Delete Allocation, Journal, WIP, Amount Updates

		/// <summary>
		/// Deletes the allocations this adjustment created, matched on ADJID and on an ADJTRANTYPE
		/// chosen by strFromPosting. A SqlException rolls back SQLTran and disposes the caller's
		/// command, so the caller must not use either afterwards.
		/// </summary>
		private bool DeleteAllocation(SqlCommand objSQlComm, int intRecID)
		{
			// The caller's command carries each step in turn, so parameters from its previous
			// statement are removed before @ADJID is added.
			objSQlComm.Parameters.Clear();

			try
			{
				string strSQLComm;

				if (strFromPosting == "Currency Adjustment")
					strSQLComm = "DELETE FROM ALLOCATION WHERE ADJID = @ADJID AND ADJTRANTYPE = 'Currency Adjustment'";
				else
					strSQLComm = "DELETE FROM ALLOCATION WHERE ADJID = @ADJID AND ADJTRANTYPE = 'Fees Journal'";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
				objSQlComm.Parameters["@ADJID"].Value = intRecID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				SQLTran.Rollback();	
				objSQlComm.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Removes each JOURNAL line of one document and transaction number for the type chosen by
		/// strFromPosting. Unlike DeleteAllocation and both DeleteWIP methods, it neither rolls
		/// back nor disposes on failure; it records ErrorMsg and returns false, leaving the
		/// transaction to the caller.
		/// </summary>
		private bool DeleteFeesJournal(SqlCommand objSQlComm, string strDoc, int intRecTranID)
		{
			objSQlComm.Parameters.Clear();

			try
			{
				string strSQLComm;

				if (strFromPosting == "Currency Adjustment")
				{
					strSQLComm = "DELETE FROM JOURNAL WHERE TRANTYPE = 'Currency Adjustment' AND DOCNO = @DOCNO " +
						" AND TRANID = @TRANID";
				}
				else
				{
					strSQLComm = "DELETE FROM JOURNAL WHERE TRANTYPE = 'Fees Journal' AND DOCNO = @DOCNO " +
						" AND TRANID = @TRANID";
				}

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				objSQlComm.Parameters["@DOCNO"].Value = strDoc;

				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
			
				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Moves the difference between the new and previous allocation from BALANCE into
		/// ALLOCAMOUNT on one 'Bills Raised' WIP row. With dblAllocAmt 80 and dblPrevAllocAmt 50
		/// the delta is 30, so ALLOCAMOUNT rises by 30 and BALANCE falls by 30; a smaller new
		/// amount gives a negative delta and moves the value back. A WIP ID of 0 is reported as
		/// success without any statement being run.
		/// </summary>
		private bool UpdateWIPAllocAmount(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt,  int intWIPID)
		{
			//Even if dblPrevAllocAmt is negative it will add the difference
			if (intWIPID == 0)
				return true;

			objSQlComm.Parameters.Clear();
	
			try
			{
				string strSQLComm;

				// Both columns move by the same delta, so ALLOCAMOUNT plus BALANCE stays the same
				// for the row.
				strSQLComm = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, " +
					" BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TRANTYPE IN('Bill','Fees Journal') AND TRANSUBTYPE = 'Bills Raised'";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));

				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;

				objSQlComm.Parameters["@ID"].Value = intWIPID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
               ErrorMsg = e.ToString();	
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}

		}

		/// <summary>
		/// Adds the change in allocated amount and in discount to one JOURNAL row by ID, each as
		/// new minus previous. New allocation 40 with previous 0 and discount -5 with previous 0
		/// give ALLOCAMOUNT +40 and DISCAMOUNT -5. Passing negated amounts with zero previous
		/// values, as UpdateAllocationBalances does, subtracts them. A SqlException rolls back
		/// SQLTran and disposes the caller's command.
		/// </summary>
		private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, int intJournalID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
		{
			//Even if dblPrevAllocAmt is negative it will add the difference
			objSQlComm.Parameters.Clear();
			
			try
			{
				string strSQLComm;

				strSQLComm = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, " +
					" DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE ID = @ID";

				objSQlComm.CommandText = strSQLComm;

				objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));

				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));

				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;

				objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;

				objSQlComm.Parameters["@ID"].Value = intJournalID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				SQLTran.Rollback();
				objSQlComm.Dispose();
				return false;
			}

		}

		#region Nominal and Analysis balances
		
		/// <summary>
		/// Takes every non-control line of the transaction that contains journal row ID and adds
		/// its debit and credit, or subtracts them when Reverse is true, first on the
		/// NominalAnalysis row named by NOMINALID and then on that row's ACCHEADID row. The
		/// subquery skips period 9999, so a journal in that period finds no lines and the method
		/// returns true. A failing update returns false at once without rolling back, leaving
		/// earlier updates in SQLTran for the caller to keep or undo.
		/// </summary>
		public bool UpdateNomAnalBalance(bool Reverse)
		{
			SqlCommand objSQlComm = null;

			string strSQLComm = "";

			strSQLComm = "SELECT NOMINALID, DEBIT, CREDIT FROM JOURNAL ";
			strSQLComm += "WHERE TRANTYPE = @TRANTYPE AND TRANID IN ";
			strSQLComm += "(SELECT TRANID FROM JOURNAL WHERE ID=@ID AND PERIODNO <> 9999)  ";
			// When DraftBilling is "Yes", sales invoice and credit note lines count only when
			// signed off or with no status; otherwise only the Control subtype is left out.
			if (DraftBilling != "Yes")
			 strSQLComm += "AND TranSubType <> 'Control'";
			if (DraftBilling == "Yes")
				strSQLComm += "AND ((TranSubType <> 'Control' and TranType not in('Sales Invoice','Sales Credit Note')) ";
			if (DraftBilling == "Yes")
				strSQLComm += "or (TranSubType <> 'Control' and (TranType in('Sales Invoice','Sales Credit Note') and (CurrentStatus='Signed Off' ";
			if (DraftBilling == "Yes")
				strSQLComm += "or CurrentStatus is null or CurrentStatus='')))) ";
			
			if (Connection.State==ConnectionState.Closed)
			{
				Connection.Open();
			}			

			

			objSQlComm = new SqlCommand(strSQLComm, this.Connection);
			// A command on a connection with an open local transaction must carry that
			// transaction, and it also lets this read see the caller's uncommitted rows.
			objSQlComm.Transaction = SQLTran;
			objSQlComm.CommandText = strSQLComm;
			SqlDataReader objRdr=null;

			objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
			if (strFromPosting == "Currency Adjustment")
				objSQlComm.Parameters["@TRANTYPE"].Value = "Currency Adjustment"; 
			else
				objSQlComm.Parameters["@TRANTYPE"].Value = "Fees Journal"; 

			objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objSQlComm.Parameters["@ID"].Value = ID;

			objRdr = objSQlComm.ExecuteReader();

			// Rows are copied into a DataTable so the reader can be closed before the same
			// connection runs the updates, since by default a connection allows only one open
			// reader.
			DataTable tblNomin = new DataTable();

			// Add Columns to our in-memory Table to hold the Record
			tblNomin.Columns.Add("NOMINALID", System.Type.GetType("System.Int32"));
			tblNomin.Columns.Add("DEBIT", System.Type.GetType("System.Decimal"));
			tblNomin.Columns.Add("CREDIT", System.Type.GetType("System.Decimal"));

			while (objRdr.Read())
			{
			 // A NULL NOMINALID, DEBIT or CREDIT becomes an empty string here and the conversion
			 // throws; this loop sits outside any try, so the exception reaches the caller.
			 tblNomin.Rows.Add(new object[]{Convert.ToInt32(objRdr["NOMINALID"].ToString()), 
               Convert.ToDouble(objRdr["DEBIT"].ToString()), Convert.ToDouble(objRdr["CREDIT"].ToString())});
			}
			objRdr.Close();

			if(tblNomin.Rows.Count > 0)
			{

			//Put the @ variables OUTSIDE the FOR NEXT so the hold the new values
			strSQLComm = "";

			// With Reverse false, a line of DEBIT 100 and CREDIT 0 on NOMINALID 12 adds 100 to the
			// Debit of row 12; with Reverse true it subtracts 100.
			if (Reverse)
			{
				strSQLComm = "UPDATE NominalAnalysis SET Credit = Credit - @CREDIT, ";
				strSQLComm += "Debit = Debit - @DEBIT WHERE ID = @ID ";
			}
			else
			{
				strSQLComm = "UPDATE NominalAnalysis SET Credit = Credit + @CREDIT, ";
				strSQLComm += "Debit = Debit + @DEBIT WHERE ID = @ID ";
			}

			// Drops the @TRANTYPE and @ID parameters of the SELECT; the update's three parameters
			// are added once and refilled for each row.
			objSQlComm.Parameters.Clear();
			objSQlComm.CommandText = strSQLComm;
				
			objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
			objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
						
			//We might have two ID's to update - need the loop
			for (int i = 0; i < tblNomin.Rows.Count;i++)
			{	
			 try
			 {
				objSQlComm.Parameters["@ID"].Value = int.Parse(tblNomin.Rows[i]["NOMINALID"].ToString());
			    objSQlComm.Parameters["@CREDIT"].Value = double.Parse(tblNomin.Rows[i]["CREDIT"].ToString());
				objSQlComm.Parameters["@DEBIT"].Value =  double.Parse(tblNomin.Rows[i]["DEBIT"].ToString());
    			objSQlComm.ExecuteNonQuery();
			 }
			 catch
			 {
				return false;
			 }
			}

			// The second pass applies the same amounts to the parent row: the subquery turns each
			// NOMINALID into its ACCHEADID, so row 12 with ACCHEADID 3 also moves row 3. A NULL or
			// missing ACCHEADID matches no row, and the UPDATE then changes nothing without
			// raising an error.
			for (int i = 0; i< tblNomin.Rows.Count; i++)
			{
				try
				{
					//Get the ID of the record from NOMINALANALYSIS where this Nominal ID = ACCHEADID

					int intID = int.Parse(tblNomin.Rows[i]["NOMINALID"].ToString());
			
					strSQLComm = "";
					
					if (Reverse)
						strSQLComm = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT-@DEBIT, CREDIT=CREDIT-@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";
					else
						strSQLComm = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT+@DEBIT, CREDIT=CREDIT+@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";
					
					objSQlComm.CommandText = strSQLComm;
			
					// Unlike the first pass, this one rebuilds its parameters on each iteration
					// after setting the new command text.
					objSQlComm.Parameters.Clear();
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));

					objSQlComm.Parameters["@ID"].Value = intID;
					objSQlComm.Parameters["@CREDIT"].Value = double.Parse(tblNomin.Rows[i]["CREDIT"].ToString());
					objSQlComm.Parameters["@DEBIT"].Value =  double.Parse(tblNomin.Rows[i]["DEBIT"].ToString());
				
					objSQlComm.ExecuteNonQuery();
				}
				catch 
				{
				  return false;
				}
			}
				
				
			}
			objRdr.Close();
			objSQlComm.Dispose();
		
			return true;
		}

		
		#endregion

		/// <summary>
		/// Writes one 'Bills Raised' WIP row from this object's fields (intID, client, job, amounts
		/// and conversion values), with its type set by strFromPosting. The same client fills both
		/// PARENTCLIENTID and CLIENTID, and BALANCE, discount and both WIP account IDs start at 0.
		/// Both converted gross columns get ConvNetAmount plus ConvVATAmount, so 200 net and 40 VAT
		/// store 240 in each. A SqlException rolls back SQLTran.
		/// </summary>
		public bool InsertWIP()
		{
			SqlCommand objSQlComm = null;
			
			try
			{
				//Cost Centre Field added to Insert WIP statement
                string strSQLComm = "";
				strSQLComm = "INSERT INTO WIP(JOURNALID, TRANDATE, DOCNO, REFNO, TRANTYPE,";
				strSQLComm = strSQLComm + "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
				strSQLComm = strSQLComm + "VATAMOUNT, GROSSAMOUNT, BALANCE, ALLOCAMOUNT,";
				strSQLComm = strSQLComm + "DISCPERCENT, DISCAMOUNT, COSTCENTREID,";
				strSQLComm = strSQLComm + "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE,";
				strSQLComm = strSQLComm + "CONVNETAMOUNT,CONVVATAMOUNT,";
				strSQLComm = strSQLComm + "CONVGROSSAMOUNT, CONVGROSSAMOUNT1) ";
				strSQLComm = strSQLComm + " VALUES ";
				strSQLComm = strSQLComm + "(@JOURNALID, @TRANDATE, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
				strSQLComm = strSQLComm + "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
				strSQLComm = strSQLComm + "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
				strSQLComm = strSQLComm + "@DISCPERCENT, @DISCAMOUNT, @COSTCENTREID,";
				strSQLComm = strSQLComm + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE,";
				strSQLComm = strSQLComm + "@CONVNETAMOUNT,@CONVVATAMOUNT,";
				strSQLComm = strSQLComm + "@CONVGROSSAMOUNT, @CONVGROSSAMOUNT1)";

				objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				objSQlComm.Transaction = SQLTran;

				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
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
				objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));

				objSQlComm.Parameters["@JOURNALID"].Value = intID;
				objSQlComm.Parameters["@DOCNO"].Value = DocNo;
				objSQlComm.Parameters["@REFNO"].Value = RefNo;
				if (strFromPosting == "Currency Adjustment")
					objSQlComm.Parameters["@TRANTYPE"].Value = "Currency Adjustment";
				else
					objSQlComm.Parameters["@TRANTYPE"].Value = "Fees Journal";
				objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
				objSQlComm.Parameters["@TRANDATE"].Value = TranDate;
				objSQlComm.Parameters["@PARENTCLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
				objSQlComm.Parameters["@JOBID"].Value = intJobID;
				objSQlComm.Parameters["@WIPDRID"].Value = 0;
				objSQlComm.Parameters["@WIPCRID"].Value = 0;
				objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
				objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
				objSQlComm.Parameters["@BALANCE"].Value = 0;
				objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
				objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
				objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
				// CREATEDON and LASTCHANGEDON read the clock separately, so the two values can
				// differ by a few ticks.
				objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
				objSQlComm.Parameters["@YEARFLAG"].Value = YearFlag;
				objSQlComm.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
				objSQlComm.Parameters["@CONVVATAMOUNT"].Value = ConvVATAmount;
				objSQlComm.Parameters["@CONVNETAMOUNT"].Value = ConvNetAmount;
				objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = ConvNetAmount + ConvVATAmount;
				objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = ConvNetAmount + ConvVATAmount;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				SQLTran.Rollback();	
				objSQlComm.Dispose();
                return false;
			}
		}

		/// <summary>
		/// Deletes every WIP row of journal intID for the current type on a new command tied to
		/// SQLTran. A SqlException rolls back that transaction.
		/// </summary>
		public bool DeleteWIP()
		{
			SqlCommand objSQlComm = null;

			try
			{
				//Delete all WIP balances for the Fees Journal
                string strSQLComm = "";
				if (strFromPosting == "Currency Adjustment")
                    strSQLComm = "DELETE FROM WIP WHERE JOURNALID = @JOURNALID AND TRANTYPE = 'Currency Adjustment'";
				else
                    strSQLComm = "DELETE FROM WIP WHERE JOURNALID = @JOURNALID AND TRANTYPE = 'Fees Journal'";

				objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				objSQlComm.Transaction = SQLTran;
				
				objSQlComm.CommandText = strSQLComm;
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters["@JOURNALID"].Value = intID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				SQLTran.Rollback();			
				objSQlComm.Dispose();
                return false;
			}
		}

		/// <summary>
		/// Runs the same delete as the parameterless DeleteWIP, but for journal intJID and on the
		/// caller's command, whose parameters are cleared first. On failure it rolls back SQLTran
		/// and disposes that command.
		/// </summary>
		private bool DeleteWIP(SqlCommand objSQlComm, int intJID)
		{
			objSQlComm.Parameters.Clear();

			try
			{
                string strSQLComm = "";
				if (strFromPosting == "Currency Adjustment")
					strSQLComm = "DELETE FROM WIP WHERE TRANTYPE = 'Currency Adjustment' AND JOURNALID = @JOURNALID";
				else
					strSQLComm = "DELETE FROM WIP WHERE TRANTYPE = 'Fees Journal' AND JOURNALID = @JOURNALID";
				
				objSQlComm.CommandText = strSQLComm;
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters["@JOURNALID"].Value = intJID;

				objSQlComm.ExecuteNonQuery();

				return true;
			}
			catch (SqlException e)
			{
                ErrorMsg = e.ToString();
				SQLTran.Rollback();	
				objSQlComm.Dispose();
                return false;
			}
		}

		#endregion

		/// <summary>
		/// Sets strFeesMode, which the client and job balance methods read to choose a sign. The
		/// four listed purposes give Debit; any other value, null included, gives Credit.
		/// </summary>
		public void AssignFeesMode()
		{
			if (strPurpose == "Repayments" || strPurpose == "Rounding Debit" ||
				strPurpose == "Op. Bal (Dr.)" || strPurpose == "Op. Bal (Dr.) without VAT")
				strFeesMode = "Debit";
			else
				strFeesMode = "Credit";
		}

		/// <summary>
		/// Counterpart for currency adjustments: only a "Gain" purpose gives Debit, and every other
		/// value gives Credit.
		/// </summary>
		public void AssignCurrencyAdjMode()
		{
			if (strPurpose == "Gain") 
				strFeesMode = "Debit";
			else
				strFeesMode = "Credit";
		}

		/// <summary>
		/// Sends the opposite sign from UpdateClientFeesBalance: in Debit mode 150 is sent as -150,
		/// in Credit mode as +150. A zero amount sends nothing. The command starts with empty text
		/// and has SQLTran attached.
		/// </summary>
		public void ReverseClientFeesBalance(int intclient, double dblAmount)
		{
			//just to avoid unnecessary frequent trips
			if (dblAmount != 0)
			{
				SqlCommand objSQlComm = new SqlCommand("", this.Connection);
				objSQlComm.Transaction = SQLTran;

				if (strFeesMode == "Debit")
					Functions.UpdateClientFeesBalance(objSQlComm, intclient, -dblAmount);
				else
					Functions.UpdateClientFeesBalance(objSQlComm, intclient, dblAmount);
			}
		}

		/// <summary>
		/// Applies the amount to the current client intClientID: +amount in Debit mode and -amount
		/// in Credit mode. A zero amount is skipped.
		/// </summary>
		public void UpdateClientFeesBalance(double dblAmount)
		{
			//just to avoid unnecessary frequent trips
			if (dblAmount != 0)
			{
				SqlCommand objSQlComm = new SqlCommand("", this.Connection);
				objSQlComm.Transaction = SQLTran;

				if (strFeesMode == "Debit")
					Functions.UpdateClientFeesBalance(objSQlComm, intClientID, dblAmount);
				else
					Functions.UpdateClientFeesBalance(objSQlComm, intClientID, -dblAmount);
			}
		}

		/// <summary>
		/// Job counterpart of the two-argument client reversal: in Debit mode 150 is sent as -150,
		/// in Credit mode as +150, and zero sends nothing.
		/// </summary>
		public void ReverseJobFeesBalance(int JID, double dblAmount)
		{
			//just to avoid unnecessary frequent trips
			if (dblAmount != 0)
			{
				SqlCommand objSQlComm = new SqlCommand("", this.Connection);
				objSQlComm.Transaction = SQLTran;

				if (strFeesMode == "Debit")
					Functions.UpdateJobFeesBalance(objSQlComm, JID, -dblAmount);
				else
					Functions.UpdateJobFeesBalance(objSQlComm, JID, dblAmount);
			}
		}

		/// <summary>
		/// Applies the amount to job JID with the same sign rule as UpdateClientFeesBalance: + in
		/// Debit mode, - in Credit mode, nothing for zero.
		/// </summary>
		public void UpdateJobFeesBalance(int JID, double dblAmount)
		{
			//just to avoid unnecessary frequent trips
			if (dblAmount != 0)
			{
				SqlCommand objSQlComm = new SqlCommand("", this.Connection);
				objSQlComm.Transaction = SQLTran;

				if (strFeesMode == "Debit")
					Functions.UpdateJobFeesBalance(objSQlComm, JID, dblAmount);
				else
					Functions.UpdateJobFeesBalance(objSQlComm, JID, -dblAmount);
			}
		}

		/// <summary>
		/// Reverses the client balance for journal row intID. It sums GROSSAMOUNT of that row's
		/// Master Control line by client and passes the last client and sum read to the
		/// two-argument overload. With no matching row both stay 0, and the overload sends nothing.
		/// Any exception, including one from the balance update, is caught here after the reader
		/// and command are closed, so the caller gets no sign of failure.
		/// </summary>
		public void ReverseClientFeesBalance()
		{
			SqlCommand objSQlComm = null;
			SqlDataReader objRdr = null;

			try
			{
				string strSQLComm;
				if (strFromPosting == "Currency Adjustment")
				{
					strSQLComm = "Select CLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From	Journal Where TranType='Currency Adjustment' And ";
					strSQLComm += "TranSubType='Master Control' And ID = @JournalID Group By CLIENTID";
				}
				else
				{
					strSQLComm = "Select CLIENTID, SUM(GROSSAMOUNT) AS GROSSAMT From	Journal Where TranType='Fees Journal' And ";
					strSQLComm += "TranSubType='Master Control' And ID = @JournalID Group By CLIENTID";
				}

				objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				objSQlComm.Transaction = SQLTran;

				objSQlComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				objSQlComm.Parameters["@JournalID"].Value = intID;

				objRdr = objSQlComm.ExecuteReader();

				double dblAmount = 0;
				int intClient = 0;

				while (objRdr.Read())
				{
					intClient = int.Parse(objRdr["CLIENTID"].ToString());
					dblAmount = double.Parse(objRdr["GROSSAMT"].ToString());
				}

				objRdr.Close();
				objSQlComm.Dispose();

				//try to reverse it
				this.ReverseClientFeesBalance(intClient, dblAmount);

			}
			catch 
			{
				if (objRdr != null)
					objRdr.Close();
				if (objSQlComm != null)
					objSQlComm.Dispose();
			}
		}

		/// <summary>
		/// Job version of the parameterless client reversal. It sums GROSSAMOUNT of the Master
		/// Control line of intID by JOBID, passes the last job and sum read to
		/// ReverseJobFeesBalance, and catches any exception after closing the reader and command.
		/// </summary>
		public void ReverseJobFeesBalance()
		{
			SqlCommand objSQlComm = null;
			SqlDataReader objRdr = null;

			try
			{
				string strSQLComm;
				if (strFromPosting == "Currency Adjustment")
				{
					strSQLComm = "Select JOBID, SUM(GROSSAMOUNT) AS GROSSAMT From	Journal Where TranType='Currency Adjustment' And ";
					strSQLComm += "TranSubType='Master Control' And ID = @JournalID Group By JOBID";
				}
				else
				{
					strSQLComm = "Select JOBID, SUM(GROSSAMOUNT) AS GROSSAMT From	Journal Where TranType='Fees Journal' And ";
					strSQLComm += "TranSubType='Master Control' And ID = @JournalID Group By JOBID";
				}

				objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				objSQlComm.Transaction = SQLTran;

				objSQlComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
				objSQlComm.Parameters["@JournalID"].Value = intID;

				objRdr = objSQlComm.ExecuteReader();

				int intJobID = 0;
				double dblAmount = 0;

				while (objRdr.Read())
				{
					intJobID = int.Parse(objRdr["JOBID"].ToString());
					dblAmount = double.Parse(objRdr["GROSSAMT"].ToString());
				}

				objRdr.Close();
				objSQlComm.Dispose();

				//try to reverse it
				this.ReverseJobFeesBalance(intJobID, dblAmount);

			}
			catch 
			{
				if (objRdr != null)
					objRdr.Close();
				if (objSQlComm != null)
					objSQlComm.Dispose();
			}
		}
	}
}
