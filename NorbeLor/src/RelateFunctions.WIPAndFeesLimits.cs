/*
 * Guards saves of WIP and fee entries against the limits and budgets stored on a client or job
 * row, and looks up amounts a batch has already saved. Each check method reads one Client or Job
 * row through the shared RelateVariables.Conn. It projects the new balance as the stored balance
 * minus a previous amount plus the new amount, and tests a group limit (clients only), then the
 * limit, then the budget, stopping once one refuses. RelateSettings action strings decide what an
 * exceeded figure does: Warn asks the user, Stop informs and refuses, Ignore lets it through. The
 * GetPrevSaved methods sum GrossAmount in WIP for one batch, the kind of figure the checks
 * subtract, and every method turns any exception into false or 0.
 */
using System;
using System.Windows.Forms;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        #region "WIP Routines"

        /// <summary>
        /// Returns true when saving Amount keeps the client's WIP within its group limit, limit and
        /// budget, or when the user or settings allow going over. It returns false when the user
        /// declines a warning, a Stop setting applies, or any exception occurs. If no client row
        /// matches ClID, nothing is checked and the result is true.
        /// </summary>
        public static bool CheckClientWIPLimit(int ClID, double Amount, double PrevClientAmount, string TranType)
        {
            string strSql;
            // Starts true, so a missing row, zero limits or an action string matching none of
            // Warn, Stop and Ignore all let the save through; only the Warn-with-No and Stop
            // branches set it false.
            bool WIPValueOk = true;
            string TbType = "";
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;
            // All four figures default to 0 and keep it when their column is NULL. A 0 limit or
            // budget switches that check off, and a NULL balance is treated as an empty balance.
            double GroupWIPLimit = 0;
            double WIPLimit = 0;
            double WIPBudget = 0;
            double WIPBalance = 0;

            // TbType only feeds the message text: the three known transaction types get a longer
            // label, and any other value is shown exactly as passed.
            if (TranType == "Time")
            {
                TbType = "Time Sheet";
            }
            else if (TranType == "Journal")
            {
                TbType = "WIP Journal";
            }
            else if (TranType == "Expense")
            {
                TbType = "Expense";
            }
            else
            {
                TbType = TranType;
            }

            // ClientName comes through a LEFT OUTER JOIN, so it can be NULL; Convert.ToString then
            // puts an empty string into the messages.
            strSql = "SELECT C.ID ClientID, N.Name ClientName, C.GroupWIPLimit, ";
            strSql = strSql + "C.WIPLimit, C.WIPBudget, C.WIPBalance ";
            strSql = strSql + "FROM Client C ";
            strSql = strSql + "LEFT OUTER JOIN Name N ON  C.NameID = N.ID ";
            strSql = strSql + "WHERE C.ID = @ID";

            // Runs on the shared connection in RelateVariables rather than its own, so it depends
            // on whatever state other code left that connection in.
            ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@ID"].Value = ClID;
            try
            {
                // Opens the shared connection only when it is closed and does not close it
                // afterwards, leaving it open for later callers.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                // Client ID is matched exactly, so at most one row is read; when none is found all
                // checks are skipped and WIPValueOk stays true.
                if (objRdr.Read())
                {
                    if (!(objRdr["GroupWIPLimit"] == System.DBNull.Value))
                        GroupWIPLimit = System.Convert.ToDouble(objRdr["GroupWIPLimit"]);
                    if (!(objRdr["WIPLimit"] == System.DBNull.Value))
                        WIPLimit = System.Convert.ToDouble(objRdr["WIPLimit"]);
                    if (!(objRdr["WIPBudget"] == System.DBNull.Value))
                        WIPBudget = System.Convert.ToDouble(objRdr["WIPBudget"]);
                    if (!(objRdr["WIPBalance"] == System.DBNull.Value))
                        WIPBalance = System.Convert.ToDouble(objRdr["WIPBalance"]);

                    // The group limit is tested first. The projected balance is WIPBalance -
                    // PrevClientAmount + Amount: a balance of 1000, a previous amount of 200 and a
                    // new amount of 350 give 1150, which exceeds a group limit of 1100. The
                    // comparison is strict, so a projected balance equal to the limit passes.
                    if (GroupWIPLimit != 0)
                    {
                        if (GroupWIPLimit < WIPBalance - PrevClientAmount + Amount)
                        {
                            // Warn lets the user decide; only an explicit No refuses, and any
                            // other answer leaves WIPValueOk true so the later checks still run.
                            if (RelateSettings.ActionOnWIPLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Group Limit for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(GroupWIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Group Limit.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    WIPValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Stop")
                            {
                                // Stop only informs the user and then refuses; the user is given
                                // no way to continue.
                                RelateMessage.MsgInformation("WIP Group Limit for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(GroupWIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Group Limit");
                                WIPValueOk = false;
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                // Ignore sets true explicitly; since nothing earlier in this
                                // method sets the value false before this point, the result
                                // matches a no-op.
                                WIPValueOk = true;
                            }
                        }
                    }

                    // Runs only if the group check did not refuse. A warning the user accepted
                    // still counts as passed, so the user may see a second warning here for the
                    // same save.
                    if (WIPLimit != 0 && WIPValueOk == true)
                    {
                        // Uses the same projected balance as the group check; with the figures
                        // above (1150), a client WIPLimit of 1200 passes and one of 1100 fails.
                        if (WIPLimit < WIPBalance - PrevClientAmount + Amount)
                        {
                            if (RelateSettings.ActionOnWIPLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Limit for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(WIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Limit.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    WIPValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Limit for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(WIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Limit");
                                WIPValueOk = false;
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                WIPValueOk = true;
                            }
                        }
                    }

                    // Budget is tested last and takes its Warn and Stop actions from
                    // ActionOnWIPBudgetExceeds, so budgets can be set to behave differently from
                    // limits.
                    if (WIPBudget != 0 && WIPValueOk == true)
                    {
                        if (WIPBudget < WIPBalance - PrevClientAmount + Amount)
                        {
                            if (RelateSettings.ActionOnWIPBudgetExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Budget for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(WIPBudget) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Budget.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    WIPValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPBudgetExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Budget for Client : " + 
                                    System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(WIPBudget) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevClientAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Budget");
                                WIPValueOk = false;
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                WIPValueOk = true;
                            }
                        }
                    }
                }

                // Reached on both the row and no-row paths; the reader is closed before the
                // command is disposed, and the return value is whatever the checks left.
                objRdr.Close();
                ObjCommL.Dispose();
                return WIPValueOk;
            }
            catch (Exception Ex)
            {
                // Any failure in opening, querying or converting is swallowed and reported as
                // false, so the caller treats an unreadable row like a refused save. The reader is
                // null here if ExecuteReader itself threw.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Checks a job's WIP limit and budget for an edited entry: only CurAmount, the increase over the amount the
        /// entry already holds (which the job's WIP balance includes), counts against them.
        /// </summary>
        public static bool CheckJobWIPLimit(int ClID, int JbID, double Amount, double PrevJobAmount, double CurAmount, string TranType)
        {
            // Passes CurAmount as the new amount and 0 as the previous amount, so the projected
            // balance becomes WIPBalance + CurAmount; a balance of 500 and a CurAmount of 80 are
            // tested as 580.
            return CheckJobWIPLimit(ClID, JbID, CurAmount, 0, TranType);
        }

        /// <summary>
        /// Job counterpart of CheckClientWIPLimit: reads WIPLimit, WIPBudget and WIPBalance from
        /// the Job row and tests the limit, then the budget, since jobs carry no group limit here.
        /// It returns false on refusal or exception and true otherwise, including when no row
        /// matches.
        /// </summary>
        public static bool CheckJobWIPLimit(int ClID, int JbID, double Amount, double PrevJobAmount, string TranType)
        {
            string strSql;
            bool WIPValueOk = true;
            string TbType = "";
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;
            double WIPLimit = 0;
            double WIPBudget = 0;
            double WIPBalance = 0;

            // Same label mapping as the client check; it affects only the wording of the messages.
            if (TranType == "Time")
            {
                TbType = "Time Sheet";
            }
            else if (TranType == "Journal")
            {
                TbType = "WIP Journal";
            }
            else if (TranType == "Expense")
            {
                TbType = "Expense";
            }
            else
            {
                TbType = TranType;
            }

            // Both the job ID and the client ID are in the WHERE clause, so a job belonging to
            // another client returns no row and the method returns true without checking. The
            // INNER JOIN to Client also drops a job whose client row is absent.
            strSql = "SELECT J.ClientID ClientID, N.Name ClientName, J.Name JobName, ";
            strSql = strSql + "J.WIPLimit, J.WIPBudget, J.WIPBalance ";
            strSql = strSql + "FROM Job J ";
            strSql = strSql + "INNER JOIN Client C ON  J.ClientID = C.ID ";
            strSql = strSql + "LEFT OUTER JOIN Name N ON  C.NameID = N.ID ";
            strSql = strSql + "WHERE J.ID = @JobID AND J.ClientID = @ClientID ";

            // Both parameters are typed Int and bound before the try block, so building the
            // command itself is outside the catch.
            ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JobID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@JobID"].Value = JbID;
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@ClientID"].Value = ClID;
            try
            {
                // Opens the shared connection only if closed and leaves it open, as the client
                // check does.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                // With no matching row the figures stay 0, nothing is tested and WIPValueOk stays
                // true.
                if (objRdr.Read())
                {
                    // NULL columns keep their 0 default, which switches off the matching check or
                    // treats the balance as empty.
                    if (!(objRdr["WIPLimit"] == System.DBNull.Value))
                        WIPLimit = System.Convert.ToDouble(objRdr["WIPLimit"]);
                    if (!(objRdr["WIPBudget"] == System.DBNull.Value))
                        WIPBudget = System.Convert.ToDouble(objRdr["WIPBudget"]);
                    if (!(objRdr["WIPBalance"] == System.DBNull.Value))
                        WIPBalance = System.Convert.ToDouble(objRdr["WIPBalance"]);

                    // Projected balance is WIPBalance - PrevJobAmount + Amount: a balance of 2000,
                    // a previous amount of 300 and a new amount of 450 give 2150, which fails a
                    // limit of 2100 but passes one of 2150, since the test is strict.
                    if (WIPLimit != 0)
                    {
                        if (WIPLimit < WIPBalance - PrevJobAmount + Amount)
                        {
                            // Warn and Stop messages name both the client and the job so the user
                            // can tell which limit was hit.
                            if (RelateSettings.ActionOnWIPLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(WIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Limit." + "\n\n" + "Do you want to continue ?") == DialogResult.No)
                                {
                                    WIPValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(WIPLimit) + ".\n" + 
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Limit");
                                    
                                WIPValueOk = false;
                            }
                            else if (RelateSettings.ActionOnWIPLimitExceeds == "Ignore")
                            {
                                WIPValueOk = true;
                            }
                        }
                    }

                    // The budget is tested only if the limit check did not refuse; an accepted
                    // warning counts as passed.
                    if (WIPBudget != 0 && WIPValueOk == true)
                    {
                        if (WIPBudget < WIPBalance - PrevJobAmount + Amount)
                        {
                            // Budget actions come from ActionOnWIPBudgetExceeds for all three
                            // branches.
                            if (RelateSettings.ActionOnWIPBudgetExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("WIP Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(WIPBudget) + ".\n" +
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Budget.\n\n"  + "Do you want to continue ?") == DialogResult.No)
                                {
                                    WIPValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnWIPBudgetExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("WIP Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(WIPBudget) + ".\n" +
                                    "WIP Balance will be " + System.Convert.ToString(WIPBalance - PrevJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the WIP Budget");
                                WIPValueOk = false;
                            }
                            else if (RelateSettings.ActionOnWIPBudgetExceeds == "Ignore")
                            {
                                WIPValueOk = true;
                            }
                        }
                    }
                }

                // Normal exit closes the reader and disposes the command; the connection stays
                // open.
                objRdr.Close();
                ObjCommL.Dispose();
                return WIPValueOk;
            }
            catch (Exception Ex)
            {
                // Any exception makes the check fail with false, so the save is refused.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns the sum of GrossAmount over WIP rows for one client, job and batch of the given
        /// transaction type, or 0 when nothing matches or any error occurs.
        /// </summary>
        public static double GetPrevSavedJobWIPAmount(int ClID, int JbID, int BatchID, string TranType)
        {
            string strSql;
            double PrevSavedJobAmount = 0;
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;

            try
            {
                // The SQL is built inside the try block, so every step from here on falls back to
                // 0 on failure.
                strSql = "SELECT SUM(GrossAmount) Amount FROM WIP WHERE ClientID = @ClientID AND ";
                strSql = strSql + "JobID = @JobID AND BatchID = @BatchID AND TranType = @TranType ";
                // Plain and linked expenses are told apart by TranSubType: Expense keeps only rows
                // whose subtype is NULL or empty, Linked Expense only rows marked 'Linked'. Any
                // other TranType adds no subtype filter.
                if (TranType == "Expense")
                    strSql = strSql + "AND (TranSubType is NULL OR TranSubType = '') ";
                else if (TranType == "Linked Expense")
                        strSql = strSql + "AND TranSubType = 'Linked' ";

                ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
                ObjCommL.Parameters.Clear();
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@ClientID"].Value = ClID;
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JobID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@JobID"].Value = JbID;
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BatchID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@BatchID"].Value = BatchID;
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                // The query looks for linked expenses under TranType 'Expense', so that value is
                // sent instead; 'Linked Expense' thus becomes TranType = 'Expense' AND TranSubType
                // = 'Linked'.
                if (TranType == "Linked Expense")
                    ObjCommL.Parameters["@TranType"].Value = "Expense";
                else
                    ObjCommL.Parameters["@TranType"].Value = TranType;

                // Opens the shared connection only if closed and leaves it open.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                if (objRdr.Read())
                {
                    PrevSavedJobAmount = System.Convert.ToDouble(objRdr["Amount"]);
                }

                objRdr.Close();
                ObjCommL.Dispose();
                return PrevSavedJobAmount;
            }
            catch (Exception Ex)
            {
                // Any error yields 0, which the caller cannot tell apart from a batch with nothing
                // saved.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Client-level version of GetPrevSavedJobWIPAmount: sums GrossAmount over every job of the
        /// client in the batch, since there is no job filter.
        /// </summary>
        public static double GetPrevSavedClientWIPAmount(int ClID, int BatchID, string TranType)
        {
            string strSql;
            double PrevSavedClientAmount = 0;
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;

            try
            {
                // Same query as the job version without the JobID condition.
                strSql = "SELECT SUM(GrossAmount) Amount FROM WIP WHERE ClientID = @ClientID ";
                strSql = strSql + "AND BatchID = @BatchID AND TranType = @TranType ";
                // Same subtype split as the job version: NULL or empty for Expense, 'Linked' for
                // Linked Expense, none for other types.
                if (TranType == "Expense")
                    strSql = strSql + "AND (TranSubType is NULL OR TranSubType = '') ";
                else if (TranType == "Linked Expense")
                        strSql = strSql + "AND TranSubType = 'Linked' ";

                ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
                ObjCommL.Parameters.Clear();
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@ClientID"].Value = ClID;
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BatchID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@BatchID"].Value = BatchID;
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                // Linked Expense is queried under TranType 'Expense', relying on the subtype
                // filter above to keep only linked rows.
                if (TranType == "Linked Expense")
                    ObjCommL.Parameters["@TranType"].Value = "Expense";
                else
                    ObjCommL.Parameters["@TranType"].Value = TranType;

                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                // A NULL sum for an empty batch makes the conversion throw, and the catch below
                // returns 0.
                if (objRdr.Read())
                {
                    PrevSavedClientAmount = System.Convert.ToDouble(objRdr["Amount"]);
                }

                objRdr.Close();
                ObjCommL.Dispose();
                return PrevSavedClientAmount;
            }
            catch (Exception Ex)
            {
                // Any error is reported as 0, the same value as an empty batch.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return 0;
            }
        }
        
        /// <summary>
        /// Finds the batch holding Expense WIP rows whose LinkedOutlayRefID equals JournalID, and
        /// returns 0 when none is found or on any error.
        /// </summary>
        public static int GetLinkExpenseBatchID(int JournalID)
        {
            string strSql;
            int BatchID = 0 ;
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;

            try
            {
                // DISTINCT can still return several rows if linked expenses sit in more than one
                // batch; only the first row is read, and with no ORDER BY the server decides which
                // one comes first.
                strSql = "SELECT DISTINCT BatchID FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
                strSql = strSql + "TranType = 'Expense' ";
                ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
                ObjCommL.Parameters.Clear();
                ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LinkedOutlayRefID", System.Data.SqlDbType.Int));
                ObjCommL.Parameters["@LinkedOutlayRefID"].Value = JournalID;

                // Opens the shared connection only if closed and leaves it open.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                // With no matching row BatchID stays 0; a NULL BatchID makes Convert.ToInt32
                // throw, and the catch also returns 0.
                if (objRdr.Read())
                    BatchID = System.Convert.ToInt32(objRdr["BatchID"]);

                objRdr.Close();
                ObjCommL.Dispose();
                return BatchID;
            }
            catch (Exception Ex)
            {
                // Errors come back as 0, the same value as no linked batch.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return 0;
            }
        }


        #endregion

        #region "Fees Routines"

        /// <summary>
        /// Fees counterpart of CheckClientWIPLimit: reads GroupFeesLimit, FeesLimit, FeesBudget and
        /// FeesBalance, projects FeesBalance - PrevSavedClientAmount + Amount, and tests the group
        /// limit, the limit, then the budget. TranType goes into the messages unchanged, with no
        /// label mapping.
        /// </summary>
        public static bool CheckClientFeesLimit(int ClID, double Amount, double PrevSavedClientAmount, string TranType)
        {
            string strSql;
            bool FeesValueOk = true;
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;
            // Each figure keeps 0 when its column is NULL; a 0 limit or budget switches that check
            // off.
            double GroupFeesLimit = 0;
            double FeesLimit = 0;
            double FeesBudget = 0;
            double FeesBalance = 0;

            // ClientName comes from a LEFT OUTER JOIN and shows as an empty string when NULL.
            strSql = "SELECT C.ID ClientID, N.Name ClientName, C.GroupFeesLimit, C.FeesLimit, C.FeesBudget, C.FeesBalance ";
            strSql = strSql + "FROM Client C ";
            strSql = strSql + "LEFT OUTER JOIN Name N ON  C.NameID = N.ID ";
            strSql = strSql + "WHERE C.ID = @ID";

            ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@ID"].Value = ClID;
            try
            {
                // Opens the shared connection only if closed and leaves it open for later callers.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                // With no client row nothing is checked and FeesValueOk stays true.
                if (objRdr.Read())
                {
                    if (!(objRdr["GroupFeesLimit"] == System.DBNull.Value))
                        GroupFeesLimit = System.Convert.ToDouble(objRdr["GroupFeesLimit"]);
                    if (!(objRdr["FeesLimit"] == System.DBNull.Value))
                        FeesLimit = System.Convert.ToDouble(objRdr["FeesLimit"]);
                    if (!(objRdr["FeesBudget"] == System.DBNull.Value))
                        FeesBudget = System.Convert.ToDouble(objRdr["FeesBudget"]);
                    if (!(objRdr["FeesBalance"] == System.DBNull.Value))
                        FeesBalance = System.Convert.ToDouble(objRdr["FeesBalance"]);

                    // Example: a fees balance of 5000, a previous amount of 0 and a new amount of
                    // 600 give 5600, which exceeds a group limit of 5500 and triggers the
                    // configured action; 5600 against a group limit of 5600 passes.
                    if (GroupFeesLimit != 0)
                    {
                        if (GroupFeesLimit < FeesBalance - PrevSavedClientAmount + Amount)
                        {
                            // The group limit takes its action from ActionOnFeesLimitExceeds, the
                            // same setting as the plain fees limit.
                            if (RelateSettings.ActionOnFeesLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("Group Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(GroupFeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Fees Limit.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    FeesValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Stop")
                            {
                                // Stop informs and refuses without offering to continue.
                                RelateMessage.MsgInformation("Group Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(GroupFeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Group Fees Limit");
                                    
                                FeesValueOk = false;
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Ignore")
                            {
                                FeesValueOk = true;
                            }
                        }
                    }

                    // Runs only if the group check did not refuse; an accepted warning counts as
                    // passed.
                    if (FeesLimit != 0 && FeesValueOk == true)
                    {
                        if (FeesLimit < FeesBalance - PrevSavedClientAmount + Amount)
                        {
                            if (RelateSettings.ActionOnFeesLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(FeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Fees Limit.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    FeesValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(FeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Fees Limit");
                                    
                                FeesValueOk = false;
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Ignore")
                            {
                                FeesValueOk = true;
                            }
                        }
                    }

                    // The budget is tested last, with all three branches reading
                    // ActionOnFeesBudgetExceeds.
                    if (FeesBudget != 0 && FeesValueOk == true)
                    {
                        if (FeesBudget < FeesBalance - PrevSavedClientAmount + Amount)
                        {
                            if (RelateSettings.ActionOnFeesBudgetExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("Fees Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(FeesBudget) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Fees Budget.\n\n"  + "Do you want to continue?") == DialogResult.No)
                                {
                                    FeesValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnFeesBudgetExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("Fees Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) + " is " +
                                    System.Convert.ToString(FeesBudget) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedClientAmount + Amount) +
                                    " after saving this " + TranType + ", \n" + 
                                    "which is more than the Fees Budget");
                                    
                                FeesValueOk = false;
                            }
                            else if (RelateSettings.ActionOnFeesBudgetExceeds == "Ignore")
                            {
                                FeesValueOk = true;
                            }
                        }
                    }
                }

                // Normal exit: reader closed, command disposed, connection left open.
                objRdr.Close();
                ObjCommL.Dispose();
                return FeesValueOk;
            }
            catch (Exception Ex)
            {
                // Any exception refuses the save by returning false.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Job counterpart of CheckClientFeesLimit: reads FeesLimit, FeesBudget and FeesBalance
        /// from the Job row of the given client and tests the limit, then the budget. It returns
        /// true when no row matches or nothing is exceeded beyond what the user accepts.
        /// </summary>
        public static bool CheckJobFeesLimit(int ClID, int JbID, double Amount, double PrevSavedJobAmount, string TranType)
        {
            string strSql;
            bool FeesValueOk = true;
            string TbType = "";
            System.Data.SqlClient.SqlCommand ObjCommL = null;
            System.Data.SqlClient.SqlDataReader objRdr = null;
            double FeesLimit = 0;
            double FeesBudget = 0;
            double FeesBalance = 0;
            
            // Every branch leaves TbType equal to TranType; it is used only in the message text.
            if (TranType == "Fees Journal")
            {
                TbType = "Fees Journal";
            }
            else if (TranType == "Sales Invoice")
            {
                TbType = "Sales Invoice";
            }
            else
            {
                TbType = TranType;
            }

            // Columns are read by name, so their order in the SELECT does not matter.
            strSql = "SELECT J.ClientID ClientID, N.Name ClientName, J.Name JobName, ";
            strSql = strSql + "J.FeesLimit, J.FeesBalance, J.FeesBudget ";
            strSql = strSql + "FROM Job J ";
            strSql = strSql + "INNER JOIN Client C ON  J.ClientID = C.ID ";
            strSql = strSql + "LEFT OUTER JOIN Name N ON  C.NameID = N.ID ";
            // The client ID must match as well as the job ID; a mismatch returns no row and the
            // checks are skipped.
            strSql = strSql + "WHERE J.ID = @JobID AND J.ClientID = @ClientID ";

            ObjCommL = new System.Data.SqlClient.SqlCommand(strSql, RelateVariables.Conn);
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@JobID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@JobID"].Value = JbID;
            ObjCommL.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ClientID", System.Data.SqlDbType.Int));
            ObjCommL.Parameters["@ClientID"].Value = ClID;
            try
            {
                // Opens the shared connection only if closed and leaves it open.
                if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objRdr = ObjCommL.ExecuteReader();
                if (objRdr.Read())
                {
                    // NULL columns keep their 0 default, which switches off the matching check or
                    // treats the balance as empty.
                    if (!(objRdr["FeesLimit"] == System.DBNull.Value))
                        FeesLimit = System.Convert.ToDouble(objRdr["FeesLimit"]);
                    if (!(objRdr["FeesBudget"] == System.DBNull.Value))
                        FeesBudget = System.Convert.ToDouble(objRdr["FeesBudget"]);
                    if (!(objRdr["FeesBalance"] == System.DBNull.Value))
                        FeesBalance = System.Convert.ToDouble(objRdr["FeesBalance"]);

                    // Projected balance is FeesBalance - PrevSavedJobAmount + Amount: a balance of
                    // 800, a previous amount of 100 and a new amount of 250 give 950, which fails
                    // a limit of 900 and passes one of 950.
                    if (FeesLimit != 0)
                    {
                        if (FeesLimit < FeesBalance - PrevSavedJobAmount + Amount)
                        {
                            // Warn refuses only on an explicit No; the message names both client
                            // and job.
                            if (RelateSettings.ActionOnFeesLimitExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(FeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the Fees Limit." + "\n\n" + "Do you want to continue ?") == DialogResult.No)
                                {
                                    FeesValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("Fees Limit for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(FeesLimit) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the Fees Limit");
                                    
                                FeesValueOk = false;
                            }
                            else if (RelateSettings.ActionOnFeesLimitExceeds == "Ignore")
                            {
                                FeesValueOk = true;
                            }
                        }
                    }

                    // Budget is tested only if the limit check did not refuse, using
                    // ActionOnFeesBudgetExceeds for every branch.
                    if (FeesBudget != 0 && FeesValueOk == true)
                    {
                        if (FeesBudget < FeesBalance - PrevSavedJobAmount + Amount)
                        {
                            if (RelateSettings.ActionOnFeesBudgetExceeds == "Warn")
                            {
                                if (RelateMessage.MsgConfirmation("Fees Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(FeesBudget) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the Fees Budget.\n\n"  + "Do you want to continue ?") == DialogResult.No)
                                {
                                    FeesValueOk = false;
                                }
                            }
                            else if (RelateSettings.ActionOnFeesBudgetExceeds == "Stop")
                            {
                                RelateMessage.MsgInformation("Fees Budget for Client : " + System.Convert.ToString(objRdr["ClientName"]) +
                                    " & Job : " + System.Convert.ToString(objRdr["JobName"]) + " is " +
                                    System.Convert.ToString(FeesBudget) + ".\n" + 
                                    "Fees Balance will be " + System.Convert.ToString(FeesBalance - PrevSavedJobAmount + Amount) +
                                    " after saving this " + TbType + ", \n" + 
                                    "which is more than the Fees Budget");
                                    
                                FeesValueOk = false;
                            }
                            else if (RelateSettings.ActionOnFeesBudgetExceeds == "Ignore")
                            {
                                FeesValueOk = true;
                            }
                        }
                    }
                }

                // Normal exit closes the reader and disposes the command; the shared connection
                // stays open.
                objRdr.Close();
                ObjCommL.Dispose();
                return FeesValueOk;
            }
            catch (Exception Ex)
            {
                // Any exception makes the check return false, so the save is treated as refused.
                if (objRdr != null) objRdr.Close();
                ObjCommL.Dispose();
                return false;
            }
        }

        #endregion
    }
}
