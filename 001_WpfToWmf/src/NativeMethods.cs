/*
 * Declares P/Invoke entry points into gdi32 and user32 for reading enhanced-metafile bytes,
 * copying and deleting metafile handles, and opening, emptying, filling and closing the Windows
 * clipboard.
 */
using System;
using System.Runtime.InteropServices;

namespace WpfToWmf
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Under Win32, passing a null buffer makes this return the needed byte count, so an array
        /// can be sized before a second call.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int GetEnhMetaFileBits(IntPtr hemf, int cbBuffer, byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr lpszFile);

        [DllImport("user32.dll")]
        public static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll")]
        public static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [DllImport("user32.dll")]
        public static extern bool CloseClipboard();
    }
}
