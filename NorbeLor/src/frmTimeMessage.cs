/*
 * Lays out a fixed-size dialog centred on screen that stays on top; OK is also the Enter default
 * and returns DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace NorbeLor
{
	/// <summary>
	/// The timesheet alert: the caller sets label1 ("Your Timesheet ... is not upto date") and OK closes it.
	/// </summary>
	public class frmTimeMessage : frm_Master
	{
		public System.Windows.Forms.Label label1;
		private Relate.Controls.RelateButton btn_OK;

		public frmTimeMessage()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			btn_OK = new Relate.Controls.RelateButton();
			label1.Location = new System.Drawing.Point(12, 12);
			label1.Size = new System.Drawing.Size(340, 48);
			label1.Name = "label1";
			btn_OK.Text = "OK";
			btn_OK.DialogResult = DialogResult.OK;
			btn_OK.Location = new System.Drawing.Point(140, 68);
			btn_OK.Name = "btn_OK";
			AcceptButton = btn_OK;
			ClientSize = new System.Drawing.Size(364, 100);
			Controls.AddRange(new Control[] { label1, btn_OK });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			TopMost = true;
			Name = "frmTimeMessage";
			Text = "Timesheet";
		}
	}
}
