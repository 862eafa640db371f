// Stand-in for Spire.XLS (not served here): one worksheet kept in a ClosedXML workbook.
// SaveToFile writes what the file's extension names: CSV text for .csv, else an xlsx workbook.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using ExcelNumberFormat;

namespace Spire.Xls
{
    /// <summary>
    /// Spire.XLS also defines Left, Right, General and other alignments. This stub has only Center.
    /// </summary>
    public enum HorizontalAlignType
    {
        Center
    }

    public class Workbook
    {
        private readonly XLWorkbook _book = new XLWorkbook();
        private readonly Worksheet[] _worksheets;

        public Workbook()
        {
            // A new Spire.XLS workbook starts with three worksheets. This stub starts with only
            // "Sheet1", so Worksheets[1] and beyond do not exist.
            _worksheets = new[] { new Worksheet(_book.Worksheets.Add("Sheet1")) };
        }

        public Worksheet[] Worksheets
        {
            get { return _worksheets; }
        }

        public void SaveToFile(string fileName)
        {
            if (!fileName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
            {
                _book.SaveAs(fileName);
                return;
            }
            IXLRange used = _book.Worksheet(1).RangeUsed();
            File.WriteAllLines(fileName, used == null ? new string[0] : used.Rows().Select(row =>
                string.Join(",", row.Cells().Select(cell => CsvField(CellText(cell))))));
        }

        /// <summary>The cell's value as its number format shows it.</summary>
        private static string CellText(IXLCell cell)
        {
            string format = cell.Style.NumberFormat.Format;
            return string.IsNullOrEmpty(format) ? cell.GetFormattedString() : new NumberFormat(format).Format(cell.Value, CultureInfo.InvariantCulture);
        }

        private static string CsvField(string text)
        {
            return text.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }

    public class Worksheet
    {
        private readonly IXLWorksheet _sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
        }

        public void InsertDataTable(DataTable table, bool columnHeaders, int firstRow, int firstColumn)
        {
            int row = firstRow;
            if (columnHeaders)
            {
                for (int c = 0; c < table.Columns.Count; c++)
                    _sheet.Cell(row, firstColumn + c).Value = table.Columns[c].ColumnName;
                row++;
            }
            foreach (DataRow dataRow in table.Rows)
            {
                for (int c = 0; c < table.Columns.Count; c++)
                    _sheet.Cell(row, firstColumn + c).Value = dataRow[c] is DBNull ? string.Empty : dataRow[c];
                row++;
            }
        }

        /// <summary>Range[row, column, lastRow, lastColumn] picks the cells to style.</summary>
        public CellRange Range
        {
            // This whole-sheet range covers only the used area. The indexer below reaches any
            // cells through the worksheet.
            get { return new CellRange(_sheet.Range(1, 1, Math.Max(1, LastDataRow), Math.Max(1, LastDataColumn))); }
        }

        public int LastDataRow
        {
            get { return _sheet.LastRowUsed() == null ? 0 : _sheet.LastRowUsed().RowNumber(); }
        }

        public int LastDataColumn
        {
            get { return _sheet.LastColumnUsed() == null ? 0 : _sheet.LastColumnUsed().ColumnNumber(); }
        }
    }

    public class CellRange
    {
        private readonly IXLRange _range;

        internal CellRange(IXLRange range)
        {
            _range = range;
        }

        public CellRange this[int row, int column, int lastRow, int lastColumn]
        {
            get { return new CellRange(_range.Worksheet.Range(row, column, lastRow, lastColumn)); }
        }

        public CellStyle Style
        {
            get { return new CellStyle(_range.Style); }
        }

        public double ColumnWidth
        {
            get { return _range.FirstColumn().WorksheetColumn().Width; }
            set { _range.Worksheet.Columns(_range.FirstColumn().ColumnNumber(), _range.LastColumn().ColumnNumber()).Width = value; }
        }
    }

    public class CellStyle
    {
        private readonly IXLStyle _style;

        internal CellStyle(IXLStyle style)
        {
            _style = style;
        }

        public HorizontalAlignType HorizontalAlignment
        {
            // Enum.Parse accepts only names that exist in HorizontalAlignType, so any alignment
            // other than Center throws here. Spire.XLS returns the alignment instead.
            get { return (HorizontalAlignType)Enum.Parse(typeof(HorizontalAlignType), _style.Alignment.Horizontal.ToString()); }
            set { _style.Alignment.Horizontal = (XLAlignmentHorizontalValues)Enum.Parse(typeof(XLAlignmentHorizontalValues), value.ToString()); }
        }

        public string NumberFormat
        {
            get { return _style.NumberFormat.Format; }
            set { _style.NumberFormat.Format = value; }
        }
    }
}
