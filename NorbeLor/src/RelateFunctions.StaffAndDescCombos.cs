/*
 * Fills combo and lookup editors with code-and-description lists read from SQL Server through the
 * connection string in RelateVariables. Every method follows one path: it builds a SELECT by
 * joining the table, field and condition strings, opens a new connection and fills a DataSet. It
 * then either adds one trimmed "Code    Name" string per row to a combo's items, or binds the
 * first table to a lookup editor whose DisplayText column uses the same four-space format. For
 * Staff, most methods first ask GetViewRight("Staff"): "None" empties the control and returns
 * true, and any other right goes through GetStaffSQLString, whose text is appended to the query.
 * Client and Supplier are joined to Name on NameID so that the description comes from Name. Apart
 * from that early exit, each method returns true only when at least one row was read, and any
 * exception inside its try is swallowed and gives false.
 */
using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Principal;

using Microsoft.Win32;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Blending;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Special;
using DevExpress.XtraScheduler;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        /// <summary>
        /// Binds the whole Staff table, with no view-right filter, to a lookup editor that shows
        /// Code and Name columns and the combined DisplayText, and returns true when at least one
        /// row came back.
        /// </summary>
        public static bool PopulateAllStaffDescLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo)
        {
            DataSet myDataSetSQL = new DataSet();
            bool blnAction = false;
            string strSQL;
            string strSelected = "";

            // SQL Server builds DisplayText as Code, four spaces, Name, for example "AB    Smith",
            // which matches the text the combo overloads build in C#, but here without their Trim.
            strSQL = "SELECT Code, Name,Code+'    '+Name As DisplayText FROM Staff ORDER BY Code, Name";

            // The connection and adapter are created before the try, so a failure while creating
            // them reaches the caller instead of becoming a false result.
            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                // The connection is closed and disposed as soon as the fill is done and before the
                // editor is touched, so the rows exist only in myDataSetSQL from here on.
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                // The editor's current text is read before its columns and bindings are rebuilt
                // and is written back after the new DataSource is set, so the refresh keeps the
                // text the editor showed.
                strSelected = objLookUpCombo.Text;
                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                // DisplayMember and the two popup columns name DisplayText, Code and Name, so
                // these must match the query's result column names exactly.
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                // Code's column is given a width of 10, and the popup a minimum width of 250 with
                // no minimum height.
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new Size(250, 0);
                objLookUpCombo.Properties.DataSource = myDataSetSQL.Tables[0];
                // An empty Staff table still binds an empty list, but the method reports false.
                blnAction = myDataSetSQL.Tables[0].Rows.Count > 0;
                myDataSetSQL.Dispose();
                objLookUpCombo.Text = strSelected;
                return blnAction;
            }
            catch
            {
                // Any exception in the open, the fill or the editor setup lands here and returns
                // false, the same result an empty table gives.
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Loads every staff member, unfiltered by view right, into the item list of a repository
        /// combo as one trimmed "Code    Name" string per row, and returns true when at least one
        /// item was added.
        /// </summary>
        public static bool PopulateAllStaffDescCombo(RepositoryItemComboBox objCombo)
        {
            DataSet myDataSetSQL = new DataSet();
            bool blnAction = false;
            string strSQL;
            string strDisplayText;

            strSQL = "SELECT Code, Name FROM Staff ORDER BY Code, Name";

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                // Clear runs only after Fill has succeeded, so a failed query leaves the earlier
                // items in place.
                objCombo.Properties.Items.Clear();

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    // Walks every row in order: Code "AB" with Name "Smith" becomes "AB    Smith",
                    // while a DBNull Name gives "AB    ", which Trim turns into "AB".
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Properties.Items.Add(strDisplayText.Trim());
                        // blnAction becomes true with the first added row, so the result is false
                        // exactly when the query returned nothing.
                        blnAction = true;
                    }
                }

                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");

                // On success the connection is closed here, after the items are built; the lookup
                // methods close it right after the fill instead.
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Works like the unfiltered overload, but the trimmed strCondition sits between "FROM
        /// Staff" and ORDER BY, so it must be a complete clause; no view-right check is made.
        /// </summary>
        public static bool PopulateAllStaffDescCombo(DevExpress.XtraEditors.Repository.RepositoryItemComboBox objCombo, string strCondition)
        {
            DataSet myDataSetSQL = new DataSet();
            bool blnAction = false;
            string strSQL;
            string strDisplayText;

            // For example, " WHERE ID > 0 " gives SELECT Code, Name FROM Staff WHERE ID > 0 ORDER
            // BY Code, Name. The Trim runs before the try, so a null strCondition throws to the
            // caller instead of returning false.
            strSQL = "SELECT Code, Name FROM Staff " + strCondition.Trim() + " ORDER BY Code, Name";

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                objCombo.Properties.Items.Clear();

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Properties.Items.Add(strDisplayText.Trim());
                        blnAction = true;
                    }
                }

                if(objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");

                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Fills a RelateReportCombo with "code    description" strings from any table and limits
        /// the Staff list by the user's view right. Client and Supplier are aliased S and joined to
        /// Name as N, Staff gets "WHERE ID &gt; 0", and any other table is read whole.
        /// </summary>
        public static bool PopulateDescCombo(Relate.Controls.RelateReportCombo objCombo, string strTableName, string strCodeFieldName, string strDescFieldName)
        {
            string strAccessGrpSQL = "";

            // The table name is compared case-sensitively, so "staff" skips both the right check
            // and the ID filter. GetViewRight and GetStaffSQLString run before the try, so
            // anything they throw goes to the caller.
            if (strTableName == "Staff")
            {
                string strRight = "";
                strRight = GetViewRight("Staff");
                // A "None" right empties the combo and returns true, so the caller sees success
                // with an empty list, whereas an empty query result returns false.
                if (strRight == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                // The returned text is appended after the FROM part, which for Staff already ends
                // in "WHERE ID > 0 ", so it has to continue that WHERE clause.
                strAccessGrpSQL = GetStaffSQLString(strRight);
            }

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                // For Client with fields Code and Name this yields SELECT S.Code,N.Name FROM
                // Client S, Name N WHERE S.NameID = N.ID ORDER BY S.Code,N.Name, extra spaces
                // aside.
                strTableName = strTableName + " S, Name N WHERE S.NameID = N.ID ";
                strCodeFieldName = "S." + strCodeFieldName;
                strDescFieldName = "N." + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTableName = strTableName + " WHERE ID > 0 ";
            }

            DataSet myDataSetSQL;
            bool blnAction = false;
            string strSQL, strDisplayText;

            myDataSetSQL = new DataSet();

            // Field and table strings go into the SELECT and the ORDER BY unquoted, so each must
            // already be valid SQL text.
            strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                objCombo.Items.Clear();

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        // Combo items read the row by position, dr[0] and dr[1], so the result
                        // column names don't matter here, unlike in the lookup methods.
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Items.Add(strDisplayText.Trim());
                        blnAction = true;
                    }
                }

                // If the text shown before the refresh is not one of the new items, for example a
                // staff member now filtered out, it is blanked.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";

                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Condition-taking variant for a RelateComboBox. Client and Supplier are joined to Name by
        /// their own table names rather than by aliases, and Staff gets no automatic ID filter.
        /// </summary>
        public static bool PopulateDescCombo(Relate.Controls.RelateComboBox objCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition)
        {
            string strAccessGrpSQL = "";

            if (strTableName == "Staff")
            {
                string strRight = "";
                strRight = GetViewRight("Staff");
                if (strRight == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                strAccessGrpSQL = GetStaffSQLString(strRight);
            }

            DataSet myDataSetSQL;
            bool blnAction = false;
            string strSQL, strDisplayText, strTable;

            myDataSetSQL = new DataSet();

            // The join test is appended with " AND ", so strCondition must already open the WHERE
            // clause. For example, Supplier, Code, Name with "WHERE 1=1" gives SELECT
            // Supplier.Code,Name.Name FROM Supplier, Name WHERE 1=1 AND Supplier.NameID = Name.ID
            // ORDER BY Supplier.Code,Name.Name.
            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTable = strTableName;
                strTableName = strTableName + ", Name ";
                strCodeFieldName = strTable + "." + strCodeFieldName;
                strDescFieldName = "Name." + strDescFieldName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + " AND " + strTable + ".NameID = Name.ID " + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTable = strTableName;
                // No space is put between strCondition and the access text, which follows the
                // condition directly, so strCondition has to supply the WHERE and end where the
                // access text can continue it.
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else
            {
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                objCombo.Items.Clear();

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Items.Add(strDisplayText.Trim());
                        blnAction = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";

                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Binds a lookup editor to the code, the description and a SQL-built DisplayText from any
        /// table, with the same Staff right check and Client/Supplier join as the RelateComboBox
        /// variant. The popup columns are fixed as Code and Name, so the query's result columns
        /// must carry those names.
        /// </summary>
        public static bool PopulateDescLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition)
        {
            string strAccessGrpSQL = "";

            if (strTableName == "Staff")
            {
                string strRight = "";
                strRight = GetViewRight("Staff");
                if (strRight == "None")
                {
                    // "None" only clears the editor's DataBindings and returns true; the earlier
                    // DataSource and columns stay as they were.
                    objLookUpCombo.DataBindings.Clear();
                    return true;
                }
                strAccessGrpSQL = GetStaffSQLString(strRight);
            }

            DataSet myDataSetSQL;
            bool blnAction = false;
            string strSQL, strSelected, strTable;

            myDataSetSQL = new DataSet();

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTable = strTableName;
                strTableName = strTableName + ", Name ";
                strCodeFieldName = strTable + "." + strCodeFieldName;
                strDescFieldName = "Name." + strDescFieldName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + " AND " + strTable + ".NameID = Name.ID " + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTable = strTableName;
                // The Client, Supplier and Staff branches add no column aliases, so their popup
                // columns fill only when the fields are literally named Code and Name.
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else
            {
                // Other tables alias the two fields as Code and Name, so any field names fit the
                // popup columns.
                strSQL = "SELECT " + strCodeFieldName + " as Code," + strDescFieldName + " as Name," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();

                strSelected = "";
                strSelected = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                // Code's width of 10 is set through the LookUpColumnInfo constructor here, and the
                // popup's minimum width is 300 rather than the 250 used by the other lookup
                // methods.
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 10));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.PopupFormMinSize = new Size(300, 0);
                objLookUpCombo.Properties.DataSource = myDataSetSQL.Tables[0];

                // Every branch disposes the DataSet, restores the saved text and returns; the
                // result is true when at least one row came back and false for an empty result.
                if (myDataSetSQL.Tables[0].Rows.Count == 1)
                {
                    blnAction = true;
                    myDataSetSQL.Dispose();
                    objLookUpCombo.Text = strSelected;
                    return blnAction;
                }
                else if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    blnAction = true;
                    myDataSetSQL.Dispose();
                    objLookUpCombo.Text = strSelected;
                    return blnAction;
                }
                else
                {
                    myDataSetSQL.Dispose();
                    objLookUpCombo.Text = strSelected;
                    return blnAction;
                }
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Works like the five-argument variant, except that the Staff right check runs only when
        /// boolUseAccessGrp is true. With false, the Staff list is unfiltered and a "None" right
        /// has no effect. Its popup setup matches PopulateAllStaffDescLookUpCombo.
        /// </summary>
        public static bool PopulateDescLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition, bool boolUseAccessGrp)
        {
            string strAccessGrpSQL = "";

            if (strTableName == "Staff")
            {
                if (boolUseAccessGrp == true)
                {
                    string strRight = "";
                    strRight = GetViewRight("Staff");
                    if (strRight == "None")
                    {
                        objLookUpCombo.DataBindings.Clear();
                        return true;
                    }
                    strAccessGrpSQL = GetStaffSQLString(strRight);
                }
            }

            DataSet myDataSetSQL;
            bool blnAction = false;
            string strSQL, strSelected, strTable;

            myDataSetSQL = new DataSet();

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTable = strTableName;
                strTableName = strTableName + ", Name ";
                strCodeFieldName = strTable + "." + strCodeFieldName;
                strDescFieldName = "Name." + strDescFieldName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + " AND " + strTable + ".NameID = Name.ID " + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTable = strTableName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + "," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else
            {
                strSQL = "SELECT " + strCodeFieldName + " as Code," + strDescFieldName + " as Name," + strCodeFieldName + "+'    '+" + strDescFieldName + " As DisplayText FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();

                strSelected = "";
                strSelected = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                objLookUpCombo.DataBindings.Clear();
                objLookUpCombo.Properties.DisplayMember = "DisplayText";
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code"));
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name"));
                objLookUpCombo.Properties.Columns["Code"].Width = 10;
                objLookUpCombo.Properties.PopupFormMinSize = new Size(250, 0);
                objLookUpCombo.Properties.DataSource = myDataSetSQL.Tables[0];
                blnAction = myDataSetSQL.Tables[0].Rows.Count > 0;

                myDataSetSQL.Dispose();
                objLookUpCombo.Text = strSelected;
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }
            
        }

        /// <summary>
        /// Condition-taking variant for a RelateReportCombo. It builds the query like the
        /// RelateComboBox variant (join by table name for Client and Supplier, no automatic Staff
        /// ID filter) and fills the items the same way.
        /// </summary>
        public static bool PopulateDescCombo(Relate.Controls.RelateReportCombo objCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition)
        {
            string strAccessGrpSQL = "";

            if (strTableName == "Staff")
            {
                string strRight = "";
                strRight = GetViewRight("Staff");
                if (strRight == "None")
                {
                    objCombo.Items.Clear();
                    return true;
                }
                strAccessGrpSQL = GetStaffSQLString(strRight);
            }

            DataSet myDataSetSQL;
            bool blnAction = false;
            string strSQL, strDisplayText, strTable;

            myDataSetSQL = new DataSet();

            if (strTableName == "Client" || strTableName == "Supplier")
            {
                strTable = strTableName;
                strTableName = strTableName + ", Name ";
                strCodeFieldName = strTable + "." + strCodeFieldName;
                strDescFieldName = "Name." + strDescFieldName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + " AND " + strTable + ".NameID = Name.ID " + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else if (strTableName == "Staff")
            {
                strTable = strTableName;
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }
            else
            {
                strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;
            }

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                objCombo.Items.Clear();

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Items.Add(strDisplayText.Trim());
                        blnAction = true;
                    }
                }

                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";

                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Repository-combo form of the four-argument PopulateDescCombo, with the same right check,
        /// aliases and Staff ID filter, except that the item list starts with a blank entry.
        /// </summary>
        public static bool PopulateDescCombo(RepositoryItemComboBox objCombo, string strTableName, string strCodeFieldName, string strDescFieldName)
        {
            string strAccessGrpSQL = "";

            if (strTableName == "Staff")
            {
                string strRight = "";
                strRight = GetViewRight("Staff");
                if (strRight == "None")
                {
                    objCombo.Properties.Items.Clear();
                    return true;
                }
                strAccessGrpSQL = GetStaffSQLString(strRight);
            }

            DataSet myDataSetSQL = new DataSet();
            bool blnAction = false;
            string strSQL, strDisplayText;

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

            // No space is inserted before strAccessGrpSQL, so for Staff it follows "WHERE ID > 0 "
            // directly and relies on that trailing space.
            strSQL = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + strAccessGrpSQL + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;

            System.Data.SqlClient.SqlConnection mySqlConnection = new System.Data.SqlClient.SqlConnection(NorbeLor.RelateVariables.ConnectionString);
            System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, mySqlConnection);
            try
            {
                if (mySqlConnection.State == ConnectionState.Open) mySqlConnection.Close();
                mySqlConnection.Open();
                sqlAdapter.Fill(myDataSetSQL);
                objCombo.Properties.Items.Clear();
                // The blank first entry lets the user pick no value. It doesn't count toward the
                // result, which still needs at least one row.
                objCombo.Properties.Items.Add("");

                if (myDataSetSQL.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drc = myDataSetSQL.Tables[0].Rows;
                    for (int i = 0; i <= myDataSetSQL.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow dr = drc[i];
                        strDisplayText = dr[0].ToString() + "    " + dr[1].ToString();
                        objCombo.Properties.Items.Add(strDisplayText.Trim());
                        blnAction = true;
                    }
                }

                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");

                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return blnAction;
            }
            catch
            {
                mySqlConnection.Close();
                mySqlConnection.Dispose();
                sqlAdapter.Dispose();
                return false;
            }

        }
    }
}
