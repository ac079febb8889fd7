// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
using System;
using System.Drawing;

namespace PdfSharp.Drawing
{
    public class XImage : IDisposable
    {
        private XImage(Image image)
        {
            Image = image;
        }

        internal Image Image { get; }

        public static XImage FromGdiPlusImage(Image image)
        {
            return new XImage(image);
        }

        // The GDI+ image stays its caller's to dispose.
        public void Dispose()
        {
        }
    }
}
