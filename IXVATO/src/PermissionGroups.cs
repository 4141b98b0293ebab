/*
 * Defines the table of permission groups on the configured SQL connection, where users may add and
 * delete rows. Its columns are a name, an Admin flag, a description and a DefaultPermission chosen
 * from the four levels in Permission.ComboBox. Default parameters filter out deleted rows. When no
 * row matches ID 1 with Admin set, an Administrator group is created. IsAdmin reads the Admin flag
 * of one group.
 */
using System.Text;
using System.Data.SqlClient;

namespace IXVATO
{
    public class PermissionGroups : Table
    {
        public PermissionGroups()
            : base()
        {
            Connection = new SqlConnection(Properties.Settings.Default.Connection);
            AllowUserToAddRow = true;
            AllowUserToDeleteRow = true;
        }
        public override void AddColumnsToTable()
        {
            Columns.AddDefaultColumns(this, true, "Nr", 100);
            Columns.AddTextBox(this, "Name", Language.GetString(LStrings.Name), 100, 200, true);
            Columns.AddCheckBox(this, "Admin", Language.GetString(LStrings.Admin), 120, true, "", "((0))", false, false, true, true);
            Columns.AddTextBox(this, "Description", Language.GetString(LStrings.Description), 200, 500, true);
            Columns.AddComboBox(this, "DefaultPermission", Language.GetString(LStrings.DefaultPermission), 350);
        }

        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            AddParameter(Columns["Deleted"], false);
        }

        /// <summary>
        /// Parameters are cleared and set to ID 1 with Admin true before Count is checked. NewRow
        /// is only called when that check finds nothing, with Name also set to "Administrator".
        /// </summary>
        public override void SetDefaultRows()
        {
            Parameters.Clear();
            SetParameter("ID", 1);
            SetParameter("Admin", true);
            if (Count == 0)
            {
                SetParameter("Name", "Administrator");
                NewRow();
            }
        }
        public override void BindColumnsToControls()
        {
            Columns["DefaultPermission"].BindToControl(Permission.ComboBox);
        }

        /// <summary>
        /// Reads the Admin value stored for groupID. Returns false when the value is missing or
        /// does not parse as a boolean.
        /// </summary>
        public bool IsAdmin(int groupID)
        {
            bool admin = false;
            bool.TryParse(Columns["Admin"].ValueForID(groupID), out admin);
            return admin;
        }
    }
}
