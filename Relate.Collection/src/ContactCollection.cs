/*
 * A WinForms user control that edits two contacts. Each contact has a name text editor with a
 * "..." button, a position combo box and two link-styled labels. The name and position properties
 * read from and write straight to those editors. The gender and salutation properties only hold
 * strings and have no control behind them. Setting a layout property recomputes the child
 * controls' positions or widths through the private arrange helpers, and the Up and Down arrow
 * keys in the name editors move focus between fields.
 */
namespace Relate.Collection {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Relate.Controls;
    using System.Resources;
    using DevExpress.XtraEditors.Repository;

    public class ContactCollection : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Only 3 pixels high and 700 wide, so it draws as a horizontal rule across the top of the
        /// control; no layout helper moves it.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        public Relate.Controls.RelateLabel lblPosition1;
        public Relate.Controls.RelateLabel lblPosition2;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Layout defaults that are applied only when the matching property setter runs; with the
        /// label left at 15, a separation of 113 gives the designer's editor left of 128.
        /// </summary>
        private int intSeparation = 113;
        private int intInputFieldWidth = 190;
        private int intTopSeparation = 15;
        private int intVerticalSpacing = 5;

        /// <summary>
        /// Cache fields for the editor-backed properties; each getter refreshes them from its
        /// editor first, so the on-screen text always wins over a stale cached value.
        /// </summary>
        private string strContact1;
        private string strContact2;
        private string strPosition1;
        private string strPosition2;
        /// <summary>
        /// Plain storage with no control attached; these values change only through their
        /// properties.
        /// </summary>
        private string strGender1;
        private string strFormalSalutation1;
        private string strInFormalSalutation1;
        private string strGender2;
        private string strFormalSalutation2;
        public Relate.Controls.RelateComboBox cmbPosition2;
        public Relate.Controls.RelateComboBox cmbPosition1;
        public Relate.Controls.RelateLabel lbl_Contact1;
        public Relate.Controls.RelateLabel lbl_Contact2;
        public Relate.Controls.RelateTextEdit txtContact1;
        public Relate.Controls.RelateTextEdit txtContact2;
        public Relate.Controls.RelateButton btnContact1;
        public Relate.Controls.RelateButton btnContact2;
        private string strInFormalSalutation2;
        
		/// <summary>
		/// Builds the child controls with fixed designer coordinates; the layout fields above are
		/// not reapplied here.
		/// </summary>
		public ContactCollection()
		{

			InitializeComponent();
		}

        // Dispose
		protected override void Dispose( bool disposing )
		{
			// Releases the component container only on an explicit Dispose, not when called from a
			// finalizer; the base call runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        // InitializeComponent
		private void InitializeComponent()
		{
			this.lblPosition1 = new Relate.Controls.RelateLabel();
			this.lblPosition2 = new Relate.Controls.RelateLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmbPosition2 = new Relate.Controls.RelateComboBox();
			this.cmbPosition1 = new Relate.Controls.RelateComboBox();
			this.lbl_Contact1 = new Relate.Controls.RelateLabel();
			this.lbl_Contact2 = new Relate.Controls.RelateLabel();
			this.txtContact1 = new Relate.Controls.RelateTextEdit();
			this.txtContact2 = new Relate.Controls.RelateTextEdit();
			this.btnContact1 = new Relate.Controls.RelateButton();
			this.btnContact2 = new Relate.Controls.RelateButton();
			((System.ComponentModel.ISupportInitialize)(this.cmbPosition2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPosition1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContact1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContact2.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPosition1
			// 
			this.lblPosition1.AutoSize = true;
			this.lblPosition1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblPosition1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblPosition1.ForeColor = System.Drawing.Color.Blue;
			this.lblPosition1.Location = new System.Drawing.Point(15, 45);
			this.lblPosition1.Name = "lblPosition1";
			this.lblPosition1.ReadOnly = false;
			this.lblPosition1.Size = new System.Drawing.Size(44, 13);
			this.lblPosition1.TabIndex = 51;
			this.lblPosition1.Text = "Position";
			// 
			// lblPosition2
			// 
			this.lblPosition2.AutoSize = true;
			this.lblPosition2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblPosition2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblPosition2.ForeColor = System.Drawing.Color.Blue;
			this.lblPosition2.Location = new System.Drawing.Point(15, 97);
			this.lblPosition2.Name = "lblPosition2";
			this.lblPosition2.ReadOnly = false;
			this.lblPosition2.Size = new System.Drawing.Size(44, 13);
			this.lblPosition2.TabIndex = 53;
			this.lblPosition2.Text = "Position";
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(0, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(700, 3);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// cmbPosition2
			// 
			this.cmbPosition2.EnterMoveNextControl = true;
			this.cmbPosition2.ItemHeight = 7;
			this.cmbPosition2.Location = new System.Drawing.Point(128, 93);
			this.cmbPosition2.MaxLength = 50;
			this.cmbPosition2.MustBeValid = true;
			this.cmbPosition2.Name = "cmbPosition2";
			this.cmbPosition2.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmbPosition2.Properties.Appearance.Options.UseFont = true;
			this.cmbPosition2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbPosition2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.cmbPosition2.Properties.MaxLength = 50;
			this.cmbPosition2.ReadOnly = false;
			this.cmbPosition2.Size = new System.Drawing.Size(190, 20);
			this.cmbPosition2.Sorted = false;
			this.cmbPosition2.TabIndex = 3;
			this.cmbPosition2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbPosition2_KeyDown);
			// 
			// cmbPosition1
			// 
			this.cmbPosition1.EnterMoveNextControl = true;
			this.cmbPosition1.ItemHeight = 7;
			this.cmbPosition1.Location = new System.Drawing.Point(128, 41);
			this.cmbPosition1.MaxLength = 50;
			this.cmbPosition1.MustBeValid = true;
			this.cmbPosition1.Name = "cmbPosition1";
			this.cmbPosition1.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmbPosition1.Properties.Appearance.Options.UseFont = true;
			this.cmbPosition1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmbPosition1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.cmbPosition1.Properties.MaxLength = 50;
			this.cmbPosition1.ReadOnly = false;
			this.cmbPosition1.Size = new System.Drawing.Size(190, 20);
			this.cmbPosition1.Sorted = false;
			this.cmbPosition1.TabIndex = 1;
			// 
			// lbl_Contact1
			// 
			this.lbl_Contact1.AutoSize = true;
			this.lbl_Contact1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbl_Contact1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lbl_Contact1.ForeColor = System.Drawing.Color.Blue;
			this.lbl_Contact1.Location = new System.Drawing.Point(15, 19);
			this.lbl_Contact1.Name = "lbl_Contact1";
			this.lbl_Contact1.ReadOnly = false;
			this.lbl_Contact1.Size = new System.Drawing.Size(54, 13);
			this.lbl_Contact1.TabIndex = 50;
			this.lbl_Contact1.TabStop = true;
			this.lbl_Contact1.Text = "Contact 1";
			// 
			// lbl_Contact2
			// 
			this.lbl_Contact2.AutoSize = true;
			this.lbl_Contact2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbl_Contact2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lbl_Contact2.ForeColor = System.Drawing.Color.Blue;
			this.lbl_Contact2.Location = new System.Drawing.Point(15, 71);
			this.lbl_Contact2.Name = "lbl_Contact2";
			this.lbl_Contact2.ReadOnly = false;
			this.lbl_Contact2.Size = new System.Drawing.Size(54, 13);
			this.lbl_Contact2.TabIndex = 52;
			this.lbl_Contact2.TabStop = true;
			this.lbl_Contact2.Text = "Contact 2";
			// 
			// txtContact1
			// 
			this.txtContact1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtContact1.EditValue = "";
			this.txtContact1.EnterMoveNextControl = true;
			this.txtContact1.Location = new System.Drawing.Point(128, 15);
			this.txtContact1.MaxLength = 100;
			this.txtContact1.Name = "txtContact1";
			this.txtContact1.PasswordChar = '\0';
			this.txtContact1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.txtContact1.Properties.MaxLength = 100;
			this.txtContact1.ReadOnly = false;
			this.txtContact1.Size = new System.Drawing.Size(176, 20);
			this.txtContact1.TabIndex = 0;
			this.txtContact1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtContact1_KeyDown);
			// 
			// txtContact2
			// 
			this.txtContact2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtContact2.EditValue = "";
			this.txtContact2.EnterMoveNextControl = true;
			this.txtContact2.Location = new System.Drawing.Point(128, 67);
			this.txtContact2.MaxLength = 100;
			this.txtContact2.Name = "txtContact2";
			this.txtContact2.PasswordChar = '\0';
			this.txtContact2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.txtContact2.Properties.MaxLength = 100;
			this.txtContact2.ReadOnly = false;
			this.txtContact2.Size = new System.Drawing.Size(176, 20);
			this.txtContact2.TabIndex = 2;
			this.txtContact2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtContact2_KeyDown);
			// 
			// btnContact1
			// 
			this.btnContact1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnContact1.Appearance.Options.UseFont = true;
			this.btnContact1.Location = new System.Drawing.Point(303, 15);
			this.btnContact1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.btnContact1.Name = "btnContact1";
			this.btnContact1.Size = new System.Drawing.Size(15, 20);
			this.btnContact1.TabIndex = 54;
			this.btnContact1.TabStop = false;
			this.btnContact1.Text = "...";
			// 
			// btnContact2
			// 
			this.btnContact2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnContact2.Appearance.Options.UseFont = true;
			this.btnContact2.Location = new System.Drawing.Point(303, 67);
			this.btnContact2.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.btnContact2.Name = "btnContact2";
			this.btnContact2.Size = new System.Drawing.Size(15, 20);
			this.btnContact2.TabIndex = 55;
			this.btnContact2.TabStop = false;
			this.btnContact2.Text = "...";
			// 
			// ContactCollection
			// 
			this.Controls.Add(this.btnContact2);
			this.Controls.Add(this.btnContact1);
			this.Controls.Add(this.txtContact2);
			this.Controls.Add(this.txtContact1);
			this.Controls.Add(this.lbl_Contact2);
			this.Controls.Add(this.lbl_Contact1);
			this.Controls.Add(this.cmbPosition1);
			this.Controls.Add(this.cmbPosition2);
			this.Controls.Add(this.lblPosition2);
			this.Controls.Add(this.lblPosition1);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ContactCollection";
			this.Size = new System.Drawing.Size(320, 120);
			((System.ComponentModel.ISupportInitialize)(this.cmbPosition2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmbPosition1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContact1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtContact2.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

    #region Public Properties
        // Gap between the field and label text
        [Category("Relate"),
         Description("Separation of left co-ordinates between label and controls in pixels")]
		public int Separation
		{
			get {return this.intSeparation;}
            set 
            {
                // Stores the gap, then moves every editor and both buttons horizontally relative
                // to lblPosition1.
                intSeparation = value;
                ArrangeFieldLeft(intSeparation);
            }
		}

        
        // Vertical gap between the groupbox and first field
        [Category("Relate"),
         Description("Separation of top co-ordinates between header and controls in pixels")]
        public int TopSeparation
        {
			get {return this.intTopSeparation;}
            set 
            {
                // Any change re-stacks all four rows from the new top, using the current vertical
                // spacing.
                intTopSeparation = value;
                ArrangeFieldTopandSpacing(intTopSeparation, intVerticalSpacing);
            }
        }

        [Category("Relate"),
         Description("Vertical Spacing between controls in pixels")]
        public int VerticalSpacing
        {
			get {return this.intVerticalSpacing;}
            set 
            {
                // Shares the stacking helper with TopSeparation, so both values are applied
                // together on each change.
                intVerticalSpacing = value;
                ArrangeFieldTopandSpacing(intTopSeparation, intVerticalSpacing);
            }
        }

        // The width of all input fields
        [Category("Relate"),
         Description("Width of Input fields in pixel")]
		public int InputFieldWidth
		{
			get {return this.intInputFieldWidth;}
			set {
                // Resizes all four editors and repositions both buttons so each button stays at
                // the right end of its text editor.
                this.intInputFieldWidth = value;
                // Update the fields
                ArrangeFieldWidth(intInputFieldWidth);
            }
		}

        // Contact 1
        [Category("Relate"),
         Description("First Contact Name")]
		public string Contact1
		{
          get {
                // Reads the editor's current text rather than the last assigned value, so typed
                // input is returned.
                this.strContact1 = this.txtContact1.Text;
                return this.strContact1;
            }
          set {
                this.strContact1 = value;
                this.txtContact1.Text = this.strContact1;
            } 
		}

        // Contact 2
        [Category("Relate"),
         Description("Second Contact Name")]
		public string Contact2
		{
          get {
                this.strContact2 = this.txtContact2.Text;
                return this.strContact2;
            }
		  set {
                // Writes through to the editor immediately, so the new name is shown at once.
                this.strContact2 = value;
                this.txtContact2.Text = this.strContact2;;
            } 
		}
		
		// Position 1
        [Category("Relate"),
         Description("First Position Name")]
		public string Position1
		{
          get {
                // Returns the combo's displayed text, which the setter can assign directly.
                this.strPosition1 = this.cmbPosition1.Text;
                return this.strPosition1;
            }
		  set {
                this.strPosition1 = value;
                this.cmbPosition1.Text = this.strPosition1;
            } 
		}

        // Position 2
        [Category("Relate"),
         Description("Second Position Name")]
		public string Position2
		{
          get {
                this.strPosition2 = this.cmbPosition2.Text;
                return this.strPosition2;
            }
		  set {
                this.strPosition2 = value;
                this.cmbPosition2.Text = this.strPosition2;;
            } 
		}

        // Gender 1
        [Category("Relate"),
         Description("First Gender - Male/Female")]
		public string Gender1
		{
          get {
                return this.strGender1;
            }
          set {
                // The value is only stored; nothing in this control reads or displays it.
                this.strGender1 = value;
            } 
		}

        // FormalSalutation 1
        [Category("Relate"),
         Description("First Formal Salutation")]
		public string FormalSalutation1
		{
          get {
                return this.strFormalSalutation1;
            }
          set {
                this.strFormalSalutation1 = value;
            } 
		}

        // InFormalSalutation1 
        [Category("Relate"),
         Description("First InFormal Salutation")]
		public string InFormalSalutation1
		{
          get {
                return this.strInFormalSalutation1;
            }
          set {
                this.strInFormalSalutation1 = value;
            } 
		}

        // Gender 2
        [Category("Relate"),
         Description("Second Gender - Male/Female")]
		public string Gender2
		{
          get {
                return this.strGender2;
            }
          set {
                this.strGender2 = value;
            } 
		}

        // FormalSalutation 2
        [Category("Relate"),
         Description("Second Formal Salutation")]
		public string FormalSalutation2
		{
          get {
                return this.strFormalSalutation2;
            }
          set {
                this.strFormalSalutation2 = value;
            } 
		}
        // InFormalSalutation 2
        [Category("Relate"),
         Description("Second InFormal Salutation")]
		public string InFormalSalutation2
		{
          get {
                return this.strInFormalSalutation2;
            }
          set {
                this.strInFormalSalutation2 = value;
            } 
		}

    #endregion "Public Properties"

    #region Public Functions
        // Enable Controls
        public void EnableControls()
        {
            // Enables all ten interactive children together, including the labels and both "..."
            // buttons.
            txtContact1.Enabled = true;                        
            cmbPosition1.Enabled = true;
            txtContact2.Enabled = true;
            cmbPosition2.Enabled = true;
            lblPosition1.Enabled = true;
            lbl_Contact1.Enabled = true; 
            lblPosition2.Enabled = true;
            lbl_Contact2.Enabled = true;
            btnContact1.Enabled = true;
            btnContact2.Enabled = true;
        }

        // Disable Controls
        public void DisableControls()
        {
            // Mirror of EnableControls; the group box rule is left untouched in both.
            txtContact1.Enabled = false;                        
            cmbPosition1.Enabled = false;
            txtContact2.Enabled = false;
            cmbPosition2.Enabled = false;
            lblPosition1.Enabled = false;
            lbl_Contact1.Enabled = false;
            lblPosition2.Enabled = false;
            lbl_Contact2.Enabled = false;
            btnContact1.Enabled = false;
            btnContact2.Enabled = false;
        }
    #endregion "Public Functions"

    #region Private Functions
        // Arrange Field Width
        private void ArrangeFieldWidth(int intWidth)
        {
            // Arrange control widths
            txtContact1.Width = intWidth - 14;
            // Text editors are 14 pixels narrower than the combos so that each editor plus its
            // 15-pixel button, overlapping by one pixel, ends flush with the combo: width 190
            // gives 176, the button sits at 128+176-1=303 and ends at 318, which is 128+190.
            txtContact2.Width = intWidth - 14;
            cmbPosition1.Width = intWidth;
            cmbPosition2.Width = intWidth;

            // Change Next Arrow Position
            btnContact1.Left = txtContact1.Left + txtContact1.Width - 1;
            btnContact2.Left = txtContact2.Left + txtContact2.Width - 1;
        }

        // Arrange Field Left
        private void ArrangeFieldLeft(int intSep)
        {
            // All four editors align to lblPosition1's left edge, even those on other rows, so the
            // labels are assumed to share one left coordinate.
            txtContact1.Left = lblPosition1.Left + intSep;
            txtContact2.Left = lblPosition1.Left + intSep;
            cmbPosition1.Left = lblPosition1.Left + intSep;
            cmbPosition2.Left = lblPosition1.Left + intSep;

            // Change Next Arrow Position
            btnContact1.Left = txtContact1.Left + txtContact1.Width - 1;
            // Editors have just moved, so each button is recomputed from its editor's new left and
            // width to stay attached.
            btnContact2.Left = txtContact2.Left + txtContact2.Width - 1;
        }

        // Arrange the Top and Spacing
        private void ArrangeFieldTopandSpacing(int intTop, int intSpacing)
        {

            // Stacks the rows in a fixed order, each one placed below the previous editor's Height
            // plus the spacing; with top 15, 20-pixel heights and spacing 5, the rows land at 15,
            // 40, 65 and 90.
            txtContact1.Top = intTop;
            // Each label sits 4 pixels below the top of its editor.
            lbl_Contact1.Top = txtContact1.Top + 4;
            cmbPosition1.Top = txtContact1.Top + txtContact1.Height + intSpacing;
            lblPosition1.Top = cmbPosition1.Top + 4;
            txtContact2.Top = cmbPosition1.Top + cmbPosition1.Height + intSpacing;
            lbl_Contact2.Top = txtContact2.Top + 4;
            cmbPosition2.Top = txtContact2.Top + txtContact2.Height + intSpacing;
            lblPosition2.Top = cmbPosition2.Top + 4;
            // Buttons follow their text editors vertically, matching the same rows.
            btnContact1.Top = txtContact1.Top;
            btnContact2.Top = txtContact2.Top;
        }

    #endregion "Private Functions"

    #region Field Events
        // Contact1 KeyDown Event
        private void txtContact1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Down moves focus forward within this control, wrapping at the end. Up on the first
            // field hands focus to the parent form, which selects the control before this whole
            // user control, so focus leaves the collection.
            if (e.KeyData == Keys.Down) this.SelectNextControl(this.ActiveControl,true, true, true, false);
            if (e.KeyData == Keys.Up) this.ParentForm.SelectNextControl(this,false, true, true, false);
        }

        // Contact2 KeyDown Event
        private void txtContact2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.Down) this.SelectNextControl(this.ActiveControl,true, true, true, false);
            // Unlike the first contact, Up here stays inside this control and moves to the
            // previous tab stop.
            if (e.KeyData == Keys.Up) this.SelectNextControl(this.ActiveControl,false, true, true, false);
        }

        // Position 2 KeyDown Event
        private void cmbPosition2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }
    #endregion "Field Events"


	}
}
