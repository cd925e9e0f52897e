/*
 * Saves a phone communication's status when Save & Close is clicked, then closes the form. The
 * chosen status decides how the end date and time fields are read: as the completion date when it
 * is "Completed", otherwise as the follow-up date. One update writes the status, completed flag
 * and both dates to the Communication row keyed by intUniqueID. Disposal releases the components
 * container before the base form.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Relate;

namespace NorbeLor
{
    public partial class frmCommunicationPhoneDlg : frm_Master
    {

        #region ClickEvents
        private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With no recorded change, the database is left untouched and the form just closes.
            if (!boolChanged)
            {
                Close();
                return;
            }
            boolSaveClick = true;
            DateTime dtEnd = dtNull;
            DateTime dtComplete = dtNull;
            String strComplete = "";
            // The status ID is looked up by the trimmed combo text, while the "Completed" check
            // below compares the untrimmed text.
            int intCommStatus = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());
            if (cmb_CommStatus.Text == "Completed")
            {
                strComplete = "Yes";
                // A completed record clears its follow-up date.
                dtEnd = dtNull;
                try
                {
                    // The date and time texts are joined with a space; if that does not parse,
                    // only the picker's date is kept and the time is dropped.
                    dtComplete = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
                }
                catch
                {
                    dtComplete = cmb_EndDate.Date;
                }
            }
            else
            {
                strComplete = "No";
                dtComplete = dtNull;
                try
                {
                    // A blank date and a blank time together mean no follow-up, stored as dtNull.
                    if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0)
                    {
                        dtEnd = dtNull;
                    }
                    else
                    {
                        //EndDate/Time is the follow up date and time
                        dtEnd = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
                    }
                }
                catch
                {
                    dtEnd = cmb_EndDate.Date;
                }
            }

            try
            {
                SqlConnection SQLCon = new SqlConnection(RelateVariables.ConnectionString);
                if (SQLCon.State == System.Data.ConnectionState.Open)
                    SQLCon.Close();
                SQLCon.Open();

                String strSQL = "";
                strSQL = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";

                SqlCommand SQLCmd = new SqlCommand(strSQL, SQLCon);
                AddIntParameter( SQLCmd, "@ID", intUniqueID);
                AddIntParameter(SQLCmd, "@StatusID", intCommStatus);
                AddCharParameter( SQLCmd,       "@Completed",   strComplete);
                // At most one of these two dates comes from the fields; the other is dtNull.
                AddDateParameter( SQLCmd, "@FollowupDate", dtEnd);
                AddDateParameter( SQLCmd, "@EndDate", dtComplete);
                SQLCmd.ExecuteNonQuery();
                SQLCmd.Dispose();
                SQLCon.Close();
            }
            catch ( Exception ex ) 
            {
                // Any failure, including a failed connection, is shown as the full exception text,
                // and the form still closes next.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            Close();
        }
        #endregion


        #region StandardRegion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Components are released only on the disposing path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
