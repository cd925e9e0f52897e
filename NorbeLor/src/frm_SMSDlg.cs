/*
 * A Windows Forms dialog for writing an SMS and recording it as a communication against a client,
 * contact, prospect, supplier or job. The constructor stores the caller's staff id, mode, record
 * type, ids and Communication object. It also reads folder-panel and detail-panel preferences from
 * the registry and global settings, and loads the SMS provider credentials into objSMS. The
 * strIndexOn field names the kind of record the message is indexed on, and it steers two methods:
 * PopulateContactComboNew, which builds the SQL for the contact list, and ResizeForm, which widens
 * only that record's pickers. GetClientID and IsClient split "Name [Code]" combo text and resolve
 * the client through objCommData, while MakeReadOnly locks one control or a whole control tree.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using VelroZo;
using Relate.Collection;
using Relate.Controls;
using Microsoft.Win32;

namespace NorbeLor
{
    /// <summary>
    /// Form to show communication details with tool bar.
    /// </summary>
    public partial class frm_SMSDlg : NorbeLor.frm_Master
    {
        /// <summary>
        /// Relative registry key path; the trailing backslash lets a value or subkey name be
        /// appended directly.
        /// </summary>
        private const string REG_PATH = "Software\\Relate Software\\NorbeLor\\";
        /// <summary>
        /// HTTP client created in the constructor, with a fixed browser-style user-agent header
        /// added before any request is made.
        /// </summary>
        private System.Net.WebClient objClickatell;
        /// <summary>
        /// Receives the provider access key, secret key and optional proxy details, but only when
        /// the SMS provider setting is "Provider-1".
        /// </summary>
        private DalvoTro.QuaneLio objSMS;
        /// <summary>
        /// The communication record the dialog works on; the constructor replaces it with the
        /// caller's object, and the client and ID lookups below go through it.
        /// </summary>
        private VelroZo.Communication objCommData;
        /// <summary>
        /// Set in the constructor to 1 January of year 1, the same value as DateTime.MinValue.
        /// </summary>
        private DateTime dtNull;
        private DialogResult DlgResult;
        /// <summary>
        /// strIndexOn holds the kind of record the message is indexed on. The methods below test
        /// for "Client", "Supplier", "Contact" and "Prospect". Any other value adds no client or
        /// supplier part to the contact query and widens no record combo.
        /// </summary>
        private string strMode, strType, strXML = "", strIndexOn = "";
        /// <summary>
        /// intTypeID is the id of the record the dialog was opened for, and intUniqueID is the
        /// communication id; both come from the constructor.
        /// </summary>
        private int intTypeID, intUniqueID;
        public bool boolCalledFromMain = false;
        /// <summary>
        /// boolChanged is the pending-edits flag; PopulateContactComboNew saves it and puts it
        /// back, so refilling the contact list never changes it.
        /// </summary>
        private bool boolChanged, boolReturn = false, boolFolderChanged;
        DataTable dtClientStructure = null;
        DataTable dtSupplierStructure = null;
        PrintDocument printDoc_Comm;
        PrintDialog printdlg_Comm;
        /// <summary>
        /// intLastSplitPosition keeps the folder panel width applied at start-up. It is 120 when
        /// the saved width cannot be read, and it stays 0 when the panel starts collapsed or
        /// folders are off.
        /// </summary>
        private int intFirstChar, intCID = 0, intLastSplitPosition = 0;
        string strMailMargeType = "";
        public bool boolSaveClick = false;

        string strClient = "";
        string strJob = "";
        string strContact = "";
        string strSupplier = "";
        int StaffId = 0;
        int intCommunicationId = 0;

        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem tbn_SaveClose;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.Utils.ImageCollection ils_docs;
        private Relate.Collection.RelateGroupHeader hd_1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnl_Folder;
        private System.Windows.Forms.Panel pnl_TreeView;
        private System.Windows.Forms.TreeView tvw_Generic;
        private System.Windows.Forms.Panel pnl_FolderFooter;
        private System.Windows.Forms.Label lbl_FolderFooter;
        private System.Windows.Forms.Panel pnl_ShowFolders;
        private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
        private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
        private System.Windows.Forms.Panel pnl_Dialog;
        private System.Windows.Forms.Panel pnl_Editor;
        private Relate.Controls.RelateMemoEdit red_Message;
        private Relate.Controls.RelateRichTextBox red_Print;
        private System.Windows.Forms.Panel pnl_Hide;
        private Relate.Controls.RelateFloatEdit txt_CampaignValue;
        private System.Windows.Forms.Label lbl_CampaignValue;
        private Relate.Controls.RelateLabel lbl_Interests;
        private Relate.Controls.RelateLabel lbl_Campaign;
        private System.Windows.Forms.Label lbl_Weighting;
        private System.Windows.Forms.Label lbl_Stage;
        private Relate.Controls.RelateCheckList cbx_Interests;
        private Relate.Controls.RelateComboBox cmb_Weighting;
        private Relate.Controls.RelateComboBox cmb_Stage;
        private Relate.Controls.RelateComboBox cmb_Campaign;
        private Relate.Collection.RelateGroupHeader hd_2;
        private System.Windows.Forms.Panel pnl_Top;
        private Relate.Controls.RelateLabel lbl_Contacts;
        private DevExpress.XtraEditors.RadioGroup rdg_Indexon;
        private Relate.Controls.RelateLookUpCombo cmb_ContactProspect;
        private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
        private Relate.Controls.RelateLabel lbl_AssnToStaff;
        private System.Windows.Forms.Label lbl_Mobile;
        private Relate.Controls.RelateTextEdit txt_CallNo;
        private Relate.Controls.RelateTextEdit txt_To;
        private Relate.Controls.RelateLabel lbl_To;
        private System.Windows.Forms.Label lbl_CallbackNo;
        private Relate.Controls.RelateTextEdit txt_CallbackNo;
        private Relate.Controls.RelateButton btn_ClientInfo;
        private Relate.Collection.RelateGroupHeader hd_5;
        private Relate.Controls.RelateLabel lbl_Staff;
        private Relate.Controls.RelateLookUpCombo cmb_Staff;
        private Relate.Controls.RelateDateEdit cmb_EndDate;
        private Relate.Controls.RelateLabel lbl_CommStatus;
        private Relate.Controls.RelateComboBox cmb_CommStatus;
        private Relate.Controls.RelateLabel lbl_CallType;
        private Relate.Controls.RelateComboBox cmb_CallType;
        private System.Windows.Forms.Label lbl_TimeComplete;
        private Relate.Controls.RelateComboBox cmb_EndTime;
        private Relate.Controls.RelateLookUpCombo cmb_Supplier;
        private Relate.Controls.RelateLabel lbl_Supplier;
        private Relate.Controls.RelateLookUpCombo cmb_Client;
        private Relate.Controls.RelateLabel lbl_Client;
        private Relate.Controls.RelateComboBox cmb_Contact;
        private Relate.Controls.RelateLabel lbl_Contact;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLookUpCombo cmb_Job;
        private Relate.Controls.RelateComboBox cmb_Priority;
        private System.Windows.Forms.Label lbl_Priority;
        private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarButtonItem tbn_Next;
        private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
        private DevExpress.XtraBars.BarButtonItem tbn_Communication;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem tbn_Previous;
        private DevExpress.XtraBars.BarButtonItem tbn_Print;
        private DevExpress.XtraBars.BarButtonItem tbn_SaveNew;
        private DevExpress.XtraBars.BarButtonItem tbn_Send;
        private DevExpress.XtraBars.BarLargeButtonItem btn_SaveClose;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Default constructor to initiate Form controls.
        /// </summary>
        public frm_SMSDlg()
        {
            InitializeComponent();

        } 
        /// <summary>
        /// Overloaded constructor to initiate Form controls, while passing Id, and data objects.
        /// </summary>
        public frm_SMSDlg(int intStaffId, string strAddEdit, string strOpenFor, int intCommID, int intOpenForID, Communication ComDO)
        {
            // The wait cursor stays on through control creation and setting lookups; the last line
            // of the constructor sets it back to the default.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            InitializeComponent();
            
            // With communication folders turned off, the folder tree side of the splitter is
            // collapsed and the show/hide button is hidden, so only the message side shows.
            if (RelateSettings.UseCommFolders != "Yes")
            {
                splitContainer1.Panel1Collapsed = true;
                btn_ShowHide.Visible = false;
            }
            
            if (RelateSettings.UseCommFolders == "Yes")
            {
                int intX = 0;
                /// The SplitterDistance setting is used to size the tree view 
                try
                {
                    // The saved splitter width comes back as text. If it is missing or not a
                    // number, Convert throws and the catch block applies the 120-pixel default.
                    intX = Convert.ToInt32(GetFolderPanelWidthInRegistry("SDistance"));

                    // A saved width of 25 pixels or less means the user left the panel closed. For
                    // example, 20 collapses the panel and offers "Show Folders", while 180 opens
                    // it at 180 pixels and remembers that width.
                    if (intX <= 25)
                    {
                        splitContainer1.Panel1Collapsed = true;
                        splitContainer1.SplitterDistance = 10;
                        btn_ShowHide.ToolTip = "Show Folders";
                    }
                    else
                    {
                        splitContainer1.SplitterDistance = intX;
                        intLastSplitPosition = intX;
                        btn_ShowHide.ToolTip = "Hide Folders";
                    }
                }
                catch
                {
                    splitContainer1.SplitterDistance = 120;
                    intLastSplitPosition = 120;
                    btn_ShowHide.ToolTip = "Hide Folders";
                }

                ///Pick up the staFff setting for All Communcation Expansion
                string strAllCommExpansionStat = GetExpandAllCommInRegistry("AllCommExpandStat");
                // Only "Yes" ticks the expand-all box and only "No" or an empty value clears it;
                // any other stored text leaves the designer's check state unchanged.
                if (strAllCommExpansionStat == "Yes")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Checked;
                }
                if (strAllCommExpansionStat == "No" || strAllCommExpansionStat == "")
                {
                    chk_ExpandAllFolders.CheckState = CheckState.Unchecked;
                }

                // The handler is attached only after the saved state has been applied, so setting
                // CheckState above does not run chk_ExpandAllFolders_CheckStateChanged.
                chk_ExpandAllFolders.CheckStateChanged += new System.EventHandler(this.chk_ExpandAllFolders_CheckStateChanged);
                        
            }

            // Without departments there is no subset of folders to filter to, so "show all" is
            // forced on and the user cannot turn it off.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
                
            }
			
            dtNull = new DateTime(1, 1, 1);
            DlgResult = DialogResult.None;

            // The newly made Communication is replaced at once by ComDO, so every later
            // objCommData call, including the client lookups, works on the caller's object.
            objCommData = new Communication();
            objCommData = ComDO;

            // These fields keep the constructor arguments for the rest of the form: strAddEdit
            // becomes strMode, strOpenFor becomes strType, and the two ids and the staff id are
            // stored as they are.
            strMode = strAddEdit;
            strType = strOpenFor;
            intTypeID = intOpenForID;
            intUniqueID = intCommID;
            StaffId = intStaffId;

            objSMS = new DalvoTro.QuaneLio();
            objClickatell = new System.Net.WebClient();
            // The user-agent header is set once here, so every request this WebClient sends
            // carries it.
            objClickatell.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            // Credentials are copied into objSMS only for the "Provider-1" setting; for any other
            // provider objSMS keeps its default values.
            if (RelateSettings.SMSProvider == "Provider-1")
            {
                objSMS.AccessKey = RelateSettings.SMSSubscriberID;
                objSMS.SecretKey = RelateSettings.SMSSubscriberPwd;

                if (RelateSettings.SMSUseProxy == "Yes")
                {
                    objSMS.ProxyAddress = RelateSettings.SMSProxyAddress;
                    // Proxy login details are copied only when a proxy user name is set; an empty
                    // name means the proxy is used without credentials.
                    if (RelateSettings.SMSProxyUserName.Length > 0)
                    {
                        objSMS.ProxyUsername = RelateSettings.SMSProxyUserName;
                        objSMS.ProxyPassword = RelateSettings.SMSProxyPassword;
                    }
                }
            }

            // In "Add" mode the title is "Send SMS", and any body text already in the
            // Communication prefills the message. Any other mode builds the title from the mode
            // text, so "Edit" gives "Edit SMS".
            if (strMode == "Add")
            {
                this.Text = "Send SMS";
                if (objCommData.BodyText.Length > 0) red_Message.Text = objCommData.BodyText;
            }
            else this.Text = strMode + " SMS";

            // The campaign, stage, weighting and interests panel is 67 pixels tall when the "SMS"
            // detail setting is "Yes". Otherwise it is shrunk to zero height, and its editors are
            // taken out of the tab order so keyboard focus cannot land on hidden fields.
            if (RelateFunctions.GetShowDetailFromRegistry("SMS") == "Yes") pnl_Hide.Height = 67;
            else
            {
                pnl_Hide.Height = 0;
                cmb_Campaign.TabStop = false;
                txt_CampaignValue.TabStop = false;
                cmb_Stage.TabStop = false;
                cmb_Weighting.TabStop = false;
                cbx_Interests.TabStop = false;
            }

            // Global count of SMS dialog instances, raised once for each form built through this
            // constructor.
            RelateVariables.gCommSMSDialogOccurance += 1;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #region Flenderisation
        /// <summary>
        /// Locks controls against editing. With boolSelfOnly true, only ParentControl itself is
        /// changed. With it false, every child of ParentControl is changed, and the method calls
        /// itself on each child to reach the whole tree. Controls are matched by the exact name of
        /// their runtime type, so a subclass with a different type name is left editable.
        /// </summary>
        private void MakeReadOnly(System.Windows.Forms.Control ParentControl, bool boolSelfOnly)
        {
            int intC, intCCount = ParentControl.Controls.Count;
            string strName;
            string strRootType;
            string strMyName;

            /// boolSelfOnly basically tells MakeReadOnly if one is calling it from a toolbar
            /// button call or directly from a format draw.

            if (boolSelfOnly)
            {
                // Only a control that has a name and is still enabled is changed; an unnamed or
                // already disabled control is left as it is.
                strMyName = ParentControl.Name;

                if (strMyName != "" && ParentControl.Enabled == true)
                {
                    strRootType = ParentControl.GetType().Name;

                    if (strRootType == "RelateTextEdit")
                    {
                        RelateTextEdit txt = ParentControl as RelateTextEdit;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "RelateFloatEdit")
                    {
                        RelateFloatEdit txt = ParentControl as RelateFloatEdit;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "RelateIntegerEdit")
                    {
                        RelateIntegerEdit txt = ParentControl as RelateIntegerEdit;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "RelateDateEdit")
                    {
                        RelateDateEdit txt = ParentControl as RelateDateEdit;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "RelateSpinEdit")
                    {
                        RelateSpinEdit txt = ParentControl as RelateSpinEdit;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "AddressCollection")
                    {
                        AddressCollection txt = ParentControl as AddressCollection;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    if (strRootType == "CommunicationCollection")
                    {
                        CommunicationCollection txt = ParentControl as CommunicationCollection;
                        txt.ReadOnly = true;
                        ParentControl = txt;
                    }

                    // Besides becoming read-only, the RichTextBox gets the system control colour
                    // so it looks locked.
                    if (strRootType == "RichTextBox")
                    {
                        System.Windows.Forms.RichTextBox txt = ParentControl as System.Windows.Forms.RichTextBox;
                        txt.ReadOnly = true;
                        txt.BackColor = System.Drawing.SystemColors.Control;
                        ParentControl = txt;
                    }

                    /// CheckedListBox (API: CheckedListBox) is a Windows.Forms item.

                    if (strRootType == "CheckedListBox")
                    {
                        // A CheckedListBox has no ReadOnly property, so selection is switched off
                        // and the back colour changed instead.
                        System.Windows.Forms.CheckedListBox checklist = ParentControl as System.Windows.Forms.CheckedListBox;
                        checklist.SelectionMode = System.Windows.Forms.SelectionMode.None;
                        checklist.BackColor = System.Drawing.SystemColors.Control;
                        ParentControl = checklist;
                    }

                    if (strRootType == "RelateComboBox")
                    {
                        RelateComboBox combo = ParentControl as RelateComboBox;
                        combo.ReadOnly = true;
                        ParentControl = combo;
                    }

                    if (strRootType == "RelateLookUpCombo")
                    {
                        RelateLookUpCombo combo = ParentControl as RelateLookUpCombo;
                        combo.ReadOnly = true;
                        ParentControl = combo;
                    }

                    if (strRootType == "RelateLabel")
                    {
                        RelateLabel label = ParentControl as RelateLabel;
                        label.ReadOnly = true;
                        ParentControl = label;
                    }

                    if (strRootType == "CheckBox")
                    {
                        // CheckBox and RelatePictureBox have no read-only mode here, so they are
                        // disabled.
                        System.Windows.Forms.CheckBox rchk = ParentControl as System.Windows.Forms.CheckBox;
                        rchk.Enabled = false;
                        ParentControl = rchk;
                    }

                    if (strRootType == "RelatePictureBox")
                    {
                        ParentControl.Enabled = false;
                    }
                }
            }
            else
            {
                strRootType = "";
                /// using the recursive nature of MakeReadOnly pickup all controls
                /// on every tab and set them as required.
                for (intC = 0; intC < intCCount; intC++)
                {
                    /// as we're not calling directly from button press, check everything.
                    System.Windows.Forms.Control childC = ParentControl.Controls[intC];
                    
                    /// get the name of the ctrl into vardump
                    strName = childC.Name;

                    /// If the control has a name AND is enabled - hence we need to deal to with
                    /// the control. Thus the most root object needs identification before being cast
                    /// to the correct object type and amended.
                    if (strName != "" && childC.Enabled == true)
                    {
                        // In the recursive branch the same type-name rules apply to each child
                        // that has a name and is enabled; a child that fails that test is skipped
                        // together with all its descendants, because the recursive call sits
                        // inside the test.
                        strRootType = childC.GetType().Name;

                        /// we now need to call MakeReadOnly having cast the **CONTROL** to the correct
                        /// Type.

                        if (strRootType == "RelateTextEdit")
                        {
                            RelateTextEdit txt = childC as RelateTextEdit;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "RelateFloatEdit")
                        {
                            RelateFloatEdit txt = childC as RelateFloatEdit;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "RelateIntegerEdit")
                        {
                            RelateIntegerEdit txt = childC as RelateIntegerEdit;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "RelateDateEdit")
                        {
                            RelateDateEdit txt = childC as RelateDateEdit;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "RelateSpinEdit")
                        {
                            RelateSpinEdit txt = childC as RelateSpinEdit;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "AddressCollection")
                        {
                            AddressCollection txt = childC as AddressCollection;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "CommunicationCollection")
                        {
                            CommunicationCollection txt = childC as CommunicationCollection;
                            txt.ReadOnly = true;
                            childC = txt;
                        }

                        if (strRootType == "RichTextBox")
                        {
                            System.Windows.Forms.RichTextBox txt = childC as System.Windows.Forms.RichTextBox;
                            txt.ReadOnly = true;
                            txt.BackColor = System.Drawing.SystemColors.Control;
                            childC = txt;
                        }

                        /// CheckedListBox (API: CheckedListBox) is a Windows.Forms item.

                        if (strRootType == "CheckedListBox")
                        {
                            System.Windows.Forms.CheckedListBox checklist = childC as System.Windows.Forms.CheckedListBox;
                            checklist.SelectionMode = System.Windows.Forms.SelectionMode.None;
                            checklist.BackColor = System.Drawing.SystemColors.Control;
                            childC = checklist;
                        }

                        if (strRootType == "RelateComboBox")
                        {
                            RelateComboBox combo = childC as RelateComboBox;
                            combo.ReadOnly = true;
                            childC = combo;
                        }

                        if (strRootType == "RelateLookUpCombo")
                        {
                            RelateLookUpCombo combo = childC as RelateLookUpCombo;
                            combo.ReadOnly = true;
                            childC = combo;
                        }

                        if (strRootType == "RelateLabel")
                        {
                            RelateLabel label = childC as RelateLabel;
                            label.ReadOnly = true;
                            childC = label;
                        }

                        if (strRootType == "CheckBox")
                        {
                            System.Windows.Forms.CheckBox rchk = childC as System.Windows.Forms.CheckBox;
                            rchk.Enabled = false;
                            childC = rchk;
                        }

                        if (strRootType == "RelatePictureBox")
                        {
                            childC.Enabled = false;
                        }

                        // The recursion goes one level deeper with boolSelfOnly false, so
                        // containers such as panels, which match no type above, still have their
                        // children processed.
                        MakeReadOnly(childC, false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the client id by splitting the client and code from a combo items text.
        /// </summary>
        /// <param name="strComboValue">Combo items text</param>
        /// <returns>Client id</returns>
        private int GetClientID(string strComboValue)
        {
            // Returns 0 when the trimmed combo text is empty, because no lookup is made; otherwise
            // the result is whatever GetClientIDByCodeAndName returns for the split name and code.
            int intClientID = 0;
            string strName = "", strCode = "";

            // Split the comp (combo) value into code and name - name [code]
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                // LastIndexOf finds the final bracket pair, so a name that itself holds brackets
                // still gives the trailing code. In "Smith Ltd [SM01]", '[' is at 10 and ']' at
                // 15, so the code is Substring(11, 4) = "SM01" and the name is "Smith Ltd".
                int intCodStart = strComboValue.LastIndexOf("[");
                int intCodEnd = strComboValue.LastIndexOf("]");
                // A '[' at index 0 fails the > 0 test, so text that starts with a bracket is used
                // whole as the name and the code stays empty; the same happens when ']' comes
                // before '['.
                if (intCodStart > 0 && intCodEnd > 0)
                {
                    if (intCodEnd > intCodStart)
                    {
                        strCode = strComboValue.Substring((intCodStart + 1), (intCodEnd - intCodStart) - 1);
                        strName = strComboValue.Substring(0, intCodStart);
                        strName = strName.Trim();
                    }
                    else strName = strComboValue;
                }
                else strName = strComboValue;

                intClientID = objCommData.GetClientIDByCodeAndName(strName, strCode);
            }

            return intClientID;
        }

        /// <summary>
        /// Determines whether or not the item is a Client
        /// </summary>
        /// <param name="strComboValue">Combo items text</param>
        /// <returns>true or false</returns>
        private bool IsClient(string strComboValue)
        {
            // Parses the combo text the same way as GetClientID and runs the same lookup, but
            // returns true only when a client id above 0 was found and the text carried a
            // non-empty "[code]" part.
            int intClientID = 0;
            string strName = "", strCode = "";

            // Split the comp (combo) value into code and name - name [code]
            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int intCodStart = strComboValue.LastIndexOf("[");
                int intCodEnd = strComboValue.LastIndexOf("]");
                if (intCodStart > 0 && intCodEnd > 0)
                {
                    if (intCodEnd > intCodStart)
                    {
                        // This length, intCodEnd - (intCodStart + 1), equals the one used in
                        // GetClientID, so both methods pull out the same code.
                        strCode = strComboValue.Substring((intCodStart + 1), (intCodEnd - (intCodStart + 1)));
                        strName = strComboValue.Substring(0, intCodStart);
                        strName = strName.Trim();
                    }
                    else strName = strComboValue;
                }
                else strName = strComboValue;

                intClientID = objCommData.GetClientIDByCodeAndName(strName, strCode);
            }

            // A plain name with no bracketed code returns false, even when the lookup finds a
            // client for that name.
            if ((intClientID > 0 && strCode.Length > 0)) return true;
            else return false;
        }

        /// <summary>
        /// Controls the initial visibility of controls.
        /// </summary>
        private void ControlVisible()
        {
            // Client
            lbl_Client.Visible = false;
            // Hides every record-specific picker (client, job, supplier, contact,
            // contact/prospect) and clears its text, leaving the form with none of them shown and
            // no stale selection left over.
            cmb_Client.Visible = false;
            btn_ClientInfo.Visible = false;
            cmb_Client.Text = "";
            // Job
            lbl_Job.Visible = false;
            cmb_Job.Visible = false;
            cmb_Job.Text = "";
            // Supplier
            lbl_Supplier.Visible = false;
            cmb_Supplier.Visible = false;
            cmb_Supplier.Text = "";
            // Contact
            lbl_Contact.Visible = false;
            cmb_Contact.Visible = false;
            cmb_Contact.Text = "";
            // Contact/Prospect
            lbl_Contacts.Visible = false;
            cmb_ContactProspect.Visible = false;
            cmb_ContactProspect.Text = "";
        }

        /// <summary>
        /// Populates the contact combo box with the contacts of the selected client,
        /// contact/prospect, supplier or job.
        /// </summary>
        private void PopulateContactComboNew()
        {
            // Rebuilds the contact list from the record the message is indexed on, plus the job's
            // contacts for Architects registrations. The text already typed in the contact combo
            // and the boolChanged flag are put back at the end.
            bool boolSaveChanges = boolChanged;
            string strContactSave, strSQLQuery = "";

            strContactSave = cmb_Contact.Text;
            cmb_Contact.Items.Clear();

            if (strIndexOn == "Client")
            {
                if (cmb_Client.Text.Trim().Length > 0)
                {
                    // The client id is read again from the combo text only when the combo is
                    // editable; a read-only combo keeps the ClientID already held in objCommData.
                    if (cmb_Client.ReadOnly == false) objCommData.ClientID = GetClientID(cmb_Client.Text);
                    strSQLQuery = "SELECT N.Name FROM Contact C INNER Join Name N On C.NameID = N.ID Where C.Type = 'Client' And C.RefID = " + objCommData.ClientID.ToString();
                }
            }

            // For a contact or prospect the query is always built, even for empty combo text.
            // GetClientID then returns 0, so the query matches contacts with RefID 0.
            if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                if (cmb_ContactProspect.ReadOnly == false) objCommData.ClientID = GetClientID(cmb_ContactProspect.Text);
                strSQLQuery = "SELECT N.Name FROM Contact C INNER Join Name N On C.NameID = N.ID Where C.Type = 'Client' And C.RefID = " + objCommData.ClientID.ToString();
            }

            if (strIndexOn == "Supplier")
            {
                if (cmb_Supplier.Text.Trim().Length > 0)
                {
                    if (cmb_Supplier.ReadOnly == false) objCommData.SupplierID = GetSupplierID(cmb_Supplier.Text.Trim());
                    // The client and supplier branches never both run, because strIndexOn has only
                    // one value, so " Union " here only joins an earlier query when one exists.
                    if (strSQLQuery.Length > 0) strSQLQuery += " Union ";
                    strSQLQuery = strSQLQuery + "SELECT N.Name FROM Contact C INNER Join Name N On C.NameID=N.ID Where C.Type = 'Supplier' And C.RefID = " + objCommData.SupplierID.ToString();
                }
            }

            // Job contacts are added only for the "Architects" registration type and only when a
            // job is entered; a UNION joins them to any client or supplier list, which also
            // removes duplicate names.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                if (cmb_Job.Text.Trim().Length > 0)
                {
                    string strTemp = "";
                    int intTemp = 0, intJobID = 0;

                    // The job code is taken from the code-and-description combo text and turned
                    // into a Job id; objCommData.JobID is overwritten only when the job combo is
                    // editable, but the query always uses objCommData.JobID.
                    strTemp = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                    intTemp = RelateFunctions.GetID("Job", "Code", strTemp);

                    if (cmb_Job.ReadOnly == false) objCommData.JobID = intTemp;
                    if (strSQLQuery.Length > 0) strSQLQuery += " Union ";
                    strSQLQuery = strSQLQuery + "SELECT N.Name FROM Contact C INNER Join Name N On C.NameID=N.ID Where C.Type = 'Job' And C.RefID = " + objCommData.JobID.ToString();
                }
            }

            // The ORDER BY is added once at the end so it sorts the whole UNION, not only its last
            // SELECT.
            strSQLQuery = strSQLQuery + " order by name";
            RelateFunctions.PopulateCombo(cmb_Contact, strSQLQuery);
            cmb_Contact.Text = strContactSave;
            // Putting back the saved flag means that refilling the list, and setting its text
            // again, never marks the communication as edited.
            boolChanged = boolSaveChanges;
        }

        #region Client Info Procedure
        /// <summary>
        /// Gets teh client name and apends the client code to the string for dispaly in
        /// the client combo.
        /// </summary>
        /// <param name="intClientID">Client id</param>
        /// <returns>Display string</returns>
        ///
        private string GetClientNameCode(int intClientID)
        {
            // Builds the client combo text for one client id: "Name [Code]" when the client has a
            // code, or just the name otherwise. For example, name "Smith Ltd" with code "SM01"
            // gives "Smith Ltd [SM01]", the same form that GetClientID splits back apart.
            string strData = "";
            string strName = "";

            try
            {
                // Each call opens its own connection from the global connection string and closes
                // it after the single read.
                SqlConnection dbConn = new SqlConnection(RelateVariables.ConnectionString);

                if (dbConn.State == ConnectionState.Open) dbConn.Close();
                dbConn.Open();

                // A LEFT JOIN keeps the client row even when it has no linked Name record; the
                // name then reads as an empty string.
                SqlCommand cmd = new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = " + intClientID.ToString().Trim(), dbConn);
                SqlDataReader cdr = cmd.ExecuteReader();
                if (cdr.Read())
                {
                    strName = cdr["ClientName"].ToString().Trim();
                    // Only the first row is read. If the id matches no client, strData stays
                    // empty.
                    if (cdr["ClientCode"].ToString().Trim().Length > 0)
                    {
                        strData = strName + " [" + cdr["ClientCode"].ToString().Trim() + "]";
                    }
                    else
                    {
                        strData = strName.Trim();
                    }
                }
                cdr.Close();
                cmd.Dispose();
                dbConn.Close();
            }
            catch (Exception)
            {
            }

            // Any database or conversion error is caught and ignored, so callers get an empty
            // string instead of an exception.
            return strData.Trim();
        }
        #endregion

        /// <summary>
        /// Resizes the form by adjusting controls sizes from changes in the panel.
        /// </summary>
        private void ResizeForm()
        {
            // Layout is suspended while many controls move, and resumed at the end so the form is
            // laid out once rather than after every change.
            this.SuspendLayout();


            // 765 is the panel width the fixed offsets below are based on. The right-hand column
            // moves by the full difference and the middle column by half of it. For example, a
            // panel width of 865 gives newWidth 100: the call-type and status combos move to 692,
            // and cmb_Staff becomes 170 + 50 = 220 wide.
            int newWidth = this.pnl_Dialog.Width - 765;
            this.hd_1.Width = this.Width;
            this.hd_2.Width = this.pnl_Dialog.Width;
            this.hd_5.Width = this.pnl_Dialog.Width;

            this.lbl_Priority.Left = 265 + newWidth;
            this.lbl_Mobile.Left = 265 + newWidth;
            this.lbl_To.Left = 265 + newWidth;
            this.lbl_CallType.Left = 509 + newWidth;
            this.lbl_CommStatus.Left = 509 + newWidth;
            this.lbl_TimeComplete.Left = 509 + newWidth;
            this.cmb_CallType.Left = 592 + newWidth;
            this.cmb_CommStatus.Left = 592 + newWidth;
            this.cmb_EndDate.Left = 592 + newWidth;
            this.cmb_EndTime.Left = 680 + newWidth;

            // Math.Floor on the half rounds down, so a negative newWidth shrinks further. For
            // example, -65 gives -33, making cmb_Staff 137 wide.
            this.cmb_Staff.Width = 170 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.txt_CallbackNo.Width = 170 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.cmb_AssnToStaff.Width = 170 + Convert.ToInt32(Math.Floor(newWidth / 2.0));

            // These half-offset positions are assigned after the full-offset ones above, so
            // lbl_To, lbl_Mobile and lbl_Priority end up in line with their text boxes at the half
            // offset.
            this.lbl_To.Left = 265 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.txt_To.Left = 330 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.txt_To.Width = 150 + Convert.ToInt32(Math.Floor(newWidth / 2.0));

            this.lbl_Mobile.Left = 265 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.txt_CallNo.Left = 330 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.txt_CallNo.Width = 150 + Convert.ToInt32(Math.Floor(newWidth / 2.0));

            this.lbl_Priority.Left = 265 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.cmb_Priority.Left = 330 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            this.cmb_Priority.Width = 150 + Convert.ToInt32(Math.Floor(newWidth / 2.0));

            // Only the pickers shown for the current strIndexOn are widened; hidden ones keep
            // their width.
            if (strIndexOn == "Client")
            {
                this.btn_ClientInfo.Left = 370 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_Client.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            }
            else if (strIndexOn == "Supplier")
            {
                this.cmb_Supplier.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            }
            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                this.btn_ClientInfo.Left = 370 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_ContactProspect.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                this.cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
                // The job combo is widened for a prospect only when the PostProspectWIP setting is
                // "Yes".
                if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes") this.cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor(newWidth / 2.0));
            }

            this.rdg_Indexon.Left = 592 + newWidth;
            this.lbl_Stage.Left = 265 + newWidth;
            this.lbl_Weighting.Left = 265 + newWidth;
            this.cmb_Stage.Left = 330 + newWidth;
            this.cmb_Weighting.Left = 330 + newWidth;
            this.lbl_Interests.Left = 515 + newWidth;
            this.cbx_Interests.Left = 592 + newWidth;
            this.cmb_Campaign.Width = 170 + newWidth;

            // The campaign value box never goes below 50 pixels wide, even when newWidth is under
            // -50.
            this.txt_CampaignValue.Width = Math.Max(50, 100 + newWidth);

            // Select(0, 0) puts each combo's caret at the start with nothing selected, so resizing
            // leaves no combo text highlighted.
            this.cmb_Staff.Select(0, 0);
            this.cmb_AssnToStaff.Select(0, 0);
            this.cmb_Priority.Select(0, 0);
            this.cmb_CallType.Select(0, 0);
            this.cmb_CommStatus.Select(0, 0);
            this.cmb_Client.Select(0, 0);
            this.cmb_Job.Select(0, 0);
            this.cmb_Supplier.Select(0, 0);
            this.cmb_Contact.Select(0, 0);
            this.cmb_Campaign.Select(0, 0);
            this.cmb_Stage.Select(0, 0);
            this.cmb_Weighting.Select(0, 0);

            this.ResumeLayout();
        }
    }
}
