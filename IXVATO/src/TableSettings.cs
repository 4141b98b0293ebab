/*
 * Declares the table whose rows hold a column's visibility, read-only flag, width, position and
 * header text per user, form, table and column name. Its default filter keeps only rows whose
 * Deleted flag is false.
 */
using System.Data.SqlClient;

namespace IXVATO
{
    public class TableSettings : Table
    {
        public TableSettings()
        {
            // Each instance builds its own SqlConnection from the application's Connection
            // setting.
            Connection = new SqlConnection(Properties.Settings.Default.Connection);

            AllowUserToDeleteRow = true;
        }

        public override void AddColumnsToTable()
        {
            this.Columns.AddDefaultColumns(this, false, "Nr", 100);
            // Defaults are written in the ((0)) form that SQL Server reports, so
            // Synchronisation.CheckDefaultValue sees them as unchanged.
            this.Columns.AddComboBox(this, "UserID", "Benutzer", 100, true, "", false, false, "((0))", true, true, null);
            this.Columns.AddTextBox(this, "FormName", null, 100, 100, false, "", "", false, false, null, true, true, null);
            this.Columns.AddTextBox(this, "TableName", null, 100, 100, false, "", "", false, false, null, true, true, null);
            this.Columns.AddTextBox(this, "ColumnName", "Name", 100, 100, true, "", "", true, false, null, true, true, null);
            this.Columns.AddCheckBox(this, "Visible", "Sichtbar", 70, true, "", "((0))", false, false, true, true, null);
            this.Columns.AddCheckBox(this, "ReadOnly", "Bearbeit.", 70, true, "", "((0))", false, false, true, true, null);
            this.Columns.AddIntBox(this, "ColumnWith", "Breite", 100, true, "", "", false, false, null, true, true, null);
            this.Columns.AddIntBox(this, "ColumnIndex", "Anordnug", 100, true, "", "", false, false, null, true, true, null);
            this.Columns.AddTextBox(this, "HeaderText", "Bezeichnung", 150, 200, true, "", "", false, false, null, true, true, null);
        }

        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            // The indexer requires a column named Deleted to be present by now. The added
            // parameter keeps only rows whose Deleted equals false.
            AddParameter(this.Columns["Deleted"], false, "", Operator.Conditional.AND, Operator.Rational.equal);
        }

        public override void BindColumnsToControls()
        {
            Users users = new Users();

            // Binds the UserID column to a combo box that Users builds from its Name and ID
            // columns.
            this.Columns["UserID"].BindToControl(users.ComboBox("Name", "ID", false));
        }
    }
}
