/*
 * Stores and loads rows of a deadline-type table through ADO.NET, with one row's columns held as
 * properties on a WorkflowType instance. A caller assigns Connection, TableName and the column
 * properties, then calls InsertData, UpdateData, DeleteData or FetchData. Each write opens sqlConn
 * if needed, runs in its own SqlTransaction, commits and closes the connection; a failure puts its
 * message in ErrorMsg and returns false. InsertData turns an entity-type group code into a
 * comma-wrapped list of EntityType IDs through a second connection before storing it.
 * InsertDeaultDeadlineDate fills the records array with a fixed per-country set of
 * RecordDefineDeadLine entries and feeds each one through the same properties into InsertData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;

namespace VelroZo
{
    /// <summary>
    /// An instance keeps its state between calls: property values, ID, sqlTran and objSQlComm all
    /// persist, so values from one operation carry into the next unless they are overwritten.
    /// Connection must be assigned before any database method, because every one of them
    /// dereferences sqlConn first.
    /// </summary>
    public class WorkflowType
    {
        /// <summary>
        /// Number of default deadline records, summed per country in InsertDeaultDeadlineDate. It
        /// sizes records and bounds the insert loop, so it must equal the number of entries
        /// SetDefaultDeadLineData writes for the same country name.
        /// </summary>
        private int intRecCnt = 0;
        private string strTableName;
        private string strDescription;
        private string strOldDescription;    //To Identify the Record to be Updated, Not the new description.        
        private string strShortDescription;
        private string strType;
        private string strTypeOfDate;
        private string strFixed_DD_MM;
        private int intVar_No;
        private string strVar_DD_MM_WK;
        private string strVar_Before_After;
        private string strRec_First_DD_MM;
        private string strRec_Frequency;
        private string strVar_DateStatus;
        /// <summary>
        /// Starts as the default DateTime, whose Year is 1. InsertData and UpdateData treat a Year
        /// of 1 as no date and store NULL for it.
        /// </summary>
        private DateTime dtRec_DD_MM;
        private string strNoDeadline;
        /// <summary>
        /// Holds one of three forms: a group code such as "All" or "TRUST", a comma-wrapped ID list
        /// such as ",3,5,", or a bare ",". InsertData looks at the value to decide which form it
        /// has before writing it.
        /// </summary>
        private string strEntityTypes;
        private int intCountryID;
        private string strFieldType;
        private string strGenerate;
        private int intUserID;
        private int intStaffID;        
        private double dblDuration;
        private string strDeadlineDetail;

        /// <summary>
        /// Reader shared by OldGetEntityTypesID and GetEntityTypesID. Each of them closes it before
        /// returning on the success path.
        /// </summary>
        private SqlDataReader oReader;
        /// <summary>
        /// Supplied by the caller through the write-only Connection property. The write and fetch
        /// methods close it on both success and failure, so a caller that passed an open connection
        /// finds it closed afterwards.
        /// </summary>
        private SqlConnection sqlConn = null;
        private string strSQL;
        private SqlCommand sqlComm;

        /// <summary>
        /// Filled by SetDefaultDeadLineData in the order United Kingdom, Ireland, South Africa. The
        /// field is public, so the last generated set stays readable after InsertDeaultDeadlineDate
        /// returns.
        /// </summary>
        public RecordDefineDeadLine[] records;
        
        /// <summary>
        /// Convert.ToDateTime on null yields DateTime.MinValue, so the practice-year start reads as
        /// 1 January until PracticeYearStart finds a row.
        /// </summary>
        private DateTime DtPracYearStart = Convert.ToDateTime(null);
        private DateTime DtPracYearEnd = Convert.ToDateTime(null);
        private string strPracYearEnd;
        private string strPracYearStart;
        private string strDate; 
        private string strMonth; 
        private int intDepartmentID; 
        private string strApplicable; 
        private int intID;
        private string strErrMsg;
        /// <summary>
        /// Rebuilt by each database method and left on the instance afterwards. It is disposed on
        /// both the success path and the catch path.
        /// </summary>
        private SqlCommand objSQlComm = null;
        /// <summary>
        /// Kept as a field across calls. After Commit or Rollback its Connection property is null.
        /// The catch blocks test that property, so a transaction already completed by an earlier
        /// call is never rolled back again.
        /// </summary>
        private SqlTransaction sqlTran;

        /// <summary>
        /// Every string property starts as an empty string rather than null, so a row inserted
        /// without setting a property stores '' in that column. Numeric IDs start at 0, and sqlConn
        /// starts at null until Connection is assigned.
        /// </summary>
        public WorkflowType()
        {
            strTableName = "";
            strDescription = "";
            strOldDescription = "";
            strShortDescription = "";
            strType = "";
            strTypeOfDate = "";
            strFixed_DD_MM = "";
            dtRec_DD_MM = new DateTime();
            strVar_DD_MM_WK = "";
            strVar_Before_After = "";
            strRec_First_DD_MM = "";
            strRec_Frequency = "";
            strVar_DateStatus = "";
            intVar_No = 0;
            strNoDeadline = "";
            strEntityTypes = "";
            intCountryID = 0;
            strFieldType = "";
            strGenerate = "";            
            strDeadlineDetail = "";
            intDepartmentID = 0;
            strApplicable = "";
            sqlConn = null;
            objSQlComm = null;
            strErrMsg = "";
        }

        /// <summary>
        /// Returns true unconditionally, so the guard at the start of DeleteData, InsertData and
        /// UpdateData never stops a write.
        /// </summary>
        private bool ValidateData()
        {
            return true;
        }
      
        /// <summary>
        /// Deletes the row whose id equals ID, always from the table named WorkflowType rather than
        /// TableName, inside its own transaction. Returns true after the commit. On SqlException it
        /// stores the message in ErrorMsg, rolls back and returns false. Other exception types pass
        /// out to the caller, for example the NullReferenceException raised when Connection was
        /// never set.
        /// </summary>
        public bool DeleteData()
        {
            if (!ValidateData()) return false;
            //Transaction Control
            try
            { 
                //Opening DBConnection..
                if (sqlConn.State == System.Data.ConnectionState.Closed)
                {
                    // Open is called only on a closed connection, because SqlConnection.Open
                    // throws when the connection is already open. BeginTransaction below needs the
                    // connection to be open.
                    sqlConn.Open();
                }
                //Create Transaction Object.Generate a transaction every time, because it gets disposed at the end of each transaction.
                sqlTran = sqlConn.BeginTransaction();
                //Create Command Object
                objSQlComm = new SqlCommand();
                // The command needs the transaction as well as the connection. ADO.NET refuses to
                // run a command on a connection with a pending local transaction unless the
                // command's Transaction is set to that transaction.
                objSQlComm.Connection = sqlConn;
                //Assign Transaction to Command Object(Important otherwise transaction properties cannot be assigned)
                objSQlComm.Transaction = sqlTran;
                //Create CommandText
                string strcmd = "Delete from WorkflowType where id=@id";

                objSQlComm.CommandText = strcmd;
                // A typed Int parameter keeps ID out of the SQL text. With ID still at its default
                // of 0, the statement simply targets id 0.
                objSQlComm.Parameters.Add(new SqlParameter("@id", System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@id"].Value = ID;

                // The affected-row count is discarded, so deleting an id that matches no row still
                // commits and returns true.
                objSQlComm.ExecuteNonQuery();
                
                sqlTran.Commit();

                // The connection is closed before the command is disposed. The committed
                // transaction stays in sqlTran with a null Connection, which is what the
                // catch-block check relies on in later calls.
                sqlConn.Close();
                objSQlComm.Dispose();
                return (true);

            } // End Of Try

            //Catch Database Exception..
            catch (SqlException ex)
            {
                // Only SqlException is caught here. The message is kept in ErrorMsg for the
                // caller, which sees only the false return value.
                ErrorMsg = ex.Message.ToString();
                //Transaction Control..
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return (false);

            }//End Of Catch
            finally
            {
            }// End Of Finally.
        } 
      
        public bool InsertData()
        {
            if (!ValidateData()) return false;
            string strcmd;
            SqlDataReader reader = null;
            //Transaction Control
            try
            {
                //Opening DBConnection..
                if (sqlConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                //Create Transaction Object.Generate a transaction every time, because it gets disposed at the end of each transaction.
                sqlTran = sqlConn.BeginTransaction();
                //Create Command Object
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                //Assign Transaction to Command Object(Important otherwise transaction properties cannot be assigned)
                objSQlComm.Transaction = sqlTran;

                // TableName is concatenated into the statement text, so it must hold a valid table
                // name. All twenty column values go through named parameters.
                strcmd = "INSERT INTO " + strTableName + " (Type,Description,ShortDescription, TypeOfDate, Fixed_DD_MM, Var_No, Var_DD_MM_WK, Var_Before_After, Rec_First_DD_MM, Rec_Frequency,  Var_DateStatus, Rec_DD_MM, NoDeadline,FieldType,CountryID,EntityTypes,GenerateOnce,DeadlineDetail,DepID,Applicable ) ";
                strcmd += "VALUES (@Type,@Description,@ShortDescription, @TypeOfDate, @Fixed_DD_MM, @Var_No, @Var_DD_MM_WK, @Var_Before_After, @Rec_First_DD_MM, @Rec_Frequency,  @Var_DateStatus, @Rec_DD_MM, @NoDeadline,@FieldType,@CountryID,@EntityTypes,@GenerateOnce,@DeadlineDetail,@DepID,@Applicable)";
                // Appended to the same batch so the identity comes from this insert on this
                // connection. The identity arrives as a result set, which is why the batch runs
                // through ExecuteReader instead of ExecuteNonQuery.
                strcmd += " SELECT @@IDENTITY AS ID";

                objSQlComm.CommandText = strcmd;
                // Values are assigned by parameter name further down, so the order of these Add
                // calls does not matter. Each name must still match a placeholder in the VALUES
                // list.
                objSQlComm.Parameters.Add(new SqlParameter("@Type", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ShortDescription", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TypeOfDate", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Fixed_DD_MM", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_No", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_DD_MM_WK", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_Before_After", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_First_DD_MM", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_Frequency", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_DateStatus", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_DD_MM", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NoDeadline", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FieldType", System.Data.SqlDbType.VarChar)); 
                objSQlComm.Parameters.Add(new SqlParameter("@CountryID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@EntityTypes", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@GenerateOnce", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DeadlineDetail", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DepID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Applicable", System.Data.SqlDbType.VarChar));
                
                objSQlComm.Parameters["@Type"].Value = Type;
                objSQlComm.Parameters["@Description"].Value = Description;
                objSQlComm.Parameters["@ShortDescription"].Value = ShortDescription;
                objSQlComm.Parameters["@TypeOfDate"].Value = TypeOfDate;                
                objSQlComm.Parameters["@Fixed_DD_MM"].Value = Fixed_DD_MM;
                objSQlComm.Parameters["@Var_No"].Value = Var_No;
                objSQlComm.Parameters["@Var_DD_MM_WK"].Value = Var_DD_MM_WK;
                objSQlComm.Parameters["@Var_Before_After"].Value = Var_Before_After;
                objSQlComm.Parameters["@Rec_First_DD_MM"].Value = Rec_First_DD_MM;
                objSQlComm.Parameters["@Rec_Frequency"].Value = Rec_Frequency;                                
                objSQlComm.Parameters["@Var_DateStatus"].Value = Var_DateStatus;
                // The default DateTime has Year 1, so an unset Rec_DD_MM is sent as DBNull. For
                // example, new DateTime() stores NULL, while 31/03 of any real year is sent as a
                // date.
                objSQlComm.Parameters["@Rec_DD_MM"].Value = (Rec_DD_MM.Year>1?Rec_DD_MM:System.Convert.DBNull); 
                objSQlComm.Parameters["@NoDeadline"].Value = NoDeadline;
                objSQlComm.Parameters["@FieldType"].Value = FieldType;
                objSQlComm.Parameters["@CountryID"].Value = CountryID;
                // A bare "," is stored unchanged. Any other value, whether a group code like
                // "Companies" or a wrapped list like ",3,5,", is replaced by the ID list
                // GetEntityTypesID builds, such as ",1,2,". GetEntityTypesID runs on its own
                // connection while this transaction stays open.
                if (EntityTypes == ",") objSQlComm.Parameters["@EntityTypes"].Value = ",";
                else objSQlComm.Parameters["@EntityTypes"].Value = GetEntityTypesID(EntityTypes);
                objSQlComm.Parameters["@GenerateOnce"].Value = GenerateOnce;
                objSQlComm.Parameters["@DeadlineDetail"].Value = DeadlineDetail;
                objSQlComm.Parameters["@DepID"].Value = DepartmentID;
                objSQlComm.Parameters["@Applicable"].Value = Applicable;

                
                // The result set holds a single row with column ID, produced by the SELECT
                // @@IDENTITY part of the batch.
                reader = objSQlComm.ExecuteReader();
                if (reader.Read())
                {
                    // SetIntegerValue returns 0 instead of throwing if the identity cannot be
                    // converted, so ID becomes 0 in that case. When Read finds no row, ID keeps
                    // its previous value.
                    intID = SetIntegerValue(reader["ID"]);
                }
                // The reader must be closed before Commit, because ADO.NET allows no other work on
                // the connection, Commit included, while a data reader is open on it.
                reader.Close();

                // Committing only after the identity has been read means a failure while reading
                // also rolls back the inserted row.
                sqlTran.Commit();               
                                
                sqlConn.Close();
                objSQlComm.Dispose();
                return (true);

            } // End Of Try

            //Catch Database Exception..
            catch (Exception ex)
            {
                // This catch takes every Exception, unlike the SqlException-only catches in
                // DeleteData and UpdateData. An ArgumentOutOfRangeException from the entity-type
                // handling therefore also rolls back and returns false here.
                ErrorMsg = ex.Message.ToString();
                //Transaction Control..
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return (false);

            }//End Of Catch
            finally
            {
            }// End Of Finally.
        }
        
        //Geting the IDs for Entity Types.
        private string OldGetEntityTypesID(string strEntityType)
        {
            // Builds the same ",id,id," form as GetEntityTypesID, starting from ",", but with its
            // own set of group codes: MI, CFNPPPSS, CFPPPSSN, TRUST, NFSN and CFPPPSSNS, plus the
            // shared ones, some with different description lists. InsertData calls
            // GetEntityTypesID, not this method.
            string strEntityTypes = ",";
            // A separate connection built from sqlConn's connection string, so this query runs
            // apart from whatever is pending on sqlConn.
            SqlConnection dBConnection = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand dBCommand = new SqlCommand();

            try
            {
                if (dBConnection.State == System.Data.ConnectionState.Open) dBConnection.Close();
                dBConnection.Open();
                dBCommand.Connection = dBConnection;
                // Each known group code selects EntityType IDs by comparing the Description column
                // against a fixed list of literals. Every character of a description must match
                // under the database collation, or that type is left out.
                if(strEntityType =="All")
                {
                    dBCommand.CommandText = "select ID from EntityType ";
                }
                else if(strEntityType =="Companies") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Company Limited By Shares','Company Limited By Guarantee') ";
                }
                else if(strEntityType =="CCL") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Company Limited By Shares','Company Limited By Guarantee','Limited Liability Partnership') "; 
                }
                else if(strEntityType =="AEI") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description not in " +
                    "('Individual') ";  
                }
                else if(strEntityType =="SPLI") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Partnership','Limited Liability Partnership','Individual') ";
                }
                else if(strEntityType =="SPI") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Partnership','Individual') ";
                }
                else if(strEntityType =="I") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Individual') ";
                }
                else if(strEntityType =="STP") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Trust','Partnership') ";    
                }
                else if (strEntityType == "MI")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Military Institution') ";
                }
                else if (strEntityType == "CFNPPPSS")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Non-Profit Company (NPC)','NPC-Association not for Gain'," +
                    "'Personal Liability Company','Private Company','Public Company','South African Branch of Foreign Incorporated'," +
                    "'State-Owned Company') ";
                }
                else if (strEntityType == "CFPPPSSN") // replacing NPC with NPO
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Non-Profit Organisation (NPO)','NPC-Association not for Gain'," +
                    "'Personal Liability Company','Private Company','Public Company','South African Branch of Foreign Incorporated'," +
                    "'State-Owned Company') ";
                }
                else if (strEntityType == "TRUST")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Trust','Trust – Foundation','Trust - Inter vivos','Trust – Other','Trust – Testamentary') ";
                }
                else if (strEntityType == "NFSN")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Non-Profit Organisation (NPO)','Foreign Incorporated Company','State-Owned Company','Non-Profit Company (NPC)') ";
                }
                else if (strEntityType == "CFPPPSSNS")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Personal Liability Company','Private Company','Public Company'," +
                    "'South African Branch of Foreign Incorporated Company','State-Owned Company','Non-Profit Organisation (NPO)','Sole Proprietor') ";
                }

                else
                {
                    // Any other value is read as a list wrapped in commas: ",3,5," loses its first
                    // and last characters and becomes "3,5". A value shorter than two characters
                    // makes Remove throw ArgumentOutOfRangeException, which the SqlException catch
                    // below does not handle.
                    strEntityType = strEntityType.Remove(0, 1); //remove the first 1 charcter ','.
                    strEntityType = strEntityType.Remove(strEntityType.Length - 1, 1);
                    // SafeIdList drops every non-numeric item before the list is pasted into the
                    // IN clause.
                    dBCommand.CommandText = "select ID from EntityType where ID in(" + SafeIdList(strEntityType) + ")";

                }
                oReader = dBCommand.ExecuteReader();
                while (oReader.Read())
                {
                    // Each ID returned is appended, followed by a comma, to the starting ",", so
                    // IDs 3 and 5 give ",3,5,". With no rows the result stays ",".
                    strEntityTypes = strEntityTypes + oReader["ID"].ToString() + ",";

                }
                oReader.Close();
                dBConnection.Close();
                dBCommand.Dispose();
            }// End Of Try

            //Catch Database Exception..
            catch (SqlException ex)
            {
                // On a database error, the list built so far is still returned below and ErrorMsg
                // holds the message.
                ErrorMsg = ex.Message.ToString();
                dBConnection.Close();
                dBCommand.Dispose();

            }//End Of Catch

            finally
            {
            }// End Of Finally.
            return strEntityTypes;
        }

        /// <summary>
        /// Turns an entity-type selection into a string of EntityType IDs of the form ",id,id,".
        /// Named group codes map to fixed Description lists. Any other value is treated as a
        /// comma-wrapped ID list and re-queried, so only IDs that exist in EntityType survive.
        /// InsertData calls this and stores the result in the EntityTypes column.
        /// </summary>
        private string GetEntityTypesID(string strEntityType)
        {
            string strEntityTypes = ",";
            // Built from sqlConn's connection string. A command on sqlConn itself would have to
            // join the transaction InsertData holds open there, so this lookup runs outside that
            // transaction.
            SqlConnection dBConnection = new SqlConnection(sqlConn.ConnectionString);
            SqlCommand dBCommand = new SqlCommand();

            try
            {
                if (dBConnection.State == System.Data.ConnectionState.Open) dBConnection.Close();
                dBConnection.Open();
                dBCommand.Connection = dBConnection;
                // "All" has no WHERE clause, so the ID of every EntityType row is returned.
                if(strEntityType =="All")
                {
                    dBCommand.CommandText = "select ID from EntityType ";
                }
                else if(strEntityType =="Companies") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Company Limited By Shares','Company Limited By Guarantee') ";
                }
                else if(strEntityType =="CCL") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Company Limited By Shares','Company Limited By Guarantee','Limited Liability Partnership') "; 
                }
                else if(strEntityType =="AEI") 
                {
                    // "AEI" uses NOT IN, so it returns every type except 'Individual', including
                    // any type added to the table later.
                    dBCommand.CommandText = "select ID from EntityType where Description not in " +
                    "('Individual') ";  
                }
                else if(strEntityType =="SPLI") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Partnership','Limited Liability Partnership','Individual') ";
                }
                else if(strEntityType =="SPI") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Partnership','Individual') ";
                }
                else if(strEntityType =="I") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Individual') ";
                }
                else if(strEntityType =="STP") 
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Sole Trader','Trust','Partnership') ";    
                }
                else if (strEntityType == "CFNPPPS")
                {
                    // These two branches also select Description, but the loop below reads only
                    // the ID column, so the extra column does not change the result.
                    dBCommand.CommandText = "select ID,Description from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Non-Profit Company (NPC)','NPC-Association not for Gain'," +
                    "'Personal Liability Company','Private Company','Public Company','SA Branch of Foreign Inco Com'," +
                    "'State-Owned Company') ";
                }
                else if (strEntityType == "CFPPPSSN")
                {
                    dBCommand.CommandText = "select ID,Description from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Non-Profit Organisation (NPO)'," +
                    "'Personal Liability Company','Private Company','Public Company','SA Branch of Foreign Inco Com'," +
                    "'State-Owned Company') ";
                }
                else if (strEntityType == "TRUST")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Trust','Trust - Foundation','Trust - Inter vivos','Trust – Other','Trust - Testamentary') ";
                }
                else if (strEntityType == "NFSNV")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Non-Profit Organisation (NPO)','Foreign Incorporated Company','State-Owned Company','Non-Profit Company (NPC)'," +
                    "'NPC-Association not for Gain','Voluntary Association') ";
                }
                else if (strEntityType == "CPISSPP")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Close Corporation','Private Company','Individual','Sole Proprietor','Sole Trader','Partnership','Personal Liability Company') ";
                }
                else if (strEntityType == "ISS")
                {
                    // Selects every column. The loop still reads only ID, so the result has the
                    // same form as in the other branches.
                    dBCommand.CommandText = "select * from EntityType where Description in " +
                    "('Individual','Sole Proprietor','Sole Trader') ";
                }
                else if (strEntityType == "CFINPSTV")
                {
                    dBCommand.CommandText = "select ID from EntityType where Description in " +
                    "('Close Corporation','Foreign Incorporated Company','Individual','Non-Profit Company (NPC)','NPC-Association not for Gain'," +
                     "'Non-Profit Organisation (NPO)','Personal Liability Company','Private Company','Public Company'," +
                     "'Sole Proprietor','South African Branch of Foreign Incorporated','State-Owned Company'," +
                     "'Trust','Trust – Foundation','Trust - Inter vivos','Trust – Other','Trust – Testamentary','Voluntary Association') ";
                }
                else
                {
                    // The fallback strips the wrapping commas, so ",7,12," becomes "7,12". The
                    // value must be at least two characters long or Remove throws. That exception
                    // is not a SqlException, so it travels to InsertData's general catch, which
                    // rolls the insert back.
                    strEntityType = strEntityType.Remove(0, 1); //remove the first 1 charcter ','.
                    strEntityType = strEntityType.Remove(strEntityType.Length - 1, 1);
                    // If SafeIdList leaves nothing, the statement ends in "in()", which SQL Server
                    // rejects. The SqlException is caught below, and "," is returned.
                    dBCommand.CommandText = "select ID from EntityType where ID in(" + SafeIdList(strEntityType) + ")";
                }
                // The reader goes into the shared oReader field and is closed again before this
                // method returns successfully.
                oReader = dBCommand.ExecuteReader();
                while (oReader.Read())
                {
                    // Appends each ID with a trailing comma: rows 4 and 9 turn "," into ",4,9,".
                    strEntityTypes = strEntityTypes + oReader["ID"].ToString() + ",";
                }
                oReader.Close();
                dBConnection.Close();
                dBCommand.Dispose();
            }// End Of Try

            //Catch Database Exception..
            catch (SqlException ex)
            {
                // Errors are not rethrown. ErrorMsg is set and the string built so far is
                // returned, which is "," when the query failed before any row was read.
                ErrorMsg = ex.Message.ToString();
                dBConnection.Close();
                dBCommand.Dispose();

            }//End Of Catch

            finally
            {
            }// End Of Finally.
            return strEntityTypes;
        }

        //Keeps only the numeric IDs of a comma separated list.
        private static string SafeIdList(string strIds)
        {
            // Splits on commas, trims each piece and keeps only the pieces int.TryParse accepts,
            // each rewritten from the parsed integer. For example, "3, x ,05" gives "3,5". An
            // empty input gives an empty string. Only integer text therefore reaches the IN clause
            // built by the callers.
            List<string> lstIds = new List<string>();
            foreach (string strPart in strIds.Split(','))
            {
                int intValue;
                if (int.TryParse(strPart.Trim(), out intValue)) lstIds.Add(intValue.ToString());
            }
            return string.Join(",", lstIds.ToArray());
        }


        /// <summary>
        /// Maps a deadline description to the fixed rule text stored in the DeadlineDetail column.
        /// The comparison is exact and case-sensitive, and the first matching branch wins. For
        /// example, "CT Return" returns "8 Months and 21 Days After Year-End Date".
        /// InsertDeaultDeadlineDate passes each record's trimmed DescriptionDate.
        /// </summary>
        private string GetDeadlineDetail(string strDateDescription)
        {
            // Returned unchanged when no branch matches, so an unlisted description gets an empty
            // DeadlineDetail.
            string strDeadlineDetail = "";
            // Branches are tested top to bottom, so a description listed more than once is always
            // answered by its first branch.
            if (strDateDescription == "VAT3") { strDeadlineDetail = "Start From 19th January and Recur Bi-Monthly"; }
            else if (strDateDescription == "RTD EUR") { strDeadlineDetail = "19th Day in the Month After Year-End Date"; }
            else if (strDateDescription == "P30") { strDeadlineDetail = "Start From 14th February and Recur Monthly"; }
            else if (strDateDescription == "RS") { strDeadlineDetail = "Start From 14th February and Recur Monthly"; }
            else if (strDateDescription == "P35") { strDeadlineDetail = "Fixed Date 15th February"; }
            else if (strDateDescription == "P60") { strDeadlineDetail = "Fixed Date 15th February"; }
            else if (strDateDescription == "CT Return") { strDeadlineDetail = "8 Months and 21 Days After Year-End Date"; }
            else if (strDateDescription == "CT Preliminary Tax Payment1") { strDeadlineDetail = "6 Months Before Year-End Date and 21st of that Month"; }
            else if (strDateDescription == "CT Preliminary Tax Payment2") { strDeadlineDetail = "31 Days Before Year-End Date and 21st of that Month"; }
            else if (strDateDescription == "Final Payment") { strDeadlineDetail = "9 Months After Year-End Date and 21st of that Month"; }
            else if (strDateDescription == "Capital Gains Tax Return") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "Income Tax Return") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "46G") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "Annual Return Date") { strDeadlineDetail = "Annual Return Date"; }
            else if (strDateDescription == "Annual Return Due Date") { strDeadlineDetail = "56 Days After Annual Return Date"; }
            else if (strDateDescription == "Financial Year Start") { strDeadlineDetail = "12 Months Before Year-End Date"; }
            else if (strDateDescription == "Financial Year End") { strDeadlineDetail = "Year-End Date"; }
            else if (strDateDescription == "Statement of Particulars") { strDeadlineDetail = "30 Days After Trading Start Date"; }
            else if (strDateDescription == "Tax Registration form for Sole Traders,Trusts and Partnerships") { strDeadlineDetail = "30 Days After Incorporation Date"; }
            else if (strDateDescription == "Tax Registration form for Companies") { strDeadlineDetail = "30 Days After Incorporation Date"; }
            else if (strDateDescription == "Relevant Contract Tax 30") { strDeadlineDetail = "Start From 14th January and Recur Monthly"; }
            else if (strDateDescription == "Relevant Contract Tax 35") { strDeadlineDetail = "Start From 15th February and Recur Annually"; }
            else if (strDateDescription == "VAT3A") { strDeadlineDetail = "Start From 19th January and Recur Annually"; }
            else if (strDateDescription == "Capital Gains Tax Initial") { strDeadlineDetail = "Fixed Date 15th December"; }
            else if (strDateDescription == "Capital Gains Tax Later") { strDeadlineDetail = "Fixed Date 31st January"; }
            else if (strDateDescription == "Pension Remit") { strDeadlineDetail = "Start From 21st January and Recur Monthly"; }
            else if (strDateDescription == "Preliminary Tax") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "ROS Preliminary Tax") { strDeadlineDetail = "2nd Thursday in November"; }
            else if (strDateDescription == "Income Tax Return") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "Income Tax Due") { strDeadlineDetail = "Fixed Date 31st October"; }
            else if (strDateDescription == "ROS Income Tax Return") { strDeadlineDetail = "3rd Tuesday of November"; }
            else if (strDateDescription == "ROS Capital Gains Tax Return") { strDeadlineDetail = "2nd Thursday in November"; }
            else if (strDateDescription == "ROS Income Tax Due") { strDeadlineDetail = "2nd Thursday in November"; }
            else if (strDateDescription == "46G Year-End") { strDeadlineDetail = "9 Months after the Year-End"; }
            else if (strDateDescription == "VAT3 - 4 Monthly") { strDeadlineDetail = "Start From 19th January and Recur every 4 months"; }
            else if (strDateDescription == "VAT3 - 6 Monthly") { strDeadlineDetail = "Start From 19th January and Recur Half-Yearly"; }
            else if (strDateDescription == "Filing Accounts of Private Companies") { strDeadlineDetail = "10 Months After Year-End Date"; }
            else if (strDateDescription == "Filing Accounts of Private Companies 2008") { strDeadlineDetail = "9 Months After Year-End Date"; }
            else if (strDateDescription == "Filing Accounts of Public Companies") { strDeadlineDetail = "7 Months After Year-End Date"; }
            else if (strDateDescription == "Filing Accounts of Public Companies 2008") { strDeadlineDetail = "6 Months After Year-End Date"; }
            else if (strDateDescription == "VAT Returns Months 1,4,7 & 10") { strDeadlineDetail = "Start From 31st January and Recur Quarterly"; }
            else if (strDateDescription == "VAT Returns Months 2,5,8 & 11") { strDeadlineDetail = "Start From 28th February and Recur Quarterly"; }
            else if (strDateDescription == "VAT Returns Months 3,6,9 & 12") { strDeadlineDetail = "Start From 31st March and Recur Quarterly"; }
            else if (strDateDescription == "Payment of PAYE/NI - Manual") { strDeadlineDetail = "Start From 19th January and Recur Monthly"; }
            else if (strDateDescription == "Payment of PAYE/NI - Electronic") { strDeadlineDetail = "Start From 22nd January and Recur Monthly"; }
            else if (strDateDescription == "Submission of forms P14 and P35") { strDeadlineDetail = "Fixed Date 19th May"; }
            else if (strDateDescription == "Submission of P60 for Employees") { strDeadlineDetail = "Fixed Date 31st May"; }
            else if (strDateDescription == "Filing P11D or P9D and copying employees") { strDeadlineDetail = "Fixed Date 6th July"; }
            else if (strDateDescription == "Corporation Tax Payable") { strDeadlineDetail = "9 Months and 1 Day After Year-End Date"; }
            else if (strDateDescription == "Target Filing of Tax Return") { strDeadlineDetail = "Fixed Date 31st January"; }
            else if (strDateDescription == "1st Payment On Account re Current Tax Year") { strDeadlineDetail = "Fixed Date 31st January"; }
            else if (strDateDescription == "Final Payment(including CGT)re Previous Tax Year") { strDeadlineDetail = "Fixed Date 31st January"; }
            else if (strDateDescription == "2nd Payment On Account re Previous Tax Year") { strDeadlineDetail = "Fixed Date 31st July"; }
            else if (strDateDescription == "Paper Tax return") { strDeadlineDetail = "Fixed Date 30th September"; }
            else if (strDateDescription == "New Sources of Income") { strDeadlineDetail = "Fixed Date 5th October"; }
            else if (strDateDescription == "Filing Tax Return by Internet") { strDeadlineDetail = "Fixed Date 31st January "; }
            else if (strDateDescription == "Filing Tax Return using the Electronic Lodgment Service") { strDeadlineDetail = "Fixed Date 29th December"; }
            else if (strDateDescription == "Annual Return Date") { strDeadlineDetail = "Annual Return Date"; }
            else if (strDateDescription == "Filing of Corporation Tax Return") { strDeadlineDetail = "12 Months After Year-End Date"; }            
            else if (strDateDescription == "Confirmation Statement") { strDeadlineDetail = "14 Days After Annual Return Date"; }
            else if (strDateDescription == "Annual Financial Statement Preparation - General") { strDeadlineDetail = "Deadline date for Annual Financial Statement preparation - General is within six (6) months after year end date."; }
            else if (strDateDescription == "Annual Financial Statement Preparation - FSB") { strDeadlineDetail = "Deadline date for Annual Financial Statement preparation - FSB is within four (4) months after year end date."; }
            else if (strDateDescription == "CIPC - Annual Return Submission") { strDeadlineDetail = "Annual returns to be submitted annually after 30  business days of the Anniversary entitys Incorporation date."; }
            else if (strDateDescription == "Audit engagement - Required within four (4) months after year end.") { strDeadlineDetail = "Deadline date for an annual audit engagement is four (4) months from year end date."; }
            else if (strDateDescription == "Audit engagement - Required within six (6) months after year end.") { strDeadlineDetail = "Deadline date for an annual audit engagement is six (6) months from year end date."; }
            else if (strDateDescription == "Audit engagement - Required within twelve (12) months after year end.") { strDeadlineDetail = "Deadline date for an annual audit engagement is twelve (12) months from year end date."; }
            else if (strDateDescription == "Agreed-Upon procedures engagement - Required within four (4) months after year end.") { strDeadlineDetail = "Deadline date for an annual agreed-upon procedures engagement is four (4) months from year end date "; }
            else if (strDateDescription == "Agreed-Upon procedures engagement - Required within six (6) months after year end.") { strDeadlineDetail = "Deadline date for an annual agreed-upon procedures engagement is six (6) months from year end date"; }
            else if (strDateDescription == "Agreed-Upon procedures engagement - Required within twelve (12) months after year end.") { strDeadlineDetail = "Deadline date for an annual agreed-upon procedures engagement is twelve (12) months from year end date "; }
            else if (strDateDescription == "COIDA - Return of Earnings annual submission") { strDeadlineDetail = "Deadline date for annual submission is required by 31st March of each year."; }
            else if (strDateDescription == "Employment Equity Reporting") { strDeadlineDetail = "Deadline date for annual submission is required by 30th September of every year."; }
            else if (strDateDescription == "FSB Annual Report and Annual Financial Statement Submission") { strDeadlineDetail = "Deadline date for FSB Annual Report and Annual Financial Statement Submission to be submitted annually within four (4) months from year end date."; }
            else if (strDateDescription == "Company/CC Income Tax Return") { strDeadlineDetail = "Deadline date for Company tax returns to be submitted annually within twelve (12) months after year end date."; }
            else if (strDateDescription == "Trust Income Tax Return - Manual") { strDeadlineDetail = "Deadline date for Manual Trust tax returns to be submitted annually by 27th September of each year."; }
            else if (strDateDescription == "Trust Income Tax Return - Efile") { strDeadlineDetail = "Deadline date for E-filing Trust tax returns to be submitted annually by 31st January of each year"; }
            else if (strDateDescription == "Exempt Institution Tax Return - Company") { strDeadlineDetail = "Deadline date for Exempt Institutions Tax Returns for Companies to be submitted annually within twelve (12) months after year end date."; }
            else if (strDateDescription == "Exempt Institution Tax Return - Trust (Manual)") { strDeadlineDetail = "Deadline date for Exempt Institutions Tax Returns for trusts (Manual) to be submitted annually by 27th September of each year."; }
            else if (strDateDescription == "Exempt Institution Tax Return - Trust (e-filing)") { strDeadlineDetail = "Deadline date for Exempt Institutions Tax Returns for trusts (e-filing) to be submitted annually by 31st January of each year."; }
            else if (strDateDescription == "Turnover Tax Return - Company") { strDeadlineDetail = "Turnover tax returns to be submitted annually by 28th February of each year. If 28th February falls on a public holiday or  weekend, the deadline is the last business working day Before 28 February."; }
            else if (strDateDescription == "Turnover Tax Return - Individuals") { strDeadlineDetail = "Deadline date for Turnover Tax returns for Individuals to be submitted annually by 27th September of each year."; }
            else if (strDateDescription == "Individual Tax Returns - Manual") { strDeadlineDetail = "Deadline date for Manual Individual Tax Returns to be submitted annually by 27th September of each year."; }
            else if (strDateDescription == "Individual Tax Returns (for Non-Provisional Taxpayers) - e-filing") { strDeadlineDetail = "Deadline date for Non Provisional Individual Tax Returns is 23rd November of each year."; }
            else if (strDateDescription == "Individual Tax Returns (for Provisional Taxpayers) - e-filing") { strDeadlineDetail = "Deadline date for Provisional Individual Tax Returns is 31st January of each year."; }
            else if (strDateDescription == "Monthly EMP201 Submission and PAYMENT - EFILE") { strDeadlineDetail = "Deadline date required is the 7th of each month except where the 7th day of the month falls on a weekend or public holiday. In this case, the deadline date will be the last business working day prior to the 7th day of each month."; }
            else if (strDateDescription == "Bi-Annual Payroll Submission") { strDeadlineDetail = "Deadline date for Bi-Annual Payroll Submission by 31st October of each year."; }
            else if (strDateDescription == "Annual Payroll Submission") { strDeadlineDetail = "Deadline date for Annual Payroll Submission by 31st May of each year."; }
            else if (strDateDescription == "IRP5 Preparation") { strDeadlineDetail = "Deadline date for IRP5 Preparation to be submitted annually by 31st May of each year."; }
            else if (strDateDescription == "Provisional Tax Return - First period") { strDeadlineDetail = "Deadline date is the last business working day of the six month period ending after the year end date."; }
            else if (strDateDescription == "Provisional Tax Return - Second period") { strDeadlineDetail = "Deadline date is the last business working day of the twelve month period ending after the year end date. "; }
            else if (strDateDescription == "Provisional Tax Return - Third period (Non February Year-End)") { strDeadlineDetail = "Deadline date is the last business working day of the six month period ending after the most recent year end date. "; }
            else if (strDateDescription == "Provisional Tax Return - Third period (February Year-End)") { strDeadlineDetail = "Deadline date is the last business working day of the seven month period ending after the February year end date. "; }
            else if (strDateDescription == "Turnover Tax return - First period") { strDeadlineDetail = "Deadline date is the last business working day of the six month period ending after the year end date."; }
            else if (strDateDescription == "Turnover Tax return - Second period") { strDeadlineDetail = "Deadline date is the last business working day of the twelve month period ending after the year end date.  "; }
            else if (strDateDescription == "Review Engagement - Required within four (4) months after year end") { strDeadlineDetail = "Deadline date for an annual review engagement is four (4) months from year end date."; }
            else if (strDateDescription == "Review Engagement - Required within six (6) months after year end") { strDeadlineDetail = "Deadline date for an annual review engagement is six (6) months from year end date."; }
            else if (strDateDescription == "Review Engagement - Required within twelve (12) months after year end") { strDeadlineDetail = "Deadline date for an annual review engagement is twelve (12) months from year end date."; }
            else if (strDateDescription == "Monthly Submission to UIF") { strDeadlineDetail = "Deadline date is the 7th of each month except where the 7th day falls on a weekend or public holiday. Where this is the case, the deadline date will be the last business working day prior to the 7th of each month."; }
            else if (strDateDescription == "VAT two-month period ending - Jan, Mar, May, Jul, Sep, Nov") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the two month VAT period end date."; }
            else if (strDateDescription == "VAT two-month period ending - Feb, Apr, Jun, Aug, Oct, Dec") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the two month VAT period end date."; }
            else if (strDateDescription == "VAT - one month periods") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the one month VAT period end date."; }
            else if (strDateDescription == "VAT six-month period ending - Aug, Feb") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the six month VAT period end date."; }
            else if (strDateDescription == "VAT twelve-month period ending - Feb") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the twelve month VAT period end date. "; }
            else if (strDateDescription == "VAT four-month period ending - Jun, Oct, Feb") { strDeadlineDetail = "Deadline date is the last business working day of the month following after the end of the four month VAT period end date."; }
            return strDeadlineDetail;
        }

        /// <summary>
        /// Converts any value with Convert.ToInt32 and returns 0 when the conversion throws, so
        /// DBNull, non-numeric text and out-of-range numbers all become 0. A null reference also
        /// gives 0, because Convert.ToInt32 returns 0 for null.
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int retval = 0;
            try { retval = Convert.ToInt32(Val); }
            catch { }
            return retval;
        }

        /// <summary>
        /// Writes every column from the current property values to all rows of TableName whose
        /// Description equals OldDescription; ID is not used. The write runs in its own
        /// transaction, commits and returns true. On SqlException it rolls back, stores the message
        /// and returns false. FetchData sets OldDescription to the stored Description, so calling
        /// it first lets Description be changed in between.
        /// </summary>
        public bool UpdateData()
        {
            if (!ValidateData()) return false;
         
            //Transaction Control
            try
            {
                //Opening DBConnection..
                if (sqlConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                //Create Transaction Object.Generate a transaction every time, because it gets disposed at the end of each transaction.
                sqlTran = sqlConn.BeginTransaction();
                //Create Command Object
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                //Assign Transaction to Command Object(Important otherwise transaction properties cannot be assigned)
                objSQlComm.Transaction = sqlTran;
                //Create CommandText
                string strcmd = "UPDATE " + strTableName + " SET Type=@Type,Description = @Description,ShortDescription=@ShortDescription, TypeOfDate = @TypeOfDate, Fixed_DD_MM = @Fixed_DD_MM,  Var_No = @Var_No, Var_DD_MM_WK=@Var_DD_MM_WK, Var_Before_After=@Var_Before_After, Rec_First_DD_MM=@Rec_First_DD_MM, Rec_Frequency=@Rec_Frequency,   Var_DateStatus=@Var_DateStatus, Rec_DD_MM=@Rec_DD_MM, NoDeadline = @NoDeadline,FieldType=@FieldType,CountryID=@CountryID,EntityTypes=@EntityTypes,GenerateOnce=@GenerateOnce,DeadlineDetail=@DeadlineDetail,DepID=@DepID,Applicable=@Applicable ";
                // Matching on OldDescription rather than Description lets the description itself
                // be renamed. With OldDescription "VAT3" and Description "VAT3 Return", the row
                // found by "VAT3" receives the new text. Every row sharing that old description is
                // updated.
                strcmd += "WHERE Description = @OldDescription";

                objSQlComm.CommandText = strcmd;
                objSQlComm.Parameters.Add(new SqlParameter("@Type", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Description", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ShortDescription", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TypeOfDate", System.Data.SqlDbType.VarChar));                 
                objSQlComm.Parameters.Add(new SqlParameter("@Fixed_DD_MM", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_No", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_DD_MM_WK", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_Before_After", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_First_DD_MM", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_Frequency", System.Data.SqlDbType.VarChar));
                // The WHERE-clause parameter is added among the column parameters. Matching is by
                // name, so its position in the collection does not matter.
                objSQlComm.Parameters.Add(new SqlParameter("@OldDescription", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Var_DateStatus", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Rec_DD_MM", System.Data.SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NoDeadline", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FieldType", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CountryID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@EntityTypes", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@GenerateOnce", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DepID", System.Data.SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DeadlineDetail", System.Data.SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Applicable", System.Data.SqlDbType.VarChar));
                
                objSQlComm.Parameters["@Type"].Value = Type; 
                objSQlComm.Parameters["@Description"].Value = Description;
                objSQlComm.Parameters["@ShortDescription"].Value = ShortDescription;
                objSQlComm.Parameters["@TypeOfDate"].Value = TypeOfDate; 
                objSQlComm.Parameters["@Fixed_DD_MM"].Value = Fixed_DD_MM;
                objSQlComm.Parameters["@Var_No"].Value = Var_No;
                objSQlComm.Parameters["@Var_DD_MM_WK"].Value = Var_DD_MM_WK;
                objSQlComm.Parameters["@Var_Before_After"].Value = Var_Before_After;
                objSQlComm.Parameters["@Rec_First_DD_MM"].Value = Rec_First_DD_MM;
                objSQlComm.Parameters["@Rec_Frequency"].Value = Rec_Frequency;
                objSQlComm.Parameters["@OldDescription"].Value = OldDescription;
                objSQlComm.Parameters["@Var_DateStatus"].Value = Var_DateStatus;
                // As in InsertData, a Year of 1 means no date and sends NULL.
                objSQlComm.Parameters["@Rec_DD_MM"].Value = (Rec_DD_MM.Year > 1 ? Rec_DD_MM : System.Convert.DBNull);
                objSQlComm.Parameters["@NoDeadline"].Value = NoDeadline; 
                objSQlComm.Parameters["@FieldType"].Value = FieldType;
                objSQlComm.Parameters["@CountryID"].Value = CountryID;
                // Written as held, without the GetEntityTypesID resolution InsertData applies, so
                // whatever the caller put in EntityTypes, a code or an ID list, is stored as
                // given.
                objSQlComm.Parameters["@EntityTypes"].Value = EntityTypes;
                objSQlComm.Parameters["@GenerateOnce"].Value = GenerateOnce;
                objSQlComm.Parameters["@DepID"].Value = DepartmentID;
                objSQlComm.Parameters["@DeadlineDetail"].Value = DeadlineDetail;
                objSQlComm.Parameters["@Applicable"].Value = Applicable;

                // The row count is discarded. If no row matches OldDescription, the update still
                // commits and returns true.
                objSQlComm.ExecuteNonQuery();

                sqlTran.Commit();

                
                sqlConn.Close();
                objSQlComm.Dispose();
                return (true);

            } // End Of Try

            //Catch Database Exception..
            catch (SqlException ex)
            {
                // Only SqlException reaches this rollback path. Other exceptions leave the
                // transaction pending on sqlConn and pass to the caller.
                ErrorMsg = ex.Message.ToString();
                //Transaction Control..
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return (false);

            }//End Of Catch
            finally
            {
            }// End Of Finally.	
        }

        /// <summary>
        /// Loads the row whose ID equals ID from TableName into the properties, without a
        /// transaction. Returns true whether or not a row was found. Returns false only on
        /// SqlException, after storing the message.
        /// </summary>
        public bool FetchData()
        {
            string strcmd;
            SqlDataReader reader = null;
            try
            {
                // The connection is closed first so that the Open call made through the command
                // below does not throw on an already-open connection.
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                // The table name comes from TableName, as in InsertData and UpdateData, while the
                // key goes through a typed parameter.
                strcmd = "SELECT * FROM " + strTableName + " WHERE ID = @ID";
                objSQlComm = new SqlCommand(strcmd, sqlConn);

                objSQlComm.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = ID;

                //Connection is open..
                objSQlComm.Connection.Open();
                reader = objSQlComm.ExecuteReader();
                // When no row matches, every property keeps its previous value and the method
                // still returns true.
                if (reader.Read())
                {
                    //To ACCESS THE RECORD THROWN BY THE COMMAND OBJECT  USE "Reader OBJECT. 
                    //METHODS USED TO ACCESS DATA ALSO DEFINE DATA TYPE. 
                    Type = reader["Type"].ToString();
                    Description = reader["Description"].ToString();
                    ShortDescription = reader["ShortDescription"].ToString();
                    // CountryID, Var_No and DepID are converted from their text form. A NULL
                    // column gives an empty string, which Convert.ToInt32 rejects with a
                    // FormatException, and only SqlException is caught here, so these columns must
                    // hold numbers.
                    CountryID = Convert.ToInt32(reader["CountryID"].ToString());
                    EntityTypes = reader["EntityTypes"].ToString();
                    TypeOfDate = reader["TypeOfDate"].ToString();
                    Fixed_DD_MM = reader["Fixed_DD_MM"].ToString();
                    // Rec_DD_MM is assigned only when the column is not NULL. After a row with
                    // NULL, it keeps whatever date the instance held before.
                    if(!Convert.IsDBNull(reader["Rec_DD_MM"])) Rec_DD_MM = Convert.ToDateTime(reader["Rec_DD_MM"].ToString());
                    Var_No = Convert.ToInt32(reader["Var_No"].ToString());
                    Var_DD_MM_WK = reader["Var_DD_MM_WK"].ToString();
                    Var_Before_After = reader["Var_Before_After"].ToString();
                    Rec_First_DD_MM = reader["Rec_First_DD_MM"].ToString();
                    Rec_Frequency = reader["Rec_Frequency"].ToString();
                    // Copying the stored Description here prepares UpdateData, which locates the
                    // row by OldDescription.
                    OldDescription = reader["Description"].ToString();
                    Var_DateStatus = reader["Var_DateStatus"].ToString();
                    NoDeadline = reader["NoDeadline"].ToString();
                    GenerateOnce = reader["GenerateOnce"].ToString();
                    DeadlineDetail = reader["DeadlineDetail"].ToString();
                    FieldType = reader["FieldType"].ToString();
                    DepartmentID = Convert.ToInt32(reader["DepID"].ToString());
                    Applicable = reader["Applicable"].ToString();
                    
                }

                //All Data is Fetched..Close The Reader..
                reader.Close();
                // Closing the connection after the reader leaves sqlConn closed for the next
                // method, which opens it again as needed.
                sqlConn.Close();
                objSQlComm.Dispose();
                return (true);
            }// End of Try

            //Database Exception..
            catch (SqlException ex)
            {
                // objSQlComm is disposed here without a null check. It is assigned before any
                // statement here that can raise a SqlException, so it is set whenever this block
                // runs.
                ErrorMsg = ex.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                return (false);
            }	// End of Catch
            finally
            {
            }// End Of Finally.	
        }

        /// <summary>
        /// Returns rows of WorkFlowType as a DataTable, ignoring TableName. Both queries show the
        /// stored value 'NoDeadline' in TypeOfDate as 'No Deadline' and return the same column
        /// names, including Country. On SqlException the table comes back as filled so far and
        /// ErrorMsg holds the message.
        /// </summary>
        public DataTable FetchAllData(string strLocation)
        {
            DataTable dtblTemp = new DataTable();
            string strcmd;
            SqlDataReader reader = null;
            SqlDataAdapter adap = new SqlDataAdapter();
            try
            {
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                // "Main" lists every row together with the country description from a left join,
                // ordered by country and then description; rows without a matching country still
                // appear, with a NULL Country. Any other value lists only rows whose Type is
                // 'Workflow', with an empty Country column.
                if (strLocation == "Main") // In Administration_Top Window
                    strcmd = "SELECT WT.ID,WT.Type,WT.Description,WT.ShortDescription, CASE WT.TypeOfDate WHEN 'NoDeadline' THEN 'No Deadline' ELSE WT.TypeOfDate END AS TypeOfDate,WT.DeadlineDetail,C.Description as Country FROM WorkFlowType WT Left Join Country C On C.ID = WT.CountryID Order by C.Description,WT.Description ";
                else //In Deadline Date Default Save Window
                    strcmd = "SELECT ID,Type,Description,ShortDescription, CASE TypeOfDate WHEN 'NoDeadline' THEN 'No Deadline' ELSE TypeOfDate END AS TypeOfDate,DeadlineDetail,'' as Country FROM WorkFlowType where Type='Workflow' ";
                    
                objSQlComm = new SqlCommand(strcmd, sqlConn);
                objSQlComm.Connection.Open();
                adap.SelectCommand = objSQlComm;
                // The connection is opened explicitly before Fill, and SqlDataAdapter.Fill leaves
                // an already-open connection open, so the explicit Close below is still needed.
                adap.Fill(dtblTemp);

                //All Data is Fetched..Close The Connections..
                sqlConn.Close();
                objSQlComm.Dispose();
                return (dtblTemp);
            }// End of Try

            //Database Exception..
            catch (SqlException ex)
            {
                ErrorMsg = ex.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                return (dtblTemp);
            }	// End of Catch
            finally
            {
            }// End Of Finally.	
        }

        /// <summary>
        /// Takes a lock through a new UserLock on this instance's connection and returns its
        /// result. On failure, ErrorMsg is set to UserLock's message followed by a fixed line of
        /// text. strLockMsg is always returned empty, and any exception, including one thrown
        /// inside UserLock, yields false.
        /// </summary>
        public bool SetLock(out string strLockMsg)
        {
            strLockMsg = "";
            try
            {
                bool blnRetVal;
                UserLock objLockData = new UserLock();
                objLockData.Connection = this.sqlConn;
                blnRetVal = objLockData.Insertlock();
                if (!blnRetVal)
                {
                    this.ErrorMsg = objLockData.ErrorMsg + "\nis already working on Other Information";
                }
                return (blnRetVal);
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// Releases the lock through a new UserLock on the same connection and returns its result.
        /// Any exception gives false without setting ErrorMsg.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                bool blnRetVal;
                UserLock objLockData = new UserLock();
                objLockData.Connection = this.sqlConn;
                blnRetVal = objLockData.Releaselock();
                return (blnRetVal);

                
            }
            catch
            {
                return (false);
            }
        }

        //Public Properties..
        public string TableName
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strTableName; }
            // Used as raw SQL text by InsertData, UpdateData and FetchData. DeleteData always
            // targets WorkflowType, and FetchAllData always reads WorkFlowType.
            set { strTableName = value; }
        }

        public string Type
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strType; }
            set { strType = value; }
        }

        public string TypeOfDate
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strTypeOfDate; }
            set { strTypeOfDate = value; }
        }

        public string Fixed_DD_MM
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strFixed_DD_MM; }
            set { strFixed_DD_MM = value; }
        }

        public DateTime Rec_DD_MM
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return dtRec_DD_MM; }
            // A value whose Year is 1, such as the constructor's default, is written to the
            // database as NULL.
            set { dtRec_DD_MM = value; }
        }

        public string Var_DD_MM_WK
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strVar_DD_MM_WK; }
            set { strVar_DD_MM_WK = value; }
        }

        public string Var_Before_After
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strVar_Before_After; }
            set { strVar_Before_After = value; }
        }

        public string Rec_First_DD_MM
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strRec_First_DD_MM; }
            set { strRec_First_DD_MM = value; }
        }

        public string Rec_Frequency
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strRec_Frequency; }
            set { strRec_Frequency = value; }
        }

        public string Var_DateStatus
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strVar_DateStatus; }
            set { strVar_DateStatus = value; }
        }

        public string NoDeadline
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strNoDeadline; }
            set { strNoDeadline = value; }
        }

        public string Description
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strDescription; }
            set { strDescription = value; }
        }

        public string DeadlineDetail
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strDeadlineDetail; }
            set { strDeadlineDetail = value; }
        }

        public string ShortDescription
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strShortDescription; }
            set { strShortDescription = value; }
        }

        public int Var_No
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return intVar_No; }
            set { intVar_No = value; }
        }

        public int CountryID
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return intCountryID; }
            set { intCountryID = value; }
        }

        public string FieldType
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strFieldType; }
            set { strFieldType = value; }
        }

        public string GenerateOnce
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strGenerate; }
            // Backed by strGenerate and written to the GenerateOnce column.
            set { strGenerate = value; }
        }

        public string EntityTypes
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strEntityTypes; }
            // InsertData resolves this value through GetEntityTypesID unless it is a bare ",".
            // UpdateData and FetchData move it unchanged.
            set { strEntityTypes = value; }
        }

        public int DepartmentID
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return intDepartmentID; }
            // Stored in and loaded from the DepID column.
            set { intDepartmentID = value; }
        }

        public string Applicable
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strApplicable; }
            set { strApplicable = value; }
        }

        public int ID
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return intID; }
            // Read by DeleteData and FetchData as the row key. InsertData overwrites it with the
            // new identity value.
            set { intID = value; }
        }

        public string OldDescription
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strOldDescription; }
            // Set by FetchData from the stored Description and used only as the WHERE value in
            // UpdateData. With its default "", the update matches rows whose Description is empty.
            set { strOldDescription = value; }
        }

        public SqlConnection Connection
        {
            // Write-only. The class opens and closes the connection it is given but never disposes
            // it.
            set { sqlConn = value; }
        }

        public string ErrorMsg
        {
            //To Set the Value The Variable..Read (R)Write (W) Access.
            get { return strErrMsg; }
            // Holds the message of the most recent failure. Successful calls do not clear it, so
            // callers should read it only after a false or empty result.
            set { strErrMsg = value; }
        }

        /// <summary>
        /// Builds the default deadline records for a country and inserts each one through
        /// InsertData. The names "United Kingdom", "Northern Ireland", "Ireland" and "South Africa"
        /// select the blocks, and "Both" selects all three. The properties are overwritten for each
        /// record before InsertData reads them. InsertData's result is not checked, so a failed
        /// record leaves its message in ErrorMsg and the loop moves on.
        /// </summary>
        public void InsertDeaultDeadlineDate(string strTempCountry, int intCountryID)
        {
            FieldType = "System";
            intRecCnt = 0;
            // These counts match the entries each block of SetDefaultDeadLineData writes: 26 for
            // the United Kingdom block, 32 for Ireland and 43 for South Africa. "Both" therefore
            // gives 101, and "Ireland" alone gives 32. Adding or removing an entry in a block
            // requires changing its count here.
            if (strTempCountry == "United Kingdom" || strTempCountry == "Northern Ireland" || strTempCountry == "Both") intRecCnt += 26;
            if (strTempCountry == "Ireland" || strTempCountry == "Both") intRecCnt += 32;
            // Only the South Africa test ignores case. The other country names must match exactly,
            // so "ireland" yields no records.
            if (strTempCountry.ToUpper() == "SOUTH AFRICA" || strTempCountry == "Both") intRecCnt += 43;
            
            // A name matching no block leaves an empty array, and the check below returns before
            // any database work.
            records = new RecordDefineDeadLine[intRecCnt];

            if (intRecCnt == 0) return;
            
            // Must run after the array is sized, because SetDefaultDeadLineData writes into it by
            // index.
            SetDefaultDeadLineData(strTempCountry, intCountryID);
            for (int intCnt = 0; intCnt <= intRecCnt - 1; intCnt++)
            {
                // Each pass overwrites the shared properties that InsertData reads, so a record's
                // values must all be set before the call at the end of the loop.
                Description = records[intCnt].DescriptionDate;
                ShortDescription = records[intCnt].ShortDescription;

                // A group code such as "CCL" taken from the record. InsertData turns it into an ID
                // list before storing it.
                EntityTypes = records[intCnt].EntityType;
                TypeOfDate = records[intCnt].TypeOfDate;                
                Fixed_DD_MM = records[intCnt].FixedDDMM;
                // The FYS record has an empty fixed date. It receives the practice-year start read
                // from PeriodsDate, in "dd/MM" form such as "01/04".
                if (ShortDescription == "FYS")
                {
                    PracticeYearStart();
                    Fixed_DD_MM = strPracYearStart;
                }
                Var_No = records[intCnt].VarNo;
                Var_DD_MM_WK = records[intCnt].VarDDMMWK;
                Var_Before_After = records[intCnt].VarBeforeAfter;
                Rec_First_DD_MM = records[intCnt].RecFirstDDMM;
                Rec_Frequency = records[intCnt].RecFrequency;
                CountryID = records[intCnt].CountryID;                
                FieldType = "System";
                Var_DateStatus = records[intCnt].DateStatus;
                // GetDeadlineDetail compares exactly, so trimming stops surrounding spaces from
                // causing a miss.
                DeadlineDetail = GetDeadlineDetail(records[intCnt].DescriptionDate.Trim());
                
                // Type, GenerateOnce, DepartmentID, Applicable and Rec_DD_MM are not set in this
                // loop, so each insert uses whatever those properties held before the call. ID is
                // overwritten by every insert.
                InsertData();

            }
        }

        /// <summary>
        /// Reads PracticeYearStart from the PeriodsDate row flagged 'C', on a separate connection,
        /// and stores its day and month in strPracYearStart as "dd/MM". If no row is found, the
        /// date stays DateTime.MinValue and the result is "01/01". Exceptions are not caught here;
        /// they pass out through InsertDeaultDeadlineDate to its caller.
        /// </summary>
        private void PracticeYearStart()
        {
            SqlDataReader myReader = null;

            //Get the PracticeYearStart Date from the PeriodsDate table...
            SqlConnection dBConnection = new SqlConnection(sqlConn.ConnectionString);

            if (dBConnection.State == System.Data.ConnectionState.Open) dBConnection.Close();
            // A new connection from sqlConn's connection string, so this read does not depend on
            // sqlConn being open or closed.
            dBConnection.Open();
            sqlComm = new SqlCommand();
            sqlComm.Connection = dBConnection;
            sqlComm.CommandText = "Select PracticeYearStart from PeriodsDate where YearFlag=@YearFlag";
            sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar)); 
            // The char 'C' is the parameter value, sent as a VarChar.
            sqlComm.Parameters["@YearFlag"].Value = 'C';

            myReader = sqlComm.ExecuteReader();
            if (myReader.Read())
            {
                // Only the first row read is used if several rows carry the flag.
                DtPracYearStart = Convert.ToDateTime(myReader["PracticeYearStart"]);

            }
            myReader.Close();
            dBConnection.Close();
            sqlComm.Dispose();
           
            strDate = System.Convert.ToString(DtPracYearStart.Day);
            strMonth = System.Convert.ToString(DtPracYearStart.Month);
            strDate = System.Convert.ToString(DtPracYearStart.Day); //This is for date between 1- 9. To make it 01-09.
            // A single-digit day or month gets a leading zero: 5 March gives day "05" and month
            // "03", so strPracYearStart becomes "05/03".
            if (strDate.Length < 2) strDate = 0.ToString() + strDate;
            strMonth = System.Convert.ToString(DtPracYearStart.Month);
            if (strMonth.Length < 2)
                strMonth = 0.ToString() + strMonth;
            strPracYearStart = strDate + "/" + strMonth;
         }

        //Setting the DeadlineDates.
        private void SetDefaultDeadLineData(string strCountry, int intcountryID)
        {
            // The index starts at -1 and is incremented before each write, so entries fill 0 to
            // n-1 with no gaps across blocks. For "Both", Ireland starts at 26 and South Africa at
            // 58.
            int intRecNo = -1;
            // Default Sets For United Kingdom..
            if (strCountry == "United Kingdom" || strCountry == "Northern Ireland" || strCountry == "Both")
            {
                // United Kingdom block, 26 entries, using group codes Companies, CCL, AEI, SPLI
                // and I. Variable entries carry a count, a unit and a direction plus a date
                // status, for example 10 Months After with "Year-End Date". Fixed entries carry a
                // "dd/MM" date, and Recurring ones a first date and a frequency.
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Confirmation Statement", "CS", "Company Secretary", "Variable", 14, "Days", "After", "", "", "Companies", intcountryID,"Annual Return Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Variable", "", 14, "Days", "After", "", "", "Companies", intcountryID, "Annual Return Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Accounts of Private Companies", "FA Private", "Variable", "", 10, "Months", "After", "", "", "CCL", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Accounts of Public Companies", "FA Public", "Variable", "", 7, "Months", "After", "", "", "CCL", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT Returns Months 1,4,7 & 10", "VAT1", "Recurring", "", 0, "", "", "31/01", "Quarterly", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT Returns Months 2,5,8 & 11", "VAT2", "Recurring", "", 0, "", "", "28/02", "Quarterly", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT Returns Months 3,6,9 & 12", "VAT3", "Recurring", "", 0, "", "", "31/03", "Quarterly", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Payment of PAYE/NI - Manual", "PAYE NI Manual", "Recurring", "", 0, "", "", "19/01", "Monthly", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Payment of PAYE/NI - Electronic", "PAYE NI Electronic", "Recurring", "", 0, "", "", "22/01", "Monthly", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Submission of forms P14 and P35", "P14 P35", "Fixed", "19/05", 0, "", "", "", "", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Submission of P60 for Employees", "P60", "Fixed", "31/05", 0, "", "", "", "", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing P11D or P9D and copying employees", "P11D P9D", "Fixed", "06/07", 0, "", "", "", "", "AEI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Return Date", "ARD", "Fixed", "", 0, "", "", "", "", "CCL", intcountryID,"Annual Return Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Variable", "", 56, "Days", "After", "", "", "Companies", intcountryID, "Annual Return Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Corporation Tax Payable", "CTP", "Variable", "", 9, "Months", "After", "", "", "Companies", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Target Filing of Tax Return", "TRTF", "Fixed", "31/01", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("1st Payment On Account re Current Tax Year", "IPOA", "Fixed", "31/01", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Final Payment(including CGT)re Previous Tax Year", "FP", "Fixed", "31/01", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("2nd Payment On Account re Previous Tax Year", "2POA", "Fixed", "31/07", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Paper Tax return", "PTR", "Fixed", "30/09", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("New Sources of Income", "NSI", "Fixed", "05/10", 0, "", "", "", "", "I", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Tax Return by Internet", "FBI", "Fixed", "31/01", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Tax Return using the Electronic Lodgment Service", "ELS", "Fixed", "29/12", 0, "", "", "", "", "SPLI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing of Corporation Tax Return", "CTRF", "Variable", "", 12, "Months", "After", "", "", "Companies", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Accounts of Private Companies 2008", "FA Private 2008", "Variable", "", 9, "Months", "After", "", "", "CCL", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Filing Accounts of Public Companies 2008", "FA Public 2008", "Variable", "", 6, "Months", "After", "", "", "CCL", intcountryID, "Year-End Date");
                
            }

            // Default Sets For ROI..
            if (strCountry == "Ireland" || strCountry == "Both")
            {

                // Ireland block, 32 entries, using group codes All, Companies, STP, SPI and I. It
                // fills indexes 0 to 31 alone, or 26 to 57 when "Both" is given.
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT3", "VAT3", "Recurring", "", 0, "", "", "19/01", "Bi-Monthly", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("RTD EUR", "RTD", "Fixed", "31/05", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("RS", "RS", "Recurring", "", 0, "", "", "14/02", "Monthly", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("CT Return", "CTR", "Variable", "", 9, "Months", "After", "", "", "Companies", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("CT Preliminary Tax Payment1", "CTP1", "Fixed", "21/11", 0, "", "", "", "", "Companies", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("CT Preliminary Tax Payment2", "CTP2", "Variable", "", 21, "Days", "After", "", "", "Companies", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Final Payment", "FP", "Fixed", "31/10", 0, "", "", "", "", "Companies", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Capital Gains Tax Return", "CGT Return", "Fixed", "31/10", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Income Tax Return", "ITR", "Fixed", "31/10", 0, "", "", "", "", "SPI", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("46G", "46G", "Fixed", "31/10", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Return Date", "ARD", "Fixed", "", 0, "", "", "", "", "Companies", intcountryID, "Annual Return Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Return Due Date", "ARDD", "Variable", "", 56, "Days", "After", "", "", "Companies", intcountryID, "Annual Return Date");
                intRecNo += 1;
                // The FYS entry keeps an empty fixed date here. InsertDeaultDeadlineDate puts the
                // practice-year start in its place before inserting.
                records[intRecNo] = new RecordDefineDeadLine("Financial Year Start", "FYS", "Fixed", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Financial Year End", "FYE", "Variable", "", 0, "Days", "After", "", "", "All", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Statement of Particulars", "11FCRO", "Variable", "", 0, "", "", "", "", "Companies", intcountryID, "Trading Start Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Tax Registration form for Sole Traders,Trusts and Partnerships", "TR1", "Variable", "", 0, "", "", "", "", "STP", intcountryID, "Incorporation Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Tax Registration form for Companies", "TR2", "Variable", "", 0, "", "", "", "", "Companies", intcountryID, "Incorporation Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Relevant Contract Tax 30", "RCT30", "Recurring", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Relevant Contract Tax 35", "RCT35", "Recurring", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT3A", "VAT3A", "Recurring", "", 0, "", "", "19/01", "Annually", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Capital Gains Tax Initial", "CGT Initial", "Fixed", "15/12", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Capital Gains Tax Later", "CGT Later", "Fixed", "31/01", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Pension Remit", "PR", "Recurring", "", 0, "", "", "21/01", "Monthly", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Preliminary Tax", "PTax", "Fixed", "31/10", 0, "", "", "", "", "I", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("ROS Preliminary Tax", "ROS PTax", "Fixed", "", 0, "", "", "", "", "I", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Income Tax Due", "IT Due", "Fixed", "31/10", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("ROS Income Tax Return", "ROS IT Return", "Fixed", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("ROS Capital Gains Tax Return", "ROS CGT Return", "Fixed", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("ROS Income Tax Due", "ROS IT Due", "Fixed", "", 0, "", "", "", "", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("46G Year-End", "46G Year-End", "Variable", "", 9, "Months", "After", "", "", "Companies", intcountryID, "Year-End Date");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT3 - 4 Monthly", "VAT4", "Recurring", "", 0, "", "", "19/01", "Every Four Months", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT3 - 6 Monthly", "VAT6", "Recurring", "", 0, "", "", "19/01", "Half-yearly", "All", intcountryID, ""); 

            }

            if (strCountry.ToUpper() == "SOUTH AFRICA" || strCountry == "Both")
            {
                // South Africa block, 43 entries. Most carry no dates and a frequency of
                // "Annually". They use group codes All, CFNPPPS, CFPPPSSN, TRUST, NFSNV, CPISSPP,
                // ISS and CFINPSTV, each of which has a branch in GetEntityTypesID.
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Financial Statement Preparation - General", "AFS-PREP", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Financial Statement Preparation - FSB", "AFS-FSB", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("CIPC - Annual Return Submission", "AR-SUB", "Fixed", "", 0, "", "", "", "Annually", "CFNPPPS", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Audit engagement - Required within four (4) months after year end.", "AUD-ANN-4", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Audit engagement - Required within six (6) months after year end.", "AUD-ANN-6", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Audit engagement - Required within twelve (12) months after year end.", "AUD-ANN-12", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within four (4) months after year end.", "AUP-ANN-4", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within six (6) months after year end.", "AUP-ANN-6", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Agreed-Upon procedures engagement - Required within twelve (12) months after year end.", "AUP-ANN-12", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("COIDA - Return of Earnings annual submission", "W.As.8", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Employment Equity Reporting", "EE-REPORT", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("FSB Annual Report and Annual Financial Statement Submission", "FSB-AFS-SUB", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Company/CC Income Tax Return", "IT14-CO", "Recurring", "", 0, "", "", "", "Annually", "CFPPPSSN", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Trust Income Tax Return - Manual", "IT12TR-MAN", "Fixed", "", 0, "", "", "", "Annually", "TRUST", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Trust Income Tax Return - Efile", "IT12TR-EFILE", "Fixed", "", 0, "", "", "", "Annually", "TRUST", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Exempt Institution Tax Return - Company", "IT12EI-COMP", "Recurring", "", 0, "", "", "", "Annually", "NFSNV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Exempt Institution Tax Return - Trust (Manual)", "IT12EI-TRST-MAN", "Fixed", "", 0, "", "", "", "Annually", "NFSNV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Exempt Institution Tax Return - Trust (e-filing)", "IT12EI-TRST-EFILE", "Fixed", "", 0, "", "", "", "Annually", "NFSNV", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Turnover Tax Return - Company", "TT03-CO", "Fixed", "", 0, "", "", "", "Annually", "CPISSPP", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Turnover Tax Return - Individuals", "TT03-IND", "Fixed", "", 0, "", "", "", "Annually", "ISS", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Individual Tax Returns - Manual", "ITR12-MAN", "Fixed", "", 0, "", "", "", "Annually", "ISS", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Individual Tax Returns (for Non-Provisional Taxpayers) - e-filing", "ITR12-NONPTAX", "Fixed", "", 0, "", "", "", "Annually", "ISS", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Individual Tax Returns (for Provisional Taxpayers) - e-filing", "ITR12-PTAX", "Fixed", "", 0, "", "", "", "Annually", "ISS", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Monthly EMP201 Submission and PAYMENT - EFILE", "EMP201-EFILE", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Bi-Annual Payroll Submission", "EMP501-BIANN", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Annual Payroll Submission", "EMP501-ANN", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("IRP5 Preparation", "IRP5-PREP", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Provisional Tax Return - First period", "IRP601-S", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Provisional Tax Return - Second period", "IRP602-S", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Provisional Tax Return - Third period (Non February Year-End)", "IRP603-YE-NONFEB", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Provisional Tax Return - Third period (February Year-End)", "IRP603-YE-FEB", "Recurring", "", 0, "", "", "", "Annually", "CFINPSTV", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Turnover Tax return - First period", "TTAX-01-PTAX", "Recurring", "", 0, "", "", "", "Annually", "CPISSPP", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Turnover Tax return - Second period", "TTAX-02-PTAX", "Recurring", "", 0, "", "", "", "Annually", "CPISSPP", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Review Engagement - Required within four (4) months after year end", "REV-ANN-4", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, "");
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Review Engagement - Required within six (6) months after year end", "REV-ANN-6", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Review Engagement - Required within twelve (12) months after year end", "REV-ANN-12", "Recurring", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("Monthly Submission to UIF", "UI-19", "Recurring", "", 0, "", "", "", "Monthly", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT two-month period ending - Jan, Mar, May, Jul, Sep, Nov", "VAT201-A", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT two-month period ending - Feb, Apr, Jun, Aug, Oct, Dec", "VAT201-B", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT - one month periods", "VAT201-C", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT six-month period ending - Aug, Feb", "VAT201-D", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT twelve-month period ending - Feb", "VAT201-E", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                intRecNo += 1;
                records[intRecNo] = new RecordDefineDeadLine("VAT four-month period ending - Jun, Oct, Feb", "VAT201-F", "Fixed", "", 0, "", "", "", "Annually", "All", intcountryID, ""); 
                
            }
        }

        /// <summary>
        /// Plain value holder for one default deadline definition, built only through its
        /// twelve-argument constructor. InsertDeaultDeadlineDate copies its properties onto the
        /// outer instance before each insert. String fields default to "" and integers to 0.
        /// </summary>
        public class RecordDefineDeadLine
        {
            private int intVarNo;
            private string strDescriptionDate = "";
            private string strShortDescription = "";
            private string strTypeOfDate = "";
            private string strFixedDDMM = "";
            private string strVarDDMMWK = "";
            private string strVarBeforeAfter = "";
            private string strRecFirstDDMM = "";
            private string strRecFrequency = "";
            private string strEntityType = "";
            private int intCountryID = 0;
            private string strDateStatus = "";
            
            //Public Properties..
            public string DescriptionDate
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strDescriptionDate; }
                set { strDescriptionDate = value; }
            }

            public string ShortDescription
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strShortDescription; }
                set { strShortDescription = value; }
            }

            public string TypeOfDate
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strTypeOfDate; }
                set { strTypeOfDate = value; }
            }

            public string FixedDDMM
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strFixedDDMM; }
                set { strFixedDDMM = value; }
            }

            /// <summary>
            /// Copied to Var_No. Every Fixed and Recurring entry in the default set has 0 here.
            /// </summary>
            public int VarNo
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return intVarNo; }
                set { intVarNo = value; }
            }

            public string VarDDMMWK
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strVarDDMMWK; }
                set { strVarDDMMWK = value; }
            }

            public string VarBeforeAfter
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strVarBeforeAfter; }
                set { strVarBeforeAfter = value; }
            }

            /// <summary>
            /// A "dd/MM" text such as "19/01", copied to Rec_First_DD_MM. It is empty on every
            /// Fixed and Variable entry in the default set.
            /// </summary>
            public string RecFirstDDMM
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strRecFirstDDMM; }
                set { strRecFirstDDMM = value; }
            }

            public string RecFrequency
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strRecFrequency; }
                set { strRecFrequency = value; }
            }

            /// <summary>
            /// A group code or ID list, copied to EntityTypes and resolved by InsertData.
            /// </summary>
            public string EntityType
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strEntityType; }
                set { strEntityType = value; }
            }

            public int CountryID
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return intCountryID; }
                set { intCountryID = value; }
            }
            /// <summary>
            /// Copied to Var_DateStatus. In the default set it holds values such as "Year-End Date"
            /// or "Annual Return Date", or is empty.
            /// </summary>
            public string DateStatus
            {
                //To Set the Value The Variable..Read (R)Write (W) Access.
                get { return strDateStatus; }
                set { strDateStatus = value; }
            }
            //Constructors for Object "Record" Of this class..
            public RecordDefineDeadLine(string strDescriptionDate, string strShortDescription, string strTypeOfDate, 
                string strFixedDDMM, int intVarNo, string strVarDDMMWK, string strVarBeforeAfter, string strRecFirstDDMM,
                string strRecFrequency, string strEntityType, int intCountryID, string strDateStatus)
            {
                // Arguments map by position: DescriptionDate, ShortDescription, TypeOfDate,
                // FixedDDMM, VarNo, VarDDMMWK, VarBeforeAfter, RecFirstDDMM, RecFrequency,
                // EntityType, CountryID, DateStatus. Any two string arguments swapped still
                // compile.
                this.DescriptionDate = strDescriptionDate;
                this.ShortDescription = strShortDescription;
                this.TypeOfDate = strTypeOfDate;
                this.FixedDDMM = strFixedDDMM;
                this.VarNo = intVarNo;
                this.VarDDMMWK = strVarDDMMWK;
                this.VarBeforeAfter = strVarBeforeAfter;
                this.RecFirstDDMM = strRecFirstDDMM;
                this.RecFrequency = strRecFrequency;
                this.EntityType = strEntityType;
                this.CountryID = intCountryID;
                this.DateStatus = strDateStatus;
            }
        }
    }
}
