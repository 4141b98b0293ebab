/*
 * Builds the suggestion lists that WinForms autocomplete controls use, by reading rows from a
 * Table through a data reader. Each method opens the reader, copies one or more columns of every
 * row into an AutoCompleteStringCollection, closes the reader and returns the collection. Most of
 * them first change the table's Parameters, so the Table object is shared state and keeps those
 * parameters after the call. In single-column lists, Date columns are turned into short date
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace IXVATO
{
    public static class AutoComplete
    {
        /// <summary>
        /// prepare a controls AutoCompleteStringCollection with the contents for a table
        /// </summary>
        /// <param name="inputTable">Table used for source</param>
        /// <param name="columnName">name of column used foe source</param>
        /// <param name="notIncludedParameters">gives option to remove specific parameters</param>
        /// <returns>AutocompleteStringCollection of the contents of the column named "columnName" of the table</returns>
        public static AutoCompleteStringCollection GetAutocompleteStringCollection(Table inputTable, string columnName, string[] notIncludedParameters = null)
        {
            AutoCompleteStringCollection acs = new AutoCompleteStringCollection();
            // Any parameters the caller set on the table are dropped. Only the listed columns
            // whose Type is Boolean get a false parameter. Names of columns of other types are
            // skipped.
            inputTable.Parameters.Clear();
            if (notIncludedParameters != null)
            {
                foreach (string column in notIncludedParameters)
                {
                    if (inputTable.Columns[column].Type == typeof(Boolean))
                        inputTable.AddParameter(inputTable.Columns[column], false);
                }
            }

            var dr = SQLTableData.GetDataReader(inputTable);
            while (dr.Read())
            {
                string AutocompleteString = dr[columnName].ToString();
                // For Date columns the text is reparsed. A value that fails to parse leaves date
                // at DateTime.MinValue and becomes an empty string. A value that parses becomes
                // the current culture's short date.
                if (inputTable.Columns[columnName].DBType == SqlDbType.Date)
                {
                    DateTime date = DateTime.MinValue;
                    DateTime.TryParse(AutocompleteString, out date);
                    if (date != DateTime.MinValue)
                    {
                        AutocompleteString = date.ToShortDateString();
                    }
                    else
                    {
                        AutocompleteString = String.Empty;
                    }
                }
                // Duplicate strings are skipped, so each value appears once, in first-seen order.
                if (!acs.Contains(AutocompleteString))
                    acs.Add(AutocompleteString);
            }
            dr.Close();



            return acs;
        }

        /// <summary>
        /// Wraps the single name in a one-element array and uses the array overload.
        /// </summary>
        public static AutoCompleteStringCollection GetAutocompleteStringCollection(Table inputTable, string columnname, string notIncludedParameter)
        {
            return GetAutocompleteStringCollection(inputTable, columnname, new[] { notIncludedParameter });
        }

        public static AutoCompleteStringCollection GetAutocompleteStringCollection(Table inputTable, string columnName, bool clearTable)
        {
            AutoCompleteStringCollection acs = new AutoCompleteStringCollection();
            if (clearTable)
                inputTable.Parameters.Clear();

            var dr = SQLTableData.GetDataReader(inputTable);
            while (dr.Read())
            {
                string AutocompleteString = dr[columnName].ToString();
                if (inputTable.Columns[columnName].DBType == SqlDbType.Date)
                {
                    DateTime date = DateTime.MinValue;
                    DateTime.TryParse(AutocompleteString, out date);
                    if (date != DateTime.MinValue)
                    {
                        AutocompleteString = date.ToShortDateString();
                    }
                    else
                    {
                        AutocompleteString = String.Empty;
                    }
                }
                acs.Add(AutocompleteString);
            }
            dr.Close();


            return acs;
        }

        /// <summary>
        /// The names given split into two groups. Names that are columns supply values, and all
        /// other names are used as literal separators. The k-th separator follows the k-th column,
        /// wherever it stood in the array. Example: {"Name", ", ", "City"} with a row A/B gives "A"
        /// + ", " + "B" = "A, B".
        /// </summary>
        public static AutoCompleteStringCollection GetCombinedStringCollection(Table inputTable, string[] columnNames)
        {
            AutoCompleteStringCollection returnCollection = new AutoCompleteStringCollection();
            inputTable.Parameters.Clear();
            List<string> columList = new List<string>();
            List<string> notcolumList = new List<string>();
            for (int i = 0; i < columnNames.Length; i++)
            {
                if (inputTable.Columns.ColumnExists(columnNames[i]))
                    columList.Add(columnNames[i]);
                else
                    notcolumList.Add(columnNames[i]);

            }

            // Uses the table's own DataReader property, not SQLTableData.GetDataReader.
            var dr = inputTable.DataReader;

            while (dr.Read())
            {
                string line = string.Empty;
                int pos = 0;
                foreach (string item in columList)
                {
                    line += dr[item];
                    // Same as pos < notcolumList.Count. Once the separators run out, later columns
                    // are joined with nothing between them.
                    if ((notcolumList.Count - 1 >= pos))
                        line += notcolumList[pos];
                    pos++;
                }
                returnCollection.Add(line);
            }
            dr.Close();
            return returnCollection;
        }
    }
}
