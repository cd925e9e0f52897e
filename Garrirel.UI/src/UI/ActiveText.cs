/*
 * Abstract text element that draws its string into an off-screen buffer and then calls the base
 * class Paint with the same Graphics. Text falls back to the value's string form when unset.
 * Setting Text, Font or DisabledColor redraws the element's bounds only when the new value
 * differs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garrirel.UI
{
	public abstract class ActiveText : ActiveComponent
	{
		protected string _Text;
		protected Font _Font;
		protected Color _DisabledColor = SystemColors.GrayText;

		public string Text
		{
			get
			{
				// An empty _Text counts as unset, so the getter returns _Value's string, or else
				// an empty string.
				if ((this._Text != null) && (this._Text != string.Empty))
				{
					return this._Text;
				}
				if (this._Value != null)
				{
					return this._Value.ToString();
				}

				return string.Empty;
			}
			set
			{
				if (value != this._Text)
				{
					this._Text = value;
					this.Invalidate(this._Bounds);
				}
			}
		}

		public Font Font
		{
			get
			{
				if (this._Font == null)
				{
					// Created on first read and kept, so later reads return the same instance.
					this._Font = new Font("Tahoma", 8.25f);
				}

				return this._Font;
			}
			set
			{
				if (value != this._Font)
				{
					this._Font = value;
					this.Invalidate(this._Bounds);
				}
			}
		}

		public Color DisabledColor
		{
			get
			{
				return this._DisabledColor;
			}
			set
			{
				if (value != this._DisabledColor)
				{
					this._DisabledColor = value;
					this.Invalidate(this._Bounds);
				}
			}
		}

		public ActiveText() : base()
		{
		}

		public ActiveText(object value) : this()
		{
			if (value != null)
			{
				this._Value = value;
			}
			else
			{
				// A null value leaves the element disabled, so it paints in DisabledColor without
				// an underline.
				this.Enabled = false;
			}
		}

		public ActiveText(object value, string text) : this(value)
		{
			this._Text = text;
		}

		public override void Paint(Graphics g)
		{
			if ((this._Bounds != Rectangle.Empty) && (this.Buffer != null))
			{
				// Cleared first, so a hidden element copies a blank buffer, not its last text.
				Buffer.Clear(Color.Transparent);
				if (this._Visible)
				{
					Font drawFont = this.Font;
					Color drawColor = this._DisabledColor;
					// The origin is zero because text goes into the element's own buffer, not onto
					// g.
					Rectangle innerBounds = new Rectangle(0, 0, this._Bounds.Width, this._Bounds.Height);
					if (this._Enabled)
					{
						drawFont = new Font(drawFont, FontStyle.Underline);
						drawColor = Color.Blue;
					}
					// These checks run in order, so pressed beats hot, and hot beats the enabled
					// blue.
					if (this._Hot)
					{
						drawColor = Color.LightSlateGray;
					}
					if (this._Pressed)
					{
						drawColor = Color.Red;
					}
					if (this._Focused)
					{
						ControlPaint.DrawFocusRectangle(g, this._Bounds);
					}

					Buffer.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
					Buffer.DrawString(this.Text, drawFont, new SolidBrush(drawColor), innerBounds);
				}

				base.Paint(g);
			}
		}

	}
}
