/*
 * Runs a SQL Server BACKUP DATABASE to a disk file, using options that the caller sets through
 * properties. The caller assigns Connection and the option properties, then calls SQLBackup.
 * SQLBackup reopens the connection, builds a parameterised command with AddCharParameter and
 * executes it. Errors are shown through RelateMessage.MsgInformation and reported as a false
 * return rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RelateAdmin
{
	public class BackUp
	{
		private SqlDataReader objReader;
		private SqlConnection objConnection;
		private string strSQL;
		private SqlCommand objCommand;
		private bool boolSkipTapeHeader;
		private string strDatabase;
		private bool boolInitialize;
		private string strFiles;
		private string strMediaName;
		private string strMediaDescription;
		private string strBackupSetName;

		/// <summary>
		/// Resets the string options to empty strings and the flags to false; the constructor calls
		/// it, so the properties start empty rather than null.
		/// </summary>
		public void InitDatabaseFields()
		{
			this.boolSkipTapeHeader=false;
			this.strDatabase="";
			this.boolInitialize=false;
			this.strFiles="";
			this.strMediaName="";
			this.strMediaDescription="";
			this.strBackupSetName="";
		}

		public BackUp()
		{
			this.InitDatabaseFields();
		}

		/// <summary>
		/// Must be set before SQLBackup, which closes and reopens it itself, so it may be passed in
		/// either open or closed state.
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return this.objConnection;
			}
			set
			{
				this.objConnection=value;
			}
		} //Connection

		public bool SkipTapeHeader
		{
			get
			{
				return this.boolSkipTapeHeader;
			}
			set
			{
				this.boolSkipTapeHeader=value;
			}
		} //SkipTapeHeader

		public string Database
		{
			get
			{
				return this.strDatabase;
			}
			set
			{
				this.strDatabase=value;
			}
		} //Database

		public bool Initialize
		{
			get
			{
				return this.boolInitialize;
			}
			set
			{
				this.boolInitialize=value;
			}
		}  //Initialize

		/// <summary>
		/// Sent as the TO DISK target, so it holds one backup file path.
		/// </summary>
		public string Files
		{
			get
			{
				return this.strFiles;
			}
			set
			{
				this.strFiles=value;
			}
		}	//Files

		public string MediaName
		{
			get
			{
				return this.strMediaName;
			}
			set
			{
				this.strMediaName=value;
			}
		} //MediaName

		public string MediaDescription
		{
			get
			{
				return this.strMediaDescription;
			}
			set
			{
				this.strMediaDescription=value;
			}
		}  //MediaDescription

		public string BackupSetName
		{
			get
			{
				return this.strBackupSetName;
			}
			set
			{
				this.strBackupSetName=value;
			}
		} //BackupSetName

		/// <summary>
		/// Returns true once the backup command has run, and false after any exception, whose
		/// message is shown to the user.
		/// </summary>
		public bool SQLBackup()
		{
	
			try
			{
				// Closing first means the Open call below does not fail on a connection that is
				// already open.
				if (this.objConnection.State==ConnectionState.Open)
					this.objConnection.Close();
				this.objConnection.Open();
				this.objCommand=new SqlCommand();
				this.objCommand.Connection=this.objConnection;
				// 1200 seconds is twenty minutes, well above the 30-second SqlCommand default,
				// since a backup of a large database can run long.
				this.objCommand.CommandTimeout=1200;
				// When Initialize is set, INIT overwrites any backup sets already in the target file;
				// otherwise NOINIT appends this backup. DESCRIPTION is filled from BackupSetName.
				objCommand.CommandText="BACKUP DATABASE @Database TO DISK=@Files WITH DESCRIPTION=@BackupSetName, " + (this.boolInitialize ? "INIT " : "NOINIT ") +
					",MEDIADESCRIPTION=@MediaDescription " +
					",MEDIANAME=@MediaName";
						
				// Each name must match a placeholder in CommandText, and each value is sent as
				// VarChar.
				this.AddCharParameter(this.objCommand,"@Database",strDatabase);
				this.AddCharParameter(this.objCommand,"@Files",strFiles);
				this.AddCharParameter(this.objCommand,"@BackupSetName",strBackupSetName);
				this.AddCharParameter(this.objCommand,"@MediaDescription",strMediaDescription);
				this.AddCharParameter(this.objCommand,"@MediaName",strMediaName);
				objCommand.ExecuteNonQuery();
				// Parameters are cleared only on this success path; the catch block only disposes
				// the command.
				this.objCommand.Parameters.Clear();
				this.objCommand.Dispose();
				return true;
			}
			catch(Exception updateError)
			{
				if (this.objCommand!=null)
					this.objCommand.Dispose();
				RelateMessage.MsgInformation(updateError.Message);
				return false;
			}	  
		}//SQLBackup
		
		private void AddCharParameter(SqlCommand objCmd,string strParameterName,string strValue)
		{
			//Add parameter to our sql command
			if(strValue==null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value="";
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value=strValue;
			}
		} //AddCharParameter

		/// <summary>
		/// Unlike AddCharParameter, a null value is sent as DBNull, and a non-null value is sent as
		/// NText.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd,string strParameterName,string strValue)
		{
			//Add parameter to our sql command
			if(strValue==null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value=Convert.DBNull;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value=strValue;
			}
		}//AddNTextParameter

		/// <summary>
		/// Adds the value as an Int parameter with no null case, since an int cannot be null.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd,string strParameterName,int intValue)
		{
			//Add parameter to our sql command
			objCmd.Parameters.Add(new SqlParameter(strParameterName,SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value=intValue;
		}//AddIntParameter

	}//class BackUp

}//namespace RelateAdmin
