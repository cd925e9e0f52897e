using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using Relate;
using Relate.Controls;


namespace NorbeLor
{
    public partial class RelateFunctions
    {
        /// <summary>
        /// Maps a file name to an upper-case type word by its suffix, ignoring case: "Scan.Tif"
        /// becomes "SCAN.TIF", matches ".TIF" and returns "TIF". A name ending in none of the
        /// listed suffixes returns an empty string. Nothing here is guarded, so a null name throws
        /// from ToUpper.
        /// </summary>
        public static String GetFileExtention(String strFileName)
        {
            String strFileExtention = "";

            // Each test runs on its own, but no listed suffix ends another, so at most one
            // assignment takes effect.
            if (strFileName.ToUpper().EndsWith(".BMP")) strFileExtention = "BMP";
            if (strFileName.ToUpper().EndsWith(".JPEG")) strFileExtention = "JPEG";
            if (strFileName.ToUpper().EndsWith(".TIF")) strFileExtention = "TIF";
            if (strFileName.ToUpper().EndsWith(".PDF")) strFileExtention = "PDF";
            if (strFileName.ToUpper().EndsWith(".PIC")) strFileExtention = "PIC";
            if (strFileName.ToUpper().EndsWith(".DOC")) strFileExtention = "DOC";
            if (strFileName.ToUpper().EndsWith(".XLS")) strFileExtention = "XLS";
            if (strFileName.ToUpper().EndsWith(".TXT")) strFileExtention = "TXT";

            return strFileExtention.Trim();
        }
        /// <summary>
        /// Deletes one file and swallows any failure, so a locked file, a bad path or a null or
        /// empty name (rejected by FileInfo inside the try) leaves the caller unaffected.
        /// FileInfo.Delete does not throw when the file is already gone.
        /// </summary>
        public static void DeleteTempFile(String strFileName)
        {
            try
            {
                FileInfo objInfo = null;

                objInfo = new FileInfo(strFileName);
                objInfo.Delete();
            }
            catch
            {
                //ignore error
            }
        }
        /// <summary>
        /// Deletes every file directly inside the directory, leaving subfolders and the directory
        /// itself. The listing is outside any try, so a missing or inaccessible directory throws to
        /// the caller. Per-file failures are ignored one at a time, so a locked file does not stop
        /// the rest.
        /// </summary>
        public static void DeleteTempFiles(String strTempDirectory)
        {
            //On Exit Delete Temp Files
            String[] strFileNames = System.IO.Directory.GetFiles(strTempDirectory);

            Int32 iCount = strFileNames.Length;
            if (iCount > 0)
            {
                for (Int32 iCount1 = 0; iCount1 < iCount; iCount1++)
                {
                    FileInfo objInfo = new FileInfo(strFileNames[iCount1]);
                    try
                    {
                        objInfo.Delete();
                    }
                    catch
                    {
                        //ignore error
                    }
                }
            }
        }

        /// <summary>
        /// Empties a directory: top-level files first, then each subdirectory with all its
        /// contents, keeping the directory itself. Both listings are taken before anything is
        /// deleted, and as in DeleteTempFiles only the listing can throw to the caller.
        /// </summary>
        public static void DeleteTempFilesAndSubDir(String strTempDirectory)
        {
            //On Exit Delete Temp Files
            String[] strFileNames = System.IO.Directory.GetFiles(strTempDirectory);
            String[] strSubDirNames = System.IO.Directory.GetDirectories(strTempDirectory);

            Int32 iCount = strFileNames.Length;
            Int32 iSCount = strSubDirNames.Length;

            if (iCount > 0)
            {
                for (Int32 iCount1 = 0; iCount1 < iCount; iCount1++)
                {
                    FileInfo objInfo = new FileInfo(strFileNames[iCount1]);
                    try
                    {
                        objInfo.Delete();
                    }
                    catch
                    {
                        //ignore error
                    }
                }
            }

            if (iSCount > 0)
            {
                for (Int32 iCount2 = 0; iCount2 < iSCount; iCount2++)
                {
                    DirectoryInfo objInfo = new DirectoryInfo(strSubDirNames[iCount2]);
                    try
                    {
                        // Passing true removes the subfolder recursively; without it a non-empty
                        // folder would throw and, being caught, be left in place.
                        objInfo.Delete(true);
                    }
                    catch
                    { 
                        //ignore error
                    }
                }
            }
        }

        public static string GetEmailAddressOnly(string strEmail)
        {
            string strEmailAdd = strEmail;

            try
            {
                // Adding 1 turns a missing '<' (IndexOf -1) into 0, which the test below rejects;
                // otherwise it points just past the '<'.
                Int32 iIndex = strEmail.IndexOf("<") + 1;
                Int32 iEndIndex = strEmail.IndexOf(">");

                if (iIndex > 0 && iEndIndex > 0)
                    strEmailAdd = strEmail.Substring(iIndex, iEndIndex - iIndex);

                // These positions are taken from strEmailAdd, the address extracted so far.
                // A "(" at position 0 is not treated as found.
                iIndex = strEmailAdd.IndexOf("(");
                iEndIndex = strEmailAdd.IndexOf(")");

                if (iIndex > 0 && iEndIndex > 0)
                {
                    // Keeps only the text before the '(', dropping the bracketed comment and
                    // anything after it.
                    strEmailAdd = strEmailAdd.Substring(0, iIndex);
                    strEmailAdd = strEmailAdd.Trim();
                }

                strEmailAdd = strEmailAdd.Trim();
            }
            catch
            { 
                //Ignore error
            }
            return strEmailAdd;
        }

        public static string GetMultiEmailAddressOnly(string strEMailAddresses)
        {
            string strEMailResPhone = "";
            string strTempPhone;
            string[] strArrResPhone = null;
            try
            {
                if (strEMailAddresses.Trim() != "")
                {
                    strArrResPhone = strEMailAddresses.Split(new char[] { ',', ';' });
                    foreach (object objRes in strArrResPhone)
                    {
                        strTempPhone = objRes.ToString().Trim();
                        strTempPhone = GetEmailAddressOnly(strTempPhone);
                        strEMailResPhone = strEMailResPhone + strTempPhone + ";";
                    }
                    // Removes the separator added after the last piece. Split returns at least one
                    // element, so the loop has run and the string holds at least one ';' here.
                    strEMailResPhone = strEMailResPhone.Substring(0, (strEMailResPhone.Length - 1));
                }
            }
            catch {
                //Ignore Error 
            }

            return strEMailResPhone.Trim();
        }

        /// <summary>
        /// Answers whether one more record of the given module may be added under the counts held
        /// in RelateVariables.RegistrationStatus. When the limit is reached it shows an information
        /// message and returns false. Only "Staff" and "Client" are checked; any other module name
        /// returns true.
        /// </summary>
        public static bool IsRegistered(string strModule)
        {
            string strContent = "";

            // In demo mode the limit message gets an extra first line saying so.
            if (RelateVariables.RegistrationStatus.DemoData == "Yes")
                strContent = "System is in Demo Mode\n";

            if (strModule == "Staff")
            {
                // Counts active staff other than the SYSADM account by joining each staff row to
                // its status. The count must be strictly below NoStaffs: with NoStaffs of 5, four
                // active staff allow another and five refuse it.
                if (RelateFunctions.GetRecordCount("Staff S ", "Left Join StaffStatus SS on S.StatusID = SS.ID " +
                    "WHERE SS.Description = 'Active' and S.Code != 'SYSADM'") < RelateVariables.RegistrationStatus.NoStaffs)
                    return true;
                else
                {
                    RelateMessage.MsgInformation(strContent + "You cannot add more than " + 
                        RelateVariables.RegistrationStatus.NoStaffs.ToString().Trim() + " Staff");
                    return false;
                }
            }
            else if (strModule == "Client")
            {
                // UnlimitedClient skips the count entirely; otherwise all Client rows are counted
                // against NoClients with the same strictly-below rule.
                if (!RelateVariables.RegistrationStatus.UnlimitedClient)
                {
                    if (RelateFunctions.GetRecordCount("Client", "") <
                        RelateVariables.RegistrationStatus.NoClients)
                        return true;
                    else
                    {
                        // Only the wording differs: singular "Client" when the limit is one,
                        // plural otherwise.
                        if (RelateVariables.RegistrationStatus.NoClients == 1)
                            RelateMessage.MsgInformation(strContent + "You cannot add more than " +
                                RelateVariables.RegistrationStatus.NoClients.ToString().Trim() + " Client");
                        else
                            RelateMessage.MsgInformation(strContent + "You cannot add more than " +
                                RelateVariables.RegistrationStatus.NoClients.ToString().Trim() + " Clients");

                        return false;
                    }
                }
                else
                    return true;
            }
            else
                return true;


        }

        /// <summary>
        /// Fills a plain combo with one trimmed description per row, sorted by that field.
        /// strCondition goes right after the FROM list and must open the WHERE clause. For Client
        /// and Supplier an " AND" join condition follows it, and for Staff the view-right clause,
        /// which begins with "And", follows it. Returns true only when at least one row was added;
        /// a connection or query error returns false.
        /// </summary>
        public static bool PopulateDesCombo(RelateComboBox objCombo, string strTableName,
                                            string strDescFieldName, string strCondition)
        {
            string strSQL = "";

            // A Staff view right of "None" empties the combo and returns true without running any
            // query.
            if (strTableName == "Staff")
            {
                string strCriteria = "";

                strCriteria = RelateFunctions.GetViewRight("Staff");
                if (strCriteria == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                strSQL = RelateFunctions.GetStaffSQLString(strCriteria);
            }


            DataSet objDs = new DataSet();
            Boolean blnRes = false;
            String strSQLCmd, strDesc, strModuleName;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            // Client and Supplier take their text from the Name table. For "Client" the statement
            // becomes SELECT Name.<field> FROM Client, Name <condition> AND Client.NameID =
            // Name.ID ORDER BY Name.<field>. strSQL is empty on this path because only Staff sets
            // it.
            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strModuleName = strTableName;
                strTableName = strTableName + ", Name ";
                strDescFieldName = "Name." + strDescFieldName;
                strSQLCmd = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                    " AND " + strModuleName + ".NameID = Name.ID " + strSQL.Trim() + " ORDER BY " + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strModuleName = strTableName;
                strSQLCmd = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                    strSQL + " ORDER BY " + strDescFieldName;
            }
            else
            {
                strSQLCmd = "SELECT " + strDescFieldName + " FROM " + strTableName + " " + strCondition +
                    strSQL + " ORDER BY " + strDescFieldName;
            }

            // Each call creates its own connection and closes and disposes it on both the success
            // and the error path.
            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                // Fill places the result set in Tables[0], which the row loop below reads.
                objDA.Fill(objDs);
                // Items are cleared only after Open and Fill have succeeded, so a failure there
                // leaves the previous list in place.
                objCombo.Items.Clear();

                if (objDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow objRow in objDs.Tables[0].Rows)
                    {
                        strDesc = objRow[0].ToString();
                        objCombo.Items.Add(strDesc.Trim());
                        blnRes = true;
                    }
                }

                // Text shown before the refill is blanked when it is not one of the new items, so
                // afterwards the combo shows either a listed value or nothing.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";


                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Populate Code+Desc as text for Supplier,Client,StaffGroups
        /// </summary>
        /// <param name="objCombo"></param>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public static bool PopulateDescCombo(RelateComboBox objCombo, string strTableName)
        {
            DataSet objDs = new DataSet();
            String strCodeFldName = "Code";
            String strDescFldName = "Description";

            Boolean blnRes = false;
            String strSQLCmd, strDesc;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            // Reads fixed Code and Description columns from whichever table is named, with no
            // filter and no view-right check, sorted by code then description.
            strSQLCmd = "SELECT " + strCodeFldName + "," + strDescFldName + " FROM " + strTableName +
                        " ORDER BY " + strCodeFldName + "," + strDescFldName;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);
                objCombo.Items.Clear();

                if (objDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow objRow in objDs.Tables[0].Rows)
                    {
                        // Each item is code, four spaces, description: code "AB" and description
                        // "Alpha" give "AB    Alpha". The Trim drops the padding when the
                        // description is empty.
                        strDesc = objRow[0].ToString() + "    " + objRow[1].ToString();
                        objCombo.Items.Add(strDesc.Trim());
                        blnRes = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Populate Code + Desc As DisPlayText for Supplier,Client,StaffGroups
        /// </summary>
        /// <param name="objLookUpCombo"></param>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public static bool PopulateDescLookUpCombo(RelateLookUpCombo objLookUpCombo, string strTableName)
        {
            DataSet objDs = new DataSet();
            String strCodeFldName = "Code";
            String strDescFldName = "Description";

            Boolean blnRes = false;
            String strSQLCmd, strCurrVal;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            // The display text is built in SQL as Code plus four spaces plus Description, matching
            // the "AB    Alpha" form of the plain combo. Code and Description remain separate
            // columns for the popup.
            strSQLCmd = "SELECT " + strCodeFldName + "," + strDescFldName + "," + strCodeFldName + "+'    '+" + strDescFldName + " As DisplayText " +
                        " FROM " + strTableName + " ORDER BY " + strCodeFldName + "," + strDescFldName;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);

                // The connection can be closed before binding because the editor reads from the
                // filled in-memory table.
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                strCurrVal = "";
                // The current text is saved before the columns, bindings and data source are
                // replaced and is written back at the end, so the displayed value survives the
                // rebuild.
                strCurrVal = objLookUpCombo.Text;
                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description"));
                // Narrows the Code column; PopupFormMinSize sets a minimum popup width of 250 and
                // no minimum height.
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);
                objLookUpCombo.Properties.DataSource = objDs.Tables[0];
                objDs.Dispose();
                objLookUpCombo.Text = strCurrVal;

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same steps as the RelateLookUpCombo overload above, taking a plain DevExpress
        /// LookUpEdit, so any lookup editor can be filled with a table's Code and Description.
        /// </summary>
        public static bool PopulateDescLookUpCombo(DevExpress.XtraEditors.LookUpEdit objLookUpCombo, string strTableName)
        {
            DataSet objDs = new DataSet();
            String strCodeFldName = "Code";
            String strDescFldName = "Description";

            Boolean blnRes = false;
            String strSQLCmd, strCurrVal;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            strSQLCmd = "SELECT " + strCodeFldName + "," + strDescFldName + "," + strCodeFldName + "+'    '+" + strDescFldName + " As DisplayText " +
                        " FROM " + strTableName + " ORDER BY " + strCodeFldName + "," + strDescFldName;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                strCurrVal = "";
                strCurrVal = objLookUpCombo.Text;
                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);
                objLookUpCombo.Properties.DataSource = objDs.Tables[0];
                objDs.Dispose();

                objLookUpCombo.Text = strCurrVal;

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Lists the banks linked to one client through ClientBankLink and exposes them as Code,
        /// Name and a combined DisplayText. The client ID is an Int32 and is written into the
        /// statement as a number. Unlike the Code/Description lookups, the editor's current text is
        /// not saved and restored here.
        /// </summary>
        public static bool PopulateClientBankCombo(RelateLookUpCombo objLookUpCombo, Int32 intClientID)
        {
            DataSet objDs = new DataSet();
            Boolean blnRes = false;
            String strSQLCmd;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            strSQLCmd = "select BM.BankCode as Code, BM.BankName as Name," +
                        "BM.BankCode+'    '+BM.BankName as DisplayText from BankMaster BM INNER Join ClientBankLink " +
                        "CBL on BM.ID=CBL.BankID where ClientID=" + intClientID;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                // The three-argument LookUpColumnInfo sets field name, caption and width. The
                // width is also set through Columns[0] below, and this popup is at least 300 wide.
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code",10));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns[0].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(300, 0);
                objLookUpCombo.Properties.DataSource = objDs.Tables[0];
                objDs.Dispose();

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Same binding as the overload above but with no client filter. The inner join returns one
        /// row per client-bank link, so a bank linked to several clients appears once for each
        /// link.
        /// </summary>
        public static bool PopulateClientBankCombo(RelateLookUpCombo objLookUpCombo)
        {
            DataSet objDs = new DataSet();
            Boolean blnRes = false;
            String strSQLCmd;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            strSQLCmd = "select BM.BankCode as Code, BM.BankName as Name," +
                        "BM.BankCode+'    '+BM.BankName as DisplayText from BankMaster BM INNER Join ClientBankLink " +
                        "CBL on BM.ID=CBL.BankID ";

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();


                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code",10));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns[0].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(300, 0);
                objLookUpCombo.Properties.DataSource = objDs.Tables[0];
                objDs.Dispose();

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Turns a view-right word into an extra filter on the unaliased Staff table for the
        /// current user, RelateVariables.StaffID. With StaffID 7, "Managerwise" yields "And (ID = 7
        /// OR ManagerID = 7)". Any other word, "None" included, yields an empty string. The result
        /// is trimmed, so it starts with "And", and the caller must supply a WHERE clause and a
        /// space before it.
        /// </summary>
        public static string GetStaffSQLString(string strCriteria)
        {
            string strSQL = "";
            int intDeptID = 0;

            if (strCriteria == "Staffwise")
                strSQL = " And (ID = " + RelateVariables.StaffID.ToString() + ") ";

            if (strCriteria == "Managerwise")
                strSQL = " And (ID = " + RelateVariables.StaffID.ToString() +
                         " OR ManagerID = " + RelateVariables.StaffID.ToString() + ") ";

            if (strCriteria == "Partnerwise")
                strSQL = " And (ID = " + RelateVariables.StaffID.ToString() +
                         " OR PartnerID = " + RelateVariables.StaffID.ToString() + ") ";

            // Department and office rights first read the current user's own DeptID or OfficeID
            // from Staff and then match staff who share it. In the Officewise branch intDeptID
            // holds the office ID.
            if (strCriteria == "Deptwise")
            {
                intDeptID = RelateFunctions.GetIntFieldValue("Staff", "DeptID",
                                " Where ID = " + RelateVariables.StaffID.ToString() + " ");
                strSQL = " And (DeptID = " + intDeptID.ToString() + ") ";
            }


            if (strCriteria == "Officewise")
            {
                intDeptID = RelateFunctions.GetIntFieldValue("Staff", "OfficeID",
                                " Where ID = " + RelateVariables.StaffID.ToString() + " ");

                strSQL = " And (OfficeID = " + intDeptID.ToString() + ") ";
            }

            return strSQL.Trim();
        }

        /// <summary>
        /// Same rules as GetStaffSQLString, but every filter column carries the alias S for
        /// statements that name the table "Staff S"; "Staffwise" with StaffID 7 gives "And (S.ID =
        /// 7)".
        /// </summary>
        public static string GetStaffSQLStringWithS(string strCriteria)
        {
            string strSQL = "";
            int intDeptID = 0;

            if (strCriteria == "Staffwise")
                strSQL = " And (S.ID = " + RelateVariables.StaffID.ToString() + ") ";

            if (strCriteria == "Managerwise")
                strSQL = " And (S.ID = " + RelateVariables.StaffID.ToString() +
                         " OR S.ManagerID = " + RelateVariables.StaffID.ToString() + ") ";

            if (strCriteria == "Partnerwise")
                strSQL = " And (S.ID = " + RelateVariables.StaffID.ToString() +
                         " OR S.PartnerID = " + RelateVariables.StaffID.ToString() + ") ";

            if (strCriteria == "Deptwise")
            {
                // The lookup of the user's own department still queries Staff by its unqualified
                // ID, because it runs as a separate statement.
                intDeptID = RelateFunctions.GetIntFieldValue("Staff", "DeptID",
                                " Where ID = " + RelateVariables.StaffID.ToString() + " ");
                strSQL = " And (S.DeptID = " + intDeptID.ToString() + ") ";
            }

            if (strCriteria == "Officewise")
            {
                intDeptID = RelateFunctions.GetIntFieldValue("Staff", "OfficeID",
                                " Where ID = " + RelateVariables.StaffID.ToString() + " ");

                strSQL = " And (S.OfficeID = " + intDeptID.ToString() + ") ";
            }

            return strSQL.Trim();
        }

        /// <summary>
        /// Fills a plain combo with "code    description" items like the two-argument overload, but
        /// with caller-chosen field names and the Staff view-right filter. It ends the same way:
        /// true only when rows were added, false on error, and the text blanked when it no longer
        /// matches an item.
        /// </summary>
        public static bool PopulateDescCombo(RelateComboBox objCombo, string strTableName,
                                            string strCodeFieldName, string strDescFieldName )
        {
            string strSQL = "";

            if (strTableName == "Staff")
            {
                string strCriteria = "";

                strCriteria = RelateFunctions.GetViewRight("Staff");
                if (strCriteria == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                strSQL = RelateFunctions.GetStaffSQLString(strCriteria);
            }

            // Client and Supplier both use the alias S joined to Name as N, so the code comes from
            // the module table and the description from Name. For "Supplier" the FROM part becomes
            // "Supplier S, Name N WHERE S.NameID = N.ID".
            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTableName = strTableName + " S, Name N WHERE S.NameID = N.ID ";
                strCodeFieldName = "S." + strCodeFieldName;
                strDescFieldName = "N." + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                // The ID > 0 condition supplies a WHERE for the "And ..." view-right clause to
                // follow. For StaffID 7 with "Staffwise" the statement reads FROM Staff WHERE ID >
                // 0  And (ID = 7). Other tables get no WHERE, and strSQL is empty for them.
                strTableName = strTableName + " WHERE ID > 0 ";
            }


            DataSet objDs = new DataSet();
            Boolean blnRes = false;
            String strSQLCmd, strDesc;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            strSQLCmd = "SELECT " + strCodeFieldName +  "," + strDescFieldName +
                            " FROM " + strTableName + " " + strSQL +
                            " ORDER BY " + strCodeFieldName +  "," + strDescFieldName;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);
                objCombo.Items.Clear();

                if (objDs.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow objRow in objDs.Tables[0].Rows)
                    {
                        strDesc = objRow[0].ToString() + "    " + objRow[1].ToString();
                        objCombo.Items.Add(strDesc.Trim());
                        blnRes = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Lookup-editor form of the method above. It applies the same table rewriting and Staff
        /// filter, adds a DisplayText column built in SQL, and binds the result as the editor's
        /// data source while saving and restoring the displayed text.
        /// </summary>
        public static bool PopulateDescLookUpCombo(RelateLookUpCombo objLookUpCombo, string strTableName,
                                            string strCodeFieldName, string strDescFieldName)
        {
            string strSQL = "";

            if (strTableName == "Staff")
            {
                string strCriteria = "";

                strCriteria = RelateFunctions.GetViewRight("Staff");
                if (strCriteria == "None")
                {
                    // With no view right only the data bindings are cleared; the existing data
                    // source and columns stay, and the method returns true without querying.
                    objLookUpCombo.DataBindings.Clear();
                    return true;
                }

                strSQL = RelateFunctions.GetStaffSQLString(strCriteria);
            }

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTableName = strTableName + " S, Name N WHERE S.NameID = N.ID ";
                strCodeFieldName = "S." + strCodeFieldName;
                strDescFieldName = "N." + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTableName = strTableName + " WHERE ID > 0 ";
            }

            DataSet objDs = new DataSet();
            Boolean blnRes = false;
            String strSQLCmd, strCurrVal;
            SqlConnection objCon;
            SqlDataAdapter objDA;

            strSQLCmd = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + strCodeFieldName +
                        "+'    '+" + strDescFieldName + " As DisplayText " +
                        " FROM " + strTableName + " " + strSQL +
                        " ORDER BY " + strCodeFieldName + "," + strDescFieldName;

            objCon = new SqlConnection(RelateVariables.ConnectionString);
            objDA = new SqlDataAdapter();
            objDA.SelectCommand = new SqlCommand(strSQLCmd, objCon);

            try
            {
                if (objCon.State == ConnectionState.Open)
                {
                    objCon.Close();
                }
                objCon.Open();
                objDA.Fill(objDs);

                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();

                objLookUpCombo.Properties.Columns.Clear();
                strCurrVal = objLookUpCombo.Text;
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                // SQL Server names the result column without the table alias, so the alias prefix
                // is stripped for the popup column: "N.Name" becomes "Name".
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(strDescFieldName.Replace("S.", "").Replace("N.", "")));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);
                objLookUpCombo.Properties.DataSource = objDs.Tables[0];
                objDs.Dispose();
                objLookUpCombo.Text = strCurrVal;

                return blnRes;
            }
            catch
            {
                objCon.Close();
                objCon.Dispose();
                objDA.Dispose();
                return false;
            }
        }



    }

}
