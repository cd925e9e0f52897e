/*
 * Posts one occurrence of a stored recurring supplier payment inside a single SQL transaction.
 * GenerateRecurringPayment loads the payment through FetchData and writes a Master Control payment
 * row to Journal. It then moves the nominal and supplier balances and branches on SupplierID. With
 * no supplier it writes the nominal analysis splits and any linked outlay WIP entries. With a
 * supplier it posts to the purchase ledger control and, when auto allocation is on, allocates the
 * payment against outstanding invoices. The writes made here go through sqlComm and sqlTran and
 * read the class fields FetchData fills; any failure rolls back and returns false, and success
 * commits, counts the entry on the recurring journal and returns true.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo {
	public partial class RecurringPayment {
		#region GenerateRecurringPayment
		/// <summary>
		/// Returns true only after the commit. GenDate becomes the document, transaction, WIP and
		/// allocation date; PeriodNo is stored on each posting and, when 9999, skips the nominal
		/// balance update. Exceptions end in the catch block with their text in strErrMsg, while a
		/// false result from FetchData or GenNomAnalSplitData returns through its own rollback
		/// path.
		/// </summary>
		public bool GenerateRecurringPayment(int RecPaymentID, DateTime GenDate, int PeriodNo) {
			// suitable for all dbases

			string sql;
			// One reader variable is reused for every query, and each use is closed before the
			// next command runs on the shared connection.
			SqlDataReader SqlDataReader = null;
			DataTable nadt = null;
			DataTable lodt = null;
			DataTable redt = null;
			DataTable alldt = null;
			// Transaction number taken from the LastPaymentTranNo counter; it becomes the TranID
			// of the master control row and is passed to every split written for this payment.
			int LastMCTranNo=0;
            // Identity of the inserted Master Control Journal row, which links the splits, the
            // linked outlay WIP rows and the Allocation rows back to this payment.
            int LastMCID = 0;
            int LineNo = 0;
            double CostAmount = 0;
            int CostCentreID = 0;
            int AllocCCID = 0;
            // Amount still to place: it starts at GrossAmount and falls as invoices are allocated,
            // and later it is reused per invoice as the remainder for its cost centre split.
            double CollAmont = 0;
			int LinkedOutlayBatchID = 0;
            int PayLedgCont = 0;
            int SuspenseCCID = 0;
			string UseCostCentre ="";
			string IsLinkedOutlay="";

			Cursor.Current = Cursors.WaitCursor;

			try {

				if (Connection.State == ConnectionState.Open) {
					Connection.Close();
				}

				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = Connection;
				sqlComm.Transaction = sqlTran;

				// Tells the failure paths below that this method opened the transaction and must
				// roll it back.
				boolInTran = true;

				// Collects the invoices chosen for allocation. Its columns are added only on the
				// auto allocate path, so with auto allocation off it stays empty and the loops
				// over it do nothing.
				alldt = new DataTable();
			
				LastMCTranNo = Functions.GetMaxID(sqlComm, "LastPaymentTranNo");

                // FetchData loads the recurring payment's header fields from intID. If it fails,
                // the transaction is rolled back and the connection closed before returning false.
                intID = RecPaymentID;
                if (!FetchData()) {
                    alldt.Dispose();
                    sqlTran.Rollback();
                    sqlComm.Dispose();
                    sqlConn.Close();
                    return false;
                }

				// Both tables are read before any posting; lodt feeds the linked outlay WIP
				// entries and nadt the nominal analysis splits, and both are used only when
				// SupplierID is zero or less.
				lodt = FetchLinkedOutlayData(RecPaymentID);
				nadt = FetchNominalAnalysisData();

				// Credit row for the whole payment: Credit and GrossAmount are net plus VAT and
				// Debit is zero. The trailing SELECT @@IDENTITY returns the new row's ID through
				// the reader below.
				sql = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
				sql += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, ";
				sql += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
				sql += "VATID, VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                sql += "CreatedOn, ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, ConvGrossAmount1) ";

				sql += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
				sql += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, ";
				sql += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
				sql += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                sql += "@CreatedOn, @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @ConvGrossAmount1 ) ";
                sql += "SELECT @@IDENTITY AS ID";

				sqlComm.CommandText = sql;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Float));
                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));

				sqlComm.Parameters["@TranID"].Value = LastMCTranNo;
                sqlComm.Parameters["@DocNo"].Value = "";
				sqlComm.Parameters["@DocDate"].Value = GenDate;
				sqlComm.Parameters["@RefNo"].Value = RefNo;
				sqlComm.Parameters["@PayType"].Value = PayType;
				sqlComm.Parameters["@TranDate"].Value = GenDate;
				sqlComm.Parameters["@PeriodNo"].Value = PeriodNo;
				sqlComm.Parameters["@TranType"].Value = "Payment";
				sqlComm.Parameters["@TranSubType"].Value = "Master Control";
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
				sqlComm.Parameters["@NominalID"].Value = intNominalID;
				sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
				sqlComm.Parameters["@Debit"].Value = 0;
				sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;
				sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
				sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
				sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;
				sqlComm.Parameters["@DiscAmount"].Value = dblDiscAmount;
				sqlComm.Parameters["@VATID"].Value = intVATID;
				sqlComm.Parameters["@VATRefID"].Value = 0;
				sqlComm.Parameters["@VATCode"].Value = strVATCode;
				sqlComm.Parameters["@VATRate"].Value = dblVATRate;
				sqlComm.Parameters["@Narration"].Value = strHeaderNarration;
				sqlComm.Parameters["@HeaderNarration"].Value = strHeaderNarration;
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				// CreatedOn records today's date with no time part, while DocDate and TranDate
				// carry GenDate.
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.Parameters["@ConvDebit"].Value = 0;
				// Converted amounts are the source values times dblCurrencyFactor, rounded to two
				// places; for example, a gross of 120 at factor 1.1 gives 132.00.
				sqlComm.Parameters["@ConvCredit"].Value = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);
				sqlComm.Parameters["@ConvNetAmount"].Value = Round(dblNetAmount * dblCurrencyFactor, 2);
				sqlComm.Parameters["@ConvVATAmount"].Value = Round(dblVATAmount * dblCurrencyFactor, 2);
                sqlComm.Parameters["@ConvGrossAmount"].Value = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);
                sqlComm.Parameters["@ConvDiscAmount"].Value = Round(dblDiscAmount * dblCurrencyFactor, 2);

                // ConvGrossAmount1 turns the converted gross back through a divisor:
                // dblCurrencyFactor when SameCurrency, otherwise dblSuppCurrencyFactor. With net
                // 100, VAT 20 and factor 1.1 the converted gross is 132.00. In the same currency
                // that gives 132 / 1.1 = 120.00, while a supplier factor of 1.2 gives 110.00.
                double dblConvGrossAmount = 0;
                if (SameCurrency) {
                    dblConvGrossAmount = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvGrossAmount1"].Value = Round(dblConvGrossAmount / dblCurrencyFactor, 2);
                } else {
                    dblConvGrossAmount = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvGrossAmount1"].Value = Round(dblConvGrossAmount / dblSuppCurrencyFactor, 2);
                }

				SqlDataReader = sqlComm.ExecuteReader();
				// LastMCID stays 0 if the insert returns no row.
				if (SqlDataReader.Read()) LastMCID= Convert.ToInt32(SqlDataReader["ID"]);
				SqlDataReader.Close();

                // PeriodNo 9999 skips only the nominal balance update; the supplier balance below
                // is updated either way.
                if (PeriodNo != 9999) {
					Functions.UpdateNomAnalBalance(sqlComm, intNominalID, dblNetAmount + dblVATAmount, 0);
				}

				// The supplier balance drops by the same value stored in ConvGrossAmount1, using
				// the same choice of divisor.
				if (SameCurrency) {
                    Functions.UpdateSupplierBalance(sqlComm, intSupplierID, -1 * Round(dblConvGrossAmount / dblCurrencyFactor, 2));
                } else {
                    Functions.UpdateSupplierBalance(sqlComm, intSupplierID, -1 * Round(dblConvGrossAmount / dblSuppCurrencyFactor, 2));
                }

				// generate Nominal Analysis breakdowns
				if (SupplierID <= 0) {
					// Only rows with a non-zero Net are posted, and a null IsLinkedOutlay counts
					// as No.
					foreach (DataRow row in nadt.Rows) {
						if (row["Net"] != DBNull.Value && Convert.ToDouble(row["Net"]) != 0) {
							if (row["IsLinkedOutlay"] != DBNull.Value && Convert.ToBoolean(row["IsLinkedOutlay"])) {
								IsLinkedOutlay = "Yes";
							} else {
								IsLinkedOutlay = "No";
							}
							// The other fields are converted without null checks, so a DBNull in
							// VATAmt, VATID or NomID throws in Convert and the catch block rolls
							// everything back.
							if (!GenNomAnalSplitData(LastMCID,
													LastMCTranNo,
													GenDate,
													PeriodNo,
													Convert.ToDouble(row["Net"]),
													Convert.ToDouble(row["VATAmt"]),
													0,
													Convert.ToInt32(row["VATID"]),
													Convert.ToString(row["VATCode"]),
													Convert.ToDouble(row["VATRate"]),
													Convert.ToInt32(row["NomID"]),
													Convert.ToInt32(row["CostCentreID"]),
													Convert.ToInt32(row["VATContID"]),
													Convert.ToString(row["Narr"]),
													IsLinkedOutlay,
													strHeaderNarration)) {
								// This method began the transaction and set boolInTran, so a failed
								// split rolls it back and closes the connection before returning.
								if (boolInTran) {
									lodt.Dispose();
									alldt.Dispose();
									sqlTran.Rollback();
									sqlComm.Dispose();
									sqlConn.Close();
								}
								Cursor.Current = Cursors.Default;
								return false;
							}
						}
					}

					// generate Linked Outlay Expense Entries
					// rows already adjusted for forgexrate
					if (lodt.Rows.Count > 0) {
						// One batch ID covers every WIP row written for this payment, and it is
						// fetched only when linked outlay rows exist.
						LinkedOutlayBatchID = Functions.GetMaxID(sqlComm, "LastLinkedOutlayBatchID");
						double dblMarkupPercent = 0;
						foreach (DataRow row in lodt.Rows) {
							// Reset per row so that a row without DefaultMarkupPercent does not
							// inherit the previous row's markup.
							dblMarkupPercent = 0;
							if (row["CostNetAmount"] != DBNull.Value && Convert.ToDouble(row["CostNetAmount"]) != 0) {
								// retrieve the markup value
								if (row["DefaultMarkupPercent"] != DBNull.Value) {
                                    // The markup is read through its string form, so it is parsed
                                    // with the current culture.
                                    dblMarkupPercent = Convert.ToDouble(row["DefaultMarkupPercent"].ToString());
								}
								// calculate the amount to put through as markup on cost
								// this is GROSS amount
								CostAmount = Convert.ToDouble(row["CostNetAmount"]);
                                double CostAmountWithMarkup = 0;
                                double CostMarkupAmount = 0;

                                // Cost is grossed up by the markup percentage: a cost of 200 at 15
                                // percent gives 200 + 30 = 230 as CostAmountWithMarkup and 30 as
                                // CostMarkupAmount. A row with no markup posts at cost.
                                CostAmountWithMarkup = CostAmount + (CostAmount * ((dblMarkupPercent) * 0.01));
                                CostMarkupAmount = CostAmountWithMarkup - CostAmount;

								// WIP row for the linked outlay: the net and gross amounts carry
								// the marked up amount with no VAT, the Cost columns keep the raw
								// cost, and LinkedOutlayRefID ties the row to the master control
								// row.
								sql = "INSERT INTO WIP (TranType, TranSubType, BatchID, BatchNo, YrPrefix, StaffID, ";
								sql += "PostDate, RefNo, BatchTotal, CheckTotal, ChequeNo, Narration,  ";
								sql += "TranDate, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, Units, Rate,  ";
								sql += "NetAmount, GrossAmount, VATCode, VATRate, VATAmount, Passed, HeaderPassed, ";
								sql += "ExpenseType, LinkedOutlayRefID, CreatedBy, CreatedOn,CostNetAmount,CostGrossAmount,CostVATAmount,MarkupPercent,MarkupAmount) ";
								sql += "VALUES (@TranType, @TranSubType, @BatchID, @BatchNo, @YrPrefix, @StaffID, ";
								sql += "@PostDate, @RefNo, @BatchTotal, @CheckTotal, @ChequeNo, @Narration,  ";
								sql += "@TranDate, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @Units, @Rate, ";
								sql += "@NetAmount, @GrossAmount, @VATCode, @VATRate, @VATAmount, @Passed, @HeaderPassed, ";
								sql += "@ExpenseType, @LinkedOutlayRefID, @CreatedBy, @CreatedOn,@CostNetAmount,@CostGrossAmount,@CostVATAmount,@MarkupPercent,@MarkupAmount) ";
								sqlComm.CommandText = sql;
								sqlComm.Parameters.Clear();


								sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@BatchNo", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
								sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@BatchTotal", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@ChequeNo", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
								sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@Units", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@HeaderPassed", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@ExpenseType", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
								sqlComm.Parameters.Add(new SqlParameter("@CostGrossAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@CostNetAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@CostVATAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@MarkupAmount", SqlDbType.Float));

								sqlComm.Parameters["@TranType"].Value = "Expense";
								sqlComm.Parameters["@TranSubType"].Value = "Linked";
								sqlComm.Parameters["@BatchID"].Value = LinkedOutlayBatchID;
								sqlComm.Parameters["@BatchNo"].Value = "Linked Outlay Batch No. " + LinkedOutlayBatchID.ToString();
								sqlComm.Parameters["@YrPrefix"].Value = GenDate.Year;
								// StaffID, ClientID, JobID and both WIP account IDs must be
								// non-null, because Convert throws on DBNull and the catch block
								// then undoes the whole payment.
								sqlComm.Parameters["@StaffID"].Value = Convert.ToInt32(row["StaffID"]);
								sqlComm.Parameters["@PostDate"].Value = GenDate;
								sqlComm.Parameters["@RefNo"].Value = strRefNo;
								// BatchTotal and CheckTotal hold the whole payment's net plus VAT
								// on every row, not this row's amount.
								sqlComm.Parameters["@BatchTotal"].Value = dblNetAmount + dblVATAmount;
								sqlComm.Parameters["@CheckTotal"].Value = dblNetAmount + dblVATAmount;
								sqlComm.Parameters["@ChequeNo"].Value = "";
								sqlComm.Parameters["@Narration"].Value = Convert.ToString(row["Notes"]).Trim();
								sqlComm.Parameters["@TranDate"].Value = GenDate;
								sqlComm.Parameters["@ClientID"].Value = Convert.ToInt32(row["ClientID"]);
								sqlComm.Parameters["@JobID"].Value = Convert.ToInt32(row["JobID"]);
								sqlComm.Parameters["@CostCentreID"].Value = Convert.ToInt32(row["CostCentreID"]);
								sqlComm.Parameters["@WIPDrID"].Value = Convert.ToInt32(row["WIPID"]);
								sqlComm.Parameters["@WIPCrID"].Value = Convert.ToInt32(row["WIPOutLayContID"]);
								sqlComm.Parameters["@Units"].Value = 0;
								sqlComm.Parameters["@Rate"].Value = 0;
                                sqlComm.Parameters["@NetAmount"].Value = CostAmountWithMarkup;
                                sqlComm.Parameters["@GrossAmount"].Value = CostAmountWithMarkup;
								sqlComm.Parameters["@VatCode"].Value = "";
								sqlComm.Parameters["@VATRate"].Value = 0;
								sqlComm.Parameters["@VATAmount"].Value = 0;
								sqlComm.Parameters["@Passed"].Value = "Yes";
								sqlComm.Parameters["@HeaderPassed"].Value = "Yes";
								if (Convert.ToInt32(row["StaffID"]) > 0) {
									sqlComm.Parameters["@ExpenseType"].Value = "Direct";
								} else {
									sqlComm.Parameters["@ExpenseType"].Value = "Indirect";
								}
								sqlComm.Parameters["@LinkedOutlayRefID"].Value = LastMCID;
								sqlComm.Parameters["@CreatedBy"].Value = intUserID;
								sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
								sqlComm.Parameters["@CostGrossAmount"].Value = CostAmount;
								sqlComm.Parameters["@CostNetAmount"].Value = CostAmount;
								sqlComm.Parameters["@CostVATAmount"].Value = 0;
                                sqlComm.Parameters["@MarkupPercent"].Value = dblMarkupPercent;
                                sqlComm.Parameters["@MarkupAmount"].Value = CostMarkupAmount;

								sqlComm.ExecuteNonQuery();

                                // Client, job and both WIP analysis balances move by the marked up
                                // amount. The WIPID account receives it as the second amount
                                // argument and the WIPOutLayContID account as the first, so the
                                // two sides post opposite each other.
                                Functions.UpdateClientWIPBalance(sqlComm, Convert.ToInt32(row["ClientID"]), CostAmountWithMarkup);
                                Functions.UpdateJobWIPBalance(sqlComm, Convert.ToInt32(row["JobID"]), CostAmountWithMarkup);
                                Functions.UpdateWIPAnalBalance(sqlComm, Convert.ToInt32(row["WIPID"]), 0, CostAmountWithMarkup);
                                Functions.UpdateWIPAnalBalance(sqlComm, Convert.ToInt32(row["WIPOutLayContID"]), CostAmountWithMarkup, 0);
							}
						}
					}
				}

				// write master control entry
				// write analysis entries ie.Paymentlot
				// for future changes
				// should write analysis entries here, but currently GenNomAnalSplitData() does them
				// above
				if (SupplierID > 0) {
					// Settings supply the purchase ledger control account, the suspense cost
					// centre and the cost centre mode. If the query returns no row these stay 0
					// and empty, so UseCostCentre matches neither Yes nor No.
					sql = "SELECT PurchLedgCont, SuspenseCCID, UseCostCentre, CostCentreID FROM SETTINGS ";
					sqlComm.CommandText = sql;
					sqlComm.Parameters.Clear();
					SqlDataReader = sqlComm.ExecuteReader();
					if (SqlDataReader.Read()) {
						PayLedgCont = Convert.ToInt32(SqlDataReader["PurchLedgCont"]);
						SuspenseCCID = Convert.ToInt32(SqlDataReader["SuspenseCCID"]);
						UseCostCentre = Convert.ToString(SqlDataReader["UseCostCentre"]);
						CostCentreID = Convert.ToInt32(SqlDataReader["CostCentreID"]);
					}
					SqlDataReader.Close();

					// make up a default cost centre if none exist
					if (UseCostCentre == "No") {
						// With cost centres off, the lowest existing cost centre ID replaces the
						// settings value. If the table is empty the settings value is kept, and
						// only when that is 0 is a default cost centre coded 000 created for the
						// postings to use.
						sql = "SELECT min(ID) ID FROM COSTCENTRE ";
						sqlComm.CommandText = sql;
						sqlComm.Parameters.Clear();
						SqlDataReader = sqlComm.ExecuteReader();
						if (SqlDataReader.Read()) {
							if (SqlDataReader["ID"] != DBNull.Value) CostCentreID = Convert.ToInt32(SqlDataReader["ID"]);
						}
						SqlDataReader.Close();
						if (CostCentreID == 0) {
							sql = "INSERT INTO CostCentre(Code, Description) ";
							sql += "Values (@Code, @Description) ";
							sql += "SELECT @@IDENTITY AS ID";
							sqlComm.CommandText = sql;
							sqlComm.Parameters.Clear();
							sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
							sqlComm.Parameters["@Code"].Value = "000";
							sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
							sqlComm.Parameters["@Description"].Value = "Default Cost Centre";

							SqlDataReader = sqlComm.ExecuteReader();
							if (SqlDataReader.Read()) CostCentreID = Convert.ToInt32(SqlDataReader["ID"]);
							SqlDataReader.Close();
						}
					}

					// allocate reduced if auto allocate
					// else allocate into Suspense Account
					CollAmont = GrossAmount;
					// CollAmont starts from the GrossAmount field, not from the net plus VAT
					// posted above. Auto allocation reads the supplier's master control invoices
					// and debit purchase journals whose AllocAmount is still below Credit, in
					// whatever order the server returns, because the query has no ORDER BY.
					if (strAutoAllocate == "Yes") {
						sql = "SELECT ID, TranID, TranType, TranDate, GrossAmount, AllocAmount  ";
						sql += "FROM JOURNAL WHERE (TranType = 'Purchase Invoice'  ";
						sql += "OR (TranType = 'Purchase Journal' AND (Purpose = 'Debit' OR Purpose = 'Op. Bal (Dr.)' OR Purpose = 'OpBal(Dr)NoVAT'))) ";
						sql += "AND TranSubType = 'Master Control' AND AllocAmount < Credit ";
						sql += "AND SupplierID = @SupplierID ";
						sqlComm.CommandText = sql;
						sqlComm.Parameters.Clear();
						sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
						sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
						SqlDataReader = sqlComm.ExecuteReader();

						alldt.Columns.Add("ID",Type.GetType("System.Int32"));
						alldt.Columns.Add("TranID", Type.GetType("System.Int32"));
						alldt.Columns.Add("TranType", Type.GetType("System.String"));
						alldt.Columns.Add("TranDate", Type.GetType("System.DateTime"));
						alldt.Columns.Add("Amount", Type.GetType("System.Double"));
						alldt.Columns.Add("AllocAmount", Type.GetType("System.Double"));
					
						// Each invoice takes its full outstanding amount, GrossAmount minus
						// AllocAmount, until the payment runs out, and the last one takes only
						// what is left. A payment of 500 over invoices owing 300 and 400 records
						// 300 then 200 and leaves CollAmont at 0. A payment of 900 records 300 and
						// 400 and leaves 200 unallocated.
						while (SqlDataReader.Read()) {

							double dbAmountDue = 0;
							dbAmountDue = Convert.ToDouble(SqlDataReader["GrossAmount"]) - Convert.ToDouble(SqlDataReader["AllocAmount"]);
							// A payment of zero or less adds no rows. A remainder exactly equal to
							// an invoice's due amount takes the first branch and stops, so no zero
							// row follows.
							if (CollAmont <= 0) {
								break;
							} else {
                                if (CollAmont <= dbAmountDue) {
									// AllocAmount is the part of the payment placed on this
									// invoice, while Amount keeps the invoice's full GrossAmount
									// for the proportional split later.
									alldt.Rows.Add(new object [] {Convert.ToInt32(SqlDataReader["ID"]),
																Convert.ToInt32(SqlDataReader["TranID"]), 
																Convert.ToString(SqlDataReader["TranType"]), 
																Convert.ToDateTime(SqlDataReader["TranDate"]), 
																Convert.ToDouble(SqlDataReader["GrossAmount"]), 
																CollAmont});
									CollAmont = 0;
									break;
								}
							}

							alldt.Rows.Add(new object [] {Convert.ToInt32(SqlDataReader["ID"]),
															Convert.ToInt32(SqlDataReader["TranID"]), 
															Convert.ToString(SqlDataReader["TranType"]), 
															Convert.ToDateTime(SqlDataReader["TranDate"]), 
															Convert.ToDouble(SqlDataReader["GrossAmount"]), 
															Convert.ToDouble(dbAmountDue)});
							CollAmont -= dbAmountDue;
						}
						SqlDataReader.Close();
					}

					// now if cost centre is used pt       cost centres on each entry
					// otherwise pt      standard master control
					if (UseCostCentre == "Yes") {
						// allocate as usual, then break allocation down into cost centres
						// using cost centre entries assocaited with each outstanding transaction
						if (CollAmont > 0) {
							// Whatever auto allocation could not place goes to the purchase ledger
							// control under the suspense cost centre; with auto allocation off,
							// that is the whole GrossAmount.
							if (!GenNomAnalSplitData(LastMCID, LastMCTranNo, GenDate,
								PeriodNo, CollAmont, 0, 0, 0, "",
								0, PayLedgCont, SuspenseCCID, 0, Narration, "No", HeaderNarration)) {
								if (boolInTran) {
									lodt.Dispose();
									alldt.Dispose();
									sqlTran.Rollback();
									sqlComm.Dispose();
									sqlConn.Close();
								}

								Cursor.Current = Cursors.Default;

								return false;
							}
						}

						if (strAutoAllocate == "Yes") {
							// run the reduced outstanding transactions to generate the breakdown
							redt = new DataTable();
							// Holds the Control journal lines of one allocated invoice, one per
							// cost centre line, and is refilled for each invoice.
							redt.Columns.Add("ID", Type.GetType("System.Int32"));
							redt.Columns.Add("CostCentreID", Type.GetType("System.String"));
							redt.Columns.Add("Amount", Type.GetType("System.Decimal"));

							foreach (DataRow row in alldt.Rows) {
								sql = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
								sql += "WHERE TranID = @TranID AND TranType = @TranType ";
								sql += "AND TranSubType = 'Control' ";
								sqlComm.CommandText = sql;
								sqlComm.Parameters.Clear();
								sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
								sqlComm.Parameters["@TranID"].Value = Convert.ToInt32(row["TranID"]);
								sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
								sqlComm.Parameters["@TranType"].Value = Convert.ToString(row["TranType"]);
								SqlDataReader = sqlComm.ExecuteReader();

                                // Cleared per invoice so that lines from the previous invoice are
                                // not split again.
                                redt.Rows.Clear();
								while (SqlDataReader.Read()) {
									redt.Rows.Add(new object[] {Convert.ToInt32(SqlDataReader["ID"]),
																Convert.ToInt32(SqlDataReader["CostCentreID"]),
																Convert.ToDouble(SqlDataReader["GrossAmount"])});
								}
								SqlDataReader.Close();

								// Splits the invoice's allocation across its Control lines in
								// proportion to each line's amount over the invoice gross, rounded
								// to two places. The last line takes the remainder, so the parts
								// sum exactly; for a gross of 1000 with lines of 600 and 400 and
								// an allocation of 250, the first gets 150.00 and the last gets
								// 100.
								LineNo = 0;
								CollAmont = Convert.ToDouble(row["AllocAmount"]);
								// should only be one record here but in case of
								// future changes
								foreach (DataRow nrow in redt.Rows) {
									LineNo++;
									AllocCCID = Convert.ToInt32(nrow["CostCentreID"]);
									if (LineNo == redt.Rows.Count) {
										CostAmount = CollAmont;
									} else {
										CostAmount = Round(Convert.ToDouble(nrow["Amount"]) * Convert.ToDouble(row["AllocAmount"]) /
											Convert.ToDouble(row["Amount"]), 2);
										CollAmont -= CostAmount;
									}


									// Each part is posted to the purchase ledger control under
									// that line's cost centre, with the amount passed both as the
									// net and as the seventh argument.
									if (!GenNomAnalSplitData(LastMCID, LastMCTranNo, GenDate,
										PeriodNo, CostAmount, 0, CostAmount, 0, "",
										0, PayLedgCont, AllocCCID, 0, Narration, "No", HeaderNarration)) {
										if (boolInTran) {
											lodt.Dispose();
											alldt.Dispose();
											sqlTran.Rollback();
											sqlComm.Dispose();
											sqlConn.Close();
										}

										Cursor.Current = Cursors.Default;

										return false;
									}
								}

								// Links the invoice as Doc to this payment as Adj for the full
								// allocated amount. The converted amount equals the plain amount
								// and the discount is zero.
								sql = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
								sql += "AdjTranType, AdjTranDate, Amount, Discount, ConvAmount, ConvDiscount, CreatedBy, CreatedOn) ";
								sql += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
								sql += "@AdjTranType, @AdjTranDate, @Amount, @Discount, @ConvAmount, @ConvDiscount, @CreatedBy, @CreatedOn) ";
								sqlComm.CommandText = sql;
								sqlComm.Parameters.Clear();

								sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", SqlDbType.DateTime));
								sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
								sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
								sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@ConvAmount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@ConvDiscount", SqlDbType.Float));
								sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
								sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

								sqlComm.Parameters["@DocID"].Value = Convert.ToInt32(row["ID"]);
								sqlComm.Parameters["@DocTranType"].Value = Convert.ToString(row["TranType"]);
								sqlComm.Parameters["@DocTranDate"].Value = Convert.ToDateTime(row["TranDate"]);
								sqlComm.Parameters["@AdjID"].Value = LastMCID;
								sqlComm.Parameters["@AdjTranType"].Value = "Payment";
								sqlComm.Parameters["@AdjTranDate"].Value = GenDate;
								sqlComm.Parameters["@Amount"].Value = Convert.ToDouble(row["AllocAmount"]);
								sqlComm.Parameters["@Discount"].Value = 0;
								sqlComm.Parameters["@ConvAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
								sqlComm.Parameters["@ConvDiscount"].Value = 0;
								sqlComm.Parameters["@CreatedBy"].Value = intUserID;
								sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

								sqlComm.ExecuteNonQuery();

								// Docs
								sql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
								// The invoice row's AllocAmount is increased rather than replaced,
								// so earlier allocations are kept and a fully paid invoice drops
								// out of the outstanding query.
								sql += "WHERE ID = @ID ";
								sqlComm.CommandText = sql;
								sqlComm.Parameters.Clear();
								sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
								sqlComm.Parameters["@AllocAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
								sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
								sqlComm.Parameters["@ID"].Value = Convert.ToInt32(row["ID"]);
								sqlComm.ExecuteNonQuery();

								// analysis entries
								foreach (DataRow nrow in redt.Rows) {
									// Each Control line's AllocAmount grows by its proportional
									// share, recomputed here with the rounded formula for every
									// line, the last one included.
									sql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
									sql += "WHERE ID = @ID ";
									sqlComm.CommandText = sql;
									sqlComm.Parameters.Clear();
									sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
									sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(nrow["Amount"]) *
																								Convert.ToDouble(row["AllocAmount"]) /
                                                                                                Convert.ToDouble(row["Amount"]),
                                                                                                2);
									sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
									sqlComm.Parameters["@ID"].Value = Convert.ToInt32(nrow["ID"]);
									sqlComm.ExecuteNonQuery();
								}
								redt.Dispose();

								// update source control
								sql = "UPDATE JOURNAL SET AllocAmount = AllocAmount + @AllocAmount ";
								// Incremented once per invoice, so the master control row's
								// AllocAmount accumulates the total allocated across the loop.
								sql += "WHERE ID = @ID ";
								sqlComm.CommandText = sql;
								sqlComm.Parameters.Clear();
								sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
								sqlComm.Parameters["@AllocAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
                                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                                sqlComm.Parameters["@ID"].Value = LastMCID;
								sqlComm.ExecuteNonQuery();
							}
						}
					} else {
						// individual allocation
						// analysis entries
						// Collection Control
						if (GrossAmount > 0) {
							// Without cost centres, the full GrossAmount goes to the purchase
							// ledger control under the one CostCentreID chosen above, however much
							// of it was allocated.
							if (!GenNomAnalSplitData(LastMCID, LastMCTranNo, GenDate,
								PeriodNo, GrossAmount, 0, 0, 0, "",
								0, PayLedgCont, CostCentreID, 0, Narration, "No", HeaderNarration)) {
								if (boolInTran) {
									lodt.Dispose();
									alldt.Dispose();
									sqlTran.Rollback();
									sqlComm.Dispose();
									sqlConn.Close();
								}

								Cursor.Current = Cursors.Default;

								return false;
							}
						}

						// Same Allocation insert and invoice update as the cost centre branch, but
						// each Control row matching the invoice's TranID and TranType receives the
						// whole allocation instead of a proportional share.
						foreach (DataRow row in alldt.Rows) {
							// allocation records
							sql = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
							sql += "AdjTranType, AdjTranDate, Amount, Discount, ConvAmount, ConvDiscount, CreatedBy, CreatedOn) ";
							sql += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
							sql += "@AdjTranType, @AdjTranDate, @Amount, @Discount, @ConvAmount, @ConvDiscount, @CreatedBy, @CreatedOn) ";
							sqlComm.CommandText = sql;
							sqlComm.Parameters.Clear();

							sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
							sqlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
							sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", SqlDbType.DateTime));
							sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
							sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
							sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
							sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
							sqlComm.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
							sqlComm.Parameters.Add(new SqlParameter("@ConvAmount", SqlDbType.Float));
							sqlComm.Parameters.Add(new SqlParameter("@ConvDiscount", SqlDbType.Float));
							sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
							sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

							sqlComm.Parameters["@DocID"].Value = Convert.ToInt32(row["ID"]);
							sqlComm.Parameters["@DocTranType"].Value = Convert.ToString(row["TranType"]);
							sqlComm.Parameters["@DocTranDate"].Value = Convert.ToDateTime(row["TranDate"]);
							sqlComm.Parameters["@AdjID"].Value = LastMCID;
							sqlComm.Parameters["@AdjTranType"].Value = "Payment";
							sqlComm.Parameters["@AdjTranDate"].Value = GenDate;
							sqlComm.Parameters["@Amount"].Value = Convert.ToDouble(row["AllocAmount"]);
							sqlComm.Parameters["@Discount"].Value = 0;
							sqlComm.Parameters["@ConvAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
							sqlComm.Parameters["@ConvDiscount"].Value = 0;
							sqlComm.Parameters["@CreatedBy"].Value = intUserID;
							sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
							sqlComm.ExecuteNonQuery();

							// docs
							sql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
							sql += "WHERE ID = @ID ";
							sqlComm.CommandText = sql;
							sqlComm.Parameters.Clear();
							sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
							sqlComm.Parameters["@AllocAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
							sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
							sqlComm.Parameters["@ID"].Value = Convert.ToInt32(row["ID"]);
							sqlComm.ExecuteNonQuery();

							// control entry
							sql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
							sql += "WHERE TranID = @TranID  AND TranType = @TranType AND TranSubType = 'Control'";
							sqlComm.CommandText = sql;
							sqlComm.Parameters.Clear();
							sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
							sqlComm.Parameters["@AllocAmount"].Value = Convert.ToDouble(row["AllocAmount"]);
							sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
							sqlComm.Parameters["@TranID"].Value = Convert.ToInt32(row["TranID"]);
							sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
							sqlComm.Parameters["@TranType"].Value = Convert.ToString(row["TranType"]);
							sqlComm.ExecuteNonQuery();
						}

						// update source control
						sql = "UPDATE JOURNAL SET AllocAmount = @AllocAmount ";
						// This sets the master control's AllocAmount outright to GrossAmount minus
						// what is left, where the cost centre branch adds to it. With auto
						// allocation off, CollAmont still equals GrossAmount, so the value becomes
						// 0.
						sql += "WHERE ID = @ID ";
						sqlComm.CommandText = sql;
						sqlComm.Parameters.Clear();
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
						sqlComm.Parameters["@AllocAmount"].Value = GrossAmount - CollAmont;
						sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
						sqlComm.Parameters["@ID"].Value = LastMCID;
						sqlComm.ExecuteNonQuery();
					}

				}

				// update last entry date
                sql = "UPDATE RecurringJournal SET LastEntry = @LastEntry, EntriesPosted = EntriesPosted + 1 ";
                // Runs on every successful path, with or without a supplier. The row is matched by
                // intTranID rather than the RecPaymentID argument, and GenDate is recorded as the
                // last entry.
                sql += "WHERE TranID = @TranID AND TranType = 'Payment' ";
				sqlComm.CommandText = sql;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@LastEntry", SqlDbType.DateTime));
				sqlComm.Parameters["@LastEntry"].Value = GenDate;
				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();

				// Tables are disposed before the commit; redt exists only when the cost centre
				// auto allocate path ran.
				alldt.Dispose();
                if (redt != null) redt.Dispose();
				lodt.Dispose();
				nadt.Dispose();

				// The Journal, WIP, Allocation and balance writes made through sqlComm take effect
				// together here.
				sqlTran.Commit();
				sqlComm.Dispose();
				this.Connection.Close();

				Cursor.Current = Cursors.Default;

				return true;
			} catch (Exception ex) {
				// The full exception text, stack trace included, is kept in strErrMsg for the
				// caller.
				strErrMsg = ex.ToString();

				// An open reader would stop other commands, the rollback among them, from running
				// on this connection, so it is closed first.
				if (SqlDataReader != null && SqlDataReader.IsClosed == false) {
					SqlDataReader.Close();
				}
				if (alldt != null) alldt.Dispose();
				if (redt != null) redt.Dispose();
				if (lodt != null) lodt.Dispose();
				if (nadt != null) nadt.Dispose();
				// A SqlTransaction's Connection becomes null after Commit or Rollback, so this
				// check skips rolling back a transaction that has already finished.
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				if (sqlComm != null) sqlComm.Dispose();
				this.Connection.Close();

				// Restores the cursor set to wait at the start, as the successful path does before
				// returning.
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		#endregion	// GenerateRecurringPayment
	}
}
