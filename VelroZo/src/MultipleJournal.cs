/*
 * Reads, inserts and deletes rows of the Journal table that belong to nominal journals, where
 * every line of one journal shares a TranID and each line posts a debit or credit to one nominal
 * account. Callers set Connection and the public properties, then call a fetch, insert or delete
 * method; results come back as DataTables or in the fields. Most failures are caught and reported
 * through ErrorMsg and ErrorType, with a false or null return where the method returns one. The
 * connection, command, reader and transaction are fields shared by all methods, so calls on one
 * instance must not overlap. To save several lines as one unit, call BeginTransaction, then
 * InsertData or DeleteBatchData as often as needed, then CommitTransaction or RollbackTransaction;
 * without BeginTransaction each of those calls opens and commits its own transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public class MultipleJournal
	{
		#region Private Variables


		/// <summary>
		/// The reader, connection, command and transaction are shared by every method;
		/// BeginTransaction leaves the command and transaction here for later InsertData and
		/// DeleteBatchData calls to reuse.
		/// </summary>
		SqlDataReader sqlReader = null;
		SqlConnection sqlConn = null;
		SqlCommand		sqlComm = null;
		SqlTransaction	sqlTran = null;
		/// <summary>
		/// Holds the text of the SQL most recently built; each method overwrites it before running
		/// a query.
		/// </summary>
		string strSQL;

		/// <summary>
		/// Row key of a single journal line; FetchData() and DeleteOneData act on it, and
		/// InitDatabaseFields does not reset it.
		/// </summary>
		int 	intID;
		/// <summary>
		/// Journal number shared by all lines of one journal; a value of zero or less makes
		/// InsertData allocate a new one.
		/// </summary>
		int 	intTranID;
		string 	strTranType;
		string 	strTranSubType;
		string 	strDocNo;
		string 	strRefNo;

		DateTime 	dtTranDate;
		/// <summary>
		/// Period 9999 marks a future period: it is shown as "Future Period", and InsertData skips
		/// the nominal balance update for it.
		/// </summary>
		int 	intPeriodNo;
		string 	strPeriodDesc;
		string 	strHeaderNarration;
		int 	intNominalID;
		string 	strNominalCode;
		double 	dblDebit;
		double 	dblCredit;
		string 	strNarration;
		
		int 	intCreatedBy;
		DateTime	dtCreatedOn;
		int 	intLastChangedBy;
		DateTime 	dtLastChangedOn;
		string	strErrMsg, strErrType;
		int		intCostCentreID;
		/// <summary>
		/// True between BeginTransaction and CommitTransaction or RollbackTransaction; InsertData
		/// and DeleteBatchData then use the shared transaction and leave committing to the caller.
		/// </summary>
		bool	boolInTran;
		/// <summary>
		/// When above zero, FetchData(int) adds this currency as an exclusion to its currency join.
		/// </summary>
		int intPracticeCurrencyID;
		/// <summary>
		/// Saved to the ConvGrossAmount1 column by InsertData and read back by FetchData(int) as
		/// CurrencyAmount.
		/// </summary>
		double dblConvGrossAmount1;
		
		#endregion

		/// <summary>
		/// Starts with every field at its empty default, so dates hold year 1 and are saved as NULL
		/// until a caller sets them.
		/// </summary>
		public MultipleJournal()
		{
			InitDatabaseFields();
		}

		#region Local Functions


		/// <summary>
		/// Year 1 is the unset date that InitDatabaseFields assigns, so such dates are sent as
		/// NULL; any later date is sent as is.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull;
		}


		/// <summary>
		/// A null string becomes a NULL Char parameter; any other string is trimmed and sent as
		/// VarChar, so "" and "  " both store an empty string, not NULL.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = Convert.DBNull;
			}
			else
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = strValue.Trim();
			}
		}


		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}

		/// <summary>
		/// Leaves intID, strTranSubType, boolInTran and the connection objects as they are, so
		/// FetchData() can call it without losing the ID to load or ending an open transaction.
		/// </summary>
		public void InitDatabaseFields()
		{
			intTranID = 0;
			strTranType = "";
			strDocNo = "";
			strRefNo = "";
			dtTranDate = new DateTime(1,1,1);
			intPeriodNo = 0;
			strPeriodDesc = "";
			strHeaderNarration = "";
			intNominalID = 0 ;
			strNominalCode = "";
			dblDebit = 0;
			dblCredit = 0;
			strNarration = "" ;
			intCreatedBy = 0 ;
			dtCreatedOn = new DateTime (1,1,1) ;
			intLastChangedBy = 0 ;
			dtLastChangedOn = new DateTime (1,1,1) ;
			strErrMsg = "" ;
			strErrType = "" ;
			intCostCentreID = 0;
			intPracticeCurrencyID = 0;
			dblConvGrossAmount1 = 0;
		}
		#endregion
		#region Database functions

		/// <summary>
		/// Lists all nominal journal lines, either one row per line or, when boolSummary is true,
		/// one row per TranID. "Current Year Transactions" keeps YearFlag 'C', "Previous Year
		/// Transactions" keeps 'L', and any other value applies no year filter. On failure the
		/// error is stored and the table is returned with whatever rows were added.
		/// </summary>
		public DataTable FetchGridData(bool boolSummary, string TransactionYear) 
		{
			DataTable objDataSet = new DataTable();
			
			strSQL = "SELECT J.TranID, J.ID, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
			strSQL += "J.TranSubType, J.HeaderNarration, J.NominalID, J.CostCentreID, J.Debit, J.Credit, ";
			strSQL += "J.RefNo, J.DocNo, J.Narration, N.Code NominalCode, N.Description NominalDesc, ";
			strSQL += "C.Code CostCentreCode, C.Description CostCentreDesc, J.YearFlag ";
			strSQL += "FROM Journal J ";
			strSQL += "LEFT JOIN NominalAnalysis N on J.NominalID = N.ID ";
			strSQL += "LEFT JOIN CostCentre C on J.CostCentreID = C.ID ";
			strSQL += "LEFT JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
			strSQL += "WHERE J.TranType = 'Nominal Journal' ";
			if (TransactionYear == "Current Year Transactions") strSQL += "AND J.YearFlag = 'C' ";
			else if (TransactionYear == "Previous Year Transactions") strSQL += "AND J.YearFlag = 'L' ";
			// Ordering by TranID is what lets the summary loop group lines by watching for a
			// change of TranID.
			strSQL += "ORDER BY J.TranID, N.Code, N.Description ";

			try 
			{
				sqlComm = new SqlCommand (strSQL, sqlConn);

				// Closing first means Open below always starts from a closed connection, whatever
				// state an earlier call left it in.
				if (sqlComm.Connection.State != ConnectionState.Closed) 
				{
					sqlComm.Connection.Close();
				}

				sqlComm.Connection.Open();					
				sqlReader = sqlComm.ExecuteReader();

				// Summary mode: lines are folded into one row per TranID, carrying the header
				// values of its last line read.
				if (boolSummary)
				{
					objDataSet.Columns.Add("ID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("TranID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("TrnDate", Type.GetType("System.DateTime"));
					objDataSet.Columns.Add("DocNo", Type.GetType("System.String"));
					objDataSet.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("PeriodDesc", Type.GetType("System.String"));
					objDataSet.Columns.Add("HeaderNarration", Type.GetType("System.String"));
					objDataSet.Columns.Add("TranSubType", Type.GetType("System.String"));
					objDataSet.Columns.Add("Amount", Type.GetType("System.Decimal"));
					objDataSet.Columns.Add("DebitAc", Type.GetType("System.String"));
					objDataSet.Columns.Add("CreditAc", Type.GetType("System.String"));
					objDataSet.Columns.Add("YearFlag", Type.GetType("System.String"));
		
					// Per-group accumulators: strDebitAc and strCreditAc hold the one account seen
					// on that side, or "Multiple", and dblAmount the running debit total.
					string strDebitAc, strCreditAc, strNomAc, strYear;
					double dblAmount = 0;
					int intHoldTranID = 0;
					
					dblDebit = 0;
					dblCredit = 0;
					strDebitAc = "";
					strCreditAc = "";
					strNomAc = "";
					strYear = "";

					// Example: TranID 5 has debits of 100 to account A and 50 to account B and a
					// credit of 150 to account C; its row shows Amount 150, DebitAc "Multiple" and
					// CreditAc set to C's code and description. The row is written when the first
					// line of TranID 6 arrives.
					while(sqlReader.Read()) 
					{
						intID = Convert.ToInt32(sqlReader["ID"]);
						intTranID = Convert.ToInt32(sqlReader["TranID"]);
						// Seeding the held TranID from the first line keeps the change test below
						// from writing an empty group before any data is read.
						if (intHoldTranID == 0) intHoldTranID = intTranID;
						if (intHoldTranID != intTranID)
						{
							objDataSet.Rows.Add (new object[] 
								{ 
									intID, 
									intHoldTranID, 
									dtTranDate, 
									strDocNo, 
									intPeriodNo, 
									strPeriodDesc, 
									strHeaderNarration, 
									strTranSubType, 
									dblAmount, 
									strDebitAc, 
									strCreditAc,
									strYear
								});
							// Only the amount and account columns are reset per group; the other
							// header values are overwritten by each line read.
							dblAmount = 0;
							strDebitAc = "";
							strCreditAc = "";
						}
						strDocNo = Convert.ToString(sqlReader["DocNo"]);
						dtTranDate = Convert.ToDateTime(sqlReader["TranDate"]);
						intPeriodNo = Convert.ToInt32(sqlReader["PeriodNo"]);
						// YearFlag 'C' lines show the period description; lines with any other
						// flag show "Previous Year".
						if (Convert.ToString(sqlReader["YearFlag"]) == "C")
						{
							if (intPeriodNo == 9999) strPeriodDesc = "Future Period";
							else strPeriodDesc = Convert.ToString(sqlReader["PeriodDesc"]);
						}
						else
						{
							strPeriodDesc = "Previous Year";
						}
						strTranSubType = Convert.ToString(sqlReader["TranSubType"]);
						strHeaderNarration = Convert.ToString(sqlReader["HeaderNarration"]);
						dblDebit = Convert.ToDouble(sqlReader["Debit"]);
						dblCredit = Convert.ToDouble(sqlReader["Credit"]);
						// Code and description joined by four spaces form the display name; two
						// lines on the same account give identical strings, so only a different
						// account switches the column to "Multiple".
						strNomAc = Convert.ToString(sqlReader["NominalCode"]) + "    "
							+ Convert.ToString(sqlReader["NominalDesc"]);
						strYear = Convert.ToString(sqlReader["YearFlag"]);
						if (dblDebit > 0)
						{
							if (strDebitAc.Trim().Length == 0) strDebitAc = strNomAc;
							else if (strDebitAc != strNomAc) strDebitAc = "Multiple";
						}
						if (dblCredit > 0)
						{
							if (strCreditAc.Trim().Length == 0) strCreditAc = strNomAc;
							else if (strCreditAc != strNomAc) strCreditAc = "Multiple";
						}
						// Amount is the sum of debits only; credits affect nothing but CreditAc.
						dblAmount = dblAmount + dblDebit;
						intHoldTranID = intTranID;
					}
					// Writes the last group, which no TranID change follows; with no rows read the
					// held ID stays 0 and nothing is added.
					if (intHoldTranID > 0)
					{
						objDataSet.Rows.Add (new object[] 
							{ 
								intID, 
								intTranID, 
								dtTranDate, 
								strDocNo, 
								intPeriodNo, 
								strPeriodDesc, 
								strHeaderNarration,
								strTranSubType, 
								dblAmount, 
								strDebitAc, 
								strCreditAc,
								strYear
							});
					}
				}
				else
				{
					// Detail mode: one output row per journal line, with account and cost centre
					// shown as code and description joined by four spaces.
					objDataSet.Columns.Add("ID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("TranID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("TrnDate", Type.GetType("System.DateTime"));
					objDataSet.Columns.Add("DocNo", Type.GetType("System.String"));
					objDataSet.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("PeriodDesc", Type.GetType("System.String"));
					objDataSet.Columns.Add("NominalID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("NominalAccount", Type.GetType("System.String"));
					objDataSet.Columns.Add("CostCentreID", Type.GetType("System.Int32"));
					objDataSet.Columns.Add("CostCentre", Type.GetType("System.String"));
					objDataSet.Columns.Add("RefNo", Type.GetType("System.String"));
					objDataSet.Columns.Add("Notes", Type.GetType("System.String"));
					objDataSet.Columns.Add("DebitAmount", Type.GetType("System.Decimal"));
					objDataSet.Columns.Add("CreditAmount", Type.GetType("System.Decimal"));
					objDataSet.Columns.Add("YearFlag", Type.GetType("System.String"));

					while(sqlReader.Read()) 
					{
						if (Convert.ToString(sqlReader["YearFlag"]) == "C")
						{
							if (Convert.ToInt32(sqlReader["PeriodNo"]) == 9999) strPeriodDesc = "Future Period";
							else strPeriodDesc = Convert.ToString(sqlReader["PeriodDesc"]);
						}
						else
						{
							strPeriodDesc = "Previous Year";
						}
						objDataSet.Rows.Add (new object[] 
						{
							Convert.ToInt32(sqlReader["ID"]), 
							Convert.ToInt32(sqlReader["TranID"]), 
							Convert.ToDateTime(sqlReader["TranDate"]), 
							Convert.ToString(sqlReader["DocNo"]),
							Convert.ToInt32(sqlReader["PeriodNo"]), 
							strPeriodDesc,
							Convert.ToInt32(sqlReader["NominalID"]), 
							Convert.ToString(sqlReader["NominalCode"]) + "    " + Convert.ToString(sqlReader["NominalDesc"]), 
							Convert.ToInt32(sqlReader["CostCentreID"]), 
							Convert.ToString(sqlReader["CostCentreCode"]) + "    " + Convert.ToString(sqlReader["CostCentreDesc"]), 
							Convert.ToString(sqlReader["RefNo"]), 
							Convert.ToString(sqlReader["Narration"]), 
							Convert.ToDouble(sqlReader["Debit"]),
							Convert.ToDouble(sqlReader["Credit"]),
							Convert.ToString(sqlReader["YearFlag"])
						});
					}
				}
				sqlReader.Close();
				sqlComm.Dispose();
			}
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				strErrType = "System";
			}
			return objDataSet;
		}

		/// <summary>
		/// Loads every line of the journal whose TranID is intTrnID, ordered by row ID, with
		/// account, cost centre and currency details; returns null and fills ErrorMsg on failure.
		/// </summary>
		public DataTable FetchData(int intTrnID) 
		{
			DataTable objDataSet = null;
			SqlDataAdapter objDataAdapter = null;

			try 
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;					

				// Columns declared before Fill fix their types; Fill adds query columns not
				// declared here, such as YearFlag, with the types the reader reports.
				objDataSet = new DataTable();
		
				objDataSet.Columns.Add("ID", Type.GetType("System.Int64"));
				objDataSet.Columns.Add("TranID", Type.GetType("System.Int64"));
				objDataSet.Columns.Add("TranDate", Type.GetType("System.DateTime"));
				objDataSet.Columns.Add("PeriodNo", Type.GetType("System.Int64"));
				objDataSet.Columns.Add("PeriodDesc", Type.GetType("System.String"));
				objDataSet.Columns.Add("TranSubType", Type.GetType("System.String"));
				objDataSet.Columns.Add("HeaderNarration", Type.GetType("System.String"));
				objDataSet.Columns.Add("NominalID", Type.GetType("System.Int64"));
				objDataSet.Columns.Add("NominalCode", Type.GetType("System.String"));
				objDataSet.Columns.Add("DocNo", Type.GetType("System.String"));
				objDataSet.Columns.Add("RefNo", Type.GetType("System.String"));
				objDataSet.Columns.Add("CostCentreID", Type.GetType("System.Int64"));
				objDataSet.Columns.Add("NominalDesc", Type.GetType("System.String"));
				objDataSet.Columns.Add("Narration", Type.GetType("System.String"));
				objDataSet.Columns.Add("Debit", Type.GetType("System.Double"));
				objDataSet.Columns.Add("Credit", Type.GetType("System.Double"));
				objDataSet.Columns.Add("CostCentreCode", Type.GetType("System.String"));
				objDataSet.Columns.Add("CostCentreDesc", Type.GetType("System.String"));
				objDataSet.Columns.Add("Locked", Type.GetType("System.String"));
				objDataSet.Columns.Add("CurrencySymbol", Type.GetType("System.String"));
				objDataSet.Columns.Add("CurrencyAmount", Type.GetType("System.Decimal"));
				objDataSet.Columns.Add("CurrencyID", Type.GetType("System.Int64"));
				
				objDataAdapter = new SqlDataAdapter();

				strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc,  ";
				strSQL += "J.TranSubType, J.HeaderNarration, J.NominalID, N.Code NominalCode,";
				strSQL += "J.DocNo, J.RefNo, J.CostCentreID, N.Description NominalDesc, ";
				strSQL += "J.Narration, J.Debit, J.Credit, CC.Code CostCentreCode, ";
				strSQL += "CC.Description CostCentreDesc, N.Locked, J.YearFlag,J.ConvGrossAmount1 as CurrencyAmount, ";
				strSQL += "currency.CurrencySymbol,N.currencyID ";
				strSQL += "FROM Journal J ";
				strSQL += "LEFT JOIN NominalAnalysis N on J.NominalID = N.ID ";
				strSQL += "LEFT JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				strSQL += "LEFT JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
				strSQL += "LEFT JOIN currency ON currency.ID = N.currencyID ";
				// The condition becomes part of the ON clause of the currency LEFT JOIN, so lines
				// whose account uses the practice currency keep their rows but get an empty
				// CurrencySymbol.
				if (intPracticeCurrencyID>0) strSQL = strSQL + " and currency.ID<>" + intPracticeCurrencyID.ToString();
				strSQL += " WHERE TranID = @TrnID and TranType = 'Nominal Journal' ";
				strSQL += "Order By J.ID";

				sqlComm.CommandText = strSQL; 
				sqlComm.Parameters.Clear();					
				
				sqlComm.Parameters.Add(new SqlParameter("@TrnID", SqlDbType.Int));
				sqlComm.Parameters["@TrnID"].Value = intTrnID;

				objDataAdapter.SelectCommand = sqlComm;
				objDataAdapter.Fill(objDataSet);

				sqlConn.Close();
				objDataAdapter.Dispose();
				sqlComm.Dispose();
				
				return objDataSet;
			}
			catch (Exception e) 
			{
				strErrMsg = e.ToString();
				strErrType = "System";

				sqlConn.Close();
				objDataAdapter.Dispose();
				sqlComm.Dispose();
				return null;
			}
		}




		/// <summary>
		/// Loads one journal line, chosen by the ID property, into the fields. Returns true even
		/// when no row matches, leaving the fields at their defaults; returns false only when an
		/// exception is caught.
		/// </summary>
		public bool FetchData() 
		{
			// Resetting first means values from an earlier load cannot remain when the row has
			// NULL columns.
			InitDatabaseFields();

			strSQL = "SELECT J.DocNO, J.RefNO, J.CostCentreID, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
			strSQL += "J.NominalID, J.Debit, J.Credit, J.Narration, J.YearFlag ";
			strSQL += "FROM Journal J ";
			strSQL += "LEFT JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
			strSQL += "WHERE ID = @ID ";

			try 
			{
				sqlComm = new SqlCommand (strSQL, sqlConn);

				if (sqlComm.Connection.State != ConnectionState.Closed) 
				{
					sqlComm.Connection.Close();
				}
    	
				AddIntParameter (sqlComm, "@ID", intID);

				sqlComm.Connection.Open();					
				sqlReader = sqlComm.ExecuteReader();
				
				// DBNull converts to an empty string, so each length test below leaves its field
				// at the default when the column is NULL.
				if(sqlReader.Read()) 
				{
					strDocNo = sqlReader["DocNO"].ToString();
					strRefNo = sqlReader["RefNO"].ToString();
					strNarration =  sqlReader["Narration"].ToString();
					if (sqlReader["TranDate"].ToString().Length > 0) dtTranDate =  Convert.ToDateTime(sqlReader["TranDate"].ToString());
					if (sqlReader["PeriodNo"].ToString().Length > 0) intPeriodNo = Convert.ToInt32(sqlReader["PeriodNo"]);
					if (Convert.ToString(sqlReader["YearFlag"]) == "C")
					{
						if (intPeriodNo == 9999) strPeriodDesc = "Future Period";
						else strPeriodDesc = Convert.ToString(sqlReader["PeriodDesc"]);
					}
					else
					{
						strPeriodDesc = "Previous Year";
					}
					if (sqlReader["NominalID"].ToString().Length > 0) intNominalID = Convert.ToInt32(sqlReader["NominalID"].ToString());
					if (sqlReader["Debit"].ToString().Length > 0) dblDebit = Convert.ToDouble(sqlReader["Debit"].ToString());
					if (sqlReader["Credit"].ToString().Length > 0) dblCredit = Convert.ToDouble(sqlReader["Credit"].ToString());
					if (sqlReader["CostCentreID"].ToString().Length > 0) intCostCentreID = Convert.ToInt32(sqlReader["CostCentreID"]);
				}
				sqlReader.Close();
				sqlComm.Dispose();
				return true;
			}
			catch (Exception e) 
			{
				ErrorMsg = e.ToString();
				strErrType = "System";
				return false;
			}
		}

		/// <summary>
		/// Opens a fresh connection and a transaction with a command bound to them, then sets
		/// boolInTran so InsertData and DeleteBatchData join it. Must be followed by
		/// CommitTransaction or RollbackTransaction, which close the connection and clear the flag.
		/// </summary>
		public bool BeginTransaction() 
		{

			try 
			{
				if (sqlConn.State == ConnectionState.Open) 
				{
					sqlConn.Close();
				}
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.Transaction = sqlTran;
				boolInTran = true;
				return true;	
			}
			catch (Exception e) 
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Commits all work done since BeginTransaction, disposes the shared command and closes the
		/// connection; any error goes to ErrorMsg.
		/// </summary>
		public void CommitTransaction() 
		{
			try 
			{
				sqlTran.Commit();
				sqlComm.Dispose();
                this.Connection.Close();
				boolInTran = false;			
			}
			catch (Exception e) 
			{
				ErrorMsg = e.ToString();
			}
		}

		/// <summary>
		/// Undoes all work done since BeginTransaction, then releases the command and connection
		/// the same way CommitTransaction does.
		/// </summary>
		public void RollbackTransaction() 
		{
			try 
			{
				sqlTran.Rollback();
				sqlComm.Dispose();
                this.Connection.Close();
				boolInTran = false;			
			}
			catch (Exception e) 
			{
				ErrorMsg = e.ToString();
			}
		}

		/// <summary>
		/// Inserts one journal line from the fields and updates the nominal account balance, inside
		/// the shared transaction if one is open, or else in its own transaction that it commits or
		/// rolls back. Shows the wait cursor while running.
		/// </summary>
		public bool InsertData() 
		{
			Cursor.Current = Cursors.WaitCursor;

			try 
			{ 
				if (!boolInTran)
				{
					if (sqlConn.State == ConnectionState.Open) 
					{
						sqlConn.Close();
					}
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();			
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

				// Example: if the highest existing nominal journal TranID is 41 this line gets 42,
				// or 1 if none exist. The value stays in intTranID, so further lines inserted for
				// the same journal reuse it.
				if (intTranID <= 0)
				{
					strSQL = "SELECT MAX(TRANID) AS MAXID FROM JOURNAL ";
					strSQL += "WHERE TranType = 'Nominal Journal' ";

					sqlComm.Parameters.Clear();
					sqlComm.CommandText = strSQL;
					sqlReader = sqlComm.ExecuteReader();
					intTranID = 1;
					if (sqlReader.Read())
						if (sqlReader["MAXID"] != DBNull.Value)
							intTranID = Convert.ToInt32(sqlReader["MAXID"]) + 1;
					sqlReader.Close();
				}

				strSQL = "INSERT INTO Journal (DocNo, TranDate, PeriodNo, TranType, TranSubType, ";
				strSQL += "TranID, HeaderNarration, NominalID, RefNo, CostCentreID, Narration, ";
				strSQL += "Debit, Credit, YearFlag, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,ConvGrossAmount1) ";
				strSQL += "VALUES (@DocNo, @TranDate, @PeriodNo, @TranType, @TranSubType, ";
				strSQL += "@TranID, @HeaderNarration, @NominalID, @RefNo, @CostCentreID, ";
				strSQL += "@Narration, @Debit, @Credit, @YearFlag, @CreatedBy, @CreatedOn, ";
				strSQL += "@LastChangedBy, @LastChangedOn,@ConvGrossAmount1)";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
			
				AddCharParameter(sqlComm, "@DocNo", strDocNo);
				AddDateParameter(sqlComm, "@TranDate", dtTranDate);
				AddIntParameter(sqlComm, "@PeriodNo", intPeriodNo);
				AddCharParameter(sqlComm, "@TranType", strTranType);
				AddCharParameter(sqlComm, "@TranSubType", strTranSubType);
				AddIntParameter(sqlComm, "@TranID", intTranID);
				AddCharParameter(sqlComm, "@HeaderNarration", strHeaderNarration);
				AddIntParameter(sqlComm, "@NominalID", intNominalID);
				AddCharParameter(sqlComm, "@RefNo", strRefNo);
				AddIntParameter (sqlComm, "@CostCentreID", intCostCentreID);
				AddCharParameter(sqlComm, "@Narration", strNarration);
				AddDblParameter(sqlComm, "@Debit", dblDebit);
				AddDblParameter(sqlComm, "@Credit", dblCredit);
				// Every line is inserted with YearFlag 'C', whatever year its period falls in.
				AddCharParameter(sqlComm, "@YearFlag", "C");
				AddIntParameter(sqlComm, "@CreatedBy", intCreatedBy);
				AddDateParameter(sqlComm, "@CreatedOn", dtCreatedOn);
				AddIntParameter(sqlComm, "@LastChangedBy", intLastChangedBy);
				AddDateParameter(sqlComm, "@LastChangedOn", dtLastChangedOn);
				AddDblParameter(sqlComm, "@ConvGrossAmount1", dblConvGrossAmount1);
				sqlComm.ExecuteNonQuery();

				// Passing the shared command keeps the balance update in the same transaction as
				// the insert, so a rollback undoes both.
				if (intPeriodNo != 9999) Functions.UpdateNomAnalBalance(sqlComm, intNominalID, dblCredit, dblDebit);

				if (!boolInTran)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return true;		
			} 
			catch (Exception e) 
			{				
				strErrMsg = e.ToString();
				strErrType = "System";

				// Only a transaction this call started is rolled back here; inside
				// BeginTransaction the caller must call RollbackTransaction.
				if (!boolInTran)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Deletes all lines of the journal in TranID after reversing their balance effect, using
		/// the shared transaction if one is open. Only SqlException is caught here.
		/// </summary>
		public bool DeleteBatchData() 
		{
			Cursor.Current = Cursors.WaitCursor;

			try 
			{ 
				if (!boolInTran)
				{
					sqlComm = new SqlCommand();
					if (sqlConn.State == ConnectionState.Open) 
					{
						sqlConn.Close();
					}
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }
				// Runs before the DELETE, while the journal's lines still exist in the table.
				Functions.UpdateNomAnalBalance(sqlComm, true, intTranID, "Nominal Journal");

				strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
				strSQL += "TranType = 'Nominal Journal' ";

				sqlComm.CommandText = strSQL; 
				sqlComm.Parameters.Clear();					
				
				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();

				if (!boolInTran)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return true;		
			} 
			catch (SqlException e) 
			{				
				ErrorMsg = e.ToString();

				if (!boolInTran)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Deletes the single line in ID after adjusting its balance, always in a new transaction
		/// of its own on a reopened connection, whatever boolInTran says.
		/// </summary>
		public bool DeleteOneData() 
		{
			try 
			{
				if (sqlConn.State == ConnectionState.Open) 
					sqlConn.Close();
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Transaction = sqlTran;
				sqlComm.Connection = sqlConn;
				Functions.UpdateNomAnalBalance(sqlComm, intID, true);
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = "DELETE FROM Journal WHERE ID = @ID ";
				AddIntParameter(sqlComm, "@ID", intID);
				sqlComm.ExecuteNonQuery();
				sqlTran.Commit();
				sqlComm.Dispose();
				return true;
			}
			catch (Exception e)
			{				
				strErrMsg = e.ToString();
				strErrType = "System";
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				return false;
			}
		}
		// Lock Functions
		public bool SetLock()
		{
		try
		{
			bool boolRetValue;
			// The lock key is code "ME" plus TranID, owned by the user in LastChangedBy, so both
			// must be set before SetLock is called.
			UserLock objLock = new UserLock();

			objLock.Connection = this.Connection;
			objLock.UserID = this.LastChangedBy;
			objLock.LockCode = "ME";
			objLock.LockUNO = this.TranID;
			boolRetValue = objLock.Insertlock();
			// On failure the lock's own message gets "this Multiple Entry Journal" appended,
			// forming the text shown to the user.
			if (!boolRetValue) this.ErrorMsg = objLock.ErrorMsg + "this Multiple Entry Journal";
			return boolRetValue;
		}
		catch (Exception e)
		{
			this.ErrorMsg = e.ToString();
			return false;
		}
		}

		/// <summary>
		/// Builds the same "ME" plus TranID key as SetLock, so TranID and LastChangedBy must hold
		/// the values used when the lock was set.
		/// </summary>
		public bool ReleaseLock()
		{
		try
		{
			UserLock objLock = new UserLock();

			objLock.Connection = this.Connection;
			objLock.UserID = this.LastChangedBy;
			objLock.LockCode = "ME";
			objLock.LockUNO = this.TranID;
			return objLock.Releaselock();
	
				}
		catch (Exception e)
		{
			this.ErrorMsg = e.ToString();
			return false;
		}
		}
	
				#endregion

		#region Public Properties
		/// <summary>
		/// Identifies a single journal line for FetchData() and DeleteOneData.
		/// </summary>
		public int ID
		{
			get {return intID;}
			set {intID = value;}
		}

		/// <summary>
		/// Set it before DeleteBatchData, SetLock or ReleaseLock; leave it at 0 for the first
		/// InsertData of a new journal.
		/// </summary>
		public int TranID
		{
			get {return intTranID;}
			set {intTranID = value;}
		}

		/// <summary>
		/// Stored as given by InsertData; every query here reads only rows whose TranType is
		/// 'Nominal Journal'.
		/// </summary>
		public string TranType 
		{
			get {return strTranType;}
			set {strTranType = value;}
		}
		public string TranSubType 
		{
			get {return strTranSubType;}
			set {strTranSubType = value;}
		}
		public string DocNo
		{
			get {return strDocNo;}
			set {strDocNo = value;}
		}

		public string RefNo 
		{
			get {return strRefNo;}
			set {strRefNo = value;}
		}

		public DateTime TranDate 
		{
			get {return dtTranDate;}
			set {dtTranDate = value;}
		}

		public int PeriodNo 
		{
			get {return intPeriodNo;}
			set {intPeriodNo = value;}
		}

		public string PeriodDesc 
		{
			get {return strPeriodDesc;}
			set {strPeriodDesc = value;}
		}

		public string HeaderNarration 
		{
			get {return strHeaderNarration;}
			set {strHeaderNarration = value;}
		}

		public int NominalID 
		{
			get {return intNominalID;}
			set {intNominalID = value;}
		}

		public string NominalCode 
		{
			get {return strNominalCode;}
			set {strNominalCode = value;}
		}

		public double Debit 
		{
			get {return dblDebit;}
			set {dblDebit = value;}
		}

		public double Credit 
		{
			get {return dblCredit;}
			set {dblCredit = value;}
		}

		public string Narration 
		{
			get {return strNarration;}
			set {strNarration = value;}
		}

		public int CreatedBy 
		{
			get {return intCreatedBy;}
			set {intCreatedBy = value;}
		}

		public DateTime CreatedOn 
		{
			get {return dtCreatedOn;}
			set {dtCreatedOn = value;}
		}

		public int LastChangedBy 
		{
			get {return intLastChangedBy;}
			set {intLastChangedBy = value;}
		}

		public DateTime LastChangedOn 
		{
			get {return dtLastChangedOn;}
			set {dtLastChangedOn = value;}
		}

		/// <summary>
		/// Holds the text of the last caught exception; InitDatabaseFields, which FetchData()
		/// calls, clears it.
		/// </summary>
		public string ErrorMsg 
		{
			get {return strErrMsg;}
			set {strErrMsg = value;}
		}

		public string ErrorType 
		{
			get {return strErrType;}
			set {strErrType = value;}
		}

		public int CostCentreID
		{
			get {return intCostCentreID;}
			set {intCostCentreID = value;}
		}

		/// <summary>
		/// Must be set before any data method; the methods open and close it themselves.
		/// </summary>
		public SqlConnection Connection
		{
			get {return sqlConn; }
			set {sqlConn = value;} 
		}

		public int PracticeCurrencyID
		{
			get { return intPracticeCurrencyID; }
			set { intPracticeCurrencyID = value; }
		}

		public double ConvGrossAmount1
		{
			get { return dblConvGrossAmount1; }
			set { dblConvGrossAmount1 = value; }
		}
		#endregion
	}

}
