/*
 * Runs a dialog where the user builds filter conditions for a Table. Each condition pairs a column
 * with a conditional operator, a relational operator and a value, and is stored through
 * UsedTable.AddParameter. The constructor fills the grid from the table's existing parameters,
 * fills the combo boxes from the Operator enums and the filterable columns, and then selects the
 * column passed in. Changing the column shows the one value input of three that matches the
 * column's own control, and choosing the NULL operator hides them all. ADD validates and adds a
 * condition, and it rolls the condition back when the table's Count is zero; FinishFiltering sets
 * the dialog result from ChangesMade.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace IXVATO
{
    public partial class Filter : Form
    {
        /// <summary>
        /// Backing fields; several getters below overwrite them on each read instead of only
        /// returning them.
        /// </summary>
        private Table _UsedTable;
        private Column _UsedColumn;
        private String _ColumnNameToFilter;
        private Control _UsedControl;
        private DataTable _ColumnsDataTable;
        private Object _FilterValue;
        private String _FilterDisplayValue;
        /// <summary>
        /// Becomes true once a parameter is added or removed during this dialog; btnOK_Click and
        /// FinishFiltering branch on it.
        /// </summary>
        private Boolean _ChangesMade = false;
        public Table UsedTable { get { return _UsedTable; } set { _UsedTable = value; } }
        /// <summary>
        /// Looked up afresh on every read from the currently selected column name, so it follows
        /// the combo box without caching.
        /// </summary>
        public Column UsedColumn { get { _UsedColumn = UsedTable.Columns[ColumnNameToFilter]; return _UsedColumn; } }
        /// <summary>
        /// Keeps the last non-null SelectedValue, so while the combo box has no selection the
        /// previous name is still returned.
        /// </summary>
        public String ColumnNameToFilter { get { if (cboTableColumns.SelectedValue != null) _ColumnNameToFilter = cboTableColumns.SelectedValue.ToString(); return _ColumnNameToFilter; } }
        /// <summary>
        /// The getter ignores the value stored by the setter and reads the selected column's
        /// control; assigning is what triggers SelectUsedControl to switch the value inputs.
        /// </summary>
        public Control UsedControl { get { _UsedControl = UsedTable.Columns[ColumnNameToFilter].Control; return _UsedControl; } set { _UsedControl = value; SelectUsedControl(); } }
        public DataTable ColumnsDataTable
        {
            get
            {
                // Built on first read and reused afterwards, so the list reflects the table's
                // columns at that moment.
                if (_ColumnsDataTable == null)
                {
                    _ColumnsDataTable = new DataTable();
                    _ColumnsDataTable.Columns.Add("ValueM", typeof(String));
                    _ColumnsDataTable.Columns.Add("DisplayM", typeof(String));
                    DataRow dRow;
                    foreach (Column column in UsedTable.Columns)
                    {
                        dRow = _ColumnsDataTable.NewRow();
                        dRow["ValueM"] = column.Name;
                        dRow["DisplayM"] = column.HeaderText;
                        // A row is created for every column but only added when the column allows
                        // filtering.
                        if (column.AllowFilter) _ColumnsDataTable.Rows.Add(dRow);
                    }
                    // Sorting the default view and copying it with ToTable replaces the table with
                    // a sorted copy; for headers B and A the combo box lists A first.
                    DataView dataView = _ColumnsDataTable.DefaultView;
                    dataView.Sort = "[DisplayM] ASC";
                    _ColumnsDataTable = dataView.ToTable();
                }
                return _ColumnsDataTable;
            }
        }
        /// <summary>
        /// Reading this property also sets FilterDisplayValue as a side effect, so the display
        /// value is only current after a read.
        /// </summary>
        public Object FilterValue
        {
            get
            {
                // The branch order matches SelectUsedControl, so the value comes from the input
                // that is visible; ComboBox is tested first, so a Bit column with a combo box uses
                // the combo box.
                if (UsedControl is ComboBox)
                {
                    // With nothing selected, the first item is picked so that SelectedValue can be
                    // read.
                    if (cboFilterValue.SelectedValue == null) cboFilterValue.SelectedIndex = 0;
                    _FilterValue = cboFilterValue.SelectedValue.ToString();
                    FilterDisplayValue = cboFilterValue.Text;
                }
                else if (UsedControl is CheckBox || UsedColumn.DBType == SqlDbType.Bit)
                {
                    _FilterValue = chkFilterValue.Checked.ToString();
                    FilterDisplayValue = _FilterValue.ToString();
                    // Boolean.ToString gives True or False; the stored value keeps that text while
                    // only the display text is translated.
                    FilterDisplayValue = (FilterDisplayValue == "True") ? "Wahr" : "Falsch";
                }
                else if (UsedControl is TextBox || UsedControl == null || UsedControl is MaskedTextBox)
                {
                    _FilterValue = txtFilterValue.Text;
                    FilterDisplayValue = _FilterValue.ToString();
                    // For like and notlike only the display text is wrapped in asterisks, so input
                    // abc shows as *abc* while the stored value stays abc.
                    if (cboRationalOperator.SelectedIndex == (int)Operator.Rational.like | cboRationalOperator.SelectedIndex == (int)Operator.Rational.notlike) FilterDisplayValue = "*" + _FilterDisplayValue.ToString() + "*";
                }
                // Tested last, so a NULL search overrides whatever the branches above read and
                // stores DBNull.
                if (cboRationalOperator.SelectedIndex == (int)Operator.Rational.NULL)
                {
                    _FilterValue = DBNull.Value;
                    FilterDisplayValue = "NULL";
                }
                return _FilterValue;
            }
        }
        public String FilterDisplayValue { get { return _FilterDisplayValue; } set { _FilterDisplayValue = value; } }
        public Boolean ChangesMade { get { return _ChangesMade; } set { _ChangesMade = value; } }
        /// <summary>
        /// The table's Count, shown by SetFormText and tested for zero by ADD after each added
        /// condition.
        /// </summary>
        public Int32 ResultCount { get { return UsedTable.Count; } }

        /// <summary>
        /// UsedTable is set only when sender is a Table; every later step reads UsedTable.
        /// </summary>
        public Filter(Object sender, Column inputColumn, Boolean deleteInputColumnFilter)
        {
            InitializeComponent();
            btnADD.Text = Language.GetString(LStrings.Add);
            if (sender is Table) UsedTable = sender as Table;
            // Removes any condition stored under the input column's name and counts this as a
            // change, so closing without adding still reports OK and refreshes the table.
            if (deleteInputColumnFilter)
            {
                UsedTable.RemoveParameter(inputColumn.Name);
                ChangesMade = true;
            }
            // Grid columns must exist before rows are loaded, because LoadDataGridViewRows adds
            // row values by position.
            CreateDataGridViewColumns();
            LoadDataGridViewRows();
            // The selection handlers are attached at the end of this call, so selecting the input
            // column next can raise cboTableColumns_SelectedIndexChanged.
            SetComboBoxSourcesForParameterProperties();
            // Columns that do not allow filtering are absent from the list, so for them the first
            // sorted column stays selected.
            if (inputColumn.AllowFilter) cboTableColumns.SelectedValue = inputColumn.Name;
            // Assigning UsedControl runs SelectUsedControl, which shows the value input that
            // matches the column.
            UsedControl = UsedColumn.Control;
            SetFormText();
        }

        /// <summary>
        /// Adds the grid columns in the order ID, Conditional, Feld, FeldDescription, Rational,
        /// Filter, DisplayFilter and then the delete button; LoadDataGridViewRows passes values in
        /// the same order, and cell 0 holds the parameter ID that CellContentClick and ADD read.
        /// </summary>
        void CreateDataGridViewColumns()
        {
            DataGridViewTextBoxColumn idDataGridViewColumn = new DataGridViewTextBoxColumn();
            idDataGridViewColumn.DataPropertyName = "ID";
            idDataGridViewColumn.HeaderText = "ID";
            idDataGridViewColumn.Visible = false;
            dgvFilter.Columns.Add(idDataGridViewColumn);

            DataGridViewTextBoxColumn conditionalDataGridViewColumn = new DataGridViewTextBoxColumn();
            conditionalDataGridViewColumn.HeaderText = "UND/ODER";
            conditionalDataGridViewColumn.Name = "Conditional";
            conditionalDataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            conditionalDataGridViewColumn.DataPropertyName = "Conditional";
            conditionalDataGridViewColumn.ReadOnly = true;
            // Each width is the width of the matching input control below the grid plus 5 pixels,
            // so the grid columns line up over the inputs.
            conditionalDataGridViewColumn.Width = cboConditionalOperator.Width + 5;
            dgvFilter.Columns.Add(conditionalDataGridViewColumn);

            DataGridViewTextBoxColumn feldDataGridViewColumn = new DataGridViewTextBoxColumn();
            feldDataGridViewColumn.HeaderText = "Feld";
            feldDataGridViewColumn.Name = "Feld";
            feldDataGridViewColumn.DataPropertyName = "Feld";
            feldDataGridViewColumn.ReadOnly = true;
            // The raw column name and the raw filter value go into hidden columns, while the
            // visible columns show the header text and the display value.
            feldDataGridViewColumn.Visible = false;
            feldDataGridViewColumn.Width = cboTableColumns.Width + 5;
            dgvFilter.Columns.Add(feldDataGridViewColumn);

            DataGridViewTextBoxColumn fieldDescriptionDataGridViewColumn = new DataGridViewTextBoxColumn();
            fieldDescriptionDataGridViewColumn.HeaderText = "Feld";
            fieldDescriptionDataGridViewColumn.Name = "FeldDescription";
            fieldDescriptionDataGridViewColumn.DataPropertyName = "FeldDescription";
            fieldDescriptionDataGridViewColumn.ReadOnly = true;
            fieldDescriptionDataGridViewColumn.Visible = true;
            fieldDescriptionDataGridViewColumn.Width = cboTableColumns.Width + 5;
            dgvFilter.Columns.Add(fieldDescriptionDataGridViewColumn);

            DataGridViewTextBoxColumn rationalDataGridViewColumn = new DataGridViewTextBoxColumn();
            rationalDataGridViewColumn.HeaderText = "Bedingung";
            rationalDataGridViewColumn.Name = "Rational";
            rationalDataGridViewColumn.DataPropertyName = "Rational";
            rationalDataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            rationalDataGridViewColumn.ReadOnly = true;
            rationalDataGridViewColumn.Width = cboRationalOperator.Width + 5;
            dgvFilter.Columns.Add(rationalDataGridViewColumn);

            DataGridViewTextBoxColumn filterDataGridViewColumn = new DataGridViewTextBoxColumn();
            filterDataGridViewColumn.HeaderText = "Filter";
            filterDataGridViewColumn.Name = "Filter";
            filterDataGridViewColumn.ReadOnly = true;
            filterDataGridViewColumn.Visible = false;
            filterDataGridViewColumn.DataPropertyName = "Filter";
            filterDataGridViewColumn.Width = cboFilterValue.Width + 5;
            dgvFilter.Columns.Add(filterDataGridViewColumn);

            DataGridViewTextBoxColumn displayFilterDataGridViewColumn = new DataGridViewTextBoxColumn();
            displayFilterDataGridViewColumn.HeaderText = "DisplayFilter";
            displayFilterDataGridViewColumn.Name = "DisplayFilter";
            displayFilterDataGridViewColumn.ReadOnly = true;
            displayFilterDataGridViewColumn.DataPropertyName = "DisplayFilter";
            displayFilterDataGridViewColumn.Width = cboFilterValue.Width + 5;
            dgvFilter.Columns.Add(displayFilterDataGridViewColumn);

            DataGridViewButtonColumn delBtn = new DataGridViewButtonColumn();
            delBtn.Name = "Löschen";
            delBtn.HeaderText = Language.GetString(LStrings.Delete);
            delBtn.Text = Language.GetString(LStrings.Delete);
            delBtn.Width = 150;
            delBtn.FlatStyle = FlatStyle.Flat;
            delBtn.DefaultCellStyle.BackColor = System.Drawing.Color.IndianRed;
            // The button shows the column's text, so added rows need no value for this column.
            delBtn.UseColumnTextForButtonValue = true;
            dgvFilter.Columns.Add(delBtn);

            dgvFilter.CellContentClick += new DataGridViewCellEventHandler(CellContentClick);
        }
        private void LoadDataGridViewRows()
        {
            // Rebuilt from UsedTable.Parameters on every call, so the grid mirrors the stored
            // conditions.
            dgvFilter.Rows.Clear();
            String filter, fieldName, fieldText, displayfilter;
            Column column;
            foreach (var p in UsedTable.Parameters)
            {
                // A DBNull value from a NULL search becomes an empty string here.
                filter = p.Value.Value.ToString();
                fieldName = p.Value.Column.Name;
                fieldText = p.Value.Column.HeaderText;
                // Falls back to the raw value text when a parameter has no display value.
                displayfilter = (p.Value.DisplayValue != null) ? p.Value.DisplayValue : filter.ToString();
                column = p.Value.Column;
                // Parameters on columns that do not allow filtering stay in the table but are not
                // shown, so they cannot be deleted from this grid.
                if (column.AllowFilter) dgvFilter.Rows.Add(p.Key, Operator.ConditionalToTranslatedString(p.Value.ConditionalOperator), fieldName, fieldText, Operator.RationalToTranslatedString(p.Value.RationalOperator), filter, displayfilter);
            }
        }
        private void CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the delete button column reacts; the parameter is found by the ID in cell 0 of
            // the current row.
            if (e.ColumnIndex == dgvFilter.Columns["Löschen"].Index)
            {
                UsedTable.Parameters.Remove((Int32)dgvFilter.CurrentRow.Cells[0].Value);
                LoadDataGridViewRows();
                ChangesMade = true;
                SetFormText();
            }
        }

        private void SetComboBoxSourcesForParameterProperties()
        {
            // Items are added in enum order, so a SelectedIndex here is used as the enum value in
            // AddParameter; the indexes compared with Rational values elsewhere depend on this order.
            foreach (Operator.Conditional conditional in Enum.GetValues(typeof(Operator.Conditional)).Cast<Operator.Conditional>()) cboConditionalOperator.Items.Add(Operator.ConditionalToTranslatedString(conditional));
            foreach (Operator.Rational rational in Enum.GetValues(typeof(Operator.Rational)).Cast<Operator.Rational>()) cboRationalOperator.Items.Add(Operator.RationalToTranslatedString(rational));

            // ValueM holds the column name and DisplayM its header, so SelectedValue is the key
            // used with UsedTable.Columns.
            cboTableColumns.ValueMember = "ValueM";
            cboTableColumns.DisplayMember = "DisplayM";
            cboTableColumns.DataSource = ColumnsDataTable;
            cboTableColumns.SelectedValue = UsedColumn.Name;
            cboTableColumns.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboTableColumns.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

            cboConditionalOperator.SelectedIndex = 0;
            cboRationalOperator.SelectedIndex = 0;
            // Resets the selection to the first sorted column, overriding the SelectedValue set
            // above; the constructor sets the wanted column afterwards.
            cboTableColumns.SelectedIndex = 0;
            cboRationalOperator.SelectedIndexChanged += cboRationalOperator_SelectedIndexChanged;
            cboTableColumns.SelectedIndexChanged += cboTableColumns_SelectedIndexChanged;
        }
        /// <summary>
        /// After a column change, a string column defaults to the like operator, which raises
        /// cboRationalOperator_SelectedIndexChanged when the index actually changes.
        /// </summary>
        private void cboTableColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetFormText();
            SelectUsedControl();
            if (UsedColumn.Type == typeof(String)) cboRationalOperator.SelectedIndex = (int)Operator.Rational.like;
        }
        private void cboRationalOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A NULL search needs no value, so all three value inputs are hidden.
            if (cboRationalOperator.SelectedIndex == (int)Operator.Rational.NULL)//NULL-Suche
            {
                txtFilterValue.Visible = false;
                cboFilterValue.Visible = false;
                chkFilterValue.Visible = false;
            }
            else
            {
                // Shows the input again with the same branch order as SelectUsedControl.
                if (UsedControl is ComboBox)
                {
                    cboFilterValue.Visible = true;
                    cboFilterValue.Select();
                }
                else if (UsedControl is CheckBox || UsedColumn.DBType == SqlDbType.Bit)
                {
                    chkFilterValue.Visible = true;
                    chkFilterValue.Select();
                }
                else if (UsedControl == null || UsedControl is TextBox || UsedControl is MaskedTextBox)
                {
                    txtFilterValue.Visible = true;
                    txtFilterValue.Select();
                }
            }
        }
        /// <summary>
        /// Runs only for a TextBox or no control; a MaskedTextBox column gets no autocomplete setup
        /// here.
        /// </summary>
        private void SetFilterTextBox()
        {
            if (UsedControl is TextBox | UsedControl == null)
            {
                if (UsedControl is TextBox)
                {
                    TextBox usedTextBox = UsedControl as TextBox;
                    // A column text box that already suggests values lends its own list; otherwise
                    // the list is built from the table for this column.
                    if (usedTextBox.AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                    {
                        txtFilterValue.AutoCompleteCustomSource = usedTextBox.AutoCompleteCustomSource;
                        txtFilterValue.AutoCompleteMode = usedTextBox.AutoCompleteMode;
                        txtFilterValue.AutoCompleteSource = usedTextBox.AutoCompleteSource;
                        return;
                    }
                }
                txtFilterValue.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                txtFilterValue.AutoCompleteSource = AutoCompleteSource.CustomSource;
                txtFilterValue.AutoCompleteCustomSource = AutoComplete.GetAutocompleteStringCollection(UsedTable, ColumnNameToFilter, false);
            }
        }
        private void SetFilterComboBox()
        {
            // Takes the column combo box's data source and members, so SelectedValue here yields
            // the same value member the column uses.
            ComboBox usedComboBox = UsedControl as ComboBox;
            cboFilterValue.DataSource = usedComboBox.DataSource;
            cboFilterValue.ValueMember = usedComboBox.ValueMember;
            cboFilterValue.DisplayMember = usedComboBox.DisplayMember;
            cboFilterValue.AutoCompleteCustomSource = usedComboBox.AutoCompleteCustomSource;
            cboFilterValue.AutoCompleteMode = usedComboBox.AutoCompleteMode;
            cboFilterValue.AutoCompleteSource = usedComboBox.AutoCompleteSource;
        }
        private void SelectUsedControl()
        {
            // The three value inputs overlap in one spot below the grid, so all of them are hidden
            // before the right one is shown.
            txtFilterValue.Visible = false;
            cboFilterValue.Visible = false;
            chkFilterValue.Visible = false;
            cboRationalOperator.Enabled = true;

            if (UsedControl is ComboBox)
            {
                SetFilterComboBox();
                // Combo box and Bit columns are reset to the first operator.
                cboRationalOperator.SelectedIndex = 0;
                cboFilterValue.Visible = true;
                cboFilterValue.Select();
            }
            else if (UsedControl is CheckBox || UsedColumn.DBType == SqlDbType.Bit)
            {
                cboRationalOperator.SelectedIndex = 0;
                chkFilterValue.Text = UsedTable.Columns[ColumnNameToFilter].HeaderText;
                chkFilterValue.Visible = true;
                chkFilterValue.Select();
            }
            else if (UsedControl == null || UsedControl is TextBox || UsedControl is MaskedTextBox)
            {
                SetFilterTextBox();
                txtFilterValue.Visible = true;
                txtFilterValue.Select();
            }
        }

        private void FilterValue_KeyDown(object sender, KeyEventArgs e)
        {
            // This handler is wired to all three value inputs, so Enter adds the condition and
            // then finishes the dialog.
            if (e.KeyCode == Keys.Return) { ADD(); FinishFiltering(); }
        }
        /// <summary>
        /// OK adds the pending input only when nothing has changed yet, so after an add or a delete
        /// the input is not added a second time.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) { if (!ChangesMade) ADD(); FinishFiltering(); }
        private void btnADD_Click(object sender, EventArgs e) { ADD(); }

        void ADD()
        {
            try
            {
                // Invalid input stops here; FilterValueIsValid has already shown its message for
                // date and integer errors.
                if (!FilterValueIsValid()) return;
                AddParameter();
                LoadDataGridViewRows();
                // When the table's Count is zero, the condition is rolled back: the parameter
                // whose ID is in the last grid row is removed, the grid is reloaded, and
                // ChangesMade keeps its previous value.
                if (UsedTable.Count == 0)
                {
                    MessageBox.Show("Keine Ergebnise für diese Eingabe!", "Filter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Int32 i = 0;
                    if (dgvFilter.Rows.Count > 0) i = dgvFilter.Rows.Count - 1;
                    UsedTable.Parameters.Remove((Int32)dgvFilter.Rows[i].Cells[0].Value);
                    LoadDataGridViewRows();
                }
                else
                {
                    SetFormText();
                    ChangesMade = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Also runs from Filter_FormClosed, so closing the window reports the same result as
        /// pressing OK.
        /// </summary>
        private void FinishFiltering()
        {
            if (ChangesMade)
            {
                // The table's grid is refreshed only when the conditions changed.
                UsedTable.RefreshDataGridView(true);
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }
        private Boolean FilterValueIsValid()
        {
            // Checks run in this order: the NULL search, then inputs that offer only fixed values,
            // then typed text; any other control type is rejected.
            if (cboRationalOperator.SelectedIndex == (int)Operator.Rational.NULL) return true;//NULL-Suche
            if (UsedControl is CheckBox || UsedColumn.DBType == SqlDbType.Bit || UsedControl is ComboBox) { return true; }
            else if (UsedControl == null || UsedControl is TextBox || UsedControl is MaskedTextBox)
            {
                String input = txtFilterValue.Text;
                if (UsedTable.Columns[ColumnNameToFilter].Type == typeof(DateTime))
                {
                    DateTime date = DateTime.MinValue;
                    // DateTime.MinValue counts as a failed parse; a parsed date is written back in
                    // short date format.
                    if (DateTime.TryParse(input, out date) && date != DateTime.MinValue)
                    {
                        txtFilterValue.Text = date.ToShortDateString();
                        return true;
                    }
                    else { txtFilterValue.Text = String.Empty; MessageBox.Show("Wert kann nicht in ein Datum formatiert werden!", "Datum", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return false; }
                }
                if (UsedTable.Columns[ColumnNameToFilter].Type == typeof(Int32))
                {
                    // Integer columns do not keep like or notlike; these are reset to the first
                    // operator before parsing.
                    if (cboRationalOperator.SelectedIndex == (int)Operator.Rational.like || cboRationalOperator.SelectedIndex == (int)Operator.Rational.notlike) { cboRationalOperator.SelectedIndex = 0; }
                    Int32 output = 0;
                    // Int32.TryParse with its default style accepts surrounding spaces, so the
                    // input " 42 " is rewritten as 42; on failure the box is set to 0 and false is
                    // returned.
                    if (Int32.TryParse(input, out output)) { txtFilterValue.Text = output.ToString(); return true; }
                    else { txtFilterValue.Text = "0"; MessageBox.Show("Wert kann nicht in ein Integer formatiert werden!", "Integer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return false; }
                }
                return true;
            }
            else { return false; }
        }
        private void AddParameter()
        {
            // Both combo boxes were filled in enum order, so each SelectedIndex maps directly to
            // its enum value.
            Operator.Conditional conditional = Operator.IntToContidional(cboConditionalOperator.SelectedIndex);
            Operator.Rational rational = Operator.IntToRational(cboRationalOperator.SelectedIndex);
            // For columns whose DB type is not NVarChar, VarChar or NText, like becomes equal and
            // notlike becomes unequal.
            if (UsedColumn.DBType != SqlDbType.NVarChar && UsedColumn.DBType != SqlDbType.VarChar && UsedColumn.DBType != SqlDbType.NText)
            {
                if (rational == Operator.Rational.notlike)
                {
                    rational = Operator.Rational.unequal;
                }
                else if (rational == Operator.Rational.like)
                {
                    rational = Operator.Rational.equal;
                }
            }
            // C# evaluates arguments left to right, so the FilterValue getter runs and sets
            // FilterDisplayValue before that property is read as the next argument.
            UsedTable.AddParameter(ColumnNameToFilter, FilterValue, FilterDisplayValue, conditional, rational, -1);
        }
        private void Filter_FormClosed(object sender, FormClosedEventArgs e)
        {
            FinishFiltering();
        }

        /// <summary>
        /// The title shows the selected column's display text and the current result count, for
        /// example Filter - Name - Ergebnise: 12.
        /// </summary>
        void SetFormText()
        {
            this.Text = "Filter - " + cboTableColumns.Text + " - Ergebnise: " + ResultCount;
        }
    }
}
