/*
 * Redraws a laid-out WPF element on a PdfSharp XGraphics surface: text, borders, backgrounds and
 * images become drawing calls at the positions WPF computed, and LiveCharts charts are placed as
 * bitmaps. FillPage stores the root element and the surface in fields, applies margin and scale,
 * lays the element out, then walks its visual tree once per element type. Every Draw method reads
 * those two fields, so they work only after FillPage has set them. The order of the passes sets
 * the layering. The static GetRenderBitmap and GetBitmap render any element to a bitmap for other
 * callers too.
 */
using LiveCharts.Wpf;
using LiveCharts.Wpf.Charts.Base;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Export
{
    /// <summary>
    /// Settings for rendering an element to a bitmap. The pixel size is the element's size in
    /// device-independent units times Dpi/96. DrawOriginal renders the element itself instead of a
    /// copy painted over white.
    /// </summary>
    public struct RenderTargetBitmapOptions
    {
        public double DpiX { get; set; }
        public double DpiY { get; set; }
        public bool DrawOriginal { get; set; }
    };

    public class PdfGDI
    {
        // настройка новых шрифтов
        private XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode);
        /// <summary>
        /// Subtracted from every font size before drawing, so a 12-point WPF font is drawn at 11.99
        /// here.
        /// </summary>
        public double AdjustTextSize { get; set; } = 0.01; // настройка для выбора размеров текста

        //Поместить полную страницу на выделенную область
        public bool FitToPage { get; set; } = true;

        //Поле страницы
        public Thickness Margin { get; set; } = new Thickness(0, 0, 0, 0);

        /// <summary>
        /// _element is the root passed to FillPage, and every position is taken relative to it. gfx
        /// is the current page surface, carrying the margin and scale transforms.
        /// </summary>
        private FrameworkElement _element;
        private XGraphics gfx;

        //получить размер элемента(страницы)
        private double GetScale(FrameworkElement el, Size availableSize)
        {
            // Measuring with unlimited room gives the element's natural size. The element is only
            // scaled down, never up: 800×600 placed into 400×500 gives min(0.5, 0.83) = 0.5.
            el.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            if (el.DesiredSize.Width <= availableSize.Width && el.DesiredSize.Height < availableSize.Height)
                return 1;
            else
                return Math.Min(availableSize.Width / el.DesiredSize.Width, availableSize.Height / el.DesiredSize.Height);
        }

        //заполнить страницу информацией
        public void FillPage(FrameworkElement el, XGraphics graphics)
        {
            _element = el;
            gfx = graphics;
            // The margin offset is applied before the scale, so it stays in page units and is not
            // shrunk by the scale.
            gfx.TranslateTransform(Margin.Left, Margin.Top);

            // w and h are the page area left inside the margins.
            double w = graphics.PageSize.Width - (Margin.Left + Margin.Right);
            double h = graphics.PageSize.Height - (Margin.Top + Margin.Bottom);

            if (FitToPage)
            {
                double scale = GetScale(el, new Size(w, h));
                gfx.ScaleTransform(scale);
            }
            else
                el.Measure(new Size(w, h));

            // The element is arranged to the full inside-margin area. The scale transform on gfx
            // then maps its coordinates onto the page.
            el.Arrange(new Rect(0, 0, w, h));

            // Charts are updated before the final UpdateLayout; DrawChart later renders them from
            // this state.
            foreach (var element in FindVisualChildren<CartesianChart>(el))
                element.Update(true, true);

            el.UpdateLayout();

            // Each pass walks the whole tree again, including nested matches, and later passes
            // paint over earlier ones.
            foreach (var img in FindVisualChildren<System.Windows.Controls.Image>(el))
                DrawImage(img);
            foreach (var border in FindVisualChildren<Border>(el))
                DrawBorder(border);
            foreach (var tbox in FindVisualChildren<TextBox>(el))
                DrawTextBox(tbox);
            foreach (var tb in FindVisualChildren<TextBlock>(el))
            {
                // For a pure rotation, M12 is the sine of the angle, so a RotateTransform of 30
                // gives asin(0.5) = 30 degrees. The result always lies between -90 and 90.
                if (tb.RenderTransform == System.Windows.Media.Transform.Identity || tb.RenderTransform == null)
                    DrawTextBlock(tb);
                else
                    DrawTextBlock(tb, Math.Asin(tb.RenderTransform.Value.M12) * 180 / Math.PI);
            }
            foreach (var chart in FindVisualChildren<CartesianChart>(el))
            {
                DrawChart(chart);
            }

        }

        /// <summary>
        /// Draws a chart as a 600-dpi bitmap stretched to its layout rectangle. At that resolution
        /// a chart 96 units wide is 600 pixels wide.
        /// </summary>
        private void DrawChart(CartesianChart chart)
        {
            Point point = chart.TranslatePoint(new Point(0, 0), _element);
            using (var bitmap = GetBitmap(chart, 600, 600))
            {
                if (bitmap != null)
                {
                    using (var image = XImage.FromGdiPlusImage(bitmap))
                    {
                        gfx.DrawImage(image, new XRect(point.X, point.Y, chart.ActualWidth, chart.ActualHeight));
                    }
                }
            }
        }

        /// <summary>
        /// Converts the rendered bitmap to a GDI+ bitmap by encoding it as BMP into a memory
        /// stream, and returns null when source is null. The stream is not disposed here, because a
        /// GDI+ bitmap built from a stream needs that stream for its lifetime.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(FrameworkElement source, double dpiX, double dpiY)
        {
            RenderTargetBitmap bmp = GetRenderBitmap(source, dpiX, dpiY);
            if (bmp == null)
                return null;

            MemoryStream ms = new MemoryStream();
            BitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            encoder.Save(ms);

            return new System.Drawing.Bitmap(ms);
        }

        public static RenderTargetBitmap GetRenderBitmap(FrameworkElement source, double dpiX, double dpiY)
        {
            var options = new RenderTargetBitmapOptions { DpiX = dpiX, DpiY = dpiY, DrawOriginal = false };
            return GetRenderBitmap(source, options);
        }

        /// <summary>
        /// An element that is already arranged is rendered within the bounds of its drawn content.
        /// One not yet arranged is first measured and arranged at its desired size, which changes
        /// its layout.
        /// </summary>
        public static RenderTargetBitmap GetRenderBitmap(FrameworkElement source, RenderTargetBitmapOptions options)
        {
            if (source == null)
                return null;

            Rect r;
            if (source.IsArrangeValid)
            {
                r = VisualTreeHelper.GetDescendantBounds(source);
            }
            else
            {
                source.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                r = new Rect(source.DesiredSize);
                source.Arrange(r);
            }

            // The pixel size is the size in units times dpi/96, truncated: 150 units at 600 dpi
            // give 937 pixels.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)(r.Width * options.DpiX / 96), (int)(r.Height * options.DpiY / 96),
                                                            options.DpiX, options.DpiY, System.Windows.Media.PixelFormats.Pbgra32);

            Visual visual;
            if (options.DrawOriginal)
            {
                visual = source;
            }
            else
            {
                // using visual - is draw a copy of original
                DrawingVisual dv = new DrawingVisual();
                using (DrawingContext dc = dv.RenderOpen())
                {
                    // White is painted first, so transparent parts of the element come out white.
                    // The VisualBrush then copies the element's appearance into a rectangle
                    // starting at the origin.
                    dc.DrawRectangle(Brushes.White, null, new Rect(new System.Windows.Point(), r.Size));
                    VisualBrush vb = new VisualBrush(source);
                    dc.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), r.Size));
                }
                visual = dv;
            }

            bmp.Render(visual);

            return bmp;
        }

        // Функция для определения абсолютных размеров и координат данного объекта
        private XRect GetRect(FrameworkElement el)
        {
            // Coordinates are in the root's layout units; the scale from FillPage is applied by
            // gfx, not here.
            System.Windows.Point p = el.TranslatePoint(new System.Windows.Point(0, 0), _element);
            double w = el.ActualWidth;
            double h = el.ActualHeight;
            return new XRect(p.X, p.Y, w, h);
        }
        //проверка отображения данного элемента
        private bool IsHidden(FrameworkElement fe)
        {
            // Only the element's own Visibility is checked, not that of its ancestors.
            return fe.Visibility == Visibility.Collapsed || fe.Visibility == Visibility.Hidden;
        }
        //рамки ячеек и таблиц
        private void DrawBorder(Border border)
        {
            if (IsHidden(border))
                return;


            // The background is drawn before the edges, so the lines lie on top of it.
            XRect r = GetRect(border);
            DrawBackground(r, border.Background);
            // A brush that is not solid maps to white, which ValidColor rejects, so such borders
            // get no lines.
            XColor color = GetColor(border.BorderBrush);
            if (ValidColor(color))
            {
                // One pen serves all four sides: DrawLine resets its width for each side and skips
                // a side whose thickness is zero.
                XPen pen = new XPen(color); // будем рисовать только валидные цвета
                // рисуем просто 4 линии
                double left = r.X, right = r.Right, top = r.Top, bottom = r.Bottom;
                // Each side is one line along the rectangle's edge, centered on it, with that
                // side's thickness as its width.
                DrawLine(pen, border.BorderThickness.Top, left, top, right, top);
                DrawLine(pen, border.BorderThickness.Bottom, left, bottom, right, bottom);
                DrawLine(pen, border.BorderThickness.Left, left, bottom, left, top);
                DrawLine(pen, border.BorderThickness.Right, right, bottom, right, top);
            }
        }

        /// <summary>
        /// Changes the width of the shared pen before drawing with it.
        /// </summary>
        private void DrawLine(XPen pen, double thickness, double x1, double y1, double x2, double y2)
        {
            if (thickness != 0)
            {
                pen.Width = thickness;
                gfx.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        //графика
        private void DrawImage(System.Windows.Controls.Image img)
        {
            System.Windows.Point p = img.TranslatePoint(new System.Windows.Point(0, 0), _element);
            // a vector image (a DrawingImage) is drawn as the chart is: from a bitmap of the element
            BitmapSource source = img.Source as BitmapSource ?? (img.Source == null ? null : GetRenderBitmap(img, 600, 600));
            if (source == null)
                return;

            // The image goes through a BMP-encoded GDI+ copy because the XImage is built from a
            // GDI+ image. Both are disposed after drawing.
            using (var image = ImageWpfToGDI(source))
            {
                using (XImage xImage = XImage.FromGdiPlusImage(image))
                {
                    gfx.DrawImage(xImage, new XRect(p.X, p.Y, img.ActualWidth, img.ActualHeight));
                }
            }
        }

        private void DrawEllipse(Ellipse ellipse)
        {
            System.Windows.Point p = ellipse.TranslatePoint(new System.Windows.Point(0, 0), _element);
            // The ellipse is outlined 1 unit wide in its fill color and filled with white.
            XPen pen = new XPen(GetColor(ellipse.Fill), 1);

            this.gfx.DrawEllipse(pen, XBrushes.White, p.X, p.Y, ellipse.ActualWidth, ellipse.ActualHeight);
        }
        private void DrawPolyline(System.Windows.Shapes.Polyline polyline, XRect plotRect)
        {
            // The graphics state is saved so that Restore removes the clip to plotRect after the
            // lines are drawn.
            var gs = gfx.Save();
            gfx.IntersectClip(plotRect);

            System.Windows.Point p = polyline.TranslatePoint(new System.Windows.Point(0, 0), _element);
            XPen pen = new XPen(GetColor(polyline.Stroke), 1);

            XPoint[] points = new XPoint[polyline.Points.Count];
            for (int i = 0; i < polyline.Points.Count; i++)
            {
                // Polyline points are relative to the polyline itself, so its offset from the root
                // is added to each point.
                points[i] = new XPoint(p.X + polyline.Points[i].X, p.Y + polyline.Points[i].Y);
            }
            gfx.DrawLines(pen, points);

            gfx.Restore(gs);
        }

        private static XColor GetColor(System.Windows.Media.Brush brush)
        {
            SolidColorBrush sb = brush as SolidColorBrush;

            if (sb != null)
            {
                var c = sb.Color;
                // Alpha is scaled by the brush opacity and truncated: A 255 at opacity 0.5 gives
                // 127. A null or non-solid brush gives white.
                return XColor.FromArgb((int)(c.A * brush.Opacity), c.R, c.G, c.B);
            }
            return XColors.White;
        }

        //фоновый цвет
        private void DrawBackground(XRect rect, System.Windows.Media.Brush brush)
        {
            if (brush == null || !(brush is SolidColorBrush))
                return;
            XColor color = GetColor(brush);
            if (ValidColor(color))
            {
                XBrush xbrush = new XSolidBrush(color);
                gfx.DrawRectangle(xbrush, rect);
            }
        }

        private static bool ValidColor(XColor color)
        {
            // White, transparent, and the RGB 240,240,240 gray at any alpha are rejected, so such
            // backgrounds and borders are not drawn.
            return !color.Equals(XColors.Transparent) && !color.Equals(XColors.White) && !(color.R == 240 && color.G == 240 && color.B == 240);
        }

        private static XParagraphAlignment GetXAlignment(TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case TextAlignment.Right: return XParagraphAlignment.Right;
                case TextAlignment.Left: return XParagraphAlignment.Left;
                // Center and Justify both map to Center.
                default: return XParagraphAlignment.Center;
            }
        }

        //отрисовка текста
        private void DrawTextBlock(TextBlock tb, double angle = 0)
        {
            if (IsHidden(tb))
                return;
            Point p = tb.TranslatePoint(new System.Windows.Point(0, 0), _element);
            // A rotation saves the state and turns the surface about the block's top-left corner;
            // the Restore at the end undoes it.
            bool isRotate = angle != 0;
            if (isRotate)
            {
                gfx.Save();
                gfx.RotateAtTransform(angle, new XPoint(p.X, p.Y));
            }

            // Only exactly Bold gives a bold font; every other weight draws regular.
            var style = (tb.FontWeight == FontWeights.Bold ? XFontStyle.Bold : XFontStyle.Regular);
            if (tb.FontStyle == FontStyles.Italic)
                style |= XFontStyle.Italic;

            XFont xfont = new XFont(tb.FontFamily.Source, tb.FontSize - AdjustTextSize, style, options);
            double w = gfx.MeasureString(tb.Text, xfont).Width;

            XRect xr = new XRect(p.X, p.Y, tb.ActualWidth, tb.ActualHeight);

            // Inside a data grid, the row's background is used instead of the block's own.
            DataGridRow row = DataGridRow.GetRowContainingElement(tb);
            DrawBackground(xr, row is null ? tb.Background : row.Background);

            // Text that fits the width on one line is drawn with DrawString, centered vertically.
            // Wider or multi-line text is wrapped by XTextFormatter from the top-left of the
            // rectangle.
            if (w < xr.Width && !tb.Text.Contains('\n') && !tb.Text.Contains('\r'))
            {
                XStringFormat stringFormat = new XStringFormat
                {
                    LineAlignment = XLineAlignment.Center,
                    Alignment = tb.TextAlignment == TextAlignment.Left ? XStringAlignment.Near :
                        (tb.TextAlignment == TextAlignment.Right ? XStringAlignment.Far : XStringAlignment.Center)
                };

                gfx.DrawString(tb.Text, xfont, XBrushes.Black, xr, stringFormat);
            }
            else
            {
                var textFormatter = new XTextFormatter(gfx)
                {
                    Alignment = GetXAlignment(tb.TextAlignment)
                };
                textFormatter.DrawString(tb.Text, xfont, XBrushes.Black, xr, XStringFormats.TopLeft);
            }
            if (isRotate)
                gfx.Restore();
        }

        /// <summary>
        /// Works like DrawTextBlock but without rotation, italics, the grid-row background or the
        /// line-break test; only the measured width chooses between single-line and wrapped
        /// drawing.
        /// </summary>
        private void DrawTextBox(TextBox tb)
        {
            if (IsHidden(tb))
                return;

            Point p = tb.TranslatePoint(new System.Windows.Point(0, 0), _element);

            XRect xr = new XRect(p.X, p.Y, tb.ActualWidth, tb.ActualHeight);
            DrawBackground(xr, tb.Background);
            var style = (tb.FontWeight == FontWeights.Bold ? XFontStyle.Bold : XFontStyle.Regular);
            XFont xfont = new XFont(tb.FontFamily.Source, tb.FontSize - AdjustTextSize, style, options);
            double w = gfx.MeasureString(tb.Text, xfont).Width;

            if (w < xr.Width)
            {
                gfx.DrawString(tb.Text,
                    xfont,
                    XBrushes.Black,
                    xr,
                    new XStringFormat
                    {
                        LineAlignment = XLineAlignment.Center,
                        Alignment = tb.TextAlignment == TextAlignment.Left ? XStringAlignment.Near :
                            (tb.TextAlignment == TextAlignment.Right ? XStringAlignment.Far : XStringAlignment.Center)
                    });
            }
            else
            {
                var textFormatter = new XTextFormatter(gfx)
                {
                    Alignment = GetXAlignment(tb.TextAlignment)
                };
                textFormatter.DrawString(tb.Text, xfont, XBrushes.Black, xr, XStringFormats.TopLeft);
            }
        }
        private void DrawLine(System.Windows.Shapes.Line line)
        {
            // Draws the line as a 0.1-unit hairline, offset by the line's position relative to the
            // root.
            XPen xpen = new XPen(GetColor(line.Stroke), 0.1);
            Point p = line.TranslatePoint(new System.Windows.Point(0, 0), _element);
            gfx.DrawLine(xpen, p.X + line.X1, p.Y + line.Y1, p.X + line.X2, p.Y + line.Y2);

        }
        /// <summary>
        /// The same BMP round trip as GetBitmap, but for any BitmapSource. The stream stays open
        /// under the returned image, which the caller disposes.
        /// </summary>
        System.Drawing.Image ImageWpfToGDI(System.Windows.Media.Imaging.BitmapSource source)
        {
            MemoryStream mStream = new MemoryStream();
            BitmapEncoder encoder = new BmpBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.Save(mStream);
            mStream.Flush();
            System.Drawing.Image img = System.Drawing.Image.FromStream(mStream);
            return img;
        }

        /// <summary>
        /// Yields matches lazily in depth-first pre-order. A match's own descendants are searched
        /// too, a null root yields nothing, and each enumeration walks the tree again.
        /// </summary>
        public IEnumerable<T> FindVisualChildren<T>(System.Windows.DependencyObject depObj) where T : System.Windows.DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child is T typedChild)
                    {
                        yield return typedChild;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
