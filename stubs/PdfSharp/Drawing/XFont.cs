// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
using System;
using System.Drawing;
using PdfSharp.Pdf;

namespace PdfSharp.Drawing
{
    public class XFont
    {
        public XFont(string familyName, double emSize, XFontStyle style, XPdfFontOptions pdfOptions)
        {
            // The size is in the graphics' own units, as are the boxes and lines drawn beside the text.
            Font = new Font(familyName, (float)emSize, (FontStyle)style, GraphicsUnit.World);
        }

        internal Font Font { get; }
    }

    // Values as System.Drawing.FontStyle's.
    [Flags]
    public enum XFontStyle
    {
        Regular = 0,
        Bold = 1,
        Italic = 2
    }

    public class XPdfFontOptions
    {
        // Text is drawn into the page's image, so the encoding changes nothing.
        public XPdfFontOptions(PdfFontEncoding encoding)
        {
        }
    }
}
