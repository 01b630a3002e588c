/*
 * Creates NpgsqlCommands from SQL text, optionally binding positional arguments as parameters
 * named by their 1-based position.
 */
using System;
using Npgsql;

namespace Core.Persistence.PostgreSql
{
    public static class DbConnectionExtensions
    {
        public static NpgsqlCommand CreateCommand(this NpgsqlConnection connection, string sql)
        {
            // The parameterless call resolves to NpgsqlConnection's own CreateCommand, since
            // instance methods win over extensions, so this does not recurse.
            var command = connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        public static NpgsqlCommand CreateCommand(this NpgsqlConnection connection, string sql, params object[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;

            // Names count from 1: CreateCommand(sql, id, null) adds @1 = id and @2 = DBNull.Value,
            // and the SQL must refer to those names.
            var parameterIndex = 1;

            foreach (var param in parameters)
            {
                command.Parameters.AddWithValue($"@{parameterIndex}", param ?? DBNull.Value);
                parameterIndex++;
            }

            return command;
        }
    }
}
