/*
 * A Label subclass that paints its own text plus a horizontal rule at mid height across the space
 * the text leaves free. The text sits at the left or right edge depending on TextAlign, and the
 * rule runs from the text to the far edge. BorderStyle picks a single line, a two-line groove or
 * ridge, or no rule; Gradient fades the line into BackColor away from the text. Every appearance
 * setter and every resize invalidates, so the rule is redrawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Garrirel.UI
{
	public class Label : System.Windows.Forms.Label
	{
		private BorderStyle _BorderStyle;
		[Description("Style of the line."),
		Category("Appearance"),
		Browsable(true)]
		public BorderStyle BorderStyle
		{
			get{return _BorderStyle;}
			set
			{
				this._BorderStyle = value;
				this.Invalidate();
			}
		}

		private Color _BorderColor;
		[Description("Color of the solid line."),
		Category("Appearance"),
		Browsable(true)]
		public Color BorderColor
		{
			get{return _BorderColor;}
			set
			{
				_BorderColor = value;
				this.Invalidate();
			}
		}

		bool _Gradient;
		[Category("Appearance"),
		Browsable(true),
		Description("Gradients the line into the backcolor.")]

		public bool Gradient
		{
			get{return _Gradient;}
			set
			{
				_Gradient = value;
				this.Invalidate();
			}
		}

		private bool _UseBackColorForGroove;
		[Category("Appearance"),
		Browsable(true),
		Description("Uses the back color to tint the groove border. (Only recommended for colored backgrounds)")]
		public bool UseBackColorForGroove
		{
			get{return _UseBackColorForGroove;}
			set
			{
				_UseBackColorForGroove = value;
				this.Invalidate();
			}
		}


		public Label()
		{
			Resize += new EventHandler(Panel_Resize);

			// Sets the field directly, making Groove the default; BorderColor goes through its
			// setter, which only adds an invalidate.
			this._BorderStyle = BorderStyle.Groove;
			this.BorderColor = Color.Black;

			// UserPaint hands all drawing to OnPaint; the buffering styles avoid flicker while the
			// rule is redrawn.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}


		/// <summary>
		/// Only the horizontal part of TextAlign is used; top, middle and bottom variants are all
		/// drawn vertically centred.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) 
		{
			Graphics g = e.Graphics;
			SizeF size = e.Graphics.MeasureString(this.Text, this.Font);
			
			// Both ends start at mid height (integer division), and the switch below sets their X.
			PointF point1 = new PointF(0, Height / 2);
			PointF point3 = new PointF(0, Height / 2);
			Color backColor = this.BackColor;
			Color borderColor = this.BorderColor;
			Color borderShadowColor = SystemColors.ControlDark;
			Color borderHighlightColor = Color.White;

			// Half-transparent shadow and highlight let the background colour show through the
			// groove or ridge.
			if(_UseBackColorForGroove) 
			{
				borderShadowColor = Color.FromArgb(128, SystemColors.ControlDarkDark);
				borderHighlightColor = Color.FromArgb(128, Color.White);
			}
			

			// True when the text is on the right, so gradients run from BackColor at the left edge
			// to the line colour next to the text.
			bool SolidTowardsLeft = true;

			switch(TextAlign) 
			{
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					// Example: Width 200 and text width 50 put the text at x 147 and the rule from
					// x 3 to 145.
					e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), this.Width - (size.Width + 3), (this.Height / 2) - (size.Height / 2));
					point1.X = 3;
					point3.X = this.Width - (size.Width + 5);
					SolidTowardsLeft = true;
					break;
				
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
				default:
					e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), 3, (this.Height / 2) - (size.Height / 2));
					// Example: text width 50 puts the text at x 3 and the rule from x 55 to Width
					// minus 3; the width is truncated to an int.
					point1.X = ((int)size.Width) + 5;
					point3.X = this.Width - 3;
					SolidTowardsLeft = false;
					break;
			}

			// The text is still drawn when no rule is.
			if(BorderStyle == BorderStyle.None)
				return;

			// A gradient needs a positive-width rectangle, so when the text fills the label only a
			// gradient rule is skipped; a plain line is still drawn.
			if(_Gradient && ((int)point3.X) - ((int)point1.X) <= 0)
				return;

			switch(this.BorderStyle) 
			{
				case BorderStyle.Solid:
					if(!_Gradient)
						g.DrawLine(new Pen(borderColor), point1, point3);
					else
					{
						// A one-pixel-high rectangle from point1 to point3 takes the place of the
						// line when it must carry a gradient.
						Rectangle rect = new Rectangle((int)point1.X, (int)point1.Y, ((int)point3.X) - ((int)point1.X), 1);
						using (LinearGradientBrush brush = new LinearGradientBrush(rect,
							SolidTowardsLeft ? backColor : borderColor,
							SolidTowardsLeft ? borderColor : backColor,
							LinearGradientMode.Horizontal)) {
								g.FillRectangle(brush, rect);
						}
					}
					break;
				// Dark line on top with a light line one pixel below; Ridge reverses the order.
				case BorderStyle.Groove:
					if(!_Gradient)
					{
						g.DrawLine(new Pen(borderShadowColor), point1, point3);
						point1.Y += 1;
						point3.Y += 1;
						g.DrawLine(new Pen(borderHighlightColor), point1, point3);
					}
					else
					{
						Rectangle rect = new Rectangle((int)point1.X, (int)point1.Y, ((int)point3.X) - ((int)point1.X), 1);
						using (LinearGradientBrush brush = new LinearGradientBrush(rect,
								   SolidTowardsLeft ? backColor : borderShadowColor,
								   SolidTowardsLeft ? borderShadowColor : backColor ,
								   LinearGradientMode.Horizontal)) {
							g.FillRectangle(brush, rect);
						}
						// The second gradient strip sits one pixel lower, matching the plain-line
						// offset.
						rect.Y += 1;
						using (LinearGradientBrush brush = new LinearGradientBrush(rect,
								   SolidTowardsLeft ? backColor : borderHighlightColor,
								   SolidTowardsLeft ? borderHighlightColor : backColor,
								   LinearGradientMode.Horizontal)) {
							g.FillRectangle(brush, rect);
						}
					}
					break;

				case BorderStyle.Ridge:
					if(!_Gradient)
					{
						g.DrawLine(new Pen(borderHighlightColor), point1, point3);
						point1.Y += 1;
						point3.Y += 1;
						g.DrawLine(new Pen(borderShadowColor), point1, point3);
					}
					else
					{
						Rectangle rect = new Rectangle((int)point1.X, (int)point1.Y, ((int)point3.X) - ((int)point1.X), 1);
						using (LinearGradientBrush brush = new LinearGradientBrush(rect,
								   SolidTowardsLeft ? backColor : borderHighlightColor,
								   SolidTowardsLeft ? borderHighlightColor : backColor,
								   LinearGradientMode.Horizontal)) {
							g.FillRectangle(brush, rect);
						}
						rect.Y += 1;
						using (LinearGradientBrush brush = new LinearGradientBrush(rect,
								   SolidTowardsLeft ? backColor : borderShadowColor,
								   SolidTowardsLeft ? borderShadowColor : backColor,
								   LinearGradientMode.Horizontal)) {
							g.FillRectangle(brush, rect);
						}
					}
					break;
			}
		}


		/// <summary>
		/// Same effect as the ResizeRedraw style set in the constructor: a full repaint on resize.
		/// </summary>
		private void Panel_Resize(object sender, EventArgs e)
		{
			this.Invalidate();
		}
	}
}
