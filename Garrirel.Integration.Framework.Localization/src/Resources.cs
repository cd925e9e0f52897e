/*
 * Finds images and icons by identifier, preferring a loose file in a shared folder over a resource
 * embedded in this assembly under the current locale, and makes greyed copies of images. GetIcon
 * and GetImage share the list of embedded resource names cached in Items, which ever of them runs
 * first fills it. Both try extensions in the order the extension lists give. GetDisabledImage
 * relies on GetImage to find its error overlay.
 */
namespace Garrirel.Integration.Framework.Localization
{
    using Garrirel.Integration.Framework.Functions;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Provides access to resource files.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// A list of all available resource files.
        /// </summary>
        public static IList Items = null;

        /// <summary>
        /// The root namespace of all resource files.
        /// </summary>
        public static string Namespace = typeof(Garrirel.Integration.Framework.Localization.Resources).Namespace;

        /// <summary>
        /// Gets an Icon object.
        /// </summary>
        /// <param name="imageIdentifier">The identifier of the icon.</param>
        /// <returns>The Icon object.</returns>
        public static Icon GetIcon(string imageIdentifier)
        {
            // The manifest resource names are read once and kept; the string array serves as the
            // IList, so Contains can test full resource names.
            if (Resources.Items == null)
            {
                Resources.Items = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            }

            Icon embeddedResult = null;
            Icon externalResult = null;
            string fileName = null;

            foreach (string fileExtension in Resources.IconFileExtensions)
            {
                try
                {
                    // Builds the name relative to this namespace: locale "Default", identifier
                    // "Error 16" and extension ".ico" give "Default.Images.Error 16.ico". The
                    // empty extension comes first, so an identifier that already ends in an
                    // extension matches as it stands.
                    fileName = Garrirel.Integration.Framework.Functions.Strings.Append(Locale.CurrentLocale, ".Images.", imageIdentifier, fileExtension);

                    // Items holds full names, so the namespace is prefixed for this test, while
                    // the Icon constructor is given the relative name and resolves it against the
                    // namespace of the Resources type.
                    if (Resources.Items.Contains(Garrirel.Integration.Framework.Functions.Strings.Append(Garrirel.Integration.Framework.Localization.Resources.Namespace, ".", fileName)))
                    {
                        embeddedResult = new Icon(typeof(Garrirel.Integration.Framework.Localization.Resources), fileName);

                        if (embeddedResult != null)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                    // A resource that fails to load leaves no result, and the loop goes on to the
                    // next extension.
                    embeddedResult = null;
                }
            }

            // The shared folder is searched only when it exists; names there carry no locale and
            // no Images prefix.
            if (Directory.Exists(Resources.ResourcePath))
            {
                // Uses the image extension list and has no break, so each extension with an
                // existing file is tried in turn and the outcome of the last such file stands.
                foreach (string fileExtension in Resources.ImageFileExtensions)
                {
                    fileName = Path.Combine(Resources.ResourcePath, Garrirel.Integration.Framework.Functions.Strings.Append(imageIdentifier, fileExtension));

                    if (File.Exists(fileName))
                    {
                        try
                        {
                            externalResult = new Icon(fileName);
                        }
                        catch
                        {
                            externalResult = null;
                        }
                    }
                }
            }

            // A loose file takes precedence over the embedded resource; null is returned when
            // neither source yields an icon.
            if (externalResult != null)
            {
                return externalResult;
            }

            if (embeddedResult != null)
            {
                return embeddedResult;
            }

            return null;
        }

        /// <summary>
        /// Gets an Image object.
        /// </summary>
        /// <param name="imageIdentifier">The identifier of the image.</param>
        /// <returns>The Image object.</returns>
        public static Bitmap GetImage(string imageIdentifier)
        {
            return Resources.GetImage(imageIdentifier, null);
        }

        /// <summary>
        /// Gets an Image object.
        /// </summary>
        /// <param name="imageIdentifier">The identifier of the image.</param>
        /// <param name="backupImageIdentifier">A backup identifier to be used if a resource is not found with the primary.</param>
        /// <returns>The Image object.</returns>
        public static Bitmap GetImage(string imageIdentifier, string backupImageIdentifier)
        {
            if (Resources.Items == null)
            {
                Resources.Items = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            }

            Bitmap embeddedResult = null;
            Bitmap externalResult = null;
            string fileName = null;

            // Same embedded search as GetIcon, but over the image extension list:
            // "Default.Images.Error 16.png" is reached after the empty, .bmp, .gif and .jpg
            // attempts.
            foreach (string fileExtension in Resources.ImageFileExtensions)
            {
                try
                {
                    fileName = Garrirel.Integration.Framework.Functions.Strings.Append(Locale.CurrentLocale, ".Images.", imageIdentifier, fileExtension);

                    if (Resources.Items.Contains(Garrirel.Integration.Framework.Functions.Strings.Append(Garrirel.Integration.Framework.Localization.Resources.Namespace, ".", fileName)))
                    {
                        embeddedResult = new Bitmap(typeof(Garrirel.Integration.Framework.Localization.Resources), fileName);

                        if (embeddedResult != null)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                    embeddedResult = null;
                }
            }

            if (Directory.Exists(Resources.ResourcePath))
            {
                foreach (string fileExtension in Resources.ImageFileExtensions)
                {
                    fileName = Path.Combine(Resources.ResourcePath, Garrirel.Integration.Framework.Functions.Strings.Append(imageIdentifier, fileExtension));

                    if (File.Exists(fileName))
                    {
                        // A file that exists but fails to load is skipped for the next extension;
                        // the first file that loads ends the loop.
                        try
                        {
                            externalResult = new Bitmap(fileName);
                        }
                        catch
                        {
                            externalResult = null;
                            continue;
                        }

                        break;
                    }
                }
            }

            // Loose file first, then embedded; the backup identifier is looked up only when the
            // primary found nothing in either place.
            if (externalResult != null)
            {
                return externalResult;
            }

            if (embeddedResult != null)
            {
                return embeddedResult;
            }

            if (backupImageIdentifier != null)
            {
                // Passes null as the backup, so the fallback goes one level deep and stops there.
                return Garrirel.Integration.Framework.Localization.Resources.GetImage(backupImageIdentifier, null);
            }

            return null;
        }

        /// <summary>
        /// Gets the path of image and icon resources.
        /// </summary>
        public static string ResourcePath
        {
            // Resolved on each read, e.g. under the all-users application data folder, as
            // Garrirel\Integration\Resources.
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Garrirel\Integration\Resources");
            }
        }

        /// <summary>
        /// Gets the supported image file extensions.
        /// </summary>
        private static string[] ImageFileExtensions
        {
            get
            {
                // A new array on each read, so no caller can alter the shared order; the order
                // sets extension priority, starting with the bare identifier.
                return new string[] { string.Empty, ".bmp", ".gif", ".jpg", ".png", ".ico" };
            }
        }

        /// <summary>
        /// Gets the supported icon file extensions.
        /// </summary>
        private static string[] IconFileExtensions
        {
            get
            {
                return new string[] { string.Empty, ".ico", ".bmp", ".gif", ".png" };
            }
        }

        /// <summary>
        /// Gets a modified Image object.
        /// </summary>
        /// <param name="image">The image to modify.</param>
        /// <param name="error">True or False, adds an error icon embed when true.</param>
        /// <returns>The disabled Image object.</returns>
        public static Image GetDisabledImage(Image image, bool error)
        {
            // Works on a copy, so the image passed in is left unchanged; the returned bitmap is
            // new and belongs to the caller.
            Bitmap tempBitmap = new Bitmap(image);

            for (int y = 0; y < tempBitmap.Height; y++)
            {
                for (int x = 0; x < tempBitmap.Width; x++)
                {
                    Color tempBitmapColor = tempBitmap.GetPixel(x, y);

                    // Integer mean of the three channels, then moved three quarters of the way to
                    // white, dividing before multiplying: (30, 60, 90) gives 60, then 60 + (195 /
                    // 4 * 3) = 60 + 144 = 204. Black gives 189 and white stays 255, so results
                    // stay within 0 to 255.
                    int averageColor = (tempBitmapColor.R + tempBitmapColor.G + tempBitmapColor.B) / 3;
                    averageColor = averageColor + ((255 - averageColor) / 4 * 3);

                    // FromArgb with three values makes each pixel opaque grey, so the copy drops
                    // the source alpha.
                    tempBitmap.SetPixel(x, y, Color.FromArgb(averageColor, averageColor, averageColor));
                }
            }

            if (error)
            {
                // If no "Error 16" image is found, GetImage returns null and the loops below
                // throw.
                Bitmap embedImage = Garrirel.Integration.Framework.Localization.Resources.GetImage("Error 16");

                // The overlay sits at the top-left corner, pixel for pixel; an overlay larger than
                // the image makes SetPixel throw outside its bounds.
                for (int y = 0; y < embedImage.Height; y++)
                {
                    for (int x = 0; x < embedImage.Width; x++)
                    {
                        Color embedImageColor = embedImage.GetPixel(x, y);

                        if (embedImageColor.Name != "ffffff")
                        {
                            // Overlay pixels replace the grey ones with their own colour at alpha
                            // 200, with no blending against the pixel beneath.
                            tempBitmap.SetPixel(x, y, Color.FromArgb(200, embedImageColor));
                        }
                    }
                }
            }

            return tempBitmap;
        }
    }
}
