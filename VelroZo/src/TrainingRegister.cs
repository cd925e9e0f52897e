/*
 * Keeps one training-register record in memory and moves it to and from the TrainingRegister table
 * through a SqlConnection the caller supplies. Callers set Connection and the ID, client, course,
 * staff, date and user properties, then call an insert, update, delete or fetch method. Each of
 * those methods closes the connection if it is open and reopens it before running its command. The
 * parameter helpers turn field values into typed SqlParameters and map unset dates to NULL. Each
 * method catches its own exceptions: the write methods return false, and the read methods return
 * whatever they had built.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public class TrainingRegister
    {
        private int intID;

        /// <summary>
        /// The default DateTime.MinValue has year 1, and AddDateParameter sends that as NULL, so an
        /// unset date is stored as NULL.
        /// </summary>
        private DateTime dtTrainingDate;


        private string strCourseName;


        private string strClientName;
        private string strProduct;

        private string strOrderDetails;

        private DateTime dtNull;

        private int intClientID;
        private int intCourseID;

        /// <summary>
        /// Every data method uses this connection and reads its State first, so it must be set
        /// before any of them is called.
        /// </summary>
        private SqlConnection objConnection;

        private int intStaffID;

        /// <summary>
        /// Written as CreatedBy on insert and as LastChangedBy on update.
        /// </summary>
        private int intCreatedByID;

        public int CreatedByID
        {
            get { return intCreatedByID; }
            set { intCreatedByID = value; }
        }

        public int StaffID
        {
            get { return intStaffID; }
            set { intStaffID = value; }
        }
        
        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }


        }

        public int CourseID
        {
            get { return intCourseID; }
            set { intCourseID = value; }


        }
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public string ClientName
        {
            get { return strClientName; }
            set { strClientName = value; }
        }

        public string CourseName
        {
            get { return strCourseName; }
            set { strCourseName = value; }
        }




        public DateTime TrainingDate
        {
            get { return dtTrainingDate; }
            set { dtTrainingDate = value; }
        }

        public SqlConnection Connection
        {
            get { return objConnection; }
            set { objConnection = value; }
        }

        #region pravate Function
        /// <summary>
        /// Trims the text first. Null, empty or all-whitespace input becomes DBNull, so "  " is
        /// stored as NULL rather than as an empty string.
        /// </summary>
        private void AddVarCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : Convert.DBNull);
            }
        }
        /// <summary>
        /// Stores the flag as the text "Yes" or "No" in a VarChar parameter, not as a bit value.
        /// </summary>
        private void AddboolParameter(SqlCommand objCmd, string strParameterName, bool boolValue)
        {
            if (boolValue == true)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "Yes";
            }
            else
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "No";
            }
        }
        /// <summary>
        /// Any date whose year is 1, such as an unset DateTime field, becomes DBNull. Any later
        /// date is sent unchanged.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1 ? dtValue : Convert.DBNull);
        }

        /// <summary>
        /// Zero is sent as 0, not NULL, so an unset course, client or staff ID is stored as 0.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        private void AddDecimalParameter(SqlCommand objCmd, string strParameterName, double strValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Decimal));
            objCmd.Parameters[strParameterName].Value = strValue;
        }

        #endregion

        /// <summary>
        /// Looks up the client whose ID is in intClientID and returns its name followed by its code
        /// in brackets. For example, name "Alpha" and code "A01" give "Alpha [A01]", and a blank
        /// code gives just "Alpha". As a side effect, the trimmed name is stored in the ClientName
        /// field.
        /// </summary>
        public string GetClientNameWithCode()
        {
            // This local variable hides the strClientName field, which the method reaches through
            // this.
            string strClientName = "";

            string strSql = "SELECT CL.Code, NCL.Name FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE CL.ID = @ClientID";
            try
            {
                // Closing first means the method always runs on a freshly opened connection,
                // whatever state an earlier call left it in.
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand(strSql, objConnection);
                objCmd.Parameters.AddWithValue("@ClientID", intClientID);
                SqlDataReader dr = objCmd.ExecuteReader();
                // If no client matches, the result stays empty and ClientName is unchanged.
                if (dr.Read())
                {

                    strClientName = dr["Code"].ToString().Trim();
                    this.strClientName = dr["Name"].ToString().Trim();

                    // The code is checked after trimming, so a code of only spaces counts as
                    // blank.
                    if (strClientName.Length > 0)
                        strClientName = this.strClientName + " [" + strClientName + "]";
                    else
                        strClientName = this.strClientName;
                }
                dr.Close();
                objCmd.Dispose();

            }
            catch (Exception xObj)
            {
            }
            // If the query throws, the exception is swallowed and the value built so far is
            // returned, which is empty if reading never succeeded.
            return strClientName;

        }

  

        /// <summary>
        /// Returns one row per register entry of the given client, joined to the client's name, the
        /// course description and the staff name. The left joins keep entries whose client, course
        /// or staff row is missing, with those columns NULL.
        /// </summary>
        public DataTable FetchGridData(int intClientID)
        {
            DataTable objDt = new DataTable();

            string strSql = "SELECT I.ID,CO.ID as CourseID ";
                  strSql += " ,I.ClientID,I.TrainingDate,N.name as ClientName,CO.Description as CourseName ,S.Name as StaffName ";
                  strSql +=" FROM TrainingRegister I Left Join Client C on C.id=I.ClientID left join Name N on N.id=C.NameID   ";
                  strSql +=" Left join Course CO on CO.ID=I.CourseID  ";
                  strSql +=" Left Join Staff S on S.ID=I.StaffID  ";
                  strSql +=" Where ClientID = @ClientID ";
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand(strSql, objConnection);
                // Uses the method parameter, which hides the intClientID field, so the ClientID
                // property is ignored here.
                objCmd.Parameters.AddWithValue("@ClientID", intClientID);
                SqlDataAdapter da = new SqlDataAdapter(objCmd);
                // An empty result still gives a table with its columns but no rows.
                da.Fill(objDt);
                da.Dispose();
                objConnection.Close();


            }
            catch (Exception xObj)
            {
            }
            // If an error occurs before Fill, the table comes back with no columns at all.
            return objDt;
        }

        /// <summary>
        /// Reads the entry whose ID is in intID and copies its client, course, staff, course name
        /// and training date into this object's properties.
        /// </summary>
        public DataTable FetchGridDataIndividual()
        {
            DataTable objDt = new DataTable();

            string strSql = "SELECT I.ID,I.TrainingDate,CO.ID as CourseID ";
                 strSql += " ,I.ClientID,N.name as ClientName,CO.Description as CourseName ,S.Name as StaffName,S.ID as StaffID ";
            strSql += " FROM TrainingRegister I Left Join Client C on C.id=I.ClientID left join Name N on N.id=C.NameID   ";
            strSql += " Left join Course CO on CO.ID=I.CourseID  ";
            strSql += " Left Join Staff S on S.ID=I.StaffID  ";
            strSql += " Where I.ID=@ID ";
            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand(strSql, objConnection);
                objCmd.Parameters.AddWithValue("@ID", intID);

                SqlDataReader objDr = null;

                objDr = objCmd.ExecuteReader();
                // If no row has that ID, every property keeps its previous value.
                if (objDr.Read())
                {

                    // A missing joined course or staff row gives a NULL column, which is read as 0.
                    this.ClientID = Convert.ToInt32(objDr["ClientID"]);
                    this.CourseID = objDr["CourseID"] == DBNull.Value ? 0 : Convert.ToInt32(objDr["CourseID"]);
                  
                    this.StaffID = objDr["StaffID"] == DBNull.Value ? 0 : Convert.ToInt32(objDr["StaffID"]);
                    // Convert.ToString turns a NULL course description into an empty string.
                    this.strCourseName = Convert.ToString(objDr["CourseName"]);

                    // A date that cannot be converted, such as NULL, is skipped, and TrainingDate
                    // keeps its previous value.
                    try
                    {
                        this.TrainingDate = Convert.ToDateTime(objDr["TrainingDate"]);
                    }
                    catch
                    {
                    }
                }
                objDr.Close();

                objConnection.Close();


            }
            catch (Exception xObj)
            {
            }
            return objDt;
        }




        /// <summary>
        /// Inserts the current field values as a new row and stamps CreatedOn with the current
        /// time. It then reads the new identity value back into ID. Returns true on success and
        /// false if any step throws.
        /// </summary>
        public bool InsertData()
        {

            try
            {

                SqlDataReader dr = null;
                // ID is reset first, so an insert that fails or returns no row leaves ID at 0.
                intID = 0;
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand();

                objCmd.Connection = objConnection;

                string strSql = "INSERT INTO  TrainingRegister(TrainingDate,CourseID,ClientID,StaffID,CreatedBy,CreatedOn)";
                strSql += "     VALUES ";
                strSql += "(@TrainingDate,@CourseID,@ClientID,@StaffID,@CreatedBy,@CreatedOn )";
                // The SELECT after the INSERT makes the batch return the identity value as a
                // one-row result, which ExecuteReader reads below.
                strSql += " SELECT @@IDENTITY AS ID ";

                AddDateParameter(objCmd, "@TrainingDate", this.dtTrainingDate);
                AddIntParameter(objCmd, "@CourseID", this.CourseID);
                AddIntParameter(objCmd, "@ClientID", this.ClientID);
                AddIntParameter(objCmd, "@StaffID", this.StaffID);
                AddIntParameter(objCmd, "@CreatedBy", CreatedByID);
                // DateTime.Now is the local clock of the machine running this code, not UTC.
                AddDateParameter(objCmd, "@CreatedOn", DateTime.Now);
               

                objCmd.CommandText = strSql;
                dr = objCmd.ExecuteReader();
                if (dr.Read())
                    this.intID = Convert.ToInt32(dr["ID"]);

                dr.Close();
                objCmd.Parameters.Clear();
                objCmd.Dispose();
                return true;


            }
            catch (Exception xObj)
            {
                return false;
            }

        }
        /// <summary>
        /// Overwrites the row with this ID using the current date, course, client and staff. It
        /// records CreatedByID as LastChangedBy and the current time as LastChangedOn. If no row
        /// has the ID, nothing is updated and the method still returns true.
        /// </summary>
        public bool UpdateData()
        {

            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand();

                objCmd.Connection = objConnection;
                string strSql = "Update  TrainingRegister set TrainingDate=@TrainingDate,CourseID=@CourseID,ClientID=@ClientID,StaffID=@StaffID,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn ";
                strSql += "  Where ID=@ID ";
                AddIntParameter(objCmd, "@ID", this.ID);
                // An unset TrainingDate has year 1 and clears the stored date to NULL.
                AddDateParameter(objCmd, "@TrainingDate", this.dtTrainingDate);
                // Unset IDs are written as 0, replacing whatever the row held.
                AddIntParameter(objCmd, "@CourseID", this.CourseID);
                AddIntParameter(objCmd, "@ClientID", this.ClientID);
                AddIntParameter(objCmd, "@StaffID", this.StaffID);
                AddIntParameter(objCmd, "@LastChangedBy", CreatedByID);
                AddDateParameter(objCmd, "@LastChangedOn", DateTime.Now);



           
                objCmd.CommandText = strSql;
                // The number of affected rows is ignored, so only an exception makes the method
                // return false.
                objCmd.ExecuteNonQuery();
                objCmd.Parameters.Clear();
                objCmd.Dispose();
                return true;


            }
            catch (Exception xObj)
            {
                return false;
            }

        }

        /// <summary>
        /// Removes the row whose ID equals the ID property. Returns true even if no row matched,
        /// and false only when an exception is thrown.
        /// </summary>
        public bool DeleteData()
        {

            try
            {
                if (objConnection.State == ConnectionState.Open)
                    objConnection.Close();
                objConnection.Open();

                SqlCommand objCmd = new SqlCommand();

                objCmd.Connection = objConnection;
                string strSql = "Delete from TrainingRegister  Where ID=@ID ";
                // Only the ID is sent; the other properties play no part in the delete.
                AddIntParameter(objCmd, "@ID", this.ID);




                objCmd.CommandText = strSql;
                objCmd.ExecuteNonQuery();
                objCmd.Parameters.Clear();
                objCmd.Dispose();
                return true;


            }
            catch (Exception xObj)
            {
                return false;
            }

        }


    }
}
