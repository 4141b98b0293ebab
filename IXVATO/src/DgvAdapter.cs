/*
 * Connects a DataGridView to a Table held in ParentTable. It configures the grid and wires its
 * events, copies the entered row into the form controls bound to each column, and writes every
 * committed cell change back through ParentTable.Save. It also runs the context-menu commands:
 * filter, sort, new, copy, soft delete, refresh and row navigation. The methods share position
 * state kept on ParentTable (CurrentRowIndex, CurrentColumnIndex, CurrentID) and its query
 * Parameters. ParentTable must be assigned before BindTableToDataGridView, which calls
 * SetDataGridView before anything raises the adapter's events. Subclasses customise behaviour by
 * overriding the empty virtual hooks at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IXVATO
{
    #region Einstellungen
    /// <summary>
    /// Dgv Einstellungen
    /// 
    /// </summary>
    #endregion
    public class DgvAdapter
    {

        #region Events

        public delegate void CurrentIDChanged(object sender);
        /// <summary>
        /// Raised by RowEnter after ParentTable.CurrentID has been updated from the entered row, so
        /// subscribers read the new ID.
        /// </summary>
        public event CurrentIDChanged OnCurrentIDChanged;

        public delegate void NewRowAdded(object sender);
        /// <summary>
        /// Raised by NewClick after ParentTable.NewRow and the grid reload, and before the RowAdded
        /// hook.
        /// </summary>
        public event NewRowAdded OnNewRowAdded;

        public delegate void BindingColumnsToControls(object sender);
        /// <summary>
        /// Raised by BindTableToDataGridView after SetDataGridView has run and before the
        /// BindColumnsToControls hook.
        /// </summary>
        public event BindingColumnsToControls OnBindingColumnsToControls;

        /// <summary>
        /// SetDataGridView attaches this to OnCurrentIDChanged, so afterwards the event always has
        /// at least one subscriber. The direct, unguarded invocations in RowEnter and RaiseEvent
        /// depend on that.
        /// </summary>
        private void DgvAdapter_OnCurrentIDChanged(object sender)
        {
            if (OnCurrentIDChanged != null)
            {
            }
        }

        /// <summary>
        /// Attached by SetDataGridView so that invoking OnNewRowAdded in NewClick finds a
        /// subscriber.
        /// </summary>
        private void DgvAdapter_OnNewRowAdded(object sender)
        {

        }

        /// <summary>
        /// Attached by SetDataGridView so that invoking OnBindingColumnsToControls in
        /// BindTableToDataGridView finds a subscriber.
        /// </summary>
        private void DgvAdapter_OnBindingColumnsToControls(object sender)
        {

        }

        private void Table_OnBindingColumnsToControls()
        {

        }

        /// <summary>
        /// Invokes the event directly, so SetDataGridView must already have attached the internal
        /// subscriber.
        /// </summary>
        private void RaisEventOnBindingColumnsToControls()
        {
            OnBindingColumnsToControls(this);
        }

        /// <summary>
        /// Raises OnCurrentIDChanged with no null check; it needs the subscriber added in
        /// SetDataGridView.
        /// </summary>
        private void RaiseEvent()
        {
            OnCurrentIDChanged(this);
        }

        /// <summary>
        /// Raises OnNewRowAdded directly, with the same precondition as the other raisers.
        /// </summary>
        private void RaiseEventOnRowAdded()
        {
            OnNewRowAdded(this);
        }
        #endregion

        #region getter and setter

        /// <summary>
        /// Menu strip of the adapter, which MouseClick shows on a right click when it is set. It is
        /// separate from the grid's own ContextMenuStrip, which SetDataGridView assigns.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip _ContextMenuStrip;
        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
            set { _ContextMenuStrip = value; }
        }

        /// <summary>
        /// The table this adapter serves. Almost every member dereferences it, so it must be set
        /// before any other call.
        /// </summary>
        private Table _ParentTable;
        public Table ParentTable {
            get { return _ParentTable; } 
            set { _ParentTable = value; } 
        }
        #endregion

        #region Einstellungen für den Table Adapter

        /// <summary>
        /// Einstellungen des DGV setzen, Ereignisse verdrahten und das Kontextmenü zuweisen
        /// </summary>
        public void SetDataGridView()
        {
            // All grid settings and event wiring are skipped when no grid is bound.
            if (ParentTable.DataGridView != null)
            {

                // Users cannot add or delete rows in the grid directly; records are created and
                // removed only through NewClick and Delete. AutoGenerateColumns is off because the
                // columns come from ParentTable.Columns.AddColumnsToDataGridView.
                ParentTable.DataGridView.AllowUserToAddRows = false;
                ParentTable.DataGridView.AllowUserToDeleteRows = false;
                ParentTable.DataGridView.AutoGenerateColumns = false;
                ParentTable.DataGridView.AllowUserToResizeRows = false;
                ParentTable.DataGridView.AllowUserToOrderColumns = true;
                // Row header visibility is taken from the table setting rather than fixed here.
                ParentTable.DataGridView.RowHeadersVisible = ParentTable.RowHeadersVisible;

                // EditOnEnter puts a cell into edit mode as soon as it becomes current. A combo
                // cell therefore shows its editing control right away, and EditinCotrolShowing
                // gets a chance to configure it.
                ParentTable.DataGridView.EditMode = DataGridViewEditMode.EditOnEnter;

                // Each handler is removed before it is added. Removing a handler that is not
                // attached does nothing in .NET, so repeated calls to SetDataGridView leave
                // exactly one subscription per handler instead of stacking duplicates.
                ParentTable.DataGridView.DataError -= new DataGridViewDataErrorEventHandler(DataError);
                ParentTable.DataGridView.DataError += new DataGridViewDataErrorEventHandler(DataError);
                // EditingControlShowing gets two handlers: this one copies settings from the bound
                // form control, and the one wired further down calls the
                // VirtualEditingControlShowing hook.
                ParentTable.DataGridView.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(EditinCotrolShowing);
                ParentTable.DataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(EditinCotrolShowing);
                ParentTable.DataGridView.RowEnter -= new DataGridViewCellEventHandler(RowEnter);
                ParentTable.DataGridView.RowEnter += new DataGridViewCellEventHandler(RowEnter);
                ParentTable.DataGridView.SelectionChanged -= new EventHandler(SelectionChanged);
                ParentTable.DataGridView.SelectionChanged += new EventHandler(SelectionChanged);
                ParentTable.DataGridView.CellEnter -= new DataGridViewCellEventHandler(CellEnter);
                ParentTable.DataGridView.CellEnter += new DataGridViewCellEventHandler(CellEnter);
                ParentTable.DataGridView.CellValueChanged -= new DataGridViewCellEventHandler(CellValueChanged);
                ParentTable.DataGridView.CellValueChanged += new DataGridViewCellEventHandler(CellValueChanged);
                ParentTable.DataGridView.MouseClick -= new MouseEventHandler(MouseClick);
                ParentTable.DataGridView.MouseClick += new MouseEventHandler(MouseClick);
                ParentTable.DataGridView.ColumnHeaderMouseClick -= new DataGridViewCellMouseEventHandler(ColumnHeaderMouseClick);
                ParentTable.DataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(ColumnHeaderMouseClick);
                // CellFormatting also gets two handlers: the overridable CellFormatting hook here
                // and the color sync in DataGridView_CellFormatting below.
                ParentTable.DataGridView.CellFormatting -= new DataGridViewCellFormattingEventHandler(CellFormatting);
                ParentTable.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(CellFormatting);
                ParentTable.DataGridView.CellValidated -= new DataGridViewCellEventHandler(CellValidated);
                ParentTable.DataGridView.CellValidated += new DataGridViewCellEventHandler(CellValidated);
                ParentTable.DataGridView.CellValidating -= new DataGridViewCellValidatingEventHandler(CellValidating);
                ParentTable.DataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(CellValidating);
                ParentTable.DataGridView.CurrentCellDirtyStateChanged -= new EventHandler(CurrentCellDirtyStateChanged);
                ParentTable.DataGridView.CurrentCellDirtyStateChanged += new EventHandler(CurrentCellDirtyStateChanged);
                ParentTable.DataGridView.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(VirtualEditingControlShowing);
                ParentTable.DataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(VirtualEditingControlShowing);
                ParentTable.DataGridView.CellClick -= new DataGridViewCellEventHandler(DataGridView_CellClick);
                ParentTable.DataGridView.CellClick += new DataGridViewCellEventHandler(DataGridView_CellClick);
                ParentTable.DataGridView.CellContentClick -= new DataGridViewCellEventHandler(CellContentClick);
                ParentTable.DataGridView.CellContentClick += new DataGridViewCellEventHandler(CellContentClick);
                ParentTable.DataGridView.CellFormatting -= new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
                ParentTable.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);

                // Internal no-op subscribers, so the adapter's own events are never null when
                // invoked directly.
                OnCurrentIDChanged -= new CurrentIDChanged(DgvAdapter_OnCurrentIDChanged);
                OnCurrentIDChanged += new CurrentIDChanged(DgvAdapter_OnCurrentIDChanged);
                OnNewRowAdded -= new NewRowAdded(DgvAdapter_OnNewRowAdded);
                OnNewRowAdded += new NewRowAdded(DgvAdapter_OnNewRowAdded);
                OnBindingColumnsToControls -= new BindingColumnsToControls(DgvAdapter_OnBindingColumnsToControls);
                OnBindingColumnsToControls += new BindingColumnsToControls(DgvAdapter_OnBindingColumnsToControls);
            }

            // This runs whether or not the check above passed, so ParentTable.DataGridView must
            // already be set. Each call replaces the grid's menu with a new ContextMenu built from
            // the table.
            ContextMenu contextMenu = new ContextMenu(ParentTable);
            ParentTable.DataGridView.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Runs for every cell the grid formats, not just the cell in e. Each time it copies the
        /// back color of the current row's cells to the bound form controls of columns flagged
        /// SyncColorToControl. A colored row then also tints the matching input fields.
        /// </summary>
        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (ParentTable.DataGridView.CurrentRow != null)
            {
                foreach (Column column in ParentTable.Columns)
                {
                    // Table columns that the grid does not contain are skipped, because indexing
                    // CurrentRow.Cells by a missing name would throw.
                    if (ParentTable.DataGridView.Columns.Contains(column.Name))
                    {
                        if (column.SyncColorToControl)
                        {
                            if (column.Control is TextBox)
                            {
                                TextBox txt = column.Control as TextBox;
                                txt.BackColor = ParentTable.DataGridView.CurrentRow.Cells[column.Name].Style.BackColor;
                            }
                            else if (column.Control is ComboBox)
                            {
                                ComboBox cmb = column.Control as ComboBox;
                                cmb.BackColor = ParentTable.DataGridView.CurrentRow.Cells[column.Name].Style.BackColor;
                            }
                            else if (column.Control is MaskedTextBox)
                            {
                                MaskedTextBox mtxt = column.Control as MaskedTextBox;
                                mtxt.BackColor = ParentTable.DataGridView.CurrentRow.Cells[column.Name].Style.BackColor;
                            }
                            else if (column.Control is CheckBox)
                            {
                                CheckBox cb = column.Control as CheckBox;
                                cb.BackColor = ParentTable.DataGridView.CurrentRow.Cells[column.Name].Style.BackColor;
                            }
                            else if (column.Control is DateTimePicker)
                            {
                                DateTimePicker dtp = column.Control as DateTimePicker;
                                dtp.BackColor = ParentTable.DataGridView.CurrentRow.Cells[column.Name].Style.BackColor;
                            }
                            else if (column.Control is Button)
                            {
                                Button btn = column.Control as Button;
                                // A Button control takes the color only when the grid cell really
                                // is a button cell; otherwise it keeps its own color.
                                if (ParentTable.DataGridView.CurrentRow.Cells[column.Name] is DataGridViewButtonCell)
                                {
                                    DataGridViewButtonCell dgv = ParentTable.DataGridView.CurrentRow.Cells[column.Name] as DataGridViewButtonCell;
                                    btn.BackColor = dgv.Style.BackColor;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A combo box cell normally reports its new value only when the user leaves the cell.
        /// Committing and ending the edit as soon as the cell turns dirty makes CellValueChanged,
        /// and so Save, run the moment an item is picked.
        /// </summary>
        private void CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (sender is DataGridView)
            {
                DataGridView dgv = (DataGridView)sender;

                if (dgv.CurrentCell is DataGridViewComboBoxCell)
                {
                    ParentTable.DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    ParentTable.DataGridView.EndEdit();
                }
            }
        }

        /// <summary>
        /// Every committed value change is saved first, so the VirtualCellValueChanged hook already
        /// sees the persisted state. CellValueChanged also fires when code sets a cell value, so
        /// such changes are saved too.
        /// </summary>
        private void CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            Save(sender, e);
            VirtualCellValueChanged(sender, e);
        }

        /// <summary>
        /// When the bound control of the clicked column is a Form Button, clicking the cell content
        /// calls PerformClick on it. The grid cell and the form button then run the same Click
        /// handlers. The overridable DataGridView_CellContentClick hook runs afterwards in every
        /// case.
        /// </summary>
        private void CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn dgvColumn = ParentTable.DataGridView.Columns[e.ColumnIndex];
            if (dgvColumn != null)
            {
                string columnName = dgvColumn.Name;
                if (sender is DataGridView)
                {
                    // The table column is looked up by the grid column's name, so grid columns and
                    // table columns must share names.
                    Control control = ParentTable.Columns[columnName].Control;
                    if (control is Button)
                    {
                        ((Button)control).PerformClick();
                    }
                }
            }
            DataGridView_CellContentClick(sender, e);
        }

        public virtual void AddColumnsToTable()
        {
        }

        /// <summary>
        /// Because a handler is attached, the grid does not show its default data-error dialog.
        /// This handler leaves e unchanged and returns, so formatting and parsing errors are passed
        /// over silently.
        /// </summary>
        private void DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            return;
        }

        /// <summary>
        /// On a right click, the hit test finds the cell under the mouse.
        /// </summary>
        private void MouseClick(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hit = ParentTable.DataGridView.HitTest(e.X, e.Y);

                // Indices of -1 mean a header or empty area. Only a real cell moves the position:
                // its row and column are stored on ParentTable, it becomes the single selected row
                // and the current cell. FilterClick and the sort commands then act on the clicked
                // cell.
                if (hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                {
                    ParentTable.CurrentRowIndex = hit.RowIndex;
                    ParentTable.CurrentColumnIndex = hit.ColumnIndex;
                    foreach (DataGridViewRow row in ParentTable.DataGridView.SelectedRows) row.Selected = false;
                    ParentTable.DataGridView.Rows[ParentTable.CurrentRowIndex].Selected = true;
                    ParentTable.DataGridView.CurrentCell = ParentTable.DataGridView.Rows[ParentTable.CurrentRowIndex].Cells[ParentTable.CurrentColumnIndex];
                }

                // The adapter's menu is shown at the click point even when the click missed every
                // cell.
                if (ContextMenuStrip != null) ContextMenuStrip.Show(ParentTable.DataGridView, new System.Drawing.Point(e.X, e.Y));
            }
        }

        // Wird ein Filter aufgerufen?
        private void ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A left click on a column header opens the filter dialog, but only if the table
            // allows filtering and the column's AllowFilter is set. This path passes the adapter
            // and true to Filter, whereas FilterClick passes the table and false.
            if (e.Button == MouseButtons.Left && ParentTable.AllowUserToFilter)
            {
                DataGridViewColumn dgvCol = ((DataGridView)sender).Columns[e.ColumnIndex];
                Column filteredColumn = ParentTable.Columns[dgvCol.Name];

                if (!filteredColumn.AllowFilter) return;
                Filter filter = new Filter(this, filteredColumn, true);

                filter.ShowDialog();
            }
        }

        #region Context Event

        /// <summary>
        /// Filter anwenden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void FilterClick(object sender, EventArgs e)
        {
            // The column comes from CurrentColumnIndex, which CellEnter or a right click in
            // MouseClick has set. It is mapped through the grid column's name to the table column.
            Column filteredColumn = ParentTable.Columns[ParentTable.DataGridView.Columns[ParentTable.CurrentColumnIndex].Name];
            Filter filter = new Filter(ParentTable, filteredColumn, false);

            filter.ShowDialog();
        }

        /// <summary>
        /// Filter Aufheben und alle Einträge wieder darstellen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RemoveFilterClick(object sender, EventArgs e)
        {
            // Resets the query parameters and the sort order to the table defaults, then reloads
            // the grid and jumps to the last row.
            ParentTable.SetDefaultParameters();
            ParentTable.Orderer = ParentTable.DefaultOrderer;
            ParentTable.RefreshDataGridView(true);
        }

        /// <summary>
        /// Ausgewählte Spalte Aufsteigend sortieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OrderByColumnASC(object sender, EventArgs e)
        {
            // The table column is taken by the grid's column index. This relies on
            // ParentTable.Columns being in the same order as the grid's columns, whereas
            // FilterClick maps by name.
            string columnName = ParentTable.Columns[ParentTable.CurrentColumnIndex].Name;
            // The bare column name is stored as the sort order, for example "Name"; the descending
            // variant stores "Name DESC".
            ParentTable.Orderer = columnName;

            ParentTable.RefreshDataGridView(true);
        }

        /// <summary>
        /// Ausgewählte Spalte Absteigend sortieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OrderByColumnDESC(object sender, EventArgs e)
        {
            string columnName = ParentTable.Columns[ParentTable.CurrentColumnIndex].Name;
            ParentTable.Orderer = columnName + " DESC";

            ParentTable.RefreshDataGridView(true);
        }

        /// <summary>
        /// Stores the name exactly as given, so a caller can add a direction suffix itself, for
        /// example "Date DESC".
        /// </summary>
        public void OrderByColumn(string columnName)
        {
            ParentTable.Orderer = columnName;

            ParentTable.RefreshDataGridView(true);

        }

        /// <summary>
        /// Neuen Datensatz anlegen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NewClick(object sender, EventArgs e)
        {
            // Ending the edit and clearing CurrentCell commits any pending cell value through
            // CellValueChanged and Save before the table changes. Then the AddingRow hook runs,
            // the default sort is restored, the table creates the row, and the grid reloads at its
            // last row. OnNewRowAdded and RowAdded are raised last.
            ParentTable.DataGridView.EndEdit();
            ParentTable.DataGridView.CurrentCell = null;
            AddingRow();
            ParentTable.Orderer = ParentTable.DefaultOrderer;
            ParentTable.NewRow();
            RefreshDataGridView(true);
            OnNewRowAdded(this);
            RowAdded();

        }

        /// <summary>
        /// Datensatz kopieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CopyClick(object sender, EventArgs e)
        {
            // Copying runs only when the table allows it. The commit and reset steps match
            // NewClick, with the RowIsGoingToBeCopied hook before the copy and RowCopyed after the
            // reload. The value CopyCurrentID returns is not used here.
            if (ParentTable.AllowuserToCopyRow)
            {
                ParentTable.DataGridView.EndEdit();
                ParentTable.DataGridView.CurrentCell = null;
                ParentTable.Orderer = ParentTable.DefaultOrderer;
                RowIsGoingToBeCopied();
                CopyCurrentID();
                RefreshDataGridView(true);
                RowCopyed();
            }
        }
        #endregion

         /// <summary>
         /// Copies the record whose ID is ParentTable.CurrentID through SQLTableOperations.CopyRow
         /// and returns that call's result. RowEnter sets CurrentID to 0 when the row has no
         /// parsable ID, and in that case the user gets an information box and 0 comes back.
         /// </summary>
         public int CopyCurrentID()
        {
            int currentRowID = ParentTable.CurrentID;


            if (currentRowID != 0)
            {
                return SQLTableOperations.CopyRow(ParentTable, ParentTable.CurrentID);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Es wurde keine Zeile für das kopieren ausgewählt!", "Kopie", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return 0;
            }


        }

        /// <summary>
        /// Wert eines Datensatzes anhand der ID aus der Datenbank holen
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public object GetColumnValueByID(int identifier, string columnName)
        {
            // Replaces the table's parameters with a single ID filter, reads the column through
            // ParentTable.DataReader, and then puts the old parameters back. If several rows
            // match, the last one read wins. If none match, the result stays null. A database NULL
            // comes back as the reader's DBNull value, not as null.
            object columnValue = null;
            SaveCurrenntParameters();
            ParentTable.Parameters.Clear();
            ParentTable.SetParameter(@"ID", identifier, -1);
            System.Data.SqlClient.SqlDataReader dataReader = ParentTable.DataReader;
            // GetOrdinal is resolved before reading, so a column name the reader does not return
            // fails here, before any row is read.
            int columnIndex = dataReader.GetOrdinal(columnName);

            while (dataReader.Read())
            {
                columnValue = dataReader.GetValue(columnIndex);
            }
            
            dataReader.Close();
            RestoreCurrentParameters();
            return columnValue;
        }

        /// <summary>
        /// Takes a snapshot of the current Parameters into CurrentParameters. There is only one
        /// snapshot slot, so a second save before RestoreCurrentParameters overwrites the first.
        /// </summary>
        public void SaveCurrenntParameters()
        {
            ParentTable.CurrentParameters.Clear();

            foreach (KeyValuePair<int, Parameter> keyValuePair in ParentTable.Parameters) { ParentTable.CurrentParameters.Add(keyValuePair.Key, keyValuePair.Value); }
        }

        /// <summary>
        /// Replaces Parameters completely with the entries from the last SaveCurrenntParameters. If
        /// no snapshot was ever taken, Parameters ends up empty.
        /// </summary>
        public void RestoreCurrentParameters()
        {
            ParentTable.Parameters.Clear();

            foreach (KeyValuePair<int, Parameter> keyValuePair in ParentTable.CurrentParameters) { ParentTable.Parameters.Add(keyValuePair.Key, keyValuePair.Value); }
        }

        /// <summary>
        /// The DeletingRow hook runs before the confirmation box, so it also runs when the user
        /// answers No.
        /// </summary>
        public void DeleteClick(object sender, EventArgs e)
        {
            DeletingRow();
            Delete(ParentTable.CurrentID);
        }

        /// <summary>
        /// Deletion is a soft delete: after the user confirms, the table column "Deleted" is saved
        /// as true for the record, located by its "ID" column as an Int parameter. The grid is then
        /// reloaded. Nothing changes if the user declines.
        /// </summary>
        public void Delete(int identifierValue)
        {
            DialogResult dlgResult = System.Windows.Forms.MessageBox.Show(@"Sicher das Sie diesen Eintrag löschen wollen?",
                                         @"Löschbestätigung",
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Yes)
            {
                Column column = ParentTable.Columns[@"Deleted"];
                //Setzt den "True" Wert in der Datenbank, was einem Löschvvorgang Gleichkommt
                column.Save(ParentTable, identifierValue, true, @"ID", System.Data.SqlDbType.Int);
                RefreshDataGridView(true);
                ToLastRow(null, null);
            }
        }

        /// <summary>
        /// Zum ersten Datensatz gehen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ToFirstRow(object sender, EventArgs e)
        {
            // An empty grid has no first row, so nothing is moved.
            if (ParentTable.DataGridView.RowCount > 0) MoveToRow(0);
        }

        /// <summary>
        /// Zum letzten Datensatz gehen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ToLastRow(object sender, EventArgs e)
        {
            // For example, with 5 rows MoveToRow(4) is called; with 0 rows nothing happens.
            int count = ParentTable.DataGridView.RowCount;

            if (count > 0) MoveToRow(count - 1);
        }

        /// <summary>
        /// Zu einer bestimmten Zeile gehen
        /// </summary>
        /// <param name="rowIndex"></param>
        private void MoveToRow(int rowIndex)
        {
            // Scrolls the target row to the top and selects it. When a current cell exists, it
            // moves to the same column in that row, which keeps the user's column. Changing the
            // current cell to another row raises RowEnter, which refreshes CurrentID and the bound
            // controls.
            ParentTable.DataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
            if (rowIndex < ParentTable.DataGridView.Rows.Count) ParentTable.DataGridView.Rows[rowIndex].Selected = true;
            if (ParentTable.DataGridView.CurrentCell != null) ParentTable.DataGridView.CurrentCell = ParentTable.DataGridView.Rows[rowIndex].Cells[ParentTable.DataGridView.CurrentCell.OwningColumn.Index];
        }

        /// <summary>
        /// Zu einem bestimmten Eintrag gehen
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="columnIndex"></param>
        public void MoveToIdentifier(object identifier, int columnIndex = -1)
        {
            // Searches each identifier column for a row whose cell text equals the identifier's
            // text, so 42 matches a cell holding 42 or "42". The first hit sets the current cell
            // and selection and returns. When an identifier column has no match, the method falls
            // back to ToLastRow.
            if (ParentTable.DataGridView == null) return;

            foreach (Column column in ParentTable.Columns)
            {
                if (column.IsIdentifier)
                {
                    foreach (System.Windows.Forms.DataGridViewRow row in ParentTable.DataGridView.Rows)
                    {
                        if (identifier.ToString() == row.Cells[column.Name].Value.ToString())
                        {
                            // A requested column is used only if it exists and is visible;
                            // otherwise the first visible cell of the row is chosen, in column
                            // index order.
                            if (columnIndex != -1)
                            {
                                if (ParentTable.DataGridView.Columns[columnIndex] != null)
                                {
                                    if (ParentTable.DataGridView.Columns[columnIndex].Visible)
                                    {
                                        ParentTable.DataGridView.CurrentCell = row.Cells[columnIndex];
                                        row.Selected = true;
                                        return;
                                    }
                                }
                            }

                            foreach (DataGridViewCell cell in row.Cells)
                            {
                                if (cell.Visible)
                                {
                                    ParentTable.DataGridView.CurrentCell = row.Cells[cell.OwningColumn.Name];
                                    row.Selected = true;
                                    return;
                                }
                            }
                        }
                    }
                    ToLastRow(null, null);
                }
            }
        }

        /// <summary>
        /// Anzeiger neu laden
        /// </summary>
        /// <returns></returns>
        public void Refresh(object sender, EventArgs e)
        {
            RefreshDataGridView(true);
        }

        /// <summary>
        /// Datengrid neu laden
        /// </summary>
        public void RefreshDataGridView(bool toLastRow = true)
        {
            // The record ID and column are captured before rebinding, so that with toLastRow false
            // MoveToIdentifier can return to the same record and column. A columnIndex of -1 means
            // no current cell, so the first visible cell is used.
            int identifier = ParentTable.CurrentID;

            int columnIndex = ParentTable.DataGridView.CurrentCell != null ? ParentTable.DataGridView.CurrentCell.ColumnIndex : -1;
            ParentTable.DataGridView.DataSource = ParentTable.BindingSource;
            if (toLastRow)
            {
                ToLastRow(null, null);
            }
            else
            {
                MoveToIdentifier(identifier, columnIndex);
            }

            // The DataGridViewRefreshed hook runs after the grid is positioned, so overrides see
            // the final current row.
            DataGridViewRefreshed();
        }

        /// <summary>
        /// Wechsel zur nächsten Datensatz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Uses e.RowIndex, the row being entered, rather than the grid's current row. The ID
            // cell is parsed into CurrentID: "17" gives 17, while text that is not a number, or a
            // grid with no "ID" column, gives 0. CopyCurrentID treats 0 as "no row selected".
            ParentTable.CurrentRowIndex = e.RowIndex;

            int currentnumber = 0;
            object cellnumber;

            if (ParentTable.DataGridView.Columns.Contains("ID"))
            {
                if (ParentTable.DataGridView.Rows[e.RowIndex] != null)
                {
                    cellnumber = ParentTable.DataGridView.Rows[e.RowIndex].Cells["ID"].Value;
                    int.TryParse(cellnumber.ToString(), out currentnumber);
                }
            }
            ParentTable.CurrentID = currentnumber;
            // Raised before the controls are filled, so handlers of OnCurrentIDChanged and
            // VirtualCurrentIDChanged still see the previous row's values in the form controls.
            OnCurrentIDChanged(this);

            VirtualCurrentIDChanged();

            foreach (DataGridViewColumn column in ParentTable.DataGridView.Columns)
            {
                // Grid columns with no matching table column are skipped; every other column's
                // cell value is copied into its bound control.
                if (ParentTable.Columns[column.Name] != null)
                {
                    Control control = ParentTable.Columns[column.Name].Control;
                    Type type = ParentTable.Columns[column.Name].Type;
                    System.Windows.Forms.DataGridViewRow row = ParentTable.DataGridView.Rows[e.RowIndex];
                    System.Windows.Forms.DataGridViewCell cell = row.Cells[ParentTable.Columns[column.Name].Name];

                    CellValueToControlValue(control, cell, type);
                }
            }

            // Runs last, so overrides see the new CurrentID and the filled controls.
            VirtualRowEnter(sender, e);
        }

        /// <summary>
        /// Auswahl innerhalb eines DGV wurde geaendert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectionChanged(object sender, EventArgs e)
        {
            VirtualSelectionChanged(sender, e);
        }

        /// <summary>
        /// Spalte hat sich geändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Keeps CurrentColumnIndex in step with keyboard and mouse navigation, because the
            // filter and sort commands read it.
            ParentTable.CurrentColumnIndex = e.ColumnIndex;
        }

        /// <summary>
        /// Übernimmt die Autovervollständigung des zugehörigen Controls und deaktiviert das Scrollen mit dem Mausrad, wenn eine ComboBox in einer DataGridView geöffnet ist
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EditinCotrolShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing controls between cells, so these settings are written
            // again each time an editor appears. That way an editor takes on the bound control of
            // the column now being edited, not the one used before.
            string columnName = ((DataGridView)sender).CurrentCell.OwningColumn.Name;
            Control c = ParentTable.Columns[columnName].Control;


            if (c is ComboBox && e.Control is DataGridViewComboBoxEditingControl)
            {
                ((ComboBox)e.Control).DropDownStyle = ((ComboBox)c).DropDownStyle;
                ((ComboBox)e.Control).AutoCompleteSource = ((ComboBox)c).AutoCompleteSource;
                ((ComboBox)e.Control).AutoCompleteMode = ((ComboBox)c).AutoCompleteMode;
                ((ComboBox)e.Control).AutoCompleteCustomSource = ((ComboBox)c).AutoCompleteCustomSource;
            }

            if (c is TextBox && e.Control is DataGridViewTextBoxEditingControl)
            {
                ((TextBox)e.Control).AutoCompleteSource = ((TextBox)c).AutoCompleteSource;
                ((TextBox)e.Control).AutoCompleteMode = ((TextBox)c).AutoCompleteMode;
                ((TextBox)e.Control).AutoCompleteCustomSource = ((TextBox)c).AutoCompleteCustomSource;
            }

            // With no bound control, a text editor gets an empty custom suggestion list. This
            // removes any suggestions left on the reused control by the previous column.
            if (c == null && e.Control is DataGridViewTextBoxEditingControl)
            {
                ((TextBox)e.Control).AutoCompleteSource = AutoCompleteSource.CustomSource;
                ((TextBox)e.Control).AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                ((TextBox)e.Control).AutoCompleteCustomSource = new AutoCompleteStringCollection();
            }

            // Removing before adding keeps one wheel handler on the reused combo editor, however
            // often it is shown.
            if (e.Control is ComboBox)
            {
                ComboBox cb = e.Control as ComboBox;
                cb.MouseWheel -= new MouseEventHandler(EditinCotrol_MouseWheel);
                cb.MouseWheel += new MouseEventHandler(EditinCotrol_MouseWheel);
            }
        }

        /// <summary>
        /// WinForms passes HandledMouseEventArgs for wheel events. Setting Handled stops the open
        /// combo from changing its selection, and moving focus to the grid takes the wheel away
        /// from the editor.
        /// </summary>
        private void EditinCotrol_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
            ParentTable.DataGridView.Focus();
        }

        #region Wert eines Controll in die Tabellenzeile schreiben

        /// <summary>
        /// Reads the value of a grid cell or form control: a cell's Value, a TextBox's Text, a
        /// ComboBox's SelectedValue or a CheckBox's Checked. Any other type, including
        /// MaskedTextBox (which does not derive from TextBox), yields null.
        /// </summary>
        public static object GetSenderValue(object sender)
        {
            if (sender is DataGridViewCell)
            {
                DataGridViewCell dgvCell = sender as DataGridViewCell;
                return dgvCell.Value;
            }
            else if (sender is TextBox)
            {
                TextBox txt = sender as TextBox;
                return txt.Text;
            }
            else if (sender is ComboBox)
            {
                ComboBox cmb = sender as ComboBox;
                return cmb.SelectedValue;
            }
            else if (sender is CheckBox)
            {
                CheckBox chk = sender as CheckBox;
                return chk.Checked;
            }
            return null;
        }

        /// <summary>
        /// Counterpart of GetSenderValue. A ComboBox that has items is set through SelectedItem, so
        /// value must equal one of its items; an empty ComboBox is set through SelectedValue. A
        /// CheckBox needs a bool value. Unknown types are left unchanged.
        /// </summary>
        public static void SetSenderValue(object sender, object value)
        {
            if (sender is DataGridViewCell)
            {
                DataGridViewCell dgvCell = sender as DataGridViewCell;
                dgvCell.Value = value;
            }
            else if (sender is TextBox)
            {
                TextBox txt = sender as TextBox;
                txt.Text = value.ToString();
            }
            else if (sender is ComboBox)
            {
                ComboBox cmb = sender as ComboBox;
                if (cmb.Items.Count > 0)
                {
                    cmb.SelectedItem = value;
                }
                else
                {
                    cmb.SelectedValue = value;
                }
            }
            else if (sender is CheckBox)
            {
                CheckBox chk = sender as CheckBox;
                chk.Checked = (bool)value;
            }
        }
        #endregion

        #region Wert der Datengridcell in die entsprechenden Eingabenfeldern des Anzeigers kopieren
        /// <summary>
        /// Von einer Cell zu einem Control auf den Controlwert kopieren
        /// </summary>
        /// <param name="control"></param>
        /// <param name="cell"></param>
        public void CellValueToControlValue(Control control, DataGridViewCell cell, Type type)
        {
            // Copies one grid cell into its bound form control and does nothing if either is null.
            // DateTime columns in a TextBox are shown as a short date, so a stored date with a
            // time shows only the date in the current culture. A DateTimePicker keeps its value
            // when the text does not parse.
            if (control != null && cell != null)
            {
                DateTime dt;

                if (control is TextBox)
                {

                    control.Text = cell.Value.ToString();
                    if (type == typeof(DateTime))
                    {
                        dt = DateTime.MinValue;
                        if (DateTime.TryParse(cell.Value.ToString(), out dt)) control.Text = dt.ToShortDateString();
                    }
                }
                else if (control is MaskedTextBox)
                {
                    ((MaskedTextBox)control).Text = cell.Value.ToString();
                }
                else if (control is ComboBox)
                {
                    // Assumes a ComboBox column uses DataGridViewComboBoxCell; a null cell value
                    // leaves the current selection unchanged.
                    if (((DataGridViewComboBoxCell)cell).Value != null) ((ComboBox)control).SelectedValue = ((DataGridViewComboBoxCell)cell).Value;
                }
                else if (control is CheckBox)
                {
                    bool value = false;
                    // Assumes a CheckBox column uses DataGridViewCheckBoxCell. Parsing is by text,
                    // so "True" gives true, while "1" fails and gives false.
                    bool.TryParse(((DataGridViewCheckBoxCell)cell).Value.ToString(), out value);
                    ((CheckBox)control).Checked = value;
                }
                else if (control is DateTimePicker)
                {
                    DateTimePicker dtp = control as DateTimePicker;
                    dt = DateTime.MinValue;
                    if (DateTime.TryParse(cell.Value.ToString(), out dt))
                    {
                        dtp.Value = dt;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores header events (row index -1). Otherwise it reads the cell's new value and hands
        /// it to ParentTable.Save together with the row and column index and "ID" as the key column
        /// name.
        /// </summary>
        public void Save(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView && e.RowIndex >= 0)
            {
                int rowIndex = e.RowIndex;
                int columnIndex = e.ColumnIndex;
                object value = ((DataGridView)sender).Rows[rowIndex].Cells[columnIndex].Value;

                ParentTable.Save(sender, rowIndex, columnIndex, value, "ID");
            }
        }
        #endregion

        /// <summary>
        /// Datengrid verdrahten
        /// </summary>
        /// <param name="dataGridview"></param>
        public void BindTableToDataGridView(DataGridView dataGridview)
        {
            // The order matters. SetDataGridView must run first, because it attaches the internal
            // subscriber that the OnBindingColumnsToControls invocation needs. Then the
            // BindColumnsToControls hook runs, the table is disposed when its form closes, and the
            // grid is bound, its settings loaded and its columns rebuilt from the table. Finally
            // the view moves to the last row.
            ParentTable.DataGridView = dataGridview;
            if (ParentTable.DataGridView != null)
            {

                SetDataGridView();
                OnBindingColumnsToControls(this);
                BindColumnsToControls();
                // The close handler is attached only when the grid sits directly on a Form; a grid
                // inside a panel or another container gets none.
                if (ParentTable.DataGridView.Parent is Form)
                {
                    var frm = ParentTable.DataGridView.Parent as Form;
                    frm.FormClosed -= new FormClosedEventHandler(frm_FormClosed);
                    frm.FormClosed += new FormClosedEventHandler(frm_FormClosed);
                }

                ParentTable.DataGridView.DataSource = ParentTable.BindingSource;

                ParentTable.LoadSettingsFromSettingsTable();

                // Any columns already on the grid are removed, so the grid shows exactly the
                // columns defined in ParentTable.Columns, in the order SetDataGridViewColumnOrder
                // applies.
                ParentTable.DataGridView.Columns.Clear();
                ParentTable.Columns.AddColumnsToDataGridView(ParentTable.DataGridView);

                ParentTable.SetDataGridViewColumnOrder();
                ToLastRow(null, null);
            }
        }

        /// <summary>
        /// Ties the table's lifetime to the form: closing the form disposes ParentTable.
        /// </summary>
        void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ParentTable.Dispose();
        }
        #endregion

        #region Events
        /// <summary>
        /// Empty virtual hooks follow, for subclasses to override. Each runs at the point its
        /// caller in this class reaches it, for example VirtualRowEnter after the bound controls
        /// are filled.
        /// </summary>
        public virtual void VirtualRowEnter(object sender, DataGridViewCellEventArgs e) { }

        public virtual void BindColumnsToControls() { }

        public virtual void VirtualSelectionChanged(object sender, EventArgs e) { }

        public virtual void CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) { }

        public virtual void CellValidated(object sender, DataGridViewCellEventArgs e) { }

        public virtual void CellValidating(object sender, DataGridViewCellValidatingEventArgs e) { }
        /// <summary>
        /// Called from RowEnter right after OnCurrentIDChanged, before the controls are filled.
        /// </summary>
        public virtual void VirtualCurrentIDChanged() { }
        public virtual void RowAdded() { }
        /// <summary>
        /// Called from NewClick after the pending edit is ended and before the table creates the
        /// new row.
        /// </summary>
        public virtual void AddingRow() { }
        public virtual void DataGridViewRefreshed() { }

        public virtual void RowCopyed() { }
        /// <summary>
        /// Called from CopyClick after the default sort is restored and before CopyCurrentID.
        /// </summary>
        public virtual void RowIsGoingToBeCopied() { }
        public virtual void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e) { }

        public virtual void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e) { }

        public virtual void ButtonClick(object sender, DataGridViewCellEventArgs e) { }

        public virtual void VirtualCellValueChanged(object sender, DataGridViewCellEventArgs e) { }

        public virtual void VirtualEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) { }

        /// <summary>
        /// Called from DeleteClick before the confirmation, regardless of the user's answer.
        /// </summary>
        public virtual void DeletingRow() { }
        #endregion
    }
}
