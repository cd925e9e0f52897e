// Stand-in for DevExpress.Utils, DevExpress.LookAndFeel and DevExpress.Data (DevExpress WinForms suite):
// appearances, format info, look-and-feel settings and the shared enums, as the project's code calls them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    /// <summary>Look-and-feel settings of a control; the WinForms controls keep their system look.</summary>
    public class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Flat;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public string SkinName { get; set; } = "";
        public void SetSkinStyle(string skinName) { SkinName = skinName; Style = LookAndFeelStyle.Skin; }
        public void SetDefaultStyle() { Style = LookAndFeelStyle.Flat; }
    }

    public class DefaultLookAndFeel : Component
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>Filter criteria as text.</summary>
    public class CriteriaOperator
    {
        readonly string text;
        CriteriaOperator(string s) { text = s; }
        /// <summary>
        /// Parameters are ignored and the text is kept unchecked, unlike DevExpress, which parses
        /// the criteria into an operator tree, substitutes the parameters and throws on bad syntax.
        /// </summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters) { return new CriteriaOperator(criteria); }
        public override string ToString() { return text; }
    }
}

namespace DevExpress.Accessibility { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Controls { internal static class NamespaceMarker { } }

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum DefaultBoolean { True, False, Default }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum Locations { Default, Top, Left, Bottom, Right }

    /// <summary>How a value is turned into display text.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FormatInfo
    {
        internal event EventHandler Changed;
        string formatString = "";
        FormatType formatType = FormatType.None;
        public string FormatString { get { return formatString; } set { formatString = value ?? ""; Changed?.Invoke(this, EventArgs.Empty); } }
        public FormatType FormatType { get { return formatType; } set { formatType = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public IFormatProvider Format { get; set; }
        public virtual string GetDisplayText(object val)
        {
            if (val == null || val is DBNull) return "";
            // FormatType is never consulted here, so any non-empty format string is applied; in
            // DevExpress a FormatType of None leaves the value unformatted.
            if (formatString != "" && val is IFormattable f)
            {
                string fmt = formatString;
                // "{0:...}" composite formats are used as well as plain ones.
                if (fmt.Contains("{0")) return string.Format(Format ?? CultureInfo.CurrentCulture, fmt, val);
                return f.ToString(fmt, Format ?? CultureInfo.CurrentCulture);
            }
            return Convert.ToString(val, CultureInfo.CurrentCulture);
        }
        public void Assign(FormatInfo info) { formatString = info.formatString; formatType = info.formatType; Changed?.Invoke(this, EventArgs.Empty); }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TextOptions
    {
        internal event EventHandler Changed;
        HorzAlignment h; VertAlignment v; WordWrap w;
        public HorzAlignment HAlignment { get { return h; } set { h = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get { return v; } set { v = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public WordWrap WordWrap { get { return w; } set { w = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public StringTrimming Trimming { get; set; }
        public ContentAlignment ToContentAlignment()
        {
            switch (h)
            {
                case HorzAlignment.Center: return ContentAlignment.MiddleCenter;
                case HorzAlignment.Far: return ContentAlignment.MiddleRight;
                default: return ContentAlignment.MiddleLeft;
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceOptions
    {
        internal event EventHandler Changed;
        bool font, back, fore, text, border, image;
        void Set(ref bool f, bool v) { f = v; Changed?.Invoke(this, EventArgs.Empty); }
        public bool UseFont { get { return font; } set { Set(ref font, value); } }
        public bool UseBackColor { get { return back; } set { Set(ref back, value); } }
        public bool UseForeColor { get { return fore; } set { Set(ref fore, value); } }
        public bool UseTextOptions { get { return text; } set { Set(ref text, value); } }
        public bool UseBorderColor { get { return border; } set { Set(ref border, value); } }
        public bool UseImage { get { return image; } set { Set(ref image, value); } }
        public void Reset() { font = back = fore = text = border = image = false; Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Colours and font of one painted element; Changed tells the owner to repaint.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AppearanceObject
    {
        public event EventHandler Changed;
        Color backColor = Color.Empty, backColor2 = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        Font font;
        public AppearanceObject()
        {
            Options.Changed += OnChanged;
            TextOptions.Changed += OnChanged;
        }
        void OnChanged(object sender, EventArgs e) { Changed?.Invoke(this, EventArgs.Empty); }
        protected void Set<T>(ref T field, T value, Action<AppearanceOptions> use)
        {
            field = value;
            use(Options);
            Changed?.Invoke(this, EventArgs.Empty);
        }
        public Color BackColor { get { return backColor; } set { Set(ref backColor, value, o => o.UseBackColor = true); } }
        public Color BackColor2 { get { return backColor2; } set { Set(ref backColor2, value, o => { }); } }
        public Color ForeColor { get { return foreColor; } set { Set(ref foreColor, value, o => o.UseForeColor = true); } }
        public Color BorderColor { get { return borderColor; } set { Set(ref borderColor, value, o => o.UseBorderColor = true); } }
        public Font Font { get { return font; } set { Set(ref font, value, o => o.UseFont = true); } }
        public Image Image { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        /// <summary>
        /// Always true in this stub, unlike DevExpress, which reports true only when some
        /// appearance value differs from its default.
        /// </summary>
        public bool ShouldSerialize() { return true; }
        public virtual void Reset()
        {
            backColor = backColor2 = foreColor = borderColor = Color.Empty;
            font = null;
            Options.Reset();
        }
        /// <summary>
        /// Only the colours and font are copied here, and Options, TextOptions, Image and
        /// GradientMode keep their old values; DevExpress's Assign copies the options as well.
        /// </summary>
        public void Assign(AppearanceObject source)
        {
            backColor = source.backColor; backColor2 = source.backColor2; foreColor = source.foreColor;
            borderColor = source.borderColor; font = source.font;
            Changed?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>Applies the used values to a WinForms style or control.</summary>
        internal void ApplyTo(Control c)
        {
            if (Options.UseFont && font != null) c.Font = font;
            if (Options.UseBackColor && !backColor.IsEmpty) c.BackColor = backColor;
            if (Options.UseForeColor && !foreColor.IsEmpty) c.ForeColor = foreColor;
        }
        internal void ApplyTo(DataGridViewCellStyle s)
        {
            if (font != null && Options.UseFont) s.Font = font;
            if (!backColor.IsEmpty && Options.UseBackColor) s.BackColor = backColor;
            if (!foreColor.IsEmpty && Options.UseForeColor) s.ForeColor = foreColor;
            if (Options.UseTextOptions && TextOptions.HAlignment != HorzAlignment.Default)
                s.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                    : TextOptions.HAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>Mouse arguments that a handler can mark handled to stop the control's own reaction.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
        {
            return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
        }
    }

    public class KeyShortcut
    {
        public KeyShortcut() : this(Keys.None) { }
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public static readonly KeyShortcut Empty = new KeyShortcut();
    }

    /// <summary>
    /// The images of an ImageCollection as a designer stores them in a .resx: one picture holding the images side by
    /// side, each as wide as the picture is high.
    /// </summary>
    [TypeConverter(typeof(ImageCollectionStreamerConverter))]
    public class ImageCollectionStreamer
    {
        public ImageCollectionStreamer(ImageCollection owner) { if (owner != null) Images.AddRange(owner.Images); }
        internal ImageCollectionStreamer(byte[] data)
        {
            using (Bitmap strip = new Bitmap(new System.IO.MemoryStream(data)))
            {
                int size = Math.Max(1, strip.Height);
                for (int x = 0; x + size <= strip.Width; x += size)
                    Images.Add(strip.Clone(new Rectangle(x, 0, size, size), strip.PixelFormat));
            }
        }
        internal List<Image> Images { get; } = new List<Image>();
    }

    public class ImageCollectionStreamerConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType); }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is byte[] data ? new ImageCollectionStreamer(data) : base.ConvertFrom(context, culture, value);
        }
    }

    public class ImageCollectionImages : List<Image>
    {
        readonly Dictionary<int, string> keys = new Dictionary<int, string>();
        public void SetKeyName(int index, string name) { keys[index] = name; }
        public Image this[string key] { get { foreach (KeyValuePair<int, string> k in keys) if (k.Value == key && k.Key < Count) return this[k.Key]; return null; } }
        public new Image this[int index] { get { return base[index]; } set { base[index] = value; } }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        ImageCollectionStreamer stream;
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);
        public Color TransparentColor { get; set; }
        /// <summary>Setting the stored images replaces the collection's images.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get { return stream; }
            set { stream = value; Images.Clear(); if (value != null) Images.AddRange(value.Images); }
        }
        public void AddImage(Image image) { Images.Add(image); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// This stub shows no tooltips: it holds no settings and hooks no controls, unlike the
    /// DevExpress controller, which manages hints for the controls bound to it.
    /// </summary>
    public class ToolTipController : Component
    {
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
    }
}
