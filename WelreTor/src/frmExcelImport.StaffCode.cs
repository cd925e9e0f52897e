/*
 * Builds a staff code for an imported row. A CodeGeneration object turns the trimmed name and
 * organisation fields into a base pattern, a numeric suffix is obtained, and the two are joined
 * into a full code. The suffix is then raised until RelateFunctions.CheckValidated accepts the
 * code for the given staff id. Codes over ten characters are refused with a message. Under the
 * "System Unique Number" setting, the token's LastStaffID is moved up to the suffix used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using VelroZo;
using NorbeLor;

namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
        private int Checklengthbeforedecimal(String Value)
        {
            // Only the piece before the first dot is parsed as an int, so "12.5" yields 12, while
            // "-3.7" yields 3 after Math.Abs; a blank or non-numeric first piece throws FormatException.
            var getValue = Value.Split('.').Select(int.Parse);

            return Math.Abs(getValue.ElementAt(0));
        }

        /// <summary>
        /// Returns the full code, or "" when it exceeds ten characters; each Trim call throws if
        /// its argument is null. intStaffID is passed to the uniqueness check.
        /// </summary>
        private string GenerateAutoStaffCode(string strFirstName, string strLastName, string strOfficename, string strPartnername, string strDeptname, string strManagername, int intStaffID)
        {
            CodeGeneration StaffObjCodeGeneration = new CodeGeneration();
            StaffObjCodeGeneration.DefaultType = "Staff";
            StaffObjCodeGeneration.ClientName = strFirstName.Trim();
            StaffObjCodeGeneration.SurName = strLastName.Trim();
            StaffObjCodeGeneration.DepartmentName = strDeptname.Trim();
            StaffObjCodeGeneration.ManagerName = strManagername.Trim();
            StaffObjCodeGeneration.OfficeName = strOfficename.Trim();
            StaffObjCodeGeneration.PartnerName = strPartnername.Trim();
            string strStaffAutoGenCode;
            strStaffAutoGenCode = StaffObjCodeGeneration.Generate();
            string strStaffCode;
            strStaffCode = StaffGetNextUniqueNo(strStaffAutoGenCode);
            string strStaffFullCode;
            strStaffFullCode = StaffGetFullCode(strStaffAutoGenCode, strStaffCode);
            int intStaffCodeCount = 0;
            // Each failed check adds one to the numeric suffix, so "7" becomes "8", and rebuilds
            // the full code, so the loop stops at the first accepted code; Convert.ToInt32 throws
            // if the suffix is not numeric.
            while (!RelateFunctions.CheckValidated("Staff", "Code", strStaffFullCode, intStaffID))
            {
                intStaffCodeCount = Convert.ToInt32(strStaffCode) + 1;
                strStaffCode = intStaffCodeCount.ToString();
                strStaffFullCode = GetFullCode(strStaffAutoGenCode, strStaffCode);
            }
            if (strStaffFullCode.Length > 10)
            {
                int intMaxStaffnumber;
                // The suffix that made the code too long is one past the last one that fit, so a
                // suffix of 100 reports 99.
                intMaxStaffnumber = int.Parse(strStaffCode) - 1;
                string strMsg = "Current Automatic Staff Code generation criteria do not allow to add more than " + intMaxStaffnumber + " Staff";

                MessageBox.Show(strMsg);
                return "";
            }
            //udpate token if there is SUN
            if (RelateSettings.StaffSystemDesc == "System Unique Number")
            {
                VelroZo.Token objToken = new VelroZo.Token();
                objToken.Connection = RelateVariables.Conn;
                //get token information
                if (!objToken.FetchData())
                    MessageBox.Show("Read Token", objToken.ErrorMsg);
                //update nextstaffid and update token
                if (objToken.LastStaffID < Convert.ToInt32(strStaffCode))
                {
                    objToken.LastStaffID = Convert.ToInt32(strStaffCode);
                    objToken.UserID = 0;
                    if (!objToken.UpdateData())
                        MessageBox.Show("Update Token", objToken.ErrorMsg);
                }
            }
            return strStaffFullCode;
        }
    }
}
