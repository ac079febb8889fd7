/*
 * Builds a PDF in memory with one page per WPF element, each drawn by a new PdfGDI with the given
 * margins and orientation, then writes it to the caller's stream.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Export
{
    public class PDF
    {
        public static bool Create(Stream fileStream, IEnumerable<FrameworkElement> pages, Thickness pageMargin, bool landscape = false)
        {
            PdfDocument doc = CreatePdf(pages, pageMargin, landscape);
            // Only the save is guarded: a failure while writing returns false, while an error
            // while building the pages reaches the caller.
            try
            {
                doc.Save(fileStream);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private static PdfDocument CreatePdf(IEnumerable<FrameworkElement> pages, Thickness pageMargin, bool landscape)
        {
            var document = new PdfDocument();

            foreach (var el in pages)
            {
                var page = document.AddPage();
                page.Orientation = landscape ? PdfSharp.PageOrientation.Landscape : PdfSharp.PageOrientation.Portrait;
                var draw = new PdfGDI
                {
                    Margin = pageMargin,
                };
                draw.FillPage(el, XGraphics.FromPdfPage(page));
            }

            return document;
        }


    }
}
