/*
 * Saves rendered report bytes under a format-specific extension and opens a report window for a
 * grid. OpenReport writes the report definition from the grid first, then copies the grid's rows
 * and passes them, with the same data set name, to ReportForm.
 */
namespace IXVATO
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using Microsoft.Reporting.WinForms;
    using System.Windows.Forms;


    public static class ReportAdp
    {        
        private static Dictionary<string, string> _ReportFormats;
        public static Dictionary<string, string> ReportFormats
        {
            // A new dictionary is built on every read, so changes a caller makes to the returned
            // one are not seen by later reads.
            get
            {
                _ReportFormats = new Dictionary<string, string>();
                _ReportFormats.Add("PDF", ".pdf");
                _ReportFormats.Add("Excel", ".xls");
                _ReportFormats.Add("Word", ".doc");

                return _ReportFormats;
            }
        }

        public static string SaveReport(object ibytes, string fileName, string format, string filePath = "")
        {
            Byte[] bytes = ibytes as Byte[];

            string path = filePath;
            // An empty path falls back to the user's Personal (My Documents) folder.
            if (filePath == "")
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }


            String extension = String.Empty;
            // Keys match case-sensitively: format "Excel" with fileName "Sales" saves Sales.xls,
            // while "excel" returns an empty string and writes nothing.
            if (ReportFormats.Keys.Contains(format))
            {
                extension = ReportFormats[format];
            }
            else return string.Empty;


            String fileNameString = fileName + extension;

            String filePathString = Path.Combine(path, fileNameString);

            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream fs = new FileStream(filePathString, FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);

            }

            return filePathString;
        }


        public static void OpenReport(Table tbl)
        {
            DataGridView dgv = tbl.DataGridView;

            ReportAdapter.CreateReport(dgv, true, "PrototypeDataSet", "PrototypeDataTable");
          
            // Content is taken with ignoreHiddenColumns false, so hidden columns are copied too.
            DataTable content= ReportAdapter.GetContentAsDataTable(dgv, false);

            ReportForm frm = new ReportForm(content, "PrototypeDataSet", tbl.DisplayName);
            frm.Show();
        }
    }
}
