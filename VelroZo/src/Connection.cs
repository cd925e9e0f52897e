/*
 * Builds a connection string from database type, server, user ID and password, and opens or closes
 * a SqlConnection, or an OleDbConnection when the type is exactly "ORACLE". The string is built
 * lazily: CreateConnString does nothing while strConn is non-empty, and each property setter
 * clears it so the next Open of a closed connection rebuilds it. Dispose releases both connection
 * objects.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace VelroZo
{
	#region ConnectionInformation
	/// <summary>
	/// Builds a SQL Server or OLE DB Oracle connection string from type, server and credentials and
	/// owns one SqlConnection. The OleDbConnection field is created for the Oracle type.
	/// </summary>
	public class Connection
	{
		#region Private Variables
		private string strDBType;
		private string strServerName;
		private string strUserID;
		private string strPassword;
		private string strConn;
		private SqlConnection sqlConn;
		private OleDbConnection oleConn;

		#endregion

		#region Constructors
		public Connection()
		{
			Initialize();

			strDBType = "SQLSERVER";
			strServerName = "2000Server";
			strUserID = "";
			strPassword = "";

            // The parameterless constructor builds the string from the preset server, with no
            // account until UserID and Password are set, and leaves the SqlConnection without
            // one; Open assigns it.
            CreateConnString();
            sqlConn = new SqlConnection();
				
		}

		public Connection(string DBType, string ServerName, string UserID, string PassWord)
		{

                Initialize();

                strDBType = DBType;
                strServerName = ServerName;
                strUserID = UserID;
                strPassword = PassWord;

                CreateConnString();
                if (strDBType == "ORACLE")
                    oleConn = new OleDbConnection(strConn);
                // Under "ORACLE" a SqlConnection still exists with an empty string, so Dispose can
                // call sqlConn without a null check.
                sqlConn = new SqlConnection(strDBType == "ORACLE" ? "" : strConn);
                sqlConn.Close();			
		}
		#endregion

		#region Initialisation
		private void Initialize()
		{
			strDBType = "";
			strServerName = "";
			strUserID = "";
			strPassword = "";
			strConn = "";

			sqlConn = null;
			oleConn = null;

		}
		#endregion

		#region FormatConnectionString
		private void CreateConnString()
		{
			// A non-empty strConn is kept as it is, so a string assigned through ConnectionString
			// is used until a setter clears it.
			if (strConn.Trim() != "")
			{			
			}
			else
			{
				if (strDBType =="ORACLE")
				{
					string strPvdr = "Provider=MSDAORA.1;data source= NorbeLor";
					string strServer = "Server=" + strServerName;
					string strUser = "user id=" + strUserID;
					string strPass = "password=" + strPassword;

					// The Oracle string joins provider and data source, user, password and server
					// in that order.
					strConn = strPvdr + ";" + strUser + ";" + strPass + ";" + strServer;
					if (oleConn != null)
						oleConn.ConnectionString = strConn;

				}
				else
				{
					string strServer = "data source=" + strServerName;
					string strCatlog = "initial catalog=NorbeLor";
					string strUser = "user id=" + strUserID;
					string strPass = "password=" + strPassword;

					strConn =  strServer + ";" + strCatlog + ";" 
						+ "persist security info=False;" + strUser + ";" + strPass;
					if (sqlConn != null)
						sqlConn.ConnectionString = strConn;
				}
			}
		}
		#endregion

		#region Open
		public void Open()
		{
			if (strDBType == "ORACLE")
			{
				if (oleConn == null)
					oleConn = new OleDbConnection();
				if (oleConn.State == ConnectionState.Closed)
				{
					this.CreateConnString();
					oleConn.ConnectionString = strConn;
					oleConn.Open();
				}
				return;
			}
			// Only a closed connection is rebuilt and opened, so calling Open on an open
			// connection does nothing instead of throwing.
			if (sqlConn != null
				&& sqlConn.State == ConnectionState.Closed)
			{
				//If no connectionstring has been passed in then create one
				this.CreateConnString();
				sqlConn.ConnectionString = strConn;
				sqlConn.Open();
			}
		}
		#endregion

		#region Close
		public void Close()
		{
			// Each connection's state is checked first, so Close can be called when neither
			// connection is open.
			if (sqlConn != null
				&& sqlConn.State != ConnectionState.Closed)
			{
				sqlConn.Close();
			}
			if (oleConn != null
				&& oleConn.State != ConnectionState.Closed)
			{
				oleConn.Close();
			}
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			sqlConn.Dispose();
			if (oleConn != null)
				oleConn.Dispose();
		}
		#endregion

		#region ConnectionInformation
		public string DatabaseType
		{
			// Changing a setting clears the string; a connection that is already open keeps its
			// old settings until it is closed and opened again.
			set {strDBType = value;
					ConnectionString = "";}
		}

		public string ServerName
		{
			set {strServerName = value;
					ConnectionString = "";}
		}

		public string UserID
		{
			set {strUserID = value;
					ConnectionString = "";}
		}

		public string Password
		{
			set {strPassword = value;
					ConnectionString = "";}
		}

		/// <summary>
		/// Write-only. A full string set here is used by Open as it is, while setting "" asks for a
		/// rebuild from the parts.
		/// </summary>
		public string ConnectionString
		{
			set { this.strConn =  value;}
		}
		#endregion


	}
	#endregion
}
