/*
 * Builds the right-click menu for a Table's grid and routes each item's click either to a Table
 * method or to a static helper (ColumnSettings, Change, ExcelAdapter, ReportAdp), always passing
 * the same ParentTable. The constructor stores the Table first, because the item getters read its
 * Allow flags to set Enabled. It then reads each getter once and adds the items in display order.
 * After that it fills the OrderBy drop-down with one entry per Table column and the Calculated
 * drop-down with four aggregate entries. The aggregate handlers take the column of the grid's
 * current cell, look up the Table column of the same name and show its value in a message box.
 * Handlers that may take time set a wait cursor before the call and restore the default cursor
 * after it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Windows;
using IXVATO.Properties;

namespace IXVATO
{
    /// <summary>
    /// Right-click menu for a Table's grid: filter, sort, add/copy/delete, navigate, aggregates,
    /// report, settings, change history and refresh.
    /// </summary>
    class ContextMenu: ContextMenuStrip
    {
        #region ParentTable
        /// <summary>
        /// The only state the click handlers share; every handler dereferences it, so it has to
        /// hold a Table for as long as the menu can be clicked.
        /// </summary>
        private Table _ParentTable;
        /// <summary>
        /// Must be set before any item getter runs, because most getters read its Allow flags.
        /// </summary>
        public Table ParentTable
        {
            get { return _ParentTable; }
            // Assigning a different Table later does not rebuild anything. Enabled flags and
            // OrderBy entries stay as built for the first Table, while the handlers act on the new
            // one.
            set { _ParentTable = value; }
        }
        #endregion

        #region Filter

        #region [ToolStripMenuItem] Filter
        /// <summary>
        /// Holds the most recently built Filter item, because the getter replaces it on every read.
        /// </summary>
        private ToolStripMenuItem _Filter;
        public ToolStripMenuItem Filter
        {
            get
            {
                // Each read of this property builds a new item and hooks a new Click handler, so
                // read it once; the constructor does that when filling Items.
                _Filter = new ToolStripMenuItem();
                _Filter.Name = "Filter";
                _Filter.Text = Language.GetString(LStrings.Filter) + "...";
                _Filter.Image = Resources.Filter;
                _Filter.Click += new EventHandler(_Filter_Click);
                // Enabled reflects the Table's flag at the moment the item is built; later changes
                // to the flag do not reach an existing menu.
                _Filter.Enabled = ParentTable.AllowUserToFilter;
                _Filter.ShortcutKeys = Keys.Control | Keys.F;
                return _Filter;
            }
            set
            {
                _Filter = value;
            }
        }
        #endregion

        #region [ToolStripMenuItem] RemoveFilter
        /// <summary>
        /// Holds the last RemoveFilter item the getter built; it is replaced on each read.
        /// </summary>
        private ToolStripMenuItem _RemoveFilter;
        public ToolStripMenuItem RemoveFilter
        {
            get
            {
                _RemoveFilter = new ToolStripMenuItem();
                _RemoveFilter.Name = "RemoveFilter";
                // Ctrl+Space clears the filter; it is enabled by the same flag as Filter.
                _RemoveFilter.Text = Language.GetString(LStrings.RemveFilter);
                _RemoveFilter.Image = Resources.RemoveFilter;
                _RemoveFilter.Click += new EventHandler(_RemoveFilter_Click);
                // Filter and RemoveFilter share this flag, so the user can clear a filter whenever
                // they could have set one.
                _RemoveFilter.Enabled = ParentTable.AllowUserToFilter;
                _RemoveFilter.ShortcutKeys = Keys.Control | Keys.Space;
                return _RemoveFilter;
            }
            set
            {
                _RemoveFilter = value;
            }
        }
        #endregion

        #endregion

        #region OrderBy

        #region [ToolStripMenuItem] OrderASC
        /// <summary>
        /// Holds the last ascending-sort item built; the getter replaces it on each read.
        /// </summary>
        private ToolStripMenuItem _OrderASC;
        public ToolStripMenuItem OrderASC
        {
            get
            {
                // Neither sort-direction item sets Enabled, so both stay usable whatever the
                // Table's Allow flags say.
                _OrderASC = new ToolStripMenuItem();
                _OrderASC.Name = "OrderASC";
                _OrderASC.Text = Language.GetString(LStrings.Ascending);
                _OrderASC.Image = Resources.OrderASC;
                // The handler passes the menu item as sender, not a column. Which column gets
                // sorted is left to Table.OrderByColumnASC.
                _OrderASC.Click += new EventHandler(_OrderASC_Click);
                // Ctrl+A is taken here for ascending sort, so the grid's usual select-all shortcut
                // is not available while this menu owns it.
                _OrderASC.ShortcutKeys = Keys.Control | Keys.A;
                return _OrderASC;
            }
            set
            {
                _OrderASC = value;
            }
        }
        #endregion

        #region [ToolStripMenuItem] OrderDSC
        private ToolStripMenuItem _OrderDSC;
        public ToolStripMenuItem OrderDSC
        {
            get
            {
                _OrderDSC = new ToolStripMenuItem();
                _OrderDSC.Name = "OrderDSC";
                _OrderDSC.Text = Language.GetString(LStrings.Descending);
                _OrderDSC.Image = Resources.OrderDSC;
                _OrderDSC.Click += new EventHandler(_OrderDSC_Click);
                // Ctrl+D pairs with Ctrl+A on OrderASC, so each sort direction has its own key.
                _OrderDSC.ShortcutKeys = Keys.Control | Keys.D;
                return _OrderDSC;
            }
            set
            {
                _OrderDSC = value;
            }
        }
        #endregion

        #region [ToolStripMenuItem] OrderBy
        /// <summary>
        /// Parent of the per-column sort entries; the constructor looks it up in Items by the name
        /// "OrderBy", so that name must stay as it is.
        /// </summary>
        private ToolStripMenuItem _OrderBy;
        public ToolStripMenuItem OrderBy
        {
            get
            {
                // Has no Click handler of its own; the constructor fills its drop-down with one
                // entry per Table column.
                _OrderBy = new ToolStripMenuItem();
                _OrderBy.Name = "OrderBy";
                _OrderBy.Text = Language.GetString(LStrings.OrderBy);
                _OrderBy.Image = Resources.OrderBy;
                return _OrderBy;
            }
            set
            {
                _OrderBy = value;
            }
        }
        #endregion

        #endregion

        #region New
        #region [ToolStripMenuItem] New
        private ToolStripMenuItem _New;
        public ToolStripMenuItem New
        {
            get
            {
                // Like the other action items, New is rebuilt on each read with a fresh Click
                // handler, so it is read once, in the constructor.
                _New = new ToolStripMenuItem();
                _New.Name = "New";
                _New.Text = Language.GetString( LStrings.New);
                _New.Image = Resources.New;
                _New.Click += new EventHandler(_New_Click);
                // Row creation is offered only when the Table allows it; the state is fixed when
                // the menu is built.
                _New.Enabled = ParentTable.AllowUserToAddRow;
                // New is bound to Ctrl+X and Copy to Ctrl+Y, not to the usual cut and redo keys.
                _New.ShortcutKeys = Keys.Control | Keys.X;
                return _New;
            }
            set
            {
                _New = value;
            }
        }
        #endregion
        #endregion

        #region Copy
        #region [ToolStripMenuItem] Copy
        private ToolStripMenuItem _Copy;
        public ToolStripMenuItem Copy
        {
            get
            {
                _Copy = new ToolStripMenuItem();
                _Copy.Name = "Copy";
                _Copy.Text = Language.GetString( LStrings.Copy);
                _Copy.Image = Resources.Copy;
                _Copy.Click += new EventHandler(_Copy_Click);
                // Copy is gated by AllowuserToCopyRow, a flag separate from AllowUserToAddRow, so
                // copying can be allowed while adding a blank row is not, or the other way round.
                _Copy.Enabled = ParentTable.AllowuserToCopyRow;
                _Copy.ShortcutKeys = Keys.Control | Keys.Y;
                return _Copy;
            }
            set
            {
                _Copy = value;
            }
        }
        #endregion
        #endregion

        #region Delete
        #region [ToolStripMenuItem] Delete
        private ToolStripMenuItem _Delete;
        public ToolStripMenuItem Delete
        {
            get
            {
                // Delete is gated by AllowUserToDeleteRow. The handler shows a wait cursor around
                // Table.DeleteClick.
                _Delete = new ToolStripMenuItem();
                // The item name is "Deleted", not "Delete"; a lookup in Items must use that name.
                _Delete.Name = "Deleted";
                _Delete.Text = Language.GetString( LStrings.Delete);
                _Delete.Image = Resources.Delete;
                _Delete.Click += new EventHandler(_Delete_Click);
                _Delete.Enabled = ParentTable.AllowUserToDeleteRow;
                // A bare Delete key triggers row deletion when this menu handles the shortcut.
                _Delete.ShortcutKeys = Keys.Delete;
                return _Delete;
            }
            set
            {
                _Delete = value;
            }
        }
        #endregion
        #endregion

        #region ToFirst
        #region [ToolStripMenuItem] ToFirst
        private ToolStripMenuItem _ToFirst;
        public ToolStripMenuItem ToFirst
        {
            get
            {
                // The navigation items set neither Enabled nor a shortcut, so they are always
                // clickable and reachable only through the menu.
                _ToFirst = new ToolStripMenuItem();
                _ToFirst.Name = "ToFirst";
                _ToFirst.Text = Language.GetString(LStrings.ToFirst);
                _ToFirst.Image = Resources.ToFirst;
                _ToFirst.Click += new EventHandler(_ToFirst_Click);
                return _ToFirst;
            }
            set
            {
                _ToFirst = value;
            }
        }
        #endregion
        #endregion

        #region ToLast
        #region [ToolStripMenuItem] ToLast
        private ToolStripMenuItem _ToLast;
        public ToolStripMenuItem ToLast
        {
            get
            {
                _ToLast = new ToolStripMenuItem();
                _ToLast.Name = "ToLast";
                _ToLast.Text = Language.GetString(LStrings.ToLast);
                _ToLast.Image = Resources.ToLast;
                // Calls Table.ToLastRow with no wait cursor, the same as ToFirst.
                _ToLast.Click += new EventHandler(_ToLast_Click);
                return _ToLast;
            }
            set
            {
                _ToLast = value;
            }
        }
        #endregion
        #endregion

        #region Export
        #region [ToolStripMenuItem] Export
        private ToolStripMenuItem _Export;
        public ToolStripMenuItem Export
        {
            get
            {
                _Export = new ToolStripMenuItem();
                _Export.Name = "Export";
                _Export.Text = Language.GetString( LStrings.Export);
                _Export.Image = Resources.Export;
                // Export and Report read the same flag, AllowUserReportExport, so one setting
                // turns on or off both the spreadsheet export and the report.
                _Export.Enabled = ParentTable.AllowUserReportExport;
                _Export.Click += new EventHandler(_Export_Click);
                return _Export;
            }
            set
            {
                _Export = value;
            }
        }
        #endregion
        #endregion

        #region Report
        #region [ToolStripMenuItem] Report
        private ToolStripMenuItem _Report;
        public ToolStripMenuItem Report
        {
            get
            {
                _Report = new ToolStripMenuItem();
                _Report.Name = "Report";
                _Report.Text = Language.GetString(LStrings.Report);
                _Report.Image = Resources.Report;
                // The flag is read when the item is built, just as for Export.
                _Report.Enabled = ParentTable.AllowUserReportExport;
                _Report.Click+=new EventHandler(_Report_Click);
                return _Report;
            }
            set
            {
                _Report = value;
            }
        }
        #endregion
        #endregion

        #region Refresh
        #region [ToolStripMenuItem] Refresh
        private ToolStripMenuItem _RefreshItem;
        public ToolStripMenuItem RefreshItem
        {
            get
            {
                _RefreshItem = new ToolStripMenuItem();
                // F5 reloads the grid data; F6 on RefreshRefreshControls rebinds the grid instead.
                _RefreshItem.Name = "Refresh";
                _RefreshItem.Text = Language.GetString(LStrings.Refresh);
                _RefreshItem.Image = Resources.Refresh;
                // The handler calls RefreshDataGridView(false) with a wait cursor and does not
                // save or restore the current cell itself.
                _RefreshItem.Click += new EventHandler(_Refresh_Click);
                _RefreshItem.ShortcutKeys = Keys.F5;
                return _RefreshItem;
            }
            set
            {
                _RefreshItem = value;
            }
        }
        #endregion
        #endregion

        #region RefreshRefreshControls
        #region [ToolStripMenuItem] RefreshRefreshControls
        private ToolStripMenuItem _RefreshRefreshControls;
        public ToolStripMenuItem RefreshRefreshControls
        {
            get
            {
                // Rebinding the grid, unlike the F5 refresh, keeps the user's position: the
                // handler records the row ID and column before rebinding and moves back to them
                // afterwards.
                _RefreshRefreshControls = new ToolStripMenuItem();
                _RefreshRefreshControls.Name = "RefreshRefreshControls";
                _RefreshRefreshControls.Text = Language.GetString(LStrings.RefreshFields);
                _RefreshRefreshControls.Image = Resources.Refresh;
                _RefreshRefreshControls.Click += new EventHandler(_RefreshRefreshControls_Click);
                _RefreshRefreshControls.ShortcutKeys = Keys.F6;
                return _RefreshRefreshControls;
            }
            set
            {
                _RefreshRefreshControls = value;
            }
        }
        #endregion
        #endregion

        #region Settings
        #region [ToolStripMenuItem] Settings
        private ToolStripMenuItem _Settings;
        public ToolStripMenuItem Settings
        {
            get
            {
                _Settings = new ToolStripMenuItem();
                _Settings.Name = "Settings";
                _Settings.Text = Language.GetString(LStrings.Settings) + "...";
                _Settings.Image = Resources.Settings;
                // The Settings dialog is gated by AllowUserSettings.
                _Settings.Enabled = ParentTable.AllowUserSettings;
                _Settings.Click+=new EventHandler(_Settings_Click);
                return _Settings;
            }
            set
            {
                _Settings = value;
            }
        }
        #endregion
        #endregion

        #region SaveOrder
        #region [ToolStripMenuItem] SaveOrder
        private ToolStripMenuItem _SaveOrder;
        public ToolStripMenuItem SaveOrder
        {
            get
            {
                _SaveOrder = new ToolStripMenuItem();
                _SaveOrder.Name = "SaveOrder";
                _SaveOrder.Text = Language.GetString(LStrings.SaveOrder);
                _SaveOrder.Image = Resources.Save;
                // Saving the order uses its own flag, AllowUserToSaveOrder, so it can stay enabled
                // while the Settings dialog is disabled, or the reverse.
                _SaveOrder.Enabled = ParentTable.AllowUserToSaveOrder;
                _SaveOrder.Click += new EventHandler(_SaveOrder_Click);
                return _SaveOrder;
            }
            set
            {
                _SaveOrder = value;
            }
        }
        #endregion
        #endregion

        #region ChangeProtocol
        #region [ToolStripMenuItem] ChangeProtocol
        private ToolStripMenuItem _ChangeProtocol;
        public ToolStripMenuItem ChangeProtocol
        {
            get
            {
                _ChangeProtocol = new ToolStripMenuItem();
                // The item name is "Changes"; the shortcut is Ctrl+P.
                _ChangeProtocol.Name = "Changes";
                _ChangeProtocol.Text = Language.GetString(LStrings.ChangeProtocol) + "...";
                _ChangeProtocol.Image = Resources.Changes;
                _ChangeProtocol.Enabled = ParentTable.AllowUserChangeProtocol;
                // The handler is named _Changes_Click, which matches the item's Name "Changes"
                // rather than the property name.
                _ChangeProtocol.Click += new EventHandler(_Changes_Click);
                _ChangeProtocol.ShortcutKeys = Keys.Control | Keys.P;
                return _ChangeProtocol;
            }
            set
            {
                _ChangeProtocol = value;
            }
        }
        #endregion
        #endregion

        #region Calculated
        #region [ToolStripMenuItem] Calculated
        private ToolStripMenuItem _Calculated;
        public ToolStripMenuItem Calculated
        {
            get
            {
                // The constructor finds this parent in Items by the name "Calculated", so renaming
                // it would break the four aggregate sub-items.
                _Calculated = new ToolStripMenuItem();
                _Calculated.Name = "Calculated";
                _Calculated.Text = Language.GetString(LStrings.Calculate);
                _Calculated.Image = Resources.Calculated;
                // Acts only as a parent; the constructor adds Sum, Max, Avg and Min under it.
                return _Calculated;
            }
            set
            {
                _Calculated = value;
            }
        }
        #endregion
        #endregion

        #region Sum
        #region [ToolStripMenuItem] Sum
        private ToolStripMenuItem _Sum;
        public ToolStripMenuItem Sum
        {
            get
            {
                _Sum = new ToolStripMenuItem();
                _Sum.Name = "Sum";
                _Sum.Text = Language.GetString( LStrings.Sum);
                // Only Sum has its own image; Avg, Max and Min reuse the Calculated image.
                _Sum.Image = Resources.Sum;
                _Sum.Click += new EventHandler(_Sum_Click);
                return _Sum;
            }
            set
            {
                _Sum = value;
            }
        }
        #endregion
        #endregion

        #region Avg
        #region [ToolStripMenuItem] Avg
        private ToolStripMenuItem _Avg;
        public ToolStripMenuItem Avg
        {
            get
            {
                _Avg = new ToolStripMenuItem();
                _Avg.Name = "Avg";
                _Avg.Text = Language.GetString( LStrings.Average);
                _Avg.Image = Resources.Calculated;
                // All four aggregate handlers share one flow and differ only in the value they
                // read and the caption they show.
                _Avg.Click += new EventHandler(_Avg_Click);
                return _Avg;
            }
            set
            {
                _Avg = value;
            }
        }
        #endregion
        #endregion

        #region Max
        #region [ToolStripMenuItem] Max
        private ToolStripMenuItem _Max;
        public ToolStripMenuItem Max
        {
            get
            {
                _Max = new ToolStripMenuItem();
                _Max.Name = "Max";
                _Max.Text = Language.GetString( LStrings.Max);
                _Max.Image = Resources.Calculated;
                _Max.Click += new EventHandler(_Max_Click);
                return _Max;
            }
            set
            {
                _Max = value;
            }
        }
        #endregion
        #endregion

        #region Min
        #region [ToolStripMenuItem] Min
        private ToolStripMenuItem _Min;
        public ToolStripMenuItem Min
        {
            get
            {
                _Min = new ToolStripMenuItem();
                _Min.Name = "Min";
                _Min.Text = Language.GetString( LStrings.Min);
                _Min.Image = Resources.Calculated;
                _Min.Click += new EventHandler(_Min_Click);
                return _Min;
            }
            set
            {
                _Min = value;
            }
        }
        #endregion
        #endregion

        #region ContextMenu 
        /// <summary>
        /// The order of the Add calls is the order shown; each "-" becomes a separator.
        /// </summary>
        public ContextMenu(Table table)
            : base()
        {
            // This has to come before the first Add. Each getter below reads ParentTable's Allow
            // flags, and with ParentTable still null the first such read, in Filter, would throw a
            // NullReferenceException.
            ParentTable = table;
            // Each getter is read exactly once here, so each item has exactly one Click handler
            // attached.
            Items.Add(this.Filter);
            Items.Add(RemoveFilter);
            Items.Add("-");
            Items.Add(OrderASC);
            Items.Add(OrderDSC);
            // OrderBy is added empty; its column entries are attached after the loop below, which
            // finds it again through Items by name.
            Items.Add(OrderBy);
            Items.Add("-");
            Items.Add(New);
            Items.Add(Copy);
            Items.Add(Delete);
            Items.Add("-");
            Items.Add(ToFirst);
            Items.Add(ToLast);
            Items.Add("-");
            // Calculated is added without sub-items; Sum, Max, Avg and Min are attached at the end
            // of the constructor.
            Items.Add(Calculated);
            Items.Add(Export);
            Items.Add(Report);
            Items.Add("-");
            Items.Add(Settings);
            Items.Add(SaveOrder);
            Items.Add(this.ChangeProtocol);
            Items.Add("-");
            // Rebinding (F6) is listed above the plain refresh (F5).
            Items.Add(RefreshRefreshControls);
            Items.Add(RefreshItem);

            // Sort-by entries carry the Table column name as the item Name, which
            // _OrderByColumn_Click reads back to choose the column.
            for (int i = 0; i < ParentTable.Columns.Count() ; i++)
            {
                // HeaderText becomes the visible text and the Table column Name becomes the item
                // Name. Example: a column named "Amount" with header "Total amount" shows as
                // "Total amount" and has the Name "Amount".
                string name = ParentTable.Columns[i].HeaderText;
                ToolStripMenuItem columnItem = new ToolStripMenuItem();
                columnItem.Text = name;
                columnItem.Name = ParentTable.Columns[i].Name;
                // Every column entry shares one handler, which tells the entries apart only by
                // their Name.
                columnItem.Click += new EventHandler(_OrderByColumn_Click);
                (Items["OrderBy"] as ToolStripMenuItem).DropDownItems.Add(columnItem);
            }

            (Items["Calculated"] as ToolStripMenuItem).DropDownItems.Add(Sum);
            (Items["Calculated"] as ToolStripMenuItem).DropDownItems.Add(Max);
            (Items["Calculated"] as ToolStripMenuItem).DropDownItems.Add(Avg);
            (Items["Calculated"] as ToolStripMenuItem).DropDownItems.Add(Min);
        }
        #endregion

        #region Filter_Click
        private void _Filter_Click(object sender, EventArgs e)
        {
            // The menu item and the event args are passed on unchanged, so Table.FilterClick sees
            // the menu item as sender.
            ParentTable.FilterClick(sender, e);
        }
        #endregion

        #region RemoveFilter_Click
        private void _RemoveFilter_Click(object sender, EventArgs e)
        {
            // No wait cursor here, unlike the row and refresh actions.
            ParentTable.RemoveFilterClick(sender, e);
        }
        #endregion

        #region OrderASC_Click
        private void _OrderASC_Click(object sender, EventArgs e)
        {
            // Forwards the sender and the event args to Table; the menu does not choose a column
            // itself.
            ParentTable.OrderByColumnASC(sender, e);
        }
        #endregion

        #region OrderDSC_Click
        private void _OrderDSC_Click(object sender, EventArgs e)
        {
            ParentTable.OrderByColumnDESC(sender, e);
        }
        #endregion 
        
        #region OrderByColumn_Click
        
        /// <summary>
        /// Maps the clicked entry's Name back to the Table column and sorts by it.
        /// </summary>
        private void _OrderByColumn_Click(object sender, EventArgs e)
        {
            // Looks up the Table column by the entry's Name and reads its Name back, so
            // OrderByColumn receives the Table column's own name. Example: clicking "Total amount"
            // passes "Amount".
            string name = ParentTable.Columns[(sender as ToolStripItem).Name].Name;
            ParentTable.OrderByColumn(name);
        }
        #endregion

        #region New_Click
        private void _New_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset only on a normal return; if NewClick throws, it stays until
            // the next cursor change.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // NewClick gets the menu item as sender, the same as the other forwarding handlers.
            ParentTable.NewClick(sender, e);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region Copy_Click
        private void _Copy_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Same wait-cursor pattern as New: the default cursor comes back only after CopyClick
            // returns normally.
            ParentTable.CopyClick(sender, e);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region Delete_Click
        private void _Delete_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Both the bare Delete key and a click reach this handler, so every deletion through
            // the menu goes through DeleteClick.
            ParentTable.DeleteClick(sender, e);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region ToFirst_Click
        private void _ToFirst_Click(object sender, EventArgs e)
        {
            // Table does the navigation; the handler only forwards the call.
            ParentTable.ToFirstRow(sender, e);
        }
        #endregion

        #region ToLast_Click
        private void _ToLast_Click(object sender, EventArgs e)
        {
            ParentTable.ToLastRow(sender, e);
        }
        #endregion

        #region Refresh_Click
        private void _Refresh_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Reloads through the Table with the argument false. Any restoring of the position
            // after the reload is left to that method.
            ParentTable.RefreshDataGridView(false);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region RefreshRefreshControls_Click
        private void _RefreshRefreshControls_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The current row ID and column are kept before rebinding so that MoveToIdentifier can
            // put the cursor back where it was; -1 stands for no current cell.
            int curid = ParentTable.CurrentID;
            // Both values are read before the rebind, so they describe the cell the user was on,
            // not the state after rebinding.
            int curcolumnindex = ParentTable.DataGridView.CurrentCell != null ? ParentTable.DataGridView.CurrentCell.ColumnIndex : -1;
            // Rebinds to the grid the Table already holds, so the menu and the grid stay attached
            // to the same control.
            ParentTable.BindTableToDataGridView(ParentTable.DataGridView);
            ParentTable.MoveToIdentifier(curid, curcolumnindex);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region Settings_Click
        private void _Settings_Click(object sender, EventArgs e)
        {
            // Opens the settings for this Table with no wait cursor.
            ColumnSettings.OpenTableSettings(ParentTable);
        }
        #endregion

        #region SaveOrder_Click
        private void _SaveOrder_Click(object sender, EventArgs e)
        {
            // Uses the same ColumnSettings class as the Settings dialog, but saves directly from
            // the menu without opening a window here.
            ColumnSettings.SaveSettings(ParentTable);
        }
        #endregion

        #region Changes_Click
        private void _Changes_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Opening the change history may take time, so it runs under a wait cursor; if it
            // throws, the default cursor is not restored here.
            Change.OpenChangeProtocol(ParentTable);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #endregion

        #region _Export_Click
        private void _Export_Click(object sender, EventArgs e)
        {
            // The whole export is left to ExcelAdapter; the menu passes only the Table and shows
            // no wait cursor.
            ExcelAdapter.Export(ParentTable);
        }
        #endregion

        #region _Report_Click
        private void _Report_Click(object sender, EventArgs e)
        {
            // Opens the report for this Table through ReportAdp; like Export, it is gated by
            // AllowUserReportExport.
            ReportAdp.OpenReport(ParentTable);
        }
        #endregion

        #region Sum_Click
        /// <summary>
        /// Shows the sum for the column of the current cell; with no current cell nothing is shown.
        /// </summary>
        private void _Sum_Click(object sender, EventArgs e)
        { 
            // Starts empty so that a grid with no current cell skips the lookup below.
            string ColumnName = string.Empty;
            if(ParentTable.DataGridView.CurrentCell!=null)
            {
                // The grid column's Name is used as the key into the Table's Columns, not its
                // header text.
                ColumnName = ParentTable.DataGridView.CurrentCell.OwningColumn.Name;
            }
            // An empty name stands for no current cell, so no message box appears then.
            if(ColumnName != string.Empty)
            {
                // Assumes every grid column has a Table column of the same name.
                string sum = ParentTable.Columns[ColumnName].Sum.ToString();
                // The message is the header, a colon and the value's ToString(). Example: header
                // "Amount" with a sum of 1250.5 gives "Amount: 1250.5", under the localized
                // caption for Sum.
                MessageBox.Show(ParentTable.Columns[ColumnName].HeaderText + ": " + sum, Language.GetString(LStrings.Sum), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Avg_Click
        /// <summary>
        /// Same flow as Sum, using the column's Avg value.
        /// </summary>
        private void _Avg_Click(object sender, EventArgs e)
        {
            // Same empty-name sentinel as in Sum: with no current cell, nothing is shown.
            string ColumnName = string.Empty;
            if (ParentTable.DataGridView.CurrentCell != null)
            {
                ColumnName = ParentTable.DataGridView.CurrentCell.OwningColumn.Name;
            }
            if (ColumnName != string.Empty)
            {
                // Avg is read from the Table column of the same name as the grid column, formatted
                // by its ToString().
                string avg = ParentTable.Columns[ColumnName].Avg.ToString();
                // The caption uses LStrings.Average, the same string as the menu item's text.
                MessageBox.Show(ParentTable.Columns[ColumnName].HeaderText + ": " + avg, Language.GetString(LStrings.Average), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region MAx_Click
        /// <summary>
        /// Same flow as Sum, using the column's Max value.
        /// </summary>
        private void _Max_Click(object sender, EventArgs e)
        {
            // Empty until a current cell supplies its column's Name.
            string ColumnName = string.Empty;
            if (ParentTable.DataGridView.CurrentCell != null)
            {
                ColumnName = ParentTable.DataGridView.CurrentCell.OwningColumn.Name;
            }
            if (ColumnName != string.Empty)
            {
                // Reads Max from the Table column that matches the current cell's grid column.
                string max = ParentTable.Columns[ColumnName].Max.ToString();
                MessageBox.Show(ParentTable.Columns[ColumnName].HeaderText + ": " + max, Language.GetString(LStrings.Max), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region Min_Click
        /// <summary>
        /// Same flow as Sum, using the column's Min value.
        /// </summary>
        private void _Min_Click(object sender, EventArgs e)
        {
            // Empty until a current cell supplies its column's Name; with no current cell the
            // handler shows nothing.
            string ColumnName = string.Empty;
            if (ParentTable.DataGridView.CurrentCell != null)
            {
                ColumnName = ParentTable.DataGridView.CurrentCell.OwningColumn.Name;
            }
            if (ColumnName != string.Empty)
            {
                // Reads Min the same way; the text shown is the header, ": " and the value's
                // ToString().
                string min = ParentTable.Columns[ColumnName].Min.ToString();
                MessageBox.Show(ParentTable.Columns[ColumnName].HeaderText + ": " + min, Language.GetString( LStrings.Min), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
    }
}
