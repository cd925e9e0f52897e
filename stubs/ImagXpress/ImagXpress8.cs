// Stand-in for Pegasus ImagXpress 8: ImageXView shows an ImageX (a System.Drawing image, with its pages) in a
// PictureBox, zoomed to fit, with brightness and contrast applied through a colour matrix.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace PegasusImaging.WinForms.ImagXpress8
{
    public enum ZoomToFitType
    {
        FitAlways,
        FitBest,
        FitWidth,
        FitHeight
    }

    /// <summary>Toolkit licensing; the callers unlock with placeholder codes.</summary>
    public static class Licensing
    {
        public static void UnlockControl(int intPw1, int intPw2, int intPw3, int intPw4)
        {
        }
    }

    /// <summary>The run-time licence of an ImagXpress component.</summary>
    public class License
    {
        public void UnlockRuntime(int intPw1, int intPw2, int intPw3, int intPw4)
        {
        }
    }

    /// <summary>The toolkit component a form holds.</summary>
    public class ImagXpress : IDisposable
    {
        public License License { get; } = new License();

        public void Dispose()
        {
        }
    }

    /// <summary>An image read from a file, with its pages (multi-page TIFF).</summary>
    public class ImageX : IDisposable
    {
        private readonly Image objImage;
        private int intPage = 1;

        private ImageX(Image objImage)
        {
            this.objImage = objImage;
        }

        /// <summary>Reads an image file; a format System.Drawing cannot read throws.</summary>
        public static ImageX FromFile(string strFileName)
        {
            return new ImageX(Image.FromFile(strFileName));
        }

        public int PageCount
        {
            get { return objImage.GetFrameCount(FrameDimension.Page); }
        }

        /// <summary>The shown page, from 1.</summary>
        public int Page
        {
            get { return intPage; }
            set
            {
                objImage.SelectActiveFrame(FrameDimension.Page, value - 1);
                intPage = value;
            }
        }

        internal Image Bitmap
        {
            get { return objImage; }
        }

        public void Dispose()
        {
            objImage.Dispose();
        }
    }

    /// <summary>The image view: a PictureBox that shows an ImageX.</summary>
    public class ImageXView : PictureBox
    {
        private ImageX objImage;
        private int intBrightness;
        private int intContrast;

        public bool AutoScroll { get; set; }

        public bool AutoImageDispose { get; set; }

        /// <summary>The shown image; setting another disposes the old one when AutoImageDispose is on.</summary>
        public new ImageX Image
        {
            get { return objImage; }
            set
            {
                if (AutoImageDispose && objImage != null && objImage != value) objImage.Dispose();
                objImage = value;
                ShowImage();
            }
        }

        /// <summary>Brightness from -100 to 100; 0 leaves the image as it is.</summary>
        public int Brightness
        {
            get { return intBrightness; }
            set { intBrightness = value; ShowImage(); }
        }

        /// <summary>Contrast from -100 to 100; 0 leaves the image as it is.</summary>
        public int Contrast
        {
            get { return intContrast; }
            set { intContrast = value; ShowImage(); }
        }

        public void ZoomToFit(ZoomToFitType enmType)
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public override void Refresh()
        {
            ShowImage();
            base.Refresh();
        }

        private void ShowImage()
        {
            Image objOld = base.Image;
            base.Image = objImage == null ? null : Adjust(objImage.Bitmap, intBrightness, intContrast);
            if (objOld != null) objOld.Dispose();
        }

        /// <summary>A copy of the current page with brightness and contrast applied.</summary>
        internal static Bitmap Adjust(Image objSource, int intBrightness, int intContrast)
        {
            float fltScale = (100f + intContrast) / 100f;
            float fltOffset = intBrightness / 100f + (1f - fltScale) / 2f;
            var objMatrix = new ColorMatrix(new[]
            {
                new[] { fltScale, 0f, 0f, 0f, 0f },
                new[] { 0f, fltScale, 0f, 0f, 0f },
                new[] { 0f, 0f, fltScale, 0f, 0f },
                new[] { 0f, 0f, 0f, 1f, 0f },
                new[] { fltOffset, fltOffset, fltOffset, 0f, 1f }
            });
            var objBitmap = new Bitmap(objSource.Width, objSource.Height);
            using (var objGraphics = Graphics.FromImage(objBitmap))
            using (var objAttributes = new ImageAttributes())
            {
                objAttributes.SetColorMatrix(objMatrix);
                objGraphics.DrawImage(objSource, new Rectangle(0, 0, objSource.Width, objSource.Height),
                    0, 0, objSource.Width, objSource.Height, GraphicsUnit.Pixel, objAttributes);
            }
            return objBitmap;
        }
    }
}
