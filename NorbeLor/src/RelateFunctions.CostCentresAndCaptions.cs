/*
 * Provides shared static helpers for the Relate forms. They produce the next reference number for
 * journal rows, find the default and suspense cost centres, and translate or restore control
 * captions against an XML word list. The numbering helpers run on the shared RelateVariables.Conn
 * and leave it open. The cost-centre helpers open their own connections from
 * RelateVariables.ConnectionString. The caption helpers walk a control tree recursively, passing
 * each caption through ReadXml to translate it or through GetSourceCaptionFromXml to map it back,
 * so the two should be applied as a pair.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Relate;
using Relate.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Grid;
using VelroZo;
using System.IO;
using System.Xml;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        #region Misc

        /// <summary>
        /// Returns the next numeric reference for one transaction type in the current year, as the
        /// highest numeric value of FieldName plus one. FieldName and TableName are pasted into the
        /// SQL text, so they must be real column and table names. Only TranType is passed as a
        /// parameter.
        /// </summary>
        public static string GenerateNextSerialNo(string TableName, string FieldName, string TranType)
        {
            string SQLStatement;

            // The isnumeric filter keeps the cast to int from failing on non-numeric rows, and
            // YearFlag = 'C' limits the search to current-year rows.
            SQLStatement = "SELECT Max(cast(" + FieldName + " as int)) MaxRefNo FROM " + TableName.Trim() +
                " ";

            SQLStatement = SQLStatement + "WHERE TranType = @TranType ";
            SQLStatement = SQLStatement + "AND isnumeric(" + FieldName + ") > 0 ";
            SQLStatement = SQLStatement + "AND YearFlag = 'C' ";

            string strMaxRefNo = "";

            SqlCommand cmd = null;
            SqlDataReader aReader = null;

            try
            {
                // Runs on the shared connection, opening it only if it is closed. The reader and
                // command are released afterwards, but the connection itself stays open for later
                // callers.
                cmd = new SqlCommand(SQLStatement, RelateVariables.Conn);
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                { RelateVariables.Conn.Open(); }

                cmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                cmd.Parameters["@TranType"].Value = TranType.Trim();

                aReader = cmd.ExecuteReader();

                strMaxRefNo = "";
                if (aReader.Read())
                {
                    // When no row matches, Max still returns one row whose value is DBNull.Value,
                    // which is not null. Convert.ToInt32 then throws, and the catch below returns
                    // "1". When the highest stored value is 41, the result is "42".
                    if (aReader["MaxRefNo"] != null)
                    {
                        strMaxRefNo = Convert.ToString(Convert.ToInt32(aReader["MaxRefNo"]) + 1);
                        cmd.Dispose();
                        aReader.Close();

                        return strMaxRefNo.Trim();
                    }
                }

                cmd.Dispose();
                aReader.Close();

                // Fallback for a reader that yields no row at all.
                if (strMaxRefNo == "") strMaxRefNo = "1";

                return strMaxRefNo.Trim();
            }
            catch (Exception myException)
            {
                // On any failure the method still returns a number ("1" unless a value was already
                // built), so callers never get an empty string. The exception text is captured but
                // not shown.
                if (strMaxRefNo == "")
                    strMaxRefNo = "1";

                string strErrMsg = myException.ToString();
                if (aReader != null) aReader.Close();
                cmd.Dispose();

                return strMaxRefNo.Trim();
            }
        }

        /// <summary>
        /// Works like GenerateNextSerialNo, but purchase invoices and purchase credit notes draw
        /// from one common sequence, so a new document of either type gets the highest number
        /// across both plus one.
        /// </summary>
        public static string GenerateSameSequencePurchaseBillCRN(string TableName, string FieldName)
        {
            string SQLStatement;

            SQLStatement = "SELECT Max(cast(" + FieldName + " as int)) MaxRefNo FROM " + TableName.Trim() +
                " ";

            // Both transaction types are fixed in the SQL, so this command takes no parameters.
            SQLStatement = SQLStatement + "WHERE TranType in ('Purchase Invoice','Purchase Credit Note') ";
            SQLStatement = SQLStatement + "AND isnumeric(" + FieldName + ") > 0 ";
            SQLStatement = SQLStatement + "AND YearFlag = 'C' ";

            string strMaxRefNo = "";

            SqlCommand cmd = null;
            SqlDataReader aReader = null;

            try
            {
                cmd = new SqlCommand(SQLStatement, RelateVariables.Conn);
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                { RelateVariables.Conn.Open(); }
                aReader = cmd.ExecuteReader();

                strMaxRefNo = "";
                if (aReader.Read())
                {
                    if (aReader["MaxRefNo"] != null)
                    {
                        strMaxRefNo = Convert.ToString(Convert.ToInt32(aReader["MaxRefNo"]) + 1);
                        cmd.Dispose();
                        aReader.Close();

                        return strMaxRefNo.Trim();
                    }
                }

                cmd.Dispose();
                aReader.Close();

                if (strMaxRefNo == "") strMaxRefNo = "1";

                return strMaxRefNo;
            }
            catch (Exception myException)
            {
                if (strMaxRefNo == "")
                    strMaxRefNo = "1";

                string strErrMsg = myException.ToString();
                if (aReader != null) aReader.Close();
                cmd.Dispose();

                return strMaxRefNo;
            }
        }

        /// <summary>
        /// Returns the highest RefNo already used by current-year receipts for the given DocNo, not
        /// that value plus one. It returns an empty string when there is none or when the query
        /// fails.
        /// </summary>
        public static string GenerateNextSerialNo(string DocNo)
        {
            string SQLStatement;

            // Max runs on RefNo without a cast, so the ordering follows the column's own type.
            SQLStatement = "SELECT Max(RefNo) as MaxRefNo FROM JOURNAL ";
            SQLStatement += "WHERE TranType = 'Receipt' ";
            SQLStatement += "AND YearFlag = 'C' AND DOCNO = @DOCNO";

            string strMaxRefNo = "";

            SqlCommand cmd = null;
            SqlDataReader aReader = null;
            try
            {
                cmd = new SqlCommand(SQLStatement, RelateVariables.Conn);
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                { RelateVariables.Conn.Open(); }

                cmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                cmd.Parameters["@DOCNO"].Value = DocNo;

                aReader = cmd.ExecuteReader();

                strMaxRefNo = "";
                if (aReader.Read())
                {
                    // A NULL Max comes back as DBNull, whose ToString is "", so an unmatched DocNo
                    // falls through and returns "".
                    if (aReader["MaxRefNo"].ToString() != "")
                    {
                        strMaxRefNo = aReader["MaxRefNo"].ToString().Trim();
                        cmd.Dispose();
                        aReader.Close();

                        return strMaxRefNo;
                    }
                }

                cmd.Dispose();
                aReader.Close();

                return strMaxRefNo.Trim();
            }
            catch (Exception myException)
            {
                string strErrMsg = myException.ToString();
                if (aReader != null) aReader.Close();
                cmd.Dispose();

                return strMaxRefNo.Trim();
            }
        }

        /// <summary>
        /// Looks for a current-year receipt with this DocNo and RefNo. It returns that RefNo
        /// trimmed if the row exists, and an empty string if it does not or the query fails, so
        /// callers can test for a duplicate reference by checking for a non-empty result.
        /// </summary>
        public static string CheckReferenceNumber(string DocNo, string RefNo)
        {
            string SQLStatement;

            SQLStatement = "SELECT RefNo FROM JOURNAL ";
            SQLStatement += "WHERE TranType = 'Receipt' ";
            SQLStatement += "AND YearFlag = 'C' AND DOCNO = @DOCNO AND RefNo = @RefNo";

            string ReturnRefNo = "";

            SqlCommand cmd = null;
            SqlDataReader aReader = null;
            try
            {
                cmd = new SqlCommand(SQLStatement, RelateVariables.Conn);
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                { RelateVariables.Conn.Open(); }

                cmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                cmd.Parameters["@DOCNO"].Value = DocNo;
                cmd.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                cmd.Parameters["@RefNo"].Value = RefNo;

                aReader = cmd.ExecuteReader();

                ReturnRefNo = "";
                if (aReader.Read())
                {
                    if (aReader["RefNo"].ToString() != "")
                    {
                        ReturnRefNo = aReader["RefNo"].ToString().Trim();
                        cmd.Dispose();
                        aReader.Close();

                        return ReturnRefNo;
                    }
                }

                cmd.Dispose();
                aReader.Close();

                return ReturnRefNo.Trim();
            }
            catch (Exception myException)
            {
                string strErrMsg = myException.ToString();
                if (aReader != null) aReader.Close();
                cmd.Dispose();

                return ReturnRefNo.Trim();
            }
        }
        
		/// <summary>
		/// Returns the cost centre ID to use by default. The lowest-ID cost centre is used unless
		/// cost centres are switched on and more than one exists, in which case
		/// RelateSettings.DefaultCostCentreID is used. Any exception yields 0.
		/// </summary>
		public static int GetDefaultCostCentreID()
        {
            int intDefaultCCID = 0;
            SqlConnection aConn = null;

            try
            {
                aConn = new SqlConnection(RelateVariables.ConnectionString);
                
				// Seeds a cost centre with code "000" when the record count for ID > 0 is zero, so
				// the lookups below have a row to find. A failed insert is reported to the user
				// and the method carries on.
				if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") == 0)
                {
                    CostCentre aSup = new CostCentre();
                    // aConn is created from the connection string and handed to the CostCentre
                    // object. It is not opened in this method.
                    aSup.Connection = aConn;
                    aSup.Code = "000";
                    aSup.Description = "Default Cost Centre";
                    aSup.UserID = RelateVariables.StaffID;
                    if (!aSup.InsertData())
                        RelateMessage.ShowException("Add Default Cost Centre", aSup.ErrorMsg);
                }

                // Computed before the setting check, so with a single cost centre the configured
                // default is ignored.
                intDefaultCCID = RelateFunctions.GetFirstCCID();

                if (RelateSettings.UseCostCentre == "Yes")
                {
                    if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") > 1)
                        intDefaultCCID = RelateSettings.DefaultCostCentreID;
                }

                aConn.Close();
                aConn.Dispose();

                return intDefaultCCID;
            }
            catch
            {
                // The catch closes the local connection and returns 0 in place of an ID.
                aConn.Close();
                aConn.Dispose();

                return 0;
            }
        }

		/// <summary>
		/// Same selection rule as GetDefaultCostCentreID, including creating the "000" row on an
		/// empty table, but it returns the Code. It returns an empty string on failure.
		/// </summary>
		public static string GetDefaultCostCentreCode()
        {
            string strDefaultCCCode = "";
            SqlConnection aConn = null;

            try
            {
                aConn = new SqlConnection(RelateVariables.ConnectionString);

                if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") == 0)
                {
                    CostCentre aSup = new CostCentre();
                    aSup.Connection = aConn;
                    aSup.Code = "000";
                    aSup.Description = "Default Cost Centre";
                    aSup.UserID = RelateVariables.StaffID;
                    if (!aSup.InsertData())
                        RelateMessage.ShowException("Add Default Cost Centre", aSup.ErrorMsg);
                }

                strDefaultCCCode = RelateFunctions.GetFirstCCCode();

                if (RelateSettings.UseCostCentre == "Yes")
                {
                    // Reads the Code column of the configured default row through GetString with
                    // the stored ID.
                    if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") > 1)
                        strDefaultCCCode = RelateFunctions.GetString("CostCentre", "Code",
                            RelateSettings.DefaultCostCentreID);
                }

                aConn.Close();
                aConn.Dispose();

                return strDefaultCCCode.Trim();
            }
            catch
            {
                aConn.Close();
                aConn.Dispose();

                return "";
            }
        }

		/// <summary>
		/// Same selection rule again, returning the Description of the chosen cost centre, or an
		/// empty string on failure.
		/// </summary>
		public static string GetDefaultCostCentreName()
        {
            string strDefaultCCName = "";
            SqlConnection aConn = null;

            try
            {
                aConn = new SqlConnection(RelateVariables.ConnectionString);
                
				if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") == 0)
                {
                    CostCentre aSup = new CostCentre();
                    aSup.Connection = aConn;
                    aSup.Code = "000";
                    aSup.Description = "Default Cost Centre";
                    aSup.UserID = RelateVariables.StaffID;
                    if (!aSup.InsertData())
                        RelateMessage.ShowException("Add Default Cost Centre", aSup.ErrorMsg);
                }

                strDefaultCCName = RelateFunctions.GetFirstCCName();

                if (RelateSettings.UseCostCentre == "Yes")
                {
                    if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") > 1)
                        strDefaultCCName = RelateFunctions.GetString("CostCentre", "Description",
                            RelateSettings.DefaultCostCentreID);
                }

                aConn.Close();
                aConn.Dispose();

                return strDefaultCCName.Trim();
            }
            catch
            {
                aConn.Close();
                aConn.Dispose();

                return "";
            }
        }

        /// <summary>
        /// Returns the ID of the CostCentre row with the smallest ID, using its own connection. It
        /// returns 0 when the table is empty or the query fails.
        /// </summary>
        private static int GetFirstCCID()
        {
            int CCId = 0;
            // The min(ID) subquery has no ID > 0 filter, unlike the record counts used by its
            // callers, so a row with ID zero or below would be picked first.
            string SQLStatement1 = "Select * from CostCentre where id in (Select min(ID) from CostCentre)";
            SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmda1 = new SqlCommand(SQLStatement1, myConnection);
            try
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }

                myConnection.Open();
                SqlDataReader aReader = null;
                aReader = cmda1.ExecuteReader();

                if (aReader.Read())
                {
                    CCId = Convert.ToInt32(aReader["ID"]);
                }

                aReader.Close();
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return CCId;
            }
            catch
            {
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return 0;
            }
        }

        /// <summary>
        /// Returns the trimmed Code of the lowest-ID cost centre, or an empty string when there is
        /// none or on error.
        /// </summary>
        private static string GetFirstCCCode()
        {
            string ccCode = "";
            string SQLStatement1 = "Select * from CostCentre where id in (Select min(ID) from CostCentre)";
            SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmda1 = new SqlCommand(SQLStatement1, myConnection);
            try
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }

                myConnection.Open();
                SqlDataReader aReader = null;
                aReader = cmda1.ExecuteReader();

                if (aReader.Read())
                {
                    ccCode = aReader["Code"].ToString();
                }

                aReader.Close();
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return ccCode.Trim();
            }
            catch
            {
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return "";
            }
        }

        /// <summary>
        /// Returns the trimmed Description of the lowest-ID cost centre, or an empty string when
        /// there is none or on error.
        /// </summary>
        private static string GetFirstCCName()
        {
            string strOut = "";;
            string SQLStatement1 = "Select * from CostCentre where id in (Select min(ID) from CostCentre)";
            SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand cmda1 = new SqlCommand(SQLStatement1, myConnection);
            try
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }

                myConnection.Open();
                SqlDataReader aReader = null;
                aReader = cmda1.ExecuteReader();

                if (aReader.Read())
                {
                    strOut = aReader["Description"].ToString();
                }

                aReader.Close();
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return strOut.Trim();
            }
            catch
            {
                myConnection.Close();
                myConnection.Dispose();
                cmda1.Dispose();

                return "";
            }
        }

		/// <summary>
		/// Picks the suspense cost centre by the same rule as the default helpers: the lowest-ID
		/// row, replaced by RelateSettings.SuspenseCostCentreID only when cost centres are on and
		/// more than one exists. Unlike those helpers, it never creates a cost centre and has no
		/// exception handling of its own.
		/// </summary>
		public static int GetSuspenseCostCentreID()
        {
            int intSuspenseCCID = RelateFunctions.GetFirstCCID(); ;

            if (RelateSettings.UseCostCentre == "Yes")
            {
                if (GetRecordCount("CostCentre", "Where ID > 0") > 1)
                    intSuspenseCCID = RelateSettings.SuspenseCostCentreID;
            }

            return intSuspenseCCID;
        }

		/// <summary>
		/// Returns the Code of the cost centre chosen by the suspense rule.
		/// </summary>
		public static string GetSuspenseCostCentreCode()
        {
            string strSuspenseCCCode = RelateFunctions.GetFirstCCCode();

            if (RelateSettings.UseCostCentre == "Yes")
            {
                if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") > 1)
                    strSuspenseCCCode = RelateFunctions.GetString("CostCentre", "Code",
                        RelateSettings.SuspenseCostCentreID);
            }

            return strSuspenseCCCode.Trim();
        }

		/// <summary>
		/// Returns the Description of the cost centre chosen by the suspense rule.
		/// </summary>
		public static string GetSuspenseCostCentreName()
        {
            string strSuspenseCCName = RelateFunctions.GetFirstCCName();

            if (RelateSettings.UseCostCentre == "Yes")
            {
                if (RelateFunctions.GetRecordCount("CostCentre", "Where ID > 0") > 1)
                    strSuspenseCCName = RelateFunctions.GetString("CostCentre", "Description",
                        RelateSettings.SuspenseCostCentreID);
            }

            return strSuspenseCCName.Trim();
        }

        /// <summary>
        /// Rounds to intDigit decimal places by scaling by 10^intDigit, taking floor(x + 0.5) and
        /// scaling back. Round(1.25, 1) scales to 12.5, floors 13.0 to 13 and returns 1.3.
        /// Round(-1.25, 1) scales to -12.5, floors -12.0 to -12 and returns -1.2, so an exact half
        /// always moves toward the larger value.
        /// </summary>
        public static double Round(double dblVal, int intDigit)
        {
            // The scaled value goes through Convert.ToString and back before rounding, so the
            // floor works on the default text form of the product.
            double RValue = Convert.ToDouble(Convert.ToString((dblVal) * (Math.Pow(10, (intDigit)))));

            // For every input, sign times the absolute value of the floor equals the floor itself.
            // Values between -0.5 and 0 give 0.
            RValue = Math.Sign(RValue) * (Math.Abs(Math.Floor(RValue + 0.5)));
            return RValue / (Math.Pow(10, (intDigit)));
        }
        /// <summary>
        /// Rewrites NULL CostCentreID values in Journal to 0, so that later queries comparing
        /// cost-centre IDs also match those rows. It opens a fresh connection for the update.
        /// </summary>
        public static void UpdateDataForCostCentre()
        {
            string SQL_Str = "Update Journal Set CostCentreID=0 where CostCentreID is Null";
            SqlConnection cn = new SqlConnection(RelateVariables.ConnectionString);
            if (cn.State == ConnectionState.Open)
            {
                cn.Close();
            }
            cn.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.CommandText = SQL_Str;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Builds "Version Major.Minor Build N" from the running assembly's version, or returns an
        /// empty string if reading it fails.
        /// </summary>
        public static string DriveVersionInfo()
        {
            try
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                System.Reflection.AssemblyName aName = asm.GetName();

                string s = "Version " + aName.Version.Major.ToString() + "." + aName.Version.Minor.ToString()
                    + " Build " + aName.Version.Build.ToString();
                return s.Trim();
            }
            catch
            {
                return "";
            }
        }

       /// <summary>
       /// Same as DriveVersionInfo without the build part, giving "Version Major.Minor".
       /// </summary>
       public static string DriveShortVersionInfo()
        {
            try
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                System.Reflection.AssemblyName aName = asm.GetName();
                
                string s = "Version " + aName.Version.Major.ToString() + "." + aName.Version.Minor.ToString();
                return s.Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Writes a record count to the shared status panel and does nothing when no panel is set.
        /// A negative count blanks the panel with a space, 0 shows "No Record", 1 shows "1 Record",
        /// and 25 shows "25 Records".
        /// </summary>
        public static void SetRecordCountStatus(int TotalRecords)
        {
            if (RelateVariables.RecordStatusPanel == null)
            {
                return;
            }
            else if (TotalRecords < 0)
            {
                RelateVariables.RecordStatusPanel.Text = " ";
            }
            else if (TotalRecords == 0)
            {
                RelateVariables.RecordStatusPanel.Text = "No Record";
            }
            else if (TotalRecords == 1)
            {
                RelateVariables.RecordStatusPanel.Text = TotalRecords.ToString() + " Record";
            }
            else if (TotalRecords > 1)
            {
                RelateVariables.RecordStatusPanel.Text = TotalRecords.ToString() + " Records";
            }
        }

        /// <summary>
        /// Returns the cost-centre split of one nominal account as a table with ID, Code,
        /// Description and Percentage columns. When cost centres are off, or the account has no
        /// breakdown rows, the table holds a single row for the default cost centre at 0 percent.
        /// Any exception returns null, not a partial table.
        /// </summary>
        public static DataTable GetNominalCostCentreSplit(int NominalID)
        {
            string SQLStatement;
            bool ExistsFlg = false;
            int intDefaultCCID = 0;

            SqlConnection SybaseConn = null;
            SqlCommand aCom = null;
            SqlDataReader aReader = null;
            DataTable dtb = null;

            try
            {
                dtb = new DataTable();
                dtb.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtb.Columns.Add("Code", System.Type.GetType("System.String"));
                dtb.Columns.Add("Description", System.Type.GetType("System.String"));
                dtb.Columns.Add("Percentage", System.Type.GetType("System.Decimal"));

                // Breakdown rows are read only when the setting is exactly "Yes". Otherwise the
                // default row below is always used.
                if (RelateSettings.UseCostCentre == "Yes")
                {
                    SybaseConn = new SqlConnection(RelateVariables.ConnectionString);
                    
					// Joins NominalAnalysis to NominalCCBreakdown and CostCentre, so a breakdown
					// row whose cost centre no longer exists is left out.
					SQLStatement = "SELECT NA.ID NominalID, NCC.CostCentreID, CC.Code CostCentreCode, ";
                    SQLStatement += "CC.Description CostCentreDesc, NCC.Percentage ";
                    SQLStatement += "FROM NominalAnalysis NA, NominalCCBreakdown NCC, CostCentre CC ";
                    SQLStatement += "WHERE NA.ID = @NominalID  ";
                    SQLStatement += "AND NA.ID = NCC.NominalID AND NCC.CostCentreID = CC.ID  ";
                    
					aCom = new SqlCommand();
                    aCom.CommandText = SQLStatement;

                    aCom.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                    aCom.Parameters["@NominalID"].Value = NominalID;

                    aCom.Connection = SybaseConn;
                    aCom.Connection.Open();

                    aReader = aCom.ExecuteReader();

                    // ExistsFlg records that at least one breakdown row was found, which stops the
                    // default row from being added.
                    while (aReader.Read())
                    {
                        ExistsFlg = true;
                        dtb.Rows.Add(new object[] { Convert.ToInt32(aReader["CostCentreID"]), 
							Convert.ToString(aReader["CostCentreCode"]), Convert.ToString(aReader["CostCentreDesc"]), 
							Convert.ToDouble(aReader["Percentage"]) });
                    }
                    aReader.Close();
                    SybaseConn.Close();
                    SybaseConn.Dispose();
                    aCom.Dispose();
                }

                // The fallback row uses GetDefaultCostCentreID, which may insert the "000" cost
                // centre when the table is empty.
                if (!ExistsFlg)
                {
                    intDefaultCCID = RelateFunctions.GetDefaultCostCentreID();

                    dtb.Rows.Add(new object[] { intDefaultCCID, RelateFunctions.GetString("CostCentre",
						"Code", intDefaultCCID), RelateFunctions.GetString("CostCentre", "Description", 
						intDefaultCCID), 0});
                }

                return dtb;
            }
            catch (Exception myException)
            {
                string strErrMsg = myException.Message.ToString();
                if (aReader != null) aReader.Close();
                aCom.Dispose();
                return null;
            }
        }


        #endregion

        #region Multi Lingual Support

        /// <summary>
        /// Translates the captions of a control and all its descendants in place through ReadXml.
        /// The form's own title is translated first, then each named child by its exact runtime
        /// type name, and the method then recurses into that child. Children with an empty Name are
        /// skipped together with everything inside them.
        /// </summary>
        public static void LebelCaptionChange(Control ParentControl)
        {
            // The title is translated when the control is a form whose class derives from Form
            // directly, or one level further down through an intermediate base form.
            if (ParentControl.GetType().Name == "Forms")
                ParentControl.Text = ReadXml(ParentControl.Text);

            if (ParentControl.GetType().BaseType.Name.ToString() == "Form")
                ParentControl.Text = ReadXml(ParentControl.Text);

            if (ParentControl.GetType().BaseType.BaseType.Name.ToString() == "Form")
                ParentControl.Text = ReadXml(ParentControl.Text);

            int Ctrlcnt = ParentControl.Controls.Count;
            for (int i = 0; i < Ctrlcnt; i++)
            {
                Control thisControl = ParentControl.Controls[i];

                string strContTest = thisControl.Name;
                if (strContTest != "")
                {
                    // Matching uses the exact type name, so a subclass of Label or GroupBox is not
                    // translated here. Its own children are still visited by the recursive call.
                    string TypeName = thisControl.GetType().Name;
                    if (TypeName == "RelateLabel")
                    {
                        RelateLabel aRelLabel = thisControl as RelateLabel;
                        aRelLabel.Text = ReadXml(aRelLabel.Text);
                        thisControl = aRelLabel;
                    }

                    if (TypeName == "Label")
                    {
                        Label aLbl = thisControl as Label;
                        aLbl.Text = ReadXml(aLbl.Text);
                        thisControl = aLbl;
                    }

                    // Both grid types translate the column captions of their default view, and
                    // only when that view is a GridView.
                    if (TypeName == "RelateEntryGridControl")
                    {
                        RelateEntryGridControl aRelGrid = thisControl as RelateEntryGridControl;
                        GridView grdView = aRelGrid.DefaultView as GridView;
                        if (grdView != null) ChangeGridColumn(grdView);
                    }

                    if (TypeName == "RelateGridControl")
                    {
                        RelateGridControl aRelGrid = thisControl as RelateGridControl;
                        GridView grdView = aRelGrid.DefaultView as GridView;
                        if (grdView != null) ChangeGridColumn(grdView);
                    }

                    if (TypeName == "RelateTreeList")
                    {
                        RelateTreeList aRelTreeGrid = thisControl as RelateTreeList;
                        if (aRelTreeGrid != null) ChangeGridColumn(aRelTreeGrid);
                    }

                    // RelateTreeView and the plain TreeView go to different helpers, so their node
                    // captions are translated at different depths.
                    if (TypeName == "RelateTreeView")
                    {
                        RelateTreeView aRelTreeGrid = thisControl as RelateTreeView;
                        if (aRelTreeGrid != null) ChangeGridSubNodesColumn(aRelTreeGrid);
                    }

                    if (TypeName == "RadioButton")
                    {
                        RadioButton aRadBtn = thisControl as RadioButton;
                        aRadBtn.Text = ReadXml(aRadBtn.Text);
                        thisControl = aRadBtn;
                    }

                    if (TypeName == "GroupBox")
                    {
                        GroupBox aGrpBox = thisControl as GroupBox;
                        aGrpBox.Text = ReadXml(aGrpBox.Text);
                        thisControl = aGrpBox;
                    }

                    if (TypeName == "TreeView")
                    {
                        System.Windows.Forms.TreeView aRelTreeGrid = thisControl as System.Windows.Forms.TreeView;
                        if (aRelTreeGrid != null) ChangeGridColumn(aRelTreeGrid);
                    }

                    // Tab page titles are translated here. The controls inside each page are
                    // reached through the recursive call.
                    if (TypeName == "TabControl")
                    {
                        System.Windows.Forms.TabControl aTbCtrl = thisControl as System.Windows.Forms.TabControl;
                        if (aTbCtrl != null) ChangeTabCaption(aTbCtrl);
                    }

                    // The recursion runs for every named child whatever its type, so controls
                    // nested in panels and tab pages are covered.
                    LebelCaptionChange(thisControl);
                }
            }
        }

        /// <summary>
        /// Reverses LebelCaptionChange: it walks the same tree and maps each translated caption
        /// back through GetSourceCaptionFromXml, so captions can be restored before re-translating.
        /// </summary>
        public static void LabelCaptionChangeToOriginal(Control ParentControl)
        {
            if (ParentControl.GetType().Name == "Forms")
                ParentControl.Text = ReadXml(ParentControl.Text);

            if (ParentControl.GetType().BaseType.Name.ToString() == "Form")
                ParentControl.Text = GetSourceCaptionFromXml(ParentControl.Text);

            if (ParentControl.GetType().BaseType.BaseType.Name.ToString() == "Form")
                ParentControl.Text = GetSourceCaptionFromXml(ParentControl.Text);

            int Ctrlcnt = ParentControl.Controls.Count;

            for (int i = 0; i < Ctrlcnt; i++)
            {
                Control thisControl = ParentControl.Controls[i];
                string strContTest = thisControl.Name;
                if (strContTest != "")
                {
                    string TypeName = thisControl.GetType().Name;
                    if (TypeName == "RelateLabel")
                    {
                        RelateLabel aRelLabel = thisControl as RelateLabel;
                        aRelLabel.Text = GetSourceCaptionFromXml(aRelLabel.Text);
                        thisControl = aRelLabel;
                    }

                    if (TypeName == "Label")
                    {
                        Label aLbl = thisControl as Label;
                        aLbl.Text = GetSourceCaptionFromXml(aLbl.Text);
                        thisControl = aLbl;
                    }

                    if (TypeName == "RelateEntryGridControl")
                    {
                        RelateEntryGridControl aRelGrid = thisControl as RelateEntryGridControl;
                        GridView grdView = aRelGrid.DefaultView as GridView;
                        if (grdView != null) GetGridColumnSourceCaption(grdView);
                    }

                    // Only the second-level nodes of a RelateTreeView are mapped back here.
                    if (TypeName == "RelateTreeView")
                    {
                        RelateTreeView aRelTreeGrid = thisControl as RelateTreeView;
                        if (aRelTreeGrid != null) GetGridColumnSubNodesSourceCaption(aRelTreeGrid);
                    }

                    if (TypeName == "RadioButton")
                    {
                        RadioButton aRadBtn = thisControl as RadioButton;
                        aRadBtn.Text = GetSourceCaptionFromXml(aRadBtn.Text);
                        thisControl = aRadBtn;
                    }

                    if (TypeName == "GroupBox")
                    {
                        GroupBox aGrpBox = thisControl as GroupBox;
                        aGrpBox.Text = GetSourceCaptionFromXml(aGrpBox.Text);
                        thisControl = aGrpBox;
                    }

                    if (TypeName == "TreeView")
                    {
                        System.Windows.Forms.TreeView aRelTreeGrid = thisControl as System.Windows.Forms.TreeView;
                        if (aRelTreeGrid != null) GetGridColumnSourceCaption(aRelTreeGrid);
                    }

                    if (TypeName == "RelateGridControl")
                    {
                        RelateGridControl aRelGrid = thisControl as RelateGridControl;
                        GridView grdView = aRelGrid.DefaultView as GridView;
                        if (grdView != null) GetGridColumnSourceCaption(grdView);
                    }

                    if (TypeName == "RelateTreeList")
                    {
                        RelateTreeList aRelTreeGrid = thisControl as RelateTreeList;
                        if (aRelTreeGrid != null) GetGridColumnSourceCaption(aRelTreeGrid);
                    }

                    if (TypeName == "TabControl")
                    {
                        System.Windows.Forms.TabControl aTbCtrl = thisControl as System.Windows.Forms.TabControl;
                        if (aTbCtrl != null) ChangeTabCaptionToOriginal(aTbCtrl);
                    }

                    // Recurses into each named child, as in the translate pass.
                    LabelCaptionChangeToOriginal(thisControl);
                }
            }
        }

        /// <summary>
        /// Maps every TreeList column caption back to its source text.
        /// </summary>
        public static void GetGridColumnSourceCaption(TreeList grdTree)
        {
            TreeList aGridView = null;

            aGridView = grdTree;

            for (int i = 0; i <= aGridView.Columns.Count - 1; i++)
            {
                aGridView.Columns[i].Caption = GetSourceCaptionFromXml(aGridView.Columns[i].Caption);
            }
        }

        /// <summary>
        /// Maps only the top-level node texts of a TreeView back to their source text. Deeper nodes
        /// are left as they are.
        /// </summary>
        public static void GetGridColumnSourceCaption(System.Windows.Forms.TreeView grdTree)
        {
            System.Windows.Forms.TreeView aGridView = null;

            aGridView = grdTree;

            for (int i = 0; i <= aGridView.Nodes.Count - 1; i++)
            {
                aGridView.Nodes[i].Text = GetSourceCaptionFromXml(aGridView.Nodes[i].Text);
            }
        }

        /// <summary>
        /// Maps only the child nodes one level below each top-level node. The top-level node texts
        /// themselves are not changed.
        /// </summary>
        public static void GetGridColumnSubNodesSourceCaption(System.Windows.Forms.TreeView grdTree)
        {
            System.Windows.Forms.TreeView aGridView = null;

            aGridView = grdTree;

            for (int i = 0; i <= aGridView.Nodes.Count - 1; i++)
            {
                for (int j = 0; j < aGridView.Nodes[i].Nodes.Count; j++)
                    aGridView.Nodes[i].Nodes[j].Text = GetSourceCaptionFromXml(aGridView.Nodes[i].Nodes[j].Text);
            }
        }

        /// <summary>
        /// Translates every tab page title of the TabControl through ReadXml.
        /// </summary>
        public static void ChangeTabCaption(System.Windows.Forms.TabControl tabctrl)
        {
            System.Windows.Forms.TabControl aTabCtrl = null;

            aTabCtrl = tabctrl;

            for (int i = 0; i < aTabCtrl.TabPages.Count; i++)
            {
                aTabCtrl.TabPages[i].Text = ReadXml(aTabCtrl.TabPages[i].Text);
            }
        }

        /// <summary>
        /// Maps every tab page title back through GetSourceCaptionFromXml.
        /// </summary>
        public static void ChangeTabCaptionToOriginal(System.Windows.Forms.TabControl tabctrl)
        {
            System.Windows.Forms.TabControl aTabCtrl = null;

            aTabCtrl = tabctrl;

            for (int i = 0; i < aTabCtrl.TabPages.Count; i++)
            {
                aTabCtrl.TabPages[i].Text = GetSourceCaptionFromXml(aTabCtrl.TabPages[i].Text);
            }
        }

        /// <summary>
        /// Translates a caption using DriveMultiLingual.xml in the application folder. The file's
        /// document element must hold one child whose entries each carry the source text as their
        /// first attribute and the translated text as their second. A caption that equals an
        /// entry's source text as a whole is replaced outright. Otherwise the caption is split at
        /// spaces and a matching word is replaced within it. The file is reloaded on every call.
        /// </summary>
        public static string ReadXml(string strFindCaption)
        {
            // A blank caption, including one made only of spaces, returns an empty string before
            // any file access.
            if (strFindCaption.Trim() == "")
            {
                return "";
            }

            string strRetcaption = strFindCaption;
            try
            {
                // With multilingual support off, the caption comes back unchanged and untrimmed.
                if (!RelateVariables.MultiLingual)
                {
                    return strRetcaption;
                }

                string XmlString = Application.StartupPath + "\\DriveMultiLingual.xml";

                XmlDocument xmldoc = new XmlDocument();
                // Without a resolver, Load does not fetch external resources referenced by the
                // file.
                xmldoc.XmlResolver = null;
                xmldoc.Load(XmlString);

                // Only the first child of the document element is searched. Further children are
                // ignored.
                XmlNodeList xmlnode = xmldoc.DocumentElement.ChildNodes;
                int i = 0;
                XmlNode xml = xmlnode.Item(i);

                int bool1 = 0;

                string OneWord = "";
                string strWord = "";
                string final = "";
                bool endwordflg = false;

                for (int j = 0; j < xml.ChildNodes.Count; j++)
                {
                    bool1 = 0;

                    // Comparison is exact and case-sensitive against the trimmed caption, and the
                    // first entry that matches wins.
                    if (strFindCaption.Trim() == xml.ChildNodes[j].Attributes[0].Value)
                    {
                        strRetcaption = xml.ChildNodes[j].Attributes[1].Value;
                        bool1 = 1;
                        break;
                    }

                    if (bool1 == 0)
                    {
                        int l = 0;
                        while (1 == 1)
                        {
                            // Builds the current word one character at a time. For the first entry
                            // and the caption "Customer Name", the space after "Customer" closes
                            // that word, and the last character closes "Name".
                            if (l < strFindCaption.Trim().Length) OneWord = OneWord + strFindCaption.Trim().Substring(l, 1);

                            l++;
                            // Reaching the end of the caption closes the final word and sets
                            // endwordflg, so the loop ends after this comparison.
                            if (l == strFindCaption.Trim().Length)
                            {
                                strWord = OneWord;
                                OneWord = "";
                                endwordflg = true;

                            }
                            // At the end of the caption Substring(l, 1) throws because l equals
                            // the length. The empty catch skips the space test so the final word
                            // is still compared.
                            try
                            {
                                if (strFindCaption.Trim().Substring(l, 1) == " " && l < strFindCaption.Trim().Length)
                                {
                                    strWord = OneWord;
                                    OneWord = "";
                                    l++;
                                }
                            }
                            catch { }
                            // On a word match, String.Replace swaps every occurrence of that
                            // word's text in the trimmed caption. With an entry whose source is
                            // "Name", "Customer Name" keeps "Customer" and gets the translation in
                            // place of "Name".
                            if (strWord.Trim() == xml.ChildNodes[j].Attributes[0].Value)
                            {
                                final = strFindCaption.Trim().Replace(strWord.Trim(), xml.ChildNodes[j].Attributes[1].Value);
                                strRetcaption = final;
                                break;
                            }
                            if (endwordflg)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            catch { }
            // Any failure, such as a missing file or an entry with fewer than two attributes, is
            // swallowed and returns the caption as translated so far.
            return strRetcaption.Trim();
        }

        /// <summary>
        /// Maps every column caption of a GridView back to its source text.
        /// </summary>
        public static void GetGridColumnSourceCaption(GridView gridView1)
        {
            GridView aGridView = null;

            aGridView = gridView1;

            for (int i = 0; i <= aGridView.Columns.Count - 1; i++)
            {
                aGridView.Columns[i].Caption = GetSourceCaptionFromXml(aGridView.Columns[i].Caption);
            }
        }

        /// <summary>
        /// Reports whether DriveMultiLingual.xml exists in the application folder, the file that
        /// ReadXml and GetSourceCaptionFromXml load.
        /// </summary>
        public static bool IsXmlExist()
        {
            bool Exitsflag = false;
            string XmlString = Application.StartupPath + "\\DriveMultiLingual.xml";
            FileInfo finfo = new FileInfo(XmlString);

            if (finfo.Exists)
            {
                Exitsflag = true;
            }

            return Exitsflag;
        }

        /// <summary>
        /// Inverse of ReadXml over the same file and entries: it matches captions against the
        /// second attribute (translated text) and substitutes the first (source text). The
        /// whole-caption and word-by-word handling are the same as in ReadXml.
        /// </summary>
        public static string GetSourceCaptionFromXml(string strFindCaption)
        {
            if (strFindCaption.Trim() == "")
            {
                return "";
            }

            string strRetcaption = strFindCaption;
            try
            {
                if (!RelateVariables.MultiLingual)
                {
                    return strRetcaption;
                }

                string XmlString = Application.StartupPath + "\\DriveMultiLingual.xml";

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(XmlString);

                XmlNodeList xmlnode = xmldoc.DocumentElement.ChildNodes;
                int i = 0;
                XmlNode xml = xmlnode.Item(i);

                int bool1 = 0;

                string OneWord = "";
                string strWord = "";
                string final = "";
                bool endwordflg = false;

                for (int j = 0; j < xml.ChildNodes.Count; j++)
                {
                    bool1 = 0;

                    // A whole-caption match against the translated text restores the full source
                    // caption and stops the search.
                    if (strFindCaption.Trim() == xml.ChildNodes[j].Attributes[1].Value)
                    {
                        strRetcaption = xml.ChildNodes[j].Attributes[0].Value;
                        bool1 = 1;
                        break;
                    }

                    if (bool1 == 0)
                    {
                        int l = 0;
                        while (1 == 1)
                        {
                            if (l < strFindCaption.Trim().Length) OneWord = OneWord + strFindCaption.Trim().Substring(l, 1);
                            
                            l++;
                            if (l == strFindCaption.Trim().Length)
                            {
                                strWord = OneWord;
                                OneWord = "";
                                endwordflg = true;

                            }
                            try
                            {
                                if (strFindCaption.Trim().Substring(l, 1) == " " && l < strFindCaption.Trim().Length)
                                {
                                    strWord = OneWord;
                                    OneWord = "";
                                    l++;
                                }
                            }
                            catch { }
                            // A word equal to an entry's translated text is replaced everywhere in
                            // the caption by that entry's source text.
                            if (strWord.Trim() == xml.ChildNodes[j].Attributes[1].Value)
                            {
                                final = strFindCaption.Trim().Replace(strWord.Trim(), 
									xml.ChildNodes[j].Attributes[0].Value);
                                strRetcaption = final;
                                break;
                            }
                            if (endwordflg)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
            return strRetcaption.Trim();
        }

        /// <summary>
        /// Translates every column caption of a GridView through ReadXml.
        /// </summary>
        public static void ChangeGridColumn(GridView gridView1)
        {
            GridView aGridView = null;

            aGridView = gridView1;

            for (int i = 0; i <= aGridView.Columns.Count - 1; i++)
            {
                aGridView.Columns[i].Caption = ReadXml(aGridView.Columns[i].Caption);
            }
        }

        /// <summary>
        /// Translates every TreeList column caption through ReadXml.
        /// </summary>
        public static void ChangeGridColumn(TreeList grdTree)
        {
            TreeList aGridView = null;

            aGridView = grdTree;

            for (int i = 0; i <= aGridView.Columns.Count - 1; i++)
            {
                aGridView.Columns[i].Caption = ReadXml(aGridView.Columns[i].Caption);
            }
        }       

        #endregion
    }
}
