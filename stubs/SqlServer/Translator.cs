// Part of the SQL Server stand-in (see Program.cs): turns the T-SQL that the project sends into SQLite's
// dialect, for what SQLite lacks - TOP, dbo., IDENTITY(1,1) PRIMARY KEY, (MAX), getdate(), @@IDENTITY,
// INFORMATION_SCHEMA.TABLES and .COLUMNS, ALTER TABLE ... ADD - and SQLite's errors into SQL Server's.
using System;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    class SqlError : Exception
    {
        public readonly int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    static class Translator
    {
        const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        const string Now = "datetime('now','localtime')";
        const string TextTypes = @"(?<![\[\w])(NVarChar|VarChar|NChar|Char|NText|Text)\b(?!\])(\s*\(\s*\d+\s*\))?";

        /// <summary>
        /// INFORMATION_SCHEMA as views of SQLite's own catalogue, made on each connection; names
        /// compare without case, as under SQL Server's default collation.
        /// </summary>
        public const string SchemaViews =
            "CREATE TEMP VIEW IF NOT EXISTS [INFORMATION_SCHEMA.TABLES] AS " +
            "SELECT 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE " +
            "FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'; " +
            "CREATE TEMP VIEW IF NOT EXISTS [INFORMATION_SCHEMA.COLUMNS] AS " +
            "SELECT 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, c.name COLLATE NOCASE AS COLUMN_NAME, " +
            "c.cid + 1 AS ORDINAL_POSITION, replace(c.dflt_value, \"" + Now + "\", 'getdate()') AS COLUMN_DEFAULT, c.type AS DATA_TYPE " +
            "FROM main.sqlite_master m JOIN pragma_table_info(m.name) c WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%';";

        public static string Translate(string sql)
        {
            if (Regex.IsMatch(sql, @"\bALTER\s+COLUMN\b[^;]*\bDEFAULT\b", Options))
                throw new SqlError(156, "Incorrect syntax near the keyword 'DEFAULT'.");
            if (Regex.IsMatch(sql, @"\bALTER\s+COLUMN\b", Options))
                throw new SqlError(50000, "ALTER COLUMN is not supported by this SQL Server stand-in.");

            sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", string.Empty, Options);
            // After an insert into a table with no identity column, SQL Server's @@IDENTITY is
            // NULL, while last_insert_rowid() still gives that row's rowid.
            sql = Regex.Replace(sql, @"@@IDENTITY\b", "last_insert_rowid()", Options);
            sql = Regex.Replace(sql, @"\bDEFAULT\s+getdate\s*\(\s*\)", "DEFAULT (" + Now + ")", Options);
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", Now, Options);
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.(TABLES|COLUMNS)\b", m => "[INFORMATION_SCHEMA." + m.Groups[1].Value.ToUpperInvariant() + "]", Options);

            if (Regex.IsMatch(sql, @"^\s*(CREATE\s+TABLE|ALTER\s+TABLE)\b", Options))
            {
                sql = Regex.Replace(sql, @"\[?\bInt\b\]?\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s*PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
                sql = Regex.Replace(sql, @"\(\s*MAX\s*\)", string.Empty, Options);
                // "[Name] [NVarChar]" -> "[Name] NVarChar": the type is no name.
                sql = Regex.Replace(sql, @"(\]\s+)\[(\w+)\]", "$1$2");
                // SQLite's NOCASE folds only ASCII letters, so here 'Ä' and 'ä' in text columns
                // compare as different, while SQL Server's default case-insensitive collation
                // treats them as equal.
                sql = Regex.Replace(sql, TextTypes, "$0 COLLATE NOCASE", Options);
                sql = Regex.Replace(sql, @"^(\s*ALTER\s+TABLE\s+\S+\s+ADD)\s+(?!COLUMN\b)", "$1 COLUMN ", Options);
            }
            return TopToLimit(sql);
        }

        /// <summary>
        /// "SELECT TOP n ..." becomes "SELECT ... LIMIT n", the LIMIT at the end of that SELECT: the
        /// closing parenthesis of its level, a semicolon, or the end.
        /// </summary>
        static string TopToLimit(string sql)
        {
            Regex top = new Regex(@"\bSELECT\s+TOP\s*(\(\s*(\d+)\s*\)|(\d+))\s*", Options);
            Match match;
            while ((match = top.Match(sql)).Success)
            {
                string count = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
                StringBuilder builder = new StringBuilder(sql);
                int end = ScopeEnd(sql, match.Index + match.Length);
                builder.Insert(end, " LIMIT " + count + " ");
                builder.Remove(match.Index, match.Length);
                builder.Insert(match.Index, "SELECT ");
                sql = builder.ToString();
            }
            return sql;
        }

        static int ScopeEnd(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0)
                        return sql.Length;
                }
                else if (c == '(')
                    depth++;
                else if (c == ')')
                {
                    if (depth == 0)
                        return i;
                    depth--;
                }
                else if (c == ';' && depth == 0)
                    return i;
            }
            return sql.Length;
        }

        /// <summary>
        /// SQLite's messages as the SQL Server errors they stand for.
        /// </summary>
        public static SqlError ToSqlError(SqliteException e)
        {
            string message = e.Message;
            Match m = Regex.Match(message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline);
            if (m.Success)
                message = m.Groups[1].Value;
            if ((m = Regex.Match(message, @"no such table: (?:main\.)?([^\s']+)")).Success)
                return new SqlError(208, "Invalid object name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(message, @"no such column: ([^\s']+)")).Success)
                return new SqlError(207, "Invalid column name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(message, "near \"([^\"]*)\": syntax error")).Success)
                return new SqlError(102, "Incorrect syntax near '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(message, @"table ([^\s']+) already exists")).Success)
                return new SqlError(2714, "There is already an object named '" + m.Groups[1].Value + "' in the database.");
            if ((m = Regex.Match(message, @"duplicate column name: ([^\s']+)")).Success)
                return new SqlError(2705, "Column names in each table must be unique. Column name '" + m.Groups[1].Value + "' is specified more than once.");
            // Any other SQLite failure keeps SQLite's own wording under number 50000, where SQL
            // Server would report its own error number and text.
            return new SqlError(50000, message);
        }
    }
}
