// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
using System.Drawing;

namespace PdfSharp.Drawing
{
    public struct XColor
    {
        private readonly Color color;

        private XColor(Color color)
        {
            this.color = color;
        }

        /// <summary>
        /// Only R, G and B are exposed here; PDFsharp's XColor also has A.
        /// </summary>
        public byte R => color.R;

        public byte G => color.G;

        public byte B => color.B;

        public static XColor FromArgb(int alpha, int red, int green, int blue)
        {
            return new XColor(Color.FromArgb(alpha, red, green, blue));
        }

        internal Color ToGdiColor()
        {
            return color;
        }
    }

    public static class XColors
    {
        public static XColor White { get; } = XColor.FromArgb(255, 255, 255, 255);

        public static XColor Transparent { get; } = XColor.FromArgb(0, 255, 255, 255);
    }

    public class XPen
    {
        private readonly XColor color;

        public XPen(XColor color, double width = 1)
        {
            this.color = color;
            Width = width;
        }

        public double Width { get; set; }

        internal Pen RealizeGdiPen()
        {
            return new Pen(color.ToGdiColor(), (float)Width);
        }
    }

    public abstract class XBrush
    {
        internal abstract Brush RealizeGdiBrush();
    }

    public class XSolidBrush : XBrush
    {
        private readonly XColor color;

        public XSolidBrush(XColor color)
        {
            this.color = color;
        }

        internal override Brush RealizeGdiBrush()
        {
            return new SolidBrush(color.ToGdiColor());
        }
    }

    public static class XBrushes
    {
        public static XSolidBrush Black { get; } = new XSolidBrush(XColor.FromArgb(255, 0, 0, 0));

        public static XSolidBrush White { get; } = new XSolidBrush(XColors.White);
    }
}
