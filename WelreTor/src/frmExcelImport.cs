/*
 * Declares the state of a Windows Forms import dialog, which has its controls, strings for log
 * file paths, connection details and column lists, plus a few counters and flags. The constructor
 * builds the controls, and Dispose releases the designer container before the base form cleans up.
 * InitializeComponent must run before any control field is touched, because every control field
 * here is declared without an initializer and stays null until then.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using VelroZo;
using NorbeLor;
using ExcelDataReader;
using System.IO.Compression;

namespace WelreTor
{
    public partial class frmExcelImport : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// The control fields hold no instances until InitializeComponent assigns them.
        /// </summary>
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Ok;
        /// <summary>
        /// This is the only public string field, so code outside the form can read or set it, and
        /// it starts empty rather than null.
        /// </summary>
        public string strOtherErrorFields = "";
        string strNewLogFile = "";
        string strDuplicateLogFile = "";
        string strColumn = "";
        string sConnection;
        /// <summary>
        /// As a field with no initializer, j starts at 0.
        /// </summary>
        int j;
        string strOption = "";
        string strDb = "";
        string strValidColumn = "";
        private System.Windows.Forms.TextBox TxtPath;
        private System.Windows.Forms.OpenFileDialog opFileDg;
        private System.Windows.Forms.ProgressBar prgBar;
        private System.Windows.Forms.LinkLabel lblExcelFileName;
        private System.Windows.Forms.TextBox txt_DB;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Inside this class, the simple name File refers to this FileInfo field rather than the
        /// static System.IO.File class, because member lookup wins over the using directive.
        /// </summary>
        private System.IO.FileInfo File;
        private System.Windows.Forms.Label lbl_Header;

        private System.Windows.Forms.TextBox txt_Password;
        private System.Windows.Forms.TextBox txt_Username;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.Label lbl_Username;
        private System.Windows.Forms.Label lbl_Authentication;
        private System.Windows.Forms.ComboBox cmb_Authentication;
        private System.Windows.Forms.GroupBox Gbox_CriticalField;
        private System.Windows.Forms.CheckBox chk_BusinessAddress;
        private System.Windows.Forms.CheckBox chk_EntityType;
        private System.Windows.Forms.CheckBox chk_ClientType;
        private System.Windows.Forms.CheckBox chk_ClientName;
        private System.Windows.Forms.GroupBox gbx_Options;
        private System.Windows.Forms.RadioButton rbtn_supplier;
        private System.Windows.Forms.RadioButton rbtn_staff;
        private System.Windows.Forms.RadioButton rbtn_Invoice;
        private System.Windows.Forms.RadioButton rbtn_Job;
        private System.Windows.Forms.RadioButton rbtn_Client;
        private System.Windows.Forms.GroupBox gboxDownloadupload;
        private System.Windows.Forms.Label lbl_guideheadline1;
        private System.Windows.Forms.GroupBox gbox_serverdetail;
        private System.Windows.Forms.Label lblServerText;
        private System.Windows.Forms.LinkLabel lnkbtn_UpdateField;
        private System.Windows.Forms.Label lbl_UpdateText;
        private System.Windows.Forms.GroupBox gbox_download;
        private System.Windows.Forms.LinkLabel lnkbtnTemplate;
        private System.Windows.Forms.Label lbl_download;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lbl_Progress;
        private System.Windows.Forms.RadioButton rbtn_ClientWithoutjob;
        /// <summary>
        /// Not used by the import, which reads the workbook through ExcelDataReader and writes over
        /// SqlClient; it stays unset because Mono's OleDbConnection cannot be constructed.
        /// </summary>
        OleDbConnection oleDbConnection1;
        /// <summary>
        /// These log buffers start as empty strings, so a check against "" is false only after
        /// something has been stored.
        /// </summary>
        string strLogData = "";
        string strOthernotinformationLogData = "";
        private System.Windows.Forms.CheckBox chk_AccountStatus;
        private System.Windows.Forms.ComboBox cmb_Protocol;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_Server;
        string strOtherLogfile = "";
        string strOtherLogfile1 = "";
        /// <summary>
        /// These numeric and boolean fields start at 0 and false until assigned.
        /// </summary>
        int intDefaultCostCentreID = 0;
        int intJournalNo = 0;
        bool boolBalance = false;
        int LogonStaffid = 0;
#endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
       

        /// <summary>
        /// The form is only usable after InitializeComponent has created and placed its controls.
        /// </summary>
        public frmExcelImport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The disposing flag is true when Dispose is called directly and false from a
            // finalizer, where managed objects must not be touched.
            if( disposing )
            {
                // The check avoids a NullReferenceException when no designer container was ever
                // created.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // This runs whatever the flag is, so the base form always releases its window handle,
            // and on a direct Dispose it also disposes its child controls.
            base.Dispose( disposing );
        }

    }
}
