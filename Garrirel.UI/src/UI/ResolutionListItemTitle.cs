using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Garrirel.UI
{
	/// <summary>
	/// Title of a resolution list item, with an expand/collapse glyph.
	/// </summary>
	public class ResolutionListItemTitle : ActiveComponent
	{
		#region Data
		internal ResolutionListItem _Item;
		protected string _Text;
		protected Font _Font;
		#endregion
		#region Properties
		/// <summary>
		/// The text in the title.
		/// </summary>
		public string Text
		{
			get {return _Text;}
			// Invalidation happens only when the text actually changes.
			set {if (value != _Text) {_Text = value; Invalidate(_Bounds);}}
		}

		/// <summary>
		/// The title font.
		/// </summary>
		public Font Font
		{
			get
			{
				// The default font is created once and kept for later reads.
				if (_Font == null)
					_Font = new Font("Tahoma", 8.25f);
				return _Font;
			}
			set
			{
				if (!ReferenceEquals(value, _Font))
				{
					_Font = value;
					Invalidate(_Bounds);
				}
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ResolutionListItemTitle()
			: base()
		{
		}

		/// <summary>
		/// Constructor with a value.
		/// </summary>
		/// <param name="value">The value.</param>
		public ResolutionListItemTitle(object value)
			: this()
		{
			// A null value leaves _Value unset and disables the title.
			if (value != null)
				_Value = value;
			else
				Enabled = false;
		}

		/// <summary>
		/// Constructor with a value and text.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="text">The text.</param>
		public ResolutionListItemTitle(object value, string text)
			: this(value)
		{
			_Text = text;
		}
		#endregion
		#region Paint
		/// <summary>
		/// Paint the title.
		/// </summary>
		/// <param name="g">The graphics context to draw to.</param>
		public override void Paint(Graphics g)
		{
			// Nothing is painted without bounds or a buffer, and base.Paint is skipped as well.
			if (_Bounds == Rectangle.Empty || Buffer == null) 
				return;

			if (_Visible)
			{
				// 14 pixels are reserved on the left for the 9-pixel glyph drawn 2 pixels in.
				Rectangle textRect = new Rectangle(14, 0, _Bounds.Width - 14, _Bounds.Height);
				if (_Focused) 
					ControlPaint.DrawFocusRectangle(g, _Bounds);
				Rectangle plusRect = new Rectangle(_Bounds.X + 2, _Bounds.Y + 2, 9, 9);
				_DrawPlusMinus(plusRect);
				Buffer.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				Buffer.DrawString(Text, Font, SystemBrushes.WindowText, textRect);
			}
			base.Paint(g);
		}

		private void _DrawPlusMinus(Rectangle rect)
		{
			IntPtr hTheme = NativeMethods.OpenThemeData(_Item._List.Handle, "TREEVIEW");
			IntPtr hdc = NativeMethods.GetWindowDC(_Item._List.Handle);
			NativeMethods.RECT rectInt = new NativeMethods.RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
			int iStateID = (_Item.IsExpanded) ? 2 : 1;
			NativeMethods.DrawThemeBackground(hTheme, hdc, 2, iStateID, ref rectInt, IntPtr.Zero);
			NativeMethods.CloseThemeData(hTheme);
			NativeMethods.ReleaseDC(_Item._List.Handle, hdc);
		}
		#endregion

		#region Operations
		/// <summary>
		/// Invalidate the item.
		/// </summary>
		public override void Invalidate()
		{
			// Invalidation is forwarded only while _painting is set and an item is attached.
			// Otherwise it is dropped.
			if (_Item != null && _painting)
				_Item.Invalidate();
		}
		
		/// <summary>
		/// Invalidate a part of the item.
		/// </summary>
		/// <param name="r">The rectangle to invalidate.</param>
		public override void Invalidate(Rectangle r)
		{
			if (_Item != null && _painting)
				_Item.Invalidate(r);
		}
		#endregion
	}
}
