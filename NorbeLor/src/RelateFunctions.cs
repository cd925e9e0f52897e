/*
 * Static helpers for WinForms screens: they switch whole control trees between read-only and
 * editable, apply enabled state and colours through shared static fields, fill combo and lookup
 * editors from SQL Server queries, rewrite bar item captions, convert values to double and keep a
 * workflow grade id under the current user's registry. MakeReadOnly and MakeEnabled walk a
 * parent's Controls recursively and match each control by the exact name of its runtime type. The
 * SetControlStyle overloads store their arguments in private static fields, which
 * SetControlProperties and SetCommonProperties then read, so a value left by one call carries into
 * the next call that does not overwrite it. Each populate method opens its own connection from
 * RelateVariables.ConnectionString, closes and disposes it on both the success and the failure
 * path, and reports through a bool.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using DevExpress.XtraScheduler;

namespace NorbeLor
{
	public partial class RelateFunctions
	{
        #region Class Attributes
        private const string SEPARATOR1 = "    ";
        private const string SEPARATOR = "    ";
        /// <summary>
        /// Key path relative to HKEY_CURRENT_USER; the reader and the writer of the workflow grade
        /// id both build their subkey from this string, so changing it moves the stored value for
        /// both.
        /// </summary>
        private const string strRegPath = @"Software\Relate Software\NorbeLor\";

        /// <summary>
        /// Shared style state for SetCommonProperties and SetControlProperties. The SetControlStyle
        /// overloads write these fields and SetDefaultValues resets them; being static, one set of
        /// values serves every caller and every form.
        /// </summary>
        private static bool boolIsReadOnly;
        private static bool boolIsEnabled;
        private static System.Drawing.Color objBackClr;
        private static System.Drawing.Color objForeClr;

        public static string strCity;
        public static string strCounty;
        public static string strCountry;
        public static string strCity2;
        public static string strCounty2;
        public static string strCountry2;
        public static string strCity3;
        public static string strCounty3;
        public static string strCountry3;
        public static double dblMaxAccunits;
        public static DateTime dtOfficeStart;
        public static double dblTolerance;
        public static double dblTime;
        public static double dblDecHoursPosted;
        public static double dblStartHrs;
        public static double dblUnit;
        public static double dblAccUnit;
        public static double dbldiff;

        private static string strTitle;
        private static string strFirstName;
        private static string strMiddleName;
        private static string strLastName;
        private static string strSuffix;
        private static string strPhone1;
        private static string strPhone2;
        private static string strMobile1;
        private static string strMobile2;
        private static string strFax;
        private static string strEmail1;
        private static string strEmail2;
        private static string strWeb;
        private static string strOther1;
        private static string strOther2;
        #endregion

        #region Dll Imports
        /// <summary>
        /// Win32 call: passing a window handle stops that window from redrawing, and passing
        /// IntPtr.Zero lifts the lock again.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool LockWindowUpdate(IntPtr hWnd);

        /// <summary>
        /// Win32 call that posts a show command (one of the SW_ values below) to a window without
        /// waiting for that window to process it.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        /// <summary>
        /// Win32 call that brings the given window to the foreground and activates it; the return
        /// value is false when the system refuses the request.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Same user32 entry point as SetForegroundWindow, declared a second time so that a handle
        /// held as an int can be passed directly.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindowInt(int hWnd);

        /// <summary>
        /// Win32 lookup by window class and title; either argument may be null to match any value,
        /// and the result is IntPtr.Zero when no window matches.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(String _ClassName, String _WindowName);

        /// <summary>
        /// Win32 ShowWindow command values for use with ShowWindowAsync; SW_RESTORE (9) brings a
        /// minimized or maximized window back to its normal size and position.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        #endregion

        #region Constructor
        /// <summary>
        /// An instance constructor that resets static state: creating any RelateFunctions object
        /// puts the shared style fields back to their defaults for every caller.
        /// </summary>
        public RelateFunctions()
        {
            SetDefaultValues();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Defaults: editable, enabled, and the system window colours. SetCommonProperties compares
        /// against these same colours, so defaults mean "leave the colours alone".
        /// </summary>
        protected static void SetDefaultValues()
        {
            boolIsReadOnly = false;
            boolIsEnabled = true;
            objBackClr = System.Drawing.SystemColors.Window;
            objForeClr = System.Drawing.SystemColors.WindowText;
        }


        /// <summary>
        /// Returns the stored workflow grade id as text, or an empty string when either the subkey
        /// or the value is absent.
        /// </summary>
        internal static string GetWorkflowGradeIDsFromRegistry()
        {
            String StaffID = "";

            Microsoft.Win32.RegistryKey key, subKey;
            key = Microsoft.Win32.Registry.CurrentUser;
            // OpenSubKey opens the key read-only and returns null, without throwing, when the key
            // does not exist; the null check below depends on this.
            subKey = key.OpenSubKey(strRegPath + @"\WorkflowGradeID");

            if (subKey != null)
            {
                // GetValue is called twice, once to test for null and once to read; a missing
                // value yields "" rather than an exception from ToString.
                if (subKey.GetValue("WorkflowGradeID") == null)
                    StaffID = "";
                else
                    StaffID = subKey.GetValue("WorkflowGradeID").ToString();
            }

            // Closes the HKEY_CURRENT_USER handle obtained above.
            key.Close();

            return StaffID;
        }

        /// <summary>
        /// Writes the given id as the WorkflowGradeID value, replacing any earlier value; the next
        /// call to GetWorkflowGradeIDsFromRegistry returns it.
        /// </summary>
        internal static void SaveWorkflowGradeIDsInRegistry(string strStaffID)
        {
            Microsoft.Win32.RegistryKey key, subKey;
            key = Microsoft.Win32.Registry.CurrentUser;
            // CreateSubKey opens the key for writing when it exists and creates it, along with any
            // missing parent keys, when it does not, so the first save works on a fresh profile.
            subKey = key.CreateSubKey(strRegPath + @"\WorkflowGradeID");

            // A string argument is stored as a REG_SZ value, which the reader turns back into text
            // with ToString.
            subKey.SetValue("WorkflowGradeID", strStaffID);
            key.Close();
        }
        #endregion

        /// <summary>
        /// Locks editing on one control (boolSelfOnly true) or on every named, enabled descendant
        /// of ParentControl (false). Most editor types get ReadOnly = true; CheckBox and
        /// RelatePictureBox are disabled instead; RichTextBox and CheckedListBox are also greyed
        /// with the Control colour. MakeEnabled reverses these same settings.
        /// </summary>
        public static void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
        {
            // The child count is read once before the loop; the loop body only changes properties
            // and never adds or removes children.
            int intCtlCount = ParentControl.Controls.Count;
            string strName;
            string strType;
            Relate.Controls.RelateTextEdit objEdit1;
            Relate.Controls.RelateFloatEdit objFltEdit1;
            Relate.Controls.RelateIntegerEdit objIntEdit1;
            Relate.Controls.RelateDateEdit objDateEdit1;
            Relate.Controls.RelateSpinEdit objSpinEdit;

            Relate.Collection.AddressCollection objAddCol;
            Relate.Collection.CommunicationCollection objCommCol;
            System.Windows.Forms.RichTextBox objRichText;
            System.Windows.Forms.CheckedListBox objChkLst;
            Relate.Controls.RelateComboBox objCombo;
            Relate.Controls.RelateLookUpCombo objLookUpCombo;
            Relate.Controls.RelateLabel objLabel;
            System.Windows.Forms.CheckBox objCheck;

            // Self-only mode changes ParentControl alone and does not descend into its children.
            if (boolSelfOnly)
            {
                strName = ParentControl.Name;
                // An unnamed control, or one that is already disabled, is left exactly as it is.
                if (strName != "")
                    if (ParentControl.Enabled == true)
                    {
                        // Matching uses the exact runtime type name, so a subclass with a
                        // different class name matches no branch and stays editable. The names are
                        // all distinct, so at most one of the following branches runs.
                        strType = ParentControl.GetType().Name;
                        if (strType == "RelateTextEdit")
                        {
                            objEdit1 = ParentControl as Relate.Controls.RelateTextEdit;
                            objEdit1.ReadOnly = true;
                            ParentControl = objEdit1;
                        }

                        if (strType == "RelateFloatEdit")
                        {
                            objFltEdit1 = ParentControl as Relate.Controls.RelateFloatEdit;
                            objFltEdit1.ReadOnly = true;
                            ParentControl = objFltEdit1;
                        }

                        if (strType == "RelateIntegerEdit")
                        {
                            objIntEdit1 = ParentControl as Relate.Controls.RelateIntegerEdit;
                            objIntEdit1.ReadOnly = true;
                            ParentControl = objIntEdit1;
                        }

                        if (strType == "RelateDateEdit")
                        {
                            objDateEdit1 = ParentControl as Relate.Controls.RelateDateEdit;
                            objDateEdit1.ReadOnly = true;
                            ParentControl = objDateEdit1;
                        }

                        if (strType == "RelateSpinEdit")
                        {
                            objSpinEdit = ParentControl as Relate.Controls.RelateSpinEdit;
                            objSpinEdit.ReadOnly = true;
                            ParentControl = objSpinEdit;
                        }

                        if (strType == "AddressCollection")
                        {
                            objAddCol = ParentControl as Relate.Collection.AddressCollection;
                            objAddCol.ReadOnly = true;
                            ParentControl = objAddCol;
                        }

                        if (strType == "CommunicationCollection")
                        {
                            objCommCol = ParentControl as Relate.Collection.CommunicationCollection;
                            objCommCol.ReadOnly = true;
                            ParentControl = objCommCol;
                        }

                        // A RichTextBox becomes read-only and takes the greyed Control colour;
                        // MakeEnabled restores the Window colour.
                        if (strType == "RichTextBox")
                        {
                            objRichText = ParentControl as System.Windows.Forms.RichTextBox;
                            objRichText.ReadOnly = true;
                            objRichText.BackColor = System.Drawing.SystemColors.Control;
                            ParentControl = objRichText;
                        }

                        // A CheckedListBox has no ReadOnly property, so selection is turned off
                        // instead and the box is greyed.
                        if (strType == "CheckedListBox")
                        {
                            objChkLst = ParentControl as System.Windows.Forms.CheckedListBox;
                            objChkLst.SelectionMode = System.Windows.Forms.SelectionMode.None;
                            objChkLst.BackColor = System.Drawing.SystemColors.Control;
                            ParentControl = objChkLst;
                        }

                        if (strType == "RelateComboBox")
                        {
                            objCombo = ParentControl as Relate.Controls.RelateComboBox;
                            objCombo.ReadOnly = true;
                            ParentControl = objCombo;
                        }

                        if (strType == "RelateLookUpCombo")
                        {
                            objLookUpCombo = ParentControl as Relate.Controls.RelateLookUpCombo;
                            objLookUpCombo.ReadOnly = true;
                            ParentControl = objLookUpCombo;
                        }

                        if (strType == "RelateLabel")
                        {
                            objLabel = ParentControl as Relate.Controls.RelateLabel;
                            objLabel.ReadOnly = true;
                            ParentControl = objLabel;
                        }

                        // A CheckBox is disabled outright, because read-only is not available for
                        // it.
                        if (strType == "CheckBox")
                        {
                            objCheck = ParentControl as System.Windows.Forms.CheckBox;
                            objCheck.Enabled = false;
                            ParentControl = objCheck;
                        }

                        // A picture box is disabled in the same way.
                        if (strType == "RelatePictureBox")
                        {
                            ParentControl.Enabled = false;
                        }
                    }
            }
            else
            {
                strType = "";
                for (int intCtr = 0; intCtr < intCtlCount; intCtr++)
                {
                    // The tree-walk branch handles each direct child of ParentControl here; deeper
                    // levels are reached through the recursive call at the end of this block.
                    Control objControl = ParentControl.Controls[intCtr];
                    strName = objControl.Name;
                    // An unnamed or disabled child is skipped along with its whole subtree,
                    // because the recursive call below sits inside this condition. For example,
                    // the edits inside a disabled, named panel are left editable.
                    if (strName != "")
                        if (objControl.Enabled == true)
                        {
                            strType = objControl.GetType().Name;
                            if (strType == "RelateTextEdit")
                            {
                                objEdit1 = objControl as Relate.Controls.RelateTextEdit;
                                objEdit1.ReadOnly = true;
                                objControl = objEdit1;
                            }
                            if (strType == "RelateFloatEdit")
                            {
                                objFltEdit1 = objControl as Relate.Controls.RelateFloatEdit;
                                objFltEdit1.ReadOnly = true;
                                objControl = objFltEdit1;
                            }
                            if (strType == "RelateIntegerEdit")
                            {
                                objIntEdit1 = objControl as Relate.Controls.RelateIntegerEdit;
                                objIntEdit1.ReadOnly = true;
                                objControl = objIntEdit1;
                            }
                            if (strType == "RelateDateEdit")
                            {
                                objDateEdit1 = objControl as Relate.Controls.RelateDateEdit;
                                objDateEdit1.ReadOnly = true;
                                objControl = objDateEdit1;
                            }
                            if (strType == "RelateSpinEdit")
                            {
                                objSpinEdit = objControl as Relate.Controls.RelateSpinEdit;
                                objSpinEdit.ReadOnly = true;
                                objControl = objSpinEdit;
                            }
                            if (strType == "AddressCollection")
                            {
                                objAddCol = objControl as Relate.Collection.AddressCollection;
                                objAddCol.ReadOnly = true;
                                objControl = objAddCol;
                            }
                            if (strType == "CommunicationCollection")
                            {
                                objCommCol = objControl as Relate.Collection.CommunicationCollection;
                                objCommCol.ReadOnly = true;
                                objControl = objCommCol;
                            }
                            if (strType == "RichTextBox")
                            {
                                objRichText = objControl as System.Windows.Forms.RichTextBox;
                                objRichText.ReadOnly = true;
                                objRichText.BackColor = System.Drawing.SystemColors.Control;
                                objControl = objRichText;
                            }
                            if (strType == "CheckedListBox")
                            {
                                objChkLst = objControl as System.Windows.Forms.CheckedListBox;
                                objChkLst.SelectionMode = System.Windows.Forms.SelectionMode.None;
                                objChkLst.BackColor = System.Drawing.SystemColors.Control;
                                objControl = objChkLst;
                            }
                            if (strType == "RelateComboBox")
                            {
                                objCombo = objControl as Relate.Controls.RelateComboBox;
                                objCombo.ReadOnly = true;
                                objControl = objCombo;
                            }
                            if (strType == "RelateLookUpCombo")
                            {
                                objLookUpCombo = objControl as Relate.Controls.RelateLookUpCombo;
                                objLookUpCombo.ReadOnly = true;
                                objControl = objLookUpCombo;
                            }
                            if (strType == "RelateLabel")
                            {
                                objLabel = objControl as Relate.Controls.RelateLabel;
                                objLabel.ReadOnly = true;
                                objControl = objLabel;
                            }

                            if (strType == "CheckBox")
                            {
                                objCheck = objControl as System.Windows.Forms.CheckBox;
                                objCheck.Enabled = false;
                                objControl = objCheck;
                            }

                            if (strType == "RelatePictureBox")
                            {
                                objControl.Enabled = false;
                            }
                            // Recursion happens for every named, enabled child whatever its type,
                            // so containers such as panels and group boxes pass the change on to
                            // their own children. A CheckBox disabled just above is still
                            // descended into.
                            MakeReadOnly(objControl, false);
                        }
                }
            }
        }
        /// <summary>
        /// Mirror of MakeReadOnly that makes the same control types editable again. Unlike
        /// MakeReadOnly, it does not test Enabled, so controls that are currently disabled are
        /// processed and descended into. CheckBox and RelatePictureBox end up enabled even if they
        /// were disabled before MakeReadOnly ran.
        /// </summary>
        public static void MakeEnabled(Control ParentControl, bool boolSelfOnly)
        {
            int intCtlCount = ParentControl.Controls.Count;
            string strName;
            string strType;
            Relate.Controls.RelateTextEdit objEdit1;
            Relate.Controls.RelateFloatEdit objFltEdit1;
            Relate.Controls.RelateIntegerEdit objIntEdit1;
            Relate.Controls.RelateDateEdit objDateEdit1;
            Relate.Controls.RelateSpinEdit objSpinEdit;

            Relate.Collection.AddressCollection objAddCol;
            Relate.Collection.CommunicationCollection objCommCol;
            System.Windows.Forms.RichTextBox objRichText;
            System.Windows.Forms.CheckedListBox objChkLst;
            Relate.Controls.RelateComboBox objCombo;
            Relate.Controls.RelateLookUpCombo objLookUpCombo;
            Relate.Controls.RelateLabel objLabel;
            System.Windows.Forms.CheckBox objCheck;

            if (boolSelfOnly)
            {
                strName = ParentControl.Name;
                // Only the name is checked here; a disabled control is still changed.
                if (strName != "")
                {
                    strType = ParentControl.GetType().Name;
                    if (strType == "RelateTextEdit")
                    {
                        objEdit1 = ParentControl as Relate.Controls.RelateTextEdit;
                        objEdit1.ReadOnly = false;
                        ParentControl = objEdit1;
                    }

                    if (strType == "RelateFloatEdit")
                    {
                        objFltEdit1 = ParentControl as Relate.Controls.RelateFloatEdit;
                        objFltEdit1.ReadOnly = false;
                        ParentControl = objFltEdit1;
                    }

                    if (strType == "RelateIntegerEdit")
                    {
                        objIntEdit1 = ParentControl as Relate.Controls.RelateIntegerEdit;
                        objIntEdit1.ReadOnly = false;
                        ParentControl = objIntEdit1;
                    }

                    if (strType == "RelateDateEdit")
                    {
                        objDateEdit1 = ParentControl as Relate.Controls.RelateDateEdit;
                        objDateEdit1.ReadOnly = false;
                        ParentControl = objDateEdit1;
                    }

                    if (strType == "RelateSpinEdit")
                    {
                        objSpinEdit = ParentControl as Relate.Controls.RelateSpinEdit;
                        objSpinEdit.ReadOnly = false;
                        ParentControl = objSpinEdit;
                    }

                    if (strType == "AddressCollection")
                    {
                        objAddCol = ParentControl as Relate.Collection.AddressCollection;
                        objAddCol.ReadOnly = false;
                        // Only the self-only branch also clears ReadOnly on the collection's
                        // lblAddress; the tree-walk branch below sets ReadOnly on the
                        // AddressCollection alone.
                        objAddCol.lblAddress.ReadOnly = false;
                        ParentControl = objAddCol;
                    }

                    if (strType == "CommunicationCollection")
                    {
                        objCommCol = ParentControl as Relate.Collection.CommunicationCollection;
                        objCommCol.ReadOnly = false;
                        ParentControl = objCommCol;
                    }

                    if (strType == "RichTextBox")
                    {
                        objRichText = ParentControl as System.Windows.Forms.RichTextBox;
                        objRichText.ReadOnly = false;
                        // The Window colour is written unconditionally, so a custom back colour
                        // set earlier is not restored.
                        objRichText.BackColor = System.Drawing.SystemColors.Window;
                        ParentControl = objRichText;
                    }

                    if (strType == "CheckedListBox")
                    {
                        objChkLst = ParentControl as System.Windows.Forms.CheckedListBox;
                        // Selection is set to One rather than to the mode the list had before. A
                        // list that used MultiSimple becomes single-select after a MakeReadOnly /
                        // MakeEnabled round trip.
                        objChkLst.SelectionMode = System.Windows.Forms.SelectionMode.One;
                        objChkLst.BackColor = System.Drawing.SystemColors.Window;
                        ParentControl = objChkLst;
                    }

                    if (strType == "RelateComboBox")
                    {
                        objCombo = ParentControl as Relate.Controls.RelateComboBox;
                        objCombo.ReadOnly = false;
                        ParentControl = objCombo;
                    }

                    if (strType == "RelateLookUpCombo")
                    {
                        objLookUpCombo = ParentControl as Relate.Controls.RelateLookUpCombo;
                        objLookUpCombo.ReadOnly = false;
                        ParentControl = objLookUpCombo;
                    }


                    if (strType == "RelateLabel")
                    {
                        objLabel = ParentControl as Relate.Controls.RelateLabel;
                        objLabel.ReadOnly = false;
                        ParentControl = objLabel;
                    }

                    if (strType == "CheckBox")
                    {
                        objCheck = ParentControl as System.Windows.Forms.CheckBox;
                        // The CheckBox is enabled even when MakeReadOnly skipped it because it was
                        // already disabled, so such a box ends up enabled after the round trip.
                        objCheck.Enabled = true;
                        ParentControl = objCheck;
                    }
                    if (strType == "RelatePictureBox")
                    {
                        ParentControl.Enabled = true;
                    }

                }
            }
            else
            {
                strType = "";
                for (int intCtr = 0; intCtr < intCtlCount; intCtr++)
                {
                    Control objControl = ParentControl.Controls[intCtr];
                    strName = objControl.Name;
                    // Only unnamed children, with their subtrees, are skipped here; disabled
                    // children are still processed.
                    if (strName != "")
                    {
                        strType = objControl.GetType().Name;
                        if (strType == "RelateTextEdit")
                        {
                            objEdit1 = objControl as Relate.Controls.RelateTextEdit;
                            objEdit1.ReadOnly = false;
                            objControl = objEdit1;
                        }
                        if (strType == "RelateFloatEdit")
                        {
                            objFltEdit1 = objControl as Relate.Controls.RelateFloatEdit;
                            objFltEdit1.ReadOnly = false;
                            objControl = objFltEdit1;
                        }
                        if (strType == "RelateIntegerEdit")
                        {
                            objIntEdit1 = objControl as Relate.Controls.RelateIntegerEdit;
                            objIntEdit1.ReadOnly = false;
                            objControl = objIntEdit1;
                        }
                        if (strType == "RelateDateEdit")
                        {
                            objDateEdit1 = objControl as Relate.Controls.RelateDateEdit;
                            objDateEdit1.ReadOnly = false;
                            objControl = objDateEdit1;
                        }
                        if (strType == "RelateSpinEdit")
                        {
                            objSpinEdit = objControl as Relate.Controls.RelateSpinEdit;
                            objSpinEdit.ReadOnly = false;
                            objControl = objSpinEdit;
                        }
                        // In the tree walk, the AddressCollection gets ReadOnly = false only; its
                        // lblAddress keeps whatever ReadOnly it had.
                        if (strType == "AddressCollection")
                        {
                            objAddCol = objControl as Relate.Collection.AddressCollection;
                            objAddCol.ReadOnly = false;
                            objControl = objAddCol;
                        }
                        if (strType == "CommunicationCollection")
                        {
                            objCommCol = objControl as Relate.Collection.CommunicationCollection;
                            objCommCol.ReadOnly = false;
                            objControl = objCommCol;
                        }
                        if (strType == "RichTextBox")
                        {
                            objRichText = objControl as System.Windows.Forms.RichTextBox;
                            objRichText.ReadOnly = false;
                            objRichText.BackColor = System.Drawing.SystemColors.Window;
                            objControl = objRichText;
                        }
                        if (strType == "CheckedListBox")
                        {
                            objChkLst = objControl as System.Windows.Forms.CheckedListBox;
                            objChkLst.SelectionMode = System.Windows.Forms.SelectionMode.One;
                            objChkLst.BackColor = System.Drawing.SystemColors.Window;
                            objControl = objChkLst;
                        }

                        if (strType == "RelateComboBox")
                        {
                            objCombo = objControl as Relate.Controls.RelateComboBox;
                            objCombo.ReadOnly = false;
                            objControl = objCombo;
                        }


                        if (strType == "RelateLookUpCombo")
                        {
                            objLookUpCombo = objControl as Relate.Controls.RelateLookUpCombo;
                            objLookUpCombo.ReadOnly = false;
                            objControl = objLookUpCombo;
                        }


                        if (strType == "RelateLabel")
                        {
                            objLabel = objControl as Relate.Controls.RelateLabel;
                            objLabel.ReadOnly = false;
                            objControl = objLabel;
                        }

                        if (strType == "CheckBox")
                        {
                            objCheck = objControl as System.Windows.Forms.CheckBox;
                            objCheck.Enabled = true;
                            objControl = objCheck;
                        }
                        if (strType == "RelatePictureBox")
                        {
                            objControl.Enabled = true;
                        }

                        // Recursion into every named child, enabled or not, so editors inside a
                        // disabled container are made editable too, although the container itself
                        // stays disabled.
                        MakeEnabled(objControl, false);
                    }
                }
            }
        }

        public static double ConvertToDouble(object strValue)
        {
            double dblValue=0;
            try
            {
                dblValue=Convert.ToDouble(strValue);
            }
            catch
            {}
            return dblValue;
        }

        /// <summary>
        /// Rewrites the captions of the item links on each named bar of the manager, replacing each
        /// caption with the value ReadXml returns for it.
        /// </summary>
        public static void ChangeBarManagerCaption(BarManager BarManager)
        {
            int intBarCount = BarManager.Items.Count;
            int intBarItemCount = 0;

            for (int intBar = 0; intBar < intBarCount; intBar++)
            {
                // Any exception while handling one bar is swallowed, and the loop goes on to the
                // next index; a bar that fails partway keeps the captions it has already had
                // replaced.
                try
                {
                    Bar objBar;
                    objBar = BarManager.Bars[intBar];
                    intBarItemCount = objBar.ItemLinks.Count;
                    // Bars whose BarName is empty are left untouched.
                    if (objBar.BarName != "")
                    {
                        for (int i = 0; i < intBarItemCount; i++)
                        {
                            BarItemLink objItemLink = objBar.ItemLinks[i];
                            // The current caption is the input, so a second call passes
                            // already-replaced text to ReadXml again instead of the first caption.
                            objItemLink.Caption = ReadXml(objItemLink.Caption);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same walk as ChangeBarManagerCaption, but each link caption is replaced by the value
        /// GetSourceCaptionFromXml returns for it, with the same per-bar exception swallowing and
        /// empty-BarName skip.
        /// </summary>
        public static void GetBarManagerSourceCaption(BarManager BarManager)
        {
            int intBarCount = BarManager.Items.Count;
            int intBarItemCount = 0;
            for (int intBar = 0; intBar < intBarCount; intBar++)
            {
                try
                {
                    Bar objBar;
                    objBar = BarManager.Bars[intBar];
                    intBarItemCount = objBar.ItemLinks.Count;
                    if (objBar.BarName != "")
                    {
                        for (int i = 0; i < intBarItemCount; i++)
                        {
                            BarItemLink objItemLink = objBar.ItemLinks[i];
                            objItemLink.Caption = GetSourceCaptionFromXml(objItemLink.Caption);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Moves focus to the control only when neither it nor any of its children already has
        /// focus and it is enabled, so calling it repeatedly does not pull focus away from a
        /// focused child.
        /// </summary>
        public static void SetFocus(Control objControl)
        {
            if (!objControl.ContainsFocus)
                if (objControl.Enabled == true)
                    objControl.Focus();
        }

        /// <summary>
        /// Full overload: stores all four style values in the shared fields and applies them to the
        /// control. A colour equal to the system default is stored but not applied, as
        /// SetCommonProperties shows.
        /// </summary>
        public static void SetControlStyle(System.Windows.Forms.Control objControl, bool boolReadOnly, bool boolEnabled, System.Drawing.Color objBackColor, System.Drawing.Color objForeColor)
        {
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;
            objBackClr = objBackColor;
            objForeClr = objForeColor;

            SetControlProperties(objControl);
        }

        /// <summary>
        /// Sets read-only, enabled and back colour; the fore colour stays at whatever an earlier
        /// call or SetDefaultValues left in the shared field, and SetCommonProperties applies it
        /// again if it is not the default.
        /// </summary>
        public static void SetControlStyle(System.Windows.Forms.Control objControl, bool boolReadOnly,
                                            bool boolEnabled, System.Drawing.Color objBackColor)
        {
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;
            objBackClr = objBackColor;

            SetControlProperties(objControl);
        }
        /// <summary>
        /// Sets only read-only. Enabled and both colours come from earlier calls: after
        /// SetControlStyle(a, false, false, Color.Red), a later SetControlStyle(b, true) also
        /// disables b and paints it red.
        /// </summary>
        public static void SetControlStyle(System.Windows.Forms.Control objControl, bool boolReadOnly)
        {
            boolIsReadOnly = boolReadOnly;
            SetControlProperties(objControl);
        }
        /// <summary>
        /// Sets read-only and enabled; both colours come from the shared fields as they stand.
        /// </summary>
        public static void SetControlStyle(System.Windows.Forms.Control objControl, bool boolReadOnly, bool boolEnabled)
        {
            boolIsReadOnly = boolReadOnly;
            boolIsEnabled = boolEnabled;
            SetControlProperties(objControl);
        }

        /// <summary>
        /// Applies the common enabled and colour settings, then ReadOnly for the two types handled
        /// here. The comparison uses the exact runtime type name, so derived editors such as
        /// RelateTextEdit get only the common settings.
        /// </summary>
        protected static void SetControlProperties(System.Windows.Forms.Control objControl)
        {
            SetCommonProperties(objControl);

            // A plain WinForms TextBox takes ReadOnly directly; a DevExpress TextEdit holds it
            // under Properties.
            if (objControl.GetType().Name == "TextBox")
            {
                System.Windows.Forms.TextBox objTextBox = objControl as System.Windows.Forms.TextBox;

                objTextBox.ReadOnly = boolIsReadOnly;
            }
            else if (objControl.GetType().Name == "TextEdit")
            {
                DevExpress.XtraEditors.TextEdit objAuixTextBox =
                        objControl as DevExpress.XtraEditors.TextEdit;

                objAuixTextBox.Properties.ReadOnly = boolIsReadOnly;

            }
        }

        /// <summary>
        /// Enabled is always written. Colours are written only when they differ from the system
        /// defaults, so passing SystemColors.Window does not turn a control that is already red
        /// back to white; it leaves the red.
        /// </summary>
        protected static void SetCommonProperties(System.Windows.Forms.Control objControl)
        {
            objControl.Enabled = boolIsEnabled;

            if (objBackClr != System.Drawing.SystemColors.Window)
                objControl.BackColor = objBackClr;
            if (objForeClr != System.Drawing.SystemColors.WindowText)
                objControl.ForeColor = objForeClr;
        }

        /// <summary>
        /// Fills a DevExpress repository combo with one column from a table, sorted by that column,
        /// with a blank entry first. Returns true only when at least one row came back; any failure
        /// returns false after closing the connection.
        /// </summary>
        public static bool PopulateCombo(RepositoryItemComboBox objCombo, 
                    string strTableName, string strFieldName)
        {
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString, tempString;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            // Table and field names are joined straight into the text: for example, table "Grades"
            // and field "Name" give "SELECT Name FROM Grades ORDER BY Name". A field list such as
            // "Code, Name" is also accepted, but only the first column is read below.
            strSQLString = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);
            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                // Items are cleared only after the query succeeds, so a query failure leaves the
                // previous list in place; a failure while adding leaves a partial list.
                objCombo.Properties.Items.Clear();
                // The blank entry lets the user pick no value; it does not count toward the return
                // value.
                objCombo.Properties.Items.Add("");
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int intLoop = 0; intLoop <= objDataSet.Tables[0].Rows.Count - 1; intLoop++)
                    {
                        // Only column 0 of each row is used. Values are trimmed, and a null column
                        // becomes an empty string through ToString.
                        tempString = objDataSet.Tables[0].Rows[intLoop][0].ToString();
                        objCombo.Properties.Items.Add(tempString.Trim());
                        boolFilled = true;
                    }
                }
                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same as the table overload but runs a caller-supplied query and adds no blank entry.
        /// Each row's first column, trimmed, becomes an item; rows such as " A " and "B" give the
        /// items "A" and "B" and a return of true.
        /// </summary>
        public static bool PopulateCombo(RepositoryItemComboBox objCombo, string strQry)
        {
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString,tempString;
            strSQLString = strQry;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);

            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                objCombo.Properties.Items.Clear();
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int intLoop = 0; intLoop <= objDataSet.Tables[0].Rows.Count - 1; intLoop++)
                    {
                        tempString = objDataSet.Tables[0].Rows[intLoop][0].ToString();
                        objCombo.Properties.Items.Add(tempString.Trim());
                        boolFilled = true;
                    }
                }
                if (objCombo.Properties.Items.IndexOf(objCombo.Properties.Items.ToString()) < 0)
                    objCombo.Properties.Items.IndexOf("");
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Runs the query and reports, through the return value, whether it produced at least one
        /// row; false also covers any exception, after the connection is closed and disposed.
        /// </summary>
        public static bool PopulateCombo(BarEditItem objCombo, string strQry)
        {
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString, tempString;
            strSQLString = strQry;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);

            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int intLoop = 0; intLoop <= objDataSet.Tables[0].Rows.Count - 1; intLoop++)
                    {
                        tempString = objDataSet.Tables[0].Rows[intLoop][0].ToString();
                        boolFilled = true;
                    }
                }
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }

        /// This function works on Relate.Controls.RelateComboBox and similar classes,
        /// which are inherited from WinForms, and uses the .NET item methods of those
        /// controls to fill them.
        public static bool PopulateCombo(Relate.Controls.RelateComboBox objCombo, string strTableName, string strFieldName)
        {
            // Fills a RelateComboBox from one table column, sorted, with no blank entry. The
            // current Text is kept only if it equals one of the new items.
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString,tempString;
            strSQLString = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);

            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                // The WinForms Items collection is cleared, then filled below with trimmed
                // first-column values.
                objCombo.Items.Clear();
                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int intLoop = 0; intLoop <= objDataSet.Tables[0].Rows.Count - 1; intLoop++)
                    {
                        tempString = objDataSet.Tables[0].Rows[intLoop][0].ToString();
                        objCombo.Items.Add(tempString.Trim());
                        boolFilled = true;
                    }
                }
                // IndexOf compares with Equals, so a match must be exact: Text "York" survives
                // when "York" is loaded, but "york" or "York " is cleared to "".
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Populates look up combo
        /// </summary>
        /// <param name="objLookUpCombo"></param>
        /// <param name="strTableName"></param>
        /// <param name="strFieldName"></param>
        /// <returns></returns>
        public static bool PopulateLookUpCombo(Relate.Controls.RelateLookUpCombo objLookUpCombo, string strTableName, string strFieldName)
        {
            // Binds the lookup editor to one table column instead of copying values: the DataTable
            // becomes its DataSource, with a single display column. Returns whether any row came
            // back, or false on any exception.
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString;
            strSQLString = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);
            
            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                // The data is read fully into the DataSet, so the connection is closed and
                // released before the editor is touched.
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();

                string strControlText="";

                // The displayed text is saved before rebinding and written back afterwards, so
                // resetting columns and the data source does not blank what the user sees.
                strControlText = objLookUpCombo.Text;

                objLookUpCombo.Properties.Columns.Clear();
                // All data bindings on the editor are removed, so any binding the form had set up
                // on this control has to be added again by the caller.
                objLookUpCombo.DataBindings.Clear();

                objLookUpCombo.Properties.DisplayMember = strFieldName;
                objLookUpCombo.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo(strFieldName));
                // The drop-down is at least 200 pixels wide; the height of 0 sets no minimum
                // height.
                objLookUpCombo.Properties.PopupFormMinSize = new System.Drawing.Size(200, 0);

                // The editor uses this table as its rows, showing strFieldName through the
                // DisplayMember set above.
                objLookUpCombo.Properties.DataSource = objDataSet.Tables[0];
                boolFilled = objDataSet.Tables[0].Rows.Count > 0;
                objDataSet.Dispose();

                objLookUpCombo.Text = strControlText;

                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Same as the three-argument RelateComboBox overload, plus an optional blank first entry.
        /// The blank entry does not count toward the return value, so an empty table still returns
        /// false.
        /// </summary>
        public static bool PopulateCombo(Relate.Controls.RelateComboBox objCombo, 
                string strTableName, string strFieldName, bool WantBlankLine)
        {
            DataSet objDataSet = new DataSet();
            bool boolFilled = false;
            string strSQLString,tempString;
            strSQLString = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
            SqlConnection sqlConnection;
            SqlDataAdapter sqlDataAdapter;
            sqlConnection = new SqlConnection(RelateVariables.ConnectionString);
            sqlDataAdapter = new SqlDataAdapter();
            sqlDataAdapter.SelectCommand = new SqlCommand(strSQLString, sqlConnection);

            try
            {
                if (sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                }
                sqlConnection.Open();
                sqlDataAdapter.Fill(objDataSet);
                objCombo.Items.Clear();

                // With WantBlankLine true, the user can choose an empty value, and an empty Text
                // counts as one of the items below.
                if (WantBlankLine) 
                {
                    objCombo.Items.Add("");
                }

                if (objDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int intLoop = 0; intLoop <= objDataSet.Tables[0].Rows.Count - 1; intLoop++)
                    {
                        tempString = objDataSet.Tables[0].Rows[intLoop][0].ToString();
                        objCombo.Items.Add(tempString.Trim());
                        boolFilled = true;
                    }
   
                }

                // With the blank entry present, an empty Text matches item 0 and stays empty; a
                // Text such as "Old" that is not among the loaded rows is cleared.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0)
                    objCombo.Text = "";
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return boolFilled;
            }
            catch
            {
                sqlConnection.Close();
                sqlConnection.Dispose();
                sqlDataAdapter.Dispose();
                return false;
            }
        }
    }
}
