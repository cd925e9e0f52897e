using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Relate.Collection
{
	/// <summary>
	/// Input panel for the address of a contact.
	/// </summary>
	public class AddressCollection : System.Windows.Forms.UserControl
	{
		#region Control Definition
		public Relate.Controls.RelateLabel lblAddress;
		public Relate.Controls.RelateMemoEdit txtAddress;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		/// <summary>
		/// Public Constructor
		/// </summary>
		public AddressCollection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region Protected Method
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

		#region Private Variables
		private bool boolReadOnly = false;
		#endregion

		#region Public Properties
		/// <summary>
		/// Whether the Control is Read-Only
		/// </summary>
		[Category("Relate"),Description("Whether the Control is Read-Only")]
		public bool ReadOnly
		{
			get{ return boolReadOnly; }
			set
			{
				boolReadOnly = value;
				// The address label follows the panel, so a locked address no longer looks like
				// a link.
				txtAddress.ReadOnly = boolReadOnly;
				lblAddress.ReadOnly = boolReadOnly;
			}
		}
		#endregion

		#region Control Initialisation
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAddress = new Relate.Controls.RelateLabel();
			this.txtAddress = new Relate.Controls.RelateMemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddress.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(16, 15);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.TabIndex = 0;
			this.lblAddress.Text = "Address";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(120, 12);
			this.txtAddress.MaxLength = 255;
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(168, 72);
			this.txtAddress.TabIndex = 1;
			// 
			// AddressCollection
			// 
			this.Controls.Add(this.txtAddress);
			this.Controls.Add(this.lblAddress);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "AddressCollection";
			this.Size = new System.Drawing.Size(296, 96);
			((System.ComponentModel.ISupportInitialize)(this.txtAddress.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
