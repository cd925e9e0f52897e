/*
 * A MenuItem that, when owner-drawn, paints an optional 16x16 icon in a left margin, a sunken box
 * for checked items and greyed text for disabled ones. Each constructor overload passes its values
 * to the five-argument one. The text-only overload turns owner drawing off, which the menus rely
 * on for "-" separators. The measure and draw handlers share the fixed margin and a row height
 * worked out once from the system menu font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Relate.Controls
{
	internal class TreeListMenuItem : MenuItem
	{		
		private Bitmap image = null;
		private bool		compsiteWidth;
		/// <summary>
		/// Width in pixels of the icon margin, and also the minimum row height.
		/// </summary>
		private const int	indention = 20;
		private int			textheight;
		
		public TreeListMenuItem(string s): this(s, null, null, false, false) {}
		public TreeListMenuItem(string s, EventHandler e): this(s, e, null, true, false) {}
		public TreeListMenuItem(string s, EventHandler e, Image im): this(s, e, im, true, false) {}
		public TreeListMenuItem(string s, EventHandler e, Image im, bool ownerdraw): this(s, e, im, ownerdraw, false) {}
		public TreeListMenuItem(string s, EventHandler e, Image im, bool ownerdraw, bool compositewidth) 
		{
			compsiteWidth = compositewidth;
			Text = s;
			Click += e;
			image = (Bitmap)im;
			if(image != null) image.MakeTransparent();
			DrawItem +=new DrawItemEventHandler(mi_DrawItem);
			MeasureItem +=new MeasureItemEventHandler(mi_MeasureItem);
			OwnerDraw = ownerdraw;
			// Row height is the menu font height plus 4, but never less than 20, so a 16-pixel
			// icon fits. For example, a 13-pixel font gives max(17, 20) = 20.
			textheight = Math.Max(SystemInformation.MenuFont.Height + 4, indention);
		}

		private void mi_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemWidth = (int)e.Graphics.MeasureString(Text, SystemInformation.MenuFont).Width;
			e.ItemHeight = textheight;
			// With compositewidth set, the margin width is added to the measured text width.
			if(compsiteWidth) e.ItemWidth += indention;
		}
		
		private void mi_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem m = sender as MenuItem;
			SolidBrush b = new SolidBrush(e.ForeColor);
			// Text begins 4 pixels past the margin. Text and icon are each centred vertically
			// within textheight.
			int x = e.Bounds.Left + indention + 4;
			int y = e.Bounds.Top + (textheight - e.Font.Height)/2;
			int iy = e.Bounds.Top + (textheight - 16)/2;
			// The icon box sits 4 pixels from the left. With an image it grows by one pixel on
			// each side, so the sunken border for a checked item frames the icon.
			Rectangle r = new Rectangle(4, iy, 16, 16);
			Graphics g = e.Graphics;
			if(image != null) 
			{
				r.Inflate(1, 1);
			}
		
			e.DrawBackground();
			e.DrawFocusRectangle();
			// Items that are not selected are filled with the control colour. If also disabled, a
			// white copy of the text offset by one pixel gives an embossed look under the grey
			// text drawn last.
			if((e.State & DrawItemState.Selected) == 0) 
			{
				g.FillRectangle(new SolidBrush(SystemColors.Control), e.Bounds);
				if((e.State & DrawItemState.Disabled) != 0) 
				{
					b = new SolidBrush(Color.White);
					g.DrawString(m.Text, e.Font, b, x+1, y+1);
				}
			}
			if((e.State & DrawItemState.Checked) != 0) 
			{
				g.FillRectangle(SystemBrushes.ControlLightLight, r);
				ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
				if(image == null) ControlPaint.DrawCheckBox(g, r, ButtonState.Checked | ButtonState.Flat);
			}
			// Disabled items use a grey text brush, get a dark fill when selected, and show their
			// icon in the disabled style.
			if((e.State & DrawItemState.Disabled) != 0) 
			{
				b = new SolidBrush(SystemColors.ControlDark);
				if((e.State & DrawItemState.Selected) != 0) g.FillRectangle(new SolidBrush(SystemColors.ControlDarkDark), e.Bounds);
				if(image != null) ControlPaint.DrawImageDisabled(g, image, 4, iy, Color.Black);
			} 
			else 
			{
				if(image != null) g.DrawImageUnscaled(image, 4, iy);
			}
			// Text is drawn last so it lies over the background, check box and icon.
			g.DrawString(m.Text, e.Font, b, x, y);
		}
	}
}
