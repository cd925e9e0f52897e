/*
 * Reads and updates weekly timesheet rows in the WIP table, limited to TRANTYPE 'Time', for one
 * staff member and batch, through the class's shared Connection. One routine adds up units per
 * transaction date into weekday totals, split into client and non-client time, and compares the
 * week against an expected figure to give outstanding or overtime hours. Two others read and write
 * the review columns. A fourth turns a batch's joined rows into a display table with the units
 * placed under the matching weekday. Each method opens Connection only when it is closed, and only
 * the review update closes it again on success. On a SqlException the message goes to strErrMsg
 * and the method returns 0, null or partly filled outputs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{

    public partial class TimeSheetData
	{
        /// <summary>
        /// Fills the ref outputs for one staff member's batch in two stages. First it gets the
        /// distinct transaction dates. Then, for each date, it reads the single rows and adds their
        /// units to three per-date sums: all time, client time and non-client time. AddUnits then
        /// adds those sums to the outputs for that weekday. dblAccHours is only read, and the week
        /// total is subtracted from it to get the balance. The passed and reviewed flags depend on
        /// IsBatchExist and CountUnPass.
        /// </summary>
        public void PopulateTimeManager(int mStaffID, int mBatchID, int mYrPrefix, ref double dblMon, ref double dblTue, ref double dblWed, ref double dblThu, ref double dblFri, ref double dblSat, ref double dblSun, ref double dblTotal, ref double dblAccHours, ref double dblOS, ref double dblOT, ref double dblC, ref double dblNC, ref bool mPassed, ref string strmPassed, ref bool mReviewed, ref string strmReviewed,  ref double  dblMonC, ref double  dblTueC, ref double  dblWedC, ref double  dblThuC, ref double  dblFriC, ref double  dblSatC, ref double  dblSunC, ref double  dblMonN, ref double  dblTueN, ref double  dblWedN, ref double  dblThuN, ref double  dblFriN, ref double  dblSatN, ref double  dblSunN)
        {
            // The catch block sets the cursor back to the default. The success path leaves it as
            // it is set here.
            Cursor.Current = Cursors.WaitCursor;

            // dblHrs holds the units of one row. The mdbl locals hold decimal-hour copies of the
            // day totals and are used only in Hours and Minutes mode.
            double dblHrs = 0;
            double mdblMon = 0;
            double mdblTue = 0;
            double mdblWed = 0;
            double mdblThu = 0;
            double mdblFri = 0;
            double mdblSat = 0;
            double mdblSun = 0;
            double mdblTotal = 0;
            double mdblBal = 0;

            string strSQL;
            // Grouping by TranDate makes the loop below run once for each distinct date in the
            // batch.
            strSQL = "select T.TranDate,Sum(T.Units)as Units FROM WIP T " +
                     "WHERE T.BATCHID = @BATCHID " +
                     "AND TRANTYPE = @TRANTYPE " +
                     "AND YRPREFIX = @YRPREFIX " +
                     "AND YEARFLAG = @YEARFLAG and T.StaffID=@StaffID Group By T.TranDate";
            SqlCommand comm = new SqlCommand(strSQL, this.Connection);
            comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int));
            comm.Parameters["@BATCHID"].Value = mBatchID;
            comm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            // Only Time rows with year flag C are counted. The per-date query uses the same fixed
            // values, and so does the CountUnPass call near the end.
            comm.Parameters["@TRANTYPE"].Value = "Time";
            comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int));
            comm.Parameters["@YRPREFIX"].Value = mYrPrefix;
            comm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
            comm.Parameters["@YEARFLAG"].Value = 'C';
            comm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
            comm.Parameters["@StaffID"].Value = mStaffID;
            // The connection is opened only when it is closed, so a connection left open by an
            // earlier call is reused. This method does not close it on success.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            // The grouped dates are copied into dt1 and the adapter is disposed before any reader
            // opens. Because of this, the per-date readers below never overlap this result on the
            // one connection.
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            DataTable dt1 = new DataTable();
            da.Fill(dt1);
            da.Dispose();


            SqlDataReader dr = null;
            // p holds the signed balance, expected hours minus the week total. Its sign decides
            // whether the result goes to dblOS or to dblOT.
            double p = 0;
            try
            {
                // The day, total, balance, client and non-client outputs are set to zero before
                // adding. The per-day client outputs (the C suffix) and non-client outputs (the N
                // suffix) are not reset, so each call adds onto the values the caller passes in.
                dblMon = 0;
                dblTue = 0;
                dblWed = 0;
                dblThu = 0;
                dblFri = 0;
                dblSat = 0;
                dblSun = 0;

                dblTotal = 0;

                p = 0;

                dblOS = 0;
                dblOT = 0;
                dblC = 0;
                dblNC = 0;

                // Becomes true as soon as any row on any date has Reviewed equal to Yes. It is
                // never cleared inside the loop.
                bool blnReviewd = false;

                foreach (DataRow dtr1 in dt1.Rows)
                {
                    // Holds the date for the whole group. The weekday of this date picks which
                    // outputs receive the group's sums after its rows have been read.
                    DateTime Trandate = Convert.ToDateTime(dtr1["TranDate"].ToString());

                    strSQL = "select T.Reviewed, T.TranDate,T.Units, T.ClientID FROM WIP T " +
                             "WHERE T.BATCHID = @BATCHID " +
                             "AND TRANTYPE = @TRANTYPE " +
                             "AND YRPREFIX = @YRPREFIX " +
                             "AND YEARFLAG = @YEARFLAG and T.StaffID=@StaffID and T.TranDate = @TranDate";
                    // The command that the adapter used is reused here. Clearing its parameters
                    // before adding them again keeps one parameter per name, and the new @TranDate
                    // limits the rows to this date.
                    comm.Parameters.Clear();

                    comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int));
                    comm.Parameters["@BATCHID"].Value = mBatchID;
                    comm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                    comm.Parameters["@TRANTYPE"].Value = "Time";
                    comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int));
                    comm.Parameters["@YRPREFIX"].Value = mYrPrefix;
                    comm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                    comm.Parameters["@YEARFLAG"].Value = 'C';
                    comm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                    comm.Parameters["@StaffID"].Value = mStaffID;
                    comm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                    comm.Parameters["@TranDate"].Value = Convert.ToDateTime(dtr1["TranDate"].ToString());

                    comm.CommandText = strSQL;
                    // A SqlConnection allows only one open reader at a time unless MARS is
                    // enabled. For this reason dr is closed before the next date runs
                    // ExecuteReader on the same connection.
                    dr = comm.ExecuteReader();
                    // Per-date sums, reset for every date: all time, time with a client, and time
                    // without one.
                    double dblClTime = 0;
                    double dblClClTime = 0;
                    double dblClNoClTime = 0;

                    while (dr.Read())
                    {
                        dblHrs = 0;
                        dblHrs = Convert.ToDouble(dr["Units"].ToString());

                        // In Hours and Minutes mode, both operands of each addition go through
                        // ConvertToDecimalHours and the sum goes back through
                        // ConvertToHoursMinutes. The running sums therefore stay in the form
                        // ConvertToHoursMinutes returns and are never added directly.
                        if (TimeUnitType == "Hours and Minutes")
                        {
                            // A row with zero units leaves dblClTime unchanged, but it still
                            // passes through the client split below.
                            if (dblHrs != 0)
                            {
                                dblClTime = ConvertToDecimalHours(dblClTime) + ConvertToDecimalHours(dblHrs);
                                dblClTime = ConvertToHoursMinutes(dblClTime);
                            }
                            // A row counts as client time only when ClientID is present and not
                            // zero. A null ClientID and a ClientID of 0 both count as non-client
                            // time. Each row also adds to the batch-wide dblC or dblNC output.
                            if (dr["ClientID"] != System.DBNull.Value)
                            {
                                if (Convert.ToInt32(dr["ClientID"].ToString()) != 0)
                                {
                                    dblClClTime = ConvertToDecimalHours(dblClClTime) + ConvertToDecimalHours(dblHrs);
                                    dblClClTime = ConvertToHoursMinutes(dblClClTime);

                                    dblC = ConvertToDecimalHours(dblC) + ConvertToDecimalHours(dblHrs);
                                    dblC = ConvertToHoursMinutes(dblC);

                                }
                                else
                                {
                                    dblClNoClTime = ConvertToDecimalHours(dblClNoClTime) + ConvertToDecimalHours(dblHrs);
                                    dblClNoClTime = ConvertToHoursMinutes(dblClNoClTime);

                                    dblNC = ConvertToDecimalHours(dblNC) + ConvertToDecimalHours(dblHrs);
                                    dblNC = ConvertToHoursMinutes(dblNC);
                                }
                            }
                            else
                            {
                                dblClNoClTime = ConvertToDecimalHours(dblClNoClTime) + ConvertToDecimalHours(dblHrs);
                                dblClNoClTime = ConvertToHoursMinutes(dblClNoClTime);

                                dblNC = ConvertToDecimalHours(dblNC) + ConvertToDecimalHours(dblHrs);
                                dblNC = ConvertToHoursMinutes(dblNC);
                            }
                        }
                        else
                        {
                            // Decimal mode uses plain addition. Example: rows of 3 and 2.5 with
                            // ClientID 7, plus a row of 1 with a null ClientID, give dblClTime
                            // 6.5, dblClClTime 5.5 and dblClNoClTime 1.
                            if (dblHrs != 0)
                            {
                                dblClTime = dblClTime + dblHrs;

                            }
                            if (dr["ClientID"] != System.DBNull.Value)
                            {
                                if (Convert.ToInt32(dr["ClientID"].ToString()) != 0)
                                {
                                    dblClClTime = dblClClTime + dblHrs;
                                    dblC = dblC + dblHrs;
                                }
                                else
                                {
                                    dblClNoClTime = dblClNoClTime + dblHrs;
                                    dblNC = dblNC + dblHrs;
                                }
                            }
                            else
                            {
                                dblClNoClTime = dblClNoClTime + dblHrs;
                                dblNC = dblNC + dblHrs;
                            }
                        }

                        //Check Reviewed
                        if (dr["Reviewed"] != System.DBNull.Value)
                        {
                            // The match is exact. Any other text, including a different case or
                            // added spaces, leaves the flag as it was.
                            if (dr["Reviewed"].ToString() == "Yes")
                            {
                                blnReviewd = true;
                            }
                        }
                    }



                    // Closing here frees the connection for the next date's ExecuteReader. The
                    // date's sums are then posted below.
                    dr.Close();

                    // A TranDate falls on exactly one weekday, so in each block only one of the
                    // seven tests adds. Dates in different weeks that share a weekday all add into
                    // the same output through AddUnits.
                    if (Trandate.DayOfWeek == DayOfWeek.Monday)
                        dblMon = AddUnits(dblMon, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Tuesday)
                        dblTue = AddUnits(dblTue, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Wednesday)
                        dblWed = AddUnits(dblWed, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Thursday)
                        dblThu = AddUnits(dblThu, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Friday)
                        dblFri = AddUnits(dblFri, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Saturday)
                        dblSat = AddUnits(dblSat, dblClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Sunday)
                        dblSun = AddUnits(dblSun, dblClTime);

                    // The client-time sum for the date goes to the weekday output that has the C
                    // suffix.
                    if (Trandate.DayOfWeek == DayOfWeek.Monday)
                        dblMonC = AddUnits(dblMonC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Tuesday)
                        dblTueC = AddUnits(dblTueC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Wednesday)
                        dblWedC = AddUnits(dblWedC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Thursday)
                        dblThuC = AddUnits(dblThuC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Friday)
                        dblFriC = AddUnits(dblFriC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Saturday)
                        dblSatC = AddUnits(dblSatC, dblClClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Sunday)
                        dblSunC = AddUnits(dblSunC, dblClClTime);

                    // The non-client sum for the date goes to the weekday output that has the N
                    // suffix.
                    if (Trandate.DayOfWeek == DayOfWeek.Monday)
                        dblMonN = AddUnits(dblMonN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Tuesday)
                        dblTueN = AddUnits(dblTueN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Wednesday)
                        dblWedN = AddUnits(dblWedN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Thursday)
                        dblThuN = AddUnits(dblThuN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Friday)
                        dblFriN = AddUnits(dblFriN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Saturday)
                        dblSatN = AddUnits(dblSatN, dblClNoClTime);
                    if (Trandate.DayOfWeek == DayOfWeek.Sunday)
                        dblSunN = AddUnits(dblSunN, dblClNoClTime);
                }

                // The week total is built from the seven day outputs, not from dblC plus dblNC.
                if (TimeUnitType == "Hours and Minutes")
                {
                    // Each day is converted to decimal hours and the days are added together. The
                    // total is then converted back. The balance is worked out in decimal and
                    // converted back into p.
                    mdblMon = ConvertToDecimalHours(dblMon);
                    mdblTue = ConvertToDecimalHours(dblTue);
                    mdblWed = ConvertToDecimalHours(dblWed);
                    mdblThu = ConvertToDecimalHours(dblThu);
                    mdblFri = ConvertToDecimalHours(dblFri);
                    mdblSat = ConvertToDecimalHours(dblSat);
                    mdblSun = ConvertToDecimalHours(dblSun);

                    mdblTotal = mdblMon + mdblTue + mdblWed + mdblThu + mdblFri + mdblSat + mdblSun;
                    dblTotal = ConvertToHoursMinutes(mdblTotal);

                    mdblBal = ConvertToDecimalHours(dblAccHours) - ConvertToDecimalHours(dblTotal);
                    p = ConvertToHoursMinutes(mdblBal);
                }
                else
                {
                    // Example: days of 8, 8, 8, 8, 8, 0 and 0 give dblTotal 40. With dblAccHours
                    // at 37.5, p becomes -2.5.
                    dblTotal = dblMon + dblTue + dblWed + dblThu + dblFri + dblSat + dblSun;

                    p = dblAccHours - dblTotal;
                }

               
                // When p is exactly 0, the else branch sets dblOT to 0, so dblOS and dblOT both
                // stay 0. Example: p of -2.5 gives dblOT 2.5 and dblOS 0, while p of 4 gives dblOS
                // 4 and dblOT 0.
                if (p > 0)
                {
                    dblOS = p;
                }
                else
                {
                    dblOT = Math.Abs(p);
                }

                // When IsBatchExist returns false, both flags are set to false with empty strings,
                // whatever the rows contain.
                if (IsBatchExist(mStaffID, mYrPrefix, mBatchID))
                {
                    // The bool and the string move together: true goes with Yes, and false goes
                    // with an empty string.
                    if (blnReviewd == true)
                    {
                        mReviewed = true;
                        strmReviewed = "Yes";
                    }
                    else
                    {
                        mReviewed = false;
                        strmReviewed = "";
                    }

                    // The batch counts as passed only when CountUnPass returns zero for flag C.
                    // Any count above zero clears the passed flag.
                    if (CountUnPass(mBatchID, mYrPrefix, "C", mStaffID) > 0)
                    {
                        mPassed = false; strmPassed = "";
                    }
                    else
                    {
                        mPassed = true;
                        strmPassed = "Yes";
                    }
                }
                else
                {
                    mPassed = false; strmPassed = "";
                    mReviewed = false;
                    strmReviewed = "";
                }

            }
            catch (SqlException SQLexc)
            {
                // Only SqlException is caught, so conversion errors from Convert pass on to the
                // caller. The error text is kept in strErrMsg, the connection is closed, and the
                // ref outputs keep the values they had reached before the failure.
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                this.Connection.Close();
                if (dr != null) dr.Close();
                comm.Dispose();
            }
      
   
		}


        /// <summary>
        /// Returns the first non-null ReviewedBy among the distinct values on the staff member's
        /// Time rows in the batch. It returns 0 when there is none or when a SqlException occurs.
        /// The query has no ORDER BY, so when the rows carry more than one reviewer, the one
        /// returned depends on the order the server sends them. Year prefix and year flag are not
        /// filtered.
        /// </summary>
        public Int32 GetRevisedBy(int intStaff, int intBatch)
        {

            string strSQL;
            strSQL = "select Distinct ReviewedBy from WIP Where StaffID = @StaffID and BatchID = @BatchID AND TRANTYPE = 'Time'  ";

            SqlCommand comm = new SqlCommand(strSQL, this.Connection);

            comm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
            comm.Parameters["@StaffID"].Value = intStaff;
            comm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
            comm.Parameters["@BatchID"].Value = intBatch;

            try
            {
                // The open sits inside the try, so a SqlException while opening is also caught and
                // reported as 0.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                SqlDataReader dr = null;
                dr = comm.ExecuteReader();

                int intRevisedBy = 0;

                while (dr.Read())
                {
                    if (dr["ReviewedBy"] != System.DBNull.Value)
                    {
                        intRevisedBy = Convert.ToInt32(dr["ReviewedBy"].ToString());
                        // The loop stops at the first usable value, and any later distinct
                        // reviewers are ignored.
                        break;
                    }
                }
                // The reader is closed, but the connection stays open for later calls.
                dr.Close();

                return intRevisedBy;
            }
            catch (SqlException SQLexc)
            {
                // On error the connection is closed and the caller gets 0, the same value as for
                // "no reviewer", so strErrMsg is the only way to tell the two apart.
                strErrMsg = SQLexc.Message;
                this.Connection.Close();
                comm.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Sets the review value strValue on every Time row for the staff member, batch and year
        /// prefix. The reviewer and last changer are both set to intLogStaffID, with the current
        /// time. YearFlag is rewritten to strYearFlag on every row that matches. The update runs
        /// inside a transaction that is committed on success and rolled back on a SqlException, and
        /// errors are reported only through strErrMsg.
        /// </summary>
        public void UpdateReview(int intStaff , int intBatch ,
                                int intYear , string strYearFlag ,
                                string strValue , int intLogStaffID)
        {

            // The WHERE clause does not include YearFlag. Rows under any year flag for the year
            // prefix are therefore matched, and all of them end up with strYearFlag.
            string strSQL =
                "UPDATE WIP " +
                      "SET  LastChangedBy = @LastChangedBy, " +
                      "LastChangedOn = @LastChangedOn,  " +
                      "Reviewed=@Reviewed, ReviewedBy=@ReviewedBy, ReviewedOn=@ReviewedOn, " +
                      "YearFlag=@YearFlag " +
                      "WHERE  BATCHID = @BATCHID AND STAFFID = @STAFFID " +
                      " AND YRPREFIX = @YRPREFIX " +
                      "AND TRANTYPE = @TRANTYPE";


            SqlCommand comm = null;
            SqlTransaction trans = null;
            try
            {
                comm = new SqlCommand();
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                // The transaction starts only after the connection is known to be open. SqlClient
                // requires the command to be given this transaction while a local transaction is
                // pending on its connection, which is why it is assigned below.
                trans = this.Connection.BeginTransaction();
                comm.Connection = this.Connection;
                comm.Transaction = trans;

                comm.CommandText = strSQL;

                comm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                comm.Parameters["@STAFFID"].Value = intStaff;
                comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int));
                comm.Parameters["@BATCHID"].Value = intBatch;
                comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int));
                comm.Parameters["@YRPREFIX"].Value = intYear;
                comm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                comm.Parameters["@TRANTYPE"].Value = "Time";
                comm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
                // LastChangedBy is bound as VarChar, while ReviewedBy is bound as Int below. Both
                // take their value from intLogStaffID.
                comm.Parameters["@LastChangedBy"].Value = intLogStaffID;
                comm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // Each DateTime.Now is read separately, so LastChangedOn and ReviewedOn can differ
                // by a few ticks.
                comm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                comm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                comm.Parameters["@YearFlag"].Value = strYearFlag;



                comm.Parameters.Add(new SqlParameter("@Reviewed", SqlDbType.VarChar));
                comm.Parameters.Add(new SqlParameter("@ReviewedBy", SqlDbType.Int));
                comm.Parameters.Add(new SqlParameter("@ReviewedOn", SqlDbType.DateTime));

                comm.Parameters["@Reviewed"].Value = strValue;
                comm.Parameters["@ReviewedBy"].Value = intLogStaffID;
                comm.Parameters["@ReviewedOn"].Value = System.DateTime.Now;

                // The row count is not checked. If no rows match, the transaction still commits
                // without an error.
                comm.ExecuteNonQuery();
                trans.Commit();

                comm.Dispose();
                this.Connection.Close();

            }
            catch (SqlException SQLexc)
            {
                // trans is null when the failure happened before BeginTransaction, and in that
                // case there is nothing to roll back.
                if (trans != null) trans.Rollback();
                this.Connection.Close();

                comm.Dispose();
                if (trans != null) trans.Dispose();

                strErrMsg = SQLexc.Message;
            }
            finally
            {
                // This block runs on both paths, so the connection is always closed when this
                // method returns.
                this.Connection.Close();
                comm.Dispose();
                if (trans != null) trans.Dispose();
            }

        }

        /// <summary>
        /// Builds a table of the current batch's Time rows. The batch, staff member and year prefix
        /// come from the instance fields intBatchID, intStaffID and intYrPrefix, which must be set
        /// before the call. Each row gets client, job, WIP analysis, activity and cost centre
        /// codes, and its Units value is copied into the weekday column that matches TranDate.
        /// Returns null on a SqlException, with the message in strErrMsg.
        /// </summary>
        public DataTable FetchNewBatchDataForArchitect( string DateFormat , string YearFlag)
        {
            Cursor.Current = Cursors.WaitCursor;

            DataTable dt = new DataTable();
            string strSQL;
            // LEFT joins keep WIP rows that have missing lookups, and their code columns then
            // become empty strings through ToString. The NAME join goes through CLIENT, so a row
            // without a client has no name either. Rows come back in ID order.
            strSQL = "select T.*, "
                                 + "C.CODE AS CLIENTCODE, " 
                                 + "N.NAME, "
                                 + "J.CODE AS JOBCODE,"
                                 + "J.NAME AS JOBNAME, "
                                 + "W.CODE AS WIPDrCODE, "
                                 + "W.DESCRIPTION AS WIPDrDESC, "
                                 + "A.CODE AS ACTIVITYCODE, "
                                 + "CC.CODE AS COSTCODE " 
                                 + "FROM WIP T "
                                 + "LEFT OUTER JOIN CLIENT C ON " 
                                 + " T.CLIENTID = C.ID "
                                 + "LEFT OUTER JOIN JOB J ON "
                                 + " T.JOBID = J.ID "
                                 + "LEFT OUTER JOIN WIPANALYSIS W ON " 
                                 + " T.WIPDrID = W.ID "
                                 + "LEFT OUTER JOIN ACTIVITY A ON " 
                                 + " T.ACTIVITYID = A.ID "
                                 + "LEFT OUTER JOIN COSTCENTRE CC ON "
                                 + " T.COSTCENTREID = CC.ID "
                                 + "LEFT JOIN NAME N ON "
                                 + " C.NAMEID = N.ID "
                                 + "WHERE T.BATCHID = @BATCHID AND T.STAFFID = @STAFFID AND TRANTYPE = @TRANTYPE AND YRPREFIX = @YRPREFIX ORDER BY T.ID";

            SqlCommand comm = new SqlCommand(strSQL, this.Connection);
            comm.Parameters.Add(new SqlParameter("@BATCHID", SqlDbType.Int));
            comm.Parameters["@BATCHID"].Value = intBatchID;
            comm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
            comm.Parameters["@STAFFID"].Value = intStaffID;
            comm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            comm.Parameters["@TRANTYPE"].Value = "Time";
            comm.Parameters.Add(new SqlParameter("@YRPREFIX", SqlDbType.Int));
            comm.Parameters["@YRPREFIX"].Value = intYrPrefix;

            SqlDataReader dr = null;
            try
            {
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }


                dr = comm.ExecuteReader();

                // The object array in Rows.Add must follow this column order. Adding, removing or
                // moving a column means changing both places together. TranDate is a string column
                // that holds the date formatted with DateFormat.
                dt.Columns.Add("ID", System.Type.GetType("System.String"));
                dt.Columns.Add("BatchID", System.Type.GetType("System.String"));
                dt.Columns.Add("BatchNo", System.Type.GetType("System.String"));
                dt.Columns.Add("StaffID", System.Type.GetType("System.String"));
                dt.Columns.Add("PostDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("BatchDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dt.Columns.Add("AccUnits", System.Type.GetType("System.String"));
                dt.Columns.Add("BatchTotal", System.Type.GetType("System.String"));
                dt.Columns.Add("CheckTotal", System.Type.GetType("System.String"));
                dt.Columns.Add("Narration", System.Type.GetType("System.String"));
                dt.Columns.Add("TranDate", System.Type.GetType("System.String"));
                dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dt.Columns.Add("CostCode", System.Type.GetType("System.String"));
                dt.Columns.Add("WIPDrCode", System.Type.GetType("System.String"));
                dt.Columns.Add("WIPDrDesc", System.Type.GetType("System.String"));
                dt.Columns.Add("ActivityCode", System.Type.GetType("System.String"));
                dt.Columns.Add("Units", System.Type.GetType("System.Double"));
                dt.Columns.Add("RateID", System.Type.GetType("System.String"));
                dt.Columns.Add("Rate", System.Type.GetType("System.Double"));
                dt.Columns.Add("Mon", System.Type.GetType("System.Double"));
                dt.Columns.Add("Tue", System.Type.GetType("System.Double"));
                dt.Columns.Add("Wed", System.Type.GetType("System.Double"));
                dt.Columns.Add("Thu", System.Type.GetType("System.Double"));
                dt.Columns.Add("Fri", System.Type.GetType("System.Double"));
                dt.Columns.Add("Sat", System.Type.GetType("System.Double"));
                dt.Columns.Add("Sun", System.Type.GetType("System.Double"));
                dt.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("DiscPercent", System.Type.GetType("System.String"));
                dt.Columns.Add("DiscAmount", System.Type.GetType("System.String"));
                dt.Columns.Add("SurchargePercent", System.Type.GetType("System.String"));
                dt.Columns.Add("SurchargeAmount", System.Type.GetType("System.String"));
                dt.Columns.Add("Cap", System.Type.GetType("System.String"));
                dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("CostRate", System.Type.GetType("System.String"));
                dt.Columns.Add("CostAmount", System.Type.GetType("System.String"));
                dt.Columns.Add("Balance", System.Type.GetType("System.String"));
                dt.Columns.Add("Passed", System.Type.GetType("System.Boolean"));
                dt.Columns.Add("CreatedBy", System.Type.GetType("System.String"));
                dt.Columns.Add("CreatedOn", System.Type.GetType("System.String"));
                dt.Columns.Add("LastChangedBy", System.Type.GetType("System.String"));
                dt.Columns.Add("LastChangedOn", System.Type.GetType("System.String"));
                dt.Columns.Add("Clock", System.Type.GetType("System.String"));
                dt.Columns.Add("Name", System.Type.GetType("System.String"));
                dt.Columns.Add("Reviewed", System.Type.GetType("System.Boolean"));
                dt.Columns.Add("ReviewedBy", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ReviewedOn", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("StartTime", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("FinishTime", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("MultyID", System.Type.GetType("System.String"));
                
                // These values are reset on every read, so each row's weekday columns only ever
                // show that row's own units.
                double mon = 0, tue = 0, wed = 0, thu = 0, fri = 0, sat = 0, sun = 0, units = 0;
                string strMultyID = "";

                while (dr.Read())
                {
                    units = 0;
                    mon = 0;
                    tue = 0;
                    wed = 0;
                    thu = 0;

                    fri = 0;
                    sat = 0;
                    sun = 0;

                    // A null Units value counts as 0 for the weekday columns.
                    if (dr["Units"] != System.DBNull.Value)
                    {
                        units = Convert.ToDouble(dr["Units"].ToString());
                    }

                    // Convert.ToDateTime(null) gives DateTime.MinValue. That value stays when the
                    // column is DBNull, because DBNull.ToString() returns an empty string.
                    DateTime dtPostDate = Convert.ToDateTime(null);
                    if (dr["POSTDATE"].ToString().Length > 0) dtPostDate = Convert.ToDateTime(dr["POSTDATE"].ToString());

                    DateTime dtBatchDate = Convert.ToDateTime(null);
                    if (dr["BATCHDATE"].ToString().Length > 0) dtBatchDate = Convert.ToDateTime(dr["BATCHDATE"].ToString());

                    DateTime dtTranDate = Convert.ToDateTime(null);
                    if (dr["TranDate"].ToString().Length > 0) dtTranDate = Convert.ToDateTime(dr["TranDate"].ToString());

                    // Exactly one weekday column receives the units and the other six stay 0.
                    // Example: a Wednesday row with 3.5 units gives wed 3.5 and 0 in every other
                    // day column.
                    if (dtTranDate.DayOfWeek == DayOfWeek.Monday)
                        mon = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Tuesday)
                        tue = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Wednesday)
                        wed = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Thursday)
                        thu = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Friday)
                        fri = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Saturday)
                        sat = units;
                    if (dtTranDate.DayOfWeek == DayOfWeek.Sunday)
                        sun = units;

                    DateTime dtCreatedOn = Convert.ToDateTime(null);
                    if (dr["CreatedOn"].ToString().Length > 0) dtCreatedOn = Convert.ToDateTime(dr["CreatedOn"].ToString());

                    DateTime dtLastChangedOn = Convert.ToDateTime(null);
                    if (dr["LastChangedOn"].ToString().Length > 0) dtLastChangedOn = Convert.ToDateTime(dr["LastChangedOn"].ToString());

                    // ReviewedBy, ReviewedOn and Reviewed are instance members that are
                    // overwritten on every row, so after the call they hold the last row's values.
                    // For a row that is not reviewed, ReviewedBy is 0 and ReviewedOn is the
                    // current time.
                    ReviewedBy = 0;
                    ReviewedOn = System.DateTime.Now;

                    bool bPassed;
                    // Passed is true only for the exact text Yes. Null and any other value give
                    // false.
                    if (dr["Passed"].ToString() == "Yes")
                    { bPassed = true; }
                    else { bPassed = false; }

                    // The instance member Reviewed receives the trimmed text, while bReviewed
                    // below is set by comparing the untrimmed value with Yes.
                    Reviewed = dr["Reviewed"].ToString().Trim();

                    bool bReviewed;
                    if (dr["Reviewed"].ToString() == "Yes")
                    {
                        bReviewed = true;
                        if (dr["ReviewedBy"] != System.DBNull.Value)
                        {
                            ReviewedBy = Convert.ToInt32(dr["ReviewedBy"].ToString());
                        }
                        else
                            ReviewedBy = 0;

                        if (dr["ReviewedOn"] != System.DBNull.Value)
                        {
                            ReviewedOn = Convert.ToDateTime(dr["ReviewedOn"].ToString());
                        }
                        else
                            ReviewedOn = System.DateTime.Now;


                    }
                    else { bReviewed = false; }

                    // The cost code is tried in this order: the joined cost centre code first,
                    // then the job's cost centre from GetCostCentreCode when the row has a job
                    // code, and finally strDefaultCostCode. The default is also used when the job
                    // lookup returns an empty string. Reader name lookups fall back to a
                    // case-insensitive match, so COSTCODE and CostCode read the same field.
                    String CostCode = dr["COSTCODE"].ToString();
                    //Check CostCode
                    if (dr["CostCode"].ToString() == "")
                    {
                        if (dr["JobCode"].ToString() != "")
                        {
                            // A non-empty JobCode comes from the JOB join on JOBID, so JOBID is
                            // present whenever this line runs.
                            CostCode = GetCostCentreCode(Convert.ToInt32(dr["JOBID"].ToString()));

                            if (CostCode == "")
                                CostCode = strDefaultCostCode;
                        }
                        else
                        {
                            CostCode = strDefaultCostCode;
                        }
                    }

                    DateTime dtStartTime = Convert.ToDateTime(null);
                    if (dr["StartTime"].ToString().Length > 0) dtStartTime = Convert.ToDateTime(dr["StartTime"].ToString());

                    DateTime dtFinishTime = Convert.ToDateTime(null);
                    if (dr["FinishTime"].ToString().Length > 0) dtFinishTime = Convert.ToDateTime(dr["FinishTime"].ToString());


                    dt.Rows.Add(new object[] {
				dr["ID"].ToString(),
				dr["BatchID"].ToString(),
				dr["BatchNo"].ToString(),
				dr["StaffID"].ToString(),
				dtPostDate,
				dtBatchDate,
				dr["RefNo"].ToString(),
				dr["AccUnits"].ToString(),
				dr["BatchTotal"].ToString(),
				dr["CheckTotal"].ToString(),
				dr["Narration"].ToString(),
				dtTranDate.ToString(DateFormat),
				dr["ClientCode"].ToString(),
				dr["JobCode"].ToString(),
                CostCode,
				dr["WIPDrCode"].ToString(),
				dr["WIPDrDesc"].ToString(),
				dr["ActivityCode"].ToString(),
				Convert.ToDouble(dr["Units"].ToString()),
				dr["RateID"].ToString(),
				Convert.ToDouble(dr["Rate"].ToString()),
				mon,
				tue,
				wed,
				thu,
				fri,
				sat,
				sun,
				Convert.ToDouble(dr["NetAmount"].ToString()),
				dr["DiscPercent"].ToString(),
				dr["DiscAmount"].ToString(),
				dr["SurchargePercent"].ToString(),
				dr["SurchargeAmount"].ToString(),
				dr["Cap"].ToString(),
				Convert.ToDouble(dr["GrossAmount"].ToString()),
				dr["CostRate"].ToString(),
				dr["CostAmount"].ToString(),
				dr["Balance"].ToString(),
				bPassed,
				dr["CreatedBy"].ToString(),
				dtCreatedOn,
				dr["LastChangedBy"].ToString(),
				dtLastChangedOn,
				"",
				dr["JobName"].ToString(),
                bReviewed,
                ReviewedBy,
                ReviewedOn,
                dtStartTime,
                dtFinishTime,
                 strMultyID
			        });
                }
                // On success only the reader and the command are released. The connection stays
                // open for later calls.
                dr.Close();
                comm.Dispose();
                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException SQLexc)
            {
                // Callers receive null here instead of a table, and should read strErrMsg for the
                // reason.
                Cursor.Current = Cursors.Default;
                strErrMsg = SQLexc.Message;
                this.Connection.Close();
                if (dr != null) dr.Close();
                comm.Dispose();
                return null;
            }
        }

	}

}
