// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
namespace PdfSharp.Drawing
{
    public class XStringFormat
    {
        public XStringAlignment Alignment { get; set; }

        public XLineAlignment LineAlignment { get; set; }
    }

    public static class XStringFormats
    {
        public static XStringFormat TopLeft => new XStringFormat { Alignment = XStringAlignment.Near, LineAlignment = XLineAlignment.Near };
    }

    // Values as System.Drawing.StringAlignment's.
    public enum XStringAlignment
    {
        Near,
        Center,
        Far
    }

    // Values as System.Drawing.StringAlignment's.
    public enum XLineAlignment
    {
        /// <summary>
        /// PDFsharp also has Far and BaseLine.
        /// </summary>
        Near,
        Center
    }
}
