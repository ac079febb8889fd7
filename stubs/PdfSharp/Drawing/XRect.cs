// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
using System.Drawing;

namespace PdfSharp.Drawing
{
    public struct XRect
    {
        /// <summary>
        /// A negative width or height is stored as given in this stub, while PDFsharp's XRect
        /// throws an ArgumentException.
        /// </summary>
        public XRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public XRect(RectangleF rect) : this(rect.X, rect.Y, rect.Width, rect.Height)
        {
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }

        public double Top => Y;

        public double Bottom => Y + Height;

        public double Right => X + Width;

        public static implicit operator XRect(RectangleF rect)
        {
            return new XRect(rect);
        }

        internal RectangleF ToRectangleF()
        {
            return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
        }
    }

    public struct XPoint
    {
        public XPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public struct XSize
    {
        public XSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }

        public static explicit operator XSize(Size size)
        {
            return new XSize(size.Width, size.Height);
        }
    }
}
