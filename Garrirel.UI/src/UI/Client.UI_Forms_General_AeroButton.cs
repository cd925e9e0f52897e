/*
 * Draws a Windows Forms button entirely by hand: a rounded background filled with a vertical
 * gradient, an optional outline and image, a bold heading and a second line of text beneath it.
 * Five AeroButtonFormatStyle objects hold the look for the normal, focused, hover, pressed and
 * disabled states. Mouse and focus handlers only flip three flags and call Invalidate, and OnPaint
 * reads those flags to choose a style. A '&' in Text marks a keyboard shortcut that
 * ProcessMnemonic answers by focusing the button and raising Click. Gradient and the two empty
 * converters let the designer's property grid expand and edit the nested style values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Garrirel.UI
{
    public class AeroButton : System.Windows.Forms.Button
    {
        #region " Variables "
        /// <summary>
        /// Each flag is set and cleared by its own pair of handlers below; OnPaint is the only
        /// reader, and when several are true the pressed flag outranks hover, which outranks focus.
        /// </summary>
        private bool _Hover;
        private bool _Click;
        private bool _Focus;
        #endregion

        #region " Properties "
        /// <summary>
        /// Style of the button when in focused.
        /// </summary>
        [
        Category("Appearance"),
        Description("Style of the button when in focused."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(AeroButtonFormatStyleTypeConverter))
        ]
        public AeroButtonFormatStyle FocusStyle
        {
            get
            {
                return _FocusStyle;
            }
            set
            {
                // Replacing the whole style repaints, but changing a color inside the returned
                // object does not, because AeroButtonFormatStyle has no change notification; call
                // Invalidate yourself after such edits.
                _FocusStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Style of the button when disabled.
        /// </summary>
        [
        Category("Appearance"),
        Description("Style of the button when disabled."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(AeroButtonFormatStyleTypeConverter))
        ]
        public AeroButtonFormatStyle DisabledStyle
        {
            get
            {
                return _DisabledStyle;
            }
            set
            {
                // Chosen for every disabled paint regardless of hover, press or focus; its
                // SubTextColor also colors DisabledText.
                _DisabledStyle = value;
                Invalidate();
            }
        }


        /// <summary>
        /// Style of the button when in normal state.
        /// </summary>
        [
        Category("Appearance"),
        Description("Style of the button when in normal state."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(AeroButtonFormatStyleTypeConverter))
        ]
        public AeroButtonFormatStyle Style
        {
            get
            {
                return _Style;
            }
            set
            {
                // Used whenever the button is enabled and none of the focus, hover or pressed
                // flags is set.
                _Style = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Style of the button when the mouse hovers over it.
        /// </summary>
        [
        Category("Appearance"),
        Description("Style of the button when the mouse hovers over it."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(AeroButtonFormatStyleTypeConverter))
        ]
        public AeroButtonFormatStyle HoverStyle
        {
            get
            {
                return _HoverStyle;
            }
            set
            {
                // Overrides FocusStyle when the pointer is over a focused button, e.g. focused and
                // hovered but not pressed gives HoverStyle.
                _HoverStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Style of the button when it is being clicked by the user.
        /// </summary>
        [
        Category("Appearance"),
        Description("Style of the button when it is being clicked by the user."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(AeroButtonFormatStyleTypeConverter))
        ]
        public AeroButtonFormatStyle ClickStyle
        {
            get
            {
                return _ClickStyle;
            }
            set
            {
                // Highest priority while enabled: applies from a left MouseDown until MouseUp,
                // even if the pointer has left the button.
                _ClickStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whether the button should handle Mnemonic Keys.
        /// </summary>
        [
        Category("Appearance"),
        Description("Whether the button should handle Mnemonic Keys."),
        ]
        public bool UseMnemonic
        {
            get
            {
                return _useMnemomic;
            }
            set
            {
                // Governs both the keyboard shortcut in ProcessMnemonic and the extra text pass in
                // OnPaint, so turning it off disables both at once.
                _useMnemomic = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Shortcut (Mnemonic) key for the button.
        /// </summary>
        [
        Category("Appearance"),
        Description("Shortcut (Mnemonic) key for the button.")
        ]
        public char Mnemonic
        {
            get
            {
                // Read-only and refreshed only inside OnPaint, so it reflects the Text of the last
                // paint, not a Text set since.
                return _mnemonicKey;
            }

        }

        private string _SubText = "";
        private string _DisabledText = "";
        /// <summary>
        /// Until a paint finds an '&amp;' in Text, the shortcut stays '\0', meaning no shortcut.
        /// </summary>
        private char _mnemonicKey = '\0';
        private bool _useMnemomic = true;

        /// <summary>
        /// OnPaint reads members of whichever style it picks without null checks, so none of these
        /// five may be set to null.
        /// </summary>
        private AeroButtonFormatStyle _Style = new AeroButtonFormatStyle();
        private AeroButtonFormatStyle _HoverStyle = new AeroButtonFormatStyle();
        private AeroButtonFormatStyle _ClickStyle = new AeroButtonFormatStyle();
        private AeroButtonFormatStyle _DisabledStyle = new AeroButtonFormatStyle();
        private AeroButtonFormatStyle _FocusStyle = new AeroButtonFormatStyle();

        /// <summary>
        /// If the button should have a transparent background.
        /// </summary>
        [
        Category("Appearance"),
        Description("If the button should have a transparent background.")
        ]
        public bool TransparentBackground
        {
            get
            {
                return _TransparentBackground;
            }
            set
            {
                // When false, OnPaint first fills the whole client area with BackColor; when true
                // that fill is skipped and only the semi-transparent gradient is drawn.
                _TransparentBackground = value;
                this.Invalidate();
            }
        }
        bool _TransparentBackground = false;

        /// <summary>
        /// Font for the heading of the button.
        /// </summary>
        [
        Category("Appearance"),
        Description("Font for the heading of the button.")
        ]
        public Font HeadingFont
        {
            get
            {
                return _HeadingFont;
            }
            set
            {
                // OnPaint measures and draws the heading with this font, so it must not be null.
                _HeadingFont = value;
                Invalidate();
            }
        }
        Font _HeadingFont;

        /// <summary>
        /// Text to appear below the main text.
        /// </summary>
        [
        Category("Appearance"),
        Description("Text to appear below the main text.")
        ]
        public string SubText
        {
            get
            {
                return _SubText;
            }
            set
            {
                // Drawn under the heading only while the button is enabled; DisabledText takes its
                // place otherwise.
                _SubText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Text to appear instead of subtext when the button is disabled.
        /// </summary>
        [
        Category("Appearance"),
        Description("Text to appear instead of subtext when the button is disabled.")
        ]
        public string DisabledText
        {
            get
            {
                return _DisabledText;
            }
            set
            {
                // Placed exactly where SubText would go, directly under the measured heading.
                _DisabledText = value;
                Invalidate();
            }
        }

        #endregion

        #region " Methods "

        public AeroButton()
        {

            //Paint in the button and decrease flickering
            SetStyle(ControlStyles.UserPaint, true);
            // UserPaint hands all drawing to OnPaint, and ResizeRedraw repaints the whole control
            // on every size change.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = System.Drawing.Color.Transparent;
            if (this._Click) this._Click = false;

            //Register the mouse events
            this.MouseUp += Button_MouseUp;
            this.MouseEnter += Button_MouseEnter;
            this.MouseLeave += Button_MouseLeave;
            this.MouseDown += Button_MouseDown;

            //Initialize the heading font
            this.HeadingFont = this.Font;
            // The heading font ends up as bold 11-point in the family of the control's Font;
            // assigning the field directly skips the extra Invalidate the property setter would
            // queue.
            this._HeadingFont = new Font(this.Font.FontFamily, 11, FontStyle.Bold);

            //Initialize styles
            _HoverStyle.TextColor = System.Drawing.Color.Navy;
            // Only hover and pressed start with navy text; the other three styles keep the default
            // black.
            _HoverStyle.SubTextColor = System.Drawing.Color.Navy;
            _ClickStyle.TextColor = System.Drawing.Color.Navy;
            _ClickStyle.SubTextColor = System.Drawing.Color.Navy;

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Covers the full client area for the optional solid fill; it is shrunk below before
            // the rounded shape is drawn.
            Rectangle A = new Rectangle(0, 0, this.Width, this.Height);

            //Fill rendering and anti-aliasing
            if (!_TransparentBackground) e.Graphics.FillRectangle(new SolidBrush(this.BackColor), A);

            // Shrinking by one pixel keeps the one-pixel outline's right and bottom edges inside
            // the control, e.g. a 100-pixel-wide button gets a path spanning x 0 to 99.
            A.Width -= 1;
            A.Height -= 1;

            // The control's own Image is drawn before the background, so the gradient is painted
            // over it.
            if (this.Image != null) e.Graphics.DrawImage(this.Image, 0, 0);

            //Offsets for images
            int imageXOffset = 8 + (this._Click == true ? 1 : 0);
            int imageYOffset = 8 + (this._Click == true ? 1 : 0);
            int textXOffset = 30 + (this._Click == true ? 1 : 0);
            int textYOffset = 10 + (this._Click == true ? 1 : 0);

            // Later assignments win, giving the order pressed, hover, focus, normal; disabled
            // replaces all of them.
            AeroButtonFormatStyle style = _Style;

            //Get style
            if (this.Enabled == true)
            {
                if (_Focus) style = _FocusStyle;
                if (this._Hover == true) style = _HoverStyle;
                if (this._Click == true) style = _ClickStyle;
            }
            else
            {
                style = _DisabledStyle;
            }

            // The gradient's top color takes its alpha from Gradient.Opacity (128 by default) and
            // the bottom color a fixed 192; Color.FromArgb throws for alpha outside 0 to 255, so
            // Opacity must stay in that range.
            RoundedRectangle achtergrond = new RoundedRectangle();

            //Draw the background
            using (LinearGradientBrush brush = new LinearGradientBrush(A,
                Color.FromArgb(style.BackColor.Opacity, style.BackColor.Color1),
                Color.FromArgb(192, style.BackColor.Color2),
                LinearGradientMode.Vertical))
            {
                e.Graphics.FillPath(brush, achtergrond.GetRoundCorners(A, 4));
            }

            //Draw the border of the background
            if (style.Border)
            {
                // Anti-aliasing is switched on only when a border is drawn, and it stays on for
                // the image and text drawn after it in this paint.
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawPath(new Pen(style.BorderColor, 1), achtergrond.GetRoundCorners(A, 4));
            }

            //Draw the image
            if (style.Image != null) e.Graphics.DrawImage(style.Image, imageXOffset, imageYOffset);

            //Draw the text

            string HeadingText = this.Text;
            // Cleared on each paint so the Mnemonic property follows the current Text.
            _mnemonicKey = '\0';

            int index = this.Text.IndexOf('&');
            if (index > -1 && index < this.Text.Length - 1)
            {
                // Only the character straight after the first '&' becomes the shortcut, so "&Save"
                // gives 'S'; key presses are matched without regard to case. The check above
                // skips a trailing '&', which has no character after it.
                _mnemonicKey = this.Text.Substring(this.Text.IndexOf('&') + 1, 1).ToCharArray()[0];
                // Every '&' is removed from the displayed heading, not just the one that marked
                // the shortcut, e.g. "Save && Exit" shows "Save  Exit".
                HeadingText = this.Text.Replace("&", "");
            }

            // The heading box starts at the text offset and takes the remaining width, e.g. a
            // 200-pixel button gives a 170-pixel-wide box at x 30.
            Rectangle placement = new Rectangle(textXOffset, textYOffset, Width - textXOffset, Height);

            // Measured with the same wrapping width as the draw box so the returned height
            // includes wrapped lines; that height positions the second line of text.
            SizeF size = e.Graphics.MeasureString(HeadingText, this.HeadingFont, this.Width - textXOffset);
            e.Graphics.DrawString(HeadingText, this.HeadingFont, new SolidBrush(style.TextColor), placement);

            if (_useMnemomic && index > -1)
            {
                placement.X += 1;
                // Passes the unstripped Text, '&' included, to GDI.DrawText one pixel to the right
                // of the first heading draw.
                GDI.DrawText(e.Graphics, this.Text, this.HeadingFont, style.TextColor, placement, StringAlignment.Near, StringAlignment.Near, false);
            }

            // Both branches use the current style's SubTextColor, which is DisabledStyle's when
            // disabled.
            if (this.Enabled == true)
            {
                e.Graphics.DrawString(_SubText, this.Font,
                      new SolidBrush(style.SubTextColor),
                      new Rectangle(textXOffset, textYOffset + (int)size.Height, this.Width - textXOffset, this.Height));
            }
            else
            {
                e.Graphics.DrawString(_DisabledText, this.Font,
                new SolidBrush(style.SubTextColor),
                new Rectangle(textXOffset, textYOffset + (int)size.Height, this.Width - textXOffset, this.Height));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // The base background paint is kept, and with the Transparent BackColor from the
            // constructor it lets whatever is behind the control show through the gradient.
            base.OnPaintBackground(pevent);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A zero width or height, as happens while a parent is minimized, skips the repaint
            // request.
            if (this.Height > 0 && this.Width > 0)
            {
                //Redraw the button when it gets resized
                this.Invalidate();
            }
        }

        #region " Mouse Functions "

        private void Button_MouseEnter(object sender, EventArgs e)
        {
            //Enable hovering and redraw the button
            _Hover = true;
            // Invalidate only queues a repaint; OnPaint picks the hover style on that next paint.
            this.Invalidate();
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            //Disable hovering and redraw the button
            _Hover = false;
            // Only the hover flag is cleared, so a button pressed and dragged off keeps its
            // pressed look until MouseUp.
            this.Invalidate();
        }

        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            //Enable clicking and redraw the button
            if (e.Button == MouseButtons.Left)
            {
                // Right and middle presses leave the look unchanged.
                _Click = true;
                this.Invalidate();
            }
        }

        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            //Disable clicking and redraw the button
            _Click = false;
            this.Invalidate();
        }

        #endregion

        #region " GotFocus/LostFocus "

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus style applies only when neither hover nor press is active.
            _Focus = true;
            this.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _Focus = false;
            this.Invalidate();
        }

        #endregion

        /// <summary>
        /// Answers only when the character is the shortcut marked in Text and the button can be
        /// selected. Anything else goes to the base Button handling.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            // Control.IsMnemonic is checked against the current Text, so this works even if no
            // paint has refreshed the Mnemonic property yet.
            if (_useMnemomic && this.CanSelect && IsMnemonic(charCode, this.Text))
            {
                this.Focus();

                _Click = true;
                this.Invalidate();

                // Raises Click as a mouse click would; the pressed flag is set beforehand and
                // cleared right after, and both Invalidate calls only queue repaints.
                this.InvokeOnClick(this, new EventArgs());

                _Click = false;
                this.Invalidate();

                return true;
            }
            else
            {
                return base.ProcessMnemonic(charCode);
            }
        }

        #endregion
    }

    /// <summary>
    /// Stores style values for the Aero button
    /// </summary>
    public class AeroButtonFormatStyle
    {

        /// <summary>
        /// New styles draw black text on a White-to-WhiteSmoke gradient with no border; the border
        /// color is used only once Border is turned on.
        /// </summary>
        private Color _TextColor = Color.Black;
        private Color _SubTextColor = Color.Black;

        /// <summary>
        /// Color of the main text
        /// </summary>
        [
        Category("Main"),
        Description("Color of the main text")
        ]
        public Color TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                _TextColor = value;
            }
        }

        /// <summary>
        /// Text of the secondary text
        /// </summary>
        [
        Category("Main"),
        Description("Text of the secondary text")
        ]
        public Color SubTextColor
        {
            get
            {
                return _SubTextColor;
            }
            set
            {
                _SubTextColor = value;
            }
        }

        private Gradient _BackColor;

        /// <summary>
        /// Gradient of the background
        /// </summary>
        [
        Category("Main"),
        Description("Gradient of the background"),
        TypeConverter(typeof(GradientTypeConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Gradient BackColor
        {
            get
            {
                // Created lazily on first read, so the getter never returns null unless null was
                // assigned through the setter.
                if (_BackColor == null) _BackColor = new Gradient(Color.White, Color.WhiteSmoke);
                return _BackColor;
            }
            set
            {
                _BackColor = value;
            }
        }

        private Image _Image;

        /// <summary>
        /// Image that appears beside the text
        /// </summary>
        [
        Category("Main"),
        Description("Image that appears beside the text")
        ]
        public Image Image
        {
            get
            {
                return _Image;
            }
            set
            {
                _Image = value;
            }
        }

        private Color _BorderColor = Color.LightGray;

        /// <summary>
        /// Color of the border
        /// </summary>
        [
        Category("Main"),
        Description("Color of the border")
        ]
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
            }
        }

        /// <summary>
        /// Defaults to false, so OnPaint skips the outline and leaves anti-aliasing untouched until
        /// this is set.
        /// </summary>
        private bool _Border;

        /// <summary>
        /// Whether a border gets drawn
        /// </summary>
        [
        Category("Main"),
        Description("Whether a border gets drawn")
        ]
        public bool Border
        {
            get
            {
                return _Border;
            }
            set
            {
                _Border = value;
            }
        }
    }

    /// <summary>
    /// Inherits ExpandableObjectConverter with no changes, so the property grid shows each style as
    /// an expandable node of its nested properties.
    /// </summary>
    public class AeroButtonFormatStyleTypeConverter : System.ComponentModel.ExpandableObjectConverter
    {
    }

    public class Gradient
    {
        private Color _Color1;
        private Color _Color2;
        /// <summary>
        /// Used as the alpha of Color1 only; Color2's alpha is fixed when the button paints.
        /// </summary>
        private int _Opacity = 128;

        /// <summary>
        /// Transparancy of the gradient
        /// </summary>
        [
        Category("Main"),
        Description("Transparancy of the gradient")
        ]
        public int Opacity
        {
            get
            {
                return _Opacity;
            }
            set
            {
                _Opacity = value;
            }
        }

        /// <summary>
        /// Determines if the colors selected are different
        /// </summary>
        [
        Category("Main"),
        Description("Determines if the colors selected are different")
        ]
        public bool ColorsAreDifferent
        {
            get
            {
                // Compares the full Color values, so two colors with equal ARGB but one named and
                // one not still count as different.
                return (_Color1 != _Color2);
            }
        }

        /// <summary>
        /// First color in the gradient
        /// </summary>
        [
        Category("Main"),
        Description("First color in the gradient")
        ]
        public Color Color1
        {
            get
            {
                return _Color1;
            }
            set
            {
                _Color1 = value;
            }
        }

        /// <summary>
        /// Second color in the gradient
        /// </summary>
        [
        Category("Main"),
        Description("Second color in the gradient")
        ]
        public Color Color2
        {
            get
            {
                return _Color2;
            }
            set
            {
                _Color2 = value;
            }
        }

        public Gradient(Color Color1, Color Color2)
        {
            // Assigned through the properties, which store the values unchanged; Opacity keeps its
            // default of 128.
            this.Color1 = Color1;
            this.Color2 = Color2;
        }

        public override string ToString()
        {
            string str = Color1.ToString() + " to " + Color2.ToString();
            // Strips the "Color [" wrapper of Color.ToString, e.g. White and WhiteSmoke give
            // "White to WhiteSmoke"; unnamed colors keep their "A=..., R=..." parts.
            return str.Replace("Color [", "").Replace("]", "");
        }
    }

    /// <summary>
    /// Like the style converter, exists only to make Gradient expandable in the property grid.
    /// </summary>
    public class GradientTypeConverter : System.ComponentModel.ExpandableObjectConverter
    {
    }
}
