/*
 * A read-only text box switches between its designer height and a fixed 160-pixel height, and
 * grows or shrinks its parent by the same change plus an 8-pixel margin; Expand and Reset work out
 * the offset and MoveControls applies it to Parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garrirel.UI
{
	/// <summary>
	/// A component that dynamically expands when the user wants to see more details.
	/// Expanding or resetting the component resizes its parent by the same amount.
	/// </summary>
	public class ExpandingDetailsBoxControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RichTextBox moreInfoLabel;
		private int collapsedHeight;
		private int expandedHeight = 160;
        private bool expanded = false;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public ExpandingDetailsBoxControl()
		{
			InitializeComponent();
			// This runs after InitializeComponent sets the size to 328x5, so it stores 5.
			collapsedHeight = this.Height; //Initially the height is collapsed.
		}

		public string LongText
		{
			get { return moreInfoLabel.Text; }
			set { moreInfoLabel.Text = value; }
		}

		public void Reset()
		{
			// Starting from 160, this gives 5 - 160 - 8 = -163, which undoes the change Expand
			// made to the parent.
			int ydelta = collapsedHeight - Height - 8;
					
			Height = collapsedHeight;
			MoveControls(ydelta);
			expanded = false;
		}

		public void Expand()
		{
			// With the designer height of 5, this gives 160 - 5 + 8 = 163 pixels added to the
			// parent.
			int ydelta = expandedHeight - collapsedHeight + 8;

			MoveControls(ydelta);
			Height = expandedHeight;
			expanded = true;
		}

		private void MoveControls(int ydelta)
		{
			if(ydelta == 0)
			{
				return;
			}

			this.Parent.Height += ydelta;
		}

		public bool Expanded
		{
			get { return expanded; }
		}


		#region Windows generated code

		private void InitializeComponent()
		{
			this.moreInfoLabel = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// moreInfoLabel
			// 
			this.moreInfoLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.moreInfoLabel.BackColor = System.Drawing.SystemColors.Control;
			this.moreInfoLabel.Location = new System.Drawing.Point(0, 0);
			this.moreInfoLabel.Name = "moreInfoLabel";
			this.moreInfoLabel.ReadOnly = true;
			this.moreInfoLabel.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.moreInfoLabel.Size = new System.Drawing.Size(328, 0);
			this.moreInfoLabel.TabIndex = 4;
			this.moreInfoLabel.Text = "";
			// 
			// ExpandingDetailsBoxControl
			// 
			this.Controls.Add(this.moreInfoLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ExpandingDetailsBoxControl";
			this.Size = new System.Drawing.Size(328, 5);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
