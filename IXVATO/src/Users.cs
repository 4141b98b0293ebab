/*
 * Defines the user table on top of Table: it opens the SQL connection from settings, allows
 * adding, deleting and reordering rows, and declares the name, password, permission group and
 * e-mail columns. By default it adds a Deleted = false parameter, seeds one account when the table
 * is empty, fills the GroupID combo from PermissionGroups, and can look up a user name by ID.
 */
using System.Data.SqlClient;

namespace IXVATO
{
    public class Users : Table
    {
        public Users()
        {
            Connection = new SqlConnection(IXVATO.Properties.Settings.Default.Connection);
            DisplayName = "Benutzer";
            AllowUserToAddRow = true;
            AllowUserToDeleteRow = true;
            AllowUserToSaveOrder = true;
            AllowUserSettings = true;
        }

        public override void AddColumnsToTable()
        {
            Columns.AddDefaultColumns(this, true, "Nr", 100);
            Columns.AddTextBox(this, "Name", Language.GetString(LStrings.UserName), 100, 200, true);
            Columns.AddTextBox(this, "Password", Language.GetString(LStrings.Password), 100, 200, true);
            Columns.AddComboBox(this, "GroupID", Language.GetString(LStrings.Permission), 350, true, "", false, false, "((0))");
            Columns.AddTextBox(this, "Email", "E-mail", 100, 250, true);
        }

        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            AddParameter(Columns["Deleted"], false);
        }

        /// <summary>
        /// Clears all parameters and sets ID to 1; only when Count is then zero is a seed row with
        /// GroupID 1 created through NewRow.
        /// </summary>
        public override void SetDefaultRows()
        {
            Parameters.Clear();
            SetParameter("ID", 1);
            if (Count == 0)
            {
                SetParameter("Name", "Backup_Passw:123");
                SetParameter("Password", "123");
                SetParameter("GroupID", 1);
                NewRow();
            }
        }

        public override void BindColumnsToControls()
        {
            PermissionGroups permissionGroups = new PermissionGroups();
            // The combo is built from PermissionGroups using its Name and ID columns.
            Columns["GroupID"].BindToControl(permissionGroups.ComboBox("Name", "ID", false));
        }

        /// <summary>
        /// Clearing first keeps earlier parameters, such as Deleted, from affecting this lookup;
        /// the result is the Name column's value for the given ID.
        /// </summary>
        public string UserName(int ID)
        {
            Parameters.Clear();
            SetParameter("ID", ID);
            return Columns["Name"].Value;
        }
    }
}
