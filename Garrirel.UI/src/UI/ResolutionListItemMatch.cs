/*
 * Pairs one value with a checkbox and a link that both point back to this match, and passes
 * repaint requests on to the owning list item.
 */
using System;
using System.Drawing;

namespace Garrirel.UI
{
    public class ResolutionListItemMatch
    {
        /// <summary>
        /// Null until an owner assigns it; while null, both Invalidate overloads do nothing.
        /// </summary>
        internal ResolutionListItem _Item;
        protected ResolutionListCheckbox _Checkbox;
        protected ResolutionListLink _Link;
        protected Object _Value;
        protected Object _MatchData;

        public Object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        public ResolutionListCheckbox Checkbox
        {
            get
            {
                return _Checkbox;
            }
        }

        public ResolutionListLink Link
        {
            get
            {
                return _Link;
            }
        }

        public Object MatchData
        {
            get
            {
                return _MatchData;
            }
            set
            {
                _MatchData = value;
            }
        }

        /// <summary>
        /// Leaves Checkbox and Link null, so callers must not assume they exist.
        /// </summary>
        public ResolutionListItemMatch()
        {
        }

        public ResolutionListItemMatch(Object value)
            : this()
        {
            // The back-references let the checkbox and link reach this match and its value.
            _Checkbox = new ResolutionListCheckbox(value);
            _Checkbox._Match = this;
            _Link = new ResolutionListLink(value);
            _Link._Match = this;
            _Link.DisabledColor = Color.DimGray;
            _Value = value;
        }

        /// <summary>
        /// Same as the single-argument form, but the link shows the given text.
        /// </summary>
        public ResolutionListItemMatch(Object value, string text)
            : this()
        {
            _Checkbox = new ResolutionListCheckbox(value);
            _Checkbox._Match = this;
            _Link = new ResolutionListLink(value, text);
            _Link._Match = this;
            _Link.DisabledColor = Color.DimGray;
            _Value = value;
        }

        public void Invalidate()
        {
            if (_Item != null)
            {
                _Item.Invalidate();
            }
        }

        /// <summary>
        /// Repaints only the given area of the owning item instead of all of it.
        /// </summary>
        public void Invalidate(Rectangle r)
        {
            if (_Item != null)
            {
                _Item.Invalidate(r);
            }
        }
    }
}
