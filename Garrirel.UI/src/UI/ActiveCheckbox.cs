using System;
using System.Drawing;
using System.Windows.Forms;

/// \cond NOCOMPILE

namespace Garrirel.UI
{
	/// <summary>
	/// Three-state checkbox drawn into the inherited buffer; only Invalidate is left to subclasses.
	/// </summary>
	public abstract class ActiveCheckbox : Garrirel.UI.ActiveComponent
	{
		protected CheckState _Checked;

		#region Properties

		public CheckState Checked
		{
			get
			{
				return _Checked;
			}

			set
			{
				if (value != _Checked)
				{
					_Checked = value;
					this.Invalidate(_Bounds);
				}
			}
		}
		#endregion
		
		public ActiveCheckbox()
		{
		}

		
		public override void Paint(Graphics g)
		{
			// Without a buffer there is nothing to draw into.
			if (_Bounds == Rectangle.Empty || Buffer == null)
				return;
			
			// Box is inset by one pixel and four pixels smaller than the bounds, e.g. 16x16 bounds
			// give a 12x12 box at (1,1).
			Rectangle box = new Rectangle(1, 1, _Bounds.Width - 4, _Bounds.Height - 4);
		
			// Interior is cleared first so overlays below do not accumulate across repaints.
			Buffer.FillRectangle(new SolidBrush(Color.White), box.Left+1, box.Top+1, box.Width-1, box.Height-1);
			
			if (_Visible)
			{
				if (_Enabled)
				{
					Buffer.DrawRectangle(new Pen(SystemColors.ControlDark,1), box);
				}
				else
				{
					Buffer.DrawRectangle(new Pen(Color.Silver, 1), box);
				}
			
				// Hot and focused each add the same translucent highlight, so both together look
				// darker.
				if (_Hot)
				{
					Buffer.FillRectangle(new SolidBrush(Color.FromArgb(64, Color.FromKnownColor(KnownColor.Highlight))), box.Left+1, box.Top+1, box.Width-1, box.Height-1);
				}
	
				if (_Focused)
				{								
					Buffer.FillRectangle(new SolidBrush(Color.FromArgb(64, Color.FromKnownColor(KnownColor.Highlight))), box.Left+1, box.Top+1, box.Width-1, box.Height-1);
				}
		
				if (_Pressed)
				{
					// Pressed washes the interior with control colour, then tints the whole box
					// including its border.
					Buffer.FillRectangle(new	SolidBrush(Color.FromArgb(192, SystemColors.Control)), box.Left+1, box.Top+1, box.Width-1, box.Height-1);
					Buffer.FillRectangle(new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)), box);
				}
		
				switch (_Checked)
				{
					case CheckState.Indeterminate:
					{
						// Indeterminate is a silver square inset three pixels from the box edge.
						Buffer.FillRectangle(new SolidBrush(Color.Silver), box.Left+3, box.Top+3, box.Width-5, box.Height-5);
					}
						break;
					case CheckState.Checked:
					{	
						Pen pen = new Pen(Color.Black, (float)1.0);

						if (_Enabled == false)
						{
							pen.Color = System.Drawing.Color.Silver;
						}

						// Tick is seven 3-pixel vertical strokes: three stepping down-right, then
						// four stepping up-right.
						Point box2 = new Point(box.Left+3, box.Top+5);
						
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						++box2.X;	++box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						++box2.X;	++box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						
						++box2.X;	--box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						++box2.X;	--box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						++box2.X;	--box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
						++box2.X;	--box2.Y;
						Buffer.DrawLine(pen, box2, new Point(box2.X, box2.Y+2));
					}
						break;
				}
			}
			else
			{
				Buffer.DrawRectangle(new Pen(Color.WhiteSmoke,1), box);
			}
			
			// Drawing into the buffer happens before the base copies it to g.
			base.Paint(g);
		}
	}

	/// <summary>
	/// Checkbox hosted in a cell; redraws go to the cell and are dropped while no cell is set or
	/// painting is disabled.
	/// </summary>
	public class DiffListCheckbox : Garrirel.UI.ActiveCheckbox
	{
		internal DiffListCell _Cell;

		public DiffListCheckbox()
		{
		}

		public override void Invalidate()
		{
			if (_Cell != null &&
				_painting)
				_Cell.Invalidate();
		}

		public override void Invalidate(Rectangle r)
		{
			if (_Cell != null &&
				_painting)
				_Cell.Invalidate(r);
		}
	}
}
