/*
 * Adds named parameters to an NpgsqlCommand through AddWithValue, which lets Npgsql infer the
 * database type from the CLR value. The nullable variants and both string variants send
 * DBNull.Value for null, because ADO.NET marks SQL NULL with DBNull.Value rather than with null.
 */
using System;
using Npgsql;

namespace Core.Persistence.PostgreSql
{
    public static class DbCommandExtensions
    {
        public static void AddGuidParameter(this NpgsqlCommand command, string parameterName, Guid value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }

        public static void AddIntParameter(this NpgsqlCommand command, string parameterName, int value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }

        public static void AddNullableIntParameter(this NpgsqlCommand command, string parameterName, int? value)
        {
            // Unwraps to the underlying int, so the parameter holds either an int or DBNull: null
            // sends DBNull.Value and 5 sends 5.
            if (value == null) { command.Parameters.AddWithValue(parameterName, DBNull.Value); }
            else { command.Parameters.AddWithValue(parameterName, value.Value); }
        }

        /// <summary>
        /// Passes the DateTime as given; no conversion to UTC or change of Kind happens here.
        /// </summary>
        public static void AddDateTimeParameter(this NpgsqlCommand command, string parameterName, DateTime value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }

        public static void AddNullableDateTimeParameter(this NpgsqlCommand command, string parameterName, DateTime? value)
        {
            if (value == null) { command.Parameters.AddWithValue(parameterName, DBNull.Value); }
            else { command.Parameters.AddWithValue(parameterName, value.Value); }
        }

        public static void AddBooleanParameter(this NpgsqlCommand command, string parameterName, bool value)
        {
            command.Parameters.AddWithValue(parameterName, value);
        }

        public static void AddNullableBooleanParameter(this NpgsqlCommand command, string parameterName, bool? value)
        {
            if (value == null) { command.Parameters.AddWithValue(parameterName, DBNull.Value); }
            else { command.Parameters.AddWithValue(parameterName, value.Value); }
        }

        /// <summary>
        /// Despite the non-nullable type, null can still arrive at run time, so this gets the same
        /// DBNull handling as AddNullableStringParameter and the two behave identically.
        /// </summary>
        public static void AddStringParameter(this NpgsqlCommand command, string parameterName, string value)
        {
            if (value == null) { command.Parameters.AddWithValue(parameterName, DBNull.Value); }
            else { command.Parameters.AddWithValue(parameterName, value); }
        }

        public static void AddNullableStringParameter(this NpgsqlCommand command, string parameterName, string? value)
        {
            if (value == null) { command.Parameters.AddWithValue(parameterName, DBNull.Value); }
            else { command.Parameters.AddWithValue(parameterName, value); }
        }
    }
}
