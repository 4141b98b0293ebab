/*
 * Wraps one database table for a WinForms grid. The constructor names the table after the runtime
 * class and asks the virtual AddColumnsToTable and SetDefaultParameters to fill in columns and
 * filters. An int-keyed dictionary of Parameter objects holds the WHERE filters. The data
 * properties (DataTable, DataSet, DataAdapter, BindingSource, DataReader, Count) call SQLTableData
 * or SQLTableOperations again on every read, so each read reflects the filters set at that moment.
 * ChangeProtocol is a table that lists logged changes. ChangeProtocolForm shows those entries for
 * the table it is given and that table's CurrentID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace IXVATO
{
	/// <summary>
	/// Object representing a ForenIXVATO-SQL-Table
	/// self creating and working with the database
	/// </summary>
    public class Table : DgvAdapter, IDisposable
	{

		#region properties

		public string TableName { get; set; }
		public Column IdentifierColumn { get; set; }
		/// <summary>
		/// on binding, display names are translated and used as headers and labels
		/// if not set, use the names of the table and columns
		/// </summary>
		public string DisplayName
		{ get
            {
				// Both null and empty count as unset, so assigning "" makes the header fall back
				// to TableName again.
				if (_DisplayName == null || _DisplayName == string.Empty)
					return TableName;
				else
					return _DisplayName;

            }
			set
            {
				_DisplayName = value;
            }
		}
		public SqlConnection Connection
		{
			get
			{

				try
				{
					this._Connection = SQLConnectionAdapter.OpenConnection( _Connection );
				}
				catch (Exception e)
				{
					// The error protocol's own failed open is not logged, as logging writes to the
					// error protocol again; its AddError reports the failure.
					if ( this is ErrorProtocol ) throw;
					ErrorLog.Log( e, new StackFrame(), true, this.GetType().Name );
				}

				return _Connection;
			}
			set
			{
				this._Connection = value;
			}
		}
		public Columns Columns { get => _Columns; set => _Columns = value; }
		public DataGridView DataGridView { get => _DataGridView; set => _DataGridView = value; }
		public bool RowHeadersVisible { get => _RowHeadersVisible; set => _RowHeadersVisible = value; }

		/// <summary>
		/// parameters for WHERE clause in SQL-SELECT
		/// </summary>
		public Dictionary<int, Parameter> Parameters { get => _Parameters; set => _Parameters = value; }
		internal Dictionary<int, Parameter> CurrentParameters { get => _CurrentParameters; set => _CurrentParameters = value; }

		/// <summary>
		/// if not set, select a maximum of 100.000 rows from database
		/// </summary>
		public int SelectNumber
		{
			get
			{
				// Zero means unset and is replaced by 100000 and stored, so assigning 0 restores
				// the default; other values, negatives included, pass through unchanged.
				if ( _SelectNumber == 0 )
					_SelectNumber = 100000;

				return _SelectNumber;
			}
			set
			{
				_SelectNumber = value;
			}
		}
		public string Orderer
		{
			get
			{
				// An empty or null order is replaced by "ID" and stored, so an unconfigured table
				// sorts by its ID column.
				if ( _Orderer == null || _Orderer == string.Empty )
					_Orderer = "ID";

				return _Orderer;
			}
			set
			{
				_Orderer = value;
			}
		}
		public string DefaultOrderer
		{
			get
			{
				if (_Orderer == null || _Orderer == string.Empty)
					_Orderer = "ID";

				return _DefaultOrderer;
			}
			set
			{
				_DefaultOrderer = value;
			}
		}
		public string Selector
		{
			get
			{
				// An unset selector becomes "*", so every column is selected.
				if ( _Selector == null || _Selector == string.Empty )
					_Selector = "*";

				return _Selector;
			}
			set
			{
				_Selector = value;
			}
		}
		/// <summary>
		/// SELECT + WHERE + ORDER -Clause
		/// </summary>
		internal string Command { get => _Command; set => _Command = value; }

		internal BindingSource BindingSource
		{
			get
			{
				// Every get rebuilds the binding source through SQLTableData and overwrites the
				// field, so a value given to the setter lasts only until the next read;
				// DataAdapter, DataSet and DataTable below work the same way.
				_BindingSource = SQLTableData.GetBindingSource( this );

				return _BindingSource;
			}
			set
			{
				_BindingSource = value;
			}
		}
		public SqlDataAdapter DataAdapter
		{
			get
			{
				_DataAdapter = SQLTableData.GetDataAdapter( this );

				return _DataAdapter;
			}
			set
			{
				_DataAdapter = value;
			}

		}
		public DataSet DataSet
		{
			get
			{
				_DataSet = SQLTableData.GetDataSet( this );

				return _DataSet;
			}
			set
			{
				_DataSet = value;
			}
		}
		public DataTable DataTable
		{
			get
			{
				_DataTable = SQLTableData.GetDataTable( this );

				return _DataTable;
			}
			set
			{
				_DataTable = value;
			}
		}
		public SqlDataReader DataReader
		{
			get
			{
				// Each read asks SQLTableData for a new reader, and the setter's field is not what
				// is returned; callers close the reader themselves, as ComboBoxForFilter does.
				return SQLTableData.GetDataReader( this );
			}
			set
			{
				this._DataReader = value;
			}
		}
		public SqlDataAdapter CustomAdapter { get => _CustomAdapter; set => _CustomAdapter = value; }

		public int Count
		{
			get
			{
				// Goes to SQLTableOperations on every access, so repeated reads each run a count
				// against the current state.
				return SQLTableOperations.Count( this );
			}
		}
		public int CurrentID
		{
			get { return _CurrentID; }
			set
			{
				_CurrentID = value;
			}
		}
		public int CurrentRowIndex
		{
			get { return _CurrentRowIndex; }
			set
			{
				_CurrentRowIndex = value;
			}
		}
		public int CurrentColumnIndex
		{
			get { return _CurrentColumnIndex; }
			set
			{
				_CurrentColumnIndex = value;
			}
		}
		public DataGridViewRow CurrentRow
		{
			get
			{
				// Re-read from the grid at CurrentRowIndex on every get, so the setter's value is
				// replaced on the next read and the grid must already hold that row.
				_CurrentRow = _DataGridView.Rows[CurrentRowIndex];

				return _CurrentRow;
			}
			set
			{
				_CurrentRow = value;
			}
		}

		public bool AllowUserToSaveOrder { get => _AllowUserToSaveOrder; set => _AllowUserToSaveOrder = value; }
		public bool AllowUserSettings { get => _AllowUserSettings; set => _AllowUserSettings = value; }
		public bool AllowUserToFilter { get => _AllowUserToFilter; set => _AllowUserToFilter = value; }
		public bool AllowUserToDeleteRow { get => _AllowUserToDeleteRow; set => _AllowUserToDeleteRow = value; }
		public bool AllowUserToAddRow { get => _AllowUserToAddRow; set => _AllowUserToAddRow = value; }
		public bool AllowUserChangeProtocol {get => _AllowUserChangeProtocol; set => _AllowUserChangeProtocol = value; }
		public bool AllowUserReportExport { get => _AllowUserReportExport; set => _AllowUserReportExport = value; }
        public bool AllowuserToCopyRow 
        { 
            get
            {
                // Until the setter runs once, copying follows AllowUserToAddRow; after any
                // assignment, _CustomCopySetting pins it to the value set.
                if (_CustomCopySetting)
                {
                    return _AllowuserToCopyRow;
                }
                else
                {
                    return _AllowUserToAddRow;
                }
            }
            set
            {
                _CustomCopySetting = true;
                _AllowuserToCopyRow = value; 
            }
        }

		#endregion

		#region fields

		string _DisplayName;
		SqlConnection _Connection;
		DataGridView _DataGridView;
		int _SelectNumber;
		string _Orderer;
		string _DefaultOrderer;
		string _Selector;
		string _Command;
		BindingSource _BindingSource;
		SqlDataAdapter _DataAdapter;
		DataSet _DataSet;
		DataTable _DataTable;
		SqlDataReader _DataReader;
		SqlDataAdapter _CustomAdapter;
		int _CurrentRowIndex;
		int _CurrentColumnIndex;
		DataGridViewRow _CurrentRow;
		/// <summary>
		/// Field initializers run before any constructor body, so the column list and both
		/// parameter dictionaries already exist when the constructor calls the virtual setup
		/// methods.
		/// </summary>
		Columns _Columns = new Columns();
		bool _RowHeadersVisible = false;
		Dictionary<int, Parameter> _Parameters = new Dictionary<int, Parameter>();
		Dictionary<int, Parameter> _CurrentParameters = new Dictionary<int, Parameter>();
		int _CurrentID = 0;
		bool _AllowUserToAddRow = false;
		bool _AllowUserToDeleteRow = false;
		bool _AllowUserToFilter = false;
		bool _AllowUserSettings = false;
		bool _AllowUserToSaveOrder = false;
		bool _AllowUserChangeProtocol = true;
		bool _AllowUserReportExport = true;
        bool _AllowuserToCopyRow = false;
        bool _CustomCopySetting = false;

        #endregion fields

        #region constructors

		public Table()
		{
			// The name comes from the runtime type, so a subclass ChangeProtocol maps to
			// "dbo.ChangeProtocol".
			this.TableName = "dbo." + this.GetType().Name;
			this.ParentTable = this;
			// These virtual calls run derived overrides before the derived constructor body, so
			// anything a subclass assigns in its own constructor, such as ChangeProtocol's
			// Connection, is not set yet inside them.
			this.AddColumnsToTable();
			this.SetDefaultParameters();
		}

        #endregion constructors

		public void Dispose()
		{
			// Goes through the Connection property, so SQLConnectionAdapter.OpenConnection runs
			// before Close.
			this.Connection.Close();
		}

		public void AddParameter( Column column, object value, string displayValue = "", Operator.Conditional conditional = Operator.Conditional.AND, Operator.Rational rational = Operator.Rational.equal, int groupID = -1 )
		{ 
			// A value that does not parse as the column's type is dropped without notice and no
			// parameter is added.
			if ( !TypeValidated( column, value ) )
				return;

			// Takes the lowest free key: with keys {0, 1, 3} present, i becomes 2.
			int i = 0;
			while ( this.Parameters.ContainsKey( i ) )
				i++;

			Parameter par = new Parameter();
			par.Column = column;
			par.ConditionalOperator = conditional;
			par.RationalOperator = rational;
			// The key makes SQL parameter names distinct, e.g. column "Start-Date" at key 2 gives
			// "StartDate2".
			par.ParameterName = column.Name.Replace( "-", "" ) + i;
			par.Value = value;
			// Without an explicit group each parameter is its own group, keyed like the parameter
			// itself.
			par.GroupID = groupID == -1 ? i : groupID;
			// The display text is derived only when none is passed; bit columns show the German
			// words, so true becomes "Wahr".
			if (displayValue == "" && value != null)
            {
				displayValue = value.ToString();
				if (column.DBType == SqlDbType.Bit)
					displayValue = value.ToString() == "True" ? "Wahr" : "Falsch";
			}
			par.DisplayValue = displayValue;
			this.Parameters.Add( i, par );
		}

		bool TypeValidated( Column column, object value )
		{
			// DBNull passes for every column type.
			if ( value == DBNull.Value )
				return true;

			if (column != null)
			{
				Type columnType = column.Type;

				// Each typed branch parses value.ToString(), e.g. "12.5" fails for an int column
				// but passes for double; types not listed are always accepted, and a null column
				// is rejected below.
				if (columnType == typeof(DateTime))
				{
					DateTime dt = DateTime.MinValue;
					if (!DateTime.TryParse(value.ToString(), out dt))
						return false;
				}
				else if (columnType == typeof(int))
				{
					int result = 0;
					if (!int.TryParse(value.ToString(), out result))
						return false;
				}
				else if (columnType == typeof(double))
				{
					double result = 0;
					if (!double.TryParse(value.ToString(), out result))
						return false;
				}
				else if (columnType == typeof(float))
				{
					float result = 0;
					if (!float.TryParse(value.ToString(), out result))
						return false;
				}
				else if (columnType == typeof(bool))
				{
					bool result = false;
					if (!bool.TryParse(value.ToString(), out result))
						return false;
				}

				return true;

			} else
            {
				return false;
            }
			
		}

		public void AddParameter( string columnName, object value, string displayValue = "", Operator.Conditional conditional = Operator.Conditional.AND, Operator.Rational rational = Operator.Rational.equal, int groupID = -1 )
		{
			AddParameter( this.Columns[columnName], value, displayValue, conditional, rational, groupID );
		}

		public void RemoveParameter( int index )
		{
			if ( this.Parameters.ContainsKey( index ) )
				this.Parameters.Remove( index );
		}

		public void RemoveParameter( string columnName )
		{
			// Only the first parameter on the column is removed; the break also ends the
			// enumeration, which could not continue after the dictionary changed.
			foreach ( KeyValuePair<int, Parameter> pair in this.Parameters )
			{
				if ( columnName == pair.Value.Column.Name )
				{
					RemoveParameter( pair.Key );
					break;
				}
			}
		}

		public void SetParameter( string columnName, object newValue, int groupID = -1 )
		{
			int counter = 0;

			// With a group given, the existing filters stay and a new OR condition joins that
			// group, e.g. two values allowed for one column.
			if ( groupID != -1 )
            {
				AddParameter( columnName, newValue, "", Operator.Conditional.OR, Operator.Rational.equal, groupID );
				return;
            }

			List<int> deleters = new List<int>();

			// Every parameter on the column gets the new value and GroupID is set to the passed
			// groupID, -1 on this path.
			foreach ( KeyValuePair<int, Parameter> pair in this.Parameters )
			{
				if ( columnName == pair.Value.Column.Name )
				{
					pair.Value.Value = newValue;
					pair.Value.GroupID = groupID;

					// Matches after the first are only collected here and removed after the loop,
					// because a dictionary can't be changed while it is enumerated; one filter per
					// column remains.
					if ( counter > 0 )
						deleters.Add( pair.Key );

					counter++;
				}
			}

			foreach ( int d in deleters )
            {
				RemoveParameter( d );
			}

			// No existing filter on the column means a new AND/equal parameter is added.
			if ( counter == 0 )
				AddParameter( columnName, newValue );
		}

		public void SetParameter( int columnIndex, object newValue )
		{
				SetParameter( this.Columns[columnIndex].Name, newValue );
		}

		public void ChangeParameter( Column column, object newValue )
		{
			SetParameter( column.Name, newValue );
		}

		public void ChangeParameter( int key, object newValue )
		{
			if ( this.Parameters.ContainsKey( key ) )
				this.Parameters[key].Value = newValue;
		}

		public int GetParameterKey( string columnName )
		{
			foreach ( KeyValuePair<int, Parameter> pair in this.Parameters )
			{
				if ( columnName == pair.Value.Column.Name )
					return pair.Key;
			}

			// When no parameter uses the column, 1000 is returned instead of a key.
			return 1000;
		}

		public virtual void SetDefaultParameters()
		{
			List<int> deleters = new List<int>();

			// Removes filters on columns that allow user filtering and keeps the rest; overrides
			// call this first and then add their own defaults.
			foreach (KeyValuePair<int, Parameter> parPair in this.Parameters)
			{
				if (parPair.Value.Column.AllowFilter)
					deleters.Add(parPair.Key);
			}

			foreach (int d in deleters)
			{
				this.Parameters.Remove(d);
			}
		}

		public void Save(object sender, int rowIndex, int columnIndex, object value, string identifierName = "ID" )
		{
			// The grid column's Name must match a Columns entry, and the identifier cell must hold
			// a boxed int, as the cast below needs.
			DataGridViewColumn c = this.DataGridView.Columns[columnIndex];
			
			if ( c != null ) 
			{
				string colName = c.Name;
				Type t = this.Columns[colName].Type;

				int identifier = (int)this.DataGridView.Rows[rowIndex].Cells[identifierName].Value;

				this.Columns[colName].Save( this, identifier, value, identifierName );

				// Only edits coming from the grid copy the new cell value into the column's bound
				// control.
				if ( sender is DataGridView )
				{
					Control con = this.Columns[colName].Control;
					DataGridViewCell cell = this.DataGridView.Rows[rowIndex].Cells[columnIndex];

					this.CellValueToControlValue( con, cell, t );
					
				}
			}
		}

		public int NewRow()
		{
			return SQLTableOperations.NewRow( this );
		}

		[Obsolete("Old method, use ComboBox() or ComboBoxForFilter()")]
		public ComboBox GetComboBox( string valueMember, string displayMember, string[] falseColumns, bool simpleDD = true )
		{
			ComboBox cb = new ComboBox();

			// All filters, defaults included, are cleared, so the list is read unfiltered up to
			// SelectNumber rows.
			this.Parameters.Clear();

			cb.DataSource = this.DataTable;
			cb.ValueMember = valueMember;
			cb.DisplayMember = displayMember;

			cb.DropDownStyle = ComboBoxStyle.DropDown;
			if ( simpleDD )
				cb.DropDownStyle = ComboBoxStyle.Simple;

			cb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			cb.AutoCompleteSource = AutoCompleteSource.CustomSource;
			cb.AutoCompleteCustomSource = AutoComplete.GetAutocompleteStringCollection( this, displayMember, falseColumns );

			return cb;
		}

		public TextBox GetTextBoxWithAutoComplete( string columnName )
		{ 
			TextBox tb = new TextBox();

			tb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
			tb.AutoCompleteCustomSource = AutoComplete.GetAutocompleteStringCollection(this, columnName, (string[])null);

			return tb;
		}

		public ComboBox ComboBox( string displayMember = "Name", string valueMember = "ID", bool deleted = false )
		{
			// Replaces every existing filter with the single Deleted filter before building the
			// list.
			this.Parameters.Clear();

			this.SetParameter( "Deleted", deleted );
			this.Orderer = displayMember;

			return ComboBoxForFilter(displayMember, valueMember);
		}

		public ComboBox ComboBoxForFilter(string displayMember = "Name", string valueMember = "ID")
		{
			ComboBox cb = new ComboBox();

			this.Orderer = displayMember;

			DataTable dt = new DataTable();
			dt.Columns.Add( "ValueMember", typeof( int ) );
			dt.Columns.Add( "DisplayMember", typeof( string ) );

			SqlDataReader dr = this.DataReader;
			// A blank entry with value 0 comes first, so the box can show no choice.
			dt.Rows.Add( 0, " " );

			Dictionary<int, string> vdPairs = new Dictionary<int, string>();

			while ( dr.Read() )
			{
				int value = 0;
				// Values that do not parse as int become 0.
				int.TryParse( dr[valueMember].ToString(), out value );
				string display = dr[displayMember].ToString();

				// Only the first display text for each value is kept; later rows with the same
				// value are skipped.
				if ( !vdPairs.ContainsKey( value ) )
                {
					vdPairs.Add( value, display );
					dt.Rows.Add( value, display );
				}
			}
			// Closing the reader releases it; a new one is fetched on the next DataReader read.
			dr.Close();

			cb.DataSource = dt;
			cb.ValueMember = "ValueMember";
			cb.DisplayMember = "DisplayMember";
			cb.AutoCompleteSource = AutoCompleteSource.ListItems;
			cb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			
			return cb;
		}	

		public string Value( string columnName, int identifier, string identifierName = "ID" )
		{
			// All filters are cleared first, so the identifier filter is the only one set when the
			// column's Value is read; the caller's previous filters are lost.
			this.Parameters.Clear();

			this.SetParameter( identifierName, identifier );

			return this.Columns[columnName].Value;
		}
        
		public virtual void LoadSettingsFromSettingsTable()
		{
			ColumnSettings.LoadSettingsFromSettingsTable( this );
		}

		public virtual void SetDataGridViewColumnOrder()
		{
			ColumnSettings.SetDataGridViewColumnOrder( this );
		}

		public virtual void SetDefaultRows()
		{ }
    }

    //tables user
    public class ChangeProtocol : Table
	{
		public ChangeProtocol()
		{
			// This runs after the base constructor has already called AddColumnsToTable and
			// SetDefaultParameters.
			this.Connection = new SqlConnection( Properties.Settings.Default.Connection );
			this.AllowUserToFilter = true;		
		}

		public override void AddColumnsToTable()
		{
			this.Columns.AddDefaultColumns(this, false, "Nr", 100);
			this.Columns.AddTextBox( this, "TableName", null, 100, 100, false, "", "", false, false, null, false, true );			
			this.Columns.AddComboBox(this, "UserID", Language.GetString(LStrings.User), 200, true, "", true, false, "((0))", true, true);
			this.Columns.AddIntBox( this, "TableID", null, 100, false, "", "", false, false, null, false, true );
			// ColumnName uses a combo box column, so ChangeProtocolForm can bind the source
			// table's column names to it.
			this.Columns.Add( this, "ColumnName", typeof(string), "", "(50)", "", false, SqlDbType.NVarChar, true, Language.GetString( LStrings.Field ), 200, new DataGridViewComboBoxColumn(), true, false, null, true, true, null );
			this.Columns.AddMAXTextBox(this, "Value", Language.GetString(LStrings.Value), 300, true, "", "", true, false, true, true);
			this.Columns.AddDateTimeBox( this, "ChangeTime", Language.GetString( LStrings.Time ), 200, true, "", "(getdate())", true, false, null, true, true );
		}

		public override void SetDefaultParameters()
		{
			// Keeps the base cleanup, then filters out rows marked deleted.
			base.SetDefaultParameters();

			this.AddParameter( this.Columns["Deleted"], false);

		}
	}

	/// <summary>
	/// Form for showing the ChangeProtocol
	/// Must be Opened with an Table as Argument
	/// </summary>
	public class ChangeProtocolForm : Form
	{


		ChangeProtocol tblChangeProtocol = new ChangeProtocol();
		Users tblUsers = new Users();

		/// <summary>
		/// The table whose history is shown; it belongs to the caller and is not disposed by this
		/// form.
		/// </summary>
		Table ProtocolTable = null;

		private System.ComponentModel.IContainer components = null;
		private NumericUpDown nudSelectNumber;
		private Label lblShow;
		private DataGridView dgvChangeProtocol;
		private Button btnRefresh;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			// Disposes only the two tables this form created.
			if ( disposing )
			{
				tblChangeProtocol.Dispose();
				tblUsers.Dispose();
			}
			base.Dispose( disposing );
		}

		public ChangeProtocolForm( Table tbl )
		{
			InitializeComponent();

			ProtocolTable = tbl;

			this.Text = Language.GetString(LStrings.ChangeProtocol) + " - " + tbl.CurrentID.ToString();

			lblShow.Text = Language.GetString( LStrings.Show ) + ":";
			btnRefresh.Text = Language.GetString( LStrings.Refresh );

			// Limits the log to the newest rows in the chosen order, as many as the numeric box
			// shows.
			tblChangeProtocol.SelectNumber = ( int )nudSelectNumber.Value;

			// Narrows the log to entries for this table and the record currently selected in it.
			tblChangeProtocol.AddParameter( "TableName", tbl.TableName );
			tblChangeProtocol.AddParameter( "TableID", tbl.CurrentID );

			// Registered before BindTableToDataGridView is called, so it is in place for any raise
			// during that binding.
			tblChangeProtocol.OnBindingColumnsToControls += tblChangeProtocol_OnBindingColumnsToControls;

			tblChangeProtocol.BindTableToDataGridView( dgvChangeProtocol );
		}

		private void tblChangeProtocol_OnBindingColumnsToControls( object sender )
		{
			ComboBox cbColName = new ComboBox();

			DataTable colTable = new DataTable();
			colTable.Columns.Add( "Name", typeof( string ) );
			colTable.Columns.Add( "HeaderText", typeof( string ) );

			// Lists the source table's column names with their headers, sorted by header text, so
			// stored names display as readable headers.
			foreach ( Column c in this.ProtocolTable.Columns )
			{
				colTable.Rows.Add( c.Name, c.HeaderText );
			}

			DataView dataView = colTable.DefaultView;
			dataView.Sort = "[HeaderText] ASC";
			colTable = dataView.ToTable();

			cbColName.DataSource = colTable;
			cbColName.DisplayMember = "HeaderText";
			cbColName.ValueMember = "Name";

			// Each call builds a new user combo box through Users.ComboBox, which clears that
			// table's filters and keeps only non-deleted users.
			tblChangeProtocol.Columns["UserID"].BindToControl( tblUsers.ComboBox( "Name", "ID" ) );
			tblChangeProtocol.Columns["ColumnName"].BindToControl( cbColName );
		}

		private void btnRefresh_Click( object sender, EventArgs e )
		{
			// The row limit is read again here because the constructor took it only once.
			tblChangeProtocol.SelectNumber = ( int )nudSelectNumber.Value;
			tblChangeProtocol.RefreshDataGridView( true );
		}

		/// <summary>
		/// The numeric box allows 10 to 10000 rows and starts at 50, which the constructor copies
		/// into SelectNumber.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ChangeProtocolForm ) );
			this.nudSelectNumber = new System.Windows.Forms.NumericUpDown();
			this.lblShow = new System.Windows.Forms.Label();
			this.dgvChangeProtocol = new System.Windows.Forms.DataGridView();
			this.btnRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)( this.nudSelectNumber ) ).BeginInit();
			((System.ComponentModel.ISupportInitialize)( this.dgvChangeProtocol ) ).BeginInit();
			this.SuspendLayout();
			//
			// nudSelectNumber
			//
			this.nudSelectNumber.Location = new System.Drawing.Point( 113, 18 );
			this.nudSelectNumber.Maximum = new decimal( new int[] {
            10000,
            0,
            0,
            0} );
			this.nudSelectNumber.Minimum = new decimal( new int[] {
            10,
            0,
            0,
            0} );
			this.nudSelectNumber.Name = "nudSelectNumber";
			this.nudSelectNumber.Size = new System.Drawing.Size( 80, 28 );
			this.nudSelectNumber.TabIndex = 1;
			this.nudSelectNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudSelectNumber.Value = new decimal( new int[] {
            50,
            0,
            0,
            0} );
			//
			// lblShow
			//
			this.lblShow.Location = new System.Drawing.Point( 1, 19 );
			this.lblShow.Name = "lblShow";
			this.lblShow.Size = new System.Drawing.Size( 106, 24 );
			this.lblShow.TabIndex = 2;
			this.lblShow.Text = "Anzeigen:";
			this.lblShow.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// dgvChangeProtocol
			//
			this.dgvChangeProtocol.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.dgvChangeProtocol.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvChangeProtocol.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvChangeProtocol.Location = new System.Drawing.Point( 1, 58 );
			this.dgvChangeProtocol.Name = "dgvChangeProtocol";
			this.dgvChangeProtocol.RowTemplate.Height = 24;
			this.dgvChangeProtocol.Size = new System.Drawing.Size( 1173, 563 );
			this.dgvChangeProtocol.TabIndex = 3;
			//
			// btnRefresh
			//
			this.btnRefresh.Location = new System.Drawing.Point( 210, 10 );
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size( 169, 41 );
			this.btnRefresh.TabIndex = 4;
			this.btnRefresh.Text = "Aktualisieren";
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new System.EventHandler( this.btnRefresh_Click );
			//
			// ChangeProtocolForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 120F, 120F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size( 1173, 622 );
			this.Controls.Add( this.btnRefresh );
			this.Controls.Add( this.dgvChangeProtocol );
			this.Controls.Add( this.lblShow );
			this.Controls.Add( this.nudSelectNumber );
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.Icon = ( ( System.Drawing.Icon )( resources.GetObject( "$this.Icon" ) ) );
			this.MinimizeBox = false;
			this.Name = "ChangeProtocolForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Ändrungsprotokoll";
			((System.ComponentModel.ISupportInitialize)( this.nudSelectNumber ) ).EndInit();
			((System.ComponentModel.ISupportInitialize)( this.dgvChangeProtocol ) ).EndInit();
			this.ResumeLayout( false );

		}
	}

}
