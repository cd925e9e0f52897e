/*
 * Shrinks a SQL Server database with DBCC SHRINKDATABASE. The caller sets Connection, Database and
 * Percent, and marks one of TruncateOnly, NoTruncate or Default with "Y" to pick the option that
 * closes the call. ShrinkDBase then reopens the connection and builds the command text from those
 * flags. It binds the database name and percentage as parameters and returns true on success, or
 * false on any exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace SytaVo
{
	/// <summary>
	/// Summary description for Shrink.
	/// </summary>
	public class Shrink
  	{
        private SqlDataReader objReader;
        private SqlConnection objConnection;
        private string strSQL;
        private SqlCommand objCommand; 
        private string strDatabase;        
        private bool   boolInitialize;       
        private string strFiles;
        private string strDefault;
        private string strEmptyFile;
        private string strNoTruncate;
        private string strTruncateOnly;
        private int    intPercent;

        /// <summary>
        /// The flags start as "", so none counts as "Y" until the caller sets one. Percent starts
        /// at 0.
        /// </summary>
        public void InitDatabaseFields()
        {
          strDatabase      = "";            
          strFiles         = "";
          strDefault      = "";
          strEmptyFile  = "";
          strNoTruncate = "";
          strTruncateOnly = "";
          intPercent = 0;
        }
 
        public Shrink()
        {
          InitDatabaseFields();
        }

        public SqlConnection Connection
        {
          get {return objConnection;}
          set {objConnection = value;}
        }

        public string Database
        {
          get {return strDatabase;}
          set {strDatabase = value;}
        }

        public string Default
        {
          get {return strDefault;}
          set {strDefault = value;}
        }

        public string EmptyFile
        {
          get {return strEmptyFile;}
          set {strEmptyFile = value;}
        }

        public string NoTruncate
        {
          get {return strNoTruncate;}
          set {strNoTruncate = value;}
        }

        public string TruncateOnly
        {
          get {return strTruncateOnly;}
          set {strTruncateOnly = value;}
        }

        /// <summary>
        /// Passed as the target percentage of free space to leave in the database after shrinking.
        /// </summary>
        public int Percent
        {
          get {return intPercent;}
          set {intPercent = value;}
        }

        /// <summary>
        /// A null value becomes an empty VarChar string; any other value is passed as given.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
          if (strValue == null)
          {
            objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.VarChar)); 
            objCmd.Parameters[strParameterName].Value = ""; 
          }
          else
          {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue;
          }
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
          objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
          objCmd.Parameters[strParameterName].Value = intValue;  
        }
     	 
        public bool ShrinkDBase()
        {
          try
          {
              // Closing first lets Open succeed on a connection left open by an earlier call. The
              // connection is still open when the method returns.
              if (objConnection.State == ConnectionState.Open) objConnection.Close();   
              objConnection.Open();
              objCommand = new SqlCommand();
              objCommand.Connection = objConnection;
              objCommand.CommandTimeout = 1200;
              // The call is left unclosed here, and the flag checks below add the option and the
              // closing parenthesis. For example, Percent 10 with TruncateOnly "Y" gives DBCC
              // SHRINKDATABASE(@Database,@Percent,TRUNCATEONLY) with @Percent bound to 10.
              objCommand.CommandText = "DBCC SHRINKDATABASE(@Database,@Percent";
              if (strTruncateOnly == "Y")  objCommand.CommandText += ",TRUNCATEONLY)";
              if (strNoTruncate == "Y")    objCommand.CommandText += ",NOTRUNCATE)";
              // Default "Y" closes the call with no option, so only the target percentage applies.
              if (strDefault == "Y")       objCommand.CommandText += ")";
              AddCharParameter(objCommand,"@Database",strDatabase);           
              AddIntParameter(objCommand,"@Percent",intPercent);
              objCommand.ExecuteNonQuery();
              objCommand.Parameters.Clear();
              objCommand.Dispose();
              return true;
          }
          catch (Exception )
          {
             // The command is disposed only if it exists. A connection failure on a first call
             // happens before objCommand is created.
             if (objCommand != null) objCommand.Dispose();
             return false;
          }
        }
	}
}
