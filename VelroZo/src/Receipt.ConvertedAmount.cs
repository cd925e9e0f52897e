/*
 * Recomputes the converted-currency amounts of one receipt's Journal, WIP and Allocation rows from
 * their stored amounts and the currency factors, then pushes any rounding gaps onto single rows so
 * that the totals agree. RecalculateConvertedAmount runs every statement on one SqlCommand bound
 * to the class's Connection and SaveTran, and takes intTranID, ID, dblCurrencyFactor,
 * dblClientCurrencyFactor and boolNegativeReceipt from the rest of the class. The steps run in a
 * fixed order: convert the Journal lines, balance them, align the Control rows with the Master
 * Control rows, convert WIP and Allocation, then close gaps in WIP and in one allocation. Each
 * reader is closed before the next statement runs, and SQL errors come back only through ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class Receipt
	{
        public void RecalculateConvertedAmount()
        {
            string strSql="";
            double dblTotalDebit=0,dblTotalCredit=0,dblDiff=0;
            // Holds the ID of the Analysis row that takes the balancing credit; it stays 0 if the
            // lookup finds no row.
            int intID=0;
            // Declared outside the try so that the catch block can close whichever reader was open
            // when a SQL error struck.
            System.Data.SqlClient.SqlDataReader oDr=null;
            DataTable oTran=null;

            Cursor.Current=Cursors.WaitCursor;
            // A zero or negative factor is written back to the field as 1, so later code in the
            // class also sees 1, and every converted value below then equals its original amount.
            if(dblCurrencyFactor<=0) dblCurrencyFactor=1;
            try
            {
                oTran=new DataTable();
                SqlCommand oCmd=new SqlCommand();
                oCmd.Connection=this.Connection;
                // Every statement in this method reuses this one command, so all reads and writes
                // run inside SaveTran.
                oCmd.Transaction = SaveTran;
                // The rows are buffered in memory because the reader must be closed before any
                // update can run on the same connection.
                DataTable oSaveTable = new DataTable();
                oSaveTable.Columns.Add("ID", System.Type.GetType("System.Int32"));
                oSaveTable.Columns.Add("Debit", System.Type.GetType("System.Double"));
                oSaveTable.Columns.Add("Credit", System.Type.GetType("System.Double"));
                oSaveTable.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                oSaveTable.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                oSaveTable.Columns.Add("DiscAmount", System.Type.GetType("System.Double"));
                oCmd.Parameters.Clear();
                // Fetches every Journal line of this receipt, Control and Master Control rows
                // included, so each one gets fresh converted amounts.
                strSql="Select ID, Debit, Credit, NetAmount, VatAmount, DiscAmount From Journal Where TranType='Receipt' and TranID=@TranID";
                oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                oCmd.Parameters["@TranID"].Value=intTranID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                while(oDr.Read())
                {
                    DataRow oNewDataRow=null;
                    oNewDataRow = oSaveTable.NewRow();
                    oNewDataRow["ID"] = SetIntegerValue(oDr["ID"].ToString());
                    oNewDataRow["Debit"] = SetDoubleValue(oDr["Debit"].ToString());
                    oNewDataRow["Credit"] = SetDoubleValue(oDr["Credit"].ToString());
                    oNewDataRow["NetAmount"] = SetDoubleValue(oDr["NetAmount"].ToString());
                    oNewDataRow["VATAmount"] = SetDoubleValue(oDr["VATAmount"].ToString());
                    oNewDataRow["DiscAmount"] = SetDoubleValue(oDr["DiscAmount"].ToString());
                    oSaveTable.Rows.Add(oNewDataRow);
                }
                // Closed before the update loop, because an open reader on the connection would
                // block the update commands.
                oDr.Close();
                int intTempID=0;
                Double dblTempDebit=0,dblTempCredit=0,dblTempNet=0,dblTempVat=0,dblTempDisc=0;
                // Each row's converted columns are overwritten from its own original amounts, so
                // this step replaces the earlier converted values instead of adding to them.
                foreach(DataRow ord in oSaveTable.Rows)
                {
                    intTempID=0;
                    dblTempDebit=0;dblTempCredit=0;dblTempNet=0;dblTempVat=0;dblTempDisc=0;
                    intTempID= SetIntegerValue(ord["ID"].ToString());
                    dblTempDebit= SetDoubleValue(ord["Debit"].ToString());
                    dblTempCredit=SetDoubleValue(ord["Credit"].ToString());
                    dblTempNet=SetDoubleValue(ord["NetAmount"].ToString());
                    dblTempVat=SetDoubleValue(ord["VATAmount"].ToString());
                    dblTempDisc=SetDoubleValue(ord["DiscAmount"].ToString());
                    
                    strSql="Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strSql+="ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    strSql+="ConvGrossAmount=@ConvGrossAmount,";
                    strSql+="ConvGrossAmount1=@ConvGrossAmount1, ConvDiscAmount=@ConvDiscAmount Where ID=@ID";
                    // The parameter collection is rebuilt for each row, and the first pass drops
                    // the @TranID parameter left from the select.
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ConvDebit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvCredit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvNetAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvVATAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvGrossAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvGrossAmount1",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvDiscAmount",SqlDbType.Decimal));
                    oCmd.Parameters["@ID"].Value=intTempID;
                    // Example: Debit 100 with a factor of 1.5 gives a ConvDebit of 150.
                    oCmd.Parameters["@ConvDebit"].Value=Round(dblTempDebit*dblCurrencyFactor,2);
                    oCmd.Parameters["@ConvCredit"].Value=Round(dblTempCredit*dblCurrencyFactor,2);
                    oCmd.Parameters["@ConvNetAmount"].Value=Round(dblTempNet*dblCurrencyFactor,2);
                    oCmd.Parameters["@ConvVATAmount"].Value=Round(dblTempVat*dblCurrencyFactor,2);
                    oCmd.Parameters["@ConvDiscAmount"].Value=Round(dblTempDisc*dblCurrencyFactor,2);
                    Double dblTempGross=0;
                    // Gross is taken from the original net plus VAT and converted as one figure,
                    // so ConvGrossAmount can differ by a cent from ConvNetAmount plus
                    // ConvVATAmount. Example: Net 100 and VAT 20 at a factor of 1.5 give a gross
                    // of 120 and a ConvGrossAmount of 180.
                    dblTempGross=Round(dblTempNet+dblTempVat,2);
                    oCmd.Parameters["@ConvGrossAmount"].Value=Round(dblTempGross*dblCurrencyFactor,2);
                    // The second gross uses the client factor instead. Example: the same gross of
                    // 120 at a client factor of 0.8 gives 96.
                    oCmd.Parameters["@ConvGrossAmount1"].Value=Round(dblTempGross*dblClientCurrencyFactor,2);
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();

                }
                oSaveTable.Dispose();
                oSaveTable = null;
                // Control rows are left out, but 'Master Control' rows are not equal to 'Control'
                // and so are counted. Rows with a NULL TranSubType also drop out, because <>
                // against NULL is not true in SQL.
                strSql="Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,Sum(Debit) as TotalDr, Sum(Credit) as TotalCr ";
                strSql+="From Journal Where TranType='Receipt' and TranID=@TranID ";
                strSql+="and TranSubType<>'Control'";
                oCmd.Parameters.Clear();
                oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                oCmd.Parameters["@TranID"].Value=intTranID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                Double dblTotalDr=0, dblTotalCr=0;
                while(oDr.Read())
                {
                    dblTotalDebit=SetDoubleValue(oDr["TotalDebit"].ToString());
                    dblTotalCredit=SetDoubleValue(oDr["TotalCredit"].ToString());
                    dblTotalDr = SetDoubleValue(oDr["TotalDr"].ToString());
                    dblTotalCr = SetDoubleValue(oDr["TotalCr"].ToString());
                }
                oDr.Close();
                // Either imbalance, in converted or in original amounts, sends control into the
                // balancing branch. Example: ConvDebit totalling 300.01 against ConvCredit
                // totalling 300.00.
                if(dblTotalDebit!=dblTotalCredit || dblTotalDr!=dblTotalCr)
                {
                    // The gap is debits minus credits, so adding it to a credit raises the credits
                    // to meet the debits, and a negative gap lowers them.
                    dblDiff=dblTotalDebit-dblTotalCredit;
                    dblDiff=Round(dblDiff,2);
                    strSql="";
                    // The @TranID parameter added before the totals query is still in the
                    // collection, so this select depends on no clear happening in between.
                    strSql="Select ID from Journal Where TranType='Receipt' ";
                    strSql+="and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
                    oCmd.CommandText=strSql;
                    oDr=oCmd.ExecuteReader();
                    // The break keeps only the first row, which under the descending order is the
                    // Analysis row with the highest ID.
                    while(oDr.Read())
                    {
                        intID=SetIntegerValue(oDr["ID"].ToString());
                        break;
                    }
                    oDr.Close();
                    strSql="";
                    // The converted gap and the original gap, Round(TotalDr - TotalCr, 2), both go
                    // onto the same Analysis row. The leftover @TranID parameter stays in the
                    // collection, but this statement does not use it. Example: Dr 200.00 and Cr
                    // 199.99 give a Credit increase of 0.01.
                    strSql="Update Journal Set ConvCredit=ConvCredit+@ConvCredit,Credit=Credit+@Credit Where ID=@ID";
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters["@ID"].Value=intID;
                    oCmd.Parameters.Add(new SqlParameter("@ConvCredit",SqlDbType.Decimal));
                    oCmd.Parameters["@ConvCredit"].Value=dblDiff;
                    oCmd.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
                    oCmd.Parameters["@Credit"].Value=Round(dblTotalDr-dblTotalCr,2);
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();
                    oCmd.Parameters.Clear();
                    strSql="";
                    // Runs for every Journal row of the receipt, Control rows included, so the
                    // converted net absorbs the rounding gap and net plus VAT equals gross.
                    // Example: ConvGrossAmount 180.00 and ConvVATAmount 30.01 give a ConvNetAmount
                    // of 149.99. This realignment happens only inside the imbalance branch.
                    strSql="Update Journal Set ConvNetAmount=ConvGrossAmount-ConvVATAmount Where TranType='Receipt' and TranID=@TranID";
                    oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                    oCmd.Parameters["@TranID"].Value=intTranID;
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();
                }
                strSql="";
                oCmd.Parameters.Clear();
                // Totals for the Control rows, in both original and converted amounts, to be
                // compared with the Master Control totals below.
                strSql="Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,Sum(Debit) as TotalDr, Sum(Credit) as TotalCr,";
                strSql+="Sum(NetAmount) as TotOrgNet, Sum(VATAmount) as TotOrgVAT, ";
                strSql+="Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSql+="Where TranType='Receipt' and TranID=@TranID and TranSubType='Control'";
                oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                oCmd.Parameters["@TranID"].Value=intTranID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                Double dblTotalNet=0, dblTotalVat=0;
                Double dblOrgNet=0, dblOrgVat=0;
                while(oDr.Read())
                {
                    dblTotalDebit=SetDoubleValue(oDr["TotalDebit"].ToString());
                    dblTotalCredit=SetDoubleValue(oDr["TotalCredit"].ToString());
                    dblTotalNet=SetDoubleValue(oDr["TotalNet"].ToString());
                    dblTotalVat=SetDoubleValue(oDr["TotalVAT"].ToString());
                    dblTotalDr = SetDoubleValue(oDr["TotalDr"].ToString());
                    dblTotalCr = SetDoubleValue(oDr["TotalCr"].ToString());
                    dblOrgNet=SetDoubleValue(oDr["TotOrgNet"].ToString());
                    dblOrgVat=SetDoubleValue(oDr["TotOrgVAT"].ToString());
                }
                // Each total is passed through Round(...,2) before the exact != comparisons
                // further down.
                dblTotalDebit=Round(dblTotalDebit,2);
                dblTotalCredit=Round(dblTotalCredit,2);
                dblTotalNet=Round(dblTotalNet,2);
                dblTotalVat=Round(dblTotalVat,2);
                dblTotalDr=Round(dblTotalDr,2);
                dblTotalCr=Round(dblTotalCr,2);
                dblOrgNet=Round(dblOrgNet,2);
                dblOrgVat=Round(dblOrgVat,2);
                oDr.Close();
                strSql="";
                oCmd.Parameters.Clear();
                // Same columns as the Control query, but for the Master Control rows.
                strSql="Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,Sum(Debit) as TotalDr, Sum(Credit) as TotalCr,";
                strSql+="Sum(NetAmount) as TotOrgNet, Sum(VATAmount) as TotOrgVAT, ";
                strSql+="Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSql+="Where TranType='Receipt' and TranID=@TranID and TranSubType='Master Control'";
                oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                oCmd.Parameters["@TranID"].Value=intTranID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                Double dblMTotalDebit=0, dblMTotalCredit=0;
                Double dblMTotalDr=0, dblMTotalCr=0;
                Double dblMTotalNet=0, dblMTotalVat=0;
                Double dblMOrgNet=0, dblMOrgVat=0;
                while(oDr.Read())
                {
                    dblMTotalDebit=SetDoubleValue(oDr["TotalDebit"].ToString());
                    dblMTotalCredit=SetDoubleValue(oDr["TotalCredit"].ToString());
                    dblMTotalNet=SetDoubleValue(oDr["TotalNet"].ToString());
                    dblMTotalVat=SetDoubleValue(oDr["TotalVAT"].ToString());
                    dblMTotalDr = SetDoubleValue(oDr["TotalDr"].ToString());
                    dblMTotalCr = SetDoubleValue(oDr["TotalCr"].ToString());
                    dblMOrgNet=SetDoubleValue(oDr["TotOrgNet"].ToString());
                    dblMOrgVat=SetDoubleValue(oDr["TotOrgVAT"].ToString());
                }
                dblMTotalDebit=Round(dblMTotalDebit,2);
                dblMTotalCredit=Round(dblMTotalCredit,2);
                dblMTotalNet=Round(dblMTotalNet,2);
                dblMTotalVat=Round(dblMTotalVat,2);
                dblMTotalDr = Round(dblMTotalDr,2);
                dblMTotalCr = Round(dblMTotalCr,2);
                dblMOrgNet =Round (dblMOrgNet,2);
                dblMOrgVat=Round (dblMOrgVat,2);
                oDr.Close();
                // Every gap starts at 0 and becomes Master Control minus Control only where the
                // two totals differ.
                Double dblDebit1=0,dblCredit1=0,dblNet1=0,dblVat1=0;
                Double dblODebit =0;
                Double dblOCredit=0;
                Double dblONet= 0, dblOVat= 0;
                if(dblMTotalDr!=dblTotalDr) dblODebit =dblMTotalDr -dblTotalDr;
                if(dblMTotalCr!=dblTotalCr) dblOCredit =dblMTotalCr-dblTotalCr;
                // Example: a Master Control ConvDebit of 500.00 against a Control ConvDebit of
                // 499.98 gives a gap of 0.02, and adding it to the Control row makes the two
                // totals match.
                if(dblMTotalDebit!=dblTotalDebit) dblDebit1=dblMTotalDebit-dblTotalDebit;
                if(dblMTotalCredit!=dblTotalCredit) dblCredit1=dblMTotalCredit-dblTotalCredit;
                if(dblMTotalNet!=dblTotalNet) dblNet1=dblMTotalNet-dblTotalNet;
                if(dblMTotalVat!=dblTotalVat) dblVat1=dblMTotalVat-dblTotalVat;
                if(dblMOrgNet!=dblOrgNet)dblONet =dblMOrgNet-dblOrgNet;
                if(dblMOrgVat!=dblOrgVat)dblOVat =dblMOrgVat-dblOrgVat;
                // The test covers six gaps. dblODebit and dblOCredit are not among them, so they
                // are written only when one of the six gaps is nonzero.
                if(dblDebit1!=0 || dblCredit1!=0 || dblNet1!=0 || dblVat1!=0 || dblONet!=0 || dblOVat !=0 )
                {
                    strSql="";
                    oCmd.Parameters.Clear();
                    strSql="Select ID From Journal Where TranType='Receipt' and ";
                    strSql+="TranID=@TranID and TranSubType='Control' Order By ID DESC";
                    oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                    oCmd.Parameters["@TranID"].Value=intTranID;
                    oCmd.CommandText=strSql;
                    oDr=oCmd.ExecuteReader();
                    int intGID=0;
                    // The loop reads to the end without a break, so intGID holds the last row
                    // returned, which under the descending order is the Control row with the
                    // lowest ID. It stays 0 if no Control row exists.
                    while(oDr.Read())
                    {
                        intGID=SetIntegerValue(oDr["ID"].ToString());
                    }
                    oDr.Close();
                    strSql="";
                    oCmd.Parameters.Clear();
                    // All eight columns are incremented together. A zero gap leaves its column as
                    // it is, and TranID in the WHERE clause limits the update to a row of this
                    // receipt.
                    strSql="Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    strSql+="ConvCredit=ConvCredit+@ConvCredit,";
                    strSql+="Debit=Debit+@Debit,Credit=Credit+@Credit,";
                    strSql+="NetAmount=NetAmount+@NetAmount,";
                    strSql+="VATAmount=VATAmount+@VATAmount,";
                    strSql+="ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strSql+="ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    strSql+="Where TranType='Receipt' and ";
                    strSql+="TranID=@TranID and ID=@ID";
                    oCmd.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ConvDebit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvCredit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvNetAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvVATAmount",SqlDbType.Decimal));

                    oCmd.Parameters["@TranID"].Value=intTranID;
                    oCmd.Parameters["@ID"].Value=intGID;
                    oCmd.Parameters["@ConvDebit"].Value=dblDebit1;
                    oCmd.Parameters["@ConvCredit"].Value=dblCredit1;
                    oCmd.Parameters["@Debit"].Value=dblODebit;
                    oCmd.Parameters["@Credit"].Value=dblOCredit;
                    oCmd.Parameters["@NetAmount"].Value=dblONet;
                    oCmd.Parameters["@VATAmount"].Value=dblOVat;
                    oCmd.Parameters["@ConvNetAmount"].Value=dblNet1;
                    oCmd.Parameters["@ConvVATAmount"].Value=dblVat1;
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();
                }
                strSql="";
                // The WIP rows are matched on JournalID against the ID member, not against
                // intTranID. The products are worked out in SQL without rounding, and they
                // overwrite any earlier converted values.
                strSql="Update WIP Set ConvNetAmount=NetAmount*@Conv,";
                // ConvGrossAmount1 uses the client factor passed as @Conv1, while the other
                // converted columns use @Conv.
                strSql+="ConvGrossAmount=GrossAmount*@Conv,ConvGrossAmount1=GrossAmount*@Conv1,ConvAllocDisc=AllocDisc*@Conv,";
                strSql+="ConvVATAmount=VATAmount*@Conv ";
                strSql+="Where TranType='Receipt' and ";
                strSql+="JournalID=@ID";
                oCmd.Parameters.Clear();
                oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                oCmd.Parameters.Add(new SqlParameter("@Conv",SqlDbType.Decimal));
                oCmd.Parameters.Add(new SqlParameter("@Conv1",SqlDbType.Decimal));
                oCmd.Parameters["@ID"].Value=ID;
                oCmd.Parameters["@Conv"].Value=dblCurrencyFactor;
                oCmd.Parameters["@Conv1"].Value=dblClientCurrencyFactor;
                oCmd.CommandText=strSql;
                oCmd.ExecuteNonQuery();
                oCmd.Parameters.Clear();
                // The flag picks which side of the allocation is matched: the document columns
                // (DocTranType, DocID) or the adjustment columns (AdjTranType, AdjID). Both
                // statements set the same converted columns.
                if(boolNegativeReceipt==true)
                {
                    strSql="Update Allocation Set ConvAmount=Amount*@Conv,";
                    strSql+="ConvDiscount=Discount*@Conv ";
                    strSql+="Where DocTranType='Receipt' and ";
                    strSql+="DocID=@ID";
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@Conv",SqlDbType.Decimal));
                    oCmd.Parameters["@ID"].Value=ID;
                    oCmd.Parameters["@Conv"].Value=dblCurrencyFactor;
                    oCmd.CommandText=strSql;
                }
                else
                {
                    strSql="Update Allocation Set ConvAmount=Amount*@Conv,";
                    strSql+="ConvDiscount=Discount*@Conv ";
                    strSql+="Where ADJTranType='Receipt' and ";
                    strSql+="AdjID=@ID";
                    oCmd.Parameters.Clear();
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@Conv",SqlDbType.Decimal));
                    oCmd.Parameters["@ID"].Value=ID;
                    oCmd.Parameters["@Conv"].Value=dblCurrencyFactor;
                    oCmd.CommandText=strSql;
                }
                // One execution runs whichever statement the branch above prepared.
                oCmd.ExecuteNonQuery();
                oCmd.Parameters.Clear();
                // Compares the journal row's converted amounts with the summed converted amounts
                // of its WIP rows. The HAVING clause returns a row only when the converted gross
                // differs, so net and VAT gaps are found only together with a gross gap. Filtering
                // and grouping on one JournalID yields at most one row.
                strSql="select w.Journalid,(j.ConvNetAmount) JNet,sum((w.convNetamount)) WNet,";
                strSql+="(j.ConvVATAmount) JVAT,sum((w.convVATamount)) as WVAT,";
                strSql+="(j.ConvGrossAmount) JGross,sum((w.convgrossamount)) WGross,";
                strSql+="(j.ConvGrossAmount1) JGross1,sum((w.convgrossamount1)) WGross1,";
                strSql+="(j.grossamount) grossamount,(j.allocamount) allocamount ";
                strSql+="from journal j,wip w ";
                strSql+="where j.id = w.journalid ";
                strSql+="and w.JournalID=@JournalID and W.TranType='Receipt' ";
                strSql+="group by w.Journalid,j.ConvNetAmount,j.ConvVATAmount,j.ConvGrossAmount,j.ConvGrossAmount1,";
                strSql+="j.grossamount,j.allocamount ";
                strSql+="having (j.ConvGrossAmount)<>sum((w.convgrossamount))  ";
                oCmd.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
                oCmd.Parameters["@JournalID"].Value=ID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                Double dblNet=0;
                Double dblVat=0;
                Double dblGross=0,dblGross1=0;
                while(oDr.Read())
                {
                    // Each gap is journal minus WIP, so adding it to a WIP row brings the WIP sum
                    // up to the journal figure. Example: a JGross of 180.00 against a WGross of
                    // 179.99 gives 0.01.
                    dblNet=SetDoubleValue(oDr["JNet"].ToString())-SetDoubleValue(oDr["WNet"].ToString());
                    dblVat=SetDoubleValue(oDr["JVAT"].ToString())-SetDoubleValue(oDr["WVAT"].ToString());
                    dblGross=SetDoubleValue(oDr["JGross"].ToString())-SetDoubleValue(oDr["WGross"].ToString());
                    dblGross1=SetDoubleValue(oDr["JGross1"].ToString())-SetDoubleValue(oDr["WGross1"].ToString());
                }
                dblNet=Round(dblNet,2);
                dblVat=Round(dblVat,2);
                dblGross=Round(dblGross,2);
                dblGross1 = Round(dblGross1,2);
                oDr.Close();
                // If the query returned no row, all four gaps stay 0 and nothing is changed.
                if(dblGross!=0 || dblGross1!=0)
                {
                    strSql="";
                    oCmd.Parameters.Clear();
                    strSql="Select ID,ClientID,JobID From WIP Where TranType='Receipt' ";
                    strSql+="and JournalID=@JournalID Order By ID DESC";
                    oCmd.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
                    oCmd.Parameters["@JournalID"].Value=ID;
                    oCmd.CommandText=strSql;
                    oDr=oCmd.ExecuteReader();
                    int intGID=0,intClientID=0,intJobID=0;
                    // Without a break, the last row read wins, so the gaps go onto the lowest-ID
                    // WIP row for this journal under the descending order.
                    while(oDr.Read())
                    {
                        intGID=SetIntegerValue(oDr["ID"].ToString());
                        intClientID=SetIntegerValue(oDr["ClientID"].ToString());
                        intJobID=SetIntegerValue(oDr["JobID"].ToString());
                    }
                    oDr.Close();
                    strSql="";
                    oCmd.Parameters.Clear();
                    // All four gaps land on that single WIP row, so the WIP sums match the journal
                    // row's converted figures.
                    strSql="Update WIP Set ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strSql+="ConvVATAmount=ConvVATAmount+@ConvVATAmount, ";
                    strSql+="ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount, ";
                    strSql+="ConvGrossAmount1=ConvGrossAmount1+@ConvGrossAmount1 ";
                    strSql+="Where TranType='Receipt' and ";
                    strSql+="ID=@ID";
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ConvNetAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvVATAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvGrossAmount",SqlDbType.Decimal));
                    oCmd.Parameters.Add(new SqlParameter("@ConvGrossAmount1",SqlDbType.Decimal));
                    oCmd.Parameters["@ID"].Value=intGID;
                    oCmd.Parameters["@ConvNetAmount"].Value=dblNet;
                    oCmd.Parameters["@ConvVATAmount"].Value=dblVat;
                    oCmd.Parameters["@ConvGrossAmount"].Value=dblGross;
                    oCmd.Parameters["@ConvGrossAmount1"].Value=dblGross1;
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();
                }
                // Pairs each WIP row with the allocations that share its JournalID as AdjID, along
                // with its client and job. A group is returned only where the original net is
                // fully allocated but the converted allocations do not add up to the converted
                // net.
                strSql="select w.clientid,w.jobid,w.netamount,w.convnetamount,sum(A.Amount) Alloc,sum(A.ConvAmount) ConvAlloc ";
                strSql+="from WIP W,Allocation A ";
                strSql+="where W.JournalID=A.Adjid and W.Clientid=A.Clientid and W.JobID=A.JobID ";
                strSql+="and W.JournalID=@JournalID ";
                strSql+="group by w.clientid,w.jobid,W.Netamount,w.convnetamount ";
                strSql+="having w.netamount=sum(A.Amount) and w.convnetamount <> sum(A.ConvAmount) ";
                oCmd.Parameters.Clear();
                oCmd.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
                oCmd.Parameters["@JournalID"].Value=ID;
                oCmd.CommandText=strSql;
                oDr=oCmd.ExecuteReader();
                Double dblConvNet=0;
                int intClientID1=0,intJobID1=0;
                // Each pass overwrites the previous values, so only the last group returned is
                // corrected, and at most one client and job pair changes per call.
                while(oDr.Read())
                {
                    intClientID1=SetIntegerValue(oDr["clientid"].ToString());
                    intJobID1=SetIntegerValue(oDr["jobid"].ToString());
                    // Example: a convnetamount of 150.00 against a ConvAlloc of 149.99 gives a
                    // correction of 0.01.
                    dblConvNet=SetDoubleValue(oDr["convnetamount"].ToString())-SetDoubleValue(oDr["ConvAlloc"].ToString());
                }
                dblConvNet=Round(dblConvNet,2);
                oDr.Close();
                if(dblConvNet!=0)
                {
                    strSql="";
                    oCmd.Parameters.Clear();
                    // The adjustment is added to a single allocation row with that AdjID, client
                    // and job, so the pair total moves by the gap once.
                    strSql="Update Top (1) Allocation Set ConvAmount=ConvAmount+@ConvAmount ";
                    strSql+="Where AdjTranType='Receipt' and ";
                    strSql+="AdjID=@ID and ClientID=@ClientID and JobID=@JobID";
                    oCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ClientID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@JobID",SqlDbType.Int));
                    oCmd.Parameters.Add(new SqlParameter("@ConvAmount",SqlDbType.Decimal));
                    oCmd.Parameters["@ID"].Value=ID;
                    oCmd.Parameters["@ClientID"].Value=intClientID1;
                    oCmd.Parameters["@JobID"].Value=intJobID1;
                    oCmd.Parameters["@ConvAmount"].Value=dblConvNet;
                    oCmd.CommandText=strSql;
                    oCmd.ExecuteNonQuery();
                }
                Cursor.Current=Cursors.Default;
                oCmd.Dispose();
            }
            catch(SqlException oSQLEx)
            {
                // Only SqlException is caught, and its text goes into ErrorMsg without a rethrow.
                // No rollback is issued here, so statements that already ran stay in SaveTran.
                ErrorMsg=oSQLEx.ToString();
                if(oDr!=null) oDr.Close();
                Cursor.Current=Cursors.Default;
            }
        }
	}
}
