/*
 * Moves tabular data between the application and Excel workbooks through COM interop, and reads
 * workbooks back through OLE DB. Export is the interactive entry point: it asks the user for a
 * folder and whether to apply formatting, builds a time-stamped file name, and hands off to
 * ExportTableFromDataGridView. That method writes the grid cell by cell, placing each value by the
 * column metadata kept in the Table, then saves the workbook and releases Excel. ExportTable does
 * the same for a bare DataTable, and ExcelToDataTable reads one fixed sheet of a file into a new
 * DataTable.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

namespace IXVATO
{
    public static class ExcelAdapter
    {
        /// <summary>
        /// Runs the whole export dialog flow; the success message appears only when the export
        /// method returns true, which needs a chosen folder.
        /// </summary>
        public static void Export(Table tbl)
        {
            Cursor.Current = Cursors.WaitCursor;
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            string FileName = string.Empty;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string FilePath = string.Empty;
                // The stamp is twelve digits of day, month, two-digit year, hour, minute and
                // second, so repeated exports to one folder get distinct names unless they fall in
                // the same second.
                string Ext = DateTime.Now.ToString("ddMMyyHHmmss");

                // A table named dbo.Orders becomes Orders_Export_ followed by the stamp; the .xlsx
                // extension is added later when the path is built.
                FileName = ((tbl.TableName).Replace("dbo.","")) + "_Export_" + Ext;

                FilePath = dlg.SelectedPath;
                bool UseFormating = false;
                
                // Formatting is opt-in because it adds several extra COM calls per cell on top of
                // the value write.
                DialogResult dres=MessageBox.Show("Formatierung (Columnbreite, Farben...) benutzen? Mit Formatierungen dauert der Export bei großen Tabellen erheblich länger!","Export", MessageBoxButtons.YesNo,MessageBoxIcon.Question);
                if (dres== DialogResult.Yes) {
                    UseFormating = true;
                }

                if (ExportTableFromDataGridView(tbl, FilePath, FileName, true, true, UseFormating))
                    MessageBox.Show("Tabele unter dem Namen: " + FileName + " exportiert.", "Export", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns true only after the file is saved; returns false when no folder is given (Excel
        /// is then left open and visible) or when the Table has no DataGridView, and wraps every
        /// failure in an exception whose message starts with ExportToExcel.
        /// </summary>
        public static bool ExportTableFromDataGridView(Table Tbl, string FilePath = "", string FileName = "Export", bool withHeader = true, bool OnlyVisibleColumns = false, bool UseFormating = false)
        {
            try
            {
                DataTable dataTable = Tbl.DataTable;
                if (Tbl.DataGridView != null)
                {


                    DataGridView DataGridView = Tbl.DataGridView;

                    if (Tbl == null || DataGridView.Columns.Count == 0)
                        throw new Exception("ExportToExcel: Null or empty input table!\n");

                    Excel.Application app = new Excel.Application();
                    app.Workbooks.Add(Type.Missing);
                    Excel._Worksheet sheet = app.ActiveSheet;

                    // Excel rows are 1-based; offSet ends as 2 with a header, so grid row 0 lands
                    // on sheet row 2, and as 1 without, so grid row 0 lands on sheet row 1.
                    int offSet = 0;

                    if (withHeader)
                    {
                        offSet++;
                        // column headings
                        for (int i = 0; i < DataGridView.Columns.Count; i++)
                        {
                            string HeaderText = string.Empty;
                            bool Visible = false;
                            int DgvIndex = 0;
                            int ColumnWidth = 100;
                            // A grid column with no matching Table column keeps an empty header,
                            // Visible false and DgvIndex 0, so it is skipped when only visible
                            // columns are wanted and otherwise writes into sheet column 1.
                            if (Tbl.Columns.ColumnExists(DataGridView.Columns[i].Name))
                            {
                                Column Column = Tbl.Columns[DataGridView.Columns[i].Name];
                                HeaderText = Column.HeaderText;
                                Visible = Column.Visible;
                                DgvIndex = Column.DgvIndex;
                                ColumnWidth = Column.Width;
                            }
                            if (OnlyVisibleColumns && !Visible)
                            {
                                continue;
                            }
                            // The sheet column comes from the column's DgvIndex rather than the
                            // loop index, so the sheet keeps the user's column order and skipped
                            // columns leave no gaps only if the DgvIndex values are contiguous.
                            sheet.Cells[1, DgvIndex + 1] = HeaderText;

                            if (UseFormating)
                            {    // Fromating of Header
                                // Integer division turns the grid width into Excel's
                                // character-based width, e.g. 100 becomes 10 and 95 becomes 9.
                                sheet.Cells[1, DgvIndex + 1].EntireColumn.ColumnWidth = ColumnWidth / 10;

                                Excel.Borders bordersCell = sheet.Cells[1, DgvIndex + 1].Borders;
                                bordersCell.LineStyle = Excel.XlLineStyle.xlContinuous;
                                bordersCell.Weight = 2d;
                            }

                        }
                    }

                    offSet++;
                    // DataGridView rows
                    for (int i = 0; i < DataGridView.Rows.Count; i++)
                    {
                        try
                        {
                            for (int j = 0; j < DataGridView.Columns.Count; j++)
                            {
                                string HeaderText = string.Empty;
                                bool Visible = false;
                                int DgvIndex = 0;
                                Control Control = null;
                                if (Tbl.Columns.ColumnExists(DataGridView.Columns[j].Name))
                                {
                                    Column Column = Tbl.Columns[DataGridView.Columns[j].Name];
                                    HeaderText = Column.HeaderText;
                                    Visible = Column.Visible;
                                    DgvIndex = Column.DgvIndex;
                                    Control = Column.Control;
                                }
                                if (OnlyVisibleColumns && !Visible)
                                {
                                    continue;
                                }
                                // Cells are read by grid position j, while the target column again
                                // comes from DgvIndex.
                                DataGridViewCell cell = DataGridView.Rows[i].Cells[j];

                                String sCellValue = Convert.ToString(cell.Value);

                                // A combo box cell holds a key in Value, so its displayed text is
                                // exported instead.
                                if (cell is DataGridViewComboBoxCell)
                                {
                                    DataGridViewComboBoxCell cb = cell as DataGridViewComboBoxCell;
                                    sCellValue = cb.FormattedValue.ToString();
                                }

                                Color BackColor = Color.White;
                                // A style colour whose Name is "0", as for an unset colour, falls
                                // back to white, so unstyled cells still get an explicit fill.
                                if (cell.Style.BackColor.Name != "0")
                                    BackColor = cell.Style.BackColor;


                                if (UseFormating)
                                {    // Fromating of DataCell
                                    // The text format "@" is set before the value is written so
                                    // Excel stores it as typed text rather than converting it into
                                    // a number or date.
                                    sheet.Cells[i + offSet, DgvIndex + 1].NumberFormat = "@";

                                    // Excel takes a colour as an OLE colour number.
                                    sheet.Cells[i + offSet, DgvIndex + 1].Interior.Color = ColorTranslator.ToOle(BackColor);
                                    Excel.Borders bordersCell = sheet.Cells[i + offSet, DgvIndex + 1].Borders;
                                    bordersCell.LineStyle = Excel.XlLineStyle.xlContinuous;
                                    bordersCell.Weight = 2d;
                                }

                                sheet.Cells[i + offSet, DgvIndex + 1] = sCellValue;
                            }
                        }
                        catch (Exception excep)
                        {
                            // The row number in the message is 1-based grid position, not the
                            // sheet row.
                            throw new Exception("ExportToExcel: row " + (i + 1) + " could not be written.\n" + excep.Message);
                        }
                    }
                    if (UseFormating)
                    {    // Fromating of Header
                        // Row 1 is bolded whether or not a header was written, and the height
                        // applies to every row of the sheet.
                        sheet.Cells[1, Type.Missing].EntireRow.Font.Bold = true;
                        sheet.Cells.EntireRow.RowHeight = 20;
                    }
                    object misValue = System.Reflection.Missing.Value; ;


                    // The path is built even for an empty FilePath, but it is used only when a
                    // folder is given.
                    string path = FilePath + "\\" + FileName + ".xlsx";
                    if (FilePath != null && FilePath != "")
                    {
                        try
                        {
                            // An existing file of the same name is deleted first so SaveAs does
                            // not stop on an overwrite prompt.
                            if (System.IO.File.Exists(path))
                                System.IO.File.Delete(path);

                            sheet.SaveAs(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing);

                            // The workbook is closed without saving again since SaveAs has already
                            // written it.
                            app.ActiveWorkbook.Close(false);
                            app.Quit();

                            // force final cleanup!
                            GC.Collect();
                            // Collecting and releasing the COM references lets the Excel process
                            // end after Quit instead of staying in the background.
                            GC.WaitForPendingFinalizers();

                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(sheet);
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(app);

                            return true;

                        }
                        catch (Exception excep)
                        {
                            throw new Exception("ExportToExcel: Excel file could not be saved! Check filepath.\n"
                                + excep.Message);
                        }
                    }
                    else
                    { // no file path is given
                        // With no folder, the filled workbook is handed to the user in a visible
                        // Excel window.
                        app.Visible = true;
                        return false;
                    }
                }
            }
            catch (Exception excep)
            {
                // Inner ExportToExcel messages are kept, so a row error reads as two prefixed
                // messages in sequence.
                throw new Exception("ExportToExcel: \n" + excep.Message);
            }
            // Reached only when the Table has no DataGridView; nothing is written then.
            return false;

        }

        /// <summary>
        /// Exports every column and row of the DataTable in its own order, with no formatting,
        /// column filtering or return value.
        /// </summary>
        public static void ExportTable(DataTable Tbl, string FilePath = "", string FileName = "Export", bool withHeader = true)
        {
            try
            {
                if (Tbl == null || Tbl.Columns.Count == 0)
                    throw new Exception("ExportToExcel: Null or empty input table!\n");

                // load excel, and create a new workbook
                Excel.Application app = new Excel.Application();
                app.Workbooks.Add(Type.Missing);
                Excel._Worksheet sheet = app.ActiveSheet;

                int offSet = 0;

                if (withHeader)
                {
                    offSet++;
                    // column headings
                    for (int i = 0; i < Tbl.Columns.Count; i++)
                    {
                        // Headers are the DataTable column names, not display captions.
                        sheet.Cells[1, (i + 1)] = Tbl.Columns[i].ColumnName;
                    }
                }

                // rows
                offSet++;
                for (int i = 0; i < Tbl.Rows.Count; i++)
                {
                    for (int j = 0; j < Tbl.Columns.Count; j++)
                    {
                        // The raw field object is assigned, so Excel receives typed values rather
                        // than the strings the grid export writes.
                        sheet.Cells[(i + offSet), (j + 1)] = Tbl.Rows[i][j];
                    }
                }

                // check file path
                object misValue = System.Reflection.Missing.Value; ;


                string path = FilePath + "\\" + FileName + ".xlsx";
                if (FilePath != null && FilePath != "")
                {
                    try
                    {
                        if (System.IO.File.Exists(path))
                            System.IO.File.Delete(path);

                        sheet.SaveAs(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing);

                        // Quit runs after saving while the workbook is still open.
                        app.Quit();
                    }
                    catch (Exception excep)
                    {
                        throw new Exception("ExportToExcel: Excel file could not be saved! Check filepath.\n"
                            + excep.Message);
                    }
                }
                else
                {
                    // As in the grid export, an empty folder leaves Excel open and visible with
                    // the data.
                    app.Visible = true;
                }

            }
            catch (Exception excep)
            {
                throw new Exception("ExportToExcel: \n" + excep.Message);
            }
        }

        /// <summary>
        /// Reads the sheet named Worksheet from the file; HDR=Yes takes the first row as column
        /// names and IMEX=1 reads mixed columns as text.
        /// </summary>
        public static DataTable ExcelToDataTable(string path)
        {
            DataTable dtexcel = new DataTable();
            string connectionString = string.Empty;
            // The sheet name is fixed, so files whose data sheet has another name fail at Fill.
            string sheets = "Worksheet";
            System.IO.FileInfo file = new System.IO.FileInfo(path);
            string extension = file.Extension;
            // The extension match is case-sensitive: .xlsx uses the ACE 12.0 provider, and .xls,
            // .XLSX or anything else uses the Jet 4.0 provider.
            switch (extension)
            {
                case ".xls":
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties='Excel 8.0;HDR=Yes;IMEX=1;'";
                    break;
                case ".xlsx":
                    connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties='Excel 12.0;HDR=Yes;IMEX=1;'";
                    break;
                default:
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties='Excel 8.0;HDR=Yes;IMEX=1;'";
                    break;
            }
            System.Data.OleDb.OleDbConnection con = new System.Data.OleDb.OleDbConnection(connectionString);
            // The query selects the whole sheet range, written as Worksheet$ in brackets.
            System.Data.OleDb.OleDbDataAdapter oleAdpt = new System.Data.OleDb.OleDbDataAdapter(string.Format("select * from [{0}$]", sheets), con);
            // Fill opens and closes the connection itself.
            oleAdpt.Fill(dtexcel); //fill excel data into dataTable                    
            return dtexcel;
        }


    }
}
