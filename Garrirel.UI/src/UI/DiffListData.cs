using System;
using System.Collections;
using System.Drawing;

namespace Garrirel.UI
{
	/// <summary>
	/// What a DiffList shows: its columns (one per compared entity) and its rows (one per
	/// compared property). It outlives the list, so a comparison can be shown again with the
	/// user's choices kept.
	/// </summary>
	public class DiffListData
	{
		#region Private members
		protected DiffListColumn[] _Columns;
		protected ArrayList _Rows = new ArrayList();
		internal DiffList _List;
		#endregion

		#region Public Properties
		public DiffListColumn[] Columns
		{
			get{return _Columns;}
		}

		public DiffListRow[] Rows
		{
			get{return (DiffListRow[]) _Rows.ToArray(typeof(DiffListRow));}
		}
		#endregion

		public DiffListData(params DiffListColumn[] columns)
		{
			_Columns = columns;
			foreach (DiffListColumn column in columns)
				column._Data = this;
		}

		/// <summary>
		/// Adds a row; it takes one cell per column.
		/// </summary>
		public DiffListRow AddRow(DiffListRow row)
		{
			row._Data = this;
			_Rows.Add(row);
			Invalidate();
			return row;
		}

		internal void Invalidate()
		{
			if (_List != null)
				_List.Invalidate();
		}

		internal void Invalidate(Rectangle r)
		{
			if (_List != null)
				_List.Invalidate(r);
		}
	}

	/// <summary>
	/// One compared property: its title, the property name, and a cell per column. Where the
	/// values differ and selection is allowed, each cell carries a checkbox; ticking one makes its
	/// value the row's SelectedValue, the value to keep.
	/// </summary>
	public class DiffListRow
	{
		#region Private members
		protected string _Title;
		protected string _Property;
		protected DiffListCell[] _Cells;
		protected bool _Compare = true;
		protected bool _AllowSelect = true;
		protected int _SelectedIndex = -1;
		internal DiffListData _Data;
		internal Rectangle _Bounds = Rectangle.Empty;
		#endregion

		#region Public Properties
		public string Title
		{
			get{return _Title;}
			set{_Title = value; Invalidate();}
		}

		/// <summary>
		/// The name of the entity property the row shows.
		/// </summary>
		public string Property
		{
			get{return _Property;}
		}

		public DiffListCell[] Cells
		{
			get{return _Cells;}
		}

		/// <summary>
		/// Whether the values are compared at all; a row that is not compared shows no status.
		/// </summary>
		public bool Compare
		{
			get{return _Compare;}
			set{_Compare = value; Invalidate();}
		}

		public bool AllowSelect
		{
			get{return _AllowSelect;}
			set{_AllowSelect = value; Invalidate();}
		}

		/// <summary>
		/// True when the cells do not all show the same text.
		/// </summary>
		public bool ValuesDiffer
		{
			get
			{
				foreach (DiffListCell cell in _Cells)
				{
					if (cell.Text != _Cells[0].Text)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The index of the ticked cell, or -1 when none is ticked.
		/// </summary>
		public int SelectedIndex
		{
			get{return _SelectedIndex;}
			set
			{
				_SelectedIndex = value >= 0 && value < _Cells.Length ? value : -1;
				for (int i = 0; i < _Cells.Length; i++)
					_Cells[i].Checkbox.Checked = i == _SelectedIndex ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
				Invalidate();
			}
		}

		/// <summary>
		/// The value of the ticked cell; null when none is ticked.
		/// </summary>
		public object SelectedValue
		{
			get{return _SelectedIndex >= 0 ? _Cells[_SelectedIndex].Value : null;}
		}
		#endregion

		public DiffListRow(string title, string property, params DiffListCell[] cells)
		{
			_Title = title;
			_Property = property;
			_Cells = cells;
			foreach (DiffListCell cell in cells)
				cell._Row = this;
		}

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
	}
}
