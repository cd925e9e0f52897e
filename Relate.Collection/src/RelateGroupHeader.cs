/*
 * Draws a header strip: a 3-pixel-high GroupBox acts as a horizontal line, with either a 32x32
 * picture or a caption over its left end. ShowImage and ShowCaption exclude each other, and each
 * sets the height to 40 or 15 pixels and moves the line to match.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Relate.Controls;

namespace Relate.Collection
{
	public class RelateGroupHeader : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Bitmap IMG = new Bitmap(32,32);
		private bool ShowImg = true;
		private bool ShowLbl = false;
		private string LabelCaption = "";
		private System.Windows.Forms.Panel PicturePanel;
		private System.Windows.Forms.GroupBox GroupBox;
		private Controls.RelatePictureBox PictureBox;
		private System.Windows.Forms.Label Label;

		public RelateGroupHeader()
		{
			InitializeComponent();
			// In this order, the control starts in the 40-pixel picture layout with the caption
			// hidden.
			this.ShowImage = true;
			this.ShowCaption = false;
			//--- Nelze focusovat ---
			this.TabStop = false;
		}

		#region Component Designer generated code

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

		#endregion

		public Bitmap Image
		{
			get
			{
				return this.IMG;
			}

			set
			{
				IMG = value;
				// This changes the given bitmap in place.
				IMG.MakeTransparent();
				this.PictureBox.Image = IMG;
			}
		}

		public bool ShowImage
		{
			get
			{
				return this.ShowImg;
			}
			set
			{
				ShowImg = value;

				if (ShowImg)
				{
					// This does not loop back, because ShowCaption only touches ShowImage when it
					// is set to true.
					ShowCaption = false;
					this.Height = 40;
					this.GroupBox.Top = 15;
				}
				else
				{
					this.Height = 15;
					this.GroupBox.Top = 5;
				}

				PicturePanel.Visible = ShowImg;
			}
		}

		public bool ShowCaption
		{
			get
			{
				return this.ShowLbl;
			}
			set
			{
				ShowLbl = value;

				if (ShowLbl)
				{
					// The lines below repeat the 15-pixel layout and move the label to the top.
					ShowImage = false;
					this.Height = 15;
					this.GroupBox.Top = 5;
					this.Label.Top = 0;
				}

				Label.Visible = ShowLbl;
			}
		}

		public string Caption
		{
			get
			{
				return this.LabelCaption;
			}
			set
			{
				LabelCaption = value;
				// The padding spaces keep the line from touching the text, and a null value throws
				// at Trim.
				this.Label.Text = " " + LabelCaption.Trim() + " ";
			}
		}

		#region Komponenty
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.PicturePanel = new System.Windows.Forms.Panel();
			this.PictureBox = new Relate.Controls.RelatePictureBox(this.components);
			this.GroupBox = new System.Windows.Forms.GroupBox();
			this.Label = new System.Windows.Forms.Label();
			this.PicturePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// PicturePanel
			// 
			this.PicturePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																																							 this.PictureBox});
			this.PicturePanel.Location = new System.Drawing.Point(15, 0);
			this.PicturePanel.Name = "PicturePanel";
			this.PicturePanel.Size = new System.Drawing.Size(40, 40);
			this.PicturePanel.TabIndex = 8;
			// 
			// PictureBox
			// 
			this.PictureBox.Location = new System.Drawing.Point(4, 4);
			this.PictureBox.Name = "PictureBox";
			this.PictureBox.Size = new System.Drawing.Size(32, 32);
			this.PictureBox.TabIndex = 0;
			this.PictureBox.TabStop = false;
			this.PictureBox.Transparent = true;
			// 
			// GroupBox
			// 
			this.GroupBox.Location = new System.Drawing.Point(0, 15);
			this.GroupBox.Name = "GroupBox";
			this.GroupBox.Size = new System.Drawing.Size(5000, 3);
			this.GroupBox.TabIndex = 0;
			this.GroupBox.TabStop = false;
			// 
			// Label
			// 
			this.Label.AutoSize = true;
			this.Label.Location = new System.Drawing.Point(15, 10);
			this.Label.Name = "Label";
			this.Label.Size = new System.Drawing.Size(31, 14);
			this.Label.TabIndex = 9;
			this.Label.Text = "Label";
			// 
			// RelateGroupHeader
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.Label,
																																	this.PicturePanel,
																																	this.GroupBox});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "RelateGroupHeader";
			this.Size = new System.Drawing.Size(200, 40);
			this.PicturePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
