// Stand-in for GemBox.Spreadsheet: .xlsx writing and reading, handed on to ClosedXML.
using System;
using System.Linq;
using ClosedXML.Excel;

namespace GemBox.Spreadsheet
{
    public partial class ExcelFile
    {
        public static ExcelFile Load(string path)
        {
            var file = new ExcelFile();
            using (var wb = new XLWorkbook(path))
            {
                foreach (IXLWorksheet xs in wb.Worksheets)
                {
                    ExcelWorksheet ws = file.Worksheets.Add(xs.Name);
                    foreach (IXLCell xc in xs.CellsUsed(XLCellsUsedOptions.All))
                    {
                        ExcelCell cell = ws.Cells[xc.Address.RowNumber - 1, xc.Address.ColumnNumber - 1];
                        XLCellValue v = xc.Value;
                        cell.Value = v.IsNumber ? v.GetNumber() : v.IsText ? v.GetText() : v.IsBoolean ? v.GetBoolean()
                                   : v.IsDateTime ? (object)v.GetDateTime() : null;
                        cell.Style.bold = xc.Style.Font.Bold;
                        cell.Style.wrap = xc.Style.Alignment.WrapText;
                        cell.Style.alignment = xc.Style.Alignment.Horizontal == XLAlignmentHorizontalValues.Center ? HorizontalAlignmentStyle.Center
                            : xc.Style.Alignment.Horizontal == XLAlignmentHorizontalValues.Right ? HorizontalAlignmentStyle.Right
                            : xc.Style.Alignment.Horizontal == XLAlignmentHorizontalValues.Left ? HorizontalAlignmentStyle.Left
                            : HorizontalAlignmentStyle.General;
                        XLColor bg = xc.Style.Fill.BackgroundColor;
                        if (xc.Style.Fill.PatternType == XLFillPatternValues.Solid && bg.ColorType == XLColorType.Color)
                            cell.Style.fill = SpreadsheetColor.FromArgb(bg.Color.R, bg.Color.G, bg.Color.B);
                    }
                    foreach (IXLRange m in xs.MergedRanges)
                        ws.Cells.GetSubrangeAbsolute(m.RangeAddress.FirstAddress.RowNumber - 1, m.RangeAddress.FirstAddress.ColumnNumber - 1,
                            m.RangeAddress.LastAddress.RowNumber - 1, m.RangeAddress.LastAddress.ColumnNumber - 1).Merged = true;
                    foreach (IXLColumn c in xs.ColumnsUsed())
                        ws.Columns[c.ColumnNumber() - 1].Width = (int)Math.Round(c.Width * 256);
                    foreach (IXLRow r in xs.RowsUsed())
                        ws.Rows[r.RowNumber() - 1].Height = (int)Math.Round(r.Height * 20);
                    foreach (int row in xs.PageSetup.RowBreaks)
                        ws.HorizontalPageBreaks.Add(row);
                }
            }
            return file;
        }

        void SaveXlsx(string path)
        {
            using (var wb = new XLWorkbook())
            {
                foreach (ExcelWorksheet ws in Worksheets)
                {
                    IXLWorksheet xs = wb.AddWorksheet(ws.Name);
                    foreach (ExcelCell cell in ws.cells.Values)
                    {
                        IXLCell xc = xs.Cell(cell.Row + 1, cell.Column + 1);
                        switch (cell.Value)
                        {
                            case null: break;
                            case string s: xc.Value = s; break;
                            case bool b: xc.Value = b; break;
                            case DateTime d: xc.Value = d; break;
                            case IConvertible n when !(n is char): xc.Value = n.ToDouble(System.Globalization.CultureInfo.InvariantCulture); break;
                            default: xc.Value = cell.Value.ToString(); break;
                        }
                        xc.Style.Font.Bold = cell.Style.bold;
                        xc.Style.Alignment.WrapText = cell.Style.wrap;
                        if (cell.Style.alignment != HorizontalAlignmentStyle.General)
                            xc.Style.Alignment.Horizontal = cell.Style.alignment == HorizontalAlignmentStyle.Center ? XLAlignmentHorizontalValues.Center
                                : cell.Style.alignment == HorizontalAlignmentStyle.Right ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.Left;
                        if (cell.Style.fill.HasValue)
                        {
                            SpreadsheetColor f = cell.Style.fill.Value;
                            xc.Style.Fill.SetPatternType(XLFillPatternValues.Solid).Fill.SetBackgroundColor(XLColor.FromArgb(f.R, f.G, f.B));
                        }
                    }
                    foreach (CellRange m in ws.merged)
                        xs.Range(m.FirstRowIndex + 1, m.FirstColumnIndex + 1, m.LastRowIndex + 1, m.LastColumnIndex + 1).Merge();
                    foreach (var c in ws.Columns.items)
                        xs.Column(c.Key + 1).Width = c.Value.Width / 256.0;
                    foreach (var r in ws.Rows.items)
                        xs.Row(r.Key + 1).Height = r.Value.Height / 20.0;
                    // ClosedXML breaks after a 1-based row number, which is the 0-based row that starts the next page.
                    foreach (int row in ws.HorizontalPageBreaks)
                        xs.PageSetup.AddHorizontalPageBreak(row);
                }
                wb.SaveAs(path);
            }
        }
    }
}
