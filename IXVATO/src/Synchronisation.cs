/*
 * Brings the database schema in line with the Table classes of an assembly. Each type deriving
 * from Table is found by reflection and instantiated, and its SQL table is created when missing or
 * given any columns it lacks. Table and column names are looked up in INFORMATION_SCHEMA with any
 * schema prefix removed. CREATE and ALTER statements are assembled as text from each Column's
 * name, DBType, ValueSize, identifier flag and DefaultValue. CheckColumn and CheckDefaultValue
 * compare the stored default with the declared one and alter the column when the two differ.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

namespace IXVATO
{
    public static class Synchronisation
    {
        /// <summary>
        /// Each type is created through its public parameterless constructor. A subclass without
        /// one, or an abstract subclass, makes Activator throw, and the exception ends the loop.
        /// </summary>
        public static void CheckStructure(Assembly assembly)
        {
            foreach (var type in GetTables(assembly))
            {
                var item = Activator.CreateInstance(type);
                if (item is Table)
                {
                    Table tbl = (item as Table);
                    // Erstellt Änderungen an der Tabelle in der SQL Datenbank
                    // - Neue Spalte hinzufügen
                    CheckTableStructure(tbl);
                }
            }
        }

        /// <summary>
        /// Same as the overload above, except that the assembly is first loaded by name.
        /// </summary>
        public static void CheckStructure(string assemblyName)
        {
            foreach (var type in GetTables(assemblyName))
            {
                var item = Activator.CreateInstance(type);
                if (item is Table)
                {
                    Table tbl = (item as Table);
                    // Erstellt Änderungen an der Tabelle in der SQL Datenbank
                    // - Neue Spalte hinzufügen
                    CheckTableStructure(tbl);
                }
            }
        }

        public static List<Type> GetTables(string assemblyName)
        {
            // IsSubclassOf excludes Table itself and includes indirect subclasses.
            return Assembly.Load(assemblyName).GetTypes().Where(type => type.IsSubclassOf(typeof(Table))).ToList();
        }

        public static List<Type> GetTables(Assembly assembly)
        {
            return assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(Table))).ToList();
        }

        public static void CheckTableStructure(Table tbl)
        {
            // An existing table only gets its missing columns added; the types and defaults of
            // existing columns are not changed on this path.
            if (TableExists(tbl))
            {
                CheckTableColumns(tbl);
            }
            else
            {
                CreateTable(tbl);
            }
        }

        public static bool TableExists(Table tbl)
        {
            // Check if table already exist
            SqlCommand sqlCommand = new SqlCommand();
            string tableName = tbl.TableName;

            // Only the part after the first dot is kept: dbo.Customers becomes .Customers and then
            // Customers. A table of that name in any schema therefore counts as existing.
            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            sqlCommand.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME =@TableName ";
            sqlCommand.Connection = tbl.Connection;
            sqlCommand.Parameters.Add("@TableName", SqlDbType.NVarChar).Value = tableName;

            int returnValue = Convert.ToInt32((sqlCommand.ExecuteScalar()));

            if (returnValue > 0)
                return true;
            else
                return false;
        }

        public static void CreateTable(Table tbl)
        {
            SqlCommand sqlCommand = new SqlCommand();
            string tableName = tbl.TableName;

            // The schema prefix is dropped here too, so the table is created under the bare name
            // in the connection's default schema.
            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string sqlStatementTemplate = "CREATE TABLE {0} ({1});";
            string tableColumns = string.Empty;
            string columnSeparator;
            string columnName;
            Column column;
            bool columnIdentifier;
            string columnDBType;
            string columnValueSize;
            string columnIdentity;
            string columnDefaultValue;

            // For an identifier column Nr of type Int with no size or default, the fragment reads
            // [Nr] [Int] IDENTITY(1,1) PRIMARY KEY, give or take spaces. DBType prints as its
            // SqlDbType member name, which goes into the brackets as the type. Every fragment
            // after the first starts with a comma.
            for (int i = 0; i < tbl.Columns.Count(); i++)
            {
                columnSeparator = ",";
                if (i == 0) columnSeparator = "";  // Im erste Durchlauf keinen Separator

                column = tbl.Columns[i];
                columnName = column.Name;
                columnIdentifier = column.IsIdentifier;
                columnDBType = column.DBType.ToString();
                columnValueSize = String.Empty;
                if (column.ValueSize != null)
                    columnValueSize = column.ValueSize;

                columnIdentity = string.Empty;
                if (columnIdentifier)
                {
                    columnIdentity = " IDENTITY(1,1) PRIMARY KEY";
                }

                columnDefaultValue = column.DefaultValue;
                // An empty DefaultValue adds no clause. Otherwise its text follows DEFAULT
                // unchanged, so ((0)) becomes DEFAULT ((0)).
                if (columnDefaultValue != string.Empty)
                {
                    columnDefaultValue = "DEFAULT " + column.DefaultValue.ToString();
                }

                string columnSqlStatementTemplate = "{0} [{1}] [{2}] {3} {4} {5}";

                string columnInformation = string.Format(columnSqlStatementTemplate, columnSeparator, columnName, columnDBType, columnValueSize, columnIdentity, columnDefaultValue);
                tableColumns += columnInformation;
            }

            string sqlStatement = string.Format(sqlStatementTemplate, tableName, tableColumns);
            sqlCommand.CommandText = sqlStatement;
            sqlCommand.Connection = tbl.Connection;
            sqlCommand.ExecuteNonQuery();

            // Runs only after the CREATE has succeeded, so on this path default rows are seeded
            // only for a table that was just created.
            tbl.SetDefaultRows();
        }

        public static void CheckTableColumns(Table tbl)
        {
            // Missing columns are added in declaration order, each with its own ALTER statement.
            for (int i = 0; i < tbl.Columns.Count(); i++)
            {
                Column column = tbl.Columns[i];
                if (!ColumnExists(column))
                {
                    AddColumn(column);
                }
            }
        }

        public static bool ColumnExists(Column column)
        {
            Table tbl = column.ParentTable;
            string tableName = tbl.TableName;

            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string columnName = column.Name;

            SqlCommand sqlCommand = new SqlCommand();

            sqlCommand.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName AND COLUMN_NAME = @ColumnName";
            sqlCommand.Connection = tbl.Connection;
            sqlCommand.Parameters.Add("@TableName", SqlDbType.NVarChar).Value = tableName;
            sqlCommand.Parameters.Add("@ColumnName", SqlDbType.NVarChar).Value = columnName;

            int returnValue = Convert.ToInt32((sqlCommand.ExecuteScalar()));

            if (returnValue > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The table name is bracketed but unqualified, so the ALTER resolves it in the
        /// connection's default schema. The type, size, identity and default fragments follow in
        /// the same order CreateTable uses.
        /// </summary>
        public static void AddColumn(Column column)
        {
            Table tbl = column.ParentTable;

            SqlCommand sqlCommand = new SqlCommand();

            string tableName = tbl.TableName;
            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string columnName = column.Name;
            {
                bool columnIdentifier = column.IsIdentifier;
                string columnDBType = column.DBType.ToString();
                string columnValueSize = String.Empty;
                if (column.ValueSize != null)
                    columnValueSize = column.ValueSize.ToString();

                string columnIdentity = String.Empty;

                if (columnIdentifier)
                {
                    columnIdentity = " IDENTITY(1,1) PRIMARY KEY";
                }

                string columnDefaultValue = column.DefaultValue.ToString();
                if (columnDefaultValue != String.Empty)
                {
                    columnDefaultValue = "DEFAULT " + column.DefaultValue.ToString();
                }

                string sqlString = string.Format("ALTER TABLE [{0}] ADD [{1}] {2} {3} {4} {5} ", tableName, columnName, columnDBType, columnValueSize, columnIdentity, columnDefaultValue);

                sqlCommand.CommandText = sqlString;
                sqlCommand.Connection = tbl.Connection;

                sqlCommand.ExecuteNonQuery();
            }
            // A non-empty RenamedFrom then copies the old column's values into the added column.
            if (column.RenamedFrom != String.Empty)
            {
                RenameColumn(column);
            }
        }

        /// <summary>
        /// Checks only the column's default; type, size and identity are not compared.
        /// </summary>
        public static void CheckColumn(Column column)
        {
            // Default Value
            CheckDefaultValue(column);
        }

        /// <summary>
        /// The RenamedFrom column is left in place with its values, and nothing is copied when
        /// RenamedFrom is empty.
        /// </summary>
        public static void RenameColumn(Column column)
        {
            Table tbl = column.ParentTable;

            SqlCommand sqlCommand = new SqlCommand();

            string tableName = tbl.TableName;
            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string columnName = column.Name;
            string renamedFromColumnName = column.RenamedFrom;
            if (renamedFromColumnName != String.Empty)
            {
                // Sets the Name column to the value of the RenamedFrom column in every row. Both
                // columns must exist, and the names are not bracketed.
                string sqlString = string.Format("UPDATE {0} SET {2} = {1}", tableName, renamedFromColumnName, columnName);

                sqlCommand.CommandText = sqlString;
                sqlCommand.Connection = tbl.Connection;

                sqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the default as SQL Server stores it. It returns an empty string when the column
        /// has no default or does not exist, because Convert.ToString turns both null and DBNull
        /// into an empty string.
        /// </summary>
        public static string ColumnDefaultValue(Column column)
        {
            Table tbl = column.ParentTable;
            string tableName = tbl.TableName;

            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string columnName = column.Name;

            SqlCommand sqlCommand = new SqlCommand();
            sqlCommand.CommandText = "SELECT COLUMN_DEFAULT FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName AND COLUMN_NAME = @ColumnName";
            sqlCommand.Connection = tbl.Connection;
            sqlCommand.Parameters.Add("@TableName", SqlDbType.NVarChar).Value = tableName;
            sqlCommand.Parameters.Add("@ColumnName", SqlDbType.NVarChar).Value = columnName;

            return Convert.ToString(sqlCommand.ExecuteScalar());
        }

        /// <summary>
        /// When RenamedFrom is set, this only copies values from the old column and changes no
        /// default. Identifier columns are skipped. Any other column is altered with its type, size
        /// and default text.
        /// </summary>
        public static void ChangeColumnDefaultValue(Column column)
        {
            Table tbl = column.ParentTable;

            SqlCommand sqlCommand = new SqlCommand();

            string tableName = tbl.TableName;
            if (tableName.Contains("."))
                tableName = tableName.Substring(tableName.IndexOf(".")).Replace(".", "");

            string columnName = column.Name;
            if (column.RenamedFrom != String.Empty)
            {
                RenameColumn(column);
            }
            else
            {
                bool columnIdentifier = column.IsIdentifier;
                string columnDBType = column.DBType.ToString();
                string columnValueSize = String.Empty;
                if (column.ValueSize != null)
                    columnValueSize = column.ValueSize.ToString();

                string columnIdentity = String.Empty;
                if (columnIdentifier)
                {
                    columnIdentity = " IDENTITY(1,1) PRIMARY KEY";
                }
                else
                {
                    string columnDefaultValue = column.DefaultValue.ToString();
                    if (columnDefaultValue != String.Empty)
                    {
                        columnDefaultValue = "DEFAULT " + column.DefaultValue.ToString();
                    }

                    string sqlString = string.Format("ALTER TABLE [{0}] ALTER COLUMN [{1}] {2} {3} {4}  ", tableName, columnName,
                        columnDBType, columnValueSize, columnDefaultValue); 

                    sqlCommand.CommandText = sqlString;
                    sqlCommand.Connection = tbl.Connection;

                    sqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// SQL Server reports stored defaults in its own parenthesized form, so DEFAULT 0 comes
        /// back as ((0)). A DefaultValue written as 0 therefore never matches, and the column is
        /// altered on every check. A column with no default and an empty DefaultValue compares
        /// equal and is left alone.
        /// </summary>
        public static void CheckDefaultValue(Column column)
        {
            if (ColumnDefaultValue(column) != column.DefaultValue) ChangeColumnDefaultValue(column);
        }
    }
}
