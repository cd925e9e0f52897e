/*
 * Reads receipt data from SQL Server into DataTables and flags for the Receipt class. FetchData
 * first gathers the IDs of clients linked for billing into strClientLink and boolIsLink, then
 * reads the journal row with its client, job, name and period text into a fixed typed table, also
 * storing ClientAccRefID, ClientBankID and NominalID in fields. The smaller methods each fill a
 * table from Journal, WIP or Allocation for one ID, and the two allocation checks query Allocation
 * on their own connection. Each method shows the wait cursor while it runs, and a caught
 * SqlException leaves its message in strErrMsg and yields null or false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
  public partial class Receipt
    {
        #region Data Fetching

        /// <summary>
        /// Runs two queries on the shared Connection, opening it if it is closed and leaving it
        /// open afterwards. Returns one table row per record the join gives for Journal ID intID,
        /// or null after a SqlException in the second query; a SqlException in the first query is
        /// outside the try and reaches the caller.
        /// </summary>
        public DataTable FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;

            // Selects each client that is the ChildID of a ClientLink with LinkType 'Linked for
            // Billing' whose MasterID is a ClientID on the journal rows with this ID.
            string strSQLCommand = "";
            strSQLCommand += "Select C.ID, C.Code, N.Name From Client C, ClientLink CL, Name N Where ";
            strSQLCommand += "C.ID=CL.ChildID and C.NAMEID = N.ID AND CL.LinkType='Linked for Billing' and ";
            strSQLCommand += "CL.MasterID IN(SELECT DISTINCT CLIENTID FROM JOURNAL ";
            strSQLCommand += "WHERE ID=@ID)";
            // Get Client Link
            SqlCommand objSqlCommandClientLink = new SqlCommand(strSQLCommand, this.Connection);
            // Opening only when closed lets an already open shared connection be reused.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }
            objSqlCommandClientLink = new SqlCommand(strSQLCommand, this.Connection);
            objSqlCommandClientLink.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            // The first query is keyed on the ID property, the second one below on the intID
            // field.
            objSqlCommandClientLink.Parameters["@ID"].Value = this.ID;
            SqlDataReader myReaderCL = null;
            myReaderCL = objSqlCommandClientLink.ExecuteReader();
            int ClientLinkCount = 0;
            // Rebuilt from scratch on each call; linked IDs 12 and 15 give "12,15," and then
            // "12,15" once the trailing comma is cut.
            strClientLink = "";
            while (myReaderCL.Read())
            {
                strClientLink = strClientLink + myReaderCL["ID"].ToString() + ",";
                ClientLinkCount = ClientLinkCount + 1;
            }
            if (strClientLink != "")
                strClientLink = strClientLink.Substring(0, strClientLink.Length - 1).Trim();
            // boolIsLink is only ever set to true here; with no linked rows it keeps whatever
            // value it already had.
            if (ClientLinkCount > 0)
                boolIsLink = true;

            // The reader must be closed before the command runs again, because a SqlConnection
            // without multiple active result sets allows one open reader at a time.
            myReaderCL.Close();

            strSQLCommand = "";
            DataTable objDataTable = new DataTable();
            // The left joins keep the journal row even when it has no client, job, name or
            // matching period, and those joined columns then come back as DBNull.
            strSQLCommand = "select R.*, PD.PERIODDESC, C.CODE AS CLIENTCODE, N.NAME, J.CODE AS JOBCODE FROM JOURNAL R LEFT OUTER JOIN CLIENT C ON " +
                " R.CLIENTID = C.ID " +
                "LEFT OUTER JOIN JOB J ON " +
                " R.JOBID = J.ID " +
                "LEFT JOIN NAME N ON " +
                " C.NAMEID = N.ID " +
                "LEFT JOIN PERIODSDATE PD ON R.PERIODNO = PD.PERIODNO " +
                "WHERE R.ID = @ID";

            objSqlCommandClientLink.CommandText = strSQLCommand;
            objSqlCommandClientLink.Parameters.Clear();
            objSqlCommandClientLink.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSqlCommandClientLink.Parameters["@ID"].Value = intID;
            try
            {
                myReaderCL = objSqlCommandClientLink.ExecuteReader();
                // The values passed to Rows.Add below must follow this column order; TRANDATE is a
                // string column, so the date is stored as text.
                objDataTable.Columns.Add("TRANDATE", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("PERIODNO", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("PERIODDESC", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("TRANID", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("REFNO", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("PayType", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("JOBID", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("NARRATION", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("DEBIT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("NETAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("VATAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("CONVNETAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("CONVVATAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("CONVGROSSAMOUNT", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("CLIENTACCREFID", System.Type.GetType("System.String"));
                objDataTable.Columns.Add("CLIENTBANKID", System.Type.GetType("System.Int32"));
                objDataTable.Columns.Add("CONVERSIONRATE", System.Type.GetType("System.Double"));
                objDataTable.Columns.Add("BANKID", System.Type.GetType("System.Int32"));
                objDataTable.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                 
                while (myReaderCL.Read())
                {
                    // Convert.ToDateTime of a null string gives DateTime.MinValue, which is what
                    // an empty TRANDATE leaves in the row; non-empty text that is not a date
                    // throws FormatException, which the SqlException handler does not catch.
                    DateTime d8p = System.Convert.ToDateTime((string)null);
                    if (myReaderCL["TRANDATE"].ToString().Length > 0)
                        d8p = System.Convert.ToDateTime(myReaderCL["TRANDATE"].ToString());

                    // YearFlag "C" with PeriodNo 9999 shows "Future Period", other "C" rows use
                    // the joined PERIODDESC, and any other flag, null included, shows "Previous
                    // Year".
                    if(System.Convert.ToString(myReaderCL["YearFlag"]) == "C")
                        {
                        if (SetIntegerValue(myReaderCL["PeriodNo"]) == 9999)
                            strPeriodDesc = "Future Period";
                        else

                            strPeriodDesc = System.Convert.ToString(myReaderCL["PeriodDesc"]);
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                        }

                    // These three fields change only when the column is not null, so a null column
                    // leaves the value from an earlier row or call; intNominalID is the value that
                    // fills the BANKID column.
                    if (myReaderCL["ClientAccRefID"] != System.DBNull.Value)
                    {
                        strClientAccRefID = myReaderCL["ClientAccRefID"].ToString();
                    }
                    if (myReaderCL["ClientBankID"] != System.DBNull.Value)
                    {
                        intClientBankID = SetIntegerValue(myReaderCL["ClientBankID"].ToString());
                    }
                    if (myReaderCL["NominalID"] != System.DBNull.Value)
                    {
                        intNominalID = SetIntegerValue(myReaderCL["NominalID"].ToString());
                    }

                    // The values must follow the column order added above. The DEBIT and amount
                    // columns are typed Double, so each raw value is converted by the DataTable
                    // when the row is added, and a null stays DBNull.
                    objDataTable.Rows.Add(d8p, myReaderCL["PERIODNO"].ToString(), strPeriodDesc, myReaderCL["TRANID"].ToString(), myReaderCL["REFNO"].ToString(), myReaderCL["PayType"].ToString(), myReaderCL["CLIENTID"].ToString(), myReaderCL["JOBID"].ToString(), myReaderCL["NARRATION"].ToString(), myReaderCL["DEBIT"], myReaderCL["NETAMOUNT"], myReaderCL["VATAMOUNT"], myReaderCL["GROSSAMOUNT"], myReaderCL["CONVNETAMOUNT"], myReaderCL["CONVVATAMOUNT"], myReaderCL["CONVGROSSAMOUNT"], strClientAccRefID, intClientBankID, myReaderCL["CONVERSIONRATE"], intNominalID, myReaderCL["DOCNO"].ToString()   );
                }
                // Closing here frees the shared connection for other commands; the finally block
                // only acts when this line was not reached.
                myReaderCL.Close();
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                // The command is disposed on this path only, and null tells the caller to read
                // strErrMsg.
                strErrMsg = myException.Message;
                if (myReaderCL != null) myReaderCL.Close();
                objSqlCommandClientLink.Dispose();
                return null;
            }
            finally
            {
                // Covers exits through other exception types, such as the date FormatException, so
                // the shared connection is not left holding an open reader.
                if (myReaderCL != null && !myReaderCL.IsClosed)
                    myReaderCL.Close();
            }
        }

        /// <summary>
        /// Fills a table with every column of the Journal rows for the ID property.
        /// SqlDataAdapter.Fill opens the connection if it is closed and closes it again afterwards,
        /// and it leaves an already open one open.
        /// </summary>
        public DataTable FetchReceiptData()
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                strSQLCommand = "Select * from Journal where ID=@ID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = this.ID;
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }

        /// <summary>
        /// Same query as the public overload, but for a journal ID given by the caller, and
        /// reachable only inside Receipt.
        /// </summary>
        private DataTable FetchReceiptData(int intRID)
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                strSQLCommand = "Select * from Journal where ID=@ID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = intRID;
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }

        /// <summary>
        /// One row per distinct ClientID among the WIP rows of the journal; the table is empty when
        /// none match.
        /// </summary>
        public DataTable GetReceiptClient(int intJournalID)
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                strSQLCommand = "Select Distinct ClientID from WIP where JournalID=@JournalID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }
        /// <summary>
        /// Like GetReceiptClient, but returns the distinct ParentClientID values.
        /// </summary>
        public DataTable GetReceiptParentClient(int intJournalID)
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                strSQLCommand = "Select Distinct ParentClientID from WIP where JournalID=@JournalID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }

        /// <summary>
        /// boolNegativeReceipt sets the direction: when it is true the journal is matched as DocID
        /// and AdjID values come back, otherwise it is matched as AdjID and DocID values come back.
        /// For an Allocation row with DocID 40 and AdjID 7, journal 40 finds 7 only when the flag
        /// is true. The result column is named AdjID or DocID to match, so readers must pick it by
        /// the same flag.
        /// </summary>
        public DataTable GetReceiptJournalID(int intJournalID)
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                if (boolNegativeReceipt)
                    strSQLCommand = "Select Distinct AdjID from Allocation where DocID=@DocID ";
                else
                    strSQLCommand = "Select Distinct DocID from Allocation where AdjID=@AdjID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                if(boolNegativeReceipt)
                {
                    objCommand.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                    objCommand.Parameters["@DocID"].Value = intJournalID;
                }
                else
                {
                    objCommand.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                    objCommand.Parameters["@AdjID"].Value = intJournalID;
                }
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }

        /// <summary>
        /// There is no Distinct here, so each WIP row of the journal gives its own NetAmount row,
        /// equal amounts included.
        /// </summary>
        public DataTable GetReceiptNetAmount(int intJournalID)
        {
            System.Data.DataTable objDataTable = new System.Data.DataTable();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string strSQLCommand;
                strSQLCommand = "";
                strSQLCommand = "Select NetAmount from WIP where JournalID=@JournalID ";
                SqlCommand objCommand = new SqlCommand(strSQLCommand, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
                objCommand.Parameters["@JournalID"].Value = intJournalID;
                SqlDataAdapter objDataAdapter = new System.Data.SqlClient.SqlDataAdapter(objCommand);
                objDataAdapter.Fill(objDataTable);
                Cursor.Current = Cursors.Default;
                return objDataTable;
            }
            catch (SqlException myException)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = myException.Message;
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Returns true when intID appears on either side of an Allocation row. It opens its own
        /// connection built from the shared connection string and closes it on both return paths,
        /// so the shared Connection and any reader on it are left as they were.
        /// </summary>
        public bool IsAlreadyAllocated()
        {
            SqlCommand objSqlCommand = null;
            bool blnRet = false;
            Cursor.Current = Cursors.WaitCursor;
            string strSQLCommand;
            strSQLCommand = "";
            // UNION ALL names the result column after the first SELECT, so ADJID values from the
            // second half are also read as DOCID below; for intID 40 and a row with DocID 40 and
            // AdjID 7, the reader sees 7 under DOCID.
            strSQLCommand = "SELECT DOCID FROM ALLOCATION WHERE ADJID = @ID ";
            strSQLCommand += "Union All ";
            strSQLCommand += "SELECT ADJID FROM ALLOCATION WHERE DOCID = @ID ";
            SqlConnection objSqlConnection = new SqlConnection(Connection.ConnectionString);
            objSqlCommand = new SqlCommand(strSQLCommand, objSqlConnection);
            // A new SqlConnection starts closed, so this always opens it; the open call lies
            // outside the try, so its failure is not turned into false.
            if (objSqlConnection.State == ConnectionState.Closed)
            {
                objSqlConnection.Open();
            }
            objSqlCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSqlCommand.Parameters["@ID"].Value = intID;
            try
            {
                SqlDataReader myReader = null;
                myReader = objSqlCommand.ExecuteReader();
                while (myReader.Read())
                {
                    try
                    {
                        // A row counts only when SetIntegerValue gives a value above 0; any
                        // exception for a single row is swallowed and the loop moves on.
                        if (SetIntegerValue(myReader["DOCID"].ToString()) > 0)
                            blnRet = true;
                    }
                    catch
                    {
                    }
                }
                myReader.Close();
                Cursor.Current = Cursors.Default;
                objSqlCommand.Dispose();
                objSqlConnection.Close();
                return blnRet;
            }
            catch (SqlException myException)
            {
                // A query failure returns false, the same result as no allocation, with the
                // message left in strErrMsg.
                objSqlConnection.Close();
                objSqlCommand.Dispose();
                strErrMsg = myException.Message;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Checks one direction only: true once any Allocation row has ADJID equal to intID,
        /// whatever its DOCID, null included, using its own connection in the same way as
        /// IsAlreadyAllocated.
        /// </summary>
        public bool OldIsAlreadyAllocated()
        {
            SqlCommand objSqlCommand = null;
            bool blnRet = false;
            Cursor.Current = Cursors.WaitCursor;
            string strSQLCommand;
            strSQLCommand = "";
            strSQLCommand = "SELECT DOCID FROM ALLOCATION WHERE ADJID = @ADJID";
            SqlConnection objSqlConnection = new SqlConnection(Connection.ConnectionString);
            objSqlCommand = new SqlCommand(strSQLCommand, objSqlConnection);
            if (objSqlConnection.State == ConnectionState.Closed)
            {
                objSqlConnection.Open();
            }
            objSqlCommand.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
            objSqlCommand.Parameters["@ADJID"].Value = intID;
            try
            {
                SqlDataReader myReader = null;
                myReader = objSqlCommand.ExecuteReader();
                while (myReader.Read())
                {
                    blnRet = true;
                }
                myReader.Close();
                Cursor.Current = Cursors.Default;
                objSqlCommand.Dispose();
                objSqlConnection.Close();
                return blnRet;
            }
            catch (SqlException myException)
            {
                objSqlConnection.Close();
                objSqlCommand.Dispose();
                strErrMsg = myException.Message;
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
       
    }
}
