using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

// Proprietary library
using Janus.Windows.GridEX;
using Garrirel.Integration.Common.AccountingData;

/// @cond NOCOMPILE

namespace Garrirel.UI
{
	/// <summary>
	/// Base for a clickable item that paints into its own bitmap the size of Bounds and copies it
	/// to the target at Bounds' top-left; subclasses supply where invalidation goes.
	/// </summary>
	public abstract class ActiveComponent
	{
		protected bool _Hot;
		protected bool _Focused;
		protected bool _Pressed;

		public abstract void Invalidate();
		public abstract void Invalidate(Rectangle r);

		#region Properties

		/// <summary>
		/// Setting an equal value, compared by reference, causes no redraw.
		/// </summary>
		public object Value
		{
			get
			{
				return _Value;
			}

			set
			{
				if (value != _Value)
				{
					_Value = value;
					this.Invalidate(_Bounds);
				}
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return _Bounds;
			}

			set
			{
				// An empty or zero-sized rectangle releases the buffer, so Paint then draws
				// nothing.
				if (value != Rectangle.Empty &&
					value.Height > 0 &&
					value.Width > 0)
				{
					// The bitmap is rebuilt only on a size change; moving the item keeps the
					// buffer and its contents.
					if (value.Width != _Bounds.Width ||
						value.Height != _Bounds.Height)
					{
						// Both old objects are disposed before replacement so GDI+ handles are not
						// left open.
						if (_BufferBitmap != null)
							_BufferBitmap.Dispose();
						if (Buffer != null)
							Buffer.Dispose();

						_BufferBitmap = new Bitmap(value.Width, value.Height);
						Buffer = Graphics.FromImage(_BufferBitmap);
					}
				}				
				else
				{
					if (_BufferBitmap != null)
						_BufferBitmap.Dispose();
					if (Buffer != null)
						Buffer.Dispose();					

					_BufferBitmap = null;
					Buffer = null;
				}

				// Stored in every case, so Invalidate calls below use the new bounds.
				_Bounds = value;
			}
		}

		public bool Visible
		{
			get
			{
				return _Visible;
			}

			set
			{
				if (value != _Visible)
				{
					_Visible = value;
					this.Invalidate(_Bounds);
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return _Enabled;
			}

			set
			{
				if (value != _Enabled)
				{
					_Enabled = value;
					this.Invalidate(_Bounds);
				}
			}
		}

		public bool Focused
		{
			get
			{
				return _Focused;
			}

			set
			{
				if (value != _Focused)
				{
					_Focused = value;
					this.Invalidate(this.Bounds);
				}
			}
		}

		public bool Hot
		{
			get
			{
				return _Hot;
			}

			set
			{
				if (value != _Hot)
				{
					_Hot = value;
					this.Invalidate(_Bounds);
				}
			}
		}

		public bool Pressed
		{
			get
			{
				return _Pressed;
			}

			set
			{
				if (value != _Pressed)
				{
					_Pressed = value;
					this.Invalidate(_Bounds);
				}
			}
		}
		#endregion
		private Bitmap _BufferBitmap;
		protected Rectangle _Bounds = Rectangle.Empty;
		protected Graphics Buffer;
		protected object _Value;
		protected bool _Enabled = true;
		protected bool _Visible = true;
		
		/// <summary>
		/// Consulted by subclasses to suppress invalidation during batched changes.
		/// </summary>
		protected bool _painting = true;

		public ActiveComponent()
		{
		}
		
		/// <summary>
		/// Copies the buffer unscaled; subclasses draw into Buffer first and then call this.
		/// </summary>
		virtual public void Paint(Graphics g)
		{
			if (_BufferBitmap == null)
				return;

			g.DrawImage(_BufferBitmap, _Bounds.Left, _Bounds.Top);
		}

		public void EnablePainting()
		{
			_painting = true;
		}

		public void DisablePainting()
		{
			_painting = false;
		}
	}
}

/// @endcond
