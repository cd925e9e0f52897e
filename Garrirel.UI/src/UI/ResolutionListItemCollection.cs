/*
 * ResolutionListItemCollection keeps a ResolutionList's items in an ArrayList. Its typed Add and
 * Insert link each item back to that list, and typed changes repaint it. A ResolutionListItem
 * holds a title, a value and a set of matches, and counts as resolved through whichever match's
 * checkbox is checked; changing that selection raises the owning list's status event.
 * ResolutionListCheckbox sends its repaint requests to its match.
 */
namespace Garrirel.UI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;

	/// <summary>
	/// The owner must be given at construction, since typed changes call _List.Invalidate.
	/// </summary>
	public class ResolutionListItemCollection: 
		IList,
		ICollection , 
		IEnumerable
	{
		/// <summary>
		/// The owning list, copied into each item so items can repaint and raise events.
		/// </summary>
		protected ResolutionList _List;

		/// <summary>
		/// Holds items in insertion order; the untyped IList members can also put other objects
		/// here.
		/// </summary>
		protected ArrayList _items;

		public bool IsReadOnly 
		{
			get
			{
				return _items.IsReadOnly;
			}
		}

		public bool IsFixedSize 
		{
			get
			{
				return _items.IsFixedSize;

			}
		}

		public bool IsSynchronized 
		{
			get
			{
				return _items.IsSynchronized;
			}
		}

		public int Count 
		{
			get
			{
				return _items.Count;
			}
		}

		public object SyncRoot 
		{
			get
			{
				return _items.SyncRoot;
			}
		}

		public ResolutionListItemCollection(ResolutionList list)
		{
			_items = new ArrayList();
			_List = list;
		}

		
		/// <summary>
		/// Compares with ==, which on object is reference equality, so a boxed value only matches
		/// the same box: two separately boxed 5s do not match. Returns the first hit, or null.
		/// </summary>
		public ResolutionListItem GetItem(object value)
		{
			foreach(ResolutionListItem item in this._items)
			{
				if(item.Value == value)
					return item;
			}

			return null;
		}

		/// <summary>
		/// Returns the index from ArrayList.Add, which is the new Count minus one.
		/// </summary>
		public int Add(ResolutionListItem item)
		{
			item._List = this._List;	// Reference-kobling av lista og dets items

			int ret = _items.Add(item);

			_List.Invalidate();

			return ret;
		}

		public void RemoveAt(int index)
		{
			// Out-of-range indexes are ignored rather than throwing, and no repaint happens.
			if(index >= 0 && index < _items.Count)
			{
				_items.RemoveAt(index);
				_List.Invalidate();
			}	
		}

		public void Insert(int index, ResolutionListItem item)
		{
			// Inserts at any index from 0 through Count; out-of-range indexes are ignored.
			if (index >= 0 && index <= _items.Count)
			{
				item._List = this._List;
				_items.Insert(index,item);
				_List.Invalidate();
			}	
		}

		public void Remove(ResolutionListItem item)
		{
			if(_items.Contains(item))
			{
				_items.Remove(item);
				_List.Invalidate();
			}
		}
			
		public bool Contains(ResolutionListItem item)
		{
			return _items.Contains(item);
		}

		public int IndexOf(ResolutionListItem value)
		{
			return _items.IndexOf(value);
		}

		public void Clear()
		{
			_items.Clear();
			_List.Invalidate();		// tegne komponenten på nytt
		}

		public void CopyTo(Array array, int index)
		{
			// The index is checked against the destination array; a list that does not fit from
			// there throws.
			if(index >= 0 && index < array.Length)
				_items.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		/// <summary>
		/// The untyped IList path stores any object without linking it to the list or repainting;
		/// ArrayList throws on an index outside 0 through Count.
		/// </summary>
		public void Insert(int index, object value)
		{
			_items.Insert(index, value);
		}


		public void Remove(object value)
		{
			if (_items.Contains(value))
				_items.Remove(value);
		}

		public bool Contains(object value)
		{
			return _items.Contains(value);
		}

		public int IndexOf(object value)
		{
			return _items.IndexOf(value);
		}

		int System.Collections.IList.Add(object value)
		{
			return _items.Add(value);
		}

		/// <summary>
		/// Read-only. An index out of range still throws from ArrayList, while a slot holding null
		/// or a non-item object reads as null.
		/// </summary>
		public ResolutionListItem this[int index]
		{	
			get
			{
				if (this._items[index] != null && this._items[index] is ResolutionListItem)
					return (ResolutionListItem) _items[index];
				else
					return null;
			}
		}

		/// <summary>
		/// The setter replaces the entry without linking or repainting.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				return _items[index];
			}

			set
			{
				_items[index] = value;
			}
		}


	}

	/// <summary>
	/// The Title links back to this item, and matches are exposed only as an array copy.
	/// </summary>
	public class ResolutionListItem 
	{
		/// <summary>
		/// Set when the item goes through the typed Add or Insert; Invalidate and ResolvedMatch
		/// depend on it.
		/// </summary>
		internal ResolutionList _List;
		protected ResolutionListItemTitle _Title;
		protected string _Subtitle = String.Empty;

		protected object _Value;

		protected bool _Resolved;

		private Bitmap _BufferBitmap;

		protected bool _Expanded = true;

		/// <summary>
		/// 100 is fully shown and 0 hidden; Visible reads it.
		/// </summary>
		protected int _CollapsedPercent = 100;

		protected ArrayList _Matches = new ArrayList();

		protected bool _Visible = true;

		protected bool _painting=true;

		public Bitmap BufferBitmap
		{
			get{return _BufferBitmap;}
			set{this._BufferBitmap = value;}
		}

		public ResolutionListItemTitle Title
		{
			get{return _Title;}
			set{this._Title = value;}
		}

		public bool Visible
		{
			// Reads CollapsedPercent rather than _Visible, so setting CollapsedPercent to 0 also
			// reports the item as hidden.
			get{return _CollapsedPercent > 0;}
			set
			{
				// Compares against _Visible, then snaps the percent to 100 or 0.
				if(value != this._Visible)
				{
					this._Visible = value;
					this._CollapsedPercent = value == true ? 100 : 0;
					this.Invalidate();
				}	
			}
		}

		public int CollapsedPercent
		{
			get{return _CollapsedPercent;}
			set
			{
				if(value != _CollapsedPercent)
				{
					this._CollapsedPercent = value;
					this.Invalidate();
				}	
			}
		}

		public object Value
		{
			get{return _Value;}
			set{this._Value = value;}
		}

		public string Subtitle
		{
			get{return _Subtitle;}
			set{_Subtitle = value;}	
		}

		public bool Resolved
		{
			get{return _Resolved;}
			set{_Resolved = value;}
		}

		public bool IsExpanded
		{
			get{return _Expanded;}
		}

		public bool IsCollapsed
		{
			get{return !_Expanded;}
		}

		/// <summary>
		/// Each read builds a new array; changing it does not change the item's matches.
		/// </summary>
		public ResolutionListItemMatch[] Matches
		{
			get{return (ResolutionListItemMatch[]) this._Matches.ToArray(typeof(ResolutionListItemMatch));}
		}

		/// <summary>
		/// The first match whose checkbox is Checked; indeterminate boxes do not count.
		/// </summary>
		public ResolutionListItemMatch ResolvedMatch
		{
			get
			{
				foreach(ResolutionListItemMatch item in _Matches)
				{
					if(item.Checkbox.Checked == CheckState.Checked)
					{
						return item;
					}
				}
				return null;
			}
			set
			{
				// The cast to object makes this a reference-identity test even if == is overloaded
				// for matches.
				if((object)value != (object)this.ResolvedMatch)
				{
					ResolutionListItemMatch selectedItem = this.ResolvedMatch;

					if(selectedItem != null)
						selectedItem.Checkbox.Checked = CheckState.Unchecked;

					if(value != null)
					{
						value.Checkbox.Checked = CheckState.Checked;
						this.Resolved = true;
						this.Invalidate();
					} 
					else 
					{
						this.Resolved = false;
						this.Invalidate();
					}

					// Raised after any change, including clearing; _List must already be set,
					// which only the typed Add and Insert do.
					this._List._Raise_ResolutionStatusChangedEvent(new ResolutionStatusEventArgs(this));
				}
			}
		}

		public object ResolvedValue
		{
			get
			{
				ResolutionListItemMatch resolvedMatch = this.ResolvedMatch;
				if(resolvedMatch != null)
					return resolvedMatch.Value;
				else
					return null;
			}
			// Uses reference equality like GetItem. With no hit nothing changes, and if several
			// matches share the value, the last one ends up selected.
			set
			{
				foreach(ResolutionListItemMatch match in _Matches)
				{
					if(match.Value == value)
						this.ResolvedMatch = match;
				}
			}
		}

		public ResolutionListItem()
		{
			this._Title = new ResolutionListItemTitle();
			// Back-reference so the title can reach its item.
			this._Title._Item = this;
		}

		public ResolutionListItem(object value) : this()
		{
			// A null value is skipped, but _Value is already null, so the result is the same.
			if(value != null)
				this._Value = value;
		}

		public ResolutionListItem(object value, string title) : this(value)
		{
			this._Title.Text = title;
		}

		public ResolutionListItem(object value, string title, string subtitle) : this(value, title)
		{
			this._Subtitle = subtitle;
		}

		/// <summary>
		/// Links the match to this item but does not repaint.
		/// </summary>
		public ResolutionListItemMatch AddMatch(object value, string text)
		{
			ResolutionListItemMatch match = new ResolutionListItemMatch(value, text);
			match._Item=this;
			_Matches.Add(match);
			return match;
		}

		public void Toggle()
		{
			if(this.IsExpanded == true)
				this.Collapse();
			else
				this.Expand();
		}

		/// <summary>
		/// Shows each match's checkbox and link; Collapse hides them. Both do nothing when already
		/// in the requested state.
		/// </summary>
		public void Expand()
		{
			if(_Expanded == false)
			{
				this._Expanded = true;

				foreach (ResolutionListItemMatch match in this.Matches)
				{
					match.Checkbox.Visible = true;
					match.Link.Visible = true;
				}

				this.Invalidate();
			}
		}

		public void Collapse()
		{
			if(_Expanded == true)
			{
				this._Expanded = false;
				
				foreach (ResolutionListItemMatch match in this.Matches)
				{
					match.Checkbox.Visible = false;
					match.Link.Visible = false;
				}

				this.Invalidate();
			}
		}

		/// <summary>
		/// Does nothing until the item is in a list.
		/// </summary>
		public void Invalidate()
		{
			if(this._List != null)
				this._List.Invalidate();
		}

		public void Invalidate(Rectangle r)
		{
			if(this._List != null)
				this._List.Invalidate(r);
		}
	}

	/// <summary>
	/// A checkbox whose repaint requests go to its match instead of drawing directly.
	/// </summary>
	public class ResolutionListCheckbox : ActiveCheckbox
	{
		internal ResolutionListItemMatch _Match;

		public ResolutionListCheckbox()
		{
		}

		public ResolutionListCheckbox(object value) : this()
		{
			this._Value = value;
		}

		/// <summary>
		/// Forwards only when linked to a match and the inherited _painting flag is true; otherwise
		/// the request is dropped.
		/// </summary>
		public override void Invalidate()
		{
			if(this._Match != null && this._painting == true)
				this._Match.Invalidate();
		}

		public override void Invalidate(Rectangle r)
		{
			if(this._Match != null && this._painting == true)
				this._Match.Invalidate(r);
		}
	}
}
