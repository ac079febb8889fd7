// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
namespace PdfSharp.Drawing.Layout
{
    public class XTextFormatter
    {
        private readonly XGraphics gfx;

        public XTextFormatter(XGraphics gfx)
        {
            this.gfx = gfx;
        }

        public XParagraphAlignment Alignment { get; set; }

        // GDI+ breaks the text into lines at word boundaries within the rectangle.
        public void DrawString(string text, XFont font, XBrush brush, XRect layoutRectangle, XStringFormat format)
        {
            // Any format is drawn here, while PDFsharp throws unless the format is TopLeft.
            gfx.DrawString(text, font, brush, layoutRectangle,
                new XStringFormat { Alignment = (XStringAlignment)Alignment, LineAlignment = format.LineAlignment });
        }
    }

    // Values as XStringAlignment's Near, Center and Far.
    public enum XParagraphAlignment
    {
        Left,
        Center,
        Right
    }
}
