/*
 * Opens a window that shows a locally processed report bound to the given DataTable.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace IXVATO
{
    public partial class ReportForm : Form
    {
        #region Constructor
        public ReportForm(DataTable data, string dataSetName = "PrototypeDataSet", string TableName = "PrototypeReport")
        {
            InitializeComponent();

            // Reset discards the designer's report settings before the report path is set here.
            repView.Reset();
            repView.ProcessingMode = ProcessingMode.Local;
            repView.LocalReport.ReportPath = ReportParts.ReportPath;
            repView.LocalReport.DataSources.Clear();
            // dataSetName must match the dataset name in the report definition, or the report
            // finds no data.
            ReportDataSource source = new ReportDataSource(dataSetName, data);
            repView.LocalReport.DataSources.Add(source);


            // The display name gets a twelve-digit timestamp suffix in ddMMyyHHmmss form.
            repView.LocalReport.DisplayName = TableName + "_" + DateTime.Now.ToString("ddMMyyHHmmss");
            repView.LocalReport.Refresh();
            repView.RefreshReport();
        }

        #endregion


        /// <summary>
        /// The report is rendered again when the form loads.
        /// </summary>
        private void ReportForm_Load(object sender, EventArgs e)
        {
            repView.RefreshReport();
        }




    }
}
