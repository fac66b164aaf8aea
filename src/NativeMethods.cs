/*
 * Declares the Win32 shell and user functions used for icons, display names and known folder
 * paths, along with the SHFILEINFO struct that SHGetFileInfo fills in. Sequential layout with
 * Unicode strings matches the wide version of the native struct, including its two fixed-length
 * character buffers.
 */
using System;
using System.Runtime.InteropServices;

namespace DateNaChan
{
    /// <summary>
    /// SHGetFileInfo が返すファイル情報（アイコン・表示名）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SHFILEINFO
    {
        /// <summary>
        /// When SHGetFileInfo returns an icon handle here, that handle must be released with
        /// DestroyIcon.
        /// </summary>
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// IconUtility2 が使う shell32 / user32 の関数
    /// </summary>
    internal static class IconUtl2NativeMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }

    /// <summary>
    /// SPFolderUtil が使う shell32 の関数
    /// </summary>
    internal static class GetSPFolderNativeMethods
    {
        [DllImport("shell32.dll")]
        public static extern int SHGetKnownFolderPath(ref Guid rfid, uint dwFlags, IntPtr hToken, out IntPtr ppszPath);
    }
}
