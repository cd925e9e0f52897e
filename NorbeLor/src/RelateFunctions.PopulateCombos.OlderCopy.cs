/*
 * Fills WinForms list controls and DevExpress lookup editors with values read from SQL Server
 * through strConnectionString. Most methods follow the same path: take or build SELECT text, open
 * a new SqlConnection, fill a DataSet through a SqlDataAdapter, clear the control and load it from
 * the first table, then close and dispose the connection and adapter in both the success path and
 * the catch. The other methods hand the reading to a StandardLookup, setting its Connection,
 * TableName and FieldName before calling one of its fetch or fill methods. The two client lookup
 * methods first call GetViewRight, which reads the current staff member's access settings through
 * intDRIVEStaffID and turns them into an extra WHERE condition. Failures mostly end in a false
 * return rather than an exception, except in the RelateComboBox PopulateSelectiveData, which
 * catches only SqlException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Relate.Controls;
using VelroZo;

namespace NorbeLor
{
    public partial class RelateFunctions
    {

        /// <summary>
        /// Loads every value of strFieldName from strTableName, sorted by that field and trimmed,
        /// optionally after one empty item. Returns true only if at least one row came back; the
        /// blank line does not count, so an empty table with WantBlankLine set returns false while
        /// the combo still holds the single blank item.
        /// </summary>
        public static bool PopulateCombo(RelateComboBox objCombo,string strTableName,string strFieldName,bool WantBlankLine)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false ;
                

            // Names are joined straight into the text, e.g. table "Dept" and field "Name" give
            // "SELECT Name FROM Dept ORDER BY Name".
            String strQry = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName + "" ;
                                                                                     
                                                                  
            String strFldVal;

                

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQry, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                // Because the connection is opened here, Fill leaves it open afterwards, which is
                // why the explicit Close calls below are needed.
                objSQLConString.Open(); 

                // Only the first column of Tables[0] is read below, so any extra selected columns
                // are ignored.
                objSQLDAdp.Fill(objDS);

                // Items are cleared only after the query has succeeded, so a failing Open or Fill
                // leaves the previous items in place.
                objCombo.Items.Clear (); 
                    
                if (WantBlankLine == true)
                    objCombo.Items.Add(""); // add a blank item


                if (objDS.Tables[0].Rows.Count > 0) 
                {
                    foreach (DataRow row in objDS.Tables[0].Rows)
                    {
                        // A DBNull value gives an empty string here, so null field values become
                        // blank entries.
                        strFldVal = row[0].ToString ();

                        objCombo.Items.Add (strFldVal.Trim ()); 
                            
                        m_blnFound = true ;
                    } 
                }

                // Keeps the current text only if it matches a loaded item; e.g. "Sales" survives
                // when "Sales" was returned, but any text not in the new list is cleared.
                if (objCombo.Text != "")
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                        objCombo.Text = ""; 

                // There is no finally block, so the same close and dispose sequence is repeated in
                // the catch.
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();


                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                // Any exception, from opening, filling or adding items, ends here; if it came
                // during the loop the combo may already hold part of the rows.
                return false;
            }
        }

       

        /// <summary>
        /// Plain ComboBox overload that passes the combo itself to StandardLookup.FetchData and
        /// returns that call's result. The text check runs only when FetchData reports success.
        /// </summary>
        public static bool PopulateCombo(ComboBox objCombo,string strTableName,string strFieldName)
        {
            // Declared outside the try so the catch block can dispose it.
            SqlConnection objSQLConString  = null ;
            try
            {
                StandardLookup objStandardLookUp = new StandardLookup ();

                objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

                // This method never opens the connection itself; it only creates it for the lookup
                // and disposes it on every exit path.
                objStandardLookUp.Connection = objSQLConString;
                
                                 
                objStandardLookUp.TableName = strTableName;

                objStandardLookUp.FieldName = strFieldName;

                // Clearing before FetchData means an unsuccessful fetch leaves the combo empty,
                // unlike the DataSet overloads, which clear only after a successful Fill.
                objCombo.Items.Clear();

                if(objStandardLookUp.FetchData (objCombo))
                {
                    if (objCombo.Text != "")
                    {
                        if(objCombo.Items.IndexOf(objCombo.Text) < 0)
                        {
                            objCombo.Text = ""; 
                        }
                    }

                    objSQLConString.Dispose();

                    return true;
                }
                else
                {
                    objSQLConString.Dispose();

                    return false;  
                }
                
            }
            catch
            {
                objSQLConString.Dispose();

                return false;
            }


        }

        /// <summary>
        /// Overload that filters through StandardLookup.FetchData(strSelectionCriteria,
        /// intPartnerId), which yields a SqlDataReader or null. A null reader counts as failure and
        /// leaves the combo's items untouched.
        /// </summary>
        public static bool PopulateCombo(RelateComboBox objCombo,string strTableName,string strFieldName,string strSelectionCriteria,int intPartnerId)
        {
            SqlConnection objSQLConString  = null ;
            try
            {
                StandardLookup objStandardLookUp = new StandardLookup ();

                objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

                objStandardLookUp.Connection = objSQLConString;

                objStandardLookUp.TableName = strTableName;

                objStandardLookUp.FieldName = strFieldName;

                SqlDataReader objNLookup = objStandardLookUp.FetchData (strSelectionCriteria,intPartnerId);

                if(objNLookup != null)
                {
                    objCombo.Items.Clear();

                    // Rows are read one at a time from the reader; a value whose trimmed text is
                    // empty, DBNull included, is skipped.
                    while(objNLookup.Read())  
                    {
                        if(((String)objNLookup[strFieldName].ToString().Trim()).Length > 0) 
                        {
                            // The raw field value is added, not the trimmed string, so a stored "
                            // ABC " appears with its spaces.
                            objCombo.Items.Add(objNLookup[strFieldName]);
                        }
                    }

                    if (objCombo.Text != "")
                    {
                        if(objCombo.Items.IndexOf(objCombo.Text) < 0)
                        {
                            objCombo.Text = ""; 
                        }
                    }

                    // The reader is closed before the connection is disposed; the catch path
                    // disposes only the connection.
                    objNLookup.Close();

                    objSQLConString.Dispose();

                    // Returns true whenever a reader came back, even one with no rows, unlike the
                    // DataSet overloads, which report whether any row was found.
                    return true;
                }
                else
                {
                    objSQLConString.Dispose();

                    return false;  
                }
                
            }
            catch
            {
                objSQLConString.Dispose();

                return false;

            }
        }

        /// <summary>
        /// Same flow as the table and field overload, but runs the caller's complete query text and
        /// never adds a blank item; only the first column of each row is used.
        /// </summary>
        public static bool PopulateCombo(RelateComboBox objCombo,string strQry)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false ;
                

            String strFldVal;

                

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQry, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                objCombo.Items.Clear (); 

                if (objDS.Tables[0].Rows.Count > 0) 
                {
                    foreach (DataRow row in objDS.Tables[0].Rows)
                    {
                        strFldVal = row[0].ToString ();

                        objCombo.Items.Add (strFldVal.Trim ()); 
                            
                        m_blnFound = true ;
                    } 
                }

                if (objCombo.Text != "")
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                        objCombo.Text = ""; 

                

                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();


                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Binds a RelateLookUpCombo to the whole result table of strQry and lays out its popup
        /// from the number of result columns. The editor's current text is saved before rebinding
        /// and written back afterwards. Returns true only if the query returned rows.
        /// </summary>
        public static bool PopulateLookUpCombo(RelateLookUpCombo objLookUpCombo,string strQry)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false ;
                
            String strQryStr = strQry;

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQryStr, objSQLConString );

            try
            {
                objDS.Clear ();

                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                // The connection is released right after Fill; the DataTable holds the rows in
                // memory, so the binding below needs no open connection.
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                string strCurTxt = "";

                // Saved before columns, bindings and data source are replaced, and restored at the
                // end so the visible text survives repopulation.
                strCurTxt = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns .Clear();

                // Removes existing WinForms data bindings on the editor before a new data source
                // is assigned.
                objLookUpCombo.DataBindings.Clear();

                // Sets a popup minimum width of 300 and no minimum height.
                objLookUpCombo.Properties.PopupFormMinSize = new Size(300, 0);

                // The last column is always the display member. With 4 columns: display column 3,
                // popup columns 0 to 2, with 0 and 1 narrowed. With 3: display column 2, popup
                // columns 0 and 1. With 2: display column 1, popup columns 0 and 1, with 0
                // narrowed. With 1: display column 0 and no popup columns. With more than 4, no
                // branch runs, so no popup columns are added and DisplayMember keeps its earlier
                // value.
                if (objDS.Tables[0].Columns.Count == 4)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[3].Caption.ToString();

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString ()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString ()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[2].Caption.ToString ()));

                    // Columns are looked up by the captions just added; only the first two get
                    // width 10, and the third keeps its default.
                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString ()].Width = 10;

                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[1].Caption.ToString ()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 3)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[2].Caption.ToString();

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString ()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString ()));

                    // The comparison is upper-cased, so "Code" or "code" match. Captions Code,
                    // Name, DisplayText narrow Code; captions Name, Ref, DisplayText narrow Ref,
                    // the second column.
                    if (objDS.Tables[0].Columns[0].Caption.ToString().ToUpper() == "CODE")
                        objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString ()].Width = 10;
                    else
                        objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[1].Caption.ToString ()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 2)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[1].Caption.ToString();
                    
                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString ()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString ()));

                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString ()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 1)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[0].Caption.ToString();
                }

                // ValueMember is never set here, so it keeps whatever value it had before.
                objLookUpCombo.Properties.DataSource = objDS.Tables[0];

                DataTable objD = (DataTable) objLookUpCombo.Properties.DataSource;

                // The row count is read back through the bound DataSource; zero rows gives false
                // even though the editor is rebound.
                m_blnFound = objD.Rows.Count > 0;

                objDS.Tables[0].Dispose();

                objDS.Dispose();

                objLookUpCombo.Text = strCurTxt;

                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }


        /// <summary>
        /// Same flow as PopulateLookUpCombo for a plain LookUpEdit, with two differences. It does
        /// not restore the earlier text after binding. On failure it also clears the popup columns
        /// and bindings.
        /// </summary>
        public static bool PopulateLookUpComboX(LookUpEdit objLookUpCombo,string strQry)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false;

            String strQryStr = strQry;

            System.Data.SqlClient.SqlConnection objSQLConString = new System.Data.SqlClient.SqlConnection(strConnectionString);

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand(strQryStr, objSQLConString);

            try
            {
                objDS.Clear();

                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close();
                }

                objSQLConString.Open();

                objSQLDAdp.Fill(objDS);

                objSQLConString.Close();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                string strCurTxt = "";

                strCurTxt = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();

                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.PopupFormMinSize = new Size(300, 0);

                if (objDS.Tables[0].Columns.Count == 4)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[3].Caption.ToString();

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[2].Caption.ToString()));

                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString()].Width = 10;

                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 3)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[2].Caption.ToString();

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString()));

                    if (objDS.Tables[0].Columns[0].Caption.ToString().ToUpper() == "CODE")
                        objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                    else
                        objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[1].Caption.ToString()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 2)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[1].Caption.ToString();

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[0].Caption.ToString()));

                    objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(objDS.Tables[0].Columns[1].Caption.ToString()));

                    objLookUpCombo.Properties.Columns[objDS.Tables[0].Columns[0].Caption.ToString()].Width = 10;
                }
                else if (objDS.Tables[0].Columns.Count == 1)
                {
                    objLookUpCombo.Properties.DisplayMember = objDS.Tables[0].Columns[0].Caption.ToString();
                }

                objLookUpCombo.Properties.DataSource = objDS.Tables[0];

                DataTable objD = (DataTable)objLookUpCombo.Properties.DataSource;

                m_blnFound = objD.Rows.Count > 0;

                objDS.Tables[0].Dispose();

                objDS.Dispose();

                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                // Columns and bindings are cleared after a failure, but DataSource is not reset
                // here, so the editor keeps its previous rows without popup columns.
                objLookUpCombo.Properties.Columns.Clear();

                objLookUpCombo.DataBindings.Clear();

                return false;
            }
        }

        /// <summary>
        /// Like the query overload, but it shows the second column of each row. For example,
        /// "SELECT ID, Name ..." lists the names. A query with a single column makes row[1] throw,
        /// and the catch returns false.
        /// </summary>
        public static bool PopulateClientTSCombo(RelateComboBox objCombo, string strQry)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false;


            String strFldVal;



            System.Data.SqlClient.SqlConnection objSQLConString = new System.Data.SqlClient.SqlConnection(strConnectionString);

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand(strQry, objSQLConString);

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close();
                }

                objSQLConString.Open();

                objSQLDAdp.Fill(objDS);

                objCombo.Items.Clear(); 

                if (objDS.Tables[0].Rows.Count > 0) 
                {

                    foreach (DataRow row in objDS.Tables[0].Rows)
                    {

                        strFldVal = row[1].ToString();

                        objCombo.Items.Add (strFldVal.Trim ()); 

                        m_blnFound = true;
                    }
                }

                // Unlike PopulateCombo, this runs even when the text is empty; an empty text is
                // simply set to empty again unless a blank item exists.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = ""; 

                objSQLConString.Close();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();


                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Binds a client list with Code, Name and a combined DisplayText. When boolAllClient is
        /// false, the list is narrowed by the current staff member's view right. When that right is
        /// "None", it returns false without running any query.
        /// </summary>
        public static bool PopulateClientLookUpCombo(RelateLookUpCombo objLookUpCombo,bool boolAllClient)
        {
            DataSet objDS = new DataSet();

            bool m_blnFound = false ;

            string strViewRight = "";

            int intStaffID = 0;

            string strSCond = "" ;

            if (!boolAllClient)
            {
                // Asks for the "ClientData" option; an empty answer is treated as "All", meaning
                // no filter.
                strViewRight = GetViewRight("Client");

                if (strViewRight == "")
                    strViewRight = "All";

                // A staff ID is used only for rights other than "All". If intDRIVEStaffID is zero
                // or negative, no condition is appended even for a restricted right.
                if (strViewRight != "All")
                    intStaffID = intDRIVEStaffID;

                if (intStaffID > 0)
                {
                    // For example, "Staffwise" with staff 42 appends " AND C.LeadStaffID = 42". An
                    // unrecognised right string leaves strSCond empty, so every client is listed.
                    if (strViewRight == "Staffwise")
                        strSCond = " AND C.LeadStaffID = " + intStaffID.ToString ();
                    else if (strViewRight == "Managerwise")
                        strSCond = " AND C.ManagerID = " + intStaffID.ToString ();
                    else if (strViewRight == "Deptwise")
                        strSCond = " AND C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = " + intStaffID.ToString () + ") ";
                    else if (strViewRight == "Partnerwise")
                        strSCond = " AND C.PartnerID = " + intStaffID.ToString ();
                    else if (strViewRight == "Officewise")
                        strSCond = " AND C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = " + intStaffID.ToString () + ") ";
                }
            }

            String strCurTxt = "";

            strCurTxt = objLookUpCombo.Text;

            // Bindings are cleared before the "None" check, so even a refused call leaves the
            // editor unbound, though its old DataSource stays.
            objLookUpCombo.DataBindings.Clear();

            if (strViewRight == "None")
                return false;

            // DisplayText is the code, four spaces, then the name; code C001 and name X give "C001
            // X". Client and Name are joined on NameId in the WHERE clause.
            String strQryStr = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.ClientType = 'Client' and C.NameId = N.ID " + strSCond + " Order By C.Code,N.Name ";

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQryStr, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                objLookUpCombo.Properties.Columns .Clear();

                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Code"));

                objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Name"));

                objLookUpCombo.Properties.Columns["Code"].Width = 10;

                // Client popups use a smaller minimum width of 250, compared with 300 in the
                // generic lookup methods.
                objLookUpCombo.Properties.PopupFormMinSize = new Size(250, 0);
                
                objLookUpCombo.Properties.DataSource = objDS.Tables[0];
                
                objDS.Dispose();

                // The text saved before rebinding is put back so the current choice stays visible.
                objLookUpCombo.Text = strCurTxt;

                m_blnFound = objDS.Tables[0].Rows.Count > 0;

                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Reads AccessType and AccessGrpID from the Staff row of intDRIVEStaffID. It then asks an
        /// AccessRight object for the selection criterion under section "Data Selection" and option
        /// strOption + "Data", e.g. "ClientData". Returns the trimmed criterion, or "None" after
        /// showing an error when AccessRight returns null.
        /// </summary>
        public static string GetViewRight(string strOption)
        {
            int intAccGrpID = 0;
            string strAccType = "";

            String strQry = "SELECT AccessType, AccessGrpID From Staff Where ID = " + intDRIVEStaffID.ToString() ;
            
            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlCommand objSQLDAdp = new SqlCommand (strQry, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                SqlDataReader objReader=null;

                // The empty catch below swallows any read failure. Execution then continues with
                // strAccType "" and intAccGrpID 0.
                objReader = objSQLDAdp.ExecuteReader();
                                                                                                                                  
                if(objReader.Read())
                {
                    strAccType = objReader["AccessType"].ToString();

                    // A DBNull group ID throws here after strAccType has already been set. So a
                    // "Special" staff member still gets the right type, and the group ID is not
                    // needed for that type anyway.
                    intAccGrpID  = Convert.ToInt32 (objReader["AccessGrpID"]);
                }

                objReader.Close ();
                
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();
            }
            catch
            {
            }

            AccessRight objAccessRight = new AccessRight();

            // AccessRight uses the class-level objConnection, not a connection built from
            // strConnectionString.
            objAccessRight.Connection = objConnection;

            // For "Special" access, the staff member's own ID serves as the group ID; e.g. staff
            // 42 gets AccessGroupID 42. Every other type uses the group read from the Staff row.
            if (strAccType == "Special")
                objAccessRight.AccessGroupID = intDRIVEStaffID;
            else
                objAccessRight.AccessGroupID = intAccGrpID;

            objAccessRight.AccessType = strAccType;

            objAccessRight.SectionName = "Data Selection";

            objAccessRight.OptionName = strOption + "Data";

            string strResult = objAccessRight.GetSelectionCriteria (RelateVariables.SuperUser);

            if (strResult == null)
            {
                // Callers treat the returned "None" as no access and populate nothing.
                RelateMessage.ShowException("Read Token", objAccessRight.ErrorMsg);
                return "None";
            }

            return strResult.Trim();
        }

        /// <summary>
        /// Same as PopulateClientLookUpCombo except for the query. When
        /// RelateSettings.PostProspectWIP is "Yes", every Client row with a non-null, non-empty
        /// Code is listed, whatever its ClientType. Otherwise only ClientType 'Client' rows are
        /// listed.
        /// </summary>
        public static bool PopulateClientProspectLookUpCombo(RelateLookUpCombo objLookUpCombo,bool boolAllClient)
        {
            DataSet objDS = new DataSet();

            bool m_blnFound = false ;

            string strViewRight = "";

            int intStaffID = 0;

            string strSCond = "" ;

            if (!boolAllClient)
            {
                strViewRight = GetViewRight("Client");

                if (strViewRight == "")
                    strViewRight = "All";

                if (strViewRight != "All")
                    intStaffID = intDRIVEStaffID;

                if (intStaffID > 0)
                {
                    if (strViewRight == "Staffwise")
                        strSCond = " AND C.LeadStaffID = " + intStaffID.ToString ();
                    else if (strViewRight == "Managerwise")
                        strSCond = " AND C.ManagerID = " + intStaffID.ToString ();
                    else if (strViewRight == "Deptwise")
                        strSCond = " AND C.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = " + intStaffID.ToString () + ") ";
                    else if (strViewRight == "Partnerwise")
                        strSCond = " AND C.PartnerID = " + intStaffID.ToString ();
                    else if (strViewRight == "Officewise")
                        strSCond = " AND C.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = " + intStaffID.ToString () + ") ";
                }
            }

            String strCurTxt = "";

            strCurTxt = objLookUpCombo.Text;

            objLookUpCombo.DataBindings.Clear();

            if (strViewRight == "None")
                return false;

            String strQryStr = "";

            if (RelateSettings.PostProspectWIP == "Yes")
                strQryStr = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.Code != '' and C.Code is not null and C.NameId = N.ID " + strSCond + " Order By C.Code,N.Name ";
            else
                strQryStr = "Select C.Code,N.Name,C.Code + '    ' + N.Name as DisplayText From Client C, Name N Where C.ClientType = 'Client' and C.NameId = N.ID " + strSCond + " Order By C.Code,N.Name ";
                

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQryStr, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                objLookUpCombo.Properties.Columns .Clear();

                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = "DisplayText";

                objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Code"));

                objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Name"));

                objLookUpCombo.Properties.Columns["Code"].Width = 10;

                objLookUpCombo.Properties.PopupFormMinSize = new Size(250, 0);
                
                objLookUpCombo.Properties.DataSource = objDS.Tables[0];
                
                objDS.Dispose();

                objLookUpCombo.Text = strCurTxt;

                m_blnFound = objDS.Tables[0].Rows.Count > 0;

                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// RelateReportCombo version of the query overload, with the same steps: first column only,
        /// trimmed, text kept only if it is still listed.
        /// </summary>
        public static bool PopulateCombo(RelateReportCombo objCombo,string strQry)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false ;
                

            String strFldVal;

                

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQry, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                objCombo.Items.Clear (); 

                if (objDS.Tables[0].Rows.Count > 0) 
                {
                    foreach (DataRow row in objDS.Tables[0].Rows)
                    {
                        strFldVal = row[0].ToString ();

                        objCombo.Items.Add (strFldVal.Trim ()); 
                            
                        m_blnFound = true ;
                    } 
                }

                if (objCombo.Text != "")
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                        objCombo.Text = ""; 

                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();


                return m_blnFound;
            }
            catch
            {
                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Filters on one integer column, e.g. table Staff, field Name, condition DeptID and value
        /// 3 give "SELECT Name FROM Staff WHERE DeptID = 3 ORDER BY Name". Only SqlException is
        /// caught and shown in a message box; any other exception reaches the caller.
        /// </summary>
        public static bool PopulateSelectiveData(RelateComboBox objCombo,string strTableName,string strFieldToAdd,string strCondFieldName,int intCondFieldValue)
        {
            DataSet objDS = new DataSet();
            bool m_blnFound = false ;

            String strQry = "SELECT " + strFieldToAdd + " FROM " + strTableName + 
                            " WHERE " + strCondFieldName + " = " + intCondFieldValue.ToString() + " ORDER BY " + strFieldToAdd + "" ;
                                                                  
            String strFldVal;

            System.Data.SqlClient.SqlConnection objSQLConString  = new System.Data.SqlClient.SqlConnection (strConnectionString );

            SqlDataAdapter objSQLDAdp = new SqlDataAdapter();

            objSQLDAdp.SelectCommand = new SqlCommand (strQry, objSQLConString );

            try
            {
                if (objSQLConString.State == ConnectionState.Open)
                {
                    objSQLConString.Close ();
                }

                objSQLConString.Open(); 

                objSQLDAdp.Fill(objDS);

                objCombo.Items.Clear (); 

                if (objDS.Tables[0].Rows.Count > 0) 
                {
                    foreach (DataRow row in objDS.Tables[0].Rows)
                    {
                        strFldVal = row[0].ToString ();

                        objCombo.Items.Add (strFldVal.Trim ()); 
                            
                        m_blnFound = true ;
                    } 
                }

                // Runs even for empty text, which is set to empty again unless a blank item was
                // loaded.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = ""; 

                objSQLConString.Close ();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();


                return m_blnFound;
            }

            catch (System.Data.SqlClient.SqlException StrEx)
            {
                MessageBox.Show(StrEx.Message);

                objSQLConString.Close();

                objSQLConString.Dispose();

                objSQLDAdp.Dispose();

                return false;
            }
        }

        /// <summary>
        /// ListBox version that clears the list and then passes it, with the condition field and
        /// value, to StandardLookup.FillSelectedData; returns that call's result.
        /// </summary>
        public static bool PopulateSelectiveData(ListBox objListBox, string strTableName, string strFieldToAdd, string strCondFieldName, int intCondFieldValue)
        {
            SqlConnection objSQLConnection = null;

            try
            {
                StandardLookup objStandardLookUp = new StandardLookup();

                objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);

                objStandardLookUp.Connection = objSQLConnection;

                objStandardLookUp.TableName = strTableName;

                objStandardLookUp.FieldName = strFieldToAdd;

                objListBox.Items.Clear();

                if (objStandardLookUp.FillSelectedData(objListBox, strCondFieldName, intCondFieldValue))
                {
                    objSQLConnection.Dispose();

                    return true;
                }
                else
                {
                    objSQLConnection.Dispose();

                    return false;  
                }
                
            }
            catch
            {
                objSQLConnection.Dispose();

                return false;
            }
        }

        /// <summary>
        /// Fills a DevExpress ComboBoxEdit through StandardLookup.FillRateData, with FieldName set
        /// to the description field and the rate field name passed separately. The items are
        /// cleared before the fill, so a failed fill leaves the list empty.
        /// </summary>
        public static bool PopulateRateCombo(DevExpress.XtraEditors.ComboBoxEdit objCombo, string strTableName, string strDescFieldName,string strRateFieldName)
        {
            SqlConnection objSQLConString = null;

            try
            {
                StandardLookup objStandardLookUp = new StandardLookup();

                objSQLConString = new System.Data.SqlClient.SqlConnection(strConnectionString);

                objStandardLookUp.Connection = objSQLConString;

                objStandardLookUp.TableName = strTableName;

                objStandardLookUp.FieldName = strDescFieldName;

                ((ComboBoxEdit)objCombo).Properties.Items.Clear();

                if (objStandardLookUp.FillRateData(objCombo, strRateFieldName))
                {
                    // Searches Properties.Items, the editor's item list, and clears any text not
                    // found there, including when the text is already empty.
                    if (((ComboBoxEdit)objCombo).Properties.Items.IndexOf(objCombo.Text) < 0)
                    {
                        objCombo.Text = "";
                    }

                    objSQLConString.Dispose();

                    return true;
                }
                else
                {
                    objSQLConString.Dispose();

                    return false;
                }

            }
            catch
            {
                objSQLConString.Dispose();

                return false;
            }


        }

        
    }
}
