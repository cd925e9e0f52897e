/*
 * Sends an SMS for the dialog and records the outcome in the Communication table row keyed by
 * intUniqueID. Send passes the To number, message and callback number to objSMS. On success it
 * marks the row as sent and closes the form. Save and Close writes nothing unless boolChanged is
 * set. Otherwise it derives the completed flag, follow-up date and end date from the status combo
 * and the date and time editors, then updates the row. Both paths set boolSaveClick before
 * closing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace NorbeLor
{
	public partial class frm_SMSDlg : NorbeLor.frm_Master
	{
		#region Table setup
		/// <summary>
		/// The value is assigned by looking up the parameter that was just added under the same
		/// name.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		private void AddFloatParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
		#endregion

		#region Send
		/// <summary>
		/// Sends the message to the To number through the SMS gateway, from the callback number,
		/// and marks a stored message as sent. A refused send is shown and leaves the dialog open.
		/// </summary>
		private void tbn_Send_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Both phone numbers are trimmed, but the message text is sent exactly as typed.
				objSMS.SendMsg(txt_To.Text.Trim(), red_Message.Text, txt_CallbackNo.Text.Trim());
			}
			catch (Exception ex)
			{
				RelateMessage.ShowException("Send SMS", ex.Message);
				// Returning here skips the status update and Close, so the dialog stays open for
				// another try.
				return;
			}
			objCommData.Status = "Sent";
			// Only a stored row (positive ID) is updated in the database; otherwise only
			// objCommData.Status changes.
			if (intUniqueID > 0)
			{
				SqlConnection conn = new SqlConnection(RelateVariables.ConnectionString);
				conn.Open();
				SqlCommand cmd = new SqlCommand("update Communication set Status = @Status where ID = @ID", conn);
				cmd.Parameters.Add(new SqlParameter("@Status", System.Data.SqlDbType.VarChar));
				cmd.Parameters["@Status"].Value = "Sent";
				AddIntParameter(cmd, "@ID", intUniqueID);
				cmd.ExecuteNonQuery();
				cmd.Dispose();
				conn.Close();
			}
			// The flag is set before Close, so it is already true while the form closes.
			boolSaveClick = true;
			Close();
		}
		#endregion

		#region Form Save change the follow up date and status for those comunications
		private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// boolChanged is set by the end date and end time change handlers below.
			if (!boolChanged) // if no changes and exit by accident
			{
				Close();
			}
            else
			{
				boolSaveClick=true;
				DateTime dtFollowupDate = dtNull;
				DateTime dtEndDate = dtNull;
				string strCompleted = "";
				// The status ID is looked up from the combo's description text.
				int intStatusID = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());

				// For Completed, the editors give the end date and the follow-up date is cleared.
				// If the date text plus " " plus the time text fails to parse, only
				// cmb_EndDate.Date is used.
				if (cmb_CommStatus.Text == "Completed" )
				{
					strCompleted = "Yes";
					dtFollowupDate= dtNull;
					try
					{
                        dtEndDate = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
					}
					catch
					{
						dtEndDate = cmb_EndDate.Date;
					}
				}
				else
				{
					// For any other status, the same editors give the follow-up date and the end
					// date is cleared. A blank date with an empty time leaves the follow-up date
					// at dtNull.
					strCompleted = "No";
					dtEndDate = dtNull;
					try
					{
						if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length==0)
						{
							dtFollowupDate= dtNull;
						}
						else
						{
                            dtFollowupDate = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
						}
					}
					catch
					{
						dtFollowupDate = cmb_EndDate.Date;
					}
				}


				try
				{
					// The using block disposes the connection even when the update throws.
					using (SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString))
					{

					// Check for an open connection and close it if one is found!
					if(myConnection.State == System.Data.ConnectionState.Open) myConnection.Close();
					myConnection.Open();//now that everything is right,open connection

					string strSql = "";
					strSql = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";

					SqlCommand objCmd = new SqlCommand(strSql, myConnection);
					AddIntParameter(objCmd, "@ID", intUniqueID);
					AddIntParameter(objCmd, "@StatusID", intStatusID);
					AddCharParameter(objCmd, "@Completed", strCompleted);
					AddDateParameter(objCmd, "@FollowupDate", dtFollowupDate);
					AddDateParameter(objCmd, "@EndDate", dtEndDate);
					objCmd.ExecuteNonQuery();

					objCmd.Dispose();
					}

				}
				catch (Exception error)
				{
					// The full exception text, including the stack trace, is shown, and the dialog
					// still closes.
					MessageBox.Show(error.ToString());
				}
				Close();
			}
		}

		#endregion


		private void cmb_EndDate_EditValueChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}

		private void cmb_EndTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}
	   #region Dispose

		/// <summary>
		/// Disposes the component container only on explicit disposal, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion



	}
}
