/*
 * A base Windows Forms form that makes the keyboard move focus: Enter acts as Tab, Up and Down
 * arrows move focus backward and forward on controls that do not use arrows themselves, and Escape
 * closes the form. KeyPreview is set in InitializeComponent, so the form's KeyDown and KeyPress
 * handlers see keys before the focused control does. CreateDateMask picks a date mask string and
 * passes it to ApplyDateMaskAndTheme, which walks the control tree and configures every
 * RelateDateEdit. On close the form hands itself to SaveFrmDimensions.SaveParameters.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Data.SqlClient;
using System.IO.IsolatedStorage;
using System.Resources;
using Relate.Controls;
using RelateGenericFunctions;

using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraEditors.Mask;


namespace NorbeLor
{
	public class frm_Master : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Holds designer-created components; it stays null unless the designer adds some, which is
		/// why Dispose checks it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frm_Master()
		{

			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Master));
            this.SuspendLayout();
            // 
            // frm_Master
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frm_Master";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Master Form";
            this.Closed += new System.EventHandler(this.frm_Master_Closed);
            this.Load += new System.EventHandler(this.frm_Master_Load);
            this.Click += new System.EventHandler(this.frm_Master_Click);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frm_Master_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frm_Master_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_Master_KeyPress);
            this.ResumeLayout(false);

        }
		#endregion


		private void frm_Master_Load(object sender, System.EventArgs e)
		{
		}




		public void CreateDateMask()
		{
			string strMask;
			string strDateSeparator;
			string strMonth="";
			string strDay="";
			string strYear="";
			int intSlashCount=0;
			string strMask2;


			// Upper-casing lets the loop below compare pattern letters against the single
			// characters "D", "M" and "Y".
			strMask=DateTimeFormatInfo.CurrentInfo.ShortDatePattern.ToString().ToUpper();
			strDateSeparator = DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();

			try
			{
				// Each separator records the letter just before it: the first separator fills
				// strDay and the second fills strMonth, plus strYear from the letter after it, so
				// the variables hold positions, not fields. Example: "M/d/yyyy" becomes
				// "M/D/YYYY"; index 1 gives strDay="MM", index 3 gives strMonth="dd" and
				// strYear="yyyy", so strMask2 is "MM/dd/yyyy".
				for (int DateMaskPosition = 0;DateMaskPosition < strMask.Length ;DateMaskPosition++)
				{
					if(strMask.Substring(DateMaskPosition,1)==strDateSeparator)
					{
						// A pattern starting with a separator leaves all three parts empty, so the
						// check below falls back to dd/MM/yyyy.
						if(DateMaskPosition==0)
						{
							break;
						}
							
						intSlashCount++;
						if(intSlashCount == 1)
						{
							if(strMask.Substring(DateMaskPosition-1,1)=="D")strDay="dd";
							if(strMask.Substring(DateMaskPosition-1,1)=="M")strDay="MM";
							if(strMask.Substring(DateMaskPosition-1,1)=="Y")strDay="yyyy";
						}
						if(intSlashCount == 2)
						{
							if(strMask.Substring(DateMaskPosition-1,1)=="D")strMonth="dd";
							if(strMask.Substring(DateMaskPosition-1,1)=="M")strMonth="MM";
							if(strMask.Substring(DateMaskPosition-1,1)=="Y")strMonth="yyyy";
							if(DateMaskPosition < strMask.Length-1 )
							{
								if(strMask.Substring(DateMaskPosition+1,1)=="D")strYear="dd";
								if(strMask.Substring(DateMaskPosition+1,1)=="M")strYear="MM";
								if(strMask.Substring(DateMaskPosition+1,1)=="Y")strYear="yyyy";
							}
						}
					}
				}
				
				strMask2=strDay + strDateSeparator + strMonth + strDateSeparator + strYear;
				// All three of day, month and year must appear; a pattern with only one separator
				// leaves strMonth and strYear empty and fails here.
				if ( strMask2.IndexOf("d")>=0 && strMask2.IndexOf("M")>=0 && strMask2.IndexOf("y") >=0)
				{
					strMask=strMask2;
				}
				else
				{
					strMask="dd/MM/yyyy";
				}
			}
			catch
			{
				strMask="dd/MM/yyyy";
			}
			// This assignment replaces every value computed above, so ApplyDateMaskAndTheme always
			// receives dd/MM/yyyy.
			strMask="dd/MM/yyyy";  // Made this the default date format for Relate because of the differences

			string datemap  = (string) strMask;
			ApplyDateMaskAndTheme(this, datemap);

		}

		/// <summary>
		/// Recurses depth-first through ParentControl.Controls. Types are matched by their simple
		/// type name, so only controls whose runtime type is named exactly RelateDateEdit get the
		/// DateTime mask with a space placeholder.
		/// </summary>
		public static void ApplyDateMaskAndTheme(Control ParentControl, string strDateMask)
		{

			int ControlCount = ParentControl.Controls.Count;
			string strControlName;
			string strType = "";
			
			int i;

			for(i = 0 ; i < ControlCount; i++)
			{
				Control ctxControl = ParentControl.Controls[i];
				strControlName = ctxControl.Name;
				// A control with an empty Name is skipped together with all of its descendants.
				if(strControlName != "")
				{
					strType = ctxControl.GetType().Name;

					// The following statements a bandaid to get the required borders to show in
					// win2k server rather than modifing the h/o app theme.

					// 5.1 = xp
					// Original 5.0 = win2k

							
					if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1 ) // xp 
					{
						if (strType == "RelateDateEdit")
						{
							RelateDateEdit x =ctxControl as RelateDateEdit;
							x.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
							ctxControl = x;
						}
					}

					if (strType == "RelateDateEdit")
					{
						RelateDateEdit x =ctxControl as RelateDateEdit;
						x.Properties.Mask.EditMask = strDateMask;
						x.Properties.Mask.PlaceHolder = ' ';
						x.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
						x.Properties.Mask.SaveLiteral = true;
						ctxControl = x;
					}

					// Recursion happens for every named control, including the date edit itself,
					// so nested containers are covered.
					ApplyDateMaskAndTheme(ctxControl, strDateMask);

				}
			}
		}


		protected void frm_Master_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Swallows the Enter character (13) so it does not reach the control, unless the focused
		/// control's parent's ToString() equals the RelateMemoEdit type name, which keeps Enter in
		/// memo editors.
		/// </summary>
		private void frm_Master_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(this.ActiveControl != null)
			{
				// The existing comment explains this early return; it also skips the parent check
				// below for that control.
				if (this.ActiveControl.GetType().Name == "SplitContainer") return;  // Crash if split container gets enter key
				if(this.ActiveControl.Parent.ToString() != "Relate.Controls.RelateMemoEdit")
				{
					if (e.KeyChar == 13 ) 
					{
						e.Handled = true;
					
					}
				}
			}
		}

		/// <summary>
		/// Handles navigation in the following order: Enter, then arrow keys, then Escape. The
		/// empty catch swallows any exception, such as a null ActiveControl reaching the Enter
		/// check, and the key is then left unhandled.
		/// </summary>
		private void frm_Master_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try 
			{
				// Mimic tab key when enter is pressed
				if (e.KeyData == Keys.Enter) 
				{
					// These controls need Enter for new lines or their own handling, so Enter does
					// not move focus from them.
					if( ActiveControl.GetType().Name != "RichTextBox" && ActiveControl.GetType().Name != "RelateRichTextBox"
						&& ActiveControl.GetType().Name != "RelateMemoEdit"
						&& ActiveControl.GetType().Name != "TextBoxMaskBox" 
						&& ActiveControl.GetType().Name != "HtmlEditor"
						&& ActiveControl.GetType().Name != "AddressCollection"
						&& ActiveControl.GetType().Name != "CommunicationCollection" 
						&& ActiveControl.GetType().Name != "SplitContainer" 
						&& ActiveControl.GetType().Name != "ContactCollection" 
						)
					{
						ProcessTabKey(true);
					}
				}
				// 230999: mimic DOWN, UP arrow for selection list controls
				if(this.ActiveControl != null)
				{
					// Lists, grids, trees, combos and multi-line editors keep Up and Down for
					// their own selection or cursor movement.
					if( ActiveControl.GetType().Name != "RelateGridControl" 
						&& ActiveControl.GetType().Name != "RelateComboBox"
						&& ActiveControl.GetType().Name != "RelateTreeView"  
						&& ActiveControl.GetType().Name != "RelateSpinEdit" 
						&& ActiveControl.GetType().Name != "AddressCollection"
						&& ActiveControl.GetType().Name != "ContactCollection" 
						&& ActiveControl.GetType().Name != "CommunicationCollection" 
						&& ActiveControl.GetType().Name != "ComboBox" 
						&& ActiveControl.GetType().Name != "TreeView" 
						&& ActiveControl.GetType().Name != "ListBox" 
						&& ActiveControl.GetType().Name != "ListView" 
						&& ActiveControl.GetType().Name != "RichTextBox" 
						&& ActiveControl.GetType().Name != "TextBoxMaskBox" 
						&& ActiveControl.GetType().Name != "HtmlEditor"
						&& ActiveControl.GetType().Name != "RelateRichTextBox"
						&& ActiveControl.GetType().Name != "RelateCheckList"
						&& ActiveControl.GetType().Name != "CheckedListBoxControl"
						&& ActiveControl.GetType().Name != "SplitContainer"
						&& ActiveControl.GetType().Name != "CheckedListBox" )
					{
						if (e.KeyData == Keys.Down) 
							ProcessTabKey(true);
						if (e.KeyData == Keys.Up) 
							ProcessTabKey(false);
					}
					// The inner editor of a text, integer or float edit always navigates with
					// arrows; combo, lookup and date edits below do so only when ReadOnly, so
					// editable ones keep arrows for changing their value.
					if(this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateTextEdit"
						|| this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateIntegerEdit"
						|| this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateFloatEdit")
					{
						if (e.KeyData == Keys.Down) 
							ProcessTabKey(true);
						if (e.KeyData == Keys.Up) 
							ProcessTabKey(false);
					}
					else if(this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateComboBox")
					{
						if (((RelateComboBox)this.ActiveControl.Parent).ReadOnly)
						{
							if (e.KeyData == Keys.Down) 
								ProcessTabKey(true);
							if (e.KeyData == Keys.Up) 
								ProcessTabKey(false);
						}

					}
					else if(this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateLookUpCombo")
					{
						if (((RelateLookUpCombo)this.ActiveControl.Parent).ReadOnly)
						{
							if (e.KeyData == Keys.Down) 
								ProcessTabKey(true);
							if (e.KeyData == Keys.Up) 
								ProcessTabKey(false);
						}

					}
					else if(this.ActiveControl.Parent.ToString()== "Relate.Controls.RelateDateEdit")
					{
						if (((RelateDateEdit)this.ActiveControl.Parent).ReadOnly)
						{
							if (e.KeyData == Keys.Down) 
								ProcessTabKey(true);
							if (e.KeyData == Keys.Up) 
								ProcessTabKey(false);
						}

					}
				}

				if (e.KeyData == Keys.Escape) 
				{	
					this.Close();
				}
			}
			catch
			{
			}

		}



		/// <summary>
		/// Runs after the form has closed and passes the form to SaveFrmDimensions.SaveParameters.
		/// </summary>
		private void frm_Master_Closed(object sender, System.EventArgs e)
		{

			SaveFrmDimensions frmdimensions = new SaveFrmDimensions();
			frmdimensions.SaveParameters(this);

		}


		private void frm_Master_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
		}
		
	}
}
