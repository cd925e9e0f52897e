/*
 * Loads lookup values from the SQL Server database named by RelateVariables.ConnectionString into
 * combo boxes, list boxes and DevExpress lookup editors, and reads single values such as a
 * document path or a row ID. The methods share no state beyond that connection string,
 * RelateVariables.StaffID and RelateSettings, and each one creates and disposes its own
 * SqlConnection. The work is done in one of two ways. Some methods set TableName and FieldName on
 * a VelroZo.StandardLookup, hand it the connection and let it fill the control. Others run a SQL
 * string through a SqlDataAdapter into a DataSet, then either copy one column into the item list
 * or bind the whole table. Both kinds report success as a bool, and the combo overloads blank any
 * current text that is not among the newly loaded items.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Data;
using System.Data.SqlClient;

using NorbeLor;
using VelroZo;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        /// <summary>
        /// Lets StandardLookup.FetchData read TableName.FieldName and fill the plain WinForms combo
        /// itself, and returns whatever FetchData returns. An exception anywhere in the body gives
        /// false.
        /// </summary>
        public static bool PopulateCombo(ComboBox objCombo, string strTableName, string strFieldName)
        {
            //put the fields from the tables in the combo boxes for lookup support

            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                // The lookup works through this connection, and every exit path below disposes it
                // once the fetch is over.
                objLookup.Connection = objConn;

                objLookup.TableName = strTableName;
                objLookup.FieldName = strFieldName;

                // The combo is emptied before the fetch, so loaded values replace the old list
                // instead of being appended to it, and the list stays empty if the fetch fails.
                objCombo.Items.Clear();

                if (objLookup.FetchData(objCombo) == true)
                {
                    // Text that is no longer in the list is cleared. For example, with text "Old"
                    // and items {"A","B"}, IndexOf returns -1 and the text becomes "".
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    {
                        objCombo.Text = "";
                    }

                    objConn.Dispose();

                    return true;
                }
                else
                {
                    objConn.Dispose();
                    return false;
                }
            }
            catch
            {
                objConn.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Here StandardLookup.FetchData only returns an open SqlDataReader, filtered by
        /// strSelectionCriteria and intPartnerId, and this method copies the named field from each
        /// row into the combo. It returns true when a reader came back, even if that reader had no
        /// rows.
        /// </summary>
        public static bool PopulateCombo(Relate.Controls.RelateComboBox objCombo, string strTableName, string strFieldName, string strSelectionCriteria, int intPartnerId)
        {
            //put the fields from the tables in the combo boxes for lookup support

            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                objLookup.Connection = objConn;

                objLookup.TableName = strTableName;
                objLookup.FieldName = strFieldName;

                SqlDataReader tblRead;

                tblRead = objLookup.FetchData(strSelectionCriteria, intPartnerId);

                // A null reader counts as failure, and the combo is left untouched because it is
                // cleared only after a reader exists.
                if (tblRead != null)
                {
                    objCombo.Items.Clear();

                    while (tblRead.Read())
                    {
                        // Blank values are skipped. The check trims the value, so "   " has length
                        // 0 and is not added.
                        if (tblRead[strFieldName].ToString().Trim().Length > 0)
                        {
                            // The raw field value is added, not the trimmed string tested above,
                            // so " A1 " keeps its spaces in the list.
                            objCombo.Items.Add(tblRead[strFieldName]);
                        }
                    }

                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    {
                        objCombo.Text = "";
                    }

                    // The reader is closed before the connection is disposed.
                    tblRead.Close();

                    objConn.Dispose();

                    return true;
                }
                else
                {
                    objConn.Dispose();
                    return false;
                }
            }
            catch
            {
                objConn.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Runs an arbitrary query and adds the first column of every row, trimmed, to the combo.
        /// It returns true only when at least one row came back, and false for an empty result or
        /// any exception.
        /// </summary>
        public static bool PopulateCombo(Relate.Controls.RelateComboBox objCombo, string strQry)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;

            string strLookUp;

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                // If the query produces no result set, Tables[0] below throws, and the catch turns
                // that into false.
                DBda.Fill(DS);

                objCombo.Items.Clear();

                // With zero rows the combo stays cleared and blnRecordFound stays false, but the
                // text check below still runs.
                if (DS.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection dRows = DS.Tables[0].Rows;
                    for (Int32 i = 0; i <= DS.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dRow = dRows[i];

                        // Only column 0 is read, and any further columns in the query are ignored.
                        strLookUp = dRow[0].ToString();
                        objCombo.Items.Add(strLookUp.Trim());
                        blnRecordFound = true;
                    }
                }
                // Blanks a current text that did not survive the reload, as in the other combo
                // overloads.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return blnRecordFound;

            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Binds a query result to a lookup editor. The number of result columns (1 to 4) decides
        /// which column is the DisplayMember and which columns appear in the popup. The caller's
        /// text is saved before rebinding and put back afterwards. The return value is true when
        /// the table has rows, and false when it is empty or on any exception.
        /// </summary>
        public static bool PopulateLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, string strQry)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;


            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                DS.Clear();

                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);
                // The connection and adapter are released straight after Fill, before any control
                // work, because the DataSet holds the data on its own.
                DBcon.Close();

                DBcon.Dispose();
                DBda.Dispose();

                string stringText = "";


                // Captured before the columns, bindings and DataSource change, and written back at
                // the end.
                stringText = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                // Sets the popup's minimum width to 300 while leaving its height unconstrained
                // (0).
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(300, 0);

                // With four columns, the last one is the display text and the first three are
                // shown in the popup. The first two get a width of 10.
                if (DS.Tables[0].Columns.Count == 4)
                {
                    // A DataColumn's Caption defaults to its ColumnName, so the member and column
                    // names here match the query's column names or aliases.
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[3].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[2].Caption.ToString()));
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (DS.Tables[0].Columns.Count == 3)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[2].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));

                    // The narrow width goes to whichever of the first two columns is captioned
                    // "CODE" in any letter case. For example, Name,Code,Text gives width 10 to
                    // Name, because column 0 is not "CODE".
                    if (DS.Tables[0].Columns[0].Caption.ToString().ToUpper() == "CODE")
                        objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                    else
                        objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (DS.Tables[0].Columns.Count == 2)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[1].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;

                }
                else if (DS.Tables[0].Columns.Count == 1)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[0].Caption.ToString();
                }

                // The row count is taken from the same table that has just been bound.
                objLookUpCombo.Properties.DataSource = DS.Tables[0];
                blnRecordFound = DS.Tables[0].Rows.Count > 0;

                System.Data.DataTable tabletitle; // just for testing in debug mode. It just gets the table from the lookupcombo to display for testing purposes
                tabletitle = (System.Data.DataTable)objLookUpCombo.Properties.DataSource;

                DS.Tables[0].Dispose();

                DS.Dispose();

                // Puts back the text captured before rebinding.
                objLookUpCombo.Text = stringText;
                return blnRecordFound;
            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Configures the columns exactly as PopulateLookUpCombo does, but for a plain DevExpress
        /// LookUpEdit. It does not save or restore the editor's text. On an exception it also
        /// clears the editor's columns and bindings, so the editor is not left half configured.
        /// </summary>
        public static bool PopulateLookUpComboX(DevExpress.XtraEditors.LookUpEdit objLookUpCombo, string strQry)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;


            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                DS.Clear();

                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);
                DBcon.Close();

                DBcon.Dispose();
                DBda.Dispose();

                string stringText = "";


                stringText = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                // Same 300-wide minimum popup size as the RelateLookUpCombo version.
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(300, 0);

                // The column-count rules are the same as in PopulateLookUpCombo: the last of up to
                // four columns is displayed, and the leading columns are listed and narrowed.
                if (DS.Tables[0].Columns.Count == 4)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[3].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[2].Caption.ToString()));
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (DS.Tables[0].Columns.Count == 3)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[2].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));

                    if (DS.Tables[0].Columns[0].Caption.ToString().ToUpper() == "CODE")
                        objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                    else
                        objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (DS.Tables[0].Columns.Count == 2)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[1].Caption.ToString();
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[0].Caption.ToString()));
                    objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(DS.Tables[0].Columns[1].Caption.ToString()));
                    objLookUpCombo.Properties.Columns[DS.Tables[0].Columns[0].Caption.ToString()].Width = 10;

                }
                else if (DS.Tables[0].Columns.Count == 1)
                {
                    objLookUpCombo.Properties.DisplayMember = DS.Tables[0].Columns[0].Caption.ToString();
                }

                objLookUpCombo.Properties.DataSource = DS.Tables[0];
                blnRecordFound = DS.Tables[0].Rows.Count > 0;

                System.Data.DataTable tabletitle; // just for testing in debug mode. It just gets the table from the lookupcombo to display for testing purposes
                tabletitle = (System.Data.DataTable)objLookUpCombo.Properties.DataSource;

                DS.Tables[0].Dispose();
                DS.Dispose();

                return blnRecordFound;
            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();

                // These are cleared here because the failure can happen after the columns have
                // been added.
                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                return false;
            }
        }
        /// <summary>
        /// Like the query-based PopulateCombo, but it lists the second column of each row. The
        /// query must therefore return at least two columns, or dRow[1] throws and the method
        /// returns false.
        /// </summary>
        public static bool PopulateClientTSCombo(Relate.Controls.RelateComboBox objCombo, string strQry)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;

            string strLookUp;

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);

                objCombo.Items.Clear();

                if (DS.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection dRows = DS.Tables[0].Rows;
                    for (Int32 i = 0; i <= DS.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dRow = dRows[i];

                        // Column 1 is read, not column 0. For a query returning ID, Name, only
                        // Name values reach the list.
                        strLookUp = dRow[1].ToString();
                        objCombo.Items.Add(strLookUp.Trim());
                        blnRecordFound = true;
                    }
                }

                // Blanks a current text that is not among the reloaded names.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return blnRecordFound;

            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }

        }
        /// <summary>
        /// Builds a client list for a lookup editor. Unless boolAllClient is true, it narrows the
        /// list by the view right from GetViewRight("Client") and the current staff ID. It returns
        /// false without querying when that right is "None".
        /// </summary>
        public static bool PopulateClientLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, bool boolAllClient)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;


            string strPostClientViewRight = "";
            int intStaffId = 0;
            string strWhere = "";

            // When boolAllClient is true, the view right stays "" here, so the "None" check below
            // cannot stop the load and no filter is added.
            if (!boolAllClient)
            {
                strPostClientViewRight = GetViewRight("Client");

                // An empty right is treated as "All", which adds no filter.
                if (strPostClientViewRight == "") strPostClientViewRight = "All";

                // A staff ID is only needed for rights other than "All". If StaffID is 0 or
                // negative, the block below adds no filter even for a restricted right.
                if (strPostClientViewRight != "All")
                    intStaffId = RelateVariables.StaffID;

                // Each known right adds one AND clause on the Client alias C. For example,
                // "Staffwise" with StaffID 12 gives " AND C.LeadStaffID = 12". A right not in this
                // list, other than "None", adds nothing.
                if (intStaffId > 0)
                {
                    if (strPostClientViewRight == "Staffwise")
                        strWhere = " AND C.LeadStaffID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Managerwise")
                        strWhere = " AND C.ManagerID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Deptwise")
                        strWhere = " AND C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = " + intStaffId.ToString() + ") ";

                    else if (strPostClientViewRight == "Partnerwise")
                        strWhere = " AND C.PartnerID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Officewise")
                        strWhere = " AND C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = " + intStaffId.ToString() + ") ";


                }

            }

          
            string stringText = "";


            stringText = objLookUpCombo.Text;
            // Bindings are cleared before the "None" check, so an editor refused by that check
            // also loses its bindings.
            objLookUpCombo.DataBindings.Clear();


            if (strPostClientViewRight == "None") return false;



            // Lists only rows whose ClientType is 'Client', joined to Name on NameId. DisplayText
            // is the code, four spaces, then the name. For example, code "C1" and name "N1" give
            // "C1    N1".
            string qryC1 = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.ClientType = 'Client' and C.NameId = N.ID " + strWhere + " Order By C.Code,N.Name ";
                       

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(qryC1, DBcon);

            try
            {
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);
                DBcon.Close();

                DBcon.Dispose();
                DBda.Dispose();

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                // "DisplayText" matches the alias in qryC1, while Code and Name are the popup
                // columns.
                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                // The popup minimum width is 250 here, compared with 300 in the generic lookup
                // method.
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);

                objLookUpCombo.Properties.DataSource = DS.Tables[0];
                blnRecordFound = DS.Tables[0].Rows.Count > 0;

				DS.Dispose();

				// Restores the text captured before the rebind.
				objLookUpCombo.Text = stringText;
                return blnRecordFound;
            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }


        }
        /// <summary>
        /// Same view-right filtering and binding as PopulateClientLookUpCombo. The only difference
        /// is that when RelateSettings.PostProspectWIP is "Yes", the list covers every client row
        /// with a non-null, non-empty Code, whatever its ClientType.
        /// </summary>
        public static bool PopulateClientProspectLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, bool boolAllClient)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;


            string strPostClientViewRight = "";
            int intStaffId = 0;
            string strWhere = "";

            if (!boolAllClient)
            {
                strPostClientViewRight = GetViewRight("Client");

                if (strPostClientViewRight == "") strPostClientViewRight = "All";

                if (strPostClientViewRight != "All")
                    intStaffId = RelateVariables.StaffID;

                if (intStaffId > 0)
                {
                    if (strPostClientViewRight == "Staffwise")
                        strWhere = " AND C.LeadStaffID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Managerwise")
                        strWhere = " AND C.ManagerID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Deptwise")
                        strWhere = " AND C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = " + intStaffId.ToString() + ") ";

                    else if (strPostClientViewRight == "Partnerwise")
                        strWhere = " AND C.PartnerID = " + intStaffId.ToString();

                    else if (strPostClientViewRight == "Officewise")
                        strWhere = " AND C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = " + intStaffId.ToString() + ") ";
                }
            }

            string stringText = "";
            stringText = objLookUpCombo.Text;
            objLookUpCombo.DataBindings.Clear();

            if (strPostClientViewRight == "None")
                return false;

            string strQry;

            // Only the exact string "Yes" selects the wider query. Any other setting value gives
            // the Client-only query.
            if(RelateSettings.PostProspectWIP == "Yes")
                strQry = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.Code != '' and C.Code is not null and C.NameId = N.ID " + strWhere + " Order By C.Code,N.Name ";
            else
                strQry = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.ClientType = 'Client' and C.NameId = N.ID " + strWhere + " Order By C.Code,N.Name ";

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();
            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);

                DBcon.Close();

                DBcon.Dispose();
                DBda.Dispose();

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(250, 0);

                objLookUpCombo.Properties.DataSource = DS.Tables[0];
                blnRecordFound = DS.Tables[0].Rows.Count > 0;

                DS.Dispose();

                objLookUpCombo.Text = stringText;
                return blnRecordFound;
            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Same steps as the query-based RelateComboBox overload, here for a RelateReportCombo:
        /// first column, trimmed, with a true result only when rows exist.
        /// </summary>
        public static bool PopulateCombo(Relate.Controls.RelateReportCombo objCombo, string strQry)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;

            string strLookUp;

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString); ;
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);

                objCombo.Items.Clear();

                if (DS.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection dRows = DS.Tables[0].Rows;
                    for (Int32 i = 0; i <= DS.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dRow = dRows[i];

                        strLookUp = dRow[0].ToString();
                        objCombo.Items.Add(strLookUp.Trim());
                        blnRecordFound = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return blnRecordFound;

            }
            catch
            {
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Builds "SELECT field FROM table WHERE condField = value ORDER BY field" and lists the
        /// first column. For example, table T, field Desc, condition ParentID and value 5 give
        /// "SELECT Desc FROM T WHERE ParentID = 5 ORDER BY Desc".
        /// </summary>
        public static bool PopulateSelectiveData(Relate.Controls.RelateComboBox objCombo, string strTableName, string strFieldToAdd, string strCondFieldName, int intCondFieldValue)
        {
            DataSet DS = new DataSet();
            bool blnRecordFound = false;
            string strQry;

            string strLookUp;

            // The table and field names are inserted into the SQL text as given, and only the
            // condition value is an int.
            strQry = "SELECT " + strFieldToAdd + " FROM " + strTableName + " WHERE " + strCondFieldName + " = " + intCondFieldValue.ToString() + " ORDER BY " + strFieldToAdd;

            SqlConnection DBcon = new SqlConnection(RelateVariables.ConnectionString);
            SqlDataAdapter DBda = new SqlDataAdapter();

            DBda.SelectCommand = new SqlCommand(strQry, DBcon);

            try
            {
                //..load the information				
                if (DBcon.State == ConnectionState.Open)
                {
                    DBcon.Close();
                }
                DBcon.Open();

                DBda.Fill(DS);

                objCombo.Items.Clear();

                if (DS.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection dRows = DS.Tables[0].Rows;
                    for (Int32 i = 0; i <= DS.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dRow = dRows[i];

                        strLookUp = dRow[0].ToString();
                        objCombo.Items.Add(strLookUp.Trim());
                        blnRecordFound = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";

                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return blnRecordFound;

            }
            catch (SqlException exSql)
            {
                MessageBox.Show(exSql.Message);
                DBcon.Close();
                DBcon.Dispose();
                DBda.Dispose();
                return false;
            }
        }
        /// <summary>
        /// The ListBox overload passes the condition field and value to
        /// StandardLookup.FillSelectedData, which fills the list box itself. The result is that
        /// call's bool, or false on an exception.
        /// </summary>
        public static bool PopulateSelectiveData(ListBox objListBox, string strTableName, string strFieldToAdd, string strCondFieldName, int intCondFieldValue)
        {
            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                objLookup.Connection = objConn;

                objLookup.TableName = strTableName;
                objLookup.FieldName = strFieldToAdd;

                // The list is cleared before filling, so a false result leaves it empty.
                objListBox.Items.Clear();

                if (objLookup.FillSelectedData(objListBox, strCondFieldName, intCondFieldValue) == true)
                {
                    objConn.Dispose();

                    return true;
                }
                else
                {
                    objConn.Dispose();
                    return false;
                }
            }
            catch
            {
                objConn.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Fills a DevExpress ComboBoxEdit using StandardLookup.FillRateData. The description field
        /// is set as FieldName and the rate field is passed as an argument. The return value is
        /// FillRateData's result, or false on an exception.
        /// </summary>
        public static bool PopulateRateCombo(DevExpress.XtraEditors.ComboBoxEdit objCombo, string strTableName, string strDescFieldName, string strRateFieldName)
        {
            //put the fields from the tables in the combo boxes for lookup support

            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                objLookup.Connection = objConn;

                objLookup.TableName = strTableName;
                objLookup.FieldName = strDescFieldName;

                // A DevExpress editor keeps its items under Properties, so both the clear and the
                // text check below use Properties.Items.
                objCombo.Properties.Items.Clear();

                if (objLookup.FillRateData(objCombo, strRateFieldName) == true)
                {
                    if (objCombo.Properties.Items.IndexOf(objCombo.Text) < 0)
                    {
                        objCombo.Text = "";
                    }

                    objConn.Dispose();

                    return true;
                }
                else
                {
                    objConn.Dispose();
                    return false;
                }
            }
            catch
            {
                objConn.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Lets StandardLookup.FillContactTypes fill the combo from strType and strEntityType, then
        /// blanks a text that is not in the new list. It returns that call's result, or false on an
        /// exception.
        /// </summary>
        public static bool PopulateContactTypeCombo(Relate.Controls.RelateComboBox objCombo, string strTableName, string strFieldName, string strType, string strEntityType)
        {
            //put the fields from the tables in the combo boxes for lookup support

            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                objLookup.Connection = objConn;

                objLookup.TableName = strTableName;
                objLookup.FieldName = strFieldName;

                objCombo.Items.Clear();

                if (objLookup.FillContactTypes(objCombo, strType, strEntityType, "") == true)
                {
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    {
                        objCombo.Text = "";
                    }

                    objConn.Dispose();

                    return true;
                }
                else
                {
                    objConn.Dispose();
                    return false;
                }
            }
            catch
            {
                objConn.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Loads PeriodDesc values in PeriodFromDate order through the query-based PopulateCombo
        /// and then appends "Future Period" as the last item. The inner call's result is ignored,
        /// so the method returns true even when no periods load.
        /// </summary>
        public static bool PopulatePeriodCombo(Relate.Controls.RelateComboBox objCombo)
        {
            try
            {
                // The inner call already blanks an unmatched text before "Future Period" is added.
                // A combo whose text was "Future Period" therefore ends with "" even though that
                // item is then in the list.
                PopulateCombo(objCombo, "Select PeriodDesc From PeriodsDate Order By PeriodFromDate ");
                objCombo.Items.Add("Future Period");

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the trimmed DocumentPath of the row whose ID equals intID in the named table. It
        /// returns "" when no row matches or the read fails. If several rows match, the last one
        /// read wins.
        /// </summary>
        public static string DocumentPathData(string strTableName, int intID)
        {
            // The wait cursor is set back to Default only after a read that completes without an
            // exception.
            Cursor.Current = Cursors.WaitCursor;
            string strDocPath = "";

            SqlConnection objConn = null;

            // The connection is opened outside the try, so a failure to connect reaches the caller
            // as an exception instead of giving "".
            objConn = new SqlConnection(RelateVariables.ConnectionString);

            if (objConn.State == ConnectionState.Closed)
            {
                objConn.Open();
            }

            // The table name is inserted into the SQL text as given, and the ID as an int.
            string strqry = "SELECT DocumentPath FROM " + strTableName + " Where ID =" + intID.ToString();

            SqlCommand sqlComm = new SqlCommand(strqry, objConn);

            try
            {
                SqlDataReader sqlDataReader = null;

                sqlDataReader = sqlComm.ExecuteReader();

                while (sqlDataReader.Read())
                {
                    strDocPath = sqlDataReader["DocumentPath"].ToString().Trim();
                }

                sqlDataReader.Close();
                objConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }
            catch
            {
            }

            return strDocPath.Trim();
        }
        /// <summary>
        /// Returns the ID that StandardLookup.GetID finds for strValue in strTable.strField. A
        /// blank value returns 0 with no query, and an exception returns -1.
        /// </summary>
        public static int GetID(string strTable, string strField, string strValue)
        {
            // Whitespace-only input counts as blank, so "  " also gives 0.
            if (strValue.Trim() == "") return 0;

            int intId = 0;
            SqlConnection objConn = null;

            try
            {
                VelroZo.StandardLookup objLookup = new VelroZo.StandardLookup();

                objConn = new SqlConnection(RelateVariables.ConnectionString);

                objLookup.Connection = objConn;

                objLookup.TableName = strTable;
                // Item carries the value to look up, and FieldName names the column it is compared
                // with.
                objLookup.Item = strValue;
                objLookup.FieldName = strField;

                intId = objLookup.GetID();

                objConn.Dispose();

                return intId;
            }
            catch
            {
                objConn.Dispose();
                return -1;
            }
        }
    }
}
