using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing;


using Microsoft.Win32;

using DevExpress.XtraEditors;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Controls;

using System.Runtime.InteropServices;
using Relate.Controls;
using Relate.Collection;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        #region Utility Functions


        #region All Variable Declarations
        /// <summary>
        /// To hold the connection string
        /// </summary>
        public static string strConnectionString = null;

        /// <summary>
        /// To hold the staff id of the logged-in staff
        /// </summary>
        public static int intDRIVEStaffID = -1;

        /// <summary>
        /// The shared connection over strConnectionString that the 019 lookups use
        /// </summary>
        public static SqlConnection objConnection;

        #endregion   // All Variable Declarations

        /// <summary>
        /// Gets the Workflow Grade IDs from the Staff table
        /// </summary>
        /// <returns>string value containing the grade ids</returns>
        internal static string GetWorkflowGradeIDsFromDatabase()
        {
            // Stays empty when the connection or query fails, so callers cannot tell a failure
            // from a staff member with no grades.
            string strID = "";

            using (System.Data.SqlClient.SqlConnection objCon = new System.Data.SqlClient.SqlConnection(strConnectionString))
            {
                try
                {
                    objCon.Open();
                    string strSelSQL = "";
                    strSelSQL += "select WorkflowStaffID from Staff where ID=@StaffID ";

                    System.Data.SqlClient.SqlCommand objSELSQLCmd = new System.Data.SqlClient.SqlCommand(strSelSQL, objCon);
                    objSELSQLCmd.Parameters.Clear();

                    // intDRIVEStaffID starts at -1, so before a staff member is set this looks up
                    // ID -1 and normally finds no row.
                    AddIntParameter(objSELSQLCmd, "@StaffID", intDRIVEStaffID);
                    try
                    {
                        // ExecuteScalar returns null when no Staff row matches intDRIVEStaffID, so
                        // strID can come back null rather than empty; a DBNull column value makes
                        // this cast throw, which the outer catch swallows, leaving strID empty.
                        strID = (string)objSELSQLCmd.ExecuteScalar();
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        strID = "";
                    }
                }
                catch
                {
                }
            }

            return strID;
        }

        /// <summary>
        /// To add an integer parameter
        /// </summary>
        /// <param name="objCmd">SQL Command object</param>
        /// <param name="strParameterName">Parameter name</param>
        /// <param name="intValue">Value to be added</param>
        private static void AddIntParameter(System.Data.SqlClient.SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        /// <summary>
        /// To add a text/character parameter
        /// </summary>
        /// <param name="objCmd">SQL Command object</param>
        /// <param name="strParameterName">Parameter name</param>
        /// <param name="strValue">Value to be added</param>
        private static void AddCharParameter(System.Data.SqlClient.SqlCommand objCmd, string strParameterName, string strValue)
        {
            // A null value is stored as an empty string, never as SQL NULL, so the column never
            // receives NULL through this helper.
            if (strValue == null)
            {
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                // Leading and trailing spaces are removed before saving; an all-space value is
                // saved as an empty string.
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new System.Data.SqlClient.SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
            }
        }

        /// <summary>
        /// Save the Workflow grade IDs in to the Staff table
        /// </summary>
        /// <param name="strStaffID"></param>
        internal static void SaveWorkflowGradeIDsInDatabase(string strStaffID)
        {
            using (System.Data.SqlClient.SqlConnection objCon = new System.Data.SqlClient.SqlConnection(strConnectionString))
            {
                try
                {
                    objCon.Open();
                    string strUpdateSQL = "Update Staff set WorkflowStaffID=@WorkflowStaffID where ID=@StaffID ";

                    System.Data.SqlClient.SqlCommand objUpdateSQLCmd = new System.Data.SqlClient.SqlCommand(strUpdateSQL, objCon);
                    objUpdateSQLCmd.Parameters.Clear();

                    // The grade list is saved as one text value for the current staff member only;
                    // the ID comes from intDRIVEStaffID, not from the strStaffID argument.
                    AddCharParameter(objUpdateSQLCmd, "@WorkflowStaffID", strStaffID);
                    AddIntParameter(objUpdateSQLCmd, "@StaffID", intDRIVEStaffID);
                    // Any failure, including a failed open, is swallowed, so the caller gets no
                    // sign that the update did not happen.
                    objUpdateSQLCmd.ExecuteNonQuery();
                }
                catch
                {
                }
            }
        }

        #endregion   // End of Utility Functions

    }
}
