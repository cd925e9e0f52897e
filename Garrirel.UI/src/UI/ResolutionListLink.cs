/*
 * A link item that routes repaint requests through its attached match. A null value leaves it
 * disabled, and Invalidate calls are forwarded to _Match only while _painting is set and a match
 * is attached.
 */
namespace Garrirel.UI
{
	using System.Drawing;

	public class ResolutionListLink : ActiveText
	{
		internal ResolutionListItemMatch _Match;

		public ResolutionListLink()
		{
		}

		public ResolutionListLink(object value) : this()
		{
			if (value!=null)
			{
				_Value=value;
				return;
			}
			Enabled=false;
		}

		public ResolutionListLink(object value, string text) : this(value)
		{
			_Text=text;
		}

		public override void Invalidate()
		{
			if (_Match!=null && _painting)
			{
				_Match.Invalidate();
			}
		}

		public override void Invalidate(Rectangle r)
		{
			if (_Match!=null && _painting)
			{
				_Match.Invalidate(r);
			}
		}
	}
}
