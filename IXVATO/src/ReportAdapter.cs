/*
 * Turns a grid's column layout into a report definition and its rows into a table. CreateReport
 * fills placeholders in template strings held by ReportParts, building one fragment per column for
 * columns, header cells, value cells, members and fields, and writes the result to
 * ReportParts.ReportPath. Every per-column loop applies the same visibility test, so these
 * fragments stay aligned one-to-one in grid column order. GetContentAsDataTable copies each grid
 * row's displayed values into a DataTable keyed by column name.
 */
namespace IXVATO
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    public class ReportAdapter
    {
        #region Create Report

        /// <summary>
        /// Generates report xml for the dgv
        /// </summary>
        public static void CreateReport(DataGridView dgv, bool ignoreHiddenColumns = true, string dataSetName = "PrototypeDataSet", string dataTableName = "PrototypeDataTable")
        {
            string report = ReportParts.PrototypeReport;

            report = report.Replace("myDataSet", dataSetName);
           

            string columns = string.Empty;
            for (int i = 0; i < dgv.ColumnCount; i++)
            {

                if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;

                string column = ReportParts.AddColumn;
                // Integer division by four, e.g. a 100-pixel column gives "25" and a 3-pixel one
                // gives "0".
                column = column.Replace("myWidth", (dgv.Columns[i].Width / 4).ToString());
                column = column.Replace("myValue", (dgv.Columns[i].Name));

                columns += column;
            }

            report = report.Replace("<!--yourColumns-->", columns);


            string tablixCell1 = string.Empty;
            for (int i = 0; i < dgv.ColumnCount; i++)
            {

                if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;

                string cell1 = ReportParts.AddCell1;
                // The suffix is the grid index, not a count of emitted cells, so with column 1
                // hidden the names run TextBox0, TextBox2 and stay distinct.
                cell1 = cell1.Replace("myTextBox", "TextBox" + i.ToString());
                // The header text is escaped, as it goes into the report's XML.
                cell1 = cell1.Replace("myValue", System.Security.SecurityElement.Escape(dgv.Columns[i].HeaderText));
                cell1 = cell1.Replace("myColor", "Silver");

                tablixCell1 += cell1;
            }

           

            report = report.Replace("<!--yourTablixCell1-->", tablixCell1);

            string tablixCell2 = string.Empty;

            for (int i = 0; i < dgv.ColumnCount; i++)
            {

                if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;

                string cell2 = ReportParts.AddCell2;

                // Name plus grid index, e.g. column "Price" at index 3 gives "Price3".
                cell2 = cell2.Replace("myTextBoxValue", dgv.Columns[i].Name + i.ToString());
                cell2 = cell2.Replace("myValue", (dgv.Columns[i].Name));

                tablixCell2 += cell2;
            }

            report = report.Replace("<!--yourTablixCell2-->", tablixCell2);

            string tablixMember = string.Empty;
            for (int i = 0; i < dgv.ColumnCount; i++)
            {

                if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;

                // The member fragment is appended unchanged, once per emitted column, so the
                // member count matches the cells.
                tablixMember += ReportParts.AddMember;
            }

            report = report.Replace("<!--yourTablixMember-->", tablixMember);


            string dataSource = ReportParts.AddDataSource;

            dataSource = dataSource.Replace("myDataSet", dataSetName);

            report = report.Replace("<!--yourDataSource-->", dataSource);


            string dataSet = ReportParts.AddDataSet;
            dataSet = dataSet.Replace("myDataSet", dataSetName);
            dataSet = dataSet.Replace("myTableName", dataTableName);

            string fields = string.Empty;
            for (int i = 0; i < dgv.ColumnCount; i++)
            {

                if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;

                string field = ReportParts.AddField;
                field = field.Replace("myValue", (dgv.Columns[i].Name));

                fields += field;
            }

            // With the default name this gives "PrototypeDataSet.xsc".
            dataSet = dataSet.Replace ("myPath",dataSetName+".xsc");
            dataSet = dataSet.Replace("<!--yourFields-->", fields);

            report = report.Replace("<!--yourDataSets-->", dataSet);




            // A write failure is logged through ErrorLog.Log and not rethrown, so the caller
            // carries on without knowing whether the file was written.
            try
            {
                System.IO.File.WriteAllText(ReportParts.ReportPath, report);

            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, "CreateReport", "", false);
            }

        }

        #endregion

        #region Get Content

        /// <summary>
        /// Converts DataGridView content to DataTable format
        /// </summary>
        public static DataTable GetContentAsDataTable(DataGridView dgv, bool ignoreHiddenColumns = true)
        {
            try
            {
                // Null comes back when the grid has no columns, when every column is skipped
                // below, or when anything in the try throws.
                if (dgv.ColumnCount == 0) return null;

                DataTable dt = new DataTable();

                for (int i = 0; i < dgv.Columns.Count; i++)
                {

                    if (ignoreHiddenColumns && (!dgv.Columns[i].Visible)) continue;
                    // The name is both the DataTable column key and the key for reading each cell
                    // below; a repeated name makes Columns.Add throw, which ends in null.
                    if (dgv.Columns[i].Name == string.Empty) continue;
                    // A column added by name alone is of type string.
                    dt.Columns.Add(dgv.Columns[i].Name);
                    dt.Columns[dgv.Columns[i].Name].Caption = dgv.Columns[i].HeaderText;
                }

                if ((dt.Columns.Count == 0)) return null;

                foreach (DataGridViewRow dgvRow in dgv.Rows)
                {
                    // The grid's blank row for new entries is no record.
                    if (dgvRow.IsNewRow) continue;
                    DataRow row = dt.NewRow();

                    foreach (DataColumn column in dt.Columns)
                    {
                        // FormattedValue is the text the cell displays, so the grid's formatting
                        // carries over rather than the underlying value.
                        row[column.ColumnName] = dgvRow.Cells[column.ColumnName].FormattedValue;
                    }


                    dt.Rows.Add(row);
                }

                return dt;
            }
            catch { return null; }

        }

        #endregion



    }
}
