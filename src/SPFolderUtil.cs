/*
 * Looks up the path of one of three Windows known folders by its GUID, using the shell's
 * SHGetKnownFolderPath call.
 */
using System;
using System.Runtime.InteropServices;

namespace DateNaChan
{
    internal static class SPFolderUtil
    {
        public enum KnownFolder
        {
            Downloads,
            SkyDrive,
            Objects3D,
        }

        private static Guid FOLDERID_Downloads = new Guid("{374DE290-123F-4565-9164-39C4925E467B}");
        private static Guid FOLDERID_SkyDrive = new Guid("A52BBA46-E9E1-435f-B3D9-28DAA648C0F6");
        private static Guid FOLDERID_3D_Objects = new Guid("31C0DD25-9439-4F12-BF41-7FF4EDA38722");

        /// <summary>
        /// Unknown enum values fall back to SkyDrive. Returns null when the shell has no such folder
        /// on this machine.
        /// </summary>
        public static string GetKnownFolder(KnownFolder folder)
        {
            Guid folderId;
            switch (folder)
            {
                case KnownFolder.Downloads:
                    folderId = FOLDERID_Downloads;
                    break;
                case KnownFolder.SkyDrive:
                    folderId = FOLDERID_SkyDrive;
                    break;
                case KnownFolder.Objects3D:
                    folderId = FOLDERID_3D_Objects;
                    break;
                default:
                    folderId = FOLDERID_SkyDrive;
                    break;
            }

            IntPtr pathPtr;
            // Flags 0 and a null token ask for the current user's folder with default behavior. A
            // negative HRESULT means failure.
            int hr = GetSPFolderNativeMethods.SHGetKnownFolderPath(ref folderId, 0, IntPtr.Zero, out pathPtr);
            String path = hr < 0 ? null : Marshal.PtrToStringUni(pathPtr);
            // The shell allocates the string with the COM task allocator, and the caller frees it
            // whether or not the call succeeded. FreeCoTaskMem accepts a zero pointer.
            Marshal.FreeCoTaskMem(pathPtr);
            return path;
        }
    }
}
