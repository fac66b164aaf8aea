/*
 * Asks the Windows shell for a file's icon and display name and turns the icon into a WPF bitmap.
 * Each call also leaves the icon index and display name in static fields.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;


namespace DateNaChan
{
    #region アイコンユーティリティクラス

    public class IconUtility2
    {
        #region 定数の宣言

        private const uint SHGFI_LARGEICON = 0x0000000;
        private const uint SHGFI_SMALLICON = 0x0000001;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x0000010;
        private const uint SHGFI_ICON = 0x00000100;
        private const uint SHGFI_DISPLAYNAME = 0x00000200;

        #endregion 定数の宣言

        #region ImageSourceを返すメソッド

        /// <summary>
        /// These are overwritten on every call and shared by all callers, so they reflect only the
        /// most recent lookup.
        /// </summary>
        public static int ImgIcoNum = 0;
        public static string DispName = "";

        public static BitmapSource FileAssociatedImage(string path, bool isLarge)
        {
            return FileAssociatedImage(path, isLarge, File.Exists(path));
        }

        public static BitmapSource FileAssociatedImage(string path, bool isLarge, bool isExist)
        {
            var shfi = new SHFILEINFO();
            uint flag = SHGFI_ICON | SHGFI_DISPLAYNAME;
            if (isLarge == false)
            {
                flag = flag | SHGFI_SMALLICON;
            }

            if (isExist == false)
            {
                // For a path that does not exist, the shell works from the name and attributes
                // alone, so an icon can still be found by extension.
                flag = flag | SHGFI_USEFILEATTRIBUTES;
            }
            try
            {
                // テスト用：iIconナンバーの値の取得

                IconUtl2NativeMethods.SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), flag);

                ImgIcoNum = shfi.iIcon;
                DispName = shfi.szDisplayName;

                if (shfi.hIcon == IntPtr.Zero)
                {
                    return null;
                }

                return Imaging.CreateBitmapSourceFromHIcon(shfi.hIcon, Int32Rect.Empty, null);
            }
            finally
            {
                // The shell hands back an icon handle that the caller owns. The finally block
                // destroys it whether or not a bitmap was made.
                if (shfi.hIcon != IntPtr.Zero)
                {
                    IconUtl2NativeMethods.DestroyIcon(shfi.hIcon);
                }
            }
        }

        #endregion ImageSourceを返すメソッド
    }

    #endregion アイコンユーティリティクラス
}
