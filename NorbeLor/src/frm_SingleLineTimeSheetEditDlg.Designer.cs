using System;

namespace NorbeLor
{
    public partial class frm_SingleLineTimeSheetEditDlg : frm_Master
    {
        private System.Windows.Forms.Label lbl_Staff;
        private System.Windows.Forms.Label lbl_StaffName;
        private System.Windows.Forms.Label lbl_DatePosted;
        private System.Windows.Forms.Label lbl_Date;
        private System.Windows.Forms.Label lbl_Accountable;
        private System.Windows.Forms.Label lbl_AccUnits;
        private System.Windows.Forms.Label lbl_Batch;
        private System.Windows.Forms.Label lbl_RefNo;
        private System.Windows.Forms.Label lbl_Ref;
        private System.Windows.Forms.Label lbl_BatchName;
        private System.Windows.Forms.Label lbl_BatchTot;
        private System.Windows.Forms.Label lbl_BatchTotal;
        private Relate.Collection.RelateGroupHeader relateGroupHeader2;
        private Relate.Controls.RelateButton btn_OK;
        private Relate.Controls.RelateButton btn_Cancel;
        public Relate.Controls.RelateMemoEdit red_Narration;
        private System.Windows.Forms.Timer timer_StopWatch;
        private Relate.Controls.RelateLabel lbl_Narration;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private string strClientCode;
        private string strJobCode;
        private string strCostCode;
        private string strWIPCode;
        private string strActivityCode;
        private string strOldJobCode;
        private int intTimeSheetID;
        private bool boolControlChanged;
        private double dblNetAmount;
        private double dblOrigGrossAmt;
        private DateTime dtBatchStart;
        private DateTime dtBatchEnd;
        private double dblOldAmount;
        private double dblStartUnits;
        private double dblCheckTotal;
        private double dblAllocAmount;
        private int intStaffID;
        private int intTickCount;
        private DateTime TimerStartTime;
        private bool boolChangeUnit;
        private TimeSpan ElapsedSpan;
        private System.Windows.Forms.Label lbl_Batchlbl;
        private System.Windows.Forms.Label lbl_BatchDate;
        private System.Windows.Forms.GroupBox grp_Units;
        public Relate.Controls.RelateFloatEdit txt_UnitsSun;
        public Relate.Controls.RelateFloatEdit txt_UnitsSat;
        public Relate.Controls.RelateFloatEdit txt_UnitsFri;
        public Relate.Controls.RelateFloatEdit txt_UnitsThu;
        public Relate.Controls.RelateFloatEdit txt_UnitsWed;
        public Relate.Controls.RelateFloatEdit txt_UnitsTue;
        private System.Windows.Forms.Label lbl_Sat;
        private System.Windows.Forms.Label lbl_Sun;
        private System.Windows.Forms.Label lbl_Fri;
        private System.Windows.Forms.Label lbl_Wed;
        private System.Windows.Forms.Label lbl_Thu;
        private System.Windows.Forms.Label lbl_Tue;
        private System.Windows.Forms.Label lbl_Mon;
        public Relate.Controls.RelateFloatEdit txt_UnitsMon;
        private System.Windows.Forms.GroupBox grp_Rate;
        private Relate.Controls.RelateLabel lbl_Rate;
        private System.Windows.Forms.Label lbl_Pass;
        private System.Windows.Forms.Label lbl_Amount;
        private System.Windows.Forms.Label lbl_RateAmt;
        public Relate.Controls.RelateComboBox cmb_Rate;
        public Relate.Controls.RelateCheckEdit chk_Passed;
        public Relate.Controls.RelateFloatEdit txt_Amount;
        public Relate.Controls.RelateFloatEdit txt_RateAmount;
        private System.Windows.Forms.GroupBox grp_Client;
        private Relate.Controls.RelateLabel lbl_Cost;
        private Relate.Controls.RelateLabel lbl_Activity;
        private Relate.Controls.RelateLabel lbl_WIP;
        private Relate.Controls.RelateLabel lbl_Job;
        private Relate.Controls.RelateLabel lbl_Client;
        public Relate.Controls.RelateLookUpCombo cmb_Cost;
        public Relate.Controls.RelateLookUpCombo cmb_Activity;
        public Relate.Controls.RelateLookUpCombo cmb_WIP;
        public Relate.Controls.RelateLookUpCombo cmb_Job;
        public Relate.Controls.RelateLookUpCombo cmb_Client;
        private string sStartFinishTime;

        public double NetAmount
        {
            get { return dblNetAmount; }
            set { dblNetAmount = value; }
        }

        private bool boolApplyRates = false;
        private string strSQLComm = "";
        private System.Drawing.Image[] image = new System.Drawing.Bitmap[10];
        private VelroZo.TimeSheetData objTime = new VelroZo.TimeSheetData();
        public bool ReadOnly = false;

        public frm_SingleLineTimeSheetEditDlg(int intID, DateTime dtTranDate, string strClientCode, string strJobCode, string strCostCode, string strWIPCode, string strActivityCode, double dblUnitsMon, double dblUnitsTue, double dblUnitsWed, double dblUnitsThu, double dblUnitsFri, double dblUnitsSat, double dblUnitsSun, int intRate, double dblRateAmount, double dblAmount, double dblNet, bool boolPassed, string strNarration, string strBatchType, DateTime dtStart, DateTime dtEnd, double dblBatchTot, double dblCheckTot, bool mreadonly, string StartFinishTime)
        {
            InitializeComponent();
            intTimeSheetID = intID;
            objTime.Connection = RelateVariables.Conn;
            objTime.LogonUser = RelateVariables.LogonUser.StaffID;
            this.strClientCode = strClientCode;
            this.strJobCode = strJobCode;
            strOldJobCode = strJobCode;
            this.strCostCode = strCostCode;
            this.strWIPCode = strWIPCode;
            this.strActivityCode = strActivityCode;

            for (DateTime dtDay = dtStart; dtDay <= dtEnd; dtDay = dtDay.AddDays(1d))
            {
                string strDate = dtDay.Day.ToString() + " " + dtDay.ToString("MMM") + " " + dtDay.Year.ToString();
                switch (dtDay.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        lbl_Mon.Text = "Mon, " + strDate;
                        break;
                    case DayOfWeek.Tuesday:
                        lbl_Tue.Text = "Tue, " + strDate;
                        break;
                    case DayOfWeek.Wednesday:
                        lbl_Wed.Text = "Wed, " + strDate;
                        break;
                    case DayOfWeek.Thursday:
                        lbl_Thu.Text = "Thu, " + strDate;
                        break;
                    case DayOfWeek.Friday:
                        lbl_Fri.Text = "Fri, " + strDate;
                        break;
                    case DayOfWeek.Saturday:
                        lbl_Sat.Text = "Sat, " + strDate;
                        break;
                    case DayOfWeek.Sunday:
                        lbl_Sun.Text = "Sun, " + strDate;
                        break;
                }
            }

            cmb_Rate.Text = intRate.ToString();
            txt_RateAmount.dblValue = dblRateAmount;
            txt_Amount.dblValue = dblAmount;
            txt_UnitsMon.dblValue = dblUnitsMon;
            txt_UnitsTue.dblValue = dblUnitsTue;
            txt_UnitsWed.dblValue = dblUnitsWed;
            txt_UnitsThu.dblValue = dblUnitsThu;
            txt_UnitsFri.dblValue = dblUnitsFri;
            txt_UnitsSat.dblValue = dblUnitsSat;
            txt_UnitsSun.dblValue = dblUnitsSun;
            dblOldAmount = dblAmount;
            dblOrigGrossAmt = dblAmount;
            dblNetAmount = dblNet;
            chk_Passed.Checked = boolPassed;
            red_Narration.Text = strNarration;
            lbl_Batch.Text = strBatchType;
            dtBatchStart = dtStart;
            dtBatchEnd = dtEnd;
            lbl_BatchTotal.Text = dblBatchTot.ToString("n");
            dblCheckTotal = dblCheckTot;
            ReadOnly = mreadonly;
            sStartFinishTime = StartFinishTime;

            if (StartFinishTime == "Yes")
            {
                txt_UnitsMon.Top = 178;
                lbl_Rate.Top = 208;
                cmb_Rate.Top = 204;
                lbl_RateAmt.Top = 233;
                txt_RateAmount.Top = 230;
                lbl_Amount.Top = 258;
                txt_Amount.Top = 254;
                lbl_Pass.Top = 284;
                chk_Passed.Top = 280;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_Staff = new System.Windows.Forms.Label();
            this.lbl_StaffName = new System.Windows.Forms.Label();
            this.lbl_DatePosted = new System.Windows.Forms.Label();
            this.lbl_Date = new System.Windows.Forms.Label();
            this.lbl_Accountable = new System.Windows.Forms.Label();
            this.lbl_AccUnits = new System.Windows.Forms.Label();
            this.lbl_Batch = new System.Windows.Forms.Label();
            this.lbl_RefNo = new System.Windows.Forms.Label();
            this.lbl_Ref = new System.Windows.Forms.Label();
            this.lbl_BatchName = new System.Windows.Forms.Label();
            this.lbl_BatchTot = new System.Windows.Forms.Label();
            this.lbl_BatchTotal = new System.Windows.Forms.Label();
            this.lbl_Batchlbl = new System.Windows.Forms.Label();
            this.lbl_BatchDate = new System.Windows.Forms.Label();
            this.lbl_Sat = new System.Windows.Forms.Label();
            this.lbl_Sun = new System.Windows.Forms.Label();
            this.lbl_Fri = new System.Windows.Forms.Label();
            this.lbl_Wed = new System.Windows.Forms.Label();
            this.lbl_Thu = new System.Windows.Forms.Label();
            this.lbl_Tue = new System.Windows.Forms.Label();
            this.lbl_Mon = new System.Windows.Forms.Label();
            this.lbl_Pass = new System.Windows.Forms.Label();
            this.lbl_Amount = new System.Windows.Forms.Label();
            this.lbl_RateAmt = new System.Windows.Forms.Label();
            this.relateGroupHeader2 = new Relate.Collection.RelateGroupHeader();
            this.btn_OK = new Relate.Controls.RelateButton();
            this.btn_Cancel = new Relate.Controls.RelateButton();
            this.red_Narration = new Relate.Controls.RelateMemoEdit();
            this.lbl_Narration = new Relate.Controls.RelateLabel();
            this.lbl_Rate = new Relate.Controls.RelateLabel();
            this.lbl_Cost = new Relate.Controls.RelateLabel();
            this.lbl_Activity = new Relate.Controls.RelateLabel();
            this.lbl_WIP = new Relate.Controls.RelateLabel();
            this.lbl_Job = new Relate.Controls.RelateLabel();
            this.lbl_Client = new Relate.Controls.RelateLabel();
            this.grp_Units = new System.Windows.Forms.GroupBox();
            this.grp_Rate = new System.Windows.Forms.GroupBox();
            this.grp_Client = new System.Windows.Forms.GroupBox();
            this.txt_UnitsMon = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsTue = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsWed = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsThu = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsFri = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsSat = new Relate.Controls.RelateFloatEdit();
            this.txt_UnitsSun = new Relate.Controls.RelateFloatEdit();
            this.txt_Amount = new Relate.Controls.RelateFloatEdit();
            this.txt_RateAmount = new Relate.Controls.RelateFloatEdit();
            this.cmb_Rate = new Relate.Controls.RelateComboBox();
            this.chk_Passed = new Relate.Controls.RelateCheckEdit();
            this.cmb_Client = new Relate.Controls.RelateLookUpCombo();
            this.cmb_Job = new Relate.Controls.RelateLookUpCombo();
            this.cmb_Cost = new Relate.Controls.RelateLookUpCombo();
            this.cmb_WIP = new Relate.Controls.RelateLookUpCombo();
            this.cmb_Activity = new Relate.Controls.RelateLookUpCombo();
            this.timer_StopWatch = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.lbl_Staff.Location = new System.Drawing.Point(8, 8); this.lbl_Staff.Size = new System.Drawing.Size(80, 18); this.lbl_Staff.Name = "lbl_Staff"; this.lbl_Staff.Text = "Staff";
            this.lbl_StaffName.Location = new System.Drawing.Point(90, 8); this.lbl_StaffName.Size = new System.Drawing.Size(80, 18); this.lbl_StaffName.Name = "lbl_StaffName";
            this.lbl_DatePosted.Location = new System.Drawing.Point(90, 28); this.lbl_DatePosted.Size = new System.Drawing.Size(80, 18); this.lbl_DatePosted.Name = "lbl_DatePosted";
            this.lbl_Date.Location = new System.Drawing.Point(8, 28); this.lbl_Date.Size = new System.Drawing.Size(80, 18); this.lbl_Date.Name = "lbl_Date"; this.lbl_Date.Text = "Date Posted";
            this.lbl_Batchlbl.Location = new System.Drawing.Point(8, 48); this.lbl_Batchlbl.Size = new System.Drawing.Size(80, 18); this.lbl_Batchlbl.Name = "lbl_Batchlbl"; this.lbl_Batchlbl.Text = "Batch Date";
            this.lbl_BatchDate.Location = new System.Drawing.Point(90, 48); this.lbl_BatchDate.Size = new System.Drawing.Size(80, 18); this.lbl_BatchDate.Name = "lbl_BatchDate";
            this.lbl_Batch.Location = new System.Drawing.Point(250, 8); this.lbl_Batch.Size = new System.Drawing.Size(80, 18); this.lbl_Batch.Name = "lbl_Batch";
            this.lbl_BatchName.Location = new System.Drawing.Point(330, 8); this.lbl_BatchName.Size = new System.Drawing.Size(80, 18); this.lbl_BatchName.Name = "lbl_BatchName";
            this.lbl_Ref.Location = new System.Drawing.Point(250, 28); this.lbl_Ref.Size = new System.Drawing.Size(80, 18); this.lbl_Ref.Name = "lbl_Ref"; this.lbl_Ref.Text = "Ref No.";
            this.lbl_RefNo.Location = new System.Drawing.Point(330, 28); this.lbl_RefNo.Size = new System.Drawing.Size(80, 18); this.lbl_RefNo.Name = "lbl_RefNo";
            this.lbl_Accountable.Location = new System.Drawing.Point(250, 48); this.lbl_Accountable.Size = new System.Drawing.Size(80, 18); this.lbl_Accountable.Name = "lbl_Accountable"; this.lbl_Accountable.Text = "Acc. Units";
            this.lbl_AccUnits.Location = new System.Drawing.Point(330, 48); this.lbl_AccUnits.Size = new System.Drawing.Size(80, 18); this.lbl_AccUnits.Name = "lbl_AccUnits";
            this.lbl_BatchTot.Location = new System.Drawing.Point(420, 8); this.lbl_BatchTot.Size = new System.Drawing.Size(80, 18); this.lbl_BatchTot.Name = "lbl_BatchTot"; this.lbl_BatchTot.Text = "Batch Total";
            this.lbl_BatchTotal.Location = new System.Drawing.Point(500, 8); this.lbl_BatchTotal.Size = new System.Drawing.Size(80, 18); this.lbl_BatchTotal.Name = "lbl_BatchTotal";
            this.relateGroupHeader2.Location = new System.Drawing.Point(8, 70); this.relateGroupHeader2.Size = new System.Drawing.Size(580, 4); this.relateGroupHeader2.Name = "relateGroupHeader2";
            this.grp_Client.Location = new System.Drawing.Point(8, 80); this.grp_Client.Size = new System.Drawing.Size(330, 150); this.grp_Client.Name = "grp_Client"; this.grp_Client.Text = "";
            this.lbl_Client.Location = new System.Drawing.Point(14, 21); this.lbl_Client.Size = new System.Drawing.Size(94, 18); this.lbl_Client.Name = "lbl_Client"; this.lbl_Client.Text = "Client";
            this.cmb_Client.Location = new System.Drawing.Point(112, 18); this.cmb_Client.Size = new System.Drawing.Size(200, 20); this.cmb_Client.Name = "cmb_Client";
            this.lbl_Job.Location = new System.Drawing.Point(14, 46); this.lbl_Job.Size = new System.Drawing.Size(94, 18); this.lbl_Job.Name = "lbl_Job"; this.lbl_Job.Text = "Job";
            this.cmb_Job.Location = new System.Drawing.Point(112, 43); this.cmb_Job.Size = new System.Drawing.Size(200, 20); this.cmb_Job.Name = "cmb_Job";
            this.lbl_Cost.Location = new System.Drawing.Point(14, 71); this.lbl_Cost.Size = new System.Drawing.Size(94, 18); this.lbl_Cost.Name = "lbl_Cost"; this.lbl_Cost.Text = "Cost Centre";
            this.cmb_Cost.Location = new System.Drawing.Point(112, 68); this.cmb_Cost.Size = new System.Drawing.Size(200, 20); this.cmb_Cost.Name = "cmb_Cost";
            this.lbl_WIP.Location = new System.Drawing.Point(14, 96); this.lbl_WIP.Size = new System.Drawing.Size(94, 18); this.lbl_WIP.Name = "lbl_WIP"; this.lbl_WIP.Text = "WIP Code";
            this.cmb_WIP.Location = new System.Drawing.Point(112, 93); this.cmb_WIP.Size = new System.Drawing.Size(200, 20); this.cmb_WIP.Name = "cmb_WIP";
            this.lbl_Activity.Location = new System.Drawing.Point(14, 121); this.lbl_Activity.Size = new System.Drawing.Size(94, 18); this.lbl_Activity.Name = "lbl_Activity"; this.lbl_Activity.Text = "Activity";
            this.cmb_Activity.Location = new System.Drawing.Point(112, 118); this.cmb_Activity.Size = new System.Drawing.Size(200, 20); this.cmb_Activity.Name = "cmb_Activity";
            this.grp_Client.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl_Client, this.cmb_Client, this.lbl_Job, this.cmb_Job, this.lbl_Cost, this.cmb_Cost, this.lbl_WIP, this.cmb_WIP, this.lbl_Activity, this.cmb_Activity });
            this.grp_Units.Location = new System.Drawing.Point(346, 80); this.grp_Units.Size = new System.Drawing.Size(240, 330); this.grp_Units.Name = "grp_Units"; this.grp_Units.Text = "Units";
            this.lbl_Mon.Location = new System.Drawing.Point(10, 21); this.lbl_Mon.Size = new System.Drawing.Size(120, 18); this.lbl_Mon.Name = "lbl_Mon"; this.lbl_Mon.Text = "Mon";
            this.txt_UnitsMon.Location = new System.Drawing.Point(132, 18); this.txt_UnitsMon.Size = new System.Drawing.Size(90, 20); this.txt_UnitsMon.Name = "txt_UnitsMon";
            this.lbl_Tue.Location = new System.Drawing.Point(10, 46); this.lbl_Tue.Size = new System.Drawing.Size(120, 18); this.lbl_Tue.Name = "lbl_Tue"; this.lbl_Tue.Text = "Tue";
            this.txt_UnitsTue.Location = new System.Drawing.Point(132, 43); this.txt_UnitsTue.Size = new System.Drawing.Size(90, 20); this.txt_UnitsTue.Name = "txt_UnitsTue";
            this.lbl_Wed.Location = new System.Drawing.Point(10, 71); this.lbl_Wed.Size = new System.Drawing.Size(120, 18); this.lbl_Wed.Name = "lbl_Wed"; this.lbl_Wed.Text = "Wed";
            this.txt_UnitsWed.Location = new System.Drawing.Point(132, 68); this.txt_UnitsWed.Size = new System.Drawing.Size(90, 20); this.txt_UnitsWed.Name = "txt_UnitsWed";
            this.lbl_Thu.Location = new System.Drawing.Point(10, 96); this.lbl_Thu.Size = new System.Drawing.Size(120, 18); this.lbl_Thu.Name = "lbl_Thu"; this.lbl_Thu.Text = "Thu";
            this.txt_UnitsThu.Location = new System.Drawing.Point(132, 93); this.txt_UnitsThu.Size = new System.Drawing.Size(90, 20); this.txt_UnitsThu.Name = "txt_UnitsThu";
            this.lbl_Fri.Location = new System.Drawing.Point(10, 121); this.lbl_Fri.Size = new System.Drawing.Size(120, 18); this.lbl_Fri.Name = "lbl_Fri"; this.lbl_Fri.Text = "Fri";
            this.txt_UnitsFri.Location = new System.Drawing.Point(132, 118); this.txt_UnitsFri.Size = new System.Drawing.Size(90, 20); this.txt_UnitsFri.Name = "txt_UnitsFri";
            this.lbl_Sat.Location = new System.Drawing.Point(10, 146); this.lbl_Sat.Size = new System.Drawing.Size(120, 18); this.lbl_Sat.Name = "lbl_Sat"; this.lbl_Sat.Text = "Sat";
            this.txt_UnitsSat.Location = new System.Drawing.Point(132, 143); this.txt_UnitsSat.Size = new System.Drawing.Size(90, 20); this.txt_UnitsSat.Name = "txt_UnitsSat";
            this.lbl_Sun.Location = new System.Drawing.Point(10, 171); this.lbl_Sun.Size = new System.Drawing.Size(120, 18); this.lbl_Sun.Name = "lbl_Sun"; this.lbl_Sun.Text = "Sun";
            this.txt_UnitsSun.Location = new System.Drawing.Point(132, 168); this.txt_UnitsSun.Size = new System.Drawing.Size(90, 20); this.txt_UnitsSun.Name = "txt_UnitsSun";
            this.grp_Units.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl_Mon, this.txt_UnitsMon, this.lbl_Tue, this.txt_UnitsTue, this.lbl_Wed, this.txt_UnitsWed, this.lbl_Thu, this.txt_UnitsThu, this.lbl_Fri, this.txt_UnitsFri, this.lbl_Sat, this.txt_UnitsSat, this.lbl_Sun, this.txt_UnitsSun });
            this.grp_Rate.Location = new System.Drawing.Point(8, 236); this.grp_Rate.Size = new System.Drawing.Size(330, 110); this.grp_Rate.Name = "grp_Rate"; this.grp_Rate.Text = "";
            this.lbl_Rate.Location = new System.Drawing.Point(14, 21); this.lbl_Rate.Size = new System.Drawing.Size(94, 18); this.lbl_Rate.Name = "lbl_Rate"; this.lbl_Rate.Text = "Rate";
            this.cmb_Rate.Location = new System.Drawing.Point(112, 18); this.cmb_Rate.Size = new System.Drawing.Size(200, 20); this.cmb_Rate.Name = "cmb_Rate";
            this.lbl_RateAmt.Location = new System.Drawing.Point(14, 43); this.lbl_RateAmt.Size = new System.Drawing.Size(94, 18); this.lbl_RateAmt.Name = "lbl_RateAmt"; this.lbl_RateAmt.Text = "Rate Amount";
            this.txt_RateAmount.Location = new System.Drawing.Point(112, 40); this.txt_RateAmount.Size = new System.Drawing.Size(200, 20); this.txt_RateAmount.Name = "txt_RateAmount";
            this.lbl_Amount.Location = new System.Drawing.Point(14, 65); this.lbl_Amount.Size = new System.Drawing.Size(94, 18); this.lbl_Amount.Name = "lbl_Amount"; this.lbl_Amount.Text = "Amount";
            this.txt_Amount.Location = new System.Drawing.Point(112, 62); this.txt_Amount.Size = new System.Drawing.Size(200, 20); this.txt_Amount.Name = "txt_Amount";
            this.lbl_Pass.Location = new System.Drawing.Point(14, 87); this.lbl_Pass.Size = new System.Drawing.Size(94, 18); this.lbl_Pass.Name = "lbl_Pass"; this.lbl_Pass.Text = "Passed";
            this.chk_Passed.Location = new System.Drawing.Point(112, 84); this.chk_Passed.Size = new System.Drawing.Size(200, 20); this.chk_Passed.Name = "chk_Passed";
            this.grp_Rate.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl_Rate, this.cmb_Rate, this.lbl_RateAmt, this.txt_RateAmount, this.lbl_Amount, this.txt_Amount, this.lbl_Pass, this.chk_Passed });
            this.lbl_Narration.Location = new System.Drawing.Point(8, 352); this.lbl_Narration.Size = new System.Drawing.Size(80, 18); this.lbl_Narration.Name = "lbl_Narration"; this.lbl_Narration.Text = "Narration";
            this.red_Narration.Location = new System.Drawing.Point(90, 352); this.red_Narration.Size = new System.Drawing.Size(248, 56); this.red_Narration.Name = "red_Narration";
            this.btn_OK.Location = new System.Drawing.Point(426, 420); this.btn_OK.Size = new System.Drawing.Size(75, 23); this.btn_OK.Name = "btn_OK"; this.btn_OK.Text = "OK";
            this.btn_Cancel.Location = new System.Drawing.Point(510, 420); this.btn_Cancel.Size = new System.Drawing.Size(75, 23); this.btn_Cancel.Name = "btn_Cancel"; this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            this.chk_Passed.CheckedChanged += new System.EventHandler(this.chk_Passed_CheckedChanged);
            this.cmb_Activity.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_Activity_KeyDown);
            this.cmb_Client.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_Client_KeyDown);
            this.cmb_Client.TextChanged += new System.EventHandler(this.cmb_Client_TextChanged);
            this.cmb_Cost.TextChanged += new System.EventHandler(this.cmb_Cost_TextChanged);
            this.cmb_Job.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_Job_KeyDown);
            this.cmb_Job.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);
            this.cmb_Rate.SelectedIndexChanged += new System.EventHandler(this.cmb_Rate_SelectedIndexChanged);
            this.cmb_Rate.TextChanged += new System.EventHandler(this.cmb_Rate_TextChanged);
            this.cmb_WIP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_WIP_KeyDown);
            this.cmb_WIP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmb_WIP_KeyPress);
            this.lbl_Cost.Click += new System.EventHandler(this.lbl_Cost_Click);
            this.lbl_Narration.Click += new System.EventHandler(this.lbl_Narration_Click);
            this.lbl_Rate.Click += new System.EventHandler(this.lbl_Rate_Click);
            this.red_Narration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.red_Narration_KeyDown);
            this.txt_Amount.EditValueChanged += new System.EventHandler(this.txt_Amount_EditValueChanged);
            this.txt_RateAmount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_RateAmount_KeyPress);
            this.txt_RateAmount.TextChanged += new System.EventHandler(this.txt_RateAmount_TextChanged);
            this.txt_RateAmount.Validated += new System.EventHandler(this.txt_RateAmount_Validated);
            this.txt_UnitsMon.Leave += new System.EventHandler(this.txt_UnitsMon_Leave);
            this.txt_UnitsTue.Leave += new System.EventHandler(this.txt_UnitsTue_Leave);
            this.txt_UnitsWed.Leave += new System.EventHandler(this.txt_UnitsWed_Leave);
            this.txt_UnitsThu.Leave += new System.EventHandler(this.txt_UnitsThu_Leave);
            this.txt_UnitsFri.Leave += new System.EventHandler(this.txt_UnitsFri_Leave);
            this.txt_UnitsSat.Leave += new System.EventHandler(this.txt_UnitsSat_Leave);
            this.txt_UnitsSun.Leave += new System.EventHandler(this.txt_UnitsSun_Leave);
            this.txt_UnitsMon.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsMon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsTue.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsTue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsWed.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsWed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsThu.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsThu.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsFri.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsFri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsSat.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsSat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.txt_UnitsSun.TextChanged += new System.EventHandler(this.txt_Units_TextChanged); this.txt_UnitsSun.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Units_KeyDown);
            this.cmb_Client.Validating += new System.ComponentModel.CancelEventHandler(this.ComboValidating);
            this.cmb_Job.Validating += new System.ComponentModel.CancelEventHandler(this.ComboValidating);
            this.cmb_WIP.Validating += new System.ComponentModel.CancelEventHandler(this.ComboValidating);
            this.cmb_Client.Validated += new System.EventHandler(this.ClientValidated);
            this.cmb_Job.Validated += new System.EventHandler(this.ComboValidated);
            this.cmb_WIP.Validated += new System.EventHandler(this.ComboValidated);
            this.cmb_Activity.Validated += new System.EventHandler(this.ComboValidated);
            this.cmb_Cost.Validated += new System.EventHandler(this.ComboValidated);
            this.lbl_Client.Click += new System.EventHandler(this.OpenClientLookup);
            this.lbl_Job.Click += new System.EventHandler(this.OpenJobLookup);
            this.lbl_WIP.Click += new System.EventHandler(this.OpenWIPLookup);
            this.lbl_Activity.Click += new System.EventHandler(this.OpenActivityLookup);
            // frm_SingleLineTimeSheetEditDlg
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(596, 452);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl_Staff, this.lbl_StaffName, this.lbl_DatePosted, this.lbl_Date, this.lbl_Batchlbl, this.lbl_BatchDate, this.lbl_Batch, this.lbl_BatchName, this.lbl_Ref, this.lbl_RefNo, this.lbl_Accountable, this.lbl_AccUnits, this.lbl_BatchTot, this.lbl_BatchTotal, this.relateGroupHeader2, this.grp_Client, this.grp_Units, this.grp_Rate, this.lbl_Narration, this.red_Narration, this.btn_OK, this.btn_Cancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frm_SingleLineTimeSheetEditDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Time Sheet Entry";
            this.Activated += new System.EventHandler(this.frm_SingleLineTimeSheetEditDlg_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frm_SingleLineTimeSheetEditDlg_Closing);
            this.Load += new System.EventHandler(this.frm_SingleLineTimeSheetEditDlg_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
