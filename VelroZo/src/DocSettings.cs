/*
 * Keeps a set of document-filing settings in memory and moves them to and from the DocSettings
 * table. A caller assigns Connection, then calls FetchData to copy the first row the query returns
 * into the private fields. The caller reads or changes those fields through the properties and
 * writes them back with InsertData or UpdateData. DeleteData empties the table, and RecordCount
 * reports how many rows it holds. Flags are stored in the table as the strings Yes and No and
 * turned into bools on each read and write. Each database method catches its exceptions, keeps the
 * exception text in ErrorMsg and returns false or a default value.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    /// <summary>
    /// One instance mirrors one settings row. Besides the connection and the command objects that
    /// each database method rebuilds, the fields below are the only state the SQL methods read or
    /// write.
    /// </summary>
    public class DocSettings
    {
        /// <summary>
        /// Reader used by RecordCount, FetchData and InsertData; each of them assigns a fresh one
        /// from ExecuteReader before reading.
        /// </summary>
        private SqlDataReader objReader = null;
        /// <summary>
        /// Supplied by the caller through Connection and dereferenced first thing by every database
        /// method. If it is still null, the NullReferenceException is caught like any other error
        /// and its text ends up in ErrorMsg.
        /// </summary>
        private SqlConnection objConnection = null;
        /// <summary>
        /// Holds the last SELECT text; only RecordCount and FetchData set it, while the write
        /// methods put their SQL straight into CommandText.
        /// </summary>
        private string strSQL="";
        /// <summary>
        /// Rebuilt by each database method and disposed at its end; the catch blocks of the write
        /// methods also dispose it when the field is not null.
        /// </summary>
        private SqlCommand objCommand = null;
        /// <summary>
        /// Nulled by the constructor; each write method stores the transaction it begins here,
        /// replacing any left from an earlier call.
        /// </summary>
        private SqlTransaction objTransaction = null;
        /// <summary>
        /// Filled from the ID column by FetchData only; neither the insert nor the update statement
        /// writes it back to the table.
        /// </summary>
        private int intID;
        /// <summary>
        /// Inbox folder path, trimmed when fetched and sent unchanged on write.
        /// </summary>
        private string strInboxDir;
        private string strClientRoot;
        /// <summary>
        /// The client, job, office, department and year settings are plain ints; FetchData turns a
        /// NULL or non-numeric column into 0.
        /// </summary>
        private int intClientID;
        private int intJobID;
        private int intOfficeID;
        private int intDepartmentID;
        private int intYear;
        /// <summary>
        /// The flags from here on map to the column strings Yes and No; on read, any other text,
        /// including NULL, gives false.
        /// </summary>
        private bool boolFolderStructure;
        private bool boolUseClientName;
        private bool boolUseClientFileAs;
        private bool boolClientNameFirst;
        private bool boolUseJobName;
        private bool boolJobNameFirst;
        /// <summary>
        /// Text of the last caught exception. No database method clears it on success, so an old
        /// message can remain after a later successful call.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Declared after the other flags but reset, fetched and written together with
        /// FolderStructure.
        /// </summary>
        private bool boolAddSubjecttoFileName;

        /// <summary>
        /// In a new instance the contact, supplier and external-viewer fields start as null, 0 or
        /// false, and InitDatabaseFields leaves them unchanged.
        /// </summary>
        private string strContactRoot;
        private int intContactID;
        private int intContactOfficeID;
        private int intContactDepartmentID;
        private int intContactYear;
        private bool boolUseContactName;
        private bool boolUseContactFileAs;

        /// <summary>
        /// Read and written through the UseExternalViewer column like the other Yes/No flags.
        /// </summary>
        private bool boolUseExternalViewer;

        /// <summary>
        /// Supplier settings follow the same read and write rules as the contact group above.
        /// </summary>
        private string strSupplierRoot;
        private int intSupplierID;
        private int intSupplierYear;
        private bool boolUseSupplierName;
        private bool boolUseSupplierFileAs;
        /// <summary>
        /// Resets the inbox path, the client settings, FolderStructure, AddSubjecttoFileName and
        /// the error message to empty or false. ID and the contact, supplier and external-viewer
        /// fields keep their current values. Called by the constructor.
        /// </summary>
        public void InitDatabaseFields()
        {
            strInboxDir ="";
            strClientRoot="";
            intClientID=0;
            intJobID=0;
            intOfficeID=0;
            intDepartmentID=0;
            intYear=0;
            boolFolderStructure=false;
            boolAddSubjecttoFileName=false;
            boolUseClientName = false;
            boolUseClientFileAs=false;
            boolClientNameFirst = false;
            boolUseJobName = false;
            boolJobNameFirst = false;
            strErrMsg="";
            
        }

        /// <summary>
        /// Settable by the caller, but InsertData and UpdateData ignore it; only FetchData assigns
        /// it from the table.
        /// </summary>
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

        public string InboxDir
        {
            get
            {
                return strInboxDir;
            }
            set
            {
                strInboxDir = value;
            }
        }

        public string ClientRoot
        {
            get
            {
                return strClientRoot;
            }
            set
            {
                strClientRoot = value;
            }
        }

        public int ClientID
        {
            get
            {
                return intClientID;
            }
            set
            {
                intClientID = value;
            }
        }

        public int JobID
        {
            get
            {
                return intJobID;
            }
            set
            {
                intJobID = value;
            }
        }

        public int OfficeID
        {
            get
            {
                return intOfficeID;
            }
            set
            {
                intOfficeID = value;
            }
        }

        public int DepartmentID
        {
            get
            {
                return intDepartmentID;
            }
            set
            {
                intDepartmentID = value;
            }
        }

        public int Year
        {
            get
            {
                return intYear;
            }
            set
            {
                intYear = value;
            }
        }

        public bool FolderStructure
        {
            get
            {
                return boolFolderStructure;
            }
            set
            {
                boolFolderStructure=value;
            }
        }
        public bool AddSubjecttoFileName
        {
            get
            {
                return boolAddSubjecttoFileName;
            }
            set
            {
                boolAddSubjecttoFileName = value;
            }
        }
        public bool UseClientName
        {
            get
            {
                return boolUseClientName;
            }
            set
            {
                boolUseClientName=value;
            }
        }
        public bool UseClientFileAs
        {
            get
            {
                return boolUseClientFileAs;
            }
            set
            {
                boolUseClientFileAs = value;
            }
        }
        public bool ClientNameFirst
        {
            get
            {
                return boolClientNameFirst;
            }
            set
            {
                boolClientNameFirst = value;
            }
        }

        public bool UseJobName
        {
            get
            {
                return boolUseJobName;
            }
            set
            {
                boolUseJobName = value;
            }
        }

        public bool JobNameFirst
        {
            get
            {
                return boolJobNameFirst;
            }
            set
            {
                boolJobNameFirst = value;
            }
        }

        /// <summary>
        /// Read-only; only InitDatabaseFields and the catch blocks of the database methods write
        /// the field behind it.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
        }

        public string ContactRoot
        {
            get
            {
                return strContactRoot;
            }
            set
            {
                strContactRoot= value;
            }
        }
        public int ContactID
        {
            get
            {
                return intContactID;
            }
            set
            {
                intContactID = value ;
            }
        }
        public int ContactOfficeID
        {
            get
            {
                return intContactOfficeID;
            }
            set
            {
                intContactOfficeID = value;
            }
        }
        public int ContactDepartmentID
        {
            get
            {
                return intContactDepartmentID;
            }
            set
            {
                intContactDepartmentID= value;
            }
        }

        public int ContactYear
        {
            get
            {
                return intContactYear;
            }
            set
            {
                intContactYear = value;
            }
        }
        public bool UseContactName
        {
            get
            {
                return boolUseContactName;
            }
            set
            {
                boolUseContactName = value;
            }
        }

        public bool UseContactFileAs
        {
            get
            {
                return boolUseContactFileAs;
            }
            set
            {
                boolUseContactFileAs = value;
            }
        }

        public bool UseExternalViewer
        {
            get
            {
                return boolUseExternalViewer;
            }
            set
            {
                boolUseExternalViewer = value ;
            }
        }

        public string SupplierRoot
        {
            get
            {
                return strSupplierRoot;
            }
            set
            {
                strSupplierRoot = value;
            }
        }
        public int SupplierID
        {
            get
            {
                return intSupplierID;
            }
            set
            {
                intSupplierID = value;
            }
        }
        public int SupplierYear
        {
            get
            {
                return intSupplierYear;
            }
            set
            {
                intSupplierYear = value;
            }
        }

        public bool UseSupplierName
        {
            get
            {
                return boolUseSupplierName;
            }
            set
            {
                boolUseSupplierName = value;
            }
        }
        public bool UseSupplierFileAs
        {
            get
            {
                return boolUseSupplierFileAs;
            }
            set
            {
                boolUseSupplierFileAs = value;
            }
        }


        /// <summary>
        /// Leaves Connection unset, so it has to be assigned before any database method runs.
        /// </summary>
        public DocSettings()
        {
            this.objTransaction = null;
            this.InitDatabaseFields();
        }

        /// <summary>
        /// Each database method closes this connection if it is open, reopens it, and on success
        /// leaves it open when it returns.
        /// </summary>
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
        /// Adds a VarChar parameter with no declared size, so SqlClient sizes it from the value. A
        /// null value is sent as an empty string rather than DBNull, and any other string is sent
        /// unchanged.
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
        /// <summary>
        /// Adds an Int parameter; 0 is sent as the number 0, never as NULL.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value=intValue;

        }

        /// <summary>
        /// Counts every row of DocSettings. It returns 0 both for an empty table and when the query
        /// fails; only the failure case also writes ErrorMsg.
        /// </summary>
        public int RecordCount()
        {
            int i = 0;
            strSQL = "Select Count(*) as RecordCount FROM DocSettings";
            try
            {
                // Closing first keeps the Open below from throwing on a connection that an earlier
                // call left open.
                if (this.objConnection.State == System.Data.ConnectionState.Open)
                    this.objConnection.Close();
                this.objConnection.Open();
                objCommand = new SqlCommand(strSQL,objConnection);
                objReader = objCommand.ExecuteReader();
                // COUNT(*) without GROUP BY always yields one row, so this branch runs whenever
                // the query succeeds.
                if (objReader.Read())
                {
                    try
                    {
                        // The count goes through ToString and Convert.ToInt32; the inner catch
                        // turns any conversion failure into 0.
                        i = Convert.ToInt32(objReader["RecordCount"].ToString());
                    }
                    catch
                    {
                        i = 0;
                    }

                    objReader.Close();
                }
                objCommand.Dispose();

            }
            catch (Exception ex)
            {
                // A failure leaves i at 0, so the return value alone cannot show that the query
                // failed.
                strErrMsg=ex.ToString();
            }
            return i;
        }
        /// <summary>
        /// Loads the first row of an unfiltered, unordered SELECT into the fields; with several
        /// rows, the server decides which row comes first. It returns true whenever the query runs,
        /// even on an empty table, in which case every field keeps its previous value.
        /// </summary>
        public bool FetchData()
        {
            strSQL="Select ID, InboxDir, ClientRoot, ClientID, JobID, OfficeID, DepartmentID, Year, FolderStructure,"+
                " UseClientName, UseClientFileAs, ClientNameFirst, UseJobName, JobNameFirst, ContactRoot,ContactID,ContactOfficeID,"+
                "ContactDepartmentID,ContactYear,UseContactName,UseContactFileAs,"+
                " SupplierRoot,SupplierID,SupplierYear,UseSupplierName,UseSupplierFileAs,"+
                " UseExternalViewer,AddSubjecttoFileName"+
                " FROM DocSettings ";
            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objCommand = new SqlCommand(strSQL,objConnection);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // Text columns are trimmed, and a NULL column reads as an empty string because
                    // DBNull converts to an empty string.
                    strInboxDir= objReader["InboxDir"].ToString().Trim();
                    strClientRoot=objReader["ClientRoot"].ToString().Trim();
                    // Each numeric column is parsed in its own try, so a NULL (empty text) or
                    // unparsable value sets only that field to 0 without stopping the load. For
                    // example, a NULL Year gives Year 0 while ClientID still loads its number.
                    try
                    {
                        intID=Convert.ToInt32(objReader["ID"].ToString());
                    }
                    catch
                    {
                        intID=0;
                    }
                    try
                    {
                        intClientID = Convert.ToInt32(objReader["ClientID"].ToString());
                    }
                    catch
                    {
                        intClientID=0;
                    }
                    try
                    {
                        this.intJobID = Convert.ToInt32(objReader["JobID"].ToString());
                    }
                    catch
                    {
                        intJobID=0;
                    }
                    try
                    {
                        this.intOfficeID = Convert.ToInt32(objReader["OfficeID"].ToString());
                    }
                    catch
                    {
                        intOfficeID=0;
                    }
                    try
                    {
                        this.intDepartmentID = Convert.ToInt32(objReader["DepartmentID"].ToString());
                    }
                    catch
                    {
                        intDepartmentID=0;
                    }
                    try
                    {
                        this.intYear = Convert.ToInt32(objReader["Year"].ToString());
                    }
                    catch
                    {
                        intYear=0;
                    }
                    try
                    {
                        // Only the exact text Yes after trimming gives true; yes, Y or NULL all
                        // give false. The catch also covers a missing column, because looking up a
                        // column by a name the reader lacks throws.
                        if (objReader["FolderStructure"].ToString().Trim()=="Yes")
                            boolFolderStructure=true;
                        else
                            boolFolderStructure=false;
                    }
                    catch
                    {
                        boolFolderStructure=false;
                    }
                    try
                    {
                        // The same Yes test as the other flags, written on one line.
                        if (objReader["AddSubjecttoFileName"].ToString().Trim() == "Yes") boolAddSubjecttoFileName = true; else boolAddSubjecttoFileName = false;
                    }
                    catch
                    {
                        boolAddSubjecttoFileName = false;
                    }
                    try
                    {
                        if (objReader["UseClientName"].ToString().Trim()=="Yes")
                            boolUseClientName=true;
                        else
                            boolUseClientName=false;
                    }
                    catch
                    {
                        boolUseClientName=false;
                    }
                    try
                    {
                        if (objReader["UseClientFileAs"].ToString().Trim()=="Yes")
                            boolUseClientFileAs=true;
                        else
                            boolUseClientFileAs=false;
                    }
                    catch
                    {
                        boolUseClientFileAs=false;
                    }
                    try
                    {
                        if (objReader["ClientNameFirst"].ToString().Trim()=="Yes")
                            boolClientNameFirst=true;
                        else
                            boolClientNameFirst=false;
                    }
                    catch
                    {
                        boolClientNameFirst=false;
                    }
                    try
                    {
                        if (objReader["UseJobName"].ToString().Trim()=="Yes")
                            boolUseJobName=true;
                        else
                            boolUseJobName=false;
                    }
                    catch
                    {
                        boolUseJobName=false;
                    }
                    try
                    {
                        if (objReader["JobNameFirst"].ToString().Trim()=="Yes")
                            boolJobNameFirst=true;
                        else
                            boolJobNameFirst=false;
                    }
                    catch
                    {
                        boolJobNameFirst=false;
                    }
                    // ContactRoot, like SupplierRoot below, is read outside any inner try. A
                    // missing column here jumps to the outer catch after the earlier fields have
                    // already been overwritten.
                    this.strContactRoot=objReader["ContactRoot"].ToString().Trim();
                    try
                    {
                        intContactID= Convert.ToInt32(objReader["ContactID"].ToString());
                    }
                    catch
                    {
                        intContactID=0;
                    }
                    try
                    {
                        intContactOfficeID  =Convert.ToInt32(objReader["ContactOfficeID"].ToString());
                    }
                    catch
                    {
                        intContactOfficeID=0;
                    }
                    try
                    {
                        intContactDepartmentID = Convert.ToInt32(objReader["ContactDepartmentID"].ToString());
                    }
                    catch
                    {
                        intContactDepartmentID = 0;
                    }
                    try
                    {
                        intContactYear= Convert.ToInt32(objReader["ContactYear"].ToString());
                    }
                    catch
                    {
                        intContactYear=0;
                    }
                    try
                    {
                        if (objReader["UseContactName"].ToString().Trim()=="Yes")
                            boolUseContactName=true;
                        else
                            boolUseContactName=false;

                    }
                    catch
                    {
                        boolUseContactName = false;
                    }
                    try
                    {
                        if (objReader["UseContactFileAs"].ToString().Trim()=="Yes")
                            boolUseContactFileAs=true;
                        else
                            boolUseContactFileAs=false;
                    }
                    catch
                    {
                        boolUseContactFileAs=false;
                    }
                    try
                    {
                        if (objReader["UseExternalViewer"].ToString().Trim()=="Yes")
                            boolUseExternalViewer=true;
                        else
                            boolUseExternalViewer=false;
                    }
                    catch
                    {
                        boolUseExternalViewer=false;
                    }
                    this.strSupplierRoot=objReader["SupplierRoot"].ToString().Trim();
                    try
                    {
                        intSupplierID= Convert.ToInt32(objReader["SupplierID"].ToString());
                    }
                    catch
                    {
                        intSupplierID=0;
                    }
                    try
                    {
                        intSupplierYear  =Convert.ToInt32(objReader["SupplierYear"].ToString());
                    }
                    catch
                    {
                        intSupplierYear=0;
                    }
                    try
                    {
                        if (objReader["UseSupplierName"].ToString().Trim()=="Yes")
                            boolUseSupplierName=true;
                        else
                            boolUseSupplierName=false;

                    }
                    catch
                    {
                        boolUseSupplierName=false;
                    }
                    try
                    {
                        if (objReader["UseSupplierFileAs"].ToString().Trim()=="Yes")
                            boolUseSupplierFileAs=true;
                        else
                            boolUseSupplierFileAs=false;
                    }
                    catch
                    {
                        boolUseSupplierFileAs=false;
                    }
                    objReader.Close();
                }
                objCommand.Dispose();
                // true means the SELECT ran, not that a row was found.
                return true;
            }
            catch(Exception ex)
            {
                // On failure, fields assigned before the error keep their new values and the rest
                // keep their old ones.
                strErrMsg=ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Adds one row built from every field except ID, inside a transaction that is committed
        /// once the insert has run. It does not look for an existing row, so calling it while the
        /// table already holds settings adds a second row, and FetchData may then return either
        /// one.
        /// </summary>
        public bool InsertData()
        {
            try
            {
                objReader = null;
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // The transaction is begun on the freshly opened connection and attached to the
                // command below. SqlClient refuses to run a command on a connection with a pending
                // local transaction unless the command carries that transaction.
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="INSERT INTO DocSettings "+
                    "(InboxDir,ClientRoot,ClientID,JobID,OfficeID,DepartmentID,Year,FolderStructure,"+
                    "UseClientName,UseClientFileAs,ClientNameFirst,UseJobName,JobNameFirst,"+
                    "ContactRoot,ContactID,ContactOfficeID,ContactDepartmentID,ContactYear,UseContactName,UseContactFileAs,"+
                    "SupplierRoot,SupplierID,SupplierYear,UseSupplierName,UseSupplierFileAs,"+
                    " UseExternalViewer,AddSubjecttoFileName ) "+
                    "VALUES (@InboxDir,@ClientRoot,@ClientID,@JobID,@OfficeID,@DepartmentID,@Year,@FolderStructure,@UseClientName,@UseClientFileAs,@ClientNameFirst,@UseJobName,@JobNameFirst,"+
                    "@ContactRoot,@ContactID,@ContactOfficeID,@ContactDepartmentID,@ContactYear,@UseContactName,@UseContactFileAs,"+
                    "@SupplierRoot,@SupplierID,@SupplierYear,@UseSupplierName,@UseSupplierFileAs,"+
                    " @UseExternalViewer,@AddSubjecttoFileName ) ";
                // Parameters are bound by name, so the order they are added in need not match the
                // column list; AddSubjecttoFileName is added early but fills the last placeholder.
                AddCharParameter (objCommand,"@InboxDir",strInboxDir);
                AddCharParameter (objCommand,"@ClientRoot",strClientRoot);
                AddIntParameter (objCommand,"@ClientID",intClientID);
                AddIntParameter (objCommand,"@JobID",intJobID);
                AddIntParameter (objCommand,"@OfficeID",intOfficeID);
                AddIntParameter (objCommand,"@DepartmentID",intDepartmentID);
                AddIntParameter (objCommand,"@Year",intYear);
                // Each bool goes out as the text Yes or No, the same strings FetchData tests for.
                if (boolFolderStructure)
                    AddCharParameter (objCommand,"@FolderStructure","Yes");
                else
                    AddCharParameter (objCommand,"@FolderStructure","No");
                if (this.boolAddSubjecttoFileName)
                    AddCharParameter(objCommand, "@AddSubjecttoFileName", "Yes");
                else
                    AddCharParameter(objCommand, "@AddSubjecttoFileName", "No");


                if (boolUseClientName)
                    AddCharParameter (objCommand,"@UseClientName","Yes");
                else
                    AddCharParameter (objCommand,"@UseClientName","No");
                if (boolUseClientFileAs)
                    AddCharParameter (objCommand,"@UseClientFileAs","Yes");
                else
                    AddCharParameter (objCommand,"@UseClientFileAs","No");
                if (boolClientNameFirst)
                    AddCharParameter (objCommand,"@ClientNameFirst","Yes");
                else
                    AddCharParameter (objCommand,"@ClientNameFirst", "No");
                if (boolUseJobName)
                    AddCharParameter (objCommand,"@UseJobName","Yes");
                else
                    AddCharParameter (objCommand,"@UseJobName","No");
                if (boolJobNameFirst)
                    AddCharParameter (objCommand,"@JobNameFirst","Yes");
                else
                    AddCharParameter (objCommand,"@JobNameFirst","No");
                // A null ContactRoot or SupplierRoot, as in a new instance that was never fetched,
                // is written as an empty string by AddCharParameter.
                AddCharParameter(objCommand,"@ContactRoot", strContactRoot);
                AddIntParameter (objCommand,"@ContactID",intContactID);
                AddIntParameter (objCommand,"@ContactOfficeID",intContactOfficeID);
                AddIntParameter (objCommand,"@ContactDepartmentID",intContactDepartmentID);
                AddIntParameter (objCommand,"@ContactYear",intContactYear);
                if (this.boolUseContactName)
                    AddCharParameter(objCommand,"@UseContactName","Yes");
                else
                    AddCharParameter(objCommand,"@UseContactName","No");
                if (boolUseContactFileAs)
                    AddCharParameter(objCommand,"@UseContactFileAs","Yes");
                else
                    AddCharParameter(objCommand,"@UseContactFileAs","No");
            
                AddCharParameter(objCommand,"@SupplierRoot", strSupplierRoot);
                AddIntParameter (objCommand,"@SupplierID",intSupplierID);
                AddIntParameter (objCommand,"@SupplierYear",intSupplierYear);
                if (this.boolUseSupplierName)
                    AddCharParameter(objCommand,"@UseSupplierName","Yes");
                else
                    AddCharParameter(objCommand,"@UseSupplierName","No");
                if (boolUseSupplierFileAs)
                    AddCharParameter(objCommand,"@UseSupplierFileAs","Yes");
                else
                    AddCharParameter(objCommand,"@UseSupplierFileAs","No");
                    
                if (boolUseExternalViewer)
                    AddCharParameter(objCommand,"@UseExternalViewer","Yes");
                else
                    AddCharParameter(objCommand,"@UseExternalViewer","No");

                // The insert runs through ExecuteReader, and the reader is closed before Commit
                // because the transaction cannot commit while a reader is still open on the
                // connection.
                objReader=objCommand.ExecuteReader();
                objReader.Close();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                // The exception text goes to ErrorMsg, and the command is disposed only when the
                // field holds one.
                strErrMsg=ex.ToString();
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Writes every field except ID into DocSettings. The UPDATE has no WHERE clause, so every
        /// row gets the same values. On an empty table it changes nothing yet still returns true,
        /// because the affected-row count is not checked.
        /// </summary>
        public bool UpdateData()
        {

            try
            {
                // The same close-then-open step as the other methods, so the transaction below
                // starts on a freshly opened connection.
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="UPDATE DocSettings Set InboxDir = @InboxDir, ClientRoot = @ClientRoot, "+
                    "ClientID = @ClientID, JobID = @JobID, OfficeID = @OfficeID, DepartmentID = @DepartmentID, Year = @Year, "+
                    "FolderStructure = @FolderStructure, UseClientName = @UseClientName, UseClientFileAs = @UseClientFileAs,"+
                    " ClientNameFirst = @ClientNameFirst, UseJobName = @UseJobName, JobNameFirst = @JobNameFirst,"+
                    " ContactRoot=@ContactRoot,ContactID=@ContactID,ContactOfficeID=@ContactOfficeID,ContactDepartmentID=@ContactDepartmentID,"+
                    " ContactYear=@ContactYear,UseContactName=@UseContactName,UseContactFileAs=@UseContactFileAs,"+
                    "SupplierRoot=@SupplierRoot, SupplierID=@SupplierID,SupplierYear=@SupplierYear,UseSupplierName=@UseSupplierName,UseSupplierFileAs=@UseSupplierFileAs,"+
                    " UseExternalViewer=@UseExternalViewer,AddSubjecttoFileName=@AddSubjecttoFileName ";

                AddCharParameter (objCommand,"@InboxDir",strInboxDir);
                AddCharParameter (objCommand,"@ClientRoot",strClientRoot);
                AddIntParameter (objCommand,"@ClientID",intClientID);
                AddIntParameter (objCommand,"@JobID",intJobID);
                AddIntParameter (objCommand,"@OfficeID",intOfficeID);
                AddIntParameter (objCommand,"@DepartmentID",intDepartmentID);
                AddIntParameter (objCommand,"@Year",intYear);
                if (boolFolderStructure)
                    AddCharParameter (objCommand,"@FolderStructure","Yes");
                else
                    AddCharParameter (objCommand,"@FolderStructure","No");
                if (boolAddSubjecttoFileName)
                    AddCharParameter(objCommand, "@AddSubjecttoFileName", "Yes");
                else
                    AddCharParameter(objCommand, "@AddSubjecttoFileName", "No");

                if (boolUseClientName)
                    AddCharParameter (objCommand,"@UseClientName","Yes");
                else
                    AddCharParameter (objCommand,"@UseClientName","No");
                if (boolUseClientFileAs)
                    AddCharParameter (objCommand,"@UseClientFileAs","Yes");
                else
                    AddCharParameter (objCommand,"@UseClientFileAs","No");
                if (boolClientNameFirst)
                    AddCharParameter (objCommand,"@ClientNameFirst","Yes");
                else
                    AddCharParameter (objCommand,"@ClientNameFirst","No");
                if (boolUseJobName)
                    AddCharParameter (objCommand,"@UseJobName","Yes");
                else
                    AddCharParameter (objCommand,"@UseJobName","No");
                if (boolJobNameFirst)
                    AddCharParameter (objCommand,"@JobNameFirst","Yes");
                else
                    AddCharParameter (objCommand,"@JobNameFirst","No");
                AddCharParameter(objCommand,"@ContactRoot", strContactRoot);
                AddIntParameter (objCommand,"@ContactID",intContactID);
                AddIntParameter (objCommand,"@ContactOfficeID",intContactOfficeID);
                AddIntParameter (objCommand,"@ContactDepartmentID",intContactDepartmentID);
                AddIntParameter (objCommand,"@ContactYear",intContactYear);
                if (this.boolUseContactName)
                    AddCharParameter(objCommand,"@UseContactName","Yes");
                else
                    AddCharParameter(objCommand,"@UseContactName","No");
                if (boolUseContactFileAs)
                    AddCharParameter(objCommand,"@UseContactFileAs","Yes");
                else
                    AddCharParameter(objCommand,"@UseContactFileAs","No");
            
                AddCharParameter(objCommand,"@SupplierRoot", strSupplierRoot);
                AddIntParameter (objCommand,"@SupplierID",intSupplierID);
                AddIntParameter (objCommand,"@SupplierYear",intSupplierYear);
                if (this.boolUseSupplierName)
                    AddCharParameter(objCommand,"@UseSupplierName","Yes");
                else
                    AddCharParameter(objCommand,"@UseSupplierName","No");
                if (boolUseSupplierFileAs)
                    AddCharParameter(objCommand,"@UseSupplierFileAs","Yes");
                else
                    AddCharParameter(objCommand,"@UseSupplierFileAs","No");
                if (boolUseExternalViewer)
                    AddCharParameter(objCommand,"@UseExternalViewer","Yes");
                else
                    AddCharParameter(objCommand,"@UseExternalViewer","No");

                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                // The rollback has its own try with an empty catch, so a failure there does not
                // replace the original error or escape the method. Such a failure happens when the
                // transaction field is null or holds one already finished by an earlier call.
                try
                {
                    objTransaction.Rollback();
                }
                catch
                {
                }
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Removes every row of DocSettings in one transaction. Afterwards RecordCount gives 0, and
        /// FetchData loads nothing and leaves the fields unchanged.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (objConnection.State==System.Data.ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();
                // Each call begins its own transaction and stores it in objTransaction, so the
                // rollback in the catch below targets this call's transaction once it has been
                // begun.
                objTransaction=objConnection.BeginTransaction();
                objCommand= new SqlCommand();
                objCommand.Transaction=objTransaction;
                objCommand.Connection=objConnection;
                objCommand.CommandText ="DELETE FROM DocSettings ";

                objCommand.ExecuteNonQuery();

                objCommand.Parameters.Clear();
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch(Exception ex)
            {
                strErrMsg=ex.ToString();
                try
                {
                    objTransaction.Rollback();
                }
                catch
                {
                }
                if (objCommand != null)
                    objCommand.Dispose();
                return false;
            }
        }

    }
}
