/*
 * Works like Table1 but with a single "PlayerName" text column after the default columns. It also
 * adds a "Deleted" parameter of false after the base defaults.
 */
using System.Windows.Forms;
using IXVATODemoProject.Properties;
using IXVATO;

namespace IXVATODemoProject
{
    public class Table2 : Table
    {
        public Table2()
        {
            // The connection string is read from the saved setting when the object is constructed.
            base.Connection = new System.Data.SqlClient.SqlConnection(Settings.Default.Connection);

            AllowUserToAddRow = true;
            AllowUserToDeleteRow = true;
            AllowuserToCopyRow = true;
            AllowUserToFilter = true;
        }

        public override void AddColumnsToTable()
        {
            Columns.AddDefaultColumns(this);

            Columns.AddTextBox(this, "PlayerName", "Player Name", 50, 100);
        }
        public override void SetDefaultParameters()
        {
            base.SetDefaultParameters();
            SetParameter("Deleted", false);
        }
    }
}
