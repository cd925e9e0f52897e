/*
 * A dialog that asks whether an attachment should be opened or saved to disk, and remembers the
 * last choice in the registry through RelateFunctions. The constructor takes the display name, the
 * full path of the file and a type word for the caption, and preselects a radio button from the
 * stored choice. OK runs the selected action and then closes the form. Every close writes the
 * current radio choice back, so it becomes the default next time. Opening only sets
 * DialogResult.OK for the code that showed the dialog, while saving copies the file to a path the
 * user picks.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Relate;
using Relate.Controls;
using Relate.Collection;
using Microsoft.Win32;

namespace NorbeLor
{
	/// <summary>
	/// Asks whether an attachment should be opened or saved to disk.
	/// </summary>
	public class frm_OpenAttachmentDlg : frm_Master
	{

		//========================= DEFINITIONS ==============================
		#region Definations
		string strFile;
		string CommType;
		private Relate.Controls.RelateButton btn_Cancel;
		private Relate.Controls.RelateButton btn_OK;
		private System.Windows.Forms.RadioButton rbtn_Save;
		private System.Windows.Forms.RadioButton rbtn_Open;
		private System.Windows.Forms.Label lbl_Option;
		private System.Windows.Forms.SaveFileDialog objSaveDialog;
		private System.Windows.Forms.Label lbl_FileName;
		private System.Windows.Forms.Label lbl_Opening;
		private System.Windows.Forms.Label lbl_Message;
		private Relate.Collection.RelateGroupHeader ghr_Message;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion


		//========================= CONSTRUCTOR ==============================
		#region Constructor
		public frm_OpenAttachmentDlg()
		{
			InitializeComponent();
		}

		public frm_OpenAttachmentDlg( string strFileName, string strFileWithPath, string strCommType)
		{
			InitializeComponent();
			lbl_FileName.Text = strFileName;
			strFile=strFileWithPath;
			CommType=strCommType;

			// Any stored value other than exactly "Open", null included, leaves Save selected.
			if( RelateFunctions.GetSaveOpenStatusFromRegistry()=="Open" )
				rbtn_Open.Checked = true;
			else
				rbtn_Save.Checked = true;
			
			// For example, "E-Mail" gives "Open E-Mail Attachment", replacing the designer
			// caption.
			this.Text = "Open " + strCommType + " Attachment";
		}
		#endregion

		//=========================== METHODS =============================
		#region Methods
		private bool OpenFile()
		{																
			// Nothing is opened here; the OK result is the only signal passed back to the caller.
			this.DialogResult = DialogResult.OK;
			return true;
		}

		private bool SaveFile()
		{
				FileInfo	objImgInfo;

				try
				{
					// An invalid path makes this constructor throw, and the outer catch reports
					// it.
					objImgInfo = new System.IO.FileInfo(strFile);		

					objSaveDialog.FileName = lbl_FileName.Text; 
					objSaveDialog.Title = "Save " + lbl_FileName.Text.Trim() ;
					objSaveDialog.AddExtension = true;
					// With AddExtension set, a name typed without an extension gets the source's
					// extension, e.g. "report" becomes "report.jpg" for photo.jpg.
					objSaveDialog.DefaultExt = objImgInfo.Extension;

					// A cancelled save dialog returns false without showing any message.
					if( objSaveDialog.ShowDialog(this)!= DialogResult.OK )
						return false;

					try
					{
						objImgInfo.CopyTo(objSaveDialog.FileName,true);	
						return true;
					}
					catch (Exception exp)
					{
						RelateMessage.MsgInformation("Could not save attachment : " + lbl_FileName.Text.Trim() + "\n\n" + exp.Message );
						return false;
					}
					
				}	
			
				catch (Exception exp)
				{
					RelateMessage.MsgInformation( exp.Message );
					return false;
				}	
		}

		#endregion	

		//========================= CONTROL EVENTS ===========================
		#region Control Events
		private void btn_OK_Click(object sender, System.EventArgs e)
		{
		
			// if open radio is selected then open the file fisrt
			if(  rbtn_Open.Checked )
				OpenFile();
	

			// The radio buttons are exclusive, so only one branch runs. The form closes whether or
			// not the save succeeded.
			if( rbtn_Save.Checked )
				SaveFile();

			this.Close();

		}

		private void frm_OpenAttachmentDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// This also runs on Cancel, so the choice is stored even when no action was taken.
			if(  rbtn_Open.Checked )
				RelateFunctions.SetSaveOpenStatusInRegistry("Open");
			else
				RelateFunctions.SetSaveOpenStatusInRegistry("Save");
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_OpenAttachmentDlg));
			this.btn_Cancel = new Relate.Controls.RelateButton();
			this.btn_OK = new Relate.Controls.RelateButton();
			this.rbtn_Save = new System.Windows.Forms.RadioButton();
			this.rbtn_Open = new System.Windows.Forms.RadioButton();
			this.lbl_Option = new System.Windows.Forms.Label();
			this.objSaveDialog = new System.Windows.Forms.SaveFileDialog();
			this.lbl_FileName = new System.Windows.Forms.Label();
			this.lbl_Opening = new System.Windows.Forms.Label();
			this.lbl_Message = new System.Windows.Forms.Label();
			this.ghr_Message = new Relate.Collection.RelateGroupHeader();
			this.SuspendLayout();
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(275, 206);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(72, 23);
			this.btn_Cancel.TabIndex = 13;
			this.btn_Cancel.Text = "&Cancel";
			// 
			// btn_OK
			// 
			this.btn_OK.Location = new System.Drawing.Point(195, 206);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(72, 23);
			this.btn_OK.TabIndex = 12;
			this.btn_OK.Text = "&OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// rbtn_Save
			// 
			this.rbtn_Save.Checked = true;
			this.rbtn_Save.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtn_Save.Location = new System.Drawing.Point(14, 171);
			this.rbtn_Save.Name = "rbtn_Save";
			this.rbtn_Save.Size = new System.Drawing.Size(104, 15);
			this.rbtn_Save.TabIndex = 11;
			this.rbtn_Save.TabStop = true;
			this.rbtn_Save.Text = "&Save it to disk";
			// 
			// rbtn_Open
			// 
			this.rbtn_Open.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtn_Open.Location = new System.Drawing.Point(14, 151);
			this.rbtn_Open.Name = "rbtn_Open";
			this.rbtn_Open.Size = new System.Drawing.Size(104, 15);
			this.rbtn_Open.TabIndex = 10;
			this.rbtn_Open.Text = "O&pen it";
			// 
			// lbl_Option
			// 
			this.lbl_Option.AutoSize = true;
			this.lbl_Option.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbl_Option.Location = new System.Drawing.Point(12, 133);
			this.lbl_Option.Name = "lbl_Option";
			this.lbl_Option.Size = new System.Drawing.Size(193, 13);
			this.lbl_Option.TabIndex = 18;
			this.lbl_Option.Text = "What would you like to do with this file?";
			// 
			// objSaveDialog
			// 
			this.objSaveDialog.FileName = "doc1";
			this.objSaveDialog.RestoreDirectory = true;
			// 
			// lbl_FileName
			// 
			this.lbl_FileName.AutoSize = true;
			this.lbl_FileName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbl_FileName.Location = new System.Drawing.Point(12, 24);
			this.lbl_FileName.Name = "lbl_FileName";
			this.lbl_FileName.Size = new System.Drawing.Size(51, 13);
			this.lbl_FileName.TabIndex = 15;
			this.lbl_FileName.Text = "photo.jpg";
			// 
			// lbl_Opening
			// 
			this.lbl_Opening.AutoSize = true;
			this.lbl_Opening.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbl_Opening.Location = new System.Drawing.Point(12, 10);
			this.lbl_Opening.Name = "lbl_Opening";
			this.lbl_Opening.Size = new System.Drawing.Size(47, 13);
			this.lbl_Opening.TabIndex = 14;
			this.lbl_Opening.Text = "Opening";
			// 
			// lbl_Message
			// 
			this.lbl_Message.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbl_Message.Location = new System.Drawing.Point(12, 75);
			this.lbl_Message.Name = "lbl_Message";
			this.lbl_Message.Size = new System.Drawing.Size(317, 48);
			this.lbl_Message.TabIndex = 17;
			this.lbl_Message.Text = "Some files can contain viruses or otherwise be harmful to your computer. It is i" +
    "mportant to be certain that this file is from a trustworthy source.";
			// 
			// ghr_Message
			// 
			this.ghr_Message.Caption = "";
			this.ghr_Message.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ghr_Message.Image = ((System.Drawing.Bitmap)(resources.GetObject("ghr_Message.Image")));
			this.ghr_Message.Location = new System.Drawing.Point(12, 59);
			this.ghr_Message.Name = "ghr_Message";
			this.ghr_Message.ShowCaption = false;
			this.ghr_Message.ShowImage = false;
			this.ghr_Message.Size = new System.Drawing.Size(327, 15);
			this.ghr_Message.TabIndex = 16;
			this.ghr_Message.TabStop = false;
			// 
			// frm_OpenAttachmentDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(359, 233);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.rbtn_Save);
			this.Controls.Add(this.rbtn_Open);
			this.Controls.Add(this.lbl_Option);
			this.Controls.Add(this.lbl_FileName);
			this.Controls.Add(this.lbl_Opening);
			this.Controls.Add(this.lbl_Message);
			this.Controls.Add(this.ghr_Message);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_OpenAttachmentDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Open E-Mail Attachment";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_OpenAttachmentDlg_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
