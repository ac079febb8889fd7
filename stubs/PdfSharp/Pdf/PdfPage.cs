// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
// A page is drawn into an image of its own, which PdfDocument.Save writes as one PDF page.
using System.Drawing;

namespace PdfSharp.Pdf
{
    public class PdfPage
    {
        // A4 in points
        private const double ShortSide = 595.276;
        private const double LongSide = 841.89;
        private const float Dpi = 150;

        private Bitmap image;

        public PageOrientation Orientation { get; set; }

        internal double Width => Orientation == PageOrientation.Landscape ? LongSide : ShortSide;

        internal double Height => Orientation == PageOrientation.Landscape ? ShortSide : LongSide;

        // White until something is drawn on it; made at the size the orientation gives at that time.
        internal Bitmap Image
        {
            get
            {
                if (image == null)
                {
                    image = new Bitmap((int)(Width * Dpi / 72), (int)(Height * Dpi / 72));
                    image.SetResolution(Dpi, Dpi);
                    using (var graphics = Graphics.FromImage(image))
                        graphics.Clear(Color.White);
                }
                return image;
            }
        }
    }

    public enum PdfFontEncoding
    {
        WinAnsi,
        Unicode
    }
}
