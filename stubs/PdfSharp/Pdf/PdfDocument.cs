// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
// Save hands the pages' images on to PDFsharp 6.2.4, which writes the PDF.
extern alias PdfSharp6;

using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using Drawing6 = PdfSharp6::PdfSharp.Drawing;
using Pdf6 = PdfSharp6::PdfSharp.Pdf;

namespace PdfSharp.Pdf
{
    public class PdfDocument
    {
        private readonly List<PdfPage> pages = new List<PdfPage>();

        public PdfPage AddPage()
        {
            var page = new PdfPage();
            pages.Add(page);
            return page;
        }

        public void Save(Stream stream)
        {
            var document = new Pdf6.PdfDocument();
            foreach (var page in pages)
            {
                var pdfPage = document.AddPage();
                pdfPage.Width = Drawing6.XUnit.FromPoint(page.Width);
                pdfPage.Height = Drawing6.XUnit.FromPoint(page.Height);
                using (var png = new MemoryStream())
                {
                    page.Image.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    using (var gfx = Drawing6.XGraphics.FromPdfPage(pdfPage))
                    using (var image = Drawing6.XImage.FromStream(png))
                        gfx.DrawImage(image, 0, 0, page.Width, page.Height);
                }
            }
            document.Save(stream);
        }
    }
}
