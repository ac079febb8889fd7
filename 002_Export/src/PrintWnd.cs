/*
 * Prints a list of WPF elements through a WinForms PrintDocument, one element per page, drawing
 * each with a shared PdfGDI onto an XGraphics made from the printer's Graphics. ShowDialog,
 * ShowPdfDialog and ShowPreviewDialog set the range and copy count, or a preview flag, and then
 * start printing. Doc_BeginPrint and Doc_PrintPage then read and advance CurrentPage, CurrentCopy
 * and _endPage across the page events. Pages must be filled before a dialog is shown.
 */
using PdfSharp.Drawing;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Export
{
    class PrintWnd
    {
        private PdfGDI _drawing = new PdfGDI()
        {
            Margin = new Thickness(0, 0, 0, 0),
        };
        /// <summary>
        /// CurrentPage and _endPage are 1-based and inclusive. CurrentCopy counts from 1 to
        /// _copiesCount for the current page.
        /// </summary>
        private int _endPage = 0;

        private short _copiesCount = 1;
        int CurrentPage;
        private short CurrentCopy;
        bool _preview = false;

        PrintDocument printDocument = new PrintDocument();
        private int PageCount
        {
            get
            {
                return Pages.Count;
            }
        }

        public List<FrameworkElement> Pages { get; } = new List<FrameworkElement>();

        public Thickness PageMargins
        {
            get
            {
                return _drawing.Margin;
            }

            set
            {
                _drawing.Margin = value;
            }
        }

        public PrintWnd(bool landscape)
        {
            // With zero margins and OriginAtMargins set, drawing starts at the page corner.
            printDocument.OriginAtMargins = true;
            printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            printDocument.DefaultPageSettings.Landscape = landscape;

            printDocument.BeginPrint += new PrintEventHandler(Doc_BeginPrint);
            printDocument.PrintPage += new PrintPageEventHandler(Doc_PrintPage);
        }


        public void ShowDialog()
        {
            PrintDialog dlg = new PrintDialog
            {
                Document = printDocument,
                AllowSomePages = true
            };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // For example, 2 copies of pages 1 to 2 print in the order 1, 1, 2, 2.
                _copiesCount = dlg.Document.PrinterSettings.Copies;
                // the copies are printed page by page in Doc_PrintPage, not by the driver as well
                dlg.Document.PrinterSettings.Copies = 1;
                if (dlg.Document.PrinterSettings.PrintRange == PrintRange.SomePages)
                {
                    // The range is clamped to the page count: with 5 pages, a range of 2 to 9
                    // prints pages 2 to 5, while a start past 5 prints nothing.
                    if (dlg.Document.PrinterSettings.FromPage <= PageCount)
                    {
                        CurrentPage = dlg.Document.PrinterSettings.FromPage;
                        if (dlg.Document.PrinterSettings.ToPage > PageCount)
                        {
                            _endPage = PageCount;
                        }
                        else
                        {
                            _endPage = dlg.Document.PrinterSettings.ToPage;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    CurrentPage = 1;
                    _endPage = PageCount;
                }
                printDocument.Print();
            }
        }

        public void ShowPdfDialog()
        {
            printDocument.PrinterSettings.PrinterName = "Microsoft Print To PDF";
            // _preview makes Doc_BeginPrint print every page once, whatever range and copies were
            // set before.
            _preview = true;
            if (printDocument.PrinterSettings.IsValid)
            {
                printDocument.Print();
            }
            else
            {
                System.Windows.MessageBox.Show("Printer is invalid.");
            }
        }

        public void ShowPreviewDialog()
        {
            _preview = true;
            using (PrintPreviewDialog dlg = new PrintPreviewDialog
            {
                Document = printDocument,
                StartPosition = FormStartPosition.CenterParent,
                WindowState = FormWindowState.Maximized
            })
            {
                // Zoom 1 shows the page at full size.
                dlg.PrintPreviewControl.Zoom = 1;
                var app = System.Windows.Application.Current;
                // When a WPF application is running, its main window becomes the owner of the
                // preview dialog.
                if (app != null)
                {
                    dlg.ShowDialog(new Wpf32Window(app.MainWindow));
                }
                else
                {
                    dlg.ShowDialog();
                }
            }
        }

        void Doc_BeginPrint(object sender, PrintEventArgs e)
        {
            CurrentCopy = 1;
            if (_preview)
            {
                CurrentPage = 1;
                _endPage = PageCount;
                _copiesCount = 1;
            }

            // With no pages, or with a start past the end, the job is cancelled before any page
            // event.
            if (CurrentPage > Pages.Count)
            {
                e.Cancel = true;
            }
        }

        void Doc_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (var gfx = XGraphics.FromGraphics(e.Graphics, (XSize)e.PageBounds.Size))
            {
                // Only in preview is the drawing moved to the printable area and clipped to it.
                // For landscape, the area's X/Y and width/height are swapped.
                if ((sender as PrintDocument).PrintController.IsPreview)
                {
                    XRect rect = e.PageSettings.Landscape
                        ? new XRect(e.PageSettings.PrintableArea.Y, e.PageSettings.PrintableArea.X,
                            e.PageSettings.PrintableArea.Height, e.PageSettings.PrintableArea.Width)
                        : new XRect(e.PageSettings.PrintableArea);

                    gfx.TranslateTransform(rect.X, rect.Y);
                    gfx.IntersectClip(rect);
                }

                // CurrentPage is 1-based, so page 1 is Pages[0].
                FrameworkElement pg = Pages[CurrentPage - 1];
                _drawing.FillPage(pg, gfx);
            }
            // The page advances only after its last copy, and HasMorePages stays true until
            // CurrentPage passes _endPage.
            if (CurrentCopy == _copiesCount)
            {
                CurrentCopy = 1;
                CurrentPage++;
            }
            else
            {
                CurrentCopy++;
            }
            e.HasMorePages = CurrentPage <= _endPage;
        }
    }
}
