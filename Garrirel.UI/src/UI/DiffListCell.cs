/*
 * Holds the value, display text, image and color of one cell in a comparison row, each cell having
 * its own checkbox that links back to it. Setters call Invalidate, which forwards to the owning
 * row only once _Row is set, so a detached cell just stores values. The value constructor derives
 * display text: string arrays are joined with newlines, DateTime values are formatted with or
 * without the time, and anything else uses ToString.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.UI.Framework;
using Garrirel.UI.Framework.Layout;

namespace Garrirel.UI
{
	/// <summary>
	/// A single cell of a row in a comparison list.
	/// </summary>
	public class DiffListCell
	{
		protected object				_Value			= null;
		protected string				_Text			= string.Empty;
		protected Image					_Image			= null;
		protected Color					_ForeColor		= System.Drawing.Color.FromKnownColor( System.Drawing.KnownColor.WindowText );
		/// <summary>
		/// Null until the cell is attached to a row; both Invalidate overloads do nothing while it
		/// is null.
		/// </summary>
		internal DiffListRow			_Row			= null;
		internal DiffListCheckbox		_Checkbox		= null;
		internal Rectangle				_TextBounds		= Rectangle.Empty;
		protected bool					_Focused		= false;

		public object Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Explicit text wins unless it is null or empty, then the value's ToString is used, then
		/// an empty string. For example, with Text set to "" and Value 5, the getter returns "5".
		/// </summary>
		public string Text
		{
			get
			{
				if( _Text != null && _Text != string.Empty )
				{
					return _Text;
				}
				if( _Value != null )
				{
					return _Value.ToString();
				}
				return string.Empty;
			}
			set
			{
				_Text = value;
				Invalidate();
			}
		}

		public Image Image
		{
			get
			{
				return _Image;
			}
			set
			{
				_Image = value;
				Invalidate();
			}
		}

		public System.Drawing.Color ForeColor
		{
			get
			{
				return _ForeColor;
			}
			set
			{
				_ForeColor = value;
				Invalidate();
			}
		}

		public DiffListCheckbox Checkbox
		{
			get
			{
				return _Checkbox;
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
				_Focused = value;
				// The checkbox is always created by the parameterless constructor, so it is never
				// null here.
				Checkbox.Focused = value;
			}
		}

		public DiffListCell()
		{
			_Checkbox = new DiffListCheckbox();
			_Checkbox._Cell = this;
		}

		public DiffListCell( object value ) : this()
		{
			Value = value;

			if( _Value != null )
			{
				if( _Value.GetType() == typeof( string[] ) )
				{
					Text = string.Join( Environment.NewLine , ( string[] ) _Value );
				}
				else if( _Value.GetType() == typeof( DateTime ) )
				{
					DateTime convertedValue = (DateTime) _Value;
					//checks if time is set (so as to verify if it is a DateTime value)
					if (convertedValue.Hour>0 || convertedValue.Minute>0 || convertedValue.Second>0 || convertedValue.Millisecond>0)
					{
						Text = convertedValue.ToString("dd/MM/yyyy HH:mm:ss");
					}
					else
					{
						Text = convertedValue.ToString("dd/MM/yyyy");
					}
				}
				else
				{
					Text = Value.ToString();
				}
			}
		}

		public DiffListCell( object value , string text ) : this( value )
		{
			// An empty text falls back through the Text getter to Value.ToString(), not to the
			// date or array formatting above.
			Text = text;
		}

		internal void Invalidate()
		{
			if( _Row != null )
			{
				_Row.Invalidate();
			}
		}

		internal void Invalidate( Rectangle r )
		{
			if( _Row != null )
			{
				_Row.Invalidate( r );
			}
		}
	}
}
