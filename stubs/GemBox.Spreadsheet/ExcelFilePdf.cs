// Stand-in for GemBox.Spreadsheet: .pdf output of the sheets, drawn with PDFsharp on A4 pages (cells, fills, merges, page breaks).
using System;
using System.Globalization;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace GemBox.Spreadsheet
{
    public partial class ExcelFile
    {
        const double Margin = 28;

        void SavePdf(string path)
        {
            // PDFsharp's core build brings no system fonts on Mono; its bundled fonts stand in for any family.
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();

            var doc = new PdfDocument();
            // PDFsharp's deflate writes a wrong zlib checksum under Mono; plain streams read everywhere.
            doc.Options.NoCompression = true;
            foreach (ExcelWorksheet ws in Worksheets)
                DrawSheet(doc, ws);
            if (doc.PageCount == 0)
                doc.AddPage();
            doc.Save(path);
        }

        static void DrawSheet(PdfDocument doc, ExcelWorksheet ws)
        {
            if (ws.cells.Count == 0)
                return;
            int lastRow = Math.Max(ws.cells.Values.Max(c => c.Row), ws.merged.Select(m => m.LastRowIndex).DefaultIfEmpty(0).Max());
            int lastCol = Math.Max(ws.cells.Values.Max(c => c.Column), ws.merged.Select(m => m.LastColumnIndex).DefaultIfEmpty(0).Max());

            // Column widths: 1/256 character, about 5.6 points per character, scaled down to the page width.
            double[] x = new double[lastCol + 2];
            for (int c = 0; c <= lastCol; c++)
                x[c + 1] = x[c] + ws.Columns[c].Width / 256.0 * 5.6;
            double pageWidth = XUnit.FromMillimeter(210).Point, pageHeight = XUnit.FromMillimeter(297).Point;
            double scale = Math.Min(1, (pageWidth - 2 * Margin) / x[lastCol + 1]);
            var regular = new XFont("Arial", 8 * scale);
            var bold = new XFont("Arial", 8 * scale, XFontStyleEx.Bold);

            XGraphics g = null;
            double y = 0;
            for (int r = 0; r <= lastRow; r++)
            {
                double h = ws.Rows[r].Height / 20.0 * scale;
                if (g == null || y + h > pageHeight - Margin || ws.HorizontalPageBreaks.Contains(r))
                {
                    g?.Dispose();
                    PdfPage page = doc.AddPage();
                    page.Width = XUnit.FromPoint(pageWidth);
                    page.Height = XUnit.FromPoint(pageHeight);
                    g = XGraphics.FromPdfPage(page);
                    y = Margin;
                }
                for (int c = 0; c <= lastCol; c++)
                {
                    CellRange m = ws.MergedAt(r, c);
                    if (m != null && (m.FirstRowIndex != r || m.FirstColumnIndex != c))
                        continue;
                    double w = (x[(m?.LastColumnIndex ?? c) + 1] - x[c]) * scale, ch = h;
                    for (int mr = r + 1; m != null && mr <= m.LastRowIndex; mr++)
                        ch += ws.Rows[mr].Height / 20.0 * scale;
                    var rect = new XRect(Margin + x[c] * scale, y, w, ch);
                    ws.cells.TryGetValue(ExcelWorksheet.Key(r, c), out ExcelCell cell);
                    if (cell?.Style.fill != null)
                    {
                        SpreadsheetColor f = cell.Style.fill.Value;
                        g.DrawRectangle(new XSolidBrush(XColor.FromArgb(f.R, f.G, f.B)), rect);
                    }
                    if (cell?.Value == null)
                        continue;
                    g.DrawRectangle(new XPen(XColors.LightGray, 0.3), rect);
                    string text = cell.Value is IFormattable fmt && !(cell.Value is DateTime)
                        ? fmt.ToString("0.##########", CultureInfo.InvariantCulture) : cell.Value.ToString();
                    XStringFormat align = cell.Style.alignment == HorizontalAlignmentStyle.Center ? XStringFormats.Center
                        : cell.Style.alignment == HorizontalAlignmentStyle.Right || (cell.Style.alignment == HorizontalAlignmentStyle.General && !(cell.Value is string))
                        ? XStringFormats.CenterRight : XStringFormats.CenterLeft;
                    g.Save();
                    g.IntersectClip(rect);
                    rect.Inflate(-2 * scale, 0);
                    g.DrawString(text, cell.Style.bold ? bold : regular, XBrushes.Black, rect, align);
                    g.Restore();
                }
                y += h;
            }
            g?.Dispose();
        }
    }
}
