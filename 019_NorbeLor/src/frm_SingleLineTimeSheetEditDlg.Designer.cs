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
