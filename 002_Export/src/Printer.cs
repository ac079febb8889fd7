using System.Collections.Generic;
using System.Windows;

namespace Export
{
    public enum PrintMode
    {
        /// <summary>
        /// Печать на принтер
        /// </summary>
        Print,
        /// <summary>
        /// Предварительный просмотр
        /// </summary>
        PrintPreview,
        /// <summary>
        /// Печать в PDF
        /// </summary>
        PrintToPDf
    }

    public class Printer
    {
        /// <summary>
        /// Печатает контент
        /// </summary>
        /// <param name="mode">Режим печати</param>
        /// <param name="pages">Массив страниц</param>
        /// <param name="pageMargins">Отступы</param>
        /// <param name="landscape">Режим ориентации</param>
        public static void PrintData(PrintMode mode, IEnumerable<FrameworkElement> pages, Thickness pageMargins, bool landscape = false)
        {
            PrintWnd prn = new PrintWnd(landscape)
            {   
                PageMargins = pageMargins,
            };

            prn.Pages.AddRange(pages);

            switch (mode)
            {
                case PrintMode.PrintPreview:
                    prn.ShowPreviewDialog();
                    break;
                case PrintMode.Print:
                    prn.ShowDialog();
                    break;
                // PrintToPDf and any other value go to the PDF printer.
                default:
                    prn.ShowPdfDialog();
                    break;
            }
        }
    }
}
