/*
 * Adds nullable values straight to an NpgsqlParameterCollection through AddWithValue, sending
 * DBNull.Value for null so the database gets SQL NULL. These methods cover double and float, which
 * DbCommandExtensions lacks, while taking a collection instead of a command.
 */
using System;
using Npgsql;

namespace Core.Persistence.PostgreSql
{
    public static class DbParameterCollectionExtensions
    {
        public static void AddNullableIntValue(this NpgsqlParameterCollection collection, string parameterName, int? value)
        {
            // A non-null int? boxes to a plain boxed int, so passing value without .Value gives
            // the same parameter as passing value.Value.
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }

        /// <summary>
        /// Npgsql maps a double to the double precision type when it infers the type.
        /// </summary>
        public static void AddNullableDoubleValue(this NpgsqlParameterCollection collection, string parameterName, double? value)
        {
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }

        /// <summary>
        /// Npgsql maps a float to real, so values keep single precision; use the double variant for
        /// wider columns.
        /// </summary>
        public static void AddNullableFloatValue(this NpgsqlParameterCollection collection, string parameterName, float? value)
        {
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }

        public static void AddNullableStringValue(this NpgsqlParameterCollection collection, string parameterName, string? value)
        {
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }

        public static void AddNullableDateTimeValue(this NpgsqlParameterCollection collection, string parameterName, DateTime? value)
        {
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }

        public static void AddNullableBooleanValue(this NpgsqlParameterCollection collection, string parameterName, bool? value)
        {
            if (value == null) { collection.AddWithValue(parameterName, DBNull.Value); }
            else { collection.AddWithValue(parameterName, value); }
        }
    }
}
