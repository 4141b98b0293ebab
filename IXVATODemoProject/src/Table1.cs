/*
 * Defines a Table over a SQL connection built from the saved setting, with adding, deleting,
 * copying and filtering rows allowed. Its overrides declare the columns, add a "Deleted" parameter
 * of false on top of the base defaults, and react to clicks in the "Button" column.
 */
using System.Windows.Forms;
using IXVATO;
using IXVATODemoProject.Properties;

namespace IXVATODemoProject
{
    public class Table1 : Table
    {
        public Table1()
        {
            // The connection string is read once, when the object is built, so a later change to
            // the setting does not reach an existing instance.
            base.Connection = new System.Data.SqlClient.SqlConnection(Settings.Default.Connection);

            AllowUserToAddRow = true;
            AllowUserToDeleteRow = true;
            AllowuserToCopyRow = true;
            AllowUserToFilter = true;
        }

        public override void AddColumnsToTable()
        {
            Columns.AddDefaultColumns(this);

            Columns.AddTextBox(this, "TextColumn", "Text Col.", 50, 100);

            Columns.AddFloatBox(this, "FloatColumns", "Float Col.", 100);

            Columns.AddDateBox(this, "DateColumn", "Date Col.", 100);

            Columns.AddComboBox(this, "PlayerID", "Player", 100);

            // This uses the full Add overload rather than a helper, to give the column an NVarChar
            // SQL type and its own DataGridViewComboBoxColumn.
            Columns.Add(this, "CustomComboBox", typeof(string), "", "(100)", "", false, System.Data.SqlDbType.NVarChar, true, "Custom cbo", 100, new DataGridViewComboBoxColumn(), false, false, null, true, true, null);

            Columns.AddCheckBox(this, "CheckColumn", "Check Col.", 100);

            Columns.AddButtonBox(this, "Button", "Button", 100);
        }

        public override void SetDefaultParameters()
        {
            // The base defaults are set first, and "Deleted" is then added to them.
            base.SetDefaultParameters();
            SetParameter("Deleted", false);
        }

        public override void ButtonClick(object sender, DataGridViewCellEventArgs e)
        {
            // The handler can receive clicks from any column, so the column name limits the
            // message to the "Button" column.
            if (DataGridView.Columns[e.ColumnIndex].Name == "Button")
            {
                MessageBox.Show("DataGridView button click", "Button Click");
            }
        }
    }
}
