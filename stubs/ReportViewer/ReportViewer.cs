// Stand-in for Microsoft.Reporting.WinForms (ReportViewer), which is Windows only and can't be had here.
// A plain renderer: RefreshReport reads the RDLC at LocalReport.ReportPath and shows its Tablix as a
// read-only grid - the header row's texts, then one row per row of the data source that the Tablix's
// dataset names, each cell the field its =Fields!X.Value expression names.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum ProcessingMode
    {
        Local,
        Remote
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public DataTable Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public string ReportEmbeddedResource { get; set; }
        public string DisplayName { get; set; }
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public void Refresh()
        {
        }
    }

    public class ReportViewer : UserControl
    {
        readonly DataGridView _Grid = new DataGridView();

        public ReportViewer()
        {
            _Grid.Dock = DockStyle.Fill;
            _Grid.ReadOnly = true;
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = false;
            _Grid.RowHeadersVisible = false;
            Controls.Add(_Grid);
            LocalReport = new LocalReport();
        }

        public LocalReport LocalReport { get; private set; }
        public ProcessingMode ProcessingMode { get; set; }

        public void Reset()
        {
            LocalReport = new LocalReport();
            ProcessingMode = ProcessingMode.Local;
            _Grid.Columns.Clear();
        }

        public void RefreshReport()
        {
            _Grid.Columns.Clear();
            // Only ReportPath is read, so a report given by ReportEmbeddedResource leaves an empty
            // grid here, where ReportViewer would render it.
            if (string.IsNullOrEmpty(LocalReport.ReportPath))
                return;

            XElement tablix = XDocument.Load(LocalReport.ReportPath).Descendants().First(e => e.Name.LocalName == "Tablix");
            List<XElement> rows = tablix.Descendants().Where(e => e.Name.LocalName == "TablixRow").ToList();
            List<string> headers = Values(rows[0]);
            List<string> fields = Values(rows[1]).Select(FieldName).ToList();

            string dataSetName = Child(tablix, "DataSetName");
            ReportDataSource source = LocalReport.DataSources.FirstOrDefault(s => s.Name == dataSetName);

            for (int i = 0; i < headers.Count; i++)
                _Grid.Columns.Add(fields[i], headers[i]);

            // A data set with no matching data source shows the headers and no rows, where
            // ReportViewer reports that no data source instance was supplied.
            if (source == null || source.Value == null)
                return;
            foreach (DataRow row in source.Value.Rows)
                _Grid.Rows.Add(fields.Select(f => row.Table.Columns.Contains(f) ? row[f] : null).ToArray());
        }

        static List<string> Values(XElement row)
        {
            return row.Descendants().Where(e => e.Name.LocalName == "TablixCell")
                .Select(c => c.Descendants().Where(e => e.Name.LocalName == "Value").Select(v => v.Value).FirstOrDefault() ?? string.Empty)
                .ToList();
        }

        static string Child(XElement element, string name)
        {
            return element.Elements().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault();
        }

        /// <summary>
        /// "=Fields!Name.Value" names the field Name.
        /// </summary>
        static string FieldName(string expression)
        {
            const string prefix = "=Fields!";
            if (!expression.StartsWith(prefix) || !expression.EndsWith(".Value"))
                return expression;
            return expression.Substring(prefix.Length, expression.Length - prefix.Length - ".Value".Length);
        }
    }
}
