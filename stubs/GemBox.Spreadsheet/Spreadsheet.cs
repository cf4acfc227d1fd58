// Stand-in for GemBox.Spreadsheet (not served here): SpreadsheetInfo.SetLicense, and the workbook, sheet, cell, range and style members QPlus's report uses.
// ExcelFile.Save writes .xlsx through ClosedXML and .pdf through PDFsharp; ExcelFile.Load reads .xlsx back through ClosedXML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        /// <summary>The key last handed in; nothing here checks or unlocks anything with it.</summary>
        public static string LicenseKey { get; private set; }

        public static void SetLicense(string serialKey)
        {
            LicenseKey = serialKey;
        }
    }

    /// <summary>A workbook: its sheets, saved as .xlsx or .pdf by the file's extension.</summary>
    public partial class ExcelFile
    {
        public ExcelWorksheetCollection Worksheets { get; } = new ExcelWorksheetCollection();

        public void Save(string path)
        {
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".xlsx": SaveXlsx(path); break;
                case ".pdf": SavePdf(path); break;
                default: throw new NotSupportedException("Only .xlsx and .pdf files can be saved: " + path);
            }
        }
    }

    public class ExcelWorksheetCollection : IEnumerable<ExcelWorksheet>
    {
        readonly List<ExcelWorksheet> _sheets = new List<ExcelWorksheet>();

        public ExcelWorksheet Add(string name)
        {
            var ws = new ExcelWorksheet(name);
            _sheets.Add(ws);
            return ws;
        }

        public int Count => _sheets.Count;
        public ExcelWorksheet this[int index] => _sheets[index];
        public ExcelWorksheet this[string name] => _sheets.FirstOrDefault(s => s.Name == name);
        public IEnumerator<ExcelWorksheet> GetEnumerator() => _sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExcelWorksheet
    {
        internal readonly SortedDictionary<long, ExcelCell> cells = new SortedDictionary<long, ExcelCell>();
        internal readonly List<CellRange> merged = new List<CellRange>();

        internal ExcelWorksheet(string name)
        {
            Name = name;
            Cells = new CellRange(this, 0, 0, 1048575, 16383);
        }

        public string Name { get; set; }
        /// <summary>All cells of the sheet; [row, column] from zero.</summary>
        public CellRange Cells { get; }
        public ExcelColumnCollection Columns { get; } = new ExcelColumnCollection();
        public ExcelRowCollection Rows { get; } = new ExcelRowCollection();
        /// <summary>Rows (from zero) that begin a new printed page.</summary>
        public HorizontalPageBreakCollection HorizontalPageBreaks { get; } = new HorizontalPageBreakCollection();

        internal static long Key(int row, int column) => (long)row * 16384 + column;

        internal ExcelCell Cell(int row, int column)
        {
            long key = Key(row, column);
            if (!cells.TryGetValue(key, out ExcelCell cell))
                cells[key] = cell = new ExcelCell(row, column);
            return cell;
        }

        internal CellRange MergedAt(int row, int column) => merged.FirstOrDefault(m => m.Contains(row, column));
    }

    public class ExcelCell
    {
        internal ExcelCell(int row, int column)
        {
            Row = row;
            Column = column;
            Style = new CellStyle(null);
        }

        internal int Row { get; }
        internal int Column { get; }
        public object Value { get; set; }
        public CellStyle Style { get; }
    }

    /// <summary>A rectangular block of worksheet cells.</summary>
    public class CellRange
    {
        readonly ExcelWorksheet _sheet;

        internal CellRange(ExcelWorksheet sheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            _sheet = sheet;
            FirstRowIndex = firstRow;
            FirstColumnIndex = firstColumn;
            LastRowIndex = lastRow;
            LastColumnIndex = lastColumn;
        }

        public int FirstRowIndex { get; set; }
        public int FirstColumnIndex { get; set; }
        public int LastRowIndex { get; set; }
        public int LastColumnIndex { get; set; }

        /// <summary>The cell at row and column counted from the range's first cell.</summary>
        public ExcelCell this[int row, int column] => _sheet.Cell(FirstRowIndex + row, FirstColumnIndex + column);

        public CellRange GetSubrangeAbsolute(int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            return new CellRange(_sheet, firstRow, firstColumn, lastRow, lastColumn);
        }

        /// <summary>The first cell's value; setting it writes the first cell.</summary>
        public object Value
        {
            get { return this[0, 0].Value; }
            set { this[0, 0].Value = value; }
        }

        public bool Merged
        {
            get { return _sheet.merged.Any(m => m.Same(this)); }
            set
            {
                _sheet.merged.RemoveAll(m => m.Same(this));
                if (value)
                {
                    if (_sheet.merged.Any(m => m.Overlaps(this)))
                        throw new InvalidOperationException("Merged ranges cannot overlap.");
                    _sheet.merged.Add(this);
                }
            }
        }

        /// <summary>A style whose settings go to every cell of the range.</summary>
        public CellStyle Style
        {
            get
            {
                var targets = new List<CellStyle>();
                for (int r = FirstRowIndex; r <= LastRowIndex; r++)
                    for (int c = FirstColumnIndex; c <= LastColumnIndex; c++)
                        targets.Add(_sheet.Cell(r, c).Style);
                return new CellStyle(targets);
            }
        }

        internal bool Contains(int row, int column) =>
            row >= FirstRowIndex && row <= LastRowIndex && column >= FirstColumnIndex && column <= LastColumnIndex;

        bool Same(CellRange o) => o.FirstRowIndex == FirstRowIndex && o.FirstColumnIndex == FirstColumnIndex &&
                                 o.LastRowIndex == LastRowIndex && o.LastColumnIndex == LastColumnIndex;

        bool Overlaps(CellRange o) => o.FirstRowIndex <= LastRowIndex && o.LastRowIndex >= FirstRowIndex &&
                                     o.FirstColumnIndex <= LastColumnIndex && o.LastColumnIndex >= FirstColumnIndex;
    }

    public enum HorizontalAlignmentStyle { General, Left, Center, Right }

    public class CellStyle
    {
        readonly List<CellStyle> _targets;
        internal bool bold;
        internal SpreadsheetColor? fill;
        internal HorizontalAlignmentStyle alignment;
        internal bool wrap;

        internal CellStyle(List<CellStyle> targets)
        {
            _targets = targets;
        }

        internal void Apply(Action<CellStyle> set)
        {
            set(this);
            if (_targets != null)
                _targets.ForEach(set);
        }

        public ExcelFont Font => new ExcelFont(this);
        public FillPattern FillPattern => new FillPattern(this);

        public HorizontalAlignmentStyle HorizontalAlignment
        {
            get { return alignment; }
            set { Apply(s => s.alignment = value); }
        }

        public bool WrapText
        {
            get { return wrap; }
            set { Apply(s => s.wrap = value); }
        }
    }

    public class ExcelFont
    {
        public const int NormalWeight = 400;
        public const int BoldWeight = 700;
        readonly CellStyle _style;

        internal ExcelFont(CellStyle style)
        {
            _style = style;
        }

        public int Weight
        {
            get { return _style.bold ? BoldWeight : NormalWeight; }
            set { _style.Apply(s => s.bold = value >= BoldWeight); }
        }
    }

    public class FillPattern
    {
        readonly CellStyle _style;

        internal FillPattern(CellStyle style)
        {
            _style = style;
        }

        public void SetSolid(SpreadsheetColor color)
        {
            _style.Apply(s => s.fill = color);
        }

        /// <summary>The solid fill colour, or the default (empty) colour when the cell has no fill.</summary>
        public SpreadsheetColor PatternForegroundColor => _style.fill ?? default(SpreadsheetColor);
    }

    public struct SpreadsheetColor
    {
        public byte R, G, B;
        public bool IsEmpty => R == 0 && G == 0 && B == 0;

        public static SpreadsheetColor FromArgb(int red, int green, int blue)
        {
            return new SpreadsheetColor { R = (byte)red, G = (byte)green, B = (byte)blue };
        }
    }

    public class ExcelColumn
    {
        /// <summary>Width in 1/256 of a character.</summary>
        public int Width { get; set; } = 2340;
    }

    public class ExcelRow
    {
        /// <summary>Height in twips (1/20 point).</summary>
        public int Height { get; set; } = 300;
    }

    public class ExcelColumnCollection
    {
        internal readonly Dictionary<int, ExcelColumn> items = new Dictionary<int, ExcelColumn>();

        public ExcelColumn this[int index]
        {
            get
            {
                if (!items.TryGetValue(index, out ExcelColumn c))
                    items[index] = c = new ExcelColumn();
                return c;
            }
        }
    }

    public class ExcelRowCollection
    {
        internal readonly Dictionary<int, ExcelRow> items = new Dictionary<int, ExcelRow>();

        public ExcelRow this[int index]
        {
            get
            {
                if (!items.TryGetValue(index, out ExcelRow r))
                    items[index] = r = new ExcelRow();
                return r;
            }
        }
    }

    public class HorizontalPageBreakCollection : IEnumerable<int>
    {
        readonly SortedSet<int> _rows = new SortedSet<int>();

        public void Add(int row)
        {
            _rows.Add(row);
        }

        public int Count => _rows.Count;
        public IEnumerator<int> GetEnumerator() => _rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
