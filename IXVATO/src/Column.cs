/*
 * Describes database columns of a Table and drives both SQL reads and writes and DataGridView
 * setup from them. Column holds one column's SQL type and size, default expression, grid display
 * settings and bound WinForms control. It runs aggregate and update queries through the parent
 * table's connection and parameters, and copies edits from bound controls into the grid's current
 * row. Columns is the ordered list a Table fills through typed Add helpers. All of those helpers
 * end in one general Add, which assigns positions and records the identifier column.
 * AddColumnsToDataGridView then configures each column's stored grid-column object, so controls
 * should be bound before that call for combo and button columns to pick up their data source and
 * look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace IXVATO
{

    /// <summary>
    /// Columns are equal when their names match, so same-named columns of different tables count as
    /// equal. Most members are plain settings read later by Columns.AddColumnToDataGridView. The
    /// aggregate and Value getters instead query the database on every read.
    /// </summary>
    public class Column : IEquatable<Column>
    {
        #region field

        //----------------------identity

        private string _Name;
        /// <summary>
        /// Columns.Add sets this to the list count before insertion, so it is the zero-based list
        /// position: the third column added gets 2.
        /// </summary>
        private int _Index; // index in the Table
        /// <summary>
        /// Starts equal to Index. AddColumnToDataGridView uses it as DisplayIndex for text box
        /// columns, and Btn_Click passes it as the column index of the cell event it builds.
        /// </summary>
        private int _DgvIndex; // column index in dataGridView
        /// <summary>
        /// Assigned by BindToControl. Also used by the Columns control indexer and to copy combo
        /// data source and button look into the grid column.
        /// </summary>
        private Control _Control;
        private int _SettingsID;
        private Table _ParentTable;
        /// <summary>
        /// Sum, Max, Avg and Min only keep the last result of their getter; every read resets the
        /// field to 0 and queries again.
        /// </summary>
        private float _Sum;
        private float _Max;
        private float _Avg;
        private float _Min;
        /// <summary>
        /// The Value getter overwrites this with what it reads, so a value stored through the
        /// setter is not what the getter returns.
        /// </summary>
        private string _Value = null; // value of a specific row
        /// <summary>
        /// Text appended to the SQL type, such as "(50)" from AddTextBox or "(MAX)" from
        /// AddMAXTextBox; empty for types that take no size.
        /// </summary>
        private string _ValueSize = null;      // one-dimensional size parameter of the database type
        /// <summary>
        /// Used as the parameter type in Save and SaveForFilter, so the values passed there must
        /// fit it.
        /// </summary>
        private SqlDbType _DBType = SqlDbType.NVarChar;
        private Type _Type = typeof(string);
        private bool _Visible = true;
        private int _Width = 100;
        /// <summary>
        /// Kept as an SQL default expression string such as "((0))", as the checkbox, combo and
        /// float helpers set it.
        /// </summary>
        private string _DefaultValue = string.Empty;    // default value of the database column
        private string _HeaderText = string.Empty;


        /// <summary>
        /// Holds the actual grid column instance: AddColumnToDataGridView configures and adds this
        /// same object, choosing its branch by the runtime type.
        /// </summary>
        private object _ColumnType = new DataGridViewTextBoxColumn(); // default type
        private bool _ReadOnly = false;
        private bool _IsIdentifier = false;
        private string _RenamedFrom = string.Empty; // old name of the column, needed if the columnname was changed from one version to another 
        private bool _DeleteColumn = false; // the column should be deleted from the Settings table
        private string _CellFormat = null;
        /// <summary>
        /// Stored as object but cast back to DataGridViewContentAlignment when the grid column is
        /// built, so any other value makes that cast throw.
        /// </summary>
        private object _DataGridViewCellAligment = DataGridViewContentAlignment.MiddleLeft; // this type should be same like for the DataGridViewCellStyle constructor! It's currently working with the Windows application datagridview...
        private bool _AllowFilter = true; // the filter should operate on this column
        private bool _SyncColorToControl = true; // the color of a specific control is allowed to set by the datagrid

        #endregion

        #region properties
        public string ValueSize { get { return _ValueSize; } set { _ValueSize = value; } }
        public bool DeleteColumn { get { return _DeleteColumn; } set { _DeleteColumn = value; } }
        public string RenamedFrom { get { return _RenamedFrom; } set { _RenamedFrom = value; } }

        // properties for calculating facilities with SQL

        public float Sum
        {
            // Each read builds a SUM query for this column through SQLCommandStrings and adds the
            // parent table's current parameters, so the result follows whatever filter those
            // parameters hold. Any exception is logged and the getter returns 0.
            get
            {
                _Sum = 0;
                try
                {
                    string sql = SQLCommandStrings.SumCommandString(ParentTable, Name);
                    SqlCommand cmd = new SqlCommand(sql, ParentTable.Connection);
                    SQLCommandStrings.AddParametersToCmd(cmd, ParentTable.Parameters);
                    // A SQL NULL result comes back as DBNull, whose ToString is an empty string;
                    // TryParse then fails and leaves 0. A null scalar makes ToString throw, which
                    // ends in the catch and also returns 0.
                    string o = (cmd.ExecuteScalar()).ToString();
                    // The bool result of TryParse is not checked; a failed parse sets the field to
                    // 0.
                    float.TryParse(o, out _Sum);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name, "", false);
                }
                return _Sum;
            }
        }

        public float Max
        {
            // Same flow as Sum with a MAX query. The setter only writes the field, which the next
            // read resets and overwrites.
            get
            {
                _Max = 0;
                try
                {
                    string sql = SQLCommandStrings.MaxCommandString(ParentTable, Name);
                    SqlCommand cmd = new SqlCommand(sql, ParentTable.Connection);
                    SQLCommandStrings.AddParametersToCmd(cmd, ParentTable.Parameters);
                    string o = (cmd.ExecuteScalar()).ToString();
                    float.TryParse(o, out _Max);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name, "", false);
                }
                return _Max;
            }
            set
            {
                _Max = value;
            }
        }
        public float Avg
        {
            // Same flow as Sum with an AVG query; the text is parsed with the current culture's
            // number format.
            get
            {
                _Avg = 0;
                try
                {
                    string sql = SQLCommandStrings.AvgCommandString(ParentTable, Name);
                    SqlCommand cmd = new SqlCommand(sql, ParentTable.Connection);
                    SQLCommandStrings.AddParametersToCmd(cmd, ParentTable.Parameters);
                    string o = (cmd.ExecuteScalar()).ToString();
                    float.TryParse(o, out _Avg);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name, "", false);
                }
                return _Avg;
            }
            set
            {
                _Avg = value;
            }
        }
        public float Min
        {
            // Same flow as Sum with a MIN query; errors and unparsable results give 0.
            get
            {
                _Min = 0;
                try
                {
                    string sql = SQLCommandStrings.MinCommandString(ParentTable, Name);
                    SqlCommand cmd = new SqlCommand(sql, ParentTable.Connection);
                    SQLCommandStrings.AddParametersToCmd(cmd, ParentTable.Parameters);
                    string o = (cmd.ExecuteScalar()).ToString();
                    float.TryParse(o, out _Min);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name, "", false);
                }
                return _Min;
            }
            set
            {
                _Min = value;
            }
        }

        // the table which contents the column
        public Table ParentTable { get { return _ParentTable; } set { _ParentTable = value; } }
        public bool IsIdentifier { get { return _IsIdentifier; } set { _IsIdentifier = value; } }
        public int SettingsID { get { return _SettingsID; } set { _SettingsID = value; } }
        public string Name { get { return _Name; } set { _Name = value; } }
        public int Index { get { return _Index; } set { _Index = value; } }
        public int DgvIndex { get { return _DgvIndex; } set { _DgvIndex = value; } }
        public SqlDbType DBType { get { return _DBType; } set { _DBType = value; } }
        public Type Type { get { return _Type; } set { _Type = value; } }
        public bool Visible { get { return _Visible; } set { _Visible = value; } }
        public int Width { get { return _Width; } set { _Width = value; } }
        public string DefaultValue { get { return _DefaultValue; } set { _DefaultValue = value; } }

        // the control that is bind to this column
        public Control Control { get { return _Control; } set { _Control = value; } }
        public string HeaderText { get { return _HeaderText; } set { _HeaderText = value; } }

        // the type od the column like DataGridViewTextBoxColumn or DataGridViewComboBox
        public object ColumnType { get { return _ColumnType; } set { _ColumnType = value; } }
        public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; } }

        // the value that this column in this dataReader has (dataReader has one column and 1 row!)
        public string Value
        {
            // Reads the parent table's DataReader to the end. With several rows the last row's
            // value wins, and with no rows the result is an empty string. The reader is closed
            // afterwards, so every read of this property needs the table to hand out a fresh
            // reader.
            get
            {
                _Value = string.Empty;
                SqlDataReader reader = ParentTable.DataReader;
                while (reader.Read())
                {
                    // The name lookup throws IndexOutOfRangeException when the result set has no
                    // column with this Name.
                    _Value = reader[Name].ToString();
                }

                reader.Close();


                return _Value;
            }

            set { _Value = value; }
        }
        public string CellFormat { get { return _CellFormat; } set { _CellFormat = value; } }
        public object DataGridViewCellAligment { get { return _DataGridViewCellAligment; } set { _DataGridViewCellAligment = value; } }
        public bool AllowFilter { get { return _AllowFilter; } set { _AllowFilter = value; } }
        public bool SyncColorToControl { get { return _SyncColorToControl; } set { _SyncColorToControl = value; } }
        #endregion

        #region Methods

        /// <summary>
        /// Fetches this column's value from the row whose ID equals the argument, using the table's
        /// DataReader filtered by an ID parameter. Returns an empty string when the collection has
        /// no "ID" column or no row matches.
        /// </summary>
        public string ValueForID(int ID)
        {
            string value = string.Empty;
            if (!ParentTable.Columns.ColumnExists("ID"))
                return string.Empty;
            // Clearing removes every parameter the table held. After this call, Sum, Max, Avg, Min
            // and SaveForFilter run against the single-ID filter until the parameters are set
            // again.
            ParentTable.Parameters.Clear();
            ParentTable.SetParameter("ID", ID);
            SqlDataReader reader = ParentTable.DataReader;
            // If several rows match, the last one read is returned.
            while (reader.Read())
            {
                value = reader[Name].ToString();
            }

            reader.Close();



            return value;



        }



        /// <summary>
        /// Writes one value to the row picked out by identifierName and identifierValue in the
        /// given table. It then records the change when the parent table has the change protocol
        /// enabled. Identifier columns return at once, so the key itself is never rewritten here.
        /// </summary>
        public void Save(Table table, object identifierValue, object newValue, string identifierName = "ID", SqlDbType identifiertype = SqlDbType.Int) // Save the value modified in the GUI to Database
        {
            if (IsIdentifier)    // dont save Identifiers
                return;
            // {0} is the table name, {1} this column and {2} the key column. For TableName
            // "Orders", Name "Qty" and the default key, the result is "UPDATE Orders SET Qty=@Qty
            // WHERE [ID]=@ID ".
            string sql = "UPDATE {0} SET {1}=@{1} WHERE [{2}]=@{2} ";
            sql = string.Format(sql, table.TableName, Name, identifierName);

            SqlCommand cmd = new SqlCommand(sql, table.Connection);
            // Parameter names must match the @ markers built above. The value is typed by DBType
            // and the key by identifiertype, which defaults to Int.
            cmd.Parameters.Add("@" + Name, DBType).Value = newValue;
            cmd.Parameters.Add("@" + identifierName, identifiertype).Value = identifierValue;

            cmd.ExecuteNonQuery();
            // The protocol flag comes from ParentTable even though the update ran on the table
            // argument.
            if (ParentTable.AllowUserChangeProtocol)
                Change.SaveChange(ParentTable, newValue.ToString(), Name);
        }

        /// <summary>
        /// Sets this column to one value on whatever rows the parent table's current parameters
        /// select. The statement comes from SQLCommandStrings.UpdateCommandString and receives the
        /// new value plus those parameters. Unlike Save, it does not skip identifiers and writes no
        /// change protocol.
        /// </summary>
        public void SaveForFilter(object value) // Save the value modified in the GUI to Database
        {

            string sql = SQLCommandStrings.UpdateCommandString(ParentTable, Name);
            SqlCommand cmd = new SqlCommand(sql, ParentTable.Connection);
            cmd.Parameters.Add("@" + Name, DBType).Value = value;
            SQLCommandStrings.AddParametersToCmd(cmd, ParentTable.Parameters);

            cmd.ExecuteNonQuery();

        }


        /// <summary>
        /// Stores the control and subscribes the handler that copies its value into the grid. Text,
        /// masked, check and combo boxes push on Validated, after focus leaves; a DateTimePicker
        /// pushes on every ValueChanged; a Button goes through the table's button-click path. Each
        /// call adds a new subscription, so binding the same control twice runs its handler twice.
        /// Unsupported control types are still stored in Control but only show a warning.
        /// </summary>
        public void BindToControl(Control control)
        {
            Control = control;
            if (control is TextBox)
            {
                TextBox tb = control as TextBox;
                tb.Validated += new EventHandler(TxtBox_Validated);
            }
            else if (control is CheckBox)
            {
                CheckBox cb = control as CheckBox;
                cb.Validated += new EventHandler(ChkBox_Validated);

            }
            else if (control is ComboBox)
            {
                ComboBox cbo = control as ComboBox;
                cbo.Validated += new EventHandler(CboBox_Validated);

            }
            else if (control is MaskedTextBox)
            {
                MaskedTextBox mtb = control as MaskedTextBox;
                mtb.Validated += new EventHandler(MtxtBox_Validated);
            }
            else if (control is DateTimePicker)
            {
                DateTimePicker dtp = control as DateTimePicker;
                dtp.ValueChanged += new EventHandler(DtpBox_ValueChanged);
            }

            else if (control is Button)
            {
                Button btn = control as Button;
                btn.Click += new EventHandler(Btn_Click);
            }






            else
                MessageBox.Show("Control not implemented! Kontakt the administrator", "Control implementatiuon", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Writes the picker's DateTime into this column's cell of the grid's current row, and does
        /// nothing when there is no current row. Because it runs on ValueChanged, the cell follows
        /// every change, not only when focus leaves.
        /// </summary>
        void DtpBox_ValueChanged(object sender, EventArgs e)
        {
            DataGridViewRow dgvRow = ParentTable.DataGridView.CurrentRow;
            if (dgvRow != null)
            {
                // Cells[Name] relies on the grid column's Name equalling this column's Name, which
                // AddColumnToDataGridView sets.
                DataGridViewCell dgvCell = dgvRow.Cells[Name];
                dgvCell.Value = ((DateTimePicker)sender).Value;
            }

        }





        /// <summary>
        /// Copies the masked box's Text into the current row's cell once the control has validated.
        /// </summary>
        private void MtxtBox_Validated(object sender, EventArgs e)
        {
            DataGridViewRow dgvRow = ParentTable.DataGridView.CurrentRow;
            if (dgvRow != null)
            {
                DataGridViewCell dgvCell = dgvRow.Cells[Name];
                dgvCell.Value = ((MaskedTextBox)sender).Text;
            }
        }

        private void CboBox_Validated(object sender, EventArgs e)
        {
            DataGridViewRow dgvRow = ParentTable.DataGridView.CurrentRow;
            if (dgvRow != null)
            {

                DataGridViewCell dgvCell = dgvRow.Cells[Name];
                // SelectedValue is the ValueMember value, not the shown text, and is null when
                // nothing is selected.
                dgvCell.Value = ((ComboBox)sender).SelectedValue;
            }
        }


        private void ChkBox_Validated(object sender, EventArgs e)
        {
            DataGridViewRow dgvRow = ParentTable.DataGridView.CurrentRow;
            if (dgvRow != null)
            {
                DataGridViewCell dgvCell = dgvRow.Cells[Name];
                // Checked is a bool, matching the Bit columns that AddCheckBox creates.
                dgvCell.Value = ((CheckBox)sender).Checked;
            }
        }

        private void TxtBox_Validated(object sender, EventArgs e)
        {
            DataGridViewRow dgvRow = ParentTable.DataGridView.CurrentRow;
            if (dgvRow != null)
            {
                DataGridViewCell dgvCell = dgvRow.Cells[Name];
                dgvCell.Value = ((TextBox)sender).Text;
            }
        }

        /// <summary>
        /// Turns a click on a bound form button into the table's grid button handling, passing the
        /// column's grid index and the current cell's row. Nothing happens when the grid has no
        /// current cell.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            DataGridViewCell cell = ParentTable.DataGridView.CurrentCell;
            string buttonColumnName = string.Empty;
            // Scans every column, so each column bound to this same button triggers its own
            // ButtonClick call.
            foreach (var clmn in ParentTable.Columns)
            {
                if (sender == clmn.Control)
                {
                    if (cell != null)
                    {
                        buttonColumnName = clmn.Name;// ColumnName of the button;
                        // The lookup by name returns the first column with that name, and its
                        // DgvIndex becomes the event's column index.
                        ParentTable.ButtonClick(sender, new DataGridViewCellEventArgs(ParentTable.Columns[buttonColumnName].DgvIndex, cell.RowIndex));
                    }
                }
            }








        }

        #endregion

        #region IEuatable                        // columns are compared by their name
        /// <summary>
        /// Names are compared with ordinal, case-sensitive string equality; null is never equal.
        /// </summary>
        public bool Equals(Column other)
        {
            if (other == null)
                return false;
            return (this.Name == other.Name);
        }
        #endregion


    }
    /// <summary>
    /// Ordered list of Column objects with lookup by position, name or bound control; list order
    /// decides Index and DgvIndex in Add. Subclasses fill in the empty virtual hooks for grid
    /// order, settings-table checks and saving.
    /// </summary>
    public class Columns : IEnumerable<Column>
    {

        #region fields
        /// <summary>
        /// Replaceable through the columns property; Index and DgvIndex values already set on
        /// columns stay as they were.
        /// </summary>
        private List<Column> _columns = new List<Column>();
        #endregion

        #region indexer
        public List<Column> columns { get { return _columns; } set { _columns = value; } }
        public Column this[int index]
        {
            get
            {
                // An index at or past the end gives null instead of throwing; the setter has no
                // such check.
                if (index < columns.Count()) return columns[index];
                else return null;
            }
            set
            {
                columns[index] = value;
            }
        }
        public Column this[string name]          // indexer
        {
            get
            {
                // Linear search: the first column with the given name wins, and an unknown name
                // gives null.
                for (int i = 0; i < columns.Count; i++)
                {
                    if (columns[i].Name == name)
                        return columns[i];


                }
                return null;
            }

        }
        public Column this[Control control]              // indexer
        {
            get
            {
                // Compares references, so only the exact control instance passed to BindToControl
                // matches.
                for (int i = 0; i < columns.Count; i++)
                {
                    if (columns[i].Control == control)
                        return columns[i];
                }
                return null;
            }

        }
        #endregion

        #region Methods

        /// <summary>
        /// Appends the column as is; unlike the general Add, it sets neither ParentTable, Index nor
        /// DgvIndex.
        /// </summary>
        public void Add(Table table, Column column)                        // adds an already configured column
        {
            columns.Add(column);

        }
        /// <summary>
        /// Builds a read-only Int identifier column with text box cells; the general Add then makes
        /// it the table's IdentifierColumn.
        /// </summary>
        public void AddID(Table table, string name = "ID", bool visible = false, string headerText = "Nr", int width = 100, bool allowFilter = true)                        // adding identifying column which is also an integerbox!
        {

            Add(table, name, typeof(int), string.Empty, string.Empty, string.Empty, false, SqlDbType.Int, visible, headerText, width, new DataGridViewTextBoxColumn(), true, true, null, true);

        }

        /// <summary>
        /// Builds a Bit column with default "((0))", checkbox cells and filtering off.
        /// </summary>
        public void AddDeleted(Table table, string name = "Deleted", bool visible = false, string headerText = "Deleted", int width = 100, bool allowFilter = true)                        // adding the checkbox column that marks deleted rows
        {

            Add(table, name, typeof(bool), "((0))", string.Empty, string.Empty, false, SqlDbType.Bit, visible, headerText, width, new DataGridViewCheckBoxColumn(), false, false, null, false);

        }
        /// <summary>
        /// Adds ID before Deleted, so on an empty collection they take positions 0 and 1.
        /// </summary>
        public void AddDefaultColumns(Table table, bool IDVisible = false, string IDHeaderText = "Nr", int width = 100)  // one step method for adding identifycation- and marking column to tables
        {

            AddID(table, "ID", IDVisible, IDHeaderText, width, true);
            AddDeleted(table, "Deleted", false, "Deleted", 100, true);

        }

        /// <summary>
        /// An Int value shown through a DataGridViewComboBoxColumn, whose lookup list comes from
        /// the bound ComboBox when the grid is built.
        /// </summary>
        public void AddComboBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", bool readOnly = false, bool deleteColumn = false, string defaultvalue = "((0))", bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                        // adding a combobox column with an integer value
        {

            Add(table, name, typeof(int), defaultvalue, string.Empty, renamedFrom, deleteColumn, SqlDbType.Int, visible, headerText, width, new DataGridViewComboBoxColumn(), readOnly, false, null, allowFilter, syncColorToControl, cellAligment);

        }

        /// <summary>
        /// When no alignment is passed, checkbox cells are centred instead of taking the general
        /// MiddleLeft default.
        /// </summary>
        public void AddCheckBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "((0))", bool readOnly = false, bool deleteColumn = false, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)   // add a checkbox for Boolean typed values
        {

            Add(table, name, typeof(bool), defaultValue, string.Empty, renamedFrom, deleteColumn, SqlDbType.Bit, visible, headerText, width, new DataGridViewCheckBoxColumn(), readOnly, false, null, allowFilter, syncColorToControl, cellAligment == null ? DataGridViewContentAlignment.MiddleCenter : cellAligment);      // add

        }

        /// <summary>
        /// The size becomes "(" + size + ")": the default 50 gives "(50)".
        /// </summary>
        public void AddTextBox(Table table, string name, string headerText = null, int size = 50, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                       // adding a simple textbox olnly with MAX Size param
        {

            Add(table, name, typeof(string), defaultValue, "(" + size.ToString() + ")", renamedFrom, deleteColumn, SqlDbType.NVarChar, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment);

        }

        /// <summary>
        /// Uses size "(MAX)" and passes no cell format.
        /// </summary>
        public void AddMAXTextBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                       // get no indexed field, do not used to search values, only for informations
        {

            Add(table, name, typeof(string), defaultValue, "(MAX)", renamedFrom, deleteColumn, SqlDbType.NVarChar, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, null, allowFilter, syncColorToControl, cellAligment);


        }

        /// <summary>
        /// Int column with no size and an empty default, where the float helper defaults to
        /// "((0))".
        /// </summary>
        public void AddIntBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                       // adding a textbox column for integer values
        {

            Add(table, name, typeof(int), defaultValue, string.Empty, renamedFrom, deleteColumn, SqlDbType.Int, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment);

        }

        /// <summary>
        /// Pairs SqlDbType.Float with the .NET float type and defaults to "((0))".
        /// </summary>
        public void AddFloatBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "((0))", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                       // adding a textbox column for float values
        {

            Add(table, name, typeof(float), defaultValue, string.Empty, renamedFrom, deleteColumn, SqlDbType.Float, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment);

        }

        /// <summary>
        /// SqlDbType.Date with DateTime values, centred unless another alignment is passed.
        /// </summary>
        public void AddDateBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                        // adding a column for date values
        {
            Add(table, name, typeof(DateTime), defaultValue, string.Empty, renamedFrom, deleteColumn, SqlDbType.Date, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment == null ? DataGridViewContentAlignment.MiddleCenter : cellAligment);

        }


        /// <summary>
        /// SqlDbType.DateTime with DateTime values, centred unless another alignment is passed.
        /// </summary>
        public void AddDateTimeBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                        // adding a column for date and time values
        {

            Add(table, name, typeof(DateTime), defaultValue, string.Empty, renamedFrom, deleteColumn, SqlDbType.DateTime, visible, headerText, width, new DataGridViewTextBoxColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment == null ? DataGridViewContentAlignment.MiddleCenter : cellAligment);

        }

        /// <summary>
        /// An NVarChar(50) button column. Its caption, flat style and back colour come from the
        /// bound Button when the grid is built.
        /// </summary>
        public void AddButtonBox(Table table, string name, string headerText = null, int width = 100, bool visible = true, string renamedFrom = "", string defaultValue = "", bool readOnly = false, bool deleteColumn = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                        // adding a button column
        {

            Add(table, name, typeof(string), defaultValue, "(50)", renamedFrom, deleteColumn, SqlDbType.NVarChar, visible, headerText, width, new DataGridViewButtonColumn(), readOnly, false, cellFormat, allowFilter, syncColorToControl, cellAligment == null ? DataGridViewContentAlignment.MiddleCenter : cellAligment);

        }
        /// <summary>
        /// Every typed helper except Add(table, column) ends here. A null columnType becomes a new
        /// text box column, a null header becomes the name, and a null alignment becomes
        /// MiddleLeft. An identifier column is also set as table.IdentifierColumn, and a later
        /// identifier replaces an earlier one.
        /// </summary>
        public void Add(Table table, string name, Type type, string defaultValue, string size, string renamedFrom = "", bool deleteColumn = false, SqlDbType dbType = SqlDbType.NVarChar, bool visible = true, string headerText = null, int width = 100, object columnType = null, bool readOnly = false, bool isIdentifier = false, string cellFormat = null, bool allowFilter = true, bool syncColorToControl = true, object cellAligment = null)                        // general method for every column
        {
            columnType = columnType == null ? new DataGridViewTextBoxColumn() : columnType;
            Column column = new Column();
            column.ParentTable = table;
            // Read before columns.Add below, so it is the new column's zero-based position, e.g.
            // ID 0 and Deleted 1 after AddDefaultColumns.
            column.DgvIndex = this.columns.Count;
            column.Visible = visible;
            column.Width = width;
            column.Name = name;
            column.DBType = dbType;
            column.Index = columns.Count;
            column.Type = type;
            column.ReadOnly = readOnly;
            column.IsIdentifier = isIdentifier;
            column.ColumnType = columnType;
            column.DefaultValue = defaultValue;
            column.ValueSize = size;
            column.RenamedFrom = renamedFrom;
            column.DeleteColumn = deleteColumn;
            column.CellFormat = cellFormat;
            column.AllowFilter = allowFilter;
            column.SyncColorToControl = syncColorToControl;
            column.DataGridViewCellAligment = cellAligment == null ? DataGridViewContentAlignment.MiddleLeft : cellAligment;
            column.HeaderText = (headerText != null ? headerText : name);
            if (isIdentifier)
                table.IdentifierColumn = column;
            columns.Add(column);



        }
        /// <summary>
        /// Adds grid columns in list order, then calls SetDataGridViewColumnOrder so a subclass can
        /// rearrange them once all exist. Call it after BindToControl so combo and button columns
        /// can copy settings from their controls.
        /// </summary>
        public void AddColumnsToDataGridView(DataGridView dataGridView)
        {

            foreach (var item in this.columns)
            {
                AddColumnToDataGridView(item, dataGridView);
            }
            SetDataGridViewColumnOrder(dataGridView);
        }
        /// <summary>
        /// Configures the Column's own grid-column object and adds it to the grid; a type matching
        /// none of the four branches is not added. Every branch turns sorting off and sets
        /// DataPropertyName and Name to the column name, so data binding and Cells[Name] find it.
        /// </summary>
        private void AddColumnToDataGridView(Column column, DataGridView dataGridView)
        {
            if (column.ColumnType is DataGridViewTextBoxColumn)
            {
                DataGridViewTextBoxColumn clmn = (DataGridViewTextBoxColumn)column.ColumnType;
                clmn.DataPropertyName = column.Name;
                clmn.HeaderText = column.HeaderText;
                clmn.Name = column.Name;
                // Only text box columns get DisplayIndex from DgvIndex; the other kinds keep the
                // position the grid gives them.
                clmn.DisplayIndex = column.DgvIndex;
                clmn.Visible = column.Visible;
                clmn.Width = column.Width;
                clmn.ReadOnly = column.ReadOnly;
                clmn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)column.DataGridViewCellAligment;
                if (column.CellFormat != null)
                    clmn.DefaultCellStyle.Format = column.CellFormat;
                clmn.SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView.Columns.Add(clmn);
            }
            else if (column.ColumnType is DataGridViewCheckBoxColumn)
            {
                DataGridViewCheckBoxColumn clmn = (DataGridViewCheckBoxColumn)column.ColumnType;
                clmn.DataPropertyName = column.Name;
                clmn.HeaderText = column.HeaderText;
                clmn.Name = column.Name;
                clmn.Visible = column.Visible;
                clmn.Width = column.Width;
                clmn.ReadOnly = column.ReadOnly;
                clmn.SortMode = DataGridViewColumnSortMode.NotSortable;
                clmn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)column.DataGridViewCellAligment;
                dataGridView.Columns.Add(clmn);
            }
            else if (column.ColumnType is DataGridViewComboBoxColumn)
            {
                DataGridViewComboBoxColumn clmn = (DataGridViewComboBoxColumn)column.ColumnType;
                // With DisplayStyle Nothing, the cell shows its text without a drop-down button
                // while not being edited.
                clmn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                clmn.DataPropertyName = column.Name;
                clmn.HeaderText = column.HeaderText;
                clmn.Name = column.Name;
                clmn.Visible = column.Visible;
                clmn.Width = column.Width;
                clmn.ReadOnly = column.ReadOnly;
                clmn.SortMode = DataGridViewColumnSortMode.NotSortable;
                clmn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)column.DataGridViewCellAligment;

                // Shares data source, value member and display member with the bound ComboBox, so
                // the cell shows the same text as the form control.
                if ((ComboBox)column.Control != null)
                {
                    clmn.ValueMember = ((ComboBox)column.Control).ValueMember;
                    clmn.DisplayMember = ((ComboBox)column.Control).DisplayMember;
                    clmn.DataSource = ((ComboBox)column.Control).DataSource;
                }

                dataGridView.Columns.Add(clmn);
            }
            else if (column.ColumnType is DataGridViewButtonColumn)
            {
                DataGridViewButtonColumn clmn = (DataGridViewButtonColumn)column.ColumnType;
                clmn.DataPropertyName = column.Name;
                clmn.HeaderText = column.HeaderText;
                clmn.Name = column.Name;
                clmn.Visible = column.Visible;
                clmn.Width = column.Width;
                clmn.ReadOnly = column.ReadOnly;
                clmn.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Every cell shows the column's Text instead of its bound value.
                clmn.UseColumnTextForButtonValue = true;
                clmn.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)column.DataGridViewCellAligment;
                if ((Button)column.Control != null)
                {
                    clmn.Text = ((Button)column.Control).Text;
                    clmn.FlatStyle = ((Button)column.Control).FlatStyle;
                    clmn.DefaultCellStyle.BackColor = ((Button)column.Control).BackColor;
                }

                dataGridView.Columns.Add(clmn);

            }

        }




        // virtual methods for doing table-specific and sometime sensitive calculations
        public virtual void SetDataGridViewColumnOrder(DataGridView dataGridView) { }
        /// <summary>
        /// Called by nothing in this class; subclasses override these hooks to compare the columns
        /// with a settings table and add missing entries.
        /// </summary>
        public virtual void CheckExistanceInSettingsTable(Table settingsTable) { }
        public virtual void CheckExistanceOfColumnInSettingsTable(Table settingsTable, DataTable dtSettingsTable, EnumerableRowCollection<DataRow> SettingsTable, int index) { }
        public virtual void AddColumnToTableSettings(Table settingsTable, int index, string columnName) { }

        /// <summary>
        /// Empty here; subclasses supply the saving logic.
        /// </summary>
        public virtual void LocalSave(Table inpuTable) { }

        public virtual void ServerSave(Table inputTable, Table tblSettings) { }


        // get the count of the internal list col
        public int Count()
        {
            // Number of columns in the underlying list.
            return columns.Count;
        }

        // checking if the column exists in the column collection
        public bool ColumnExists(string columnName)
        {
            // Linear search by exact name through the int indexer.
            for (int i = 0; i < columns.Count; i++)
            {
                if (this[i].Name == columnName)
                    return true;
            }
            return false;

        }


        IEnumerator IEnumerable.GetEnumerator()                      // about the iEnumerable - interface: because of making the collection overrideable for comparing and looping
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Walks the underlying list lazily; changing the list during the loop makes the List
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<Column> GetEnumerator()
        {
            foreach (Column c in columns)
            {
                yield return c;
            }
        }
        #endregion

    }
}
