using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace WpfToWmf
{
    public class VisualToEMFConverter
    {
        /// <summary>
        /// Writes the raw EMF bytes, then deletes the handle on every path, including when the copy
        /// fails.
        /// </summary>
        public static void SaveAsEmf(Metafile metafile, Stream stream)
        {
            var hEmf = metafile.GetHenhmetafile();
            if (!hEmf.Equals(IntPtr.Zero))
            {
                try
                {
                    // A call with no buffer returns only the number of bytes the whole metafile
                    // needs.
                    int bufferSize = NativeMethods.GetEnhMetaFileBits(hEmf, 0, null);
                    byte[] buffer = new byte[bufferSize];
                    int success = NativeMethods.GetEnhMetaFileBits(hEmf, bufferSize, buffer);
                    // Zero means nothing was copied, so throwing keeps an empty buffer off the
                    // stream.
                    if (success <= 0)
                    {
                        throw new SystemException("Fail");
                    }
                    stream.Write(buffer, 0, bufferSize);
                }
                finally
                {
                    NativeMethods.DeleteEnhMetaFile(hEmf);
                }
            }
        }
        
        

        /// <summary>
        /// Uses a native copy procedure to create a 'new' handle for the supplied metafile. This new handle is
        /// put on the clipboard in EMF format.
        /// </summary>
        /// <param name="metafile"></param>
        /// <param name="clipboardOwnerWindow"></param>
        public static void PutEnhMetafileOnClipboard(Metafile metafile, Window clipboardOwnerWindow)
        {
            IntPtr hEmf = metafile.GetHenhmetafile();
            if (!hEmf.Equals(IntPtr.Zero))
            {
                // The clipboard takes ownership of the handle it is given, so the copy goes there
                // and the original is deleted below either way.
                IntPtr hEmfClip = NativeMethods.CopyEnhMetaFile(hEmf, IntPtr.Zero);
                if (!hEmfClip.Equals(IntPtr.Zero))
                {
                    bool onClipboard = false;
                    // The cast is needed because the wrapper implements Handle explicitly.
                    if (NativeMethods.OpenClipboard(((System.Windows.Interop.IWin32Window)clipboardOwnerWindow.OwnerAsWin32()).Handle))
                    {
                        if (NativeMethods.EmptyClipboard())
                        {
                            // 14 = CF_ENHMETAFILE; the clipboard owns the copy once it takes it
                            onClipboard = !NativeMethods.SetClipboardData(14, hEmfClip).Equals(IntPtr.Zero);
                        }
                        // Closed whether or not the data was set, so the clipboard is never left
                        // open.
                        NativeMethods.CloseClipboard();
                    }
                    // Only a copy the clipboard refused is still ours to free.
                    if (!onClipboard)
                        NativeMethods.DeleteEnhMetaFile(hEmfClip);
                }
                NativeMethods.DeleteEnhMetaFile(hEmf);
            }
        }
        public static Metafile CreateEmptyMetafile()
        {
            // the metafile records into this stream for as long as it lives, so the stream is not disposed here
            var tempStream = new MemoryStream();
            using (var nullGraphics = System.Drawing.Graphics.FromHwndInternal(IntPtr.Zero))
            {
                var nullGraphicsHandle = nullGraphics.GetHdc();
                return new Metafile(tempStream, nullGraphicsHandle, EmfType.EmfPlusDual);
            }
        }
    }
}
