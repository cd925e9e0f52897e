/*
 * Restores a SQL Server database from a backup file on disk, overwriting any existing database of
 * that name. The caller sets Connection, Database and Files, then calls SQLRestore. SQLRestore
 * reopens the connection, sends one parameterized RESTORE statement with a long timeout, and turns
 * any exception into a false result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace SytaVo
{
	/// <summary>
	/// Summary description for Restore.
	/// </summary>
	public class Restore
  	{
        private SqlDataReader objReader;
        private SqlConnection objConnection;
        private string strSQL;
        private SqlCommand objCommand; 
        private bool   boolSkipTapeHeader;       
        private string strDatabase;        
        private bool   boolInitialize;       
        private string strFiles;       
        private string strMediaName;
        private string strMediaDescription;
        private string strBackupSetName;

        /// <summary>
        /// The constructor calls this, so the database name and backup path start as empty strings
        /// rather than null.
        /// </summary>
        public void InitDatabaseFields()
        {
          strDatabase      = "";            
          strFiles         = "";
        }
 
        public Restore()
        {
          InitDatabaseFields();
        }

        /// <summary>
        /// Must be set before SQLRestore runs. That method reads its State first, so a null
        /// connection throws there and the call returns false.
        /// </summary>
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

        public string Files
        {
          get {return strFiles;}
          set {strFiles = value;}
        }


        public bool SQLRestore()
        {
          try
          {
              // Closing an open connection first keeps Open from throwing. The connection stays
              // open after the method returns.
              if (objConnection.State == ConnectionState.Open) objConnection.Close();   
              objConnection.Open();
              objCommand = new SqlCommand();
              objCommand.Connection = objConnection;
              // 1200 seconds (20 minutes), since a restore can run far past the 30 second ADO.NET
              // default.
              objCommand.CommandTimeout = 1200;
                  // The name and path are bound as parameters instead of being spliced into the
                  // text. WITH REPLACE lets the restore overwrite an existing database.
                  objCommand.CommandText = "RESTORE DATABASE @Database FROM DISK=@Files WITH REPLACE";
              AddCharParameter(objCommand,"@Database",strDatabase);           
              AddCharParameter(objCommand,"@Files",strFiles);
              objCommand.ExecuteNonQuery();
              objCommand.Parameters.Clear();
              objCommand.Dispose();
              return true;
          }
          catch (Exception )
          {
             if (objCommand != null) objCommand.Dispose();
             return false;
          }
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

        /// <summary>
        /// Unlike AddCharParameter, a null value becomes DBNull and non-null text is typed NText.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
          if (strValue == null)
          {
            objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.VarChar)); 
            objCmd.Parameters[strParameterName].Value = DBNull.Value; 
          }
          else
          {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
                objCmd.Parameters[strParameterName].Value = strValue;
          }
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
          objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
          objCmd.Parameters[strParameterName].Value = intValue;  
        }
     	 
	}
}
