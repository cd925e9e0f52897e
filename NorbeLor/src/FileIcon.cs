using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace NorbeLor
{
    /// <summary>
    /// The shell's icon for a file, by its name (the file need not exist), for the attachment
    /// lists. Where the shell cannot be asked, the generic application icon is given.
    /// </summary>
    public class FileIcon
    {
        public enum IconSize
        {
            Large = 0,
            Small = 1
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint SHGFI_LINKOVERLAY = 0x8000;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The icon of the file's type, small or large, with the shortcut arrow when
        /// boolLinkOverlay is set.
        /// </summary>
        public static Icon GetFileIcon(string strName, IconSize enmSize, bool boolLinkOverlay)
        {
            uint uFlags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
            if (boolLinkOverlay) uFlags |= SHGFI_LINKOVERLAY;
            uFlags |= enmSize == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON;
            try
            {
                SHFILEINFO objInfo = new SHFILEINFO();
                SHGetFileInfo(strName, FILE_ATTRIBUTE_NORMAL, ref objInfo, (uint)Marshal.SizeOf(objInfo), uFlags);
                if (objInfo.hIcon != IntPtr.Zero)
                {
                    Icon objIcon = (Icon)Icon.FromHandle(objInfo.hIcon).Clone();
                    DestroyIcon(objInfo.hIcon);
                    return objIcon;
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return SystemIcons.Application;
        }
    }
}
