/*
 * Persists each user's DataGridView column layout (visibility, width, display order, header text,
 * read-only flag) in a settings table keyed by form name, table name and user, and applies it to a
 * Table and its grid. One shared TableSettings instance carries the query and insert parameters,
 * so each step resets them before setting its own. Saving runs in a fixed order: columns lacking a
 * settings row get one, all rows are loaded back to fill each Column's SettingsID, the grid's
 * current widths and order are copied into the Table, then written to the server by SettingsID.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace IXVATO
{
    public static class ColumnSettings
    {
        /// <summary>
        /// Shared by every method except the local instance in SaveSettings; its Parameters act as
        /// both the row filter for reads and the values for inserts, which is why each user of it
        /// clears them first.
        /// </summary>
        private static TableSettings TblSettings = new TableSettings();
        #region Einstellungen auf USerControls anwenden
        /// <summary>
        /// Applies the Table's stored display index and visibility to each grid column, matching by
        /// column name.
        /// </summary>
        public static void SetDataGridViewColumnOrder(Table tbl)
        {
            foreach (DataGridViewColumn dgvCol in tbl.DataGridView.Columns)
            {
                Column column = tbl.Columns[dgvCol.Name];
                // A grid column with no matching Table column is skipped; the columns after it
                // still take their stored order and visibility.
                if (column == null) continue;
                dgvCol.DisplayIndex = column.DgvIndex;
                dgvCol.Visible = column.Visible;
            }
        }
        #endregion

        #region Einstellungs-Tabelle überprüfen
        /// <summary>
        /// Walks the Table's columns by position and stops at the first null entry, so with columns
        /// A, null, C only A is checked and C never gets a row.
        /// </summary>
        public static void CheckExistanceInSettingsTable(Table tbl)
        {
            DataTable dtSettingsTable = TblSettings.DataTable;
            var SettingsTable = dtSettingsTable.AsEnumerable();

            for (int i = 0; i < tbl.Columns.Count(); i++)
            {
                if (tbl.Columns[i] != null)
                    CheckExistanceOfColumnInSettingsTable(tbl, dtSettingsTable, SettingsTable, i);
                else
                    break;
            } 
        }

        /// <summary>
        /// A settings row counts as present when its ColumnName equals this column's name, whatever
        /// its other fields hold; a count of one or more leaves the table unchanged.
        /// </summary>
        private static void CheckExistanceOfColumnInSettingsTable(Table tbl, DataTable dtSettingsTable, EnumerableRowCollection<DataRow> SettingsTable, int index)
        {
            string columnName = tbl.Columns[index].Name;
            var rows = from row in SettingsTable
                where row.Field<string>(dtSettingsTable.Columns["ColumnName"]) == columnName
                select row;

            int anzahl = rows.Count();
            
            if (anzahl == 0)
                AddColumnToTableSettings(tbl, index, columnName);
        }

        /// <summary>
        /// Writes a new settings row seeded from the column's current state, with the grid's parent
        /// control name as form name or an empty string when there is no grid.
        /// </summary>
        private static void AddColumnToTableSettings(Table tbl, int index, String columnName)
        {
            bool visible = tbl.Columns[index].Visible;
            int width = tbl.Columns[index].Width;
            int origindex = tbl.Columns[index].DgvIndex;
            string headertext = tbl.Columns[index].HeaderText;
            bool readonly_ = tbl.Columns[index].ReadOnly;
            string formname = string.Empty;
            if(tbl.DataGridView != null)
                formname = tbl.DataGridView.Parent.Name;

            TblSettings.Parameters.Clear();
            TblSettings.AddParameter("ColumnName", columnName);
            TblSettings.AddParameter("Visible", visible);
            TblSettings.AddParameter("ColumnWith", width);
            TblSettings.AddParameter("ColumnIndex", origindex);
            TblSettings.AddParameter("HeaderText", headertext);
            TblSettings.AddParameter("ReadOnly", readonly_);
            TblSettings.AddParameter("UserID", User.ID);
            TblSettings.AddParameter("FormName", formname);
            TblSettings.AddParameter("TableName", tbl.TableName);
            // The parameter names here are the same field names that LoadSettingsFromSettingsTable
            // reads back, including the spelling ColumnWith.
            TblSettings.NewRow();
            TblSettings.RemoveParameter("ReadOnly");
            TblSettings.RemoveParameter("HeaderText");
            TblSettings.RemoveParameter("ColumnIndex");
            TblSettings.RemoveParameter("ColumnWith");
            TblSettings.RemoveParameter("Visible");
            TblSettings.RemoveParameter("ColumnName");
            TblSettings.RemoveParameter("UserID");
            TblSettings.RemoveParameter("FormName");
            TblSettings.RemoveParameter("TableName");
            TblSettings.Parameters.Clear();
        }
        #endregion

        #region Einstellungen laden
        /// <summary>
        /// Reads the non-deleted settings rows for this form, table and user, sorted by
        /// ColumnIndex, and copies them onto the Table's columns of the same name; rows naming an
        /// unknown column are ignored.
        /// </summary>
        public static void LoadSettingsFromSettingsTable(Table tbl)
        {
            string formname = string.Empty;

            if (tbl.DataGridView != null)
                formname = tbl.DataGridView.Parent.Name;
            TblSettings.Parameters.Clear();
            TblSettings.AddParameter("Deleted", false);
            TblSettings.AddParameter("FormName", formname);
            TblSettings.AddParameter("TableName", tbl.TableName);
            TblSettings.AddParameter("UserID", User.ID);
            TblSettings.Orderer = "ColumnIndex ASC";

            var dr = TblSettings.DataReader;
            while (dr.Read())
            {
                Column clmn= tbl.Columns[dr["ColumnName"].ToString()];
                if (clmn != null)
                {
                    // The direct casts need non-null values in the database; a DBNull field throws
                    // InvalidCastException.
                    clmn.Visible = (bool)dr["Visible"];
                    
                    clmn.Width = (int)dr["ColumnWith"];
                    clmn.DgvIndex = (int)dr["ColumnIndex"];
                    clmn.ReadOnly = (bool)dr["ReadOnly"];
                    clmn.HeaderText = dr["HeaderText"].ToString();
                    // The row's ID is kept so ServerSave can update this exact row later.
                    clmn.SettingsID = (int)dr["ID"];
                }
            }
            dr.Close();
        }
        #endregion

        #region Speichern
        /// <summary>
        /// Makes sure every column has a settings row, refreshes SettingsIDs from the database,
        /// copies the grid's current width and order into the Table, then writes them to the
        /// server.
        /// </summary>
        public static void SaveSettings(Table tbl)
        {
            // Every column gets its settings row first, so that the load fills each SettingsID
            // that ServerSave writes to.
            CheckExistanceInSettingsTable(tbl);
            LoadSettingsFromSettingsTable(tbl);
            TableSettings TblSettings = new TableSettings();
            string formname = string.Empty;
            if (tbl.DataGridView != null)
                formname = tbl.DataGridView.Parent.Name;
            TblSettings.AddParameter("FormName", formname);
            TblSettings.AddParameter("TableName", tbl.TableName);
            TblSettings.AddParameter("UserID", User.ID);

            // The grid's live width and order go into the Table first, overwriting what the load
            // just read from the database.
            LocalSave(tbl);
            ServerSave(tbl);
            MessageBox.Show("Einstellungen wurden gespeichert.", "Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Matches Table columns to grid columns by position, not by name as
        /// SetDataGridViewColumnOrder does, so both collections must be in the same order.
        /// </summary>
        private static void LocalSave(Table tbl)
        {
            foreach (DataGridViewColumn column in tbl.DataGridView.Columns)
            {
                    tbl.Columns[column.Index].Width = column.Width;
                    tbl.Columns[column.Index].DgvIndex = column.DisplayIndex;
            }
        }

        /// <summary>
        /// Issues two updates per grid column, one for width and one for display index, each keyed
        /// on the row's ID.
        /// </summary>
        private static void ServerSave(Table tbl)
        {
            Column widthColumn = TblSettings.Columns["ColumnWith"];
            Column indexColumn = TblSettings.Columns["ColumnIndex"];

            for (int i = 0; i < tbl.DataGridView.Columns.Count; i++)
            {
                 if (tbl.DataGridView.Columns[i] != null)
                {
                    DataGridViewColumn clmn = tbl.DataGridView.Columns[i];
                    // Example: grid column at position 2 with width 120 and DisplayIndex 0 writes
                    // 120 and 0 into the row whose ID is tbl.Columns[2].SettingsID.
                    widthColumn.Save(TblSettings, tbl.Columns[i].SettingsID, clmn.Width, "ID", SqlDbType.Int);
                    indexColumn.Save(TblSettings, tbl.Columns[i].SettingsID, clmn.DisplayIndex, "ID", SqlDbType.Int);
                }
                else
                     break;
            }

        }
        #endregion

        /// <summary>
        /// Unlike the other methods, uses the form name "NotSet" when there is no grid, and blocks
        /// until the modal settings dialog closes.
        /// </summary>
        public static void OpenTableSettings(Table tbl)
        {
            string formname = "NotSet";
            if (tbl.DataGridView != null)
                formname = tbl.DataGridView.Parent.Name;
            TableSettingsForm frm = new TableSettingsForm(formname, tbl);
            frm.ShowDialog();
        }
    }
}
