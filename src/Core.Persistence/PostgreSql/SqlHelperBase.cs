/*
 * Builds comma-separated SQL fragments from a comma-separated list of column names, for subclasses
 * to splice into INSERT, SELECT and UPDATE text. Each "@name" placeholder it emits uses the column
 * name as given, so it pairs with a parameter added under that same name.
 */
using System;
using System.Text;

namespace Core.Persistence.PostgreSql
{
    public class SqlHelperBase
    {
        protected static string CreateInsertValuesStatement(string columnNamesString)
        {
            StringBuilder parametersString = new StringBuilder();
            bool isFirst = true;
            // Split does not trim, so "id, name" produces "@ name"; the list must have no spaces
            // around commas.
            foreach (string name in columnNamesString.Split(','))
            {
                if (isFirst) { isFirst = false; }
                else { parametersString.Append(","); }
                parametersString.Append($"@{name}");
            }

            return parametersString.ToString();
        }

        /// <summary>
        /// Prepends the prefix to each column: "id,name" with prefix "t." gives "t.id,t.name", and
        /// the default empty prefix leaves the list unchanged.
        /// </summary>
        protected static string GenerateFullSelectColumns(string fullSelectColumns, string prefix = "")
        {
            StringBuilder fullSelectColumnsString = new StringBuilder();
            bool isFirst = true;
            foreach (string column in fullSelectColumns.Split(','))
            {
                if (isFirst) { isFirst = false; }
                else { fullSelectColumnsString.Append(","); }
                fullSelectColumnsString.Append(prefix + column);
            }

            return fullSelectColumnsString.ToString();
        }

        protected static string CreateUpdateValuesStatement(string columnNamesString)
        {
            StringBuilder parametersString = new StringBuilder();
            bool isFirst = true;
            foreach (string name in columnNamesString.Split(','))
            {
                if (isFirst) { isFirst = false; }
                else { parametersString.Append(","); }
                parametersString.Append($"{name}=@{name}");
            }

            return parametersString.ToString();
        }
    }
}
