/*
 * Defines the table of menu item permissions, where each row ties a form name, menu strip name and
 * item name to a permission group ID and a permission, using the connection string from the
 * application settings.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace IXVATO {
    internal class MenuStripPermissions : Table
    {
        public MenuStripPermissions() {
            Connection = new SqlConnection(global::IXVATO.Properties.Settings.Default.Connection);
        }

        public override void AddColumnsToTable() {
            Columns.AddDefaultColumns(this, false, "Nr", 100);
            Columns.AddTextBox(this, "FormName", "Formular", 100, 200,false);
            Columns.AddTextBox(this, "MenuStripName", "Menü Name", 100, 200,false);
            Columns.AddTextBox(this, "ItemName", "Item Name", 100, 200,false);
            Columns.AddComboBox(this,"PermissionGroupID", "Berechtigungsgruppe", 350, true, "",true);
            Columns.AddComboBox(this,"Permission", "Berechtigung", 350, true, "");
        }
        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            // Added after the base defaults so those are kept and rows marked Deleted are filtered
            // out as well.
            AddParameter("Deleted", false, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
        }

    }
}
