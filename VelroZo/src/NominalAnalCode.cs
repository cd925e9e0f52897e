/*
 * Keeps one nominal analysis account in memory and reads and writes it in the NominalAnalysis
 * table, along with its cost centre percentage rows in NominalCCBreakdown, over a connection the
 * caller supplies. A caller sets Connection and the properties, then calls one method. Most
 * database methods close the shared connection if it is not closed, open it again and run
 * parameterized SQL. Most also catch SqlException, keep its text in ErrorMsg or show it in a
 * message box, and return false, null, 0 or -1. InsertData stores the new key in the ID field,
 * which the cost centre methods then use. Saving an account also copies its Locked value onto the
 * row named by SubstituteID, and UpdateData then renumbers LevelID for the account and every
 * account below it through AccHeadID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// One instance carries a single account and a single connection across calls, so call order
    /// matters: set Connection first, then ID or the other properties, then make the database call.
    /// A new account's key exists only after InsertData succeeds, and InsertNominalCostCentreSplit
    /// writes that key.
    /// </summary>
    public class NominalAnalCode
    {
        #region Declaring variables

        /// <summary>
        /// Set only through the write-only Connection property, and every database method uses it
        /// without a null check, so Connection must be assigned before the first call.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Primary key of the account. InsertData fills it from the identity the insert produced,
        /// and the cost centre methods read this field directly rather than through ID.
        /// </summary>
        private int intID = 0;
        private string strFinalAcc = "";
        private string strAccClass = "";
        private string strAccType = "";
        private int intHeadAcc = 0;
        private string strAccCode = "";
        private string strAccDesc = "";
        private string strIsBankAcc = "";
        private int intCurrency = 0;
        private int intDefVATId = 0;
        private int intTransferID = 0;
        private string strTransferCode = "";
        private string strTransferDesc = "";
        private int intSubstituteID = 0;
        private string strSubstituteCode = "";
        private string strSubstituteDesc = "";
        private string strSubstituteType = "";
        private string strLocked = "";
        private string strDescofTotal = "";
        /// <summary>
        /// FetchData sets this to "No" when the CalcTotal column is NULL, so after a fetch it is
        /// never empty for that reason.
        /// </summary>
        private string strIsCalcTotal = "";
        private string strNarration = "";
        /// <summary>
        /// Last database error text. No method clears it on success, so a caller should read it
        /// only after a call has reported failure.
        /// </summary>
        private string strErrMsg = "";
        private int intUserID = 0;
        /// <summary>
        /// Within this class it is written only by the reference checks in IsTransactionExist when
        /// Detail is true.
        /// </summary>
        private string strValidMsg = "";
        /// <summary>
        /// Backing field of LevelID, the depth stored for this account in NominalAnalysis.
        /// </summary>
        private int intlevelID = 0;
        /// <summary>
        /// Running depth used only while UpdateLevel walks the hierarchy. It starts at LevelID and
        /// moves up and down as RecursiveUpdateLevelID enters and leaves each set of child
        /// accounts.
        /// </summary>
        private int iLevelID = 0;
        private string strAccountNo = "";
        private string strBIC = "";
        private string strVATFor = "";


        #endregion

        #region Properties

        public string AccountNo
        {
            get { return strAccountNo; }
            set { strAccountNo = value; }
        }

        public string BIC
        {
            get {return strBIC;}
            set { strBIC = value;}
        }

        /// <summary>
        /// Key of the row that UpdateData, DeleteData, FetchData, IsTransactionExist and
        /// UpdateLevel work on. It shares its field with InsertData's result.
        /// </summary>
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        /// <summary>
        /// Stored in the Type column, the same column GetPLorBalanceSheet reads when asked for
        /// "Type".
        /// </summary>
        public string FinalAccount
        {
            get { return strFinalAcc; }
            set { strFinalAcc = value; }
        }

        /// <summary>
        /// Stored in the AccClass column, which GetPLorBalanceSheet returns for any strType other
        /// than "Type".
        /// </summary>
        public string AccountClass
        {
            get { return strAccClass; }
            set { strAccClass = value; }
        }

        public string AccountType
        {
            get { return strAccType; }
            set { strAccType = value; }
        }

        /// <summary>
        /// ID of the parent account, saved as AccHeadID. RecursiveUpdateLevelID follows this link
        /// downward to find children.
        /// </summary>
        public int HeadAccount
        {
            get { return intHeadAcc; }
            set { intHeadAcc = value; }
        }

        public string AccountCode
        {
            get { return strAccCode; }
            set { strAccCode = value; }
        }

        /// <summary>
        /// Saved trimmed, so leading and trailing spaces never reach the Description column.
        /// </summary>
        public string AccountDescription
        {
            get { return strAccDesc; }
            set { strAccDesc = value; }
        }

        /// <summary>
        /// Stored as text. FetchData upper-cases the value it reads, so a stored "yes" comes back
        /// as "YES".
        /// </summary>
        public string IsBankAccount
        {
            get { return strIsBankAcc; }
            set { strIsBankAcc = value; }
        }

        public int CurrencyForBank
        {
            get { return intCurrency; }
            set { intCurrency = value; }
        }

        /// <summary>
        /// FetchData sets this to 0 when the DefVATId column is NULL or empty.
        /// </summary>
        public int DefaultVAT
        {
            get { return intDefVATId; }
            set { intDefVATId = value; }
        }

        /// <summary>
        /// Write-only, so code outside the class cannot read the connection back from an instance.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        public string ValidationMessage
        {
            get { return strValidMsg; }
            set { strValidMsg = value; }
        }

        /// <summary>
        /// Depth written with the account. UpdateLevel gives children LevelID + 1, grandchildren
        /// LevelID + 2, and so on down the tree.
        /// </summary>
        public int LevelID
        {
            get { return intlevelID; }
            set { intlevelID = value; }
        }

        /// <summary>
        /// FetchData stores 0 here when the TransferID column is NULL.
        /// </summary>
        public int TransferID
        {
            get { return intTransferID; }
            set { intTransferID = value; }
        }

        public string TransferCode
        {
            get { return strTransferCode; }
            set { strTransferCode = value; }
        }

        public string TransferDesc
        {
            get { return strTransferDesc; }
            set { strTransferDesc = value; }
        }

        /// <summary>
        /// ID of another NominalAnalysis row. InsertData and UpdateData copy this account's Locked
        /// value onto that row, and FetchData stores 0 when the column is NULL.
        /// </summary>
        public int SubstituteID
        {
            get { return intSubstituteID; }
            set { intSubstituteID = value; }
        }

        public string SubstituteCode
        {
            get { return strSubstituteCode; }
            set { strSubstituteCode = value; }
        }

        public string SubstituteDesc
        {
            get { return strSubstituteDesc; }
            set { strSubstituteDesc = value; }
        }

        public string SubstituteType
        {
            get { return strSubstituteType; }
            set { strSubstituteType = value; }
        }

        public string Locked
        {
            get { return strLocked; }
            set { strLocked = value; }
        }

        public string IsCalculateTotal
        {
            get { return strIsCalcTotal; }
            set { strIsCalcTotal = value; }
        }

        public string DescriptionofTotal
        {
            get { return strDescofTotal; }
            set { strDescofTotal = value; }
        }

        /// <summary>
        /// Saved in and loaded from the LongDescription column, untrimmed.
        /// </summary>
        public string Narration
        {
            get { return strNarration; }
            set { strNarration = value; }
        }

        public string VATFor
        {
            get { return strVATFor; }
            set { strVATFor = value; }
        }

        #endregion

        #region  Methods Related To Database

        #region  Insert

        /// <summary>
        /// Inserts the account and, in the same transaction, copies Locked onto the SubstituteID
        /// row. On success ID holds the new key and the method returns true. On a SqlException both
        /// statements roll back, ErrorMsg gets the message and the method returns false.
        /// </summary>
        public bool InsertData()
        {
            string strSQL = "";
            SqlDataReader sqlReader = null;

            // Shows the wait cursor while the call runs; both exit paths set it back to Default.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // SqlConnection.Open throws if the connection is already open, so whatever state a
            // previous call left is cleared before the Open below.
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            strSQL = "INSERT INTO NominalAnalysis (Code, Description, Type, ";
            strSQL += "AccClass, AccType, AccHeadID, IsBankAcc, CurrencyID, DefVATId, ";
            strSQL += "LevelID, Debit, Credit, TransferID, SubstituteID, SubstituteType, Locked, ";
            strSQL += "CalcTotal, DescofTotal, LongDescription, ";
            strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,AccountNo,BIC,VATFor)";
            strSQL += "VALUES (@Code, @Description, @Type, ";
            strSQL += "@AccClass, @AccType, @AccHeadID, @IsBankAcc, @CurrencyID, @DefVATId, ";
            strSQL += "@LevelID, @Debit, @Credit, @TransferID, @SubstituteID, @SubstituteType, @Locked, ";
            strSQL += "@CalcTotal, @DescofTotal, @LongDescription, ";
            strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn,@AccountNo,@BIC,@VATFor)";
            // The identity query runs in the same batch as the INSERT, so the reader below returns
            // the new row's key as a column named ID without a second round trip.
            strSQL += "SELECT @@IDENTITY AS ID";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            SqlTransaction transRelate = null;

            //Begin Transaction
            try
            {
                sqlComm.Connection.Open();
                // The insert and the lock update share this transaction, so a failure in the
                // second statement also undoes the new row.
                transRelate = sqlComm.Connection.BeginTransaction();
                sqlComm.Transaction = transRelate;
                //Parameter Declaration
                sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LongDescription", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccClass", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccHeadID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@IsBankAcc", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@DefVATId", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Decimal));
                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Decimal));
                sqlComm.Parameters.Add(new SqlParameter("@LevelID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@TransferID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Locked", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CalcTotal", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@DescofTotal", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@AccountNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@BIC", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@VATFor", SqlDbType.VarChar));

                //Parameter Assigning
                sqlComm.Parameters["@Code"].Value = AccountCode.Trim();
                // Code and description are stored trimmed, so " 4000 " is saved as "4000". The
                // other text values go in as given.
                sqlComm.Parameters["@Description"].Value = AccountDescription.Trim();
                sqlComm.Parameters["@LongDescription"].Value = Narration;
                sqlComm.Parameters["@Type"].Value = FinalAccount;
                sqlComm.Parameters["@AccClass"].Value = AccountClass;
                sqlComm.Parameters["@AccType"].Value = AccountType;
                sqlComm.Parameters["@AccHeadID"].Value = HeadAccount;
                sqlComm.Parameters["@IsBankAcc"].Value = IsBankAccount;
                sqlComm.Parameters["@CurrencyID"].Value = CurrencyForBank;
                sqlComm.Parameters["@DefVATId"].Value = DefaultVAT;
                // A new account always starts with zero debit and credit balances.
                sqlComm.Parameters["@Debit"].Value = 0;
                sqlComm.Parameters["@Credit"].Value = 0;
                sqlComm.Parameters["@LevelID"].Value = LevelID;
                sqlComm.Parameters["@TransferID"].Value = TransferID;
                sqlComm.Parameters["@SubstituteID"].Value = SubstituteID;
                sqlComm.Parameters["@SubstituteType"].Value = SubstituteType;
                sqlComm.Parameters["@Locked"].Value = Locked;
                sqlComm.Parameters["@CalcTotal"].Value = IsCalculateTotal;
                sqlComm.Parameters["@DescofTotal"].Value = DescriptionofTotal;
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // Created and changed stamps come from the client clock and are read separately,
                // so they can differ by the moment between the two reads.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@AccountNo"].Value = this.AccountNo;
                sqlComm.Parameters["@BIC"].Value = this.BIC;
                sqlComm.Parameters["@VATFor"].Value = this.VATFor;
                //Execution
                sqlReader=sqlComm.ExecuteReader();
                // With no row back, intID keeps whatever value it had before the call.
                if (sqlReader.Read())
                    this.intID = Convert.ToInt32(sqlReader["ID"]);
                // The reader is closed before the same connection runs the next command. Unless
                // the connection enables multiple active result sets, a connection allows only one
                // open reader.
                sqlReader.Close();
                // Applies this account's Locked value to the row whose ID equals SubstituteID.
                // When no row has that ID, for example SubstituteID 0, the statement changes
                // nothing and is not an error.
                strSQL = "UPDATE NominalAnalysis SET Locked = @Locked ";
                strSQL += "WHERE ID = @SubstituteID ";
                //update substitue code
                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@Locked", SqlDbType.VarChar));
                sqlComm.Parameters["@Locked"].Value = Locked;
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteID", SqlDbType.Int));
                sqlComm.Parameters["@SubstituteID"].Value = SubstituteID;
                sqlComm.ExecuteNonQuery();

                transRelate.Commit();

                sqlComm.Dispose();
                transRelate.Dispose();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (SqlException ex)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                // A committed or already rolled-back transaction has a null Connection, so the
                // check keeps Rollback from running on a finished transaction.
                if (transRelate != null && transRelate.Connection != null) transRelate.Rollback();
                ErrorMsg = ex.Message;
                // Closing a still-open reader frees the connection when the failure came between
                // ExecuteReader and Close.
                if (sqlReader != null && !sqlReader.IsClosed) sqlReader.Close();
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Adds one NominalCCBreakdown row giving CostCentreID the stated Percentage of the account
        /// held in intID. It uses no transaction, so each call commits on its own. A split over
        /// several cost centres needs one call per centre, for example one with 60 and one with 40.
        /// </summary>
        public bool InsertNominalCostCentreSplit(int CostCentreID, double Percentage)
        {
            string strSQL = "";

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            strSQL = "INSERT INTO NominalCCBreakdown (NominalID, CostCentreID, ";
            strSQL += "Percentage, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
            strSQL += "VALUES (@ID, @CCID, @PERCENT, @CreatedBy, @CreatedOn, @ChangedBy, @ChangedOn)";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            try
            {
                sqlComm.Connection.Open();

                //Parameter Declaration

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CCID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@PERCENT", SqlDbType.Decimal));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@ChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@ChangedOn", SqlDbType.DateTime));
                //Parameter Assigning
                sqlComm.Parameters["@ID"].Value = intID;
                sqlComm.Parameters["@CCID"].Value = CostCentreID;
                // The double goes through a Decimal parameter, so the value is converted when the
                // command runs.
                sqlComm.Parameters["@PERCENT"].Value = Percentage;
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@ChangedBy"].Value = UserID;
                sqlComm.Parameters["@ChangedOn"].Value = DateTime.Now;
                //Execution
                sqlComm.ExecuteNonQuery();

                sqlComm.Dispose();

                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (SqlException ex)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Removes every NominalCCBreakdown row for intID; removing zero rows still returns true.
        /// Calling it before a series of InsertNominalCostCentreSplit calls replaces an account's
        /// split rather than adding to it.
        /// </summary>
        public bool DeleteNominalCostCentreSplit()
        {
            string strSQL = "";

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            strSQL = "DELETE FROM NominalCCBreakdown WHERE NominalID = @ID ";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            try
            {
                sqlComm.Connection.Open();

                //Parameter Declaration

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                //Parameter Assigning
                sqlComm.Parameters["@ID"].Value = intID;
                //Execution
                sqlComm.ExecuteNonQuery();

                sqlComm.Dispose();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (SqlException ex)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                return false;
            }
        }

        #region  Update

        /// <summary>
        /// Overwrites the editable columns of row ID, leaving CreatedBy, CreatedOn, Debit and
        /// Credit as they are. In the same transaction it copies Locked onto the SubstituteID row.
        /// Only after a commit does it recompute levels for the account's subtree.
        /// </summary>
        public bool UpdateData()
        {
            string strSQL = "";

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            strSQL = "UPDATE NominalAnalysis SET Code = @Code, Description = @Description, ";
            strSQL += "Type = @Type, AccClass = @AccClass, AccType = @AccType, ";
            strSQL += "AccHeadID = @AccHeadID, IsBankAcc = @IsBankAcc, CurrencyID = @CurrencyID, ";
            strSQL += "DefVATId = @DefVATId, LevelID = @LevelID, TransferID = @TransferID, ";
            strSQL += "SubstituteID = @SubstituteID, SubstituteType = @SubstituteType, Locked = @Locked, ";
            strSQL += "CalcTotal=@CalcTotal,DescofTotal=@DescofTotal,  LongDescription= @LongDescription, ";
            strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,AccountNo=@AccountNo,BIC=@BIC,VATFor=@VATFor ";
            strSQL += "WHERE ID = @ID ";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            //Begin Transaction
            SqlTransaction transRelate = null;
            try
            {
                sqlComm.Connection.Open();
                transRelate = sqlComm.Connection.BeginTransaction();
                
                sqlComm.Transaction = transRelate;
                //Parameter Declaration
                
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LongDescription", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccClass", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccHeadID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@IsBankAcc", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@DefVATId", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LevelID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@TransferID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Locked", SqlDbType.VarChar));
               sqlComm.Parameters.Add(new SqlParameter("@CalcTotal", SqlDbType.VarChar));
               sqlComm.Parameters.Add(new SqlParameter("@DescofTotal", SqlDbType.VarChar)); 
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@AccountNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@BIC", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@VATFor", SqlDbType.VarChar));
                //Parameter Assigning
                sqlComm.Parameters["@ID"].Value = ID;
                // Code and Description are trimmed just as in InsertData, so a later lookup by the
                // trimmed code finds the row.
                sqlComm.Parameters["@Code"].Value = AccountCode.Trim();
                sqlComm.Parameters["@Description"].Value = AccountDescription.Trim();
                sqlComm.Parameters["@LongDescription"].Value = Narration;
                sqlComm.Parameters["@Type"].Value = FinalAccount;
                sqlComm.Parameters["@AccClass"].Value = AccountClass;
                sqlComm.Parameters["@AccType"].Value = AccountType;
                sqlComm.Parameters["@AccHeadID"].Value = HeadAccount;
                sqlComm.Parameters["@IsBankAcc"].Value = IsBankAccount;
                sqlComm.Parameters["@CurrencyID"].Value = CurrencyForBank;
                sqlComm.Parameters["@DefVATId"].Value = DefaultVAT;
                sqlComm.Parameters["@LevelID"].Value = LevelID;
                sqlComm.Parameters["@TransferID"].Value = TransferID;
                sqlComm.Parameters["@SubstituteID"].Value = SubstituteID;
                sqlComm.Parameters["@SubstituteType"].Value = SubstituteType;
                sqlComm.Parameters["@Locked"].Value = Locked;
                sqlComm.Parameters["@CalcTotal"].Value = IsCalculateTotal;
                sqlComm.Parameters["@DescofTotal"].Value = DescriptionofTotal;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@AccountNo"].Value=this.AccountNo;
                sqlComm.Parameters["@BIC"].Value = this.BIC;
                sqlComm.Parameters["@VATFor"].Value=this.VATFor;
                //Execution
                sqlComm.ExecuteNonQuery();

                strSQL = "UPDATE NominalAnalysis SET Locked = @Locked ";
                strSQL += "WHERE ID = @SubstituteID ";
                //update substitue code
                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@Locked", SqlDbType.VarChar));
                sqlComm.Parameters["@Locked"].Value = Locked;
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteID", SqlDbType.Int));
                sqlComm.Parameters["@SubstituteID"].Value = SubstituteID;
                sqlComm.ExecuteNonQuery();

                transRelate.Commit();
            }
            catch (SqlException ex)
            {
                // As in InsertData, Rollback runs only on a transaction that is still open. The
                // finally block below then resets the cursor for this path too.
                if (transRelate != null && transRelate.Connection != null) transRelate.Rollback();
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                return false;
            }
            finally
            {
                // Runs on the success path and also after the catch block's return, so the cursor
                // always returns to Default.
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            // This call sits outside the try, so level renumbering runs only after a commit. An
            // exception it raises reaches the caller instead of turning into false.
            UpdateLevel();
            return true;
        }

        /// <summary>
        /// Writes Locked onto the row whose ID is SubstituteID in its own transaction, then
        /// recomputes levels through UpdateLevel. It calls Open directly, so the connection must be
        /// closed when it is called.
        /// </summary>
        private bool UpdateLockStatusOfSubstituteCode()
        {
            string strSQL = "";

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            strSQL = "UPDATE NominalAnalysis SET Locked = @Locked ";
            strSQL += "WHERE ID = @SubstituteID ";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            //Begin Transaction
            SqlTransaction transRelate = null;
            try
            {
                sqlComm.Connection.Open();
                transRelate = sqlComm.Connection.BeginTransaction();

                sqlComm.Transaction = transRelate;

                //Parameter Declaration
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccClass", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@AccHeadID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@IsBankAcc", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@DefVATId", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LevelID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@TransferID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@SubstituteType", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Locked", SqlDbType.VarChar));               
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@AccountNo", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@BIC", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@VATFor", SqlDbType.VarChar));
                //Parameter Assigning
                sqlComm.Parameters["@ID"].Value = ID;
                sqlComm.Parameters["@Code"].Value = AccountCode.Trim();
                sqlComm.Parameters["@Description"].Value = AccountDescription.Trim();
                sqlComm.Parameters["@Type"].Value = FinalAccount;
                sqlComm.Parameters["@AccClass"].Value = AccountClass;
                sqlComm.Parameters["@AccType"].Value = AccountType;
                sqlComm.Parameters["@AccHeadID"].Value = HeadAccount;
                sqlComm.Parameters["@IsBankAcc"].Value = IsBankAccount;
                sqlComm.Parameters["@CurrencyID"].Value = CurrencyForBank;
                sqlComm.Parameters["@DefVATId"].Value = DefaultVAT;
                sqlComm.Parameters["@LevelID"].Value = LevelID;
                sqlComm.Parameters["@TransferID"].Value = TransferID;
                sqlComm.Parameters["@SubstituteID"].Value = SubstituteID;
                sqlComm.Parameters["@SubstituteType"].Value = SubstituteType;
                sqlComm.Parameters["@Locked"].Value = Locked;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@AccountNo"].Value = this.AccountNo;
                sqlComm.Parameters["@BIC"].Value = this.BIC;
                sqlComm.Parameters["@VATFor"].Value = this.VATFor;
                //Execution
                sqlComm.ExecuteNonQuery();
                
                transRelate.Commit();
            }
            catch (SqlException ex)
            {
                if (transRelate != null && transRelate.Connection != null) transRelate.Rollback();
                ErrorMsg = ex.Message;                
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                return false;
            }
            finally
            {
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            UpdateLevel();
            return true;
        }
        #endregion

        #region Delete

        /// <summary>
        /// Deletes row ID and all of its cost centre split rows in one transaction. It returns true
        /// on commit and false with ErrorMsg on a SqlException. It runs no reference checks itself;
        /// IsTransactionExist with Detail true holds those.
        /// </summary>
        public bool DeleteData()
        {
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQL = "DELETE FROM NominalAnalysis WHERE ID = @ID";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            //Begin Transaction
            SqlTransaction transRelate = null;

            //Parameter Declaration
            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

            //Parameter Assigning
            sqlComm.Parameters["@ID"].Value = ID;
            try
            {
                sqlComm.Connection.Open();
                transRelate = sqlComm.Connection.BeginTransaction();
                sqlComm.Transaction = transRelate;
            
                //Execution
                sqlComm.ExecuteNonQuery();
                
                //  Delete split cost centre percentage if defined
                sqlComm.Parameters.Clear();
                // The split rows go in the same transaction as the account row, so a failure here
                // also restores the account.
                strSQL = "DELETE FROM NominalCCBreakdown WHERE NominalID = @ID";
                sqlComm.CommandText = strSQL;
                //Parameter Declaration
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                //Parameter Assigning
                sqlComm.Parameters["@ID"].Value = ID;
                //Execution
                sqlComm.ExecuteNonQuery();

                transRelate.Commit();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (SqlException ex)
            {
                if (transRelate != null && transRelate.Connection != null) transRelate.Rollback();
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
                return false;
            }
            finally
            {
                sqlComm.Dispose();
                if (transRelate != null) transRelate.Dispose();
            }
            return true;
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Loads the columns of row ID into the properties. When no row matches, every property
        /// keeps its previous value. On a SqlException, ErrorMsg gets the message. With no return
        /// value, the caller cannot tell these outcomes apart from success.
        /// </summary>
        public void FetchData()
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            string strSQL = "SELECT * FROM NominalAnalysis WHERE ID=@ID";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;

            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            sqlComm.Parameters["@ID"].Value = ID;
            try
            {
                sqlComm.Connection.Open();

                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();

                if (sqlReader == null)
                {
                    return;
                }

                // Should more than one row match, each pass overwrites the properties, so the last
                // row wins.
                while (sqlReader.Read())
                {
                    this.AccountCode = Convert.ToString(sqlReader["Code"]);
                    this.AccountClass = Convert.ToString(sqlReader["AccClass"]);
                    this.AccountType = Convert.ToString(sqlReader["AccType"]);
                    this.AccountDescription = Convert.ToString(sqlReader["Description"]);
                    this.FinalAccount = Convert.ToString(sqlReader["Type"]);
                    // The bank flag, account number and BIC are upper-cased on load, whatever case
                    // was saved.
                    this.IsBankAccount = Convert.ToString(sqlReader["IsBankAcc"]).ToUpper();
                    this.AccountNo = Convert.ToString(sqlReader["AccountNo"]).ToUpper();
                    this.BIC = Convert.ToString(sqlReader["BIC"]).ToUpper();
                    // NULL link and flag columns become 0 or an empty string, so the properties
                    // never hold DBNull.
                    if (sqlReader["TransferID"] != DBNull.Value)
                        this.TransferID = Convert.ToInt32(sqlReader["TransferID"]);
                    else
                        this.TransferID = 0;
                    if (sqlReader["SubstituteID"] != DBNull.Value)
                        this.SubstituteID = Convert.ToInt32(sqlReader["SubstituteID"]);
                    else
                        this.SubstituteID = 0;
                    if (sqlReader["SubstituteType"] != DBNull.Value)
                        this.SubstituteType = Convert.ToString(sqlReader["SubstituteType"]);
                    else
                        this.SubstituteType = "";
                    if (sqlReader["Locked"] != DBNull.Value)
                        this.Locked = Convert.ToString(sqlReader["Locked"]);
                    else
                        this.Locked = "";
                   // DBNull.ToString gives an empty string, so a NULL DefVATId becomes 0 here. Any
                   // other text must parse as an integer.
                   if (sqlReader["DefVATId"].ToString().Trim() != "" )
                       this.DefaultVAT = Convert.ToInt32(sqlReader["DefVATId"].ToString());
                   else
                        this.DefaultVAT =0;
                   // These two columns are read without a NULL check. A NULL becomes an empty
                   // string, and Convert.ToInt32 then throws a FormatException, which the
                   // SqlException handler below does not catch.
                   this.HeadAccount = Convert.ToInt32(sqlReader["AccHeadID"].ToString());
                   this.CurrencyForBank = Convert.ToInt32(sqlReader["CurrencyID"].ToString());

                    // A missing CalcTotal is read as "No" rather than as an empty string.
                    if (sqlReader["CalcTotal"] != DBNull.Value)
                        this.IsCalculateTotal = Convert.ToString(sqlReader["CalcTotal"]);
                    else
                        this.IsCalculateTotal = "No";
                    if (sqlReader["DescofTotal"] != DBNull.Value)
                        this.DescriptionofTotal = Convert.ToString(sqlReader["DescofTotal"]);
                    else
                        this.DescriptionofTotal = "";

                    // ToString maps NULL to an empty string for both the long description and
                    // VATFor.
                    this.Narration = sqlReader["LongDescription"].ToString();
                    this.VATFor = sqlReader["VATFor"].ToString();

                }
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                sqlComm.Dispose();
            }
            catch (SqlException ex)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
            }
        }

        #endregion

        #region GetID

        /// <summary>
        /// Looks up an account by code and returns its ID, or its LevelID when boolLevelID is true.
        /// It returns 0 when no row matches, when the column is NULL or empty, and on a
        /// SqlException. After a SqlException, ErrorMsg holds the full exception text including the
        /// stack trace.
        /// </summary>
        public int GetID(string strCode, bool boolLevelID)
        {
            int iID = 0;
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {                
                sqlConn.Close();
            }

            string strSQL = "";
            // LevelID is aliased as ID so one reader column name serves both queries.
            if (boolLevelID)
                strSQL = "SELECT LevelID as ID FROM NominalAnalysis WHERE Code = @Code";
            else 
                strSQL = "SELECT ID FROM NominalAnalysis WHERE Code = @Code";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
            sqlComm.Parameters["@Code"].Value = strCode;
            sqlComm.Connection = sqlConn;
            try
            {
                sqlConn.Open();
                SqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader != null)
                {
                    // If several rows share the code, only the first one read is used.
                    if (sqlReader.Read())
                    {
                        if (sqlReader["ID"].ToString().Trim() != "")
                            iID = Convert.ToInt32(sqlReader["ID"].ToString());
                        else
                            iID = 0;
                    }
                }
                sqlReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
            }
            catch (SqlException ex)
            {
                this.ErrorMsg = ex.ToString();
                sqlComm.Dispose();
                return iID;
            }
            finally
            {
                sqlComm.Dispose();
            }
            return iID;
        }

        #endregion

        #region GetDescription (based on the ID of the Analysis code).

        /// <summary>
        /// Returns the description of account intID, or the code, four spaces and the description
        /// when boolWithCode is true: code "4000" with "Sales" gives "4000    Sales". A missing row
        /// yields a single space, and a SqlException yields null with the exception text in
        /// ErrorMsg. The parameter hides the intID field, so the argument, not the stored key, is
        /// looked up.
        /// </summary>
        public string GetDescription(int intID, Boolean boolWithCode)
        {
            string strDescription = " ";
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            string strSQL = "SELECT Code,Description FROM NominalAnalysis WHERE ID = @ID";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;

            try
            {
                sqlComm.Connection.Open();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                SqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader != null)
                {
                    if (sqlReader.Read())
                    {
                        if (boolWithCode)
                            strDescription = sqlReader["Code"].ToString() + "    " + sqlReader["Description"].ToString();
                        else
                            strDescription = sqlReader["Description"].ToString();
                    }
                }
                sqlReader.Close();
                sqlComm.Dispose();
                return strDescription;

            }
            catch (SqlException ex)
            {
                this.ErrorMsg = ex.ToString();
                sqlComm.Dispose();
                strDescription = null;
                return strDescription;
            }
        }

        #endregion

        #region GetNominalCode (based on the ID of the Analysis code).

        /// <summary>
        /// Returns the code of account intID, a single space when no row matches, or null after
        /// showing a SqlException in a message box. As in GetDescription, the argument hides the
        /// field of the same name.
        /// </summary>
        public string GetNominalCode(int intID)
        {
            string strDescription = " ";
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            string strSQL = "SELECT Code FROM NominalAnalysis WHERE ID = @ID";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;

            try
            {
                sqlComm.Connection.Open();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();

                if (sqlReader != null)
                {
                    if (sqlReader.Read())
                    {
                        strDescription = sqlReader["Code"].ToString();
                    }
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
                sqlComm.Dispose();
                return null;
            }
            finally
            {
                sqlComm.Dispose();
            }
            return strDescription;
        }

        #endregion

        #region  GetNominalID

        /// <summary>
        /// Returns the ID for a code, 0 when no row matches and -1 on a SqlException, so a caller
        /// can tell a failed lookup from a missing code, which GetID cannot.
        /// </summary>
        public int GetNominalID(string strValue)
        {
            int iID = 0;
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQL = "SELECT ID FROM NominalAnalysis WHERE Code = @Code";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            try
            {
                sqlComm.Connection.Open();

                sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlComm.Parameters["@Code"].Value = strValue;
                SqlDataReader sqlReader = sqlComm.ExecuteReader();

                if (sqlReader != null)
                {
                    if (sqlReader.Read())
                        iID = Convert.ToInt32(sqlReader["ID"].ToString());
                }

            }
            catch (SqlException ex)
            {
                this.ErrorMsg = ex.ToString();
                iID = -1;
            }
            finally
            {
                sqlComm.Dispose();
            }

            return iID;
        }
        #endregion

        #region GetPLorBalanceSheet

        /// <summary>
        /// Reads the Type column of the account with code strCode when strType is exactly "Type".
        /// Any other strType, including "type" in another case, reads AccClass. It returns an empty
        /// string when no row matches and null after showing a SqlException in a message box.
        /// </summary>
        public string GetPLorBalanceSheet(string strCode, string strType)
        {
            string strName = "";
            string strSQL = "";
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }

            if (strType == "Type")
                strSQL = "SELECT Type FROM NominalAnalysis WHERE Code = @Code";
            else
                strSQL = "SELECT AccClass FROM NominalAnalysis WHERE Code = @Code";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;

            try
            {
                sqlComm.Connection.Open();

                sqlComm.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                sqlComm.Parameters["@Code"].Value = strCode;
                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();

                if (sqlReader != null)
                {
                    if (sqlReader.Read())
                    {
                        if (strType == "Type")
                        {
                            strName = sqlReader["Type"].ToString();
                        }
                        else
                        {
                            strName = sqlReader["AccClass"].ToString();
                        }
                    }
                }

            }
            catch (SqlException error)
            {
                MessageBox.Show(error.Message);
                sqlComm.Dispose();
                return null;
            }
            finally
            {
                sqlComm.Dispose();
            }

            return strName;
        }
        #endregion

        #region IsTransactionExist Method

        /// <summary>
        /// With Detail false, it reports whether any account has this one as its AccHeadID parent;
        /// an ID of 0 or below returns false without a query. With Detail true, it checks the
        /// referring tables in a fixed order, stops at the first hit, sets ValidationMessage for it
        /// and returns true. It returns false only when every check comes back clear.
        /// </summary>
        public Boolean IsTransactionExist(Boolean Detail)
        {
            if (!Detail)
            {
                //Checking whether any child accounts exist for this ID.
                if (this.ID > 0)
                {
                    // A positive ID with no child accounts falls through to the final return
                    // false.
                    if (IsNominalAnalysisExists("NominalAnalysis", "AccHeadId", this.ID))
                    {
                        return true;
                    }
                }
                else
                    return false;
            }
            else
            {
                // Journal rows can refer to an account through either NominalId or AnalysisId, so
                // both columns are checked.
                if (IsNominalAnalysisExists("Journal", "NominalId", this.ID))
                {
                    this.ValidationMessage = "Transactions already exist for this Nominal Analysis Code, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("Journal", "AnalysisId", this.ID))
                {
                    this.ValidationMessage = "Transactions already exist for this Nominal Analysis Code, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("Client", "NominalId", this.ID))
                {
                    this.ValidationMessage = "This Nominal Analysis Code has reference in Clients, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("Job", "NominalId", this.ID))
                {
                    this.ValidationMessage = "This Nominal Analysis Code has reference in Jobs, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("RecurringJournal", "NominalId", this.ID))
                {
                    this.ValidationMessage = "Transactions already exist for this Nominal Analysis Code, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("RecurringJob", "NominalId", this.ID))
                {
                    this.ValidationMessage = "This Nominal Analysis Code has reference in Jobs, cannot delete";
                    return true;
                }
                if (IsNominalAnalysisExists("NominalBudComp", "NominalId", this.ID))
                {
                    this.ValidationMessage = "Transactions already exist for this Nominal Analysis Code, cannot delete";
                    return true;
                }
                // An empty field name selects the Settings query, which compares ID with both
                // FeesLedgerCont and VATCont.
                if (IsNominalAnalysisExists("Settings", "", this.ID))
                {
                    this.ValidationMessage = "This Nominal Analysis Code has reference in Settings, cannot delete";
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IsNominalAnalysisExists Method

        /// <summary>
        /// Returns true when the count is above zero. On a SqlException it also returns true and
        /// sets ErrorMsg, so a failed check blocks the delete as "used". The lookup value always
        /// comes from this.ID.
        /// </summary>
        private bool IsNominalAnalysisExists(string strTableName, string strFieldName, int intID)
        {
            int intCount = 0;
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQL = "";
            // Table and field names are written into the SQL text, since parameters carry only
            // values; the callers pass fixed names. The Settings case instead counts rows where
            // FeesLedgerCont or VATCont equals the ID, so ID 12 matches a row whose VATCont is 12.
            if (strTableName == "Settings" && strFieldName.Trim() == "")
            {
                strSQL = "SELECT COUNT(*) AS CNT from Settings where (FeesLedgerCont=@FeesLedgerCont or VATCont=@VATCont) ";
            }
            else
            {
                strSQL = "SELECT COUNT(ID) AS CNT from " + strTableName + " Where " + strFieldName + " = @ID";
            }
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;
            if (strTableName == "Settings" && strFieldName.Trim() == "")
            {
                sqlComm.Parameters.Add(new SqlParameter("@FeesLedgerCont", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@VATCont", SqlDbType.Int));
                sqlComm.Parameters["@FeesLedgerCont"].Value = this.ID;
                sqlComm.Parameters["@VATCont"].Value = this.ID;
            }
            else
            {
                sqlComm.Parameters.Add(new SqlParameter("@Id", SqlDbType.Int));
                sqlComm.Parameters["@Id"].Value = this.ID;
            }

            try
            {
                sqlComm.Connection.Open();

                SqlDataReader sqlReader = null;
                sqlReader = sqlComm.ExecuteReader();
                if (sqlReader != null)
                {
                    // COUNT returns one row, so the loop runs once and leaves that count in
                    // intCount.
                    while (sqlReader.Read())
                    {
                        intCount = Convert.ToInt32(sqlReader["CNT"].ToString());
                    }
                    sqlReader.Close();
                    sqlComm.Dispose();

                    // Any positive count means the account is in use; zero means no row refers to
                    // it.
                    if (intCount > 0)
                        return true;
                    else
                        return false;
                }
            }
            catch (SqlException error)
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = error.Message;
                sqlComm.Dispose();
                return true;
            }
            finally
            {
                sqlComm.Dispose();
            }
            return true;
        }

        #endregion

        #region GetLevelID
        /// <summary>
        /// Rebuilds LevelID for this account and every account below it. It collects each ID with
        /// its new depth into a table, then writes them all in one transaction. For an account at
        /// level 2 with children A and B, where A has child C, the table holds (this, 2), (A, 3),
        /// (B, 3), (C, 4).
        /// </summary>
        public void UpdateLevel()
        {
            // Seeds the running level. RecursiveUpdateLevelID raises this field for a call's
            // children and lowers it again before it returns.
            iLevelID = LevelID;

            int intRecords;
            
            //Table of account IDs and the level to store for each.
            DataTable SelectedRecords = new DataTable();
            SelectedRecords.Columns.Add("ID", System.Type.GetType("System.Int32"));
            SelectedRecords.Columns.Add("LevelID", System.Type.GetType("System.Int32"));

            SelectedRecords.Rows.Add(new object[] { this.ID, LevelID });
                       
            RecursiveUpdateLevelID(SelectedRecords, this.ID);

            // The account's own row is always present, so the count is at least 1 and the write
            // block always runs.
            intRecords = SelectedRecords.Rows.Count;
            if (intRecords > 0)
            {

                string strSQL = "Update NominalAnalysis set LevelID = @LevelID WHERE ID = @ID ";
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                SqlCommand sqlComm = new SqlCommand();
                sqlComm.CommandText = strSQL;
                sqlComm.Connection = sqlConn;
                SqlTransaction transRelate = null;
                    // The recursive walk leaves the connection open, and it was closed just above,
                    // so this Open succeeds.
                    sqlComm.Connection.Open();
                    
                    transRelate = sqlComm.Connection.BeginTransaction();
                    sqlComm.Transaction = transRelate;

                    //Parameter Declaration

                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@LevelID", SqlDbType.Int));
                    // The same command and parameters are reused for each row with only the values
                    // changed, giving one UPDATE per collected account inside the single
                    // transaction.
                    for (int intCount = 0; intCount < intRecords; intCount++)
                    {
                        sqlComm.Parameters["@ID"].Value = Convert.ToInt32(SelectedRecords.Rows[intCount]["ID"]);
                        sqlComm.Parameters["@LevelID"].Value = Convert.ToInt32(SelectedRecords.Rows[intCount]["LevelID"]);
                        //Execution
                        sqlComm.ExecuteNonQuery();
                    }
                    // Commits all level changes together, so the tree is never left half
                    // renumbered by a failed row.
                    transRelate.Commit();
            }
        }

        //Recursive method comes here. Will be called from update LevelID.
        public void RecursiveUpdateLevelID(DataTable SelectedRecords, int intTempID)
        {
            string strSQL;
            // boolFirst makes iLevelID rise only once per call, and only when this account has at
            // least one child, so siblings share a depth.
            bool boolFirst = true;
            int intMyID = 0;
            // Each recursive call closes and reopens the shared connection, which ends any reader
            // a caller still held open. That is why child IDs are copied out before recursing.
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            // Children are rows whose AccHeadID equals intTempID. The walk relies on these links
            // forming a tree, since an account that was its own ancestor would recurse without
            // end.
            strSQL = "Select ID, LevelID From NominalAnalysis WHERE AccHeadID = @AccHeadID ";

            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSQL;
            sqlComm.Connection = sqlConn;

            sqlComm.Parameters.Add(new SqlParameter("@AccHeadID", SqlDbType.Int));
            sqlComm.Parameters["@AccHeadID"].Value = intTempID;
            sqlComm.Connection.Open();

                SqlDataReader sqlReader = null;
            sqlReader = sqlComm.ExecuteReader();

            // Holds the child IDs so they survive the connection being closed by the recursive
            // calls below.
            DataTable TempRecords = new DataTable();
            TempRecords.Columns.Add("ID", System.Type.GetType("System.Int32"));
            while (sqlReader.Read())
            {
                try
                {
                    // An ID that cannot be converted is recorded as 0.
                    intMyID = Convert.ToInt32(sqlReader["ID"].ToString());
                }
                catch
                {
                    intMyID = 0;
                }

                if (boolFirst)
                {
                    iLevelID++;
                    boolFirst = false;
                }
                // Each child is recorded at the depth one below its parent, the value iLevelID
                // reached on the first row.
                SelectedRecords.Rows.Add(new object[] { intMyID, iLevelID });
                                
                TempRecords.Rows.Add(new object[] { intMyID });
            }
            int intRecords = TempRecords.Rows.Count;

            if (intRecords > 0)
            {
                int intRowId;
                for (int intInnerCount = 0; intInnerCount < intRecords; intInnerCount++)
                {
                    intRowId = Convert.ToInt32(TempRecords.Rows[intInnerCount]["ID"].ToString());
                    // The walk is depth-first: each child's own children are collected before the
                    // next sibling is visited, as in the A, C, B order of the UpdateLevel example.
                    RecursiveUpdateLevelID(SelectedRecords, intRowId);
               }
            }
            // Undoes this call's increment so that the caller's later children are numbered at the
            // caller's child depth. A call that found no children never incremented, so it does
            // not decrement.
            if (!boolFirst)
                iLevelID--;
        }

        #endregion

        #endregion

    }

}
