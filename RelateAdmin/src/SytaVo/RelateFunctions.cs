using System;
using System.Windows.Forms;
using System.Data;
using System.Data .SqlClient ;
using Microsoft .Win32 ;

namespace SytaVo
{
	/// <summary>
	/// Commonly used functions
	/// </summary>
	public class RelateFunctions
	{

		/// <summary>
		/// Settings are kept under HKEY_CURRENT_USER. Each setting has its own subkey under Data,
		/// holding a value of the same name, for example subkey ServerName with value ServerName.
		/// </summary>
		private const String strRegPath = "Software\\Relate Software\\NorbeLor\\";
		private static String strConnection;
		private static SqlConnection objConnection;
		private static String strDatabaseServerName;
		private static String strDatabaseName;

		public RelateFunctions()
		{
		}
        /// <summary>
        /// Returns a string without the code
        /// </summary>
        /// <param name="strCodeAndName">Contains both the code and Name separated by four spaces</param>
        /// <returns>strCodeAndName without the code</returns>
        public static String GetNameOnly(String strCodeAndName) 
        { 
            String strName = ""; 

            // Null, empty and all-blank input all return "".
            if (strCodeAndName is null) return strName; 
            if (strCodeAndName.Trim().Length > 0) 
            { 
                // With no separator, IndexOf gives -1, so the substring starts at index 3 and the
                // first three characters are dropped.
                int intPos = strCodeAndName.IndexOf("    "); 
                strName = strCodeAndName.Substring(intPos + 4, strCodeAndName.Length - intPos - 4); 
                return strName; 
            }
            else 
                return strName;
        }

		/// <summary>
		/// Returns the database connection string
		/// </summary>
		public static String ConnectionString
		{
			get
			{
				return strConnection;
			}
		}

		/// <summary>
		/// Returns the database connection object
		/// </summary>
		public static SqlConnection DataConnection
		{
			get
			{
				return objConnection;
			}
		}

		/// <summary>
		/// Returns the database server name
		/// </summary>
		public static String DatabaseServerName
		{
			get
			{
				return strDatabaseServerName;
			}
		}

		/// <summary>
		/// Returns the database name
		/// </summary>
		public static String DatabaseName
		{
			get
			{
				return strDatabaseName;
			}
		}

        /// <summary>
        /// Returns the database name
        /// </summary>
        public static String GetDatabaseName()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regRelateDatabase = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\DatabaseName");
            if (regRelateDatabase != null)
            {
                return regRelateDatabase.GetValue("DatabaseName").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the Server name for the database
        /// </summary>
        /// <returns></returns>
        public static String GetServerName()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regServerName = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\ServerName");
            if (regServerName != null)
            {
                return regServerName.GetValue("ServerName").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the security authentication type
        /// </summary>
        /// <returns></returns>
        public static String GetDatabaseAuthenticationType()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regAuthenticationType = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\AuthenticationType");
            if (regAuthenticationType != null)
            {
                return regAuthenticationType.GetValue("AuthenticationType").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the username for the connection
        /// </summary>
        /// <returns></returns>
        public static String GetDatabaseUserName()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regUserName = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\UserName");
            if (regUserName != null)
            {
                return regUserName.GetValue("UserName").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

       /// <summary>
        /// Returns the password for the connection
        /// </summary>
        /// <returns></returns>
        public static String GetDatabasePassword()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regPassword = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\Password");
            if (regPassword != null)
            {
                return regPassword.GetValue("Password").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the network protocol for the connection
        /// </summary>
        /// <returns></returns>
        public static String GetNetworkProtocol()
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regNetworkProtocol = objCurrentUser.OpenSubKey(strRegPath + @"\Data" + @"\NetworkProtocol");
            if (regNetworkProtocol != null)
            {
                return regNetworkProtocol.GetValue("NetworkProtocol").ToString().Trim();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Sets the database name
        /// </summary>
        public static void SetDatabaseName(String strDatabaseName)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regDatabaseName = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\DatabaseName");
            regDatabaseName.SetValue("DatabaseName", strDatabaseName);
        }

        /// <summary>
        /// Sets the Server name of the database
        /// </summary>
        public static void SetServerName(String strServerName)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regServerName = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\ServerName");
            regServerName.SetValue("ServerName", strServerName);
        }

        /// <summary>
        /// Sets the security authentication type
        /// </summary>
        public static void SetDatabaseAuthenticationType(String strDatabaseAuthenticationType)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regAuthenticationType = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\AuthenticationType");
            regAuthenticationType.SetValue("AuthenticationType", strDatabaseAuthenticationType);
        }

        /// <summary>
        /// Sets the username for the connection
        /// </summary>
        public static void SetDatabaseUserName(String strDatabaseUserName)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regUserName = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\UserName");
            regUserName.SetValue("UserName", strDatabaseUserName);
        }

        /// <summary>
        /// Sets the password for the connection
        /// </summary>
        public static void SetDatabasePassword(String strDatabasePassword)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regPassword = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\Password");
            regPassword.SetValue("Password", strDatabasePassword);
        }

        /// <summary>
        /// Sets the network protocol for the connection
        /// </summary>
        public static void SetNetworkProtocol(String strNetworkProtocol)
        {
            RegistryKey objCurrentUser = Registry.CurrentUser;
            RegistryKey regNetworkProtocol = objCurrentUser.CreateSubKey(strRegPath + @"\Data" + @"\NetworkProtocol");
            regNetworkProtocol.SetValue("NetworkProtocol", strNetworkProtocol);
        }

        /// <summary>
        /// Kills the current database connection
        /// </summary>
        public static void KillDatabaseConnection()
        {
            try
            {
                objConnection.Close();
                objConnection.InitializeLifetimeService();
                objConnection.Dispose();
                objConnection = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Attempts to obtain the database connection
        /// </summary>
        /// <returns>True connection is successful, false otherwise</returns>
        public static bool GetDatabaseConnection()
        {
            strDatabaseServerName = GetServerName();
            strDatabaseName = GetDatabaseName();

            try
            {
                try
                {
                    // Try SQL security 
                    strConnection = "data source = " + strDatabaseServerName + @"; initial catalog=" + strDatabaseName;
                    strConnection += ";persist security info=False;";
                    strConnection += "user id=" + GetDatabaseUserName() + ";password=" + RelateAdmin.EncryptionHelper.Decrypt(GetDatabasePassword());

                    objConnection = new SqlConnection(strConnection);
                    objConnection.Open();
                    objConnection.Close();
                }
                catch
                {
                    // Now try Windows NT security 
                    strConnection = "data source = " + strDatabaseServerName + @"; initial catalog=" + strDatabaseName;
                    strConnection += ";integrated security=SSPI;persist security info=False";

                    objConnection = new SqlConnection(strConnection);

                    try
                    {
                        objConnection.Open();
                        objConnection.Close();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                // Connection Failure
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the number of records based on table name and condition
        /// </summary>
        /// <param name="strTableName"> The table name</param>
        /// <param name="strCondition"> The condition</param>
        /// <returns> The number of records</returns>
        public static int GetRecordCount(String strTableName, String strCondition)
        {
            int intCount = 0;
            String strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName.Trim() + " ";
            if (strCondition.Trim() != "") strSQL += strCondition.Trim();

            SqlCommand objCommand = new SqlCommand(strSQL, objConnection);
            try
            {
                if (objConnection.State == ConnectionState.Open)
                {
                    objConnection.Close();
                }
                objConnection.Open();
                SqlDataReader objReader = null;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }
                objReader.Close();
                // The shared DataConnection is closed here, on success and on failure
                // alike.
                objConnection.Close();
                objCommand.Dispose();
                return intCount;
            }
            catch
            {
                objConnection.Close();
                objCommand.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Function to ensure that numeric data is entered
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static bool IsNumeric(string strText)
        {
            try
            {
                double x = Convert.ToDouble(strText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the focus to an enabled control that does not already contain the focus
        /// </summary>
        /// <param name="objControl">A control</param>
        public static void SetFocus(Control objControl)
        {
            if (!objControl.ContainsFocus && objControl.Enabled) objControl.Focus();
        }

        /// <summary>
        /// Matches default(DateTime), 1 January of year 1 at midnight, which is treated as an unset
        /// date. Milliseconds are not checked.
        /// </summary>
        public static bool IsBlankDate(DateTime dt)
        {
            if (dt.Year == 1 && dt.Month == 1 && dt.Day == 1
              && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A blank date passes so that unset fields are accepted.
        /// </summary>
        public static bool IsValidDate(DateTime dtGeneral)
        {
            try
            {
                DateTime dt = dtGeneral;
                if (IsBlankDate(dtGeneral))
                    return true;

                // 1753 is the earliest year the SQL Server datetime type accepts.
                if (dt.Date.Year < 1753 || dt.Date.Year > 9999)
                {
                    return false;
                }
                if (dt.Date.Month < 1 || dt.Date.Month > 12)
                {
                    return false;
                }
                if (dt.Date.Day < 1 || dt.Date.Day > 31)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
	}
}
