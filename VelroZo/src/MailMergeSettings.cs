/*
 * Holds a set of merge and layout values as plain properties: an output string, five integer
 * positions (client, job, office, department, year) and five flags for folder structure and
 * client- or job-name usage. A caller-supplied SqlConnection is also stored, together with private
 * parameter helpers that build typed parameters the same way the sibling MailCheckInfo class does.
 * The constructor clears the transaction and resets the values to empty, zero or false. ErrorMsg
 * is read-only and is reset only through InitDatabaseFields.
 */
namespace VelroZo
{
    //References
    //Only include these if we are not using DAO
    using System.Data;
    using System.Data.SqlClient;

    public class MailMergeSettings
	{
		//I/O Variables
		private SqlDataReader   objReader;
        private SqlConnection   objConnection;
        private string strSQL;
        private SqlCommand      objCommand;
        private SqlTransaction  objTransaction;

		//Data Variables
        private int intID;
        private string strOutput;
        private int intClientPos;
        private int intJobPos;
        private int intOfficePos;
        private int intDepartmentPos;
        private int intYearPos;
        private bool boolFolderStructure;
        private bool boolUseClientName;
        private bool boolClientNameFirst;
        private bool boolUseJobName;
        private bool boolJobNameFirst;
		
        //Other Variables
		private string strErrMsg;

		//Initialise the database fields
		public void InitDatabaseFields()
		{
            // Resets every value except ID, so calling this on an existing instance keeps its ID.
            strOutput = "";
            intClientPos = 0;
            intJobPos = 0;
            intOfficePos = 0;
            intDepartmentPos = 0;
            intYearPos = 0;
            boolFolderStructure = false;
            boolUseClientName = false;
            boolClientNameFirst = false;
            boolUseJobName = false;
            boolJobNameFirst = false;
			strErrMsg = "";
   		}


        //Property Procedures
        public int ID
        {
            get
            {
                return intID;
            }
            set
            {
                intID = value;
            }
        }

        public string Output
        {
            get
            {
                return strOutput;
            }
            set
            {
                strOutput = value;
            }
        }

        public int ClientPos
        {
            get
            {
                return intClientPos;
            }
            set
            {
                intClientPos = value;
            }
        }

        public int JobPos
        {
            get
            {
                return intJobPos;
            }
            set
            {
                intJobPos = value;
            }
        }

        public int OfficePos
        {
            get
            {
                return intOfficePos;
            }
            set
            {
                intOfficePos = value;
            }
        }

        public int DepartmentPos
        {
            get
            {
                return intDepartmentPos;
            }
            set
            {
                intDepartmentPos = value;
            }
        }

        public int YearPos
        {
            get
            {
                return intYearPos;
            }
            set
            {
                intYearPos = value;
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
                boolFolderStructure = value;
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
                boolUseClientName = value;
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
		/// Read-only from outside; it is set to empty by InitDatabaseFields.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
		}

		/// <summary>
		/// Leaves Connection unset, so the caller must assign it before the object is used with the
		/// database.
		/// </summary>
		public MailMergeSettings()
		{
			 objTransaction	= null;
			 InitDatabaseFields();
		}
		/// <summary>
		/// Stores the connection the caller passes in, as given; this class never opens or closes
		/// it.
		/// </summary>
		public SqlConnection Connection
		{
			set
			{
				objConnection = value;
			}
			 get
			{
				return objConnection;
			}
	    }


        /// <summary>
        /// A null value is sent as an empty string rather than DBNull; any other value is trimmed
        /// at both ends, so " x " is stored as "x".
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			//Create a char parameter in the command object's parameter collection and sets value
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				strValue = strValue.Trim();	//Trailing spaces should be removed
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = strValue;
			}
		}

        /// <summary>
        /// Adds an Int-typed parameter; since an int cannot be null, it is always set to the given
        /// value.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
        }
	}
}
