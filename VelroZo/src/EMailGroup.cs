/*
 * Manages the EMailGroup table, where a group is every row sharing one GroupName and each row
 * pairs that name with a contact name and e-mail address. The caller sets Connection and the text
 * fields, then uses FetchData() to list a group's members as a DataTable or FetchData(int) to load
 * one row into the fields. InsertData adds a row or reuses an identical one, UpdateData and
 * DeleteData() act on the row whose ID is in the ID field, and DeleteData(string) removes a whole
 * group. Failures are caught, their text is kept in ErrorMsg, and the method returns false or the
 * table as filled so far.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public class EMailGroup
    {
        private SqlDataReader objReader = null;
        private SqlConnection objConnection = null;
        private string strSQL="";
        private SqlCommand objCommand = null;
        private SqlTransaction objTransaction = null;
        /// <summary>
        /// Row key, set by FetchData(int) and InsertData and used by UpdateData and DeleteData().
        /// </summary>
        private int intID;
        private string strGroupName;
        private string strContactName;
        private string strContactEMail;
        /// <summary>
        /// Text of the last caught exception; a successful call does not clear it.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// Clears every data field and the error message, which leaves ID at 0 for any UpdateData
        /// or DeleteData() called before ID is set again.
        /// </summary>
        public void InitDatabaseFields()
        {
            intID =0;
            strGroupName="";
            strContactName = "";
            strContactEMail = "";
            strErrMsg = "";
            
        }

        public int ID
        {
            get
            {
                return intID;
            }
            set
            {
                intID=value;
            }
        }

        public string GroupName
        {
            get
            {
                return strGroupName;
            }
            set
            {
                strGroupName = value;
            }
        }

        public string ContactName
        {
            get
            {
                return strContactName;
            }
            set
            {
                strContactName = value;
            }
        }

        public string ContactEMail
        {
            get
            {
                return strContactEMail;
            }
            set
            {
                strContactEMail = value;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
        }

        public EMailGroup()
        {
            this.objTransaction = null;
            this.InitDatabaseFields();
        }

        public SqlConnection Connection
        {
            get
            {
                return objConnection;
            }
            set
            {
                objConnection=value;
            }
        
        }

        /// <summary>
        /// A null value goes out as an empty string, so a null ContactEMail is both matched and
        /// stored as an empty string.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue==null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value="";

            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value=strValue;
            }
        }
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value=intValue;

        }

        /// <summary>
        /// Returns the members of the group named in GroupName, with ID, ContactName and
        /// ContactEMail columns. A null or empty name returns an empty table without touching the
        /// database.
        /// </summary>
        public DataTable FetchData()
        {
            DataTable dtbl = new DataTable();
            if(this.strGroupName==null)
                return dtbl;
            else if (this.strGroupName.Length==0)
                return dtbl;
            else
            {
                strSQL="Select ID, ContactName, ContactEMail From EMailGroup where GroupName = @GroupName"; 

                try
                {
                    SqlDataAdapter myDtAdapter = new SqlDataAdapter();
                    // The connection is closed first because SqlDataAdapter.Fill opens a closed
                    // connection itself and closes it again afterwards, so this method leaves it
                    // closed, unlike the others.
                    if (objConnection.State!=System.Data.ConnectionState.Closed)
                        objConnection.Close();
                    myDtAdapter.SelectCommand = new SqlCommand(strSQL,objConnection);
                    myDtAdapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupName",System.Data.SqlDbType.VarChar));
                    myDtAdapter.SelectCommand.Parameters["@GroupName"].Value=this.strGroupName;

                    myDtAdapter.Fill(dtbl);
                }
                catch(Exception ex)
                {
                    // On failure the table is returned as Fill left it, and ErrorMsg holds the
                    // reason.
                    strErrMsg=ex.ToString();
                }
                return dtbl;
            }
        }

        /// <summary>
        /// Loads the row with the given ID into the fields. ID takes the argument before the query,
        /// so it changes even when no row matches; the other fields then keep their previous values
        /// and the method still returns true.
        /// </summary>
        public bool FetchData(int intRecID)
        {
            intID = intRecID;
            strSQL="Select GroupName, ContactName, ContactEMail "+
                "From EMailGroup where ID = @ID";
            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                objCommand = new SqlCommand(strSQL,objConnection);
                AddIntParameter(objCommand,"@ID",intID);

                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // Values are taken as stored, without trimming, and NULL columns become empty
                    // strings.
                    strGroupName = objReader["GroupName"].ToString();
                    strContactName = objReader["ContactName"].ToString();
                    strContactEMail = objReader["ContactEMail"].ToString();

                }
                objReader.Close();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Makes sure a row with this exact GroupName, ContactName and ContactEMail exists and puts
        /// its ID in the ID field. If such a row is found, its ID is reused and nothing is
        /// inserted. For example, adding the same contact to the same group twice leaves one row,
        /// and both calls end with the same ID.
        /// </summary>
        public bool InsertData()
        {
            try
            {
                // Reset so that the test after the lookup can tell whether a matching row was
                // found.
                intID=0;
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText= "Select ID from EMailGroup Where GroupName = @GroupName and ContactName = @ContactName "+
                    "and ContactEMail = @ContactEMail";
                AddCharParameter(objCommand,"@GroupName",strGroupName);
                AddCharParameter(objCommand,"@ContactName",strContactName);
                AddCharParameter(objCommand,"@ContactEMail", strContactEMail);
                objReader=objCommand.ExecuteReader();
                if (objReader.Read())
                    intID = Convert.ToInt32(objReader["ID"].ToString());
                objReader.Close();

                // Any ID below 1 counts as not found and leads to an insert.
                if (intID<1)
                {

                    // The lookup's parameters are cleared so the insert can add the same three
                    // names afresh.
                    objCommand.Parameters.Clear();
                    // SELECT @@IDENTITY returns the last identity value created in this session,
                    // which is read back below as the new ID.
                    objCommand.CommandText ="INSERT INTO EMailGroup (GroupName, ContactName, ContactEMail) "+
                        "VALUES (@GroupName, @ContactName, @ContactEMail) SELECT @@IDENTITY AS ID";
                    AddCharParameter(objCommand,"@GroupName",strGroupName);
                    AddCharParameter(objCommand,"@ContactName",strContactName);
                    AddCharParameter(objCommand,"@ContactEMail", strContactEMail);
                    objReader=objCommand.ExecuteReader();
                    if (objReader.Read())
                        intID=Convert.ToInt32(objReader["ID"]);
                }

                objCommand.Parameters.Clear();
                objReader.Close();
                // The lookup and the insert share one transaction, which is committed only after
                // both have run.
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                if (objCommand!=null)
                    objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Overwrites the row whose ID is in the ID field with the three text fields. The
        /// affected-row count is not checked, so an ID that matches no row still returns true.
        /// </summary>
        public bool UpdateData()
        {

            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="UPDATE EMailGroup Set GroupName = @GroupName, ContactName = @ContactName, "+
                    "ContactEMail = @ContactEMail Where ID = @ID";
                AddIntParameter(objCommand,"@ID",intID);
                AddCharParameter(objCommand,"@GroupName",strGroupName);
                AddCharParameter(objCommand,"@ContactName",strContactName);
                AddCharParameter(objCommand,"@ContactEMail", strContactEMail);
                
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                // Rollback is attempted only while the transaction is still live.
                // SqlTransaction.Connection is null once a transaction has been committed or
                // rolled back, as with one left from an earlier call.
                if (objTransaction!=null && objTransaction.Connection!=null)
                    objTransaction.Rollback();
                if (objCommand!=null)
                    objCommand.Dispose();
                return false;
            }   
        }

        /// <summary>
        /// Deletes the single row whose ID is in the ID field; the field itself keeps its value.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="DELETE FROM EMailGroup Where ID = @ID";
                AddIntParameter (objCommand,"@ID",intID);
                objCommand.ExecuteNonQuery();

                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                if (objTransaction!=null && objTransaction.Connection!=null)
                    objTransaction.Rollback();
                if (objCommand!=null)
                    objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes every row of the named group, using the argument rather than GroupName, which is
        /// left as it is. A null name becomes an empty string and so deletes the rows whose
        /// GroupName is empty.
        /// </summary>
        public bool DeleteData(string strGrpName)
        {
            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="DELETE FROM EMailGroup Where GroupName = @GroupName";
                AddCharParameter (objCommand,"@GroupName",strGrpName);
                objCommand.ExecuteNonQuery();

                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                if (objTransaction!=null && objTransaction.Connection!=null)
                    objTransaction.Rollback();
                if (objCommand!=null)
                    objCommand.Dispose();
                return false;
            }
        }
    }
}
