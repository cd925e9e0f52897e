/*
 * Keeps per-client rows in ClientDeadlineDateSetup that record which deadline dates apply to a
 * client, and offers lookups over the same SQL Server database. The caller sets Connection,
 * ClientID, CountryID and UserID through the properties before calling InsertData. Connection
 * serves two roles: it is the shared connection, and its connection string is used to open each
 * method's extra connections. The first InsertData overload reads the country's
 * DefineDeadlineDates rows for an entity type and adds a "No" row for each date the client lacks;
 * the second marks one date "Yes", inserting or updating. Both overloads call IsTransactionStatus
 * before inserting, and GetID and IsRecord report SQL errors through ErrorMsg.
 */
using System;
using System.Windows.Forms;

using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace VelroZo
{
    public class ClientDeadlineDateSetup
    {
        /// <summary>
        /// Holds whichever reader the last method opened; InsertData, GetCountryID, GetID and
        /// IsRecord all assign it, so its value from one call is overwritten by the next.
        /// </summary>
        private SqlDataReader oReader;
        /// <summary>
        /// Must be set through Connection before any database method runs, because each method
        /// reads its ConnectionString and InsertData, GetID and IsRecord open it directly.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        /// <summary>
        /// Written only by GetCountryID, GetID and IsRecord when a SqlException is caught, and
        /// never cleared on success, so an older message can remain after a later call works.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// InsertData and GetCountryID declare locals with this same name, so inside those methods
        /// this field is not read or written.
        /// </summary>
        private int intID;
        private int intClientID;
        private int intDateID;
        private string strApplicable;
        private int intUserID;
        private int intCountryID;

        /// <summary>
        ///  Initialisation the database fields
        /// </summary>
        public void InitDatabaseFields()
        {

            // Resets every stored data value to zero or an empty string; the connection, command,
            // reader and error message keep their current values.
            int intDummy = 0;
            string strDummy = "";

            intID = intDummy;
            intClientID = intDummy;
            intDateID = intDummy;
            strApplicable = strDummy;
            intUserID = intDummy;
            intCountryID = intDummy;

        }

        #region Public Variable

        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }
        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }
        public int DateID
        {
            get { return intDateID; }
            set { intDateID = value; }
        }
        public string Applicable
        {
            get { return strApplicable; }
            set { strApplicable = value; }
        }
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        public int CountryID
        {
            get { return intCountryID; }
            set { intCountryID = value; }
        }

        #endregion

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // strValue must not be null, since Trim is called on it before anything else.
            strValue = strValue.Trim();

            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Char));
            // The stored value is the trimmed text in either branch, e.g. "  Yes " becomes "Yes"
            // and "   " becomes "".
            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
        }

        /// <summary>
        /// To assign the deadline date types
        /// </summary>
        /// <param name="IntEntityTypeID" type="int">
        ///     <para>
        ///         Entity Type== 1:Client,2:Staff,3:Invoice,4:Order,5:Patent,6:CheckIn
        ///     </para>
        /// </param>
        public void InsertData(int IntEntityTypeID)
        {
            int intID = 0;
            int intStaffID = 0;

            try
            {
                // A second connection built from the same connection string holds the
                // DefineDeadlineDates reader while the inserts run on sqlConn, because a
                // SqlConnection cannot run another command while one of its readers is still open
                // unless multiple active result sets are enabled.
                SqlConnection oCon1 = new SqlConnection(sqlConn.ConnectionString);
                oCon1.Open();
                SqlCommand sqlComm1 = new SqlCommand();
                sqlComm1.Connection = oCon1;

                string sqlSel1;

                // EntityTypes is matched as a comma-bounded list, e.g. IntEntityTypeID 1 matches
                // ",1,3," but not ",11,"; only CountryID goes in as a parameter, while the entity
                // type is written into the text as its decimal digits.
                sqlSel1 = "SELECT ID,StaffID FROM DefineDeadlineDates WHERE CountryID=@CountryID and EntityTypes like '%," + Convert.ToString(IntEntityTypeID) + ",%'";
                sqlComm1.CommandText = sqlSel1;
                sqlComm1.Parameters.Add(new SqlParameter("@CountryID", System.Data.SqlDbType.Int));
                sqlComm1.Parameters["@CountryID"].Value = CountryID;

                this.oReader = sqlComm1.ExecuteReader();

                // Closing first lets the following Open succeed even when the caller left the
                // shared connection open, since opening an already open SqlConnection throws.
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();

                this.sqlConn.Open();

                this.sqlComm = new SqlCommand();
                this.sqlComm.Connection = this.sqlConn;

                // Each definition row for the country and entity type yields at most one new
                // client row.
                while (this.oReader.Read())
                {
                    intID = Convert.ToInt32(this.oReader["ID"]);
                    // A definition with a null StaffID is skipped entirely, so no client row is
                    // created for it and intStaffID never carries over a value from an earlier
                    // row.
                    if (!Convert.IsDBNull(this.oReader["StaffID"]))
                    {
                        intStaffID = Convert.ToInt32(this.oReader["StaffID"]);
                    }
                    else
                    { 
                        continue;
                    }

                    // The existence check opens its own connection for every row, and only a date
                    // with no row yet for this client is inserted, so calling this again for the
                    // same client and type adds nothing twice.
                    if (!this.IsTransactionStatus(this.intClientID, intID))
                    {
                        this.sqlComm.CommandText = "INSERT INTO ClientDeadlineDateSetup(ClientID,DateID,Applicable,CountryID,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,StaffID)"
                                                 + "VALUES(@ClientID,@DateID,@Applicable,@CountryID,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@StaffID) ";
                        this.sqlComm.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                        this.sqlComm.Parameters.Add(new SqlParameter("@DateID", System.Data.SqlDbType.Int));
                        this.sqlComm.Parameters.Add(new SqlParameter("@Applicable", System.Data.SqlDbType.VarChar));
                        this.sqlComm.Parameters.Add(new SqlParameter("@CountryID", System.Data.SqlDbType.Int));
                        this.sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                        this.sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                        this.sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                        this.sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                        this.sqlComm.Parameters.Add(new SqlParameter("@StaffID", System.Data.SqlDbType.Int));

                        this.sqlComm.Parameters["@ClientID"].Value = ClientID;
                        this.sqlComm.Parameters["@DateID"].Value = intID;
                        // Dates added in bulk start as not applicable; the three-argument
                        // InsertData later switches a single date to "Yes".
                        this.sqlComm.Parameters["@Applicable"].Value = "No";
                        // The field read here is the same CountryID used to filter the definitions
                        // above.
                        this.sqlComm.Parameters["@CountryID"].Value = intCountryID;
                        this.sqlComm.Parameters["@CreatedBy"].Value = UserID;
                        this.sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                        this.sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                        this.sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                        this.sqlComm.Parameters["@StaffID"].Value = intStaffID;

                        this.sqlComm.ExecuteNonQuery();
                        // The same command object is reused for every row, so its parameters are
                        // cleared after each insert; otherwise the next row would add a second set
                        // with the same names.
                        this.sqlComm.Parameters.Clear();
                    }
                }

                oCon1.Close();
                sqlComm1.Dispose();

                this.oReader.Close();
                this.sqlConn.Close();

                this.sqlComm.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are shown to the user rather than stored in ErrorMsg, and the method
                // returns nothing, so the caller cannot tell whether rows were written.
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        ///  Marks a single deadline date as applicable for the client, inserting or updating it
        /// </summary>
        /// <param name="IntEntityTypeID"></param>
        /// <param name="intDateID"></param>
        /// <param name="intStaffID"></param>
        public void InsertData(int IntEntityTypeID, int intDateID, int intStaffID)
        {
            try
            {
                SqlConnection oCon1 = new SqlConnection(sqlConn.ConnectionString);
                oCon1.Open();
                SqlCommand sqlComm1 = new SqlCommand();
                sqlComm1.Connection = oCon1;

                // If the client already has a row for this date, the row is updated; otherwise a
                // new row is inserted with Applicable "Yes" and the given staff ID.
                if (!this.IsTransactionStatus(this.intClientID, intDateID))
                {
                    sqlComm1.CommandText = "INSERT INTO ClientDeadlineDateSetup(ClientID,DateID,Applicable,CountryID,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,StartingDate,StaffID)"
                                            + "VALUES(@ClientID,@DateID,@Applicable,@CountryID,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@StartingDate,@StaffID) ";
                    sqlComm1.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters.Add(new SqlParameter("@DateID", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters.Add(new SqlParameter("@Applicable", System.Data.SqlDbType.VarChar));
                    sqlComm1.Parameters.Add(new SqlParameter("@CountryID", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
                    sqlComm1.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
                    sqlComm1.Parameters.Add(new SqlParameter("@StartingDate", System.Data.SqlDbType.DateTime));
                    sqlComm1.Parameters.Add(new SqlParameter("@StaffID", System.Data.SqlDbType.Int));

                    sqlComm1.Parameters["@ClientID"].Value = ClientID;
                    sqlComm1.Parameters["@DateID"].Value = intDateID;
                    sqlComm1.Parameters["@Applicable"].Value = "Yes";
                    sqlComm1.Parameters["@CountryID"].Value = intCountryID;
                    sqlComm1.Parameters["@CreatedBy"].Value = UserID;
                    sqlComm1.Parameters["@CreatedOn"].Value = DateTime.Now;
                    sqlComm1.Parameters["@LastChangedBy"].Value = UserID;
                    sqlComm1.Parameters["@LastChangedOn"].Value = DateTime.Now;
                    // StartingDate is stamped with the current time in both branches, so marking a
                    // date applicable restarts it from now.
                    sqlComm1.Parameters["@StartingDate"].Value = DateTime.Now;
                    sqlComm1.Parameters["@StaffID"].Value = intStaffID;

                    sqlComm1.ExecuteNonQuery();
                    sqlComm1.Parameters.Clear();
                }
                else
                {

                    // The update matches on ClientID and DateID only, so every row for that pair
                    // is changed whatever its CountryID, and the existing StaffID is kept rather
                    // than replaced with intStaffID.
                    sqlComm1.CommandText = "Update ClientDeadlineDateSetup set StartingDate=@StartingDate,Applicable=@Applicable where ClientID=@ClientID and DateID=@DateID ";

                    sqlComm1.Parameters.Add(new SqlParameter("@StartingDate", System.Data.SqlDbType.DateTime));
                    sqlComm1.Parameters["@StartingDate"].Value = DateTime.Now;

                    sqlComm1.Parameters.Add(new SqlParameter("@Applicable", System.Data.SqlDbType.VarChar));
                    sqlComm1.Parameters["@Applicable"].Value = "Yes";

                    sqlComm1.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters["@ClientID"].Value = ClientID;

                    sqlComm1.Parameters.Add(new SqlParameter("@DateID", System.Data.SqlDbType.Int));
                    sqlComm1.Parameters["@DateID"].Value = intDateID;

                    sqlComm1.ExecuteNonQuery();
                    sqlComm1.Parameters.Clear();

                }


                oCon1.Close();
                sqlComm1.Dispose();

            }
            catch (Exception ex)
            {
                // As in the bulk overload, errors go to a message box only and nothing reports
                // success to the caller.
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// To check whether records already exists or not
        /// </summary>
        /// <param name="intClientID"></param>
        /// <param name="intDateID"></param>
        /// <returns></returns>
        private bool IsTransactionStatus(int intClientID, int intDateID)
        {
            // Becomes true as soon as any row for the client and date pair has an ID above zero;
            // without such a row the method returns false.
            bool boolFound = false;
            
            SqlConnection oCon1 = new SqlConnection(sqlConn.ConnectionString);

            try
            {
                string sqlSel1 = "";

                sqlSel1 = "Select ID from ClientDeadlineDateSetup where ClientID=@ClientID and DateID=@DateID ";

                SqlCommand sqlComm1 = new SqlCommand();
                sqlComm1.CommandText = sqlSel1;
                sqlComm1.Connection = oCon1;
                sqlComm1.Connection.Open();

                sqlComm1.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.Int));
                sqlComm1.Parameters["@ClientID"].Value = intClientID;

                sqlComm1.Parameters.Add(new SqlParameter("@DateID", System.Data.SqlDbType.Int));
                sqlComm1.Parameters["@DateID"].Value = intDateID;

                SqlDataReader reader = null;
                reader = sqlComm1.ExecuteReader();
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        try
                        {
                            // The ID is parsed from its text form; a value that fails to parse is
                            // ignored by the empty catch and leaves the result unchanged.
                            if (Convert.ToInt32(reader["ID"].ToString()) > 0)
                            {
                                boolFound = true;
                            }
                        }
                        catch
                        {
                        }
                    }
                    reader.Close();
                    oCon1.Close();
                    oCon1.Dispose();
                    return boolFound;
                }
            }
            catch (Exception ex)
            {
                // On any error the user sees the message and false is returned, so a caller treats
                // the date as missing and goes on to try an insert.
                MessageBox.Show(ex.Message);
                oCon1.Close();
                oCon1.Dispose();
                return false;
            }

            return boolFound;
        }

        private int GetCountryID(bool boolPractice)
        {
            // Returns the country ID of the practice address from Settings when boolPractice is
            // true, or of the client's first address otherwise; the result is 0 if nothing matches
            // or a SqlException occurs.
            int intID = 0;
            SqlConnection oCon1 = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand SqlComm = new SqlCommand();

            try
            {
                if (oCon1.State == System.Data.ConnectionState.Open)
                    oCon1.Close();
                oCon1.Open();

                SqlComm.Connection = oCon1;

                string sqlSel = "";
                if (boolPractice)
                {
                    // There is no WHERE clause, so every Settings row joined to an address is read
                    // and the loop below keeps the last ID.
                    sqlSel = "Select C.ID from Settings S ";
                    sqlSel += "inner Join Address A on S.AddrID1=A.ID ";
                    sqlSel += "inner Join Country C on C.ID=A.CountryID1 ";
                }
                else
                {
                    sqlSel = "Select CO.ID from Client C ";
                    sqlSel += "inner Join Address A on C.AddrID1=A.ID ";
                    sqlSel += "inner Join Country CO on CO.ID=A.CountryID1 ";
                    sqlSel += "Where C.ID=@ClientID ";
                }

                SqlComm.CommandText = sqlSel;

                if (!boolPractice)
                {
                    SqlComm.Parameters.Add(new SqlParameter("@ClientID", System.Data.SqlDbType.VarChar));

                    SqlComm.Parameters["@ClientID"].Value = ClientID;
                }
                // The reader is stored in the shared oReader field, replacing any reader another
                // method left there.
                this.oReader = SqlComm.ExecuteReader();

                while (this.oReader.Read())
                {
                    try
                    {
                        // If several rows come back, each overwrites intID, so the last row read
                        // decides the result; a value that fails to parse is skipped.
                        intID = Convert.ToInt32(this.oReader["ID"].ToString());
                    }
                    catch
                    {
                    }
                }

                this.oReader.Close();
                oCon1.Close();
                SqlComm.Dispose();

            }
            catch (SqlException err)
            {
                // Only SqlException is caught here; any other exception propagates to the caller.
                ErrorMsg = err.Message.ToString();
                oCon1.Close();
                SqlComm.Dispose();
            }
            finally
            {
            }

            return intID;
        }

        /// <summary>
        ///  Return ID based on other field value
        /// </summary>
        /// <param name="strTableName"></param>
        /// <param name="strFieldName"></param>
        /// <param name="strFieldValue"></param>
        /// <returns></returns>
        public int GetID(string strTableName, string strFieldName, string strFieldValue)
        {
            // Returns the ID of the first row in strTableName whose strFieldName equals
            // strFieldValue; the result is 0 when no row matches and -1 when a SqlException
            // occurs.
            this.oReader = null;

            try
            {
                // The shared connection is closed first if it is open, so that the following Open
                // does not throw.
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();

                this.sqlConn.Open();

                // Table and field names go into the statement text exactly as passed, so they must
                // be valid identifiers; only the compared value is sent as a parameter.
                string strSQL = "SELECT ID FROM " + strTableName + " WHERE " + strFieldName + " = @Description";

                this.sqlComm = new SqlCommand(strSQL, this.sqlConn);

                this.sqlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                this.sqlComm.Parameters["@Description"].Value = strFieldValue;

                this.oReader = this.sqlComm.ExecuteReader();

                // The found ID is only returned, so the object's own ID stays; no match gives 0.
                int intFoundID = 0;
                if (this.oReader != null)
                    if (this.oReader.Read())
                    {
                        // Only the first row is read, so when duplicates exist the result depends
                        // on the order the database returns them.
                        intFoundID = Convert.ToInt32(this.oReader["ID"].ToString());
                    }


                this.oReader.Close();
                this.Connection.Close();
                this.sqlComm.Dispose();

                return intFoundID;
            }
            catch (SqlException err)
            {
                this.Connection.Close();
                this.sqlComm.Dispose();

                ErrorMsg = err.Message;

                // -1 separates a database error from the 0 that means no match; exceptions of
                // other types are not caught and reach the caller.
                return -1;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Check whether there is a record or not
        /// </summary>
        /// <param name="dtCurrentDate"></param>
        /// <returns></returns>
        public int IsRecord(DateTime dtCurrentDate)
        {
            // Counts PeriodsDate rows flagged 'C' whose practice year range contains
            // dtCurrentDate; BETWEEN includes both end dates, so a date equal to PracticeYearStart
            // or PracticeYearEnd counts.
            int intCNT = 0;
            this.oReader = null;

            try
            {
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();

                this.sqlConn.Open();

                string strSQL = "SELECT Count(ID) as CNT from PeriodsDate where YearFlag=@YearFlag and @dtCuDate between PracticeYearStart and PracticeYearEnd";

                this.sqlComm = new SqlCommand(strSQL, this.sqlConn);

                this.sqlComm.Parameters.Add(new SqlParameter("@YearFlag", System.Data.SqlDbType.VarChar));
                // A char is assigned to a VarChar parameter, and ADO.NET sends it as the
                // one-character string "C".
                this.sqlComm.Parameters["@YearFlag"].Value = 'C';

                this.sqlComm.Parameters.Add(new SqlParameter("@dtCuDate", System.Data.SqlDbType.DateTime));
                this.sqlComm.Parameters["@dtCuDate"].Value = dtCurrentDate;

                this.oReader = this.sqlComm.ExecuteReader();

                if (this.oReader != null)
                    if (this.oReader.Read())
                    {
                        // COUNT always returns exactly one row, so CNT is read even when no period
                        // matches, giving 0 in that case.
                        intCNT = Convert.ToInt32(this.oReader["CNT"].ToString());
                    }


                this.oReader.Close();
                this.Connection.Close();
                this.sqlComm.Dispose();

                return intCNT;
            }
            catch (SqlException err)
            {
                this.Connection.Close();
                this.sqlComm.Dispose();

                ErrorMsg = err.Message;

                // -1 marks a SqlException, so callers can tell an error apart from a count of 0;
                // ErrorMsg holds the reason.
                return -1;
            }
            finally
            {
            }
        }


    }
}
