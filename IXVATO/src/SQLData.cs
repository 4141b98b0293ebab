/*
 * Turns a Table's parameters into SQL commands on the table's own connection. SQLTableData reads
 * rows into adapters, data tables, data sets, binding sources or readers, and SQLTableOperations
 * inserts, copies and counts rows. GetDataTable, GetDataSet and GetBindingSource all go through
 * GetDataAdapter. GetDataReader, NewRow and Count execute directly, so they need the connection
 * already open. NewRow prunes table.Parameters as it works, and CopyRow saves and restores them
 * around its own use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace IXVATO
{
    public static class SQLTableData
    {
        #region Get

        /// <summary>
        /// A CustomAdapter is returned unchanged and gets no parameters added. Otherwise a select
        /// is built, using the numbered select basis whenever SelectNumber is non-zero.
        /// </summary>
        public static SqlDataAdapter GetDataAdapter(Table table)
        {
            SqlDataAdapter da = new SqlDataAdapter();

            if (table.CustomAdapter == null)
            {
                string cmdBasis = SQLCommandStrings.SimpleSelectBasis;

                if (table.SelectNumber != 0)
                    cmdBasis = SQLCommandStrings.NumberSelectBasis;

                string sqlStr = SQLCommandStrings.CommandString(table, cmdBasis);
                da.SelectCommand = new SqlCommand(sqlStr, table.Connection);
                SQLCommandStrings.AddParametersToCmd(da.SelectCommand, table.Parameters);
            }
            else
            {
                da = table.CustomAdapter;
            }

            // A closed connection lets Fill open it and close it again afterwards; a connection
            // left open would stay open after the fill.
            if (table.Connection.State == ConnectionState.Open || table.Connection.State == ConnectionState.Broken)
                table.Connection.Close();

            return da;
        }

        public static DataTable GetDataTable(Table table)
        {
            DataTable dt = new DataTable();

            GetDataAdapter(table).Fill(dt);

            return dt;
        }

        public static DataSet GetDataSet(Table table)
        {
            DataSet ds = new DataSet();

            GetDataAdapter(table).Fill(ds, table.TableName);

            return ds;
        }

        public static BindingSource GetBindingSource(Table table)
        {
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = GetDataSet(table);
            // DataMember must equal the table name under which GetDataSet filled the data set.
            bindingSource.DataMember = table.TableName;
            return bindingSource;
        }

        public static SqlDataReader GetDataReader(Table table)
        {
            // Always uses the numbered select basis and leaves the connection state alone. The
            // connection stays busy with the reader until the caller closes the reader.
            SqlCommand cmd = new SqlCommand(SQLCommandStrings.CommandString(table, SQLCommandStrings.NumberSelectBasis), table.Connection);
            SQLCommandStrings.AddParametersToCmd(cmd, table.Parameters);

            // Execute the Command
            return cmd.ExecuteReader();
        }

        #endregion
    }

    static class SQLTableOperations
    {
        #region Row Operations

        /// <summary>
        /// Fügt eine neue Zeile zur Tabelle hinzu
        /// </summary>
        public static int NewRow(Table table)
        {
            StringBuilder sbColumnNames = new StringBuilder();
            StringBuilder sbParameterNames = new StringBuilder();
            List<int> parameterKeysToDelete = new List<int>();
            HashSet<Column> parameterColumns = new HashSet<Column>();   // Damit die gleichen Parameter nur einmal im insert-sql statement erscheinen
            List<Parameter> insertParameters = new List<Parameter>();

            foreach (var pair in table.Parameters)
            {
                // Only the first parameter for each column counts: it is kept when it tests
                // equality on a non-identifier column, and any other parameter is queued for
                // removal. The column is marked as seen either way, so a '>' parameter on Age
                // followed by an '=' parameter on Age drops both.
                if (parameterColumns.Add(pair.Value.Column))
                {
                    if (pair.Value.RationalOperator == Operator.Rational.equal && !pair.Value.Column.IsIdentifier)
                        insertParameters.Add(pair.Value);
                    else
                        parameterKeysToDelete.Add(pair.Key);
                }
                else
                {
                    parameterKeysToDelete.Add(pair.Key);
                }
            }

            // Do after loop
            foreach (int key in parameterKeysToDelete)
            {
                // Removing entries while enumerating the dictionary would throw, hence the second
                // loop. The removals persist in table.Parameters after NewRow returns.
                table.Parameters.Remove(key);
            }

            int loopCounter = 0;
            foreach (Parameter parameter in insertParameters)
            {
                // With parameters p1 on Name and p2 on Age, the builders end as [Name],[Age] and
                // @p1,@p2.
                string separator = (loopCounter == 0) ? string.Empty : ",";
                sbColumnNames.Append(string.Format("{0}[{1}]", separator, parameter.Column.Name));
                sbParameterNames.Append(string.Format("{0}@{1}", separator, parameter.ParameterName));
                loopCounter++;
            }

            string insertNewRow = string.Format(SQLCommandStrings.InsertBasis, table.TableName, sbColumnNames.ToString(), sbParameterNames);
            SqlCommand Command = new SqlCommand(insertNewRow, table.Connection);

            foreach (Parameter parameter in insertParameters)
            {
                Command.Parameters.Add("@" + parameter.ParameterName, parameter.Column.DBType).Value = parameter.Value;
            }

            // Leeres Insert falls nix gesetzt
            if (insertParameters.Count == 0)
            {
                Command = new SqlCommand(string.Format("INSERT INTO {0} DEFAULT VALUES", table.TableName), table.Connection);
            }

            Command.ExecuteNonQuery();
            Command.Parameters.Clear();

            // Reusing the command keeps the same session, so @@IDENTITY reports the last identity
            // value generated in that session, including one generated by triggers.
            Command.CommandText = "SELECT @@IDENTITY";

            int newlyGeneratedIdentifier = 0;
            // An identity of 42 comes back as a numeric that prints "42" and parses to 42. If the
            // session generated no identity, DBNull prints as empty, parsing fails and 0 is
            // returned.
            int.TryParse(Command.ExecuteScalar().ToString(), out newlyGeneratedIdentifier);

            return newlyGeneratedIdentifier;
        }

        /// <summary>
        /// Kopiert einen zeile mit der gegeben id
        /// </summary>
        public static int CopyRow(Table table, int ID)
        {
            // 0 is returned for an ID of 0, for a non-int identifier, or for an ID that matches no
            // row.
            if (ID == 0 || table.IdentifierColumn.Type != typeof(int))
                return 0;

            // The caller's parameters are parked in CurrentParameters so the table can be filtered
            // by ID alone and then given the copied values. The loop at the end puts them back.
            table.CurrentParameters.Clear();
            foreach (KeyValuePair<int, Parameter> parameter in table.Parameters)
            {
                table.CurrentParameters.Add(parameter.Key, parameter.Value);
            }
            table.Parameters.Clear();
            table.SetParameter(table.IdentifierColumn.Name, ID);
            DataTable dtFormFieldsValues = table.DataTable;
            table.Parameters.Clear();

            int copyIdentifier = 0;

            foreach (DataRow row in dtFormFieldsValues.Rows)
            {
                foreach (var column in table.Columns)
                {
                    if (!column.IsIdentifier)
                        table.SetParameter(column.Name, row[column.Name]);
                }
                // Create new Row
                copyIdentifier = table.NewRow();
                // Only the first returned row is copied.
                break;
            }

            table.Parameters.Clear();
            foreach (KeyValuePair<int, Parameter> parameter in table.CurrentParameters)
            {
                table.Parameters.Add(parameter.Key, parameter.Value);
            }
            return copyIdentifier;
        }

        #endregion

        #region Retrieving Information

        /// <summary>
        /// Zählt die Anzahl Zeilen der Tabelle unter berücksichtigung der Parameter
        /// </summary>
        public static int Count(Table table)
        {
            SqlCommand cmd = new SqlCommand(SQLCommandStrings.CommandString(table, SQLCommandStrings.CountBasiss), table.Connection);

            SQLCommandStrings.AddParametersToCmd(cmd, table.Parameters);
            // The cast unboxes, so the scalar must be an Int32, which COUNT(*) yields.
            return (int)cmd.ExecuteScalar();
        }

        #endregion
    }
}
