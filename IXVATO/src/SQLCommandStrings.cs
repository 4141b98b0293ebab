/*
 * Composes SQL text from a Table's settings by filling fixed format strings, and builds the WHERE
 * clause with its placeholders. TempParameterString names each placeholder "@" plus ParameterName
 * and leaves it out for DBNull values and the NULL operator; AddParametersToCmd adds SqlParameters
 * under the same names with the same skip rule. Both must therefore be given the same parameter
 * dictionary for every placeholder to receive a value. Table, field and column names go into the
 * text as given.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

namespace IXVATO
{
    internal static class SQLCommandStrings
    {
        #region Constants

        /// <summary>
        /// Arguments: {0} row count, {1} table, {2} WHERE clause, {3} order, {4} selected columns,
        /// {5} order without direction. The CTE takes the last {0} rows by sorting descending on
        /// {5}, then re-sorts them by {3}; e.g. SelectNumber 50 and Orderer "ID ASC" give an inner
        /// ORDER BY ID DESC and an outer ORDER BY ID ASC.
        /// </summary>
        public static string NumberSelectBasis = "WITH TempTable AS (SELECT TOP {0} {4} FROM {1}  {2} ORDER BY {5} DESC) SELECT {4} FROM TempTable ORDER BY {3} ";
        public static string SimpleSelectBasis = "SELECT TOP {0} {4} FROM {1}  {2} ORDER BY {3}";
        /// <summary>
        /// Counts the rows of that same TOP subset, so the result is at most {0}.
        /// </summary>
        public static string CountBasiss = "WITH TempTable AS (SELECT TOP {0} {4} FROM {1}  {2} ORDER BY {5} DESC) SELECT COUNT ({4}) FROM TempTable";
        /// <summary>
        /// Uses the order text {3} as the GROUP BY list and ignores {0}.
        /// </summary>
        public static string GroupSimpleSelect = "SELECT {4} FROM {1}  {2} GROUP BY {3}";
        public static string InsertBasis = "INSERT INTO {0} ({1}) VALUES ({2})";

        #endregion

        #region Command - Query Methods

      

        /// <summary>
        /// Only NumberSelectBasis and CountBasiss use argument {5}; the other bases ignore it.
        /// </summary>
        public static string CommandString(Table table, String basis)
        {
            string commandString = string.Empty;
            // String equality compares text, so any string equal to one of these bases takes this
            // branch.
            if (basis == NumberSelectBasis || basis == CountBasiss)
            {
                // Only a whole ASC/DESC word after a column is removed, so a column named
                // "DESCRIPTION" keeps its name.
                commandString = string.Format(basis, table.SelectNumber, table.TableName, TempParameterString(table.Parameters), table.Orderer, table.Selector, Regex.Replace(table.Orderer, @"\s+(ASC|DESC)\b", "", RegexOptions.IgnoreCase));
            }
            else
            {
                commandString = string.Format(basis, table.SelectNumber, table.TableName, TempParameterString(table.Parameters), table.Orderer, table.Selector);
            }

            return commandString;
        }

        public static string UpdateCommandString(Table table, string field)
        {
            StringBuilder commandString = new StringBuilder();
            // The field is both the bracketed column and the parameter name, e.g. "Price" gives
            // SET [Price]=@Price; the caller must add @Price besides the WHERE parameters.
            commandString.AppendFormat("UPDATE {0} SET [{1}]=@{1} {2} ", table.TableName, field, TempParameterString(table.Parameters));
            return commandString.ToString();
        }

        public static string SumCommandString(Table table, string field)
        {
            return AggregateCommandString(table, field, "SUM");
        }

        public static string MaxCommandString(Table table, string field)
        {
            return AggregateCommandString(table, field, "MAX");
        }

        public static string MinCommandString(Table table, string field)
        {
            return AggregateCommandString(table, field, "MIN");
        }

        public static string AvgCommandString(Table table, string field)
        {
            return AggregateCommandString(table, field, "AVG");
        }

        public static string AggregateCommandString(Table table, string field, string aggregateFunction)
        {
            // The field goes in unbracketed, e.g. SELECT SUM(Amount) FROM Orders followed by the
            // WHERE clause.
            return string.Format("SELECT {0}({1}) FROM {2} {3}", aggregateFunction, field, table.TableName, TempParameterString(table.Parameters));
        }

        #endregion

        #region Parameter Methods

        public static void AddParametersToCmd(SqlCommand cmd, Dictionary<int, Parameter> parameters)
        {
            foreach (var item in parameters)
            {
                // The entries skipped here are exactly those TempParameterString writes without a
                // placeholder.
                if (item.Value.Value == DBNull.Value || item.Value.RationalOperator == Operator.Rational.NULL) continue;
                // The SQL type comes from the parameter's column, not from the value.
                cmd.Parameters.Add("@" + item.Value.ParameterName, item.Value.Column.DBType).Value = item.Value.Value;
            }
        }

        public static string TempParameterString(Dictionary<int, Parameter> parameters)
        {
            StringBuilder temp = new StringBuilder();

            // Parameter keys are grouped by GroupID, and each group keeps its keys in the order
            // the dictionary yields them.
            Dictionary<int, List<int>> parameterGroup = new Dictionary<int, List<int>>();
            int groupIndex = 0;

            foreach (var item in parameters)
            {
                groupIndex = item.Value.GroupID;
                if (parameterGroup.ContainsKey(groupIndex))
                {
                    parameterGroup[groupIndex].Add(item.Key);
                }
                else
                {
                    parameterGroup.Add(groupIndex, new List<int> { item.Key });
                }

            }

            int parLine = 0;
            int groupLine = 0;
            string starter = string.Empty;

            // With no parameters nothing is appended and the result is empty, so the command gets
            // no WHERE.
            foreach (var item in parameterGroup)
            {
                if (parLine == 0) temp.Append(" WHERE ");
                groupLine = 0;


                foreach (int key in item.Value)
                {

                    // Each condition after the first overall is prefixed by its own conditional
                    // operator; for the first of a later group, that operator joins the new group
                    // to the previous one. E.g. A and B in group 0 and C in group 1 give WHERE (
                    // [A] .. @a opB [B] .. @b ) opC ( [C] .. @c ).
                    starter = Operator.ConditionalToString(parameters[key].ConditionalOperator);
                    if (parLine == 0) starter = string.Empty;
                    if (groupLine == 0) starter += " ( ";

                    // A DBNull value switches the operator to the NULL form; it and the NULL
                    // operator omit the placeholder, as AddParametersToCmd adds no parameter for them.
                    temp.AppendFormat(" {0} [{1}] {2} {3} ", starter, parameters[key].Column.Name, parameters[key].Value != DBNull.Value ? Operator.RationalToString(parameters[key].RationalOperator) : Operator.RationalToString(Operator.Rational.NULL), parameters[key].Value != DBNull.Value && parameters[key].RationalOperator != Operator.Rational.NULL ? "@" + parameters[key].ParameterName : string.Empty);
                    parLine++;
                    groupLine++;
                }
                // Closes the parenthesis opened by the group's first condition.
                temp.Append(" ) ");




            }



            return temp.ToString();
        }

        #endregion


    }
}
