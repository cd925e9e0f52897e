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
        #region All Class Level Declarations

        #region Split Constants
        /// <summary>
        /// To hold a four-space separator used for splitting and rectifying strings in the code
        /// </summary>
        private const string SEPARATOR1 = "    ";

        /// <summary>
        /// To hold a four-space separator used for splitting and rectifying strings in the code
        /// </summary>
        private const string SEPARATOR = "    ";
        #endregion   //Split Constants

        #region Label Field Values
        /// <summary>
        /// To hold the address label field values
        /// </summary>
        public static string strCity, strCounty, strCountry,
                                strCity2, strCounty2, strCountry2,
                                strCity3, strCounty3, strCountry3;

        private static string strTitle, strFirstName, strMiddleName, strLastName, strSuffix;
        private static string strPhone1, strPhone2, strMobile1, strMobile2, strFax;
        private static string strEmail1, strEmail2, strWeb;
        private static string strOther1, strOther2;
        #endregion   //Label Field Values

        #region Registry Constants
        /// <summary>
        /// Registry path of the application settings
        /// </summary>
        private const string strRegPath = @"Software\Relate Software\NorbeLor\";
        #endregion   //Registry Constants

        #region Accumulated Unit
        /// <summary>
        /// To hold the maximum value for accumulated unit
        /// </summary>
        public static double dblMaxAccunits;

        /// <summary>
        /// To hold the office start time
        /// </summary>
        public static DateTime dtOfficeStart;

        /// <summary>
        /// To hold the tolerance, time, posted decimal hours and start hours
        /// </summary>
        public static double dblTolerance, dblTime, dblDecHoursPosted, dblStartHrs;

        /// <summary>
        /// To hold the unit and the accumulated unit
        /// </summary>
        public static double dblUnit, dblAccUnit;

        /// <summary>
        /// To hold the difference value
        /// </summary>
        public static double dbldiff;
        #endregion   //Accumulated Unit

        /// <summary>
        ///  Window handle to hide window.
        /// </summary>
        private const Int32 SW_HIDE = 0;

        /// <summary>
        ///  To show window overlapped.
        /// </summary>
        private const Int32 SW_SHOWNORMAL = 1;

        /// <summary>
        /// To reduce window.
        /// </summary>
        private const Int32 SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// To enlarge window.
        /// </summary>
        private const Int32 SW_SHOWMAXIMIZED = 3;

        /// <summary>
        /// To show window at its most recent size and place.
        /// </summary>
        private const Int32 SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// To activate and display a window.
        /// </summary>
        private const Int32 SW_RESTORE = 9;

        /// <summary>
        /// To show a window based on its default show state.
        /// </summary>
        private const Int32 SW_SHOWDEFAULT = 10;
        #endregion   //All Class Level Declarations

        #region Utility Functions

        #region DLL Import declarations


        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool LockWindowUpdate(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindowInt(int hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string _ClassName, string _WindowName);
        #endregion   //DLL Import declarations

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
        /// To hold the ReadOnly status applied to a control
        /// </summary>
        private static bool boolIsReadOnly;

        /// <summary>
        /// To hold the enabled status applied to a control
        /// </summary>
        private static bool boolIsEnabled;

        /// <summary>
        /// To hold the back colour applied to a control
        /// </summary>
        private static Color objBackClr;

        /// <summary>
        /// To hold the fore colour applied to a control
        /// </summary>
        private static Color objForeClr;

        #endregion   // All Variable Declarations

        /// <summary>
        /// RelateFunctions base class constructor
        /// </summary>
        public RelateFunctions()
        {
            // Resets the shared static style state that the SetControlStyle overloads read;
            // because these fields are static, constructing any instance changes them for every
            // caller.
            SetDefaultValues();
        }

        /// <summary>
        /// Set the default values for all the class level variables
        /// </summary>
        protected static void SetDefaultValues()
        {
            // These defaults are what SetCommonProperties treats as "leave unchanged": Window and
            // WindowText colours are never written to a control.
            boolIsReadOnly = false;
            boolIsEnabled = true;
            objBackClr = SystemColors.Window;
            objForeClr = SystemColors.WindowText;
        }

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

        #region Control properties changing Functions
        /// <summary>
        /// To make a control object or a collection of controls to ReadOnly mode if boolSelfOnly is true
        /// then only that control will be ReadOnly  else the entire child collection will also become ReadOnly
        /// example : if ParentControl != null then if boolSelfOnly is false all the child controls within
        /// ParentControl will also become ReadOnly.
        /// </summary>
        /// <param name="ParentControl">Parent control</param>
        /// <param name="boolSelfOnly">Detect if only the parent control is affected or not</param>
        public static void MakeReadOnly(System.Windows.Forms.Control ParentControl, bool boolSelfOnly)
        {
            // ParentControl must not be null; Controls.Count is read before either branch.
            int intCount = ParentControl.Controls.Count;
            int intController;
            string strChildControlName, strControlType;

            if (boolSelfOnly == true)
            {
                string strControlName = ParentControl.Name;
                // Unnamed or disabled controls are skipped, so a control already disabled keeps
                // its current ReadOnly state.
                if (strControlName != "" && ParentControl.Enabled == true)
                {
                    strControlType = ParentControl.GetType().Name;
                    // Types are matched by runtime class name, so a subclass with a different name
                    // is not handled by any of these branches.
                    if (strControlType == "RelateTextEdit")
                    {
                        Relate.Controls.RelateTextEdit txtBox = ParentControl as Relate.Controls.RelateTextEdit;
                        txtBox.ReadOnly = true;
                        ParentControl = txtBox;
                    }
                    if (strControlType == "RelateFloatEdit")
                    {
                        Relate.Controls.RelateFloatEdit floatTxtBox = ParentControl as Relate.Controls.RelateFloatEdit;
                        floatTxtBox.ReadOnly = true;
                        ParentControl = floatTxtBox;
                    }
                    if (strControlType == "RelateIntegerEdit")
                    {
                        Relate.Controls.RelateIntegerEdit intTxtBox = ParentControl as Relate.Controls.RelateIntegerEdit;
                        intTxtBox.ReadOnly = true;
                        ParentControl = intTxtBox;
                    }
                    if (strControlType == "RelateDateEdit")
                    {
                        Relate.Controls.RelateDateEdit dateTxtBox = ParentControl as Relate.Controls.RelateDateEdit;
                        dateTxtBox.ReadOnly = true;
                        ParentControl = dateTxtBox;
                    }
                    if (strControlType == "RelateSpinEdit")
                    {
                        Relate.Controls.RelateSpinEdit spinTxtBox = ParentControl as Relate.Controls.RelateSpinEdit;
                        spinTxtBox.ReadOnly = true;
                        ParentControl = spinTxtBox;
                    }
                    if (strControlType == "AddressCollection")
                    {
                        Relate.Collection.AddressCollection addrCollection = ParentControl as Relate.Collection.AddressCollection;
                        addrCollection.ReadOnly = true;
                        ParentControl = addrCollection;
                    }
                    if (strControlType == "CommunicationCollection")
                    {
                        Relate.Collection.CommunicationCollection commCollection = ParentControl as Relate.Collection.CommunicationCollection;
                        commCollection.ReadOnly = true;
                        ParentControl = commCollection;
                    }
                    if (strControlType == "RichTextBox")
                    {
                        System.Windows.Forms.RichTextBox rtTxtBox = ParentControl as System.Windows.Forms.RichTextBox;
                        rtTxtBox.ReadOnly = true;
                        rtTxtBox.BackColor = Color.FromKnownColor(KnownColor.Control);
                        ParentControl = rtTxtBox;
                    }
                    // The name checked is "CheckedListBox" but the cast is to RelateCheckList; if
                    // a control of that name is not a RelateCheckList the cast yields null and the
                    // next line throws.
                    if (strControlType == "CheckedListBox")
                    {
                        Relate.Controls.RelateCheckList chkList = ParentControl as Relate.Controls.RelateCheckList;
                        chkList.SelectionMode = System.Windows.Forms.SelectionMode.None;
                        chkList.BackColor = Color.FromKnownColor(KnownColor.Control);
                        ParentControl = chkList;
                    }
                    if (strControlType == "RelateComboBox")
                    {
                        Relate.Controls.RelateComboBox comBox = ParentControl as Relate.Controls.RelateComboBox;
                        comBox.ReadOnly = true;
                        ParentControl = comBox;
                    }
                    if (strControlType == "RelateLookUpCombo")
                    {
                        Relate.Controls.RelateLookUpCombo lookUpCombo = ParentControl as Relate.Controls.RelateLookUpCombo;
                        lookUpCombo.ReadOnly = true;
                        ParentControl = lookUpCombo;
                    }
                    if (strControlType == "RelateLabel")
                    {
                        Relate.Controls.RelateLabel relLabel = ParentControl as Relate.Controls.RelateLabel;
                        relLabel.ReadOnly = true;
                        ParentControl = relLabel;
                    }
                    // The type name checked is "CheckBox" while the cast is to RelateCheckEdit;
                    // check boxes are disabled rather than made read-only.
                    if (strControlType == "CheckBox")
                    {
                        Relate.Controls.RelateCheckEdit checkBox = ParentControl as Relate.Controls.RelateCheckEdit;
                        checkBox.Enabled = false;
                        ParentControl = checkBox;
                    }
                    if (strControlType == "RelatePictureBox")
                    {
                        ParentControl.Enabled = false;
                    }
                }
            }
            else
            {
                // In this branch the parent itself is never changed; only its named, enabled
                // children are.
                strControlType = "";
                for (intController = 0; intController < intCount; intController++)
                {
                    System.Windows.Forms.Control objController = ParentControl.Controls[intController];
                    strChildControlName = objController.Name;
                    // A disabled child is skipped entirely, including its own children, so the
                    // recursion stops at every disabled container.
                    if (strChildControlName != "" && objController.Enabled == true)
                    {
                        strControlType = objController.GetType().Name;
                        if (strControlType == "RelateTextEdit")
                        {
                            Relate.Controls.RelateTextEdit txtBox = objController as Relate.Controls.RelateTextEdit;
                            txtBox.ReadOnly = true;
                            objController = txtBox;
                        }
                        if (strControlType == "RelateFloatEdit")
                        {
                            Relate.Controls.RelateFloatEdit floatTxtBox = objController as Relate.Controls.RelateFloatEdit;
                            floatTxtBox.ReadOnly = true;
                            objController = floatTxtBox;
                        }
                        if (strControlType == "RelateIntegerEdit")
                        {
                            Relate.Controls.RelateIntegerEdit intTxtBox = objController as Relate.Controls.RelateIntegerEdit;
                            intTxtBox.ReadOnly = true;
                            objController = intTxtBox;
                        }
                        if (strControlType == "RelateDateEdit")
                        {
                            Relate.Controls.RelateDateEdit dateTxtBox = objController as Relate.Controls.RelateDateEdit;
                            dateTxtBox.ReadOnly = true;
                            objController = dateTxtBox;
                        }
                        if (strControlType == "RelateSpinEdit")
                        {
                            Relate.Controls.RelateSpinEdit spinTxtBox = objController as Relate.Controls.RelateSpinEdit;
                            spinTxtBox.ReadOnly = true;
                            objController = spinTxtBox;
                        }
                        if (strControlType == "AddressCollection")
                        {
                            Relate.Collection.AddressCollection addrCollection = objController as Relate.Collection.AddressCollection;
                            addrCollection.ReadOnly = true;
                            objController = addrCollection;
                        }
                        if (strControlType == "CommunicationCollection")
                        {
                            Relate.Collection.CommunicationCollection commCollection = objController as Relate.Collection.CommunicationCollection;
                            commCollection.ReadOnly = true;
                            objController = commCollection;
                        }
                        if (strControlType == "RichTextBox")
                        {
                            System.Windows.Forms.RichTextBox rtTxtBox = objController as System.Windows.Forms.RichTextBox;
                            rtTxtBox.ReadOnly = true;
                            rtTxtBox.BackColor = Color.FromKnownColor(KnownColor.Control);
                            objController = rtTxtBox;
                        }
                        if (strControlType == "CheckedListBox")
                        {
                            Relate.Controls.RelateCheckList chkList = objController as Relate.Controls.RelateCheckList;
                            chkList.SelectionMode = System.Windows.Forms.SelectionMode.None;
                            chkList.BackColor = Color.FromKnownColor(KnownColor.Control);
                            objController = chkList;
                        }
                        if (strControlType == "RelateComboBox")
                        {
                            Relate.Controls.RelateComboBox comBox = objController as Relate.Controls.RelateComboBox;
                            comBox.ReadOnly = true;
                            objController = comBox;
                        }
                        if (strControlType == "RelateLookUpCombo")
                        {
                            Relate.Controls.RelateLookUpCombo lookUpCombo = objController as Relate.Controls.RelateLookUpCombo;
                            lookUpCombo.ReadOnly = true;
                            objController = lookUpCombo;
                        }
                        if (strControlType == "RelateLabel")
                        {
                            Relate.Controls.RelateLabel relLabel = objController as Relate.Controls.RelateLabel;
                            relLabel.ReadOnly = true;
                            objController = relLabel;
                        }
                        if (strControlType == "CheckBox")
                        {
                            Relate.Controls.RelateCheckEdit checkBox = objController as Relate.Controls.RelateCheckEdit;
                            checkBox.Enabled = false;
                            objController = checkBox;
                        }
                        if (strControlType == "RelatePictureBox")
                        {
                            objController.Enabled = false;
                        }
                        // Recurses with boolSelfOnly false, so every level below each named,
                        // enabled child is processed the same way.
                        MakeReadOnly(objController, false);
                    }
                }//End of for loop
            }//End of if (boolSelfOnly == true) else
        }//End of function MakeReadOnly

        /// <summary>
        /// To make a control object or a collection of controls to Enabled mode where the user can type into the control
        /// or can do any activity on the control if boolSelfOnly is true then only that control will be Enabled 
        /// else the entire child collection will also become Enabled.
        /// example : if ParentControl != null then if boolSelfOnly is false all the child controls within
        /// ParentControl will also become Enabled.
        /// </summary>
        /// <param name="ParentControl">Parent control</param>
        /// <param name="boolSelfOnly">Detect if only the parent control is affected or not</param>
        public static void MakeEnabled(System.Windows.Forms.Control ParentControl, bool boolSelfOnly)
        {
            int intCount = ParentControl.Controls.Count;
            int intController;
            string strChildControlName, strControlType;

            if (boolSelfOnly == true)
            {
                string strControlName = ParentControl.Name;
                // Unlike MakeReadOnly, enabled state is not checked here, so disabled controls are
                // processed too.
                if (strControlName != "")
                {
                    strControlType = ParentControl.GetType().Name;
                    if (strControlType == "RelateTextEdit")
                    {
                        Relate.Controls.RelateTextEdit txtBox = ParentControl as Relate.Controls.RelateTextEdit;
                        txtBox.ReadOnly = false;
                        ParentControl = txtBox;
                    }
                    if (strControlType == "RelateFloatEdit")
                    {
                        Relate.Controls.RelateFloatEdit floatTxtBox = ParentControl as Relate.Controls.RelateFloatEdit;
                        floatTxtBox.ReadOnly = false;
                        ParentControl = floatTxtBox;
                    }
                    if (strControlType == "RelateIntegerEdit")
                    {
                        Relate.Controls.RelateIntegerEdit intTxtBox = ParentControl as Relate.Controls.RelateIntegerEdit;
                        intTxtBox.ReadOnly = false;
                        ParentControl = intTxtBox;
                    }
                    if (strControlType == "RelateDateEdit")
                    {
                        Relate.Controls.RelateDateEdit dateTxtBox = ParentControl as Relate.Controls.RelateDateEdit;
                        dateTxtBox.ReadOnly = false;
                        ParentControl = dateTxtBox;
                    }
                    if (strControlType == "RelateSpinEdit")
                    {
                        Relate.Controls.RelateSpinEdit spinTxtBox = ParentControl as Relate.Controls.RelateSpinEdit;
                        spinTxtBox.ReadOnly = false;
                        ParentControl = spinTxtBox;
                    }
                    if (strControlType == "AddressCollection")
                    {
                        Relate.Collection.AddressCollection addrCollection = ParentControl as Relate.Collection.AddressCollection;
                        addrCollection.ReadOnly = false;
                        // Only the single-control path also clears ReadOnly on lblAddress; the
                        // child loop below does not.
                        addrCollection.lblAddress.ReadOnly = false;
                        ParentControl = addrCollection;
                    }
                    if (strControlType == "CommunicationCollection")
                    {
                        Relate.Collection.CommunicationCollection commCollection = ParentControl as Relate.Collection.CommunicationCollection;
                        commCollection.ReadOnly = false;
                        ParentControl = commCollection;
                    }
                    if (strControlType == "RichTextBox")
                    {
                        System.Windows.Forms.RichTextBox rtTxtBox = ParentControl as System.Windows.Forms.RichTextBox;
                        rtTxtBox.ReadOnly = false;
                        rtTxtBox.BackColor = Color.FromKnownColor(KnownColor.Window);
                        ParentControl = rtTxtBox;
                    }
                    if (strControlType == "CheckedListBox")
                    {
                        Relate.Controls.RelateCheckList chkList = ParentControl as Relate.Controls.RelateCheckList;
                        // Selection is restored to One, not to whatever mode the list had before
                        // MakeReadOnly set None.
                        chkList.SelectionMode = System.Windows.Forms.SelectionMode.One;
                        chkList.BackColor = Color.FromKnownColor(KnownColor.Window);
                        ParentControl = chkList;
                    }
                    if (strControlType == "RelateComboBox")
                    {
                        Relate.Controls.RelateComboBox comBox = ParentControl as Relate.Controls.RelateComboBox;
                        comBox.ReadOnly = false;
                        ParentControl = comBox;
                    }
                    if (strControlType == "RelateLookUpCombo")
                    {
                        Relate.Controls.RelateLookUpCombo lookUpCombo = ParentControl as Relate.Controls.RelateLookUpCombo;
                        lookUpCombo.ReadOnly = false;
                        ParentControl = lookUpCombo;
                    }
                    if (strControlType == "RelateLabel")
                    {
                        Relate.Controls.RelateLabel relLabel = ParentControl as Relate.Controls.RelateLabel;
                        relLabel.ReadOnly = false;
                        ParentControl = relLabel;
                    }
                    if (strControlType == "CheckBox")
                    {
                        Relate.Controls.RelateCheckEdit checkBox = ParentControl as Relate.Controls.RelateCheckEdit;
                        checkBox.Enabled = true;
                        ParentControl = checkBox;
                    }
                    if (strControlType == "RelatePictureBox")
                    {
                        ParentControl.Enabled = true;
                    }
                }
            }
            else
            {
                strControlType = "";
                for (intController = 0; intController < intCount; intController++)
                {
                    System.Windows.Forms.Control objController = ParentControl.Controls[intController];
                    strChildControlName = objController.Name;
                    // Only unnamed children are skipped; their children are not visited either.
                    if (strChildControlName != "")
                    {
                        strControlType = objController.GetType().Name;
                        if (strControlType == "RelateTextEdit")
                        {
                            Relate.Controls.RelateTextEdit txtBox = objController as Relate.Controls.RelateTextEdit;
                            txtBox.ReadOnly = false;
                            objController = txtBox;
                        }
                        if (strControlType == "RelateFloatEdit")
                        {
                            Relate.Controls.RelateFloatEdit floatTxtBox = objController as Relate.Controls.RelateFloatEdit;
                            floatTxtBox.ReadOnly = false;
                            objController = floatTxtBox;
                        }
                        if (strControlType == "RelateIntegerEdit")
                        {
                            Relate.Controls.RelateIntegerEdit intTxtBox = objController as Relate.Controls.RelateIntegerEdit;
                            intTxtBox.ReadOnly = false;
                            objController = intTxtBox;
                        }
                        if (strControlType == "RelateDateEdit")
                        {
                            Relate.Controls.RelateDateEdit dateTxtBox = objController as Relate.Controls.RelateDateEdit;
                            dateTxtBox.ReadOnly = false;
                            objController = dateTxtBox;
                        }
                        if (strControlType == "RelateSpinEdit")
                        {
                            Relate.Controls.RelateSpinEdit spinTxtBox = objController as Relate.Controls.RelateSpinEdit;
                            spinTxtBox.ReadOnly = false;
                            objController = spinTxtBox;
                        }
                        if (strControlType == "AddressCollection")
                        {
                            Relate.Collection.AddressCollection addrCollection = objController as Relate.Collection.AddressCollection;
                            addrCollection.ReadOnly = false;
                            objController = addrCollection;
                        }
                        if (strControlType == "CommunicationCollection")
                        {
                            Relate.Collection.CommunicationCollection commCollection = objController as Relate.Collection.CommunicationCollection;
                            commCollection.ReadOnly = false;
                            objController = commCollection;
                        }
                        if (strControlType == "RichTextBox")
                        {
                            System.Windows.Forms.RichTextBox rtTxtBox = objController as System.Windows.Forms.RichTextBox;
                            rtTxtBox.ReadOnly = false;
                            rtTxtBox.BackColor = Color.FromKnownColor(KnownColor.Window);
                            objController = rtTxtBox;
                        }
                        if (strControlType == "CheckedListBox")
                        {
                            Relate.Controls.RelateCheckList chkList = objController as Relate.Controls.RelateCheckList;
                            chkList.SelectionMode = System.Windows.Forms.SelectionMode.One;
                            chkList.BackColor = Color.FromKnownColor(KnownColor.Window);
                            objController = chkList;
                        }
                        if (strControlType == "RelateComboBox")
                        {
                            Relate.Controls.RelateComboBox comBox = objController as Relate.Controls.RelateComboBox;
                            comBox.ReadOnly = false;
                            objController = comBox;
                        }
                        if (strControlType == "RelateLookUpCombo")
                        {
                            Relate.Controls.RelateLookUpCombo lookUpCombo = objController as Relate.Controls.RelateLookUpCombo;
                            lookUpCombo.ReadOnly = false;
                            objController = lookUpCombo;
                        }
                        if (strControlType == "RelateLabel")
                        {
                            Relate.Controls.RelateLabel relLabel = objController as Relate.Controls.RelateLabel;
                            relLabel.ReadOnly = false;
                            objController = relLabel;
                        }
                        if (strControlType == "CheckBox")
                        {
                            Relate.Controls.RelateCheckEdit checkBox = objController as Relate.Controls.RelateCheckEdit;
                            checkBox.Enabled = true;
                            objController = checkBox;
                        }
                        if (strControlType == "RelatePictureBox")
                        {
                            objController.Enabled = true;
                        }
                        // Recurses into every named child, so nested containers are fully
                        // re-enabled.
                        MakeEnabled(objController, false);
                    }
                }//End of for loop
            }//End of if (boolSelfOnly == true) else
        }

        /// <summary>
        /// To set the focus on a control if it is enabled and does not already contain the focus
        /// </summary>
        /// <param name="objControl"></param>
        public static void SetFocus(System.Windows.Forms.Control objControl)
        {
            // Skips Focus when focus is already inside the control, which would otherwise move
            // focus from a child to the container.
            if (!objControl.ContainsFocus && objControl.Enabled)
                objControl.Focus();
        }

        /// <summary>
        /// To change a object or collection of objects enable, disable property
        /// </summary>
        /// <param name="objControl"></param>
        /// <param name="boolReadOnly"></param>
        /// <param name="boolEnabled"></param>
        /// <param name="objBackColor"></param>
        /// <param name="objForeColor"></param>
        public static void SetControlStyle(System.Windows.Forms.Control objControl,
                                            bool boolReadOnly, bool boolEnabled,
                                            Color objBackColor, Color objForeColor)
        {
            // These values persist in static fields after the call, so later overloads that take
            // fewer arguments reuse the colours and enabled state set here.
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;
            objBackClr = objBackColor;
            objForeClr = objForeColor;

            SetControlProperties(objControl);

        }

        /// <summary>
        /// To change a object or collection of objects enable, disable property
        /// </summary>
        /// <param name="objControl"></param>
        /// <param name="boolReadOnly"></param>
        /// <param name="boolEnabled"></param>
        /// <param name="objBackColor"></param>
        public static void SetControlStyle(System.Windows.Forms.Control objControl,
                                            bool boolReadOnly, bool boolEnabled,
                                            Color objBackColor)
        {
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;
            objBackClr = objBackColor;

            SetControlProperties(objControl);

        }

        /// <summary>
        /// To change a object or collection of objects enable, disable property
        /// </summary>
        /// <param name="objControl"></param>
        /// <param name="boolReadOnly"></param>
        public static void SetControlStyle(System.Windows.Forms.Control objControl,
                                                        bool boolReadOnly)
        {
            // Only ReadOnly is set; Enabled and the colours come from whatever an earlier call or
            // the constructor left in the static fields.
            boolIsReadOnly = boolReadOnly;

            SetControlProperties(objControl);
        }

        /// <summary>
        /// To change a object or collection of objects enable, disable property
        /// </summary>
        /// <param name="objControl"></param>
        /// <param name="boolReadOnly"></param>
        /// <param name="boolEnabled"></param>
        public static void SetControlStyle(System.Windows.Forms.Control objControl,
                                                        bool boolReadOnly, bool boolEnabled)
        {
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;

            SetControlProperties(objControl);
        }

        /// <summary>
        /// To set the control style for all the control types
        /// </summary>
        /// <param name="objControl"></param>
        protected static void SetControlProperties(System.Windows.Forms.Control objControl)
        {
            // Enabled and colours are applied to every control type; ReadOnly only to controls
            // whose class name is exactly TextBox or TextEdit.
            SetCommonProperties(objControl);
            switch (objControl.GetType().Name)
            {
                case "TextBox":
                    {
                        TextBox txtControl = objControl as TextBox;
                        txtControl.ReadOnly = boolIsReadOnly;
                    } break;
                case "TextEdit":
                    {
                        TextEdit txtRTControl = objControl as TextEdit;
                        txtRTControl.Properties.ReadOnly = boolIsReadOnly;
                    } break;
            }
        }

        /// <summary>
        /// To set the common control values for all controls
        /// </summary>
        /// <param name="objControl"></param>
        protected static void SetCommonProperties(System.Windows.Forms.Control objControl)
        {
            objControl.Enabled = boolIsEnabled;
            // A colour equal to the Window default is never applied, so this method cannot reset a
            // control back to the Window colour.
            if (objBackClr != SystemColors.Window)
                objControl.BackColor = objBackClr;
            if (objForeClr != SystemColors.WindowText)
                objControl.ForeColor = objForeClr;
        }
        #endregion   // End of Control properties changing Functions
        #endregion   // End of Utility Functions

        #region Populate Combos

        /// <summary>
        /// To populate the combo box with values from a particular sql table
        /// </summary>
        /// <param name="objCombo">combo box object</param>
        /// <param name="strTableName">table name</param>
        /// <param name="strFieldName">field name to fetch from</param>
        /// <returns>true if populated succesfully else will return false</returns>
        public static bool PopulateCombo(DevExpress.XtraEditors.Repository.RepositoryItemComboBox objCombo,
                                            string strTableName, string strFieldName)
        {
            System.Data.DataSet ds = new DataSet();
            bool boolSuccess = false;
            // Table and field names are joined into the SQL text rather than passed as parameters,
            // so they must come from code, not from user input.
            string strQry = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            string strItemValue;

            System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();

            dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strQry, objSQLConnection);
            try
            {
                // A freshly created connection is always closed here, so this check never closes
                // anything.
                if (objSQLConnection.State == System.Data.ConnectionState.Open)
                {
                    objSQLConnection.Close();
                }
                objSQLConnection.Open();
                dataAdapter.Fill(ds);

                objCombo.Properties.Items.Clear();
                // A blank first entry is always added, so the list is never empty even when the
                // table has no rows.
                objCombo.Properties.Items.Add("");
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strItemValue = ds.Tables[0].Rows[i][0].ToString();
                        objCombo.Properties.Items.Add(strItemValue.Trim());
                        // Success means at least one row was read; an empty table returns false
                        // although the list was cleared and refilled with the blank entry.
                        boolSuccess = true;
                    }
                }
                // This compares the list's own ToString text and discards the IndexOf result, so
                // it has no effect on the selection.
                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (boolSuccess);
            }
            catch
            {
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (false);
            }
        }

        /// <summary>
        /// To populate the combo box with values from a particular sql table
        /// </summary>
        /// <param name="objCombo">combo box object</param>
        /// <param name="strQry">Query</param>
        /// <returns>true if populated succesfully else will return false</returns>
        public static bool PopulateCombo(DevExpress.XtraEditors.Repository.RepositoryItemComboBox objCombo, string strQry)
        {
            System.Data.DataSet ds = new DataSet();
            bool boolSuccess = false;
            string strItemValue;

            System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();
            dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strQry, objSQLConnection);
            try
            {
                if (objSQLConnection.State == System.Data.ConnectionState.Open)
                {
                    objSQLConnection.Close();
                }
                objSQLConnection.Open();
                dataAdapter.Fill(ds);

                objCombo.Properties.Items.Clear();
                // This overload adds no blank entry, so with no rows the list is left empty.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strItemValue = ds.Tables[0].Rows[i][0].ToString();
                        objCombo.Properties.Items.Add(strItemValue.Trim());
                        boolSuccess = true;
                    }
                }
                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (boolSuccess);
            }
            catch
            {
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (false);
            }
        }

        /// <summary>
        /// To populate the combo box with values from a particular sql table
        /// </summary>
        /// <param name="objCombo">combo box object</param>
        /// <param name="strQry">Query</param>
        /// <returns>true if populated succesfully else will return false</returns>
        public static bool PopulateCombo(DevExpress.XtraBars.BarEditItem objCombo, string strQry)
        {
            System.Data.DataSet ds = new DataSet();
            bool boolSuccess = false;
            string strItemValue;

            System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();
            dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strQry, objSQLConnection);
            try
            {
                if (objSQLConnection.State == System.Data.ConnectionState.Open)
                {
                    objSQLConnection.Close();
                }
                objSQLConnection.Open();
                dataAdapter.Fill(ds);

                // Rows are read but nothing is added to objCombo; the return value only reports
                // whether the query gave at least one row.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strItemValue = ds.Tables[0].Rows[i][0].ToString();
                        boolSuccess = true;
                    }
                }
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (boolSuccess);
            }
            catch
            {
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (false);
            }
        }

        /// <summary>
        /// To populate the combo box with values from a particular sql table
        /// </summary>
        /// <param name="objCombo">combo box object</param>
        /// <param name="strTableName">table name</param>
        /// <param name="strFieldName">field name to fetch from</param>
        /// <returns>true if populated succesfully else will return false</returns>
        public static bool PopulateCombo
            (Relate.Controls.RelateComboBox objCombo, string strTableName, string strFieldName)
        {
            System.Data.DataSet ds = new DataSet();
            bool boolSuccess = false;
            string strQry = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            string strItemValue;

            System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();

            dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strQry, objSQLConnection);
            try
            {
                if (objSQLConnection.State == System.Data.ConnectionState.Open)
                {
                    objSQLConnection.Close();
                }
                objSQLConnection.Open();
                dataAdapter.Fill(ds);

                objCombo.Items.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i <= ds.Tables[0].Rows.Count - 1; i++)
                    {
                        strItemValue = ds.Tables[0].Rows[i][0].ToString();
                        objCombo.Items.Add(strItemValue.Trim());
                        boolSuccess = true;
                    }
                }
                // Clears the text when the current entry is no longer in the refreshed list; an
                // empty text is left as it is.
                if (objCombo.Text != "")
                {
                    if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                        objCombo.Text = "";
                }
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (boolSuccess);
            }
            catch
            {
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (false);
            }
        }

        /// <summary>
        /// To populate the look up combo with values from a particular sql table
        /// Populating Look up combo is different for the combo box 
        /// because it needs collection where it fetches the full records
        /// of the table
        /// </summary>
        /// <param name="objLookUpCombo">look up combo object</param>
        /// <param name="strTableName">table name</param>
        /// <param name="strFieldName">field name to fetch from</param>
        /// <returns>true if populated succesfully else will return false</returns>
        public static bool PopulateLookUpCombo
            (Relate.Controls.RelateLookUpCombo objLookUpCombo, string strTableName, string strFieldName)
        {
            System.Data.DataSet ds = new DataSet();
            bool boolSuccess = false;
            string strQry = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;

            System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();

            dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strQry, objSQLConnection);
            try
            {
                if (objSQLConnection.State == System.Data.ConnectionState.Open)
                {
                    objSQLConnection.Close();
                }
                objSQLConnection.Open();
                dataAdapter.Fill(ds);
                // The connection is closed right after Fill because the lookup binds to the
                // detached DataTable, not to the live connection.
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();

                string strText = "";
                // The text is saved before the data source and bindings are replaced, then put
                // back, so the visible entry survives the refresh.
                strText = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                // All data bindings are removed, so any binding set up by the form must be added
                // again after this call.
                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = strFieldName;
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(strFieldName));
                objLookUpCombo.Properties.PopupFormMinSize = new Size(200, 0);
                objLookUpCombo.Properties.DataSource = ds.Tables[0];
                // The DataSet is disposed while its table stays the DataSource; the table still
                // holds its rows after this.
                ds.Dispose();

                objLookUpCombo.Text = strText;
                // boolSuccess is never set to true in this method, so it always returns false,
                // even after a successful fill.
                return (boolSuccess);
            }
            catch
            {
                objSQLConnection.Close();
                objSQLConnection.Dispose();
                dataAdapter.Dispose();
                return (false);
            }
        }//End of PopulateLookUpCombo method

        #endregion   // End of Populate Combos Functions

        #region General Converts
        /// <summary>
        /// To Convert SQL object to Double datatype
        /// </summary>
        /// <param name="strValue">value to be converted</param>
        /// <returns>the converted value</returns>
        public static double ConvertToDouble(object strValue)
        {
            double dblValue = 0;
            try
            {
                dblValue = Convert.ToDouble(strValue);
            }
            catch
            {
            }
            return dblValue;
        }
        #endregion   // End of General Converts Functions

        #region Toolbar related Utility Function

        #region Read and Write to XML
        /// <summary>
        /// To change the bar manager caption from the connection string
        /// list that is present in the xml file
        /// </summary>
        /// <param name="BarManager"></param>
        public static void ChangeBarManagerCaption(DevExpress.XtraBars.BarManager BarManager)
        {
            //Try to get the count of bar present in the Toolbar
            int intBarCount = BarManager.Items.Count;
            // The loop bound comes from BarManager.Items.Count but indexes BarManager.Bars; once
            // the index passes the number of bars, the catch below ends each extra pass quietly.
            int intCount = 0;
            int intRow = 0;

            for (intRow = 0; intRow < intBarCount; intRow++)
            {
                try
                {
                    DevExpress.XtraBars.Bar objBar = BarManager.Bars[intRow];
                    intCount = objBar.ItemLinks.Count;

                    // Bars with an empty name are left with their current captions.
                    if (objBar.BarName != "")
                    {
                        int intCtr;
                        for (intCtr = 0;
                            intCtr < intCount;
                            intCtr++)
                        {
                            DevExpress.XtraBars.BarItemLink objBarItemLink = objBar.ItemLinks[intCtr];
                            // Each caption is replaced by what ReadXml returns for the current
                            // caption, so the current text acts as the lookup key.
                            objBarItemLink.Caption = ReadXml(objBarItemLink.Caption);
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// To get the bar manager caption from the connection string
        /// list that is present in the xml file
        /// </summary>
        /// <param name="BarManager"></param>
        public static void GetBarManagerSourceCaption(DevExpress.XtraBars.BarManager BarManager)
        {
            //Try to get the count of bar present in the Toolbar
            int intBarCount = BarManager.Items.Count;
            // As in ChangeBarManagerCaption, the bound is the item count but Bars is indexed;
            // out-of-range passes fall into the empty catch.
            int intCount = 0;
            int intRow = 0;

            for (intRow = 0; intRow < intBarCount; intRow++)
            {
                try
                {
                    DevExpress.XtraBars.Bar objBar = BarManager.Bars[intRow];
                    intCount = objBar.ItemLinks.Count;

                    if (objBar.BarName != "")
                    {
                        int intCtr;
                        for (intCtr = 0;
                            intCtr < intCount;
                            intCtr++)
                        {
                            DevExpress.XtraBars.BarItemLink objBarItemLink = objBar.ItemLinks[intCtr];
                            // Each caption is replaced by what GetSourceCaptionFromXml returns for
                            // the current caption.
                            objBarItemLink.Caption = GetSourceCaptionFromXml(objBarItemLink.Caption);
                        }
                    }
                }
                catch
                { }
            }
        }
        #endregion   // End of READ & Write To XML Functions

        #endregion   // End of Toolbar Utility Functions
    }
}
