/*
 * Picture box that can show its image with the bitmap's default transparent colour made
 * see-through. Setting Transparent to true keeps a copy of the untouched image in OriginalBmp and
 * shows a transparent copy; setting it to false puts that copy back and forgets it, so the next
 * switch starts from the image shown then.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Relate.Controls
{
    public class RelatePictureBox : System.Windows.Forms.PictureBox
    {
        private System.ComponentModel.Container components = null;
        private bool b_Transparent = false;
        private System.Drawing.Bitmap OriginalBmp = null;

        /// <summary>
        /// Registering with the container ties this control's disposal to the container's.
        /// </summary>
        public RelatePictureBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #region Additional Props/Methods

        public bool Transparent
        {
            get
            {
                return b_Transparent;
            }
            set
            {
                b_Transparent = value;
                if (b_Transparent)
                {
                    MakeTransparent();
                }
                if (!b_Transparent)
                {
                    MakeOpaque();
                }
            }
        }

        #endregion

        public RelatePictureBox()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void MakeTransparent()
        {
            if (Image != null)
            {
                // Only the first call keeps a copy, so repeated true settings still restore the
                // image as it was before any transparency was applied.
                if (OriginalBmp == null)
                {
                    OriginalBmp = new Bitmap(Image);
                }
                Bitmap bmp;
                bmp = new Bitmap(Image);
                bmp.MakeTransparent();
                Image = bmp;
            }
        }

        private void MakeOpaque()
        {
            // Does nothing when no copy was taken, for example when Image was null on the switch
            // to transparent.
            if (OriginalBmp != null)
            {
                Image = OriginalBmp;
                OriginalBmp = null;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
