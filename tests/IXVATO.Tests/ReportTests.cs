/*
 * Checks three outputs built from the same DataGridView: the RDL file that
 * ReportAdapter.CreateReport writes, the DataTable from GetContentAsDataTable, and the form that
 * ReportAdp.OpenReport opens. The grid from Grid() has three columns, with the third one hidden,
 * and two rows. The expected results show that the hidden column is left out of the report and of
 * the shown grid, but is kept in the DataTable.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace IXVATO.Tests
{
    public class ReportTests
    {
        static DataGridView Grid()
        {
            DataGridView dgv = new DataGridView();
            // Without this setting the grid would add a blank new-row, and the row counts below
            // would be off by one.
            dgv.AllowUserToAddRows = false;
            dgv.Columns.Add("ID", "Nr");
            dgv.Columns.Add("Name", "User name");
            dgv.Columns.Add("Password", "Password");
            dgv.Columns["Password"].Visible = false;
            dgv.Rows.Add(1, "Anna", "secret");
            dgv.Rows.Add(2, "Bert", "hidden");
            return dgv;
        }

        [Fact]
        public void CreateReportWritesOneTablixOfTheVisibleColumns()
        {
            ReportAdapter.CreateReport(Grid());

            // CreateReport returns nothing, so the test reads the file it writes at
            // ReportParts.ReportPath.
            XDocument report = XDocument.Load(ReportParts.ReportPath);
            // The namespace is taken from the root element, so the test does not depend on any one
            // RDL schema version.
            XNamespace rdl = report.Root.Name.Namespace;
            XElement tablix = Assert.Single(report.Descendants(rdl + "Tablix"));
            // There are two columns because only the visible ID and Name columns are expected, not
            // Password.
            Assert.Equal(2, tablix.Descendants(rdl + "TablixColumn").Count());
            Assert.Equal(2, tablix.Element(rdl + "TablixColumnHierarchy").Descendants(rdl + "TablixMember").Count());
            XElement[] rows = tablix.Descendants(rdl + "TablixRow").ToArray();
            // The first row holds the header texts. The second row holds field expressions built
            // from the column names, not from the headers.
            Assert.Equal(new[] { "Nr", "User name" }, rows[0].Descendants(rdl + "Value").Select(v => v.Value));
            Assert.Equal(new[] { "=Fields!ID.Value", "=Fields!Name.Value" }, rows[1].Descendants(rdl + "Value").Select(v => v.Value));
            Assert.Equal("PrototypeDataSet", tablix.Element(rdl + "DataSetName").Value);
            XElement dataSet = Assert.Single(report.Descendants(rdl + "DataSet"));
            Assert.Equal(new[] { "ID", "Name" }, dataSet.Descendants(rdl + "Field").Select(f => f.Attribute("Name").Value));
        }

        [Fact]
        public void ContentHoldsTheDisplayedValues()
        {
            DataTable content = ReportAdapter.GetContentAsDataTable(Grid(), false);

            // With false as the second argument, the hidden Password column is still one of the
            // three columns.
            Assert.Equal(3, content.Columns.Count);
            // The DataTable column takes its name from the grid column's Name and its caption from
            // the grid column's HeaderText.
            Assert.Equal("User name", content.Columns["Name"].Caption);
            Assert.Equal("Bert", content.Rows[1]["Name"]);
            // The values are stored as strings: "2", even though the row was added with the int 2.
            Assert.Equal("2", content.Rows[1]["ID"]);
        }

        [Fact]
        public void OpenReportShowsTheHeadersAndRows()
        {
            Users users = new Users();
            users.DataGridView = Grid();

            ReportAdp.OpenReport(users);

            // Last takes the newest ReportForm, in case forms from earlier tests are still open.
            ReportForm form = Application.OpenForms.OfType<ReportForm>().Last();
            // The search is recursive because the grid may sit inside containers on the form;
            // Single requires exactly one grid.
            DataGridView shown = Descendants(form).OfType<DataGridView>().Single();
            Assert.Equal(new[] { "Nr", "User name" }, shown.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new object[] { "1", "Anna" }, shown.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal(2, shown.Rows.Count);
            // Closing the form removes it from Application.OpenForms, so later tests do not find
            // it.
            form.Close();
        }

        /// <summary>
        /// Walks the tree depth-first: each child comes first, then its whole subtree, before the
        /// next sibling.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
