using System.Drawing;
using System.Windows.Forms;

namespace Garrirel.UI
{
	/// <summary>
	/// Column of the diff list; every property change asks the owning data to redraw.
	/// </summary>
	public class DiffListColumn
	{
		#region Private members

		protected string _Title = string.Empty;
		protected Color _BackColor;
		protected Color _TitleBackColor;
		protected Color _ForeColor;

		/// <summary>
		/// Set by the owning data; null until attached, in which case changes redraw nothing.
		/// </summary>
		internal DiffListData _Data;
		#endregion

		#region Public Properties
		public string Title
		{
			get
			{
				return _Title;
			}

			// Redraws on every assignment, even when the value is unchanged.
			set
			{
				_Title = value;
				Invalidate();
			}
		}

		public Color BackColor
		{
			get
			{
				return _BackColor;
			}

			set
			{
				_BackColor = value;
				Invalidate();
			}
		}

		public Color TitleBackColor
		{
			get
			{
				return _TitleBackColor;
			}

			set
			{
				_TitleBackColor = value;
				Invalidate();
			}
		}

		public Color ForeColor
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
		#endregion

		#region Constructors
		public DiffListColumn()
		{
			this.TitleBackColor	= Color.FromKnownColor(KnownColor.Window);
			this.BackColor		= Color.FromKnownColor(KnownColor.Window);
			this.ForeColor		= Color.FromKnownColor(KnownColor.WindowText);
		}

		/// <summary>
		/// Assigns the field directly, so construction triggers no title redraw.
		/// </summary>
		public DiffListColumn(string title) : this()
		{
			_Title = title;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Redraws the whole list, not just this column.
		/// </summary>
		internal void Invalidate()
		{
			if (_Data != null)
				_Data.Invalidate();
		}

		internal void Invalidate(Rectangle r)
		{
			if (_Data != null)
				_Data.Invalidate(r);
		}
		#endregion
	}
}
