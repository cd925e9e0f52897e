/*
 * Posts and reverses the ledger rows of a receipt. InsertBillforSplit writes one split line into
 * JOURNAL: a VAT row first when a VAT ID is given, then an Analysis row that points back to it.
 * Nominal balances are moved through Functions.UpdateNomAnalBalance. The two UpdateNominalBalances
 * overloads and UpdateAllocationBalances read a posted receipt's JOURNAL and ALLOCATION rows and
 * post negated movements, and the three Delete methods then remove the WIP, ALLOCATION and JOURNAL
 * rows. The readers must run before the deletes, because they find their rows by the same ADJID,
 * DOCNO and TRANID values the deletes remove.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace VelroZo
{
	public partial class Receipt 
	{
		/// <summary>
		/// Writes one split line of the receipt held in the class fields (intTranID, strDocNo,
		/// dtTranDate, dblCurrencyFactor and the rest). Amounts come in the entered currency and
		/// are divided by dblCurrencyFactor and rounded to 2 places before storing. Returns true
		/// after both inserts, or false on a SqlException with the text in ErrorMsg. The method
		/// does not remove a VAT row already written if the later Analysis insert fails.
		/// </summary>
		public bool InsertBillforSplit(SqlCommand objSQlComm, double GROSS, int VATID, string VATCode, double VATRate
			,double VATAmt, int CostID, int NomID, string Narr, double Discount)
		{
			// A zero gross line writes nothing and still counts as success, so callers can pass
			// every split line without filtering empty ones.
			if (GROSS == 0)
			{
				return true;
			}
			else
			{
				// Clears parameters left on the shared command by whatever ran on it before.
				objSQlComm.Parameters.Clear();
				try
				{
					// Stays 0 when no VAT row is written, and that 0 is what the Analysis row
					// stores as its VATREFID.
					int intVATRefID = 0;
					// The same column list and parameter names serve both the VAT insert and the
					// Analysis insert; only the values differ.
					string strSQL = "INSERT INTO JOURNAL(TRANID, DocNO,";
					strSQL = strSQL + "REFNO, PayType, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, COSTCENTREID, ";
					strSQL = strSQL + "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
					strSQL = strSQL + "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
					strSQL = strSQL + "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT, CLIENTACCREFID, CLIENTBANKID,";
					strSQL = strSQL + "YEARFLAG,RECONCILED,RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
					strSQL = strSQL + " VALUES ";
					strSQL = strSQL + "(@TRANID, @DocNO,";
					strSQL = strSQL + "@REFNO, @PayType, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @COSTCENTREID, ";
					strSQL = strSQL + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
					strSQL = strSQL + "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
					strSQL = strSQL + "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @CLIENTACCREFID, ";
					strSQL = strSQL + "@CLIENTBANKID, @YEARFLAG,@RECONCILED,@RECONCILEDATE, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

					objSQlComm.CommandText = strSQL;
					// The VAT row is written only for a positive VATID; with VATID 0 or less, only
					// the Analysis row below is inserted.
					if (VATID > 0)
					{
						objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
						objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
						objSQlComm.Parameters.Add(new SqlParameter("@CLIENTACCREFID", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@CLIENTBANKID", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
						objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
						objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
						objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
						objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

						objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
						objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
						objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
						objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
						objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
						objSQlComm.Parameters["@TRANID"].Value = intTranID;
						objSQlComm.Parameters["@DocNO"].Value = strDocNo;
						objSQlComm.Parameters["@REFNO"].Value = strRefNo;
						objSQlComm.Parameters["@PayType"].Value = strPayType;
						objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
						objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
						objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
						objSQlComm.Parameters["@TRANSUBTYPE"].Value = "VAT";
						// A zero cost centre falls back to intDefaultCostID; CostID is reassigned
						// here, so the Analysis row below reuses the defaulted value.
						if (CostID == 0) CostID = intDefaultCostID;
						objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
						// The VAT row is posted to the VAT control nominal, while ANALYSISID
						// carries intNominalID.
						objSQlComm.Parameters["@NOMINALID"].Value = intVATControlID;
						objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
						objSQlComm.Parameters["@DEBIT"].Value = 0d;
						// The VAT row credits only the VAT part. Example: GROSS 120, VATAmt 20,
						// dblCurrencyFactor 2 gives CREDIT 10, NETAMOUNT 50 and GROSSAMOUNT and
						// BALANCE 60.
						objSQlComm.Parameters["@CREDIT"].Value = Round(VATAmt / dblCurrencyFactor, 2);
						objSQlComm.Parameters["@VATAMOUNT"].Value = Round(VATAmt / dblCurrencyFactor, 2);
						objSQlComm.Parameters["@NARRATION"].Value = Narr;
						objSQlComm.Parameters["@VATREFID"].Value = 0;
						objSQlComm.Parameters["@VATID"].Value = VATID;
						objSQlComm.Parameters["@VATCODE"].Value = VATCode;
						objSQlComm.Parameters["@VATRATE"].Value = VATRate;
						objSQlComm.Parameters["@NETAMOUNT"].Value = Round((GROSS - VATAmt) / dblCurrencyFactor, 2);
						objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round(GROSS / dblCurrencyFactor, 2);
						objSQlComm.Parameters["@BALANCE"].Value = Round(GROSS / dblCurrencyFactor, 2);
						objSQlComm.Parameters["@DISCAMOUNT"].Value = 0d;
						objSQlComm.Parameters["@CLIENTACCREFID"].Value = strClientAccRefID;
						objSQlComm.Parameters["@CLIENTBANKID"].Value = intClientBankID;

						objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
						// Convert.ToDateTime(null) yields DateTime.MinValue, so an unset
						// ReconcileDate is stored as NULL instead of that minimum date.
						if (ReconcileDate != Convert.ToDateTime(null))
							objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
						else
							objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
						// The identity query is appended to the same batch so ExecuteScalar
						// returns the ID generated by this insert in this scope.
						objSQlComm.CommandText = strSQL + "; SELECT CAST(SCOPE_IDENTITY() AS INT)";
						int intNewVATID = Convert.ToInt32(objSQlComm.ExecuteScalar());

						if (boolRelateUser)
						{
							// Balances are not moved for period 9999 or for year flag "L"; the
							// reversal readers below filter those rows out in their SELECT for the
							// same reason.
							if (intPeriodNo != 9999 && strYearFlag != "L")
								Functions.UpdateNomAnalBalance(objSQlComm, intVATControlID, Round(VATAmt / dblCurrencyFactor, 2), 0);
						}

						objSQlComm.Parameters.Clear();
						// This must run after the VAT INSERT. The ID that insert returned is read
						// back as this line's VAT row and copied into the Analysis row's
						// VATREFID.
						string sqlVatRef = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ID = @NEWID AND ";
						sqlVatRef = sqlVatRef + "TRANTYPE = 'Receipt' AND TRANSUBTYPE='VAT'";
						objSQlComm.CommandText = sqlVatRef;
						objSQlComm.Parameters.Add(new SqlParameter("@NEWID", SqlDbType.Int));
						objSQlComm.Parameters["@NEWID"].Value = intNewVATID;
						SqlDataReader sqlDataReader = null;
						sqlDataReader = objSQlComm.ExecuteReader();
						// If several rows came back, the last one read wins; with a single ID
						// match there is just one.
						while (sqlDataReader.Read())
							intVATRefID = int.Parse(sqlDataReader["MAXID"].ToString());
						sqlDataReader.Close();
					}

					// Second insert: the Analysis row, written in every non-zero call whether or
					// not a VAT row was written.
					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText = strSQL;

					objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
					objSQlComm.Parameters.Add(new SqlParameter("@CLIENTACCREFID", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@CLIENTBANKID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

					objSQlComm.Parameters["@TRANID"].Value = intTranID;
					objSQlComm.Parameters["@DocNO"].Value = strDocNo;
					objSQlComm.Parameters["@REFNO"].Value = strRefNo;
					objSQlComm.Parameters["@PayType"].Value = strPayType;
					objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
					objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
					objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
					objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
					// Repeats the default for the path where the VAT branch was skipped; after
					// that branch CostID is already non-zero.
					if (CostID == 0) CostID = intDefaultCostID;
					objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
					objSQlComm.Parameters["@NOMINALID"].Value = NomID;
					objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
					objSQlComm.Parameters["@DEBIT"].Value = 0d;
					// The Analysis row credits the net part only. With the example above (120
					// gross, 20 VAT, factor 2) this is 50, so the two rows together credit 60, the
					// converted gross.
					objSQlComm.Parameters["@CREDIT"].Value = Round((GROSS - VATAmt) / dblCurrencyFactor, 2);
					objSQlComm.Parameters["@VATAMOUNT"].Value = Round(VATAmt / dblCurrencyFactor, 2);
					objSQlComm.Parameters["@NARRATION"].Value = Narr;
					// Links this row to the VAT row inserted above, or holds 0 when no VAT row was
					// written.
					objSQlComm.Parameters["@VATREFID"].Value = intVATRefID;
					objSQlComm.Parameters["@VATID"].Value = VATID;
					objSQlComm.Parameters["@VATCODE"].Value = VATCode;
					objSQlComm.Parameters["@VATRATE"].Value = VATRate;
					objSQlComm.Parameters["@NETAMOUNT"].Value = Round((GROSS - VATAmt) / dblCurrencyFactor, 2);
					objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round(GROSS / dblCurrencyFactor, 2);
					objSQlComm.Parameters["@BALANCE"].Value = Round(GROSS / dblCurrencyFactor, 2);
					objSQlComm.Parameters["@DISCAMOUNT"].Value = 0d;
					objSQlComm.Parameters["@CLIENTACCREFID"].Value = strClientAccRefID;
					objSQlComm.Parameters["@CLIENTBANKID"].Value = intClientBankID;
					objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
					objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
					objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
					objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
					objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
					objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
					if (ReconcileDate != Convert.ToDateTime(null))
						objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
					else
						objSQlComm.Parameters["@RECONCILEDATE"].Value = System.DBNull.Value;
					objSQlComm.ExecuteNonQuery();
						
					
					if (boolRelateUser)
					{
						
							// The Analysis balance update uses the converted, rounded net, as
							// the VAT update above does with VATAmt.
							if (intPeriodNo != 9999 && strYearFlag != "L")
								Functions.UpdateNomAnalBalance(objSQlComm, NomID, Round((GROSS - VATAmt) / dblCurrencyFactor, 2), 0);
						
					}
					// Reached only after the Analysis insert and any balance update have run
					// without a SqlException.
					return true;
				}
				catch (SqlException InsertException)
				{
					// Only SqlException is caught; other exception types propagate to the caller.
					ErrorMsg = InsertException.ToString();
					return false;
				}
			}
		}
		/// <summary>
		/// Reverses the nominal balance movements of every JOURNAL row of a receipt identified by
		/// document number and transaction ID. It reads the rows on the shared Connection and sends
		/// each balance update through DeleteSQlComm. It must run before DeleteReceipts removes
		/// those rows. Returns true once all rows are read, even if boolRelateUser is false and no
		/// balance was changed.
		/// </summary>
		public bool UpdateNominalBalances(SqlCommand DeleteSQlComm, int intRecTranID, string strDoc)
		{
			bool boolResult = false;
			DeleteSQlComm.Parameters.Clear();

            // Rows in period 9999 or with year flag L are excluded, matching the rows whose
            // balances were never moved at posting time.
            string sqlSelect = "SELECT ID, TRANID, DOCNO, TRANTYPE, TRANSUBTYPE, NOMINALID, DEBIT, CREDIT FROM JOURNAL WHERE TRANTYPE = 'RECEIPT' AND DOCNO = @DOCNO AND TRANID = @TRANID AND PERIODNO <> 9999 and YearFlag<>'L' ";

            // The shared connection is closed if open and reopened just before the reader starts.
            if (Connection.State == System.Data.ConnectionState.Open)
            { Connection.Close(); }


            SqlCommand sqlSelectCommand = new SqlCommand(sqlSelect, Connection);
            sqlSelectCommand.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            sqlSelectCommand.Parameters["@DOCNO"].Value = strDoc;
			sqlSelectCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
			sqlSelectCommand.Parameters["@TRANID"].Value = intRecTranID;
			try
			{
				if (Connection.State == System.Data.ConnectionState.Closed)
				{
				Connection.Open();
				}
				SqlDataReader sqlSelectDataReader = null;
				sqlSelectDataReader = sqlSelectCommand.ExecuteReader();
				// Each row's amount is negated and passed back to UpdateNomAnalBalance. The third
				// argument carries the credit side and the fourth the debit side, as in
				// InsertBillforSplit.
				while (sqlSelectDataReader.Read())
				{
					// Control rows reverse their DEBIT: a row with DEBIT 100 sends -100 as the
					// debit movement.
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "Control")
					{
						if (boolRelateUser)
						{
							Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
								0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
						}
					}
					// Analysis rows on the discount nominal carry a debit and reverse it; any
					// other Analysis row reverses its CREDIT.
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "Analysis")
					{
						if (SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()) == intDiscountID)
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
							}
						}
						else
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									-SetDoubleValue(sqlSelectDataReader["CREDIT"].ToString()), 0);
							}
						}
					}
					// VAT rows on the VAT control nominal reverse their DEBIT; VAT rows on any
					// other nominal reverse their CREDIT.
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "VAT")
					{
						if (SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()) == intVATControlID)
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
							}
						}
						else
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									-SetDoubleValue(sqlSelectDataReader["CREDIT"].ToString()), 0);
							}
						}
					}
				}
				sqlSelectDataReader.Close();
				// boolResult is set only after the reader has been fully consumed and closed.
				boolResult = true;
				sqlSelectCommand.Dispose();
				return boolResult;
			}
			catch
			{
				// Any exception, not just SqlException, ends here and is reported as false, with
				// ErrorMsg left unchanged.
				sqlSelectCommand.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Same reversal as the document-number overload but for one JOURNAL row, picked by its ID
		/// together with the transaction ID.
		/// </summary>
		private bool UpdateNominalBalances(SqlCommand DeleteSQlComm, int intRecTranID, int intRecID)
		{
			bool boolResult = false;
			DeleteSQlComm.Parameters.Clear();

            // The ID filter returns at most one row, so this reverses a single line instead of the
            // whole receipt.
            string sqlSelect = "SELECT ID, TRANID, DOCNO, TRANTYPE, TRANSUBTYPE, NOMINALID, DEBIT, CREDIT FROM JOURNAL WHERE TRANTYPE = 'RECEIPT' AND ID = @ID AND TRANID = @TRANID AND PERIODNO <> 9999 and YearFlag<>'L' ";

            if (Connection.State == System.Data.ConnectionState.Open)
            { Connection.Close(); }

            SqlCommand sqlSelectCommand = new SqlCommand(sqlSelect, Connection);
			sqlSelectCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			sqlSelectCommand.Parameters["@ID"].Value = intRecID;
			sqlSelectCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
			sqlSelectCommand.Parameters["@TRANID"].Value = intRecTranID;
			try
			{
				if (Connection.State == System.Data.ConnectionState.Closed)
				{	Connection.Open();	}
				SqlDataReader sqlSelectDataReader = null;
				sqlSelectDataReader = sqlSelectCommand.ExecuteReader();
				while (sqlSelectDataReader.Read())
				{
					// Branch rules match the other overload: Control and discount or VAT-control
					// rows reverse DEBIT, other Analysis and VAT rows reverse CREDIT.
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "Control")
						if (boolRelateUser)
						{
							Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
								0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
						}
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "Analysis")
					{
						if (SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()) == intDiscountID)
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
							}
						}
						else
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									-SetDoubleValue(sqlSelectDataReader["CREDIT"].ToString()), 0);
							}
						}
					}
						
					if (sqlSelectDataReader["TRANSUBTYPE"].ToString() == "VAT")
					{
						if (SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()) == intVATControlID)
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									0, -SetDoubleValue(sqlSelectDataReader["DEBIT"].ToString()));
							}
						}
						else
						{
							if (boolRelateUser)
							{
								Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["NOMINALID"].ToString()),
									-SetDoubleValue(sqlSelectDataReader["CREDIT"].ToString()), 0);
							}
						}
					}
				}
				sqlSelectDataReader.Close();
				boolResult = true;
				sqlSelectCommand.Dispose();
				return boolResult;
			}
			catch
			{
				sqlSelectCommand.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Undoes the allocations a receipt made against WIP entries. For each ALLOCATION row keyed
		/// by the receipt ID, it reverses the allocated and discount amounts on the WIP row, the
		/// journal row, the sales invoice control and the receipt control. It must run before
		/// DeleteAllocation, which removes the rows this query reads. Returns false on any
		/// exception.
		/// </summary>
		private bool UpdateAllocationBalances(System.Data.SqlClient.SqlCommand DeleteSQlComm, int intRecID, int intRecClient)
		{
			bool boolResult = false;
			DeleteSQlComm.Parameters.Clear();

            // AND binds tighter than OR, so a row qualifies if its allocation's DOCTRANTYPE is
            // Receipt, or if the WIP row is a Bill or Fees Journal of subtype Bills Raised.
            string sqlSelect = "SELECT W.ID,W.TranType, A.DOCID AS JOURNALID, A.JOBID, A.DISCOUNT, A.AMOUNT AS THISALLOC FROM WIP W, ALLOCATION A WHERE A.ADJID = @RECEIPTID AND A.DOCID = W.JOURNALID AND A.CLIENTID=W.CLIENTID AND A.JOBID=W.JOBID AND (A.DOCTRANTYPE IN('Receipt') or W.TRANTYPE IN('Bill','Fees Journal') AND W.TRANSUBTYPE='Bills Raised') ";

            if (Connection.State == System.Data.ConnectionState.Open)
            { Connection.Close(); }

            SqlCommand sqlSelectCommand = new SqlCommand(sqlSelect, Connection);
			// @CLIENTID is bound but the query text does not reference it; the client match comes
			// from the A.CLIENTID=W.CLIENTID join.
			sqlSelectCommand.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
			sqlSelectCommand.Parameters["@CLIENTID"].Value = intRecClient;
			sqlSelectCommand.Parameters.Add(new SqlParameter("@RECEIPTID", SqlDbType.Int));
			sqlSelectCommand.Parameters["@RECEIPTID"].Value = intRecID;
			try
			{
				if (Connection.State == System.Data.ConnectionState.Closed)
				{	Connection.Open();		}

				SqlDataReader sqlSelectDataReader = null;
				sqlSelectDataReader = sqlSelectCommand.ExecuteReader();
				double dblAllocAmt = 0;
				double dblDisc = 0;
				int intMasterTranID = 0;
				int intCostCentreID = 0;
				int intJournalID = 0;
				while (sqlSelectDataReader.Read())
				{
					dblAllocAmt = 0;
					dblDisc = 0;
					// The allocated document's journal ID is kept for
					// UpdateReceiptAllocatedAmtInControl at the end of the loop body.
					intJournalID = SetIntegerValue(sqlSelectDataReader["JOURNALID"]);
					// Amounts are reset for each row and an empty column value is read as 0, so a
					// NULL discount does not carry over from the previous row.
					if (sqlSelectDataReader["THISALLOC"].ToString() != "")
						dblAllocAmt = SetDoubleValue(sqlSelectDataReader["THISALLOC"]);
					if (sqlSelectDataReader["DISCOUNT"].ToString() != "")
						dblDisc = SetDoubleValue(sqlSelectDataReader["DISCOUNT"]);

					// WIP rows of type Receipt get the positive allocated amount with no discount;
					// bill-type rows get both amounts negated.
					if (sqlSelectDataReader["TRANTYPE"].ToString().Trim() == "Receipt")
					{
						UpdateWIPAllocAmount(DeleteSQlComm, dblAllocAmt, 0, 
							SetIntegerValue(sqlSelectDataReader["ID"]));
						UpdateJournalAllocAmount(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["JOURNALID"]), 
							dblAllocAmt, 0, 0, 0);
					}
					else
					{
						// Bill-type reversal subtracts allocation plus discount. Example:
						// allocated 80 and discount 5 sends -85 as the amount and -5 as the
						// discount to both the WIP row and the journal row.
						UpdateWIPAllocAmount(DeleteSQlComm, -(dblAllocAmt + dblDisc), 0, -dblDisc, 
							0, SetIntegerValue(sqlSelectDataReader["ID"]));
						UpdateJournalAllocAmount(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["JOURNALID"]), 
							-(dblDisc + dblAllocAmt), 0, -dblDisc, 0);
					}
					//Retrieve the parent tranid
					//This is the journalID of the sales invoice
					//From the sales invoice journal ID, determine the id of the recievable line to update
					intMasterTranID = GetMasterTranID(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["JOURNALID"]));
					// The cost centre is looked up with the intClientID field, not the
					// intRecClient parameter, plus this row's job ID and the "B" flag.
					intCostCentreID = GetWIPCostCentre(DeleteSQlComm, SetIntegerValue(sqlSelectDataReader["JOURNALID"]), intClientID
							, SetIntegerValue(sqlSelectDataReader["JOBID"]), "B");
					// The invoice control is reduced by the same combined amounts for every row,
					// Receipt-type rows included, e.g. -85 and -5 in the example above.
					UpdateInvoiceControl(DeleteSQlComm, intMasterTranID, intCostCentreID, 
						-(dblDisc + dblAllocAmt), 0, -dblDisc, 0, "Sales Invoice");
					// Runs last for each row, after the WIP, journal and invoice control updates
					// for that allocation.
					UpdateReceiptAllocatedAmtInControl(DeleteSQlComm, intJournalID);
				}
				sqlSelectDataReader.Close();
				boolResult = true;
				sqlSelectCommand.Dispose();
				return boolResult;
			}
			catch
			{
				sqlSelectCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Removes the WIP rows of type Receipt whose JOURNALID equals the given receipt ID. On a
		/// SqlException it stores the error text and disposes the caller's command, so that command
		/// must not be reused after a false return.
		/// </summary>
		private bool DeleteWIPAllocation(SqlCommand objSQlComm, int intRecID)
		{
			objSQlComm.Parameters.Clear();
			try
			{
				string strSQL = "DELETE FROM WIP WHERE JOURNALID = @JOURNALID AND TRANTYPE = 'Receipt'";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters["@JOURNALID"].Value = intRecID;
				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLException)
			{
                ErrorMsg = SQLException.ToString();
                objSQlComm.Dispose();
                return false;
			}
		}
		/// <summary>
		/// Removes the receipt's ALLOCATION rows by ADJID. Call it after UpdateAllocationBalances,
		/// which finds the amounts to reverse through these same rows. A failure disposes the
		/// passed command, as DeleteWIPAllocation does.
		/// </summary>
		private bool DeleteAllocation(SqlCommand objSQlComm, int intRecID)
		{
			objSQlComm.Parameters.Clear();

			try
			{
				// Only rows whose ADJTRANTYPE is Receipt are removed, so allocations of other
				// transaction types sharing the same ADJID stay.
				string strSQL = "DELETE FROM ALLOCATION WHERE ADJID = @ADJID AND ADJTRANTYPE = 'Receipt'";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
				objSQlComm.Parameters["@ADJID"].Value = intRecID;
				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLException)
			{
				ErrorMsg = SQLException.ToString();
                objSQlComm.Dispose();
				return false;
			}
		}
		/// <summary>
		/// Deletes every JOURNAL row of the receipt with this document number and transaction ID,
		/// VAT, Analysis and Control alike. UpdateNominalBalances must read them first. Unlike the
		/// other two deletes, a failure leaves the command undisposed.
		/// </summary>
		private bool DeleteReceipts(SqlCommand objSQlComm, string strDoc, int intRecTranID)
		{
            objSQlComm.Parameters.Clear();
			try
			{
                // No period or year-flag filter here, so rows in period 9999 or with flag L are
                // deleted too, even though the balance reversal skipped them.
                string strSQL = @"DELETE FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND DOCNO = @DOCNO " +
                " AND TRANID = @TRANID";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				objSQlComm.Parameters["@DOCNO"].Value = strDoc;
				objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
				objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
				objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException SQLException)
			{
				ErrorMsg = SQLException.ToString();
				return false;
			}
			
		}
	}
}
