// Stand-in for Excel's worksheet and ranges (see Application.cs): keeps cell values and the formatting
// that ExcelAdapter sets, and writes them to an .xlsx on SaveAs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    internal class Worksheet : _Worksheet
    {
        const int MaxColumns = 16384;

        internal readonly Dictionary<Tuple<int, int>, CellRange> CellsByPosition = new Dictionary<Tuple<int, int>, CellRange>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        internal readonly HashSet<int> BoldRows = new HashSet<int>();
        internal double? DefaultRowHeight;

        public Range Cells
        {
            get { return new CellRange(this, 0, 0); }
        }

        /// <summary>
        /// Row and column from 1; a missing column makes the row the n-th cell counted row by row.
        /// </summary>
        internal CellRange Cell(object rowIndex, object columnIndex)
        {
            int row = Convert.ToInt32(rowIndex);
            int column;
            if (columnIndex == null || columnIndex is System.Reflection.Missing)
            {
                column = (row - 1) % MaxColumns + 1;
                row = (row - 1) / MaxColumns + 1;
            }
            else
                column = Convert.ToInt32(columnIndex);

            Tuple<int, int> key = Tuple.Create(row, column);
            CellRange cell;
            if (!CellsByPosition.TryGetValue(key, out cell))
            {
                cell = new CellRange(this, row, column);
                CellsByPosition.Add(key, cell);
            }
            return cell;
        }

        /// <summary>
        /// Every argument but Filename is ignored, so the file is always an unprotected .xlsx
        /// whatever FileFormat or Password ask for, unlike Excel, which saves in the format and
        /// with the protection requested.
        /// </summary>
        public void SaveAs(string Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            // Excel, a Windows program, reads a backslash as a path separator.
            XlsxWriter.Write(this, Filename.Replace('\\', System.IO.Path.DirectorySeparatorChar));
        }
    }

    /// <summary>
    /// A single cell (row and column set), a whole row (column 0), a whole column (row 0) or the
    /// whole sheet (both 0).
    /// </summary>
    internal class CellRange : Range
    {
        readonly Worksheet _Sheet;
        internal readonly int Row;
        internal readonly int Column;

        internal CellRange(Worksheet sheet, int row, int column)
        {
            _Sheet = sheet;
            Row = row;
            Column = column;
            Borders = new CellBorders();
            Interior = new CellInterior();
            Font = new CellFont(this);
        }

        internal object Value { get; set; }

        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return _Sheet.Cell(RowIndex, ColumnIndex); }
            set { _Sheet.Cell(RowIndex, ColumnIndex).Value = value; }
        }

        public Range EntireRow
        {
            // The row range made here is not stored, so Interior, Borders and NumberFormat set on
            // it reach no cell and are never written; only Bold and RowHeight carry over. Excel
            // applies such formatting to every cell of the row.
            get { return new CellRange(_Sheet, Row, 0); }
        }

        public Range EntireColumn
        {
            get { return new CellRange(_Sheet, 0, Column); }
        }

        public object RowHeight
        {
            // A row whose height was never set gives null here, where Excel gives the row's actual
            // height in points.
            get { return Row == 0 ? _Sheet.DefaultRowHeight : (_Sheet.RowHeights.ContainsKey(Row) ? (object)_Sheet.RowHeights[Row] : null); }
            set
            {
                if (Row == 0)
                    _Sheet.DefaultRowHeight = Convert.ToDouble(value);
                else
                    _Sheet.RowHeights[Row] = Convert.ToDouble(value);
            }
        }

        public object ColumnWidth
        {
            get { return _Sheet.ColumnWidths.ContainsKey(Column) ? (object)_Sheet.ColumnWidths[Column] : null; }
            set { _Sheet.ColumnWidths[Column] = Convert.ToDouble(value); }
        }

        public object NumberFormat { get; set; }
        public Borders Borders { get; private set; }
        public CellInterior Interior { get; private set; }
        public CellFont Font { get; private set; }

        internal Worksheet Sheet
        {
            get { return _Sheet; }
        }

        public IEnumerator GetEnumerator()
        {
            // Only cells already reached through the indexer are enumerated, in no set order,
            // while Excel's range enumerates every cell it covers.
            return _Sheet.CellsByPosition.Values
                .Where(c => (Row == 0 || c.Row == Row) && (Column == 0 || c.Column == Column))
                .GetEnumerator();
        }
    }

    internal class CellBorders : Borders
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }

        internal bool Continuous
        {
            get { return LineStyle != null && Convert.ToInt32(LineStyle) == (int)XlLineStyle.xlContinuous; }
        }

        public IEnumerator GetEnumerator()
        {
            yield return this;
        }
    }

    internal class CellInterior
    {
        /// <summary>
        /// A System.Drawing.Color or an OLE colour number.
        /// </summary>
        public object Color { get; set; }

        internal Color? FillColor
        {
            get
            {
                if (Color == null)
                    return null;
                if (Color is Color)
                    return (Color)Color;
                return ColorTranslator.FromOle(Convert.ToInt32(Color));
            }
        }
    }

    internal class CellFont
    {
        readonly CellRange _Range;

        internal CellFont(CellRange range)
        {
            _Range = range;
        }

        bool _Bold;

        /// <summary>
        /// Bold on a whole row makes every cell of that row bold.
        /// </summary>
        public object Bold
        {
            get { return _Bold || _Range.Sheet.BoldRows.Contains(_Range.Row); }
            set
            {
                _Bold = Convert.ToBoolean(value);
                if (_Range.Column == 0 && _Bold)
                    _Range.Sheet.BoldRows.Add(_Range.Row);
            }
        }
    }
}
