/*
 * Recalculates stored allocation totals and fees balances for one client by running batches of SQL
 * against the WIP, Journal, Allocation, Client and Job tables, using scratch tables named after a
 * client or journal ID. UpdateWIPAllocAmount sums Allocation rows into the WIP allocation columns.
 * UpdateJournalAllocAmount and UpdateLinkedJournalAllocAmount read those WIP columns, roll them up
 * onto Journal rows and then spread each master control total over its control lines, so they
 * reflect whatever the WIP step last wrote. UpdateClientFeesBalance and UpdateClientJobFeesBalance
 * total bills, receipts and fees journals into Client.FeesBalance and Job.FeesBalance. Each method
 * opens its own connection, and each scratch table is an ordinary table that is dropped before it
 * is created and after use, with drop errors ignored; smaller helpers round a double, read a
 * currency rate or a client's currency, and test whether a journal's allocations can be removed.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        /// <summary>
        /// Updates all Wip allocations for client
        /// </summary>
        public void UpdateWIPAllocAmount(int intClientID)
        {
            // Works in three stages on one connection: build a scratch table of allocation totals
            // per transaction ID, write those totals onto matching WIP rows in four sign-specific
            // updates, then drop the scratch table.
            SqlConnection con = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", con);
            cmd.Parameters.Clear();
            if (con.State == ConnectionState.Closed) con.Open();
            string strSQL = "";
            // The scratch table name is the prefix plus the client ID, so client 42 uses
            // Temp_Alloc42, and every call for the same client reuses that name.
            string strTempAlloc = "Temp_Alloc" + intClientID.ToString();
            // Dropping first inside an empty catch lets the normal case, where no table exists,
            // continue, and removes a table left behind by a run that never reached the final
            // drop.
            try
            {
                strSQL = "DROP TABLE " + strTempAlloc;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            // ID holds either a DocID or an AdjID; TranType is stored but the updates below group
            // only by ID, ClientID and JobID.
            strSQL = "CREATE TABLE  " + strTempAlloc + "  (ID int,TranType Varchar(20), ClientID int, JobID int, Amount numeric(16,2), Discount numeric(16,2),ConvDiscount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Document side: each allocation adds its absolute amount to the document it was
            // applied to, and the updates put the sign back from WIP.GrossAmount. Allocation rows
            // of -100 and 40 on DocID 7 give Amount 140.
            strSQL = "INSERT INTO " + strTempAlloc + " SELECT DocID,DocTranType, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)), SUM(ABS(ConvDiscount)) FROM Allocation Where ClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY DocID,DocTranType, ClientID, JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Adjuster side, built the same way from AdjID, so both ends of every allocation
            // receive the allocated total.
            strSQL = "INSERT INTO " + strTempAlloc + " SELECT AdjID,AdjTranType, ClientID, JobID, SUM(ABS(Amount)), SUM(ABS(Discount)), SUM(ABS(ConvDiscount)) FROM Allocation Where ClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY AdjID,AdjTranType, ClientID, JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // An ID that is both a document and an adjuster has two rows here; the updates read
            // their sum.
            string strAlloc = "(SELECT ID, ClientID, JobID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + strTempAlloc + " GROUP BY ID, ClientID, JobID) " + strTempAlloc;

            // Positive bills, fees journals and currency adjustments raised as bills get
            // AllocAmount equal to amount plus discount. Amount 90 with Discount 10 gives
            // AllocAmount 100, AllocDisc 10 and the converted discount unchanged.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = (" + strTempAlloc + ".Amount + " + strTempAlloc + ".Discount), WIP.AllocDisc = " + strTempAlloc + ".Discount, WIP.ConvAllocDisc = " + strTempAlloc + ".ConvDiscount ";
            // The join needs JournalID, ClientID and JobID to match, so WIP rows with no
            // allocation for their journal are not touched and keep their earlier values.
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + strTempAlloc + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + strTempAlloc + ".ClientID AND WIP.JobID = " + strTempAlloc + ".JobID ";
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Fees Journal','Currency Adjustment') AND WIP.GrossAmount >= 0) AND WIP.TranSubType = 'Bills Raised' ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Bills and sales credit notes with negative gross get the same totals negated, so
            // AllocAmount carries the sign of the WIP row. Amount 90 with Discount 10 gives -100.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = -(" + strTempAlloc + ".Amount + " + strTempAlloc + ".Discount), WIP.AllocDisc = -" + strTempAlloc + ".Discount, WIP.ConvAllocDisc = -" + strTempAlloc + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + strTempAlloc + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + strTempAlloc + ".ClientID AND WIP.JobID = " + strTempAlloc + ".JobID ";
            // Rows outside the transaction types and sign combinations of these four updates are
            // left as they were.
            strSQL = strSQL + "AND (WIP.TranType IN ('Bill','Sales Credit Note') AND WIP.GrossAmount < 0) ";
            strSQL = strSQL + "AND WIP.TranSubType = 'Bills Raised' ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
           

            // Receipts with non-negative gross take the allocated amount alone, without adding the
            // discount as the bill updates do.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = " + strTempAlloc + ".Amount, WIP.AllocDisc = " + strTempAlloc + ".Discount, WIP.ConvAllocDisc = " + strTempAlloc + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + strTempAlloc + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + strTempAlloc + ".ClientID AND WIP.JobID = " + strTempAlloc + ".JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount >= 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Receipts with negative gross take the same three totals negated.
            strSQL = "UPDATE WIP SET WIP.AllocAmount = -" + strTempAlloc + ".Amount, WIP.AllocDisc = -" + strTempAlloc + ".Discount, WIP.ConvAllocDisc = -" + strTempAlloc + ".ConvDiscount ";
            strSQL = strSQL + "FROM WIP, " + strAlloc + " WHERE WIP.JournalID = " + strTempAlloc + ".ID ";
            strSQL = strSQL + "AND WIP.ClientID = " + strTempAlloc + ".ClientID AND WIP.JobID = " + strTempAlloc + ".JobID ";
            strSQL = strSQL + "AND WIP.TranType = 'Receipt' AND WIP.GrossAmount < 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            
            // Removes the scratch table now that all four updates have read it.
            try
            {
                strSQL = "DROP TABLE " + strTempAlloc;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            con.Close();
            con.Dispose();
            cmd.Dispose();

        }
        /// <summary>
        /// Updates all Journal allocations for client
        /// </summary>
        public void UpdateJournalAllocAmount(int intClientID)
        {
            // Runs in two phases: first each journal gets the sum of its WIP allocation columns,
            // then each transaction's master control totals are shared among its control journal
            // lines in proportion to gross amount, and finally allocation dates are copied from
            // the journal rows.
            SqlConnection con = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", con);
            cmd.Parameters.Clear();
            if (con.State == ConnectionState.Closed) con.Open();
            string strSQL = "";
            // Scratch name is the prefix plus the client ID; UpdateLinkedJournalAllocAmount builds
            // names from the same prefixes with a journal ID instead.
            string strTempJRN = "Temp_JRNAlloc" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempJRN + " (JournalID int, Amount numeric(16,2), Discount numeric(16,2), ConvDiscount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Bills and receipts are summed in two separate inserts. A journal with both kinds of
            // WIP row gets two rows here, and the update below adds them together.
            strSQL = "INSERT INTO " + strTempJRN + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal','Currency Adjustment') ";
            // Only WIP rows with a non-zero allocation or discount count, so a journal with none
            // of them gets no scratch row and its Journal totals are not updated here.
            strSQL = strSQL + "AND TranSubtype='Bills Raised' and (AllocAmount<>0 or AllocDisc <> 0)  ";
            // Rows are chosen by ParentClientID here, whereas UpdateWIPAllocAmount selected WIP
            // rows by ClientID.
            strSQL = strSQL + "and ParentClientID=" + intClientID.ToString() + " GROUP BY JournalID";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "INSERT INTO " + strTempJRN + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Receipt')and (AllocAmount<>0 or AllocDisc <>0) and ParentClientID=" + intClientID.ToString() + " ";
            strSQL = strSQL + "GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // The derived table adds the bill row and the receipt row of each journal before
            // writing Journal. Bill rows summing 100 and receipt rows summing -30 for journal 5
            // set Journal 5's AllocAmount to 70.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + strTempJRN + ".Amount,Journal.DiscAmount = " + strTempJRN + ".Discount,Journal.ConvDiscAmount = " + strTempJRN + ".ConvDiscount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + strTempJRN + " GROUP BY JournalID) " + strTempJRN + " WHERE Journal.ID = " + strTempJRN + ".JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strTempJRN = "";
            // Second phase: totals held on 'Master Control' journal rows are spread across
            // 'Control' rows that share the same TranID and TranType.
            strTempJRN = "Temp_Journal1" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempJRN + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2), ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Each master control row contributes its gross amount and its allocation, discount
            // and converted discount totals.
            strSQL = "INSERT INTO " + strTempJRN + " SELECT TranID, TranType, GrossAmount, AllocAmount, DiscAmount,ConvDiscAmount FROM Journal ";
            strSQL = strSQL + "WHERE TranSubType = 'Master Control' and ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Control rows on the suspense cost centre add their gross negated with zero
            // allocation, reducing the gross used as the divisor. Master gross 1000 with a
            // suspense control line of 100 gives a summary gross of 900.
            strSQL = "INSERT INTO " + strTempJRN + " SELECT TranID, TranType, -GrossAmount, 0, 0,0 FROM Journal ";
            strSQL = strSQL + "WHERE TranSubType = 'Control' AND CostCentreID = " + SuspenCostCentreID.ToString().Trim() + " and ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            string strTranSummary = "Temp_Journal" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTranSummary;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTranSummary + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2),ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Collapses the master and suspense rows into one summary row per TranID and TranType.
            strSQL = "INSERT INTO " + strTranSummary + " SELECT TranID, TranType, SUM(GrossAmount), SUM(AllocAmount), SUM(DiscAmount),SUM(ConvDiscAmount) FROM " + strTempJRN + " GROUP BY TranID, TranType ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Each control line gets its share of the summary totals by the ratio of its gross to
            // the summary gross, rounded to two places. Line gross 300, summary gross 900 and
            // summary allocation 450 give 150.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".AllocAmount, 2), ";
            strSQL = strSQL + "Journal.DiscAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".DiscAmount, 2), ";
            strSQL = strSQL + "Journal.ConvDiscAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".ConvDiscAmount, 2) ";
            strSQL = strSQL + "FROM Journal, " + strTranSummary + " WHERE Journal.TranID = " + strTranSummary + ".TranID AND Journal.TranType = " + strTranSummary + ".TranType AND Journal.TranSubType = 'Control' ";
            // With cost centres in use, suspense control lines are left out of the proportional
            // update; without them, every control line of the transaction, the suspense one
            // included, receives a share.
            if (UseCostCentre == "Yes")
                strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount <> 0 AND Journal.CostCentreID <> " + SuspenCostCentreID.ToString().Trim() + " ";
            else
                strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount <> 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Where the summary gross is zero the ratio cannot be formed, which is why the
            // previous update skips those rows; here every matching control line takes the full
            // summary totals instead.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + strTranSummary + ".AllocAmount, ";
            strSQL = strSQL + "Journal.DiscAmount = " + strTranSummary + ".DiscAmount, ";
            strSQL = strSQL + "Journal.ConvDiscAmount = " + strTranSummary + ".ConvDiscAmount ";
            strSQL = strSQL + "FROM Journal, " + strTranSummary + " WHERE Journal.TranID = " + strTranSummary + ".TranID AND Journal.TranType = " + strTranSummary + ".TranType AND Journal.TranSubType = 'Control' ";
            strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount = 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                // Both second-phase scratch tables are dropped separately so a failure on one does
                // not skip the other.
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            try
            {
                strSQL = "DROP TABLE " + strTranSummary;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            // These two updates copy the journal date onto the adjuster and document dates of
            // allocations; they carry no client filter, so every Allocation row whose date differs
            // from its journal's is changed.
            strSQL = "UPDATE Allocation SET AdjTranDate = Trandate FROM Journal WHERE Journal.ID = Allocation.AdjID AND AdjTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "UPDATE Allocation SET DocTranDate = TranDate FROM Journal WHERE Journal.ID = Allocation.DocID AND DocTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            con.Close();
            cmd.Dispose();
        }
        /// <summary>
        /// Updates Journal allocations for a journal and its client
        /// </summary>
        public void UpdateLinkedJournalAllocAmount(int intJournalID, int intClientID)
        {
            // Follows the same steps as UpdateJournalAllocAmount, but the first phase reads only
            // the WIP rows of one journal; the proportional second phase and the date updates
            // cover the same rows as there.
            SqlConnection con = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", con);
            cmd.Parameters.Clear();
            if (con.State == ConnectionState.Closed) con.Open();
            string strSQL = "";
            // Every scratch table in this method is named from the journal ID rather than the
            // client ID.
            string strTempJRN = "Temp_JRNAlloc" + intJournalID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempJRN + " (JournalID int, Amount numeric(16,2), Discount numeric(16,2), ConvDiscount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "INSERT INTO " + strTempJRN + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal','Currency Adjustment') ";
            strSQL = strSQL + "AND TranSubtype='Bills Raised' and (AllocAmount<>0 or AllocDisc <> 0)  ";
            // Limiting to the one JournalID replaces the ParentClientID filter used in the
            // client-wide version.
            strSQL = strSQL + "and JournalID=" + intJournalID.ToString() + " GROUP BY JournalID";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            strSQL = "INSERT INTO " + strTempJRN + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Receipt')and (AllocAmount<>0 or AllocDisc <>0) and JournalID=" + intJournalID.ToString() + " ";
            strSQL = strSQL + "GROUP BY JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Only the given journal can have scratch rows, so this update changes at most that
            // journal's totals, adding its bill and receipt sums together.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + strTempJRN + ".Amount,Journal.DiscAmount = " + strTempJRN + ".Discount,Journal.ConvDiscAmount = " + strTempJRN + ".ConvDiscount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + strTempJRN + " GROUP BY JournalID) " + strTempJRN + " WHERE Journal.ID = " + strTempJRN + ".JournalID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strTempJRN = "";
            strTempJRN = "Temp_Journal1" + intJournalID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempJRN + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2), ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "INSERT INTO " + strTempJRN + " SELECT TranID, TranType, GrossAmount, AllocAmount, DiscAmount,ConvDiscAmount FROM Journal ";
            // The master control and suspense rows are still chosen by client, so every control
            // line of that client's transactions is recalculated, not just those of the given
            // journal.
            strSQL = strSQL + "WHERE TranSubType = 'Master Control' and ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "INSERT INTO " + strTempJRN + " SELECT TranID, TranType, -GrossAmount, 0, 0,0 FROM Journal ";
            strSQL = strSQL + "WHERE TranSubType = 'Control' AND CostCentreID = " + SuspenCostCentreID.ToString().Trim() + " and ClientID=" + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            string strTranSummary = "Temp_Journal" + intJournalID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTranSummary;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTranSummary + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2),ConvDiscAmount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "INSERT INTO " + strTranSummary + " SELECT TranID, TranType, SUM(GrossAmount), SUM(AllocAmount), SUM(DiscAmount),SUM(ConvDiscAmount) FROM " + strTempJRN + " GROUP BY TranID, TranType ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Same proportional share as in the client-wide version: line gross over summary
            // gross, times each summary total, rounded to two places.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".AllocAmount, 2), ";
            strSQL = strSQL + "Journal.DiscAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".DiscAmount, 2), ";
            strSQL = strSQL + "Journal.ConvDiscAmount = ROUND((Journal.GrossAmount / " + strTranSummary + ".GrossAmount) * " + strTranSummary + ".ConvDiscAmount, 2) ";
            strSQL = strSQL + "FROM Journal, " + strTranSummary + " WHERE Journal.TranID = " + strTranSummary + ".TranID AND Journal.TranType = " + strTranSummary + ".TranType AND Journal.TranSubType = 'Control' ";
            // Suspense control lines are excluded only when cost centres are in use, as in the
            // client-wide version.
            if (UseCostCentre == "Yes")
                strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount <> 0 AND Journal.CostCentreID <> " + SuspenCostCentreID.ToString().Trim() + " ";
            else
                strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount <> 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Zero-gross summaries copy their totals straight onto the control lines, as the
            // proportional update cannot divide by zero.
            strSQL = "UPDATE Journal SET Journal.AllocAmount = " + strTranSummary + ".AllocAmount, ";
            strSQL = strSQL + "Journal.DiscAmount = " + strTranSummary + ".DiscAmount, ";
            strSQL = strSQL + "Journal.ConvDiscAmount = " + strTranSummary + ".ConvDiscAmount ";
            strSQL = strSQL + "FROM Journal, " + strTranSummary + " WHERE Journal.TranID = " + strTranSummary + ".TranID AND Journal.TranType = " + strTranSummary + ".TranType AND Journal.TranSubType = 'Control' ";
            strSQL = strSQL + "AND " + strTranSummary + ".GrossAmount = 0 ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempJRN;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            try
            {
                strSQL = "DROP TABLE " + strTranSummary;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            // Copies the journal date onto allocation adjuster and document dates for all
            // allocations whose dates differ, not only those of this journal.
            strSQL = "UPDATE Allocation SET AdjTranDate = Trandate FROM Journal WHERE Journal.ID = Allocation.AdjID AND AdjTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            strSQL = "UPDATE Allocation SET DocTranDate = TranDate FROM Journal WHERE Journal.ID = Allocation.DocID AND DocTranDate <> TranDate ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            con.Close();
            con.Dispose();
            cmd.Dispose();
        }
        /// <summary>
        ///  Updates Client FeesBalance 
        /// </summary>
        /// <param name="intClientID"></param>
        public void UpdateClientFeesBalance(int intClientID)
        {
            // Collects one signed amount per source into a scratch table, sums them into a one-row
            // balance table and writes that value to Client.FeesBalance.
            SqlConnection con = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", con);
            cmd.Parameters.Clear();
            if (con.State == ConnectionState.Closed) con.Open();
            string strSQL = string.Empty;
            string strTempCFees = "Temp_CFees" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempCFees;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            // Each of the four inserts below adds exactly one row, because an aggregate with no
            // GROUP BY returns one row even when nothing matches; that row is NULL in that case.
            strSQL = "CREATE TABLE " + strTempCFees + " (Amount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Bills and sales credit notes raised as bills add their gross amounts.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT SUM(GrossAmount) FROM WIP ";
            strSQL = strSQL + "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            // With draft billing on, only WIP rows signed off as 'Yes', NULL or blank are counted.
            if (strDraftBilling == "Yes")
                strSQL = strSQL + "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";
            strSQL = strSQL + "And ParentClientID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Each receipt subtracts its gross plus its allocated discount. A receipt with
            // GrossAmount 500 and AllocDisc 20 adds -520.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strSQL = strSQL + "WHERE TranType = 'Receipt' ";
            strSQL = strSQL + "AND ParentClientID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Fees journal and currency adjustment master control rows on the debit side add their
            // gross; this and the next insert filter by ClientID, while the WIP inserts use
            // ParentClientID.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT SUM(GrossAmount) FROM Journal ";
            strSQL = strSQL + "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL = strSQL + "AND Debit <> 0 ";
            strSQL = strSQL + "And ClientID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // The credit-side rows of the same journal types subtract their gross.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT SUM(-GrossAmount) FROM Journal ";
            strSQL = strSQL + "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL = strSQL + "AND Credit <> 0 ";
            strSQL = strSQL + "And ClientID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            //Group by and update balance
            string strTempBalance = "Temp_Balance" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempBalance;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempBalance + " (Amount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Lets the calling thread process pending window messages before the total is taken.
            Application.DoEvents();
            // SUM skips the NULL rows of empty sources, so the balance counts only sources that
            // had data; when all four are NULL the balance row is NULL too.
            strSQL = "INSERT INTO " + strTempBalance + " SELECT SUM(Amount) FROM " + strTempCFees + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempCFees;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }

            // The balance table holds a single row and the filter is on Client.ID alone, so
            // exactly that client takes the total, which is NULL when no source had rows.
            strSQL = "UPDATE Client SET Client.FeesBalance = " + strTempBalance + ".Amount ";
            strSQL = strSQL + "FROM Client, " + strTempBalance + " WHERE Client.ID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempBalance;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }


            con.Close();
            cmd.Dispose();
            cmd.Cancel();
        }
        /// <summary>
        /// Updates Fees Balance For Job
        /// </summary>
        public void UpdateClientJobFeesBalance(int intClientID)
        {
            // Per-job version of UpdateClientFeesBalance: the same four sources are grouped by
            // JobID and written to each job's FeesBalance. It uses the same scratch names for a
            // client as that method, and each drops the table before creating it.
            SqlConnection con = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand("", con);
            cmd.Parameters.Clear();
            if (con.State == ConnectionState.Closed) con.Open();
            string strSQL = string.Empty;
            string strTempCFees = "Temp_CFees" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempCFees;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            // JobID is added to the scratch tables because the totals are kept per job.
            strSQL = "CREATE TABLE " + strTempCFees + " (JobID int, Amount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            // Rows are chosen by ClientID here, not ParentClientID as in the client-level balance.
            // Because of GROUP BY, a source with no rows adds nothing rather than a NULL row.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT JobID, SUM(GrossAmount) FROM WIP ";
            strSQL = strSQL + "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            if (strDraftBilling == "Yes")
                strSQL = strSQL + "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";
            strSQL = strSQL + "and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Receipts subtract gross plus allocated discount, and only those with a positive
            // JobID are counted.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT JobID, SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strSQL = strSQL + "WHERE TranType = 'Receipt' ";
            strSQL = strSQL + "AND JobID > 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Debit-side fees journal and currency adjustment master control rows add their gross
            // per job.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT JobID, SUM(GrossAmount) FROM Journal ";
            strSQL = strSQL + "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL = strSQL + "AND Debit <> 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            // Credit-side rows of the same journal types subtract their gross per job.
            strSQL = "INSERT INTO " + strTempCFees + " SELECT JobID, SUM(-GrossAmount) FROM Journal ";
            strSQL = strSQL + "WHERE TranType In ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strSQL = strSQL + "AND Credit <> 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();

            //Group by and update balance
            string strTempBalance = "Temp_Balance" + intClientID.ToString();
            try
            {
                strSQL = "DROP TABLE " + strTempBalance;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            strSQL = "CREATE TABLE " + strTempBalance + " (JobID int, Amount numeric(16,2)) ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            
            // One balance row per job that appeared in any source; a job with rows in several
            // sources gets their sum.
            strSQL = "INSERT INTO " + strTempBalance + " SELECT JobID, SUM(Amount) FROM " + strTempCFees + " GROUP BY JobID ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempCFees;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }
            // Only jobs that have a balance row are updated; a job of this client with no rows in
            // any source keeps its previous FeesBalance.
            strSQL = "UPDATE Job SET Job.FeesBalance = " + strTempBalance + ".Amount ";
            strSQL = strSQL + "FROM Job, " + strTempBalance + " WHERE Job.ID = " + strTempBalance + ".JobID and Job.ClientID = " + intClientID.ToString() + " ";
            cmd.CommandText = strSQL;
            cmd.ExecuteNonQuery();
            try
            {
                strSQL = "DROP TABLE " + strTempBalance;
                cmd.CommandText = strSQL;
                cmd.ExecuteNonQuery();
            }
            catch { }


            con.Close();
            con.Dispose();
            cmd.Dispose();
            cmd.Cancel();
        }
        /// <summary>
        /// Round value
        /// </summary>
        /// <param name="dblVal">value to be rounded</param>
        /// <returns>double - rounded value</returns>
        private double Round(double dblVal, int intDigit)
        {
            // Scales the value by 10 to the power intDigit and passes it through a string round
            // trip before rounding.
            double dblRes;
            dblRes = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
            // Sign times the absolute value of Floor(x + 0.5) rounds halves upward: 12.5 becomes
            // 13 and -12.5 becomes -12, so with intDigit 1, 1.25 gives 1.3 and -1.25 gives -1.2.
            dblRes = Math.Sign(dblRes) * (Math.Abs(Math.Floor(dblRes + 0.5)));
            return (dblRes / Math.Pow(10, intDigit));
        }
        /// <summary>
        /// Gets Currency Rate for the application
        /// </summary>
        /// <param name="intCurrencyID">system currency</param>
        /// <param name="dt">date to get rate for</param>
        /// <returns>double - rate</returns>
        private double GetCurrencyRate(int intCurrencyID, DateTime dt)
        {
            // Returns the rate of the first row whose start and finish dates both include dt,
            // since both bounds are inclusive; with no such row it returns 0.
            double dblCurrencyRate = 0;
            string strSQL = "SELECT RATE FROM CURRENCYRATE Where CURRENCYID = @CURRID AND STARTDATE <= @DT AND FINISHDATE >= @DT";
            SqlConnection Conn = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand(strSQL, Conn);
            try
            {
                if (Conn.State == ConnectionState.Closed)
                {
                    Conn.Open();
                }
                cmd.Parameters.Add(new SqlParameter("@CURRID", SqlDbType.Int));
                cmd.Parameters["@CURRID"].Value = intCurrencyID;
                cmd.Parameters.Add(new SqlParameter("@DT", SqlDbType.DateTime));
                cmd.Parameters["@DT"].Value = dt;
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    // The rate is read as a string and converted, so it goes through the current
                    // culture's number format.
                    dblCurrencyRate = Convert.ToDouble(dr["RATE"].ToString());
                }
                dr.Close();
                Conn.Close();
                Conn.Dispose();
                cmd.Dispose();
                return dblCurrencyRate;
            }
            catch (SqlException ex)
            {
                Conn.Close();
                Conn.Dispose();
                // On a SqlException the error is shown in a message box and the rate found so far,
                // 0 if the read never happened, is returned.
                MessageBox.Show("Read Currency Rate", ex.Message.ToString());
                return dblCurrencyRate;
            }
        }
        /// <summary>
        /// Gets client's system currency ID
        /// </summary>
        /// <param name="intClientID">client of whom you want currency id</param>
        /// <returns>integer - currency id</returns>
        private int ClientCurrencyID(int intClientID)
        {
            // Shows the wait cursor while reading and restores the default cursor on both the
            // success and the SqlException path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            int intID = 0;
            string strSQL = "Select CurrencyID from Client where ID=@ID ";
            SqlConnection Conn = new SqlConnection(Connection.ConnectionString);
            SqlCommand cmd = new SqlCommand(strSQL, Conn);
            cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmd.Parameters["@ID"].Value = intClientID;
            SqlDataReader dr = null;
            try
            {
                if (Conn.State == ConnectionState.Closed)
                {
                    Conn.Open();
                }
                dr = cmd.ExecuteReader();
                // A NULL or blank CurrencyID leaves the result at 0; if several rows came back,
                // the last non-blank value would be returned.
                while (dr.Read())
                {
                    if (dr["CurrencyID"].ToString() != "")
                        intID = Convert.ToInt32(dr["CurrencyID"].ToString());
                }
                dr.Close();
                Conn.Close();
                Conn.Dispose();
                cmd.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return intID;
            }
            catch (SqlException ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // On a SqlException the message is kept in strErrMsg for the caller and the value
                // read so far, usually 0, is returned.
                strErrMsg = ex.Message;
                Conn.Close();
                Conn.Dispose();
                if (dr != null) dr.Close();
                cmd.Dispose();
                return intID;
            }
        }
        /// <summary>
        /// Returns false when removing this journal's WIP allocations would leave any time, expense
        /// or journal WIP row on an affected job with an allocated amount larger in size than its
        /// net amount; otherwise true.
        /// </summary>
        public bool IsDeleteable(int intJournalID)
        {
            bool blnRes = true;
            SqlConnection Conn = new SqlConnection(Connection.ConnectionString);
            if (Conn.State != ConnectionState.Closed) Conn.Close();
            Conn.Open();
            // Finds each job that has a sales credit note WIP row in this journal; each job is
            // checked in turn inside the loop.
            string strSQL = "Select JobID from WIP where TranType='Sales Credit Note' and JournalID=" + intJournalID.ToString() + " group by JobID ";
            SqlCommand cmd = new SqlCommand(strSQL, Conn);
            SqlDataReader dr = cmd.ExecuteReader();
            int intJob = 0;
            string strSQL2 = "";
            while (dr.Read())
            {
                intJob = 0;
                intJob = SetIntegerValue(dr["JobID"]);
                
                // A second connection is opened for each job because the first connection is still
                // reading jobs through dr.
                SqlConnection Conn2 = new SqlConnection(Connection.ConnectionString);
                if (Conn2.State != ConnectionState.Closed) Conn2.Close();
                Conn2.Open();
                SqlCommand cmd2 = new SqlCommand("", Conn2);
                string strTempWipTable = "TempWip" + intJournalID.ToString();
                try
                {
                    strSQL2 = "DROP TABLE " + strTempWipTable.Trim();
                    cmd2.CommandText = strSQL2;
                    cmd2.ExecuteNonQuery();
                }
                catch { }
                // SELECT INTO creates the scratch table and copies that job's time, expense and
                // journal WIP rows in one statement.
                strSQL2 = "select ID,TranDate,TranType,ClientID,JobID,NetAmount,AllocAmount into " + strTempWipTable.Trim() + " from wip where trantype in ('time','expense','journal') and jobid=" + intJob.ToString();
                cmd2.CommandText = strSQL2;
                cmd2.ExecuteNonQuery();

                // Subtracts from each copied row the amount this journal allocated to it, showing
                // what allocation would remain; rows it never allocated keep their value.
                strSQL2 = "update " + strTempWipTable.Trim() + " set " + strTempWipTable.Trim() + ".allocamount = " + strTempWipTable.Trim() + ".allocamount - wipallocation.amount from " + strTempWipTable.Trim() + ", wipallocation ";
                strSQL2 = strSQL2 + "where " + strTempWipTable.Trim() + ".id = wipallocation.wipid and wipallocation.adjid = " + intJournalID.ToString();
                cmd2.CommandText = strSQL2;
                cmd2.ExecuteNonQuery();

                // Counts rows whose remaining allocation exceeds their net amount in absolute
                // terms. A row with net 100 and remaining allocation 120 is counted and makes the
                // journal not deletable.
                strSQL2 = "select Count(*) as CNT from " + strTempWipTable.Trim() + " where abs(allocamount) > abs(netamount) ";
                cmd2.CommandText = strSQL2;
                SqlDataReader dr2 = cmd2.ExecuteReader();
                if (dr2.Read())
                {
                    if (SetIntegerValue(dr2["CNT"].ToString()) > 0)
                    {
                        blnRes = false;
                        dr2.Close();
                        Conn2.Close();
                        cmd2.Dispose();
                        // The first job with an over-allocated row ends the loop at once, and the
                        // outer reader and connection are closed after it.
                        break;
                    }
                }
                dr2.Close();
                Conn2.Close();
                cmd2.Dispose();
                // Conn2 was closed above, so it is opened again only to drop this job's scratch
                // table before the next job reuses the same name.
                try
                {
                    strSQL2 = "DROP TABLE " + strTempWipTable.Trim();
                    Conn2.Open();
                    cmd2.CommandText = strSQL2;
                    cmd2.Connection =Conn2;
                    cmd2.ExecuteNonQuery();
                    Conn2.Close();
                }
                catch { }
                Conn2.Dispose();
            }
            // Reached both when the jobs run out and after a break; blnRes stays true unless some
            // job failed the check.
            dr.Close();
            Conn.Close();
            Conn.Dispose();
            cmd.Dispose();
            return blnRes;
        }
    }

}
