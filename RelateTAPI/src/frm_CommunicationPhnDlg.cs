/*
 * Declares the private state of a partial Windows Forms dialog class: a DevExpress BarManager with
 * dock controls and toolbar buttons, many custom and DevExpress editors grouped in panels, a tree
 * view, an in-form message panel, two HTML editors and a stopwatch timer. Alongside the controls
 * it keeps plain working state, namely mode and type strings, integer identifiers, change flags, a
 * DialogResult and an elapsed TimeSpan, that every declaration of this partial class shares. No
 * field except the constant has an initializer, so each one starts at its type's default value
 * until it is assigned.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using VelroZo;

namespace RelateTAPI
{
	public partial class frm_CommunicationPhnDlg : System.Windows.Forms.Form
	{
        /// <summary>
        /// The BarManager and the four BarDockControls act as one toolbar system, and the dock
        /// controls are the form-edge areas a Bar can dock into.
        /// </summary>
        private DevExpress.XtraBars.BarManager bMgrCommunication;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        /// <summary>
        /// These toolbar buttons, like the three further down, are BarButtonItem objects rather
        /// than WinForms Buttons, so their clicks arrive through ItemClick events, not Click.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem tbn_SaveClose;
        private DevExpress.XtraBars.BarButtonItem tbn_SaveNew;
        /// <summary>
        /// A PersistentRepository holds repository items such as the check-edit item below, so
        /// several editors can share one editor definition.
        /// </summary>
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Reference field with no initializer, so it is null until assigned.
        /// </summary>
        private Communication objCommData;
        /// <summary>
        /// Unless assigned it holds default(DateTime), the smallest DateTime value, so comparing a
        /// date with this field tests for that minimum.
        /// </summary>
        private System.DateTime dtNull;
        /// <summary>
        /// Starts as DialogResult.None, the enum's zero value. It is a plain field separate from
        /// the Form's own DialogResult property, so setting it does not close the form.
        /// </summary>
        private System.Windows.Forms.DialogResult DlgResult;
        /// <summary>
        /// Both strings start as null, not empty, so comparisons on them must allow for null before
        /// assignment.
        /// </summary>
        private string strMode;
        private string strType;
        /// <summary>
        /// These integer identifiers, like intCID, start at 0 until assigned.
        /// </summary>
        private int intTypeID;
        private int intUniqueID;
        /// <summary>
        /// boolChanged and boolFolderChanged are separate flags that both start false, so each
        /// records its own kind of change.
        /// </summary>
        private bool boolChanged;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem tbn_AddlInfo;
        private DevExpress.XtraBars.BarButtonItem tbn_Previous;
        private DevExpress.XtraBars.BarButtonItem tbn_Next;
        private bool boolFolderChanged;
        private string strCmbText;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// A WinForms Timer raises Tick on the thread that owns the form, so a Tick handler can
        /// update this form's controls without Invoke. It stays idle until Start is called or
        /// Enabled is set.
        /// </summary>
        private System.Windows.Forms.Timer timer_StopWatch;
        /// <summary>
        /// TimeSpan is a value type that starts at TimeSpan.Zero, and adding to it past
        /// TimeSpan.MaxValue throws OverflowException.
        /// </summary>
        private System.TimeSpan ElapsedSpan;
        private System.Windows.Forms.OpenFileDialog opendlg_Attachment;
        /// <summary>
        /// The verbatim string keeps each backslash literal, and the trailing backslash lets a name
        /// be appended directly. As a const it is implicitly static, and with no modifier it is
        /// private.
        /// </summary>
        const string REG_PATH = @"Software\Relate Software\RelateTAPI\";
        /// <summary>
        /// No access modifier, so it is private like the other fields, and it is null until
        /// assigned.
        /// </summary>
        TAPISettings objSettings;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private int intCID;
        private DevExpress.Utils.ImageCollection ils_phone;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraEditors.SimpleButton btn_ShowHide;
        private System.Windows.Forms.Panel pnl_Dialog;
        private System.Windows.Forms.Panel pnl_Editor;
        private Relate.Controls.RelateLabel lbl_TakenBy;
        private Relate.Controls.RelateLookUpCombo cmb_TakenBy;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Label label1;
        private Relate.Controls.RelateFloatEdit txtUnits;
        private System.Windows.Forms.Panel pnl_Clock;
        private System.Windows.Forms.Panel pnl_Digit;
        private System.Windows.Forms.Label lbl_Time;
        private Relate.Controls.RelateButton btn_Clock;
        private System.Windows.Forms.Panel pnl_Subject;
        private Relate.Collection.RelateGroupHeader hd_3;
        private Relate.Controls.RelateTextEdit txt_Subject;
        private System.Windows.Forms.Label lbl_Subject;
        private System.Windows.Forms.Panel pnl_Hide;
        private Relate.Controls.RelateFloatEdit txt_CampaignValue;
        private System.Windows.Forms.Label lbl_CampaignValue;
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
        private System.Windows.Forms.Label lbl_SendHistory;
        private System.Windows.Forms.CheckBox chk_SendHistory;
        private Relate.Controls.RelateLookUpCombo cmb_AssnToStaff;
        private Relate.Controls.RelateLabel lbl_AssnToStaff;
        /// <summary>
        /// dhtml_Print and dhtml_Body are two separate MstHtmlEditor instances, each holding its
        /// own content.
        /// </summary>
        private MstHtmlEditor.MstHtmlEditor dhtml_Print;
        private Relate.Controls.RelateComboBox cmb_Direction;
        private System.Windows.Forms.Label lbl_Direction;
        private Relate.Controls.RelateButton btn_ClientInfo;
        private Relate.Collection.RelateGroupHeader hd_5;
        private Relate.Controls.RelateComboBox cmb_CommStatus;
        private Relate.Controls.RelateLookUpCombo cmb_Supplier;
        private Relate.Controls.RelateLabel lbl_Supplier;
        private Relate.Controls.RelateLookUpCombo cmb_Client;
        private Relate.Controls.RelateLabel lbl_Client;
        private Relate.Controls.RelateComboBox cmb_Contact;
        private Relate.Controls.RelateLabel lbl_Contact;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLookUpCombo cmb_Job;
        private Relate.Controls.RelateCheckEdit chk_Complete;
        /// <summary>
        /// Declared as a text edit, not a combo box, so members specific to combo boxes are not
        /// available on it.
        /// </summary>
        private Relate.Controls.RelateTextEdit cmb_FromTo;
        private Relate.Controls.RelateComboBox cmb_CallType;
        private Relate.Controls.RelateLabel lbl_Staff;
        private Relate.Controls.RelateLabel lbl_FromTo;
        private Relate.Controls.RelateComboBox cmb_Priority;
        private Relate.Controls.RelateLookUpCombo cmb_Staff;
        private System.Windows.Forms.Label lbl_Priority;
        private System.Windows.Forms.Label lbl_TimeComplete;
        private Relate.Controls.RelateComboBox cmb_EndTime;
        private Relate.Controls.RelateDateEdit cmb_EndDate;
        private Relate.Controls.RelateDateEdit cmb_StartDate;
        private Relate.Controls.RelateComboBox cmb_StartTime;
        private System.Windows.Forms.Label lbl_TimeIn;
        private System.Windows.Forms.Panel pnl_Folder;
        private System.Windows.Forms.Panel pnl_FolderFooter;
        private System.Windows.Forms.Label lbl_FolderFooter;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel pnl_ShowFolders;
        private Relate.Controls.RelateCheckEdit chk_ShowAllFolders;
        private Relate.Collection.RelateGroupHeader hd_1;
        private System.Windows.Forms.Panel pnl_TreeView;
        private System.Windows.Forms.TreeView tvw_Generic;
        private System.Windows.Forms.Label lbl_Interests;
        private System.Windows.Forms.Label lbl_CallType;
        private System.Windows.Forms.Label lbl_CommStatus;
        /// <summary>
        /// The message panel with its Yes, No, Cancel and Close buttons is a PanelControl inside
        /// the form, not a separate window.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl pnl_MessageMain;
        private DevExpress.XtraEditors.SimpleButton btn_MessageClose;
        private DevExpress.XtraEditors.PanelControl pnl_MessageBody;
        private System.Windows.Forms.PictureBox pbx_Message;
        private DevExpress.XtraEditors.LabelControl lbl_Message;
        private DevExpress.XtraEditors.PanelControl pnl_MessageBottom;
        private DevExpress.XtraEditors.SimpleButton btn_MessageCancel;
        private DevExpress.XtraEditors.SimpleButton btn_MessageNo;
        private DevExpress.XtraEditors.SimpleButton btn_MessageYes;
        /// <summary>
        /// chk_ExpandAllFolders and chk_ShowAllFolders are distinct check edits, each with its own
        /// checked state.
        /// </summary>
        private Relate.Controls.RelateCheckEdit chk_ExpandAllFolders;
        private MstHtmlEditor.MstHtmlEditor dhtml_Body;

    }
}
