/*
 * Rebuilds the base-currency amounts of one sales invoice from its converted Conv* values,
 * dividing by the shared dblCurrencyFactor field, and then absorbs rounding gaps so that related
 * totals agree. Control first runs through the journal lines: each line is rewritten, then a
 * debit/credit gap goes into one Analysis line, and a gap between Control and Master Control sums
 * goes into one Control line. It then turns to the bill WIP rows tied to the journal row
 * intSalesInvID: base totals are matched to that row, empty rows are filled and gross is
 * recomputed, and Conv totals are matched. One SqlCommand is reused throughout, so most steps
 * clear and re-add its parameters, and each reader is closed before the next statement runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class RecurringBill
	{
		/// <summary>
		/// Converts one sales-invoice transaction's journal lines from their Conv* values back to
		/// base amounts by dividing by dblCurrencyFactor, then evens out rounding drift. mTranID
		/// selects the journal lines and intSalesInvID selects the WIP rows through their
		/// JournalID. The caller owns objCommand, its connection and any transaction. Only
		/// SqlException is caught, recorded in ErrorMsg and rethrown, so the caller's transaction
		/// is rolled back rather than committed with the steps stopped partway.
		/// </summary>
		public void RecalculateConvertedAmount(SqlCommand objCommand,int mTranID,int intSalesInvID)
		{
			// Running values shared by the balancing steps further down. intTranAcctID stays 0 if
			// no Analysis line is found.
			string strSQL="";
			double dblDebitTotal=0;
			double dblCreditTotal=0;
			double dblTranBalance=0;
			int intTranAcctID=0;
			SqlDataReader objRead =null;
			DataTable myTable=null;
			
			// The wait cursor is restored on success and in the SqlException handler before
			// rethrowing.
			Cursor.Current=Cursors.WaitCursor;
			try
			{
				myTable=new DataTable();
				
				strSQL="";
				// Resets ConvGrossAmount to net plus VAT first. The WIP Conv comparison near the
				// end compares the journal's ConvGrossAmount with the WIP sums, so that comparison
				// works from this value.
				strSQL="Update Journal Set ConvGrossAmount=ConvNetAmount+ConvVATAmount ";
				strSQL=strSQL + "where TranType='Sales Invoice' and TranID=@TranID";
				objCommand.Parameters.Clear();
				objCommand.CommandText=strSQL;
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value=mTranID;
				objCommand.ExecuteNonQuery();
				
				// In-memory copy of the journal lines. Every row is read into it and the reader is
				// closed before any update runs, because the same command and connection are used
				// for the per-row UPDATEs.
				DataTable myTableA=new DataTable();
				myTableA.Columns.Add("ID",System.Type.GetType("System.Int32"));
				myTableA.Columns.Add("ConvDebit",System.Type.GetType("System.Double"));
				myTableA.Columns.Add("ConvCredit",System.Type.GetType("System.Double"));
				myTableA.Columns.Add("ConvNetAmount",System.Type.GetType("System.Double"));
				myTableA.Columns.Add("ConvVATAmount",System.Type.GetType("System.Double"));
				myTableA.Columns.Add("TranSubType",System.Type.GetType("System.String"));
				
				objCommand.Parameters.Clear();
				
				strSQL="Select ID, ConvDebit, ConvCredit, ConvNetAmount, ConvVatAmount,";
				strSQL=strSQL + "TranSubType From Journal ";
				strSQL=strSQL + "Where TranType='Sales Invoice' and TranID=@TranID";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value=mTranID;
				objCommand.CommandText=strSQL;
				// Selects every journal line of the invoice, of any sub-type, so each one is
				// rewritten in the loop below.
				objRead=objCommand.ExecuteReader();
			
				while(objRead.Read())
				{
					DataRow myDataRowA;
					myDataRowA=myTableA.NewRow();					
					myDataRowA["ID"]=Convert.ToInt32(objRead["ID"].ToString());
					myDataRowA["ConvDebit"]=Convert.ToDouble(objRead["ConvDebit"].ToString());
					myDataRowA["ConvCredit"]=Convert.ToDouble(objRead["ConvCredit"].ToString());
					myDataRowA["ConvNetAmount"]=Convert.ToDouble(objRead["ConvNetAmount"].ToString());
					myDataRowA["ConvVATAmount"]=Convert.ToDouble(objRead["ConvVATAmount"].ToString());
					myDataRowA["TranSubType"]=objRead["TranSubType"].ToString();
					myTableA.Rows.Add(myDataRowA);
				}
				objRead.Close();
			
				// Each line gets Debit, Credit, Net, VAT and Gross from its Conv values divided by
				// dblCurrencyFactor. Every amount is passed through Round(...,2).
				foreach (DataRow myRecord in myTableA.Rows)
				{
					int intRowID=0;
					double dblConvDebit=0;
					double dblConvCredit=0;
					double dblConvNetAmount=0;
					double dblConvVATAmount=0;
					
					intRowID=Convert.ToInt32(myRecord["ID"].ToString());
					dblConvDebit=Convert.ToDouble(myRecord["ConvDebit"].ToString());
					dblConvCredit=Convert.ToDouble(myRecord["ConvCredit"].ToString());
					dblConvNetAmount=Convert.ToDouble(myRecord["ConvNetAmount"].ToString());
					dblConvVATAmount=Convert.ToDouble(myRecord["ConvVATAmount"].ToString());
								
					// Default debit is the converted debit divided by the factor. Control and
					// Master Control lines override it below.
					double dblDebit=Round((dblConvDebit/dblCurrencyFactor),2);
					if (myRecord["TranSubType"].ToString()=="Master Control" || myRecord["TranSubType"].ToString()=="Control")
					{
						// Only applies to a control line that carries a debit. Its debit is built
						// from the separately rounded net and VAT, so it matches the GrossAmount
						// written at the same time. Example: ConvNet 10, ConvVAT 10, factor 3
						// gives 3.33 + 3.33 = 6.66, whereas 20 / 3 would round to 6.67.
						if(dblConvDebit!=0)
						{
							dblDebit=Round((dblConvNetAmount/dblCurrencyFactor),2)+Round((dblConvVATAmount/dblCurrencyFactor),2);
							dblDebit=Round(dblDebit,2);
						}
					}
					
					strSQL="Update Journal Set Debit=@Debit, Credit=@Credit,";
					strSQL=strSQL + "NetAmount=@NetAmount, VATAmount=@VATAmount,";
					strSQL=strSQL + "GrossAmount=@GrossAmount Where ID=@ID";
					objCommand.Parameters.Clear();
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@GrossAmount",SqlDbType.Decimal));
					objCommand.Parameters["@ID"].Value=intRowID;
					objCommand.Parameters["@Debit"].Value=dblDebit;
					objCommand.Parameters["@Credit"].Value=Round((dblConvCredit/dblCurrencyFactor),2);
					objCommand.Parameters["@NetAmount"].Value=Round((dblConvNetAmount/dblCurrencyFactor),2);
					objCommand.Parameters["@VATAmount"].Value=Round((dblConvVATAmount/dblCurrencyFactor),2);
					// Gross is the sum of the individually rounded net and VAT, not the rounded
					// converted gross. With net 66.67 and VAT 13.33 this gives 80.00.
					objCommand.Parameters["@GrossAmount"].Value=Round((Round((dblConvNetAmount/dblCurrencyFactor),2)+Round((dblConvVATAmount/dblCurrencyFactor),2)),2);
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}
				myTableA.Dispose();
				myTableA=null;
				
				// Sums every line except those whose sub-type is exactly 'Control'. These totals
				// are compared next to find a debit/credit gap left by rounding.
				strSQL="Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit ";
				strSQL=strSQL + "From Journal Where TranType='Sales Invoice' and TranID=@TranID ";
				strSQL=strSQL + "and TranSubType<>'Control'";
				objCommand.Parameters.Clear();
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value=mTranID;
				objCommand.CommandText=strSQL;
				objRead=objCommand.ExecuteReader();
				
				while(objRead.Read())
				{
					dblDebitTotal=Convert.ToDouble(objRead["TotalDebit"].ToString());
					dblCreditTotal=Convert.ToDouble(objRead["TotalCredit"].ToString());
				}			
				objRead.Close();
				
				// Example: debits 100.00 and credits 99.99 give a balance of 0.01. That amount is
				// added to one Analysis line's Credit so that both sides agree. A credit surplus
				// gives a negative balance and reduces that Credit.
				if(dblDebitTotal!=dblCreditTotal)
				{
					dblTranBalance=dblDebitTotal-dblCreditTotal;
					dblTranBalance=Round(dblTranBalance,2);
					strSQL="";
					// Ordered by ID DESC and the loop breaks after the first row, so the Analysis
					// line with the highest ID receives the adjustment.
					strSQL="Select ID from Journal Where TranType='Sales Invoice' ";
					strSQL=strSQL + "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
					objCommand.Parameters.Clear();
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters["@TranID"].Value=mTranID;
					objCommand.CommandText=strSQL;
					objRead=objCommand.ExecuteReader();
				
					while(objRead.Read())
					{
						intTranAcctID=Convert.ToInt32(objRead["ID"].ToString());
						break;
					}
					objRead.Close();
					
					strSQL="";
					// Adds the rounded balance to the chosen row's existing Credit rather than
					// overwriting it.
					strSQL="Update Journal Set Credit=Credit+@Credit Where ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters["@ID"].Value=intTranAcctID;
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters["@Credit"].Value=dblTranBalance;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}
				
				// Summed amounts of the Master Control lines (M) and the Control lines (C), and
				// the gaps between them (CDiff). The gaps are reused later for the WIP passes.
				double dblMDebit=0;
				double dblMCredit=0;
				double dblMNetAmount=0;
				double dblMVATAmount=0;
				
				double dblCDebit=0;
				double dblCCredit=0;
				double dblCNetAmount=0;
				double dblCVATAmount=0;
				double dblCDiffDebit=0;
				double dblCDiffCredit=0;
				double dblCDiffNetAmount=0;
				double dblCDiffVATAmount=0;
				
				
				strSQL="";
				objCommand.Parameters.Clear();
				// Totals of all Control lines for the transaction. The aggregate returns NULL when
				// none exist, so the DBNull checks keep those totals at 0.
				strSQL="Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL=strSQL + "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL=strSQL + "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Control'";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value=mTranID;
				objCommand.CommandText=strSQL;
				objRead=objCommand.ExecuteReader();
				
				
				dblCDebit=0;
				dblCCredit=0;
				dblCNetAmount=0;
				dblCVATAmount=0;
				
				
				while(objRead.Read())
				{
					if(objRead["TotalDebit"]!=System.DBNull.Value)
						dblCDebit=Convert.ToDouble(objRead["TotalDebit"].ToString());
					if(objRead["TotalCredit"]!=System.DBNull.Value)
						dblCCredit=Convert.ToDouble(objRead["TotalCredit"].ToString());
					if(objRead["TotalNet"]!=System.DBNull.Value)
						dblCNetAmount=Convert.ToDouble(objRead["TotalNet"].ToString());
					if(objRead["TotalVAT"]!=System.DBNull.Value)
						dblCVATAmount=Convert.ToDouble(objRead["TotalVAT"].ToString());
				}	
				objRead.Close();
				
				// Summed amounts are rounded before comparison so float noise below two places
				// does not register as a gap.
				dblCDebit=Round(dblCDebit,2);
				dblCCredit=Round(dblCCredit,2);
				dblCNetAmount=Round(dblCNetAmount,2);
				dblCVATAmount=Round(dblCVATAmount,2);
				
				

				strSQL="";
				objCommand.Parameters.Clear();
				// Same aggregate over the Master Control lines. Their totals are the reference
				// that the Control lines are brought into line with.
				strSQL="Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL=strSQL + "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL=strSQL + "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Master Control'";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value=mTranID;
				objCommand.CommandText=strSQL;
				objRead=objCommand.ExecuteReader();
				
				
				dblMDebit=0;
				dblMCredit=0;
				dblMNetAmount=0;
				dblMVATAmount=0;
				
				
				while(objRead.Read())
				{
					if(objRead["TotalDebit"]!=System.DBNull.Value)
						dblMDebit=Convert.ToDouble(objRead["TotalDebit"].ToString());
					if(objRead["TotalCredit"]!=System.DBNull.Value)
						dblMCredit=Convert.ToDouble(objRead["TotalCredit"].ToString());
					if(objRead["TotalNet"]!=System.DBNull.Value)
						dblMNetAmount=Convert.ToDouble(objRead["TotalNet"].ToString());
					if(objRead["TotalVAT"]!=System.DBNull.Value)
						dblMVATAmount=Convert.ToDouble(objRead["TotalVAT"].ToString());
				}
				dblMDebit=Round(dblMDebit,2);
				dblMCredit=Round(dblMCredit,2);
				dblMNetAmount=Round(dblMNetAmount,2);
				dblMVATAmount=Round(dblMVATAmount,2);
				
				objRead.Close();					
				
				dblCDiffDebit=0;
				dblCDiffCredit=0;
				dblCDiffNetAmount=0;
				dblCDiffVATAmount=0;
				
				// Each gap is Master minus Control. Example: Master debit 200.00 and Control debit
				// 199.99 give +0.01 to add to a Control line.
				if(dblMDebit!=dblCDebit)
					dblCDiffDebit=dblMDebit-dblCDebit;
				if(dblMCredit!=dblCCredit)
					dblCDiffCredit=dblMCredit-dblCCredit;
				if(dblMNetAmount!=dblCNetAmount)
					dblCDiffNetAmount=dblMNetAmount-dblCNetAmount;
				if(dblMVATAmount!=dblCVATAmount)
					dblCDiffVATAmount=dblMVATAmount-dblCVATAmount;

				dblCDiffDebit=Round(dblCDiffDebit,2);
				dblCDiffCredit=Round(dblCDiffCredit,2);
				dblCDiffNetAmount=Round(dblCDiffNetAmount,2);
				dblCDiffVATAmount=Round(dblCDiffVATAmount,2);
					
					
				
				// Runs only if at least one of the four rounded gaps is non-zero.
				if(dblCDiffDebit!=0 || dblCDiffCredit!=0 || dblCDiffNetAmount!=0 || dblCDiffVATAmount!=0)
				{
					strSQL="";
					objCommand.Parameters.Clear();
					// ID DESC plus the break on the first row picks the Control line with the
					// highest ID to absorb all four gaps.
					strSQL="Select ID From Journal Where TranType='Sales Invoice' and ";
					strSQL=strSQL + "TranID=@TranID and TranSubType='Control' Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters["@TranID"].Value=mTranID;
					objCommand.CommandText=strSQL;
					objRead=objCommand.ExecuteReader();
					
					int intID=0;
					
					while(objRead.Read())
					{
						intID=Convert.ToInt32(objRead["ID"].ToString());
						break;
					}
					objRead.Close();
					
					strSQL="";
					objCommand.Parameters.Clear();
					// Adds each gap to the current column value. Negative gaps reduce it. The
					// TranID condition keeps the update within this transaction.
					strSQL="Update Journal Set Debit=Debit+@Debit,";
					strSQL=strSQL + "Credit=Credit+@Credit,";
					strSQL=strSQL + "NetAmount=NetAmount+@NetAmount,";
					strSQL=strSQL + "VATAmount=VATAmount+@VATAmount ";
					strSQL=strSQL + "Where TranType='Sales Invoice' and ";
					strSQL=strSQL + "TranID=@TranID and ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters["@TranID"].Value=mTranID;
					objCommand.Parameters["@ID"].Value=intID;
					objCommand.Parameters["@Debit"].Value=dblCDiffDebit;
					objCommand.Parameters["@Credit"].Value=dblCDiffCredit;
					objCommand.Parameters["@NetAmount"].Value=dblCDiffNetAmount;
					objCommand.Parameters["@VATAmount"].Value=dblCDiffVATAmount;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();

				}
				
				//recalculate wip entries if bills raised
				strSQL="";
				// Compares base amounts of the journal row whose id is intSalesInvID with the
				// summed WIP 'Bills Raised' rows attached to it.
				strSQL="select w.Journalid,(j.NetAmount) JNet,sum((w.Netamount)) WNet,";
				strSQL=strSQL + "(j.VATAmount) JVAT,sum((w.VATamount)) as WVAT, ";
				strSQL=strSQL + "(j.GrossAmount) JGross,sum((w.grossamount)) WGross ";
				strSQL=strSQL + "from journal j,wip w ";
				strSQL=strSQL + "where j.id = w.journalid ";
				strSQL=strSQL + "and w.JournalID=@JournalID and W.TranSubType='Bills Raised' ";
				strSQL=strSQL + "group by w.Journalid,j.NetAmount,j.VATAmount,j.GrossAmount ";
				// HAVING returns a group only when the gross amounts differ. With no row returned,
				// the gaps stay at the zeros set below and no WIP update runs.
				strSQL=strSQL + "having (j.GrossAmount)<>sum((w.grossamount)) ";
				objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
				objCommand.Parameters["@JournalID"].Value=intSalesInvID;
				objCommand.CommandText=strSQL;
				objRead=objCommand.ExecuteReader();
				
				dblCDiffDebit=0;
				dblCDiffCredit=0;
				dblCDiffNetAmount=0;
				dblCDiffVATAmount=0;
				
				// If several groups come back, only the last one read sets the gaps. Each gap is
				// journal minus WIP.
				while(objRead.Read())
				{
					dblCDiffNetAmount=SetDoubleValue(objRead["JNet"].ToString())-SetDoubleValue(objRead["WNet"].ToString());
					dblCDiffVATAmount=SetDoubleValue(objRead["JVAT"].ToString())-SetDoubleValue(objRead["WVAT"].ToString());
					dblCDiffCredit=SetDoubleValue(objRead["JGross"].ToString())-SetDoubleValue(objRead["WGross"].ToString());
				}
				dblCDiffNetAmount=Round(dblCDiffNetAmount,2);
				dblCDiffVATAmount=Round(dblCDiffVATAmount,2);
				dblCDiffCredit=Round(dblCDiffCredit,2);
				
				objRead.Close();
				
				// dblCDiffDebit is reset to 0 above and not set in this pass, so the test
				// effectively turns on the gross gap. Example: journal gross 120.00 and WIP gross
				// 119.99 add 0.01 to one WIP row.
				if(dblCDiffCredit!=0 || dblCDiffDebit!=0)
				{
					strSQL="";
					objCommand.Parameters.Clear();
					strSQL="Select ID From WIP Where TranType='Bill' and TranSubType='Bills Raised' ";
					strSQL=strSQL + "and JournalID=@JournalID Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
					objCommand.Parameters["@JournalID"].Value=intSalesInvID;
					objCommand.CommandText=strSQL;
					objRead=objCommand.ExecuteReader();
					
					int intID=0;
					
					// The loop reads every row without breaking, so intID ends as the last row
					// returned. Under ID DESC that is the lowest ID, which is unlike the journal
					// steps that take the first, highest ID.
					while(objRead.Read())
					{
						intID=Convert.ToInt32(objRead["ID"].ToString());
					}
					objRead.Close();
					
					strSQL="";
					objCommand.Parameters.Clear();
					// Adds the net, VAT and gross gaps to the chosen WIP row, limited to Bill /
					// Bills Raised rows.
					strSQL="Update WIP Set NetAmount=NetAmount+@NetAmount,";
					strSQL=strSQL + "VATAmount=VATAmount+@VATAmount, ";
					strSQL=strSQL + "GrossAmount=GrossAmount+@GrossAmount ";
					strSQL=strSQL + "Where TranType='Bill' and TranSubType='Bills Raised' and ";
					strSQL=strSQL + "ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@GrossAmount",SqlDbType.Decimal));
					objCommand.Parameters["@ID"].Value=intID;
					objCommand.Parameters["@NetAmount"].Value=dblCDiffNetAmount;
					objCommand.Parameters["@VATAmount"].Value=dblCDiffVATAmount;
					objCommand.Parameters["@GrossAmount"].Value=dblCDiffCredit;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}
				
				// Fills base amounts only on Bill rows whose NetAmount is 0 or NULL, dividing
				// their Conv values by the factor in SQL. The result is not passed through Round.
				// Rows that already hold a net amount keep it.
				strSQL="Update WIP Set NetAmount=ConvNetAmount/@Conv,";
				strSQL=strSQL + "GrossAmount=ConvGrossAmount/@Conv,";
				strSQL=strSQL + "VATAmount=ConvVATAmount/@Conv ";
				strSQL=strSQL + "Where TranType='Bill' and (NetAmount=0 or NetAmount is null) and ";
				strSQL=strSQL + "JournalID=@ID";
				objCommand.Parameters.Clear();
				objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objCommand.Parameters.Add(new SqlParameter("@Conv",SqlDbType.Decimal));
				objCommand.Parameters["@ID"].Value=intSalesInvID;
				objCommand.Parameters["@Conv"].Value=dblCurrencyFactor;
				objCommand.CommandText=strSQL;
				objCommand.ExecuteNonQuery();
				
				// Recomputes gross as net plus VAT for every Bill row of this journal row,
				// whatever its sub-type. This replaces the gross values written by the two
				// preceding updates.
				strSQL="Update WIP Set GrossAmount=NetAmount+VATAmount ";
				strSQL=strSQL + "Where TranType='Bill' and ";
				strSQL=strSQL + "JournalID=@ID";
				objCommand.Parameters.Clear();
				objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objCommand.Parameters["@ID"].Value=intSalesInvID;
				objCommand.CommandText=strSQL;
				objCommand.ExecuteNonQuery();
				
				
				// Repeats the comparison on the Conv columns, including ConvGrossAmount1. The
				// journal side uses the ConvGrossAmount reset at the start.
				strSQL="select w.Journalid,(j.ConvNetAmount) JNet,sum((w.convNetamount)) WNet,";
				strSQL=strSQL + "(j.ConvVATAmount) JVAT,sum((w.convVATamount)) as WVAT, ";
				strSQL=strSQL + "(j.ConvGrossAmount) JGross,sum((w.convgrossamount)) WGross, ";
				strSQL=strSQL + "(j.ConvGrossAmount1) JGross1,sum((w.convgrossamount1)) WGross1 ";
				strSQL=strSQL + "from journal j,wip w ";
				strSQL=strSQL + "where j.id = w.journalid ";
				strSQL=strSQL + "and JournalID=@JournalID and W.TranSubType='Bills Raised' ";
				strSQL=strSQL + "group by w.Journalid,j.ConvNetAmount,j.ConvVATAmount,j.ConvGrossAmount,j.ConvGrossAmount1 ";
				// A group is returned only when ConvGrossAmount differs from the WIP sum. A gap in
				// ConvGrossAmount1 alone therefore does not return a row.
				strSQL=strSQL + "having (j.ConvGrossAmount)<>sum((w.convgrossamount)) ";
				objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
				objCommand.Parameters["@JournalID"].Value=intSalesInvID;
				objCommand.CommandText=strSQL;
				objRead=objCommand.ExecuteReader();
				
				dblCDiffDebit=0;
				dblCDiffCredit=0;
				dblCDiffNetAmount=0;
				dblCDiffVATAmount=0;
				
				while(objRead.Read())
				{
					dblCDiffNetAmount=SetDoubleValue(objRead["JNet"].ToString())-SetDoubleValue(objRead["WNet"].ToString());
					dblCDiffVATAmount=SetDoubleValue(objRead["JVAT"].ToString())-SetDoubleValue(objRead["WVAT"].ToString());
					dblCDiffCredit=SetDoubleValue(objRead["JGross"].ToString())-SetDoubleValue(objRead["WGross"].ToString());
					// dblCDiffDebit is reused here to hold the ConvGrossAmount1 gap, and
					// dblCDiffCredit holds the ConvGrossAmount gap.
					dblCDiffDebit=SetDoubleValue(objRead["JGross1"].ToString())-SetDoubleValue(objRead["WGross1"].ToString());
				}
				dblCDiffNetAmount=Round(dblCDiffNetAmount,2);
				dblCDiffVATAmount=Round(dblCDiffVATAmount,2);
				dblCDiffCredit=Round(dblCDiffCredit,2);
				dblCDiffDebit=Round(dblCDiffDebit,2);
				
				objRead.Close();
				
				
				// Adjusts when either gross gap is non-zero. Net and VAT gaps are carried along in
				// the same update.
				if(dblCDiffCredit!=0 || dblCDiffDebit!=0)
				{
					strSQL="";
					objCommand.Parameters.Clear();
					strSQL="Select ID From WIP Where TranType='Bill' and TranSubType='Bills Raised' ";
					strSQL=strSQL + "and JournalID=@JournalID Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
					objCommand.Parameters["@JournalID"].Value=intSalesInvID;
					objCommand.CommandText=strSQL;
					objRead=objCommand.ExecuteReader();
					
					int intID=0;
					
					// As in the base pass, every row is read and the last one returned, the lowest
					// ID, is the row that gets adjusted.
					while(objRead.Read())
					{
						intID=Convert.ToInt32(objRead["ID"].ToString());
					}
					objRead.Close();
					
					strSQL="";
					objCommand.Parameters.Clear();
					// Adds the four Conv gaps to that one Bill / Bills Raised row, so the WIP Conv
					// sums match the journal row's Conv amounts.
					strSQL="Update WIP Set ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
					strSQL=strSQL + "ConvVATAmount=ConvVATAmount+@ConvVATAmount, ";
					strSQL=strSQL + "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
					strSQL=strSQL + "ConvGrossAmount1=ConvGrossAmount1+@ConvGrossAmount1 ";
					strSQL=strSQL + "Where TranType='Bill' and TranSubType='Bills Raised' and ";
					strSQL=strSQL + "ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@ConvNetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@ConvVATAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@ConvGrossAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@ConvGrossAmount1",SqlDbType.Decimal));
					objCommand.Parameters["@ID"].Value=intID;
					objCommand.Parameters["@ConvNetAmount"].Value=dblCDiffNetAmount;
					objCommand.Parameters["@ConvVATAmount"].Value=dblCDiffVATAmount;
					objCommand.Parameters["@ConvGrossAmount"].Value=dblCDiffCredit;
					objCommand.Parameters["@ConvGrossAmount1"].Value=dblCDiffDebit;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}
					// Restores the normal cursor once every step has completed.
					Cursor.Current=Cursors.Default;
			}
			catch(SqlException Ex)
			{
				// The full exception text is kept in ErrorMsg for the caller before the cursor is
				// reset.
				ErrorMsg = Ex.ToString();
				if(objRead!=null)
					objRead.Close();
						Cursor.Current=Cursors.Default;
				// Rethrows with the original stack, so the caller decides what happens to its
				// transaction.
				throw;
			}
		}
	}
}
