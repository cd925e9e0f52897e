/*
 * A Windows Forms user control that pairs an upper-case code text box with a read-only description
 * box beside it. The properties write straight into the child text boxes, and the Code and
 * Description getters read back from them, so the backing strings only mirror the last read or
 * write. Setting InputFieldWidth or resizing the control recomputes the description box so the
 * pair fills the control's width. Enter, Up and Down keys move focus between controls on the
 * parent form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Relate.Controls;

namespace Relate.Collection
{
	public class CodeNameCollection : UserControl
	{
		//
		// Data Members (Variables) :
		//
		private string strCode        = "";
		private string strDescription = "";
		/// <summary>
		/// Both this and txtCode.MaxLength start at 10, and they stay in step only through the
		/// InputMaxLength setter.
		/// </summary>
		private int intInputMaxLength = 10;
		private int intInputFieldWidth = 80;
		private bool boolReadOnly     = false;
		
		public Relate.Controls.RelateTextEdit txtDescription;
		public Relate.Controls.RelateTextEdit txtCode;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.txtDescription = new Relate.Controls.RelateTextEdit();
			this.txtCode = new Relate.Controls.RelateTextEdit();
			this.SuspendLayout();
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(84, 0);
			this.txtDescription.MaxLength = 50;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ReadOnly = true;
			this.txtDescription.Size = new System.Drawing.Size(168, 21);
			this.txtDescription.TabIndex = 14;
			this.txtDescription.Text = "";
			this.txtDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DescriptionKeyDown);
			// 
			// txtCode
			// 
			this.txtCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.txtCode.MaxLength = 10;
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(80, 21);
			this.txtCode.TabIndex = 12;
			this.txtCode.Text = "";
			this.txtCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CodeKeyDown);
			// 
			// CodeNameCollection
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtDescription,
																		  this.txtCode});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "CodeNameCollection";
			this.Size = new System.Drawing.Size(254, 22);
			this.Resize += new System.EventHandler(this.CodeNameCollection_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DescriptionKeyDown);
			this.ResumeLayout(false);

		}
		#region Properties
		
		[Category("Relate"),Description("Width of Input Field in pixel")]
		public int InputFieldWidth
		{
			get{return intInputFieldWidth;}
			set{intInputFieldWidth = value;ArrangeFieldWidth(intInputFieldWidth);}
		}
		
		[Category("Relate"),Description("Maximum Length of Input Field")]
		public int InputMaxLength
		{
			get{return intInputMaxLength;}
			set{intInputMaxLength = value;txtCode.MaxLength = intInputMaxLength;}
		}
		
		[Category("Relate"),Description("Code")]
		public string Code
		{
			get{strCode = txtCode.Text;return strCode;}
			set{strCode = value;txtCode.Text = strCode;}
		}
		
		[Category("Relate"),Description("Description")]
		public string Description
		{
			get{strDescription = txtDescription.Text;return strDescription;}
			set{strDescription = value;txtDescription.Text = strDescription;}
		}
		
		[Category("Relate"),Description("Whether the Control is Read-Only")]
		public bool ReadOnly
		{
			get{return boolReadOnly;}
			// Only the code box is toggled; the description box stays read-only as set in
			// InitializeComponent.
			set{boolReadOnly = value;if(boolReadOnly)DisableControls();else EnableControls();}
		}

		#endregion
		
		#region Constructors
		public CodeNameCollection()
		{
			InitializeComponent();
		}
		#endregion
		
		#region Clean up any resources being used.
		protected override void Dispose( bool disposing){
			if( disposing){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		// user defined methods //
		#region User Defined Methods
		public void DisableControls(){
			this.txtCode.ReadOnly = true;
		}
		public void EnableControls(){
			this.txtCode.ReadOnly = false;
		}
		
		public void CodeKeyDown(Object Sender, KeyEventArgs e)
		{
			// Enter or Down moves focus forward past this whole control on the parent form, and Up
			// moves it backward, so the control must be hosted on a form.
			if(e.KeyCode.ToString()=="Return"||e.KeyCode.ToString()=="Enter")
				this.ParentForm.SelectNextControl(this,true,true,true,false);			
			if(e.KeyCode.ToString()=="Down")
				this.ParentForm.SelectNextControl(this,true,true,true,false);
			if(e.KeyCode.ToString()=="Up")
				this.ParentForm.SelectNextControl(this,false,true,true,false);
		}
		
		public void DescriptionKeyDown(Object Sender, KeyEventArgs e)
		{
			if(e.KeyCode.ToString()=="Return"||e.KeyCode.ToString()=="Down"||e.KeyCode.ToString()=="Enter")
				this.ParentForm.SelectNextControl(this,true,true,true,false);						
			// Unlike the other keys, Up here steps back from the active child inside this control,
			// for example from the description box to the code box.
			if(e.KeyCode.ToString()=="Up")
				this.SelectNextControl(this.ActiveControl,false,true,true,false);
		}

		private void ArrangeFieldWidth(int intWidth)
		{
			try
			{
				this.txtCode.Width           = intWidth;
				this.txtDescription.Left   = this.txtCode.Right + 4;
				// Example: a control width of 254 and a code width of 80 give Left 84 and width
				// 168, the designer's layout.
				this.txtDescription.Width  = this.Width - this.txtCode.Width - 6;
			}catch{}
		}

		private void CodeNameCollection_Resize(object sender, System.EventArgs e)
		{
			try
			{				
				// Only the width is recomputed, and the Left set by the designer or
				// ArrangeFieldWidth is kept.
				this.txtDescription.Width  = this.Width - this.txtCode.Width - 6;
			}catch{}
		}

		#endregion
	}

}
