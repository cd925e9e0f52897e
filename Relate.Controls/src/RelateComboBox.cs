/*
 * A DevExpress combo box that can limit typing to prefixes of its item list. While MustBeValid is
 * true, OnKeyPress rejects any key that would make the text stop matching the start of some item.
 * OnLeave then completes the text to the first item it prefixes, or clears it. Several properties
 * pass straight through to the editor's Properties, under a "Relate" designer category.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Relate.Controls
{
	public class RelateComboBox : DevExpress.XtraEditors.ComboBoxEdit
	{
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.LookAndFeel.UseDefaultLookAndFeel = true;
			// Adds a drop-down button only when none is present, so recreating the control does
			// not add a second one.
			if (this.Properties.Buttons.Count <= 0)
				this.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});

		}
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Turns prefix filtering and completion on or off; it starts on.
		/// </summary>
		private bool boolMustbeValid = true;

		public RelateComboBox()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.LookAndFeel.UseDefaultLookAndFeel = true;
			this.EnterMoveNextControl = true;
			this.ResumeLayout(false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[CategoryAttribute("Relate")]
		public bool ReadOnly
		{ // whether editable/readonly
			set { this.Properties.ReadOnly = value;}
			get { return this.Properties.ReadOnly;}
		}

		[CategoryAttribute("Relate")]
		public int MaxLength
		{
			set { this.Properties.MaxLength = value; }
			get { return this.Properties.MaxLength; }
		}
		[CategoryAttribute("Relate")]
		public DevExpress.XtraEditors.Controls.ComboBoxItemCollection  Items
		{
			get { return this.Properties.Items; }
		}
		[CategoryAttribute("Relate")]		
		public bool MustBeValid
		{
			set { this.boolMustbeValid = value; }
			get { return this.boolMustbeValid; }
		}

		[CategoryAttribute("Relate")]
		public bool Sorted
		{
			set { this.Properties.Sorted = value;}
			get { return this.Properties.Sorted;}
		}

		[CategoryAttribute("Relate")]
		public int ItemHeight
		{
			// Maps to the number of rows shown in the drop-down list, not to a height in pixels.
			set { this.Properties.DropDownRows = value; }
			get { return this.Properties.DropDownRows; }
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			if (boolMustbeValid)
			{
				// Backspace (8) and Enter (13) always pass through, so the user can delete and
				// confirm.
				if (e.KeyChar == 8 || e.KeyChar == 13)
				{
					base.OnKeyPress(e);
					return;
				}
				foreach (object item1 in this.Properties.Items)
				{
					// The selected text is treated as a trailing, overwritable tail. For items
					// Apple and Banana, with text "Ap" and nothing selected, typing 'p' gives
					// "APP", which matches "Apple" and is allowed. Typing 'x' matches nothing. The
					// length check keeps Substring within items shorter than the new text.
					if(!(item1.ToString().Length < this.Text.Length-this.SelectedText.Length+1))
						if (item1.ToString().Substring(0, this.Text.Length-this.SelectedText.Length + 1).ToUpper() == this.Text.Substring(0, this.Text.Length - this.SelectedText.Length).ToUpper() + e.KeyChar.ToString().ToUpper())
						{
							e.Handled=false;
							base.OnKeyPress(e);
							return;
						}
				}
				// No item matched, so the keystroke is swallowed.
				e.Handled = true;
			}
			else
			{
				base.OnKeyPress(e);
			}
		}
		protected override void OnClick(System.EventArgs e)		
		{
			base.OnClick (e);
		}
		protected override void OnEnter(System.EventArgs e)	
		{
			base.OnEnter (e);
			// Selecting everything on entry lets the first key typed replace the old value.
			this.SelectAll();
		}
		protected override void OnKeyUp(KeyEventArgs e)	
		{
			base.OnKeyUp (e);
		}
		protected override void OnLeave(System.EventArgs e)
		{
			base.OnLeave (e);
			// Typing "ban" and leaving sets the text to "Banana". Text that prefixes no item is
			// cleared. Read-only and empty boxes are left alone.
			if(boolMustbeValid && this.Text.Length > 0 && !ReadOnly)
			{
				foreach (object item1 in this.Properties.Items)
				{
					if(!(item1.ToString().Length < this.Text.Length))
					if(item1.ToString().Substring(0,this.Text.Length).ToUpper() == this.Text.ToUpper())
					{
						this.Text=item1.ToString();
						return;
					}
				}
				this.Text = "";
			}
		}
	}
}
