/*
 * Keeps stored balance columns in a SQL Server ledger in step with posted rows. These are client
 * and job WIP and fees balances, WIP and nominal analysis debit and credit totals, WIP allocation
 * amounts and supplier balances. Helpers also read maximum batch and transaction numbers, issue
 * counters from the TOKEN table and map a date to a period number. Every method is static, and all
 * but one GetPeriodNo overload run on a SqlCommand the caller supplies, so the caller's connection
 * and any transaction on it govern every read and write. Each call overwrites the command's
 * CommandText and parameters, so nothing set on the command survives a call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
  /// <summary>
  /// Holds only static helpers; no member reads or writes instance state, so creating an instance
  /// gives nothing the static calls do not.
  /// </summary>
  public class Functions
  {
    public Functions()
    {
    }

    #region ClientUpdates
    /// <summary>
    /// Adds a signed Amount to one client's WIPBalance, so a negative Amount lowers it. Example:
    /// ClientID 12 with Amount -40 turns a balance of 100 into 60. A ClientID of zero or below
    /// returns before the command is touched, leaving its CommandText and parameters as the caller
    /// set them. An ID with no CLIENT row updates zero rows and raises no error.
    /// </summary>
    static public void UpdateClientWIPBalance (SqlCommand objCommand, int ClientID, double Amount)
    {
      if (ClientID <= 0)
        return;

      objCommand.Parameters.Clear();
      string strSQL = "UPDATE CLIENT SET WIPBalance = WIPBalance + @Amount ";
      strSQL += "WHERE ID = @ClientID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
      objCommand.Parameters["@ClientID"].Value = ClientID;
      objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
      objCommand.Parameters["@Amount"].Value = Amount;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Applies one WIP row's NetAmount to the client that row names through a joined UPDATE: W.ID
    /// picks the WIP row and W.ClientID = C.ID picks the client. Reverse subtracts instead of
    /// adding, so a call with false and a later call with true on the same unchanged WIP row net to
    /// zero. If the WIP row is missing or its ClientID matches no client, no row changes.
    /// </summary>
    static public void UpdateClientWIPBalance(SqlCommand objCommand, int WIPID, bool Reverse)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE CLIENT SET CLIENT.WIPBalance = C.WIPBalance - W.NetAmount ";
      }
      else
      {
        strSql = "UPDATE CLIENT SET CLIENT.WIPBalance = C.WIPBalance + W.NetAmount ";
      }
      // C is the CLIENT row being updated, so C.WIPBalance on the right-hand side is that row's
      // value before the update.
      strSql += "FROM CLIENT C, WIP W WHERE W.ClientID = C.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql; 
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Same joined update as the net overload except it moves W.GrossAmount. Mixing forms leaves a
    /// remainder: with gross 120 and net 100, a gross post followed by a net reverse leaves +20 on
    /// the client.
    /// </summary>
    static public void UpdateClientWIPBalance(SqlCommand objCommand, int WIPID, bool Reverse, bool GrossOnly)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE CLIENT SET CLIENT.WIPBalance = C.WIPBalance - W.GrossAmount ";
      }
      else
      {
        strSql = "UPDATE CLIENT SET CLIENT.WIPBalance = C.WIPBalance + W.GrossAmount ";
      }
      strSql += "FROM CLIENT C, WIP W WHERE W.ClientID = C.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql; 
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Applies linked-outlay WIP to clients. All WIP rows whose LinkedOutlayRefID matches are
    /// grouped by ClientID, and each client's NetAmount total is added, or subtracted with Reverse.
    /// Example: linked rows of 25 and 15 for client 3 and one of 10 for client 9 give two updates,
    /// +40 on client 3 and +10 on client 9.
    /// </summary>
    static public void UpdateClientWIPBalance(SqlCommand objCommand, bool Reverse, int LinkOutlayRefID)
    {
      string strSql;

      SqlDataReader objReader = null;
      DataTable objData = null;

      strSql = "SELECT ClientID, Sum(NetAmount) Amount FROM WIP ";
      strSql += "WHERE LinkedOutlayRefID = @LinkedOutlayRefID ";
      strSql += "Group By ClientID ";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
      objCommand.Parameters["@LinkedOutlayRefID"].Value = LinkOutlayRefID;
      objReader = objCommand.ExecuteReader();

      // The grouped result is copied into a DataTable so the reader can be closed before any
      // UPDATE runs. A SqlCommand cannot execute again on its connection while its data reader is
      // still open.
      objData = new DataTable();
      objData.Columns.Add("ClientID", Type.GetType("System.Int32"));
      objData.Columns.Add("Amount", Type.GetType("System.Decimal"));

      while (objReader.Read())
      {
        objData.Rows.Add(new object[] { Convert.ToInt32(objReader["ClientID"]), Convert.ToDouble(objReader["Amount"]) });
      }

      objReader.Close();

      // With no linked WIP rows no UPDATE is prepared or run, and the table is still disposed
      // below.
      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE CLIENT SET WIPBalance = WIPBalance - @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE CLIENT SET WIPBalance = WIPBalance + @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        // The two parameters are created once, and only their values change inside the loop, so
        // each pass re-executes the same UPDATE text for the next client.
        objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));

        for (int i = 0; i < objData.Rows.Count; i++)
        {
          objCommand.Parameters["@ID"].Value = Convert.ToInt32(objData.Rows[i]["ClientID"]);
          objCommand.Parameters["@Amount"].Value = Convert.ToDouble(objData.Rows[i]["Amount"]);
          objCommand.ExecuteNonQuery();
        }
      }
      objData.Dispose();
    }

    /// <summary>
    /// Adds a signed Amount to the client's FeesBalance with the same early return for a ClientID
    /// at or below zero; no WIP columns are touched.
    /// </summary>
    static public void UpdateClientFeesBalance(SqlCommand objCommand, int ClientID, double Amount)
    {
      if (ClientID <= 0)
        return;

      objCommand.Parameters.Clear();
      string strSQL = "UPDATE CLIENT SET FeesBalance = FeesBalance + @Amount ";
      strSQL += "WHERE ID = @ClientID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
      objCommand.Parameters["@ClientID"].Value = ClientID;
      objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
      objCommand.Parameters["@Amount"].Value = Amount;
      objCommand.ExecuteNonQuery();
    }
    #endregion

    #region JobUpdates
    /// <summary>
    /// Job counterpart of the client WIP adjustment: adds a signed Amount to JOB.WIPBalance and
    /// returns untouched for a JobID of zero or below. Example: JobID 7, Amount 15 on a balance of
    /// 85 gives 100.
    /// </summary>
    static public void UpdateJobWIPBalance (SqlCommand objCommand, int JobID, double Amount)
    {
        if (JobID <= 0)
            return;

        objCommand.Parameters.Clear();
        string strSQL = "UPDATE JOB SET WIPBalance = WIPBalance + @Amount ";
        strSQL += "WHERE ID = @JobID ";
        objCommand.CommandText = strSQL;
        objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
        objCommand.Parameters["@JobID"].Value = JobID;
        objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
        objCommand.Parameters["@Amount"].Value = Amount;
        objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Applies one WIP row's NetAmount to the job named by W.JOBID, or subtracts it with Reverse. A
    /// WIP row whose JobID matches no job, or a WIPID with no row, changes nothing.
    /// </summary>
    static public void UpdateJobWIPBalance(SqlCommand objCommand, int WIPID, bool Reverse)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE JOB SET JOB.WIPBalance = J.WIPBalance - W.NetAmount ";
      }
      else
      {
        strSql = "UPDATE JOB SET JOB.WIPBalance = J.WIPBalance + W.NetAmount ";
      }
      strSql += "FROM JOB J, WIP W WHERE W.JOBID = J.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Gross form of the job update, moving W.GrossAmount instead of NetAmount; posting and
    /// reversing must use the same form for the job balance to return to its start.
    /// </summary>
    static public void UpdateJobWIPBalance(SqlCommand objCommand, int WIPID, bool Reverse, bool GrossOnly)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE JOB SET JOB.WIPBalance = J.WIPBalance - W.GrossAmount ";
      }
      else
      {
        strSql = "UPDATE JOB SET JOB.WIPBalance = J.WIPBalance + W.GrossAmount ";
      }
      strSql += "FROM JOB J, WIP W WHERE W.JOBID = J.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql; 
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Groups linked-outlay WIP rows by JobID and applies each job's NetAmount total. Rows are
    /// buffered in a DataTable first because the reader must be closed before the same command can
    /// run the updates. Example: linked rows of 30 and 20 for job 4 give one update of 50.
    /// </summary>
    static public void UpdateJobWIPBalance(SqlCommand objCommand, bool Reverse, int LinkedOutlayRefID)
    {
      string strSql;

      SqlDataReader objReader = null;
      DataTable objData = null;

      strSql = "SELECT JobID, Sum(NetAmount) Amount FROM WIP ";
      strSql += "WHERE LinkedOutlayRefID = @LinkedOutlayRefID ";
      strSql += "Group By JobID ";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
      objCommand.Parameters["@LinkedOutlayRefID"].Value = LinkedOutlayRefID;
      objReader = objCommand.ExecuteReader();

      objData = new DataTable();
      objData.Columns.Add("JobID", Type.GetType("System.Int32"));
      objData.Columns.Add("Amount", Type.GetType("System.Decimal"));

      while (objReader.Read())
      {
        objData.Rows.Add(new object[] { Convert.ToInt32(objReader["JobID"]), Convert.ToDouble(objReader["Amount"]) });
      }

      objReader.Close();

      // Nothing is updated when no WIP row carries this LinkedOutlayRefID.
      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE JOB SET WIPBalance = WIPBalance - @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE JOB SET WIPBalance = WIPBalance + @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));

        for (int i = 0; i < objData.Rows.Count; i++)
        {
          objCommand.Parameters["@ID"].Value = Convert.ToInt32(objData.Rows[i]["JobID"]);
          objCommand.Parameters["@Amount"].Value = Convert.ToDouble(objData.Rows[i]["Amount"]);
          objCommand.ExecuteNonQuery();
        }
      }
      objData.Dispose();
    }

    /// <summary>
    /// Adds a signed Amount to JOB.FeesBalance, skipping JobIDs of zero or below in the same way as
    /// the WIP adjustment.
    /// </summary>
    static public void UpdateJobFeesBalance(SqlCommand objCommand, int JobID, double Amount)
    {
      if (JobID <= 0)
        return;

      objCommand.Parameters.Clear();
      string strSQL = "UPDATE JOB SET FeesBalance = FeesBalance + @Amount ";
      strSQL += "WHERE ID = @JobID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
      objCommand.Parameters["@JobID"].Value = JobID;
      objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
      objCommand.Parameters["@Amount"].Value = Amount;
      objCommand.ExecuteNonQuery();
    }
    #endregion

    #region WIPAnalBalance
    /// <summary>
    /// Posts one WIP row's NetAmount to both sides of the WIP analysis in two statements. The row
    /// named by W.WIPDrID gets it in Debit, and the row named by W.WIPCrID gets it in Credit.
    /// Example: NetAmount 120 with WIPDrID 5 and WIPCrID 8 raises Debit on row 5 by 120 and Credit
    /// on row 8 by 120; Reverse lowers both by 120. If both IDs name the same row, it receives both
    /// changes.
    /// </summary>
    static public void UpdateWIPAnalBalance(SqlCommand objCommand, int WIPID, bool Reverse)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Debit = WA.Debit - W.NetAmount ";
      }
      else
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Debit = WA.Debit + W.NetAmount ";
      }
      strSql += "FROM WIPANALYSIS WA, WIP W WHERE W.WIPDrID = WA.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();

      // Clearing before re-adding keeps a single @ID in the collection; adding it again on top of
      // the debit statement's parameter would declare @ID twice in the batch.
      objCommand.Parameters.Clear();
      if (Reverse)
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Credit = WA.Credit - W.NetAmount ";
      }
      else
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Credit = WA.Credit + W.NetAmount ";
      }
      strSql += "FROM WIPANALYSIS WA, WIP W WHERE W.WIPCrID = WA.ID AND W.ID = @ID";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Same two-sided debit and credit posting as the net form but using W.GrossAmount, so a
    /// reversal must also use the gross form to cancel.
    /// </summary>
    static public void UpdateWIPAnalBalance(SqlCommand objCommand, int WIPID, bool Reverse, bool GrossOnly)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Debit = WA.Debit - W.GrossAmount ";
      }
      else
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Debit = WA.Debit + W.GrossAmount ";
      }
      strSql += "FROM WIPANALYSIS WA, WIP W WHERE W.WIPDrID = WA.ID AND W.ID = @ID ";
      objCommand.CommandText = strSql; 
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();

      objCommand.Parameters.Clear();
      if (Reverse)
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Credit = WA.Credit - W.GrossAmount ";
      }
      else
      {
        strSql = "UPDATE WIPANALYSIS SET WIPANALYSIS.Credit = WA.Credit + W.GrossAmount ";
      }
      strSql += "FROM WIPANALYSIS WA, WIP W WHERE W.WIPCrID = WA.ID AND W.ID = @ID";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Linked-outlay version of the analysis posting, run in two passes on one command. The first
    /// pass groups linked WIP rows by WIPDrID and adds each total to that analysis row's Debit. The
    /// second groups by WIPCrID and adds each total to Credit, subtracting instead with Reverse.
    /// Each pass reads its groups fully and closes the reader before updating.
    /// </summary>
    static public void UpdateWIPAnalBalance(SqlCommand objCommand, bool Reverse, int LinkedOutlayRefID)
    {
      string strSql;
      DataTable objData = null;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSql = "SELECT WIPDrID, Sum(NetAmount) Amount FROM WIP ";
      strSql += "WHERE LinkedOutlayRefID = @LinkedOutlayRefID ";
      strSql += "Group By WIPDrID ";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
      objCommand.Parameters["@LinkedOutlayRefID"].Value = LinkedOutlayRefID;
      objReader = objCommand.ExecuteReader();
      objData = new DataTable();
      // The key column is named WIPID but holds WIPDrID values in the first pass and WIPCrID
      // values in the second, because the same table is reused.
      objData.Columns.Add("WIPID", Type.GetType("System.Int32"));
      objData.Columns.Add("Amount", Type.GetType("System.Decimal"));

      while (objReader.Read())
      {
        objData.Rows.Add(new object[] { Convert.ToInt32(objReader["WIPDrID"]), Convert.ToDouble(objReader["Amount"]) });
      }
      objReader.Close();

      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE WIPANALYSIS SET Debit = Debit - @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE WIPANALYSIS SET Debit = Debit + @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));

        for (int i = 0; i < objData.Rows.Count; i++)
        {
          objCommand.Parameters["@ID"].Value = Convert.ToInt32(objData.Rows[i]["WIPID"]);
          objCommand.Parameters["@Amount"].Value = Convert.ToDouble(objData.Rows[i]["Amount"]);
          objCommand.ExecuteNonQuery();
        }
      }

      // The credit pass runs whether or not the debit pass found any rows.
      strSql = "SELECT WIPCrID, Sum(NetAmount) Amount FROM WIP ";
      strSql += "WHERE LinkedOutlayRefID = @LinkedOutlayRefID ";
      strSql += "Group By WIPCrID ";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
      objCommand.Parameters["@LinkedOutlayRefID"].Value = LinkedOutlayRefID;
      objReader = objCommand.ExecuteReader();

      // Clearing only the rows keeps the column schema, so the credit groups are loaded into the
      // same WIPID and Amount columns without the debit groups left behind.
      objData.Rows.Clear();

      while (objReader.Read())
      {
        objData.Rows.Add(new object[] { Convert.ToInt32(objReader["WIPCrID"]), Convert.ToDouble(objReader["Amount"]) });
      }
      objReader.Close();

      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE WIPANALYSIS SET Credit = Credit - @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE WIPANALYSIS SET Credit = Credit + @Amount ";
          strSql += "WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));

        for (int i = 0; i < objData.Rows.Count; i++)
        {
          objCommand.Parameters["@ID"].Value = Convert.ToInt32(objData.Rows[i]["WIPID"]);
          objCommand.Parameters["@Amount"].Value = Convert.ToDouble(objData.Rows[i]["Amount"]);
          objCommand.ExecuteNonQuery();
        }
      }
      objData.Dispose();
    }

    /// <summary>
    /// Adds CreditAmount and DebitAmount to one WIP analysis row in a single statement. Either
    /// amount may be zero or negative, so a negated pair undoes an earlier call: (5, 0, 30) then
    /// (5, 0, -30) leaves row 5 unchanged. An ID with no row changes nothing.
    /// </summary>
    static public void UpdateWIPAnalBalance(SqlCommand objCommand, int WIPAnalID, double CreditAmount, double DebitAmount)
    {
      objCommand.Parameters.Clear();

      string strSQL = "UPDATE WIPAnalysis SET Credit = Credit + @CreditAmount, ";
      strSQL += "Debit = Debit + @DebitAmount WHERE ID = @ID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPAnalID;
      objCommand.Parameters.Add(new SqlParameter("@CreditAmount", SqlDbType.Float));
      objCommand.Parameters["@CreditAmount"].Value = CreditAmount;
      objCommand.Parameters.Add(new SqlParameter("@DebitAmount", SqlDbType.Float));
      objCommand.Parameters["@DebitAmount"].Value = DebitAmount;
      objCommand.ExecuteNonQuery();
    }

    #endregion

    #region WIPBalance
    /// <summary>
    /// Re-applies every WIP row posted under one journal, matched on TRANTYPE and JOURNALID, to the
    /// WIP analysis. Each row's NETAMOUNT goes to the Debit of its WIPDRID row and the Credit of
    /// its WIPCRID row. Returns false as soon as one row's updates throw, and true otherwise,
    /// including when no rows match. Statements already run before a failure stay applied unless
    /// the caller rolls back its transaction.
    /// </summary>
    static public bool UpdateWIPBalance(SqlCommand objCommand, int ID, string strTranType, bool Reverse)
    {
       string strSql = "";
    
      strSql = "SELECT WIPDRID, WIPCRID, NETAMOUNT, TRANSUBTYPE FROM WIP ";
      strSql += "WHERE TRANTYPE = @TRANTYPE AND JOURNALID=@ID";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      SqlDataReader objReader = null;
      objCommand.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
      objCommand.Parameters["@TRANTYPE"].Value = strTranType;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = ID;
      objReader = objCommand.ExecuteReader();
      DataTable objData = new DataTable();
      objData.Columns.Add("WIPDRID", Type.GetType("System.Int32"));
      objData.Columns.Add("WIPCRID", Type.GetType("System.Int32"));
      objData.Columns.Add("NETAMOUNT", Type.GetType("System.Decimal"));
      while (objReader.Read())
      {
        // Values pass through ToString and Parse, so a NULL in any of these three columns becomes
        // an empty string and throws FormatException here, outside the try, reaching the caller.
        objData.Rows.Add(new object[] { int.Parse(objReader["WIPDRID"].ToString()), int.Parse(objReader["WIPCRID"].ToString()), double.Parse(objReader["NETAMOUNT"].ToString()) });
      }
      objReader.Close();
      if (objData.Rows.Count > 0)
      {
        strSql = "";
        // One statement form serves both sides: each execution passes zero for the side not being
        // posted, so the debit call leaves Credit unchanged and the credit call leaves Debit
        // unchanged.
        if (Reverse)
        {
          strSql = "UPDATE WIPANALYSIS SET CREDIT = CREDIT - @CREDIT, ";
          strSql += "DEBIT = DEBIT - @DEBIT WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE WIPANALYSIS SET CREDIT = CREDIT + @CREDIT, ";
          strSql += "DEBIT = DEBIT + @DEBIT WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
        objCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
        for (int i = 0; i < objData.Rows.Count; i++)
        {
          try
          {
            int intID1 = int.Parse(objData.Rows[i]["WIPDRID"].ToString());
            int intID2 = int.Parse(objData.Rows[i]["WIPCRID"].ToString());
            double dblCredit = double.Parse(objData.Rows[i]["NETAMOUNT"].ToString());
            double dblDebit = double.Parse(objData.Rows[i]["NETAMOUNT"].ToString());
            // A side whose ID is zero or below is skipped. Example: NETAMOUNT 75 with WIPDRID 4
            // and WIPCRID 0 raises Debit on row 4 by 75 and runs no credit statement.
            if (intID1 > 0)
            {
              objCommand.Parameters["@ID"].Value = intID1;
              objCommand.Parameters["@DEBIT"].Value = dblDebit;
              objCommand.Parameters["@CREDIT"].Value = 0;
              objCommand.ExecuteNonQuery();
            }
            if (intID2 > 0)
            {
              objCommand.Parameters["@ID"].Value = intID2;
              objCommand.Parameters["@DEBIT"].Value = 0;
              objCommand.Parameters["@CREDIT"].Value = dblCredit;
              objCommand.ExecuteNonQuery();
            }
          }
          catch
          {
            return false;
          }
        }
       }
      return true;
    }
    #endregion
    #region NomAnalBalance
    /// <summary>
    /// Adds the given credit and debit to one NominalAnalysis row in one statement; signs come from
    /// the caller, so negated values undo an earlier call.
    /// </summary>
    static public void UpdateNomAnalBalance(SqlCommand objCommand, int NomAnalID, double CreditAmount, double DebitAmount)
    {
      objCommand.Parameters.Clear();
      
      string strSQL = "UPDATE NominalAnalysis SET Credit = Credit + @Credit, ";
      strSQL += "Debit = Debit + @Debit WHERE ID = @ID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = NomAnalID;
      objCommand.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
      objCommand.Parameters["@Credit"].Value = CreditAmount;
      objCommand.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
      objCommand.Parameters["@Debit"].Value = DebitAmount;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Posts one JOURNAL row's Debit and Credit to the NominalAnalysis row named by its NominalID,
    /// adding when Reverse is false and subtracting when true. The join filters out rows with
    /// PeriodNo 9999 or YearFlag 'L', so such a journal row changes nothing. 9999 is also what the
    /// connection overload of GetPeriodNo returns for a date outside every period.
    /// </summary>
    static public void UpdateNomAnalBalance(SqlCommand objCommand, int JournalID, bool Reverse)
    {
        objCommand.Parameters.Clear();

        string strSQL = "";
        if (!Reverse)
        {
            strSQL = "UPDATE NominalAnalysis SET NominalAnalysis.Credit = NA.Credit + J.Credit, ";
            strSQL += "NominalAnalysis.Debit = NA.Debit + J.Debit   ";
        }
        else
        {
            strSQL = "UPDATE NominalAnalysis SET NominalAnalysis.Credit = NA.Credit - J.Credit, ";
            strSQL += "NominalAnalysis.Debit = NA.Debit - J.Debit   ";
        }
        strSQL += "FROM NominalAnalysis NA, JOURNAL J WHERE J.NominalID = NA.ID AND J.ID = @ID AND J.PeriodNo <> 9999  and YearFlag<>'L' ";
        objCommand.CommandText = strSQL;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters["@ID"].Value = JournalID;
        objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Posts a whole journal transaction to NominalAnalysis. Lines sharing TranID and TranType are
    /// included, except those with subtype 'Control', PeriodNo 9999 or YearFlag 'L'. They are
    /// summed per NominalID and each total applied once. Example: debits of 100 and 50 on nominal
    /// 40 and a credit of 150 on nominal 41 give a debit of 150 on row 40 and a credit of 150 on
    /// row 41.
    /// </summary>
    static public void UpdateNomAnalBalance(SqlCommand objCommand, bool Reverse, int JournalTranID, string TranType)
    {
      string strSql;

      SqlDataReader objReader = null;
      DataTable objData = null;

      strSql = "SELECT NominalID, Sum(Debit) Debit, Sum(Credit) Credit FROM JOURNAL ";
      strSql += "WHERE TranID = @TranID AND TranType = @TranType AND TranSubType <> 'Control' AND PeriodNo <> 9999 and YearFlag<>'L' ";
      strSql += "Group By NominalID ";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
      objCommand.Parameters["@TranID"].Value = JournalTranID;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objReader = objCommand.ExecuteReader();

      objData = new DataTable();
      objData.Columns.Add("NOMINALID", Type.GetType("System.Int32"));
      objData.Columns.Add("Debit", Type.GetType("System.Decimal"));
      objData.Columns.Add("Credit", Type.GetType("System.Decimal"));

      while (objReader.Read())
      {
        objData.Rows.Add(new object[] { Convert.ToInt32(objReader["NominalID"]), Convert.ToDouble(objReader["Debit"]), Convert.ToDouble(objReader["Credit"]) });
      }
      objReader.Close();

      // The reader is closed before this point because the updates reuse the same command and
      // connection.
      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE NominalAnalysis SET Credit = Credit - @Credit, ";
          strSql += "Debit = Debit - @Debit WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE NominalAnalysis SET Credit = Credit + @Credit, ";
          strSql += "Debit = Debit + @Debit WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
        objCommand.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));

        for (int i = 0; i < objData.Rows.Count; i++)
        {
          objCommand.Parameters["@ID"].Value = Convert.ToInt32(objData.Rows[i]["NominalID"]);
          objCommand.Parameters["@Credit"].Value = Convert.ToDouble(objData.Rows[i]["Credit"]);
          objCommand.Parameters["@Debit"].Value = Convert.ToDouble(objData.Rows[i]["Debit"]);
          objCommand.ExecuteNonQuery();
        }
      }
    }
    /// <summary>
    /// Posts every non-'Control' line of the transaction that contains journal row ID, then repeats
    /// each amount on the header row that the nominal's ACCHEADID names. The inner query yields
    /// that row's TranID only when it is not in period 9999 and not flagged 'L'. Outer lines are
    /// matched by TRANTYPE and TRANSUBTYPE without their own period or year filter. Returns false
    /// at the first failing update and true otherwise.
    /// </summary>
    static public bool UpdateNomAnalBalance(SqlCommand objCommand, int ID, string strTranType, bool Reverse)
    {
      
      string strSql = "";
    
      strSql = "SELECT NOMINALID, DEBIT, CREDIT FROM JOURNAL ";
      strSql += "WHERE TRANTYPE = @TRANTYPE AND TRANID IN (SELECT TRANID FROM JOURNAL WHERE ID = @ID AND PeriodNo <> 9999  and YearFlag<>'L') ";
      strSql += "AND TRANSUBTYPE <> 'Control'";
      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      SqlDataReader objReader = null;
      objCommand.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
      objCommand.Parameters["@TRANTYPE"].Value = strTranType;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = ID;
      objReader = objCommand.ExecuteReader();
      DataTable objData = new DataTable();
      objData.Columns.Add("NOMINALID", Type.GetType("System.Int32"));
      objData.Columns.Add("DEBIT", Type.GetType("System.Decimal"));
      objData.Columns.Add("CREDIT", Type.GetType("System.Decimal"));
      
      // Lines are not grouped, so a nominal appearing on several lines gets one update per line,
      // with the same end total as a grouped sum.
      while (objReader.Read())
      {
        // As in the WIP version, a NULL in these columns throws FormatException during this read
        // loop, outside the try blocks.
        objData.Rows.Add(new object[] { int.Parse(objReader["NOMINALID"].ToString()), double.Parse(objReader["DEBIT"].ToString()), double.Parse(objReader["CREDIT"].ToString()) });
      }
      objReader.Close();
      if (objData.Rows.Count > 0)
      {
        strSql = "";
        if (Reverse)
        {
          strSql = "UPDATE NominalAnalysis SET Credit = Credit - @CREDIT, ";
          strSql += "Debit = Debit - @DEBIT WHERE ID = @ID ";
        }
        else
        {
          strSql = "UPDATE NominalAnalysis SET Credit = Credit + @CREDIT, ";
          strSql += "Debit = Debit + @DEBIT WHERE ID = @ID ";
        }
        objCommand.Parameters.Clear();
        objCommand.CommandText = strSql;
        objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
        objCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
        objCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
        
        for (int i = 0; i < objData.Rows.Count; i++)
        {          
          try
          {
            objCommand.Parameters["@ID"].Value = int.Parse(objData.Rows[i]["NOMINALID"].ToString());
            objCommand.Parameters["@CREDIT"].Value = double.Parse(objData.Rows[i]["CREDIT"].ToString());
            objCommand.Parameters["@DEBIT"].Value = double.Parse(objData.Rows[i]["DEBIT"].ToString());
            objCommand.ExecuteNonQuery();
          }
          catch
          {
            return false;  
          }
        }
        // Second pass: the subquery maps each nominal to its ACCHEADID, so the same debit and
        // credit also land on that header row. Example: a debit of 200 on nominal 12 whose
        // ACCHEADID is 3 raises Debit on row 12 by 200 in the first pass and on row 3 by 200 here.
        // A NULL ACCHEADID or a missing nominal row makes the subquery NULL, so no row changes.
        for (int i = 0; i < objData.Rows.Count; i++)
        {
          try
          {
            int intNominalID = int.Parse(objData.Rows[i]["NOMINALID"].ToString());
            strSql = "";
            if(Reverse)
              strSql = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT-@DEBIT, CREDIT=CREDIT-@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";
            else
              strSql = "UPDATE NOMINALANALYSIS SET DEBIT=DEBIT+@DEBIT, CREDIT=CREDIT+@CREDIT WHERE ID =(SELECT ACCHEADID FROM NOMINALANALYSIS WHERE ID=@ID)";            
            objCommand.CommandText = strSql;
            // The collection is rebuilt each time because the command text is replaced per line.
            // Setting CommandText before clearing is harmless, since both are set before
            // execution.
            objCommand.Parameters.Clear(); 
            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Float));
            objCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Float));
            objCommand.Parameters["@ID"].Value = intNominalID;
            objCommand.Parameters["@CREDIT"].Value = double.Parse(objData.Rows[i]["CREDIT"].ToString());
            objCommand.Parameters["@DEBIT"].Value = double.Parse(objData.Rows[i]["DEBIT"].ToString());
            objCommand.ExecuteNonQuery();
          }
          catch
          {
            return false;
          }
        }     
      }
      return true;
    }
    #endregion

    #region WIPAllocAmount
    /// <summary>
    /// Adds a signed Amount to one WIP row's AllocAmount; a negative Amount lowers the allocated
    /// total. An ID with no WIP row changes nothing.
    /// </summary>
    static public void UpdateWIPAllocAmount(SqlCommand objCommand, int WIPID, double Amount)
    {
      objCommand.Parameters.Clear();
      string strSQL = "";
      
      strSQL += "UPDATE WIP SET AllocAmount = AllocAmount + @Amount ";
      strSQL += "WHERE ID = @ID";
      
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = WIPID;
      objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
      objCommand.Parameters["@Amount"].Value = Amount;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Applies the WIPAllocation rows whose AdjID equals AdjustedID to the WIP rows they point at
    /// through A.WIPID, adding A.Amount or subtracting it with Reverse.
    /// </summary>
    static public void UpdateWIPAllocAmount(SqlCommand objCommand, int AdjustedID, bool Reverse)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE WIP SET WIP.AllocAmount = W.AllocAmount - A.Amount ";
      }
      else
      {
        strSql = "UPDATE WIP SET WIP.AllocAmount = W.AllocAmount + A.Amount ";
      }
      strSql += "FROM WIP W, WIPAllocation A WHERE W.ID = A.WIPID AND ";
      strSql += "A.AdjID = @ID ";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = AdjustedID;
      objCommand.ExecuteNonQuery();
    }
    #endregion

    #region SupplierUpdates
    /// <summary>
    /// Rebuilds a supplier's Balance from its 'Master Control' journal lines of the five listed
    /// types, then overwrites Supplier.Balance. Invoices add GrossAmount and credit notes subtract
    /// it. Payments subtract ConvGrossAmount1 plus any positive DiscAmount. Purchase journals and
    /// currency adjustments add GrossAmount when Credit is non-zero and subtract it otherwise.
    /// Example: invoice 1000, credit note 200 and a payment of 500 with discount 10 give 290. With
    /// no matching lines the balance becomes 0.
    /// </summary>
    static public void UpdateSupplierBalance (SqlCommand objCommand, int SupplierID)
    {
      string strSql = "";

      // Calculate Balance and update Supplier
      strSql = "SELECT TRANTYPE, TranSubType, Debit, Credit, GrossAmount, DiscAmount, ConvGrossAmount1 FROM Journal ";
      strSql += "Where SupplierID = @SupplierID And TranSubType = 'Master Control' AND ";
      strSql += "TranType In ('Purchase Invoice','Purchase Credit Note','Payment','Purchase Journal','Supp Currency Adj') ";
      // The collection is not cleared before this Add, so the caller's command must not already
      // hold a parameter named @SupplierID.
      objCommand.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
      objCommand.Parameters["@SupplierID"].Value = SupplierID;
      objCommand.CommandText = strSql;

      SqlDataReader objReader = null;
      objReader = objCommand.ExecuteReader();
      double dblNewBalance = 0;
      while (objReader.Read())
      {
        // TranType is trimmed before the comparison, so stored values with trailing spaces still
        // match; the C# comparison is case-sensitive.
        if (objReader["TranType"].ToString().Trim() == "Purchase Invoice")
        {
          if (objReader["GrossAmount"] != System.DBNull.Value)
          {
            dblNewBalance += Convert.ToDouble(objReader["GrossAmount"]);
          }
        }
        if (objReader["TranType"].ToString().Trim() == "Purchase Credit Note")
        {
          if (objReader["GrossAmount"] != System.DBNull.Value)
          {
            dblNewBalance -= Convert.ToDouble(objReader["GrossAmount"]);
          }
        }
        if (objReader["TranType"].ToString().Trim() == "Payment")
        {
          if (objReader["ConvGrossAmount1"] != System.DBNull.Value)
          {
            dblNewBalance -= Convert.ToDouble(objReader["ConvGrossAmount1"]);
          }
          // A discount of zero or below is ignored; only a positive DiscAmount reduces the
          // balance.
          if (objReader["DiscAmount"] != System.DBNull.Value)
          {
            if (Convert.ToDouble(objReader["DiscAmount"]) > 0)
              dblNewBalance -= Convert.ToDouble(objReader["DiscAmount"]);
          }
        }
        if ((objReader["TranType"].ToString().Trim() == "Purchase Journal") || (objReader["TranType"].ToString().Trim() == "Supp Currency Adj"))
        {
          if (Convert.ToDouble(objReader["Credit"]) != 0)
          {
            if (objReader["GrossAmount"] != System.DBNull.Value)
            {
              dblNewBalance += Convert.ToDouble(objReader["GrossAmount"]);
            }
          }
          else
          {
            if (objReader["GrossAmount"] != System.DBNull.Value)
            {
              dblNewBalance -= Convert.ToDouble(objReader["GrossAmount"]);
            }
          }
        }
      }
      objReader.Close();
      // The computed total replaces the stored Balance, so any earlier incremental changes made
      // through the other overloads are superseded by this call.
      strSql = "UPDATE Supplier Set Balance = @Balance Where ID = @ID";

      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = SupplierID;
      objCommand.Parameters.Add(new SqlParameter("@Balance", SqlDbType.Float));
      objCommand.Parameters["@Balance"].Value = dblNewBalance;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Adjusts Supplier.Balance by a signed Amount instead of rebuilding it; there is no guard on
    /// the ID, and an ID with no supplier changes nothing.
    /// </summary>
    static public void UpdateSupplierBalance(SqlCommand objCommand, int SupplierID, double Amount)
    {
      objCommand.Parameters.Clear();
      string strSQL = "";
      strSQL = "UPDATE SUPPLIER SET Balance = Balance + @Amount ";
      strSQL += "WHERE ID = @ID ";
      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = SupplierID;
      objCommand.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
      objCommand.Parameters["@Amount"].Value = Amount;
      objCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Adds the GrossAmount of one JOURNAL row to the balance of the supplier that row names
    /// through J.SupplierID, or subtracts it with Reverse. A journal row with no matching supplier
    /// changes nothing.
    /// </summary>
    static public void UpdateSupplierBalance(SqlCommand objCommand, bool Reverse, int JournalID)
    {
      objCommand.Parameters.Clear();

      string strSql;
      if (Reverse)
      {
        strSql = "UPDATE SUPPLIER SET SUPPLIER.Balance = S.Balance - J.GrossAmount ";
      }
      else
      {
        strSql = "UPDATE SUPPLIER SET SUPPLIER.Balance = S.Balance + J.GrossAmount ";
      }
      strSql += "FROM SUPPLIER S, JOURNAL J WHERE S.ID = J.SupplierID AND ";
      strSql += "J.ID = @ID ";
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = JournalID;
      objCommand.ExecuteNonQuery();
    }
    #endregion

    #region BatchID

    /// <summary>
    /// Returns the highest BatchID in WIP for one TranType, or 0 when there is none. MAX over no
    /// rows still yields one row holding NULL, so the DBNull check, not Read, produces the 0. The
    /// result is the current maximum; any next-number arithmetic is left to the caller.
    /// </summary>
    static public int GetMaxBatchNumber(SqlCommand objCommand, string TranType)
    {
      string strSQL = "";
      int intBatchID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSQL = "SELECT Max(BatchID) BatchID FROM WIP WHERE TranType = @TranType ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["BatchID"] != DBNull.Value)
        {
          intBatchID = Convert.ToInt32(objReader["BatchID"]);
        }
      }
      objReader.Close();

      return intBatchID;
    }

    /// <summary>
    /// Same maximum narrowed to one StaffID and YrPrefix, so the result is per staff member and
    /// year prefix; 0 when that combination has no WIP rows.
    /// </summary>
    static public int GetMaxBatchNumber(SqlCommand objCommand, string TranType, int StaffID, int YearPrefix)
    {
      string strSQL = "";
      int intBatchID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSQL = "SELECT Max(BatchID) BatchID FROM WIP WHERE TranType = @TranType ";
      strSQL += "AND StaffID = @StaffID AND YrPrefix = @YrPrefix ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
      objCommand.Parameters["@StaffID"].Value = StaffID;
      objCommand.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
      objCommand.Parameters["@YrPrefix"].Value = YearPrefix;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["BatchID"] != DBNull.Value)
        {
          intBatchID = Convert.ToInt32(objReader["BatchID"]);
        }
      }
      objReader.Close();

      return intBatchID;
    }

    /// <summary>
    /// Highest BatchID in RecurringWIP for one TranType, or 0 when the table has no row of that
    /// type.
    /// </summary>
    static public int GetRecurringMaxBatchNumber(SqlCommand objCommand, string TranType)
    {
      string strSQL = "";
      int intBatchID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSQL = "SELECT Max(BatchID) BatchID FROM RecurringWIP WHERE TranType = @TranType ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["BatchID"] != DBNull.Value)
        {
          intBatchID = Convert.ToInt32(objReader["BatchID"]);
        }
      }
      objReader.Close();

      return intBatchID;
    }

    /// <summary>
    /// RecurringWIP maximum narrowed to one StaffID and YrPrefix; YrPrefix is sent as VarChar here,
    /// so SQL Server compares it after conversion.
    /// </summary>
    static public int GetRecurringMaxBatchNumber(SqlCommand objCommand, string TranType, int StaffID, int YearPrefix)
    {
      string strSQL = "";
      int intBatchID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSQL = "SELECT Max(BatchID) BatchID FROM RecurringWIP WHERE TranType = @TranType ";
      strSQL += "AND StaffID = @StaffID AND YrPrefix = @YrPrefix ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objCommand.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
      objCommand.Parameters["@StaffID"].Value = StaffID;
      objCommand.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.VarChar));
      objCommand.Parameters["@YrPrefix"].Value = YearPrefix;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["BatchID"] != DBNull.Value)
        {
          intBatchID = Convert.ToInt32(objReader["BatchID"]);
        }
      }
      objReader.Close();

      return intBatchID;
    }

    #endregion

    /// <summary>
    /// Highest TranID in JOURNAL for one TranType, or 0 when that type has no rows; like the batch
    /// helpers it returns the maximum, not the next value.
    /// </summary>
    static public int GetMaxTranID(SqlCommand objCommand, string TranType)
    {
      string strSQL = "";
      int intTranID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      
      strSQL = "SELECT Max(TranID) TranID FROM JOURNAL WHERE TranType = @TranType ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["TranID"] != DBNull.Value)
        {
          intTranID = Convert.ToInt32(objReader["TranID"]);
        }
      }
      objReader.Close();

      return intTranID;
    }

    /// <summary>
    /// Highest TranID in RecurringJournal for one TranType, or 0 when there is none.
    /// </summary>
    static public int GetRecurringMaxTranID(SqlCommand objCommand, string TranType)
    {
      string strSQL = "";
      int intRecurTranID = 0;

      SqlDataReader objReader = null;

      objCommand.Parameters.Clear();
      strSQL = "SELECT Max(TranID) TranID FROM RecurringJournal WHERE TranType = @TranType ";

      objCommand.CommandText = strSQL;
      objCommand.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
      objCommand.Parameters["@TranType"].Value = TranType;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if (objReader["TranID"] != DBNull.Value)
        {
          intRecurTranID = Convert.ToInt32(objReader["TranID"]);
        }
      }
      objReader.Close();

      return intRecurTranID;
    }

    /// <summary>
    /// Issues the next value of a counter column in TOKEN: the column is incremented and its new
    /// value read back, or it is set to 1 if it held NULL. Example: a column holding 41 becomes 42
    /// and 42 is returned; a NULL column becomes 1 and 1 is returned. If TOKEN has no row, the
    /// first read finds nothing, the UPDATE changes nothing and 0 is returned.
    /// </summary>
    static public int GetMaxID(SqlCommand objCommand, string FieldName)
    {
      string strSQL = "";
      SqlDataReader objReader = null;
      int MaxID=0;
      bool blnNullRecord = false; 
      // A column name cannot be sent as a parameter, so it is bracket-quoted with any closing
      // bracket doubled, which keeps it a single T-SQL identifier.
      string strField = "[" + (FieldName ?? "").Replace("]", "]]") + "]";

      objCommand.Parameters.Clear();
      // read maximum ID value for selected field from TOKEN file
      strSQL = "SELECT " + strField + " MaxVal FROM TOKEN";

      objCommand.CommandText = strSQL;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
        if ( objReader["MaxVal"] == DBNull.Value)
        {
          blnNullRecord = true;
        }
      }
      objReader.Close();
      
      if (!blnNullRecord)
      {
        // update TOKEN to next ID value 
        strSQL = "UPDATE TOKEN SET " + strField + " = " + strField + " + 1 ";
        // UPDATE and SELECT run as one batch on the same connection, so the value read back is the
        // one just written. The UPDATE returns no result set, so the reader's first result is the
        // SELECT.
        strSQL = strSQL + "SELECT " + strField + " MaxVal FROM TOKEN ";
      } 
      else
      {
        strSQL = "UPDATE TOKEN SET " + strField + " = 1 ";
        strSQL = strSQL + "SELECT " + strField + " MaxVal FROM TOKEN ";
      }

      objCommand.CommandText = strSQL;
      objReader = objCommand.ExecuteReader();
      if (objReader.Read())
      {
          if (objReader["MaxVal"] != DBNull.Value)
              MaxID = Convert.ToInt32(objReader["MaxVal"]);
      }
      objReader.Close();

      return MaxID;
    }

    /// <summary>
    /// Finds the period whose PeriodFromDate to PeriodToDate range contains TransactionDate,
    /// inclusive at both ends. Opens the connection if it is closed and leaves it open. A date in
    /// no period yields 9999, while 0 comes back only when the query throws. If ranges overlap, the
    /// first row the server returns wins.
    /// </summary>
    static public int GetPeriodNo(SqlConnection objConnection, DateTime TransactionDate)
    {
      string strSQL = "";
      int PeriodNo = 0;

      SqlDataReader objReader = null;
      SqlCommand objCommand = null;

      try
      {
        strSQL = "SELECT PeriodNo FROM PeriodsDate ";
        strSQL += "Where PeriodFromDate <= @PeriodDate  AND PeriodToDate >= @PeriodDate ";
        objCommand = new SqlCommand(strSQL, objConnection);
        if (objConnection.State == ConnectionState.Closed)
        {
          objConnection.Open();
        }
        objCommand.CommandText = strSQL;
        objCommand.Parameters.Add(new SqlParameter("@PeriodDate", SqlDbType.DateTime));
        objCommand.Parameters["@PeriodDate"].Value = TransactionDate;
        objReader = objCommand.ExecuteReader();

        if (objReader.Read())
        {
          PeriodNo = Convert.ToInt32(objReader["PeriodNo"]);
        }
        objReader.Close();
        // A missing row or a stored period of zero or below becomes 9999, the value the nominal
        // posting queries exclude with PeriodNo <> 9999.
        if (PeriodNo <= 0) PeriodNo = 9999;
        return PeriodNo;
      }
      catch
      {
        if (objReader != null) objReader.Close();
        if (objCommand != null) objCommand.Dispose();
        return 0;
      }
    }

    /// <summary>
    /// Same lookup on the caller's command, but a date in no period returns 0 here, not 9999, and a
    /// thrown error also returns 0, so 0 cannot tell the two cases apart.
    /// </summary>
    static public int GetPeriodNo(SqlCommand objCommand, DateTime TransactionDate)
    {
      string strSQL = "";
      int PeriodNo = 0;

      SqlDataReader objReader = null;

      try
      {
        strSQL = "SELECT PeriodNo FROM PeriodsDate ";
        strSQL += "Where PeriodFromDate <= @PeriodDate  AND PeriodToDate >= @PeriodDate ";

        objCommand.Parameters.Clear();
        objCommand.CommandText = strSQL;
        objCommand.Parameters.Add(new SqlParameter("@PeriodDate", SqlDbType.DateTime));
        objCommand.Parameters["@PeriodDate"].Value = TransactionDate;
        objReader = objCommand.ExecuteReader();

        if (objReader.Read())
        {
          PeriodNo = Convert.ToInt32(objReader["PeriodNo"]);
        }
        objReader.Close();

        return PeriodNo;
      }
      catch
      {
        if (objReader != null) objReader.Close();
        return 0;
      }
    }

    /// <summary>
    /// Sets Import to 'No' on the BankImportDetail row linked to a payment transaction, found
    /// through the 'Master Control' payment line with this TranID. If several lines match, the last
    /// one read supplies the ID. If none match, the ID stays 0 and the update targets ID 0. A NULL
    /// BankImportID throws in Convert.ToInt32.
    /// </summary>
    static public void UpdateBankImportStatus(SqlCommand objCommand, int intJRTranID)
    {
      string strSql = "";

      strSql = "SELECT BankImportID FROM Journal WHERE TranID = @JRTranID AND TranSubType = 'Master Control' AND  TranType ='Payment' ";
      // The collection is not cleared before this Add, so the caller's command must not already
      // hold @JRTranID; it is cleared afterwards for the update.
      objCommand.Parameters.Add(new SqlParameter("@JRTranID", SqlDbType.Int));
      objCommand.Parameters["@JRTranID"].Value = intJRTranID;
      objCommand.CommandText = strSql;

      SqlDataReader objReader = null;
      objReader = objCommand.ExecuteReader();
      int intBankImportID = 0;

      while (objReader.Read())
      {
        intBankImportID = Convert.ToInt32(objReader["BankImportID"]);
      }
      objReader.Close();

      strSql = "UPDATE BankImportDetail Set Import = 'No' Where ID = @ID";

      objCommand.Parameters.Clear();
      objCommand.CommandText = strSql;
      objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
      objCommand.Parameters["@ID"].Value = intBankImportID;
      objCommand.ExecuteNonQuery();
    }
  }
}
