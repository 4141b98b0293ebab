/*
 * Describes the menu permission table. It opens its connection from the Connection application
 * setting and defines the columns that the permission form filters and edits: MenuName, NodeName,
 * PermissionGroupID and Permission. By default its queries leave out deleted rows.
 */
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace IXVATO
{
    public class MenuPermissions :IXVATO.Table
    {
        public MenuPermissions():base()
        {
          Connection = new SqlConnection(IXVATO.Properties.Settings.Default.Connection);
        }
        public override void AddColumnsToTable()
        {
            this.Columns.AddDefaultColumns(this, false, "Nr", 100);
            // The FormName column is defined here, but the permission form never sets a parameter
            // on it.
            this.Columns.AddTextBox(this, "FormName", "Formular", 100, 200, false, "", "", false, false, null, true,true,null);
            this.Columns.AddTextBox(this, "MenuName", "MenuName", 100, 200, false, "", "", false, false, null, true,true,null);
            this.Columns.AddTextBox(this, "NodeName", "Item Name", 100, 200, false, "", "", false, false, null, true,true,null);
            this.Columns.AddComboBox(this, "PermissionGroupID", Language.GetString(LStrings.PermissionGroup), 350, true, "", true, false, "((0))", true,true,null);
            this.Columns.AddComboBox(this, "Permission", Language.GetString(LStrings.Permission), 350, true, "", false, false, "((0))", true, true, null);
            
        }
        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            // This is added after the base defaults, so every query also requires Deleted to equal
            // false, joined with AND. The permission form clears this filter and sets it again
            // itself.
            AddParameter("Deleted", false, "", Operator.Conditional.AND, Operator.Rational.equal, -1);
            
        }
        
    }
}
