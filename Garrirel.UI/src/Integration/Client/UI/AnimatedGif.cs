/*
 * Draws a rotating two-arrow busy indicator. A Windows Forms timer raises the animation counter
 * every 15 ms and invalidates the control. Each paint clears an off-screen bitmap, draws two
 * arrow-capped arcs turned by that counter, then copies the bitmap to the screen. The bitmap and
 * its Graphics are rebuilt on every resize and shared by all drawing helpers, so a positive size
 * must exist before painting. StartAnimation and StopAnimation switch the timer on and off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;

namespace Garrirel.Integration.Client.UI
{
    public class AnimatedGif : Control
    {
        /// <summary>
        /// Created only when DesignMode is false during construction; StartAnimation and
        /// StopAnimation both rely on it.
        /// </summary>
        private Timer _update;
        private int _maxvalue;
        private int _minvalue = 100;
        private int _value;
        /// <summary>
        /// Tick counter. The drawing helpers reset it to 0 once it passes 120 and use counter*3 as
        /// the start angle, so one turn runs from 0 to 360 degrees over 121 ticks.
        /// </summary>
        private int _animationvalue;
        private Color _color1 = SystemColors.Highlight;
        private Color _color2 = SystemColors.Highlight;
        private int _iconsize = 16;
        /// <summary>
        /// Off-screen frame, recreated in OnResize together with Buffer; OnPaint draws into Buffer
        /// and then copies this image to the screen.
        /// </summary>
        private Bitmap OffScreenImage;
        private Graphics Buffer;
        private ProgressStyle _style;

        /// <summary>
        /// p1 to p5 are the ColorBlend positions for the icon gradient (0, 0.2, 0.5, 0.6, 1.0 by
        /// default), and p6 and p7 are its sigma bell focus and scale.
        /// </summary>
        public float p1;
        public float p2 = 0.2f;
        public float p3 = 0.5f;
        public float p4 = 0.6f;
        public float p5 = 1.0f;
        public float p6 = 1;
        public float p7 = 1;

        public Bitmap AnimatedImage
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public AnimatedGif()
        {
            if (!this.DesignMode)
            {
                _update = new Timer();
                _update.Interval = 15;
                _update.Tick += new EventHandler(_update_Tick);   
            }

            // The control paints itself fully, repaints on resize and skips the separate
            // background pass.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Changing from the default empty size raises OnResize, which creates the off-screen
            // buffer before the first paint.
            Size = new Size(42, 42);
            _color1 = Color.FromArgb(150, SystemColors.Highlight);
            _color2 = Color.FromArgb(150, SystemColors.Highlight);
            _style = ProgressStyle.Arrow;
            // At 40 the arrow ring is inset 40/8+2 = 7 px, so it fits a 26x26 box inside the 42x42
            // control.
            IconSize = 40;
        }

        /// <summary>
        /// Each tick after this repaints with a start angle 3 degrees further on.
        /// </summary>
        public void StartAnimation()
        {
            _update.Start();
        }

        public void StopAnimation()
        {
            _update.Stop();
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Among the helpers, only _Paint_Outline reads the value, as an arc of value*3.6
                // degrees.
                Invalidate();
            }
        }

        public ProgressStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
            }
        }

        public Color Color1
        {
            get
            {
                return _color1;
            }
            set
            {
            }
        }

        public Color Color2
        {
            get
            {
                return _color2;
            }
            set
            {
            }
        }

        public int IconSize
        {
            get
            {
                return _iconsize;
            }
            set
            {
                // Sets the ring inset and pen width in the arrow and icon helpers.
                _iconsize = value;
                Invalidate();
            }
        }

        public int MaxValue
        {
            get
            {
                return _maxvalue;
            }
            set
            {
                _maxvalue = value;
                Invalidate();
            }
        }

        public int MinValue
        {
            get
            {
                return _minvalue;
            }
            set
            {
                _minvalue = value;
                Invalidate();
            }
        }

        private void _update_Tick(object sender, EventArgs e)
        {
            // Wrap-around is left to the drawing helpers, which run on the repaint this triggers.
            _animationvalue++;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Reset to the window colour on every paint, so any other BackColor is replaced before
            // the buffer is cleared.
            BackColor = SystemColors.Window;
            base.OnPaint(e);
            // Erases the previous frame in the shared buffer; without this, old arcs would stay
            // behind as smears.
            Buffer.FillRectangle(new SolidBrush(BackColor), 0, 0, ClientSize.Width, ClientSize.Height);
            _Paint_Arrows();
            e.Graphics.DrawImage(OffScreenImage, 0, 0);
        }

        /// <summary>
        /// Left empty because OnPaint covers the whole client area from the buffer, and a default
        /// background erase would cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A Bitmap cannot have a zero dimension, so zero sizes keep the old buffer.
            if (Height > 0 && Width > 0)
            {
                OffScreenImage = new Bitmap(Width, Height);
                Buffer = Graphics.FromImage(OffScreenImage);
                Invalidate();
            }
        }

        /// <summary>
        /// Draws a faint 16 px circle. Over it go a head arc at counter*3 and four trailing arcs
        /// 10, 20, 40 and 60 degrees behind, with alpha falling from 100 to 10, which makes a
        /// fading tail. Last comes a 10 px progress arc that starts at the top (-90) and sweeps
        /// value*3.6 degrees, so 50 gives a half circle.
        /// </summary>
        private void _Paint_Outline()
        {
            Buffer.SmoothingMode = SmoothingMode.AntiAlias;
            LinearGradientBrush b2 = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), Color.FromArgb(0, SystemColors.Highlight), Color.FromArgb(255, SystemColors.Highlight), LinearGradientMode.Vertical);
            LinearGradientBrush b = new LinearGradientBrush(new Rectangle(10, 10, 40, 40), Color.FromArgb(64, _color1), Color.FromArgb(64, _color2), LinearGradientMode.Vertical);
            if (_animationvalue > 120)
            {
                _animationvalue = 0;
            }
            Pen p1 = new Pen(Color.FromArgb(50, _color1), 3);
            Buffer.DrawEllipse(p1, 10, 10, 16, 16);
            Pen p2 = new Pen(Color.FromArgb(100, _color2), 2);
            Pen p3 = new Pen(Color.FromArgb(75, _color2), 2);
            Pen p4 = new Pen(Color.FromArgb(50, _color2), 2);
            Pen p5 = new Pen(Color.FromArgb(25, _color2), 2);
            Pen p6 = new Pen(Color.FromArgb(10, _color2), 2);

            Buffer.DrawArc(p2, new Rectangle(10, 10, 16, 16), _animationvalue * 3, 10);
            Buffer.DrawArc(p3, new Rectangle(10, 10, 16, 16), _animationvalue * 3 - 10, 10);
            Buffer.DrawArc(p4, new Rectangle(10, 10, 16, 16), _animationvalue * 3 - 20, 10);
            Buffer.DrawArc(p5, new Rectangle(10, 10, 16, 16), _animationvalue * 3 - 40, 20);
            Buffer.DrawArc(p6, new Rectangle(10, 10, 16, 16), _animationvalue * 3 - 60, 20);

            Pen p7 = new Pen(b, 10);
            Buffer.DrawArc(p7, new Rectangle(17, 17, 16, 16), -90, (_value * 3.6f));
            b2.Dispose();
            b.Dispose();
        }

        /// <summary>
        /// Fills a knob of _iconsize in Color1, then fills it twice with a path gradient, centred
        /// first above the knob and then below it. After that it draws a faint border and two
        /// translucent white arrows laid out as in _Paint_Arrows.
        /// </summary>
        private void _Paint_Icon()
        {
            Buffer.SmoothingMode = SmoothingMode.AntiAlias;
            if (_animationvalue > 120)
            {
                _animationvalue = 0;
            }
            SolidBrush knobBrush = new SolidBrush(_color1);
            Pen borderPen = new Pen(Color.FromArgb(32, Color.Black));
            Buffer.FillEllipse(knobBrush, 0, 0, _iconsize, _iconsize);

            GraphicsPath path = new GraphicsPath();
            // The gradient ellipse extends 25% past each side, giving -10,-10,60,60 for a size of
            // 40, so the knob lies inside the gradient's spread.
            path.AddEllipse(
                (-_iconsize * 0.25f),
                (-_iconsize * 0.25f),
                (_iconsize * 1.5f),
                (_iconsize * 1.5f));
            PathGradientBrush brush = new PathGradientBrush(path);

            brush.CenterColor = Color.FromArgb(255, Color.White);
            // Integer division: a size of 41 gives 20, not 20.5.
            brush.CenterPoint = new PointF(_iconsize / 2, -(_iconsize / 2));
            brush.SetSigmaBellShape(p6, p7);
            brush.SurroundColors = new Color[] { Color.FromArgb(0, Color.Black), Color.FromArgb(150, Color.Black) };
            ColorBlend blend = new ColorBlend(5);
            blend.Colors = new Color[] {
                        Color.FromArgb(100, Color.White),
                        Color.FromArgb(0, Color.Black),
                        Color.FromArgb(0, Color.Black),
                        Color.FromArgb(100, Color.Black),
                        Color.FromArgb(100, Color.Black),
                        };
            blend.Positions = new float[] { p1, p2, p3, p4, p5 };
            brush.InterpolationColors = blend;

            Buffer.FillEllipse(brush, 0, 0, _iconsize, _iconsize);
            // The second fill moves the centre below the knob, shading the bottom as the first
            // fill shaded the top.
            brush.CenterPoint = new PointF(_iconsize / 2, (_iconsize) + (_iconsize / 2));
            Buffer.FillEllipse(brush, 0, 0, _iconsize, _iconsize);
            path.Reset();
            Buffer.DrawEllipse(borderPen, 0, 0, _iconsize, _iconsize);
            AdjustableArrowCap ac = new AdjustableArrowCap(1f, 1f, false);

            Pen arrowPen1 = new Pen(Color.FromArgb(200, Color.White), 0.5f + (_iconsize / 12f));
            Pen arrowPen2 = new Pen(Color.FromArgb(125, Color.White), 0.5f + (_iconsize / 12f));

            arrowPen1.CustomEndCap = ac;
            arrowPen2.CustomEndCap = ac;
            int offset = (_iconsize / 8) + 2;
            Buffer.DrawArc(arrowPen1, new Rectangle(offset, offset, _iconsize - (offset * 2), _iconsize - (offset * 2)), _animationvalue * 3, 120);
            Buffer.DrawArc(arrowPen2, new Rectangle(offset, offset, _iconsize - (offset * 2), _iconsize - (offset * 2)), _animationvalue * 3 + 180, 120);
        }

        /// <summary>
        /// Draws two 120-degree arcs half a turn apart, at counter*3 and counter*3+180, each with
        /// an arrow end cap. The pen is 0.5 + size/12 wide, 3.83 px at size 40.
        /// </summary>
        private void _Paint_Arrows()
        {
            Buffer.SmoothingMode = SmoothingMode.AntiAlias;
            if (_animationvalue > 120)
            {
                _animationvalue = 0;
            }

            AdjustableArrowCap ac = new AdjustableArrowCap(1f, 1f, false);

            Pen p4 = new Pen(Color1, 0.5f + (_iconsize / 12f));
            Pen p5 = new Pen(Color2, 0.5f + (_iconsize / 12f));

            p4.CustomEndCap = ac;
            p5.CustomEndCap = ac;
            // For size 40: 40/8 = 5, plus 2 = 7, so the arc box runs from 7,7 to 33,33.
            int offset = (_iconsize / 8) + 2;
            Buffer.DrawArc(p4, new Rectangle(offset, offset, _iconsize - (offset * 2), _iconsize - (offset * 2)), _animationvalue * 3, 120);
            Buffer.DrawArc(p5, new Rectangle(offset, offset, _iconsize - (offset * 2), _iconsize - (offset * 2)), _animationvalue * 3 + 180, 120);
        }
    }
}
