// Stand-in for PDFsharp's GDI build, which no registry serves: own code written from the calls in Export.
// XGraphics draws through System.Drawing: on the printer's Graphics, or on a PDF page's image in points.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using PdfSharp.Pdf;

namespace PdfSharp.Drawing
{
    public class XGraphics : IDisposable
    {
        private readonly Graphics gfx;
        private readonly bool ownsGraphics;
        private readonly Stack<XGraphicsState> states = new Stack<XGraphicsState>();

        private XGraphics(Graphics gfx, XSize pageSize, bool ownsGraphics)
        {
            this.gfx = gfx;
            this.ownsGraphics = ownsGraphics;
            PageSize = pageSize;
        }

        public XSize PageSize { get; }

        /// <summary>
        /// This rasterises onto the page's bitmap, unlike PDFsharp, which writes vector drawing
        /// operators into the page's content stream.
        /// </summary>
        public static XGraphics FromPdfPage(PdfPage page)
        {
            var graphics = Graphics.FromImage(page.Image);
            // from points to the image's pixels
            graphics.ScaleTransform(page.Image.HorizontalResolution / 72, page.Image.VerticalResolution / 72);
            return new XGraphics(graphics, new XSize(page.Width, page.Height), true);
        }

        public static XGraphics FromGraphics(Graphics graphics, XSize size)
        {
            return new XGraphics(graphics, size, false);
        }

        public void TranslateTransform(double dx, double dy)
        {
            gfx.TranslateTransform((float)dx, (float)dy);
        }

        public void ScaleTransform(double scaleXY)
        {
            gfx.ScaleTransform((float)scaleXY, (float)scaleXY);
        }

        public void RotateAtTransform(double angle, XPoint point)
        {
            gfx.TranslateTransform((float)point.X, (float)point.Y);
            gfx.RotateTransform((float)angle);
            gfx.TranslateTransform((float)-point.X, (float)-point.Y);
        }

        public XGraphicsState Save()
        {
            var state = new XGraphicsState(gfx.Save());
            states.Push(state);
            return state;
        }

        public void Restore()
        {
            Restore(states.Peek());
        }

        public void Restore(XGraphicsState state)
        {
            while (states.Pop() != state)
            {
            }
            gfx.Restore(state.State);
        }

        public void IntersectClip(XRect rect)
        {
            gfx.IntersectClip(rect.ToRectangleF());
        }

        public void DrawImage(XImage image, XRect rect)
        {
            gfx.DrawImage(image.Image, rect.ToRectangleF());
        }

        public void DrawLine(XPen pen, double x1, double y1, double x2, double y2)
        {
            using (var gdiPen = pen.RealizeGdiPen())
                gfx.DrawLine(gdiPen, (float)x1, (float)y1, (float)x2, (float)y2);
        }

        public void DrawLines(XPen pen, XPoint[] points)
        {
            using (var gdiPen = pen.RealizeGdiPen())
                gfx.DrawLines(gdiPen, Array.ConvertAll(points, p => new PointF((float)p.X, (float)p.Y)));
        }

        public void DrawEllipse(XPen pen, XBrush brush, double x, double y, double width, double height)
        {
            var rect = new RectangleF((float)x, (float)y, (float)width, (float)height);
            using (var gdiBrush = brush.RealizeGdiBrush())
            using (var gdiPen = pen.RealizeGdiPen())
            {
                gfx.FillEllipse(gdiBrush, rect);
                gfx.DrawEllipse(gdiPen, rect);
            }
        }

        public void DrawRectangle(XBrush brush, XRect rect)
        {
            using (var gdiBrush = brush.RealizeGdiBrush())
                gfx.FillRectangle(gdiBrush, rect.ToRectangleF());
        }

        public void DrawString(string s, XFont font, XBrush brush, XRect layoutRectangle, XStringFormat format)
        {
            using (var gdiBrush = brush.RealizeGdiBrush())
            using (var gdiFormat = new StringFormat { Alignment = (StringAlignment)format.Alignment, LineAlignment = (StringAlignment)format.LineAlignment })
                gfx.DrawString(s, font.Font, gdiBrush, layoutRectangle.ToRectangleF(), gdiFormat);
        }

        public XSize MeasureString(string text, XFont font)
        {
            SizeF size = gfx.MeasureString(text, font.Font, PointF.Empty, StringFormat.GenericTypographic);
            return new XSize(size.Width, size.Height);
        }

        public void Dispose()
        {
            if (ownsGraphics)
                gfx.Dispose();
        }
    }

    public class XGraphicsState
    {
        internal XGraphicsState(GraphicsState state)
        {
            State = state;
        }

        internal GraphicsState State { get; }
    }
}
