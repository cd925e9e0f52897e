/*
 * Recomputes allocation totals on Journal rows and fees balances on Client and Job rows. It does
 * this by creating scratch tables in the database, filling them with sums from WIP and Journal,
 * updating the target rows from them and then dropping them. It also takes and releases record
 * locks for this journal and its client through UserLock, and reads single values from Journal and
 * Allocation. The three recalculation methods each open their own connection built from
 * this.Connection's connection string. GetVATDate and IsFeesAllocationExist instead use the shared
 * Connection, opening it if it is closed and leaving it open on success. SetLock locks the journal
 * before the client, and ReleaseLock releases them in that same order.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class FeesJournal
    {

        /// <summary>
        /// Works in two phases. First it sets AllocAmount, DiscAmount and ConvDiscAmount on the
        /// Journal row whose ID equals intJournalID, using allocation sums from WIP. Then it
        /// spreads the client's Master Control totals across the matching Control rows in
        /// proportion to GrossAmount. Finally it copies Journal trandates onto Allocation rows.
        /// </summary>
        public void UpdateLinkJournalAllocAmount(int intJournalID, int intClientID)
        {

            // The statements run on this separate connection, not on this.Connection; the finally
            // block disposes both the command and this connection.
            SqlConnection tmpConn = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand cmdAdd = new SqlCommand("", tmpConn);
            cmdAdd.Parameters.Clear();
            try
            {
            if (tmpConn.State == ConnectionState.Closed) tmpConn.Open();

            string strsql = "";

            // The name carries the journal ID, so runs for different journals use different
            // scratch tables.
            string strMonTable = "Temp_JRNAlloc" + intJournalID.ToString();
            // The drop runs first so a table left over from an earlier run cannot make CREATE
            // fail; the empty catch absorbs the error raised when no such table exists.
            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            strsql = "CREATE TABLE " + strMonTable + " (JournalID int, Amount numeric(16,2), Discount numeric(16,2), ConvDiscount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Grouping on a single JournalID gives at most one row. WIP rows where AllocAmount and
            // AllocDisc are both zero are left out, even if ConvAllocDisc is non-zero.
            strsql = "INSERT INTO " + strMonTable + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Bill','Sales Credit Note','Fees Journal','Currency Adjustment') ";
            strsql += "AND TranSubtype='Bills Raised' and (AllocAmount<>0 or AllocDisc <> 0)  ";
            strsql = strsql + "and JournalID=" + intJournalID.ToString() + " GROUP BY JournalID";

            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Receipts go in as a second row for the same JournalID. The update below adds the
            // rows of one journal together, so a journal with both kinds gets both amounts.
            strsql = "INSERT INTO " + strMonTable + " SELECT JournalID, SUM(AllocAmount), SUM(AllocDisc), SUM(ConvAllocDisc) FROM WIP where TranType IN ('Receipt')" +
                "and (AllocAmount<>0 or AllocDisc <>0) and JournalID=" + intJournalID.ToString() + " ";
            strsql += "GROUP BY JournalID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // The derived table adds the bill row and the receipt row together. For example, bill
            // sums of 100 and receipt sums of 40 give the journal an AllocAmount of 140. If
            // neither insert produced a row, no Journal row matches, and the journal keeps its
            // existing amounts rather than being set to zero.
            strsql = "UPDATE Journal SET Journal.AllocAmount = " + strMonTable + ".Amount,Journal.DiscAmount = " + strMonTable + ".Discount," +
                "Journal.ConvDiscAmount = " + strMonTable + ".ConvDiscount FROM Journal, (SELECT JournalID, SUM(Amount) Amount, SUM(Discount) Discount, SUM(ConvDiscount) ConvDiscount FROM " + strMonTable + " GROUP BY JournalID) " + strMonTable + " WHERE Journal.ID = " + strMonTable + ".JournalID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            strMonTable = "";
            // This name is keyed on the journal ID, but the table is filled with rows for the
            // whole client.
            strMonTable = "Temp_Journal1" + intJournalID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            strsql = "CREATE TABLE " + strMonTable + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2), ConvDiscAmount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();
            // Master Control rows supply the totals to be spread for each TranID and TranType.
            strsql = "INSERT INTO " + strMonTable + " SELECT TranID, TranType, GrossAmount, AllocAmount, DiscAmount,ConvDiscAmount FROM Journal ";
            strsql = strsql + "WHERE TranSubType = 'Master Control' and ClientID=" + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Control rows on the suspense cost centre are added with negated gross and zero
            // amounts. After grouping, each gross is therefore the Master Control gross minus the
            // suspense Control gross.
            strsql = "INSERT INTO " + strMonTable + " SELECT TranID, TranType, -GrossAmount, 0, 0,0 FROM Journal ";
            strsql = strsql + "WHERE TranSubType = 'Control' AND CostCentreID = " + SuspenCostCentreID.ToString().Trim() + " and ClientID=" + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            string strMonTable1 = "Temp_Journal" + intJournalID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            strsql = "CREATE TABLE " + strMonTable1 + " (TranID int, TranType Varchar(20), GrossAmount numeric(16,2), AllocAmount numeric(16,2), DiscAmount numeric(16,2),ConvDiscAmount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();
            // Collapses the rows to one per TranID and TranType, which the two updates below join
            // on.
            strsql = "INSERT INTO " + strMonTable1 + " SELECT TranID, TranType, SUM(GrossAmount), SUM(AllocAmount), SUM(DiscAmount),SUM(ConvDiscAmount) FROM " + strMonTable + " GROUP BY TranID, TranType ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Each Control row gets its share of the group totals. Example: a row gross of 300, a
            // group gross of 1000 and a group AllocAmount of 500 give 300/1000*500 = 150. Each
            // share is rounded to 2 places separately, so the shares may not add up exactly to the
            // total.
            strsql = "UPDATE Journal SET Journal.AllocAmount = ROUND((Journal.GrossAmount / " + strMonTable1 + ".GrossAmount) * " + strMonTable1 + ".AllocAmount, 2), ";
            strsql = strsql + "Journal.DiscAmount = ROUND((Journal.GrossAmount / " + strMonTable1 + ".GrossAmount) * " + strMonTable1 + ".DiscAmount, 2), ";
            strsql = strsql + "Journal.ConvDiscAmount = ROUND((Journal.GrossAmount / " + strMonTable1 + ".GrossAmount) * " + strMonTable1 + ".ConvDiscAmount, 2) ";
            strsql = strsql + "FROM Journal, " + strMonTable1 + " WHERE Journal.TranID = " + strMonTable1 + ".TranID AND Journal.TranType = " + strMonTable1 + ".TranType AND Journal.TranSubType = 'Control' ";
            // With UseCostCentre set to "Yes", the Control rows on the suspense cost centre are
            // not updated here. In both branches, the GrossAmount <> 0 test keeps the division
            // from ever dividing by zero.
            if (UseCostCentre == "Yes")

                strsql = strsql + "AND " + strMonTable1 + ".GrossAmount <> 0 AND Journal.CostCentreID <> " + SuspenCostCentreID.ToString().Trim() + " ";
            else

                strsql = strsql + "AND " + strMonTable1 + ".GrossAmount <> 0 ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // A group whose gross sums to zero has no proportion to apply, so each of its Control
            // rows receives the full group amounts. This update has no cost centre filter.
            strsql = "UPDATE Journal SET Journal.AllocAmount = " + strMonTable1 + ".AllocAmount, ";
            strsql = strsql + "Journal.DiscAmount = " + strMonTable1 + ".DiscAmount, ";
            strsql = strsql + "Journal.ConvDiscAmount = " + strMonTable1 + ".ConvDiscAmount ";
            strsql = strsql + "FROM Journal, " + strMonTable1 + " WHERE Journal.TranID = " + strMonTable1 + ".TranID AND Journal.TranType = " + strMonTable1 + ".TranType AND Journal.TranSubType = 'Control' ";
            strsql = strsql + "AND " + strMonTable1 + ".GrossAmount = 0 ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            // The WHERE clause has no journal or client condition, so this step brings every
            // Allocation row whose AdjTranDate differs into line with the Journal row named by
            // AdjID.
            strsql = "UPDATE Allocation SET AdjTranDate = Trandate FROM Journal WHERE Journal.ID = Allocation.AdjID AND AdjTranDate <> TranDate ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Does the same for the document side, matching Allocation.DocID to Journal.ID.
            strsql = "UPDATE Allocation SET DocTranDate = TranDate FROM Journal WHERE Journal.ID = Allocation.DocID AND DocTranDate <> TranDate ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            }
            finally
            {
                cmdAdd.Dispose();
                tmpConn.Dispose();
            }
        }
        //Update Balance in Client
        public void UpdateClientFeesBalance(int intClientID)
        {
            SqlConnection tmpConn = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand cmdAdd = new SqlCommand("", tmpConn);
            cmdAdd.Parameters.Clear();
            if (tmpConn.State == ConnectionState.Closed) tmpConn.Open();

            string strsql = string.Empty;
            // The same scratch table names are used by UpdateClientJobFeesBalance for the same
            // client.
            string strMonTable = "Temp_CFees" + intClientID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            strsql = "CREATE TABLE " + strMonTable + " (Amount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // An ungrouped SUM always inserts exactly one row, and that row is NULL when nothing
            // matches. SUM(Amount) further down skips such NULLs; if all four parts are NULL,
            // FeesBalance becomes NULL.
            strsql = "INSERT INTO " + strMonTable + " SELECT SUM(GrossAmount) FROM WIP ";
            strsql += "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            // With DraftBilling set to "Yes", a bill counts only when SignedOff is 'Yes', null or
            // empty.
            if (DraftBilling == "Yes")
                strsql += "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";

            // WIP rows are selected by ParentClientID here, while the Journal parts below use
            // ClientID.
            strsql = strsql + "And ParentClientID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Receipts enter negated, with their allocated discount also taken off the balance.
            strsql = "INSERT INTO " + strMonTable + " SELECT SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strsql += "WHERE TranType = 'Receipt' ";
            strsql = strsql + "AND ParentClientID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT SUM(GrossAmount) FROM Journal ";
            strsql += "WHERE TranType in ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            // Master Control journals are split by side: rows with a Debit add their gross, and
            // rows with a Credit subtract it.
            strsql += "AND Debit <> 0 ";
            strsql = strsql + "And ClientID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT SUM(-GrossAmount) FROM Journal ";
            strsql += "WHERE TranType in ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strsql += "AND Credit <> 0 ";
            strsql = strsql + "And ClientID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            string strMonTable1 = "Temp_Balance" + intClientID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            strsql = "CREATE TABLE " + strMonTable1 + " (Amount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();
            // Lets the UI message loop process pending events before the total is computed.
            Application.DoEvents();
            strsql = "INSERT INTO " + strMonTable1 + " SELECT SUM(Amount) FROM " + strMonTable + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            // The scratch table holds exactly one row, so the join without a condition hands that
            // single total to the client row.
            strsql = "UPDATE Client SET Client.FeesBalance = " + strMonTable1 + ".Amount ";
            strsql = strsql + "FROM Client, " + strMonTable1 + " WHERE Client.ID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            cmdAdd.Dispose();
            cmdAdd.Cancel();
            tmpConn.Dispose();
        }
        /// <summary>
        /// Does the same as UpdateClientFeesBalance but per job, with every part grouped by JobID.
        /// Grouped inserts add no row when nothing matches, so a job with no transactions gets no
        /// row and keeps its old FeesBalance. WIP rows are selected by ClientID here, not
        /// ParentClientID.
        /// </summary>
        public void UpdateClientJobFeesBalance(int intClientID)
        {
            SqlConnection tmpConn = new SqlConnection(this.Connection.ConnectionString);
            SqlCommand cmdAdd = new SqlCommand("", tmpConn);
            cmdAdd.Parameters.Clear();
            if (tmpConn.State == ConnectionState.Closed) tmpConn.Open();

            string strsql = string.Empty;
            string strMonTable = "Temp_CFees" + intClientID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            strsql = "CREATE TABLE " + strMonTable + " (JobID int, Amount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT JobID, SUM(GrossAmount) FROM WIP ";
            strsql += "WHERE TranType IN ('Bill','Sales Credit Note') AND TranSubType = 'Bills Raised' ";
            if (DraftBilling == "Yes")
                strsql += "And (WIP.SignedOff='Yes' or WIP.SignedOff is null or WIP.SignedOff='') ";

            strsql = strsql + "and ClientID = " + intClientID.ToString()+ " GROUP BY JobID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT JobID, SUM(-GrossAmount-AllocDisc) FROM WIP ";
            strsql += "WHERE TranType = 'Receipt' ";
            // Only receipts are limited to JobID > 0. Bills and journals take any JobID, and rows
            // whose JobID matches no Job are dropped by the final join.
            strsql = strsql + "AND JobID > 0 and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT JobID, SUM(GrossAmount) FROM Journal ";
            strsql += "WHERE TranType in ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strsql += "AND Debit <> 0 ";
            strsql = strsql + "and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            strsql = "INSERT INTO " + strMonTable + " SELECT JobID, SUM(-GrossAmount) FROM Journal ";
            strsql += "WHERE TranType in ('Fees Journal','Currency Adjustment') AND TranSubType = 'Master Control' ";
            strsql += "AND Credit <> 0 ";
            strsql = strsql + "and ClientID = " + intClientID.ToString() + " GROUP BY JobID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            string strMonTable1 = "Temp_Balance" + intClientID.ToString();
            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            strsql = "CREATE TABLE " + strMonTable1 + " (JobID int, Amount numeric(16,2)) ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            // Adds up the up to four part rows for each job into one balance.
            strsql = "INSERT INTO " + strMonTable1 + " SELECT JobID, SUM(Amount) FROM " + strMonTable + " GROUP BY JobID ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }

            strsql = "UPDATE Job SET Job.FeesBalance = " + strMonTable1 + ".Amount ";
            // A job is updated only when its ClientID also matches, so jobs of other clients are
            // left alone even if their IDs appear in the scratch table.
            strsql = strsql + "FROM Job, " + strMonTable1 + " WHERE Job.ID = " + strMonTable1 + ".JobID and Job.ClientID = " + intClientID.ToString() + " ";
            cmdAdd.CommandText = strsql;
            cmdAdd.ExecuteNonQuery();

            try
            {
                strsql = "DROP TABLE " + strMonTable1;
                cmdAdd.CommandText = strsql;
                cmdAdd.ExecuteNonQuery();
            }
            catch { }
            cmdAdd.Dispose();
            cmdAdd.Cancel();
            tmpConn.Dispose();
        }
        /// <summary>
        /// When Convert throws, for example on DBNull or non-numeric text, the catch leaves the 0.0
        /// default in place.
        /// </summary>
        private double SetDoubleValue(Object Val)
        {
            double dblVal = 0.0;
            try
            {
                dblVal = Convert.ToDouble(Val);
            }
            catch
            {
            }
            return dblVal;
        }
        private DateTime SetDateTimeValue(Object Val)
        {
            // This fallback equals DateTime.MinValue and is returned when the conversion throws.
            DateTime dtVal = new DateTime(1, 1, 1);
            try
            {
                dtVal = Convert.ToDateTime(Val);
            }
            catch
            {
            }
            return dtVal;
        }
        /// <summary>
        /// Convert.ToInt32 rounds doubles to the nearest even number, so 2.5 gives 2. Values that
        /// overflow or cannot convert throw, and the method returns 0.
        /// </summary>
        private int SetIntegerValue(Object Val)
        {
            int intVal = 0;
            try
            {
                intVal = Convert.ToInt32(Val);
            }
            catch
            {
            }
            return intVal;
        }
        /// <summary>
        /// The journal lock (code "BI" on ID) is taken first and then the client lock (code "CA" on
        /// ClientID). The guards test the fields intID and intClientID, but the lock uses the ID
        /// and ClientID properties. When both IDs are zero, the method locks nothing and returns
        /// true.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool blnRead;
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = UserID;
                if (intID > 0)
                {
                    try
                    {
                        objUserLock.LockCode = "BI";
                        objUserLock.LockUNO = ID;
                        blnRead = objUserLock.Insertlock();
                        if (blnRead == false)
                        {
                            // The text is appended to UserLock's own message to finish the
                            // sentence shown to the user.
                            ErrorMsg = objUserLock.ErrorMsg + "this Fees Journal";
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }

                }
                //Client
                if (intClientID > 0)
                {
                    try
                    {
                        objUserLock.LockCode = "CA";
                        objUserLock.LockUNO = ClientID;
                        blnRead = objUserLock.Insertlock();
                        // A failed client lock releases the journal lock taken above, so the
                        // method never returns false while holding only one lock.
                        if (blnRead == false)
                        {
                            //Release Locked
                            if (intID > 0)
                            {
                                objUserLock.LockCode = "BI";
                                objUserLock.LockUNO = ID;
                                objUserLock.Releaselock();
                            }
                            ErrorMsg = objUserLock.ErrorMsg + "this Client";
                            return false;
                        }
                    }
                    catch
                    {
                        //Release Locked
                        if (intID > 0)
                        {
                            objUserLock.LockCode = "BI";
                            objUserLock.LockUNO = ID;
                            objUserLock.Releaselock();
                        }
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// Takes no lock. It only runs UserLock's check for the client with the code "CA" and
        /// fails, with ErrorMsg set, when that check returns true. The user here comes from
        /// intUserID, where SetLock uses UserID.
        /// </summary>
        public bool SetAllocLock()
        {
            try
            {
                bool blnRead;
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = intUserID;

        
                objUserLock.LockCode = "CA";
                objUserLock.LockUNO = intClientID;
                blnRead = objUserLock.CheckIfItemAlreadyLockedBySameUser();
                if (blnRead == true)
                {
                    ErrorMsg = objUserLock.ErrorMsg + "this Client";
                    return false;
                }
               
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// Releases "BI" on ID and then "CA" on intClientID. If the first release fails or throws,
        /// the method returns without trying the client release. Unlike SetLock, it does not test
        /// the IDs for zero first.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                bool blnRead;
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = UserID;
                try
                {
                    objUserLock.LockCode = "BI";
                    objUserLock.LockUNO = ID;
                    blnRead = objUserLock.Releaselock();
                    if (blnRead == false)
                    {
                        ErrorMsg = objUserLock.ErrorMsg + "this Bill";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                try
                {
                    objUserLock.LockCode = "CA";
                    objUserLock.LockUNO = intClientID;
                    blnRead = objUserLock.Releaselock();
                    if (blnRead == false)
                    {
                        ErrorMsg = objUserLock.ErrorMsg + "this Client";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        public DateTime GetVATDate(int TranID)
        {
            // Convert.ToDateTime(null) gives DateTime.MinValue. That is the value returned when no
            // row matches or a SqlException occurs.
            DateTime dtReturn = Convert.ToDateTime(null);
            Cursor.Current = Cursors.WaitCursor;
            string sql = "select VatDate from Journal where TranID=@TranID and TranType='Fees Journal' and VatDate is not null ";
            SqlCommand cmd = new SqlCommand(sql, Connection);
            cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
            cmd.Parameters["@TranID"].Value = TranID;
            try
            {
                if (Connection.State == ConnectionState.Closed)
                {
                    Connection.Open();
                }

                SqlDataReader dr = null;
                dr = cmd.ExecuteReader();
                // When several rows match, the loop keeps the date of the last one read.
                while (dr.Read())
                {
                    // The value is turned into text and parsed back, so it passes through the
                    // current culture's date format.
                    dtReturn = Convert.ToDateTime(dr["VATDate"].ToString());
                }
                dr.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                return dtReturn;
            }
            catch (SqlException se)
            {
                Cursor.Current = Cursors.Default;
                // The error goes into strErrMsg, not ErrorMsg, and the shared connection is
                // closed.
                strErrMsg = se.Message;
                Connection.Close();
                cmd.Dispose();
                return dtReturn;
            }

        }
       

        /// <summary>
        /// strFromPosting picks which transaction type is counted. The UNION ALL returns two
        /// counts, one for the document side and one for the adjustment side, and a non-zero count
        /// in either makes the result true. Example: a document count of 0 and an adjustment count
        /// of 2 give true on the second row.
        /// </summary>
        public bool IsFeesAllocationExist()
        {
            Cursor.Current = Cursors.WaitCursor;
            bool blnReturn = false;
            string strsql = "";
            if (strFromPosting == "Currency Adjustment")
            {
                strsql = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Currency Adjustment' ";
                strsql += "AND DOCID = @ID ";
                strsql += " UNION ALL ";
                strsql += "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE ADJTRANTYPE='Currency Adjustment' ";
                strsql += "AND ADJID = @ID ";
            }
            else
            {
                strsql = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Fees Journal' ";
                strsql += "AND DOCID = @ID ";
                strsql += " UNION ALL ";
                strsql += "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE ADJTRANTYPE='Fees Journal' ";
                strsql += "AND ADJID = @ID ";
            }
            // The shared connection is opened here and left open after a successful read.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            SqlCommand cmd = new SqlCommand(strsql, Connection);
            SqlDataReader dr = null;
            try
            {
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmd.Parameters["@ID"].Value = intID;
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // COUNT(*) never returns NULL, so in practice the DBNull test always passes.
                    if (dr["CNT"] != DBNull.Value)
                        if (int.Parse(dr["CNT"].ToString()) > 0)
                        {
                            blnReturn = true;
                            break;
                        }
                }
                dr.Close();
                Cursor.Current = Cursors.Default;
                cmd.Dispose();
                return blnReturn;
            }
            catch (SqlException se)
            {
                if (dr != null) dr.Close();
                cmd.Dispose();
                Cursor.Current = Cursors.Default;
                // On a SqlException the method returns false, the same as when no allocation
                // exists, so ErrorMsg is what tells the two cases apart.
                ErrorMsg = se.ToString();
                return false;
            }
        }
    }
}
