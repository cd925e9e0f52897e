/*
 * Timesheet-alert support for the partial RelateFunctions class: static fields hold the staff
 * member's alert settings and a minute-tick counter, ShowTimesheet raises one timesheet window,
 * and the two week methods map a week (batch) number and year to the Monday that starts it or the
 * Sunday that ends it. GetWeekBatchStartEnd numbers weeks from the week holding the year's first
 * Thursday, as the calendar's FirstFourDayWeek rule does. GetWeekBatchStartEndOld numbers them
 * from the first Monday on or after 1 January.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using VelroZo;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        /// <summary>
        /// Timesheet alert state (TSM): the staff member's TSAlert, TSFreq and TSTolerance settings as GetTSMSettings read
        /// them, the alert interval in timer ticks (minutes) and the ticks counted since the last check.
        /// </summary>
        public static int intMinutes = 0;
        public static int intTSMCount = 0;
        public static string strStaffAlert = "";
        public static string strStaffTSFreq = "";
        public static string strStaffTSTolerance = "";

        /// <summary>
        /// Shows the timesheet an alert opens, unless a window titled "Timesheets" is already open: that one is brought
        /// forward and restored instead of showing a second one.
        /// </summary>
        private static void ShowTimesheet(frm_NewTimeSheetDlg frmTimesheet)
        {
            IntPtr ptr = IntPtr.Zero;
            int WndTimesheet = 0;
            // Where the system has no user32 FindWindow (Mono), the program's own open forms are searched.
            Form frmOpen = null;
            try
            {
                ptr = FindWindow(null, "Timesheets");
                // A handle of zero, meaning no window with that title, leaves WndTimesheet at 0 so
                // the form is shown below.
                WndTimesheet = ptr.ToInt32();
            }
            catch
            {
                foreach (Form frmForm in Application.OpenForms)
                    if (frmForm.Text == "Timesheets") frmOpen = frmForm;
            }

            // frmOpen is set only when the FindWindow call threw, so the handle branches run only
            // when that call succeeded.
            if (frmOpen != null)
            {
                frmOpen.WindowState = FormWindowState.Normal;
                frmOpen.Activate();
            }
            else if (WndTimesheet <= 0)
            {
                frmTimesheet.Show();
                frmTimesheet.Focus();
            }
            else
            {
                // A window titled "Timesheets" already exists, so the given form is not shown;
                // that window is raised and restored through its handle instead.
                frmTimesheet.Focus();

                SetForegroundWindow(ptr);
                ShowWindowAsync(ptr, SW_SHOWNORMAL);
            }
        }

        public static DateTime GetWeekBatchStartEnd(bool boolStart, int intBatchNo, int intYear)
        {
            DateTime dtStartOfTheWeekYear = new DateTime(intYear, 1, 1);
            if (dtStartOfTheWeekYear.DayOfWeek == DayOfWeek.Monday)
            {
                DateTime dtPreviousMonday = dtStartOfTheWeekYear;
                if (!boolStart)
                {
                    // When 1 January is a Monday, week n runs from day (n-1)*7 to day n*7-1 after
                    // it, e.g. week 2 covers 8 to 14 January.
                    return dtPreviousMonday.AddDays(intBatchNo * 7 - 1);
                }
                else
                {
                    return dtPreviousMonday.AddDays((intBatchNo - 1) * 7);
                }
            }
            else
            {
                // Sunday gives 4 and Friday gives -1, so this lands on the Thursday of the
                // Monday-based week holding 1 January, except for Sunday, which moves forward to
                // the next Thursday.
                int intDaysDifference = 4 - (int) dtStartOfTheWeekYear.DayOfWeek;
                DateTime dtFirstThursday = dtStartOfTheWeekYear.AddDays(intDaysDifference);
                System.Globalization.Calendar objCalendar = System.Globalization.CultureInfo.CurrentCulture.Calendar;
                int intWeekNoFirstWeek = objCalendar.GetWeekOfYear(dtFirstThursday, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                int intCorrectBatchNo = intBatchNo;
                // A Thursday that the calendar already counts as week 1 is itself week 1, so the
                // batch drops by one. If 1 January is a Friday, that Thursday is 31 December,
                // which counts as week 53, so week 1 starts at the Monday four days later.
                if (!(intWeekNoFirstWeek > 1))
                {
                    intCorrectBatchNo -= 1;
                } 
                DateTime CorrectDate = dtFirstThursday.AddDays(intCorrectBatchNo * 7);
                // The Thursday sits mid-week, so minus 3 gives the Monday and plus 3 gives the
                // Sunday.
                if (boolStart)
                    return CorrectDate.AddDays(-3);
                else
                    return CorrectDate.AddDays(3);

            }
        }

        public static DateTime GetWeekBatchStartEndOld(bool boolStart, int intBatchNo, int intYear)
        {
            DateTime dtStartOfTheWeekYear = new DateTime(intYear, 1, 1);
            DateTime resultDate;
            int intCorrectBatchNo = 0;

            if (dtStartOfTheWeekYear.DayOfWeek == DayOfWeek.Monday)
            {
                resultDate = dtStartOfTheWeekYear;
                if (!boolStart)
                {
                    return resultDate.AddDays(intBatchNo * 7 - 1);
                }
                else
                {
                    return resultDate.AddDays((intBatchNo - 1) * 7);
                }
            }
            else
            {
                // Only Sunday has a DayOfWeek below 1, so it moves one day to Monday 2 January;
                // any other day moves 8 minus its value to the next Monday.
                if ((int)dtStartOfTheWeekYear.DayOfWeek < 1)
                {
                    resultDate = dtStartOfTheWeekYear.AddDays(System.Math.Abs((int)dtStartOfTheWeekYear.DayOfWeek - 1));
                }
                else
                {
                    resultDate = dtStartOfTheWeekYear.AddDays(System.Math.Abs(8 - (int)dtStartOfTheWeekYear.DayOfWeek));
                }
                intCorrectBatchNo += 1;
            }

            if (boolStart)
            {
                return resultDate.AddDays((intBatchNo - intCorrectBatchNo) * 7);
            }
            else
            {
                // With intCorrectBatchNo at 1 this reduces to the Monday plus n*7-1, the Sunday
                // ending week n, matching the Monday branch.
                return resultDate.AddDays((intBatchNo +1)* 7-1 - intCorrectBatchNo * 7);
            }
        }



        
    }
}
