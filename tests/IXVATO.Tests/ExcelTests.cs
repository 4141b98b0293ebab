/*
 * Exports a DataTable to an .xlsx file in a new temporary folder and reads the file back with the
 * Open XML SDK to check what was written. ReadCells, IsBold and Text open the workbook read-only,
 * require it to have exactly one worksheet, and find cells by their reference. The first test
 * checks that the column names fill row 1, that the data starts on row 2, and that integers are
 * stored as numeric cells. The second test checks that an empty table is refused.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Xunit;

namespace IXVATO.Tests
{
    public class ExcelTests
    {
        /// <summary>
        /// The text of each cell of the first sheet, by reference (A1, B2, ...).
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, Cell> ReadCells(string path)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
            {
                // Single throws if the workbook has no worksheet or more than one.
                WorksheetPart sheet = document.WorkbookPart.WorksheetParts.Single();
                // Each cell is cloned so it stays usable after the document is disposed when the
                // using block ends; ToDictionary throws if two cells have the same reference.
                return sheet.Worksheet.Descendants<Cell>().ToDictionary(c => c.CellReference.Value, c => (Cell)c.CloneNode(true));
            }
        }

        /// <summary>
        /// Whether the cell's style has a bold font.
        /// </summary>
        internal static bool IsBold(string path, string reference)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
            {
                Cell cell = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().Single(c => c.CellReference.Value == reference);
                // A cell with no style index uses the default format, which this helper counts as
                // not bold.
                if (cell.StyleIndex == null)
                    return false;
                Stylesheet styles = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
                // StyleIndex is a zero-based position in CellFormats, and FontId in that format is
                // a zero-based position in Fonts.
                CellFormat format = styles.CellFormats.Elements<CellFormat>().ElementAt((int)cell.StyleIndex.Value);
                return styles.Fonts.Elements<Font>().ElementAt((int)format.FontId.Value).Bold != null;
            }
        }

        internal static string Text(Cell cell)
        {
            // Inline strings keep their text in child elements, while numeric cells keep the
            // number as text in CellValue. A cell that has neither throws here.
            return cell.InlineString != null ? cell.InlineString.InnerText : cell.CellValue.Text;
        }

        [Fact]
        public void ExportTableWritesHeaderAndValues()
        {
            // A new GUID in "N" form (32 hex digits) gives each run its own folder, so separate
            // runs never read each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "ixvato-excel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Score", typeof(int));
            table.Rows.Add("Anna", 7);
            table.Rows.Add("Bert", 12);

            ExcelAdapter.ExportTable(table, folder, "Scores");

            var cells = ReadCells(Path.Combine(folder, "Scores.xlsx"));
            Assert.Equal("Name", Text(cells["A1"]));
            Assert.Equal("Score", Text(cells["B1"]));
            // Bert is the second data row, so it lands on row 3 because the header takes row 1.
            Assert.Equal("Bert", Text(cells["A3"]));
            Assert.Equal("12", Text(cells["B3"]));
            // The int column becomes a numeric cell, not a string cell that holds "12".
            Assert.Equal(CellValues.Number, cells["B3"].DataType.Value);
        }

        [Fact]
        public void ExportTableRefusesAnEmptyTable()
        {
            // Assert.Throws passes only if the exception's type is exactly System.Exception, not a
            // subclass of it.
            Exception error = Assert.Throws<Exception>(() => ExcelAdapter.ExportTable(new DataTable(), Path.GetTempPath(), "Empty"));
            Assert.Contains("Null or empty input table", error.Message);
        }
    }
}
