/*
 * Reads column values from a DbDataReader by ordinal, turning SQL NULL into a C# null or a
 * caller-given default instead of letting the typed getters fail.
 */
using System;
using System.Data.Common;

namespace Core.Persistence.PostgreSql
{
    public static class DbDataReaderExtensions
    {
        public static DateTime? GetNullableDateTime(this DbDataReader reader, int ordinal) =>
            reader.IsDBNull(ordinal) ? default(DateTime?) : reader.GetFieldValue<DateTime>(ordinal);

        /// <summary>
        /// Unlike the other readers here it does no IsDBNull check, so use it only on columns that
        /// cannot be NULL.
        /// </summary>
        public static int GetInt(this DbDataReader reader, int ordinal) => reader.GetInt32(ordinal);

        /// <summary>
        /// The column argument is an ordinal like the others; NULL gives null and anything else
        /// goes through GetString.
        /// </summary>
        public static string? GetNullableString(this DbDataReader reader, int column)
        {
            if (!reader.IsDBNull(column))
            {
                return reader.GetString(column);
            }
            return null;
        }

        public static bool? GetNullableBoolean(this DbDataReader reader, int ordinal) =>
            reader.IsDBNull(ordinal) ? default(bool?) : reader.GetFieldValue<bool>(ordinal);

        public static int? GetNullableInt(this DbDataReader reader, int ordinal) =>
          reader.IsDBNull(ordinal) ? default(int?) : reader.GetFieldValue<int>(ordinal);

        public static double? GetNullableDouble(this DbDataReader reader, int ordinal) =>
           reader.IsDBNull(ordinal) ? default(double?) : reader.GetFieldValue<double>(ordinal);

        /// <summary>
        /// Returns the caller's default for NULL: with defaultValue true, a NULL column gives true
        /// and a stored false gives false.
        /// </summary>
        public static bool GetDefaultedBoolean(this DbDataReader reader, int ordinal, bool defaultValue) =>
                reader.IsDBNull(ordinal) ? defaultValue : reader.GetFieldValue<bool>(ordinal);
    }
}
