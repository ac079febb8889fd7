/*
 * Puts data on the system clipboard: a string table becomes an HTML table wrapped in the clipboard
 * HTML header, and a WPF element becomes a bitmap. For text, GetHtmlBody builds the table markup,
 * GetHtmlText adds the header with byte offsets and the surrounding page, and Send stores the
 * result in the HTML text format.
 */
using System.Windows;

namespace Export
{
    public class Clipboard
    {
        /// <summary>
        /// The offsets are byte positions counted from the start of the returned text. D8 pads each
        /// one to eight digits, so the header is the same length whether it holds zeros or the real
        /// values.
        /// </summary>
        private static string GetHtmlText(string htmlFragment)
        {
            const string Version = "Version:0.9\r\n";
            const string StartHTML = "StartHTML:{0:D8}\r\n";
            const string EndHTML = "EndHTML:{1:D8}\r\n";
            const string StartFragment = "StartFragment:{2:D8}\r\n";
            const string EndFragment = "EndFragment:{3:D8}\r\n";
            const string Head = "<html>\r\n<head>\r\n<title>HTML clipboard</title>\r\n</head>\r\n<body>\r\n<!--StartFragment-->";
            const string Tail = "<!--EndFragment-->\r\n</body>\r\n</html>\r\n";

            // Formatted with zeros only to measure the header, which is 97 bytes. StartHTML is
            // therefore 97, and StartFragment is 97 plus the 84-byte Head, which gives 181.
            string header = string.Format(Version + StartHTML + EndHTML + StartFragment + EndFragment, 0, 0, 0, 0);

            // Counts are taken in UTF-8 bytes, not characters, because a non-ASCII character in
            // the fragment takes more than one byte.
            var encoding = System.Text.Encoding.UTF8;
            int startHtmlCount = encoding.GetByteCount(header);
            int headCount = encoding.GetByteCount(Head);
            int fragmentCount = encoding.GetByteCount(htmlFragment);
            int tailCount = encoding.GetByteCount(Tail);

            var htmlBuilder = new System.Text.StringBuilder();

            htmlBuilder.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, Version + StartHTML + EndHTML + StartFragment + EndFragment,
                startHtmlCount, startHtmlCount + headCount + fragmentCount + tailCount, startHtmlCount + headCount, startHtmlCount + headCount + fragmentCount));

            htmlBuilder.Append(Head).Append(htmlFragment).Append(Tail);

            return htmlBuilder.ToString();
        }

        private static string GetHtmlBody(string[,] table)
        {
            System.Text.StringBuilder htmlFragment = new System.Text.StringBuilder();
            htmlFragment.AppendLine("<table style = \"font-size:11px; font-family:Verdana\">");

            int rows = table.GetLength(0);
            int columns = table.GetLength(1);

            for (int i = 0; i < rows; i++)
            {
                htmlFragment.AppendLine("<tr>");
                for (int j = 0; j < columns; j++)
                {
                    // Cell text is HTML-encoded, so characters such as < and & appear as text
                    // instead of being read as markup.
                    htmlFragment.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(table[i, j]) + "</td>");
                }
                htmlFragment.AppendLine("</tr>");
            }
            htmlFragment.AppendLine("</table><br/>");

            return htmlFragment.ToString();
        }

        public static void Send(string[,] table)
        {
            System.Windows.Clipboard.SetText(GetHtmlText(GetHtmlBody(table)), TextDataFormat.Html);
        }

        public static void Send(FrameworkElement control, RenderTargetBitmapOptions options)
        {
            System.Windows.Clipboard.SetImage(PdfGDI.GetRenderBitmap(control, options));
        }
    }
}
