using System;
using System.ComponentModel;

namespace Garrirel.UI
{
	/// <summary>
	/// Container holding the borders for a Garrirel.UI.Panel.
	/// </summary>
	[TypeConverter(typeof(BordersTypeConverter))]
	public class Borders
	{
		/// <summary>
		/// Delegate for the changed event that can be subscribe to to monitor
		/// changes to the borders.
		/// </summary>
		public delegate void Changed(object sender, EventArgs e);
		
		/// <summary>
		/// Fired when anything in the border is changed.
		/// </summary>
		[Description("Fired when the borders are changed.")]
		public event Borders.Changed BordersChanged;

		/// <summary>
		/// Fire the borders changed event.
		/// </summary>
		protected virtual void Raise_BordersChanged()
		{
			// The null test avoids a call when nothing has subscribed.
			if (BordersChanged != null)
				BordersChanged(this, new EventArgs());
		}

		/// <summary>
		/// A new Borders starts with every side on, so All reads true until a side is turned off.
		/// </summary>
		private bool _Left = true;
		private bool _Right = true;
		private bool _Top = true;
		private bool _Bottom = true;

		/// <summary>
		/// Turn on or off all the borders.
		/// </summary>
		[Description("Turn on or off all the borders.")]
		public bool All
		{
			get
			{
				// True only when all four borders are on; any single one off makes All false.
				if (_Left && _Right && _Top && _Bottom)
				{
					return true;
				}

				return false;
			}
			set
			{
				// Fields are written directly so that one change event fires instead of four.
				_Top = value;
				_Right = value;
				_Bottom = value;
				_Left = value;
				Raise_BordersChanged();
			}
		}

		/// <summary>
		/// Turn on or off the top border.
		/// </summary>
		[Description("Turn on or off the left border.")]
		public bool Top
		{
			get{ return _Top; }
			set
			{ 
				_Top = value; 
				Raise_BordersChanged();
			}
		}
		
		/// <summary>
		/// Turn on or off the right border.
		/// </summary>
		[Description("Turn on or off the right border.")]
		public bool Right
		{
			get{ return _Right; }
			set
			{
				_Right = value; 
				Raise_BordersChanged();
			}
		}
		
		/// <summary>
		/// Turn on or off the bottom border.
		/// </summary>
		[Description("Turn on or off the bottom border.")]
		public bool Bottom
		{
			get{ return _Bottom; }
			set
			{
				_Bottom = value; 
				Raise_BordersChanged();
			}
		}
		
		/// <summary>
		/// Turn on or off the left border.
		/// </summary>
		[Description("Turn on or off the left border.")]
		public bool Left
		{
			get{ return _Left; }
			set
			{ 
				_Left = value; 
				Raise_BordersChanged();
			}
		}

		public override string ToString()
		{
			if (All) return "All";

			string toret = "";

			if (Top) toret += "Top, ";
			if (Right) toret += "Right, ";
			if (Bottom) toret += "Bottom, ";
			if (Left) toret += "Left, ";
			// Drops the trailing ", ", e.g. Top and Left gives "Top, Left". With no border on, the
			// result is an empty string.
			if (toret.Length > 0) toret = toret.Remove(toret.Length - 2, 2);

			return toret;
		}
	}

	/// <summary>
	/// Provides type conversion for the Borders object so that it displays a drop down
	/// in Visual Studio to expand it.
	/// </summary>
	public class BordersTypeConverter : TypeConverter
	{
		/// <summary>
		/// Allow this to expand and show the properties 
		/// directly with a drop down in the properties box.
		/// </summary>
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Expand the borders type to its properties.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			// The properties always come from the Borders type, whatever value is passed.
			return TypeDescriptor.GetProperties(typeof(Garrirel.UI.Borders));
		}
	}
}
