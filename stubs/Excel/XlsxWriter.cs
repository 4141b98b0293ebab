// Part of the Excel stand-in (see Application.cs): writes the stand-in's worksheet as a real .xlsx
// through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Writes a Worksheet as an .xlsx with one sheet: values, column widths, row heights, bold
    /// fonts, fills, thin borders and the text number format.
    /// </summary>
    internal static class XlsxWriter
    {
        internal static void Write(Worksheet sheet, string path)
        {
            List<string> styleKeys = new List<string> { "0|0|0|0" };
            List<Color> fillColors = new List<Color>();

            using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new X.Workbook();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();

                X.SheetData sheetData = new X.SheetData();
                // Cells whose Value is null are left out of the file even if they were formatted,
                // whereas Excel keeps formatting on empty cells.
                foreach (IGrouping<int, CellRange> row in sheet.CellsByPosition.Values.Where(c => c.Value != null).GroupBy(c => c.Row).OrderBy(g => g.Key))
                {
                    X.Row xlsxRow = new X.Row { RowIndex = (uint)row.Key };
                    double height;
                    if (sheet.RowHeights.TryGetValue(row.Key, out height))
                    {
                        xlsxRow.Height = height;
                        xlsxRow.CustomHeight = true;
                    }
                    foreach (CellRange cell in row.OrderBy(c => c.Column))
                    {
                        X.Cell xlsxCell = NewCell(cell.Value);
                        xlsxCell.CellReference = ColumnName(cell.Column) + cell.Row;
                        string key = StyleKey(cell, fillColors);
                        int style = styleKeys.IndexOf(key);
                        if (style < 0)
                        {
                            styleKeys.Add(key);
                            style = styleKeys.Count - 1;
                        }
                        if (style > 0)
                            xlsxCell.StyleIndex = (uint)style;
                        xlsxRow.Append(xlsxCell);
                    }
                    sheetData.Append(xlsxRow);
                }

                X.Worksheet xlsxSheet = new X.Worksheet();
                xlsxSheet.Append(new X.SheetFormatProperties
                {
                    DefaultRowHeight = sheet.DefaultRowHeight ?? 15d,
                    CustomHeight = sheet.DefaultRowHeight.HasValue ? true : (BooleanValue)null
                });
                if (sheet.ColumnWidths.Count > 0)
                {
                    X.Columns columns = new X.Columns();
                    foreach (KeyValuePair<int, double> width in sheet.ColumnWidths.OrderBy(w => w.Key))
                        columns.Append(new X.Column { Min = (uint)width.Key, Max = (uint)width.Key, Width = width.Value, CustomWidth = true });
                    xlsxSheet.Append(columns);
                }
                xlsxSheet.Append(sheetData);
                worksheetPart.Worksheet = xlsxSheet;

                WorkbookStylesPart stylesPart = workbookPart.AddNewPart<WorkbookStylesPart>();
                stylesPart.Stylesheet = NewStylesheet(styleKeys, fillColors);

                X.Sheets sheets = workbookPart.Workbook.AppendChild(new X.Sheets());
                // The one sheet is always named Worksheet, where Excel saves the sheet under its
                // own name.
                sheets.Append(new X.Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Worksheet" });
                workbookPart.Workbook.Save();
            }
        }

        static X.Cell NewCell(object value)
        {
            if (value is DBNull)
                return new X.Cell();
            // Any other value, a DateTime among them, is written as text through Convert.ToString
            // under the current culture, where Excel would store a date as a number.
            if (value is int || value is long || value is short || value is double || value is float || value is decimal)
                return new X.Cell { DataType = X.CellValues.Number, CellValue = new X.CellValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)) };
            if (value is bool)
                return new X.Cell { DataType = X.CellValues.Boolean, CellValue = new X.CellValue((bool)value ? "1" : "0") };
            return new X.Cell { DataType = X.CellValues.InlineString, InlineString = new X.InlineString(new X.Text(Convert.ToString(value))) };
        }

        /// <summary>
        /// "bold|fill|border|text": fill is 0 for none, else 2 + the colour's place in fillColors.
        /// </summary>
        static string StyleKey(CellRange cell, List<Color> fillColors)
        {
            bool bold = (bool)cell.Font.Bold;
            int fill = 0;
            Color? color = cell.Interior.FillColor;
            if (color.HasValue)
            {
                int index = fillColors.IndexOf(color.Value);
                if (index < 0)
                {
                    fillColors.Add(color.Value);
                    index = fillColors.Count - 1;
                }
                fill = index + 2;
            }
            bool border = ((CellBorders)cell.Borders).Continuous;
            bool text = "@".Equals(cell.NumberFormat);
            return (bold ? 1 : 0) + "|" + fill + "|" + (border ? 1 : 0) + "|" + (text ? 1 : 0);
        }

        static X.Stylesheet NewStylesheet(List<string> styleKeys, List<Color> fillColors)
        {
            X.Fonts fonts = new X.Fonts(new X.Font(), new X.Font(new X.Bold()));
            X.Fills fills = new X.Fills(new X.Fill(new X.PatternFill { PatternType = X.PatternValues.None }), new X.Fill(new X.PatternFill { PatternType = X.PatternValues.Gray125 }));
            foreach (Color color in fillColors)
            {
                string rgb = "FF" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
                fills.Append(new X.Fill(new X.PatternFill(new X.ForegroundColor { Rgb = rgb }) { PatternType = X.PatternValues.Solid }));
            }
            X.Borders borders = new X.Borders(new X.Border(), new X.Border(
                new X.LeftBorder { Style = X.BorderStyleValues.Thin }, new X.RightBorder { Style = X.BorderStyleValues.Thin },
                new X.TopBorder { Style = X.BorderStyleValues.Thin }, new X.BottomBorder { Style = X.BorderStyleValues.Thin }, new X.DiagonalBorder()));

            X.CellFormats formats = new X.CellFormats();
            foreach (string key in styleKeys)
            {
                int[] parts = key.Split('|').Select(int.Parse).ToArray();
                formats.Append(new X.CellFormat
                {
                    FontId = (uint)parts[0],
                    FillId = (uint)parts[1],
                    BorderId = (uint)parts[2],
                    NumberFormatId = parts[3] == 1 ? 49u : 0u,
                    ApplyFont = parts[0] == 1 ? true : (BooleanValue)null,
                    ApplyFill = parts[1] > 0 ? true : (BooleanValue)null,
                    ApplyBorder = parts[2] == 1 ? true : (BooleanValue)null,
                    ApplyNumberFormat = parts[3] == 1 ? true : (BooleanValue)null
                });
            }
            return new X.Stylesheet(fonts, fills, borders, formats);
        }

        static string ColumnName(int column)
        {
            string name = string.Empty;
            while (column > 0)
            {
                int rest = (column - 1) % 26;
                name = (char)('A' + rest) + name;
                column = (column - 1) / 26;
            }
            return name;
        }
    }
}
